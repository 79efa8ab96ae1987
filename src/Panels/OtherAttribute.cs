using System.Collections.Generic;
using UnityEngine;
using InterMsg;

// 查看其他玩家：最近查看的角色名，以及服务器发来的该玩家信息（InfoPlayer 的回应存在 mMiniGhosts）
public static class OtherAttribute
{
	public static string lastCharacterName;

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
		msg.msgType = 1;
		msg.msgDirection = 0;
		msg.param = new FullShieldWindowMsg("聊天", null, dic);
		Global.mUIReceive.SendMessage("uiToui", msg);
	}
}
