using System.Collections.Generic;
using UnityEngine;

// 聊天面板的消息列表：显示一个频道（或全部频道 8）的消息，新消息加在最下面，超过上限时去掉最早的
public class ChatScrollPanel : MonoBehaviour
{
	public ChatText chatTextPrefab;		// 一行消息的模板
	public UIScrollView scrollView;

	private const int ALL_CHANNEL = 8;
	private const int MAX_COUNT = 32;	// 同 Chat.maxMessageCount
	private const int FONT_SIZE = 20;
	private const int WIDTH = 430;

	private ChatEventHandler mHandler;
	private int mShowType = ALL_CHANNEL;
	private List<ChatText> mLines = new List<ChatText>();

	public void Init()
	{
		mHandler = GetComponentInParent<ChatEventHandler>();
		if (chatTextPrefab != null)
		{
			chatTextPrefab.gameObject.SetActive(false);
		}
	}

	/// <summary>显示一个频道的消息（messages 为空时清空）</summary>
	public void Show(int type, string[] messages)
	{
		mShowType = type;
		Clear();
		if (messages != null)
		{
			for (int i = 0; i < messages.Length; i++)
			{
				AddLine(type, messages[i]);
			}
		}
		Layout();
	}

	/// <summary>显示全部频道的消息，types[i] 为 messages[i] 的频道</summary>
	public void ShowAll(string[] messages, int[] types)
	{
		mShowType = ALL_CHANNEL;
		Clear();
		for (int i = 0; i < messages.Length && i < types.Length; i++)
		{
			AddLine(types[i], messages[i]);
		}
		Layout();
	}

	/// <summary>收到一条新消息：属于当前显示的频道时加到最后</summary>
	public void Add(int type, string msg)
	{
		if (mShowType != ALL_CHANNEL && mShowType != type)
		{
			return;
		}
		AddLine(type, msg);
		Layout();
	}

	private void AddLine(int type, string msg)
	{
		if (chatTextPrefab == null || mHandler == null)
		{
			return;
		}
		GameObject o = NGUITools.AddChild(gameObject, chatTextPrefab.gameObject);
		o.SetActive(true);
		ChatText ct = o.GetComponent<ChatText>();
		ct.init(mHandler, FONT_SIZE, WIDTH, type, Format(type, msg), true);
		mLines.Add(ct);
		while (mLines.Count > MAX_COUNT)
		{
			Remove(mLines[0]);
			mLines.RemoveAt(0);
		}
	}

	// 频道颜色和频道名在前（同 Chat.AddChatMessage），系统消息的文字用自己的颜色
	private static string Format(int type, string msg)
	{
		if (type < 0 || type >= Chat.ChanelStr.Length)
		{
			return msg;
		}
		string head = Chat.colorStr[type] + Chat.ChanelStr[type] + " ";
		return type == 6 ? head + "[-]" + msg : head + msg + "[-]";
	}

	// 从上往下排，每行高为其文字高度，然后滚到最下面
	private void Layout()
	{
		float y = 0f;
		for (int i = 0; i < mLines.Count; i++)
		{
			mLines[i].transform.localPosition = new Vector3(0f, y, 0f);
			y -= mLines[i].RealHeight();
		}
		if (scrollView != null)
		{
			scrollView.ResetPosition();
		}
	}

	private void Clear()
	{
		for (int i = 0; i < mLines.Count; i++)
		{
			Remove(mLines[i]);
		}
		mLines.Clear();
	}

	private static void Remove(ChatText ct)
	{
		ct.StopAllCoroutines();
		Destroy(ct.gameObject);
	}
}
