/*
 * Shows one short-lived tip panel whose mode is chosen by a numeric talk id. The modes are a
 * banner that grows and then shrinks, a two-button choice with an optional auto-timeout, a
 * per-second countdown text, and a kill-count label. Init reads the id and message from a
 * dictionary and routes the first '?'-separated segment to one of the For* setup methods. It
 * records the id afterwards, so FindTip and ClearOtherTip can find tips of a given type under a
 * parent. The banner and countdown destroy the tip when their coroutine ends, and the choice does
 * so on a click or timeout. Any tip is destroyed when message 32768 is dispatched while it is
 * enabled.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AF;
using AFEngine;

public class UniversalFBTip : MonoBehaviour
{
	public UILabel mText;
	public GameObject mContent;
	public GameObject mCheckTip;
	public UILabel mCheckLeft;
	public UILabel mCheckRight;
	public UILabel mCheckOverTime;
	string eventLeft;
	string eventRight;

	public UILabel mTime;

	public UILabel mKillCount;

	private int mNowType;
	public int GetNowType()
	{
		return mNowType;
	}
	/// <summary>
	/// Scans from the end of the GetComponentsInChildren array, so when several tips share the
	/// type, the one latest in that order is returned. Returns null if none match.
	/// </summary>
	public static UniversalFBTip FindTip(Transform tran, int type)
	{
		UniversalFBTip[] scripts = tran.GetComponentsInChildren<UniversalFBTip>();
		for (int i = scripts.Length - 1; i >= 0; --i)
		{
			if (scripts[i].GetNowType() == type)
			{
				return scripts[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Init sets mNowType only after ForKillCount calls this, so a freshly created tip is not yet
	/// type 4. The self check keeps an instance that is initialised again as type 4.
	/// </summary>
	public static void ClearOtherTip(Transform tran, UniversalFBTip self)
	{
		UniversalFBTip[] scripts = tran.GetComponentsInChildren<UniversalFBTip>();
		for (int i = scripts.Length - 1; i >= 0; --i)
		{
			if (scripts[i].GetNowType() == 4 && scripts[i] != self)
			{
				Destroy(scripts[i].gameObject);
			}
		}
	}
	/// <summary>
	/// Expects an int "talkid" and a string "msg". Only the first non-empty '?'-separated segment
	/// is used, so "A?B" passes "A". Other ids show nothing but still record the type.
	/// </summary>
	public void Init(object param)
    {
        Dictionary<object, object> windowparam = (Dictionary<object, object>)param;
        int talkid = (int)windowparam["talkid"];
        string msg = (string)windowparam["msg"];
		string[] result = msg.Split(new char[]{'?'}, StringSplitOptions.RemoveEmptyEntries);
		switch(talkid)
        {
        case 0:
			print(msg);
			ForTip(result[0]);
            break;
        case 1:
			ForCheck(result[0]);
            break;
        case 2:
			ForOverTime(result[0]);
            break;
		case 4:
			ForKillCount(result[0]);
			break;
        }
		mNowType = talkid;
	}

	void OnEnable()
	{
		MsgDispatch.AddListener(32768, new Action<object>(OnMapEnter));
	}
	void OnDisable()
	{
		MsgDispatch.RemoveListener(32768, new Action<object>(OnMapEnter));
	}

	void OnMapEnter(object param)
	{
		Destroy(gameObject);
	}

	void ForTip(string numberStr)
	{
		// Starts collapsed to y scale 0 so that BeginChange can open it. The y position depends on
		// whether the current map id contains "mthj".
		mContent.gameObject.transform.localScale = new Vector3(1, 0, 1);
		Vector3 pos = mContent.gameObject.transform.localPosition;
		if (Global.mInterClient.mMap.mMap_ID.Contains("mthj"))
		{
			pos.y = 260;
		}
		else
		{
			pos.y = -218;
		}
		mContent.gameObject.transform.localPosition = pos;
		mContent.SetActive(true);
		mText.text = numberStr;

        HookController.fubenNavigate.NeedNavigate();
		StartCoroutine(BeginChange());
	}

	/// <summary>
	/// Opens in 0.05 steps (about 20), and each step lasts at least one frame because the wait is
	/// 1/120 s. It holds for 2 s, closes the same way, then destroys the tip.
	/// </summary>
	IEnumerator BeginChange()
	{
		Transform tf = mContent.gameObject.transform;
		yield return new WaitForSeconds(0.5f);
		while (tf.localScale.y < 1)
		{
			Vector3 scale = tf.localScale;
			scale.y += 0.05f;
			tf.localScale = scale;
			yield return new WaitForSeconds(0.0083333333333333333333333333333333f);
		}
		yield return new WaitForSeconds(2);
		while (tf.localScale.y > 0)
		{
			Vector3 scale = tf.localScale;
			scale.y -= 0.05f;
			tf.localScale = scale;
			yield return new WaitForSeconds(0.0083333333333333333333333333333333f);
		}
		Destroy(gameObject);
    }

	void ForCheck(string content)
	{
		// Needs at least seven '#'-separated fields. Index 2 and 4 are the left and right events,
		// 3 and 5 are the button labels, and 6 is the optional timeout in seconds.
		string[] contentList = content.Split(new char[] { '#' }, StringSplitOptions.None);
		mCheckTip.SetActive(true);
		eventLeft = contentList[2];
		mCheckLeft.text = contentList[3];
		eventRight = contentList[4];
		mCheckRight.text = contentList[5];
		string str = contentList[6];
		if (string.IsNullOrEmpty(str))
        {
			mCheckOverTime.gameObject.SetActive(false);
        }
        else
        {
			StartCoroutine(BeginCheckOverTime(int.Parse(str)));
        }
	}

	/// <summary>
	/// For 3, this shows "(3s)", "(2s)" and "(1s)" one second apart, then acts as if the left
	/// button were clicked.
	/// </summary>
	IEnumerator BeginCheckOverTime(int second)
	{
        while (second > 0)
        {
			mCheckOverTime.text = "(" + second + "s)";
			second--;
			yield return new WaitForSeconds(1);
        }
		OnLeftBtnClick();
	}

	/// <summary>
	/// For "Leave in [cd]30[-] s", the first cut at index 9 gives the prefix "Leave in ", and the
	/// second at index 2 gives 30 and the subfix " s".
	/// </summary>
	void ForOverTime(string content)
	{
        int index = content.IndexOf("[cd]");
        string prefix = content.Substring(0, index);
        content = content.Substring(index + 4);
        int index2 = content.IndexOf("[-]");
        string timeStr = content.Substring(0, index2);
        int time = int.Parse(timeStr);
        string subfix = content.Substring(index2 + 3);
		StartCoroutine(BeginOverTime(time, prefix, subfix));
	}

	/// <summary>
	/// A time of 0 or less skips the countdown and destroys the tip at once.
	/// </summary>
	IEnumerator BeginOverTime(int time, string prefix, string subfix)
	{
		mTime.gameObject.SetActive(true);
        while (time > 0)
        {
			mTime.text = prefix + time + subfix;
			--time;
			yield return new WaitForSeconds(1);
        }
		Destroy(gameObject);
	}

	void ForKillCount(string content)
	{
		mKillCount.text = content;
		mKillCount.gameObject.SetActive(true);
		ClearOtherTip(UIMsgReceive.instance._GamePanelController.rotaryAnchor.transform, this);
	}

	/// <summary>
	/// Destroying the tip here also stops the timeout coroutine that may have called this.
	/// </summary>
	public void OnLeftBtnClick()
	{
        Global.OpenCloseSound();
        Global.mInterClient.IconTalk("client_panel", string.Empty, eventLeft);
		Destroy(gameObject);
    }

	public void OnRightBtnClick()
	{
        Global.OpenCloseSound();
        Global.mInterClient.IconTalk("client_panel", string.Empty, eventRight);
        Destroy(gameObject);
    }
}
