/*
 * Drives the client's automatic hunting mode from a Unity MonoBehaviour: each frame, Update
 * advances several real-time timers, animates the hook button between its idle and active sprites,
 * finds and attacks monsters, picks up nearby drops and drinks potions or uses scrolls when HP or
 * MP fall below thresholds. Most state is shared through static fields on DisplayMap
 * (mAutoFightState, mTarget, mStartFindTarget, mStartAutoFight, mIsOutHookPoint and others), which
 * this class both reads and writes. Player settings live in PlayerPrefs and are mirrored into the
 * threshold fields and the 21-slot mHookSelectedList. GetSettingData loads them, SaveSetting
 * writes them back, and Start must run before any setting index is read. Hook toggles the mode:
 * BeginHook schedules StartAutoFight half a second later, which sets state 1 and records the hook
 * point, and StopHook ends it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using Hook;

public class HookController : MonoBehaviour {
	/// <summary>
	/// Hook toggle button. Its sprite name doubles as the on/off state: "zdzd" is shown while idle
	/// and "tzzd" while state 1 auto-fight runs, and Hook branches on it.
	/// </summary>
	public UISprite mHookButtonSP;
	/// <summary>
	/// Container for the "auto activity" tip; Update and HideAutoTips show or hide it according to
	/// the current automatic mode.
	/// </summary>
	public GameObject mAutoActTips;
	/// <summary>
	/// Frame animator for the tip; its mHead prefix plus mEffectFrame builds the sprite name
	/// written into mAutoActTipsSprite.
	/// </summary>
	public TipsEffectUV mAutoActTipsEffectUv;
	public UISprite mAutoActTipsSprite;
	/// <summary>
	/// Label sprite under the tip, switched between the fighting, collecting and path-finding
	/// captions.
	/// </summary>
	public UISprite mActTips;
	

	/// <summary>
	/// Last times (in Global.getTime units) at which an MP item, a special HP item and a special MP
	/// item were used; each gate compares tick + interval * 1000 against mNowTime.
	/// </summary>
	private int mNormalAutoMPHighTick = 0;
	private int mSpecialAutoHPLowTick = 0;
	private int mSpecialAutoMPLowTick = 0;
	
	/// <summary>
	/// Thresholds loaded from PlayerPrefs. Fields ending in BP are HP/MP percentages compared as hp
	/// &lt;= maxHp * BP / 100, and fields ending in GP are minimum intervals multiplied by 1000
	/// before being added to a tick.
	/// </summary>
	[HideInInspector]
	public int mRandomProHPLowTime = 20;
	[HideInInspector]
	public int mEscapeHPLowTime = 20;
	[HideInInspector]
	public int mNormalAutoHPHighBP = 60;
	[HideInInspector]
	public int mNormalAutoHPHighGP = 2;
	
	
	[HideInInspector]
	public int mNormalAutoMPHighBP = 60;
	[HideInInspector]
	public int mNormalAutoMPHighGP = 2;
	[HideInInspector]
	public int mSpecialAutoHPLowBP = 25;
	[HideInInspector]
	public int mSpecialAutoMPLowBP = 25;
	[HideInInspector]
	public int mSpecialAutoHPLowGP = 2;
	[HideInInspector]
	public int mSpecialAutoMPLowGP = 2;
	[HideInInspector]
	public int mEscapeLowHPBP = 20;
	[HideInInspector]
	public int mRandomLowHPBP = 60;
	
	/// <summary>
	/// Comma-joined names of potions the normal HP/MP routines may drink; an item qualifies when
	/// its definition name occurs anywhere in this string (IndexOf substring match).
	/// </summary>
	private string mNormalAutoHPHighItem = "金创药(小),金创药(中),强效金创药";
	private string mNormalAutoMPHighItem = "魔法药(小),魔法药(中),强效魔法药";
	/// <summary>
	/// Extra name lists consulted only when the normal routines are called with force set.
	/// </summary>
	private string mAutoHPLowItem = string.Empty;
	private string mAutoMPLowItem = string.Empty;
	/// <summary>
	/// Button swap animation: mIsChangeHookButton requests a swap, mHookState 0 means fading and 1
	/// means finished, and mChangeState 0 fades out while 1 fades back in.
	/// </summary>
	private bool mIsChangeHookButton = false;
	private int mHookState = 0;
	private int mChangeState = 0;
	/// <summary>
	/// Logical tile position sampled at the previous position check, used to detect that the player
	/// has stopped moving.
	/// </summary>
	private Vector2 mPlayerPos = new Vector2(0, 0);
	private int mSkillID = 0;
	[HideInInspector]
	public List<int> mHookSelectedList = new List<int>();
	/// <summary>
	/// ID of the clicked ground item last chosen for pickup, checked again by CheckItemExist one
	/// second later.
	/// </summary>
	private uint mLastPickUpItemID = 0;
	private int mNormalAutoHPHighTick = 0;

	/// <summary>
	/// Frame timers below accumulate unscaled seconds (deltaTime / timeScale) so their periods do
	/// not change with game speed.
	/// </summary>
	private bool mStartToCheckHPMP = false;
	private float mStartToCheckHPMPTime = 0;
	private float mUpdatePointTime = 0;
	private float mUpdatePointTimeAutoFight = 0;
	private float mFindMonTime = 0;
	private float mCheckPickItemTime = 0;
	/// <summary>
	/// Current time from Global.getTime(), refreshed each Update before any potion routine compares
	/// ticks against it.
	/// </summary>
	private uint mNowTime = 0;
	private float mTryUseMoFaDunTime = 0;
	private BoxCollider mHookButtonBox;
	private XmlDataParse xmlDataParse;
	private UIMsgReceive uiMsgReceive;
	private HookHelper helper;
	/// <summary>
	/// Number of ground items owned by nobody or by the main character, recounted on every
	/// CanPickUpItem scan.
	/// </summary>
	private int itemCount = 0;
	
	/// <summary>
	/// Paces skill use in AutoFightMonster through IsUpdateTime(300) for near skills and
	/// IsUpdateTime(600) otherwise.
	/// </summary>
	private TimeInterval mTimeInterval = new TimeInterval();
	
	/// <summary>
	/// Static so every instance and other classes share one dungeon navigation state; isInFuben
	/// switches the fight logic from hook-point return to dungeon navigation.
	/// </summary>
	public static FubenNavigate fubenNavigate = new FubenNavigate();

	/// <summary>
	/// Builds the helper, caches sibling components, starts the skill interval and seeds
	/// mHookSelectedList before GetSettingData, because GetSettingData assigns by index and needs
	/// all 21 slots to exist.
	/// </summary>
	void Start ()
	{
		helper = new HookHelper(this);
		xmlDataParse = gameObject.GetComponent<XmlDataParse>();
		uiMsgReceive = Global.uiMsgReceive;
		mHookButtonBox = mHookButtonSP.GetComponent<BoxCollider> ();
		mTimeInterval.StartTime ();
		// Seeds 21 flags: slots 9 and 10 (random and escape potions) start at 0 and the rest at 1;
		// GetSettingData then overwrites every slot.
		for ( int i = 0;i < 21;i++ ) {
			if ( ( i == 9 || i == 10 ) ) {
                mHookSelectedList.Add( 0 );
				continue;
            }
			mHookSelectedList.Add( 1 );
		}
		GetSettingData();
		// Hides any leftover tip and requests a button reset if the sprite starts out as the
		// active one.
		this.HideAutoTips();
		mHookButtonBox.enabled = true;
	}
	
	/// <summary>
	/// Scratch list refilled by AutoUseStone with every scroll found in bag positions 0 to 49 and
	/// then searched by UseBestStone.
	/// </summary>
	private List<InterItem> mAllStone = new List<InterItem>();
	
	private Hook.ItemUser itemUser = new Hook.ItemUser();
	/// <summary>
	/// Per-frame order matters: position sync and the button animation run first, mNowTime is
	/// refreshed before anything reads it, target search runs next, and everything after it
	/// requires DisplayMap.mTarget to be non-null.
	/// </summary>
	void Update ()  
	{
		// The out-of-hook-point marker only has meaning in state 1, so any other state clears it.
		if( DisplayMap.mAutoFightState != 1 ) {
			DisplayMap.mIsOutHookPoint = false;
		}
		
		// Every 5 seconds in full-auto (state 2), if the player is still on the tile sampled last
		// time, the position is sent to the server once and mUpdatePos blocks repeats; otherwise
		// the new tile is sampled. Example: sampled (40,12) and still at (40,12) five seconds
		// later triggers MainPlayerLocalPosition.
		if( mUpdatePointTimeAutoFight < 5 ) {
			mUpdatePointTimeAutoFight += Time.deltaTime / Time.timeScale;
		} else {
			mUpdatePointTimeAutoFight = 0;
			if( DisplayMap.mTarget != null && DisplayMap.mAutoFightState == 2 ) {
				if( DisplayMap.mUpdatePos == false && ( int )mPlayerPos.x == DisplayMap.mTarget.mLogicPositionX && ( int )mPlayerPos.y ==
					DisplayMap.mTarget.mLogicPositionY ) {
					DisplayMap.mUpdatePos = true;
					Global.mInterClient.MainPlayerLocalPosition( DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY,
						DisplayMap.mTarget.mPlayer.Direction );
				} else {
					mPlayerPos.x = DisplayMap.mTarget.mLogicPositionX;
					mPlayerPos.y = DisplayMap.mTarget.mLogicPositionY;
				}
			}
		}
		// The same stationary-position check runs on a 10 second period while state 1 hook mode is
		// active.
		if( mUpdatePointTime < 10 ) {
			mUpdatePointTime += Time.deltaTime / Time.timeScale;
		} else {
			mUpdatePointTime = 0;
			if( DisplayMap.mTarget != null && DisplayMap.mAutoFightState == 1 ) {
				if( DisplayMap.mUpdatePos == false && ( int )mPlayerPos.x == DisplayMap.mTarget.mLogicPositionX && ( int )mPlayerPos.y ==
					DisplayMap.mTarget.mLogicPositionY ) {
					DisplayMap.mUpdatePos = true;
					Global.mInterClient.MainPlayerLocalPosition( DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY,
						DisplayMap.mTarget.mPlayer.Direction );
				} else {
					mPlayerPos.x = DisplayMap.mTarget.mLogicPositionX;
					mPlayerPos.y = DisplayMap.mTarget.mLogicPositionY;
				}
			}
		}
		// Button swap: the collider is disabled during the fade so it cannot be clicked twice.
		// Alpha drops by 0.2 per frame, the sprite flips between "zdzd" and "tzzd" once alpha
		// reaches 0, and alpha then rises back to 1. One more frame clears the request and
		// re-enables the collider.
		if( mIsChangeHookButton ) {
			mHookButtonBox.enabled = false;
			if( mHookState == 0 ) {
				if( mChangeState == 0 && mHookButtonSP.alpha > 0 ) {
					mHookButtonSP.alpha -= 0.2f;
					if( mHookButtonSP.alpha <= 0 ) {
						mChangeState = 1;
						if( mHookButtonSP.spriteName == "zdzd" ) {
							mHookButtonSP.spriteName = "tzzd";
						} else {
							mHookButtonSP.spriteName = "zdzd";
						}
						mHookButtonSP.MakePixelPerfect();
					}
				} else {
					mHookButtonSP.alpha += 0.2f;
					if( mHookButtonSP.alpha >= 1 ) {
						mChangeState = 0;
						mHookState = 1;
					}
				}
			} else if( mHookState == 1 ) {
				mHookState = 0;
				mIsChangeHookButton = false;
				mHookButtonBox.enabled = true;
			}
		}
		// Refreshed before AutoFindMonster and the potion routines, since all their interval gates
		// compare against it.
		mNowTime = Global.getTime();
		
		AutoFindMonster();
		
		if( DisplayMap.mTarget != null ) {
			// While the character is in the pickup state, pickup at the current tile is retried
			// once per second.
			if( DisplayMap.mTarget.mState == ( int )StatusDef.do_pickup_item /* Hook Item   拾取状态*/ ) {
				mCheckPickItemTime += Time.deltaTime / Time.timeScale;
				if( mCheckPickItemTime >= 1 ) {
					mCheckPickItemTime = 0;
					xmlDataParse.TryPickupItem( DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY );
				}
			}
			
			AutoFightMonster();
			CheckUseMoFaDunTime();
			// HP/MP checks run at most every 0.2 seconds, and only while the character is not
			// standing and is alive; standing or death clears the flag immediately.
			if( DisplayMap.mTarget.mState != ( int )StatusDef.stand /* Hook Item   站立状态*/  && Global.mInterClient.mMainCharacter.mHp >
				0 ) {
				if( mStartToCheckHPMPTime < 0.2f ) {
					mStartToCheckHPMPTime += Time.deltaTime / Time.timeScale;
					mStartToCheckHPMP = false;
				} else {
					mStartToCheckHPMPTime = 0;
					mStartToCheckHPMP = true;
				}
			} else {
				mStartToCheckHPMP = false;
			}
			if( mStartToCheckHPMP ) {
				AutoCheckAndUseItem();
			}
			//mAutoActTips 自动状态的东西
			if( DisplayMap.mIsStopDoingSth ) {
				if( mAutoActTips.activeSelf == true ) {
					if( xmlDataParse.mFlyButton.activeSelf == true ) {
						xmlDataParse.HideFlyButton();
					}
					mAutoActTips.SetActive( false );
				}
				if( mHookButtonSP.spriteName == "tzzd" ) {
					mIsChangeHookButton = true;
				}
				return;
			}
			
			// Full-auto does not use the active button sprite, so a "tzzd" button is swapped back
			// to "zdzd" while the fighting caption shows.
			if( DisplayMap.mAutoFightState == 2 ) { //全自动
				if( mHookButtonSP.spriteName == "tzzd" ) {
					mIsChangeHookButton = true;
				}
				if( mAutoActTipsEffectUv.mHead != "hg" ) {
					mAutoActTipsEffectUv.mHead = "hg";
					mAutoActTipsSprite.spriteName = mAutoActTipsEffectUv.mHead + mAutoActTipsEffectUv.mEffectFrame;
				}
				if( mActTips.spriteName != "zdzhandouz" ) {
					mActTips.spriteName = "zdzhandouz";
					mActTips.MakePixelPerfect();
				}
				if( xmlDataParse.mFlyButton.activeSelf == true ) {
					xmlDataParse.HideFlyButton();
				}
				if( mAutoActTips.activeSelf == false ) {
					mAutoActTips.SetActive( true );
				}
			} else if( DisplayMap.mAutoFightState == 1 ) { //自动战斗
				// State 1 hook mode is the only branch that swaps the button to "tzzd"; it also
				// re-enables the tip animator when its prefix changes.
				if( mHookButtonSP.spriteName == "zdzd" ) {
					mIsChangeHookButton = true;
				}
				if( mAutoActTipsEffectUv.mHead != "hg" ) {
					mAutoActTipsEffectUv.mHead = "hg";
					mAutoActTipsSprite.spriteName = mAutoActTipsEffectUv.mHead + mAutoActTipsEffectUv.mEffectFrame;
					mAutoActTipsEffectUv.enabled = true;
				}
				if( mActTips.spriteName != "zdzhandouz" ) {
					mActTips.spriteName = "zdzhandouz";
					mActTips.MakePixelPerfect();
				}
				if( xmlDataParse.mFlyButton.activeSelf == true ) {
					xmlDataParse.HideFlyButton();
				}
				if( mAutoActTips.activeSelf == false ) {
					mAutoActTips.SetActive( true );
				}
			} else if( DisplayMap.mIsCollecting ) {
				if( mHookButtonSP.spriteName == "tzzd" ) {
					mIsChangeHookButton = true;
				}
				if( mAutoActTipsEffectUv.mHead != "hg" ) {
					mAutoActTipsEffectUv.mHead = "hg";
					mAutoActTipsSprite.spriteName = mAutoActTipsEffectUv.mHead + mAutoActTipsEffectUv.mEffectFrame;
				}
				if( mActTips.spriteName != "zdcaijiz" ) {
					mActTips.spriteName = "zdcaijiz";
					mActTips.MakePixelPerfect();
				}
				if( xmlDataParse.mFlyButton.activeSelf == true ) {
					xmlDataParse.HideFlyButton();
				}
				if( mAutoActTips.activeSelf == false ) {
					mAutoActTips.SetActive( true );
				}
			} else if( DisplayMap.mIsCrossAuto ) { //寻路
				if( mHookButtonSP.spriteName == "tzzd" ) {
					mIsChangeHookButton = true;
				}
				if( mAutoActTipsEffectUv.mHead != "hg" ) {
					mAutoActTipsEffectUv.mHead = "hg";
					mAutoActTipsSprite.spriteName = mAutoActTipsEffectUv.mHead + mAutoActTipsEffectUv.mEffectFrame;
					mAutoActTipsEffectUv.enabled = true;
				}
				if( mActTips.spriteName != "zdxunluz" ) {
					mActTips.spriteName = "zdxunluz";
					mActTips.MakePixelPerfect();
				}
				if( mAutoActTips.activeSelf == false ) {
					mAutoActTips.SetActive( true );
				}
			} else {
				if( mAutoActTips.activeSelf == true ) {
					if( xmlDataParse.mFlyButton.activeSelf == true ) {
						xmlDataParse.HideFlyButton();
					}
					mAutoActTips.SetActive( false );
				}
				// With no automatic mode running, the tip is hidden and the button returns to
				// idle, except during BeginHook's half-second wait, which would otherwise flip it
				// back before StartAutoFight sets state 1.
				if( waitForStartAutoFight == false && mHookButtonSP.spriteName == "tzzd" ) {
					mIsChangeHookButton = true;
				}
			}
			mAutoActTipsSprite.MakePixelPerfect();
		}
	} //update
	
	private void AutoFindMonster()
	{
		//如果是自动战斗或一键打怪才寻找目标
		if( DisplayMap.mAutoFightState != 0 || DisplayMap.mOneAttack ) {
			// The timer is not advanced further once it reaches half a second, so FindMonster runs
			// on each later frame that passes the mode check.
			if (mFindMonTime < 0.5f)
			{
				mFindMonTime += Time.deltaTime / Time.timeScale;
			}
			else
			{
				FindMonster();
			}
		}
	}
	
	private void AutoFightMonster()
	{
		// Runs only after FindMonster's autoAttack has engaged (mStartAutoFight) and no stop
		// request is pending.
		if (!DisplayMap.mStartAutoFight)
		{
			return;
		}

		if( DisplayMap.mIsStopDoingSth ) {
			return;
		}
		
		// A one-shot skill chosen by the player (mOneSkill) takes priority over the default skill.
		mSkillID = DisplayMap.mOneSkill;
		if (mSkillID == 0)
		{
			mSkillID = DisplayMap.mDefaultKill;
		}
		if (InterSkill.IsNearSkill(mSkillID))
		{
			// Near skills fire on the 300 interval and others on the 600 interval;
			// mUseSkillNowFlag bypasses the wait and restarts the interval so the next automatic
			// cast waits a full period.
			if (mTimeInterval.IsUpdateTime(300) || DisplayMap.mUseSkillNowFlag) {
				if( DisplayMap.mUseSkillNowFlag ) {
					mTimeInterval.ResetTime();
				}
				DisplayMap.mUseSkillNowFlag = false;
				// A pending one-shot cast: state 1 aims at the attack target's tile and state 2 at
				// the character's own tile. When the cast is sent the method returns; either way
				// mOneSkill and mSkillState are cleared so the cast happens only once.
				switch (DisplayMap.mSkillState)
				{
				case 1:
					DisplayMap.mSkillState = 0;
					if (DisplayMap.mTarget.AttackTarget != null)
					{
						Global.mInterClient.UseSkill( DisplayMap.mOneSkill, DisplayMap.mTarget.AttackTarget.mLogicPositionX, DisplayMap.mTarget.AttackTarget.mLogicPositionY, DisplayMap.mTarget.AttackTarget.mParam );
						DisplayMap.mOneSkill = 0;
						return;
					}
					DisplayMap.mOneSkill = 0;
					break;
				case 2:
					DisplayMap.mSkillState = 0;
					if (DisplayMap.mTarget.AttackTarget != null)
					{
						Global.mInterClient.UseSkill( DisplayMap.mOneSkill, DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY, DisplayMap.mTarget.mParam );
						DisplayMap.mOneSkill = 0;
						return;
					}
					DisplayMap.mOneSkill = 0;
					break;
				}
				
				// Without enough MP for the chosen skill, the basic attack is used instead.
				if( helper.IsEnoughMp(mSkillID) == false ) {
					DisplayMap.mTarget.attack( ( int )SkillDef.AttackSkill );
				} else {
					// With option 11 on and the skill learned, it is cast first when MP covers
					// spell_def + spell * (level + 1) / 4 in integer math. Example: spell_def 10,
					// spell 8, level 2 gives 10 + 24 / 4 = 16 MP.
					if( CheckHookFlag(  11 ) && Global.mInterClient.mMainCharacter.mSkills.ContainsKey( SkillDef.picong_id ) ) {
						InterSkill ifcq1 = Global.mInterClient.mMainCharacter.mSkills[SkillDef.picong_id] as InterSkill;
						if( Global.mInterClient.mSkillDesp.ContainsKey ( SkillDef.picong_id ) ) {
							InterSkillDef isd = Global.mInterClient.mSkillDesp[SkillDef.picong_id] as InterSkillDef;
							if( Global.mInterClient.mMainCharacter.mMp >= isd.spell_def + isd.spell * ( ifcq1.mLevel + 1 ) / 4 ) {
								DisplayMap.mTarget.attack( SkillDef.picong_id );
							}
						}
					}
					DisplayMap.mTarget.attack( ( int )mSkillID );
				}
			}
		}
		else if (mTimeInterval.IsUpdateTime(600) || DisplayMap.mUseSkillNowFlag) {
			// The ranged path uses the same forced-cast and one-shot handling as the near path,
			// with the longer interval and no extra skill.
			if( DisplayMap.mUseSkillNowFlag ) {
				mTimeInterval.ResetTime();
			}
			DisplayMap.mUseSkillNowFlag = false;
			switch (DisplayMap.mSkillState)
			{
			case 1:
				DisplayMap.mSkillState = 0;
				if (DisplayMap.mTarget.AttackTarget != null)
				{
					Global.mInterClient.UseSkill( DisplayMap.mOneSkill, DisplayMap.mTarget.AttackTarget.mLogicPositionX, DisplayMap.mTarget.AttackTarget.mLogicPositionY, DisplayMap.mTarget.AttackTarget.mParam );
					DisplayMap.mOneSkill = 0;
					return;
				}
				DisplayMap.mOneSkill = 0;
				break;
			case 2:
				DisplayMap.mSkillState = 0;
				if (DisplayMap.mTarget.AttackTarget != null)
				{
					Global.mInterClient.UseSkill( DisplayMap.mOneSkill, DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY, DisplayMap.mTarget.mParam );
					DisplayMap.mOneSkill = 0;
					return;
				}
				DisplayMap.mOneSkill = 0;
				break;
			}
			if( helper.IsEnoughMp(mSkillID) == false ) {
				DisplayMap.mTarget.attack( ( int )SkillDef.AttackSkill );
			} else {
				DisplayMap.mTarget.attack( ( int )mSkillID );
			}
		}
	}
	
	/// <summary>
	/// Only the MoJin job is affected: helper.TryUseMofadun is attempted once every 10 unscaled
	/// seconds.
	/// </summary>
	void CheckUseMoFaDunTime(){
		if( Global.mInterClient.mMainCharacter.mJob != ( int )JobDef.MoJin )
			return;
		if( mTryUseMoFaDunTime < 10 ) {
			mTryUseMoFaDunTime += Time.deltaTime / Time.timeScale;
	   	} else {
			mTryUseMoFaDunTime = 0;
			helper.TryUseMofadun();
		}
	}
	
	//挂机停止，花瓣表示进行中，移动/锁定/采集/寻路
	public void HideAutoTips()
	{
		// The fly button is hidden only while the tip is visible. The button swap is requested
		// only when no auto-fight start is pending, so BeginHook's delay cannot undo the swap.
		if( mAutoActTips.activeSelf == true ) {
			if( xmlDataParse.mFlyButton.activeSelf == true ) {
				xmlDataParse.HideFlyButton();
			}
			mAutoActTips.SetActive( false );
		}
		if (waitForStartAutoFight == false && mHookButtonSP.spriteName == "tzzd") {
			mIsChangeHookButton = true;
		}
	}

	public void Hook()
	{
		// The idle sprite means hooking is off, so a click starts it; any other sprite stops it,
		// and the swap animation is requested only when the sprite is the active one.
		if ( mHookButtonSP.spriteName == "zdzd" )
		{
			mIsChangeHookButton = true;
			BeginHook();
		}
		else 
		{
			if ( mHookButtonSP.spriteName == "tzzd" )
			{
				mIsChangeHookButton = true;
			}
			StopHook();
		}
	}
	
	private void FindMonster()
	{
		// Search is skipped while an item pickup is in progress, when there is no controlled
		// character, or while that character is petrified.
		if( XmlDataParse.BeginPickUp ) {
			return;
		}
		if( DisplayMap.mTarget == null ) {
			return;
		}
		if ( DisplayMap.mTarget.mPetrifaction )
		{
			return;
		}
		
		if (DisplayMap.mStartFindTarget)
		{
			// Each new search clears mStartAutoFight, so AutoFightMonster pauses until autoAttack
			// engages again.
			DisplayMap.mStartAutoFight = false;
			// Outside one-key attack mode, reachable drops take priority: if CanPickUpItem starts
			// or continues a pickup, the search waits for a later frame.
			if (!DisplayMap.mOneAttack) {
				if( CanPickUpItem() ) {
					return;
				}
			}
			//1-挂机  2-全自动
			//当挂机时，超出挂机点一定的距离，会自动回原点
			if (!fubenNavigate.isInFuben && DisplayMap.mAutoFightState == 1 && DisplayMap.mIsOutHookPoint == false)
			{
				// Leash check in state 1 outside dungeons: more than 18 tiles from the hook point
				// on either axis sends the character back. Example: hook point (100,100) and
				// character at (119,105) gives 19 > 18, so it returns.
				if (Mathf.Abs( DisplayMap.mHookPoint.x - DisplayMap.mTarget.mLogicPositionX ) > 18 || Mathf.Abs( DisplayMap.mHookPoint.y - DisplayMap.mTarget.mLogicPositionY ) > 18)
				{
					ReturnToHookPoint();
					return;
				}
			}
			
			if ( DisplayMap.mIsOutHookPoint )
			{
				return;
			}
			
			bool mIsAttack = false;
			// With option 8 off, state 1 does not search for monsters; mStartFindTarget stays set,
			// so the check repeats on later frames.
			if( CheckHookFlag( 8 ) == false && DisplayMap.mAutoFightState == 1 )
				return;
			// autoAttack is given the current skill when MP allows and the basic attack otherwise;
			// a false result means no target was engaged.
			if( helper.IsEnoughMp(mSkillID) ) {
				mIsAttack = DisplayMap.mTarget.autoAttack( mSkillID, true );
			} else {
				mIsAttack = DisplayMap.mTarget.autoAttack( ( int )SkillDef.AttackSkill, true );
			}
			if ( !mIsAttack )
			{
				// With nothing to attack, dungeons continue the navigation path and the open world
				// walks back to the hook point.
				if( fubenNavigate.isInFuben ) {
					DisplayMap.mTarget.FubenNavigateWithSpan();
				} else {
					ReturnToHookPoint();
				}
			}
			
			DisplayMap.mStartFindTarget = false;
		}
		// Rearms the search once the attack target is gone, unless the character is walking back
		// to the hook point or is on the named map, where automatic searching does not restart.
		if ( DisplayMap.mAutoFightState != 0 && DisplayMap.mTarget.AttackTarget == null && DisplayMap.mIsOutHookPoint == false && Global.mInterClient.mMap.mName!="屠魔战场" )
		{
			DisplayMap.mStartFindTarget = true;
		}
	}
	
	private void ReturnToHookPoint()
	{
		// Clears the fight state along with the movement so that, until mIsOutHookPoint is
		// cleared, FindMonster returns early instead of attacking on the way back.
		DisplayMap.mTarget.Goto( ( int )DisplayMap.mHookPoint.x, ( int )DisplayMap.mHookPoint.y );
		DisplayMap.mIsOutHookPoint = true;
		DisplayMap.mStartAutoFight = false;
		DisplayMap.mLastFindTargetName = string.Empty;
		DisplayMap.mLastFindTargetID = 0;
		DisplayMap.mTarget.AttackTarget = null;
	}
	
	//被怪物攻击时执行
	public void AttackedByAttacker(int attacker)
	{
		// Ghost keys are the attacker ID as a string; the lock guards the shared ghost table
		// during the lookup.
		lock (Global.mInterClient.mMap.mGhosts)
		{
			if (Global.mInterClient.mMap.mGhosts.ContainsKey(attacker.ToString()))
			{
				InterGhost AttackerTarget = Global.mInterClient.mMap.mGhosts[attacker.ToString()];
				switch (AttackerTarget.mType)
				{
				case ( int )GhostTypeDef.player /* Hook Item 玩家*/ : 
				{
					// Player attackers are fought back only while auto-fight has engaged a target;
					// monsters and bosses are fought back whenever option 7 is on, even outside
					// hook mode.
					if (DisplayMap.mStartAutoFight)
					{
						DisplayMap.mTarget.AttackTarget = DisplayMap.mLayerMid.find_object(System.Convert.ToUInt32(attacker));
						DisplayMap.mTarget.AttackButton(DisplayMap.mDefaultKill);
					}
				}
					break;
				case ( int )GhostTypeDef.monster /* Hook Item 怪物*/ :
				case ( int )GhostTypeDef.bigboss /* Hook Item 大BOSS*/  : 
				{
					if (mHookSelectedList[7] == 1)
					{
						DisplayMap.mTarget.AttackTarget = DisplayMap.mLayerMid.find_object(System.Convert.ToUInt32(attacker));
						DisplayMap.mTarget.AttackButton(DisplayMap.mDefaultKill);
					}
				}
					break;
				}
			}
		}
	}
	
	public bool CanPickUpItem()
	{
		// A pickup already underway counts as success, so FindMonster keeps waiting until
		// ResetPickItem clears the flag three seconds after it was set.
		if (DisplayMap.mIsPickUpItem == ( int )IsPickUpItemDef.mCanPickUp /* Hook Item */) //已经可以捡物品了
		{
			return true;
		}
		
		
		// New pickups are chosen only while some automatic fight state is active.
		if ( DisplayMap.mAutoFightState != 0 )
		{
			InterGhost nearestItem = null;
			
			Vector2 currentPos = new Vector2( DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY );
			Vector2 ghostPos = new Vector2(0,0);
			Vector2 nearestPos = new Vector2(0,0);
			
			//捡取物品
			lock (Global.mInterClient.mMap.mGhosts)
			{
				int mTempInt = 0;
				// Counts items whose position lies in the bag so that non-money drops can be
				// skipped when the bag is full.
				lock (Global.mInterClient.mMainCharacter.mItems)
				{
					foreach (InterItem iteminPos in Global.mInterClient.mMainCharacter.mItems.Values)
					{
						if (InterItemDef.IsPosInBag(iteminPos.mPosition))
						{
							mTempInt += 1;
						}
					}
					
				}
				// itemCount counts drops owned by no one or by the main character; the
				// clicked-item branch below uses it.
				itemCount = 0;
				foreach ( InterGhost ghost in Global.mInterClient.mMap.mGhosts.Values ) {
					if ( ghost.mType == ( int )GhostTypeDef.item ) {
						if( ghost.mMapItemOwner != 0 && ( ghost.mMapItemOwner != Global.mInterClient.mMainCharacter.mID ) ) {
							continue;
						}
							
						itemCount ++;
					}
				}
				foreach (InterGhost ghost in Global.mInterClient.mMap.mGhosts.Values)
				{
					ghostPos.x = ghost.mX;
					ghostPos.y = ghost.mY;
					// Candidates must be item ghosts owned by the main character and within 10
					// tiles (Euclidean). Example: character at (10,10) and drop at (16,18) gives
					// distance 10, which still qualifies.
					if ((ghost.mType == ( int )GhostTypeDef.item ) && (Global.mInterClient.mMainCharacter.mID == ghost.mMapItemOwner) && (Vector2.Distance (currentPos, ghostPos) <= 10))
					{
						//钱、体力药、回城
						if (ghost.mMapItemType == ( int )PickUpItemDef.Money /* 物品*/  ||
							ghost.mMapItemType == ( int )PickUpItemDef.YingLi /* 物品 */ || 
							ghost.mMapItemType == ( int )PickUpItemDef.ScrollHome_0 /* 物品*/  || 
							ghost.mMapItemType == ( int )PickUpItemDef.ScrollHome_7 /* 物品 */ )
						{
							// Money, stamina items and return scrolls are checked before the
							// bag-full test, so these are still collected when the bag is full,
							// unless option 0 is off.
							if (mHookSelectedList[0] == 0) //捡取钱物品
							{
								continue;
							}
						}
						else if( mTempInt >= InterItemDef.BagSize() )
						{//此处检查背包是否已经满了
							continue;
						}
						else if (InterItemDef.IsEquipment(ghost.mMapItemType))
						{
							if (mHookSelectedList[1] == 0) //捡取装备物品
							{
								continue;
							}
							
							// An equipment drop is skipped only when both its quality's DisplayMap
							// flag and the matching list slot (15 to 20) are off; qualities not
							// listed fall under the white setting.
							lock (Global.mInterClient.mItemDesp2)
							{
								if (Global.mInterClient.mItemDesp2.ContainsKey(ghost.mMapItemType))
								{
									switch (Global.mInterClient.mItemDesp2[ghost.mMapItemType].mQuality)
									{
									case ( int )PickUpItemDef.Blue: //蓝色装备
										if (DisplayMap.mPickUpBlue == false && mHookSelectedList[16] == 0)
										{
											continue;
										}
										break;
									case ( int )PickUpItemDef.Purple: //紫色装备
										if (DisplayMap.mPickUpPurple == false && mHookSelectedList[17] == 0)
										{
											continue;
										}
										break;
									case ( int )PickUpItemDef.Golden: //金色装备
										if (DisplayMap.mPickUpGolden == false && mHookSelectedList[18] == 0)
										{
											continue;
										}
										break;
									
									case ( int )PickUpItemDef.Orange: //桔色装备
										if (DisplayMap.mPickUpOrange == false && mHookSelectedList[19] == 0)
										{
											continue;
										}
										break;
									case ( int )PickUpItemDef.Red: //红色装备
										if (DisplayMap.mPickUpRed == false && mHookSelectedList[20] == 0)
										{
											continue;
										}
										break;
									default: //普通装备
										if (DisplayMap.mPickUpWhite == false && mHookSelectedList[15] == 0)
										{
											continue;
										}
										break;
									}
								}
							}
						}
						else if (InterItemDef.IsDrug(ghost.mMapItemType))
						{//药物
							if(mHookSelectedList[2] == 0)
							{//捡取药物设置不为开启
								continue;
							}
						}
						
						// 未设置他人拾取，
						if( ghost.mMapItemOwner != 0 )  {
							// 不管有几个包裹物,只要不是自己的都不拾取
							if( ghost.mMapItemOwner != Global.mInterClient.mMainCharacter.mID ) {
								continue;
							}
						}
						
						// A drop the player clicked is followed only when it is the single ownable
						// drop. With more than one, the click is dropped and the scan continues.
						// Otherwise its ID is stored, CheckItemExist is scheduled after one
						// second, and the method succeeds immediately.
						if (ghost.mID == DisplayMap.mPickUpItemID) //是要寻路到点击物品坐标处
						{
							if (itemCount > 1) //包裹允许捡起是有问题的，因为有其它人的包裹物，弃用
							{
								DisplayMap.mPickUpItemID = 0;
								continue;
							}
							else
							{
								DisplayMap.mPickUpItemID = 0;
								mLastPickUpItemID = ghost.mID;
								if (!DisplayMap.mUpdatePos)
								{
									Invoke("CheckItemExist", 1);
									DisplayMap.mUpdatePos = true;
								}
								
								return true; //自动可以捡物品
							}
						}
						else if (nearestItem == null)
						{
							nearestItem = ghost;
						}
						else 
						{
							// Keeps the nearest candidate; on equal distance the earlier one in
							// the ghost table stays.
							nearestPos.x = nearestItem.mX;
							nearestPos.y = nearestItem.mY;
							
							ghostPos.x = ghost.mX;
							ghostPos.y = ghost.mY;
							
							if (Vector2.Distance(currentPos, nearestPos) > Vector2.Distance(currentPos, ghostPos))
							{
								nearestItem = ghost;
							}
						}
					}
				} //foreach
					
				if (nearestItem != null)
				{
					nearestPos.x = nearestItem.mX;
					nearestPos.y = nearestItem.mY;
				}
			}
			
			if (nearestItem != null)
			{
				DisplayMap.mLastFindTargetName = nearestItem.mName;
				DisplayMap.mLastFindTargetID = nearestItem.mID;
				
				// Marks the pickup as underway and restarts the three-second timer that clears it,
				// so a stuck pickup cannot block monster search forever.
				DisplayMap.mIsPickUpItem = ( int )IsPickUpItemDef.mCanPickUp /* Hook Item */;
				CancelInvoke("ResetPickItem");
				Invoke("ResetPickItem", 3);
			
				// A blocked tile cannot be walked onto, so the character goes to the nearby
				// walkable point from FindPointToGo instead.
				int blockLogic = DisplayMap.GetBlockLogic( nearestItem.mX, nearestItem.mY );
				if (blockLogic > 0)
				{
					Vector2 tempVec2 = DisplayMap.FindPointToGo(nearestItem.mX, nearestItem.mY);//找到可行点
					DisplayMap.mTarget.Goto((int)tempVec2.x, (int)tempVec2.y);
				}
				else
				{
					DisplayMap.mTarget.Goto(nearestItem.mX, nearestItem.mY);
				}

				return true; //找到了个物品，先捡物品
			}
		}
		
		return false; //挂机状态下，没找到可用的物品
	}
			
	void ResetPickItem()
	{
		// Releases the pickup lock set by CanPickUpItem so FindMonster can look for monsters
		// again.
		DisplayMap.mIsPickUpItem = 0;
	}
	
	public void  CheckItemExist()
	{
		// If the clicked drop still exists one second later, the pickup targets are cleared and
		// the local position is resent so the server and client positions agree again.
		lock (Global.mInterClient.mMap.mGhosts)
		{
			if (Global.mInterClient.mMap.mGhosts.ContainsKey(mLastPickUpItemID.ToString()))
			{
				DisplayMap.mLastFindTargetID = 0;
				DisplayMap.mLastFindTargetName = string.Empty;
				DisplayMap.mPickUpItemID = 0;
				Global.mInterClient.MainPlayerLocalPosition( DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY, DisplayMap.mTarget.mPlayer.Direction );
			}
		}
	}

	public void BeginHook()
	{
		// Any current movement is stopped and path-finding mode is cleared. waitForStartAutoFight
		// keeps Update and HideAutoTips from flipping the button back during the 0.5 second delay
		// before StartAutoFight.
		if( DisplayMap.mTarget != null ) {
			DisplayMap.mTarget.StopMove();
		}
		DisplayMap.mIsCrossAuto = false;
		waitForStartAutoFight = true;
		if ( fubenNavigate.isInFuben ) {
			fubenNavigate.NeedNavigate();
		}
		Invoke("StartAutoFight", 0.5f);
	}
	
	public void GetSettingData()
	{
		// The presence of "normal_auto_hp_bp" marks existing settings: if it is found, every field
		// is read back; otherwise the current defaults are written so that later runs find them.
		if (PlayerPrefs.HasKey("normal_auto_hp_bp"))
		{
			mNormalAutoHPHighBP = PlayerPrefs.GetInt("normal_auto_hp_bp");
			mNormalAutoHPHighGP = PlayerPrefs.GetInt("normal_auto_hp_time");
			mNormalAutoMPHighBP = PlayerPrefs.GetInt("normal_auto_mp_bp");
			mNormalAutoMPHighGP = PlayerPrefs.GetInt("normal_auto_mp_time");

			mSpecialAutoHPLowBP = PlayerPrefs.GetInt("special_auto_hp_bp");
			mSpecialAutoHPLowGP = PlayerPrefs.GetInt("special_auto_hp_time");
			mSpecialAutoMPLowBP = PlayerPrefs.GetInt("special_auto_mp_bp");
			mSpecialAutoMPLowGP = PlayerPrefs.GetInt("special_auto_mp_time");

			mRandomLowHPBP = PlayerPrefs.GetInt("random_pro_hp");
			mRandomProHPLowTime = PlayerPrefs.GetInt("random_pro_hp_time");
			mEscapeLowHPBP = PlayerPrefs.GetInt("escape_pro_hp");
			mEscapeHPLowTime = PlayerPrefs.GetInt("escape_pro_hp_time");

			mHookSelectedList[0] = PlayerPrefs.GetInt("hook0"); //pick up all money
			mHookSelectedList[1] = PlayerPrefs.GetInt("hook1"); //pick up all equips
			mHookSelectedList[2] = PlayerPrefs.GetInt("hook2"); //pick up all drugs
			mHookSelectedList[3] = PlayerPrefs.GetInt("hook3"); //is auto use hp
			mHookSelectedList[4] = PlayerPrefs.GetInt("hook4"); //is auto use mp
			mHookSelectedList[5] = PlayerPrefs.GetInt("hook5"); //自动使用“我看谁敢动”
			mHookSelectedList[6] = PlayerPrefs.GetInt("hook6"); //is_use_skill
			mHookSelectedList[7] = PlayerPrefs.GetInt("hook7"); //is radical
			mHookSelectedList[8] = PlayerPrefs.GetInt("hook8"); //scope
			mHookSelectedList[9] = PlayerPrefs.GetInt("hook9"); //玩家喝随机药水
			mHookSelectedList[10] = PlayerPrefs.GetInt("hook10"); //玩家喝逃生药水
			mHookSelectedList[11] = PlayerPrefs.GetInt("hook11"); //一定时间是否自动使用破空命吼
			mHookSelectedList[12] = PlayerPrefs.GetInt("hook12"); //自动使用易容符
			mHookSelectedList[13] = PlayerPrefs.GetInt("hook13"); //自动使用儿童传卡（所有儿童传送卡）
			mHookSelectedList[14] = PlayerPrefs.GetInt("hook14"); //自动使用卡尔克斯七彩礼包
			
			mHookSelectedList[15] = PlayerPrefs.GetInt("pickUp_White"); //pick up white equips
			mHookSelectedList[16] = PlayerPrefs.GetInt("pickUp_Blue"); //pick up blue equips
			mHookSelectedList[17] = PlayerPrefs.GetInt("pickUp_Purple"); //pick up purple equips
			mHookSelectedList[18] = PlayerPrefs.GetInt("pickUp_Yellow"); //pick up yellow equips
			mHookSelectedList[19] = PlayerPrefs.GetInt("pickUp_Orange"); //pick up Orange equips
			mHookSelectedList[20] = PlayerPrefs.GetInt("pickUp_Red"); //Red equips
		}
		else
		{
			PlayerPrefs.SetInt("normal_auto_hp_bp", mNormalAutoHPHighBP);
			PlayerPrefs.SetInt("normal_auto_hp_time", mNormalAutoHPHighGP);
			PlayerPrefs.SetInt("normal_auto_mp_bp", mNormalAutoMPHighBP);
			PlayerPrefs.SetInt("normal_auto_mp_time", mNormalAutoMPHighGP);

			PlayerPrefs.SetInt("special_auto_hp_bp", mSpecialAutoHPLowBP);
			PlayerPrefs.SetInt("special_auto_hp_time", mSpecialAutoHPLowGP);
			PlayerPrefs.SetInt("special_auto_mp_bp", mSpecialAutoMPLowBP);
			PlayerPrefs.SetInt("special_auto_mp_time", mSpecialAutoMPLowGP);

			PlayerPrefs.SetInt("random_pro_hp", mRandomLowHPBP);
			PlayerPrefs.SetInt("random_pro_hp_time", mRandomProHPLowTime);
			PlayerPrefs.SetInt("escape_pro_hp", mEscapeLowHPBP);
			PlayerPrefs.SetInt("escape_pro_hp_time", mEscapeHPLowTime);

			mHookSelectedList[0] = 1; //pick up all money
			mHookSelectedList[1] = 1; //pick up all equips
			mHookSelectedList[2] = 1; //pick up all drugs
			mHookSelectedList[3] = 1; //is auto use hp
			mHookSelectedList[4] = 1; //is auto use mp
			mHookSelectedList[5] = 1; //自动使用我看谁敢动
			mHookSelectedList[6] = 1; //is_use_skill
			mHookSelectedList[7] = 1; //is_radical
			mHookSelectedList[8] = 1; //is_hook_scope
			mHookSelectedList[9] = 1; //玩家喝随机药水
			mHookSelectedList[10] = 1; //玩家喝逃生药水
			mHookSelectedList[11] = 1; //自动使用破空喝吼
			mHookSelectedList[12] = 1; //自动使用易容符
			// Option 13 (scrolls) is the only option defaulted to off on first run.
			mHookSelectedList[13] = 0; //自动使用儿童传卡（所有儿童传送卡）
			mHookSelectedList[14] = 1; //自动使用卡尔克斯七彩礼包
			mHookSelectedList[15] = 1; //pick up white equips
			mHookSelectedList[16] = 1; //pick up blue equips
			mHookSelectedList[17] = 1; //pick up purple equips
			mHookSelectedList[18] = 1; //pick up yellow equips
			mHookSelectedList[19] = 1; //pick up Orange equips
			mHookSelectedList[20] = 1; //Red equips
			
			PlayerPrefs.SetInt("hook0", mHookSelectedList[0]);
			PlayerPrefs.SetInt("hook1", mHookSelectedList[1]);
			PlayerPrefs.SetInt("hook2", mHookSelectedList[2]);
			PlayerPrefs.SetInt("hook3", mHookSelectedList[3]);
			PlayerPrefs.SetInt("hook4", mHookSelectedList[4]);
			PlayerPrefs.SetInt("hook5", mHookSelectedList[5]);
			PlayerPrefs.SetInt("hook6", mHookSelectedList[6]);
			PlayerPrefs.SetInt("hook7", mHookSelectedList[7]);
			PlayerPrefs.SetInt("hook8", mHookSelectedList[8]);
			PlayerPrefs.SetInt("hook9", mHookSelectedList[9]);
			PlayerPrefs.SetInt("hook10", mHookSelectedList[10]);
			PlayerPrefs.SetInt("hook11", mHookSelectedList[11]);
			PlayerPrefs.SetInt("hook12", mHookSelectedList[12]);
			PlayerPrefs.SetInt("hook13", mHookSelectedList[13]);
			PlayerPrefs.SetInt("hook14", mHookSelectedList[14]);

			PlayerPrefs.SetInt("pickUp_White", mHookSelectedList[15]);
			PlayerPrefs.SetInt("pickUp_Blue", mHookSelectedList[16]);
			PlayerPrefs.SetInt("pickUp_Purple", mHookSelectedList[17]);
			PlayerPrefs.SetInt("pickUp_Yellow", mHookSelectedList[18]);
			PlayerPrefs.SetInt("pickUp_Orange", mHookSelectedList[19]);
			PlayerPrefs.SetInt("pickUp_Red", mHookSelectedList[20]);
		}
		
		// Each quality flag on DisplayMap is true when its key is missing or stores 1, and a
		// missing key is written as 1; note that the "pickUp_Yellow" key drives mPickUpGolden.
		if (!PlayerPrefs.HasKey("pickUp_White") || PlayerPrefs.GetInt("pickUp_White") == 1)
		{
			PlayerPrefs.SetInt("pickUp_White", 1);
			DisplayMap.mPickUpWhite = true;
		}
		else
		{
			DisplayMap.mPickUpWhite = false;
		}
		
		if (!PlayerPrefs.HasKey("pickUp_Blue") || PlayerPrefs.GetInt("pickUp_Blue") == 1)
		{
			PlayerPrefs.SetInt("pickUp_Blue", 1);
			DisplayMap.mPickUpBlue = true;
		}
		else
		{
			DisplayMap.mPickUpBlue = false;
		}
		
		if (!PlayerPrefs.HasKey("pickUp_Purple") || PlayerPrefs.GetInt("pickUp_Purple") == 1)
		{
			PlayerPrefs.SetInt("pickUp_Purple", 1);
			DisplayMap.mPickUpPurple = true;
		}
		else
		{
			DisplayMap.mPickUpPurple = false;
		}
		
		if (!PlayerPrefs.HasKey("pickUp_Yellow") || PlayerPrefs.GetInt("pickUp_Yellow") == 1)
		{
			PlayerPrefs.SetInt("pickUp_Yellow", 1);
			DisplayMap.mPickUpGolden = true;
		}
		else
		{
			DisplayMap.mPickUpGolden = false;
		}
		
		if (!PlayerPrefs.HasKey("pickUp_Orange") || PlayerPrefs.GetInt("pickUp_Orange") == 1)
		{
			PlayerPrefs.SetInt("pickUp_Orange", 1);
			DisplayMap.mPickUpOrange = true;
		}
		else
		{
			DisplayMap.mPickUpOrange = false;
		}
		
		if (!PlayerPrefs.HasKey("pickUp_Red") || PlayerPrefs.GetInt("pickUp_Red") == 1)
		{
			PlayerPrefs.SetInt("pickUp_Red", 1);
			DisplayMap.mPickUpRed = true;
		}
		else
		{
			DisplayMap.mPickUpRed = false;
		}
	}
	
	public string GetFormatStringNum(string str)
	{
		// Percentage fields keep at most their first two characters, and an empty or null string
		// becomes "70". Example: "150" becomes "15" and "85" stays "85".
		if(string.IsNullOrEmpty(str))
		{
			return "70";
		}
		return str.Substring(0, str.Length > 2 ? 2 : str.Length);
	}
	
	public string GetFormatTimeString(string str)
	{
		// Unparsable text yields "0" because TryParse leaves the out value at zero on failure.
		int tempInt = 0;
		int.TryParse(str, out tempInt);
		return tempInt.ToString ();
	}
	
	/// <summary>
	/// Saves the setting.
	/// </summary>
	/// <param name='normalAutoHP'>
	/// Normal auto HP.
	/// </param>
	public void SaveSetting(string normalAutoHP, string normalAutoHPTime, 
		string normalAutoMP, string normalAutoMPTime,
		string specialAutoHP, string specialAutoHPTime,
		string specialAutoMP, string specialAutoMPTime,
		
		string randomProHP, string randomProHPTime,
		string escapeHP, string escapeHPTime
		
		)
	{
		// Each percentage and time is normalised and then parsed again; a parse failure stores 0
		// because TryParse writes zero to tempInt.
		int tempInt = 0;

		int.TryParse(GetFormatStringNum( normalAutoHP ), out tempInt);
		PlayerPrefs.SetInt("normal_auto_hp_bp", tempInt);
		int.TryParse(GetFormatTimeString(normalAutoHPTime), out tempInt);
		PlayerPrefs.SetInt("normal_auto_hp_time", tempInt);
		int.TryParse(GetFormatStringNum( normalAutoMP ), out tempInt);
		PlayerPrefs.SetInt("normal_auto_mp_bp", tempInt);
		int.TryParse(GetFormatTimeString(normalAutoMPTime), out tempInt);
		PlayerPrefs.SetInt("normal_auto_mp_time", tempInt);

		int.TryParse(GetFormatStringNum( specialAutoHP ), out tempInt);
		PlayerPrefs.SetInt("special_auto_hp_bp", tempInt);
		int.TryParse(GetFormatTimeString(specialAutoHPTime), out tempInt);
		PlayerPrefs.SetInt("special_auto_hp_time", tempInt);
		int.TryParse(GetFormatStringNum( specialAutoMP ), out tempInt);
		PlayerPrefs.SetInt("special_auto_mp_bp", tempInt);
		int.TryParse(GetFormatTimeString(specialAutoMPTime), out tempInt);
		PlayerPrefs.SetInt("special_auto_mp_time", tempInt);
		
		int.TryParse(GetFormatStringNum( randomProHP ), out tempInt);
		PlayerPrefs.SetInt("random_pro_hp", tempInt);
		int.TryParse(GetFormatTimeString(randomProHPTime), out tempInt);
		PlayerPrefs.SetInt("random_pro_hp_time", tempInt);
		int.TryParse(GetFormatStringNum( escapeHP ), out tempInt);
		PlayerPrefs.SetInt("escape_pro_hp", tempInt);
		int.TryParse(GetFormatTimeString(escapeHPTime), out tempInt);
		PlayerPrefs.SetInt("escape_pro_hp_time", tempInt);

		PlayerPrefs.SetInt("hook0", mHookSelectedList[0]); //pick up all money
		PlayerPrefs.SetInt("hook1", mHookSelectedList[1]); //pick up all equips
		PlayerPrefs.SetInt("hook2", mHookSelectedList[2]); //pick up all drugs
		PlayerPrefs.SetInt("hook3", mHookSelectedList[3]); //is auto use hp
		PlayerPrefs.SetInt("hook4", mHookSelectedList[4]); //is auto use mp
		PlayerPrefs.SetInt("hook5", mHookSelectedList[5]); //自动使用我看谁敢动
		PlayerPrefs.SetInt("hook6", mHookSelectedList[6]); //is_use_skill
		PlayerPrefs.SetInt("hook7", mHookSelectedList[7]); //is radical
		PlayerPrefs.SetInt("hook8", mHookSelectedList[8]); //scope
		PlayerPrefs.SetInt("hook9", mHookSelectedList[9]); //玩家喝随机药水
		PlayerPrefs.SetInt("hook10", mHookSelectedList[10]); //玩家喝逃生药水
		PlayerPrefs.SetInt("hook11", mHookSelectedList[11]); //自动使用破空喝吼
		PlayerPrefs.SetInt( "hook12", mHookSelectedList[12] ); //自动使用易容符
		PlayerPrefs.SetInt( "hook13", mHookSelectedList[13] ); //自动使用儿童传卡（所有儿童传送卡）
		PlayerPrefs.SetInt( "hook14", mHookSelectedList[14] ); //自动使用卡尔克斯七彩礼包
		
		PlayerPrefs.SetInt("pickUp_White", mHookSelectedList[15]);
		PlayerPrefs.SetInt("pickUp_Blue", mHookSelectedList[16]);
		PlayerPrefs.SetInt("pickUp_Purple", mHookSelectedList[17]);
		PlayerPrefs.SetInt("pickUp_Yellow", mHookSelectedList[18]);
		PlayerPrefs.SetInt("pickUp_Orange", mHookSelectedList[19]);
		PlayerPrefs.SetInt("pickUp_Red", mHookSelectedList[20]);
		// Reloads the just-written values so the fields and DisplayMap quality flags match what
		// was stored.
		GetSettingData();
		// Turning option 8 off while in state 1 stops the current search and fight at once instead
		// of waiting for the next target.
		if( DisplayMap.mAutoFightState == 1 && mHookSelectedList[8] == 0 ) {
			DisplayMap.mStartFindTarget = false;
			DisplayMap.mStartAutoFight = false;
		}
	}
	
	public void CloseHookUI()
	{
		// Reloads stored settings, so toggles changed in mHookSelectedList without SaveSetting are
		// replaced by the stored values.
		GetSettingData();
	}
	
	public void StopHook()
	{
		// Only state 1 hook mode is stopped here; full-auto and the other modes are left
		// unchanged.
		if ( DisplayMap.mAutoFightState == 1 )
		{
			if( DisplayMap.mTarget != null ) {
				DisplayMap.mTarget.StopMove();
			}
			DisplayMap.mAutoFightState = 0;
		}
	}
	
	private bool waitForStartAutoFight = false;
	private bool isRandomCDIng = false;
	public void StartAutoFight()
	{
		// Invoked 0.5 seconds after BeginHook. The search state is reset only when not already
		// hooking, and the hook point is always moved to the current tile, which requires
		// DisplayMap.mTarget to be set.
		waitForStartAutoFight = false;
		if (DisplayMap.mAutoFightState != 1)
		{
			DisplayMap.mLastFindTargetName = string.Empty;
			DisplayMap.mLastFindTargetID = 0;
			DisplayMap.mStartFindTarget = true;
			DisplayMap.mAutoFightState = 1;
		}

		DisplayMap.mHookPoint.x = DisplayMap.mTarget.mLogicPositionX;
		DisplayMap.mHookPoint.y = DisplayMap.mTarget.mLogicPositionY;
	}
	
	private bool isEscapeCDIng =false;
	
	private void ProcessAutoCheckHPMP(object sender)
	{
		// Skips all potion logic once the character has died.
		if (Global.mInterClient.mMainCharacter.mHp > 0)
		{
			AutoCheckAndUseItem();
		}
	}
	
	//检查自动吃药
	public void AutoCheckAndUseItem()
	{
		// Random potions (option 9) and escape potions (option 10) are skipped on maps whose ID
		// contains "fb4", "pk" or "lwc". Both compare HP with integer percentages. Example: maxHp
		// 1234 and BP 60 gives 74040 / 100 = 740.
		if ( mHookSelectedList[9] == 1 &&  Global.mInterClient != null && Global.mInterClient.mMap != null && !Global.mInterClient.mMap.mMap_ID.Contains("fb4") && !Global.mInterClient.mMap.mMap_ID.Contains("pk") && !Global.mInterClient.mMap.mMap_ID.Contains("lwc") )  {
			if ( Global.mInterClient.mMainCharacter.mHp <= Global.mInterClient.mMainCharacter.mMaxHp * mRandomLowHPBP / 100 )  {
				AutoUseRandomItem(false);
			}
		}
		if ( mHookSelectedList[10] == 1 &&  Global.mInterClient != null && Global.mInterClient.mMap != null && !Global.mInterClient.mMap.mMap_ID.Contains("fb4") && !Global.mInterClient.mMap.mMap_ID.Contains("pk") && !Global.mInterClient.mMap.mMap_ID.Contains("lwc") )  {
			if ( Global.mInterClient.mMainCharacter.mHp <= Global.mInterClient.mMainCharacter.mMaxHp * mEscapeLowHPBP / 100 )  {
				AutoUseEscapeItem(false);
			}
		}
		
		// Normal HP and MP potions are skipped only on "pk" maps. Their order is fixed: random,
		// escape, HP, MP, then scrolls, and more than one may fire in the same check.
		if (mHookSelectedList[3] == 1 && Global.mInterClient != null && Global.mInterClient.mMap != null && !Global.mInterClient.mMap.mMap_ID.Contains("pk") && Global.mInterClient.mMainCharacter.mHp <= Global.mInterClient.mMainCharacter.mMaxHp * mNormalAutoHPHighBP / 100)
		{ //先吃药
			AutoUseQuickHpItem();
		}
		
		if (mHookSelectedList[4] == 1 && Global.mInterClient != null && Global.mInterClient.mMap != null && !Global.mInterClient.mMap.mMap_ID.Contains("pk") && Global.mInterClient.mMainCharacter.mMp <= Global.mInterClient.mMainCharacter.mMaxMp * mNormalAutoMPHighBP / 100)
		{ //先吃药
			AutoUseQuickMpItem();
		}

		// Option 13 uses a scroll only when mItems has no entry under the huo_yan_rong_ye key.
		if( mHookSelectedList[13] == 1 && Global.mInterClient != null && Global.mInterClient.mMap != null && Global.mInterClient.mMainCharacter != null && 
			DisplayMap.mTarget != null && !Global.mInterClient.mMainCharacter.mItems.ContainsKey( ( int )GongYongDef.huo_yan_rong_ye ) ) {
			AutoUseStone();
		}
	}
	
	
	public void AutoUseStone(){
		// Collects scrolls from item positions 0 to 49 into mAllStone and then tries the highest
		// grade first; at most one item is used per call.
		mAllStone.Clear();
		lock(Global.mInterClient.mMainCharacter.mItems)
		{
			foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
			{
				if(item == null) continue;
				int index = item.mPosition;
				if( index >= 0 && index < 50 ) {
					int tTypeID = item.mTypeID;
					if( tTypeID == ( int )GongYongDef.RedScroll || tTypeID == ( int )GongYongDef.OrangeScroll 
						|| tTypeID == ( int )GongYongDef.GoldScroll || tTypeID == ( int )GongYongDef.GoldScroll_2 
						|| tTypeID == ( int )GongYongDef.PurpleScroll_2 || tTypeID == ( int )GongYongDef.PurpleScroll 
						|| tTypeID == ( int )GongYongDef.BlueScroll)
					mAllStone.Add(item);
				}
			}
		}
		UseBestStone((int)GongYongDef.RedScroll);
	}
	
	/// <summary>
	/// Uses the first item in mAllStone with the requested type, otherwise recurses one grade
	/// lower: Red, Orange, Gold, Gold_2, Purple_2, Purple, then Blue, where the chain ends without
	/// using anything.
	/// </summary>
	private void UseBestStone(int bestid){
		bool isUse = false;
		for(int i = 0;i < mAllStone.Count; i++){
			int tempid = mAllStone[i].mTypeID;
			if(tempid == bestid){
				isUse = true;
				ItemUser.UseItem(mAllStone[i]);
				break;
			}
		}
		if(!isUse){
			switch(bestid){
				case ( int )GongYongDef.RedScroll:
					UseBestStone((int)GongYongDef.OrangeScroll);
					break;
				case ( int )GongYongDef.OrangeScroll:
					UseBestStone((int)GongYongDef.GoldScroll);
					break;
				case ( int )GongYongDef.GoldScroll:
					UseBestStone((int)GongYongDef.GoldScroll_2);
					break;
				case ( int )GongYongDef.GoldScroll_2:
					UseBestStone((int)GongYongDef.PurpleScroll_2);
					break;
				case ( int )GongYongDef.PurpleScroll_2:
					UseBestStone((int)GongYongDef.PurpleScroll);
					break;
				case ( int )GongYongDef.PurpleScroll:
					UseBestStone((int)GongYongDef.BlueScroll);
					break;
				case ( int )GongYongDef.BlueScroll:
					break;
			}
		}
	}
	
	/// <summary>
	/// Begins the random CD.
	/// </summary>
	IEnumerator BeginRandomCD()
	{
		// Keeps isRandomCDIng set for 10 seconds after a random potion succeeds; during that time
		// AutoUseRandomItem returns immediately.
		isRandomCDIng = true;
		yield return new WaitForSeconds(10f);
		isRandomCDIng = false;
	}
	/// <summary>
	/// Automatics the use random item.
	/// </summary>
	public void AutoUseRandomItem(bool force)
	{
		// Nothing is used inside a safe area or during the cooldown. A successful potion starts
		// the cooldown; a failed attempt tries a package instead and starts no cooldown.
		bool isSafe = Global.mInterClient.mMap.IsInSafeArea(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY);
		if ( isSafe  ) {
			return;
		}
		
		if (isRandomCDIng) {
			return;
		}
		
		if( itemUser.TryUseRandomItem() ) {
			StartCoroutine ( BeginRandomCD() );
		} else {
			itemUser.TryUseRandomPackage();
		}
	}
	
	
	/// <summary>
	/// Begins the escape cd.
	/// </summary>
	IEnumerator BeginEscapeCD()
	{
		// Ten-second cooldown flag for escape items, set and cleared like the random potion
		// cooldown.
		isEscapeCDIng = true;
		yield return new WaitForSeconds(10f);
		isEscapeCDIng = false;
	}
	/// <summary>
	/// Automatics the use escape item.
	/// </summary>
	public void AutoUseEscapeItem(bool force)
	{
		// Escape items follow the random-potion rules but have no fallback when none can be used.
		bool isSafe = Global.mInterClient.mMap.IsInSafeArea(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY);
		if( isSafe ) {
			return;
		}
		
		if (isEscapeCDIng) {
			return;
		}
		
		if( itemUser.TryUseEscapeItem() ) {
			StartCoroutine ( BeginEscapeCD() );
		}
	}
	
	/// <summary>
	/// Automatics the use quick hp item.
	/// </summary>
	public void AutoUseQuickHpItem()
	{
		// Gated by the special HP interval. Example: GP 2 and last tick 10000 means the current
		// time must exceed 12000. The tick is set before the search, so a failed search still
		// waits a full interval.
		if (mSpecialAutoHPLowTick + mSpecialAutoHPLowGP * 1000 < ( long )mNowTime)
		{
			mSpecialAutoHPLowTick = ( int )mNowTime;
			lock (Global.mInterClient.mMainCharacter.mItems)
			{
				lock (Global.mInterClient.mItemDesp2)
				{
					// First pass: a bag item whose own definition is a special HP or combined
					// HP/MP item is used at once.
					foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
					{
						if (!InterItemDef.IsPosInBag(item.mPosition))
						{
							continue;
						}
						
						if (InterItemDef.IsDissipative(item.mTypeID) && Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
						{
							InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID];
							if (itemDef.SubType == (int)DrugSubTypeDef.SPHPItem || itemDef.SubType == (int)DrugSubTypeDef.rHpMpItem)
							{
								uiMsgReceive._UseItemSound.PlaySound( ( int )SoundEffectsIDDef.UseItem );
								ItemUser.UseItem(item);
								mSpecialAutoHPLowTick = ( int )mNowTime;
								return;
							}
						}
					}
					
					// Second pass: packed items (ZipItem) are judged by the definition of their
					// packed type, but the packed item itself is what gets used.
					foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
					{
						if (!InterItemDef.IsPosInBag(item.mPosition))
						{
							continue;
						}
						
						if (InterItemDef.IsDissipative(item.mTypeID) && Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
						{
							InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID];
							if (itemDef.SubType == (int)DrugSubTypeDef.ZipItem && Global.mInterClient.mItemDesp2.ContainsKey(itemDef.ZipType))
							{
								itemDef = Global.mInterClient.mItemDesp2[itemDef.ZipType];
								mSpecialAutoHPLowTick = 0;
							}
							
							if (itemDef.SubType == (int)DrugSubTypeDef.SPHPItem || itemDef.SubType == (int)DrugSubTypeDef.rHpMpItem )
							{
								uiMsgReceive._UseItemSound.PlaySound( ( int )SoundEffectsIDDef.UseItem );
								ItemUser.UseItem(item);
								mSpecialAutoHPLowTick = ( int )mNowTime;
								return;
							}
						}
					}
				}
			}
			
			// When no special item matched, the normal HP routine is tried with force, which also
			// admits names from mAutoHPLowItem and keeps its own interval gate.
			AutoUseHpItem(true);
		}
	}
	
	private void AutoUseHpItem(bool force)
	{
		// Same interval gate as the special routine, using mNormalAutoHPHighTick and
		// mNormalAutoHPHighGP.
		if (mNormalAutoHPHighTick + mNormalAutoHPHighGP * 1000 < ( long )mNowTime)
		{
			mNormalAutoHPHighTick = ( int )mNowTime;
			
			lock (Global.mInterClient.mMainCharacter.mItems)
			{
				lock (Global.mInterClient.mItemDesp2)
				{
					foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
					{
						if (!InterItemDef.IsPosInBag(item.mPosition))
						{
							continue;
						}
						
						if (InterItemDef.IsDissipative(item.mTypeID) && Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
						{
							InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID];
							// Only HP or instant-HP items whose name appears in the allowed list
							// qualify; with force, names in mAutoHPLowItem are also accepted.
							if (itemDef.SubType == (int)DrugSubTypeDef.HPItem || itemDef.SubType == (int)DrugSubTypeDef.instant_restore_hp)
							{
								if (mNormalAutoHPHighItem.IndexOf(itemDef.mName) >= 0 || (force && mAutoHPLowItem.IndexOf(itemDef.mName) >= 0))
								{
									uiMsgReceive._UseItemSound.PlaySound( ( int )SoundEffectsIDDef.UseItem );
									ItemUser.UseItem(item);
									mNormalAutoHPHighTick = ( int )mNowTime;
									return;
								}
							}
						}
					}
					
					foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
					{
						if (!InterItemDef.IsPosInBag(item.mPosition))
						{
							continue;
						}
						
						if (InterItemDef.IsDissipative(item.mTypeID) && Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
						{
							InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID];
							// As in the first pass, except that packed items are judged by the
							// definition of their packed type.
							if (itemDef.SubType == (int)DrugSubTypeDef.ZipItem && Global.mInterClient.mItemDesp2.ContainsKey(itemDef.ZipType))
							{
								itemDef = Global.mInterClient.mItemDesp2[itemDef.ZipType];
								mNormalAutoHPHighTick = 0;
							}
							
							if (itemDef.SubType == (int)DrugSubTypeDef.HPItem || itemDef.SubType == (int)DrugSubTypeDef.instant_restore_hp)
							{
								if (mNormalAutoHPHighItem.IndexOf(itemDef.mName) >= 0 || (force && mAutoHPLowItem.IndexOf(itemDef.mName) >= 0))
								{
									uiMsgReceive._UseItemSound.PlaySound( ( int )SoundEffectsIDDef.UseItem );
									ItemUser.UseItem(item);
									mNormalAutoHPHighTick = ( int )mNowTime;
									return;
								}
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Automatics the use quick mp item.
	/// </summary>
	public void AutoUseQuickMpItem()
	{
		// MP counterpart of AutoUseQuickHpItem: special MP or combined items first, then packed
		// ones, then AutoUseMpItem with force.
		if (mSpecialAutoMPLowTick + mSpecialAutoMPLowGP * 1000 < ( long )mNowTime)
		{
			mSpecialAutoMPLowTick = ( int )mNowTime;
			lock (Global.mInterClient.mMainCharacter.mItems)
			{
				lock (Global.mInterClient.mItemDesp2)
				{
					foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
					{
						if (!InterItemDef.IsPosInBag(item.mPosition))
						{
							continue;
						}
						
						if (InterItemDef.IsDissipative(item.mTypeID) && Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
						{
							InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID];
							if (itemDef.SubType == (int)DrugSubTypeDef.SPMPItem || itemDef.SubType == (int)DrugSubTypeDef.rHpMpItem )
							{
								uiMsgReceive._UseItemSound.PlaySound( ( int )SoundEffectsIDDef.UseItem );
								ItemUser.UseItem(item);
								mSpecialAutoMPLowTick = ( int )mNowTime;
								return;
							}
						}
					}
					
					foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
					{
						if (!InterItemDef.IsPosInBag(item.mPosition))
						{
							continue;
						}
						
						if (InterItemDef.IsDissipative(item.mTypeID) && Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
						{
							InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID];
							if (itemDef.SubType == (int)DrugSubTypeDef.ZipItem && Global.mInterClient.mItemDesp2.ContainsKey(itemDef.ZipType))
							{
								itemDef = Global.mInterClient.mItemDesp2[itemDef.ZipType];
								mSpecialAutoMPLowTick = 0;
							}
							
							if (itemDef.SubType == (int)DrugSubTypeDef.SPMPItem || itemDef.SubType == (int)DrugSubTypeDef.rHpMpItem )
							{
								uiMsgReceive._UseItemSound.PlaySound( ( int )SoundEffectsIDDef.UseItem );
								ItemUser.UseItem(item);
								mSpecialAutoMPLowTick = ( int )mNowTime;
								return;
							}
						}
					}
				}
			}
			
			AutoUseMpItem(true);
		}
	}
	
	public void AutoUseMpItem(bool force)
	{
		// MP counterpart of AutoUseHpItem, limited to MP and instant-MP items named in
		// mNormalAutoMPHighItem, or in mAutoMPLowItem when force is set.
		if (mNormalAutoMPHighTick + mNormalAutoMPHighGP * 1000 < ( long )mNowTime)
		{
			mNormalAutoMPHighTick = ( int )mNowTime;
			lock (Global.mInterClient.mMainCharacter.mItems)
			{
				lock (Global.mInterClient.mItemDesp2)
				{
					foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
					{
						if (!InterItemDef.IsPosInBag(item.mPosition))
						{
							continue;
						}
						
						if (InterItemDef.IsDissipative(item.mTypeID) && Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
						{
							InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID];
							if (itemDef.SubType == (int)DrugSubTypeDef.MPItem || itemDef.SubType == (int)DrugSubTypeDef.instant_restore_mp)
							{
								if (mNormalAutoMPHighItem.IndexOf(itemDef.mName) >= 0 || (force && mAutoMPLowItem.IndexOf(itemDef.mName) >= 0))
								{
									uiMsgReceive._UseItemSound.PlaySound( ( int )SoundEffectsIDDef.UseItem );
									ItemUser.UseItem(item);
									mNormalAutoMPHighTick = ( int )mNowTime;
									return;
								}
							}
						}
					}
					
					foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
					{
						if (!InterItemDef.IsPosInBag(item.mPosition))
						{
							continue;
						}
						
						if (InterItemDef.IsDissipative(item.mTypeID) && Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
						{
							InterItemDef itemDef = Global.mInterClient.mItemDesp2[item.mTypeID];
							if (itemDef.SubType == (int)DrugSubTypeDef.ZipItem && Global.mInterClient.mItemDesp2.ContainsKey(itemDef.ZipType))
							{
								itemDef = Global.mInterClient.mItemDesp2[itemDef.ZipType];
								mNormalAutoMPHighTick = 0;
							}
							
							if (itemDef.SubType == (int)DrugSubTypeDef.MPItem || itemDef.SubType == (int)DrugSubTypeDef.instant_restore_mp)
							{
								if (mNormalAutoMPHighItem.IndexOf(itemDef.mName) >= 0 || (force && mAutoMPLowItem.IndexOf(itemDef.mName) >= 0))
								{
									uiMsgReceive._UseItemSound.PlaySound( ( int )SoundEffectsIDDef.UseItem );
									ItemUser.UseItem(item);
									mNormalAutoMPHighTick = ( int )mNowTime;
									return;
								}
							}
						}
					}
				}
			}
		}
	}

	public void CheckToUesZhaoHuan()
	{
		// Passes the summon attempt on to the shared HookHelper.
		helper.TryUesZhaoHuan();
	}

	public void FindAndUseSkill()
	{
		// With no last skill recorded, both the local choice and DisplayMap.mDefaultKill become
		// TwinBladeSwordID; the recorded last skill is then cleared.
		int skillID = DisplayMap.mLastSkill;
		if (skillID == 0)
		{
			skillID = DisplayMap.mDefaultKill = SkillDef.TwinBladeSwordID;
		}
		
		if (skillID != 0)
		{
			DisplayMap.mLastSkill = 0;
		}
	}
	
	
	
	private bool CheckHookFlag( int index ) {
		// Only the exact value 1 counts as on, so any other stored number reads as off.
		return mHookSelectedList[index] == 1;
	}
}
