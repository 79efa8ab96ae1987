/*
 * Fills in a panel that shows another player's character sheet, soul-equipment view and mount,
 * using the data cached for that player under TargetID in Global.mInterClient. The tab methods
 * ShowRolePanel, ShowSoulPanel and ShowMountPanel set IsRolePanel and the visible panels, then
 * SetDate copies the target's data, clears every equipment button and starts network image loads
 * whose callbacks (LoadDone, LoadDone1) fill the textures later. Update runs the wing and mount
 * frame animations on time accumulators and spins a loading marker until the mount animation data
 * arrives. Badge icons are built by loadStat and CreateStat, and clicking one calls Stat_Click to
 * fill and place a text popup, which OnMouseEvent hides again on a later click.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AFEngine;
using InterMsg;
using InterSource;

public class OtherPlayerProperty : MonoBehaviour
{
	/// <summary>
	/// Receiver handed to every equipment button at the start of each SetDate.
	/// </summary>
	public UIMsgReceive _UiMsgReceive;
	public ItemTipPanel itemTipPanel;
	
	/// <summary>
	/// Key of the viewed player in mMap.mMiniGhosts; cast to int, it is also the key into
	/// mTargetEquipWindow for Intensify and the id passed to the item tip.
	/// </summary>
	public UInt32 TargetID = 0;
    public string TargetName = string.Empty;
	
	public UILabel Label_Name;
	public UILabel Label_Level;
	public UILabel Label_Rebornlevel;
	public UILabel Label_Power;
	public GameObject Power_Title;
	public UILabel Label_GuildName;
	public UILabel Label_YuanShenLevel;
	public UISprite Sprite_YuanShenLevel;
	public UILabel Label_RoleYuanShen;
	public UISprite Sprite_YuanShen;
	
	public UISprite mJob;
	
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
	public AttributeButton WingButton;
	public AttributeButton WingIcon ;
	public tk2dSprite Wing;
	
	
	public UILabel Label_LeftEarring;
	public UILabel Label_RightGem;
	public UILabel Label_LeftGloves;
	public UILabel Label_RightEarring;
	public UILabel Label_RightGloves;
	public UILabel Label_Medal;
	public UILabel Label_Necklace;
	public UILabel Label_Shoes;
	public UILabel Label_Waistband;
	
	public UILabel Label_Clothing;
	public UILabel Label_Weapon;
	public UILabel Label_Hat;
	public UILabel Label_Wing;
	
	/// <summary>
	/// Slot buttons that SetDate resets in a loop; AddEquipButton fills it, and the body pieces
	/// Clothing, Weapon, Hat and WingButton are not in it.
	/// </summary>
	private List<AttributeButton> EquipItem = new List<AttributeButton>();
	
	public List<UISprite> mItemSprite = new List<UISprite>();
	
	public GameObject obj_LeftEarring;
	public GameObject obj_RightEarring;
	public GameObject obj_LeftGloves;
	public GameObject obj_RightGloves;
	public GameObject obj_Shoes;
	public GameObject obj_Necklace;
	public GameObject obj_Waistband;
	
	public Texture2D Clothing_Man;
	public Texture2D Clothing_Woman;
	
	public GameObject YuanShenBG;
	public UISprite RoleButton;
	public UISprite SoulButton;
	public UISprite MountButton;
	public GameObject mMountButton;
	public bool IsRolePanel = true;
	
	public GameObject StatPanel;
	public GameObject StatExPanel;
	/// <summary>
	/// Background of the badge popup, re-initialised each time Stat_Click opens it.
	/// </summary>
	public ExplanationBG StatExBG;
	public UILabel StatLabel;
	private List<AttributeStatItem> statArr = new List<AttributeStatItem>();
	
	public Shader Item_Shader;
	
	/// <summary>
	/// Set to false by Stat_Click when the popup opens; OnMouseEvent sets it on the first click and
	/// closes the popup on the next one.
	/// </summary>
	private bool ShowPanelOver2 = false;	
	
	/// <summary>
	/// Maps an equipment position to the texture that shows it; ShowPanel uses it to place the item
	/// tip.
	/// </summary>
	private Dictionary<int, UITexture> ItemArr = new Dictionary<int, UITexture>();
	
	/// <summary>
	/// Items shown in the last SetDate, searched by position in ShowPanel.
	/// </summary>
	private List<InterItem> ItemItArr = new List<InterItem>();
	
	public GameObject RoleItemBg;
	public GameObject SoulItemBg;
	
	/// <summary>
	/// Equipment position to enhancement level, rebuilt by each Intensify call.
	/// </summary>
	private Dictionary<int, int> IntensifyData = new Dictionary<int,int>();
	
	/// <summary>
	/// Callback state for LoadDone1: the target texture and whether it is one of the weapon, dress
	/// or helm body pieces.
	/// </summary>
	class LoadParam
	{
		/// <summary>
		/// True for weapon, dress and helm loads, which LoadDone1 resizes to the loaded image's
		/// pixel size.
		/// </summary>
		public bool isCWHRole;
		public UITexture texture;
	}
	
	public NetLoaderAnimation mLoader;
	/// <summary>
	/// Wing animation returned by mLoader, polled each tick until GetGameObject yields sprite data.
	/// </summary>
	DisplayAnim WingAnim;
	bool LoadWing = false;
	bool ReLoadWing = false;
	/// <summary>
	/// Next wing frame name; drawWing steps it 1, 2, 3, 0 and repeats.
	/// </summary>
	int WingmFrame = 1;
	/// <summary>
	/// Icon id of the wing last loaded; a change sets ReLoadWing in SetDate.
	/// </summary>
	int WingIconID;
	
	float Sp_time;
	/// <summary>
	/// Seconds per wing frame; the role and soul tabs set it to 0.06 and the mount tab to 0.4.
	/// </summary>
	float mGap = 0.11f;
	float mTick;
	
	string ImageFormat = ".png";
	
	private bool AddButton;
	private InterGhost interGhost;
	private Dictionary<int, InterEquipWindow> interEquipWindow;
	private int mUpgradeCount;
	
	public GameObject mRolePanel;
	public GameObject mMountPanel;
	
	/// <summary>
	/// Builds the slot list, takes the shared animation loader and gives the wing sprite a 2.2 by 1
	/// collider so it can receive clicks. mReLoadMount is raised here so the first drawMount pass
	/// loads the mount once SetectMount has enabled drawing. Every item sprite gets the global item
	/// atlas, and the default sprite collection is kept as the placeholder drawMount shows while a
	/// mount loads.
	/// </summary>
	void Start()
	{
		AddEquipButton();
		mLoader = DisplayMap.mAnimLoader;
		
		BoxCollider mBoxco = Wing.gameObject.AddComponent<BoxCollider>();
		mBoxco.center = Vector3.zero;
		mBoxco.size = new Vector3 (2.2f,1,0);
		
		mReLoadMount = true;
		
		foreach(UISprite mSprite in mItemSprite)
		{
			if(mSprite != null)
			{
				mSprite.atlas = Global.ItemAtlas;
			}
		}
		
		tk2dSpriteDefault = DisplayMap.GameItem;
	}
	
	void OnEnable()
	{
		// The listener is keyed by the panel's mouse event type; OnDisable removes the same key,
		// so events reach OnMouseEvent only while this object is enabled.
		MsgDispatch.AddListener("ui" + (int)MouseEventType.OTHERPLAYER_UI_PANEL, OnMouseEvent);
	}
	
	void OnDisable()
	{
		MsgDispatch.RemoveListener("ui" + (int)MouseEventType.OTHERPLAYER_UI_PANEL, OnMouseEvent);
	}
	
	/// <summary>
	/// Handles clicks only while the badge popup is open. After Stat_Click clears ShowPanelOver2,
	/// the first UIOBJECT_CLICK sets it and the second hides the popup, so the popup closes on the
	/// second click event received, not the first.
	/// </summary>
	void OnMouseEvent(object param)
	{
		int mTypeID = (int)param;
		if (StatExPanel.activeSelf)
		{
			if (mTypeID == (int)UIEventDefine.UIOBJECT_CLICK && ShowPanelOver2)
			{
				StatExPanel.SetActive(false);
				ShowPanelOver2 = false;
			}
			else if (!ShowPanelOver2 && mTypeID == (int)UIEventDefine.UIOBJECT_CLICK)
				ShowPanelOver2 = true;
		}
	}
	
	
	//***********************Mount***********************
	//坐骑Sprite
	public tk2dSprite mMountTK2DSprite;
	//坐骑等级
	public List<UISprite> mMountStar = new List<UISprite>();
	//坐骑等级迭代器
	private int mMountID = 1;
	//坐骑名字
	public UISprite mMountTitle;
	//坐骑阶
	public UISprite mMountPhase;
	//显示的帧数
	int mMountFrame = 1;
	//坐骑帧时间
	float mMountGap = 0.12f;
	
	//显示协议生命
	public UILabel mNowLife;
	/// <summary>
	/// Mount stat labels filled by SetectMount: each is the mount definition's value plus the owned
	/// mount's bonus.
	/// </summary>
	public UILabel mNowDC;
	public UILabel mNowAC;
	public UILabel mNowMC;
	public UILabel mNowPower;
	
    //目标锁定为坐骑
	public Transform mTargetMountLoading;
	//读取的时间
	private float mLoadingTime;
	//是否读取器打开
	private bool mMountLoading = false;
	//人物动画
	DisplayAnim mMountAnim;
	/// <summary>
	/// Enables drawMount; it stays false until SetectMount finds a definition for the target's
	/// mount.
	/// </summary>
	bool mLoadMount = false;
	/// <summary>
	/// Tells the next drawMount tick to show the placeholder and request the animation for
	/// mMountID.
	/// </summary>
	bool mReLoadMount = false;
	float mMountSp_time;
	float mMountTick;
	
	//此类取出来的动作ScriptableObject
	tk2dSpriteCollectionData tk2dSpriteDefault;
	
	/// <summary>
	/// Advances both animations every frame, then runs the mount loading marker. While
	/// mMountLoading is true, the marker is shown and turned 8 degrees clockwise each time 0.01 s
	/// of unscaled time has built up, which is at most once per frame. Once drawMount clears the
	/// flag, the marker is hidden.
	/// </summary>
	void Update()
	{
		drawWing();
		drawMount();
		if (mMountLoading)
		{
			//如果坐骑读取空间打开、开始跑mTargetLoadingTime
        	mLoadingTime = mLoadingTime + Time.deltaTime / Time.timeScale;
	        if (mLoadingTime >= 0.01f)
	        {
	            //如果目标读取控件状态未关闭、关闭
	            if (!mTargetMountLoading.gameObject.activeSelf)
	                mTargetMountLoading.gameObject.SetActive(true);
	
	            mLoadingTime = 0.0f;
	            //移动读取控件 实现读取
	            mTargetMountLoading.Rotate(new Vector3(0.0f, 0.0f, -8.0f));
	        }
    	}
		else if(mTargetMountLoading.gameObject.activeSelf)
			mTargetMountLoading.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 加入Equip队列方便UI处理 并加入点击事件
	/// </summary>
	void AddEquipButton()
	{
		// When AddButton is true nothing is added, so the list keeps its fourteen entries.
		if(AddButton)
			return;

		EquipItem.Add(LeftEarring);
		EquipItem.Add(LeftGem);
		EquipItem.Add(LeftGloves);
		EquipItem.Add(RightEarring);
		EquipItem.Add(RightGem);
		EquipItem.Add(RightGloves);
		EquipItem.Add(Medal);
		EquipItem.Add(Necklace);
		EquipItem.Add(Shoes);
		EquipItem.Add(Waistband);
		EquipItem.Add(ClothingIcon);
		EquipItem.Add(WeaponIcon);
		EquipItem.Add(HatIcon);
		EquipItem.Add(WingIcon);
	}

	
	/// <summary>
	/// Plays the wing animation on a fixed step. Sp_time gathers unscaled time and the loop runs
	/// once for every mGap that mTick trails it. For example, with mGap 0.06 and a first frame of
	/// 0.15 s, the loop runs at mTick 0, 0.06 and 0.12 and leaves mTick at 0.18. Frames are drawn
	/// only while the role panel is active, and ticks still pass otherwise. The method also runs
	/// while the mount panel is open, even before any wing was seen.
	/// </summary>
	void drawWing()
	{
		if (!LoadWing && !mMountPanel.activeSelf)
			return;
		Sp_time = Sp_time + Time.deltaTime / Time.timeScale;
		while (mTick < Sp_time)
		{
			if(mRolePanel.activeSelf)
			{
				if (ReLoadWing)
				{
					// Wing animations are requested by the icon id, e.g. "in/310003", and the load
					// is done once per id change.
					string a = "in/" + WingIconID;
					ReLoadWing = false;
					WingAnim = mLoader.LoadAnim(a, false, false);
					// Scale depends on the icon id: 310001 and 310002 get 140, 310003 to 310006
					// get 130, and every other id gets 120.
					switch(WingIconID)
					{
						case 310001:
						case 310002:
							Wing.transform.localScale = new Vector3(140,140,1);
							break;
						case 310003:
						case 310004:
						case 310005:
						case 310006:
							Wing.transform.localScale = new Vector3(130,130,1);
							break;
						default:
							Wing.transform.localScale = new Vector3(120,120,1);
							break;
					}
				}
				if (WingAnim != null)
				{
					tk2dSpriteCollectionData tk2dSpriteCUR = WingAnim.GetGameObject();
					if (tk2dSpriteCUR != null)
					{
						// The sorting layer is set only when the sprite's collection differs from
						// the loaded one.
						if (Wing.Collection != tk2dSpriteCUR)
						{
							Wing.GetComponent<Renderer>().sortingLayerName = "Layer 1";
						}
						Wing.SetSprite(tk2dSpriteCUR,WingmFrame.ToString());
						WingmFrame++;
						if (WingmFrame > 3)
						{
							WingmFrame = 0;
						}
					}
				}
			}
			mTick = mTick + mGap;
		}
	}
	
	
	/// <summary>
	/// Rebuilds the role or soul view from the target's cached data, using IsRolePanel to choose
	/// which position codes map to which slot. It returns at once when the map or its ghost table
	/// is missing. When the target is not cached, it shows the male clothing placeholder and, on
	/// the role panel, turns on the clothing, weapon and hat pieces. Otherwise it resets all slots,
	/// fills the labels and badges, starts one or two image loads per shown item, then sets body
	/// positions, enhancement labels and the mount tab.
	/// </summary>
	public void SetDate()
	{
		if (Global.mInterClient.mMap == null || Global.mInterClient.mMap.mMiniGhosts == null)
			return;

		
		AddEquipButton();
		
		
		// Presence is checked under the lock, and the lock is released before the copy below takes
		// it again.
		lock(Global.mInterClient.mMap.mMiniGhosts)
		{
			if (!Global.mInterClient.mMap.mMiniGhosts.ContainsKey(TargetID))
			{
				Clothing.BuiTexture.mainTexture = Clothing_Man;
				Clothing.transform.localScale = Vector3.one;
				if (IsRolePanel)
				{
					Clothing.gameObject.SetActive(true);
					Weapon.gameObject.SetActive(true);
					Hat.gameObject.SetActive(true);
				}
				return;
			}
		}
		
		// One InterGhost is reused across calls; the fields below are copied into it under the
		// lock so the rest of the method reads a snapshot and does not hold the lock.
		if (interGhost == null)
		{
			interGhost = new InterGhost();
		}
		
		lock(Global.mInterClient.mMap.mMiniGhosts)
		{
			interGhost.mLevel = Global.mInterClient.mMap.mMiniGhosts[TargetID].mLevel;
			interGhost.mRebornLevel = Global.mInterClient.mMap.mMiniGhosts[TargetID].mRebornLevel;
			interGhost.mName = Global.mInterClient.mMap.mMiniGhosts[TargetID].mName;
			interGhost.yuanshenlevel = Global.mInterClient.mMap.mMiniGhosts[TargetID].yuanshenlevel;
			interGhost.mAllce = Global.mInterClient.mMap.mMiniGhosts[TargetID].mAllce;
			interGhost.mGhostJob = Global.mInterClient.mMap.mMiniGhosts[TargetID].mGhostJob;
			interGhost.mInfoMounts = Global.mInterClient.mMap.mMiniGhosts[TargetID].mInfoMounts;
			interGhost.mGhostGender = Global.mInterClient.mMap.mMiniGhosts[TargetID].mGhostGender;
			interGhost.mGemStone = Global.mInterClient.mMap.mMiniGhosts[TargetID].mGemStone;
			interGhost.mUpgradeCount = Global.mInterClient.mMap.mMiniGhosts[TargetID].mUpgradeCount;
			// Items are re-keyed by their own mPosition, so a later item with the same position
			// replaces an earlier one.
			interGhost.mInfoItems.Clear();
			foreach (object obj in Global.mInterClient.mMap.mMiniGhosts[TargetID].mInfoItems.Values)
			{
				InterItem it = (InterItem)obj;
				interGhost.mInfoItems[it.mPosition] = it;
			}
		}
		
		string icon;
		string loadstring;
		bool isEquip = false;
		bool isCWH = false;
		
		UITexture texture = null;
		bool isClothing = false;
		
		AttributeButton equipButton = new AttributeButton();
		
		//下载数据
		ItemArr.Clear();
		ItemItArr.Clear();
		// Every slot is hidden, unbound and emptied before the items are applied, so a slot with
		// no item in this call stays hidden.
		for (int i = 0; i < EquipItem.Count; i++)
		{
			EquipItem[i]._UiMsgReceive = _UiMsgReceive;
			EquipItem[i].ClearData();
			EquipItem[i].gameObject.SetActive(false);
			EquipItem[i].buttonPos = 0;
			EquipItem[i].BuiTexture.mainTexture = null;
			EquipItem[i].StartLoading = false;
			EquipItem[i].Init();
		}
		Wing.gameObject.SetActive(false);
		Weapon.gameObject.SetActive(false);
		Hat.gameObject.SetActive(false);
		Clothing.transform.localScale = Vector3.one;
		// A level of 0 or less leaves the previous text in Label_Level.
		if (interGhost.mLevel > 0)
		{
			Label_Level.text = interGhost.mLevel.ToString();
		}

		if (interGhost.mRebornLevel > 0)
		{
			// For example, reborn level 3 gives "[3转]"; 0 or less clears the label.
			Label_Rebornlevel.text = "[" + interGhost.mRebornLevel + "转]";
		}
		else
		{
			Label_Rebornlevel.text = string.Empty;
		}
		Label_Name.text = interGhost.mName;
		Label_Power.text = interGhost.mAllce.ToString();
		Label_GuildName.text = string.Empty;
		// With a soul level, Sprite_YuanShenLevel keeps its current sprite; without one it is set
		// to "default" and the label shows 0.
		if (interGhost.yuanshenlevel > 0)
		{
			Label_RoleYuanShen.text = interGhost.yuanshenlevel.ToString();
		}
		else
		{
			Sprite_YuanShenLevel.spriteName = "default";
			Label_RoleYuanShen.text = "0";
		}
		
		// Only job codes 100, 101 and 102 set the job sprite; any other code keeps the sprite from
		// the previous call.
		switch(interGhost.mGhostJob)
		{
			case 100:
				mJob.spriteName = "zhanshi";
				break;
			case 101:
				mJob.spriteName = "fashi";
				break;
			case 102:
				mJob.spriteName = "daoshi";
				break;
		}
		
		// Badges are rebuilt from the live cache entry, not from the snapshot above.
		loadStat();
		// Each item's switch picks the target texture and the button that receives effects;
		// isEquip marks a matched position, and isCWH marks weapon, dress or helm, which load two
		// images.
		foreach (object obj in interGhost.mInfoItems.Values)
		{
			InterItem it = (InterItem)obj;
			isEquip = false;
			isCWH = false;
			if (IsRolePanel)
			{
				switch (it.mPosition)
				{
				case (int)GhostDefine.PAK_POS_WING:
					{						
						isEquip = true;
						texture = WingIcon.BuiTexture;
						WingIcon.buttonPos = it.mPosition;
						// Any wing item enables wing drawing, but the animation is only requested
						// again when the wing's icon id differs from the last one.
						LoadWing = true;
						if (WingIconID != Global.mInterClient.mItemDesp2[it.mTypeID].mIconID)
						{
							ReLoadWing = true;
							WingIconID = Global.mInterClient.mItemDesp2[it.mTypeID].mIconID;
						}

						Wing.gameObject.SetActive(true);
						WingIcon.gameObject.SetActive(true);
						ItemItArr.Add(it);
						ItemArr[it.mPosition] = texture;
						
						WingButton.buttonPos = it.mPosition;
						equipButton = WingIcon;
						
					}
					break;
					
				case (int)GhostDefine.PAK_POS_WEAPON:
					{
						
						isCWH = true;
						isEquip = true;
						texture = Weapon.gameObject.GetComponent<UITexture>();
						Weapon.buttonPos = it.mPosition;
						WeaponIcon.buttonPos = it.mPosition;
						equipButton = WeaponIcon;
					}
					break;
					
				case (int)GhostDefine.PAK_POS_DRESS:
					{
						isClothing = true;
						isCWH = true;
						isEquip = true;
						texture = Clothing.gameObject.GetComponent<UITexture>();
						Clothing.buttonPos = it.mPosition;
						ClothingIcon.buttonPos = it.mPosition;
						equipButton = ClothingIcon;
					}
					break;
					
				case (int)GhostDefine.PAK_POS_HELM:
					{
						isCWH = true;
						isEquip = true;
						texture = Hat.gameObject.GetComponent<UITexture>();
						Hat.buttonPos = it.mPosition;
						HatIcon.buttonPos = it.mPosition;
						equipButton = HatIcon;
					}
					break;
					
				case (int)GhostDefine.PAK_POS_LEFTEARRING:
					{
						isEquip = true;
						texture = LeftEarring.BuiTexture;
						LeftEarring.buttonPos = it.mPosition;
						equipButton = LeftEarring;
					}
					break;
					
				case (int)GhostDefine.PAK_POS_RIGHTEARRING:
					{
						isEquip = true;
						texture = RightEarring.BuiTexture;
						RightEarring.buttonPos = it.mPosition;
						equipButton = RightEarring;
					}
					break;
					
				case (int)GhostDefine.PAK_POS_LHAND:
					{
						isEquip = true;
						texture = LeftGloves.BuiTexture;
						LeftGloves.buttonPos = it.mPosition;
						equipButton = LeftGloves;
					}
					break;
					
				case (int)GhostDefine.PAK_POS_RHAND:
					{
						isEquip = true;
						texture = RightGloves.BuiTexture;
						RightGloves.buttonPos = it.mPosition;
						equipButton = RightGloves;
					}
					break;
					
				case (int)GhostDefine.PAK_POS_NACKLACE:
					{
						isEquip = true;
						texture = Necklace.BuiTexture;
						Necklace.buttonPos = it.mPosition;
						equipButton = Necklace;
					}
					break;
					
				case (int)GhostDefine.PAK_POS_RING:
					{
						isEquip = true;
						texture = Medal.BuiTexture;
						Medal.buttonPos = it.mPosition;
						equipButton = Medal;
					}
					break;
					
				case (int)GhostDefine.PAK_POS_BELT:
					{
						isEquip = true;
						texture = Waistband.BuiTexture;
						Waistband.buttonPos = it.mPosition;
						equipButton = Waistband;
					}
					break;
					
				case (int)GhostDefine.PAK_POS_FOOT:
					{
						isEquip = true;
						texture = Shoes.BuiTexture;
						Shoes.buttonPos = it.mPosition;
						equipButton = Shoes;
					}
					break;
					
				case (int)GhostDefine.PAK_POS_LEFT_GEMSTONE:
					{
						isEquip = true;
						texture = LeftGem.BuiTexture;
						LeftGem.buttonPos = it.mPosition;
						equipButton = LeftGem;
					}
					break;
					
				case (int)GhostDefine.PAK_POS_RIGHT_GEMSTONE:
					{
						isEquip = true;
						texture = RightGem.BuiTexture;
						RightGem.buttonPos = it.mPosition;
						equipButton = RightGem;
					}
					break;
					
				default:
					break;
				}
			}
			else
			{
				// In the soul view the enhancement labels are cleared and the items are matched on
				// the fixed negative position codes below instead of the pack constants.
				Label_Wing.text = string.Empty;
				Label_Weapon.text = string.Empty;
				Label_Clothing.text = string.Empty;
				Label_Hat.text = string.Empty;
				Label_LeftEarring.text = string.Empty;
				Label_RightEarring.text = string.Empty;
				Label_LeftGloves.text = string.Empty;
				Label_RightGloves.text = string.Empty;
				Label_Necklace.text = string.Empty;
				Label_Medal.text = string.Empty;
				Label_Waistband.text = string.Empty;
				Label_Shoes.text = string.Empty;
				Label_RightGem.text = string.Empty;
				switch (it.mPosition)
				{
					case -30:
					{
						isEquip = true;
						texture = Weapon.gameObject.GetComponent<UITexture>();
						Weapon.buttonPos = it.mPosition;
						WeaponIcon.buttonPos = it.mPosition;
						equipButton = WeaponIcon;
					}
					break;
					case -32:
					{
						isEquip = true;
						texture = Clothing.gameObject.GetComponent<UITexture>();
						Clothing.buttonPos = it.mPosition;
						ClothingIcon.buttonPos = it.mPosition;
						equipButton = ClothingIcon;
					}
					break;
					case -36:
					{
						isEquip = true;
						texture = Hat.gameObject.GetComponent<UITexture>();
						Hat.buttonPos = it.mPosition;
						HatIcon.buttonPos = it.mPosition;
						equipButton = HatIcon;
					}
					break;
					case -40:
					{
						isEquip = true;
						texture = LeftEarring.BuiTexture;
						LeftEarring.buttonPos = it.mPosition;
						equipButton = LeftEarring;
					}
					break;
					case -41:
					{
						isEquip = true;
						texture = RightEarring.BuiTexture;
						RightEarring.buttonPos = it.mPosition;
						equipButton = RightEarring;
					}
					break;
					case -38:
					{
						isEquip = true;
						texture = LeftGloves.BuiTexture;
						LeftGloves.buttonPos = it.mPosition;
						equipButton = LeftGloves;
					}
					break;
					case -39:
					{
						isEquip = true;
						texture = RightGloves.BuiTexture;
						RightGloves.buttonPos = it.mPosition;
						equipButton = RightGloves;
					}
					break;
					case -48:
					{
						isEquip = true;
						texture = Necklace.BuiTexture;
						Necklace.buttonPos = it.mPosition;
						equipButton = Necklace;
					}
					break;
					case -42:
					{
						isEquip = true;
						texture = Waistband.BuiTexture;
						Waistband.buttonPos = it.mPosition;
						equipButton = Waistband;
					}
					break;
					case -44:
					{
						isEquip = true;
						texture = Shoes.BuiTexture;
						Shoes.buttonPos = it.mPosition;
						equipButton = Shoes;
					}
					break;
					case -46:
					{
						isEquip = true;
						texture = LeftGem.BuiTexture;
						LeftGem.buttonPos = it.mPosition;
						equipButton = LeftGem;
					}
					break;
					default:
						break;
				}
			}
			// Only matched positions load images. The icon path is "data/i/" plus the converted
			// icon id and ".png"; the effect stays on only when EquipUtil returns a non-empty
			// colour for the quality and item.
			if (isEquip)
			{
				lock (Global.mInterClient.mItemDesp2)
				{
					icon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[it.mTypeID].mIconID);
					loadstring = "data/i/" + icon + ImageFormat;
					equipButton.OpenEffect = true;
					equipButton.StartLoading = true;
					int quality = Global.mInterClient.mItemDesp2[it.mTypeID].mQuality;
					equipButton.EffectColor = EquipUtil.GetEffectColor(quality, it);
					if (equipButton.EffectColor.Equals(string.Empty))
					{
						equipButton.OpenEffect = false;
					}
				}
					//装备强化
				equipButton.SetUpgradeCount(it.mUpgradeCount);		
				// For weapon, dress and helm, the icon image goes to the body texture through
				// LoadDone, the slot's small icon object is switched on, and the second load below
				// switches to "data/in/" plus the item's inner id. LoadDone1 then sizes the body
				// texture to that image.
				if (isCWH)
				{
					UITexture CWHTexture = new UITexture();
					switch (it.mPosition)
					{
						case (int)GhostDefine.PAK_POS_WEAPON:
							{
								CWHTexture = WeaponIcon.BuiTexture;
							}
							break;
						case (int)GhostDefine.PAK_POS_DRESS:
							{
								CWHTexture = ClothingIcon.BuiTexture;
							}
							break;
						case (int)GhostDefine.PAK_POS_HELM:
							{
								CWHTexture = HatIcon.BuiTexture;
							}
							break;
					}
					
					Global.netload.LoadData(loadstring, LoadDone, texture, false);
					CWHTexture.gameObject.SetActive(true);
					loadstring = "data/in/" + Global.mInterClient.mItemDesp2[it.mTypeID].mInnerID + ".png";
				}
					// Each matched item is recorded in ItemItArr and ItemArr by position, so
					// ShowPanel can find it by its position.
					LoadParam param = new LoadParam();
					param.isCWHRole = isCWH;
					param.texture = texture;
					Global.netload.LoadData(loadstring, LoadDone1, param, false);
					texture.gameObject.SetActive(true);
					ItemItArr.Add(it);
					ItemArr[it.mPosition] = texture;
			}
		}
		
		// isClothing is only set on the role panel; when no dress was found, the target's gender
		// picks the placeholder, and any other gender value leaves the texture unchanged.
		if(!isClothing)
		{
			if (interGhost.mGhostGender == (int)CharacterRelated.RoleGender.RG_FEMALE)
			{									
				Clothing.BuiTexture.mainTexture = Clothing_Woman;
			}
			else if (interGhost.mGhostGender == (int)CharacterRelated.RoleGender.RG_MALE)
			{									
				Clothing.BuiTexture.mainTexture = Clothing_Man;
			}
		}
		RoleCWHPos();
		
		//强化
		if(IsRolePanel)
			Intensify();
		
		// The mount tab appears only when the target is level 39 or above and has mount data;
		// SetectMount then fills it.
		if (interGhost.mLevel >= 39 && interGhost.mInfoMounts != null)
		{
			mMountButton.SetActive(true);
			SetectMount();
		}
		else
		{
			mMountButton.SetActive(false);
		}
	}
	
	
	/// <summary>
	/// Callback for the first image of a weapon, dress or helm. The bytes are decoded into a
	/// Texture2D and set as the main texture of a new material built on Item_Shader, and the scale
	/// is reset to one. A null result or a failed decode leaves the texture unchanged.
	/// </summary>
	private void LoadDone(object retValue, object param)
	{
		byte[] abdata = (byte[])retValue;
		UITexture texture = (UITexture)param;
		if (abdata != null)
		{
			Texture2D tBase = Global.byte2texture(abdata);
			if (tBase != null)
			{
				Material m_New = (Material)new Material(Item_Shader);
				m_New.mainTexture = tBase;
				texture.material = m_New;
				texture.gameObject.transform.localScale = Vector3.one;
				tBase = null;
			}
		}
	}
	
	/// <summary>
	/// Callback for slot icons and body images. For body pieces, the main texture is cleared and
	/// the widget is sized to the image's pixel size; for slot icons, only the scale is reset. Each
	/// successful load then replaces the material with a new Item_Shader material holding the
	/// decoded image.
	/// </summary>
	private void LoadDone1(object retValue, object param)
	{
		byte[] abdata = (byte[])retValue;
		LoadParam laodparam = (LoadParam)param;
		if (abdata != null)
		{
			Texture2D tBase = Global.byte2texture(abdata);
			if (tBase != null)
			{
				if (laodparam.isCWHRole)
				{
					laodparam.texture.mainTexture = null;
					laodparam.texture.transform.localScale = Vector3.one;
					laodparam.texture.width = tBase.width;
					laodparam.texture.height = tBase.height;
				}
				else
				{
					laodparam.texture.transform.localScale = Vector3.one;
				}
				Material m_New = (Material)new Material(Item_Shader);
				m_New.mainTexture = tBase;
				laodparam.texture.material = m_New;
				tBase = null;
			}
		}
	}
	
	/// <summary>
	/// 侦测坐骑是否存在
	/// 并且贴坐骑
	/// </summary>
	void SetectMount()
	{
		// Reads the snapshot's mount, looks up its definition and, when none exists, returns
		// without changing the mount tab.
		InterMount mount = interGhost.mInfoMounts;
		InterMountDef InterMountDef;
		lock(Global.mInterClient.mMountDesp)
		{
			if (Global.mInterClient.mMountDesp.ContainsKey(mount.mTypeId))
			{
				InterMountDef = Global.mInterClient.mMountDesp[mount.mTypeId];
			}
			else
			{
				return;
			}
		}
		
		// Both flags are raised so drawMount shows the placeholder and requests "mount/" plus the
		// resource id on its next tick.
		mLoadMount = true;
		mReLoadMount = true;
		mMountID = InterMountDef.mResource_id;
		// Each stat is definition plus owned bonus, e.g. definition hp 500 with bonus 120 shows
		// "620"; the paired labels show minimum and maximum as "a - b".
		mNowLife.text = (InterMountDef.mAdd_hp + mount.mAdd_hp).ToString();
		mNowDC.text = (InterMountDef.mAdd_ac + mount.mAdd_ac).ToString() + " - " + (InterMountDef.mAdd_acmax + mount.mAdd_acmax).ToString();
		
		// The middle pair depends on job: 100 uses dc, 101 uses mc, 102 uses sc; other jobs leave
		// the label unchanged.
		switch(interGhost.mGhostJob)
		{
			case 100:
				mNowAC.text = (InterMountDef.mAdd_dc + mount.mAdd_dc).ToString() + " - " + (InterMountDef.mAdd_dcmax + mount.mAdd_dcmax).ToString();
				break;
			case 101:
				mNowAC.text = (InterMountDef.mAdd_mc + mount.mAdd_mc).ToString() + " - " + (InterMountDef.mAdd_mcmax + mount.mAdd_mcmax).ToString();
				break;
			case 102:
				mNowAC.text = (InterMountDef.mAdd_sc + mount.mAdd_sc).ToString() + " - " + (InterMountDef.mAdd_sc_max + mount.mAdd_sc_max).ToString();
				break;
		}
		
		mNowMC.text = (InterMountDef.mAdd_mac + mount.mAdd_mac).ToString() + " - " + (InterMountDef.mAdd_macmax + mount.mAdd_macmax).ToString();
		mNowPower.text = (InterMountDef.mAdd_comat_effectiveness + mount.mAdd_comat_effectiveness).ToString();
		

		
		SelectMountPhase(InterMountDef);
		SelectStarLevel(InterMountDef);
		SelectMountTitle(InterMountDef);
	}
	
	/// <summary>
	/// 选择坐骑阶数
	/// </summary>
	/// <param name="interMountDef"></param>
	void SelectMountPhase(InterMountDef interMountDef)
	{
		// The phase comes from the static InterMountDef.GetPhase applied to the type id; phases 1
		// to 6 pick a sprite and any other value keeps the current one before the sprite is
		// resized to its pixel size.
		int Phase = InterMountDef.GetPhase(interMountDef.mType_id);
		switch (Phase)
		{
			case 1:
				mMountPhase.spriteName = "yi";
				break;
			case 2:
				mMountPhase.spriteName = "er";
				break;
			case 3:
				mMountPhase.spriteName = "san";
				break;
			case 4:
				mMountPhase.spriteName = "si";
				break;
			case 5:
				mMountPhase.spriteName = "wu";
				break;
			case 6:
				mMountPhase.spriteName = "liu";
				break;
		}
		mMountPhase.MakePixelPerfect();
	}
	
	/// <summary>
	/// 选择等级
	/// </summary>
	/// <param name="interMountDef"></param>
	void SelectStarLevel(InterMountDef interMountDef)
	{
		// Lights the first mGrade stars white and dims the rest to grey 45/255; with five stars
		// and grade 3, stars 0 to 2 are white and 3 and 4 grey. Grade 0 or less dims all of them.
		int Star = interMountDef.mGrade;
		for (int i = 0; i < mMountStar.Count; i++)
		{
			if (Star > 0)
			{
				mMountStar[i].color = Color.white;
			}
			else
			{
				mMountStar[i].color = new Color(45.0f / 255.0f, 45.0f / 255.0f, 45.0f / 255.0f);
			}
			Star--;
		}
	}
	
	/// <summary>
	/// 选择坐骑名称
	/// </summary>
	/// <param name="interMountDef"></param>
	void SelectMountTitle(InterMountDef interMountDef)
	{
		// Integer division keeps the leading part of the type id, e.g. 23000000 / 10000000 = 2,
		// which selects "zhanxiang"; results outside 1 to 6 keep the current sprite.
		int Title = interMountDef.mType_id / 10000000;
		switch (Title)
		{
			//坐骑-英诀
			case 1:
				mMountTitle.spriteName = "yingju";
				break;
			//坐骑-战翔
			case 2:
				mMountTitle.spriteName = "zhanxiang";
				break;
			//坐骑-诀神
			case 3:
				mMountTitle.spriteName = "jueshen";
				break;
			//坐骑-逝夕
			case 4:
				mMountTitle.spriteName = "shixi";
				break;
			//坐骑-麒凌
			case 5:
				mMountTitle.spriteName = "qiling";
				break;
			//坐骑-貔貅
			case 6:
				mMountTitle.spriteName = "baize";
				break;
		}
		mMountTitle.MakePixelPerfect();
		mMountTitle.transform.localScale=new Vector3(1.1f,1.1f,1f);
	}
	
	
	/// <summary>
	/// Plays the mount animation on mMountGap steps, in the same way as drawWing, and needs both
	/// mLoadMount and the placeholder collection from Start. On a reload it shows the placeholder,
	/// turns the loading marker on and requests the animation. Once sprite data is available, it
	/// clears the marker and draws frames 1, 2, 3, 0 in turn.
	/// </summary>
	void drawMount()
	{
		if (!mLoadMount || tk2dSpriteDefault == null)
			return;
		
		mMountSp_time = mMountSp_time + Time.deltaTime / Time.timeScale;
		while (mMountTick < mMountSp_time)
		{
			if (mReLoadMount)
			{
				mMountTK2DSprite.SetSprite(tk2dSpriteDefault,"default");
				mMountLoading = true;
				mMountAnim=null;
				string x = "mount/"+mMountID.ToString();
				mReLoadMount = false;
				mMountAnim = mLoader.LoadAnim(x, false, false);
				// Scale is chosen by resource id; ids other than 1 to 6 keep the previous scale.
				switch(mMountID)
				{
					case 1:
						mMountTK2DSprite.transform.localScale = new Vector3(100,100,1);
						break;
					case 2:
						mMountTK2DSprite.transform.localScale = new Vector3(80,80,1);
						break;
					case 3:
						mMountTK2DSprite.transform.localScale = new Vector3(100,100,1);
						break;
					case 4:
						mMountTK2DSprite.transform.localScale = new Vector3(90,90,1);
						break;
					case 5:
						mMountTK2DSprite.transform.localScale = new Vector3(95,95,1);
						break;
					case 6:
						mMountTK2DSprite.transform.localScale = new Vector3(100,100,1);
						break;
				}

			}
			if (mMountAnim != null)
			{
				tk2dSpriteCollectionData tk2dSpriteCUR = mMountAnim.GetGameObject();
				if (tk2dSpriteCUR != null)
				{
					mMountLoading=false;
					mMountTK2DSprite.SetSprite(tk2dSpriteCUR,mMountFrame.ToString());
					int Tpx = mMountAnim.mVDD.getPX(mMountFrame);
					int Tpy = mMountAnim.mVDD.getPy(mMountFrame);
					// The expression reduces to Tpx (and Cpy to Tpy), so a frame offset of (5, -3)
					// places the sprite at (105, -133).
					int Cpx = 24 - (24 - Tpx);
					int Cpy = 16 - (16 - Tpy);
					mMountTK2DSprite.gameObject.transform.localPosition = new Vector3(100+Cpx,-130+Cpy,-0.002f);
					mMountFrame++;
					if (mMountFrame > 3)
					{
						mMountFrame = 0;
					}
				}
			}
			mMountTick = mMountTick + mMountGap;
		}
	}
	
	/// <summary>
	/// Sets the intensify.
	/// </summary>
	public void Intensify()
	{
		// Works only when the target has an equip window entry; the whole rebuild runs under that
		// table's lock.
		lock (Global.mInterClient.mTargetEquipWindow)
		{
			if(!Global.mInterClient.mTargetEquipWindow.ContainsKey((int)TargetID))
				return;
			// Each call copies the window entries again, keyed by position.
			interEquipWindow = null;
			if(interEquipWindow==null)
			{
				interEquipWindow = new Dictionary<int, InterEquipWindow>();
				foreach(object obj in Global.mInterClient.mTargetEquipWindow[(int)TargetID].Values)
				{
					InterEquipWindow it = (InterEquipWindow)obj;
					interEquipWindow.Add(it.mPosition,it);
				}
			}
			//继续执行
			IntensifyData.Clear();
			IntensifyData=null;
			IntensifyData=new Dictionary<int, int>();
			// Window positions share their last two digits across the 100, 200 and 300 ranges,
			// e.g. 102, 202 and 302 all mean the dress. Each is stored under the pack position
			// and, when that slot's button is active, shown as "+" plus the level, e.g. "+7".
			// Positions ending in 11 or above 12 are skipped, and Dictionary.Add throws if two
			// entries map to the same pack position.
			foreach(InterEquipWindow it in interEquipWindow.Values)
			{
				
				switch (it.mPosition)
				{
					//武器
					case 100:
					case 200:
					case 300:
						IntensifyData.Add((int)GhostDefine.PAK_POS_WEAPON,it.mLevel);
						if(WeaponIcon.gameObject.activeSelf)
							Label_Weapon.text="+"+it.mLevel.ToString();
						break;
					//项链
					case 101:
					case 201:
					case 301:
						IntensifyData.Add((int)GhostDefine.PAK_POS_NACKLACE,it.mLevel);
						if(Necklace.gameObject.activeSelf)
							Label_Necklace.text="+"+it.mLevel.ToString();
						break;
						
					//衣服
					case 102:
					case 202:
					case 302:
						IntensifyData.Add((int)GhostDefine.PAK_POS_DRESS,it.mLevel);
						if(ClothingIcon.gameObject.activeSelf)
							Label_Clothing.text="+"+it.mLevel.ToString();
						break;
					
					//耳环
					case 103:
					case 203:
					case 303:
						IntensifyData.Add((int)GhostDefine.PAK_POS_LEFTEARRING,it.mLevel);
						if(LeftEarring.gameObject.activeSelf)
							Label_LeftEarring.text="+"+it.mLevel.ToString();
						break;
					//耳环
					case 104:
					case 204:
					case 304:
						IntensifyData.Add((int)GhostDefine.PAK_POS_RIGHTEARRING,it.mLevel);
						if(RightEarring.gameObject.activeSelf)
							Label_RightEarring.text="+"+it.mLevel.ToString();
						break;
					
					//戒指
					case 105:
					case 205:
					case 305:
						IntensifyData.Add((int)GhostDefine.PAK_POS_LHAND,it.mLevel);
						if(LeftGloves.gameObject.activeSelf)
							Label_LeftGloves.text="+"+it.mLevel.ToString();
						break;
					
					//戒指
					case 106:
					case 206:
					case 306:
						IntensifyData.Add((int)GhostDefine.PAK_POS_RHAND,it.mLevel);
						if(RightGloves.gameObject.activeSelf)
							Label_RightGloves.text="+"+it.mLevel.ToString();
						break;
					//勋章
					case 107:
					case 207:
					case 307:
						IntensifyData.Add((int)GhostDefine.PAK_POS_RING,it.mLevel);
						if(Medal.gameObject.activeSelf)
							Label_Medal.text="+"+it.mLevel.ToString();
						break;
					//腰带
					case 108:
					case 208:
					case 308:
						IntensifyData.Add((int)GhostDefine.PAK_POS_BELT,it.mLevel);
						if(Waistband.gameObject.activeSelf)
							Label_Waistband.text="+"+it.mLevel.ToString();
						break;
					//鞋子
					case 109:
					case 209:
					case 309:
						IntensifyData.Add((int)GhostDefine.PAK_POS_FOOT,it.mLevel);
						if(Shoes.gameObject.activeSelf)
							Label_Shoes.text="+"+it.mLevel.ToString();
						break;
					//右宝石
					case 110:
					case 210:
					case 310:
						IntensifyData.Add((int)GhostDefine.PAK_POS_RIGHT_GEMSTONE,it.mLevel);
						if(RightGem.gameObject.activeSelf)
							Label_RightGem.text="+"+it.mLevel.ToString();
						break;
					//头盔
					case 112:
					case 212:
					case 312:
						IntensifyData.Add((int)GhostDefine.PAK_POS_HELM,it.mLevel);
						if(HatIcon.gameObject.activeSelf)
							Label_Hat.text="+"+it.mLevel.ToString();
						break;
				}
			}
		}	
	}
	
	/// <summary>
	/// Opens the item tip for the item at the given position, giving it the target id. The tip is
	/// moved under the parent of that item's texture and placed at the texture's local position;
	/// for weapon, dress and helm, the small icon's position is used instead of the body piece's.
	/// Only the first match is used, and an unknown position does nothing.
	/// </summary>
	private void ShowPanel(int key)
	{
		for (int i = 0; i < ItemItArr.Count; i++)   
        {   
			if(ItemItArr[i].mPosition==key)
			{
			
				itemTipPanel.Init(ItemItArr[i],0,string.Empty,true,true,(int)TargetID);
				
				itemTipPanel.SetLocalPositionX(ItemArr[ItemItArr[i].mPosition].gameObject.transform.position.x);
				mItemTip.parent=ItemArr[ItemItArr[i].mPosition].gameObject.transform.parent;
				switch(ItemItArr[i].mPosition)
				{
					case (int)GhostDefine.PAK_POS_HELM:
					case (int)GhostDefine.PAK_POS_DRESS:
					case (int)GhostDefine.PAK_POS_WEAPON:
						switch(ItemItArr[i].mPosition)
						{
							case (int)GhostDefine.PAK_POS_WEAPON:
								mItemTip.localPosition = WeaponIcon.BuiTexture.gameObject.transform.localPosition;
								break;
							case (int)GhostDefine.PAK_POS_DRESS:
								mItemTip.localPosition = ClothingIcon.BuiTexture.gameObject.transform.localPosition;
								break;
							case (int)GhostDefine.PAK_POS_HELM:
								mItemTip.localPosition = HatIcon.BuiTexture.gameObject.transform.localPosition;
								break;
						}
						break;
					default:
						mItemTip.localPosition = ItemArr[ItemItArr[i].mPosition].gameObject.transform.localPosition;
						break;
				}
				itemTipPanel.mTargetTip=mItemTip.gameObject;
				mItemTip.gameObject.SetActive(true);	
				return;
			}
		}  
	}
	
	/// <summary>
	/// Rebuilds the badge row for the target. Badges from the last call are destroyed first, but
	/// only when the target is still cached; otherwise it returns and leaves them. Badges are added
	/// in a fixed order: soul level, VIP, guild title 1000, one money tier, gem stone 5 to 7,
	/// special earrings, and total enhancement of 5 or more.
	/// </summary>
	void loadStat()
	{
		//没找到
		lock(Global.mInterClient.mMap.mMiniGhosts)
		{
			if (!Global.mInterClient.mMap.mMiniGhosts.ContainsKey(TargetID))
			{
				return;
			}
			else
			{
				for (int i = statArr.Count - 1; i >= 0; i--)
				{
					Destroy(statArr[i].gameObject);
				}
				statArr.Clear();
			}
		}
		
		InterGhost ghost;
		lock(Global.mInterClient.mMap.mMiniGhosts)
		{
			//找到
			ghost = Global.mInterClient.mMap.mMiniGhosts[TargetID];
		}
		if (ghost.yuanshenlevel > 0)
		{
            CreateStat("yuanshenb", (int)ProPertyCheckType.YuanShenLv);//元神
        }
		if (ghost.mVip > 0)
		{
            CreateStat("huangguan", (int)ProPertyCheckType.Vip);//Vip
        }
		if (ghost.mGuildTitle == 1000)
		{
            CreateStat("maozi", (int)ProPertyCheckType.GuildOwner);//行会老大
        }
		// Money tiers: 100000 to 999999 gives "yuanbao3", 1000000 to 9999999 "yuanbao2", and
		// 10000000 or more "yuanbao1".
		if (ghost.mGameMoney >= 100000 && ghost.mGameMoney < 1000000)
		{
            CreateStat("yuanbao3", (int)ProPertyCheckType.GameMoney1);//10万资产
        }
		else if (ghost.mGameMoney >= 1000000 && ghost.mGameMoney < 10000000)
		{
            CreateStat("yuanbao2", (int)ProPertyCheckType.GameMoney2);//100万资产
        }
		else if (ghost.mGameMoney >= 10000000)
		{
            CreateStat("yuanbao1", (int)ProPertyCheckType.GameMoney3);//1000万资产
        }
		switch (ghost.mGemStone)//5星
		{
		case 5:
			//五芒星耀
			CreateStat("5", (int)ProPertyCheckType.Star5);
			break;
		case 6:
			//六合凤翼
			CreateStat("6", (int)ProPertyCheckType.Star6);
			break;
		case 7:
			//七曜龙焰
			CreateStat("7", (int)ProPertyCheckType.Star7);
			break;
		}
		// lastItem holds the left earring even when its type is not in the list, so a right
		// earring of the same type adds no second badge.
		InterItem lastItem = null;
		if (ghost.mInfoItems.ContainsKey((int)GhostDefine.PAK_POS_LEFTEARRING))
		{
			lastItem = (InterItem)ghost.mInfoItems[(int)GhostDefine.PAK_POS_LEFTEARRING];//左耳环
			switch (lastItem.mTypeID)
			{
			//神戒
			case 50103:
			case 50104:
			case 50105:
			case 50107:
			case 50108:
			case 50109:
			case 50110:
			case 50111:
                    CreateStat(lastItem.mTypeID.ToString(), lastItem.mTypeID);
                break;
			}
		}
		if (ghost.mInfoItems.ContainsKey((int)GhostDefine.PAK_POS_RIGHTEARRING))
		{
			if (lastItem == null || lastItem.mTypeID != ((InterItem)ghost.mInfoItems[(int)GhostDefine.PAK_POS_RIGHTEARRING]).mTypeID)
			{
				lastItem = (InterItem)ghost.mInfoItems[(int)GhostDefine.PAK_POS_RIGHTEARRING];//右耳环
				switch (lastItem.mTypeID)
				{
				case 50103:
				case 50104:
				case 50105:
				case 50107:
				case 50108:
				case 50109:
				case 50110:
				case 50111:
                        CreateStat(lastItem.mTypeID.ToString(), lastItem.mTypeID);
                    break;
				}
			}
		}
		if (ghost.mUpgradeCount >= 5)
		{
			// Stored so Stat_Click can show the level in its text.
			mUpgradeCount = ghost.mUpgradeCount;
            CreateStat("8", (int)ProPertyCheckType.ItemLevel);//装备强化.
        }
		// The first seven badges sit in one row at x = -218.86 + i * 70.75, e.g. i = 2 gives
		// -77.36. The eighth and ninth go to fixed points in a higher row, and any further badges
		// keep their spawn position.
		float sx = -218.86f;
		float jg = 70.75f;
		for (int i = 0; i < statArr.Count; i++)
		{
			statArr[i].transform.localPosition = new Vector3(sx + (i * jg), -182.5f, -2);
			if (i == 6)
				break;
		}
		if (statArr.Count > 7)
		{
			statArr[7].transform.localPosition = new Vector3(-219, -116f, 0);
			if (statArr.Count > 8)
				statArr[8].transform.localPosition = new Vector3(205, -116f, 0);
		}
	}
	/// <summary>
	/// Returns the local player's gem stone value, or 0 when there is no main character.
	/// </summary>
	public int CheckStarLevel()
	{
		if (Global.mInterClient.mMainCharacter == null)
		{
			return 0;
		}
		InterGhost gho = (InterGhost)Global.mInterClient.mMainCharacter;
		return gho.mGemStone;
	}
	/// <summary>
	/// Rates an item by its four stones. All four must be at least 130000, and the lowest last
	/// decimal digit among them sets the result: 4 gives 5, 5 gives 6, and 6 or more gives 7, with
	/// isStarLevel set for any of these. For example, stones 130005, 130006, 130005 and 130007 give
	/// 6, and any stone under 130000 gives 0.
	/// </summary>
	public int CheckGemInEquip(InterItem it, out bool isStarLevel)
	{
		int gem1 = it.mStone1;
		int gem2 = it.mStone2;
		int gem3 = it.mStone3;
		int gem4 = it.mStone4;
		int gemLv = 0;
		isStarLevel = false;
		if (gem1 >= 130000 && gem2 >= 130000 && gem3 >= 130000 && gem4 >= 130000)
		{
			if (GetLastInt(gem1) >= 4 && GetLastInt(gem2) >= 4 && GetLastInt(gem3) >= 4 && 
				GetLastInt(gem4) >= 4)
			{
				gemLv = 5;
				isStarLevel = true;
				if (GetLastInt(gem1) >= 5 && GetLastInt(gem2) >= 5 && GetLastInt(gem3) >= 5 && 
					GetLastInt(gem4) >= 5)
				{
					gemLv = 6;
					if (GetLastInt(gem1) >= 6 && GetLastInt(gem2) >= 6 && GetLastInt(gem3) >= 6 && 
						GetLastInt(gem4) >= 6)
					{
						gemLv = 7;
					}
				}
			}
		}
		return gemLv;
	}
	/// <summary>
	/// Returns the last decimal digit of the number, e.g. 130006 gives 6; for a negative number the
	/// minus sign is not part of the last character.
	/// </summary>
	public int GetLastInt(int num)
	{
		string str = num.ToString();
		str = str.Substring(str.Length - 1);
		int res;
		int.TryParse(str,out res);
		return res;
	}
	
	/// <summary>
	/// Creates one badge from the prefab under StatPanel at scale 43.2, gives it this object as its
	/// target, the sprite name and the id that Stat_Click receives, and appends it to statArr,
	/// whose order sets the layout in loadStat.
	/// </summary>
	private void CreateStat(string str,int id)
	{
		GameObject statGo = (GameObject)Instantiate(Resources.Load("OtherPlayerStatus/Prefab/PropertyStatItem"));
		statGo.transform.parent = StatPanel.transform;
		statGo.transform.localScale = new Vector3(43.2f,43.2f,1);
        AttributeStatItem stat = statGo.GetComponent<AttributeStatItem>();
        stat._Target = gameObject;
        stat.ItemBg.spriteName = str;
        stat.ButtonId = id;
        statArr.Add(stat);
    }
	
	/// <summary>
	/// Fills the popup text for a badge id using NGUI colour tags. The soul level is read live and
	/// left unchanged if the target has left the cache, and unknown ids keep the old text. The
	/// popup is placed 90 units right of the badge with that id (the last match when several share
	/// it) and opened with ShowPanelOver2 cleared for OnMouseEvent.
	/// </summary>
	public void Stat_Click(int id)
	{
		switch (id)
		{
		case (int)ProPertyCheckType.YuanShenLv:
			lock (Global.mInterClient.mMap.mMiniGhosts)
			{
				if (Global.mInterClient.mMap.mMiniGhosts.ContainsKey(TargetID))
				{
					InterGhost ghost;
					ghost = Global.mInterClient.mMap.mMiniGhosts[TargetID];
					StatLabel.text = "[f29e0c]元神" + ghost.yuanshenlevel.ToString() + "级" + "[-]";
				}
			}
			break;
		case (int)ProPertyCheckType.Vip:
			StatLabel.text = "[f29e0c]VIP会员[-]";
			break;
		case (int)ProPertyCheckType.GuildOwner:
			StatLabel.text = "[f29e0c]行会老大[-]";
			break;
		case (int)ProPertyCheckType.GameMoney1:
			StatLabel.text = "[f29e0c]大富翁[-]";
			break;
		case (int)ProPertyCheckType.GameMoney2:
			StatLabel.text = "[f29e0c]大财神[-]";
			break;
		case (int)ProPertyCheckType.GameMoney3:
			StatLabel.text = "[f29e0c]富甲天下[-]";
			break;
		case (int)ProPertyCheckType.Star5:
			StatLabel.text = "[f29e0c]五芒星耀[-]";
			break;
		case (int)ProPertyCheckType.Star6:
			StatLabel.text = "[f29e0c]六合凤翼[-]";
			break;
		case (int)ProPertyCheckType.Star7:
			StatLabel.text = "[f29e0c]七曜龙焰[-]";
			break;
		case (int)ProPertyCheckType.ItemLevel:
			StatLabel.text = "[f29e0e]全身强化" + mUpgradeCount + "级" + "[-]";
			break;
		case 50103:
			StatLabel.text = "[f29e0c]麻痹神戒[-]";
			break;
		case 50104:
			StatLabel.text = "[f29e0c]护身神戒[-]";
			break;
		case 50105:
			StatLabel.text = "[f29e0c]复活神戒[-]";
			break;
		case 50107:
			StatLabel.text = "[f29e0c]反击神戒[-]";
			break;
		case 50108:
			StatLabel.text = "[f29e0c]隐身神戒[-]";
			break;
		case 50109:
			StatLabel.text = "[f29e0c]嗜血神戒[-]";
			break;
		case 50110:
			StatLabel.text = "[f29e0c]幸运神戒[-]";
			break;
		case 50111:
			StatLabel.text = "[f29e0c]暴击神戒[-]";
			break;
		default:
			break;
		}
		for (int i = 0; i < statArr.Count; i++)
		{
			if (statArr[i].ButtonId == id)
			{
				StatExPanel.transform.localPosition = new Vector3(statArr[i].transform.localPosition.x + 90, -200, -1);
			}
		}
		ShowPanelOver2 = false;
		StatExPanel.SetActive(true);
		StatExBG.Init();
	}
	//查看面板
	public void ShowRolePanel()
	{
		// Selected tab gets the "a" sprite and height 50, the others "b" and 39.
		RoleButton.spriteName="biapqian_a";
		SoulButton.spriteName="biapqian_b";
		MountButton.spriteName="biapqian_b";
		RoleButton.height=50;
		SoulButton.height=MountButton.height=39;
		// IsRolePanel must be set before SetDate, which branches on it to choose the role position
		// codes.
		IsRolePanel=true;
		Sprite_YuanShenLevel.gameObject.SetActive(false);
		Label_Power.gameObject.SetActive(true);
		Label_RoleYuanShen.gameObject.SetActive(true);
		Sprite_YuanShen.gameObject.SetActive(true);
		Clothing.gameObject.SetActive(true);
		YuanShenBG.SetActive(false);
		Power_Title.SetActive(true);
		SoulItemBg.SetActive(false);
		RoleItemBg.SetActive(true);
		// Puts the slot objects back at their role-layout origin, undoing the offsets
		// ShowSoulPanel applies.
		obj_LeftEarring.transform.localPosition = Vector3.zero;
		obj_RightEarring.transform.localPosition = Vector3.zero;
		obj_LeftGloves.transform.localPosition = Vector3.zero;
		obj_RightGloves.transform.localPosition = Vector3.zero;
		obj_Shoes.transform.localPosition = Vector3.zero;
		obj_Necklace.transform.localPosition = Vector3.zero;
		obj_Waistband.transform.localPosition = Vector3.zero;
		
		SetDate();
		mRolePanel.SetActive(true);
		mMountPanel.SetActive(false);
		
		mGap = 0.06f;
	}
	
	//注灵面板
	public void ShowSoulPanel()
	{
		SoulButton.spriteName="biapqian_a";
		RoleButton.spriteName="biapqian_b";
		MountButton.spriteName="biapqian_b";
		SoulButton.height=50;
		RoleButton.height=MountButton.height=39;
		IsRolePanel=false;
		// SetDate runs in soul mode first; the body pieces and wing it may have turned on are
		// hidden right after, and the enhancement labels are cleared since the soul view shows
		// none.
		SetDate();
		Sprite_YuanShenLevel.gameObject.SetActive(true);
		Label_Power.gameObject.SetActive(true);
		Power_Title.SetActive(true);
		Label_RoleYuanShen.gameObject.SetActive(true);
		Sprite_YuanShen.gameObject.SetActive(true);
		
		Clothing.gameObject.SetActive(false);
		Weapon.gameObject.SetActive(false);
		Hat.gameObject.SetActive(false);
		Wing.gameObject.SetActive(false);
		WingIcon.gameObject.SetActive(false);
		//UI
		RoleItemBg.SetActive(false);
		SoulItemBg.SetActive(true);
		YuanShenBG.SetActive(true);
		
		// Soul layout offsets for the slot objects; ShowRolePanel sets them back to zero.
		obj_LeftEarring.transform.localPosition = new Vector3(0,43,0);
		obj_RightEarring.transform.localPosition = new Vector3(0,43,0);
		obj_LeftGloves.transform.localPosition = new Vector3(0,94,0);
		obj_RightGloves.transform.localPosition = new Vector3(0,94,0);
		obj_Shoes.transform.localPosition = new Vector3(-84.7f,0,0);
		obj_Necklace.transform.localPosition = new Vector3(0,-430,0);
		obj_Waistband.transform.localPosition = new Vector3(-42.2f,0,0);
		
		Label_Weapon.text = string.Empty;
		Label_Necklace.text = string.Empty;
		Label_Clothing.text = string.Empty;
		Label_LeftEarring.text = string.Empty;
		Label_RightEarring.text = string.Empty;
		Label_LeftGloves.text = string.Empty;
		Label_RightGloves.text = string.Empty;
		Label_Medal.text = string.Empty;
		Label_Waistband.text = string.Empty;
		Label_Shoes.text = string.Empty;
		Label_RightGem.text = string.Empty;
		Label_Hat.text = string.Empty;
		
		
		mRolePanel.SetActive(true);
		mMountPanel.SetActive(false);
		
		mGap = 0.06f;
	}
	
	//坐骑面板
	public void ShowMountPanel()
	{
		MountButton.spriteName="biapqian_a";
		RoleButton.spriteName="biapqian_b";
		SoulButton.spriteName="biapqian_b";
		MountButton.height=50;
		RoleButton.height=SoulButton.height=39;
		
		// Only panels and tabs change here; the mount data was already filled by the last SetDate.
		// drawWing keeps ticking while this panel is open.
		mMountPanel.SetActive(true);
		mRolePanel.SetActive(false);

		
		mGap = 0.4f;
	}
	
	//显示时位置的更改
	void RoleCWHPos()
	{
			// Body piece positions follow the local main character's gender, not the target's;
			// female gets the first set and every other value the second.
			Clothing.transform.localPosition = new Vector3(-9,-36,-2);
		if (Global.mInterClient.mMainCharacter.mGender == (int)CharacterRelated.RoleGender.RG_FEMALE)
		{
			Hat.transform.localPosition = new Vector3(-9,34,-3);
			Weapon.transform.localPosition = new Vector3(-92,7,-4);
		}
		else
		{
			Hat.transform.localPosition = new Vector3(-9,35,-3);
			Weapon.transform.localPosition = new Vector3(-102,-5,-4);
		}
	}
	
	public void ClickSound()
	{
		Global.OpenCloseSound();
	}
}
