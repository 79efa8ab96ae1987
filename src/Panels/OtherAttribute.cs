using System.Collections.Generic;
using UnityEngine;
using InterMsg;

// 查看其他玩家（角色信息/属性，bundle otherattribute）：按名字向服务器要这个玩家（InfoPlayer），他的信息到了
// （存在 mMiniGhosts）在 OtherPlayerProperty 上显示他的等级、装备和属性；lastCharacterName 为最近查看的角色名
public class OtherAttribute : CustomBehavior
{
	public static string lastCharacterName;

	public OtherPlayerProperty mProperty;

	/// <summary>查看名为 param 的玩家（为空时沿用最近查看的）</summary>
	public override void Init(object param)
	{
		string name = param as string ?? lastCharacterName;
		if (string.IsNullOrEmpty(name))
			return;
		lastCharacterName = name;
		mProperty.itemTipPanel = Global.uiMsgReceive.itemTipPanel;
		mProperty.TargetName = name;
		mProperty.Label_Name.text = name;
		Global.uiMsgReceive.ShowLoadingTip(100);
		Global.mInterClient.InfoPlayer(name);
	}

	/// <summary>玩家信息到了：{"player_id"}</summary>
	public void UpdatePlayerShow(object param)
	{
		Dictionary<object, object> data = param as Dictionary<object, object>;
		InterGhost ghost = data != null ? GetPlayer(System.Convert.ToUInt32(data["player_id"])) : null;
		if (ghost == null || ghost.mName != mProperty.TargetName)
			return;
		mProperty.TargetID = ghost.mID;
		mProperty.SetDate();
		Global.uiMsgReceive.HideLoadingTip();
	}

	public static InterGhost GetPlayer(uint playerId)
	{
		InterMap map = Global.mInterClient.mMap;
		if (map == null)
			return null;
		InterGhost ghost;
		lock (map.mMiniGhosts)
			map.mMiniGhosts.TryGetValue(playerId, out ghost);
		return ghost;
	}
}

// 查看其他玩家界面（元神、法宝页签）的玩家信息栏：名字、等级
public class OtherCharacterOption : MonoBehaviour
{
	public UILabel mName;
	public UILabel mLevel;

	/// <summary>显示正在查看的玩家，并记住他（切换页签时参数为空，沿用这个名字）</summary>
	public void SetData(InterGhost ghost)
	{
		if (ghost == null)
			return;
		OtherAttribute.lastCharacterName = ghost.mName;
		mName.text = ghost.mName;
		mLevel.text = ghost.mRebornLevel > 0 ? ghost.mLevel + " [f1cc00][" + ghost.mRebornLevel + "转][-]" : ghost.mLevel.ToString();
	}

	/// <summary>打开聊天界面，私聊该玩家</summary>
	public static void Whisper(string name)
	{
		if (string.IsNullOrEmpty(name))
			return;
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["way"] = "私聊";
		dic["name"] = name;
		InterSource.Msgparam msg = new InterSource.Msgparam();
		msg.msgType = (int)InterSource.MsgType.FullShieldFormMsg;
		msg.msgDirection = 0;
		msg.param = new FullShieldWindowMsg("聊天", null, dic);
		Global.mUIReceive.SendMessage("uiToui", msg);
	}
}
