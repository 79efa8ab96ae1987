/*
 * Runs the rune screen by switching which child panels are visible and passing them data parsed
 * from server text. On Start it shows the default layout, registers two dispatcher listeners,
 * selects the first rune type in the fitting panel and requests main info from the manager. Server
 * replies arrive as message 16403 and are routed by talkid. Local button events arrive as message
 * 16449 and each picks a panel layout. Both listeners are removed in OnDestroy.
 */
using UnityEngine;
using AFEngine;
using System.Collections.Generic;
using System;
using InterMsg;
using InterSource;

public class RuneSystemPanel : MonoBehaviour
{
    public RuneBagPanel BagPanel;

    public RuneTypeAttPanel TypeAttPanel;

    public RuneFittingPanel FittingPanel;

    public RuneInfoPanel OneRuneInfoPanel;

    public RuneChangePanel ChangePanel;

    public RuneDressTipPanel DressTipPanel;

    /// <summary>
    /// One instance is reused for every talkid 1 reply: ParseMsg is called on it again each time,
    /// and both the fitting and type-attribute panels receive this same reference.
    /// </summary>
    private RuneInfo ServerRuneInfo = new RuneInfo();

    #region Monobehaviour
    void Start()
    {
        // Called directly rather than dispatched, because the 16449 listener is not registered
        // until the next line.
        RuneSystemShowCallback(new RuneSendLocalMsgStr(RuneSystemManager.ButtonEventType.Default, null));
        AddEventListener();
        FittingPanel.ClickRuneTypeCallback(0,(int)RuneSystemManager.RuneType.Type1);
        RuneSystemManager.Instance().ReqRuneMainInfo(1);
    }

    void AddEventListener()
    {
        // RemoveEventListener must pass these same key and handler pairs for removal to match.
        MsgDispatch.AddListener((object)16403, LuaMsgCallback);
        MsgDispatch.AddListener((object)16449, RuneSystemShowCallback);
    }

    void RemoveEventListener()
    {
        MsgDispatch.RemoveListener((object)16403, LuaMsgCallback);
        MsgDispatch.RemoveListener((object)16449, RuneSystemShowCallback);
    }

    #endregion Monobehaviour

    #region Logic Method

    /// <summary>
    /// Expects a dictionary holding a string "msg" and int "windowid" and "talkid"; the casts throw
    /// if a key is missing or has another type. Only the text before the first '?' is used, and it
    /// is written back into the shared dictionary.
    /// </summary>
    void LuaMsgCallback(object param)
    {
        Dictionary<object, object> dicVal = (Dictionary<object, object>)param;
        string tempMsg = string.Empty;

        // With RemoveEmptyEntries, "a?b" keeps "a", "?x" keeps "x", and "??" gives an empty array,
        // which returns at the next line.
        string[] tempMsgs = ((string)dicVal["msg"]).Split(new char[] { '?' }, StringSplitOptions.RemoveEmptyEntries);
        if (tempMsgs.Length == 0) return;
        dicVal["msg"] = tempMsgs[0];

        int winid = (int)dicVal["windowid"];
        // Only window 90 is handled here, but the msg entry has already been trimmed for any
        // window.
        if (winid != 90) return;
        switch ((int)dicVal["talkid"])
        {
            case 1:
                {
                    ServerRuneInfo.ParseMsg(tempMsgs[0]);
                    FittingPanel.UpdateServerInfo(ServerRuneInfo);
                    TypeAttPanel.UpdateServerInfo(ServerRuneInfo);
                }
                break;
            case 2:
                {
                    BagPanel.UpdateInfo(RuneBagPanel.BagShowModel.Fitting);
                }
                break;
            case 3:
                // 更换符文成功后会回到3号界面 此时想浏览背包直接会跳回主界面 需要添加特殊流程
                MsgDispatch.SendMsg(16449, new RuneSendLocalMsgStr(RuneSystemManager.ButtonEventType.OneAtt_OpenAtt, null));
                break;
            case 4:
                BagPanel.UpdateInfo(RuneBagPanel.BagShowModel.Sell);
                break;
            case 5:
                // The open-condition reply is dropped unless the fitting panel is currently
                // active.
                if (FittingPanel.gameObject.activeSelf)
                {
                    RuneOpenInfo info = new RuneOpenInfo();
                    info.ParseMsg(tempMsgs[0]);
                    FittingPanel.SetOpenConditionInfo(info, Vector3.zero);
                }
                break;
            case 8:
                // Resets to the default layout first, so the dress result tip opens over the main
                // view.
                RuneSystemShowCallback(new RuneSendLocalMsgStr(RuneSystemManager.ButtonEventType.Default, null));
                RuneDressResult result = new RuneDressResult();
                result.ParseMsg(tempMsgs[0]);
                DressTipPanel.UpdateInfo(result);
                DressTipPanel.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Handles local button events; param must be a RuneSendLocalMsgStr or the cast throws. Each
    /// case sets panel visibility, then refreshes the panel it showed. Any type not listed,
    /// including Default, falls to the default layout.
    /// </summary>
    void RuneSystemShowCallback(object param)
    {
        RuneSendLocalMsgStr localParam = (RuneSendLocalMsgStr)param;
        switch (localParam.Type)
        {
            case RuneSystemManager.ButtonEventType.Att_OpenBag:
                TypeAttPanel.gameObject.SetActive(false);
                BagPanel.gameObject.SetActive(true);
                OneRuneInfoPanel.gameObject.SetActive(false);
                BagPanel.UpdateInfo(RuneBagPanel.BagShowModel.Sell);

                break;
            case RuneSystemManager.ButtonEventType.Att_OpenShop:
                OpenRuneShop();
                break;
            
            case RuneSystemManager.ButtonEventType.Bag_BackEvent:
                TypeAttPanel.gameObject.SetActive(true);
                BagPanel.gameObject.SetActive(false);

                //关闭进阶符文特效
                FittingPanel.CloseSelectEffect();
                break;
            case RuneSystemManager.ButtonEventType.Bag_OpenShop:
                OpenRuneShop();
                break;
            // Produces the same layout as the default case.
            case RuneSystemManager.ButtonEventType.Bag_CloseChallengeEvent:

                FittingPanel.CloseSelectEffect();

                FittingPanel.gameObject.SetActive(true);
                TypeAttPanel.gameObject.SetActive(true);
                BagPanel.gameObject.SetActive(false);
                OneRuneInfoPanel.gameObject.SetActive(false);
                ChangePanel.gameObject.SetActive(false);
                break;
            // Param is passed to the info panel untouched.
            case RuneSystemManager.ButtonEventType.Fitting_RuneAtt:
                TypeAttPanel.gameObject.SetActive(false);
                BagPanel.gameObject.SetActive(false);
                OneRuneInfoPanel.gameObject.SetActive(true);
                
                OneRuneInfoPanel.UpdateInfo(localParam.Param);
            
                break;
            case RuneSystemManager.ButtonEventType.Fitting_RuneBag:
                TypeAttPanel.gameObject.SetActive(false);
                BagPanel.gameObject.SetActive(true);
                OneRuneInfoPanel.gameObject.SetActive(false);
                FittingPanel.CloseSelectEffect();
                BagPanel.UpdateInfo(RuneBagPanel.BagShowModel.Fitting);
                
                break;
            case RuneSystemManager.ButtonEventType.OneAtt_OpenAtt:
                TypeAttPanel.gameObject.SetActive(true);
                BagPanel.gameObject.SetActive( false);
                OneRuneInfoPanel.gameObject.SetActive(false);
                break;
            // Hides the fitting panel and shows the change panel beside the bag in Challenge mode,
            // passing the event's Param to the change panel as its original info.
            case RuneSystemManager.ButtonEventType.OneAtt_OpenChange:
                FittingPanel.gameObject.SetActive(false);
                ChangePanel.gameObject.SetActive(true);
                TypeAttPanel.gameObject.SetActive(false);
                BagPanel.gameObject.SetActive(true);
                OneRuneInfoPanel.gameObject.SetActive(false);
                BagPanel.UpdateInfo(RuneBagPanel.BagShowModel.Challenge);
                ChangePanel.UpdateInfoOriginalInfo(localParam.Param);
                break;
            default:
                FittingPanel.CloseSelectEffect();
                FittingPanel.gameObject.SetActive(true);
                TypeAttPanel.gameObject.SetActive(true);
                BagPanel.gameObject.SetActive(false);
                OneRuneInfoPanel.gameObject.SetActive(false);
                ChangePanel.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Opens the shop as a full-screen shield window by sending a message through the UI receiver,
    /// with the shop title and two null arguments.
    /// </summary>
    public void OpenRuneShop()
    {
        FullShieldWindowMsg shieldWindow = new FullShieldWindowMsg("符文商店", null, null);
        InterSource.Msgparam msg = new Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, shieldWindow);
        UIMsgReceive.instance.uiToui(msg);
    }
    #endregion 

    void OnDestroy()
    {
        // Unregisters so the dispatcher keeps no handlers that point at this destroyed component.
        RemoveEventListener();
    }
}
