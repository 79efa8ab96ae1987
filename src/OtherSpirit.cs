/*
 * Fills a panel with another player's equipment and level stats. Init stores the target name,
 * falling back to OtherAttribute.lastCharacterName when given null, and Start shows a loading tip
 * and requests that player's info. While the object is enabled, message 3584 is routed to
 * UpdatePlayerShow, which reads player_id from the message and calls SetPlayerEquip.
 * SetPlayerEquip empties all eight slots, fills the labels from the stored player record, places
 * each item by its wear position, then passes the record to charaterOption and hides the loading
 * tip.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;
using InterSource;

public class OtherSpirit : CustomBehavior
{
	
	public void SetAllEquipEmpty()
	{
		// Emptying every slot first stops items from a previously shown player staying in slots
		// this player has nothing in.
		yuanshenXiezi.Init();
		yuanshenBaoshi.Init();
		yuanshenYaodai.Init();
		yuanshenXianglian.Init();
		yuanshenZuoJiezhi.Init();
		yuanshenYouJiezhi.Init();
		yuanshenZuoHuwan.Init();
		yuanshenYouHuwan.Init();
	}

	void OnEnable()
	{
		// Paired with the unregistration in OnDisable, so the handler only receives message 3584
		// while this object is active.
		Global.uiMsgReceive.RegisterInter2UIFun(3584,this.gameObject,"UpdatePlayerShow");
	}
	void OnDisable()
	{
		Global.uiMsgReceive.UnRegisterInter2UIFun(3584,this.gameObject,"UpdatePlayerShow");
	}

	public EquipItem yuanshenXiezi;     //鞋子 
	public EquipItem yuanshenBaoshi;    //宝石
	public EquipItem yuanshenYaodai;    //腰带
	public EquipItem yuanshenXianglian; //项链
	public EquipItem yuanshenZuoJiezhi; //左戒指
	public EquipItem yuanshenYouJiezhi; //右戒指
	public EquipItem yuanshenZuoHuwan;  //左护腕
	public EquipItem yuanshenYouHuwan;  //右护腕
	public OtherCharacterOption charaterOption;
	public UILabel wufang;//无攻
	public UILabel gezhonggong;//各种攻
	public UILabel mofang;//魔防
	public UILabel gongji;//攻击
	public UILabel xieliang;//血量
	public UILabel level;
	public UISprite gezhonggongSprite;

	string targetName;
	void Start()
	{
        // With no name, nothing is requested and no loading tip is shown.
        if(targetName == null)
        {
            Debug.Log("empty character name");
        }
        else
        {
			Global.uiMsgReceive.ShowLoadingTip(100);
			Global.mInterClient.InfoPlayer(targetName);
		}
	}

	public override void Init(object param)
	{
		if(param == null)
		{
			targetName = OtherAttribute.lastCharacterName;
			return;
		}
		// A param that is not a string becomes null here, which Start then treats as a missing
		// name.
		targetName = param as string;
	}

	/// <summary>
	/// Wear positions used as keys of mInfoItems, one per equipment slot.
	/// </summary>
	public const int Zuojiezhi=-40;
	public const int Youjiezhi=-41;
	public const int ZuoShoutao=-38;
	public const int YouShoutao=-39;
	public const int Xianglian=-48;
	public const int Yaodai=-42;
	public const int Xiezi=-44;
	public const int Baoshi=-46;
	
	/// <summary>
	/// 更新查看玩家其他属性
	/// </summary>
	/// <param name='msg'>
	/// Message.
	/// </param>
	
	#region update
	public void UpdatePlayerShow(InterSource.Msgparam msg)
	{
		Dictionary<object,object> dic = msg.param as Dictionary<object,object>;
		if(dic != null)
		{
			// The unboxing cast needs the stored value to be exactly a uint.
			uint playerId = (uint)dic["player_id"];
			SetPlayerEquip(playerId);
		}
	}
	#endregion
	
	#region get equip
	/// <summary>
	/// Any position other than the eight constants, for example -45, gives null.
	/// </summary>
	EquipItem GetPosEquip(int pos)
	{
		EquipItem result = null;
		switch(pos)
		{
		case Zuojiezhi:
			result = yuanshenZuoJiezhi;
			break;
		case Youjiezhi:
			result = yuanshenYouJiezhi;
			break;
		case ZuoShoutao:
			result = yuanshenZuoHuwan;
			break;
		case YouShoutao:
			result = yuanshenYouHuwan;
			break;
		case Xianglian:
			result = yuanshenXianglian;
			break;
		case Yaodai:
			result = yuanshenYaodai;
			break;
		case Xiezi:
			result = yuanshenXiezi;
			break;
		case Baoshi:
			result = yuanshenBaoshi;
			break;
		}
		return result;
	}
	#endregion
	#region set
	public void SetPlayerEquip(uint playerId)
	{
		SetAllEquipEmpty();
		InterMsg.InterGhost mGhost = OtherAttribute.GetPlayer(playerId);
		level.text = mGhost.yuanshenlevel.ToString();
		xieliang.text = mGhost.yuanshenhplevel.ToString();
		wufang.text = mGhost.yuanshenaclevel.ToString();
		mofang.text = mGhost.yuanshenmaclevel.ToString();
			gongji.text = mGhost.yuanshenpower1level.ToString();
		gezhonggong.text = mGhost.yuanshenpower2level.ToString(); 
		
		//各种攻击要根据职业来显示sprite；
		switch(mGhost.mGhostJob) 
		{
		// Jobs other than 100, 101 and 102 keep the sprite set by the previous display.
		case 100:
			gezhonggongSprite.spriteName = "wugong";
			break;
		case 101:
			gezhonggongSprite.spriteName = "mogong";
			break;
		case 102:
			gezhonggongSprite.spriteName = "daogong";
			break;
		}
		
		foreach(object it in mGhost.mInfoItems.Keys)
		{
			// Keys must be boxed ints; items at unmapped positions are skipped by the null check
			// below.
			int wear = (int)it;
			InterItem item = mGhost.mInfoItems[it] as InterItem;
			EquipItem ui_equip = GetPosEquip(wear);
			if(ui_equip != null)
			{
				ui_equip.SetEquipInfo(item);
			}
		}
		charaterOption.SetData(mGhost);
		// Closes the loading tip opened in Start.
		Global.uiMsgReceive.HideLoadingTip();
		
	}
	#endregion


}
