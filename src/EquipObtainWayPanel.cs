/*
 * Builds a window listing ways to obtain an item, driven by a function-name key passed to Init.
 * Start uses that key to choose a layout mode and to send an IconTalk request with the matching
 * code. The reply arrives as message 3328, which is handled only while the component is enabled.
 * Replies for window 68 are split by talk id into item cards, star items, titles and clickable
 * rows. On destroy the window asks for the small assistant to be shown again, unless a row click
 * set isClickRow first.
 */
using AFEngine;
using InterSource;
using System;
using System.Collections.Generic;
using UnityEngine;

public class EquipObtainWayPanel : CustomBehavior
{
	public GameObject upTitleBg;

	public GameObject upTitle;

	public UILabel downTitle;

	public UIGrid starItemGrid;

	public Transform itemPanel;

	public Transform rowPanel;

	public UIGrid rowGrid;

	public EquipObtainWayStarItem starItemPrefab;

	public EquipObtainWayItem itemResource;

	public EquipObtainWayRow rowResource;

	public UIScrollBar rowScrollBar;

	private Dictionary<string, string> iconTalkDictionary;

	private Dictionary<string, int> modelDictionary;

	private string functionName;

	private bool isClickRow;

	/// <summary>
	/// Both tables are keyed by the same function names. Init must pass one of these keys, or the
	/// lookups in Start throw.
	/// </summary>
	public EquipObtainWayPanel()
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("装备获取", "100");
		dictionary.Add("元神", "200");
		dictionary.Add("勋章", "300");
		dictionary.Add("锻造", "400");
		dictionary.Add("坐骑", "500");
		dictionary.Add("翅膀", "600");
		dictionary.Add("神器", "700");
		this.iconTalkDictionary = dictionary;
		Dictionary<string, int> dictionary2 = new Dictionary<string, int>();
		dictionary2.Add("装备获取", 1);
		dictionary2.Add("勋章", 2);
		dictionary2.Add("元神", 2);
		dictionary2.Add("锻造", 2);
		dictionary2.Add("坐骑", 2);
		dictionary2.Add("翅膀", 2);
		dictionary2.Add("神器", 2);
		this.modelDictionary = dictionary2;
	}

	public override void Init(object param)
	{
		this.functionName = (string)param;
	}

	public void ClickRow()
	{
		// A row calls this just before it navigates, so OnDestroy does not re-show the small
		// assistant.
		this.isClickRow = true;
	}

	private void Start()
	{
		this.rowScrollBar.barSize = 0.17f;
		this.rowScrollBar.Velvovan_IsChange = true;
		// Mode 1 is used by one key only, the same text HandleTalkId0 sets as the window name. The
		// other six keys use mode 2.
		int model = this.modelDictionary[this.functionName];
		this.EnterModel(model);
		Global.mInterClient.IconTalk("getweapon", string.Empty, this.iconTalkDictionary[this.functionName]);
	}

	private void OnEnable()
	{
		MsgDispatch.AddListener(3328, new Action<object>(this.OnNpcTalkWindow));
	}

	private void OnDisable()
	{
		MsgDispatch.RemoveListener(3328, new Action<object>(this.OnNpcTalkWindow));
	}

	private void OnDestroy()
	{
		if (this.isClickRow)
		{
			return;
		}
		Msgparam msgparam = new Msgparam(InterSource.MsgCode.SmallAssistantShow, 0, null);
		Global.uiMsgReceive.uiToui(msgparam);
	}

	private void EnterModel(int model)
	{
		// Mode 1 hides the star grid and keeps the item strip. Mode 2 hides the upper title and
		// the item strip, leaving room for star items.
		switch (model)
		{
		case 1:
			this.starItemGrid.gameObject.SetActive(false);
			break;
		case 2:
			this.upTitleBg.SetActive(false);
			this.upTitle.SetActive(false);
			this.itemPanel.gameObject.SetActive(false);
			break;
		}
	}

	private void OnNpcTalkWindow(object param)
	{
		Dictionary<object, object> dictionary = (Dictionary<object, object>)param;
		int windowId = (int)dictionary["windowid"];
		int talkId = (int)dictionary["talkid"];
		if (windowId != 68)
		{
			return;
		}
		string body = (string)dictionary["msg"];
		// Only the first non-empty '?'-separated segment is parsed; the rest is discarded.
		string[] array = body.Split(new char[]
		{
			'?'
		}, StringSplitOptions.RemoveEmptyEntries);
		body = array[0];
		// Talk 0 carries items@rows, and talk 1 carries title@stars@subtitle@rows. Other talk ids
		// are ignored.
		switch (talkId)
		{
		case 0:
			this.HandleTalkId0(body);
			break;
		case 1:
			this.HandleTalkId1(body);
			break;
		}
	}

	private void HandleTalkId0(string msg)
	{
		string[] array = msg.Split(new char[]
		{
			'@'
		}, StringSplitOptions.RemoveEmptyEntries);
		this.SetWindosName("装备获取");
		this.SetDownTitle("装备获取途径");
		this.HandleItem(array[0]);
		this.HandleRow(array[1]);
	}

	private void HandleTalkId1(string msg)
	{
		string[] array = msg.Split(new char[]
		{
			'@'
		}, StringSplitOptions.RemoveEmptyEntries);
		this.SetWindosName(array[0]);
		this.HandleStarItem(array[1]);
		this.SetDownTitle(array[2]);
		this.HandleRow(array[3]);
	}

	private void HandleItem(string content)
	{
		List<EquipObtainWayItem> items = new List<EquipObtainWayItem>();
		string[] itemContents = content.Split(new char[]
		{
			'#'
		}, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < itemContents.Length; i++)
		{
			string itemContent = itemContents[i];
			EquipObtainWayItem equipObtainWayItem = UnityEngine.Object.Instantiate<EquipObtainWayItem>(this.itemResource);
			equipObtainWayItem.transform.parent = this.itemPanel;
			equipObtainWayItem.transform.localScale = Vector3.one;
			equipObtainWayItem.Init(itemContent);
			// Each card gets the item panel's scroll view, so dragging a card scrolls the strip.
			equipObtainWayItem.SetDragView(this.itemPanel.GetComponent<UIScrollView>());
			items.Add(equipObtainWayItem);
		}
		this.AdjustItemsPosition(items);
	}

	private void AdjustItemsPosition(List<EquipObtainWayItem> itemList)
	{
		for (int i = 0; i < itemList.Count; i++)
		{
			EquipObtainWayItem equipObtainWayItem = itemList[i];
			// Cards sit 305 units apart, starting at x = -504 and y = 38. The first three land at
			// -504, -199 and 106.
			equipObtainWayItem.transform.localPosition = new Vector3(-504f + (float)i * 305f, 38f, 0f);
		}
		// The list must hold at least one card. The last card's arrow is hidden because nothing
		// follows it.
		itemList[itemList.Count - 1].HideArrow();
	}

	private void HandleStarItem(string content)
	{
		string[] array = content.Split(new char[]
		{
			'#'
		}, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0; i < array.Length; i++)
		{
			EquipObtainWayStarItem equipObtainWayStarItem = UnityEngine.Object.Instantiate<EquipObtainWayStarItem>(this.starItemPrefab);
			equipObtainWayStarItem.transform.parent = this.starItemGrid.transform;
			equipObtainWayStarItem.transform.localScale = Vector3.one;
			equipObtainWayStarItem.Init(array[i]);
		}
		// Reposition lays out the new children only after all of them are added.
		this.starItemGrid.Reposition();
	}

	private void HandleRow(string content)
	{
		string[] array = content.Split(new char[]
		{
			'#'
		}, StringSplitOptions.RemoveEmptyEntries);
		foreach (string text in array)
		{
			EquipObtainWayRow equipObtainWayRow = UnityEngine.Object.Instantiate<EquipObtainWayRow>(this.rowResource);
			equipObtainWayRow.transform.parent = this.rowGrid.transform;
			equipObtainWayRow.transform.localScale = Vector3.one;
			equipObtainWayRow.Init(text);
			equipObtainWayRow.SetDragView(this.rowPanel.GetComponent<UIScrollView>());
			// Each row keeps a back-reference so that a click can call ClickRow before navigating.
			equipObtainWayRow.SetEquipObtainWayPanel(this);
		}
		this.rowGrid.Reposition();
	}

	private void SetDownTitle(string title)
	{
		this.downTitle.text = title;
		((Component)this.downTitle).gameObject.SetActive(true);
	}

	private void SetWindosName(string name)
	{
		AfMenuController.InstanceSetTitle(name);
	}
}
