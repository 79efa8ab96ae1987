/*
 * Shows a small assistant with unlock levels for several functions, the character's power value,
 * and buttons that open those functions. Start clears every label, fits the content to the screen,
 * then fills in the levels and the power. Buttons check the unlock level where one applies and
 * send a full-shield window message. Closing sends a hide message.
 */
using InterMsg;
using InterSource;
using System.Collections.Generic;
using UnityEngine;

public class SmallAssistantPanel : MonoBehaviour
{
	/// <summary>
	/// These constants are the labelList index of each function; ShowLevel fills indices 1 to 5.
	/// </summary>
	private const int ZhuangBei = 0;

	private const int XunZhang = 1;

	private const int YuanShen = 2;

	private const int DuanZao = 3;

	private const int ZuoQi = 4;

	private const int ChiBang = 5;

	private const int ShenQi = 6;

	public List<UILabel> labelList;

	public GameObject powerPre;

	public UILabel powerLabel;

	public GameObject bgAndContent;

	private UIMsgReceive _UIMsgReceive;

	private void Start()
	{
		this.Init();
		this.ShowLevel();
		this.ShowPower();
	}

	private void Init()
	{
		this._UIMsgReceive = Global.uiMsgReceive;
		foreach (UILabel current in this.labelList)
		{
			current.text = string.Empty;
		}
		this.AdjustScreen();
	}

	private void AdjustScreen()
	{
		this.bgAndContent.transform.localScale = DisplayMap.UICameraSize * Vector3.one;
		// At 16:9 or wider, the camera-size scale is kept as is.
		if ((float)Screen.width / (float)Screen.height >= 1.77777779f)
		{
			return;
		}
		// Narrower screens shrink further by their width over a width kept at the 1280x720 ratio.
		// For 1024x768 this gives 768/720*1280 = 1365.3 and a scale of 0.75.
		float fitWidth = (float)Screen.height / 720f * 1280f;
		float scale = (float)Screen.width / fitWidth;
		Transform contentTransform = this.bgAndContent.transform;
		contentTransform.localScale *= scale;
	}

	private void ShowLevel()
	{
		int medalLevel = Global.uiMsgReceive.FunctionLevel["勋章"];
		int yuanShenLevel = Global.uiMsgReceive.FunctionLevel["元神"];
		int forgeLevel = Global.uiMsgReceive.FunctionLevel["锻造"];
		int mountLevel = Global.uiMsgReceive.FunctionLevel["坐骑"];
		int wingLevel = Global.uiMsgReceive.FunctionLevel["翅膀"];
		this.HandleLabel(medalLevel, 1);
		this.HandleLabel(yuanShenLevel, 2);
		this.HandleLabel(forgeLevel, 3);
		this.HandleLabel(mountLevel, 4);
		this.HandleLabel(wingLevel, 5);
	}

	private void HandleLabel(int targetLv, int labelIndex)
	{
		// Reborn characters see no level hints, and the labels stay empty as Init left them.
		if (Global.mInterClient.mMainCharacter.mRebornLevel > 0)
		{
			return;
		}
		int mLevel = Global.mInterClient.mMainCharacter.mLevel;
		// A hint appears only while the function is still locked.
		if (mLevel < targetLv)
		{
			this.labelList[labelIndex].text = "Lv." + targetLv;
		}
	}

	private void ShowPower()
	{
		string powerText = Global.mInterClient.mMainCharacter.mAllce.ToString();
		this.powerLabel.text = powerText;
		int offsetX = -5;
		// Beyond five digits, both nodes move 7.5 units left per extra digit, truncated. Eight
		// digits give -5 - 22 = -27.
		if (powerText.Length > 5)
		{
			offsetX -= (int)(((float)powerText.Length - 5f) * 7.5f);
		}
		Vector3 localPosition = this.powerPre.transform.localPosition;
		localPosition.x = (float)offsetX;
		this.powerPre.transform.localPosition = localPosition;
		localPosition = this.powerLabel.transform.localPosition;
		localPosition.x = (float)offsetX;
		this.powerLabel.transform.localPosition = localPosition;
	}

	public void OnClose()
	{
		Global.OpenCloseSound();
		// This hide message pairs with the SmallAssistantShow that EquipObtainWayPanel.OnDestroy
		// sends.
		Msgparam msgparam = new Msgparam();
		msgparam.msgType = InterSource.MsgCode.SmallAssistantHide;
		Global.uiMsgReceive.uiToui(msgparam);
	}

	public void OnButtonClick(string senderName)
	{
		Global.OpenCloseSound();
		switch (senderName)
		{
		case "zhuangbei":
			// Only this button passes a parameter, a boxed 0. It and shenqi open without a level
			// check.
			this.OpenWindow("BOSS", null, 0);
			return;
		case "xunzhang":
			if (this.CheckLevel("勋章"))
			{
				this.OpenWindow("角色", "勋章", null);
			}
			return;
		case "yuanshen":
			if (this.CheckLevel("元神"))
			{
				this.OpenWindow("角色", "元神", null);
			}
			return;
		case "duanzao":
			if (this.CheckLevel("锻造"))
			{
				this.OpenWindow("锻造", "装备强化", null);
			}
			return;
		case "zuoqi":
			if (this.CheckLevel("坐骑"))
			{
				this.OpenWindow("坐骑", null, null);
			}
			return;
		case "chibang":
			if (this.CheckLevel("翅膀"))
			{
				this.OpenWindow("翅膀", null, null);
			}
			return;
		case "shenqi":
			this.OpenWindow("神器精炼", null, null);
			return;
		}
	}

	private bool CheckLevel(string typeName)
	{
		// Reborn characters pass every check. Otherwise a locked function shows an alert with its
		// open level.
		if (Global.mInterClient.mMainCharacter.mRebornLevel > 0)
		{
			return true;
		}
		InterGhost mMainCharacter = Global.mInterClient.mMainCharacter;
		int mLevel = mMainCharacter.mLevel;
		int openLevel = Global.uiMsgReceive.FunctionLevel[typeName];
		if (mLevel >= openLevel)
		{
			return true;
		}
		Global.Alert(typeName + "功能" + openLevel + "级开启，赶快去升级吧!");
		return false;
	}

	private void OpenWindow(string name, string subname, object param = null)
	{
		FullShieldWindowMsg value = new FullShieldWindowMsg(name, subname, param);
		// The window request travels inside a FullShieldFormMsg message through UIMsgReceive.
		Msgparam msgparam = new Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, value);
		this._UIMsgReceive.uiToui(msgparam);
	}
}
