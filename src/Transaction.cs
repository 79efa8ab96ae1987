/*
 * Drives the player-to-player trade window: Start registers the component with the UI message
 * receiver, lays out a 49-slot bag grid and calls OpenTransactionPanel, which resolves the
 * partner's ID, rebuilds the partner's offered items, builds this player's bag items once and
 * refreshes the offered gold and ingot labels. Items reach this player's trade area by being
 * dropped there (CheckPos) or through the tip button (PutToTransaction); both go through
 * CreateItem, which clones the item into the trade panel and reflows both offer grids with
 * ItemPos. A money panel keeps a slider and a text amount in step through AddPanelSlider and the
 * periodic AddPanelLabelHander, and AddPanelEnter sends only the increase over what is already
 * offered. Icons load asynchronously, and LoadDone_SetIcon shares one material per icon ID.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;
using System;
using AFEngine;

public class Transaction : MonoBehaviour
{
#region 自身物品的UI		
    /// <summary>
    /// Bag item sprites keyed by bag position; CreateItem uses it to hide the bag copy of an item
    /// once it is placed in this player's offer.
    /// </summary>
    Dictionary<int, EquipSpr> EquipItemArr = new Dictionary<int, EquipSpr>();
    /// <summary>
    /// This player's offered item objects keyed by bag position; CheckPos and PutToTransaction
    /// refuse to add once it holds 6 entries.
    /// </summary>
    Dictionary<int, GameObject> ItemArr = new Dictionary<int, GameObject>();
    /// <summary>
    /// The partner's offered item objects keyed by position; OpenTransactionPanel empties and
    /// rebuilds it on every call.
    /// </summary>
    Dictionary<int, GameObject> DesItemArr = new Dictionary<int, GameObject>();
    /// <summary>
    /// Type IDs written by CreateItem next to ItemArr and DesItemArr, under the same position keys.
    /// </summary>
    Dictionary<int, int> ItemArrType = new Dictionary<int, int>();
    Dictionary<int, int> DesItemArrType = new Dictionary<int, int>();

    /// <summary>
    /// Materials keyed by icon ID, filled by LoadDone_SetIcon so that items sharing an icon share
    /// one Material.
    /// </summary>
    Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
    private string ImageFormat = ".png";

    public UIMsgReceive _UIMsgReceive;
    public ItemTipPanel mItemTipPanel;
    public GameObject Res_ItemBg;
    public GameObject Res_Item;
    public UISprite mTitle;
    public List<UISprite> mTransactionItemBG = new List<UISprite>();

    public GameObject AddPanel;
    /// <summary>
    /// Values of AddPanelType: gold selects the game-money fields, ingot selects the VCoin fields.
    /// </summary>
    const int gold = 0, ingot = 1;
    int AddPanelType = 0;
    public UISlider AddSlider;
    public UILabel AddPanelInputLabel;

    public UILabel TransactionStatus;
    public UILabel playerName;
    public UILabel mPlayerVCoin;
    public UILabel mPlayerGameMoney;
    public UILabel mMainVCoin;
    public UILabel mMainGameMoney;

    public Transform ItemPanel;
    public Transform EquipItemPanel;
    /// <summary>
    /// Set by LoadEquipItem so that the bag items are built only once; ClearArr never destroys
    /// them.
    /// </summary>
    bool loadEquip = false;
    public Shader Item_Shader;

    /// <summary>
    /// Amounts this player has already offered, captured by OpenTransactionPanel; AddPanelEnter
    /// subtracts them so that only the increase is sent.
    /// </summary>
    int MainCoinNum = 0;
    int MainIngotNum = 0;
    /// <summary>
    /// Item whose tip showPanel opened last; PutToTransaction reads its position and type, so it
    /// must be set before that button can work.
    /// </summary>
    InterItem TargetObj;

#endregion

    class NetLoadParam
    {
        public string IconID;
        public EquipSpr espr;
    }

    /// <summary>
    /// -1 means the partner's ID has not been resolved yet; OpenTransactionPanel keeps retrying the
    /// lookup until it succeeds.
    /// </summary>
    private int mTradeTargetID = -1;

    public GameObject enterButton;
    public GameObject InputCoin;
    public GameObject InputMoney;

    public Transform mItemTip;

    #region 交易金钱滑动条检测

    /// <summary>
    /// While true, Update skips AddPanelLabelHander, so the periodic check does not rewrite the
    /// amount text.
    /// </summary>
    public bool mDragAddPanelSlider = false;

    #endregion
    
    public UILabel labelTransactionTips;

    /// <summary>
    /// Registration with UIMsgReceive and creation of the bag backgrounds happen before
    /// OpenTransactionPanel, which builds items on top of that grid.
    /// </summary>
    void Start()
    {
        _UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        _UIMsgReceive.TransactionObj = this;
        mItemTipPanel = _UIMsgReceive.itemTipPanel;
		InitEquipItemBg();

        for(int i = 0;i < mTransactionItemBG.Count;i++)
        {
            mTransactionItemBG[i].atlas = Global.ItemAtlas;
        }

		OpenTransactionPanel();

        // Shows the daily ingot trade limit held by the client, in red.
        labelTransactionTips.text = "[ff0000]每日交易元宝限额 " + Global.mInterClient.mTradeLimitVcoinDay + "[-]";
	}

    void Update()
    {
        // Checks the typed amount every fifth frame rather than every frame, and not at all while
        // the slider flag is set.
        if((Time.frameCount % 5) == 0 && !mDragAddPanelSlider)
        {
            AddPanelLabelHander();
        }
    }

    /// <summary>
    /// Set only when OpenTransactionPanel finds no trade partner; OnDisable then skips CloseTrade.
    /// </summary>
    bool IsTradeSuccessful = false;

    /// <summary>
    /// Creates 49 slot backgrounds in a 5-column grid spaced 106 units apart, with the first slot
    /// at (-212, 236). For example, count 7 gives column 2 and row 1, so the slot sits at x = -212
    /// + 2*106 = 0 and y = 236 - 106 = 130.
    /// </summary>
    private void InitEquipItemBg()
	{
		const int Item_Count=49;
		float Pos_X;
		float Pos_Y;
		
		int count = 0;
		float startX=-212;
		float startY=236;
		float space=106;
		for(int i=0;i<Item_Count;i++)
		{
			GameObject go=GameObject.Instantiate(Res_ItemBg) as GameObject;
			UISprite temp=go.GetComponent<UISprite>();
			temp.atlas=Global.ItemAtlas;
			temp.width=96;
			temp.height=96;
			
			go.transform.parent = EquipItemPanel;
			go.transform.localScale = Vector3.one;
			// (int)count/5*5 rounds count down to a multiple of 5, so the subtraction yields the
			// column (count mod 5).
			Pos_X=((float)count-(int)count/5*5)*space+startX;
			Pos_Y=startY-(int)count/5*space;
			go.transform.localPosition = new Vector3(Pos_X,Pos_Y,0);
			
			go.GetComponent<BoxCollider>().size = new Vector3(105,105,0);
			count ++;
		}
	}

    public void OpenTransactionPanel()
    {
        // An empty partner name means the trade is over. The method marks the trade as done, so
        // OnDisable will not close it again, asks the UI receiver for a full-screen shield window
        // and builds nothing.
        if (Global.mInterClient.mMainCharacter.mTradeTarget == "")
        {
            IsTradeSuccessful = true;
            FullShieldWindowMsg msg = new FullShieldWindowMsg("交易", null, null);
            InterSource.Msgparam mp = new InterSource.Msgparam(1, (int)InterSource.MsgFlags.SF_SHOWSCREEN | (int)InterSource.MsgFlags.SF_CLICKCURSOR, msg);
            Global.mUIReceive.SendMessage("uiToui", mp);
            return;
        }

        #region 获取交易对象ID

        // Scans the ghosts under their lock and takes the first one whose name equals the partner
        // name; with no match the ID stays -1.
        if (mTradeTargetID == -1)
        {
            lock (Global.mInterClient.mMap.mGhosts)
            {
                foreach (InterGhost gh in Global.mInterClient.mMap.mGhosts.Values)
                {
                    if (gh.mName == Global.mInterClient.mMainCharacter.mTradeTarget)
                    {
                        mTradeTargetID = (int)gh.mID;
                        break;
                    }
                }
            }
        }

        // If the partner has already submitted, the status label shows the confirmed state right
        // away.
        if (Global.mInterClient.mMainCharacter.mTradeDesSubmit == 1)
        {
            playerEnter(true);
        }

        #endregion

        // Only the partner's items are destroyed here, because they are recreated from
        // mDesTradeItems below; this player's offered items stay on screen.
        ClearArr(false);
        if(!loadEquip)
        LoadEquipItem();

        #region 加载交易栏物品

        // Null entries in the partner's item table are skipped.
        lock (Global.mInterClient.mMainCharacter.mDesTradeItems)
        {
            foreach (object obj in Global.mInterClient.mMainCharacter.mDesTradeItems.Values)
            {
                if (obj != null)
                {
                    InterItem eIf = (InterItem)obj;
                    CreateItem(eIf, false);
                }
            }
        }

        #endregion

        mPlayerGameMoney.text = Global.mInterClient.mMainCharacter.mTradeDesGameMoney.ToString();
        mPlayerVCoin.text = Global.mInterClient.mMainCharacter.mTradeDesVcoin.ToString();

        mMainVCoin.text = Global.mInterClient.mMainCharacter.mTradeVcoin.ToString();
        // Numeric copies of the offered amounts, for AddPanelEnter to compute the difference.
        MainIngotNum = Global.mInterClient.mMainCharacter.mTradeVcoin;
        mMainGameMoney.text = Global.mInterClient.mMainCharacter.mTradeGameMoney.ToString();
        MainCoinNum = Global.mInterClient.mMainCharacter.mTradeGameMoney;
        playerName.text = Global.mInterClient.mMainCharacter.mTradeTarget + "(Lv" + Global.mInterClient.mMainCharacter.mTradeDesLevel + ")";
    }


	/// <summary>
	/// Builds one sprite for each bag item whose position is 0–99. Each sprite goes into the same
	/// 5-column grid as the backgrounds (start y 237) and gets its quality effect, stack label,
	/// icon request, binding lock and upgrade level. It is recorded in EquipItemArr under its
	/// position.
	/// </summary>
	private void LoadEquipItem()
	{
		loadEquip=true;
		
		float startX=  -212;
		float startY=  237;
		float space= 106;
		
		#region 添加背包物品

		lock (Global.mInterClient.mMainCharacter.mItems)
		{

			foreach (object obj in Global.mInterClient.mMainCharacter.mItems.Values)
			{
				InterItem eIf = (InterItem)obj;
				// Null entries and positions outside 0–99 are not shown in the bag grid.
				if (eIf != null && eIf.mPosition >= 0 && eIf.mPosition < 100)
				{
					GameObject go = GameObject.Instantiate(Res_Item) as GameObject;
					go.transform.parent = EquipItemPanel;
					go.transform.localScale = Vector3.one;

					BoxCollider boxc = go.GetComponent((typeof(Collider))) as BoxCollider;
					boxc.size = new Vector3(102, 102, 0);

					float Pos_X = ((float)eIf.mPosition - (int)eIf.mPosition / 5 * 5) * space + startX;

					float Pos_Y = startY - (int)eIf.mPosition / 5 * space;

					go.transform.localPosition = new Vector3(Pos_X, Pos_Y, -1);
					EquipSpr Item_Sc = go.GetComponent<EquipSpr>();

					EquipButton EquipButt = Item_Sc.EquipBt;
					EquipButt.ItemPanel = EquipItemPanel.gameObject;


					Item_Sc._UiMsgReceive = _UIMsgReceive;
					Item_Sc.it = eIf;

					#region 判断称号是否有闪光效果

					// Only the effect's z changes, to 1; x and y stay as they are.
					Item_Sc.ItemEffect.gameObject.transform.localPosition = new Vector3(Item_Sc.ItemEffect.transform.localPosition.x, Item_Sc.ItemEffect.transform.localPosition.y, 1);

					string IconID = null;
					string str = null;

                    lock (Global.mInterClient.mItemDesp2)
					{
                        // The icon path is built as "data/i/" + icon string + ".png" from the
                        // item's description, looked up by type ID under the description table's
                        // lock.
                        IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[eIf.mTypeID].mIconID);
						str = "data/i/" + IconID + ImageFormat;
						Item_Sc.OpenEffect = true;
                        int Item_Quality = Global.mInterClient.mItemDesp2[eIf.mTypeID].mQuality;
                        Item_Sc.EffectColor = EquipUtil.GetEffectColor(Item_Quality, eIf);
						// An empty colour string from GetEffectColor means the quality has no
						// glow, so the effect is turned off.
						if (Item_Sc.EffectColor.Equals(""))
						{
							Item_Sc.OpenEffect = false;
						}
					}
					
					#endregion
					
					#region 判断物品是否堆叠

					// The stack count label appears only for stacks above 1.
					if (eIf.mZipNum > 1)
					{
						Item_Sc.TheLabel.gameObject.SetActive(true);
						Item_Sc.TheLabel.text = eIf.mZipNum.ToString();
						Item_Sc.TheLabel.transform.localPosition = new Vector3(41, -30, -2);
					}
					else
					{
						Item_Sc.TheLabel.gameObject.SetActive(false);
					}

					#endregion
					
					#region 加载物品图片

					NetLoadParam param = new NetLoadParam();
					param.IconID = IconID;
					param.espr = Item_Sc;
					// Loading is asynchronous; the param object carries the sprite to update and
					// the icon ID used as the material cache key.
					Global.netload.LoadData(str, new LoadCallback(LoadDone_SetIcon), param, false);

					#endregion
					
					go.name = "Item" + eIf.mPosition;
					EquipButt.TransactionTarget = this;
					EquipButt.buttonNum = eIf.mTypeID;
					EquipButt.ItemPos = eIf.mPosition;
					EquipButt.isEquip = false;


                    #region 绑定标签

                    // Bit 0 of mItemFlags marks a bound item, except type 19003, which is never
                    // marked as bound here.
                    if ((eIf.mItemFlags & 1) != 0 && eIf.mTypeID != 19003)
                    {
                        Item_Sc.Binding = true;
                    }
                    else
                    {
                        Item_Sc.Binding = false;
                    }

                    #endregion

                    #region 设置强化等级

					    Item_Sc.EquipBt.TransactionClick = true;
                        Item_Sc.SetUpgradeCount(eIf.mUpgradeCount);

                    #endregion
					Item_Sc.SetEquipItemLockStatus(Item_Sc.Binding); //设置锁定

					// A second item at the same position replaces the earlier sprite in the
					// dictionary.
					if (EquipItemArr.ContainsKey(eIf.mPosition))
					{
						EquipItemArr[eIf.mPosition] = Item_Sc;
					}
					else
					{
						EquipItemArr.Add(eIf.mPosition, Item_Sc);
					}
				}
			}

		}


		#endregion
	}

    /// <summary>
    /// Handles a bag item dropped at (x, y). It first snaps the dragged object back to its bag
    /// slot, so a rejected drop leaves it in place. It refuses bound items (with an alert) and a
    /// full offer of 6. It then tests one row of 5 trade cells centred from (-467, -146.2), 116.75
    /// apart, each ±50 wide. For example, x = -240 and y = -150 fall in cell 2, whose centre is at
    /// x = -233.5. On a hit it sends TradeAddItem, then builds the trade copy and returns true.
    /// </summary>
    public bool CheckPos(float x,  float y,int id, int pos,GameObject Item)
    {
        // Shifts the drop point by the bag panel's local offset before the hit test.
        x += EquipItemPanel.localPosition.x;
        y += EquipItemPanel.localPosition.y;

        const float start_X = -212;
        const float start_Y = 237;
        const float space = 106;

        #region 计算物品位置

        Item.transform.parent = EquipItemPanel;
        float Pos_X = ((float)pos - (int)pos / 5 * 5) * space + start_X;
        Item.transform.parent = EquipItemPanel;

        float Pos_Y = start_Y - (int)pos / 5 * space;

        Item.transform.localPosition = new Vector3(Pos_X, Pos_Y, -1);

        #endregion

        #region 检测锁定和道具

        lock(Global.mInterClient.mMainCharacter.mItems)
        {
            if( Global.mInterClient.mMainCharacter.mItems.ContainsKey(pos) )
            {
                InterItem item = (InterItem)Global.mInterClient.mMainCharacter.mItems[pos];
                if( item != null )
                {
                    if( (item.mItemFlags & 1) != 0 )
                    {
                        Global.Alert("亲，绑定物品不能交易哦！");
                        return false;
                    }
                }
            }
        }

        #endregion


        if( ItemArr.Count >= 6 )
        {
            return false;
        }

        float width = 116.75f;
        Vector2 p1 = new Vector2(-467, -146.2f);

        for (int i = 0; i < 5; i++)
        {
            Vector2 p2 = new Vector2(p1.x + i * width, p1.y);
            if (x < p2.x + 50 && x > p2.x - 50 && y > p2.y - 50 && y < p2.y + 50)
            {
                    Global.mInterClient.TradeAddItem(pos, id);
                lock(Global.mInterClient.mMainCharacter.mItems)
                {
                    if( Global.mInterClient.mMainCharacter.mItems.ContainsKey(pos) )
                    {
                        CreateItem((InterItem)Global.mInterClient.mMainCharacter.mItems[pos], true);
                    }
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Clones an item into the trade panel. The sprite gets a fresh InterItem with copied fields,
    /// so it does not hold the caller's instance, and mTradeItem is set so that showPanel offers no
    /// put-in button for it. isMain chooses this player's or the partner's dictionaries, keyed by
    /// position. The body runs under the description table's lock because it reads the icon and
    /// quality from that table.
    /// </summary>
    void CreateItem(InterItem item, bool isMain)
    {
        lock(Global.mInterClient.mItemDesp2)
        {
            InterItem Item_if = item;
            GameObject Item_Object = GameObject.Instantiate(Res_Item) as GameObject;
            Item_Object.transform.parent = ItemPanel;
            Item_Object.transform.localScale = Vector3.one;
            BoxCollider Item_boxC = Item_Object.GetComponent((typeof(Collider))) as BoxCollider;
            Item_boxC.size = new Vector3(102, 102, 0);
            EquipSpr Item_Scpt = Item_Object.GetComponent<EquipSpr>();
            EquipButton Item_ButtonScpt = Item_Scpt.EquipBt;
            Item_ButtonScpt.ItemPanel = ItemPanel.gameObject;
            Item_Scpt._UiMsgReceive = _UIMsgReceive;
            Item_Scpt.it = new InterItem();

            Item_Scpt.it.mTypeID = Item_if.mTypeID;
            Item_Scpt.it.mPosition = Item_if.mPosition;
            Item_Scpt.it.mDuration = Item_if.mDuration;
            Item_Scpt.it.mDuraMax = Item_if.mDuraMax;
            Item_Scpt.it.mAddAC = Item_if.mAddAC;
            Item_Scpt.it.mAddDC = Item_if.mAddDC;
            Item_Scpt.it.mAddSC = Item_if.mAddSC;
            Item_Scpt.it.mAddMC = Item_if.mAddMC;
            Item_Scpt.it.mAddMAC = Item_if.mAddMAC;
            Item_Scpt.it.mAddHp = Item_if.mAddHp;
            Item_Scpt.it.mAddMp = Item_if.mAddMp;
            Item_Scpt.it.mComat_effectiveness = Item_if.mComat_effectiveness;
            Item_Scpt.it.mStone1 = Item_if.mStone1;
            Item_Scpt.it.mStone2 = Item_if.mStone2;
            Item_Scpt.it.mStone3 = Item_if.mStone3;
            Item_Scpt.it.mStone4 = Item_if.mStone4;
            Item_Scpt.it.activeFlag = Item_if.activeFlag;
            Item_Scpt.it.rankAttrFlag = Item_if.rankAttrFlag;
            Item_Scpt.it.rankValue = Item_if.rankValue;
            Item_Scpt.it.show_flags = Item_if.show_flags;
            Item_Scpt.it.mZipNum = Item_if.mZipNum;
            Item_Scpt.it.mItemFlags = Item_if.mItemFlags;
            Item_Scpt.it.mUpgradeCount = Item_if.mUpgradeCount;
            Item_Scpt.it.mComat_effectiveness = Item_if.mComat_effectiveness;
            Item_Scpt.mTradeItem = true;

            #region 判断称号是否有闪光效果

            Item_Scpt.ItemEffect.gameObject.transform.localPosition = new Vector3(Item_Scpt.ItemEffect.transform.localPosition.x, Item_Scpt.ItemEffect.transform.localPosition.y, 1);

            string IconID = null;
            string str = null;

            IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[item.mTypeID].mIconID);
            str = "data/i/" + IconID + ImageFormat;

            Item_Scpt.OpenEffect = true;
            int Item_Quality = Global.mInterClient.mItemDesp2[item.mTypeID].mQuality;
            Item_Scpt.EffectColor = EquipUtil.GetEffectColor(Item_Quality, item);
            if (Item_Scpt.EffectColor.Equals(""))
            {
                Item_Scpt.OpenEffect = false;
            }

            #endregion

            #region 判断物品是否堆叠

            if (item.mZipNum > 1)
            {
                Item_Scpt.TheLabel.gameObject.SetActive(true);
                Item_Scpt.TheLabel.text = item.mZipNum.ToString();
                Item_Scpt.TheLabel.transform.localPosition = new Vector3(41, -30, -2);
            }
            else
            {
                Item_Scpt.TheLabel.gameObject.SetActive(false);
            }

            #endregion

            #region 加载物品图片

            NetLoadParam param = new NetLoadParam();
            param.IconID = IconID;
            param.espr = Item_Scpt;
            Global.netload.LoadData(str, new LoadCallback(LoadDone_SetIcon), param, false);

            // Depths stack the parts as effect (4), icon (5), count label (6) and upgrade level
            // (7), so the glow stays behind the icon.
            Item_Scpt.TheTexture.depth = 5;
            Item_Scpt.ItemEffect.depth = 4;
            Item_Scpt.TheLabel.depth = 6;

            #endregion

            Item_Scpt.SetUpgradeCount(item.mUpgradeCount);
            Item_Scpt.mUpgradeCount.depth = 7;

            Item_Object.name = "Item" + ((InterItem)item).mPosition.ToString();
            Item_ButtonScpt.TransactionTarget = this;
            Item_ButtonScpt.buttonNum = item.mTypeID;
            Item_ButtonScpt.ItemPos = item.mPosition;
            Item_ButtonScpt.isEquip = false;
            Item_ButtonScpt.TransactionClick = true;

            if (isMain)
            {
                ItemArr[Item_Scpt.it.mPosition] = Item_Object;
                ItemArrType[Item_Scpt.it.mPosition] = item.mTypeID;
            }
            else
            {
                DesItemArr[Item_Scpt.it.mPosition] = Item_Object;
                DesItemArrType[Item_Scpt.it.mPosition] = item.mTypeID;
            }
        }

        // For this player's own item, the matching bag sprite is hidden so it no longer shows in
        // the bag.
        if (isMain && EquipItemArr.ContainsKey(item.mPosition))
        {
            EquipItemArr[item.mPosition].gameObject.SetActive(false);
        }
        ItemPos();
    }


    /// <summary>
    /// Reflows both offer grids in 3 columns spaced 95 apart, this player's starting at (-79, 70)
    /// and the partner's at (-414, 70). For example, the fifth own item (index 4) wraps to column 1
    /// of row 1 and lands at (16, -25). Items are placed in dictionary enumeration order.
    /// </summary>
    void ItemPos()
    {
        float Item_space = 95;
        Vector2 sPos = new Vector2(-79, 70);

        int count = 0, countH = 0;
        foreach (GameObject go in ItemArr.Values)
        {
            go.transform.localPosition = new Vector3(sPos.x + count * Item_space, sPos.y - countH * Item_space, -1);
            count++;
            if (count > 2)
            {
                count = 0;
                countH += 1;
            }
        }

        sPos = new Vector2(-414, 70);
        count = 0; countH = 0;
        foreach (GameObject go1 in DesItemArr.Values)
        {
            go1.transform.localPosition = new Vector3(sPos.x + count * Item_space, sPos.y - countH * Item_space, -1);
            count++;
            if (count > 2)
            {
                count = 0;
                countH += 1;
            }
        }
    }


    /// <summary>
    /// Opens the item tip for a clicked sprite; type 19003 never gets a tip. The target ID passed
    /// to the tip is the trade partner's when the sprite's local y is positive, and otherwise the
    /// current map target's. The tip is anchored under the sprite's parent, at the sprite's local
    /// position, and the item is kept in TargetObj for PutToTransaction.
    /// </summary>
    public void showPanel(GameObject Gobj)
    {
        EquipSpr eqspr = (EquipSpr)Gobj.GetComponent<EquipSpr>();

        int targetID = -1;

        if(eqspr.it.mTypeID == 19003)
        {
            return;
        }

        if (Gobj.transform.localPosition.y > 0)
        {
            targetID = mTradeTargetID;
        }
        else
        {
            targetID = (int)DisplayMap.mTarget.mParam;
        }

        mItemTipPanel.Init(eqspr.it, 0,"",true, true, targetID);
        // Only bag items, not trade-area copies, get the button that puts the item into the trade.
        if (!eqspr.mTradeItem)
        {
            Dictionary<string, ItemTipButtonMsg.ClickCallBack> d1 = new Dictionary<string, ItemTipButtonMsg.ClickCallBack>();
            d1.Add("PutTransactionButton", PutToTransaction);
            mItemTipPanel.InitButton(d1);
        }
        mItemTipPanel.SetLocalPositionX(Gobj.transform.position.x);
        mItemTip.transform.parent = Gobj.transform.parent;
        mItemTip.localPosition = Gobj.transform.localPosition;
        mItemTipPanel.mTargetTip = mItemTip.gameObject;

        mItemTip.gameObject.SetActive(true);

        TargetObj = eqspr.it;
    }

    /// <summary>
    /// Keeps the typed amount inside [already offered, already offered + remaining money] and moves
    /// the slider to match. With 100 offered and 400 left, input 300 gives a slider of 200/400 =
    /// 0.5; input 600 becomes 500 with the slider at 1; input 50 is reset to 100 with the slider at
    /// 0. Text that fails to parse counts as 0. When no money is left, any larger input meets the
    /// clamp test, so the division is never reached with 0.
    /// </summary>
    public void AddPanelLabelHander()
    {
        if (AddPanel.activeSelf)
        {
            int NowNum = 0;//当前自已身上的money或vcoin
            int InputNum = 0;//设定为多少

            if (AddPanelType == gold)
            {
                int.TryParse(mMainGameMoney.text, out NowNum);
                int.TryParse(AddPanelInputLabel.text, out InputNum);
                if (NowNum < InputNum)
                {
                    if (InputNum >= Global.mInterClient.mMainCharacter.mGameMoney + NowNum)
                    {
                        AddPanelInputLabel.text = (Global.mInterClient.mMainCharacter.mGameMoney + NowNum).ToString();
                        AddSlider.value = 1;
                    }
                    else
                    {
                        AddSlider.value = ((float)(InputNum - NowNum)) / Global.mInterClient.mMainCharacter.mGameMoney;
                    }
                }
                else
                {
                    AddPanelInputLabel.text = mMainGameMoney.text;
                    AddSlider.value = 0;
                }
            }
            else
            {
                int.TryParse(mMainVCoin.text, out NowNum);
                int.TryParse(AddPanelInputLabel.text, out InputNum);
                if (NowNum < InputNum)
                {
                    if (InputNum >= Global.mInterClient.mMainCharacter.mVCoin + NowNum)
                    {
                        AddPanelInputLabel.text = (Global.mInterClient.mMainCharacter.mVCoin + NowNum).ToString();
                        AddSlider.value = 1;
                    }
                    else
                    {
                        AddSlider.value = ((float)(InputNum - NowNum)) / (float)Global.mInterClient.mMainCharacter.mVCoin;
                    }
                }
                else
                {
                    AddPanelInputLabel.text = mMainVCoin.text;
                    AddSlider.value = 0;
                }
            }
        }
    }

    /// <summary>
    /// Inverse of AddPanelLabelHander: amount = already offered + (int)(remaining money × slider).
    /// With 100 offered, 400 left and the slider at 0.5, the text becomes 300.
    /// </summary>
    public void AddPanelSlider()
    {
        if (AddPanel.activeSelf)
        {
            int baseNum = 0;
            if (AddPanelType == gold)
            {
                int.TryParse(mMainGameMoney.text, out baseNum);
                AddPanelInputLabel.text = (((int)(Global.mInterClient.mMainCharacter.mGameMoney * AddSlider.value)) + baseNum).ToString();
            }
            else
            {
                int.TryParse(mMainVCoin.text, out baseNum);
                AddPanelInputLabel.text = (((int)(Global.mInterClient.mMainCharacter.mVCoin * AddSlider.value)) + baseNum).ToString();
            }
        }
    }

    /// <summary>
    /// Always destroys the partner's items; this player's items are destroyed as well only when
    /// isFull is true.
    /// </summary>
    void ClearArr(bool isFull)
    {
        foreach (GameObject go in DesItemArr.Values)
        {
            Destroy(go);
        }
        DesItemArr.Clear();
        if (!isFull)
            return;
        foreach (GameObject go in ItemArr.Values)
        {
            Destroy(go);
        }
        ItemArr.Clear();
    }

    /// <summary>
    /// Steps the slider by 0.01 and recomputes the amount text from it; CutNum below does the same
    /// in the other direction.
    /// </summary>
    public void AddNum()
    {
        AddSlider.value += 0.01f;
        AddPanelSlider();
    }

    public void CutNum()
    {
        AddSlider.value -= 0.01f;
        AddPanelSlider();
    }

    /// <summary>
    /// Called from the tip button for TargetObj. It refuses a full offer or a bound item with an
    /// alert. Otherwise it re-reads the item from the bag by position, builds the trade copy and
    /// tells the server; if that bag slot is empty, nothing happens.
    /// </summary>
    public void PutToTransaction()
    {
        if( ItemArr.Count >= 6 )
        {
            Global.Alert("交易栏已满！！！");
            return;
        }

        #region 检测锁定和道具

        lock(Global.mInterClient.mMainCharacter.mItems)
        {
            if( Global.mInterClient.mMainCharacter.mItems.ContainsKey(TargetObj.mPosition) )
            {
                InterItem item = (InterItem)Global.mInterClient.mMainCharacter.mItems[TargetObj.mPosition];
                if( item != null )
                {
                    if( (item.mItemFlags & 1) != 0 )
                    {
                        Global.Alert("亲，绑定物品不能交易哦！");
                        return;
                    }

                    CreateItem(item, true);
                    Global.mInterClient.TradeAddItem(TargetObj.mPosition, TargetObj.mTypeID);
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// Closing the window cancels the trade, unless OpenTransactionPanel already found that the
    /// trade had ended.
    /// </summary>
    void OnDisable()
    {
        if (!IsTradeSuccessful)
        {
            Global.mInterClient.CloseTrade();
        }
    }


    /// <summary>
    /// Cancels the trade and disables the colliders of both money inputs and the confirm button, so
    /// they take no more clicks.
    /// </summary>
    public void CloseTransa()
    {
        ChatMessage.isCancelTrans = true;
        Global.mInterClient.CloseTrade();
        InputCoin.GetComponent<Collider>().enabled = false;
        InputMoney.GetComponent<Collider>().enabled = false;
        enterButton.GetComponent<Collider>().enabled = false;
    }

    /// <summary>
    /// Submits this player's side and then disables the same inputs as CloseTransa.
    /// </summary>
    public void EnterTransa()
    {
        Global.mInterClient.TradeSubmit();
        InputCoin.GetComponent<Collider>().enabled = false;
        InputMoney.GetComponent<Collider>().enabled = false;
        enterButton.GetComponent<Collider>().enabled = false;
    }

    /// <summary>
    /// Resets the slider to 0 and, through AddPanelSlider, sets the amount text to the gold already
    /// offered; AddIngotPanel below does the same for ingots.
    /// </summary>
    public void AddCoinPanel()
    {
        mDragAddPanelSlider = true;
        AddPanelType = gold;
        AddSlider.value = 0;
        AddPanel.SetActive(true);
        AddPanelSlider();
        mDragAddPanelSlider = false;
    }

    public void AddIngotPanel()
    {
        mDragAddPanelSlider = true;
        AddPanelType = ingot;
        AddSlider.value = 0;
        AddPanel.SetActive(true);
        AddPanelSlider();
        mDragAddPanelSlider = false;
    }

    /// <summary>
    /// Shows the confirmed state in green and the unconfirmed state in red.
    /// </summary>
    public void playerEnter(bool isEnter)
    {
        if (isEnter)
        {
            TransactionStatus.text = "已确定";
            TransactionStatus.color = new Color(0, 1, 0);
        }
        else
        {
            TransactionStatus.text = "未确定";
            TransactionStatus.color = new Color(1, 0, 0);
        }
    }



    /// <summary>
    /// Sends the increase over the amount already offered, capped at the remaining money. With 100
    /// offered, input 300 and 400 left, it sends 200; with input 700 the increase of 600 exceeds
    /// 400, so it sends 400. Then it hides the panel and clears the text.
    /// </summary>
    public void AddPanelEnter()
    {
        if (AddPanelType == gold)
        {
            int InputNum = 0;//设定为多少

            int.TryParse(AddPanelInputLabel.text, out InputNum);

            if (InputNum - MainCoinNum <= Global.mInterClient.mMainCharacter.mGameMoney)
            {
                Global.mInterClient.TradeAddGameMoney(InputNum - MainCoinNum);
            }
            else
            {
                Global.mInterClient.TradeAddGameMoney(Global.mInterClient.mMainCharacter.mGameMoney);
            }
        }
        else
        {
            int InputNum = 0;//设定为多少

            int.TryParse(AddPanelInputLabel.text, out InputNum);

            if (InputNum - MainIngotNum <= Global.mInterClient.mMainCharacter.mVCoin)
            {
                Global.mInterClient.TradeAddVcoin(InputNum - MainIngotNum);
            }
            else
            {
                Global.mInterClient.TradeAddVcoin(Global.mInterClient.mMainCharacter.mVCoin);
            }
        }
        AddPanel.SetActive(false);
        AddPanelInputLabel.text = "";

    }

    public void AddPanelCancel()
    {
        AddPanel.SetActive(false);
        AddPanelInputLabel.text = "";
    } 

    public void ClickSound()
    {
        Global.OpenCloseSound();
    }

    /// <summary>
    /// Called when an icon download finishes. Null data leaves the sprite as it is. If a material
    /// is already cached for the icon ID, the sprite reuses it and the new texture goes unused;
    /// otherwise a material is made with Item_Shader and this texture, assigned and cached.
    /// </summary>
    void LoadDone_SetIcon(object retValue, object param)
    {
        byte[] data = retValue as byte[];
        NetLoadParam p = (NetLoadParam)param;
        if( data == null )
        {
            return;
        }

        Texture2D texture = Global.byte2texture(data);
        if (texture != null)
        {
            if (ItemMat.ContainsKey(p.IconID))
            {
                p.espr.TheTexture.material = ItemMat[p.IconID];
            }
            else
            {
                Material mt = new Material(Item_Shader);
                mt.mainTexture = texture;
                p.espr.TheTexture.material = mt;
                ItemMat[p.IconID] = mt;
            }
            texture = null;
        }

        data = null;
    }
}
