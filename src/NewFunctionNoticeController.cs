/*
 * Shows pop-up notices in two independent stacks: plain notices, built from a string parameter
 * with up to five on screen, and achievement tips, built from an AchieveParam with one on screen.
 * ParseXmlAndTween builds each entry and queues it, and entries beyond the visible limit wait in a
 * queue. Each new entry slides to STARTY while older ones move up in 96-unit steps. CloseTween
 * removes an entry, promotes the next waiting one or lowers those above it, and hides the
 * controller once both stacks are empty. The _keys list and the destroy field are shared by these
 * methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using AFEngine;
using System;
using InterSource;

/// <summary>
/// Awake must run before Instance is read; the public setter is a no-op.
/// </summary>
public class NewFunctionNoticeController : MonoBehaviour
{
	public const float TWEEN_TIME = 0.2f;
	
	private const int MAX_NOTICE_COUNT = 5;
	private const int MAX_ACHNOTICE_COUNT = 1;
	private const int INCREASE = 96;
	private const float STARTY = 330;
	
	private List<GameObject> _showNotices;
	private List<GameObject> _showAchTips;
	private Queue<GameObject> _waitNotices;
	private Queue<GameObject> _waitAchTips;
	private NewFunctionNotice _notice;
	
	/// <summary>
	/// Keys of live entries; a second notice with a key already here is discarded.
	/// </summary>
	private List<string> _keys = new List<string>();
	/// <summary>
	/// Last closed entry; TweenShowUp and TweenShowDown use its y as their reference.
	/// </summary>
	private GameObject destroy;
	
	private static NewFunctionNoticeController _newFuncControl;
	public static NewFunctionNoticeController Instance
	{
		get{
			return _newFuncControl;
		}
		private set{}
	}
	
	public void Show()
	{
		this.gameObject.SetActive(true);
	}
	
	public void Hide()
	{
		this.gameObject.SetActive(false);
	}
	// Use this for initialization
	void Awake () 
	{
		_newFuncControl = this;
		_waitNotices = new Queue<GameObject>();
		_showNotices = new List<GameObject>();
		_waitAchTips = new Queue<GameObject>();
		_showAchTips = new List<GameObject>();
	}
	
	/// <summary>
	/// Param type decides the stack: string goes to notices, AchieveParam goes to tips, and any
	/// other type builds an object that is left in place.
	/// </summary>
	public void ParseXmlAndTween(object param, NewFunctionNotice Notice)
	{
		if(param != null)
		{
			_notice = Notice;
			if(_notice != null)
			{
				GameObject temp = _notice.ParseXml(param);
				string key = _notice.Key;
				// The duplicate is destroyed at once and never queued.
				if(_keys.Contains(key))
				{
					UnityEngine.Object.Destroy(temp);
					temp = null;
				}
				else
				{
					_keys.Add(key);
				}
				
				if(temp != null)
				{
					if(param.GetType() == typeof(string))
					{
						temp.name = "NewFunNotice_" + key;
						_waitNotices.Enqueue(temp);
						if(_showNotices.Count < MAX_NOTICE_COUNT)
						{
							_showNotices.Add(temp);
							AddNoticeAndTween();
						}
					}
					else if(param.GetType() == typeof(AchieveParam))
					{
						temp.name = "AchieveTip_" + key;
						
						// Giving the tip its own UIPanel one depth above this one draws it over
						// the notices.
						UIPanel parent = GetComponent<UIPanel>();
						UIPanel mComPanel = temp.AddComponent<UIPanel>();
						if(parent != null && mComPanel != null)
							mComPanel.depth = parent.depth + 1;
						
						_waitAchTips.Enqueue(temp);
						if(_showAchTips.Count < MAX_ACHNOTICE_COUNT)
						{
							_showAchTips.Add(temp);
							AddNoticeAndTween(true);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Takes the head of the waiting queue, which is not always the object just added to the shown
	/// list.
	/// </summary>
	private void AddNoticeAndTween(bool ach = false)
	{
		if(ach)
		{
			GameObject temp = _waitAchTips.Peek();
			TweenAdd(temp, ach);
			_waitAchTips.Dequeue();
		}
		else
		{
			GameObject temp = _waitNotices.Peek();
			TweenAdd(temp, ach);
			_waitNotices.Dequeue();
		}
	}
	
	private void TweenAdd(GameObject go, bool ach = false)
	{
		iTween.MoveTo(go, iTween.Hash(
			"y", STARTY,
			"easeType", "linear",
			"islocal", true,
			"time", 0.4f
		));
		TweenShowUp(ach);
		if(ach && AchieveTip.Instance != null && AchieveTip.Instance.AutoHide)
		{
			// The tip stays on screen for this many seconds before AutoClose removes it.
			float wait = 5.4f;
			StartCoroutine(AutoClose(go, wait));
		}
	}
	
	IEnumerator AutoClose(GameObject go, float wait)
	{
		yield return new WaitForSeconds(wait);
		
		// The tip may already be gone through a manual close or ClearAll.
		if(go != null)
		{
			CloseTween(go, true);
		}
	}
	
	private void TweenShowUp(bool ach = false)
	{
		List<GameObject> list;
		if(ach)
			list = _showAchTips;
		else
			list = _showNotices;
		// The newest entry, last in the list, is skipped; TweenAdd moves it to STARTY. With three
		// shown, y starts at 330+96*2=522, so entries 0 and 1 go to 522 and 426. Entries already
		// above the running y are left in place.
		float y = STARTY + INCREASE* (list.Count - 1);
		// After a close, stacking restarts from the closed entry's height.
		if(destroy != null)
			y = destroy.transform.localPosition.y;
		for(int i = 0; i < list.Count - 1; i++)
		{
			GameObject go = list[i];
			if(go == null)
				continue;
			float p = go.transform.localPosition.y;
			if(p > y)
				continue;
			// Stops the running tween so two tweens don't fight over the position.
			StopLastItween(go);
			iTween.MoveTo(go, iTween.Hash(
				"y", y,
				"easeType", "linear",
				"islocal", true,
				"time", TWEEN_TIME,
				"delay", TWEEN_TIME
			));
			y -= INCREASE;
		}
	}
	
	public static void StopLastItween(GameObject go)
	{
		iTween itween = (go.GetComponent("iTween") as iTween);
		if(itween != null)
		{
			iTween.Stop(go);
		}
	}
	
	public void CloseTween(GameObject go, bool ach = false)
	{
		// destroy must be set first, because the private overload reads it; the key is read before
		// the object is destroyed.
		destroy = go;
		CloseTween(ach);
		_keys.Remove(go.GetComponent<NewFunctionNotice>().Key);
		UnityEngine.Object.Destroy(destroy);
		if(_showNotices.Count == 0 && _showAchTips.Count == 0)
			this.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Does nothing if the object is not in the chosen shown list.
	/// </summary>
	private void CloseTween(bool ach = false)
	{
		if(ach)
		{
			if(!_showAchTips.Contains(destroy))
				return;
			_showAchTips.Remove(destroy);
			if(_waitAchTips.Count > 0)
			{
				GameObject go = _waitAchTips.Peek();
				_waitAchTips.Dequeue();
				_showAchTips.Add(go);
				TweenAdd(go, true);
			}
			else
			{
				TweenShowDown(true);
			}
		}
		else
		{
			if(!_showNotices.Contains(destroy))
				return;
			_showNotices.Remove(destroy);
			if(_waitNotices.Count > 0)
			{
				GameObject go = _waitNotices.Peek();
				_waitNotices.Dequeue();
				_showNotices.Add(go);
				TweenAdd(go, false);
			}
			else
			{
				TweenShowDown(false);
			}
		}
	}
	
	/// <summary>
	/// Every shown entry above the closed one drops one 96-unit slot to fill the gap.
	/// </summary>
	private void TweenShowDown(bool ach = false)
	{
		if(ach)
		{
			foreach(GameObject go in _showAchTips)
			{
				if(go == null)
					continue;
				float y = go.transform.localPosition.y;
				if(y > destroy.transform.localPosition.y)
				{
					StopLastItween(go);
					float p = go.transform.localPosition.y - INCREASE;
					iTween.MoveTo(go, iTween.Hash(
						"y", p,
						"easeType", "easeInOutExpo",
						"islocal", true,
						"time", TWEEN_TIME
					));
				}
			}
		}
		else
		{
			foreach(GameObject go in _showNotices)
			{
				if(go == null)
					continue;
				float y = go.transform.localPosition.y;
				if(y > destroy.transform.localPosition.y)
				{
					StopLastItween(go);
					float p = go.transform.localPosition.y - INCREASE;
					iTween.MoveTo(go, iTween.Hash(
						"y", p,
						"easeType", "easeInOutExpo",
						"islocal", true,
						"time", TWEEN_TIME
					));
				}
			}
		}
	}
	
	/// <summary>
	/// Destroys every shown and waiting entry in both stacks and forgets all keys; the destroy
	/// field and the active state are left as they are.
	/// </summary>
	public void ClearAll()
	{
		foreach(GameObject go in _showNotices)
		{
			UnityEngine.Object.Destroy(go);
		}
		foreach(GameObject go in _waitNotices)
		{
			UnityEngine.Object.Destroy(go);
		}
		_showNotices.Clear();
		_waitNotices.Clear();
		foreach(GameObject go in _showAchTips)
		{
			UnityEngine.Object.Destroy(go);
		}
		foreach(GameObject go in _waitAchTips)
		{
			UnityEngine.Object.Destroy(go);
		}
		_showAchTips.Clear();
		_waitAchTips.Clear();
		_keys.Clear();
	}
}
