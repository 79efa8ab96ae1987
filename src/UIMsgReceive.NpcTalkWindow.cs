/*
 * Routes incoming window messages to UI handlers. The integer stored under "windowid" in the
 * message's dictionary selects the handler, most handlers branch again on "talkid", and most pass
 * the "msg" value on. The usual route wraps the payload in a FullShieldUpdateMsg built from a
 * panel key, an optional sub-panel, a method name and the data, then hands it to
 * fullShiledMgr.UpdateUI. Other routes forward through uiToui or AFEngine.MsgDispatch.SendMsg, or
 * load an asset bundle or prefab and cache its component in a field, so later messages for the
 * same window reuse it. CheckFunVer reads a stored or bundled "version#entries" string and, when
 * that version is at least the one sent, fills the FunctionLevel dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class UIMsgReceive:MonoBehaviour
{
    /// <summary>
    /// Dispatcher for one message whose param must be a Dictionary&lt;object, object&gt;. Keys read
    /// here are "windowid" and "talkid" (boxed ints) and "msg" (usually a string). An unboxing cast
    /// to int throws InvalidCastException if the stored value is not exactly an int, and a missing
    /// key throws KeyNotFoundException. A windowid with no case, or with an empty case, returns
    /// without any effect.
    /// </summary>
    void NpcTalkWindow( InterSource.Msgparam msg )
    {
        // Direct cast, so a param of any other type throws here before any branch runs. The same
        // dictionary instance is passed on by reference to several handlers below.
        Dictionary<object, object> msgDicParam = (Dictionary<object, object>)msg.param;
        switch ( (int)msgDicParam["windowid"] )
        {
            // Re-labels the message rather than handling it: a fresh Msgparam with type 17920
            // carries the untouched original param back through uiToui.
            case 1:
                {
                    // A new Msgparam is built, so the incoming msg object itself is never altered.
                    InterSource.Msgparam msg1 = new InterSource.Msgparam();
                    msg1.msgType = 17920;
                    msg1.param = msg.param;
                    uiToui( msg1 );
                }
                break;

            // The toast panel is created once and then reused. The first message goes through the
            // bundle loader with loadTOAST as callback and receives the raw param. Later messages,
            // once toastPanel is set, go straight to the existing NewToast component.
            case 3:
                if ( toastPanel == null )
                {
                    // Before the first load, other panels are hidden, the JiaZai object is shown,
                    // and SecPanel is marked true.
                    this.PanelOut( true, false );
                    JiaZai.SetActive( true );
                    SecPanel = true;
                    // The raw msg.param object travels to loadTOAST, not the cast dictionary; both
                    // refer to the same object.
                    loadAssetBundle( "toastpanel", loadTOAST, msg.param );
                }
                else
                {
                    // Assumes toastPanel carries a NewToast component; GetComponent returns null
                    // otherwise and the SetData call would then throw.
                    NewToast toastCom = toastPanel.GetComponent<NewToast>();
                    toastCom.SetData( msgDicParam );
                }
                break;


            // Only talkid 1 acts here: it calls SetGhostName with the main character and the
            // current map target. Talkid 3 and 4 are accepted but do nothing, and any other value
            // also falls through silently.
            case 5:
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 1:
                            DisplayMap.SetGhostName( Global.mInterClient.mMainCharacter, DisplayMap.mTarget );
                            break;
                        case 3:
                            break;
                        case 4:
                            break;
                    }
                }
                break;
            case 8:
                {
                    // Uses the three-argument Msgparam constructor: the AfCommand.Produce code as
                    // an int, 0, and the original param.
                    InterSource.Msgparam param = new InterSource.Msgparam( (int)AfCommand.Produce, 0, msg.param );
                    uiToui( param );
                }
                break;
            // Window ids with an empty case, such as 16, 19, 23 and 25 to 31, are consumed with no
            // effect, the same result as an unlisted id.
            case 16:
                break;
            case 17:
                {
                    // Unlike the direct FullShieldUpdateMsg constructions further down, which put
                    // the panel key first, this helper receives the method-name string first and
                    // the panel key second. The whole dictionary is passed, not only "msg", and
                    // the result goes to SendMessageToMenu instead of fullShiledMgr.
                    FullShieldUpdateMsg tempMsg = ConstructFullSieldUpdateMsg( "ParseWindowsParam", "活跃度",string.Empty,msgDicParam );
                    SendMessageToMenu( tempMsg );
                }
                break;
            case 18:// 翅膀相关
                {
                    // Same helper pattern as window 17: method "SetData" and this panel key,
                    // routed through SendMessageToMenu.
                    FullShieldUpdateMsg tempMsg = ConstructFullSieldUpdateMsg( "SetData","翅膀", string.Empty, msgDicParam );
                    SendMessageToMenu( tempMsg );
                }
                break;
            case 19:
                break;
            // Only acts if the medal component is already held in mMedal; otherwise the message is
            // dropped. "msg" must be a string here, or the cast throws.
            case 20://勋章相关
                if ( mMedal != null )
                {
                    mMedal.RefreshData( (int)msgDicParam["talkid"], (string)msgDicParam["msg"] );
                }
                break;
            // Pattern shared by most reward windows: talkid 0 sends "msg" to the panel's "SetData"
            // method, and talkid 1 sends it to "ButtonSet". Other talkids are ignored.
            case 21://七日豪礼
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 0:
                            // Constructor order as used throughout this file: panel key, sub-panel
                            // (string.Empty when none), method name, payload. Here the payload is
                            // the raw "msg" object with no cast.
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "七日豪礼", string.Empty, "SetData", msgDicParam["msg"] ) );
                            break;
                        case 1:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "七日豪礼", string.Empty, "ButtonSet", msgDicParam["msg"] ) );
                            break;
                        default: break;
                    }
                    // This break sits inside the braces and still ends the outer windowid case;
                    // the inner switch has already been closed by its own breaks.
                    break;
                }
            // Same two-step pattern as window 21, under a different panel key.
            case 22://等级礼包协议
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 0:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "等级礼包", string.Empty, "SetData", msgDicParam["msg"] ) );
                            break;
                        case 1:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "等级礼包", string.Empty, "ButtonSet", msgDicParam["msg"] ) );
                            break;
                        default: break;
                    }
                    break;
                }
            case 23:
                break;
            case 25:
                break;
            case 26:
                break;
            case 27:
                break;
            case 28:
                break;
            case 29:
                break;
            case 30:
                break;
            case 31:
                break;
            // Talkid 0 sends "SetDate" and talkid 1 sends "BuyDown"; both names are passed as
            // given and must match the receiving panel's method names exactly.
            case 33:// 成长基金
                {

                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 0:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "成长基金", string.Empty, "SetDate", msgDicParam["msg"] ) );
                            break;
                        case 1:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "成长基金", string.Empty, "BuyDown", msgDicParam["msg"] ) );
                            break;
                        default: break;
                    }

                }
                break;
            case 35:
                break;
            // Uses "Init" for talkid 0 and "SetState" for talkid 1, unlike the SetData/ButtonSet
            // pair used by the other reward panels.
            case 36:// 首冲礼包协议
                {

                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 0:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "首充礼包", string.Empty, "Init", msgDicParam["msg"] ) );
                            break;
                        case 1:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "首充礼包", string.Empty, "SetState", msgDicParam["msg"] ) );
                            break;
                        default: break;
                    }
                }
                break;
            // Same SetData/ButtonSet pair as windows 21 and 22.
            case 37:// 累充豪礼
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 0:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "累充豪礼", string.Empty, "SetData", msgDicParam["msg"] ) );
                            break;
                        case 1:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "累充豪礼", string.Empty, "ButtonSet", msgDicParam["msg"] ) );
                            break;
                        default: break;
                    }
                }
                break;
            case 38:
                break;
            case 39:
                break;
            // Talkid 0 asks for the full-screen window to be opened through the
            // AfCommand.FullShieldWindow command, and talkid 1 sends an "Init" update through
            // AfCommand.UpdateFullShielUI. Both carry the whole incoming Msgparam as data, not
            // just "msg", and both use uiToui directly instead of fullShiledMgr.
            case 40://限时活动
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 0:
                            FullShieldWindowMsg msg0 = new FullShieldWindowMsg( "限时活动", null, msg );
                            InterSource.Msgparam param0 = new InterSource.Msgparam( (int)AfCommand.FullShieldWindow, 0, msg0 );
                            uiToui( param0 );
                            break;
                        case 1:
                            FullShieldUpdateMsg msg1 = new FullShieldUpdateMsg( "限时活动", null, "Init", msg );
                            InterSource.Msgparam param1 = new InterSource.Msgparam( (int)AfCommand.UpdateFullShielUI, 0, msg1 );
                            uiToui( param1 );
                            break;
                        default: break;
                    }
                }
                break;
            // Offline experience. Sub-case 2 can reset the shared LittleMap.OffDeadTime, and
            // sub-case 3 fills it in only when it is zero, so their order decides whether the time
            // is recomputed.
            case 41://离线经验
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 1:
                            // This branch passes the whole incoming message as data, like window
                            // 40, but delivers it through Unity's SendMessage by method name on
                            // Global.mUIReceive instead of calling uiToui directly.
                            FullShieldUpdateMsg msg1 = new FullShieldUpdateMsg( "离线经验" ,null, "Init2", msg );
                            InterSource.Msgparam param1 = new InterSource.Msgparam( (int)AfCommand.UpdateFullShielUI, 0, msg1 );
                            Global.mUIReceive.SendMessage( "uiToui", param1 );
                            break;
                        case 2:
                            {
                                // Only the first '?'-separated segment is checked. Empty segments
                                // are dropped, so a "msg" holding only '?' characters yields an
                                // empty array and str[0] throws.
                                string[] str = ( (string)msgDicParam["msg"] ).Split( new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries );
                                if ( str[0] == "1" )
                                {
                                    // Zeroing OffDeadTime here makes the next talkid 3 message
                                    // recompute it from the server time.
                                    LittleMap.OffDeadTime = 0;
                                    littleMap.SetActivityParam();
                                }

                            }
                            break;
                        case 3:
                            {
                                // Three-level parse that takes the first segment at each step. For
                                // example, "500#3600;x?y" gives "500#3600;x", then "500#3600",
                                // then ["500", "3600"]. int.Parse throws on non-numeric text, and
                                // a missing '#' part makes strFlag[1] throw.
                                string[] str = ( (string)msgDicParam["msg"] ).Split( new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries );
                                str = str[0].Split( new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries );
                                string[] strFlag = str[0].Split( new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries );
                                int Exp = int.Parse( strFlag[0] );
                                int time = int.Parse( strFlag[1] );
                                // The first time after a reset, the server value minus the
                                // character's mLoadtime is stored. For example, 3600 - 120 = 3480
                                // is kept in OffDeadTime. Later messages reuse that stored value
                                // instead of recomputing it.
                                if ( LittleMap.OffDeadTime == 0 )
                                {
                                    time = time - Global.mInterClient.mMainCharacter.mLoadtime;
                                    LittleMap.OffDeadTime = time;
                                }
                                else
                                {
                                    time = LittleMap.OffDeadTime;
                                }

                                // Opens the offline-experience window with no data attached, after
                                // the timer bookkeeping above.
                                FullShieldWindowMsg msg0 = new FullShieldWindowMsg( "离线经验", null, null );
                                InterSource.Msgparam param0 = new InterSource.Msgparam( (int)AfCommand.FullShieldWindow, 0, msg0 );
                                uiToui( param0 );
                            }
                            break;
                        case 4:
                            {
                                // Sends "Clear" with a null payload through SendMessage, the same
                                // delivery path as sub-case 1.
                                FullShieldUpdateMsg msg4 = new FullShieldUpdateMsg( "离线经验", null, "Clear", null );
                                InterSource.Msgparam param4 = new InterSource.Msgparam( (int)AfCommand.UpdateFullShielUI, 0, msg4 );
                                Global.mUIReceive.SendMessage( "uiToui", param4 );
                            }
                            break;
                    }
                    break;
                }
            case 42:
                break;
            // Talkid 0 sends "SetData" and talkid 1 sends "ButtonState" (not "ButtonSet") to this
            // panel.
            case 43://每日签到
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 0:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "每日签到", string.Empty, "SetData", msgDicParam["msg"] ) );
                            break;
                        case 1:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "每日签到", string.Empty, "ButtonState", msgDicParam["msg"] ) );
                            break;
                        default: break;
                    }
                }
                break;
            case 44:
                break;
            // Same helper route as windows 17 and 18, with method "SetData" and the panel key for
            // this window.
            case 45://坐骑
            {
                FullShieldUpdateMsg tempMsg = ConstructFullSieldUpdateMsg( "SetData","坐骑", string.Empty, msgDicParam );
                SendMessageToMenu( tempMsg );
            }
                break;
            // Same SetData/ButtonSet pair as the other reward panels.
            case 47://七日充值
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 0:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "七日充值", string.Empty, "SetData", msgDicParam["msg"] ) );
                            break;
                        case 1:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "七日充值", string.Empty, "ButtonSet", msgDicParam["msg"] ) );
                            break;
                        default: break;
                    }
                break;
                }
            // These windows use a shared panel key plus a sub-panel key. Talkid 0 sends the same
            // "msg" to the "AllLuckInit" method of two different sub-panels, one call after the
            // other.
            case 48:// 宝石合成完毕
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 0:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "锻造", "宝石合成", "AllLuckInit", msgDicParam["msg"] ) );
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "锻造", "装备强化", "AllLuckInit", msgDicParam["msg"] ) );
                            break;
                        case 1:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "锻造", "宝石合成", "HeChengResult", msgDicParam["msg"] ) );
                            break;
                        default: break;
                    }
                    break;
                }
            // Talkid 1 reports a successful inlay and talkid 2 a successful removal; talkid 0 and
            // any other value are ignored.
            case 49:
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 1:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "锻造", "宝石镶嵌", "InlaySuccess", msgDicParam["msg"] ) );
                            break;
                        case 2:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "锻造", "宝石镶嵌", "DigoutSuccess", msgDicParam["msg"] ) );
                            break;
                        default: break;
                    }
                    break;
                }
            // Talkid 10 sends "SetBeforeParam" and talkid 0 sends "SetAfterParam", both to the
            // same sub-panel; talkid 1 delivers a result and talkid 2 an "AllStoneInit".
            case 50:
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 0:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "锻造", "装备强化", "SetAfterParam", msgDicParam["msg"] ) );
                            break;
                        case 1:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "锻造", "装备强化", "QHResult", msgDicParam["msg"] ) );
                            break;
                        case 2:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "锻造", "装备强化", "AllStoneInit", msgDicParam["msg"] ) );
                            break;
                        case 10:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "锻造", "装备强化", "SetBeforeParam", msgDicParam["msg"] ) );
                            break;
                        default: break;
                    }
                    break;
                }
            // Mixed window. Talkids 0 and 100 address an upgrade sub-panel, while 200, 201 and 202
            // address a separate panel key. Talkid 201 falls through to 202's call. Talkid 1 is
            // accepted and does nothing.
            case 59://装备进阶
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 0:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "锻造", "装备进阶", "Success", msgDicParam["msg"] ) );
                            break;
                        case 1:
                            break;
                        case 100:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "锻造", "装备进阶", "CreatPreViewItem", msgDicParam["msg"] ) );
                            break;
                        case 200:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "神器精炼", string.Empty, "JLResult", msgDicParam["msg"] ) );
                            break;
                        case 201:
                        case 202:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "神器精炼", string.Empty, "CreatPreViewItem", msgDicParam["msg"] ) );
                            break;
                        default: break;
                    }
                    break;
                }
            case 52:
                break;
            // Talkids 0 to 3 forward "msg" to the matching method. Talkids 4 and 5 send a null
            // payload, so their receivers get only the method name.
            case 54:// 宝藏
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 0:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "宝藏", string.Empty, "EquipDate", msgDicParam["msg"] ) );
                            break;
                        case 1:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "宝藏", string.Empty, "GemDate", msgDicParam["msg"] ) );
                            break;
                        case 2:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "宝藏", string.Empty, "Result", msgDicParam["msg"] ) );
                            break;
                        case 3:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "宝藏", string.Empty, "ShowCycleTips", msgDicParam["msg"] ) );
                            break;
                        case 4:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "宝藏", string.Empty, "FreshDepot", null ) );
                            break;
                        case 5:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "宝藏", string.Empty, "Sure_Click", null ) );
                            break;
                        default: break;
                    }
                    break;
                }
            // Talkid 0 passes "msg" as it is. Any other talkid builds the string "talkid_prefix",
            // where prefix is the text before the first ':' in "msg". For example, talkid 3 with
            // "1200:abc" yields "3_1200". Text with no ':' is used whole.
            case 55://世界首领
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 0:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "BOSS", string.Empty, "LoadBossUpdateTime", msgDicParam["msg"] ) );
                            break;
                        default:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "BOSS", string.Empty, "SetBossUpdateTime", (int)msgDicParam["talkid"] + "_" + ((string)msgDicParam["msg"]).Split( ':' )[0] ) );
                            break;
                    }
                }
                break;
            // Same SetData/ButtonSet pair as the other reward panels.
            case 56://在线奖励
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 0:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "在线奖励", string.Empty, "SetData", msgDicParam["msg"] ) );
                            break;
                        case 1:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "在线奖励", string.Empty, "ButtonSet", msgDicParam["msg"] ) );
                            break;
                        default: break;
                    }
                }
                break;
            // Handled only while mFaBao is set; otherwise the message is dropped before "talkid"
            // is even read. Each sub-case requires "msg" to be a string.
            case 58:
                if ( mFaBao != null )
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 0:
                            mFaBao.FaBaoInit( (string)msgDicParam["msg"] );
                            break;
                        case 1:
                            mFaBao.TipsData( (string)msgDicParam["msg"] );
                            break;
                        case 2:
                            mFaBao.TimeChange( (string)msgDicParam["msg"] );
                            break;
                        case 10:
                            mFaBao.CritData( (string)msgDicParam["msg"] );
                            break;
                        default: break;
                    }
                }
                break;
            // Talkid 0 shows the statistics panel and stops all automatic activity first. Talkid
            // 10 closes it and clears the field, so the next talkid 0 builds a new instance.
            case 61://副本统计
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 0:
                            // Hides other panels and asks, through MoveOpenTwoPanel with value 1,
                            // for the side panels to move, before any movement state is cleared.
                            this.PanelOut( true, false );
                            InterSource.Msgparam param1 = new InterSource.Msgparam( AfCommand.MoveOpenTwoPanel, 1, null );
                            uiToui(param1);
                            // Stops the current target's movement, then clears the task, cross-map
                            // and auto-fight flags, so automatic behaviour does not resume while
                            // the panel is shown.
                            if(DisplayMap.mTarget != null)
                            {
                                DisplayMap.mTarget.StopMove();
                            }
                            DisplayMap.mIsDoTask = false;
                            DisplayMap.mIsDoingTask = false;
                            DisplayMap.mIsCrossAuto = false;
                            DisplayMap.mAutoFightState = 0;
                            XmlDataParse.BeginPickUp = true;
                            // The prefab is instantiated once and cached in mFBStatistics. It is
                            // parented under Windows and scaled by the UI camera's
                            // orthographicSize on x and y.
                            if(mFBStatistics == null)
                            {
                                GameObject go = Resources.Load( "GameController/Prefab/FBStatistics/FBStatistics", typeof( GameObject ) ) as GameObject;
                                GameObject g = (GameObject)UnityEngine.Object.Instantiate( go );
                                g.transform.parent = Windows.transform;
                                g.transform.localScale = new Vector3( UICamera.mainCamera.orthographicSize, UICamera.mainCamera.orthographicSize, 1 );
                                g.transform.localPosition = Vector3.zero;
                                mFBStatistics = g.GetComponent<FBStatistics>();
                            }
                            // The raw "msg" object is passed with no cast; the called method's
                            // name is "SetDate" as spelled.
                            mFBStatistics.SetDate( msgDicParam["msg"] );
                            break;
                        case 10:
                            // Close is called before the reference is dropped. Clearing the field
                            // is what lets a later talkid 0 create a fresh instance.
                            if(mFBStatistics != null)
                            {
                                mFBStatistics.Close();
                                mFBStatistics = null;
                            }
                            break;
                        default: break;
                    }
                }
                break;
            // Talkid 0 sends "MaxParam" and talkid 100 sends "NeedParam", both to the same
            // sub-panel; other talkids are ignored.
            case 62://装备洗炼
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 0:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "锻造", "装备洗炼", "MaxParam", msgDicParam["msg"] ) );
                            break;
                        case 100:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "锻造", "装备洗炼", "NeedParam", msgDicParam["msg"] ) );
                            break;
                        default: break;
                    }
                }
                break;
            case 63://出现一键增加好友面板
                {
                    // Passes the whole dictionary to the loadFriendsAdd callback; "talkid" is
                    // never read for this window.
                    loadAssetBundle( "onekeyaddfriendspanel", loadFriendsAdd, msgDicParam );
                }
                break;
            case 64: //出现一键购买界面
                {
                    // Talkid 0 fills the existing discount panel, and talkid 1 sends a ClosePanel
                    // command through SendMessage.
                    int key =(int)msgDicParam["talkid"];
                    if (key == 0 )
                    {
                        // When no panel exists, this returns from the whole method. Since nothing
                        // follows the switch, the effect is the same as breaking.
                        if ( this.discountShoppingPanel == null )
                            return;
                        DiscountShopping discountShopping = discountShoppingPanel.GetComponent<DiscountShopping>();
                        discountShopping.showItems( msgDicParam );
                    }
                    else if ( key == 1 )
                    {
                        InterSource.Msgparam param = new InterSource.Msgparam();
                        param.msgType = (int)AfCommand.ClosePanel;
                        Global.mUIReceive.SendMessage("uiToui",param);
                    }
                    
                }
                break;
            // Only the text before the first '?' in "msg" is passed on. For example, "3?x" yields
            // "3", and a "msg" with no '?' is passed whole.
            case 65:
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 0: CheckFunVer( ( (string)msgDicParam["msg"] ).Split( '?' )[0] );
                            break;
                        case 1: SetFunVer( ( (string)msgDicParam["msg"] ).Split( '?' )[0] );
                            break;
                        default: break;

                    }
                }
                break;
            // Only talkid 0 acts. The purchase panel prefab is instantiated once under Windows at
            // unit scale and cached in mBuyPlugs, and every later message only calls SetID with
            // the string "msg".
            case 69://VIP增加
                {
                    int key = (int)msgDicParam["talkid"];
                    if (key == 0)
                    {
                        if ( mBuyPlugs == null )
                        {
                            var temp = UnityEngine.Object.Instantiate( Resources.Load( "GameController/Prefab/BuyVIPPanel/BuyPanel", typeof( GameObject ) ) as GameObject ) as GameObject;
                            temp.transform.parent = this.Windows.transform;
                            temp.transform.localPosition = Vector3.zero;
                            temp.transform.localScale = Vector3.one;
                            mBuyPlugs = temp.GetComponent<BuyPlugs>();
                        }
                        
                        mBuyPlugs.SetID( (string)msgDicParam["msg"] );
                    }
                }
                break;
            // Selects which of three panel keys receives "SetBGTex", based on talkid 0, 1 or 2.
            case 70:
                {
                    int key = (int)msgDicParam["talkid"];
                    switch ( key )
                    {
                        case 0:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "商城",string.Empty, "SetBGTex", msgDicParam["msg"] ) );
                            break;
                        case 1:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "充值",string.Empty, "SetBGTex", msgDicParam["msg"] ) );
                            break;
                        case 2:
                            fullShiledMgr.UpdateUI( new FullShieldUpdateMsg( "公会商店",string.Empty, "SetBGTex", msgDicParam["msg"] ) );
                            break;

                        default: break;
                    }
                }
                break;
            // Order of tests matters. 2000 to 2009 come first, then 2010, then any other value of
            // 1000 or more goes to FBTaskPanel, which covers 1000 to 1999 and 2011 and above. Only
            // values below 1000 reach the later checks for 0, 1, 3, 4, 5, 600 and 500. Every other
            // value, such as 2 or 7, falls to the final else.
            case 111:
                if (  (int)msgDicParam["talkid"] == 2000 || (int)msgDicParam["talkid"] == 2001 || (int)msgDicParam["talkid"] == 2002 || (int)msgDicParam["talkid"] == 2003 ||
                      (int)msgDicParam["talkid"] == 2004 || (int)msgDicParam["talkid"] == 2005 || (int)msgDicParam["talkid"] == 2006 || (int)msgDicParam["talkid"] == 2007 ||
                      (int)msgDicParam["talkid"] == 2008 || (int)msgDicParam["talkid"] == 2009
                    )
                { 
                    // Only 2000 also sends MoveOpenTwoPanel with value 1 before the shared panel
                    // handling below.
                    if((int)msgDicParam["talkid"] == 2000)
                    {
                        InterSource.Msgparam param1 = new InterSource.Msgparam(AfCommand.MoveOpenTwoPanel,1,null);
                        uiToui(param1);
                    }
                    // An empty "msg" means close: the panel is destroyed, its flag is cleared, and
                    // unused assets and garbage are collected. The left task panel is shown again
                    // even when no panel existed.
                    if ( (string)msgDicParam["msg"] == string.Empty )
                    {
                        if ( mthjPanel != null )
                        {
                            Destroy( mthjPanel );
                            mthjPanel = null;
                            MthjopenFlag = false;
                            Resources.UnloadUnusedAssets();
                            System.GC.Collect();
                        }
                        ShowLeftTaskPanel( true );
                    }
                    else
                    {
                        // A non-empty "msg" opens or refreshes. With no panel yet, MthjopenFlag is
                        // set and the task panel hidden before the bundle load, and the dictionary
                        // travels in MTHJParam under the left-top controller's transform. An
                        // existing panel is simply re-initialised with the new dictionary.
                        if ( mthjPanel == null )
                        {
                            MTHJParam creatMTHJParam = new MTHJParam();
                            creatMTHJParam.tran = leftTopController.transform;
                            creatMTHJParam.Panelparam = msgDicParam;
                            MthjopenFlag = true;
                            ShowLeftTaskPanel( false );
                            loadAssetBundle( "mthjpanel", LoadMTHJPanel, creatMTHJParam );
                        }
                        else
                        {
                            ShowLeftTaskPanel( false );
                            MTHJPanel p = mthjPanel.GetComponent<MTHJPanel>();
                            p.Init( msgDicParam );
                        }
                    }
                }
                 else if ((int)msgDicParam["talkid"] == 2010)
                {
                    // Logs "msg" and forwards it as a string to message 34945 with the false flag.
                    string strMsg = (string)msgDicParam["msg"];
                    Debug.Log( strMsg );
                    AFEngine.MsgDispatch.SendMsg( 34945, strMsg, false );
                }
                else if ((int)msgDicParam["talkid"] >= 1000)
                {
                    FBTaskPanel.Instance.HandleParam(msgDicParam);
                }
                else if ((int)msgDicParam["talkid"] == 1 || (int)msgDicParam["talkid"] == 0)
                {
                    // Talkids 0 and 1 hide other panels, move the side panels, then load a new tip
                    // under Windows, with no lookup for an existing one.
                    this.PanelOut( true, false );
                    InterSource.Msgparam param1 = new InterSource.Msgparam( AfCommand.MoveOpenTwoPanel, 1, null );
                    uiToui( param1 );
                    LoadUniversalFBTipParam creatParam = new LoadUniversalFBTipParam();
                    creatParam.tran = this.Windows.transform;
                    creatParam.param = msgDicParam;
                    loadAssetBundle( "universalfbtip", loadUniversalFBTip, creatParam );
                    
                }
                else if ((int)msgDicParam["talkid"] == 3)
                {
                }
                else if ((int)msgDicParam["talkid"] == 4)
                {
                    // Reuses a tip found under rotaryAnchor with id 4 when there is one; otherwise
                    // loads a new tip under the same anchor.
                    UniversalFBTip tip = UniversalFBTip.FindTip( _GamePanelController.rotaryAnchor.transform, 4 );
                    if ( tip != null )
                        tip.Init( msgDicParam );
                    else
                    {
                        LoadUniversalFBTipParam creatParam = new LoadUniversalFBTipParam();
                        creatParam.tran = _GamePanelController.rotaryAnchor.transform;
                        creatParam.param = msgDicParam;
                        loadAssetBundle( "universalfbtip", loadUniversalFBTip, creatParam );
                    }
                }
                else if ((int)msgDicParam["talkid"] == 5)
                {
                    // Looks for the tip with id 1 under TopAnchor and destroys its whole
                    // GameObject if found; nothing happens when none is found.
                    UniversalFBTip tip = UniversalFBTip.FindTip( _GamePanelController.TopAnchor, 1 );
                    if(tip != null)
                        Destroy( tip.gameObject );
                }
                else if ( (int)msgDicParam["talkid"] == 600 )
                {
                    // A new handler instance is created for each message, so no handler state is
                    // kept between calls.
                    new TaskQuickPushHandler().OnHandle( msgDicParam );
                }
                else if ( (int)msgDicParam["talkid"] == 500 )
                {
                    ItemRecommendPanel.HandleParam( msgDicParam );
                }
                else
                {
                    // Fallback for unmatched talkids below 1000: loads a new tip under TopAnchor
                    // every time, without checking for an existing one.
                    LoadUniversalFBTipParam creatParam = new LoadUniversalFBTipParam();
                    creatParam.tran = _GamePanelController.TopAnchor;
                    creatParam.param = msgDicParam;
                    loadAssetBundle( "universalfbtip", loadUniversalFBTip, creatParam );
                }
                break;
            // "msg" holds two fields separated by "||". That pair is replaced by '@' and then
            // split on '@'. For example, "a||b" gives WhoKillMe "a" and DeadGiveEquip "b". With no
            // separator, indexing [1] throws, and a literal '@' inside the text would also split.
            case 2000:
                string lodMsg = (string)msgDicParam["msg"];
                lodMsg = lodMsg.Replace( "||", "@" );
                WhoKillMe = lodMsg.Split( '@' )[0];
                DeadGiveEquip = lodMsg.Split( '@' )[1];
                break;

            // Seven window ids share one route: the whole dictionary is dispatched as message
            // 16403 with the flag set to true.
            case 84:
            case 85:
            case 86:
            case 87:
            case 88:
            case 89:
            case 90:
                Dictionary<object, object> diMsg = msgDicParam;
                AFEngine.MsgDispatch.SendMsg( 16403, diMsg, true);
                break;
            case 91://跨服战场
                // Forwards only the "msg" string, as message 16464 with the flag set to false.
                string kuaService = (string)msgDicParam["msg"];
                AFEngine.MsgDispatch.SendMsg( 16464, kuaService, false );
                break;
            // Only the text before the first '?' is read. "0" clears IsOpenFW and "1" sets it; any
            // other value leaves it unchanged.
            case 4001:
                string str4001 = ( (string)msgDicParam["msg"] );
                string str1 = str4001.Split( '?' )[0];
                switch ( str1 )
                {
                    case "0":
                        IsOpenFW = false;
                        break;
                    case "1":
                        IsOpenFW = true;
                        break;
                }
                break;
        }
    }
    /// <summary>
    /// Called for window 65, talkid 0, with the level text from the message. The source string has
    /// the form "version#entries", where entries are ';'-separated "key_level" pairs. For example,
    /// "3#0_10;5_25" gives version 3 and two entries. The values stored in PlayerPrefs take
    /// precedence over the bundled FunctionLevel/FunLevel text.
    /// </summary>
    private void CheckFunVer( string msg )
    {
        int nKey;
        int Msglevel = 1;
        string strMessage = string.Empty;
        // A missing '#' makes the [1] index throw in either branch, and a missing resource leaves
        // textAsset null. TryParse always assigns nKey, and sets it to 0 when the text is not a
        // number.
        if ( PlayerPrefs.HasKey( "FunctionLevel" ) )
        {
            string str = PlayerPrefs.GetString( "FunctionLevel" );
            int.TryParse( str.Split( new char[] { '#' } )[0], out nKey );
            strMessage = str.Split( new char[] { '#' } )[1];
        }
        else
        {
            TextAsset textAsset = Resources.Load( "FunctionLevel/FunLevel", typeof( TextAsset ) ) as TextAsset;
            int.TryParse( textAsset.text.Split( new char[] { '#' } )[0], out nKey );
            strMessage = textAsset.text.Split( new char[] { '#' } )[1];
        }

        // TryParse overwrites the default of 1 even on failure, so a non-numeric msg gives
        // Msglevel 0. The check below then passes whenever nKey is 0 or more.
        int.TryParse( msg, out Msglevel );
        // Example: a stored version of 3 with msg "2" passes, because 3 >= 2, and applies every
        // entry. A msg of "4" fails and goes to the else branch instead.
        if ( nKey >= Msglevel )//如果对比版本大于等于配表过来的功能版本
        {
            string[] str = strMessage.Split(new char[] { ';' });
            for ( int i = 0; i < str.Length; i++ )
            {
                // Skips empty pieces, such as the one left by a trailing ';'.
                if ( string.IsNullOrEmpty( str[i] ) )
                    continue;
                // An entry without '_' makes FunctionMessage[1] throw. A level that does not parse
                // becomes 0, not the default of 1, because TryParse overwrites it.
                string[] FunctionMessage = str[i].Split(new char[] { '_' } );
                string strKey = FunctionMessage[0];
                int FunctionLevel = 1;
                int.TryParse( FunctionMessage[1], out FunctionLevel );
                // Keys "0" to "16" map to fixed dictionary keys, and unknown keys are ignored.
                // Each case overwrites an existing entry or adds a new one, so a key repeated in
                // the string keeps its last level. For example, "0_10;0_12" leaves 12.
                switch ( strKey )
                {
                    // The local int FunctionLevel shadows the dictionary field, which is why the
                    // field is reached through this.FunctionLevel.
                    case "0":
                        if ( this.FunctionLevel.ContainsKey( "技能" ) )
                            this.FunctionLevel["技能"] = FunctionLevel;
                        else
                            this.FunctionLevel.Add( "技能", FunctionLevel );
                        break;
                    case "1":
                        if ( this.FunctionLevel.ContainsKey( "炼器" ) )
                            this.FunctionLevel["炼器"] = FunctionLevel;
                        else
                            this.FunctionLevel.Add( "炼器", FunctionLevel );
                        break;
                    case "2":
                        if ( this.FunctionLevel.ContainsKey( "锻造" ) )
                            this.FunctionLevel["锻造"] = FunctionLevel;
                        else
                            this.FunctionLevel.Add( "锻造", FunctionLevel );
                        break;
                    case "3":
                        if ( this.FunctionLevel.ContainsKey( "公会" ) )
                            this.FunctionLevel["公会"] = FunctionLevel;
                        else
                            this.FunctionLevel.Add( "公会", FunctionLevel );
                        break;
                    case "4":
                        if ( this.FunctionLevel.ContainsKey( "好友" ) )
                            this.FunctionLevel["好友"] = FunctionLevel;
                        else
                            this.FunctionLevel.Add( "好友", FunctionLevel );
                        break;
                    case "5":
                        if ( this.FunctionLevel.ContainsKey( "翅膀" ) )
                            this.FunctionLevel["翅膀"] = FunctionLevel;
                        else
                            this.FunctionLevel.Add( "翅膀", FunctionLevel );
                        break;
                    case "6":
                        if ( this.FunctionLevel.ContainsKey( "勋章" ) )
                            this.FunctionLevel["勋章"] = FunctionLevel;
                        else
                            this.FunctionLevel.Add( "勋章", FunctionLevel );
                        break;
                    case "7":
                        if ( this.FunctionLevel.ContainsKey( "排行" ) )
                            this.FunctionLevel["排行"] = FunctionLevel;
                        else
                            this.FunctionLevel.Add( "排行", FunctionLevel );
                        break;
                    case "8":
                        if ( this.FunctionLevel.ContainsKey( "坐骑" ) )
                            this.FunctionLevel["坐骑"] = FunctionLevel;
                        else
                            this.FunctionLevel.Add( "坐骑", FunctionLevel );
                        break;
                    case "9":
                        if ( this.FunctionLevel.ContainsKey( "元神" ) )
                            this.FunctionLevel["元神"] = FunctionLevel;
                        else
                            this.FunctionLevel.Add( "元神", FunctionLevel );
                        break;
                    case "10":
                        if ( this.FunctionLevel.ContainsKey( "洗点" ) )
                            this.FunctionLevel["洗点"] = FunctionLevel;
                        else
                            this.FunctionLevel.Add( "洗点", FunctionLevel );
                        break;
                    case "11":
                        if ( this.FunctionLevel.ContainsKey( "邮件提示" ) )
                            this.FunctionLevel["邮件提示"] = FunctionLevel;
                        else
                            this.FunctionLevel.Add( "邮件提示", FunctionLevel );
                        break;
                    // Key "12" is the only one that sets two dictionary entries to the same level.
                    case "12":
                        if ( this.FunctionLevel.ContainsKey( "血符" ) )
                            this.FunctionLevel["血符"] = FunctionLevel;
                        else
                            this.FunctionLevel.Add( "血符", FunctionLevel );
                        if ( this.FunctionLevel.ContainsKey( "神炉" ) )
                            this.FunctionLevel["神炉"] = FunctionLevel;
                        else
                            this.FunctionLevel.Add( "神炉", FunctionLevel );
                        break;
                    case "13":
                        if ( this.FunctionLevel.ContainsKey( "披风" ) )
                            this.FunctionLevel["披风"] = FunctionLevel;
                        else
                            this.FunctionLevel.Add( "披风", FunctionLevel );
                        break;
                    case "14":
                        if ( this.FunctionLevel.ContainsKey( "暗器" ) )
                            this.FunctionLevel["暗器"] = FunctionLevel;
                        else
                            this.FunctionLevel.Add("暗器", FunctionLevel);
                        break;
                    case "15":
                        if (this.FunctionLevel.ContainsKey("魂珠") )
                            this.FunctionLevel["魂珠"] = FunctionLevel;
                        else
                            this.FunctionLevel.Add("魂珠", FunctionLevel);
                        break;
                    case "16":
                        if ( this.FunctionLevel.ContainsKey( "符文" ) )
                            this.FunctionLevel["符文"] = FunctionLevel;
                        else
                            this.FunctionLevel.Add( "符文", FunctionLevel );
                        break;
                    default: break;
                }
            }
        }
        else
        {
            // Reached when the stored or bundled version is below the level sent; it only issues
            // this IconTalk call, and the dictionary is left unchanged.
            Global.mInterClient.IconTalk("FunctionLevel","","101");
        }
    }
}
