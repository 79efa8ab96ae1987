using System.Collections.Generic;
using AFEngine;
using UnityEngine;

// 勇闯天关（窗口 89，与 NPC“勇闯天关”对话时打开）：左侧四个难度页签（SuccessiveLevelMenu，1 普通 … 4 地狱，通关前一难度后
// 解锁），中间所选难度的关卡（SuccessiveLevelItem，以关卡序号命名），右侧点中关卡的首领、奖励和挑战按钮
// （SuccessiveBoosInfo）。关卡信息和规则由 SuccessiveLevelsManager 转发（MsgDispatch 16435、16436）。
public class SuccessiveLevelsPanel : CustomBehavior
{
	public List<SuccessiveLevelMenu> Menus = new List<SuccessiveLevelMenu>();
	public SuccessiveLevelItem ItemPrefab;
	public UIGrid Grid;
	public SuccessiveBoosInfo BossInfo;

	private List<SuccessiveLevelItem> mItems = new List<SuccessiveLevelItem>();

	void OnEnable()
	{
		MsgDispatch.AddListener(16435, OnLevelsInfo);
		MsgDispatch.AddListener(16436, OnRule);
	}

	void OnDisable()
	{
		MsgDispatch.RemoveListener(16435, OnLevelsInfo);
		MsgDispatch.RemoveListener(16436, OnRule);
	}

	public override void Requestor(FullShieldWindowMsg menu)
	{
		SuccessiveLevelsManager.Instance().ReqSuccessiveLevelsInfo();
	}

	/// <summary>规则按钮</summary>
	public void RuleClick()
	{
		SuccessiveLevelsManager.Instance().ReqSuccessiveLevelsRule();
	}

	void OnRule(object param)
	{
		Global.uiMsgReceive.HelpPanel.ShowHelp("勇闯天关", (string)param, 99, "Default", 792, 412);
	}

	// 一个难度的关卡："难度|已到难度|已到关卡|关卡|关卡…"
	void OnLevelsInfo(object param)
	{
		SuccessiveLevelsInfo info = new SuccessiveLevelsInfo();
		info.ParseMsg((string)param);
		for (int i = 0; i < Menus.Count; i++)
		{
			Menus[i].AddUIEvent(SelectMenu, i + 1);
			Menus[i].IsLock(i + 1 > info.CurrentChapterID);
		}
		SelectMenu(info.ChapterID);
		for (int i = 0; i < info.LevelsInfos.Count; i++)
		{
			if (mItems.Count <= i)
			{
				SuccessiveLevelItem created = Instantiate(ItemPrefab) as SuccessiveLevelItem;
				created.transform.parent = Grid.transform;
				created.transform.localScale = Vector3.one;
				created.Init(OnLevelClick);
				mItems.Add(created);
			}
			SuccessiveLevelItem item = mItems[i];
			item.name = info.LevelsInfos[i].Num.ToString();
			item.gameObject.SetActive(true);
			item.UpdateInfo(info, info.CurrentNum, info.LevelsInfos[i]);
		}
		for (int i = info.LevelsInfos.Count; i < mItems.Count; i++)
		{
			mItems[i].gameObject.SetActive(false);
		}
		Grid.Reposition();
	}

	void SelectMenu(int index)
	{
		for (int i = 0; i < Menus.Count; i++)
		{
			if (i + 1 == index)
			{
				Menus[i].Select();
			}
			else
			{
				Menus[i].UnSelect();
			}
		}
	}

	void OnLevelClick(object level, bool canChallenge)
	{
		BossInfo.UpdateInfo((SuccessiveLevelsItem)level, canChallenge);
	}
}
