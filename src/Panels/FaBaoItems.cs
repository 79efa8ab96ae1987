using UnityEngine;

// 法宝面板的升级奖励格：物品编号 + 数量
public class ZXJLItem : RewardItem
{
	public void Init(int typeID, int number)
	{
		AutoSetData(typeID, number.ToString(), null);
	}
}

// 法宝面板的经验途径一行：途径名、开放等级、今日次数、每次经验；点击前往
public class TuJingItem : MonoBehaviour
{
	public UILabel mNameLabel;
	public UILabel mLevelLabel;
	public UILabel mCountLabel;
	public UILabel mExpLabel;

	[HideInInspector]
	public string tuJingName = string.Empty;
	[HideInInspector]
	public int kaiFangLevel;
	[HideInInspector]
	public int nowCiShu;
	[HideInInspector]
	public int maxCiShu;
	[HideInInspector]
	public int onceJingYan;
	[HideInInspector]
	public string eventStr = string.Empty;

	private NewFaBao mOwner;

	public void SetData(NewFaBao owner)
	{
		mOwner = owner;
		bool open = IsOpen();
		mNameLabel.text = tuJingName;
		mLevelLabel.text = (open ? "[00ff00]" : "[ff0000]") + kaiFangLevel + "级开放[-]";
		mCountLabel.text = nowCiShu + "/" + maxCiShu;
		mExpLabel.text = onceJingYan.ToString();
	}

	bool IsOpen()
	{
		return Global.mInterClient.mMainCharacter.mLevel >= kaiFangLevel;
	}

	public void OnClick()
	{
		if (mOwner == null)
			return;
		if (!IsOpen())
		{
			Global.Alert(kaiFangLevel + "级开放");
			return;
		}
		Global.OpenCloseSound();
		Global.uiMsgReceive.PanelOut(true, false);
		Global.uiMsgReceive._xmlDataParse.ParseLinkText(eventStr, string.Empty, false, 0);
	}
}
