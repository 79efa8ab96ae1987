/*
 * Holds the client's shared map and scene state as static fields, and the logic that reads it:
 * view sizes, focus and render offsets, automation flags, loaders, and the block and cover grids
 * indexed by logic cell. entermap runs start once to load saved settings and camera sizes. It then
 * rebuilds the middle layer, creates loaders and the main character object, and starts the map
 * data download. TheInit installs the block and cover grids, which GetBlockLogic, FindPointToGo
 * and FindRoad read. CrossAutoFindRoad and DoGotoCommand drive auto-travel from the ghost
 * dictionary and map connection list, locking each while iterating. CleanData and DestroyTheEnd
 * release loaders and grids.
 */
using System.Collections.Generic;
using UnityEngine;
using AFEngine;

public partial class DisplayMap
{
	public const int mNPCLastClothID = 3005;
	public const int mPlayerLastWomanClothID = 1008;
	public const int mPlayerLastManClothID = 8;
	public const int mPlayerLastWeaponID = 40;
	public const int mPlayerLastWingID = 2;
	
	public static int mWidth = 800;
	public static int mHeight = 480;
	/// <summary>
	/// Pixel size of one logic cell. entermap multiplies logic coordinates by these, so cell (10,5)
	/// is pixel (480,160), and the focus point adds half a cell, giving (504,176).
	/// </summary>
	public static int cellWidth = 48;
	public static int cellHeight = 32;
	public static bool mRunMonster = false;
	public static bool mRunPlayer = false;
	/// <summary>
	/// Bounds used by IsValidLogic and passed to the A* search, so valid logic coordinates run from
	/// 0 to 255 on each axis.
	/// </summary>
	public static int mLogicWidth = 256;
	public static int mLogicHeight = 256;
	/// <summary>
	/// GetBlockLogic returns this for any cell outside the logic bounds, and for every cell while
	/// no block grid is loaded. TheInit overwrites it from the map data.
	/// </summary>
	public static int mDefaultBlock = 0;	
	public static int mFocusX = 0;
	public static int mFocusY = 0;
	/// <summary>
	/// Offset subtracted by Pixel2ScreenX/Y and added back by Screen2PixelX/Y.
	/// </summary>
	public static int mRenderFocusX = 0;
	public static int mRenderFocusY = 0;
	public static int mFocusLastStepX = 0;
	public static int mFocusLastStepY = 0;
	public static int mFocusMoveTimeX = 160;
	public static int mFocusMoveTimeY = 240;
	public static int mRenderTick = 0;
	public static int mRenderCount = 0;
	public static int mRenderCountMax = 2;
	public static int mRenderGap = 0;
		
	public static string mMapName;
	public static bool mWindowFocus = true;
	public static int mSceneCharactersNum = 0;
	public static float mScale = 1.0f;
	public static bool mRightDown = false;
	public static int mRunSoundID = 4003;
	public static int mWeather = 0;
	public static bool initflag = false;
	public static bool ChangeMapLoading = false;
	public static bool mShowOtherPlayer = true;
	public static bool mShowPlayerName = true;
	public static bool mIsFlyTo = false;
	public static bool mIsCrossAuto = false;
	public static bool mIsCollecting = false;
	public static int mAutoFightState = 0;
	public static bool mIsFightingMon = false;
	public static int mWalk = 0;
	public static int mRundir = -1;
	
	public static string mNPCTalkTarget = string.Empty;
	public static uint mMonTarget = 0;
	public static string mLastFindMap = string.Empty;
	public static string mLastFindTargetName = string.Empty;
	public static uint mLastFindTargetID = 0;
	public static int mLastFindMapX = 0;
	public static int mLastFindMapY = 0;
	
	public static bool mStartAutoFight = false;
	public static bool mStartFindTarget= false;
	public static bool mOneAttack = false;
	public static int mOneSkill = 0;
	public static int mSkillState = 0;
	public static int mLastSkill = 0;
	public static int mDefaultKill = 0;
			
	public static bool PlayerHide = false;
	public static bool isStart = false;
	
	public static bool mIsDoTask = false;
	public static string mUIToNotice = string.Empty;
	public static bool mIsConnectAgain = false;
	public static int mConnectState = 0;
	public static bool mIsAutoLogin = false;
	
	public static InterSource.NetLoaderVDD mVDDLoader;
	public static InterSource.NetLoaderVDD mVDDPreLoader; //资源预加载

	public static InterSource.NetLoaderAnimation mAnimLoader;
	public static InterSource.DisplayAnim mMonsterDieAnimLoader;
	
	public static DisplayGround mGround;
	public static DisplayLayer mLayerMid;
	
	/// <summary>
	/// Indexed [x,y]. A true cell is blocked and makes GetBlockLogic report 1000. SetBlockLogic can
	/// only set cells, never clear them. The cover grid feeds GetAlphaLogic.
	/// </summary>
	public static bool[,] mBlockData;
	public static int[,] mCoverData;
	
	public static ToolsPlantLoader mPlantLoading;
	
	public static Vector2 mHookPoint = new Vector2(0,0);
	public static bool mIsOutHookPoint = false;
	public static bool mIsDelayTalk = false;
	public static bool mIsStopDoingSth = false;
	public static bool ChangeCameraSize = false;
	public static float ChangeCameraParam = 1;
	public static bool mFlyToFight = false;
	
	public static bool mFindAttackMonPos = false;
	public static int mFindAttackX = 0;
	public static int mFindAttackY = 0;
	
	public static uint mPickUpItemID = 0;
	public static string mLastTarget = string.Empty;
	public static int mIsPickUpItem = 0;
	public static string mLoginName = string.Empty;
	public static string mPassword = string.Empty;
	public static bool mIsDoingTask = false;
	public static bool mShowXunzhang = false;
	public static string mTmzcState = string.Empty;
	
	public static List<Vector2> mNpcMapLinePosList = new List<Vector2>();
	public static Vector3 mNpcEndPoint = new Vector3(0,0,0);
	public static string mNpcPosShowText = string.Empty;
	public static bool CouldUseFeiXie = false;
	public static int mDialogImgIndex = 0;
	
	public static string mGameArea = string.Empty;
	public static int mMallState = 0;
	public static bool mIsFirstInGame = false;

	public static bool mUseNPCLast = false;
	public static bool mUsePlayerLast = false;
	public static bool mHideWing = false;
	public static int mAllActivityLevelPoint = 0;
	public static int mMaxActivityLevelPoint = 0;
	public static bool mLevelFlag = true;
	public static bool mBlueEffectFlag = false;
	public static bool mPurpleEffectFlag = false;
	public static bool mOrangeEffectFlag = false;
	public static bool mGoldenEffectFlag = false;
	public static bool mRedEffectFlag = false;
	
	public static bool mPickUpWhite = false;
	public static bool mPickUpBlue = false;
	public static bool mPickUpPurple = false;
	public static bool mPickUpGolden = false;
	public static bool mPickUpOrange = false;
	public static bool mPickUpRed = false;
	
	public static int mShowPlayerNum = -1;
	public static bool mUpdatePos = false;
	public static string mServerName = string.Empty;
	public static string mServerId = string.Empty;
	public static bool mUseSkillNowFlag = false;
		
	/// <summary>
	/// Assigning this stores the value and then dispatches the "ui"-prefixed message with no
	/// payload. Assigning the field directly would skip that notification.
	/// </summary>
	public static float UICameraSize
	{
		get{return mUICameraSize;}
		set
		{
			mUICameraSize = value;
			MsgDispatch.SendMsg("ui" + 32794,null,false);
		}
	}
	private static float mUICameraSize;
	
	private static GameObject Hero;
	private static GameObject Game;
	public static float GameCameraSize;	
	
	public static tk2dSpriteCollectionData GameItem;
	
	/// <summary>
	/// Every display and pick-up flag below follows one pattern. If the key is missing or stored as
	/// 1, it writes 1 and sets the flag true. Any other stored value sets the flag false and leaves
	/// the key as it is. Each of these settings therefore starts on by default.
	/// </summary>
	private static void start()
	{
		//设置存档
		//识别特殊掉落物品
		//开关显示特殊掉落
		if(!PlayerPrefs.HasKey("blue_effect_flag") || PlayerPrefs.GetInt("blue_effect_flag") == 1)
		{
			PlayerPrefs.SetInt("blue_effect_flag",1);
			mBlueEffectFlag = true;
		}
		else {mBlueEffectFlag = false;}
		//紫色掉落
		if(!PlayerPrefs.HasKey("purple_effect_flag") || PlayerPrefs.GetInt("purple_effect_flag") == 1)
		{
			PlayerPrefs.SetInt("purple_effect_flag",1);
			mPurpleEffectFlag = true;
		}
		else {mPurpleEffectFlag = false;}
		//橙色掉落
		if(!PlayerPrefs.HasKey("orange_effect_flag") || PlayerPrefs.GetInt("orange_effect_flag") == 1)
		{
			PlayerPrefs.SetInt("orange_effect_flag",1);
			mOrangeEffectFlag = true;
		}
		else {mOrangeEffectFlag = false;}
		//金色掉落
		if(!PlayerPrefs.HasKey("golden_effect_flag") || PlayerPrefs.GetInt("golden_effect_flag") == 1)
		{
			PlayerPrefs.SetInt("golden_effect_flag",1);
			mGoldenEffectFlag = true;
		}
		else {mGoldenEffectFlag = false;}
		//红色掉落
		if(!PlayerPrefs.HasKey("red_effect_flag") || PlayerPrefs.GetInt("red_effect_flag") == 1)
		{
			PlayerPrefs.SetInt("red_effect_flag",1);
			mRedEffectFlag = true;
		}
		else {mRedEffectFlag = false;}
		
		//识别捡取物品
		//白
		if(!PlayerPrefs.HasKey("pickUp_White") || PlayerPrefs.GetInt("pickUp_White") == 1)
		{
			PlayerPrefs.SetInt("pickUp_White",1);
			mPickUpWhite = true;
		}
		else {mPickUpWhite = false;}
		//蓝
		if(!PlayerPrefs.HasKey("pickUp_Blue") || PlayerPrefs.GetInt("pickUp_Blue") == 1)
		{
			PlayerPrefs.SetInt("pickUp_Blue",1);
			mPickUpBlue = true;
		}
		else {mPickUpBlue = false;}
		//紫
		if(!PlayerPrefs.HasKey("pickUp_Purple") || PlayerPrefs.GetInt("pickUp_Purple") == 1)
		{
			PlayerPrefs.SetInt("pickUp_Purple",1);
			mPickUpPurple = true;
		}
		else {mPickUpPurple = false;}
		//黄
		if(!PlayerPrefs.HasKey("pickUp_Yellow") || PlayerPrefs.GetInt("pickUp_Yellow") == 1)
		{
			PlayerPrefs.SetInt("pickUp_Yellow",1);
			mPickUpGolden = true;
		}
		else {mPickUpGolden = false;}
		//橙
		if (  !PlayerPrefs.HasKey ("pickUp_Orange") || PlayerPrefs.GetInt ("pickUp_Orange") == 1){
			PlayerPrefs.SetInt ("pickUp_Orange", 1);
			mPickUpOrange = true;
		} else {
			mPickUpOrange = false;
		}
		//红
		if (  !PlayerPrefs.HasKey ("pickUp_Red") || PlayerPrefs.GetInt ("pickUp_Red") == 1){
			PlayerPrefs.SetInt ("pickUp_Red", 1);
			mPickUpRed = true;
		} else {
			mPickUpRed = false;
		}
				
		//开关 特效显示 节约内存 
		if (  !PlayerPrefs.HasKey ("Performance_flag") || PlayerPrefs.GetInt ("Performance_flag")==1)
		{
			PlayerPrefs.SetInt ("Performance_flag", 1);
			PlayerPrefs.SetInt ("level_flag", 0);
			mLevelFlag = false;
			PlayerPrefs.SetInt ("oneNPC_flag", 0);
			mUseNPCLast = false;
			PlayerPrefs.SetInt ("onePlayer_flag", 0);
			mUsePlayerLast = false;
			PlayerPrefs.SetInt ("hideWing_flag", 0);
			mHideWing = false;
		} 
		else 
		{
			PlayerPrefs.SetInt ("Performance_flag", 0);
			
			PlayerPrefs.SetInt ("level_flag", 1);
			mLevelFlag = true;
			PlayerPrefs.SetInt ("oneNPC_flag", 1);
			mUseNPCLast = true;
			PlayerPrefs.SetInt ("onePlayer_flag", 1);
			mUsePlayerLast = true;
			PlayerPrefs.SetInt ("hideWing_flag", 1);
			mHideWing = true;
		}
		
		//显示其他角色数量限制
		if(!PlayerPrefs.HasKey ("show_player_num")) 
		{
			PlayerPrefs.SetInt("show_player_num",20);
			mShowPlayerNum = 20;
		}
		else 
		{
			mShowPlayerNum = PlayerPrefs.GetInt("show_player_num");
		}
		
		//界面与游戏镜头大小：存档在设置的范围内取存档，否则取恢复默认的值
		float size = PlayerPrefs.GetFloat("UICameraSize");
		UICameraSize = size > UIMsgReceive.mUICameraMaxSize || size < UIMsgReceive.mUICameraMinSize ? (Global.IsIpadScreen() ? 1.3f : 1.1f) : size;
		size = PlayerPrefs.GetFloat("GameCameraSize");
		// An out-of-range or missing game camera size is derived from screen height. At 1120
		// pixels: 1120/7/80 = 2, and 0.6/2 = 0.3. At 720 pixels it gives about 0.467, and the
		// result is always clamped to 0.3–0.7.
		GameCameraSize = size > 0.7f || size < 0.2f ? Mathf.Clamp(0.6f / (Screen.height / 7f /80f), 0.3f, 0.7f) : size;
		Camera.main.orthographicSize = GameCameraSize;
		
		// entermap later instantiates the Hero prefab and parents the character under Game, so
		// both lookups must succeed before the first map entry.
		isStart = true;
		Hero = (GameObject)Resources.Load("GameController/Player/Hero");
		Game = GameObject.Find("Game");
		_XMLData = Game.GetComponent<XmlDataParse>();
	}
	
	public static InterSource.NetLoaderMapData netLoader;
	
	static XmlDataParse _XMLData;
	
	public static DisplayGameObjectMain mTarget = null;
	
	/// <summary>
	/// Called on every map entry. The layer and animation loader are rebuilt each time. The
	/// preloader is created only once, and the VDD loader and monster-death animation are created
	/// only while null. After CleanData or DestroyTheEnd has cleared them, they are created again.
	/// </summary>
	public static void entermap(string map_name,int weather,InterSource.NetLoaderMaster modeLoad,int characterx,int charactery)
	{
		if(isStart == false)
		{
			start();
		}
		mMapName = map_name;
		mWeather = weather;
		mLayerMid = new DisplayLayer();
		mLayerMid.TheInit();
		GameMsgReceive.ClearAttackEffectList();
		// The preloader is created once and never cleared by CleanData or DestroyTheEnd. Its
		// job-specific effect assets are therefore queued only for the job of the character on
		// first entry.
		if (mVDDPreLoader == null) {
			mVDDPreLoader = new InterSource.NetLoaderVDD ();
			mVDDPreLoader.TheInit (null);
			if (Global.mInterClient.mMainCharacter.mJob == 100) {
				mVDDPreLoader.LoadAF ("e/103/1", true, null);
				mVDDPreLoader.LoadAF ("e/104/1", true, null);
				mVDDPreLoader.LoadAF ("e/105/1", true, null);
				mVDDPreLoader.LoadAF ("e/106/1", true, null);
				mVDDPreLoader.LoadAF ("e/107/1", true, null);
			} else if (Global.mInterClient.mMainCharacter.mJob == 101) {
				mVDDPreLoader.LoadAF("e/405/1", true, null);
				mVDDPreLoader.LoadAF("e/408/1", true, null);
				mVDDPreLoader.LoadAF("e/409/1", true, null);
				mVDDPreLoader.LoadAF("e/409/2", true, null);
				mVDDPreLoader.LoadAF("e/412/1", true, null);
				mVDDPreLoader.LoadAF("e/412/2", true, null);
				mVDDPreLoader.LoadAF("e/414/1", true, null);
				mVDDPreLoader.LoadAF("e/414/2", true, null);
				mVDDPreLoader.LoadAF("e/411/1", true, null);
			} else if (Global.mInterClient.mMainCharacter.mJob == 102) {
				mVDDPreLoader.LoadAF("e/503/1", true, null);
				mVDDPreLoader.LoadAF("e/503/2", true, null);
				mVDDPreLoader.LoadAF("e/504/1", true, null);
				mVDDPreLoader.LoadAF("e/504/2", true, null);
				mVDDPreLoader.LoadAF("e/504/3", true, null);
				mVDDPreLoader.LoadAF("e/508/1", true, null);
				mVDDPreLoader.LoadAF("e/508/2", true, null);
				mVDDPreLoader.LoadAF("e/509/1", true, null);
				mVDDPreLoader.LoadAF("e/509/2", true, null);
				mVDDPreLoader.LoadAF("e/514/1", true, null);
				mVDDPreLoader.LoadAF("e/514/2", true, null);
				mVDDPreLoader.LoadAF("e/514/3", true, null);
			}
			mVDDPreLoader.LoadVDDLocal ("e/602/1", true, null);
			mVDDPreLoader.LoadVDDLocal ("e/10000/0", true, null);
		}
		if(mVDDLoader == null)
		{
			// The main VDD loader is initialised with the preloader. CleanData nulls this loader,
			// so the next entry recreates it around the same preloader.
			mVDDLoader = new InterSource.NetLoaderVDD();			
			mVDDLoader.TheInit(mVDDPreLoader);			
		}
		// An extra local asset is loaded only on maps whose ID contains "xhc".
		if (Global.mInterClient.mMap.mMap_ID.Contains ("xhc")) {
			mVDDLoader.LoadVDDLocal ("h/3030/0", false, null);
		}
		if(mPlantLoading == null)
		{
			mPlantLoading = Global.mUIReceive.GetComponent<UIMsgReceive>().mPlantLoad;
		}
		mAnimLoader = new InterSource.NetLoaderAnimation();
		mAnimLoader.TheInit(mVDDLoader,modeLoad.mAnimLoader,modeLoad);
		if(mMonsterDieAnimLoader == null)
		{
			mMonsterDieAnimLoader = mAnimLoader.LoadAnim("e/10001/1",true);			
		}
		mLayerMid.mSort = true;
		
		mGround = Camera.main.GetComponent<DisplayGround>();
		
		// The character is positioned in pixels as cell times cell size, and later also by
		// set_position in logic cells.
		mTarget = Object.Instantiate(Hero).GetComponent<DisplayGameObjectMain>();
		mTarget.gameObject.transform.parent = Game.transform;
		mTarget.gameObject.transform.localScale = Vector3.one;
		
		mTarget.mPixelPositionX = characterx * cellWidth;
		mTarget.mPixelPositionY = charactery * cellHeight;
	
		//下载地图block数据
		netLoader = new InterSource.NetLoaderMapData();
		netLoader.Load(Global.ASSERT_PATH + "map/" + map_name);
		mRunMonster = Global.mInterClient.mMap.mRunMonster;
		mRunPlayer = Global.mInterClient.mMap.mRunPlayer;
		mTarget.mIsMain = true;
		mTarget.mObjectType = 999;
		mTarget.set_owner(mLayerMid);
		mTarget.mParam = Global.mInterClient.mMainCharacter.mID;
		mTarget.SetHP(Global.mInterClient.mMainCharacter.mHp,Global.mInterClient.mMainCharacter.mMaxHp);
		mTarget.mLevel = Global.mInterClient.mMainCharacter.mLevel;
		mTarget.mRebornLevel = Global.mInterClient.mMainCharacter.mRebornLevel;
		mTarget.mEquipEffect = Global.mInterClient.mMainCharacter.mEquipEffect;
		mTarget.mTeXiao = Global.mInterClient.mMainCharacter.mTeXiao;
		bool vipState = UIMsgReceive.VIPTIME > 0 ? true : false;
		mTarget.SetName(Global.mInterClient.mMainCharacter.mName,16777215,vipState);
		mTarget.mIsMain = true;
		mTarget._gameMsgReceive = Game.GetComponent<GameMsgReceive>();
		mTarget._gameMsgReceive.CheckParalysis(mTarget);
		mTarget._gameMsgReceive.CheckRingBuff();
		mTarget.mTextNameShow = true;
		mTarget.mGender = Global.mInterClient.mMainCharacter.mGender;	
		
		// The mount setting is stored per character name and defaults to 1. A stored 0 keeps the
		// mount closed.
		if(!PlayerPrefs.HasKey("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName))
		{
			PlayerPrefs.SetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName,1);			
		}
		int mountflag = PlayerPrefs.GetInt("LaunchedMountStatus_" + Global.mInterClient.mMainCharacter.mName);
		if(mountflag == 0)
		{
			mTarget.mMountClose = true;
		}else
		{
			mTarget.mMountClose = false;
		}
		
		// Slot numbers follow the same mapping as RefreshGhostCloth: 0 cloth, 1 weapon, 2 wing, 3
		// mount.
		mTarget.Dress(0,Global.mInterClient.mMainCharacter.mCloth);
		mTarget.Dress(1,Global.mInterClient.mMainCharacter.mWeapon);
		mTarget.Dress(2,Global.mInterClient.mMainCharacter.mWing);
		mTarget.Dress(3,Global.mInterClient.mMainCharacter.mMount);				
		mTarget.ShowTitle();
		mTarget.set_position(characterx,charactery);
		mTarget.mPlayer.Direction = Global.mInterClient.mMainCharacter.mDir;	//外观朝向		
		mLayerMid.add_object(mTarget);
		if(Global.mInterClient.mMainCharacter.mName == GameMsgReceive.ZhanShenName)
		{
			Global.mGameReceive.SendMessage("SetPlayerTitle",mTarget.mParam);
		}
		
		// The ghost dictionary is shared and keyed by ID string, so it is locked while the main
		// character's own entry is read. If that entry has status key 0, the message of type 33042
		// is also sent for this character.
		lock(Global.mInterClient.mMap.mGhosts)
		{
			if(Global.mInterClient.mMap.mGhosts.ContainsKey(mTarget.mParam.ToString()))
			{
				InterMsg.InterGhost g = Global.mInterClient.mMap.mGhosts[mTarget.mParam.ToString()];
				SetGhostName(g,mTarget);
				if(g.mStatus.ContainsKey(0))
				{
					mTarget.mMofadunbegin = true;
					InterSource.Msgparam param = new InterSource.Msgparam();
					param.msgType = 33042;
					param.param = mTarget.mParam;
					Global.mGameReceive.SendMessage("interTogame",param);
				}
			}
		}
		
		// A character entering with zero or negative HP is shown dead instead of having its HP set
		// again.
		if(Global.mInterClient.mMainCharacter.mHp <= 0)
		{
			mTarget.dead();
		}else
		{
			mTarget.SetHP(Global.mInterClient.mMainCharacter.mHp,Global.mInterClient.mMainCharacter.mMaxHp);
		}
		
		if(Global.mInterClient.mMainCharacter.mJob == 100)
		{
			mTarget.SpeedUp = true;
			mTarget.SpeedUpParam = Global.mInterClient.mWalkSpeedWarriorClientParam;
		}
		// The camera focus is the pixel centre of the spawn cell. For cell (10,5) that is (480+24,
		// 160+16) = (504,176).
		mFocusX = characterx * cellWidth + (cellWidth / 2);
		mFocusY = charactery * cellHeight + (cellHeight / 2);
		
		// initflag is raised before InitLoad starts loading the character's resources.
		initflag = true;
		mTarget.InitLoad();
	}
	
	public static void DieMask()
	{
	}
	
	public static void ClearDieMask()
	{
	}
	
	public static void ResetSize()
	{
	}
	
	public static void BuildMask(int mask_type)
	{
	}
	
	public static void processResize()
	{
		ResetSize();		
	}
	
	public static void SetRenderGap(int i)
	{		
	}
	
	/// <summary>
	/// Stores the map data's arrays by reference, so later SetBlockLogic calls write into the same
	/// grid that the map data object holds.
	/// </summary>
	public static void TheInit(InterSource.DisplayMapData mapdata)
	{
		mBlockData = mapdata.mBlockData;
		mDefaultBlock = mapdata.mDefaultBlock;
		mCoverData = mapdata.mCoverData;
	}
	
	public static void SetMapconnData(string desname,int x,int y)
	{
		mGround.CreateMapConn(desname,x,y);
	}

	/// <summary>
	/// Clears auto-fight, task and target-search state and halts the main character. mTarget must
	/// already exist.
	/// </summary>
	public static void StopAction()
	{
		mStartAutoFight = false;
		mAutoFightState = 0;
		mIsDoTask = false;
		mIsDoingTask = false;
		mLastFindTargetName = string.Empty;
		mLastFindTargetID = 0;
		mTarget.StopMove();
		mIsCrossAuto = false;
	}

	/// <summary>
	/// A new A* instance runs over the current block grid and logic size and is destroyed once the
	/// path is taken. The path list is returned as findPath produced it.
	/// </summary>
	public static List<Vector2> FindRoad(Vector2 sp,Vector2 ep)
	{
		List<Vector2> mlist = null;
		ToolsAStar aStar = new ToolsAStar();
		aStar.TheInit(mBlockData,mLogicWidth,mLogicHeight,sp,ep);
		mlist = aStar.findPath();
		aStar.DestroyTheEnd();
		aStar = null;
		
		return mlist;
	}
	
	/// <summary>
	/// Used between maps. It keeps mTarget and mGround, only calling CleanMap on the ground. It
	/// releases the death animation, the map data loader, the animation and VDD loaders, and both
	/// grids. With gc_clean it unloads unused assets and forces a collection.
	/// </summary>
	public static void CleanData(bool gc_clean= true)
	{
		FunPreNotice.Hide ();
		if(mMonsterDieAnimLoader!=null)
		{
			mMonsterDieAnimLoader.DestroyTheEnd();
			mMonsterDieAnimLoader = null;
		}
		if(netLoader!=null)
		{
			netLoader.DestroyTheEnd();
			netLoader = null;
		}
		if(null!=mGround)
		{
			mGround.CleanMap();
		}
		
		if(mAnimLoader != null)
		{
			mAnimLoader.DestroyTheEnd();
			mAnimLoader = null;
		}
		if(mVDDLoader != null)
		{
			mVDDLoader.DestroyTheEnd();
			mVDDLoader = null;
		}
		
	
		mBlockData = null;
		mCoverData = null;
		if(gc_clean)
		{
			
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
		
	}
	
	/// <summary>
	/// Unlike CleanData, this drops mTarget, destroys the ground and clears mMapconnVDD. It leaves
	/// the death animation loader and netLoader in place.
	/// </summary>
	public static void DestroyTheEnd(bool gc_clean = true)
	{
		mTarget = null;
		if(null!=mGround)
		{
			mGround.DestroyTheEnd();
			mGround = null;
		}
		if(mAnimLoader != null)
		{
			mAnimLoader.DestroyTheEnd();
			mAnimLoader = null;
		}
		if(mVDDLoader != null)
		{
			mVDDLoader.DestroyTheEnd();
			mVDDLoader = null;
		}
		
	
		mBlockData = null;
		mCoverData = null;
		mMapconnVDD = null;
		if(gc_clean)
		{
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}
	
	public static void processActivate()
	{
		mWindowFocus = true;
	}
	
	public static void processDeactivate()
	{		
		mWindowFocus = false;
	}	
	
	public static DisplayPixesObject MouseFocusObject
	{
		set{}
	}
	
	public static DisplayPixesObject MyHitTest(int x,int y)
	{
		return null;
	}
	//PixelToSceen
	public static int Pixel2ScreenX(int x)
	{
		if(x < 0)
		{
			return x - mRenderFocusX - 48;
		}else
		{
			return x - mRenderFocusX;
		}
	}

	/// <summary>
	/// Same rule on the vertical axis, using the default cell height of 32.
	/// </summary>
	public static int Pixel2ScreenY(int y)
	{
		if(y < 0)
		{
			return y - mRenderFocusY - 32;
		}
		else
		{
			return y - mRenderFocusY ;
		}
	}
	
	public static int Screen2PixelX(int x)
	{
		return x + mRenderFocusX;
	}
	
	public static int Screen2PixelY(int y)
	{
		return y + mRenderFocusY;
	}
	
	/// <summary>
	/// Returns 0 for out-of-range cells or when no cover grid is loaded. Otherwise it returns the
	/// stored cover value.
	/// </summary>
	public static int GetAlphaLogic(int x,int y)
	{
		int c = 0;
		if(!IsValidLogic(x,y))
		{
			return 0;
		}
		if(mCoverData!=null)
		{
			c = mCoverData[x,y];
		}
		return c;
	}
	
	public static void SetBlockLogic(int x,int y)
	{
		if(IsValidLogic(x,y) && mBlockData != null)
		{
			mBlockData[x,y] = true;
		}
	}
	
	public static int GetBlockLogic(int x,int y)
	{
		return GetBlockLogic(x,y,true);
	}

	/// <summary>
	/// Scores a cell. 1000 means blocked in the grid, or free but with no client, map or main
	/// character yet. 0 means inside a safe area, or free. With checkobj, an occupying object
	/// scores 0 or 1 by type. Out-of-range cells, or a missing grid, score mDefaultBlock. Callers
	/// treat &gt;100 as impassable and &gt;0 as passable only with walk-through.
	/// </summary>
	public static int GetBlockLogic(int x,int y,bool checkobj)
	{		
		int c = 0;		
		if(mBlockData != null && IsValidLogic(x,y))
		{
			if(mBlockData[x,y])
			{
				c = 1000;
			}else if(Global.mInterClient != null && Global.mInterClient.mMap != null && mTarget != null){
				if(Global.mInterClient.mMap.IsInSafeArea(x,y))
				{
					return 0;
				}				
				if(checkobj)
				{
					// Only the object found at this cell is examined. Types 501 and 502 become
					// passable when their map run flags are on, and unlisted types leave the score
					// at 0.
					DisplayPixesObject obj = mLayerMid.find_object_position(x,y);
					if(obj != null)
					{
						switch(obj.mObjectType)
						{
						case 500:
							c=1;
							break;
						case 501:	
							if(mRunPlayer)
								c=0;
							else
								c=1;
							break;
						case 502:
							if(mRunMonster)
								c=0;
							else
								c=1;
							break;
						case 503:
						case 504:
						case 505:						
						case 507:								
						case 999:
							c=0;
							break;
						}
					}else
					{
						c=0;
					}
				}else
				{
					c=0;
				}
				
			}else
			{
				c=1000;
			}
		}else
		{
			c=mDefaultBlock;
		}
		
		return c;
	}
	
	/// <summary>
	/// Both coordinates must satisfy 0 &lt;= v &lt; the logic size. For example, (256,0) is
	/// rejected.
	/// </summary>
	public static bool IsValidLogic(int x,int y)
	{
		if(	x >= 0 &&
			x < mLogicWidth &&
			y >= 0 &&
			y < mLogicHeight)
		{
			return true;
		}else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Chooses a display name and colour by ghost type, applies them to the display object, and
	/// finally stores the colour on the ghost. The colour checks run in sequence, so a later
	/// matching rule replaces the colour chosen by an earlier one.
	/// </summary>
	public static void SetGhostName(InterMsg.InterGhost g,DisplayObjectPlayer obj)
	{
		int color = 0xffffff;
		string name = g.mName;
		obj.mName = g.mName;
		if(g == null || obj == null)
			return;
		
		
		// Resource monsters and collectables take one of two colours depending on bit 0 of
		// mTeXiao. Only monsters get a name here: digits are stripped and the level appended, so
		// "Wolf12" at level 30 shows as "Wolf Lv30".
		if(g.mType == IDCode.RESOURCE_MONSTER || g.mType == (int)OBJECT_TYPE.OBJECT_TYPE_COLLECT)
		{
			if((g.mTeXiao & 1) == 1)
			{color=0xff0000;}else
			{color=0xff9922;}			
			if(g.mType == IDCode.RESOURCE_MONSTER)
			{
				string namecorrect = name;
				if(!string.IsNullOrEmpty(namecorrect))
				{
					namecorrect = namecorrect.Replace("0",string.Empty);
					namecorrect = namecorrect.Replace("1",string.Empty);
					namecorrect = namecorrect.Replace("2",string.Empty);
					namecorrect = namecorrect.Replace("3",string.Empty);
					namecorrect = namecorrect.Replace("4",string.Empty);
					namecorrect = namecorrect.Replace("5",string.Empty);
					namecorrect = namecorrect.Replace("6",string.Empty);
					namecorrect = namecorrect.Replace("7",string.Empty);
					namecorrect = namecorrect.Replace("8",string.Empty);
					namecorrect = namecorrect.Replace("9",string.Empty);
				}
				obj.SetName(namecorrect + " Lv" + g.mLevel,color,false);				
			}
		}else if(g.mType == (int)GhostTypeDef.player || g.mType == 999)
		{
			bool usePkColour = true;
			// The attack mode sets the base colour for other players. A group match, or a
			// same-guild match in guild mode, also turns off the PK colouring applied below.
			if(g.mType == (int)GhostTypeDef.player)
			{
				switch(Global.mInterClient.mMainCharacter.mAttackMode)
				{
				case Championship.GROUP:
					if(Global.mInterClient.mMainCharacter.mGroupID > 0 && g.mGroupID == Global.mInterClient.mMainCharacter.mGroupID)
					{
						color = 0x00ff00;
						usePkColour = false;
					}
					break;
				case Championship.GUILD:
					if(g.mGuildName.Length > 0 && g.mGuildTitle > GuildMessage.NIGHTONGLE_LEADER 
						&& Global.mInterClient.mMainCharacter.mGuildTitle > GuildMessage.NIGHTONGLE_LEADER
						&& Global.mInterClient.mMainCharacter.mGuildName.Length >0)
					{
						if(Global.mInterClient.mMainCharacter.mGuildName == g.mGuildName)
						{
							color = 0x0000ff;
							usePkColour = false;
						}else
						{
							color = 0xff99ff;
						}
					}
					break;
				case Championship.ASSISTANTTEAM:
					if(Global.mInterClient.mMainCharacter.mTeamID > 0 && g.mTeamID == Global.mInterClient.mMainCharacter.mTeamID && g.mTeamName.Length > 0)
					{
						color = 0x0000ff;
					}else
					{
						color = 0xff0000;
					}
					break;
				default:
					if(g.mGuildName.Length > 0 && g.mGuildTitle > GuildMessage.NIGHTONGLE_LEADER
						&& Global.mInterClient.mMainCharacter.mGuildTitle > GuildMessage.NIGHTONGLE_LEADER
						&& Global.mInterClient.mMainCharacter.mGuildName.Length >0
						&& Global.mInterClient.mMainCharacter.mGuildName == g.mGuildName)
					{
						color = 0x00ff00;
					}					
					break;
				}	
			}
			
			bool showVip = false;
			if(Global.mInterClient.mMainCharacter.mID==g.mID)//自己
			{
				if(UIMsgReceive.VIPTIME > 0)
					showVip = true;
				
			}
			else//别人
			{	
				
				if(g.mVip > 0)//是否显示VIP
					showVip = true;
				else
					showVip = false;
			}
			// PK colouring applies only to ghosts outside any team. A PK value of 200 or more
			// takes precedence and sets mRedColor. Otherwise a positive PK state is checked before
			// the PK value threshold.
			if(g.mTeamID == 0 && usePkColour)
			{
				if(g.mPKValue >= 200)
				{
					color = 0xff0000;
					obj.mRedColor = true;
				}else{
					obj.mRedColor = false;
					if(g.mPKState > 0)
					{
						color = 0x888888;
					}else if(g.mPKValue >= PlayerMessage.PLAYER_PKTYPE_WHITE)
					{
						color = 0xffff00;
					}
				}
			}
			if(Global.mInterClient.mMainCharacter.mAttackMode == Championship.ASSISTANTTEAM)
			{
				if(Global.mInterClient.mMainCharacter.mID == g.mID)
				{
					color = 0x0000ff;
				}
			}
			// During a war state, any ghost with a guild name is recoloured regardless of the
			// earlier rules. The character's own guild, and the character itself, then get a
			// separate colour.
			if(Global.mInterClient.mWarState > 0 && g.mGuildName.Length > 0)
			{
				color = 0xff00ff;
				if(g.mGuildName.Length > 0 
					&& Global.mInterClient.mMainCharacter.mGuildName.Length >0
					&& Global.mInterClient.mMainCharacter.mGuildName == g.mGuildName)
				{
					color = 0x339900;
				}
				if(g.mID == Global.mInterClient.mMainCharacter.mID)
				{
					color = 0x339900;
				}
			}
			obj.SetName(name,color,showVip);
			obj.CheckMedalLevel(g.mID);
			// Only guild titles 102, 200 and 1000 show the guild name, with a suffix per title.
			// Every other title, or an empty guild name, hides it.
			if(g.mGuildName != string.Empty){
				if(g.mGuildTitle==102 || g.mGuildTitle==200 || g.mGuildTitle==1000){
					string mGuildNameString = g.mGuildName;
				
					//去掉[**区]字样
					System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("【(.*?)区】");
					// Only the first match of the pattern is found, but Replace then removes every
					// occurrence of that matched text from the name.
					System.Text.RegularExpressions.Match mat = reg.Match(mGuildNameString);
					if(mat!=null && !string.IsNullOrEmpty(mat.Value))
						mGuildNameString = mGuildNameString.Replace(mat.Value,string.Empty);
					switch(g.mGuildTitle){
					case 102:
						obj.Show_gangsName(mGuildNameString,16777215);//帮众
						break;
					case 200:
						obj.Show_gangsName(mGuildNameString + " 长老",16711219);//长老
						break;
					case 1000:
						obj.Show_gangsName(mGuildNameString + " 会长",16685107);//会长
						break;
					}
				}else{
					obj.Close_gangsName();
				}
			}else{
				obj.Close_gangsName();
			}
		}else if(g.mType == 500)
		{
			color = 0x00ff00;			
		}
		else if(g.mType == 504)
		{
			color = 0xe4ff ;//物品的名字处理
		}else if(g.mType == IDCode.RESOURCE_NPC)
		{
			color = 0Xffff;
			if(g.mNamePre.Length > 0)
			{
				string mNamePre = mNamePreHander(g.mNamePre);
				name = mNamePre + "<br>" + name;
			}
			if(g.mNamePro.Length > 0)
			{
				string mNamePro = mNamePreHander(g.mNamePro);
				name = name + "<br>" + mNamePro;
			}
			string namecorrect = name;
			if(!string.IsNullOrEmpty(namecorrect))
			{
				namecorrect = namecorrect.Replace("0",string.Empty);
				namecorrect = namecorrect.Replace("1",string.Empty);
				namecorrect = namecorrect.Replace("2",string.Empty);
				namecorrect = namecorrect.Replace("3",string.Empty);
				namecorrect = namecorrect.Replace("4",string.Empty);
				namecorrect = namecorrect.Replace("5",string.Empty);
				namecorrect = namecorrect.Replace("6",string.Empty);
				namecorrect = namecorrect.Replace("7",string.Empty);
				namecorrect = namecorrect.Replace("8",string.Empty);
				namecorrect = namecorrect.Replace("9",string.Empty);
			}
			obj.SetName(namecorrect,color,false);
		}
		
		// The ghost keeps its own name colour when mCloth is in the range 3300 to 3499. Every
		// other ghost stores the colour chosen above.
		if(g.mCloth < 3300 || g.mCloth >= 3500)//npc自身不设置颜色，即不参考剧本拉取
			g.mNameColor = color;
	}
	
	/// <summary>
	/// Converts font tags to bracket colour markup. For example, "&lt;font
	/// color='#00ff00'&gt;Boss&lt;/font&gt;" becomes "[00ff00]Boss[-]". Null or empty input is
	/// returned unchanged.
	/// </summary>
	private static string mNamePreHander(string str)
	{
		if(!string.IsNullOrEmpty(str))
		{
			str = str.Replace("<font color='#","[");
			str = str.Replace("'>","]");
			str = str.Replace("</font>","[-]");
		}
		return str;
	}
	
	/// <summary>
	/// Reapplies names under the ghost lock, for player-type ghosts only, and only where the middle
	/// layer already holds a display object for that ghost.
	/// </summary>
	public static void RefreshGhostNameLevel()
	{
		lock(Global.mInterClient.mMap.mGhosts)
		{
			foreach(InterMsg.InterGhost g in Global.mInterClient.mMap.mGhosts.Values)
			{
				if(g.mType == (int)GhostTypeDef.player || g.mType == 999)
				{
					DisplayPixesObject dpo = mLayerMid.find_object(g.mID);
					if(dpo != null)
					{
						SetGhostName(g, (DisplayObjectPlayer)dpo);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// For every ghost of the given type that has a display object, re-dresses one slot from the
	/// ghost's data. A slot value other than 0–3 changes nothing.
	/// </summary>
	public static void RefreshGhostCloth(int objType,int type)
	{
		lock(Global.mInterClient.mMap.mGhosts)
		{
			foreach(InterMsg.InterGhost g in Global.mInterClient.mMap.mGhosts.Values)
			{
				if(objType == g.mType)
				{
					DisplayPixesObject dpo = mLayerMid.find_object(g.mID);
					if(dpo != null)
					{
						switch(type)
						{
						case 0:
							((DisplayObjectPlayer)dpo).Dress(type,g.mCloth);
							break;
						case 1:
							((DisplayObjectPlayer)dpo).Dress(type,g.mWeapon);
							break;
						case 3:
							((DisplayObjectPlayer)dpo).Dress(type,g.mMount);
							break;
						case 2:
							((DisplayObjectPlayer)dpo).Dress(type,g.mWing);
							break;
						}
					}
				}
			}
		}
	}
	
	public static InterSource.VDD mMapconnVDD;
	
	public static void DoGotoCommand(string[] param)
	{
		#region 防止普通走路 导致自动寻路不停发送地图id 
		if(mAutoFightState == 1)
		{
			mAutoFightState = 0;
		}
		#endregion
		
		// This flag is set for every call, even when the parameter count is wrong and nothing else
		// happens.
		mIsDoTask = true;
		// Expected layout: index 2 holds the map, indices 3 and 4 the coordinates (an unparsable
		// value becomes 0), and the last index the target name. A 7-element command also turns on
		// fly-to-fight.
		if(param.Length == 6 || param.Length == 7)
		{
			string map_name = param[2];
			// For map families with numbered lines, an existing line is kept when the player is
			// already on one. Otherwise a fixed entry map is used.
			if(map_name.Contains("xhc"))
			{
				if(Global.mInterClient.mMap.mMap_ID.Contains("xhc"))
				{
					mLastFindMap = Global.mInterClient.mMap.mMap_ID;
				}else	
				{
					mLastFindMap = "xhc0";
				}
			}else if(map_name.Contains("bianjingxd"))
			{
				if(Global.mInterClient.mMap.mMap_ID.Contains("bianjingxd"))
				{
					mLastFindMap = Global.mInterClient.mMap.mMap_ID;	
				}else	
				{
					mLastFindMap = "bianjingxd";
				}
			}else	
			{
				mLastFindMap = map_name;
			}
			int pos_x = 0;
			int pos_y = 0;
			int.TryParse(param[3],out pos_x);
			int.TryParse(param[4],out pos_y);
			mLastFindMapX = pos_x;
			mLastFindMapY = pos_y;
			
			string targetname = string.Empty;
			switch(param.Length)
			{
			case 6:
				targetname = param[5];
				mFlyToFight = false;
				break;
			case 7:
				targetname = param[6];
				mFlyToFight = true;
				break;
			default:
				targetname = string.Empty;
				mFlyToFight = false;
				break;
			}
			// Changing target cancels collecting.
			if(mLastFindTargetName != targetname)
			{
				mIsCollecting = false;
			}
			mLastFindTargetName = targetname;
			
			// Takes the ID of the first ghost whose name matches. If none matches,
			// mLastFindTargetID keeps its previous value.
			lock(Global.mInterClient.mMap.mGhosts)
			{
				foreach(InterMsg.InterGhost p in Global.mInterClient.mMap.mGhosts.Values)
				{
					if(p.mName == targetname)
					{
						mLastFindTargetID = p.mID;
						break;
					}
				}
			}
			
			_XMLData.mFlyButtonState = 0;
			CrossAutoFindRoad(mLastFindMap,pos_x,pos_y,targetname,1,mFlyToFight);
		}
	}
	
	/// <summary>
	/// Resolves line maps first, then either walks within the current map or heads for the
	/// connection point that leads toward the destination. It returns early when the main character
	/// does not exist yet.
	/// </summary>
	public static void CrossAutoFindRoad(string map_name,int x,int y,string target_npc,int walk,bool flytofight = false)
	{
		map_name = LinesMapNameReset(map_name);
		if(mTarget == null)
		{
			return;
		}
		// Destinations in these two families are rerouted to fixed coordinates on "mwzz" unless
		// the player is already on that map.
		if(map_name.Contains("binghuo") && !(Global.mInterClient.mMap.mMap_ID.Contains(map_name)))
		{//地图不可达
			map_name = "mwzz";
			x = 7;
			y = 43;			
		}
		if(map_name.Contains("jylh") && !(Global.mInterClient.mMap.mMap_ID.Contains(map_name)))
		{//地图不可达
			map_name = "mwzz";
			x = 8;
			y = 113;			
		}
		if(!string.IsNullOrEmpty(target_npc))
		{
			mLastFindTargetName = target_npc;
		}
		//射手万剑
		mOneAttack = false;
		//战士刺杀
		if(mOneSkill == 100 && Global.mInterClient.mMainCharacter.mJob != 100)
		{
			mOneSkill = 0;
		}
		
		if(_XMLData.mFlyButton.activeSelf)
		{
			_XMLData.HideFlyButton();
		}
		mFlyToFight = flytofight;
		// The fly button payload has the form event:fly_<map>_<x>_<y>, with _<target> appended
		// when a target is given.
		if(target_npc == string.Empty)
		{
			_XMLData.mFlyButtonData = "event:fly_" + map_name + "_" + x + "_" + y;
		}else
		{
			_XMLData.mFlyButtonData = "event:fly_" + map_name + "_" + x + "_" + y + "_" + target_npc;
		}
		if(Global.mInterClient.mMap.mMap_ID == map_name)
		{
			// A goal more than 5 cells away on either axis marks cross-map auto travel, the same
			// distance rule IsTooFar uses.
			if(Mathf.Abs(x - mTarget.mLogicPositionX) > 5 || Mathf.Abs(y - mTarget.mLogicPositionY) > 5)
			{
				mIsCrossAuto = true;
				//如果可以使用公会飞鞋 显示飞鞋按钮
				if(CouldUseFeiXie && mIsDoingTask && map_name != "sc")
				{
					_XMLData.ShowFlyButton(8,1);
				}
			}
			
			mTarget.mShowAutoFind = true;
			mTarget.mAutoFindByWalk = walk;
			// A blocked goal is replaced by the first free neighbour from FindPointToGo, and the
			// remembered find coordinates are updated to match.
			int blockType = GetBlockLogic(x,y);
			//是阻挡并且 不能穿越
			if(blockType > 100 || blockType > 0 && mTarget.mWalkThrow == false)
			{
				Vector2 newPoint = FindPointToGo(x,y);
				mLastFindMapX = (int)newPoint.x;
				mLastFindMapY = (int)newPoint.y;
				mTarget.Goto((int)newPoint.x,(int)newPoint.y);
			}else
			{
				mTarget.Goto(x,y);
			}
		}else
		{
			mWalk = walk;
			bool findroad = false;
			lock (Global.mInterClient.mMap.mConn)
			{
				// A direct connection to the destination wins immediately. The character walks to
				// that connection's source cell and the method returns.
				foreach(InterMsg.InterMapConn conn in Global.mInterClient.mMap.mConn)
				{
					if(conn.mDesMapID == map_name){
						mIsCrossAuto = true;
						mTarget.mShowAutoFind = true;
						mTarget.mAutoFindByWalk = walk;
						mTarget.Goto(conn.mFromX,conn.mFromY,1);	
						if(CouldUseFeiXie && map_name != Global.mInterClient.mMap.mMap_ID)
						{
							if(mIsDoingTask || map_name != "sc")
							{
								_XMLData.ShowFlyButton(8,1);
							}
						}
						findroad = true;
						return;
					}
				}
			}

			if(!findroad)
			{
				bool find_a_road = false;																
				int road_min = 300;
				int from_x = 0;
				int from_y = 0;
				string from_mapName = string.Empty;
				
				lock (Global.mInterClient.mMap.mConn)
				{
					foreach(InterMsg.InterMapConn conn in Global.mInterClient.mMap.mConn)
					{
						bool founded = false; int searchrounds = 0;
						Dictionary<string,string> alreadyDo  = new Dictionary<string,string>();
						alreadyDo[Global.mInterClient.mMap.mMap_ID] = Global.mInterClient.mMap.mMap_ID;
						List<string> toDo = new List<string>();
						toDo.Add(conn.mDesMapID);
						while(searchrounds < 100 && !founded)
						{
							searchrounds++;
							// Searches stop after 100 rounds, or once they reach road_min. Because
							// the outer loop breaks on the first success, the first connection in
							// list order that reaches the destination is the one used.
							if(searchrounds >= road_min)
							{
								break;
							}
							string[] todoelements = toDo.ToArray();
							toDo = new List<string>();
							
							foreach(string element in todoelements)
							{
								if(founded)
								{
									break;
								}
								alreadyDo[element] = element;
								//找到直通连接地图
								if(Global.mInterClient.mMiniMapConn.ContainsKey(element) && Global.mInterClient.mMiniMapConn[element] != null)
								{
									foreach(string mapid in Global.mInterClient.mMiniMapConn[element])
									{
										if(mapid == map_name)
										{//找到地图
											// Example: current map A has a connection to B, and
											// B's mini connections list the destination. It is
											// found in round 1, so the character walks to the
											// A-to-B connection cell.
											founded = true;
											if(searchrounds < road_min)
											{
												find_a_road = true;
												road_min = searchrounds;
												from_x = conn.mFromX;
												from_y = conn.mFromY;
												from_mapName = conn.mDesMapID;
											}		
											break;
										}else
										{
											if(!alreadyDo.ContainsKey(mapid) && !toDo.Contains(mapid))
											{
												toDo.Add(mapid);
											}
										}
									}	
								}		
							}
						}
						if(founded)
						{
							break;
						}
					}
				}
				
				if(find_a_road)
				{
					mIsCrossAuto = true;
					mTarget.mShowAutoFind = true;
					mTarget.mAutoFindByWalk = walk;
					mTarget.Goto(from_x,from_y,1);
					if(CouldUseFeiXie && from_mapName != Global.mInterClient.mMap.mMap_ID)
					{
						if(mIsDoingTask || map_name != "sc")
						{
							_XMLData.ShowFlyButton(8,1);
						}
					}
				}else
				{					
					// With no route, the alert depends on whether the current map has any
					// connections at all.
					if(Global.mInterClient.mMap == null || Global.mInterClient.mMap.mConn == null)
					{
						Global.Alert("请先离开副本！");
					}else
					{
						lock (Global.mInterClient.mMap.mConn)
						{
							if(Global.mInterClient.mMap.mConn.Count <= 0)
							{
								Global.Alert("请先离开副本！");
								return;
							}
						}
						Global.Alert("无法到达指定地点，请先传送回城！");
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Moves the goal one cell toward the player on each axis where they are more than one cell
	/// apart, so the character stops beside the NPC. For example, NPC (20,10) with the player at
	/// (15,10) gives (19,10). If that cell scores above 0, it searches around the NPC's own cell
	/// instead.
	/// </summary>
	public static Vector2 FindNpcPointHandle(int x,int y)
	{
		int new_x = x;
		int new_y = y;
		if(Mathf.Abs((float)x - (float)mTarget.mLogicPositionX) > 1)
		{
			if(x > mTarget.mLogicPositionX)
			{
				x--;
			}else
			{
				x++;
			}
		}
		if(Mathf.Abs((float)y - (float)mTarget.mLogicPositionY) > 1)
		{
			if(y > mTarget.mLogicPositionY)
			{
				y--;
			}else
			{
				y++;
			}
		}
		Vector2 point = new Vector2(x,y);
		if(GetBlockLogic((int)point.x,(int)point.y) > 0)
		{
			point = FindPointToGo(new_x,new_y);
		}
		return point;
	}
	
	public static void HidePlayer(bool isHibe)
	{
		PlayerHide = isHibe;
		if(mLayerMid != null && Global.mInterClient != null && Global.mInterClient.mMap != null && Global.mInterClient.mMap.mGhosts != null)
		{
			mLayerMid.Hide_PlayerObj(isHibe);
		}
	}
	/// <summary>
	/// Scans along the row from (x,y), one cell at a time toward the player's side: rightward when
	/// the player's x is larger, leftward otherwise. It returns the first cell that is passable
	/// under the walk-through rule. With none found, it alerts and returns the player's own cell.
	/// </summary>
	public static Vector2 AutoCrossFindPoint(int x,int y)
	{
		Vector2 newPoint = new Vector2(x,y);
		if(mTarget.mLogicPositionX > x)//开始找右边最近的点
		{
			while(newPoint.x > 0 && newPoint.x < mLogicWidth)
			{
				newPoint += new Vector2(1,0);
				int maptype = GetBlockLogic((int)newPoint.x,(int)newPoint.y);
				if(maptype > 100 || maptype > 0 && mTarget.mWalkThrow == false)
				{
					
				}else
				{
					return newPoint;
				}
			}
		}else if(mTarget.mLogicPositionX <= x)
		{
			while(newPoint.x > 0 && newPoint.x < mLogicWidth)
			{
				newPoint += new Vector2(-1,0);
				int maptype = GetBlockLogic((int)newPoint.x,(int)newPoint.y);
				if(maptype > 100 || maptype > 0 && mTarget.mWalkThrow == false)
				{
					
				}else
				{
					return newPoint;
				}
			}
		}else if(mTarget.mLogicPositionY > y)
		{
			while(newPoint.y > 0 && newPoint.y < mLogicHeight)
			{
				newPoint += new Vector2(0,1);
				int maptype = GetBlockLogic((int)newPoint.x,(int)newPoint.y);
				Debug.Log("333" + maptype);
				if(GetBlockLogic((int)newPoint.x,(int)newPoint.y) > 100 || GetBlockLogic((int)newPoint.x,(int)newPoint.y) > 0 && mTarget.mWalkThrow == false)
				{
					
				}else
				{
					return newPoint;
				}
			}
		}else if(mTarget.mLogicPositionY <= y)
		{
			while(newPoint.y > 0 && newPoint.y < mLogicHeight)
			{
				newPoint += new Vector2(0,-1);
				int maptype = GetBlockLogic((int)newPoint.x,(int)newPoint.y);
				Debug.Log("444" + maptype);
				if(GetBlockLogic((int)newPoint.x,(int)newPoint.y) > 100 || GetBlockLogic((int)newPoint.x,(int)newPoint.y) > 0 && mTarget.mWalkThrow == false)
				{
					
				}else
				{
					return newPoint;
				}
			}
		}
		Global.Alert("对不起，无法自动寻路到该目的地，请重新选择目的地！");
		return new Vector2(mTarget.mLogicPositionX,mTarget.mLogicPositionY);
	}
	
	/// <summary>
	/// 判断点是否可达 ，不可达重新寻找逻辑地图离点最近的可达点
	/// </summary>
	/// <returns>
	/// The point to go.
	/// </returns>
	/// <param name='x'>
	/// X.
	/// </param>
	/// <param name='y'>
	/// Y.
	/// </param>
	public static Vector2 FindPointToGo(int x,int y)
	{
		int searchX = x;
		int searchY = y;
		
		bool find = false;
		
		for(int xi = -1; xi <= 1; xi++)
		{
			for(int yi = -1; yi <= 1; yi++)
			{
				if(xi == 0 && yi == 0)
				{
					continue;
				}
				
				if(GetBlockLogic(x + xi,y + yi) > 0)
				{
					continue;
				}
				searchX = x + xi;
				searchY = y + yi;
				find = true;
				break;
			}
			if(find)
			{
				break;
			}
		}
		
		if(!find)
		{			
			Global.Alert("对不起，无法自动寻路到该目的地，请重新选择目的地！");
			return new Vector2(mTarget.mLogicPositionX,mTarget.mLogicPositionY);
		}
		
		Vector2 point = new Vector2(searchX,searchY);
		
		return point;
	}
	
	/// <summary>
	/// Applies only to the two line-map families. When the current map differs from the last
	/// searched map but its letter prefix contains that map's prefix, the current line is kept. For
	/// example, current "xhc2" with last "xhc0" returns "xhc2". An empty mLastFindMap yields an
	/// empty prefix, which every prefix contains.
	/// </summary>
	public static string LinesMapNameReset(string map_name)
	{
		if(!map_name.Contains("xhc") && !map_name.Contains("bianjingxd"))
		{
			return map_name;
		}
		string mCurMap = Global.mInterClient.mMap.mMap_ID;
		
		//获取地图数字前缀
		string mCurMapPre = eraseNumStr(mCurMap);
		string mLastMapPre = eraseNumStr(mLastFindMap);
		if(mCurMap != mLastFindMap && mCurMapPre.Contains(mLastMapPre))
		{
			return mCurMap;
		}	
		return map_name;
	}
	
	//增加去掉线路的数字
	public static string eraseNumStr(string origin)
	{
		// Keeps only the leading run of ASCII letters. "xhc12" gives "xhc", and a string starting
		// with a digit gives an empty string.
		string str = "(^[A-Za-z]+)";
        System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(origin, str);
        //搜索匹配的字符串
        if (match.Success)
        {
           string final_text = match.Groups[1].Value;
           return final_text;
        }
        return string.Empty;
	}
	
	/// <summary>
	/// An NPC missing from the middle layer counts as too far. Otherwise it is too far when more
	/// than 5 cells away on either axis.
	/// </summary>
	public static bool IsTooFar(uint npcid)
	{
		DisplayObjectPlayer player = mLayerMid.find_object(npcid) as DisplayObjectPlayer;
		if(player != null)
		{
			if(Mathf.Abs(mTarget.mLogicPositionX - player.mLogicPositionX) > 5 || Mathf.Abs(mTarget.mLogicPositionY - player.mLogicPositionY) > 5)
			{
				return true;
			}
		}else
		{
			return true;
		}
		return false;
	}
}
