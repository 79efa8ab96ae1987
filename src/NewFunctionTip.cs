/*
 * Queues function names and shows them one at a time as NewFunPreNotice instances made from a
 * Resources prefab. Init adds a name only if it is recognised and not already queued or showing.
 * Before the first notice, Update asks LittleMapAnimation for the top right area and waits for
 * HaveGotTopRight. The area is released when a notice finishes with nothing left in the queue.
 * While a notice plays and more names wait, the current notice is switched to FAST.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NewFunctionTip : MonoBehaviour
{
	public List<string> buffer = new List<string>();

	public GameObject preNotice;

	public bool isPlaying = false;
	bool getTopRight = false;
	bool tryingGetTopRight = false;
	public delegate void GetTopRight();

	void Update()
	{
		if (!isPlaying)
		{
			if (buffer.Count > 0)
			{
				if (!getTopRight)
				{
					TryGetTopRight();
				}
				else
				{
					// Remove drops the first occurrence, which is the head because Init never
					// queues duplicates.
					string[] datas = buffer.ToArray();
					isPlaying = true;
					PlayFuntionTip(datas[0]);
					buffer.Remove(datas[0]);
				}
			}
		}
		else
		{
			//加快速度
			if (buffer.Count > 0 && preNotice != null)
			{
				// This runs every frame while names wait, but FAST only changes anything once the
				// notice has run 3 s.
				preNotice.GetComponent<NewFunPreNotice>().animType = NewFunPreNotice.AnimationType.FAST;
			}
		}
	}

	void TryGetTopRight()
	{
		// The flag stops a new request every frame while the callback is still pending.
		if (tryingGetTopRight) return;
		tryingGetTopRight = true;
		LittleMapAnimation.SendMsg(0, HaveGotTopRight);
	}
	void ReleaseTopRight()
	{
		getTopRight = false;
		LittleMapAnimation.SendMsg(1, null);
	}
	//播放开放提示
	void PlayFuntionTip(string Icon)
	{
		string newfunctionlevel = null;
		string spritename = null;
		string icon = null;
		switch (Icon)
		{
			case "技能系统":
				spritename = "jinengxitong";
				icon = Icon;
				newfunctionlevel = "6";
				break;
			case "装备强化":
				spritename = "zhuangbeiqianghua";
				icon = Icon;
				newfunctionlevel = "10";
				break;
			case "元神系统":
				spritename = "yuanshenxitong";
				icon = Icon;
				newfunctionlevel = "41";
				break;
			case "翅膀系统":
				spritename = "chibanxitong";
				icon = Icon;
				newfunctionlevel = "42";
				break;
			case "勋章系统":
				spritename = "xunzhangxitong";
				icon = Icon;
				newfunctionlevel = "44";
				break;
			case "九重云霄":
				spritename = "jiucongyunxiao";
				icon = Icon;
				newfunctionlevel = "50";
				break;
			case "神识之塔":
				spritename = "shenshizhita";
				icon = Icon;
				newfunctionlevel = "41";
				break;
			case "降妖除魔":
				spritename = "xiangyaofumo";
				icon = Icon;
				newfunctionlevel = "29";
				break;
			case "篝火系统":
				spritename = "gouhuoxitong";
				icon = Icon;
				newfunctionlevel = "10";
				break;
			case "BOSS挑战":
				spritename = "bosszhijia";
				icon = Icon;
				newfunctionlevel = "38";
				break;
			case "经验副本":
				spritename = "jingyanfuben";
				icon = Icon;
				newfunctionlevel = "33";
				break;
			case "三足鼎立":
				spritename = "sanzhudingli";
				icon = Icon;
				newfunctionlevel = "42";
				break;
			case "坐骑系统":
				spritename = "zuoqixitong";
				icon = Icon;
				newfunctionlevel = "29";
				break;
			case "屠魔战场":
				spritename = "tumozhanchang";
				icon = Icon;
				newfunctionlevel = "39";
				break;
			case "五行轮回":
				spritename = "wuxinglunhui";
				icon = Icon;
				newfunctionlevel = "40";
				break;
		}

		UnityEngine.Object obj = Resources.Load("NewFunction/NewFunPreNotice");
		preNotice = Instantiate(obj) as GameObject;
		preNotice.transform.parent = transform;
		preNotice.transform.localScale = Vector3.one;
		// The height 260 matches the hidden top position that NewFunPreNotice.Start sets.
		preNotice.transform.localPosition = new Vector3(-112, 260, 0);

		NewFunPreNotice notice = preNotice.GetComponent<NewFunPreNotice>();
		notice.SetLevel(newfunctionlevel, spritename, icon);
		// Passing PlayCompleted lets Update start the next queued name after this notice ends.
		notice.PlayEmergy(PlayCompleted);
	}

	public void Init(string Icon, string msg, string msgDetail)
	{
		// Contains returns false when the name is already queued or on screen, and true otherwise.
		if (Contains(Icon) && IsValidIcon(Icon))
		{
			buffer.Add(Icon);
		}
	}
	public void OutTip()
	{

	}

	void CloseAll()
	{
		DestoryPreNotice();
		buffer.Clear();
		isPlaying = false;
		tryingGetTopRight = false;
		getTopRight = false;
		// Clears the queue and all top right flags together, then sends message 2.
		LittleMapAnimation.SendMsg(2, null);
	}

	void DestoryPreNotice()
	{
		if (preNotice != null)
		{
			Destroy(preNotice);
			preNotice = null;
		}

		// Frees assets left without references by the destroyed notice and forces a garbage
		// collection.
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	bool IsValidIcon(string icon)
	{
		switch (icon)
		{
			case "技能系统":
			case "装备强化":
			case "元神系统":
			case "翅膀系统":
			case "勋章系统":
			case "九重云霄":
			case "神识之塔":
			case "VIP功能":
			case "降妖除魔":
			case "篝火系统":
			case "BOSS挑战":
			case "经验副本":
			case "三足鼎立":
			case "坐骑系统":
			case "屠魔战场":
			case "五行轮回":
				return true;
		}
		return false;
	}

	bool Contains(string Icon)
	{
		if (isPlaying && preNotice != null && preNotice.GetComponent<NewFunPreNotice>().function == Icon)
		{
			return false;
		}

		if (buffer.Count > 0)
		{
			string[] datas = buffer.ToArray();
			for (int i = 0; i < datas.Length; i++)
			{
				if (datas[i] == Icon)
				{
					return false;
				}
			}
		}

		return true;
	}

	void PlayCompleted()
	{
		DestoryPreNotice();
		isPlaying = false;
		// The top right area stays held while more names wait, so the next notice starts without a
		// new request.
		if (buffer.Count == 0)
		{
			ReleaseTopRight();
		}
	}

	void HaveGotTopRight()
	{
		getTopRight = true;
		tryingGetTopRight = false;
	}
}
