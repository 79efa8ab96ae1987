/*
 * Drives the character attribute panel. It reads the main character's equipped items from the
 * shared client item table, fills each slot button with an icon and a quality effect, and picks
 * one large figure image for the weapon and one for the clothing from several possible sources.
 * Start builds the slot list and loads equipment and status badges once. Afterwards message 1024
 * reloads the equipment (or only the left gem slot) and message 769 recomputes the attribute
 * labels through AttributeHelper. Update animates the wing at a fixed frame step and refreshes
 * HP/MP once per second, while images arrive through Global.netload callbacks that write into
 * UITextures.
 */
using UnityEngine;
using AttributeSpace;
using System.Collections.Generic;
using AFEngine;
using InterMsg;
using InterSource;
using System;
using System.Xml.Linq;
using System.Linq;

public class Attribute : CustomBehavior
{
	public UILabel nameLbl;
	
	public UILabel Power;
	public UILabel Job;
	public UILabel Level;
	public UILabel Rebornlevel;
	
	public UILabel life;
	public UISlider lifeBar;
	public UILabel magic;
	public UISlider magicBar;

	public UILabel ATN;
	public UILabel INT;
	public UILabel TIT;
	public UILabel DEF;
	public UILabel RES;
	public UILabel HIT;
	public UILabel SPE;
	public UILabel PER;
	public UILabel Shenshi;
	public UILabel PK;
	
    public List<UISprite> LUK;
	
    /// <summary>
    /// Tip anchor that ShowPanel reparents and moves next to the clicked slot.
    /// </summary>
    public Transform mItemTip;
	
	public AttributeButton LeftEarring;
    public AttributeButton LeftGem;
    public AttributeButton LeftGloves;
    public AttributeButton RightEarring;
    public AttributeButton RightGem;
    public AttributeButton RightGloves;
    public AttributeButton Medal;
    public AttributeButton Necklace;
    public AttributeButton Shoes;
    public AttributeButton Waistband;
    public AttributeButton Clothing;
    public AttributeButton ClothingIcon;
    public AttributeButton Weapon;
    public AttributeButton WeaponIcon;
    public AttributeButton Hat;
    public AttributeButton HatIcon;
	public AttributeButton WingIcon;
	public tk2dSprite Wing;
	
	/// <summary>
	/// Placeholder objects for the slots; loadEquip hides the one for each slot it finds filled.
	/// </summary>
	public  GameObject mLeftEarringTip;
	public  GameObject mLeftGemTip;
	public  GameObject mLeftGlovesTip;
	public  GameObject mRightEarringTip;
	public  GameObject mRightGemTip;
    public  GameObject mRightGlovesTip;
    public  GameObject mMedalTip;
    public  GameObject mNecklaceTip;
	public  GameObject mShoesTip;
    public  GameObject mWaistbandTip;
    public  GameObject mClothingTip;
    public  GameObject mWeaponTip;
    public  GameObject mHatTip;
    public  GameObject mWingTip;

    public EquipItem shenqi;
	public EquipItem shenjia;

    /// <summary>
    /// Taken from Global.mUIReceive in Start; loadEquip hands it to every slot button, and its
    /// itemTipPanel becomes mItemTipPanel.
    /// </summary>
    public UIMsgReceive _UiMsgReceive = null;
    public ItemTipPanel mItemTipPanel;

    /// <summary>
    /// Default body images for a character wearing neither clothing nor shenjia, decoded in Start;
    /// which one is used follows DisplayMap.mTarget.mGender.
    /// </summary>
    private Texture2D Clothing_Man;
    private Texture2D Clothing_Woman;

    /// <summary>
    /// Shader for every icon material built in LoadDone4 and LoadDone5.
    /// </summary>
    public Shader Item_Shader;


	/// <summary>
	/// Fourteen slot buttons rebuilt by AddEquipButton; loadEquip walks this list to clear every
	/// slot before refilling it. The large Weapon, Clothing and Hat textures are not in it.
	/// </summary>
	private List<AttributeButton> EquipItem = new List<AttributeButton>();
	/// <summary>
	/// Maps a slot position to the UITexture that shows it; ShowPanel uses it to parent and place
	/// the item tip. It is written alongside ItemItArr.
	/// </summary>
	private Dictionary<int, UITexture> ItemArr = new Dictionary<int, UITexture>();
	/// <summary>
	/// Items currently shown in the slots, in the order the character's item table yielded them;
	/// ShowPanel searches it by position.
	/// </summary>
	private List<InterItem> ItemItArr = new List<InterItem>();
    /// <summary>
    /// Tracks whether StatExPanel has already seen one INFO_EXIT event since it was opened;
    /// OnMouseEvent closes the panel on the next one.
    /// </summary>
    private bool ShowPanelOver2 = false;

    public GameObject StatPanel;
    public GameObject StatExPanel;
    
	public UILabel StatLabel;
	/// <summary>
	/// Animation for the equipped wing, reloaded by drawWing only when ReLoadWing is set.
	/// </summary>
	private DisplayAnim WingAnim;
	
	/// <summary>
	/// LoadWing gates drawWing and is true only while the last loadEquip found a wing; ReLoadWing
	/// asks drawWing to reload the animation because the wing's icon ID changed.
	/// </summary>
	private bool LoadWing = false;
	private bool ReLoadWing = false;
	/// <summary>
	/// Icon ID of the wing last loaded; comparing against it keeps an unchanged wing from being
	/// reloaded on every loadEquip.
	/// </summary>
	private int WingIconID = 0;
	/// <summary>
	/// Next sprite name to show; drawWing cycles it 1, 2, 3, 0, 1 and so on.
	/// </summary>
	private int WingmFrame = 1;
    /// <summary>
    /// Seconds per wing frame. Sp_time is the unscaled time accumulated while a wing is shown, and
    /// mTick the time up to which frames have been drawn; drawWing advances mTick in mGap steps
    /// until it passes Sp_time.
    /// </summary>
    private float mGap = 0.11f;
    private float Sp_time = 0;
    private float mTick = 0;
	

    /// <summary>
    /// Background anchors for the status badges: badge i is moved onto anchor i, and badges beyond
    /// the anchor count keep the position they were instantiated at.
    /// </summary>
    public List<GameObject> statBgList = new List<GameObject>();
	/// <summary>
	/// Badges created by CreateStat in creation order, which is also the order loadStat uses to
	/// pair them with statBgList.
	/// </summary>
	private List<AttributeStatItem> statArr = new List<AttributeStatItem>();

    /// <summary>
    /// Extension for icon files under data/i/; figure images under data/in/ are built with a
    /// literal .png instead.
    /// </summary>
    private string ImageFormat = ".png";

    /// <summary>
    /// Item whose tip ShowPanel opened last; Resurrection acts on it.
    /// </summary>
    private InterItem TargetItem;
    /// <summary>
    /// Created in Start with this panel; UpdateAttribute and loadEquip delegate to it.
    /// </summary>
    private AttributeHelper helper;

    /// <summary>
    /// Registration is paired with OnDisable, so a hidden panel stops handling equipment, attribute
    /// and mouse messages. The mouse listener is keyed by the string "ui18432", not by the integer
    /// 18432.
    /// </summary>
    void OnEnable()
    {
        MsgDispatch.AddListener(1024, RefreshPosition);
        MsgDispatch.AddListener(769, UpdateAttribute);

        MsgDispatch.AddListener("ui" + 18432, OnMouseEvent);
    }

    void OnDisable()
    {
        MsgDispatch.RemoveListener(1024, RefreshPosition);
        MsgDispatch.RemoveListener(769, UpdateAttribute);

        MsgDispatch.RemoveListener("ui" + 18432, OnMouseEvent);
    }
	
	/// <summary>
	/// Presence flags for weapon and clothing, set by loadEquip; isHasShenQi and isHasShenjia come
	/// from LoadShenqiIcon and LoadShenjiaIcon. TryLoadHuangChengZhiRen and ShowNake read them to
	/// choose figure images.
	/// </summary>
	bool isHasWeapon = false;
	bool isHasClothing = false;
	bool isHasShenQi = false;
	bool isHasShenjia = false;
	/// <summary>
	/// Set when an item with a non-zero type sits in POSITION_HUANGCHENGZHIREN; the inner ID names
	/// the figure image data/in/&lt;id&gt;.png.
	/// </summary>
	bool isHasHuangChengZhiRen = false;
	int huangChengZhiRenInnerId = 0;
	
	/// <summary>
	/// HCHY weapon and cloth entries found by loadEquip; when present, their inner-ID images win
	/// over every other figure source.
	/// </summary>
	bool hasHCHYWeapon = false;
	bool hasHCHYCloth = false;
	int HCHYWeaponId = 0;
	int HCHYClothId = 0;
	
	/// <summary>
	/// Seconds since UpdateHpMp last refreshed the labels.
	/// </summary>
	float updateTime = 0.0f;

	/// <summary>
	/// Order matters here. helper must exist before UpdateAttribute(null), which only delegates to
	/// it, and _UiMsgReceive must be fetched before loadEquip hands it to every slot button. The
	/// wing collider is sized in the wing's local units, so the 2.2 by 1.0 box grows with the 120
	/// to 140 scale that drawWing applies.
	/// </summary>
	void Start()
	{
        helper = new AttributeHelper(this);

        shenqi.ShowXiexia();
        shenjia.ShowXiexia();

	    Clothing_Man = Global.TextAssetToTexture("CommonTex/nan") as Texture2D;
	    Clothing_Woman = Global.TextAssetToTexture("CommonTex/nv") as Texture2D;


        _UiMsgReceive = Global.mUIReceive.GetComponent(typeof(UIMsgReceive)) as UIMsgReceive;
        mItemTipPanel = _UiMsgReceive.itemTipPanel;

        AddEquipButton();

        UpdateAttribute(null);

		loadEquip();
		loadStat();

		BoxCollider box = Wing.gameObject.AddComponent<BoxCollider>();
		box.center = Vector3.zero;
		box.size = new Vector3(2.2f,1.0f,0);
	}
	
	/// <summary>
	/// Runs every frame, but both steps throttle themselves: drawWing through its fixed frame step,
	/// and UpdateHpMp to once per second.
	/// </summary>
	void Update()
	{
		drawWing();
		UpdateHpMp();
	}
	
	//是否有神器
	bool CheckHasShenqi()
	{
		// Used by TryLoadHuangChengZhiRen, which counts a worn shenqi like a weapon.
		return CheckHasEquipImpl((int)KPDef.POSITION.POSITION_SHENQI);
	}
	
	//是否有神甲
	bool CheckHasShenjia()
	{
		return CheckHasEquipImpl((int)KPDef.POSITION.POSITION_SHENJIA);
	}
	
	// 是否有某个装备
	bool CheckHasEquipImpl(int position)
	{
        // Scans under the same lock the rest of the class uses for mItems and stops at the first
        // item in the given slot; an empty table gives false.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            Dictionary<object, object>.ValueCollection values = Global.mInterClient.mMainCharacter.mItems.Values;
            foreach (object it in values)
            {
                InterItem itemObj = (InterItem)it;
                if (itemObj.mPosition == position)
                {
                    return true;
                }
            }
        }
		
		return false;
	}
	
	//界面第一次显示时，读一次所有装备
	void loadEquip()
	{
		// Every loadEquip starts from nothing: cached type IDs, deferred figure loads and presence
		// flags are cleared, so a removed item leaves no stale state. huangChengZhiRenInnerId and
		// the HCHY IDs are not reset, but they are only read once their flags are set again.
		shenqiTypeID = 0;
        shenjiaTypeID = 0;
        weaponParam = null;
        clothParam = null;
        isHasWeapon = false;
        isHasClothing = false; 
        isHasHuangChengZhiRen = false;
        hasHCHYWeapon = false;
        hasHCHYCloth = false;

        // strFile carries the path for the current item and is reused across iterations; for
        // weapon, cloth and hat it is switched from the icon path to the figure path before the
        // large image request.
        string strFile = string.Empty;
        bool isFindItem = false;
        bool isRpg = false;

        // drawWing stays idle unless the loop below finds a wing again.
        LoadWing = false;

        UITexture thisUITexture = null;
        AttributeButton thisButton = null;

        ItemArr.Clear();
        ItemItArr.Clear();

		// Rebuilds the slot list and resets each button to empty and inactive before the item
		// table is read.
		AddEquipButton();		
		for (int i=0;i<EquipItem.Count;i++)
		{
			EquipItem[i]._UiMsgReceive = _UiMsgReceive;
			EquipItem[i].ClearData();	
			
			EquipItem[i].gameObject.SetActive(false);
			EquipItem[i].buttonPos = 0;
			EquipItem[i].BuiTexture.mainTexture = null;
			EquipItem[i].StartLoading = false;
			if(EquipItem[i].Loading != null)
			{
				EquipItem[i].Loading.SetActive(false);
			}
			EquipItem[i].Init();
		}
		
		// The large weapon, hat and wing displays start hidden, while the clothing display stays
		// visible so a body is always drawn; it falls back to the gender image further down.
		Wing.gameObject.SetActive(false);
		Weapon.gameObject.SetActive(false);
		Hat.gameObject.SetActive(false);
		Clothing.gameObject.SetActive(true);

        bool foundClothing = false;

        // Held for the whole pass so the item table cannot change while slots are being assigned;
        // the description table is locked separately inside.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            Dictionary<object, object>.ValueCollection values = Global.mInterClient.mMainCharacter.mItems.Values;

            foreach (object it in values)
            {
                InterItem itemObj = (InterItem)it;
                isFindItem = false;
                isRpg = false;
                // The first three cases only record special entries for the figure-image choice
                // and leave isFindItem false, so no slot is filled for them. Every other case
                // picks the UITexture to fill and the button that receives the item, and hides
                // that slot's placeholder tip; positions not listed are skipped.
                switch (itemObj.mPosition)
                {
                    case (int)KPDef.POSITION.POSITION_HChengYun_CLOTH:
                        {
                            if (itemObj.mTypeID != 0)
                            {
                                hasHCHYCloth = true;
                                HCHYClothId = Global.mInterClient.mItemDesp2[itemObj.mTypeID].mInnerID;
                            }
                        }
                        break;
                    case (int)KPDef.POSITION.POSITION_HChengYun_WEAPON:
                        {
                            if (itemObj.mTypeID != 0)
                            {
                                hasHCHYWeapon = true;
                                HCHYWeaponId = Global.mInterClient.mItemDesp2[itemObj.mTypeID].mInnerID;
                            }
                        }
                        break;
                    case (int)KPDef.POSITION.POSITION_HUANGCHENGZHIREN:
                        {
                            if (itemObj.mTypeID != 0)
                            {
                                isHasHuangChengZhiRen = true;
                                huangChengZhiRenInnerId = Global.mInterClient.mItemDesp2[itemObj.mTypeID].mInnerID;
                            }
                        }
                        break;
                    case (int)KPDef.POSITION.POSITION_WING:
                        {
                            isFindItem = true;
                            thisUITexture = WingIcon.BuiTexture;
                            WingIcon.buttonPos = itemObj.mPosition;
                            LoadWing = true;
                            // ReLoadWing is raised only when the wing's icon ID differs from the
                            // one already animated; otherwise drawWing keeps the current
                            // animation.
                            if (Global.mInterClient.mItemDesp2.ContainsKey(itemObj.mTypeID)) //羽翼dic中含关键字
                            {
                                if (WingIconID != Global.mInterClient.mItemDesp2[itemObj.mTypeID].mIconID)
                                {
                                    ReLoadWing = true;
                                    WingIconID = Global.mInterClient.mItemDesp2[itemObj.mTypeID].mIconID;
                                }
                            }
                            thisButton = WingIcon;
                            Wing.gameObject.SetActive(true);
                            ItemItArr.Add(itemObj);
                            ItemArr[itemObj.mPosition] = null;
                            mWingTip.SetActive(false);
                        }
                        break;
                    case (int)KPDef.POSITION.POSITION_WEAPON:
                        {
                            // Weapon, cloth and hat are the isRpg slots: each gets a small icon on
                            // its *Icon button and a large figure image on the main texture.
                            isHasWeapon = true;
                            isRpg = true;
                            isFindItem = true;
                            thisUITexture = Weapon.BuiTexture;
                            WeaponIcon.buttonPos = itemObj.mPosition;
                            thisButton = WeaponIcon;
                            Weapon.buttonPos = itemObj.mPosition;
                            mWeaponTip.SetActive(false);
                        }
                        break;
                    case (int)KPDef.POSITION.POSITION_CLOTH:
                        {
                            isHasClothing = true;
                            foundClothing = true;
                            isRpg = true;
                            isFindItem = true;
                            thisUITexture = Clothing.BuiTexture;
                            Clothing.buttonPos = itemObj.mPosition;
                            ClothingIcon.buttonPos = itemObj.mPosition;
                            thisButton = ClothingIcon;
                            mClothingTip.SetActive(false);
                        }
                        break;
                    case (int)KPDef.POSITION.POSITION_HAT:
                        {
                            isRpg = true;
                            isFindItem = true;
                            thisUITexture = Hat.BuiTexture;
                            Hat.buttonPos = itemObj.mPosition;
                            HatIcon.buttonPos = itemObj.mPosition;
                            thisButton = HatIcon;
                            mHatTip.SetActive(false);
                        }
                        break;
                    case (int)KPDef.POSITION.POSITION_EARRING1:
                        {
                            isFindItem = true;
                            thisUITexture = LeftEarring.BuiTexture;
                            LeftEarring.buttonPos = itemObj.mPosition;
                            thisButton = LeftEarring;
                            mLeftEarringTip.SetActive(false);
                        }
                        break;
                    case (int)KPDef.POSITION.POSITION_EARRING2:
                        {
                            isFindItem = true;
                            thisUITexture = RightEarring.BuiTexture;
                            RightEarring.buttonPos = itemObj.mPosition;
                            thisButton = RightEarring;
                            mRightEarringTip.SetActive(false);
                        }
                        break;
                    case (int)KPDef.POSITION.POSITION_GLOVE1:
                        {
                            isFindItem = true;
                            thisUITexture = LeftGloves.BuiTexture;
                            LeftGloves.buttonPos = itemObj.mPosition;
                            thisButton = LeftGloves;
                            mLeftGlovesTip.SetActive(false);
                        }
                        break;
                    case (int)KPDef.POSITION.POSITION_GLOVE2:
                        {
                            isFindItem = true;
                            thisUITexture = RightGloves.BuiTexture;
                            RightGloves.buttonPos = itemObj.mPosition;
                            thisButton = RightGloves;
                            mRightGlovesTip.SetActive(false);
                        }
                        break;
                    case (int)KPDef.POSITION.POSITION_NECKLACE:
                        {
                            isFindItem = true;
                            thisUITexture = Necklace.BuiTexture;
                            Necklace.buttonPos = itemObj.mPosition;
                            thisButton = Necklace;
                            mNecklaceTip.SetActive(false);
                        }
                        break;
                    case (int)KPDef.POSITION.POSITION_MEDAL:
                        {
                            isFindItem = true;
                            thisUITexture = this.Medal.BuiTexture;
                            this.Medal.buttonPos = itemObj.mPosition;
                            thisButton = this.Medal;
                            mMedalTip.SetActive(false);
                        }
                        break;
                    case (int)KPDef.POSITION.POSITION_BELT:
                        {
                            isFindItem = true;
                            thisUITexture = Waistband.BuiTexture;
                            Waistband.buttonPos = itemObj.mPosition;
                            thisButton = Waistband;
                            mWaistbandTip.SetActive(false);
                        }
                        break;
                    case (int)KPDef.POSITION.POSITION_SHOES:
                        {
                            isFindItem = true;
                            thisUITexture = Shoes.BuiTexture;
                            Shoes.buttonPos = itemObj.mPosition;
                            thisButton = Shoes;
                            mShoesTip.SetActive(false);
                        }
                        break;
                    case (int)KPDef.POSITION.POSITION_JEWEL_1:
                        {
                            isFindItem = true;
                            thisUITexture = LeftGem.BuiTexture;
                            LeftGem.buttonPos = itemObj.mPosition;
                            thisButton = LeftGem;
                            mLeftGemTip.SetActive(false);
                        }
                        break;
                    case (int)KPDef.POSITION.POSITION_JEWEL_2:
                        {
                            isFindItem = true;
                            thisUITexture = RightGem.BuiTexture;
                            RightGem.buttonPos = itemObj.mPosition;
                            thisButton = RightGem;
                            mRightGemTip.SetActive(false);
                        }
                        break;
                }

                if (isFindItem)
                {
                    // When the type ID is unknown to mItemDesp2, the client is asked to undress
                    // the item; the rest of this block still runs for it.
                    lock (Global.mInterClient.mItemDesp2)
                    {
                        if (Global.mInterClient.mItemDesp2.ContainsKey(itemObj.mTypeID))
                        {
                            string thisIconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[itemObj.mTypeID].mIconID);
                            strFile = "data/i/" + thisIconID + ImageFormat;

                            thisButton.OpenEffect = true;
                            thisButton.StartLoading = true;
                            int iQuality = Global.mInterClient.mItemDesp2[itemObj.mTypeID].mQuality;
                            // Quality and item together decide the glow colour; an empty colour
                            // string turns the effect off.
                            thisButton.EffectColor = EquipUtil.GetEffectColor(iQuality, itemObj);
                            if (thisButton.EffectColor.Equals(string.Empty))
                            {
                                thisButton.OpenEffect = false;
                            }
                        }
                        else
                        {
                            Debug.Log("ItemDespFindNull:" + itemObj.mTypeID);
                            //拉下身上的该装备而不是删除
                            Global.mInterClient.UndressItem((int)itemObj.mPosition);
                        }
                    }

                    thisButton.SetUpgradeCount(itemObj.mUpgradeCount);
                    thisButton.SetItem(itemObj);

                    // For the isRpg slots the icon goes to the matching *Icon button through
                    // LoadDone4, and strFile then becomes data/in/<innerID>.png, the large figure
                    // image. For example, a weapon whose description has inner ID 1234 would load
                    // data/in/1234.png.
                    if (isRpg)
                    {
                        UITexture thisRpg = null;
                        switch (itemObj.mPosition)
                        {
                            case (int)KPDef.POSITION.POSITION_WEAPON: //武器
                                thisRpg = WeaponIcon.BuiTexture;
                                break;
                            case (int)KPDef.POSITION.POSITION_CLOTH: //服装
                                thisRpg = ClothingIcon.BuiTexture;
                                break;
                            case (int)KPDef.POSITION.POSITION_HAT: //帽子
                                thisRpg = HatIcon.BuiTexture;
                                break;
                        }

                        if (thisRpg != null)
                        {
                            Global.netload.LoadData(strFile, LoadDone4, thisRpg, false);
                            thisRpg.gameObject.SetActive(true);
                        }

                        if (Global.mInterClient.mItemDesp2.ContainsKey(itemObj.mTypeID))
                        {
                            strFile = "data/in/" + Global.mInterClient.mItemDesp2[itemObj.mTypeID].mInnerID + ".png";
                        }
                    }

                    LoadParam5 param5 = new LoadParam5();
                    param5.isCWHRole = isRpg;
                    param5.texture = thisUITexture;

                    // Weapon and cloth figure loads are not started here but parked in weaponParam
                    // and clothParam, because LoadWeaponInnerProcess and LoadClothInnerProcess may
                    // replace them with an HCHY, shenqi or shenjia image. Hats start no LoadDone5
                    // request, and all other slots load their icon now through LoadDone5.
                    if (itemObj.mPosition == (int)KPDef.POSITION.POSITION_WEAPON)
                    {
                        TempLoadParam temp = new TempLoadParam();
                        temp.lp5 = param5;
                        temp.url = strFile;
                        weaponParam = temp;
                    }
                    else if (itemObj.mPosition == (int)KPDef.POSITION.POSITION_CLOTH)
                    {
                        TempLoadParam temp = new TempLoadParam();
                        temp.lp5 = param5;
                        temp.url = strFile;
                        clothParam = temp;
                    }
                    else if (itemObj.mPosition != (int) KPDef.POSITION.POSITION_HAT)
                    {
                        Global.netload.LoadData(strFile, LoadDone5, param5, false);
                    }

                    if (thisUITexture != null)
                    {
                        thisUITexture.gameObject.SetActive(true);
                    }

                    // Recorded for ShowPanel, so clicking the slot can find the item and the
                    // texture to anchor the tip on.
                    ItemItArr.Add(itemObj);
                    ItemArr[itemObj.mPosition] = thisUITexture;
                }
            }
            
        }

	    // These must run before the two Inner processes below, because they set shenqiTypeID and
	    // shenjiaTypeID, which decide whether the figure comes from the shenqi or shenjia.
	    LoadShenqiIcon();
		LoadShenjiaIcon();

        // With no clothing item, the body takes the gender default at once; LoadClothInnerProcess
        // may overwrite it later when an asynchronous load finishes.
        if (!foundClothing)
		{
            if (DisplayMap.mTarget.mGender == (int)KPDef.ROLE_JOB_TYPE.TYPE_WOMAN)
		    {
		        Clothing.BuiTexture.mainTexture = Clothing_Woman;
		    }
		    else
		    {
		        Clothing.BuiTexture.mainTexture = Clothing_Man;
		    }
	    }

		helper.AdjustWeaponPosition();
		LoadWeaponInnerProcess();
		LoadClothInnerProcess();
	}

    /// <summary>
    /// Deferred figure requests for the normal weapon and cloth; null means the last loadEquip
    /// found none.
    /// </summary>
    private TempLoadParam weaponParam = null;
    private TempLoadParam clothParam = null;

    /// <summary>
    /// Only issues the parked request; with nothing parked it does nothing.
    /// </summary>
    void TryLoadNormalWeapon()
    {
        if (weaponParam == null)
        {
            return;
        }
        Global.netload.LoadData(weaponParam.url, LoadDone5, weaponParam.lp5, false);
    }
    void TryLoadNormalCloth()
    {
        if (clothParam == null)
        {
            return;
        }
        Global.netload.LoadData(clothParam.url, LoadDone5, clothParam.lp5, false);
    }

    //黄城之人 神器
    void LoadWeaponInnerProcess()
    {
        // Priority for the large weapon image: the HCHY weapon first, then the HuangChengZhiRen
        // image (only when a weapon or shenqi is worn), then the shenqi, then the normal weapon.
        // For example, a character with a shenqi but no HCHY or HuangChengZhiRen item goes to
        // StartAsyncLoadShenqi, and the parked normal weapon load is never issued.
        if (hasHCHYWeapon)
        {
            TryLoadHCHYWeapon();
        }
        else
        {
            if (TryLoadHuangChengZhiRen())
            {
                return;
            }

            if (shenqiTypeID != 0)
            {
                StartAsyncLoadShenqi(shenqiTypeID);
            }
            else
            {
                TryLoadNormalWeapon();
            }
        }
    }
    //黄城之人 神甲
    void LoadClothInnerProcess()
    {
        // Same pattern for clothing: HCHY cloth, then shenjia, then normal cloth. ShowNake only
        // acts when neither cloth nor shenjia is worn, so after TryLoadNormalCloth it cannot
        // overwrite a normal cloth image.
        if (hasHCHYCloth)
        {
            TryLoadHCHYCloth();
        }
        else
        {
            if (shenjiaTypeID != 0)
            {
                StartAsyncLoadShenjia(shenjiaTypeID);
            }
            else
            {
                TryLoadNormalCloth();
                ShowNake();
            }
        }
    }
    #region 魔血石
    // 更新魔血石
    void UpdateMoxieshi()
    {
        // Refreshes only the left gem slot; RefreshPosition calls this instead of a full
        // loadEquip. The first item found at POSITION_JEWEL_1 is shown, and with none the slot is
        // cleared.
        bool needShow = false;
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            Dictionary<object, object>.ValueCollection values = Global.mInterClient.mMainCharacter.mItems.Values;

            foreach (object it in values)
            {
                InterItem itemObj = (InterItem)it;
                if (itemObj.mPosition != (int)KPDef.POSITION.POSITION_JEWEL_1) //魔血石
                {
                    continue;
                }

                needShow = true;
                ShowMoXueShi(itemObj);
                break;
            }
        }

        if (!needShow)
        {
            ClearMoXueShi();
        }
    }

    void ShowMoXueShi(InterItem it)
    {
        // Requires the item's type ID to be present in mItemDesp2, since the lookup below indexes
        // it directly.
        UITexture thisRpg = LeftGem.BuiTexture;
        AttributeButton thisButon = LeftGem;
        thisButon.buttonPos = it.mPosition;

        string strFile;
        lock (Global.mInterClient.mItemDesp2)
        {
            string thisIconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[it.mTypeID].mIconID);
            strFile = "data/i/" + thisIconID + ImageFormat;
            thisButon.StartLoading = true;
        }
        thisButon.ItemEffect.gameObject.SetActive(true);
        thisButon.OpenEffect = true;
        thisButon.gameObject.SetActive(true);
        thisButon.SetItem(it);

        LoadParam5 param5 = new LoadParam5();
        param5.isCWHRole = false;
        param5.texture = thisRpg;
        Global.netload.LoadData(strFile, LoadDone5, param5, false);

        thisRpg.gameObject.SetActive(true);
        // Keeps the same item from being listed twice when RefreshPosition repeats for a gem that
        // is already shown.
        if (!ItemItArr.Contains(it))
        {
            ItemItArr.Add(it);
            ItemArr[it.mPosition] = thisRpg;
        }
    }

    /// <summary>
    /// Returns the slot to the same empty state loadEquip gives it, then drops the gem from both
    /// lookups so ShowPanel no longer finds it.
    /// </summary>
    void ClearMoXueShi()
    {
        LeftGem.ItemEffect.gameObject.SetActive(false);
        LeftGem.HideTexture();
        LeftGem.buttonPos = 0;
        LeftGem.BuiTexture.mainTexture = null;
        LeftGem.StartLoading = false;
        if (LeftGem.Loading != null)
        {
            LeftGem.Loading.SetActive(false);
        }
        LeftGem.Init();

        int itemCount = 0;
        // Finds the first listed item at POSITION_JEWEL_1; the index equals Count when there is
        // none, and then nothing is removed.
        for (itemCount = 0; itemCount < ItemItArr.Count; itemCount++)
        {
            if (ItemItArr[itemCount].mPosition == (int)KPDef.POSITION.POSITION_JEWEL_1)
            {
                break;
            }
        }
        if (itemCount != ItemItArr.Count)
        {
            ItemItArr.RemoveAt(itemCount);
        }

        if (ItemArr.ContainsKey((int) KPDef.POSITION.POSITION_JEWEL_1))
        {
            ItemArr.Remove((int)KPDef.POSITION.POSITION_JEWEL_1);
        }

    }
    #endregion

    #region Shenqi

    /// <summary>
    /// Records the worn shenqi, if any, into its widget and into shenqiTypeID, and points the large
    /// Weapon button at the shenqi slot. If several items sat in that slot, the last one seen would
    /// be kept.
    /// </summary>
    void LoadShenqiIcon()
    {
        isHasShenQi = false;
        shenqi.Init();
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            Dictionary<object, object>.ValueCollection values = Global.mInterClient.mMainCharacter.mItems.Values;
            foreach (object it in values)
            {
                InterItem itemObj = (InterItem)it;
                int pos = itemObj.mPosition;
                switch (pos)
                {
                    case (int)KPDef.POSITION.POSITION_SHENQI:
                        {
                            isHasShenQi = true;
                            shenqi.SetEquipInfo(itemObj);
                            Weapon.buttonPos = itemObj.mPosition;
                            shenqiTypeID = itemObj.mTypeID;
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Type ID of the worn shenqi, zero when none; loadEquip resets it and LoadShenqiIcon sets it.
    /// </summary>
    int shenqiTypeID = 0;
    /// <summary>
    /// Passes the item's type ID to EquipUtil.GetDesp. The figure is fetched only after the
    /// description arrives, as data/in/&lt;innerID&gt;.png handed to LoadDone2.
    /// </summary>
    void StartAsyncLoadShenqi(int iconID)
    {
        EquipUtil.GetDesp(iconID, GetShenQiDespCallBack, null);
    }

    void GetShenQiDespCallBack(InterItemDef itemDef, object param)
    {
        string innerId = itemDef.mInnerID.ToString();
        string url = "data/in/" + innerId + ".png";
        Global.netload.LoadData(url, LoadDone2, null, false);
    }

    /// <summary>
    /// Writes a decoded shenqi figure into the large Weapon texture; a null or non-byte[] result
    /// leaves the current image in place.
    /// </summary>
    void LoadDone2(object retValue, object param)
    {
        if ((retValue as byte[]) == null)
            return;

        Texture2D texure = Global.byte2texture((byte[])retValue);

        if (Weapon == null)
            return;

        Weapon.BuiTexture.mainTexture = texure;

        Weapon.BuiTexture.gameObject.SetActive(true);
        Weapon.BuiTexture.MakePixelPerfect();
    }

    #endregion



    #region Shenjia
    /// <summary>
    /// Shenjia counterpart of LoadShenqiIcon: fills the widget, sets isHasShenjia and
    /// shenjiaTypeID, and points the large Clothing button at the shenjia slot.
    /// </summary>
    void LoadShenjiaIcon()
    {
        isHasShenjia = false;
        shenjia.Init();

        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            Dictionary<object, object>.ValueCollection values = Global.mInterClient.mMainCharacter.mItems.Values;

            foreach (object it in values)
            {
                InterItem itemObj = (InterItem)it;
                int pos = itemObj.mPosition;
                switch (pos)
                {
                    case (int)KPDef.POSITION.POSITION_SHENJIA:
                        {
                            isHasShenjia = true;
                            shenjia.SetEquipInfo(itemObj);
                            Clothing.buttonPos = itemObj.mPosition;
                            shenjiaTypeID = itemObj.mTypeID;
                        }
                        break;
                }
            }
        }
    }

    int shenjiaTypeID = 0;
    /// <summary>
    /// Two-step load like the shenqi: first the description, then data/in/&lt;innerID&gt;.png into
    /// the Clothing texture through LoadDone3.
    /// </summary>
    void StartAsyncLoadShenjia(int typeID)
    {
        EquipUtil.GetDesp(typeID, GetShenJiaDespCallBack, null);
    }

    void GetShenJiaDespCallBack(InterItemDef itemDef, object param)
    {
        string innerId = itemDef.mInnerID.ToString();
        string url = "data/in/" + innerId + ".png";
        Global.netload.LoadData(url, LoadDone3, null, false);
    }

    void LoadDone3(object retValue, object param)
    {
        if ((retValue as byte[]) == null)
            return;

        Texture2D texure = Global.byte2texture((byte[])retValue);

        if (Clothing == null)
            return;

        Clothing.BuiTexture.mainTexture = texure;

        Clothing.BuiTexture.gameObject.SetActive(true);
        Clothing.BuiTexture.MakePixelPerfect();
    }

    /// <summary>
    /// Shows the gender default body when neither normal clothing nor shenjia is worn; the gender
    /// check uses DisplayMap.mTarget, as in loadEquip.
    /// </summary>
    void ShowNake()
    {
        if (!isHasClothing && !isHasShenjia)
        {
            if (DisplayMap.mTarget.mGender == (int)KPDef.ROLE_JOB_TYPE.TYPE_WOMAN)
            {
                Clothing.BuiTexture.mainTexture = Clothing_Woman as Texture;
            }
            else
            {
                Clothing.BuiTexture.mainTexture = Clothing_Man as Texture;
            }
            Clothing.BuiTexture.MakePixelPerfect();
            Clothing.BuiTexture.gameObject.SetActive(true);
        }
    }
    #endregion

    #region HuangChengRen

    /// <summary>
    /// Returns true once it has started the HuangChengZhiRen weapon image, which tells
    /// LoadWeaponInnerProcess to skip the shenqi and normal weapon. It first refreshes isHasShenQi
    /// from the item table, and it needs both a weapon or shenqi and a HuangChengZhiRen entry.
    /// </summary>
    bool TryLoadHuangChengZhiRen()
    {
        isHasShenQi = CheckHasShenqi();
        if (isHasWeapon || isHasShenQi)
        {
            if (isHasHuangChengZhiRen)
            {
                string retUrl = "data/in/" + huangChengZhiRenInnerId + ".png";
                Global.netload.LoadData(retUrl, LoadHuangChengEquip, Weapon.BuiTexture, false);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Both HCHY loads use the inner IDs recorded by loadEquip and write straight into the large
    /// Weapon or Clothing texture.
    /// </summary>
    void TryLoadHCHYWeapon()
    {
        string retUrl = "data/in/" + HCHYWeaponId + ".png";
        Global.netload.LoadData(retUrl, LoadHuangChengEquip, Weapon.BuiTexture, false);
    }

    void TryLoadHCHYCloth()
    {
        string retUrl = "data/in/" + HCHYClothId + ".png";
        Global.netload.LoadData(retUrl, LoadHuangChengEquip, Clothing.BuiTexture, false);
    }

    /// <summary>
    /// param is the target UITexture chosen by the caller; null bytes or a failed decode leave it
    /// unchanged.
    /// </summary>
    void LoadHuangChengEquip(object retValue, object param)
    {
        UITexture texture = param as UITexture;

        byte[] bytes = retValue as byte[];
        if (bytes == null)
        {
            return;
        }

        Texture2D texure = Global.byte2texture(bytes);
        if (texure == null)
        {
            return;
        }

        texture.mainTexture = texure;
        texture.MakePixelPerfect();
        texture.gameObject.SetActive(true);
    }

    #endregion

	/// <summary>
	/// Icon callback for the isRpg slots: the texture is applied through a fresh Item_Shader
	/// material rather than mainTexture, and no pixel-perfect resize is done.
	/// </summary>
	void LoadDone4(object retValue, object param)
	{
        byte[] bytes = retValue as byte[];
		UITexture thisRpg = param as UITexture;
		if(bytes == null)
		{
			return;
		}

		Texture2D texure = Global.byte2texture(bytes);
	
		if(texure == null)
		{
			return;
		}
		
		Material m = new Material(Item_Shader);
		
		m.mainTexture = texure;
		thisRpg.material = m;
	}

    /// <summary>
    /// Shared callback for slot icons and figure images. Figure images (isCWHRole) set mainTexture
    /// and are resized pixel-perfect, while all other icons get a new Item_Shader material as in
    /// LoadDone4. A missing target, null bytes or a failed decode end the call without change.
    /// </summary>
    void LoadDone5(object retValue, object param)
    {
        byte[] bytes = retValue as byte[];
        LoadParam5 thisParam = param as LoadParam5;
        if(thisParam.texture == null)
        {
            return;
        }

        if (bytes == null)
        {
            return;
        }
        Texture2D texure = Global.byte2texture(bytes);
        if (texure == null)
        {
            return;
        }

        if (thisParam.isCWHRole)
        {
            thisParam.texture.mainTexture = texure;
        }
        else
        {
            Material material = new Material(Item_Shader);
            material.mainTexture = texure;
            thisParam.texture.material = material;
        }
        if (thisParam.isCWHRole)
        {
            thisParam.texture.MakePixelPerfect();
        }
    }
	
	/// <summary>
	/// Carries the target texture and which of LoadDone5's two modes to use.
	/// </summary>
	private class LoadParam5
	{
		public UITexture texture;
		public bool isCWHRole;
	}
	
	/// <summary>
	/// A load request held back until the figure priority is decided.
	/// </summary>
	private class TempLoadParam
	{
	    public LoadParam5 lp5;
	    public string url;
	}
    
	/// <summary>
	/// Builds the status badges once, in Start, from the main character's fields; each CreateStat
	/// call adds one badge with a sprite name and the id that Stat_Click matches against.
	/// </summary>
	void loadStat()
    {
		if(((InterGhost)Global.mInterClient.mMainCharacter).yuanshenlevel > 0 )
        {
            CreateStat("yuanshenb", 1);
        }
        if (UIMsgReceive.VIPTIME > 0)
        {
            CreateStat("huangguan", 2);
        }
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGuildTitle == 1000)
        {
            CreateStat("maozi", 3);
        }
        // Money picks at most one tier: 100000 to 999999 gives yuanbao3 (id 4), 1000000 to 9999999
        // gives yuanbao2 (id 5), and 10000000 or more gives yuanbao1 (id 6); less than 100000
        // gives none. For example, 2500000 falls in the middle tier.
        if (((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney >= 100000 && ((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney < 1000000)
        {
            CreateStat("yuanbao3", 4);
        }
        else if (((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney >= 1000000 && ((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney < 10000000)
        {
            CreateStat("yuanbao2", 5);
        }
        else if (((InterGhost)Global.mInterClient.mMainCharacter).mGameMoney >= 10000000)
        {
            CreateStat("yuanbao1", 6);
        }

        int starLevel = ((InterGhost)Global.mInterClient.mMainCharacter).mGemStone;
        // Only gem stone levels 5 through 10 get a badge; the level itself is the sprite name, and
        // AttributeUtil.starLevelDictionary gives its id.
        if(5 <= starLevel && starLevel <= 10)
        {
            string str = starLevel.ToString();
            int starLevelId = AttributeUtil.starLevelDictionary[starLevel];
            CreateStat(str, starLevelId);
        }

        // Keys are effect numbers that AttributeUtil.hasRingEffect tests against mEquipEffect
        // written in binary; each value is both the sprite name and the badge id. Key 4 is absent,
        // so that effect never yields a badge here. Convert.ToString(x, 2) gives base-2 digits
        // without leading zeros, so 5 becomes "101".
        Dictionary<int, int> effectMap = new Dictionary<int, int>();
        effectMap.Add(1, 50103);
        effectMap.Add(2, 50104);
        effectMap.Add(3, 50105);
        effectMap.Add(5, 50107);
        effectMap.Add(6, 50108);
        effectMap.Add(7, 50109);
        effectMap.Add(8, 50110);
        effectMap.Add(9, 50111);
        AttributeUtil tmpUtil = new AttributeUtil();
        string effectStr = Convert.ToString(((InterGhost)Global.mInterClient.mMainCharacter).mEquipEffect, 2);
        foreach (var itOneEffect in effectMap)
        {
            if (tmpUtil.hasRingEffect(effectStr, itOneEffect.Key))
            {
                CreateStat(itOneEffect.Value.ToString(), itOneEffect.Value);
            }
        }
        
        if (((InterGhost)Global.mInterClient.mMainCharacter).mUpgradeCount >= 6)
        {
            CreateStat("qianghua", 100);
        }

        // Badges are moved onto the background anchors in pairs up to the smaller count; any extra
        // badges keep the position they were instantiated at.
        int countMin = statArr.Count;
        if (countMin > statBgList.Count)
        {
            countMin = statBgList.Count; 
        }
        for (int i = 0; i < countMin; ++i)
        {
            statArr[i].transform.localPosition = statBgList[i].transform.localPosition;
        }
    }

    /// <summary>
    /// Instantiates the badge prefab from Resources under StatPanel, forces a 38 by 38 click box
    /// and sprite at depth 200, and records the badge in statArr; _Target is set to this panel's
    /// GameObject.
    /// </summary>
    void CreateStat(string str, int id)
    {
        GameObject itemObj = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("OtherPlayerStatus/Prefab/PropertyStatItem"));
        itemObj.transform.parent = StatPanel.transform;
        itemObj.transform.localScale = Vector3.one;
        BoxCollider boxCollider = itemObj.GetComponent<BoxCollider>();
        boxCollider.size = new Vector3(38, 38, boxCollider.size.z);
        AttributeStatItem itemScrip = itemObj.GetComponent<AttributeStatItem>();
        itemScrip._Target = gameObject;
        itemScrip.ItemBg.spriteName = str;
        itemScrip.ItemBg.width = 38;
        itemScrip.ItemBg.height = 38;
        itemScrip.ItemBg.depth = 200;
        itemScrip.ButtonId = id;
        statArr.Add(itemScrip);
    }
    /// <summary>
    /// Fills the detail label for the clicked badge and moves StatExPanel 90 units to the right of
    /// that badge at a fixed height. If several badges share the id the last one wins, and if none
    /// matches the panel keeps its previous spot. Resetting ShowPanelOver2 restarts the two-exit
    /// close count in OnMouseEvent.
    /// </summary>
    public void Stat_Click(int id)
    {
        AttributeUtil tmpUtil = new AttributeUtil(); ;
        StatLabel.text = tmpUtil.GetStatTest(id, Global.mInterClient.mMainCharacter); 
		for(int i = 0; i < statArr.Count; ++i)
        {
            if (statArr[i].ButtonId == id)
			{
                StatExPanel.transform.localPosition = new Vector3(statArr[i].transform.localPosition.x + 90, -200, -1);
			}
		}
        ShowPanelOver2 = false;
        StatExPanel.SetActive(true);
    }
	
	/// <summary>
	/// Opens the item tip for the first listed item at slot key, wires its ResurrectionButton to
	/// Resurrection, and remembers the item in TargetItem. A key with no listed item does nothing.
	/// </summary>
	public void ShowPanel(int key)
	{
        for (int i = 0; i < ItemItArr.Count; ++i)
        {
            if (ItemItArr[i].mPosition == key)
            {
                mItemTipPanel.Init(ItemItArr[i], 0, string.Empty, false, true);
                Dictionary<string, ItemTipButtonMsg.ClickCallBack> callbackArray = new Dictionary<string, ItemTipButtonMsg.ClickCallBack>();
                callbackArray.Add("ResurrectionButton", Resurrection);
                mItemTipPanel.InitButton(callbackArray);
                TargetItem = ItemItArr[i];
                // The tip is reparented next to the slot's texture so the local positions below
                // are in the same space; weapon, cloth and hat anchor on their small icon buttons
                // rather than on the large figure.
                if (ItemArr[ItemItArr[i].mPosition] != null)
                {
                    mItemTip.parent = ItemArr[ItemItArr[i].mPosition].gameObject.transform.parent;
                }
                switch (ItemItArr[i].mPosition)
                {
                    case (int)KPDef.POSITION.POSITION_WEAPON:
                        mItemTip.localPosition = WeaponIcon.gameObject.transform.localPosition;
                        break;
                    case (int)KPDef.POSITION.POSITION_CLOTH:
                        mItemTip.localPosition = ClothingIcon.gameObject.transform.localPosition;
                        break;
                    case (int)KPDef.POSITION.POSITION_HAT:
                        mItemTip.localPosition = HatIcon.gameObject.transform.localPosition;
                        break;
                    default:
                        if (ItemArr[ItemItArr[i].mPosition] != null)
                        {
                            mItemTip.localPosition = ItemArr[ItemItArr[i].mPosition].gameObject.transform.localPosition;
                        }
                        break;
                }

                // Only the x coordinate reaches the tip panel; mTargetTip tells the panel which
                // tip object is current.
                Vector3 tempPos = mItemTip.localPosition;
                tempPos.z = -0.6f;
                mItemTipPanel.SetLocalPositionX(tempPos.x);
                mItemTipPanel.mTargetTip = mItemTip.gameObject;   //设置当前tip
                mItemTip.gameObject.SetActive(true);

                break;
            }
        }
	}

	/// <summary>
	/// Clearing first keeps the repeated calls from Start and loadEquip from duplicating entries.
	/// </summary>
	private void AddEquipButton()
	{
		this.EquipItem.Clear();
		this.EquipItem.Add(LeftEarring);
		this.EquipItem.Add(LeftGem);
		this.EquipItem.Add(LeftGloves);
		this.EquipItem.Add(RightEarring);
		this.EquipItem.Add(RightGem);	
		this.EquipItem.Add(RightGloves);
		this.EquipItem.Add(Medal);
		this.EquipItem.Add(Necklace);
		this.EquipItem.Add(Shoes);
		this.EquipItem.Add(Waistband);
		this.EquipItem.Add(ClothingIcon);
		this.EquipItem.Add(WeaponIcon);
		this.EquipItem.Add(HatIcon);
		this.EquipItem.Add(WingIcon);
	}
	
	/// <summary>
	/// Runs the wing animation at one frame per mGap (0.11 s) of unscaled time, about nine frames
	/// per second whatever Time.timeScale is. The while loop catches up after a slow frame: if
	/// Sp_time is 0.25 s ahead of mTick, frames are drawn for mTick, mTick+0.11 and mTick+0.22,
	/// three in one call.
	/// </summary>
	private void drawWing()
	{
		if(!LoadWing)
		{
			return;
		}
       Sp_time += UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;

		while (mTick < Sp_time)
        {
			// A pending reload happens inside the loop, so the frame drawn in the same pass
			// already uses the new animation. Scale and position are picked per wing icon ID; IDs
			// not listed get scale 120 and keep their previous position.
			if(ReLoadWing)
			{
				string moldid = "in/" + WingIconID;
				ReLoadWing = false;
				WingAnim = DisplayMap.mAnimLoader.LoadAnim(moldid,false,false);
				switch(WingIconID)
				{
				case 310001:
				case 310002:
					Wing.transform.localScale = new Vector3(140,140,1);
					break;
				case 310003:
				case 310004:
				case 310006:
					Wing.transform.localScale = new Vector3(130,130,1);
					break;
				default:
					Wing.transform.localScale = new Vector3(120,120,1);
					break;
				}

				switch(WingIconID)
				{
				case 310001:
				case 310002:
				case 310003:
					Wing.transform.localPosition = new Vector3(-155,22,0);
					break;
				case 310004:
					Wing.transform.localPosition = new Vector3(-147,22,0);
					break;
				case 310005:
				case 310006:
				case 310007:
					Wing.transform.localPosition = new Vector3(-155,40,0);
					break;
				case 310008:
					Wing.transform.localPosition = new Vector3(-140,-20,0);
					break;
				case 310009:
					Wing.transform.localPosition = new Vector3(-172,-34,0);
					break;
				case 310010:
					Wing.transform.localPosition = new Vector3(-140,-7,0);
					break;
				case 310011:
					Wing.transform.localPosition = new Vector3(-148,-8,0);
					break;
				case 310012:
					Wing.transform.localPosition = new Vector3(-138,-6,0);
					break;
				}
			
							
			}
			
			// When WingAnim or its sprite collection is null, the frame is skipped but mTick still
			// advances.
			if(WingAnim != null)
			{
				tk2dSpriteCollectionData tex  = WingAnim.GetGameObject();
				tk2dSprite thesprit = Wing.GetComponent<tk2dSprite>();
				
				if(tex != null)
				{
					thesprit.SetSprite(tex, WingmFrame.ToString());
					WingmFrame++;
					// WingmFrame cycles 1, 2, 3, 0: after showing 3 it wraps to 0.
					if(WingmFrame > 3)
					{
						WingmFrame = 0;
					}
				}
				
			}
			mTick += mGap;
		}
	}
		
	/// <summary>
	/// Accumulates scaled frame time and refreshes the HP/MP labels and bars at most once per
	/// second. The timer resets before the null checks, so a missing client also waits a full
	/// second before the next try. Each bar value is current over max, so 350 out of 500 gives 0.7.
	/// </summary>
	void UpdateHpMp()
	{
		updateTime+= Time.deltaTime;
		if(updateTime < 1.0f)
		{
			return;
		}
		updateTime = 0;
		if(Global.mInterClient == null)
		{
			return;
		}
		if(Global.mInterClient.mMainCharacter == null)
		{
			return;
		}

		life.text = (((InterGhost)Global.mInterClient.mMainCharacter).mHp).ToString()+"/"+((InterGhost)Global.mInterClient.mMainCharacter).mMaxHp.ToString();
		lifeBar.value = ((float)((InterGhost)Global.mInterClient.mMainCharacter).mHp)/((float)((InterGhost)Global.mInterClient.mMainCharacter).mMaxHp);
		magic.text = (((InterGhost)Global.mInterClient.mMainCharacter).mMp).ToString()+"/"+((InterGhost)Global.mInterClient.mMainCharacter).mMaxMp.ToString();
		magicBar.value = ((float)((InterGhost)Global.mInterClient.mMainCharacter).mMp)/((float)((InterGhost)Global.mInterClient.mMainCharacter).mMaxMp);
		
	}

    /// <summary>
    /// Acts only while StatExPanel is open. The first INFO_EXIT event after Stat_Click sets
    /// ShowPanelOver2, and the next INFO_EXIT closes the panel; other events in between keep the
    /// flag once it is set. For example: open, exit (flag set), another event (no change), exit
    /// (panel closed).
    /// </summary>
    private void OnMouseEvent(object param)
    {
        int dir = (int) param;
        if (StatExPanel.activeSelf)
        {
            if (dir == (int) KPDef.INFO_TYPE.INFO_EXIT && ShowPanelOver2)
            {
                StatExPanel.SetActive(false);
                ShowPanelOver2 = false;
            }
            else if (!ShowPanelOver2)
            {
                ShowPanelOver2 = dir == (int)KPDef.INFO_TYPE.INFO_EXIT;
            }
        }
        
    }

	//复活装备！
    void Resurrection()
    {
		// Acts on the item remembered by ShowPanel, so a tip must have been opened first.
		Global.mInterClient.UndressItem(TargetItem.mPosition);  //复活装备
    }

	public void ClickSound()
	{
		Global.OpenCloseSound();
	}

    /// <summary>
    /// The message carries a "position" key. Non-negative positions return at once;
    /// POSITION_JEWEL_1 updates only the left gem slot, and any other negative position triggers a
    /// full loadEquip.
    /// </summary>
    void RefreshPosition(System.Object param)
    {
        Dictionary<string, int> positionInfo = param as Dictionary<string, int>;
        int pos = positionInfo["position"];
        if (pos >= 0) //身上装备没有
        { 
            return; 
        }
        if (pos == (int)KPDef.POSITION.POSITION_JEWEL_1)
        {
            UpdateMoxieshi();
        }
        else
        {
            loadEquip();
        }
    }

    /// <summary>
    /// The default argument lets Start call it directly; as a listener it ignores the message
    /// payload and lets AttributeHelper recompute the labels.
    /// </summary>
    void UpdateAttribute(System.Object param = null)
    {
        helper.UpdateAttribute();
    }
}
