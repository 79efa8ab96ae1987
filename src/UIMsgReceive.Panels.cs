/*
 * Opens and closes the game's UI panels for this MonoBehaviour. To open a panel, loadAssetBundle
 * records which panel is wanted in UIPanelState or TipsPanelState and sets that panel's open flag.
 * It then asks AFEngine.Loader for the bundle and hands the result to a load* callback. Most
 * callbacks instantiate the prefab only while the recorded state and flag still match and the
 * panel field is empty, so a panel closed during loading is not built and a repeat request does
 * not duplicate it. ClosePanel (by numeric ID) and PanelOut (by UIPanelState) destroy the panel,
 * clear its field and flag, and by default unload unused assets and force a garbage collection.
 */
using UnityEngine;
using System.Collections.Generic;
using AFEngine;
using InterMsg;

/// <summary>
/// 接收UI消息管理器
/// </summary>
public partial class UIMsgReceive : MonoBehaviour {
    /// <summary>
    /// 关闭窗口
    /// </summary>
    /// <param name="ID">窗口状态值</param>
    /// <param name="gc_clean">GC清理标识</param>
    public void ClosePanel(int ID,bool gc_clean=true) {
        // Each case null-checks its field, so closing a window that is already closed does
        // nothing. An ID with no case destroys nothing but still runs the gc_clean step at the
        // end.
        switch (ID) {
            case 54:
                if (bgPanel != null) {
                    Destroy(bgPanel);
                    bgPanel = null;
                }
                break;
            case 31:
                if (loginPanel != null) {
                    Destroy(loginPanel);
                    loginPanel = null;
                    // bgPanel is shown again only if it still exists; case 54 may already have
                    // destroyed it and set it to null.
                    if (bgPanel != null) {
                        bgPanel.SetActive(true);
                    }
                }
                break;
            case 32:
                if (mCharacterPanel != null) {
                    Destroy(mCharacterPanel.gameObject);
                    mCharacterPanel = null;
                    if (bgPanel != null) {
                        bgPanel.SetActive(true);
                    }
                    // Closing the character panel while the connection is still in the CREATING
                    // state unhides loadController and shows the loading bar with the CHAR_FULL
                    // screen type. This step reads loadController, which case 37 sets to null.
                    if (DisplayMap.mConnectState == (byte)DisplayMap.ConnectState.CREATING) {
                        loadController.Hide = false;
                        ShowLoadingBar((int)LoadControllerAnchor.SCREENTYPE.CHAR_FULL, 55);
                    }
                }
                break;
            case 36:
                if (selectServerPanel != null) {
                    Destroy(selectServerPanel);
                    selectServerPanel = null;
                }
                break;
            case 35:
                if (registerPanel != null) {
                    Destroy(registerPanel);
                    registerPanel = null;
                }
                break;
            case 37:
                if (loadingPanel != null) {
                    Destroy(loadingPanel);
                    loadingPanel = null;
                    // loadController is cleared together with loadingPanel, so any later use of it
                    // has to allow for null.
                    loadController = null;
                }
                break;
            case 48:
                if (noNetworkTipsPanel != null) {
                    Destroy(noNetworkTipsPanel);
                    noNetworkTipsPanel = null;
                }
                break;
            case 49:
                if (connectAgainTipsPanel != null) {
                    Destroy(connectAgainTipsPanel);
                    connectAgainTipsPanel = null;
                }
                break;
            case 26:
                if (activityTipsPanel != null) {
                    Destroy(activityTipsPanel);
                    activityTipsPanel = null;
                    // The chat-side flag is reset only when the panel actually existed. If
                    // activityTipsPanel was already null, the flag is left as it was.
                    _ChatMessage.isShowingActTip = false;
                }
                break;
            case 27:
                if (activateTipsPanel != null) {
                    Destroy(activateTipsPanel);
                    activateTipsPanel = null;
                    // Clearing the open flag also matters for loads still in progress:
                    // loadActivateTips requires AcvaTipsopenFlag to be true. A bundle that arrives
                    // after this close therefore does not recreate the panel. The same applies to
                    // the other tip flags cleared below.
                    AcvaTipsopenFlag = false;
                }
                break;
            case 28:
                if (changItemTipsPanel != null) {
                    Destroy(changItemTipsPanel);
                    changItemTipsPanel = null;
                    ChangTipsopenFlag = false;
                }
                break;
            case 75:
                if (vipalertPanel != null) {
                    Destroy(vipalertPanel);
                    vipalertPanel = null;
                    VipAlertFlag = false;
                }
                break;
            case 63:
                if (hdtsPanel != null) {
                    Destroy(hdtsPanel);
                    hdtsPanel = null;
                    HdtsFlag = false;
                }
                break;
            case 29:
                if (equipTipsPanel != null) {
                    Destroy(equipTipsPanel);
                    equipTipsPanel = null;
                    EquipTipsopenFlag = false;
                }
                break;
            case 30:
                // mTSTIPSList acts as a queue of task tips, and this case removes the oldest entry
                // (index 0). mTSTIPSPositionList is a parallel list, so both must drop index 0
                // together to stay aligned. When the list is empty, nothing happens.
                if (mTSTIPSList.Count > 0) {
                    Destroy(mTSTIPSList[0]);
                    mTSTIPSList.RemoveAt(0);
                    mTSTIPSPositionList.RemoveAt(0);
                }
                break;
            case 82:
                if (ZhuanshengSuccessTip != null) {
                    Destroy(ZhuanshengSuccessTip);
                    ZhuanshengSuccessTip = null;
                    ZhuanShengSuccessFlag = false;
                }
                break;
            case 85:
                if (aifengloginPanel != null) {
                    Destroy(aifengloginPanel);
                    aifengloginPanel = null;
                }
                break;
            case 104:
                if (mthjPanel != null) {
                    Destroy(mthjPanel);
                    mthjPanel = null;
                }
                break;
        }
        // Pass gc_clean = false when closing several windows in a row, so the costly asset unload
        // and forced collection run only once at the end.
        if (gc_clean) {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }
    /// <summary>
    /// 关闭窗口
    /// </summary>
    /// <param name="gc_clean">GC清理标识</param>
    /// <param name="mapleave">地图解约标识</param>
    public void PanelOut(bool gc_clean=true, bool mapleave=false) {
        // This runs before the switch for every state. It undoes the DisplayMap.HidePlayer(true)
        // that loadAssetBundle's "sellpanel" case performs.
        DisplayMap.HidePlayer(false);   //隐藏装备or交易界面缩放导致玩家消失
        // Only the single panel recorded in UIPanelState is closed. Tip panels, which are tracked
        // by TipsPanelState or their own flags, are left open.
        switch (UIPanelState) {
            case (int)UICENTERSTATE.SELL:
                if (SellPanel != null) {
                    Destroy(SellPanel);
                    SellPanel = null;
                    mSellPanel = null;
                    SellFlag = false;
                    _xmlDataParse.mIsSell = false;
                }
                break;
            case (int)UICENTERSTATE.TRANSACTION:
                if (TransactionPanel != null) {
                    // An open trade is closed through the client before the panel is destroyed,
                    // but only if the main character still has a non-empty trade target.
                    if (Global.mInterClient.mMainCharacter.mTradeTarget != string.Empty) {
                        Global.mInterClient.CloseTrade();
                    }
                    Destroy(TransactionPanel);
                    TransactionPanel = null;
                    TransactionObj = null;
                    TransactionFlag = false;
                }
                break;
            case (int)UICENTERSTATE.NEWPLAYERTIPS:
                if (newPlayerTipsPanel != null) {
                    Destroy(newPlayerTipsPanel);
                    newPlayerTipsPanel = null;
                    // Clearing mIsFirstInGame means the first-login state is consumed once the
                    // new-player tips are closed.
                    DisplayMap.mIsFirstInGame = false;
                    /// 点击开始新手任务后，出现引导任务，并开始加入活跃度
                    _xmlDataParse.GuideTask();
                    _xmlDataParse.doAddLivenessAnim();
                }
                break;
            case (int)UICENTERSTATE.NPCTALK:
                // The NPC dialog controllers are hidden, not destroyed, so the same objects are
                // reused for the next conversation. The special controller is checked only when
                // the regular one is inactive.
                if (_dialogController.gameObject.activeSelf) {
                    _dialogController.CleanData();
                    _dialogController.gameObject.SetActive(false);
                    // While DisplayMap.mShowXunzhang is set, an item panel the chat opened
                    // alongside the dialog is destroyed along with it.
                    if (DisplayMap.mShowXunzhang && _ChatMessage.ShowItemPanel != null) {
                        Destroy(_ChatMessage.ShowItemPanel);
                        _ChatMessage.ShowItemPanel = null;
                    }
                }
                else if (_dialogControllerSpecial.gameObject.activeSelf) {
                    _dialogControllerSpecial.gameObject.SetActive(false);
                }
                break;
            case (int)UICENTERSTATE.TASKPANEL:
                if (taskPanel != null) {
                    Destroy(taskPanel);
                    taskPanel = null;
                }
                break;
            case (int)UICENTERSTATE.TOAST:
                if (toastPanel != null) {
                    Destroy(toastPanel);
                    toastPanel = null;
                    ToastopenFlag = false;
                }
                break;

            // These cases destroy the object but do not reassign the field. The load callbacks' ==
            // null test depends on Unity reporting a destroyed object as null, which happens only
            // after Destroy takes effect at the end of the frame.
            case (int)UICENTERSTATE.ONEKEYADD://一键加好友界面
                if (oneKeyAddPanel != null) {
                    Destroy(oneKeyAddPanel);
                }
                break;

            case (int)UICENTERSTATE.DISCOUNTSHOPPING:
                if (discountShoppingPanel != null) {
                    Destroy(discountShoppingPanel);
                }
                break;

            case (int)UICENTERSTATE.DUNGEONSPANEL://活动副本界面
                if (dungeonsPanel != null) {
                    Destroy(dungeonsPanel);
                }
                break;
            case (int)UICENTERSTATE.SMALLASSISTANT://小助手
                if (smallAssistantPanel != null) {
                    Destroy(smallAssistantPanel);
                }
                break;
            case (int)UICENTERSTATE.EQUIPQUICKPUSH://装备快速推荐栏
                // With mapleave set, the method returns before any reset below. The quick-push
                // panel stays open, UIPanelState remains EQUIPQUICKPUSH, the background is not
                // restored, and no GC cleanup runs.
                if (mapleave) {
                    return;
                }
                if (equipQuickPushPanel != null) {
                    Destroy(equipQuickPushPanel);
                }
                break;
            case (int)UICENTERSTATE.ITEMRECOMMENDPANEL://拾取推荐界面
                if (itemRecommendPanel != null) {
                    Destroy(itemRecommendPanel);
                }
                break;
            case (int)UICENTERSTATE.UTIMATESKILLTIP://终极技能提示
                if (utimateSkillTipPanel != null) {
                    Destroy(utimateSkillTipPanel);
                }
                break;
            case (int)UICENTERSTATE.NEWUNLOCKPANEL://未来解锁
                if (newUnlockPanel != null) {
                    Destroy(newUnlockPanel);
                }
                break;
            case (int)UICENTERSTATE.MTHJ:
                Destroy(mthjPanel);
                mthjPanel = null;
                MthjopenFlag = false;
                break;
        }
        // The state goes back to NONEPANEL even for states that have no case above, such as
        // ZHUANSHENSUCESS. The panel for that state is closed only through ClosePanel's 82 case.
        UIPanelState = (int)UICENTERSTATE.NONEPANEL;
        // Any running iTween animation on Windows_BG is stopped first. Otherwise it would
        // overwrite the scale of one and the position (0, 0, -50) that are set next.
        iTween.Stop(Windows_BG.gameObject);
        Windows_BG.gameObject.transform.localScale = Vector3.one;
        Windows_BG.gameObject.transform.localPosition = new Vector3(0f, 0f, -50f);
        _BGController.HideBG();
        _GamePanelOut.OutTarget = GamePanelOut.PanelName.QUITOTHERPANEL;
        JiaZai.SetActive(false);
        itemTipPanel.CloseTip();
        // An open purchase dialog is closed as part of leaving the panel, and BuyItemID goes back
        // to 0 so no item remains selected.
        if (mBuyPlugs != null) {
            mBuyPlugs.Close_Click();
            BuyItemID = 0;
        }
        if (gc_clean) {
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
    }
    /// <summary>
    /// 卸载资源
    /// </summary>
    /// <param name="state">状态值</param>
    private void UnloadAsset(int state) {
        // States in _ignoreList are skipped here, the same list that AddStateToUrlMap uses to
        // avoid recording them.
        if (_ignoreList.Contains(state))/// 如果不想卸载，就放入列表
            return;
        if (stateUrlMap.ContainsKey(state)) {  
        }
    }
    /// <summary>
    /// 加载AssetBundle————打开各个窗口
    /// </summary>
    /// <param name="objname">AssetBundle名字</param>
    /// <param name="cbfunc">回调函数</param>
    /// <param name="param"></param>
    public void loadAssetBundle(string objname, LoadCallback cbfunc, object param) {
        // The comparison uses the requested name before any renaming below. Opening
        // BrivaniaCenterPanel therefore never forces PanelOut, but every other name does while a
        // center panel is open and SecPanel is set. The forced PanelOut runs with its default GC
        // cleanup.
        if (UIPanelState != (int)UICENTERSTATE.NONEPANEL && SecPanel && objname!="BrivaniaCenterPanel") {       //最上传窗口开启，并且点击主界面其他三级button时，强制关闭最上层窗口
            PanelOut();
        }

        // The message is built on every call but is passed to uiToui only in the "toastpanel"
        // case.
        InterSource.Msgparam chatmsg = new InterSource.Msgparam((byte)INTERMSGINDEX.Ststem, (byte)InterSource.XMLSYSTEMCHANNELTYPE.远程直接提示, null); 

        // mtag stays null except for task tips. In that case it becomes the loader's ManageTag.
        string mtag = null;
        switch (objname) {
            case "sellpanel":   //摊位和NPC
                UIPanelState = (int)UICENTERSTATE.SELL;
                // The sell panel reuses the EquipPanel bundle, because objname is rewritten before
                // the URI is built. loadSell then switches the Equip component into Sell mode.
                objname = "EquipPanel";
                SellFlag = true;
                DisplayMap.HidePlayer(true);
                break;
            case "transactionpanel":
                UIPanelState = (int)UICENTERSTATE.TRANSACTION;
                TransactionFlag = true;
                break;
            case "toastpanel":
                uiToui(chatmsg);
                UIPanelState = (int)UICENTERSTATE.TOAST;
                ToastopenFlag = true;
                break;
            case "taskpanel":
                UIPanelState = (int)UICENTERSTATE.TASKPANEL;
                break;
            case "newplayertips":
                UIPanelState = (int)UICENTERSTATE.NEWPLAYERTIPS;
                break;
            // No state or flag is set here, which matches loadActivityTips: that callback checks
            // only that its field is empty.
            case "activitytipspanel":
                break;
            case "activatetipspanel":
                TipsPanelState = (int)UITIPSPANELS.AVATIPS;
                AcvaTipsopenFlag = true;
                break;
            case "changitemtipspanel":
                TipsPanelState = (int)UITIPSPANELS.CITIPS;
                ChangTipsopenFlag = true;
                break;
            case "equiptipspanel":
                TipsPanelState = (int)UITIPSPANELS.EQTIPS;
                EquipTipsopenFlag = true;
                break;
            case "tasktipspanel":
                TipsPanelState = (int)UITIPSPANELS.TSTIPS;
                TaskTipsopenFlag = true;
                mtag = "tasktipspanel";	//修正manageTag，让只有同一时间只允许存在一个该面板
                break;
            case "vipalertpanel":
                TipsPanelState = (int)UITIPSPANELS.VIPALERT;
                VipAlertFlag = true;
                break;
            case "hdtspanel":
                TipsPanelState = (int)UITIPSPANELS.HDTSMSG;
                HdtsFlag = true;
                break;
            // The timer, team and zyz cases set only their own flags and leave UIPanelState
            // untouched. PanelOut's switch therefore never closes them.
            case "fbcounttime":
                fbcountopenFlag = true; ;
                break;
            case "pkcounttime":
                pkcountopenFlag = true;
                break;
            case "zyzpanel":
                zyzopenFlag = true;
                break;
            case "teaminvitepanel":
                TeamInviteopenFlag = true;
                break;
            case "teamreqpanel":
                TeamReqopenFlag = true;
                break;
            case "zhuanshengsuccessprefab":
                UIPanelState = (int)UICENTERSTATE.ZHUANSHENSUCESS;
                ZhuanShengSuccessFlag = true;
                break;
            case "onekeyaddfriendspanel":
                UIPanelState = (int)UICENTERSTATE.ONEKEYADD;
                break;
            case "discountshopping":
                UIPanelState = (int)UICENTERSTATE.DISCOUNTSHOPPING;
                DiscountShoppingOpenFlag = true;
                break;
            case "dungeonspanel":
                UIPanelState = (int)UICENTERSTATE.DUNGEONSPANEL;
                DungeonsPanelOpenFlag = true;
                break;
            case "smallassistantpanel":
                UIPanelState = (int)UICENTERSTATE.SMALLASSISTANT;
                SmallAssistantOpenFlag = true;
                break;
            case "equipquickpush":
                UIPanelState = (int)UICENTERSTATE.EQUIPQUICKPUSH;
                EquipQuickPushOpenFlag = true;
                break;
            case "itemrecommendpanel":
                UIPanelState = (int)UICENTERSTATE.ITEMRECOMMENDPANEL;
                ItemRecommendPanelOpenFlag = true;
                break;
            case "utimateskilltippanel":
                UIPanelState = (int)UICENTERSTATE.UTIMATESKILLTIP;
                UtimateSkillTipPanelOpenFlag = true;
                break;
            case "newunlockpanel":
                UIPanelState = (int)UICENTERSTATE.NEWUNLOCKPANEL;
                NewUnlockPanelOpenFlag = true;
                // A name with no case changes no state and is loaded under its own name, as
                // "BrivaniaCenterPanel" is.
                break;
        }
        // Example: "sellpanel" becomes Global.ASSERT_PATH + "EquipPanel.assetbundle", and
        // "taskpanel" becomes Global.ASSERT_PATH + "taskpanel.assetbundle". The name is used as
        // given, without case changes.
        string uri = Global.ASSERT_PATH + objname + ".assetbundle";
        LoadInfo info = new LoadInfo(uri, WWWEnum.BYTE, 2);
        info.Callback = cbfunc;
        info.NeedDecode = true;
        info.Param = param;

        if (mtag!=null) {
            info.ManageTag = mtag;
        }
        // When Load returns an object right away, the callback is called here with the caller's
        // param. When Load returns null, nothing is invoked in this method.
        System.Object obj = AFEngine.Loader.Instance.Load(info);
        if (obj != null && cbfunc != null)
            cbfunc(obj,param);
    }
    /// <summary>
    /// 添加URL表
    /// </summary>
    /// <param name="state">状态值</param>
    /// <param name="path">路径</param>
    private void AddStateToUrlMap(int state, string path) {
        //忽略列表里的不添加
        if (_ignoreList.Contains(state))
            return;
        // A state that is already mapped has its path overwritten, so the last path recorded for a
        // state wins.
        if (stateUrlMap.ContainsKey(state)) {
            stateUrlMap[state] = path;
        }
        else {
            stateUrlMap.Add(state, path);
        }
    }
    #region 加载
    /// <summary>
    /// 加载――出售界面
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadSell(object retVal, System.Object param) {
        // All three conditions must hold. The state must still be SELL, so another panel has not
        // replaced it. SellFlag must still be set, so PanelOut has not run. SellPanel must be
        // null, so a second callback does not create a duplicate.
        if (UIPanelState == (int)UICENTERSTATE.SELL && SellFlag && SellPanel == null) {
            // Object here resolves to UnityEngine.Object through the using directive. The sell
            // panel is parented to BGController, while most other panels in this class go under
            // Windows.
            SellPanel = (GameObject)Instantiate(retVal as Object);
            Global.UIOpenSound();
            SellPanel.transform.parent = BGController.transform;
            SellPanel.transform.localScale = Vector3.one;
            SellPanel.transform.localPosition = Vector3.zero;
            // The JiaZai object is hidden once the panel exists, and PanelOut hides it again on
            // close.
            JiaZai.SetActive(false);

            mSellPanel = SellPanel.GetComponent<Equip>();
            mSellPanel.mItemTipPanel = itemTipPanel;
            mSellPanel._UIMsgReceive = this;
            mSellPanel._RotaryContrillers = Rotary;
            mSellPanel._OtherPlayerStatus = OplayerS;
            mSellPanel.mMode = Equip.EquipMode.Sell;
            // Unboxing requires param to be a boxed uint, because any other boxed type throws
            // InvalidCastException. The caller of loadAssetBundle for "sellpanel" must pass the
            // NPC ID as a uint.
            mSellPanel.NpcID = (uint)param;

        }
    }
    /// <summary>
    /// 加载――交易界面
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadTransaction(object retVal, System.Object param) {
        // The transaction panel also requires TransactionObj to be null, so both the GameObject
        // and its component reference must have been cleared by PanelOut before it can reopen.
        if (UIPanelState == (int)UICENTERSTATE.TRANSACTION && TransactionFlag == true && TransactionObj == null && TransactionPanel == null) {
            TransactionPanel = (GameObject)Instantiate(retVal as Object);
            Global.UIOpenSound();
            TransactionPanel.transform.parent = BGController.transform;
            TransactionPanel.transform.localScale = Vector3.one;
            TransactionPanel.transform.localPosition = Vector3.zero;
            JiaZai.SetActive(false);

            TransactionObj = TransactionPanel.GetComponent<Transaction>();
            TransactionObj._UIMsgReceive = this;
            TransactionObj.mItemTipPanel = itemTipPanel;
            // OpenTransactionPanel is called only after the back-reference and tip panel are
            // assigned, so it can use them.
            TransactionObj.OpenTransactionPanel();
        }
    }
    /// <summary>
    /// 加载――副本剩余时间
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadFBCOUNT(object retVal, System.Object param) {
        // Unlike the center panels, an existing countdown panel is reused rather than rejected.
        // setData runs on every callback, so a repeated load refreshes the data.
        if (fbcountopenFlag) {
            if (fbcounttimePanel == null) {
                fbcounttimePanel = (GameObject)Instantiate(retVal as Object);
                // The countdown is anchored under rotaryAnchor at the fixed local position (-75,
                // 474, 0).
                fbcounttimePanel.transform.parent = _GamePanelController.rotaryAnchor.transform;
                fbcounttimePanel.transform.localScale = Vector3.one;
                fbcounttimePanel.transform.localPosition = new Vector3(-75, 474, 0);
                SetDepth(fbcounttimePanel, 0, 0);
            }
            FBCOUNTTIME panelComp = fbcounttimePanel.GetComponent<FBCOUNTTIME>();
            panelComp.setData(param);
        }
    }
    /// <summary>
    /// 加载――PK界面
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadPKCOUNT(object retVal, System.Object param) {
        if (pkcountopenFlag) {
            if (pkcounttimePanel == null) {
                pkcounttimePanel = (GameObject)Instantiate(retVal as Object);
                pkcounttimePanel.transform.parent = Windows.transform;
                pkcounttimePanel.transform.localScale = Vector3.one;
                // The x position follows leftAnchor: with leftAnchor at x = -640, the panel sits
                // at x = -740.
                pkcounttimePanel.transform.localPosition = new Vector3(leftAnchor.transform.localPosition.x - 100f, 0f, 0f);
            }
            // An existing panel is reused as well. The incoming param is ignored in favour of the
            // fixed value and rightAnchor.
            PKCOUNTTIME panelComp = pkcounttimePanel.GetComponent<PKCOUNTTIME>();
            panelComp.rightAnchor = rightAnchor;
            panelComp.setData(6);   //6是个固定值，表示为点击积分活动多长时间
        }
    }
    /// <summary>
    /// 加载――周一战界面
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadZYZ(object retVal, System.Object param) {
        if (zyzopenFlag) {
            if (zyzPanel == null) {
                zyzPanel = (GameObject)Instantiate(retVal as Object);
                zyzPanel.transform.parent = Windows.transform;
                zyzPanel.transform.localScale = Vector3.one;
                zyzPanel.transform.localPosition = Vector3.zero;
            }
            ZYZ panelComp = zyzPanel.GetComponent<ZYZ>();
            // The data comes from the client's blackboard message, not from param, so every call
            // shows the current value of mBlackBoardMsg.
            panelComp.setData(Global.mInterClient.mBlackBoardMsg);
        }
    }
    /// <summary>
    /// No state check and no field: each callback creates another panel at depth 600. param must be
    /// the SettingPanelController, because the cast throws for any other non-null type.
    /// </summary>
    private void LoadBrivaniaCenterPanel(object retVal, System.Object param) {
        GameObject panel = NewPanel(retVal, Windows.transform);
        SetDepth(panel, 600);
        panel.GetComponent<BrivaNiaCenterControl>().do_ShowInterface(aifengloginMethod.Aifenglogin_Status, (SettingPanelController)param);
    }
    /// <summary>
    /// 加载――特惠购窗口
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadDiscountShopping(object retVal, System.Object param) {
        // The discount, assistant, recommend, unlock, skill-tip, quick-push and dungeons callbacks
        // below all use the same guard: the state is unchanged, the flag is set and no instance
        // exists yet.
        if (UIPanelState == (int)UICENTERSTATE.DISCOUNTSHOPPING && DiscountShoppingOpenFlag && discountShoppingPanel == null) {
            discountShoppingPanel = (GameObject)Instantiate(retVal as Object);
            Global.UIOpenSound();
            discountShoppingPanel.transform.parent = Windows.transform;
            discountShoppingPanel.transform.localScale = Vector3.one;
            discountShoppingPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
    }
    /// <summary>
    /// 加载――小助手窗口
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadSmallAssistant(object retVal, System.Object param) {
        if (UIPanelState == (int)UICENTERSTATE.SMALLASSISTANT && SmallAssistantOpenFlag && smallAssistantPanel == null) {
            smallAssistantPanel = (GameObject)Instantiate(retVal as Object);
            Global.UIOpenSound();
            smallAssistantPanel.transform.parent = Windows.transform;
            smallAssistantPanel.transform.localScale = Vector3.one;
            smallAssistantPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
    }
    /// <summary>
    /// 加载――拾取推荐界面
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadItemRecommendPanel(object retVal, System.Object param) {
        if (UIPanelState == (int)UICENTERSTATE.ITEMRECOMMENDPANEL && ItemRecommendPanelOpenFlag && itemRecommendPanel == null) {
            itemRecommendPanel = (GameObject)Instantiate(retVal as Object);
            Global.UIOpenSound();
            itemRecommendPanel.transform.parent = Windows.transform;
            itemRecommendPanel.transform.localScale = Vector3.one;
            itemRecommendPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
            // param is passed through unchanged to the panel's own initialiser. What it must
            // contain is decided by that component.
            itemRecommendPanel.GetComponent<ItemRecommendPanel>().AFUIInit(param);
        }
    }
    /// <summary>
    /// 加载――未来解锁界面
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadNewUnlockPanel(object retVal, System.Object param) {
        if (UIPanelState == (int)UICENTERSTATE.NEWUNLOCKPANEL && NewUnlockPanelOpenFlag && newUnlockPanel == null) {
            newUnlockPanel = (GameObject)Instantiate(retVal as Object);
            Global.UIOpenSound();
            newUnlockPanel.transform.parent = Windows.transform;
            newUnlockPanel.transform.localScale = Vector3.one;
            newUnlockPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
            newUnlockPanel.GetComponent<NewUnlockPanel>().Init(param);
        }
    }
    /// <summary>
    /// 加载――终极技能提示界面
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadUtimateSkillTipPanel(object retVal, System.Object param) {
        if (UIPanelState == (int)UICENTERSTATE.UTIMATESKILLTIP && UtimateSkillTipPanelOpenFlag && utimateSkillTipPanel == null) {
            utimateSkillTipPanel = (GameObject)Instantiate(retVal as Object);
            Global.UIOpenSound();
            utimateSkillTipPanel.transform.parent = Windows.transform;
            utimateSkillTipPanel.transform.localScale = Vector3.one;
            utimateSkillTipPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
            utimateSkillTipPanel.GetComponent<UtimateSkillTipPanel>().Init(param);
        }
    }
    /// <summary>
    /// 加载――装备快速推荐栏
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadEquipQuickPush(object retVal, System.Object param) {
        if (UIPanelState == (int)UICENTERSTATE.EQUIPQUICKPUSH && EquipQuickPushOpenFlag && equipQuickPushPanel == null) {
            equipQuickPushPanel = (GameObject)Instantiate(retVal as Object);
            // The quick-push panel plays the open sound like the other center panels, even though
            // PanelOut keeps it open across a map leave.
            Global.UIOpenSound();
            equipQuickPushPanel.transform.parent = Windows.transform;
            equipQuickPushPanel.transform.localScale = Vector3.one;
            equipQuickPushPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
            equipQuickPushPanel.GetComponent<EquipQuickPush>().AFUIInit(param);
        }
    }
    /// <summary>
    /// 加载――活动副本界面
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadDungeonsPanel(object retVal, System.Object param) {
        if (UIPanelState == (int)UICENTERSTATE.DUNGEONSPANEL && DungeonsPanelOpenFlag && dungeonsPanel == null) {
            dungeonsPanel = (GameObject)Instantiate(retVal as Object);
            Global.UIOpenSound();
            dungeonsPanel.transform.parent = Windows.transform;
            dungeonsPanel.transform.localScale = Vector3.one;
            dungeonsPanel.transform.localPosition = new Vector3(0f, 0f, 0f);
            DungeonsPanel panelComp = dungeonsPanel.GetComponent<DungeonsPanel>();
            panelComp.Init(param);
        }
    }
    /// <summary>
    /// 加载――日限次奖励提示
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadUniversalFBTip(object retVal, System.Object param) {
        // param must be a LoadUniversalFBTipParam, which carries both the parent transform and the
        // data to show. Nothing tracks the instance, so each call adds a new tip.
        LoadUniversalFBTipParam p = (LoadUniversalFBTipParam)param;
        GameObject go = (GameObject)Instantiate(retVal as Object);
        Global.UIOpenSound();
        go.transform.parent = p.tran;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = new Vector3(0f, 0f, 0f);
        UniversalFBTip ug = go.GetComponent<UniversalFBTip>();
        ug.Init(p.param);
    }
    /// <summary>
    /// 加载――邀请组队弹窗
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadTEAMINVITE(object retVal, System.Object param) {
        // The team popups skip UIPanelState and rely only on their flag and field. They sit at
        // depth 220 under Windows.
        if (TeamInviteopenFlag && teaminvitePanel == null) {
            teaminvitePanel = (GameObject)Instantiate(retVal as Object);
            teaminvitePanel.transform.parent = Windows.transform;
            teaminvitePanel.transform.localScale = Vector3.one;
            teaminvitePanel.transform.localPosition = Vector3.zero;
            JiaZai.SetActive(false);
            // SetDepth runs after the panel is parented to Windows, so the depth applies within
            // that hierarchy.
            SetDepth(teaminvitePanel, 220, 0);

            TeamInvite tScript = teaminvitePanel.GetComponent<TeamInvite>();
            tScript.setData(param);
        }
    }
    /// <summary>
    /// 加载――组队申请弹窗
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadTEAMREQ(object retVal, System.Object param) {
        if (TeamReqopenFlag && teamreqPanel == null) {
            teamreqPanel = (GameObject)Instantiate(retVal as Object);
            teamreqPanel.transform.parent = Windows.transform;
            teamreqPanel.transform.localScale = Vector3.one;
            teamreqPanel.transform.localPosition = Vector3.zero;
            JiaZai.SetActive(false);
            SetDepth(teamreqPanel, 220, 0);

            TeamReq tScript = teamreqPanel.GetComponent<TeamReq>();
            tScript.setData(param);
        }
    }
    /// <summary>
    /// 加载――提示弹窗
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadTOAST(object retVal, System.Object param) {
        // No localPosition is set, so the toast keeps the position stored in its prefab. param
        // must be a Dictionary<object, object>, because the cast throws otherwise.
        if (UIPanelState == (int)UICENTERSTATE.TOAST && ToastopenFlag && toastPanel == null) {
            toastPanel = (GameObject)Instantiate(retVal as Object);
            Global.UIOpenSound();
            toastPanel.transform.parent = Windows.transform;
            toastPanel.transform.localScale = Vector3.one;
            JiaZai.SetActive(false);
            SetDepth(toastPanel, 11, 0);
            Dictionary<object, object> NewToastData = (Dictionary<object, object>)param;
            NewToast toast = toastPanel.GetComponent<NewToast>();
            toast.SetData(NewToastData);
        }
    }
    /// <summary>
    /// 加载――活动提示弹窗
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadActivityTips(object retVal, System.Object param) {
        // Only the field is checked, with no flag, so this panel opens whenever none exists. param
        // must be a string, passed on as the first tip.
        if (activityTipsPanel == null) {
            activityTipsPanel = (GameObject)Instantiate(retVal as Object);
            activityTipsPanel.SetActive(true);
            activityTipsPanel.transform.parent = Windows.transform;
            activityTipsPanel.transform.localScale = Vector3.one;
            SetDepth(activityTipsPanel, 250, 0);
            ActivityTips at = activityTipsPanel.GetComponent<ActivityTips>();
            at.AddAcitivityTips((string)param, true);
        }
    }
    /// <summary>
    /// 加载――获得新技能提示弹窗
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadActivateTips(object retVal, System.Object param) {
        if (AcvaTipsopenFlag && activateTipsPanel == null) {
            activateTipsPanel = (GameObject)Instantiate(retVal as Object);
            activateTipsPanel.transform.parent = Windows.transform;
            activateTipsPanel.transform.localScale = Vector3.one;
            // The position is relative to the screen anchors: with rightAnchor at x = 640 and
            // DownAnchor at y = -360, the panel lands at (375, 90).
            activateTipsPanel.transform.localPosition = new Vector3(rightAnchor.transform.localPosition.x - 265f, DownAnchor.transform.localPosition.y + 450f, 0);
            ActivateTips at = activateTipsPanel.GetComponent<ActivateTips>();
            at._ChatMessage = _ChatMessage;
            at.GetSkillActive(param);
        }
    }
    /// <summary>
    /// 加载――装备提示弹窗
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadEquipTips(object retVal, System.Object param) {
        if (EquipTipsopenFlag && equipTipsPanel == null) {
            equipTipsPanel = (GameObject)Instantiate(retVal as Object);
            equipTipsPanel.transform.parent = Windows.transform;
            equipTipsPanel.transform.localScale = Vector3.one;
            // The equipment tip uses the fixed position (0, -175, 0) and keeps the depth stored in
            // its prefab.
            equipTipsPanel.transform.localPosition = new Vector3(0, -175, 0);
            EquipTips et = equipTipsPanel.GetComponent<EquipTips>();
            et.ShowEquipTips(param);
        }
    }
    /// <summary>
    /// 加载――升级、加经验提示弹窗
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadChangItemTips(object retVal, System.Object param) {
        if (ChangTipsopenFlag && changItemTipsPanel == null) {
            changItemTipsPanel = (GameObject)Instantiate(retVal as Object);
            changItemTipsPanel.transform.parent = Windows.transform;
            SetDepth(changItemTipsPanel, 280, 0);
            changItemTipsPanel.transform.localScale = Vector3.one;
            // With the same anchors (x = 640, y = -360), the panel lands at (340, -200).
            changItemTipsPanel.transform.localPosition = new Vector3(rightAnchor.transform.localPosition.x - 300f, DownAnchor.transform.localPosition.y + 160f, 0);
            ChangItemTips cit = changItemTipsPanel.GetComponent<ChangItemTips>();
            cit._UIMsgReceive = this;
            cit.AddChangItemTip(param);
        }
    }
    /// <summary>
    /// 加载――vip提醒界面
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadVipAlertTips(object retVal, System.Object param) {
        if (VipAlertFlag && vipalertPanel == null) {
            vipalertPanel = (GameObject)Instantiate(retVal as Object);
            vipalertPanel.transform.parent = Windows.transform;
            SetDepth(vipalertPanel, 220, 0); ;
            // The VIP alert starts at 1% scale, and the iTween call grows it to full size over 0.3
            // seconds with a linear ease in local space.
            vipalertPanel.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
            vipalertPanel.transform.localPosition = new Vector3(rightAnchor.transform.localPosition.x - 395f, DownAnchor.transform.localPosition.y + 160f, 0); ;
            iTween.ScaleTo(vipalertPanel, iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true));
        }
    }
    /// <summary>
    /// 加载――活动提示弹窗
    /// </summary>
    /// <param name="retVal">返回值</param>
    /// <param name="param">参数</param>
    private void loadHDTSTips(object retVal, System.Object param) {
        if (HdtsFlag && hdtsPanel == null) {
            hdtsPanel = (GameObject)Instantiate(retVal as Object);
            // The activity panel is parented to Windows' parent, placing it beside Windows rather
            // than inside it. It is left at 0.001 scale, and nothing in this method enlarges it.
            hdtsPanel.transform.parent = Windows.transform.parent;
            hdtsPanel.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
            hdtsPanel.transform.localPosition = Vector3.zero;
            HDTS hdts = hdtsPanel.GetComponent<HDTS>();
            // param must be a string. HDTSSeed is passed along with it as the second argument.
            hdts.SetDate((string)param, HDTSSeed);
        }
    }
    #endregion
}
