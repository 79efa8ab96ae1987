using UnityEngine;

// 聊天面板中一行消息：文字控件、它的对象、频道
public class MessObj
{
	public ChatText chatText;
	public GameObject oj;
	public int type;
}

// 主界面轮播提示的一条：文字和种类（获得物品时播放音效）
public class MessageTip
{
	public enum MessageType
	{
		System,
		Get,
		Lose,
	}

	public string mMessage = string.Empty;
	public MessageType mType = MessageType.System;
}

// 快捷栏操作的常量
public static class Constant
{
	/// <summary>BAG_ITEM_LOSE 消息的 Button_Pos：物品放到哪一格</summary>
	public enum SCOperateType
	{
		NEW_ITEM = -1,		// 新得到的物品：放到第一个空格
	}
}
