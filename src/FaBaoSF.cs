/*
 * Shows another player's talisman stats for a named character. Init stores the target name, and
 * Start shows a loading tip and asks the server for that player. The reply arrives as message
 * 3584, which OnEnable routes to UpdatePlayerShow. SetPlayerInfo then reads the cached player,
 * fills the labels and level digits, reveals Container and hides the tip.
 */
using UnityEngine;
using System.Collections.Generic;

public class FaBaoSF : CustomBehavior
{
	/// <summary>
	/// Entries 0 to 3 are hp, attack range, job-specific attack range and magic attack range, so at
	/// least four are needed.
	/// </summary>
	public List<UILabel> Param;
	public List<UISprite> CurLevel;
	public UISprite Icon;
	public UISprite Name;
	public UILabel DCMCSC;
	public OtherCharacterOption charaterOption;
	public GameObject Container;
	
	/// <summary>
	/// Set by Init; while it is still null, Start logs and sends no request, so the panel stays
	/// hidden.
	/// </summary>
	string targetName;
	
	void Start()
	{
		if (targetName == null)
		{
			Debug.Log("empty character name");
			return;
		}
		Global.uiMsgReceive.ShowLoadingTip(100, Vector3.zero);
		Global.mInterClient.InfoPlayer(targetName);
	}
	
	public override void Init (object param)
	{
		// A null param falls back to the last viewed character name; a param that is not a string
		// gives null.
		if (param == null)
		{
			targetName = OtherAttribute.lastCharacterName;
			return;
		}
		targetName = param as string;
	}
	
	void OnEnable()
	{
		// Unity calls OnEnable before Start, so the handler is registered before the request goes
		// out.
		Global.uiMsgReceive.RegisterInter2UIFun(3584,gameObject,"UpdatePlayerShow");
	}
	void OnDisable()
	{
		Global.uiMsgReceive.UnRegisterInter2UIFun(3584,gameObject,"UpdatePlayerShow");
	}
	
	public void UpdatePlayerShow(InterSource.Msgparam msg)
	{
		Dictionary<object,object> dataCome = msg.param as Dictionary<object,object>;
		if (dataCome != null)
		{
			//收到角色ID去拿角色信息
			uint UID = (uint)dataCome["player_id"];
			SetPlayerInfo(UID);
		}
	}
	
	public void SetPlayerInfo(uint playerId)
	{
		//通过角色ID拿到角色信息
		InterMsg.InterGhost tempGhost = OtherAttribute.GetPlayer(playerId);
		
		//法宝
		if (!tempGhost.mInfoItems.ContainsKey(-100))
		{
			Global.uiMsgReceive.HideLoadingTip();
			Global.Alert ("该玩家没有炼器");
			return;
		}
		charaterOption.SetData(tempGhost);
		InterMsg.InterItem tempData;
		tempData = (InterMsg.InterItem)tempGhost.mInfoItems[-100];
		//血
		int num = tempData.mTalisman_hp;
		Param[0].text = num.ToString();
		//攻
		int minAC,maxAC;
		minAC = tempData.mTalisman_ac;
		maxAC = tempData.mTalisman_acm;
		Param[1].text = minAC + "-" + maxAC;
		//魔攻
		int minMAC,maxMAC;
		minMAC = tempData.mTalisman_mac;
		maxMAC = tempData.mTalisman_macm;
		Param[3].text = minMAC + "-" + maxMAC;
		//种类
		int dataType = tempGhost.mGhostJob;
		// Only jobs 100, 101 and 102 set Param[2], Icon, Name and DCMCSC; any other job keeps
		// their earlier values.
		switch (dataType)
		{
			//仙工
			case 100:
			{
				int minDC,maxDC;
				minDC = tempData.mTalisman_dc;
				maxDC = tempData.mTalisman_dcm;
				Param[2].text = minDC + "-" + maxDC;
				Icon.spriteName = "100";
				Name.spriteName = "pangu";
				DCMCSC.text = "物 攻";
				break;
			}
			//妖术
			case 101:
			{
				int minMC,maxMC;
				minMC = tempData.mTalisman_mc;
				maxMC = tempData.mTalisman_mcm;
				Param[2].text = minMC + "-" + maxMC;
				Icon.spriteName = "101";
				Name.spriteName = "kunlun";
				DCMCSC.text = "魔 攻";
				break;
			}
			//道术
			case 102:
			{
				int minSC,maxSC;
				minSC = tempData.mTalisman_sc;
				maxSC = tempData.mTalisman_scm;
				Param[2].text = minSC + "-" + maxSC;
				Icon.spriteName = "102";
				Name.spriteName = "xuanyuan";
				DCMCSC.text = "道 攻";
				break;
			}
		}
		
		int level;
		level = tempData.mTalisman_level;
		// Clamped to 100 because SetLevel has sprites only up to 100.
		if(level >100)
		{
			level = 100;
		}
		FaBaoUtil.SetLevel(CurLevel,level);
		
		
		Container.SetActive(true);
		Global.uiMsgReceive.HideLoadingTip();
	}
}
