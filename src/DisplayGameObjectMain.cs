/*
 * Drives the locally controlled player on the tile map. It moves the player toward tile targets
 * along A* paths one slow-walk step at a time, follows another object, picks and attacks targets,
 * and sends moves and skills to the server through Global.mInterClient. Goto, GotoSlow and Follow
 * only record a target and flags. The stepping happens in UpdateActionEnd, which DoAction calls
 * when the state returns to free: DoFollow refreshes the finding target, then DoFindRoad advances
 * along mAStarArray. Much of the shared state lives in static fields on DisplayMap, such as the
 * auto-fight state, last target names and the map-crossing point list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AFEngine;
using InterSource;
using InterMsg;

public class DisplayGameObjectMain : DisplayObjectPlayer
{
	/// <summary>
	/// While true, a tile target is pending in mFindingTargetX/Y and mFindingRange, for DoFindRoad
	/// to consume; StopGoto puts all four back to false, -1, -1 and 2.
	/// </summary>
	private bool mFinding;
	private int mFindingTargetX = -1;
	private int mFindingTargetY = -1;
	/// <summary>
	/// Compared with the squared Euclidean distance, not a tile count: the default 2 ends a goto
	/// one diagonal step away (1²+1²=2), while 0 needs exact arrival.
	/// </summary>
	private int mFindingRange = 2;
	private bool mAStarFinding;
	/// <summary>
	/// Path returned by DisplayMap.FindRoad; mAStarFinding marks it as in use, and
	/// StopAStarFindRoad empties this same list.
	/// </summary>
	public List<Vector2> mAStarArray;
	private int mAStarLastX;
	private int mAStarLastY;
	private bool mFollowing;
	/// <summary>
	/// Follow tolerance measured per axis in tiles, unlike mFindingRange; StopFollow restores it to
	/// 1.
	/// </summary>
	private int mFollowRange = 1;
	private DisplayPixesObject mFollowTarget;
	private bool mTurning;
	private int mTurnTargetDir;
	private Texture2D mBiGotoTarget1;
	private Texture2D mBiGotoTarget2;
	private Texture2D mBiGotoTarget3;
	private Texture2D mBiTarget1;
	private Texture2D mBiTarget2;
	private Texture2D mBiTarget3;
	/// <summary>
	/// When set, CheckCiSha lets following stop at exactly two tiles straight or diagonally from
	/// the target.
	/// </summary>
	private bool mCiShaOpen;
	private Texture mBiAutoBD;
	public bool mShowAutoFight;
	public bool mShowAutoFind;
	InterSource.VDD autoVDD;
	private DisplayPixesObject mAttackTarget;
	public HookController _hookController;
	private XmlDataParse _xmlDataParse;
	public bool FindRoadAttack;
	/// <summary>
	/// Seconds spent moving while auto-fight or a single attack is active; Update divides deltaTime
	/// by timeScale so the count does not depend on time scaling.
	/// </summary>
	public float attackTime = 0;
	/// <summary>
	/// Keeps ChangeLastTarget from being started again on each frame while there is no target.
	/// </summary>
	private bool mLastTargetTimeBool;
	public int mPlantMaxHP; //副本采集器最大血量
	public int mPlantCurHP; //副本采集器血量
	/// <summary>
	/// Reset to 0 by both StopGoto and StopFollow.
	/// </summary>
	public int mAutoFindByWalk;
	public TabEffect mTabEffect;
	private GameMsgReceive mGameMsg;

	public DisplayGameObjectMain ()
	{
	}

	public DisplayPixesObject AttackTarget {
		get {
			return this.mAttackTarget;
		}
		// Restores the old target's name/HP display first, then either attaches the shared target
		// ring to the new target or detaches and hides it when the value is null.
		set {
			
			// Records that the previous target had object type 501, so that clearing the target
			// can also collapse the little map panel.
			bool attOtherPlayer = false;
			if (this.mAttackTarget != null) {
				DisplayObjectPlayer currentTarget = (DisplayObjectPlayer)mAttackTarget;
				if (currentTarget != null) {
					if (currentTarget.mObjectType == 502 || currentTarget.mObjectType == 501) {
						currentTarget.ShowName_Hp = false;
						currentTarget.SetHP (currentTarget.mCurHp, currentTarget.mMaxHp);
					}
				}
				if (currentTarget.mObjectType == 501) {
					attOtherPlayer = true;
				}
			}
			this.mAttackTarget = value;
			// Lazily taken from Global.uiMsgReceive, because this setter can run before Start
			// assigns the field.
			if (_xmlDataParse == null) {
				_xmlDataParse = Global.uiMsgReceive._xmlDataParse;
			}
			if (value != null) {
				
				// Parenting the ring to the target makes it move with the target; the local offset
				// is fixed relative to the target's transform.
				_xmlDataParse.TargetRingObj.transform.parent = mAttackTarget.gameObject.transform;
				_xmlDataParse.TargetRingObj.transform.localPosition = new Vector3 (21, -19, 0);
				_xmlDataParse.TargetRingObj.SetActive (true);
				
				DisplayObjectPlayer currentTarget = (DisplayObjectPlayer)mAttackTarget;
				if (currentTarget.mObjectType == 501) {
					// Only type 501 targets pass their mParam to OplayerS.loadMsg.
					Global.uiMsgReceive.OplayerS.loadMsg (value.mParam);
				}
				_xmlDataParse.ShowName_hp (false, value);
				
				
					
				if (currentTarget != null) {
					if (currentTarget.mObjectType == 502 || currentTarget.mObjectType == 501) {
						currentTarget.ShowName_Hp = true;
						currentTarget.SetHP (currentTarget.mCurHp, currentTarget.mMaxHp);
					}
				}
			} else {
				// The ring goes back under the XmlDataParse object with its scale reset before it
				// is hidden, so it is not destroyed with a departing target.
				_xmlDataParse.TargetRingObj.transform.parent = _xmlDataParse.gameObject.transform;
				_xmlDataParse.TargetRingObj.transform.localScale = new Vector3 (100, 100, 1);
				_xmlDataParse.TargetRingObj.SetActive (false);
				
				Global.uiMsgReceive.OplayerS.OpenOtherPlayer (false, true);
				
				// Picks up the map panel only when the right-top view is off and the target just
				// cleared was type 501.
				if (Global.uiMsgReceive.littleMap.ShowRightTop == false  && attOtherPlayer == true) {
					Global.uiMsgReceive.littleMap.PickUpMapPanel ();
				}
			}
		}
	}
	// Use this for initialization
	override protected void Start ()
	{
		// SetStartSkill runs one second after start through Invoke, which needs the method name as
		// a string.
		mFollowing = false;
		mDispatchEvent = true;
		this.Invoke ("SetStartSkill", 1);
		// All three components are looked up on the scene object named "Game".
		_hookController = GameObject.Find ("Game").GetComponent<HookController> ();
		_xmlDataParse = GameObject.Find ("Game").GetComponent<XmlDataParse> ();
		mGameMsg = GameObject.Find ("Game").GetComponent<GameMsgReceive> ();
		SetMainPlayerTitle ();
		// Jobs other than the three listed keep the direction sprite they already have.
		switch (Global.mInterClient.mMainCharacter.mJob) {
		case IDCode.ACCOUNT_JOB_SOLDIER:
			mPlayerDirSprite.SetSprite ("PlayerDir_Soldier");
			break;
		case IDCode.ACCOUNT_JOB_MAGE:
			mPlayerDirSprite.SetSprite ("PlayerDir_Master");
			break;
		case IDCode.ACCOUNT_JOB_MONK:
			mPlayerDirSprite.SetSprite ("PlayerDir_Priest");
			break;
		}
		// base.Start runs last, after the title and the direction sprite are set.
		base.Start ();
	}

	private void DebugDress ()
	{
		// Applies debugDressId to dress slot 0 only when it is nonzero.
		if (debugDressId != 0) {
			Dress (0, debugDressId);
		}
	}

	/// <summary>
	/// StartSetTitle turns on the title animation in Update; FreshTitleTime and TitleIndex are its
	/// timer and frame counter.
	/// </summary>
	private bool StartSetTitle = false;
	private float FreshTitleTime = 0;
	private int TitleIndex = 0;
	// Update is called once per frame
	void Update ()
	{
		// Once 2 seconds of moving have built up, a type 502 target not in state 7 and within one
		// tile on both axes stops the goto and asks DisplayMap for a new target. Example: player
		// (10,10), target (11,9), |dx|=1, |dy|=1, so it stops. Any state other than 1 or 2 resets
		// the timer. Otherwise it stays at 2 or more, and the check repeats every frame.
		if (DisplayMap.mAutoFightState != IDCode.COMMON_AUTO_FIGHT_STOP || DisplayMap.mOneAttack == true) {
			if (mState == 2 || mState == 1) {
				if (attackTime < 2) {
					attackTime += UnityEngine.Time.deltaTime / UnityEngine.Time.timeScale;
				} else {
					if (AttackTarget != null) {
						DisplayObjectPlayer attTarget = AttackTarget as DisplayObjectPlayer;
						if (attTarget != null) {
							if (attTarget.mObjectType == 502 && attTarget.mState != 7 && Mathf.Abs (mLogicPositionX - attTarget.mLogicPositionX) <= 1 && Mathf.Abs (mLogicPositionY - attTarget.mLogicPositionY) <= 1) {
								StopGoto ();
								DisplayMap.mStartFindTarget = true;
								attackTime = 0;
								DisplayMap.mIsPickUpItem = 0;
							}
						}
					}
				}
			} else {
				attackTime = 0;
			}
			
		}

		//最近的玩家
		if (AttackTarget != null) {
			// Having a target cancels any pending 30-second clear of DisplayMap.mLastTarget;
			// StopCoroutine by name matches the coroutine started by name below.
			mLastTargetTimeBool = false;
			StopCoroutine ("ChangeLastTarget");
			if (DisplayMap.mLastTarget != AttackTarget.mName) {
				//如果当前玩家不是上一个玩家
				DisplayMap.mLastTarget = AttackTarget.mName;
			}
		} else {
			//当前角色没有目标
			if ((DisplayMap.mLastTarget != string.Empty) && mLastTargetTimeBool == false) {
				// The flag makes sure only one clearing coroutine is started; the name is cleared
				// 30 seconds later unless a new target appears first.
				mLastTargetTimeBool = true;
				StartCoroutine ("ChangeLastTarget");
			}
			
		}
		//判断是否正在自动过图
		if (mState == IDCode.PLAYER_STATUS_FREE && DisplayMap.mNpcMapLinePosList.Count > 0) {
			// A free player with crossing points still queued means the automatic map crossing has
			// ended, so the queue is dropped.
			DisplayMap.mIsCrossAuto = false;
			DisplayMap.mNpcMapLinePosList.Clear ();
		}
		//判断自动过图是否跳出
		for (int i = 0; i < DisplayMap.mNpcMapLinePosList.Count; i++) {
			if (Mathf.Abs (DisplayMap.mNpcMapLinePosList [i].x - mLogicPositionX) <= 1f) {
				if (Mathf.Abs (DisplayMap.mNpcMapLinePosList [i].y - mLogicPositionY) <= 1f) {
					DisplayMap.mNpcMapLinePosList.RemoveAt (i);
					break;
				}
			}
		}

		//主角名字光环
		if (StartSetTitle == true) {
			FreshTitleTime += Time.deltaTime;
			// Every 0.1 s the frame advances and wraps, cycling 0,1,2,3,4,0; the sprite name is
			// the fixed prefix plus the index.
			if (FreshTitleTime > 0.1f) {
				FreshTitleTime = 0;
				TitleIndex ++;
				if (TitleIndex > 4) {
					TitleIndex = 0;
				}
				mMainPlayerTitle.SetSprite (DisplayMap.GameItem, "0001000" + TitleIndex.ToString ());
			}
		}
	}

	public void SetMainPlayerTitle ()
	{
		// Starts again from frame 0 and shows it at once, so the title is visible before Update
		// first advances it.
		TitleIndex = 0;
		mMainPlayerTitle.SetSprite (DisplayMap.GameItem, "0001000" + TitleIndex.ToString ());
		StartSetTitle = true;
	}

	public void InitLoad ()
	{
		int[] fileNames;
		// mDress slots 0 to 3 give the ids for cache slots 0 to 3. An id of 0 or less skips its
		// slot. Each cache slot is keyed by the animation file number.
		int weaponId = mPlayer.mDress [0];
		int dressId = mPlayer.mDress [1];
		int wingId = mPlayer.mDress [2];
		int wingEffectId = mPlayer.mDress [3];
		string loadStr = string.Empty;

		// For actions 8 and 9, files 8 and 9 for slot 0 come from a folder picked by gender, not
		// by weapon id. Wing and wing-effect files 8 and 9 follow. Then the weapon's own file is
		// loaded: 4 for soldiers, 5 for other jobs.
		if (this.mPlayer.Action == 8 || this.mPlayer.Action == 9) {
			fileNames = new int[] { 8, 9 };
			for (int i = 0; i < fileNames.Length; i++) {
				if (weaponId > 0) {
					if (Global.mInterClient.mMainCharacter.mGender == IDCode.ACCOUNT_GENDER_FEMALE) {
						loadStr = string.Concat ("h/1/", fileNames [i]);
					} else {
						loadStr = string.Concat ("h/1001/", fileNames [i]);
					}
					// Loads from the gender folder always pass false; loads from the weapon-id
					// folder pass true only for the two listed weapon ids.
					mPlayer.mDressCache [0] [fileNames [i]] = mPlayer.mLoader.LoadAnim (loadStr, false);
				}
			}
			for (int i = 0; i < fileNames.Length; i++) {
				if (wingId > 0) {
					loadStr = string.Concat ("wing/", wingId, "/", fileNames [i]);
					mPlayer.mDressCache [2] [fileNames [i]] = mPlayer.mLoader.LoadAnim (loadStr);
				}
			}
			for (int i = 0; i < fileNames.Length; i++) {
				if (wingEffectId > 0) {
					loadStr = string.Concat ("m/", wingEffectId, "/", fileNames [i]);
					mPlayer.mDressCache [3] [fileNames [i]] = mPlayer.mLoader.LoadAnim (loadStr);
				}
			}
			if (Global.mInterClient.mMainCharacter.mJob == IDCode.ACCOUNT_JOB_SOLDIER) {
				fileNames = new int[] { 4 };
			} else {
				fileNames = new int[] { 5 };
			}
			for (int i = 0; i < fileNames.Length; i++) {
				if (weaponId > 0) {
					loadStr = string.Concat ("h/", weaponId, "/", fileNames [i]);
					if (weaponId == IDCode.RESOURCE_WEAPON_GUAI_WAIS || weaponId == IDCode.RESOURCE_WEAPON_F_GUAI_WAIS) {
						mPlayer.mDressCache [0] [fileNames [i]] = mPlayer.mLoader.LoadAnim (loadStr, true);
					} else {
						mPlayer.mDressCache [0] [fileNames [i]] = mPlayer.mLoader.LoadAnim (loadStr, false);
					}
				}
			}
		} else {
			if (Global.mInterClient.mMainCharacter.mJob == IDCode.ACCOUNT_JOB_SOLDIER) {
				// Outside actions 8 and 9, the weapon gets files 2 and 0 plus the job file 4 or 5.
				fileNames = new int[] { 2, 0, 4 };
			} else {
				fileNames = new int[] { 2, 0, 5 };
			}
			for (int i = 0; i < fileNames.Length; i++) {
				if (weaponId > 0) {
					loadStr = string.Concat ("h/", weaponId, "/", fileNames [i]);
					if (weaponId == IDCode.RESOURCE_WEAPON_GUAI_WAIS || weaponId == IDCode.RESOURCE_WEAPON_F_GUAI_WAIS) {
						mPlayer.mDressCache [0] [fileNames [i]] = mPlayer.mLoader.LoadAnim (loadStr, true);
					} else {
						mPlayer.mDressCache [0] [fileNames [i]] = mPlayer.mLoader.LoadAnim (loadStr, false);
					}
				}
			}
		}
		fileNames = null;
		// Dress and wing always get the job file plus 2 and 0. Example: a soldier with dressId 7
		// loads "w/7/4", "w/7/2" and "w/7/0". In the action 8/9 case the wing ends up with files 8
		// and 9 and these as well.
		if (Global.mInterClient.mMainCharacter.mJob == IDCode.ACCOUNT_JOB_SOLDIER) {
			fileNames = new int[] { 4, 2, 0 };
		} else {
			fileNames = new int[] { 5, 2, 0 };
		}
		for (int i = 0; i < fileNames.Length; i++) {
			if (dressId > 0) {
				loadStr = string.Concat ("w/", dressId, "/", fileNames [i].ToString ());
				mPlayer.mDressCache [1] [fileNames [i]] = mPlayer.mLoader.LoadAnim (loadStr);
			}
		}
		
		for (int i = 0; i < fileNames.Length; i++) {
			if (wingId > 0) {
				loadStr = string.Concat ("wing/", wingId, "/", fileNames [i]);
				mPlayer.mDressCache [2] [fileNames [i]] = mPlayer.mLoader.LoadAnim (loadStr);
			}
		}
	}
	
	private void SetStartSkill ()
	{
		SetDefaultSkill (0);
	}
	
	public override void DestroyTheEnd (bool _destroy)
	{
		base.DestroyTheEnd (_destroy);
		// Also drops the follow reference, so a destroyed main player keeps no link to the object
		// it followed.
		this.mFollowTarget = null;
	}
	
	public override bool MyHitTest (int x, int y)
	{
		// Reports no hit for any point, whatever the coordinates.
		return false;
	}
	
	override public void TheNewUpdate (int tick)
	{
	}

	private IEnumerator ChangeLastTarget ()
	{
		yield return new WaitForSeconds (30);
		// Runs 30 seconds after being started unless it is stopped by name in Update first.
		DisplayMap.mLastTarget = string.Empty;
	}

	public bool update_main (int tick)
	{
		// The first call only records the tick. After that, each call in which tick has passed
		// mNewUpdateTick advances it by one mNewUpdateGap and runs TheUpdate once. Example: gap
		// 50, stored 100, tick 220 gives stored 150 and one update; any remaining lag is worked
		// off on later calls.
		if (mNewUpdateTick == 0)
			mNewUpdateTick = tick;
		while (mNewUpdateTick < tick) {
			mNewUpdateTick += mNewUpdateGap;
			this.TheUpdate ();
			return true;
		}
		return false;
	}

	void processWalkSndTimer ()
	{

	}

	override protected void DoAction ()
	{
		base.DoAction ();
		// Movement goes on only once the base action has left the player free, so each path or
		// follow step starts after the previous one finishes.
		if (this.mState == IDCode.PLAYER_STATUS_FREE) {
			UpdateActionEnd ();
		}
	}
	
	protected void UpdateActionEnd ()
	{
		// Follow runs before find so that DoFollow can refresh the finding target that DoFindRoad
		// then steps toward. Joystick walking is tried last, and walk does nothing unless the
		// state is still free.
		if (mFollowing) 
			DoFollow (false);
		if (mFinding)
			DoFindRoad (false);
		if (XmlDataParse.JoystickDown) {
			if (DisplayMap.mRundir >= 0) {
				walk (DisplayMap.mRundir);
			}
		}
	}
	public void Goto (int x, int y)
	{
		// Uses range 2, the squared distance of one diagonal step.
		this.Goto (x, y, 2);
	}
	
	public void Goto (int x, int y, int range)
	{
		// A petrified player ignores the request.
		if (this.mPetrifaction) {
			return;
		}
		if(DisplayMap.mNpcMapLinePosList.Count > 0)
		{
			DisplayMap.mNpcMapLinePosList.Clear();
		}
		// Clears any previous goto, which also resets the range, before the new target is stored.
		StopFindingMouse ();
		this.mFindingTargetX = x;
		this.mFindingTargetY = y;
		this.mFindingRange = range;
		this.mFinding = true;
		// Steps at once only when idle; otherwise the next DoAction picks up the new target.
		if (this.mState == 0)
			DoFindRoad (false);
	}

	public void GotoSlow (int x, int y)
	{
		this.GotoSlow (x, y, 2);
	}
	
	public void GotoSlow (int x, int y, int range)
	{
		// Works like Goto except that it does not check mPetrifaction.
		StopFindingMouse ();
		this.mFindingTargetX = x;
		this.mFindingTargetY = y;
		this.mFindingRange = range;
		this.mFinding = true;
		if (this.mState == 0)
			DoFindRoad (false);
	}
	
	public void StopGoto ()
	{
		if(DisplayMap.mNpcMapLinePosList.Count > 0)
		{
			DisplayMap.mNpcMapLinePosList.Clear();
		}
		// Also drops the A* path, so the next goto computes a fresh one.
		StopAStarFindRoad ();
		this.mFindingTargetX = -1;
		this.mFindingTargetY = -1;
		this.mFindingRange = 2;
		this.mFinding = false;
		mShowAutoFind = false;
		mAutoFindByWalk = 0;
	}
	
	private int evaluateWalkDirection (int fromX, int fromY, int dir)
	{
		// Scores the neighbour in direction dir by its distance to the finding target.
		int xx = fromX + ToolsDirHelper.DIR_WALK_X [dir];
		int yy = fromY + ToolsDirHelper.DIR_WALK_Y [dir];
		
		return evaluatePosition (xx, yy);
	}
	
	private int evaluatePosition (int xx, int yy)
	{
		return evaluatePosition(xx,yy,true);
	}
	
	private int evaluatePosition (int xx, int yy, bool check_obj)
	{
		// Any positive block code counts as blocked here and scores int.MaxValue. Otherwise the
		// score is the Manhattan distance: the tile (4,3) with target (5,5) scores 1+2=3.
		if (DisplayMap.GetBlockLogic (xx, yy,check_obj) > 0)
			return int.MaxValue;
		return Mathf.Abs (xx - this.mFindingTargetX) + Mathf.Abs (yy - this.mFindingTargetY);
	}
	
	private bool CheckCiSha (int x, int y, int cx, int cy)
	{
		// True only while following with mCiShaOpen set, and only for absolute offsets of (2,0),
		// (0,2) or (2,2). Example: (5,5) against (3,3) is true, while (5,4) against (3,3) is
		// false.
		if (mCiShaOpen) {
			if (mFollowing) {
				int dx = Mathf.Abs (x - cx);
				int dy = Mathf.Abs (y - cy);
				if (dx == 2 && dy == 0 ||
				    dx == 0 && dy == 2 ||
				    dx == 2 && dy == 2) {
					return true;
				}
			}
		}
		return false;
	}
	
	private void DoFindRoad (bool harf)
	{
		
		int dx, dy;
		
		dx = mFindingTargetX - MoveX ();
		dy = mFindingTargetY - MoveY ();
		// Example with range 2 and target (10,10): at (9,9), 1+1=2 arrives; at (8,10), 4 is too
		// far. PLAYER_GOTO_END and the UI message carrying FindRoadAttack fire only for plain
		// gotos, not for targets set by following.
		if ((dx * dx) + (dy * dy) <= mFindingRange || CheckCiSha (mFindingTargetX, mFindingTargetY, MoveX (), MoveY ())) {
			if (mFinding == true && mFollowing == false) {
				InterClientEvent.Call_PLAYER_GOTO_END (FindRoadAttack);
				MsgDispatch.SendMsg ("ui" + 32899, FindRoadAttack, false);
			}
			this.StopGoto ();
			return;
		}
		
		// With harf set, only the arrival test runs.
		if (harf)
			return;
		
		// A live path is used while the current tile is on it. Otherwise it is discarded and
		// recomputed from the current tile, and that new path is tried once.
		if (this.mAStarFinding) {
			if (this.AStarFindRoad ()) {
				return;
			}
			StopAStarFindRoad ();
		}
		
		//advanced
		if (!this.mAStarFinding) {
			StartAStarFindRoad ();
			// If the fresh path does not contain the current tile, nothing is sent and
			// mAStarFinding stays true, so the next call discards that path and computes another.
			if (this.mAStarFinding) {
				if (this.AStarFindRoad ()) {
					return;
				}
			}
		}
	}
	
	private void StartAStarFindRoad ()
	{
		mAStarFinding = true;
		// The path starts at the tile the player is moving to, so it stays valid while a step is
		// still under way.
		mAStarArray = DisplayMap.FindRoad (new Vector2 (MoveX (), MoveY ()), new Vector2 (mFindingTargetX, mFindingTargetY));
	}
	
	private void StopAStarFindRoad ()
	{
		mAStarFinding = false;
		if (mAStarArray != null) {
			mAStarArray.Clear ();
		}
	}
	
	private bool AStarFindRoad ()
	{
		// A null path is replaced by an empty list and counts as no step.
		if (mAStarArray == null) {
			mAStarArray = new List<Vector2> ();
			return false;
		}
		Vector2 xy;
		int dir = 0;
		int currX = this.MoveX ();
		int currY = this.MoveY ();
		// Finds the current tile in the path and slow-walks one tile toward the entry after it.
		// Example: path (3,3),(4,3),(5,4) at (4,3) gives Diff2Dir(1,1). Being on the last entry,
		// or off the path, returns false.
		for (int i = 0; i < mAStarArray.Count; i++) {
			xy = mAStarArray [i];
			if (xy.x == currX && xy.y == currY) {
				if (mAStarArray != null && mAStarArray.Count > (i + 1)) {
					xy = mAStarArray [i + 1];
					dir = ToolsDirHelper.Diff2Dir ((int)xy.x - currX, (int)xy.y - currY);
					SendSlowWalkEvent (dir);
					return true;
				}
				break;
			}
		}
		return false;
	}
	
	public void Follow (DisplayPixesObject av, int range)
	{
		// Cancels any goto first, because DoFollow drives the finding fields itself.
		StopFindingMouse ();
		mFollowRange = range;
		mFollowing = true;
		mFollowTarget = av;
		if (mState == 0) {
			UpdateActionEnd ();
		}
	}
	
	public void StopFollow ()
	{
		mShowAutoFind = false;
		mFollowing = false;
		mFollowRange = 1;
		mFollowTarget = null;
		mAutoFindByWalk = 0;
	}
	
	private void DoFollow (bool harf)
	{
		int dx = mFollowTarget.MoveX () - MoveX ();
		int dy = mFollowTarget.MoveY () - MoveY ();
		// Within mFollowRange on both axes, or at a CiSha offset, while not on the same tile:
		// following ends completely and no further step is taken.
		if (((Mathf.Abs (dx) <= mFollowRange) && (Mathf.Abs (dy) <= mFollowRange)) || CheckCiSha (mFollowTarget.MoveX (), mFollowTarget.MoveY (), MoveX (), MoveY ())) {
			if (dx != 0 || dy != 0) {
				mFinding = false;
				StopFollow ();
				return;
			}
		}
		if (harf)
			return;
		// Standing on the target's tile sets the finding target to a neighbouring tile, so the
		// player steps off instead of stopping there.
		if (dx == 0 && dy == 0) {
			mFinding = true;
			mFindingRange = 2;
			mFindingTargetX = mFollowTarget.MoveX2 ();
			mFindingTargetY = mFollowTarget.MoveY2 ();
			// Tries all 8 directions, starting from the current facing and wrapping with modulo 8:
			// facing 6 tries 6,7,0,…,5. If none moves off the tile, the target's MoveX2/MoveY2
			// stays as the goal.
			for (int i = mPlayer.mCurrentDir; i < mPlayer.mCurrentDir + 8; i++) {
				int dir = i % 8;
				Vector2 xy = NextPosition (dir, 1, true);
				if (xy.x != MoveX () || xy.y != MoveY ()) {
					mFindingTargetX = (int)xy.x;
					mFindingTargetY = (int)xy.y;
					break;
				}
			}
		} else {
			mFinding = true;
			// The range is squared in DoFindRoad: a follow range of 1 gives 3, so finding ends
			// within one diagonal step.
			mFindingRange = mFollowRange + 2;
			mFindingTargetX = mFollowTarget.MoveX2 ();
			mFindingTargetY = mFollowTarget.MoveY2 ();
		}
	}
	
	public void FindingMouse (int type)
	{
		// The type argument is not read.
		if (this.mState == 0)
			DoFindingMouse ();
	}
	
	public void StopFindingMouse ()
	{
		// Only cancels the current goto.
		StopGoto ();
	}
	
	private void DoFindingMouse ()
	{
	}
	
	public void StopMove ()
	{
		// Cancels goto and follow, ends auto-fight and collecting, and clears a pending single
		// attack.
		StopFindingMouse ();
		StopFollow ();
		StopGoto ();
		DisplayMap.mAutoFightState = IDCode.COMMON_AUTO_FIGHT_STOP;
		DisplayMap.mStartAutoFight = false;
		if (DisplayMap.mPlantLoading.mShowLoading) {
			DisplayMap.mPlantLoading.StopLoading ();
		}
		DisplayMap.mIsCollecting = false;
		DisplayMap.mOneAttack = false;
		// A default one-skill of SKILL_SOL_SPIN is cleared for every job except soldier.
		if (DisplayMap.mOneSkill == IDCode.SKILL_SOL_SPIN && Global.mInterClient.mMainCharacter.mJob != IDCode.ACCOUNT_JOB_SOLDIER) {
			DisplayMap.mOneSkill = 0;
		}
	}
	
	public void walk (int dir)
	{
		if (this.mState == IDCode.PLAYER_STATUS_FREE) {
			Vector2 xy = NextPosition (dir, 1, true);
			// Block codes above 100 always stop the step. Codes from 1 to 100 stop it unless
			// DisplayMap.mTarget.mWalkThrow is set. A stopped step plays the walk in place and
			// sends nothing to the server.
			int t = DisplayMap.GetBlockLogic ((int)xy.x, (int)xy.y);
			if (t > 100 || (t > 0 && !DisplayMap.mTarget.mWalkThrow)) { // 试探性移动
				this.walk (dir, mLogicPositionX, mLogicPositionY);
			} else {
				Global.mInterClient.SlowWalk (dir, (int)xy.x, (int)xy.y);
				this.walk (dir, (int)xy.x, (int)xy.y);
			}
		}
	}
	
	override public void walk (int dir, int nx, int ny)
	{
		base.walk (dir, nx, ny);
		// Every local walk sets the hero sound volume to 0.35 and plays sound 4801.
		if (_mHeroSound != null) { 
			_mHeroSound.GetComponent<AudioSource>().volume = 0.35f;
 		   _mHeroSound.PlaySound (4801);
		}
	}
	
	public void run (int dir)
    {
        if (this.mState == IDCode.PLAYER_STATUS_FREE) {
            // Runs three tiles and always tells the server, with no block check here.
            Vector2 xy = NextPosition(dir, 3, true);
            Global.mInterClient.Run(dir, (int)xy.x, (int)xy.y);
            this.run(dir, (int)xy.x, (int)xy.y);
        }
    }

	override public void run (int dir, int nx, int ny)
	{
		base.run (dir, nx, ny);
		if (this._mHeroSound != null) { 
			_mHeroSound.GetComponent<AudioSource>().volume = 0.35f;
	        this._mHeroSound.PlaySound (4003);
		}
	}
	
	public void attack (int skill_type)
	{
		if (this.mPetrifaction) {
			return;
		}
		// Type 501 targets also show the attack-mode prompt for this skill.
		if (AttackTarget != null) {
			DisplayObjectPlayer dic = AttackTarget as DisplayObjectPlayer;
			if (dic.mObjectType == 501) {
				Global.uiMsgReceive.Rotary._LeftTopController.AttackModePrompt (skill_type);
			}
			if (dic != null) {
				// A target in the excepted state during auto-fight drops the attack and asks
				// DisplayMap for a new target.
				if (dic.mState == IDCode.PLAYER_STATUS_EXCEPTED && DisplayMap.mAutoFightState != IDCode.COMMON_AUTO_FIGHT_STOP) {
					DisplayMap.mStartAutoFight = false;
					DisplayMap.mStartFindTarget = true;
					return;
				}
			}
			
			
			
			if (InterSkill.IsNearSkill (skill_type)) {
				// Near skills need the target within one tile on both axes; otherwise the player
				// walks to an adjacent tile with range 0. Example: player (10,10), target (13,11),
				// FindPointToGo picks (12,10).
				if (Mathf.Abs (mLogicPositionX - AttackTarget.mLogicPositionX) > 1 || Mathf.Abs (mLogicPositionY - AttackTarget.mLogicPositionY) > 1) {
					Vector2 xy = FindPointToGo (AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY);
					Goto ((int)xy.x, (int)xy.y, 0);
					return;
				}
			} else if (skill_type != 410) //采集技能需要可以远距离进行采集
			{
				// Other skills need the target within 8 tiles on each axis; otherwise the player
				// walks to the passable tile nearest to itself within reach of the target.
				if (Mathf.Abs (mLogicPositionX - AttackTarget.mLogicPositionX) > 8f || Mathf.Abs (mLogicPositionY - AttackTarget.mLogicPositionY) > 8f)
				{
					Vector2 xy = LongDistanceAttackPointHandle(AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY);
					Goto ((int)xy.x, (int)xy.y, 0);
					return;
				}
			}
			
			StopGoto ();
			int dir = attackDirHander (AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY);
			// A Turn is sent only when the facing actually changes, then the skill is used at the
			// target's tile.
			if (mPlayer.Direction != dir) {
				mPlayer.Direction = dir;
				Global.mInterClient.Turn (dir);
			}
			Global.mInterClient.UseSkill (skill_type, AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY, AttackTarget.mParam, 0);
		} else {
			// Having no target while auto-fight is on asks for a new one instead of attacking.
			if (DisplayMap.mAutoFightState != IDCode.COMMON_AUTO_FIGHT_STOP) {
				DisplayMap.mStartAutoFight = false;
				DisplayMap.mStartFindTarget = true;
			}
		}
	}
	
	public DisplayObjectPlayer FindNearestMonster ()
	{
		// The two lists are kept in step, so index i in distances belongs to index i in positions.
		List<DisplayObjectPlayer> positions = new List<DisplayObjectPlayer> ();
		List<float> distances = new List<float> ();
		DisplayObjectPlayer player = null;
		foreach (DisplayPixesObject obj in mLayer.mObjs) {
			player = obj as DisplayObjectPlayer;
			if (player == null) {
				continue;
			} else {
				if (player.mObjectType != IDCode.RESOURCE_MONSTER) { //指不是怪
					continue;
				}
				if (player.mState == IDCode.PLAYER_STATUS_EXCEPTED) { //指怪死亡了
					continue;
				}
				if (DisplayGround.IsSameTeam (player) == true) { // 是自己队友
					continue;
				}
				if (DisplayGround.isInMap (player.mPixelPositionX, player.mPixelPositionY)) {
					// Squared pixel distance to DisplayMap.mTarget; it is only used for comparing.
					float m = CalDistance (player, DisplayMap.mTarget);
					positions.Add (player);
					distances.Add (m);
				}
			}
		}
		if (positions.Count <= 0) {
			return null;
		}
		List<DisplayObjectPlayer> playerNearest = new List<DisplayObjectPlayer> (3);
		// Takes up to three nearest by repeatedly removing the minimum, then returns one of them
		// at random. Example: distances 9,4,16,1,25 keep 1, 4 and 9. Random.Range with ints
		// excludes the upper bound, so every index is valid.
		int count = (positions.Count > 3) ? 3 : positions.Count;
		for (int i = 0; i < count; i++) {
			int index = findMinIndex (distances);
			playerNearest.Add (positions [index]);
			positions.RemoveAt (index);
			distances.RemoveAt (index);
		}
		int random = Random.Range (0, playerNearest.Count);
		return playerNearest [random];
	}
	
	private int findMinIndex (List<float> dis)
	{
		int minIndex = 0;
		// Needs a non-empty list. Ties keep the earliest index because the comparison is strict.
		float min = dis [0];
		for (int i = 1; i < dis.Count; i++) {
			if (dis [i] < min) {
				minIndex = i;
				min = dis [i];
			}
		}
		return minIndex;
	}
	
	private float CalDistance (DisplayObjectPlayer a, DisplayObjectPlayer b)
	{
		// No square root is taken: the squared value orders candidates the same way and costs
		// less.
		float dx = a.mPixelPositionX - b.mPixelPositionX;
		float dy = a.mPixelPositionY - b.mPixelPositionY;
		return (dx * dx + dy * dy);
	}
	
	public bool autoAttack (int skillID,bool isFind = true)
	{
		// skillID is not read. A new target is chosen when there is none, or when the current one
		// is dead or not a monster; the assignment goes through the setter, which moves the target
		// ring.
		if (isFind == true) {
			if (AttackTarget == null) {
				AttackTarget = FindNearestMonster ();
			} else {
				DisplayObjectPlayer player=mAttackTarget as DisplayObjectPlayer;
				if(player!=null)
				{
					if(player.mState==IDCode.PLAYER_STATUS_EXCEPTED || player.mObjectType!=IDCode.RESOURCE_MONSTER)
					{
						AttackTarget=FindNearestMonster();
					}
				}
			}
			
		}
		if (AttackTarget != null) {
			FindRoadAttack = true;
			// The target's name and id are stored on DisplayMap for the auto-fight code.
			DisplayMap.mLastFindTargetName=AttackTarget.mName;
			DisplayMap.mLastFindTargetID=AttackTarget.mParam;
			DisplayMap.mStartAutoFight = true;
			if (_hookController != null) {
                DisplayMap.mUseSkillNowFlag = true;
	        }
			return true;
		} else {
			// With no target, tmzcQingChuWanBi is scheduled through Invoke instead of being called
			// directly.
			this.Invoke ("tmzcQingChuWanBi", 0);
			return false;
		}
		
	}
	/// <summary>
	///  副本的导航
	/// </summary>
	public void FunbenNavigate ()
	{
		int w = DisplayMap.mLogicWidth;
		int h = DisplayMap.mLogicHeight;
		int a = 0, b = 0;
		int flag = 0;
		FubenNavigate fubenNavigate = HookController.fubenNavigate;
		// Cycles 1,2,3,4,0 across calls. Indices 1 to 4 walk inward from the four corners; 0 heads
		// to the centre.
		fubenNavigate.navigateIndex = (fubenNavigate.navigateIndex + 1) % 5;
		flag = fubenNavigate.navigateIndex;
		int delta = 18;
		if (flag == 1) {
			a = 0;
			b = 0;
			flag = 1;
			// flag is reused as the step along the diagonal, 1 to 17. Example: index 2 with width
			// 60 tries (59,1), (58,2), and so on, and goes to the first passable tile.
			for (; flag < delta; flag++) {
				if (CanGoto (a + flag, b + flag)) {
					fubenNavigate.movingToDes = true;
					fubenNavigate.desPos = new Vector2 (a + flag, b + flag);
					Goto (a + flag, b + flag);
					return;
				}
			}
			if (flag == delta) {
                Debug.Log("navigate wrong");
			}
			
		} else if (flag == 2) {
			a = w;
			b = 0;
			flag = 1;
			for (; flag < delta; flag++) {
				if (CanGoto (a - flag, b + flag)) {
					fubenNavigate.movingToDes = true;
					fubenNavigate.desPos = new Vector2 (a - flag, b + flag);
					Goto (a - flag, b + flag);
					return;
				}
			}
			if (flag == delta) {
				Debug.Log("navigate wrong");
			}
			
		} else if (flag == 3) {
			a = 0;
			b = h;
			flag = 1;
			for (; flag < delta; flag++) {
				if (CanGoto (a + flag, b - flag)) {
					fubenNavigate.movingToDes = true;
					fubenNavigate.desPos = new Vector2 (a + flag, b - flag);
					Goto (a + flag, b - flag);
					return;
				}
			}
			if (flag == delta) {
				Debug.Log("navigate wrong");
			}
			
		} else if (flag == 4) {
			a = w;
			b = h;
			flag = 1;
			for (; flag < delta; flag++) {
				if (CanGoto (a - flag, b - flag)) {
					fubenNavigate.movingToDes = true;
					fubenNavigate.desPos = new Vector2 (a - flag, b - flag);
					Goto (a - flag, b - flag);
					return;
				}
			}
			if (flag == delta) {
				Debug.Log("navigate wrong");
			}
			
		} else if (flag == 0) {
			// The centre is used only if passable; if it is not, this call moves nowhere.
			if (CanGoto (w / 2, h / 2)) {
				fubenNavigate.movingToDes = true;
				fubenNavigate.desPos = new Vector2 (w / 2, h / 2);
				Goto (w / 2, h / 2);
			}
		}
		// 检查哪个方向可以去达到
		
	}
	
	private float navigateTime = 0;
	public void FubenNavigateWithSpan ()
	{
		// Acts at most about once per second, so calling it every frame re-plans only once a
		// second.
		navigateTime += Time.deltaTime;
		if (navigateTime > 1f) {
			FubenNavigate fubenNavigate = HookController.fubenNavigate;
			float distance = Vector2.Distance (new Vector2 (mLogicPositionX, mLogicPositionY), fubenNavigate.desPos);
			// Within 3 tiles (Euclidean) of the waypoint, the waypoint counts as reached and the
			// next one is chosen below.
			if (distance < 3f) {
				fubenNavigate.movingToDes = false;
			}
			if (!fubenNavigate.movingToDes) {
				FunbenNavigate ();
				
			} else {
				Vector2 posTingGo=fubenNavigate.desPos;
				// An unreached waypoint gets its goto issued again, or is replaced if it has
				// become blocked.
				if(CanGoto((int)posTingGo.x,(int)posTingGo.y))
				{
				Goto ((int)fubenNavigate.desPos.x, (int)fubenNavigate.desPos.y);
				}
				else
				{
					FunbenNavigate();
				}
			}
			navigateTime = 0;
		}
		
	}
	
	private void tmzcQingChuWanBi ()
	{
		// Acts only on the map whose name equals the fixed string and only while auto-fight is on.
		// It handles the first NPC ghost found and then stops looking.
		if (Global.mInterClient.mMap.mName == "屠魔战场") {
			if (DisplayMap.mAutoFightState != IDCode.COMMON_AUTO_FIGHT_STOP) {
				lock (Global.mInterClient.mMap.mGhosts) {
					foreach (InterGhost ig in Global.mInterClient.mMap.mGhosts.Values) {
						if (ig.mType == IDCode.RESOURCE_NPC) {
							mGameMsg.TalkToNpc = true;
							DisplayMap.mLastFindTargetName = mGameMsg.LastFindNpcName = ig.mName;
							DisplayMap.mLastFindTargetID=mGameMsg.LastFindNpcID = ig.mID;
							// Auto-fight is stopped and the NPC is stored as the talk target, both
							// on DisplayMap and on mGameMsg.
							DisplayMap.mAutoFightState = IDCode.COMMON_AUTO_FIGHT_STOP;
							DisplayMap.mLastFindTargetName=ig.mName;
							DisplayMap.mLastFindTargetID=ig.mID;
							if (DisplayMap.mLayerMid != null) {
								mGameMsg.mTalkNpc = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object (ig.mID);
								if (mGameMsg.mTalkNpc != null) {
									DisplayMap.mTarget.AttackTarget =mGameMsg.mTalkNpc;
								}
							}
							// More than one tile away on either axis: walk to the point from
							// FindNpcPointHandle, moved by -1 on both axes, with range 0.
							// Otherwise play the NPC sound and send NpcTalk with "100".
							if (Mathf.Abs (DisplayMap.mTarget.mLogicPositionX - ig.mX) > 1 || Mathf.Abs (DisplayMap.mTarget.mLogicPositionY - ig.mY) > 1) {
								Vector2 xy = DisplayMap.FindNpcPointHandle (ig.mX, ig.mY);
								this.Goto ((int)xy.x - 1, (int)xy.y - 1, 0);
							} else {
								
								Global.uiMsgReceive._xmlDataParse.PlayNpcSound (DisplayMap.mLastFindTargetName, DisplayMap.mLayerMid.find_object (ig.mID).transform.position);
								Global.mInterClient.NpcTalk ((int)ig.mID, "100");
							}
							break;
						}
					}
				}
			}
		}
	}
	
	
	/// <summary>
	/// 攻击时,与目标相邻的点的处理
	/// </summary>
		/// <returns>The near distance attack point.</returns>
		/// <param name="x">The x coordinate.</param>
		/// <param name="y">The y coordinate.</param>
	public Vector2 NearDistanceAttackPointHandle(int x,int y)
	{
		// Each axis steps one tile from the target toward the player, or stays when equal.
		Vector2 vRet=new Vector2(x,y);
		if(x>mLogicPositionX)
		{
			vRet.x=x-1;
		}
		else if(x==mLogicPositionX)
		{
			vRet.x=x;
		}
		else
		{
			vRet.x=x+1;
		}
		if(y>mLogicPositionY)
		{
			vRet.y=y-1;
		}
		else if(y==mLogicPositionY)
		{
			vRet.y=y;
		}
		else
		{
			vRet.y=y+1;
		}
		int t=DisplayMap.GetBlockLogic((int)vRet.x,(int)vRet.y);
		// A blocked first pick moves each shifted axis two tiles, to the far side of the target.
		// Example: player (10,10), target (13,11) picks (12,10); if that is blocked, (14,12). The
		// second pick is returned without a block check.
		if(t > 100 || (t > 0 && !this.mWalkThrow))
		{
			if(vRet.x>x)
			{
				vRet.x-=2;
			}
			else if(vRet.x<x)
			{
				vRet.x+=2;
			}
			
			if(vRet.y>y)
			{
				vRet.y-=2;
			}
			else if(vRet.y<y)
			{
				vRet.y+=2;
			}
		}
		return vRet;
	}
	
	public Vector2 LongDistanceAttackPointHandle(int x,int y)
	{
		int lx= 8,ly=8;
		int destX=x;
		int destY=y;
		
		// Scans the 15×15 square around the target (offsets -7 to 7) for the passable tile closest
		// to the player. The target itself is the starting best, so it is returned when no
		// passable tile is closer. Example: player (0,0), target (20,0) gives (13,0) if passable.
		for(int i=-lx+1;i<lx;i++)
		{
			for(int j=-ly+1;j<ly;j++)
			{
				if(Vector2.Distance (new Vector2 (mLogicPositionX,mLogicPositionY), new Vector2 (destX, destY)) >
				    					Vector2.Distance (new Vector2 (mLogicPositionX,mLogicPositionY), new Vector2 (x+i, y+j)))
				{
					if(CanGoto(x+i,y+j))
					{
						destX=x+i;
						destY=y+j;
					}
					else
					{
						continue;
					}
				}
			}
		}
		Vector2 vRet=new Vector2(destX,destY);
		return  vRet;
	}

	
	
	/// <summary>
	/// 点击技能按钮
	/// </summary>
	/// <param name="skillID">Skill I.</param>
	public void AttackButton (int skillID)
	{
		// With a target, skills below 400 walk to the target with the default range, except 107
		// when it is in reach. Skills 400 and up are used at once when in reach, otherwise the
		// player walks. Each path sets mOneAttack.
		if (AttackTarget != null) {
			if (skillID < 400) {
				if (skillID == 107) {
					// The target's pixel position is its tile times the grid size, with y negated
					// on both sides. Reach is half the screen width, for example 640 px on a 1280
					// px screen.
					Vector2 xy = new Vector3 (AttackTarget.mLogicPositionX * BackGround.MAP_GRID_WIDTH, -AttackTarget.mLogicPositionY * BackGround.MAP_GRID_HEIGHT);
					if (Vector2.Distance (new Vector3 (mPixelPositionX, -mPixelPositionY), xy) <= Screen.width / 2) {
						DisplayMap.mOneAttack = true;
						Global.mInterClient.UseSkill (skillID, AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY, AttackTarget.mParam, 0);
						return;
					}
				}
				DisplayMap.mOneAttack = true;
				DisplayMap.mMonTarget = AttackTarget.mParam;
				Goto (AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY);
			} else {
				//	远程技能
				Vector2 xy = new Vector3 (AttackTarget.mLogicPositionX * BackGround.MAP_GRID_WIDTH, -AttackTarget.mLogicPositionY * BackGround.MAP_GRID_HEIGHT);
				if (Vector2.Distance (new Vector3 (mPixelPositionX, -mPixelPositionY), xy) > Screen.width / 2) {
					DisplayMap.mMonTarget = AttackTarget.mParam;
					DisplayMap.mOneAttack = true;
					Goto (AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY);
				} else {
					DisplayMap.mOneAttack = true;
					Global.mInterClient.UseSkill (skillID, AttackTarget.mLogicPositionX, AttackTarget.mLogicPositionY, AttackTarget.mParam, 0);
				}
			}
		} else {
			DisplayMap.mOneAttack = true;
			// Without a target the skill is used on the player's own tile and mParam.
			Global.mInterClient.UseSkill (skillID, mLogicPositionX, mLogicPositionY, this.mParam, 0);
		}
	}
	/// <summary>
	/// 攻击的方向
	/// </summary>
	/// <returns>The hander.</returns>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	public int attackDirHander (int x, int y)
	{
		// Smaller y is the top, so mLogicPositionY > y gives a TOP direction. Example: at (5,5),
		// target (6,4) gives DIR_TOP_RIGHT. On the same tile the current Direction is kept.
		if (mLogicPositionY == y) {
			if (mLogicPositionX < x) {
				return (int)DisplayDirection.DIR_RIGHT;
			} else if (mLogicPositionX > x) {
				return (int)DisplayDirection.DIR_LEFT;
			}
		} else if (mLogicPositionY > y) {
			if (mLogicPositionX < x) {
				return (int)DisplayDirection.DIR_TOP_RIGHT;
			} else if (mLogicPositionX > x) {
				return (int)DisplayDirection.DIR_TOP_LEFT;
			} else if (mLogicPositionX == x) {
				return (int)DisplayDirection.DIR_TOP;
			}
		} else if (mLogicPositionY < y) {
			if (mLogicPositionX < x) {
				return (int)DisplayDirection.DIR_BOT_RIGHT;
			} else if (mLogicPositionX > x) {
				return (int)DisplayDirection.DIR_BOT_LEFT;
			} else if (mLogicPositionX == x) {
				return (int)DisplayDirection.DIR_BOTTOM;
			}
		}
		return mPlayer.Direction;
	}
	
	public bool SendRunEvent (int dir)
	{
		Dictionary<object, object> param = new Dictionary<object, object> ();
		// Runs three tiles. It returns false only when following and the landing tile equals the
		// finding target. When mDispatchEvent is off it sends nothing but still returns true.
		Vector2 xy = NextPosition (dir, 3, false);
		if (!mFollowing || mFindingTargetX != xy.x || mFindingTargetY != xy.y) {
			if (mDispatchEvent) {
				param ["dir"] = (int)dir;
				param ["newx"] = (int)xy.x;
				param ["newy"] = (int)xy.y;
				param ["srcid"] = this.mParam;
				run (dir, (int)xy.x, (int)xy.y);
				Global.mInterClient.Run (dir, (int)xy.x, (int)xy.y);
			}
			return true;
		}
		return false;
	}
	
	public bool SendWalkEvent (int dir)
	{
		Dictionary<object, object> param = new Dictionary<object, object> ();
		if (mDispatchEvent) {
			// Moves two tiles using the local run method and sends Walk to the server.
			Vector2 xy = NextPosition (dir, 2, false);
			param ["dir"] = (int)dir;
			param ["newx"] = (int)xy.x;
			param ["newy"] = (int)xy.y;
			param ["srcid"] = this.mParam;
			this.run (dir, (int)xy.x, (int)xy.y);
			Global.mInterClient.Walk (dir, (int)xy.x, (int)xy.y);
			return true;
		}
		return false;
	}
	
	public void SendSlowWalkEvent (int dir)
	{
		Dictionary<object, object> param = new Dictionary<object, object> ();
		if (mDispatchEvent) {
			// One tile with no block check; AStarFindRoad steps along the path through this.
			Vector2 xy = NextPosition (dir, 1, false);
			param ["dir"] = (int)dir;
			param ["newx"] = (int)xy.x;
			param ["newy"] = (int)xy.y;
			param ["srcid"] = this.mParam;
			this.walk (dir, (int)xy.x, (int)xy.y);
			Global.mInterClient.SlowWalk (dir, (int)xy.x, (int)xy.y);
		}
	}
	
	public void addPlantLoading ()//增加采集采集进度条
	{
		// Advances the loading bar only when DisplayMap has one.
		if (DisplayMap.mPlantLoading != null) {
			DisplayMap.mPlantLoading.SetLoadingProcess ();
		}
	}
	/// <summary>
	/// 移除采集条
	/// </summary>
	public void removePlantLoading ()
	{
		
	}
	/// <summary>
	/// 副本采集器的血量采集时更新
	/// </summary>
	public void setPlantLoadingProcess ()
	{
	}
	
	/// <summary>
	/// 设置默认技能
	/// </summary>
	public void SetDefaultSkill (int skill_type = 0)
	{
		// A positive id is used as given. Otherwise the job decides: soldiers use spin; mages use
		// fire, then dispersion, then spin; monks use utterance, then spin. Other jobs leave the
		// value unchanged.
		XmlDataParse.PointerStatus=false;
		if (skill_type > 0) {
			DisplayMap.mDefaultKill = skill_type;
		} else {
			if (Global.mInterClient.mMainCharacter.mJob == IDCode.ACCOUNT_JOB_SOLDIER) {
				DisplayMap.mDefaultKill = IDCode.SKILL_SOL_SPIN;
			} else
			if (Global.mInterClient.mMainCharacter.mJob == IDCode.ACCOUNT_JOB_MAGE) {
				if (Global.mInterClient.mMainCharacter.mSkills.ContainsKey (IDCode.SKILL_MAG_FIRE)) {
					DisplayMap.mDefaultKill = IDCode.SKILL_MAG_FIRE;
				} else if (Global.mInterClient.mMainCharacter.mSkills.ContainsKey (IDCode.SKILL_MAG_DISPERSION)) {
					DisplayMap.mDefaultKill = IDCode.SKILL_MAG_DISPERSION;
				} else {
					DisplayMap.mDefaultKill = IDCode.SKILL_SOL_SPIN;
				}
			} else
			if (Global.mInterClient.mMainCharacter.mJob == IDCode.ACCOUNT_JOB_MONK) {
				if (Global.mInterClient.mMainCharacter.mSkills.ContainsKey (IDCode.SKILL_MON_UTTERANCE)) {
					DisplayMap.mDefaultKill = IDCode.SKILL_MON_UTTERANCE;
				} else {
					DisplayMap.mDefaultKill = IDCode.SKILL_SOL_SPIN;
				}
			}
		}
	}
	
	
	//寻找当前方向可以走的点
	private Vector2 FindPointToGo (int x, int y)
	{
		// Tests exactly one neighbour of the target, on the side the player is on, and returns it
		// if passable. Otherwise it returns the target tile. Example: player (10,10), target
		// (13,11) tests (12,10). A player on the target tile tests the target tile itself.
		int dx = x;
		int dy = y;
		bool flag = false;
		if (mLogicPositionX > dx) {
			if (mLogicPositionY > dy) { //人在目标点右下方
				if (CanGoto (dx + 1, dy + 1)) {
					return new Vector2 (dx + 1, dy + 1);
				} else {
					flag = true;
				}
			} else if (mLogicPositionY == dy || flag) {
				flag = false;
				if (CanGoto (dx + 1, dy)) {
					return new Vector2 (dx + 1, dy);
				} else {
					flag = true;
				}
			} else if (mLogicPositionY < dy || flag) {
				flag = false;
				if (CanGoto (dx + 1, dy - 1)) {
					return new Vector2 (dx + 1, dy - 1);
				} else {
					flag = true;
				}
			}
		} else if (mLogicPositionX == dx || flag) {
			flag = false;
			if (mLogicPositionY > dy) {
				if (CanGoto (dx, dy + 1)) {
					return new Vector2 (dx, dy + 1);
				} else {
					flag = true;
				}
			} else if (mLogicPositionY == dy || flag) {
				flag = false;
				if (CanGoto (dx, dy)) {
					return new Vector2 (dx, dy);
				} else {
					flag = true;
				}
			} else if (mLogicPositionY < dy || flag) {
				flag = false;
				if (CanGoto (dx, dy - 1)) {
					return new Vector2 (dx, dy - 1);
				} else {
					flag = true;
				}
			}
		} else if (mLogicPositionX < dx || flag) {
			flag = false;
			if (mLogicPositionY > dy) {
				if (CanGoto (dx - 1, dy + 1)) {
					return new Vector2 (dx - 1, dy + 1);
				} else {
					flag = true;
				}
			} else if (mLogicPositionY == dy || flag) {
				flag = false;
				if (CanGoto (dx - 1, dy)) {
					return new Vector2 (dx - 1, dy);
				} else {
					flag = true;
				}
			} else if (mLogicPositionY < dy || flag) {
				flag = false;
				if (CanGoto (dx - 1, dy - 1)) {
					return new Vector2 (dx - 1, dy - 1);
				} else {
					flag = true;
				}
			}
		}
		return new Vector2 (x, y);
	}
	/// <summary>
	/// 所在的坐标点是否可以到
	/// </summary>
	/// <returns><c>true</c> if this instance can goto the specified x y; otherwise, <c>false</c>.</returns>
	/// <param name="x">The x coordinate.</param>
	/// <param name="y">The y coordinate.</param>
	public bool CanGoto (int x, int y)
	{
		// Codes above 100 always block. Codes from 1 to 100 block unless this player's mWalkThrow
		// is set. Zero or less is passable.
		int t=DisplayMap.GetBlockLogic((int)x,(int)y);
		if (t > 100 || (t > 0 && !this.mWalkThrow)) { // 试探性移动
			return false;
		}
		return true;
	}

}
