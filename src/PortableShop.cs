/*
 * Runs a portable shop window with sell, buy and repair tabs over the main character's bag. Start
 * asks the server for the shop list, lays out a grid of slot backgrounds, creates one item widget
 * per bag item at positions 0 to 99 except one skipped type, and sorts each widget into drug,
 * wearable or unwearable groups. Ticked checkboxes in mGrayItemLis are what the sell total and
 * Sell read, keyed by the same button numbers as mAllEquipItemLis and the group maps, so all these
 * maps must be renumbered together. The buy tab is filled only after a server reply reaches
 * InitShopId2, and item icons arrive asynchronously through LoadDone and LoadDone2.
 */
using System;
using System.Collections.Generic;
using AFEngine;
using InterMsg;
using InterSource;
using UnityEngine;

public class PortableShop : CustomBehavior
{
	public GameObject OneKeySellButton;
	
	public UISprite mTitle;
	
	public UIMsgReceive mUIMsgReceive;
	
	public GameObject mSellPanel;
	
	public GameObject mBuyPanel;
	
	public GameObject mLoadingPanel;
	
	public UISprite mSellPanelButton;
	
	public UISprite mBuyPanelButton;

	public Shader Res_ItemShader;
	
	/// <summary>
	/// Taken once from the client in InitShopID and passed to every sell, buy and repair request.
	/// </summary>
	private uint mShopID;
	
	/// <summary>
	/// Makes InitShopID act only on its first call.
	/// </summary>
	private bool mInitFlag;
	
	private string ImageFormat = ".png";
	
	/// <summary>
	/// Real seconds gathered since the loading spinner last turned.
	/// </summary>
	private float mLoadingTime;
	
	public Transform mLoadingRound;
	

	/// <summary>
	/// Subtracted from a button number to get its grid slot; at 0 the slot index equals the button
	/// number.
	/// </summary>
	private int Offset = 0;

	
	/// <summary>
	/// Slot backgrounds built by Init, destroyed and rebuilt on every Init call.
	/// </summary>
	private List<GameObject> mEquipBgArr = new List<GameObject>();

	/// <summary>
	/// One row per slot: column 0 holds the button number in that slot or -1 when empty, columns 1
	/// and 2 hold its local x and y. InitArr fills only mRow * mColumn rows.
	/// </summary>
	private float[,] mEquip2V3 = new float[1000, 3];

	/// <summary>
	/// Local position of the top-left slot; columns step right and rows step down by the cell size
	/// plus 8.
	/// </summary>
	Vector3 mEquipPos = new Vector3(-470f, 154.4f, -4);

	
	/// <summary>
	/// Widgets created by the last InitEquip, hidden and dropped at the start of the next one.
	/// </summary>
	private List<EquipSpr> mEquipArr = new List<EquipSpr>();
	
	/// <summary>
	/// Materials cached by icon id, so that in LoadDone items sharing an icon reuse one material.
	/// </summary>
	private Dictionary<string, Material> mItemMat = new Dictionary<string, Material>();

	
	public GameObject Res_EquipSpr;
	
	public GameObject Res_EquipItemBg;
	
	public GameObject Res_EquipItemBgL;
	
	public UIToggle Res_EquipToggle;
	
	/// <summary>
	/// Checkbox per button number; true means the item is selected for sale.
	/// </summary>
	private Dictionary<int, UIToggle> mGrayItemLis = new Dictionary<int, UIToggle>();
	
	/// <summary>
	/// Every item widget by button number, filled by SetItemType.
	/// </summary>
	private Dictionary<int, EquipSpr> mAllEquipItemLis = new Dictionary<int, EquipSpr>();
	
	/// <summary>
	/// Consumables picked by the type range and name test in SetItemType.
	/// </summary>
	private Dictionary<int, EquipSpr> mDrugItemLis = new Dictionary<int, EquipSpr>();
	
	/// <summary>
	/// Hero equipment that CheckItem(InterItem) rates 1; SetItemType puts an item in at most one of
	/// the three group maps.
	/// </summary>
	private Dictionary<int, EquipSpr> mEquipItemLis = new Dictionary<int, EquipSpr>();
	
	/// <summary>
	/// Hero equipment that CheckItem(InterItem) rates 2.
	/// </summary>
	private Dictionary<int, EquipSpr> mUnEquipItemLis = new Dictionary<int, EquipSpr>();
	
	public Transform mItemPanel;
	
	public Transform mItemBgPanel;
	
	/// <summary>
	/// Whether each group's items are ticked; the starting values match InitToggle.
	/// </summary>
	private bool mEquipFlag = false;
	
	private bool mDrugFlag = true;
	
	private bool mUnEquipFlag = true;
	
	/// <summary>
	/// InitArr recomputes mRow from mMaxEquipNum and mColumn: 49 slots over 10 columns gives 5
	/// rows.
	/// </summary>
	private int mColumn = 10; 
	
	private int mRow = 5; 
	
	private int mMaxEquipNum = 49;

	private float gridBGWidth = 96f;

	private float gridBGHeight = 96f;
	
	public UIToggle mDrugToggle;
	
	public UIToggle mEquipToggle;
	
	public UIToggle mUnEquipToggle;
	
	
	public UILabel mGameMoney;
	
	public UILabel mGameMoneyBind;
	
	public UILabel mVCoin;
	
	public UILabel mVCoinBind;
	
	public UILabel mSellLabel;

	
	/// <summary>
	/// Set by InitBuy; Tab_BuyPanel reads it to decide whether the goods list still has to be
	/// requested.
	/// </summary>
	private bool mInitBuy;
	
	/// <summary>
	/// Each goods widget paired with its icon path.
	/// </summary>
	private Dictionary<PortableShopBuyItem, string> mBuyItems = new Dictionary<PortableShopBuyItem, string>();
	
	public GameObject Res_BuyItem;
	
	public Transform mBuyItemPanel;
	
	public GameObject mRepairPanel;
	
	public GameObject mRepairConfirmPanel;
	
	public GameObject mRepairUnPanel;
	
	public GameObject mRepairInsPanel;
	
	public UILabel mRepairLabel;
	
	/// <summary>
	/// Total computed by RepairPanel; it decides which repair sub-panel is shown.
	/// </summary>
	private int mRepairPrice;
	
	public GameObject mBuyNumPanel;
	
	public UILabel mBuyItemName;
	
	public UILabel mBuyItemPrice;
	
	public UILabel mBuyItemTotal;
	
	public UITexture mBuyItemTexture;
	
	public UILabel mBuyItemNum;
	
	public UISlider mBuySlider;
	
	/// <summary>
	/// Goods chosen in BuyPanel; BuyPrice and Buy read it, so BuyPanel must run before them.
	/// </summary>
	private PortableShopBuyItem mBuyItem;
	
	/// <summary>
	/// Purchase quantity, kept between 1 and 99 by the step buttons and the slider.
	/// </summary>
	private int mBuyNum;

	/// <summary>
	/// The calls run in order: request, group toggles, slot coordinates, backgrounds, item widgets,
	/// price. InitEquip runs InitArr and Init again itself.
	/// </summary>
	void Start()
	{
		// InitShopId2 is registered in OnEnable for the portable-shop message, and that handler is
		// what sets the shop id and shows the sell panel.
		Global.mInterClient.VcoinShopList(0, 1);
		mUIMsgReceive = Global.uiMsgReceive;
		
		InitToggle();
		InitArr();
		Init();
		
		InitEquip();
		
		// Prices the items that CheckItemType pre-ticked, so the label is right before any click.
		SellTotal();
	}
	
	void OnEnable()
	{
		// Mirrors OnDisable, which removes these same two registrations with identical arguments.
		MsgDispatch.AddListener((uint)TEAMMSG.MSG_UPDATE_EQUIP, ItemChange);
		// The handler is given by name as a string, so renaming InitShopId2 means editing this
		// call and the one in OnDisable.
		Global.uiMsgReceive.RegisterInter2UIFun((int)INTERMSG.INTER_FUNC_PORATABLE_SHOP,
				gameObject, "InitShopId2");
	}
	
	void OnDisable()
	{
		MsgDispatch.RemoveListener((uint)TEAMMSG.MSG_UPDATE_EQUIP, ItemChange);
		Global.uiMsgReceive.UnRegisterInter2UIFun((int)INTERMSG.INTER_FUNC_PORATABLE_SHOP,
				gameObject, "InitShopId2");
	}

	private void InitShopId2(InterSource.Msgparam msg)
	{
		// Read before InitShopID runs, because on its first call InitShopID shows the sell panel
		// whatever tab is selected.
		bool buying = !mInitBuy && mBuyPanelButton.spriteName == "shangan_hong";	//购买页签等着它请求的商品
		InitShopID();
		if (buying) { mSellPanel.SetActive(false); InitBuy(); }	//如 Tab_BuyPanel，卖出面板不显示

	}
	
	//itempanel 
	void ItemChange(object msgParam)
	{
		// Payloads that are not a string-to-int dictionary are ignored; a dictionary without a
		// "position" key makes the indexer throw.
		Dictionary<string, int> pack = msgParam as Dictionary<string, int>;
		
		if (pack != null)
		{
			ChangeItem(pack["position"]);
		}
	}
	
	void Update()
	{
		// Money labels are refreshed every frame, but only once the main character exists.
		if (Global.mInterClient.mMainCharacter != null)
		{
			mGameMoney.text = Global.mInterClient.mMainCharacter.mGameMoney.ToString();
			mGameMoneyBind.text = Global.mInterClient.mMainCharacter.mGameMoneyBind.ToString();
			mVCoin.text = Global.mInterClient.mMainCharacter.mVCoin.ToString();
			mVCoinBind.text = Global.mInterClient.mMainCharacter.mVCoinBind.ToString();
		}
		if (mLoadingPanel.activeSelf)
		{
			// Dividing by timeScale gives real elapsed time, so the spinner keeps its speed when
			// the game time scale changes.
			mLoadingTime += Time.deltaTime/Time.timeScale;
			
			// At most one 8-degree step per frame once 0.01 s has built up, so at 60 frames a
			// second the spinner turns about 480 degrees a second.
			if (mLoadingTime >= 0.01f)
			{
				mLoadingTime = 0f;
				//球1
				mLoadingRound.transform.Rotate(new Vector3(0, 0, -8f));
			}
		}
		
	}

	public void InitShopID()
	{
		// Only the first call copies the shop id and swaps the loading panel for the sell panel.
		if (!mInitFlag)
		{
			//从全局变量获取npcid
			mShopID = Global.mInterClient.mVcoinShopNpcID;
			mLoadingPanel.SetActive(false);
			mSellPanel.SetActive(true);
			mInitFlag = true;
		}
		
	}
	
	private void InitToggle()
	{
		mDrugToggle.value =  true;
		mEquipToggle.value = false;
		mUnEquipToggle.value = true;
	}
	
	/// <summary>
	/// Example: column 3 of row 1 gets x = -470 + 3 * 104 = -158 and y = 154.4 - 104 = 50.4.
	/// </summary>
	private void InitArr()
	{
		int equipNum = 0;
		
		// Ceiling division: 49 / 10 is 4 with remainder 9, so 5 rows, which is 50 cells.
		mRow = mMaxEquipNum % mColumn == 0 ? mMaxEquipNum / mColumn : mMaxEquipNum /mColumn + 1;

		for (int r = 0; r < mRow; r++) 
		{
			for (int l = 0; l < mColumn; l++) 
			{
				// -1 marks the slot as empty until InitEquip or ChangeItem puts a button number
				// there.
				mEquip2V3[equipNum, 0] = -1;
				mEquip2V3[equipNum, 1] = mEquipPos.x + l * (gridBGWidth + 8f);
				mEquip2V3[equipNum, 2] = mEquipPos.y - r * (gridBGHeight + 8f);
				
				equipNum++;
			}
		}
		
	}
	
	//背包格子背景
	private void Init()
	{
		// Builds mMaxEquipNum + 1 backgrounds, 50 with the defaults, at positions from mEquip2V3,
		// so InitArr must have run first.
		int equipNum = mMaxEquipNum + 1;
		int j = 0;
		int k = 0;
		
		for (int i = 0; i < mEquipBgArr.Count; i++) 
		{
			// Old backgrounds are destroyed first so that repeated calls don't stack copies.
			Destroy(mEquipBgArr[i]);
		}
		mEquipBgArr.Clear();

		// Collider side is (96 + 2) * 1.3 = 127.4 units, against a 98-unit sprite on a 104-unit
		// spacing.
		float bgDis = (gridBGWidth+2)*1.3f;

		for (int i = 0; i < equipNum; i++)
		{
			GameObject equipBg;
			
			// The last cell, index 49 with the defaults, uses the other prefab and sends its
			// button messages to this object.
			if (i == equipNum-1)
			{
				equipBg = Instantiate(Res_EquipItemBgL) as GameObject;
				equipBg.GetComponent<UIButtonMessage>().target = gameObject;
				
			}
			else
			{
				equipBg = Instantiate(Res_EquipItemBg) as GameObject;
			}
			equipBg.GetComponent<UISprite>().atlas = Global.ItemAtlas;
			equipBg.transform.parent = mItemBgPanel;
			equipBg.transform.localScale = Vector3.one;

            BoxCollider collider = equipBg.GetComponent<Collider>() as BoxCollider;
			collider.size = new Vector3(bgDis, bgDis, 0);
			
			UISprite equipBase = equipBg.GetComponent<UISprite>();
			equipBase.width = (int)gridBGWidth + 2;
			equipBase.height = (int)gridBGHeight + 2;
			
			equipBg.transform.localPosition = new Vector3(mEquip2V3[i, 1], mEquip2V3[i, 2], 0);
			mEquipBgArr.Add(equipBg);
			
			j++;
			if (j >= mColumn)
			{
				k++;
				j = 0;
			}
		}
	}
	
	//初始化装备
	private void InitEquip()
	{
		// Hides the old widgets and drops their materials, rebuilds the grid, then gives each bag
		// item a button number num counting up from 0 in the dictionary's iteration order. The
		// item goes in slot num - Offset.
		int num = 0;
        String IconID;
        String ItemPath;
        BoxCollider collider;
		
		for (int i = 0; i < mEquipArr.Count; i++)
		{
			mEquipArr[i].gameObject.SetActive(false);
			mEquipArr[i].TheTexture.material = null;
		}
		mEquipArr.Clear();
		
		InitArr();
		Init();
		
		// Holds the item dictionary's lock for the whole loop, so other code locking the same
		// object can't change it mid-iteration.
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			foreach (InterItem interItem in Global.mInterClient.mMainCharacter.mItems.Values)
			{
                if (interItem.mPosition >= 0 && interItem.mPosition < 100)
				{
					
					if (interItem.mTypeID == 19003) continue;//运镖信物不显示
					
					if (EquipUtil.IsHeroEquip(interItem.mTypeID))
					{
						
					}
					GameObject equip = Instantiate(Res_EquipSpr) as GameObject;
					EquipSpr equipSpr = equip.GetComponent<EquipSpr>();
					EquipButton equipBt = equipSpr.EquipBt;
					equipBt.ItemPanel = mItemPanel.gameObject;
					
					equip.transform.parent = mItemPanel;
					equip.transform.localScale = Vector3.one;
					
					// Each item gets its own checkbox in its lower-left corner, starting unticked;
					// CheckItemType ticks it later by group.
					UIToggle graySprite = Instantiate(Res_EquipToggle) as UIToggle;
					graySprite.transform.parent = equip.transform;
					graySprite.transform.localPosition = new Vector3(-29, -26, 0);
					graySprite.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
					graySprite.value = false;
					// Add throws on a repeated key, so each button number must be new in
					// mGrayItemLis.
					mGrayItemLis.Add(num, graySprite);
					equipSpr.mGraySprite = graySprite;
					
					collider = equip.GetComponent<Collider>() as BoxCollider;
					// Item collider is 96 + 7 = 103 units square.
					collider.size = new Vector3(gridBGWidth+7f, gridBGHeight+7f, 0);
					
					equipSpr._UiMsgReceive = mUIMsgReceive;
					equipSpr.it = interItem;
					
					SetEquipPowerTitle(equipSpr);
					equipSpr.SetUpgradeCount(interItem.mUpgradeCount);
                    // The descriptor table is locked while the icon id and the colour effect are
                    // read from it.
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[interItem.mTypeID].mIconID);
                        // The icon file path is "data/i/" plus the icon id plus ".png".
                        ItemPath = "data/i/" + IconID + ImageFormat;

                        //颜色特效
                        SetItemEffect(equipSpr);
                    }
					
					//叠加数
					if (interItem.mZipNum > 1)
					{
						// The count label shows only for stacks larger than one.
						equipSpr.TheLabel.gameObject.SetActive(true);
						equipSpr.TheLabel.text = interItem.mZipNum.ToString();
						equipSpr.TheLabel.transform.localPosition = new Vector3(41, -30f, -2f);
					}
					else 
					{	
						equipSpr.TheLabel.gameObject.SetActive(false);
					}
					
					LoadParam param = new LoadParam();
					param.IconID = IconID;
					param.ItemTex = equipSpr.TheTexture;
					
					// LoadParam carries the icon id and the target texture, which LoadDone needs
					// to reuse or build the material.
					Global.netload.LoadData(ItemPath, LoadDone, param, false);
					equip.name = "Item" + num;
					equipBt.buttonNum = num;
					equipBt.TransactionClick = true;
					equipBt.isPortable = true;
					equipBt.isEquip = false;
                    equipBt.isSend = true;
					equipBt.mPortableShop = this;
					
					SetItemType(num, equipSpr, Global.mInterClient.mItemDesp2[interItem.mTypeID]);
					
					// z of -4 is the item depth; the backgrounds sit at z 0.
					equip.transform.localPosition = new Vector3(mEquip2V3[num - Offset, 1], mEquip2V3[num - Offset, 2], -4.0f);
					// Marks the slot as held by this button number.
					mEquip2V3[num - Offset, 0] = num;
					equipSpr.it = interItem;

					// The bind bit in the item flags sets Binding, which also drives the lock icon
					// on the next step.
					if ((interItem.mItemFlags & (int)ItemFlags.ItemFlagBind) != 0)
					{
						equipSpr.Binding = true;
					}
					else
					{
                        equipSpr.Binding = false;
					}

                    equipSpr.SetEquipItemLockStatus(equipSpr.Binding);
					mEquipArr.Add(equipSpr);
					num++;
				}
			}
		}
		
		//物品分类勾选
		CheckItemType();
		
		mItemPanel.GetComponent<UIScrollView>().ResetPosition();
	}
	
	class LoadParam
	{
		public String IconID;
		public UITexture ItemTex;
	}
	
	//物品图片载入完成
	private void LoadDone(object retValue, object param)
	{
		
		// If a material for this icon id is already cached it is reused and the new texture is not
		// attached; otherwise a material is made with Res_ItemShader and cached. Null bytes or a
		// failed decode leave the widget's material unchanged.
		byte[] www = retValue as byte[];
		LoadParam _param = param as LoadParam;
		if (www != null)
		{
            Texture2D itemTex2d = Global.byte2texture(www);
            if (itemTex2d != null)
            {
                if (mItemMat.ContainsKey(_param.IconID))
                {
                    _param.ItemTex.material = mItemMat[_param.IconID];

                }
                else
                {
                    Material material = new Material(Res_ItemShader);
                    material.mainTexture = itemTex2d;
                    _param.ItemTex.material = material;
                    mItemMat[_param.IconID] = material;
                }
                itemTex2d = null;
            }
            www = null;
		}
	}
	
	//改变背包物品位置
	public void ChangeItem(int Pos)
	{

		// Checks button numbers 0 to count - 1 and hides, unticks and removes each one whose bag
		// position is no longer in the character's items. If any went, every survivor is
		// renumbered from 0 and moved to the matching slot, in the copy's enumeration order.
		// Example: with buttons 0, 1, 2 and button 1 gone, the two survivors become buttons 0 and
		// 1 in the first two slots.
		bool isDelete = false;
		// The loop count comes from a copy taken before removals, so it doesn't shift as entries
		// go.
		List<int> keys = new List<int>(mAllEquipItemLis.Keys);
		for(int i = 0; i < keys.Count; i ++)
		{
			if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(mAllEquipItemLis[i].it.mPosition))
			{
				mAllEquipItemLis[i].gameObject.SetActive(false);
				mGrayItemLis[i].value = true;
				mGrayItemLis.Remove(i);
				mAllEquipItemLis.Remove(i);
				
				isDelete = true;
			}
		}
		
		if (isDelete)
		{
			// Clears all 1000 slot markers, since every surviving item gets a new slot.
			for (int i = 0; i < mEquip2V3.GetLength(0); i++)
			{
				mEquip2V3[i, 0] = -1;
			}
			
			// Survivors are copied before the clear because SetItemType adds them back into
			// mAllEquipItemLis.
			Dictionary<int, EquipSpr> tempLis = new Dictionary<int, EquipSpr>(mAllEquipItemLis);
			
			mGrayItemLis.Clear();
			mDrugItemLis.Clear();
			mEquipItemLis.Clear();
			mUnEquipItemLis.Clear();
			mAllEquipItemLis.Clear();

			int j = 0;
			
			foreach(EquipSpr eSpr in tempLis.Values)
			{
                // Items whose type has no descriptor drop out of every map and keep their old
                // position, and j is not advanced, so the numbering has no gap.
                if (!Global.mInterClient.mItemDesp2.ContainsKey(eSpr.it.mTypeID))
                {
                    continue;
                }

				eSpr.transform.localPosition = new Vector3(mEquip2V3[j - Offset, 1], mEquip2V3[j - Offset, 2], -4.0f);
				mGrayItemLis.Add(j, eSpr.mGraySprite);
				mEquip2V3[j - Offset, 0] = j;
				eSpr.gameObject.name = "Item" + j;
				// Keeps buttonNum equal to the new key, which CheckItemType uses to find the
				// item's checkbox.
				eSpr.EquipBt.buttonNum = j;
				
				SetItemType(j, eSpr, Global.mInterClient.mItemDesp2[eSpr.it.mTypeID]);

				j++;
			}
		}
	}
	
	//物品被点击
	public void ItemClick(int ButtonID)
	{
		// Flips the item's checkbox. Unticking an item also clears its group's flag and toggle,
		// with the drug group checked first and otherwise both equipment groups. Ticking leaves
		// the flags as they are. ButtonID must be a key of mGrayItemLis.
		if (!mGrayItemLis[ButtonID].value)
		{
			mGrayItemLis[ButtonID].value = true;
		}
		else
		{
			mGrayItemLis[ButtonID].value = false;
		}
		
		
		if (!mGrayItemLis[ButtonID].value)
		{
			if (mDrugItemLis.ContainsKey(ButtonID))
			{
				mDrugFlag = false;
				mDrugToggle.value = false;
			}
			else
			{
				if (mEquipItemLis.ContainsKey(ButtonID))
				{
					mEquipFlag = false;
					mEquipToggle.value = false;
				}

				if (mUnEquipItemLis.ContainsKey(ButtonID))
				{
					mUnEquipFlag = false;
					mUnEquipToggle.value = false;
				}
			}
		}

		SellTotal();
	}
	
	//总价
	private void SellTotal()
	{
		// For each ticked item the base price is mPrice / 3. Equipment is scaled by durability in
		// integer maths, price is raised to at least 1, then multiplied by stack size. Example:
		// mPrice 300, durability 40 of 100 gives 100 * 40 / 100 = 40. mPrice 2 gives 0, which
		// becomes 1.
		int total = 0;
		int price = 0;
        lock (Global.mInterClient.mItemDesp2)
        {
            InterItemDef interItemDef;
            foreach (int key in mGrayItemLis.Keys)
            {
                UIToggle graySprite = mGrayItemLis[key];

                if (graySprite.value)
                {
                    InterItem interItem = mAllEquipItemLis[key].it;
                    interItemDef = Global.mInterClient.mItemDesp2[interItem.mTypeID];
                    price = interItemDef.mPrice / 3;
                    
                    if (InterItemDef.IsEquipment(interItem.mTypeID))
                    {
                        price = interItemDef.mPrice / 3 * interItem.mDuration / interItem.mDuraMax;
                    }
                    if (price <= 0)
                    {
                        price = 1;
                    }

                    total += price * interItem.mZipNum;
                }
            }
        }

		mSellLabel.text = total.ToString();
	}
	
	//物品分类  
	private void CheckItemType(int flag = 0)
	{
		//药水类
		if (flag == 1 || flag == 0)
		{
			// flag 0 applies every group, 1 drugs, 2 wearable, 3 unwearable. Switching a group on
			// ticks all its items; switching it off unticks them, except an item also listed in
			// the other equipment group, which stays ticked while that group is on.
			if (mDrugFlag)
			{
				foreach (EquipSpr equipSpr in mDrugItemLis.Values)
				{
					mGrayItemLis[equipSpr.EquipBt.buttonNum].value = true;
				}
			}
			else
			{
				foreach (EquipSpr equipSpr in mDrugItemLis.Values)
				{
					mGrayItemLis[equipSpr.EquipBt.buttonNum].value = false;
				}
			}
		}
		
		//可穿戴类
		if (flag == 2 || flag == 0)
		{
			if (mEquipFlag)
			{
				foreach (EquipSpr equipSpr in mEquipItemLis.Values)
				{
					mGrayItemLis[equipSpr.EquipBt.buttonNum].value = true;
				}
			}
			else
			{
				foreach (EquipSpr equipSpr in mEquipItemLis.Values)
				{
					if (mUnEquipItemLis.ContainsKey(equipSpr.EquipBt.buttonNum))
					{
						if (!mUnEquipFlag)
						{
							mGrayItemLis[equipSpr.EquipBt.buttonNum].value = false;
						}
					}
					else
					{
						mGrayItemLis[equipSpr.EquipBt.buttonNum].value = false;
					}
				}
			}
		}
		
		//不可穿戴类
		if (flag == 3 || flag == 0)
		{
			if (mUnEquipFlag)
			{
				foreach (EquipSpr equipSpr in mUnEquipItemLis.Values)
				{
					mGrayItemLis[equipSpr.EquipBt.buttonNum].value = true;
				}
			}
			else
			{
				foreach (EquipSpr equipSpr in mUnEquipItemLis.Values)
				{
					if (mEquipItemLis.ContainsKey(equipSpr.EquipBt.buttonNum))
					{
						if (!mEquipFlag)
						{
							mGrayItemLis[equipSpr.EquipBt.buttonNum].value = false;
						}
					}
					else
					{
						mGrayItemLis[equipSpr.EquipBt.buttonNum].value = false;
					}

				}
			}
		}
	}
	
	private void SetItemType(int ButtonID, EquipSpr equipSpr, InterItemDef interItemDef)
	{
		// Example: type 10050 passes this range test; 10056 and 10058 are excluded. Items in range
		// whose name has either marker join no group.
		if (equipSpr.it.mTypeID >= 10044 && equipSpr.it.mTypeID <= 10059  && equipSpr.it.mTypeID != 10056 && equipSpr.it.mTypeID != 10058)		//药品分类 
		{
			if (!interItemDef.mName.Contains("强效") && !interItemDef.mName.Contains("超级"))
			{
				mDrugItemLis.Add(ButtonID, equipSpr);
			}
		}
		else if (EquipUtil.IsHeroEquip(equipSpr.it.mTypeID))			//装备分类
		{
			// A rating of 1 puts the item in the wearable group and 2 in the unwearable group; any
			// other value puts it in neither.
			switch (CheckItem(equipSpr.it))
			{
			case 1:
				mEquipItemLis.Add(ButtonID, equipSpr);
				break;
			case 2:
				mUnEquipItemLis.Add(ButtonID, equipSpr);
				break;
			default:
				break;
			}
		}

		// Every item is added here whatever its group, and Add throws on a repeated ButtonID, so
		// the maps must be cleared before renumbering, as ChangeItem does.
		mAllEquipItemLis.Add(ButtonID, equipSpr);
	}

    private void SetItemEffect(EquipSpr espr)
    {
        // EquipUtil picks a colour from quality and the item; an empty string turns the effect
        // off.
        espr.OpenEffect = true;
        int quality = Global.mInterClient.mItemDesp2[espr.it.mTypeID].mQuality;

        espr.EffectColor = EquipUtil.GetEffectColor(quality, espr.it);

        if (espr.EffectColor.Equals(string.Empty))
        {
            espr.OpenEffect = false;
        }
    }

	public void SetEquipPowerTitle(EquipSpr equipSpr)
	{
		// Only plain equipment, not magic equipment or gems, gets a rating; everything else gets
		// -1. A nonzero need type that differs from the character's job, or too low a level, gives
		// 2.
		if (InterItemDef.IsEquipment(equipSpr.it.mTypeID) && !InterItemDef.IsMagicEquipment(equipSpr.it.mTypeID) && !InterItemDef.IsGemStone(equipSpr.it.mTypeID))
		{
			InterItemDef interItemDef = Global.mInterClient.mItemDesp2[equipSpr.it.mTypeID];
			
			if ((interItemDef.mNeedType != Global.mInterClient.mMainCharacter.mJob && interItemDef.mNeedType != 0) ||  
								!EquipUtil.IsEnoughLevelToEquip(interItemDef))
			{
				equipSpr.EquipTitleInit(2);
			}
			else
			{
				if (InterItemDef.IsCloth(interItemDef.mTypeID))
				{
					// For clothing, gender value 201 rejects resource ids 1 to 999 and gender
					// value 200 rejects 1000 to 1999, both with title 2.
					if (Global.mInterClient.mMainCharacter.mGender == 201)
					{
						if (interItemDef.mResourceID < 1000 && interItemDef.mResourceID != 0)
						{
							equipSpr.EquipTitleInit(2);
							return;
						}
					}
					else if (Global.mInterClient.mMainCharacter.mGender == 200)
					{
						if (interItemDef.mResourceID >= 1000 && interItemDef.mResourceID < 2000 && interItemDef.mResourceID != 0)
						{
							equipSpr.EquipTitleInit(2);
							return;
						}
						
					}
				}
				// With flag 0, CheckItem compares combat effectiveness with the worn item in the
				// matching slot.
				equipSpr.EquipTitleInit(CheckItem(equipSpr.it, 0));
			}
			
		}
		else
		{
			equipSpr.EquipTitleInit(-1);
		}
	}

    /// <summary>
    /// 检查装备是否可用，flag=0表示当前状态 1,表示等级可用 
    /// </summary>
    /// <param name="interItem"></param>
    /// <param name="flag"></param>
    /// <returns></returns>
    private int CheckItem(InterItem interItem, int flag)
    {
        // Maps typeID / 10000 to an equipped-slot key in mItems; categories 5 and 6 map to two
        // slots. Example: type 25000 gives 2, so slot -4. With flag 0 the result is 1 if the
        // item's combat effectiveness beats the worn one or the slot is empty, 3 if equal or no
        // slot is mapped, else 0. Other flags return 1 when both need params are at least the worn
        // item's.
        int position = 0;

        int position2 = 0;

        InterItem tempInterItem;

        InterItem tempInterItem2;

        int typeID = interItem.mTypeID;

        switch (typeID / 10000)
        {
            case 2:
                position = -4;
                break;
            case 3:
                position = -6;
                break;
            case 4:
                position = -8;
                break;
            case 7:
                position = -10;
                break;
            case 8:
                position = -10;
                break;
            case 9:
                position = -10;
                break;
            case 10:
                position = -11;
                break;
            case 11:
                position = -12;
                break;
            case 12:
                position = -12;
                break;
            case 19:
                position = -13;
                break;
            case 20:
                position = -13;
                break;
            case 21:
                position = -13;

                break;
            case 22:
                position = -14;
                break;
            case 23:
                position = -14;
                break;
            case 24:
                position = -14;
                break;
            case 31:
                position = -16;
                break;
            case 61:
                position = -18;
                break;
            case 62:
                position = -20;
                break;
            case 63:
                position = -22;
                break;
            case 64:
                position = -22;
                break;
            case 42:
                position = -16;
                break;
            case 43:
                position = -16;
                break;
            case 5:
                position = -10;
                position2 = -11;
                break;
            case 6:

                position = -12;
                position2 = -13;

                break;
            default:
                break;
        }


        // Two-slot categories: if either slot is empty the result is 1 for any flag, since the
        // empty slot's key is the one checked.
        if (typeID / 10000 == 5 || typeID / 10000 == 6)
        {
            if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(position) || !Global.mInterClient.mMainCharacter.mItems.ContainsKey(position2))
            {
                if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(position2))
                {
                    position = position2;
                }

                if (position != 0)
                {
                    if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(position))
                    {
                        tempInterItem = Global.mInterClient.mMainCharacter.mItems[position];

                        if (flag == 0)
                        {
                            if (interItem.mComat_effectiveness > tempInterItem.mComat_effectiveness)
                            {
                                return 1;

                            }
                            else if (interItem.mComat_effectiveness == tempInterItem.mComat_effectiveness)
                            {
                                return 3;

                            }
                            else
                            {
                                return 0;

                            }
                        }
                        else
                        {
                            InterItemDef interItemDef = Global.mInterClient.mItemDesp2[tempInterItem.mTypeID];
                            InterItemDef interItemDef2 = Global.mInterClient.mItemDesp2[interItem.mTypeID];
                            
                            if (interItemDef2.mNeedParam2 >= interItemDef.mNeedParam2
                                && interItemDef2.mNeedParam >= interItemDef.mNeedParam)
                            {
                                return 1;
                            }
                            else
                            {
                                return 0;
                            }
                        }
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return 3;
                }
            }
            else
            {
                // Both slots filled: with flag 0 the result is 1 if it beats either worn item and
                // 3 only if it equals both; otherwise it needs both need params to be at least
                // those of both worn items.
                tempInterItem = Global.mInterClient.mMainCharacter.mItems[position];
                tempInterItem2 = Global.mInterClient.mMainCharacter.mItems[position2];

                if (flag == 0)
                {
                    if (interItem.mComat_effectiveness > tempInterItem.mComat_effectiveness
                        || interItem.mComat_effectiveness > tempInterItem2.mComat_effectiveness)
                    {
                        return 1;

                    }
                    else if (interItem.mComat_effectiveness == tempInterItem.mComat_effectiveness
                        && interItem.mComat_effectiveness == tempInterItem2.mComat_effectiveness)
                    {
                        return 3;

                    }
                    else
                    {
                        return 0;

                    }
                }
                else
                {
                    InterItemDef interItemDef = Global.mInterClient.mItemDesp2[tempInterItem.mTypeID];
                    InterItemDef interItemDef2 = Global.mInterClient.mItemDesp2[tempInterItem2.mTypeID];
                    InterItemDef interItemDef3 = Global.mInterClient.mItemDesp2[interItem.mTypeID];
                    
                    if (interItemDef3.mNeedParam2 >= interItemDef.mNeedParam2
                        && interItemDef3.mNeedParam >= interItemDef.mNeedParam
                        && interItemDef3.mNeedParam2 >= interItemDef2.mNeedParam2
                        && interItemDef3.mNeedParam >= interItemDef2.mNeedParam)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
        }

        // Categories missing from the switch leave position 0 and always give 3.
        if (position != 0)
        {
            if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(position))
            {
                tempInterItem = Global.mInterClient.mMainCharacter.mItems[position];
                
                if (flag == 0)
                {
                    if (interItem.mComat_effectiveness > tempInterItem.mComat_effectiveness)
                    {
                        return 1;
                        
                    }
                    else if (interItem.mComat_effectiveness == tempInterItem.mComat_effectiveness)
                    {
                        return 3;
                        
                    }
                    else
                    {
                        return 0;
                        
                    }
                }
                else
                {
                    InterItemDef interItemDef = Global.mInterClient.mItemDesp2[tempInterItem.mTypeID];
                    InterItemDef interItemDef2 = Global.mInterClient.mItemDesp2[interItem.mTypeID];
                    
                    if (interItemDef2.mNeedParam2 >= interItemDef.mNeedParam2
                        && interItemDef2.mNeedParam >= interItemDef.mNeedParam)
                    {
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            else
            {
                return 1;
            }
        }
        else
        {
            return 3;
        }
    }

    /// <summary>
    /// 检查装备是否可用
    /// </summary>
    /// <param name="interItem"></param>
    /// <returns></returns>
    private int CheckItem(InterItem interItem)
    {
        // Markers allowed grow with progress: reborn checks all three, level above 70 the first
        // two, above 50 the first one, and lower levels return 0 at once. Example: level 60 tests
        // only the first marker. A matching name returns 2 when a nonzero need type differs from
        // the job, else 1.
        string[] equipQuality = new string[] { "沃玛", "祖玛", "赤月" };

        InterItemDef tempInterItemDef = Global.mInterClient.mItemDesp2[interItem.mTypeID];

        int nameIndex = 0;

        if (Global.mInterClient.mMainCharacter.mRebornLevel > 0)
        {
            nameIndex = 3;
        }
        else if (Global.mInterClient.mMainCharacter.mLevel > 70)
        {
            nameIndex = 2;
        }
        else if (Global.mInterClient.mMainCharacter.mLevel > 50)
        {
            nameIndex = 1;
        }
        else
        {
            return 0;
        }
        
        for (int i = 0; i < nameIndex; i++)
        {
            if (tempInterItemDef.mName.Contains(equipQuality[i]))
            {
                if (tempInterItemDef.mNeedType != Global.mInterClient.mMainCharacter.mJob && tempInterItemDef.mNeedType != 0)
                {
                    return 2;
                }
                else
                {
                    return 1;
                }
            }
        }    
        return 0;
    }

	private bool CheckShenQi(InterItem interItem)
	{
        // True only when the item's category is 2 or 3 and the item worn in slot -4 or -6
        // respectively passes Isshenqi.
        int typeID = interItem.mTypeID;

		switch (typeID / 10000)
		{
		case 2:
			if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-4)
				&& InterItemDef.Isshenqi(Global.mInterClient.mMainCharacter.mItems[-4].mTypeID))
			{
				return true;
			}
			break;
		case 3:
			if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(-6)
				&& InterItemDef.Isshenqi(Global.mInterClient.mMainCharacter.mItems[-6].mTypeID))
			{
				return true;
			}
			break;
		default:
			break;
		}
		return false;
	}

#region 卖出逻辑

	public void Sell()
	{
		// 50 entries indexed by bag position hold the type id of each ticked item, with 0
		// elsewhere. The widgets are changed only when ItemChange later runs.
		int[] tsell2 = new int[50];
		
		foreach (int key in mGrayItemLis.Keys)
		{
			if (mGrayItemLis[key].value)
			{
				tsell2[mAllEquipItemLis[key].it.mPosition] = mAllEquipItemLis[key].it.mTypeID;
			}
		}
		
		Global.mInterClient.BatchNpcSell(mShopID, tsell2);
		mSellLabel.text = "0";
	}
	
	//点击药水按钮
	public void DrugToggle()
	{
		// Only the drug group is re-applied, then the total is recomputed; the other two toggles
		// work the same way.
		mDrugFlag = !mDrugFlag;
		CheckItemType(1);
		SellTotal();
	}
	
	//点击可装备按钮
	public void EquipToggle()
	{
		mEquipFlag = !mEquipFlag;
		CheckItemType(2);
		SellTotal();
	}
	
	//点击不可装备按钮
	public void UnEquipToggle()
	{
		mUnEquipFlag = !mUnEquipFlag;
		CheckItemType(3);
		SellTotal();
	}
	
#endregion
	
#region 购买逻辑

	//初始化购买界面
	public void InitBuy()
	{
		// Lays goods out two per row: even indexes at x -265, odd at 265, and y = 116 - 136 *
		// (index / 2). Example: index 3 goes to (265, -20). It reads the goods list the client
		// holds after the list request.
		mInitBuy = true;
		
		if (!mBuyPanel.activeSelf)
		{
			mLoadingPanel.SetActive(false);
			mBuyPanel.SetActive(true);
		}
		
		GameObject buyItem;
		PortableShopBuyItem portableShopBuyItem;
		InterItemDef interItemDef;
		
		string ItemPath;
		string ItemAltlas;
		
		float tmx = 0f;
		float tmy = 0f;
		float LeftX = -265f;
		float mStartPosY1 = 116f;
		float mInternalPos = 136f;

		for (int goodsIndex = 0; goodsIndex < Global.mInterClient.mVcoinShopNpc.mNpcGoods.Count; goodsIndex++)
		{
			InterGoods interGoods = Global.mInterClient.mVcoinShopNpc.mNpcGoods[goodsIndex];
			buyItem = Instantiate(Res_BuyItem) as GameObject;
			buyItem.transform.parent = mBuyItemPanel;
			buyItem.transform.localScale = Vector3.one;

			tmx = ((goodsIndex % 2) == 0)? LeftX : -LeftX;
			tmy = (int)(goodsIndex / 2) * -mInternalPos;
			buyItem.transform.localPosition = new Vector3(tmx, tmy + mStartPosY1, 0); 
			
			interItemDef = Global.mInterClient.mItemDesp2[interGoods.type_id];
			portableShopBuyItem = buyItem.GetComponent<PortableShopBuyItem>();
			portableShopBuyItem.Init(interGoods.good_id, interItemDef.mName, interGoods.price, interItemDef.mQuality, interGoods, this);
			
			ItemAltlas = ToolsID2String.tran(interItemDef.mIconID);
			
			ItemPath = "data/i/" +  ItemAltlas + ImageFormat;

			mBuyItems.Add(portableShopBuyItem, ItemPath);
			// The widget itself is the load parameter, so LoadDone2 can set its icon.
			Global.netload.LoadData(ItemPath, LoadDone2, portableShopBuyItem, false);
		}
		
		mBuyItemPanel.GetComponent<UIScrollView>().ResetPosition();
	}

	//物品图片载入完成
	private void LoadDone2(object retValue, object param)
	{
		// Unlike LoadDone, a new material is built for every icon with no cache.
		byte[] www = retValue as byte[];
		
		PortableShopBuyItem tempPortableShopBuyItem = param as PortableShopBuyItem;

		if (www != null)
		{
            Texture2D itemTex2d = Global.byte2texture(www);
            if (itemTex2d != null)
            {
                Material material = new Material(Res_ItemShader);
                material.mainTexture = itemTex2d;

                tempPortableShopBuyItem.SetItemIcon(material);
                itemTex2d = null;
            }
		}
		
	}

	//点击物品图片显示购买面板
	public void BuyPanel(PortableShopBuyItem buyItem)
	{
		// Starts every purchase at quantity 1, slider at 1/99, and copies the goods' name, price
		// and icon into the panel.
		mBuyNumPanel.SetActive(true);
		
		mBuyNum = 1;
		mBuyItem = buyItem;
		mBuyItemNum.text = mBuyNum.ToString();
		mBuySlider.value = mBuyNum/99f;
		

		mBuyItemPrice.text = buyItem.mPrice.ToString();
		mBuyItemName.text = buyItem.mItemName.text;
		mBuyItemTexture.material = buyItem.mItemIcon.material;

		BuyPrice();
	}

    public void ItemTip(int itemType, GameObject shine)
    {
        // A non-null shine object becomes the tip's target and is shown.
        mUIMsgReceive.itemTipPanel.Init(null, itemType, string.Empty, true, true, -1);
        if (shine != null)
        {
            mUIMsgReceive.itemTipPanel.mTargetTip = shine;
            shine.SetActive(true);
        }
    }
	
	//购买数 +1
	public void AddBuyNum()
	{
		// Upper bound is 99, the slider's full scale.
		if (mBuyNum == 99)
		{
			return;
		}
		
		mBuyNum++;
		
		mBuyItemNum.text = mBuyNum.ToString();
		mBuySlider.value = mBuyNum/99f;

		BuyPrice();
	}
	
	//购买数 -1
	public void CutBuyNum()
	{
		// Lower bound is 1.
		if (mBuyNum == 1)
		{
			return;
		}
		
		mBuyNum--;
		
		mBuyItemNum.text = mBuyNum.ToString();
		mBuySlider.value = mBuyNum/99f;
		BuyPrice();
	}

	public void BuyItemNumChange()
	{
		const int MAX_NUM = 99;
		
		int tmpCount = 0;
		
		// Text that doesn't parse leaves tmpCount at 0, so the slider goes to 0.
		int.TryParse(mBuyItemNum.text, out tmpCount);
		
		mBuySlider.value = (float)tmpCount / MAX_NUM;
		
		BuyPrice();
	}

	public void OnSliderChange()
	{
		const int MAX_NUM = 99;
		// Example: slider 0.3 gives 29.7, rounded to 30; results of 0 are raised to 1.
		int tmpCount = Mathf.RoundToInt(mBuySlider.value * MAX_NUM);
		
		if (tmpCount <= 0)
		{
			tmpCount = 1;
		}
		// 校正一次 slider控件,因为 tmpSlider.value 用户可能未直接设置为整10数
		mBuySlider.value = (float)tmpCount / MAX_NUM;
		
		mBuyNum = tmpCount;
		
		mBuyItemNum.text = mBuyNum.ToString();
		BuyPrice();
	}
	
	//显示价格
	public void BuyPrice()
	{
		// mBuyItem must already be set by BuyPanel.
		mBuyItemTotal.text = (mBuyNum * mBuyItem.mPrice).ToString();
	}
	
	//确定购买
	public void Buy()
	{
		// Sends the goods' position, goods id and type id with the quantity, then closes the
		// panel.
		Global.mInterClient.NpcBuy(mShopID, 0, mBuyItem.mInterGoods.pos, mBuyItem.mInterGoods.good_id,
            mBuyItem.mInterGoods.type_id, mBuyNum);
		CancerBuy();
	}
	
	//取消购买
	public void CancerBuy()
	{
		mBuyNumPanel.SetActive(false);
		// Drops the preview's reference to the goods' icon material.
		mBuyItemTexture.material = null;
	}
	
#endregion
	
#region 修理逻辑

	//显示修理面板
	public void RepairPanel()
	{
		// Counts hero equipment either worn in the listed slots with lost durability, or in bag
		// positions 0 to 100 whatever its durability. Per item, cost = mPrice / 3 * dur / max. If
		// cost is 0 or less, mPrice / 3 is added; otherwise round(cost * (max - dur) / dur) is
		// added. Example: mPrice 300 at 25 of 100 gives cost 25 and adds 75. At full durability it
		// adds 0.
		mRepairPrice = 0;

		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			foreach (InterMsg.InterItem interItem in Global.mInterClient.mMainCharacter.mItems.Values)
			{
				if (interItem == null) continue;

				if ((interItem.mDuration < interItem.mDuraMax &&
					(interItem.mPosition == -4 ||
					interItem.mPosition == -6 ||
					interItem.mPosition == -8 ||
					interItem.mPosition == -10 ||
					interItem.mPosition == -11 ||
					interItem.mPosition == -12 ||
					interItem.mPosition == -13 ||
					interItem.mPosition == -14 ||
					interItem.mPosition == -16 ||
					interItem.mPosition == -18 ||
					interItem.mPosition == -20 ||
					interItem.mPosition == -22 ||
					interItem.mPosition == -62)) ||

					(interItem.mPosition >= 0 && interItem.mPosition <= 100))
				{
					if (!EquipUtil.IsHeroEquip(interItem.mTypeID))
					{
						continue;
					}
					
					int cureEquipCost = 0;
					
					InterItemDef interItemDef = Global.mInterClient.mItemDesp2[interItem.mTypeID];
					
					if (interItem.mDuraMax > 0)
					{
						cureEquipCost = interItemDef.mPrice / 3 * interItem.mDuration / interItem.mDuraMax;
					}

					if (cureEquipCost <= 0) 
					{
						mRepairPrice += interItemDef.mPrice / 3;
					} 
					else 
					{
						if (interItem.mDuration > 0)
						{
							mRepairPrice += Mathf.RoundToInt((float)cureEquipCost * (interItem.mDuraMax - interItem.mDuration) / interItem.mDuration);
						}
					}
				}
			}
		}
		
		// Totals under 10 show mRepairUnPanel instead of a price.
		if (mRepairPrice < 10)
		{
			mRepairUnPanel.SetActive(true);
			mRepairInsPanel.SetActive(false);
			mRepairConfirmPanel.SetActive(false);
		}
		else
		{
			float totalMoney = Global.mInterClient.mMainCharacter.mGameMoney;
			float totalMoneyBind = Global.mInterClient.mMainCharacter.mGameMoneyBind;
			
			// Normal and bound money are added together for the affordability check.
			if (totalMoney + totalMoneyBind < mRepairPrice)
			{
				mRepairInsPanel.SetActive(true);
				mRepairConfirmPanel.SetActive(false);
				mRepairUnPanel.SetActive(false);
			}
			else
			{
				// The bracketed hex code colours the price and [-] ends the colour.
				mRepairLabel.text = "将花费 [fbc501]" + mRepairPrice + 
						"[-] 绑定金币修理您身上的所有装备\n是否确定修理？";
				mRepairConfirmPanel.SetActive(true);
				mRepairInsPanel.SetActive(false);
				mRepairUnPanel.SetActive(false);
			}
		}
		
		mRepairPanel.SetActive(true);
	}
	
	//修理
	public void Repair()
	{
		// The request carries only the shop id and fixed arguments; mRepairPrice is not sent.
		Global.mInterClient.NpcRepair(mShopID, 0, 0, 4);
			
		CancelRepair();
	}
	
	//取消修理
	public void CancelRepair()
	{
		mRepairPanel.SetActive(false);
	}
	
#endregion
	
#region Tab切换

	//显示卖出面板
	public void Tab_SellPanel()
	{
		mBuyPanel.SetActive(false);
		
		mSellPanel.SetActive(true);
		// InitShopId2 checks this same sprite name on the buy button to tell whether the buy tab
		// is selected.
		mSellPanelButton.spriteName = "shangan_hong";
		mSellPanelButton.height = 96;
		mBuyPanelButton.spriteName = "shangan_hei";
		mBuyPanelButton.height = 46;
		
		mSellPanelButton.MakePixelPerfect();
		mBuyPanelButton.MakePixelPerfect();

		mItemPanel.GetComponent<UIScrollView>().ResetPosition();
	}
	
	//显示购买面板
	public void Tab_BuyPanel()
	{
		mSellPanel.SetActive(false);
		
		mSellPanelButton.spriteName = "shangan_hei";
		mSellPanelButton.height = 46;
		mBuyPanelButton.spriteName = "shangan_hong";
		mBuyPanelButton.height = 96;
		
		mSellPanelButton.MakePixelPerfect();
		mBuyPanelButton.MakePixelPerfect();
		
		// First visit: requests the goods list and shows the spinner; once InitShopId2 sees the
		// buy tab selected it fills the tab. After that the tab just reopens.
		if (!mInitBuy)
		{
			Global.mInterClient.VcoinShopList(1, 1);
			mLoadingPanel.SetActive(true);
		}
		else
		{
			mBuyPanel.SetActive(true);
		    mBuyItemPanel.GetComponent<UIScrollView>().ResetPosition();
		}
	}
	

	
#endregion

    //对话框关闭按钮特效音
	public void PlaySound()
	{						
		// Plays the shared open and close sound.
		Global.OpenCloseSound();
	}
}
