/*
 * Draws the game map and keeps the world camera on the controlled character. When the VDMOK event
 * arrives, the map size is copied from the event data and the getMap coroutine starts. getMap
 * places the camera and the small full-map image, requests 256-pixel background tiles around the
 * focus, and schedules CloseLoading to switch the UI into play. After that it keeps asking for
 * tiles near the target every half second. FixedUpdate updates and renders the scene objects
 * inside the view, checks a timer against game time, and moves the camera within the map bounds.
 * The static camX, camY, screenHalfW and screenHalfH fields are shared by FixedUpdate, getMap and
 * the static isInMap, and initflag records progress: 0 after CleanMap, 1 once map data arrives, 2
 * once CloseLoading finishes.
 */
using UnityEngine;
using System.Collections;
using System;
using InterSource;
using InterMsg;
using System.Timers;
using System.Collections.Generic;
using AFEngine;
using System.Linq;

public class DisplayGround : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Size of one logical map cell in pixels. The drawn map size is the cell count times this
	/// size, so 100 by 80 cells give 4800 by 2560 pixels.
	/// </summary>
	public const int mCellWidth = 48;
	public const int mCellHeight = 32;
	
	public const int mMapWidth = 480;
	public const int mMapHeight = 320;
	// 地图大小
	const int mapMax = 256;
	// 视野范围	
    const int mMapOverCount = 2;
    const int mMapRealeseCount = 4;

    /// <summary>
    /// Map ids are matched by substring, not by equality. A map whose id contains any of these
    /// entries starts auto hook in SetRightTopIconAndHook.
    /// </summary>
    public static string[] mapNeedAutoHook = new string[]{"bosstz", "jyfb", "cb", "mount", "xz", "ryzt", "hghy", "fb3", "wq", "ttt", "msd", };

    public GameObject mLoadText;
	public bool isingame = false;
    public bool AutoDoTask = false;
	
	MmsMap mmsMap;
	public MmsMap mMap;

    //地图完整度 2为完全加载
	public int initflag = 0;
	
	public int mLogicWidth;
	public int mLogicHeight;
	public int mMapRealWidth;
	public int mMapRealHeight;
	int minMapWidth;
	int minMapHeight;
    /// <summary>
    /// Per-tile load state, indexed [column, row]. 0 means not yet requested and 1 means a request
    /// was sent. It is null before getMap runs and after CleanMap or DestroyTheEnd, which makes
    /// AddMapItemLoad skip every tile.
    /// </summary>
    int[,] mBkMapList = null;
	public LeftTopController _LeftTopController;
	public Transform mMapItem;
	public Transform mmsMapItem;
    public DisplayObjectConn mMapconn;
	
	public LoginController _LoginController;

	bool checkflag = true;
	/// <summary>
	/// Targets already chosen by ChangeRangeTarget, keyed by mParam. Repeated calls skip these, so
	/// each call moves on to a target not picked yet.
	/// </summary>
	private Dictionary<UInt32,DisplayObjectPlayer> mRangeMapPlayerList = new Dictionary<UInt32,DisplayObjectPlayer>();
	/// <summary>
	/// The object types that ChangeRangeTarget may pick. -1 marks an unused slot.
	/// </summary>
	int[] mRangeType = { -1, -1 };

    //是否在地图加载完后，进地图 
    public bool mMapLodingEnterMap = false;
    public LittleMapCamera littleMapCamera;
	//读条进度
	public int mLoadbarPer = 0;
    public TitleDefLoader titleDefLoader = new TitleDefLoader();
    public LingHunSuoLianDefLoader lingHunSuoLianDefLoader = new LingHunSuoLianDefLoader();
    public LingHunSuoLianMaxDefLoader lingHunSuoLianMaxDefLoader = new LingHunSuoLianMaxDefLoader();
    public NewUnlockDefLoader newUnlockDefLoader = new NewUnlockDefLoader();
    /// <summary>
    /// Timer restarted at every check window. FixedUpdate compares its reading with
    /// realtimeSinceStartup.
    /// </summary>
    TimeInterval mTimeInterval;
    [HideInInspector]
    public int characterWingLevel = 0;

    /// <summary>
    /// realtime is the elapsed time from mTimeInterval in milliseconds, and gametime is the elapsed
    /// realtimeSinceStartup in seconds. Both cover the current window, which starts when checkflag
    /// is set.
    /// </summary>
    int realtime;
    /// <summary>
    /// Counts consecutive windows in which realtime and gametime disagree by more than 2 seconds.
    /// </summary>
    int waigua = 0;
    float gametime;
    float gamestarttime;
    int lastFlashTime = 0;
    float waiguaTime = 0;
    float cameraSize;

    /// <summary>
    /// Substring-matched against the map id by CheckImpl. These choose whether getMap shows the
    /// leave button or turns on dungeon navigation.
    /// </summary>
    string[] mapNeedLeaveButton = { "bosstz", "smsd", "jyfb", "cb", "mount", "xz", "vip", "wgfd", "ryzt", "yls", "hghy", "hdzc", "fb", "ssd", "wq", "zd4c", "bsmz", "shenmiandian", "paodian", "ttt", "msd", "mthj", };
    string[] mapNeedNavigate = { "cb", "mount", "xz", "ryzt", "fb", "wq" };

    /// <summary>
    /// Chooses the texture subfolder from the formats the device supports and sets the global asset
    /// paths. It also starts the timer, registers the two event handlers and starts loading the
    /// title definitions.
    /// </summary>
    void Awake()
	{
        #region 设置路径使用何种纹理格式
        string rgbasupport = "rgb16/";
        GUIInfo.Support supporttype = GUIInfo.Support.RGB16;
        GUIInfo mGUIInfo = new GUIInfo();
        supporttype = mGUIInfo.getSupportType();
        // A support type with no case keeps the "rgb16/" default.
        switch (supporttype)
        {
            case GUIInfo.Support.RGB16://手机没有支持显示的
                rgbasupport = "rgb16/";
                break;
            case GUIInfo.Support.ATC:
                rgbasupport = "atc/";
                break;
            case GUIInfo.Support.ETC2:
                rgbasupport = "etc2/";
                break;
            case GUIInfo.Support.PVRTC:
                rgbasupport = "pvrtc/";
                break;
            case GUIInfo.Support.DXT:
                rgbasupport = "dxt/";
                break;
            case GUIInfo.Support.ASTC:
                rgbasupport = "astc/";
                break;
        }

        Debug.Log(rgbasupport);
        #endregion

        config.APP_Path = Application.persistentDataPath;
        config.ASSERT_PATH = Application.streamingAssetsPath + "/android/";

        Global.APP_Path = config.APP_Path;
		Global.AF_PATH = config.AF_PATH;

        Global.ASSERT_PATH = config.ASSERT_PATH;
        Global.INTER_ASSET_PATH = config.INTER_ASSET_PATH;

		InterSource.StaticData.ASSET_PATH = Global.ASSERT_PATH;
		InterSource.StaticData.LOAD_AF_PATH = config.AF_PATH;


        // The format folder is appended after LOAD_AF_PATH is set, so it becomes the last segment
        // of the asset load path.
        InterSource.StaticData.LOAD_AF_PATH += rgbasupport;

		InterSource.StaticData.SavePath = Global.APP_Path;


        Global.TextureFormatMode = config.TextureFormatMode;
        Global.serverkey = config.serverkey;
        Global.platAsset = config.PlatAsset;

        Application.targetFrameRate = 60;
		
		mTimeInterval = new TimeInterval ();
		mTimeInterval.StartTime ();

        // The VDMOK event carries the DisplayMapData that starts every map load, through
        // processVDMOK.
        MsgDispatch.AddListener ((int)EVENTID.VDMOK, processVDMOK);
		MsgDispatch.AddListener((int)EVENTID.INTER_NPCTALKWINDOW, OnNpcTalkWindow);

        titleDefLoader.BeginLoadJson(this, null);
    }

    /// <summary>
    /// Expects param to be a Dictionary&lt;object, object&gt; with an int "windowid". Only window
    /// 18 is handled, and every other id is ignored.
    /// </summary>
    private void OnNpcTalkWindow(object param)
    {
        Dictionary<object, object> window = (System.Collections.Generic.Dictionary<object, object>)param;
        int windowid = (int)window["windowid"];
        switch (windowid)
        {
            case 18://骑宠，翅膀
                HandleMountWingLevel(param);
                break;
        }
    }

    /// <summary>
    /// Camera centre and half view size in pixels, shared statically so that the static isInMap can
    /// test against the latest camera. FixedUpdate and getMap write them.
    /// </summary>
    static int camX = 0;
    static int camY = 0;
    static int screenHalfW = 0;
    static int screenHalfH = 0;
    /// <summary>
    /// 翅膀等阶
    /// </summary>
    /// <param name="param"></param>
    private void HandleMountWingLevel(object param)
    {
        Dictionary<object, object> window = (System.Collections.Generic.Dictionary<object, object>)param;
        int talkid = (int)window["talkid"];
        string value = (string)window["msg"];
        // Keeps the text before the first '?', so "7?x" gives "7". A message that is empty or only
        // '?' leaves no entry, and a non-numeric one makes int.Parse throw.
        value = value.Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries)[0];
        switch (talkid)
        {
            case 5://翅膀
                characterWingLevel = int.Parse(value);
                // The unlock definitions are reloaded each time a new wing level arrives.
                newUnlockDefLoader.BeginLoadJson(this, null);
                break;
        }
    }

    /// <summary>
    /// Passed as the loader parameter of each tile request, so setMapItem knows where to place the
    /// tile and which map it belonged to.
    /// </summary>
    private struct MapItemInfo
    {
        public int i;
        public int j;
        public string mapName;
    }

	/// <summary>
	/// DisplayMap is set up before the local sizes, and both come before getMap starts, because
	/// getMap reads the sizes straight away.
	/// </summary>
	void processVDMOK (object param)
	{
		DisplayMap.TheInit ((InterSource.DisplayMapData)param);
		TheInit ((InterSource.DisplayMapData)param);
		StartCoroutine("getMap");
		initflag = 1;
	}
	
	void TheInit (InterSource.DisplayMapData data)
	{
		//每一次重置数据，防止地图数据不正确
		DisplayMap.mLogicWidth = mLogicWidth = data.mLogicWidth;
		DisplayMap.mLogicHeight = mLogicHeight = data.mLogicHeight;
		minMapWidth = data.mRealWidth;
		minMapHeight = data.mRealHeight;
		// Drawn size from the cell count. A logical width of 50 gives 50 * 48 = 2400 pixels.
		// minMapWidth keeps the data's own real width, which only getMap's first clamp and
		// setMinMap use.
		mMapRealWidth = mLogicWidth * mCellWidth;
		mMapRealHeight = mLogicHeight * mCellHeight;
	}
	
	public void DestroyTheEnd ()
	{
		// Stops the getMap polling loop. The map name is emptied so that tile callbacks still in
		// flight fail the name check in setMapItem.
		StopAllCoroutines();
		DisplayMap.mMapName = string.Empty;
		mLoadText = null;
		mBkMapList = null;
	}

    /// <summary>
    /// 创建地图连接点
    /// </summary>
    /// <param name="desname"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    public void CreateMapConn(string desname, int x, int y)
    {
        DisplayObjectConn mapConn = Instantiate(mMapconn) as DisplayObjectConn;
        mapConn.transform.parent = mMapItem;
        mapConn.SetMapConnData(desname, x, y);
    }

    /// <summary>
    /// Resets the map to an empty state. It stops tile polling, empties the load queues, and
    /// destroys everything under mMapItem, tiles and connection points alike. The small full-map
    /// object under mmsMapItem is kept and reused.
    /// </summary>
    public void CleanMap()
    {
        initflag = 0;
		StopAllCoroutines ();
		clearLoad ();
		DisplayMap.mMapName = string.Empty;

        List<GameObject> MapList = new List<GameObject>();
        foreach (Transform t in mMapItem.transform)
        {
            MapList.Add(t.gameObject);
        }
        for (int i = 0; i < MapList.Count; i++)
        {
            Destroy(MapList[i]);
            MapList[i] = null;
        }
        MapList.Clear();
        MapList = null;

        mBkMapList = null;
	}
	
	/// <summary>
	/// Waits until the mid layer and the target exist, so nothing runs before a map is ready.
	/// </summary>
	void FixedUpdate ()
	{
		if (DisplayMap.mLayerMid == null || DisplayMap.mTarget == null)
        {
			return;
        }
        // Each check window starts here. On the next steps both clocks are read, and the window is
        // judged once the timer reaches 10 seconds.
        if (checkflag)
        {
            gamestarttime = Time.realtimeSinceStartup;
            mTimeInterval.StartTime();
            gametime = 0;
            realtime = 0;
            checkflag = false;
        }
        else
        {
            gametime = Time.realtimeSinceStartup - gamestarttime;
            realtime = mTimeInterval.GetTime();
        }

        // Sends a ping about once per second of fixed-step time.
        waiguaTime += Time.fixedDeltaTime;
        if (waiguaTime > 1f)
        {
            Global.mInterClient.Ping(null, null);
            waiguaTime = 0;
        }
        
        if (realtime >= 10000)
        {
            
            // Example: the timer shows 10000 ms while gametime is 12.5 s, so the gap is 2500 >
            // 2000 and waigua rises. A second such window in a row sends INTER_SERVERERRORLOGIN
            // and turns off auto login. A window within 2000 ms resets the count.
            if (Math.Abs(realtime - (gametime * 1000)) > 2000)
            {
                waigua++;
                if (waigua > 1)
                {
					InterSource.Msgparam msg = new InterSource.Msgparam ();
					msg.msgType = (int)EVENTID.INTER_SERVERERRORLOGIN;
					Global.mUIReceive.SendMessage ("uiToui", msg);
                    DisplayMap.mIsAutoLogin = false;
                    waigua = 0;
                }
            }
            else
            {
                waigua = 0;
            }
            checkflag = true;
        }
        
        DisplayObjectPlayer displayObjectPlayer = null;
        // Objects are updated and drawn at most once every mNewUpdateGap milliseconds. Steps that
        // come sooner return before the object loop and before the camera moves.
        int time = (int)(Time.time * 1000);
        
		if (time - lastFlashTime < DisplayMap.mTarget.mNewUpdateGap)
        {
			return;
		}

        lastFlashTime = time;
        
        List<DisplayPixesObject> objs = DisplayMap.mLayerMid.mObjs;
        DisplayMap.mSceneCharactersNum = 0;
        // Walks the mid layer from its end. mSceneCharactersNum counts only type 501 objects that
        // updated and are in view. Type 503 is skipped entirely, and every other type is cast to
        // DisplayObjectPlayer.
        for (int j = objs.Count - 1; j >= 0; j--)
        {
            int objectType = objs[j].mObjectType;
            switch (objectType)
            {
                case 501://主角
                    
                    displayObjectPlayer = (DisplayObjectPlayer)objs[j];
                    if (displayObjectPlayer.ObjUpdate(time))
                    {
                        if (isInMap(displayObjectPlayer.mPixelPositionX, displayObjectPlayer.mPixelPositionY))
                        {
                            DisplayMap.mSceneCharactersNum++;
                            displayObjectPlayer.render();
                        }
                    }
                    break;
                case 502://玩家
                    
                    displayObjectPlayer = (DisplayObjectPlayer)objs[j];
                    if (displayObjectPlayer.ObjUpdate(time))
                    {
                        if (isInMap(displayObjectPlayer.mPixelPositionX, displayObjectPlayer.mPixelPositionY))
                        {
                            displayObjectPlayer.render();
                        }
                    }

                    break;
                case 503://NPC
                    
                    break;
                default:
                    
                    displayObjectPlayer = (DisplayObjectPlayer)objs[j];
					if (displayObjectPlayer.ObjUpdate(time)) {
                        if (isInMap(displayObjectPlayer.mPixelPositionX, displayObjectPlayer.mPixelPositionY))
                        {
                            displayObjectPlayer.render();
                        }
					}
                    break;
            }
        }

		// While mMapLodingEnterMap is set, the camera stays where getMap put it.
		if (!mMapLodingEnterMap) {
			// The camera aims half a cell to the right of the target and 16 + 8 pixels above it.
			camX = DisplayMap.mTarget.mPixelPositionX + mCellWidth / 2;
			camY = DisplayMap.mTarget.mPixelPositionY - 16 - mCellHeight / 4;
			
			cameraSize = Camera.main.orthographicSize;
			screenHalfW = (int)(DisplayMap.mWidth * cameraSize);
			screenHalfH = (int)(DisplayMap.mHeight * cameraSize);
			if (camX < screenHalfW) {
				camX = screenHalfW;
			}
			if (camY < screenHalfH) {
				camY = screenHalfH;
			}
			
			// A map narrower than the view is centred: a 960-pixel map with screenHalfW 600 gets
			// camX 480. Otherwise camX is clamped to the range from screenHalfW to mMapRealWidth -
			// screenHalfW.
			if (mMapRealWidth < screenHalfW * 2) {
				camX = mMapRealWidth / 2;
			} else {
				if (camX > mMapRealWidth - screenHalfW) {
					camX = mMapRealWidth - screenHalfW;
				}
			}
			if (mMapRealHeight < screenHalfH * 2) {
				camY = mMapRealHeight / 2;
			} else {
				if (camY > mMapRealHeight - screenHalfH) {
					camY = mMapRealHeight - screenHalfH;
				}
			}
			
			transform.localPosition = new Vector3 (camX, -camY, transform.localPosition.z);
			if(DisplayMap.mTarget != null && littleMapCamera != null)
			{
				littleMapCamera.transform.localPosition = new Vector3 (camX, -camY, littleMapCamera.transform.localPosition.z);
				littleMapCamera.UpdateCharacterShow();
			}
		}
	}
	
	/// <summary>
	/// Cycles the attack target among objects of the given type near the player. A new type resets
	/// the cycle, and type 502 also includes 504. Each call picks the nearest in-range candidate
	/// not yet picked. When every candidate was picked before, it takes the last one seen in the
	/// loop and restarts the history.
	/// </summary>
	public void ChangeRangeTarget (int type)
	{
		//重新设置范围类型
		if (!mRangeType.Contains (type)) {
			mRangeType [0] = type;
			if (type == 502) {
				mRangeType [1] = 504;
			} else {
				mRangeType [1] = -1;
			}
			
			mRangeMapPlayerList.Clear ();
		}  
		
		if (DisplayMap.mLayerMid == null || DisplayMap.mTarget == null) {
			return;
		}
		
		DisplayObjectPlayer dop;
		List<DisplayPixesObject> objs = DisplayMap.mLayerMid.mObjs;
		List<DisplayObjectPlayer> mapPlayerList = new List<DisplayObjectPlayer> (); 
		UInt32[] array = mRangeMapPlayerList.Keys.ToArray ();
		DisplayObjectPlayer lastTargetPlayer = null;
		DisplayMap.mSceneCharactersNum = 0;

		for (int j = objs.Count -1; j >= 0; j--) {
			// Candidates must not be main slaves, must pass CheckAttackModle, must lie within 10
			// by 10 cells of the target, and must not be in state 7.
			if (mRangeType.Contains (objs [j].mObjectType) && objs [j].mIsMainSlave == false) {
				dop = (DisplayObjectPlayer)objs [j];
				if(CheckAttackModle(dop) == false)
				{
					continue;
				}
				// The candidate's position gets the same offset the camera applies to the target,
				// and it is compared with the target's raw position, within 480 by 320 pixels.
				if (CheckPlayerMap (10, 10, dop.mPixelPositionX + mCellWidth / 2, dop.mPixelPositionY - 16 - mCellHeight / 4) && dop.mState != 7) {
					int index = Array.IndexOf (array, dop.mParam);
					if (index != -1) {
						// A zero marks an id that is still in range, so the cleanup loop below
						// keeps it. Ids left non-zero belong to targets that left range and are
						// dropped from the history.
						array [index] = 0;
					} else {
						mapPlayerList.Add (dop);
					}
					lastTargetPlayer = dop;
				}
			}
		}
		//清除无效对象
		for (int i = 0; i < array.Length; i++) {
			if (array [i] != 0) {
				mRangeMapPlayerList.Remove (array [i]);
			}
		}
        // The previous target's name and HP bar are hidden before a new one is chosen.
        if (DisplayMap.mTarget.AttackTarget != null)
        { 
            var playerinfo = (DisplayObjectPlayer)DisplayMap.mTarget.AttackTarget;
            if (playerinfo != null)
            {
                playerinfo.ShowName_Hp = false;
                playerinfo.SetHP(playerinfo.mCurHp, playerinfo.mMaxHp);
                DisplayMap.mLastFindTargetName = playerinfo.mName;
                DisplayMap.mLastFindTargetID = playerinfo.mParam;
            }
        }

        DisplayObjectPlayer show;
        Vector2 tempPlayerPos = Vector2.zero;
        Vector2 tempPos = Vector2.zero;
        Vector2 mtargetpos = new Vector2(DisplayMap.mTarget.mPixelPositionX, DisplayMap.mTarget.mPixelPositionY);
        if (mapPlayerList.Count > 0) {
            show = mapPlayerList[0];
            tempPlayerPos.x = mapPlayerList[0].mPixelPositionX;
            tempPlayerPos.y = mapPlayerList[0].mPixelPositionY;

            // Index 0 is the starting choice, so the loop stops at 1. A later candidate wins only
            // when it is strictly closer.
            for (int i = mapPlayerList.Count - 1; i > 0; i--) {
                tempPos.x = mapPlayerList[i].mPixelPositionX;
                tempPos.y = mapPlayerList[i].mPixelPositionY;
                if (Vector2.Distance(mtargetpos, tempPos) < Vector2.Distance(mtargetpos, tempPlayerPos)) {
                    tempPlayerPos = tempPos;
                    show = mapPlayerList[i];
                }
            }
        
			//仅选中人物类型需要提示UI
			if (mRangeType.Contains (501)) {
				Msgparam msg = new Msgparam ();
				msg.msgType = (int)EVENTID.INTER_CUSTOMTOUI_GETOTHERPLAYERINFO;
				msg.param = show.mParam;
				Global.mUIReceive.SendMessage ("uiToui", msg);            
            }

            show.ShowName_Hp = true;
            show.SetHP(show.mCurHp, show.mMaxHp);
            DisplayMap.mTarget.AttackTarget = show;
            DisplayMap.mLastFindTargetName = show.mName;
            DisplayMap.mLastFindTargetID = show.mParam;

            if (!mRangeMapPlayerList.ContainsKey(show.mParam))
            {
                mRangeMapPlayerList.Add(show.mParam, show);
            }
        }
        else if(lastTargetPlayer != null)
		{
			//仅选中人物类型需要提示UI
			if (mRangeType.Contains (501)) {
				Msgparam msg = new Msgparam ();
				msg.msgType = (int)EVENTID.INTER_CUSTOMTOUI_GETOTHERPLAYERINFO;
				msg.param = lastTargetPlayer.mParam;
				Global.mUIReceive.SendMessage ("uiToui", msg);            
            }
			
			lastTargetPlayer.ShowName_Hp = true;
			lastTargetPlayer.SetHP (lastTargetPlayer.mCurHp, lastTargetPlayer.mMaxHp);
			DisplayMap.mTarget.AttackTarget = lastTargetPlayer;
			DisplayMap.mLastFindTargetName = lastTargetPlayer.mName;
			DisplayMap.mLastFindTargetID = lastTargetPlayer.mParam;
            // The history is cleared before adding, so the next call starts a new cycle from this
            // target.
            mRangeMapPlayerList.Clear();
            if (!mRangeMapPlayerList.ContainsKey(lastTargetPlayer.mParam))
            {
                mRangeMapPlayerList.Add(lastTargetPlayer.mParam, lastTargetPlayer);
			}
		}

        // No target was found, or the current target's type is not a range type: the player gets
        // an alert and the tab effect plays.
        if (DisplayMap.mTarget.AttackTarget == null || !mRangeType.Contains(DisplayMap.mTarget.AttackTarget.mObjectType))
        {
			if(mRangeType.Contains (501))
			{
				Global.Alert("当前没有可选人物。");
			} 
			else
			{
				Global.Alert("当前没有可选怪物。");
			}
            DisplayMap.mTarget.mTabEffect.PlayEffect();
        }

		//对象回收
		mapPlayerList.Clear ();
		mapPlayerList = null;
	}
	
	/// <summary>
	/// Returns false when the object has no ghost entry, or when the player's attack mode excludes
	/// it. GROUP excludes the same group, GUILD excludes the same guild when both titles are above
	/// NIGHTONGLE_LEADER, KILL excludes PK values below white, and ASSISTANTTEAM excludes the same
	/// named team. PEACE, TEAM and any other mode allow it.
	/// </summary>
	bool CheckAttackModle(DisplayObjectPlayer target)
	{
		InterGhost ig = null;
		// The ghost table is read under a lock on itself, and the lookup is keyed by mParam as a
		// string.
		lock(Global.mInterClient.mMap.mGhosts)
		{
			if(Global.mInterClient.mMap.mGhosts.ContainsKey(target.mParam.ToString()))
			{
				ig = Global.mInterClient.mMap.mGhosts[target.mParam.ToString()];
			}
		}
		if(ig == null)
		{
			return false;
		}
		switch(Global.mInterClient.mMainCharacter.mAttackMode)
		{
		case Championship.PEACE:
			break;
		case Championship.TEAM:
			break;
		case Championship.GROUP:
			if(Global.mInterClient.mMainCharacter.mGroupID > 0 && ig.mGroupID == Global.mInterClient.mMainCharacter.mGroupID)
			{
				return false;
			}
			break;
		case Championship.GUILD:
			if(ig.mGuildName.Length > 0 && ig.mGuildTitle > GuildMessage.NIGHTONGLE_LEADER && Global.mInterClient.mMainCharacter.mGuildTitle > GuildMessage.NIGHTONGLE_LEADER 
			   && Global.mInterClient.mMainCharacter.mGuildName.Length > 0 && Global.mInterClient.mMainCharacter.mGuildName == ig.mGuildName)
			{
				return false;
			}
			break;
		case Championship.KILL:
			if (ig.mPKValue < PlayerMessage.PLAYER_PKTYPE_WHITE)
			{
				return false;
			}
			break;
		case Championship.ASSISTANTTEAM:
			if(Global.mInterClient.mMainCharacter.mTeamID > 0 && ig.mTeamID == Global.mInterClient.mMainCharacter.mTeamID && ig.mTeamName.Length > 0 )
			{

				return false;
			}
			break;
		}
		return true;
	}

	/// <summary>
	/// True only if the object has a ghost entry, the player has a team id above 0, and both team
	/// ids are equal.
	/// </summary>
	public static bool IsSameTeam(DisplayObjectPlayer target)
	{
		InterGhost ig = null;

		lock (Global.mInterClient.mMap.mGhosts)
		{
			if (Global.mInterClient.mMap.mGhosts.ContainsKey(target.mParam.ToString()))
			{
				ig = Global.mInterClient.mMap.mGhosts[target.mParam.ToString()];
			}
		}

		if (ig == null)
			return false;

		if (Global.mInterClient.mMainCharacter.mTeamID <= 0)
			return false;

		if (ig.mTeamID != Global.mInterClient.mMainCharacter.mTeamID)
		{
			return false;
		}

		return true;
	}

    /// <summary>
    /// Uses the camera values from the last FixedUpdate or getMap. The test is strict, so a point
    /// exactly screenHalfW from the centre is outside.
    /// </summary>
    public static bool isInMap(int x, int y)
	{
		if(Math.Abs(x - camX) < screenHalfW && Math.Abs(y - camY ) < screenHalfH){
			return true;
		}else{
			return false;
		}
	}
	
	/// <summary>
	/// Box test around the player's own target position. Range 10 means within 480 pixels
	/// horizontally and 320 pixels vertically. DisplayMap.mTarget must not be null.
	/// </summary>
	public static bool CheckPlayerMap (int Range_x, int Range_y, int Player_x, int Player_y) {
		int target_x = DisplayMap.mTarget.mPixelPositionX;
		int target_y = DisplayMap.mTarget.mPixelPositionY;
		
		if (Math.Abs (Player_x - target_x) < Range_x * mCellWidth && Math.Abs (Player_y - target_y) < Range_y * mCellHeight) {
			return true;
		} else {
			return false;
		}
	}

	public void setMinMap () { 
		// If the "mm/" texture for the map cannot be made, the existing small map is left
		// unchanged.
		Texture texture = Global.TextAssetToTexture("mm/" + DisplayMap.mMapName);
		if(texture != null){
            if (mmsMap == null)
            {
                mmsMap = Instantiate(mMap) as MmsMap;
                mmsMap.transform.parent = mmsMapItem;
            }
            mmsMap.SetTexture (texture);
			// The quad is centred, so it is placed at half its size to put its corner at the
			// origin. It is scaled to the full real size, at depth 25 behind the tiles.
			mmsMap.transform.localPosition = new Vector3 (minMapWidth / 2, -minMapHeight / 2, 25);
			mmsMap.transform.localScale = new Vector3 (minMapWidth, minMapHeight, 1);
		}
	}

	/// <summary>
	/// Loader callback for one tile. A result that arrives after the map has changed or been
	/// cleaned fails the name check and is dropped. Example: a 256-pixel tile at i 2, j 1 is
	/// centred at (640, -384). Edge tiles can be smaller, and their own size sets the offset.
	/// </summary>
	public void setMapItem (object retVal, object param) {
		MapItemInfo mapItemInfo = (MapItemInfo)param;
		if (retVal != null && DisplayMap.mMapName == mapItemInfo.mapName) {
			MmsMap mmsmap = Instantiate (mMap) as MmsMap;
			mmsmap.transform.parent = mMapItem;
			Texture texture = retVal as Texture;
			texture.wrapMode = TextureWrapMode.Clamp;
            texture.filterMode = FilterMode.Bilinear;
			mmsmap.SetTexture (texture);
			mmsmap.transform.localPosition = new Vector3 (mapItemInfo.i * mapMax + texture.width / 2, -mapItemInfo.j * mapMax - texture.height / 2, -0.1f);
			mmsmap.transform.localScale = new Vector3 (texture.width, texture.height, 1);
		}
	}

	void clearLoad () {
		Loader.Instance.ClearQueue (1);
		Loader.Instance.ClearQueue (6);
		Loader.Instance.ClearQueue (4);
		Loader.Instance.ClearQueue (3);
		Loader.Instance.ClearAllManaged (false);
	}
	
	/// <summary>
	/// Runs once per map load. It sets the map UI, puts the camera on the focus point, requests the
	/// first tile, schedules CloseLoading, and then polls every 0.5 s for tiles around the target.
	/// </summary>
	IEnumerator getMap () {
        //地图加载完
        FunPreNotice.Refresh();

        string mapName = Global.mInterClient.mMap.mName;
		_LeftTopController._UIMsgReceive.littleMap.Label_MapName.text = mapName;
        SetRightTopIconAndHook();
        
        if (CheckNeedLeaveButton())
        {
            _LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(true);
        }
        else
        {
            _LeftTopController._UIMsgReceive.littleMap.mLeaveButton.SetActive(false);
        }

        if (CheckNeedNavigate())
        {
            HookController.fubenNavigate.NeedNavigate();
        }
        else
        {
            HookController.fubenNavigate.NoNavigate();
        }

		setMinMap ();
		camX = DisplayMap.mFocusX;
		camY = DisplayMap.mFocusY;
		cameraSize = Camera.main.orthographicSize;
		screenHalfW = (int)(DisplayMap.mWidth * cameraSize);
		screenHalfH = (int)(DisplayMap.mHeight * cameraSize);

		if (camX < screenHalfW) {
			camX = screenHalfW;
		}
		if (camY < screenHalfH) {
			camY = screenHalfH;
		}
		// This first clamp uses the real size from the map data, not the cell-derived size that
		// FixedUpdate clamps against.
		if (camX > minMapWidth - screenHalfW) {
			camX = minMapWidth - screenHalfW;
		}
		if (camY > minMapHeight - screenHalfH) {
			camY = minMapHeight - screenHalfH;
		}

		gameObject.transform.localPosition = new Vector3(camX, -camY, gameObject.transform.localPosition.z);
		
		// Tile counts from the pixel size. A width of 4800 gives (4800 + 252) / 256 = 19 columns.
		int maxWidth = (mMapRealWidth + mapMax - 4) / mapMax;
		int maxHeight = (mMapRealHeight + mapMax - 4) / mapMax;

		// Load radius in tiles per axis. A view width of 960 gives 960 / 256 + 1 = 4.
		int rx = DisplayMap.mWidth / mapMax + 1;
		int ry = DisplayMap.mHeight / mapMax + 1;
		mBkMapList = new int[maxWidth, maxHeight];
		mBkMapList.Initialize ();
		// Tile that holds the focus point. It is requested first.
		int cx = DisplayMap.mFocusX / mapMax;
		int cy = DisplayMap.mFocusY / mapMax;
		AddMapItemLoad (maxWidth, maxHeight, cx, cy);
		float waittime = 0f;
		if (!isingame)
        {
			waittime = _LeftTopController._UIMsgReceive.LoginLoadingTime;
		}
		// CloseLoading runs after the login loading time on the first entry and right away when
		// already in game. The polling loop below keeps going regardless.
		Invoke ("CloseLoading", waittime);

		while (true) {
			yield return new WaitForSeconds (0.5f);
			if (DisplayMap.mTarget != null) {
				cx = DisplayMap.mTarget.mPixelPositionX / mapMax;
				cy = DisplayMap.mTarget.mPixelPositionY / mapMax;
			}
			int r = 1;
			// Rings grow from radius 1, so nearer tiles are asked for first. Cells beyond rx or ry
			// on either axis are skipped. Inner cells seen again in larger rings are already
			// marked 1, so AddMapItemLoad ignores them.
			while (r <= Mathf.Max (rx, ry)) {
				for (int m = cx - r; m <= cx + r; m++) {
					for (int n = cy - r; n <= cy + r; n++) {
						if (m > cx + rx || m < cx - rx) {
							continue;
						}
						if (n > cy + ry || n < cy - ry) {
							continue;
						}
						AddMapItemLoad (maxWidth, maxHeight, m, n);
					}
				}
				r++;
			}
		}
    }

    /// <summary>
    /// Requests one tile only if it lies inside the grid and still has state 0. When mBkMapList is
    /// null, the read throws, a becomes -1, and nothing is requested.
    /// </summary>
    void AddMapItemLoad (int maxWidth, int maxHeight, int i, int j)
    {
        if (i >= 0 && i < maxWidth && j >= 0 && j < maxHeight)
        {
            int a = -1;
            try
            {
                a = mBkMapList[i, j];
            }
            catch
            {
                a = -1;
            }
            if (a == 0)
            {
                string path;
                bool need = false;
				string serverRes = Global.serverRes;
                // "xhc" tiles load from local streaming assets and are not saved. "huanggong"
                // loads from the "huanggong1" folder but keeps the "huanggong" file names. All
                // other maps load from the server path and are saved to disk.
                if (DisplayMap.mMapName == "xhc")
                {
                    path = Global.ASSERT_PATH + "af/map/" + DisplayMap.mMapName + "/" + GetMapXYUrl(i, j);                 
                }
                else if (DisplayMap.mMapName == "huanggong")
                {
                    path = serverRes + Global.INTER_ASSET_PATH + "af/map/huanggong1/" + GetMapXYUrl(i, j);
                    need = true;
                }
                else
                {
                    path = serverRes + Global.INTER_ASSET_PATH + "af/map/" + DisplayMap.mMapName + "/" + GetMapXYUrl(i, j);
                    need = true;
                }
                // The tile is marked before the request, so later polls do not ask for it again.
                // Nothing shown here resets it to 0.
                mBkMapList[i, j] = 1;
                MapItemInfo mapItemInfo;
                mapItemInfo.i = i;
                mapItemInfo.j = j;
                mapItemInfo.mapName = DisplayMap.mMapName;
                LoadInfo loadInfo = new LoadInfo(path, WWWEnum.IMAGE, 4);
                loadInfo.Callback = new LoadCallback(setMapItem);
                loadInfo.IsSaveFile = need;
                loadInfo.NeedDecode = true;
                loadInfo.Param = mapItemInfo;
                Loader.Instance.Load(loadInfo);
            }
        }
    }

    string GetMapXYUrl(int i, int j)
    {
        // Row comes before column. Map "abc" with i 3 and j 5 gives "abc_5_3.af".
        return (DisplayMap.mMapName + "_" + j + "_" + i + ".af");
    }

    /// <summary>
    /// Frees unused assets and runs GC, then finishes the load. With no client, it sends the
    /// error-login message and returns without setting initflag to 2. On a map change, it closes
    /// the changing UI and enables hotkeys unless the target is in state 7. Otherwise, on entering
    /// the game, it shows the game panels.
    /// </summary>
    public void CloseLoading () {
        Resources.UnloadUnusedAssets();
        GC.Collect(0, GCCollectionMode.Optimized);
        GC.Collect(1, GCCollectionMode.Optimized);
        GC.Collect(2, GCCollectionMode.Optimized);
        if (Global.mInterClient == null)
        {
            InterSource.Msgparam msg = new InterSource.Msgparam();
            msg.msgType = (int)EVENTID.INTER_SERVERERRORLOGIN;
            Global.mUIReceive.SendMessage("uiToui", msg);
            DisplayMap.mIsAutoLogin = false;
            return;
        }
        if (DisplayMap.ChangeMapLoading)
        {
            DisplayMap.ChangeMapLoading = false;

            InterSource.Msgparam msg = new InterSource.Msgparam();
            msg.msgType = (int)EVENTID.INTER_UI_CLOSECHANGING;
            Global.uiMsgReceive.uiToui(msg);
            if (DisplayMap.mTarget != null && DisplayMap.mTarget.mState != 7)
            {
                Global.uiMsgReceive.mHotKey.OpenHotkey = true;
            }
            else
            {
                Global.uiMsgReceive.mHotKey.OpenHotkey = false;
            }
        }
        else
        {
            Global.uiMsgReceive.CloseAllLoginPanel();
			_LoginController.HideStaticBG();
			GamePanelController.couldShow = true;

			InterSource.Msgparam msg = new InterSource.Msgparam ();
			msg.msgType = (int)EVENTID.INTER_UI_ENTERGAME;
			Global.mUIReceive.SendMessage ("uiToui", msg);
            // On the first entry into a map whose file contains "xhc", the small map, chat and
            // game panel are hidden, the main panel is set almost invisible, and the teleport
            // window opens. Otherwise all of them are shown at full alpha.
            if (DisplayMap.mIsFirstInGame && Global.mInterClient.mMap.mMapFile.Contains("xhc"))
            {
                if (Global.uiMsgReceive.littleMap.gameObject.activeSelf)
                {
                    Global.uiMsgReceive.littleMap.gameObject.SetActive(false);
                }
                if (Global.uiMsgReceive._ChatMessage.gameObject.activeSelf)
                {
                    Global.uiMsgReceive._ChatMessage.gameObject.SetActive(false);
                }
                if (Global.uiMsgReceive._GamePanelController.gameObject.activeSelf)
                {
                    Global.uiMsgReceive._GamePanelController.gameObject.SetActive(false);
                }
                Global.uiMsgReceive.mMainPanel.alpha = 0.001f;
                msg.msgType = (int)EVENTID.INTER_UI_SHOWTELEPORTWINDOW;
                Global.mUIReceive.SendMessage("uiToui", msg);
            }
            else
            {
                if (!Global.uiMsgReceive.littleMap.gameObject.activeSelf)
                {
                    Global.uiMsgReceive.littleMap.gameObject.SetActive(true);
                }
                if (!Global.uiMsgReceive._ChatMessage.gameObject.activeSelf)
                {
                    Global.uiMsgReceive._ChatMessage.gameObject.SetActive(true);

                }
                if (!Global.uiMsgReceive._GamePanelController.gameObject.activeSelf)
                {
                    Global.uiMsgReceive._GamePanelController.gameObject.SetActive(true);
                }
                Global.uiMsgReceive.mMainPanel.alpha = 1f;
            }
            if (DisplayMap.ChangeCameraSize)
            {
                LoginController.startChange = true;
            }
            // AutoDoTask is cleared only once the XmlDataParse component is found and started, so
            // the request stays pending otherwise.
            if (AutoDoTask)
            {
                XmlDataParse qsq = GameObject.Find("Game").GetComponent<XmlDataParse>();
                if (qsq != null)
                {
                    qsq.StartToGetTask();
                    AutoDoTask = false;
                }
            }
            Global.mUIReceive.GetComponent<UIMsgReceive>()._GamePanelController.experiencePanel.ExpSizeChange();
            isingame = true;
            Global.uiMsgReceive._HDTSController.InitStart();
            Global.uiMsgReceive.mHotKey.OpenHotkey = true;
        }

		initflag = 2; 
    }

    bool CheckNeedLeaveButton()
    {
        return CheckImpl(mapNeedLeaveButton);
    }
    bool CheckNeedNavigate()
    {
        return CheckImpl(mapNeedNavigate);
    }

    /// <summary>
    /// Substring test against the map id. The entry "fb" also matches ids such as "jyfb" or "fb3".
    /// </summary>
    bool CheckImpl(string[] maps)
    {
        string mapId = Global.mInterClient.mMap.mMap_ID;
        foreach (var item in maps)
        {
            if (mapId.Contains(item))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Starts the hook controller when the map id contains any entry of mapNeedAutoHook. Nothing is
    /// switched off when none matches.
    /// </summary>
    void SetRightTopIconAndHook()
    {
        bool islannuan = false;
        string mapId = Global.mInterClient.mMap.mMap_ID;
        foreach (var item in mapNeedAutoHook)
        {
            if (mapId.Contains(item))
            {
                islannuan = true;
                break;
            }
        }
        if (islannuan)
        {
            _LeftTopController._UIMsgReceive._gameMsgReceive._hookController.Hook();
        }
    }

    /// <summary>
    /// Starts both definition loads together. Each callback passes its list to the client only if a
    /// client exists when that load ends.
    /// </summary>
    public void BeginLoadDefJson()
    {
        lingHunSuoLianDefLoader.BeginLoadJson(this, OnLingHunSuoLianLoadOver);
        lingHunSuoLianMaxDefLoader.BeginLoadJson(this, OnLingHunSuoLianMaxLoadOver);
    }

    private void OnLingHunSuoLianLoadOver()
    {
        if (Global.mInterClient != null)
        {
            Global.mInterClient.SetLingHunSuoLianDefList(lingHunSuoLianDefLoader.GetList());
        }
    }

    private void OnLingHunSuoLianMaxLoadOver()
    {
        if (Global.mInterClient != null)
        {
            Global.mInterClient.SetLingHunSuoLianMaxDefList(lingHunSuoLianMaxDefLoader.GetList());
        }
    }
}
