/*
 * Shows a panel that offers two items, each used directly when owned or bought through quick-buy
 * and then used. AFUIInit parses the setup string and requests both item definitions. Their
 * callbacks fill the labels and, for a missing item, request shop list 20, whose reply (message
 * 2817) fills in the prices. Buying sets waitForUseID, and a later item-change message (1024) uses
 * the item and closes the panel. Guides are shown in Start, so AFUIInit must run first for them to
 * appear.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;
using InterSource;
using AFEngine;

public class ItemRecommendPanel : MonoBehaviour
{
	public UILabel labelTitle;
	public UILabel labelText;

	public UILabel itemNameLeft;
	public UILabel itemNameRight;
	public RewardItem itemLeft;
	public RewardItem itemRight;
	public UILabel labelActionLeft;
	public UILabel labelActionRight;
	public GameObject objCostLeft;
	public GameObject objCostRight;
	public UILabel labelCostLeft;
	public UILabel labelCostRight;

	int itemIDLeft;
	int itemIDRight;
	bool guideLeft;
	bool guideRight;
	int waitForUseID = -1;
	bool hasLeft;
	bool hasRight;
	bool mHasGuide = false;

	public static void HandleParam (Dictionary<object, object> windowparam)
	{
		int talkid = (int)windowparam ["talkid"];
		string msg = (string)windowparam ["msg"];
		// Forwards only the text before the first '?' in msg.
		Msgparam rMsg = new Msgparam (21248, 0, Global.SplitString (msg, '?') [0]);
		Global.uiMsgReceive.uiToui (rMsg);
	}

	void Awake ()
	{
		MsgDispatch.AddListener ((object)2817, OnGetPage20Over);
		MsgDispatch.AddListener ((object)1024, OnItemChange);
	}

	void Start ()
	{
		if (guideLeft || guideRight)
		{
			LoadGuide();			
		}
	}

	void OnDestroy ()
	{
		MsgDispatch.RemoveListener ((object)2817, OnGetPage20Over);
		MsgDispatch.RemoveListener ((object)1024, OnItemChange);
		CloseGuide();
	}

	/// <summary>
	/// Acts only after a quick-buy has started and only on a Dictionary&lt;string,int&gt; payload;
	/// if the item is not yet in the bag, the panel stays open for the next change.
	/// </summary>
	void OnItemChange (object param)
	{
		if (waitForUseID == -1)
			return;
		if (param == null)
			return;
		Dictionary<string,int> dic = param as Dictionary<string,int>;
		if (dic == null)
			return;
		if (TryUseItem (waitForUseID))
		{
			OnClose ();
		}
	}

	/// <summary>
	/// Ignores replies for other pages; only sides whose item is not owned get a price.
	/// </summary>
	void OnGetPage20Over (object param)
	{
		if (param == null)
			return;
		Dictionary<object, object> windowparam = null;
		Dictionary<object, object> paramDict = param as Dictionary<object, object>;
		if (paramDict != null && paramDict.ContainsKey ("page")) {
			int page = (int)paramDict ["page"];
			if (page == 20) {
				windowparam = paramDict;
			}
		}
		if (windowparam == null)
			return;

		List<InterMsg.InterGoods> data = (List<InterMsg.InterGoods>)windowparam ["data"];
		if (!hasLeft) {
			int priceLeft = GetPrice (data, itemIDLeft);
			labelCostLeft.text = priceLeft.ToString();
			objCostLeft.SetActive (true);
		}
		if (!hasRight) {
			int priceRight = GetPrice (data, itemIDRight);
			labelCostRight.text = priceRight.ToString();
			objCostRight.SetActive (true);
		}
	}

	/// <summary>
	/// Returns the first matching entry's price; a missing item raises an alert and shows 0.
	/// </summary>
	int GetPrice (List<InterGoods> goods, int typeID)
	{
		foreach (InterGoods goodsBase in goods)
		{
			if (goodsBase.type_id == typeID)
			{
				return goodsBase.price;
			}
		}
		Global.Alert("快捷购买列表没有物品" + typeID + ",请联系管理员!");
		return 0;
	}

	/// <summary>
	/// Expects "title#text#left,right" with each side written as "id_flag". For example,
	/// "T#B#1001_guide,1002_no" gives left 1001 with a guide and right 1002 without. Each side
	/// needs its underscore part, or the indexing fails.
	/// </summary>
	public void AFUIInit (object param)
	{
		string data = (string)param;
		string[] set1 = Global.SplitString (data, '#');
		labelTitle.text = set1 [0];
		labelText.text = set1 [1];
		string[] set2 = Global.SplitString (set1 [2], ',');
		itemIDLeft = int.Parse (Global.SplitString (set2 [0], '_') [0]);
		guideLeft = Global.SplitString (set2 [0], '_') [1].Equals ("guide");
		itemIDRight = int.Parse (Global.SplitString (set2 [1], '_') [0]);
		guideRight = Global.SplitString (set2 [1], '_') [1].Equals ("guide");
		EquipUtil.GetDesp (itemIDLeft, OnGetLeftDesp, null);
		EquipUtil.GetDesp (itemIDRight, OnGetRightDesp, null);
	}

	void OnGetLeftDesp (InterItemDef itemDef, object param)
	{
		itemNameLeft.text = itemDef.mName;
		int countLeft = ItemUtil.CountItemNumber(itemDef.mTypeID);
		itemLeft.AutoSetData (itemDef.mTypeID, countLeft.ToString(), null);
		if (countLeft > 0)
		{
			labelActionLeft.text = "使用";
			hasLeft = true;
		}
		else
		{
			labelActionLeft.text = "购买并使用";
			hasLeft = false;
			// Both sides may send this request; the reply fills whichever sides are still unowned.
			Global.mInterClient.VcoinShopList(20, 0);
		}
	}

	void OnGetRightDesp (InterItemDef itemDef, object param)
	{
		itemNameRight.text = itemDef.mName;
		int countRight = ItemUtil.CountItemNumber(itemDef.mTypeID);
		itemRight.AutoSetData (itemDef.mTypeID, countRight.ToString(), null);
		if (countRight > 0)
		{
			labelActionRight.text = "使用";
			hasRight = true;
		}
		else
		{
			labelActionRight.text = "购买并使用";
			hasRight = false;
			Global.mInterClient.VcoinShopList(20, 0);
		}
	}
	
	public void OnClose ()
	{
		Msgparam rMsg = new Msgparam (21249, 1, null);
		Global.uiMsgReceive.uiToui (rMsg);
	}

	/// <summary>
	/// Closes the panel even when TryUseItem finds no matching slot.
	/// </summary>
	public void OnLeftAction ()
	{
		if (hasLeft)
		{
			TryUseItem(itemIDLeft);
			OnClose ();
		}
		else
		{
			waitForUseID = itemIDLeft;
			ShowQuickBuy(waitForUseID);
		}
	}

	public void OnRightAction ()
	{
		if (hasRight)
		{
			TryUseItem(itemIDRight);
			OnClose ();
		}
		else
		{
			waitForUseID = itemIDRight;
			ShowQuickBuy(waitForUseID);
		}
	}

	private void ShowQuickBuy (int itemID)
	{
		Dictionary<object, object> pamram = new Dictionary<object, object>();
		pamram.Add("windowid", (int)WindowID.WindowID_QuickBuy);
		pamram.Add("talkid", 0);
		// Asks for one unit; the message text carries the id, the count 1 and this file's name.
		pamram.Add("msg", itemID + ",1?||" + "ItemRecommendPanel.cs");
		MsgDispatch.SendMsg((object)21252, pamram, false);
	}

	/// <summary>
	/// Scans bag slots 0 to 48 under the item dictionary's lock and uses one unit from the first
	/// slot holding the type. Returns false when no slot matches or there is no main character.
	/// </summary>
	private bool TryUseItem (int typeID)
	{
		if (Global.mInterClient != null && Global.mInterClient.mMainCharacter != null)
		{
			lock (Global.mInterClient.mMainCharacter.mItems)
			{
				for (int i = 0; i < 49; i++)
				{
					if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
					{
						InterItem item = (InterItem)Global.mInterClient.mMainCharacter.mItems[i];
						if (item.mTypeID == typeID)
						{
							Global.mInterClient.BagUseItem(item.mPosition, item.mTypeID,1);
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	void LoadGuide ()
	{
		mHasGuide = true;
		if (Global.uiMsgReceive.GuidePanel == null)
		{
			InitGuide();
		}
		// Shows one guide only, with the left side winning when both are flagged; the guide calls
		// the matching action method by name on this object.
		if (guideLeft)
		{
			Global.uiMsgReceive.GuidePanel.ShowGuide(labelActionLeft.transform, "yuan", 200, 200, GuideTip.EFingerDir.BOTTOM, gameObject, "OnLeftAction", null, "点击选择", 14, GuideTip.EFingerDir.TOP, true);
		}
		else if (guideRight)
		{
			Global.uiMsgReceive.GuidePanel.ShowGuide(labelActionRight.transform, "yuan", 200, 200, GuideTip.EFingerDir.BOTTOM, gameObject, "OnRightAction", null, "点击选择", 14, GuideTip.EFingerDir.TOP, true);
		}
	}

	/// <summary>
	/// Builds the shared guide panel from a prefab under the full-screen shield and gives it the
	/// shared XML parser; later panels reuse it.
	/// </summary>
	void InitGuide()
	{
		GameObject source = Resources.Load("GuideTips/GuideTips", typeof(GameObject)) as GameObject;
		GameObject newObj = Instantiate(source) as GameObject;
		newObj.transform.parent = Global.uiMsgReceive.fullShiledMgr.transform;
		newObj.transform.localScale = new Vector3(UICamera.mainCamera.orthographicSize, UICamera.mainCamera.orthographicSize, 1);
		newObj.transform.localPosition = Vector3.zero;
		Global.uiMsgReceive.GuidePanel = newObj.GetComponent<GuideTip>();
		Global.uiMsgReceive.GuidePanel._XmlDataParse = Global.uiMsgReceive._xmlDataParse;
	}

	/// <summary>
	/// Closes the shared guide only if this panel showed it, so another panel's guide stays open.
	/// </summary>
	void CloseGuide ()
	{
		if (mHasGuide)
		{
			mHasGuide = false;
			if (Global.uiMsgReceive.GuidePanel != null)
			{
				Global.uiMsgReceive.GuidePanel.CloseGuide(false);
			}
		}
	}
}
