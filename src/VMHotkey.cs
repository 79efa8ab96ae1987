/*
 * Turns keyboard input into game and UI actions for the local character every frame. Held W/A/S/D
 * become eight-way movement messages, digit keys and Space cast skills, and letter keys open or
 * close full-screen panels. Update reads input only while OpenHotkey is true, DisplayMap.mTarget
 * exists and is not in mState 7, and no loading screen shows. HotKeyEnable fills the ten digit-key
 * skill slots for a job and switches OpenHotkey, and Update calls it again whenever the
 * character's job changes. ClickHander then decides, per skill ID, between picking up items,
 * casting at the attack target or at the character's own position, handing the skill to
 * auto-fight, or arming a ready effect, using CheckMapSet and AllTarget for some of those choices.
 */
using UnityEngine;
using AFEngine;
/// <summary>
/// Polls Unity's Input in Update, so it only works while attached to an active GameObject; that
/// same GameObject becomes the parent of the rotary ready effect in ClickHander.
/// </summary>
public class VMHotkey : MonoBehaviour
{
     /// <summary>
     /// Never assigned in Start, so it must be set on the component; its showLoading flag blocks
     /// both Update and ClickHander while a loading screen is up.
     /// </summary>
     public CameraEffect _CameraEffect;
     /// <summary>
     /// Update does nothing while this is false, and nothing in Update sets it back to true; only
     /// HotKeyEnable (or outside code writing the public field) can turn hotkeys on.
     /// </summary>
     public bool OpenHotkey = false;
     /// <summary>
     /// Key1 to Key9 hold the skill IDs sent to ClickHander for digit keys 1 to 9; a value of 0
     /// marks an empty slot, which ClickHander drops at once.
     /// </summary>
     private int Key1;
     private int Key2;
     private int Key3;
     private int Key4;
     private int Key5;
     private int Key6;
     private int Key7;
     private int Key8;
     private int Key9;
     /// <summary>
     /// Skill ID for digit key 0, following the same empty-slot rule as Key1 to Key9.
     /// </summary>
     private int Key0;
     /// <summary>
     /// Job last passed to HotKeyEnable from Update; it starts at 0, so the first enabled frame
     /// rebinds the slots if the character's job is anything else.
     /// </summary>
     private int Key_Job;
     /// <summary>
     /// One message object reused for every movement send; only msgType and msgDirection are
     /// written, so any other fields keep whatever they held before.
     /// </summary>
     private InterSource.Msgparam param = new InterSource.Msgparam();
     private UIMsgReceive _UIMsgReceive;
     private GameMsgReceive _GameMsgReceive;
     private HookController _HookController;
     private RotaryContrillers _RotaryContrillers;
     /// <summary>
     /// Caches receivers from the Global objects, which must already exist when Start runs; every
     /// later method uses these cached fields without null checks.
     /// </summary>
     void Start()
     {
         _GameMsgReceive = Global.mGameReceive.GetComponent<GameMsgReceive>();
         _UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
         _HookController = Global.mGameReceive.GetComponent<HookController>();
         // The rotary controller comes from the UI receiver, so _UIMsgReceive must be fetched
         // first in this order.
         _RotaryContrillers = _UIMsgReceive.Rotary;
     }
     /// <summary>
     /// Order matters: movement, job sync, skill keys, Space, F9 and Tab run before the guide-panel
     /// check, so they still work during the guide, while the panel shortcuts below it do not.
     /// </summary>
     void Update()
     {   
         if (OpenHotkey == true)
         {   
             // Same guard that ClickHander repeats; returning here skips all input, including
             // movement, for this frame.
             if (DisplayMap.mTarget == null  || DisplayMap.mTarget.mState == 7 || _CameraEffect.showLoading != false)
             {
                 return;
             }           
             // GetKey is true for every frame the key is held, so the move message below is sent
             // each frame rather than once per press.
             if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.A)
                 || Input.GetKey(KeyCode.D))
             {//移动
                 if(!DisplayMap.mTarget.mPetrifaction)
                 {//被石化不能移动
                     // Stopping the current move and clearing auto-fight, task and cross-map flags
                     // means manual movement always cancels automatic behaviour before the new
                     // direction is sent.
                     DisplayMap.mTarget.StopMove();
                     DisplayMap.mStartAutoFight = false;
                     DisplayMap.mIsDoTask = false;
                     DisplayMap.mIsDoingTask = false;
                     DisplayMap.mIsCrossAuto = false;
                     DisplayMap.mAutoFightState = 0;
                     // Message type 261 goes to the game receiver together with a direction from 0
                     // to 7.
                     param.msgType = 261;
                     // Diagonals are tested before single keys, and directions run clockwise from
                     // up in 45-degree steps: W gives 0, W+D 1, D 2, D+S 3, S 4, S+A 5, A 6, A+W
                     // 7. On conflicting keys the first match wins: A, W and D together give 7,
                     // and W with S gives 4.
                     if (Input.GetKey(KeyCode.A) && Input.GetKey(KeyCode.W)){//左上
                         param.msgDirection = 7;   
                     }
                     else if (Input.GetKey(KeyCode.A) && Input.GetKey(KeyCode.S)){//左下
                         param.msgDirection = 5;
                     }
                     else if (Input.GetKey(KeyCode.D) && Input.GetKey(KeyCode.S)){//右下
                         param.msgDirection = 3;
                     }
                     else if (Input.GetKey(KeyCode.D) && Input.GetKey(KeyCode.W))
                     {//右上
                         param.msgDirection = 1; 
                     }
                     else if (Input.GetKey(KeyCode.A))
                     {//左
                         param.msgDirection = 6;
                     }
                     else if (Input.GetKey(KeyCode.S))
                     {//下
                         param.msgDirection = 4;
                     }
                     else if (Input.GetKey(KeyCode.D))
                     {//右
                         param.msgDirection = 2;
                     }
                     else if (Input.GetKey(KeyCode.W))
                     {//上
                         param.msgDirection = 0;
                     }
                     // Sent even if no branch above matched; the outer check guarantees one of the
                     // four keys is down, so msgDirection is always set this frame.
                     _GameMsgReceive.uiTogame(param);
                 }
             }

             // Rebinds the digit slots when the job changes. For a job other than 0, 100, 101 or
             // 102, HotKeyEnable changes nothing, so the old slots and OpenHotkey stay in force
             // while Key_Job still records the new job.
             if (Key_Job != Global.mInterClient.mMainCharacter.mJob)
             {
                 Key_Job = Global.mInterClient.mMainCharacter.mJob;
                 HotKeyEnable(Key_Job);
             }

             // Digit keys use GetKeyDown, so each press casts once; the skill IDs come from the
             // slots set by HotKeyEnable.
             if (Input.GetKeyDown(KeyCode.Alpha1))
             {
                 ClickHander(Key1);
             }

             if (Input.GetKeyDown(KeyCode.Alpha2))
             {
                 ClickHander(Key2);
             }

             if (Input.GetKeyDown(KeyCode.Alpha3))
             {
                 ClickHander(Key3);
             }

             if (Input.GetKeyDown(KeyCode.Alpha4))
             {
                 ClickHander(Key4);
             }

             if (Input.GetKeyDown(KeyCode.Alpha5))
             {
                 ClickHander(Key5);
             }

             if (Input.GetKeyDown(KeyCode.Alpha6))
             {
                 ClickHander(Key6);
             }

             if (Input.GetKeyDown(KeyCode.Alpha7))
             {
                 ClickHander(Key7);
             }

             if (Input.GetKeyDown(KeyCode.Alpha8))
             {
                 ClickHander(Key8);
             }

             if (Input.GetKeyDown(KeyCode.Alpha9))
             {
                 ClickHander(Key9);
             }

             if (Input.GetKeyDown(KeyCode.Alpha0))
             {
                 ClickHander(Key0);
             }

             // Space always sends skill 100, whatever the job. Traced through ClickHander, 100
             // skips the job-100 branch (it excludes 100) and, with an attack target, reaches
             // autoAttack(100); with no target, AllTarget(100) is false, so the nearest monster is
             // sought.
             if (Input.GetKeyDown(KeyCode.Space))
             {
                 ClickHander(100);
             }

             // F9 calls the hook controller found in Start on the game receiver.
             if (Input.GetKeyDown(KeyCode.F9))
             {
                 _HookController.Hook();
             }

             // Tab sends RUNTOSELECTONE with parameter 502 to the UI receiver; it builds a fresh
             // message instead of reusing the movement param.
             if(Input.GetKeyDown(KeyCode.Tab))
             {
                 InterSource.Msgparam _msg = new InterSource.Msgparam();
                 _msg.msgType = InterSource.MsgCode.RUNTOSELECTONE;
                 _msg.param = 502;
                 _UIMsgReceive.uiToui(_msg);
             }
             // A non-null GuidePanel ends the frame here, so the panel toggles below are
             // unavailable until it is cleared.
             if(_UIMsgReceive.GuidePanel != null)
             {//新手指引引导正在进行时
                 return;
             }

             // Each panel key works as a toggle: if the current full-shield window already shows
             // this menu, a "close" message is sent, otherwise an open message naming the menu and
             // sub menu.
             if(Input.GetKeyDown(KeyCode.C))
             {//角色属性
                 if(_UIMsgReceive.fullShiledMgr.curWindow != null
                 && _UIMsgReceive.fullShiledMgr.curWindow.curMainMenu == "角色"
                 && _UIMsgReceive.fullShiledMgr.curWindow.curSubMenu == "属性")
                 {
                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("close", null, null);                     
                     // The second constructor argument is 1 for the close request and 0 for the
                     // open request in every toggle of this method.
                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 1, _menu);
                     _UIMsgReceive.uiToui(_msg);
                 }
                 else
                 {
                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("角色", "属性", null);
                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, _menu);
                     _UIMsgReceive.uiToui(_msg);
                 } 
             }

             if (Input.GetKeyDown(KeyCode.I))
             {//角色 背包
                 if (_UIMsgReceive.fullShiledMgr.curWindow != null
                    && _UIMsgReceive.fullShiledMgr.curWindow.curMainMenu == "角色"
                    && _UIMsgReceive.fullShiledMgr.curWindow.curSubMenu == "背包")
                 {
                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("close", null, null);
                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 1, _menu);
                     _UIMsgReceive.uiToui(_msg);
                 }
                 else
                 {
                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("角色", "背包", null);
                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, _menu);
                     _UIMsgReceive.uiToui(_msg);
                 } 
             }
             
             // Here only the main menu is compared, so T closes the 组队 window whatever sub menu it
             // shows.
             if(Input.GetKeyDown(KeyCode.T))
             {//组队界面
                 if (_UIMsgReceive.fullShiledMgr.curWindow != null
                     && _UIMsgReceive.fullShiledMgr.curWindow.curMainMenu == "组队")
                 {
                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("close", null, null);
                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 1, _menu);
                     _UIMsgReceive.uiToui(_msg);
                 }
                 else
                 {
                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("组队", null, null);
                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, _menu);
                     _UIMsgReceive.uiToui(_msg);
                 }                 
             }

             if(Input.GetKeyDown(KeyCode.L))
             {//聊天界面
                 if (_UIMsgReceive.fullShiledMgr.curWindow != null
                     && _UIMsgReceive.fullShiledMgr.curWindow.curMainMenu == "聊天")
                 {
                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("close", null, null);
                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 1, _menu);
                     _UIMsgReceive.uiToui(_msg);
                 }
                 else
                 {
                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("聊天", null, null);
                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, _menu);
                     _UIMsgReceive.uiToui(_msg);
                 }    
             }

             if(Input.GetKeyDown(KeyCode.O))
             {//设置界面
                 if (_UIMsgReceive.fullShiledMgr.curWindow != null
                     && _UIMsgReceive.fullShiledMgr.curWindow.curMainMenu == "设置")
                 {
                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("close", null, null);
                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 1, _menu);
                     _UIMsgReceive.uiToui(_msg);
                 }
                 else
                 {
                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("设置", null, null);
                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, _menu);
                     _UIMsgReceive.uiToui(_msg);
                 }   
             }

             // M closes a shown 商城 window like the other toggles, but opens it through
             // VcoinShopList on the client instead of a FullShieldFormMsg.
             if(Input.GetKeyDown(KeyCode.M))
             {//商城界面
                 if (_UIMsgReceive.fullShiledMgr.curWindow != null
                     && _UIMsgReceive.fullShiledMgr.curWindow.curMainMenu == "商城")
                 {
                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("close", null, null);
                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 1, _menu);
                     _UIMsgReceive.uiToui(_msg);
                 }
                 else
                 {
                     Global.mInterClient.VcoinShopList();                     
                 }
             }

             // These ten letters open panels gated by a required level. The loop runs only when at
             // least one of them went down this frame.
             if(Input.GetKeyDown(KeyCode.K) || Input.GetKeyDown(KeyCode.J)
                 || Input.GetKeyDown(KeyCode.P) || Input.GetKeyDown(KeyCode.B)
                 || Input.GetKeyDown(KeyCode.G) || Input.GetKeyDown(KeyCode.X)
                 || Input.GetKeyDown(KeyCode.Z) || Input.GetKeyDown(KeyCode.V)
                 || Input.GetKeyDown(KeyCode.F) || Input.GetKeyDown(KeyCode.N))
             {
                 // Each FunctionLevel entry pairs a panel name with its required level. A letter
                 // whose panel name is missing from FunctionLevel does nothing, and if several
                 // letters go down in one frame, only the first matching entry reached in the
                 // enumeration is handled, because each handled branch breaks.
                 foreach (string key in _UIMsgReceive.FunctionLevel.Keys)
                 {
                     int value = _UIMsgReceive.FunctionLevel[key];
                     if(key == "好友")
                     {//好友界面
                         if (Input.GetKeyDown(KeyCode.F))
                         {//快捷键
                             // The block applies only when level is below the requirement and
                             // mRebornLevel is 0. For a requirement of 30 and level 25, reborn 0
                             // shows the alert, while any nonzero reborn level opens the panel
                             // anyway.
                             if (Global.mInterClient.mMainCharacter.mLevel < value
                                     && Global.mInterClient.mMainCharacter.mRebornLevel == 0)
                             {
                                 Global.Alert("好友功能 " + value + " 级开启，赶快去升级吧！");
                             }
                             else
                             {
                                 if (_UIMsgReceive.fullShiledMgr.curWindow != null
                                     && _UIMsgReceive.fullShiledMgr.curWindow.curMainMenu == "好友")
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("close", null, null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 1, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                                 else
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("好友", null, null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                             }
                             // Leaving the foreach after handling stops further entries from
                             // acting in the same frame.
                             break;
                         }                         
                     }                    
                     else if(key == "技能")
                     {//技能界面
                         if (Input.GetKeyDown(KeyCode.K))
                         {//快捷键
                             if (Global.mInterClient.mMainCharacter.mLevel < value
                                     && Global.mInterClient.mMainCharacter.mRebornLevel == 0)
                             {
                                 Global.Alert("技能功能 " + value + " 级开启，赶快去升级吧！");
                             }
                             else
                             {
                                 // The skill panel lives under 角色, so K checks both the main and
                                 // the sub menu, like C, I, N, P and X.
                                 if (_UIMsgReceive.fullShiledMgr.curWindow != null
                                     && _UIMsgReceive.fullShiledMgr.curWindow.curMainMenu == "角色"
                                     && _UIMsgReceive.fullShiledMgr.curWindow.curSubMenu == "技能")
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("close", null, null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 1, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                                 else
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("角色", "技能", null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                             }
                             break;
                         }
                     }
                     else if(key == "炼器")
                     {//炼器界面
                         if (Input.GetKeyDown(KeyCode.N))
                         {//快捷键
                             if (Global.mInterClient.mMainCharacter.mLevel < value
                                     && Global.mInterClient.mMainCharacter.mRebornLevel == 0)
                             {
                                 Global.Alert("炼器功能 " + value + " 级开启，赶快去升级吧！");
                             }
                             else
                             {
                                 if (_UIMsgReceive.fullShiledMgr.curWindow != null
                                     && _UIMsgReceive.fullShiledMgr.curWindow.curMainMenu == "角色"
                                     && _UIMsgReceive.fullShiledMgr.curWindow.curSubMenu == "炼器")
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("close", null, null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 1, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                                 else
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("角色", "炼器", null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                             }
                             break;
                         }
                     }
                     else if(key == "锻造")
                     {//锻造界面
                         if (Input.GetKeyDown(KeyCode.J))
                         {//快捷键
                             if (Global.mInterClient.mMainCharacter.mLevel < value
                                     && Global.mInterClient.mMainCharacter.mRebornLevel == 0)
                             {
                                 Global.Alert("锻造功能 " + value + " 级开启，赶快去升级吧！");
                             }
                             else
                             {
                                 // J opens 锻造 on its 装备进阶 sub menu, and it closes only when that
                                 // exact sub menu is showing.
                                 if (_UIMsgReceive.fullShiledMgr.curWindow != null
                                     && _UIMsgReceive.fullShiledMgr.curWindow.curMainMenu == "锻造"
                                     && _UIMsgReceive.fullShiledMgr.curWindow.curSubMenu == "装备进阶")
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("close", null, null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 1, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                                 else
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("锻造", "装备进阶", null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                             }
                             break;
                         }
                     }
                     else if(key == "元神")
                     {//元神界面                         
                         if (Input.GetKeyDown(KeyCode.P))
                         {//快捷键
                             if (Global.mInterClient.mMainCharacter.mLevel < value
                                     && Global.mInterClient.mMainCharacter.mRebornLevel == 0)
                             {
                                 Global.Alert("元神功能 " + value + " 级开启，赶快去升级吧！");
                             }
                             else
                             {
                                 if (_UIMsgReceive.fullShiledMgr.curWindow != null
                                     && _UIMsgReceive.fullShiledMgr.curWindow.curMainMenu == "角色"
                                     && _UIMsgReceive.fullShiledMgr.curWindow.curSubMenu == "元神")
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("close", null, null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 1, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                                 else
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("角色", "元神", null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                             }
                             break;
                         }                         
                     }
                     else if(key == "排行")
                     {//排行界面
                         if (Input.GetKeyDown(KeyCode.B))
                         {//快捷键
                             if (Global.mInterClient.mMainCharacter.mLevel < value
                                     && Global.mInterClient.mMainCharacter.mRebornLevel == 0)
                             {
                                 Global.Alert("排行功能 " + value + " 级开启，赶快去升级吧！");
                             }
                             else
                             {
                                 if (_UIMsgReceive.fullShiledMgr.curWindow != null
                                     && _UIMsgReceive.fullShiledMgr.curWindow.curMainMenu == "排行")
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("close", null, null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 1, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                                 else
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("排行", null, null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                             }
                             break;                             
                         }
                     }
                     else if(key == "公会")
                     {//公会界面
                         if (Input.GetKeyDown(KeyCode.G))
                         {//快捷键
                             if (Global.mInterClient.mMainCharacter.mLevel < value
                                     && Global.mInterClient.mMainCharacter.mRebornLevel == 0)
                             {
                                 Global.Alert("公会功能 " + value + " 级开启，赶快去升级吧！");
                             }
                             else
                             {
                                 if (_UIMsgReceive.fullShiledMgr.curWindow != null
                                                     && _UIMsgReceive.fullShiledMgr.curWindow.curMainMenu == "公会")
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("close", null, null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 1, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                                 else
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("公会", null, null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                             }
                             break;                             
                         }
                     }
                     else if(key == "勋章")
                     {//勋章界面
                         if (Input.GetKeyDown(KeyCode.X))
                         {//快捷键
                             if (Global.mInterClient.mMainCharacter.mLevel < value
                                     && Global.mInterClient.mMainCharacter.mRebornLevel == 0)
                             {
                                 Global.Alert("勋章功能 " + value + " 级开启，赶快去升级吧！");
                             }
                             else
                             {
                                 if (_UIMsgReceive.fullShiledMgr.curWindow != null
                                     && _UIMsgReceive.fullShiledMgr.curWindow.curMainMenu == "角色"
                                     && _UIMsgReceive.fullShiledMgr.curWindow.curSubMenu == "勋章")
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("close", null, null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 1, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                                 else
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("角色", "勋章", null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                             }
                             break;
                         }
                     }
                     else if(key == "坐骑")
                     {//坐骑界面
                         if (Input.GetKeyDown(KeyCode.Z))
                         {//快捷键
                             if (Global.mInterClient.mMainCharacter.mLevel < value
                                     && Global.mInterClient.mMainCharacter.mRebornLevel == 0)
                             {
                                 Global.Alert("坐骑功能 " + value + " 级开启，赶快去升级吧！");
                             }
                             else
                             {
                                 if (_UIMsgReceive.fullShiledMgr.curWindow != null
                                     && _UIMsgReceive.fullShiledMgr.curWindow.curMainMenu == "坐骑")
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("close", null, null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 1, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                                 else
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("坐骑", null, null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                             }
                             break;                             
                         }
                     }
                     else if(key == "翅膀")
                     {//翅膀界面
                         if (Input.GetKeyDown(KeyCode.V))
                         {//快捷键
                             if (Global.mInterClient.mMainCharacter.mLevel < value
                                     && Global.mInterClient.mMainCharacter.mRebornLevel == 0)
                             {
                                 Global.Alert("翅膀功能 " + value + " 级开启，赶快去升级吧！");
                             }
                             else
                             {
                                 if (_UIMsgReceive.fullShiledMgr.curWindow != null
                                     && _UIMsgReceive.fullShiledMgr.curWindow.curMainMenu == "翅膀")
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("close", null, null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 1, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                                 else
                                 {
                                     FullShieldWindowMsg _menu = new FullShieldWindowMsg("翅膀", null, null);
                                     InterSource.Msgparam _msg = new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, _menu);
                                     _UIMsgReceive.uiToui(_msg);
                                 }
                             }
                             break;
                         }                         
                     }
                 }
             }
         }
     }
     //公用部分热键
     public void HotKeyEnable(int type, string alert = "")
     {
         // The optional alert is shown before the slots change, even when type matches no case.
         if (string.IsNullOrEmpty(alert) == false)
         {
             Global.Alert(alert);
         }
         // Any type not listed here leaves every slot and OpenHotkey as they were.
         switch (type)
         {
             case 0://默认
                 // Clearing all slots and OpenHotkey turns the whole Update loop off, including
                 // movement and panel keys.
                 Key1 = Key2 = Key3 = Key4 = Key5 = Key6 = Key7 = Key8 = Key9 = Key0 = 0;
                 OpenHotkey = false;
                 break;
             case 100://战士
                 // Only four slots are bound for this job; the rest stay 0, so digit keys 5 to 0
                 // do nothing.
                 Key1 = 103; Key2 = 104; Key3 = 105; Key4 = 107; Key5 = Key6 = Key7 = Key8 = Key9 = Key0 = 0;
                 OpenHotkey = true;
                 break;
             case 101://法师
                 // All ten slots are bound, and the ID order does not follow key order.
                 Key1 = 401; Key2 = 405; Key3 = 408; Key4 = 409; Key5 = 410; Key6 = 411;
                 Key7 = 414; Key8 = 402; Key9 = 406; Key0 = 412;
                 OpenHotkey = true;
                 break;
             case 102://刺客
                 // All ten slots are bound; 503 and 501 take the special targeting paths in
                 // ClickHander.
                 Key1 = 504; Key2 = 503; Key3 = 505; Key4 = 501; Key5 = 506; Key6 = 514;
                 Key7 = 512; Key8 = 507; Key9 = 508; Key0 = 509;
                 OpenHotkey = true;
                 break;
         }
     }
     /// <summary>
     /// Shared entry point for digit keys and Space; public, so outside callers must also pass a
     /// skill ID, with 800 reserved for item pickup and 903/904 for MsgDispatch.
     /// </summary>
     public void ClickHander(int SkillID)
     {
         // 0 is the empty-slot marker from HotKeyEnable.
         if (SkillID == 0)
         {
             return;
         }

         // Repeats the Update guard because callers may reach this method without passing through
         // Update, and adds a block while DisplayMap.mIsCollecting is set.
         if (DisplayMap.mTarget == null
             || DisplayMap.mTarget.mState == 7
             || _CameraEffect.showLoading != false
             || DisplayMap.mIsCollecting != false)
         {
             return;
         }
         // A current attack target of object type 507 blocks every skill, including pickup and
         // 903/904, since this test runs first.
         if (DisplayMap.mTarget.AttackTarget != null 
             && DisplayMap.mTarget.AttackTarget.mObjectType == 507)
         {   
            //正在采集中不能使用战斗技能
             return;
         }

         // These two IDs are only forwarded as a "SkillTest" message and skip the MP check, pickup
         // and casting.
         if(SkillID == 903 || SkillID == 904)
         {//练武场或关卡挑战剩余x次
             MsgDispatch.SendMsg("SkillTest", SkillID, true);
             return;
         }

         // Cleared before the MP check, so it is reset even when the cast is later refused for
         // lack of MP.
         XmlDataParse.PointerStatus = false;

         // The MP cost is checked only when the ID is not 800 and exists both in the skill
         // definitions and in the character's learned skills; an unknown or unlearned ID skips the
         // check and still goes on to cast.
         if ((SkillID != 800) && Global.mInterClient.mSkillDesp.ContainsKey(SkillID) && Global.mInterClient.mMainCharacter.mSkills.ContainsKey(SkillID))
         {
             InterMsg.InterSkillDef _kInterSkillDef = Global.mInterClient.mSkillDesp[SkillID] as InterMsg.InterSkillDef;
             InterMsg.InterSkill _kInterSkill = Global.mInterClient.mMainCharacter.mSkills[SkillID] as InterMsg.InterSkill;
             if(SkillID != 103 && SkillID != 104)
             {//野蛮收获不要
                 // The cost is spell_def plus spell times (skill level + 1), divided by 4. With
                 // spell_def 10, spell 8 and level 2: 8 × 3 = 24, 24 / 4 = 6, so the cast needs at
                 // least 16 MP. 103 and 104 are exempt from the check.
                 if (Global.mInterClient.mMainCharacter.mMp < _kInterSkillDef.spell_def + _kInterSkillDef.spell * (_kInterSkill.mLevel + 1) / 4)
                 {
                     Global.Alert("您的魔法值不足。");
                     return;
                 }
             }            
         }
         
         //通用技能拾取
         if ((DisplayMap.mPlantLoading != null) && DisplayMap.mPlantLoading.mShowLoading == true)
         {
             // Any running plant loading bar is stopped before either a pickup or a cast goes
             // ahead.
             DisplayMap.mPlantLoading.StopLoading();
         }
         // Every call clears pickup mode; only the 800 branch below can set it back to true, so
         // casting a skill always cancels a pickup.
         XmlDataParse.BeginPickUp = false;
         // 800 is pickup rather than a skill: it starts only if the bag has a free slot.
         if (SkillID == 800)
         {
             int count = 0;
             // The item collection is locked while it is enumerated so the count is taken under
             // the same monitor other code may hold on mItems.
             lock (Global.mInterClient.mMainCharacter.mItems)
             {
                 foreach(InterMsg.InterItem onedata in Global.mInterClient.mMainCharacter.mItems.Values)
                 {
                     if (InterMsg.InterItemDef.IsPosInBag(onedata.mPosition))
                     {
                         ++count;
                     }
                 }
             }

             // Items whose position lies in the bag are counted against BagSize. With a size of 40
             // and 39 bag items, pickup starts; at 40, the full-bag alert is shown.
             if (count < InterMsg.InterItemDef.BagSize())
             {
                 // Pickup clears the current move, attack target and remembered search target
                 // before setting BeginPickUp, so it does not carry on from an earlier fight.
                 DisplayMap.mTarget.StopMove();
                 DisplayMap.mTarget.AttackTarget = null;
                 DisplayMap.mLastFindTargetID = 0;
                 DisplayMap.mLastFindTargetName = "";
                 XmlDataParse.BeginPickUp = true;
                 DisplayMap.mIsPickUpItem = 0;
             }
             else
             {
                 Global.Alert("包裹已满，不能拾取");
             }
         }
         else
         {
             // x, y and param are set on every branch that calls UseSkill or writes them, giving
             // either the attack target's position or the character's own.
             int x, y;
             uint param;

             // 105 and 503 aim at the attack target only when one exists; without a target they
             // fall to the next branch, which also lists them and casts at the character's own
             // position.
             if ((SkillID == 105 || SkillID == 503) && DisplayMap.mTarget.AttackTarget != null)
             {
                 x = DisplayMap.mTarget.AttackTarget.mLogicPositionX;
                 y = DisplayMap.mTarget.AttackTarget.mLogicPositionY;
                 param = DisplayMap.mTarget.AttackTarget.mParam;

                 // During auto-fight the skill is only queued in mOneSkill with mSkillState 1, and
                 // the fight code casts it; this pattern repeats on every cast branch below.
                 if (DisplayMap.mStartAutoFight)
                 {//正在自动战斗中，利用战斗代码来执行此次技能
                     DisplayMap.mOneSkill = SkillID;
                     DisplayMap.mSkillState = 1;//技能目标
                 }
                 else
                 {
                     _RotaryContrillers._LeftTopController.AttackModePrompt(SkillID);
                     if (SkillID == 105)
                     {//天雷地火
                         // 105 sends two UseSkill calls, first 106 and then 105, both at the
                         // target's position.
                         Global.mInterClient.UseSkill(106, (int)x, (int)y, param);//天火
                         Global.mInterClient.UseSkill(SkillID, (int)x, (int)y, param);//地雷
                     }
                     else
                     {
                         Global.mInterClient.UseSkill(SkillID, (int)x, (int)y, param);
                     }
                 }
             }
             else if (SkillID == 505 || SkillID == 412 || SkillID == 411 || SkillID == 406
                 || SkillID == 402 || SkillID == 101 || SkillID == 105 || SkillID == 506
                 || SkillID == 501 || SkillID == 503)
             {//目标为自己的技能
                 // The 501 decision depends on the target: it aims at the target only if the
                 // target's mObjectType is 501, and otherwise it uses the character's own position
                 // with skill state 2.
                 if (SkillID == 501)
                 {
                     if (DisplayMap.mTarget.AttackTarget != null)
                     {
                         // The cast result is checked for null, then its mObjectType decides
                         // between the target and self branches.
                         DisplayObjectPlayer _player = (DisplayObjectPlayer)DisplayMap.mTarget.AttackTarget;
                         if (_player != null && _player.mObjectType == 501)
                         {//玩家对玩家才是放毒 反之则直接施放致命一击
                             x = DisplayMap.mTarget.AttackTarget.mLogicPositionX;
                             y = DisplayMap.mTarget.AttackTarget.mLogicPositionY;
                             param = DisplayMap.mTarget.AttackTarget.mParam;

                             if (DisplayMap.mStartAutoFight)
                             {//正在自动战斗中，利用战斗代码来执行此次技能
                                 DisplayMap.mOneSkill = SkillID;
                                 DisplayMap.mSkillState = 1;//技能目标
                             }
                             else
                             {
                                 _RotaryContrillers._LeftTopController.AttackModePrompt(SkillID);
                                 Global.mInterClient.UseSkill(SkillID, (int)x, (int)y, param);
                             }
                         }
                         else
                         {
                             // Target present but with another object type: cast at own position,
                             // same as having no target.
                             x = DisplayMap.mTarget.mLogicPositionX;
                             y = DisplayMap.mTarget.mLogicPositionY;
                             param = DisplayMap.mTarget.mParam;

                             if (DisplayMap.mStartAutoFight)
                             {//正在自动战斗中，利用战斗代码来执行此次技能
                                 DisplayMap.mOneSkill = SkillID;
                                 DisplayMap.mSkillState = 2;//技能目标
                             }
                             else
                             {
                                 _RotaryContrillers._LeftTopController.AttackModePrompt(SkillID);
                                 Global.mInterClient.UseSkill(SkillID, (int)x, (int)y, param);
                             }
                         }
                     }
                     else
                     {
                         // No attack target: 501 is cast at the character's own position.
                         x = DisplayMap.mTarget.mLogicPositionX;
                         y = DisplayMap.mTarget.mLogicPositionY;
                         param = DisplayMap.mTarget.mParam;

                         if (DisplayMap.mStartAutoFight)
                         {//正在自动战斗中，利用战斗代码来执行此次技能
                             DisplayMap.mOneSkill = SkillID;
                             DisplayMap.mSkillState = 2;//技能目标
                         }
                         else
                         {
                             _RotaryContrillers._LeftTopController.AttackModePrompt(SkillID);
                             Global.mInterClient.UseSkill(SkillID, (int)x, (int)y, param);
                         }
                     }
                 }
                 else
                 {
                     // Every other listed self-target skill always uses the character's own
                     // position and skill state 2, with or without an attack target.
                     x = DisplayMap.mTarget.mLogicPositionX;
                     y = DisplayMap.mTarget.mLogicPositionY;
                     param = DisplayMap.mTarget.mParam;

                     if (DisplayMap.mStartAutoFight)
                     {//正在自动战斗中，利用战斗代码来执行此次技能
                         DisplayMap.mOneSkill = SkillID;
                         DisplayMap.mSkillState = 2;//技能目标
                     }
                     else
                     {
                         _RotaryContrillers._LeftTopController.AttackModePrompt(SkillID);
                         Global.mInterClient.UseSkill(SkillID, (int)x, (int)y, param);
                     }
                 }
             }
             else
             {
                 // Job 100 gets its own targeting for every ID except 100 itself, which goes on to
                 // the general branch below; a null mMainCharacter also falls through.
                 if (Global.mInterClient.mMainCharacter != null
                     && Global.mInterClient.mMainCharacter.mJob == 100
                     && SkillID != 100)
                 {//重击的逻辑和野蛮收获 处理
                     // 103 and 104 always go to the character's own position, with state 2.
                     if (SkillID == 104 || SkillID == 103)
                     {
                         x = DisplayMap.mTarget.mLogicPositionX;
                         y = DisplayMap.mTarget.mLogicPositionY;
                         param = DisplayMap.mTarget.mParam;

                         if (DisplayMap.mStartAutoFight)
                         {//正在自动战斗中，利用战斗代码来执行此次技能
                             DisplayMap.mOneSkill = SkillID;
                             DisplayMap.mSkillState = 2;//技能目标
                         }
                         else
                         {
                             _RotaryContrillers._LeftTopController.AttackModePrompt(SkillID);
                             Global.mInterClient.UseSkill(SkillID, (int)x, (int)y, param);
                         }
                     }
                     else
                     {
                         // Other job-100 skills aim at the attack target with state 1 if there is
                         // one, and at own position with state 2 if not.
                         if (DisplayMap.mTarget.AttackTarget != null)
                         {
                             x = DisplayMap.mTarget.AttackTarget.mLogicPositionX;
                             y = DisplayMap.mTarget.AttackTarget.mLogicPositionY;
                             param = DisplayMap.mTarget.AttackTarget.mParam;

                             if (DisplayMap.mStartAutoFight)
                             {//正在自动战斗中，利用战斗代码来执行此次技能
                                 DisplayMap.mOneSkill = SkillID;
                                 DisplayMap.mSkillState = 1;//技能目标
                             }
                             else
                             {
                                 _RotaryContrillers._LeftTopController.AttackModePrompt(SkillID);
                                 Global.mInterClient.UseSkill(SkillID, (int)x, (int)y, param);
                             }
                         }
                         else
                         {
                             x = DisplayMap.mTarget.mLogicPositionX;
                             y = DisplayMap.mTarget.mLogicPositionY;
                             param = DisplayMap.mTarget.mParam;

                             if (DisplayMap.mStartAutoFight)
                             {//正在自动战斗中，利用战斗代码来执行此次技能
                                 DisplayMap.mOneSkill = SkillID;
                                 DisplayMap.mSkillState = 2;//技能目标
                             }
                             else
                             {
                                 _RotaryContrillers._LeftTopController.AttackModePrompt(SkillID);
                                 Global.mInterClient.UseSkill(SkillID, (int)x, (int)y, param);
                             }
                         }
                     }
                 }
                 else
                 {
                     // With a target, every ID except 507, 508, 509 and 512 is handled here; those
                     // four always go to the AllTarget ready path, since AllTarget lists them.
                     if (DisplayMap.mTarget.AttackTarget != null
                         && SkillID != 507 && SkillID != 508 && SkillID != 509 && SkillID != 512)
                     {
                         // 409 aims at the target; the map check changes only the auto-fight skill
                         // state, 1 on listed maps and 0 elsewhere, while direct casting is the
                         // same on both.
                         if(SkillID == 409)
                         {//野蛮冲撞
                             x = DisplayMap.mTarget.AttackTarget.mLogicPositionX;
                             y = DisplayMap.mTarget.AttackTarget.mLogicPositionY;
                             param = DisplayMap.mTarget.AttackTarget.mParam;
                             // CheckMapSet is true only when the current map's name is a key in
                             // the rotary MapData.
                             if (CheckMapSet() == true)
                             {//在有设定范围地图内
                                 if (DisplayMap.mStartAutoFight)
                                 {//正在自动战斗中，利用战斗代码来执行此次技能
                                     DisplayMap.mOneSkill = SkillID;
                                     DisplayMap.mSkillState = 1;//技能目标
                                 }
                                 else
                                 {
                                     _RotaryContrillers._LeftTopController.AttackModePrompt(SkillID);
                                     Global.mInterClient.UseSkill(SkillID, (int)x, (int)y, param);
                                 }
                             }
                             else
                             {
                                 if (DisplayMap.mStartAutoFight)
                                 {//正在自动战斗中，利用战斗代码来执行此次技能
                                     DisplayMap.mOneSkill = SkillID;
                                     DisplayMap.mSkillState = 0;//技能目标
                                 }
                                 else
                                 {
                                     _RotaryContrillers._LeftTopController.AttackModePrompt(SkillID);
                                     Global.mInterClient.UseSkill(SkillID, (int)x, (int)y, param);
                                 }
                             }
                             
                         }
                         else
                         {
                             // Other targeted skills, including 100 from Space, are handed to
                             // autoAttack with a one-shot flag instead of calling UseSkill
                             // directly.
                             DisplayMap.mOneSkill = SkillID;
                             DisplayMap.mOneAttack = true;
                             DisplayMap.mTarget.autoAttack(SkillID);
                         }
                     }
                     else if (!AllTarget(SkillID))
                     {//攻击必须有目标，没有则不操作
                         // Without a target and for a skill not in AllTarget, the nearest monster
                         // becomes the attack target and a search is flagged; the cast then
                         // happens through mOneSkill and mOneAttack, not here.
                         if (DisplayMap.mTarget != null)
                         {
                             // FindNearestMonster returns a logic object; its mParam is used to
                             // look up the display object in the middle layer.
                             DisplayObjectPlayer monsterLogicObj = DisplayMap.mTarget.FindNearestMonster();
                             if (monsterLogicObj != null)
                             {
                                 // The result of find_object is stored as the target without a
                                 // null check.
                                 DisplayMap.mTarget.AttackTarget = DisplayMap.mLayerMid.find_object(monsterLogicObj.mParam);

                                 DisplayMap.mOneSkill = SkillID;
                                 DisplayMap.mOneAttack = true;
                                 DisplayMap.mStartFindTarget = true;
                             }
                             else
                             {//没有怪时 以自己位置放技能
                                 // With no monster found, the skill is cast at the character's own
                                 // position instead.
                                 x = DisplayMap.mTarget.mLogicPositionX;
                                 y = DisplayMap.mTarget.mLogicPositionY;
                                 param = DisplayMap.mTarget.mParam;

                                 // mOneAttack is set here even when UseSkill is called directly
                                 // below, not only on the auto-fight path.
                                 DisplayMap.mOneAttack = true;
                                 if (DisplayMap.mStartAutoFight)
                                 {//正在自动战斗中，利用战斗代码来执行此次技能
                                     DisplayMap.mOneSkill = SkillID;
                                     DisplayMap.mSkillState = 2;//技能目标
                                 }
                                 else
                                 {
                                     _RotaryContrillers._LeftTopController.AttackModePrompt(SkillID);
                                     Global.mInterClient.UseSkill(SkillID, (int)x, (int)y, param);
                                 }
                             }                         
                         }
                     }
                     else//是全屏技能时
                     {
                         // Ready path for the skills AllTarget lists: nothing is cast here; it
                         // sets the shared static ready flag and records the button ID, so the
                         // rotary controller can act on it later.
                         RotaryContrillers.isAllTargetReady = true;
                         // The ready effect is reparented under this component's GameObject, so it
                         // follows this object's transform from now on.
                         _RotaryContrillers.ReadyEffect.transform.parent = this.gameObject.transform;
                         //旋转轮的HP，MP 会变化  因此通过在旋转轮位置显示效果来应该按钮是否使用
                         _RotaryContrillers.ReadyButtonID = SkillID;                              
                         
                      }
                 }
             }
         }
     }

     /// <summary>
     /// Returns false when the client or its current map is missing, so 409 then uses skill state 0
     /// in auto-fight.
     /// </summary>
     private bool CheckMapSet()
     {
         if (Global.mInterClient == null 
             || Global.mInterClient.mMap == null)
         {
             return false;
         }
         // Only the presence of the map name as a key is checked; the stored value is not read.
         if (_RotaryContrillers.MapData.ContainsKey(Global.mInterClient.mMap.mName) == true)
         {//野蛮冲撞
             return true;
         }
         return false;
     }
     /// <summary>
     /// Lists the skill IDs that take the ready-effect path instead of a target search when no
     /// attack target is chosen.
     /// </summary>
     private bool AllTarget(int SkillID)
     {
         // 507, 508, 509 and 512 are also kept out of the targeted branch in ClickHander, so for
         // them this list is used even when a target exists; 408, 409, 414 and 514 reach it only
         // without a target.
         switch(SkillID)
         {
             case 507:
             case 508:
             case 509:
             case 512:
             case 514:
             case 408://杀体一击
             case 409://野蛮冲撞
             case 414://天降御剑 
                 return true;
             default:
                 return false;
         }
     }
}
