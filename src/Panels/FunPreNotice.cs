using System.Collections.Generic;
using UnityEngine;

// 功能预告：主界面上方提示下一个要开放的功能和它的开放等级——功能开放等级表（UIMsgReceive.FunctionLevel）
// 中主角等级还没到的、等级最低的那个。转生过的主角所有功能都已开放，不再提示。
// 进入地图后、提示框关闭后刷新（Refresh），新功能开放后重建（Initialze），离开地图时收起（Hide）
public static class FunPreNotice
{
	private static UILabel mLabel;

	public static void Initialze()
	{
		if (mLabel != null)
			Object.Destroy(mLabel.gameObject);
		mLabel = null;
		Refresh();
	}

	public static void Refresh()
	{
		UIMsgReceive rec = Global.uiMsgReceive;
		if (rec == null || Global.mInterClient == null || Global.mInterClient.mMainCharacter == null)
			return;
		string name;
		int level;
		if (!NextFunction(rec.FunctionLevel, Global.mInterClient.mMainCharacter, out name, out level))
		{
			Hide();
			return;
		}
		if (mLabel == null)
		{
			GameObject go = new GameObject("FunPreNotice");
			go.transform.parent = rec.TopAnchor.transform;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = new Vector3(0f, -40f, 0f);
			mLabel = go.AddComponent<UILabel>();
		}
		mLabel.text = name + " " + level + "级开启";
		mLabel.gameObject.SetActive(true);
	}

	public static void Hide()
	{
		if (mLabel != null)
			mLabel.gameObject.SetActive(false);
	}

	// 下一个要开放的功能：等级未到的功能中等级最低的
	private static bool NextFunction(Dictionary<string, int> levels, InterMsg.InterChar hero, out string name, out int level)
	{
		name = null;
		level = int.MaxValue;
		if (hero.mRebornLevel > 0)
			return false;
		foreach (KeyValuePair<string, int> fun in levels)
		{
			if (fun.Value > hero.mLevel && fun.Value < level)
			{
				name = fun.Key;
				level = fun.Value;
			}
		}
		return name != null;
	}
}
