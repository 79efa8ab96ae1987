using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using AFEngine;
using InterMsg;

/// <summary>
/// 接收UI消息管理器：界面对象与状态、消息处理的注册（uiMsgFunMap / inter2UIMap）、
/// 登录界面的打开与关闭、进入和退出游戏、以及 interToui 消息中各处理函数
/// </summary>
public partial class UIMsgReceive : MonoBehaviour
{
    #region 编号
    // 提示框（TipsPanelState，同 ClosePanel 的编号）
    public const int ACTIPS = (int)UITIPSPANELS.ACTIPS;
    public const int AVATIPS = (int)UITIPSPANELS.AVATIPS;
    public const int CITIPS = (int)UITIPSPANELS.CITIPS;
    public const int EQTIPS = (int)UITIPSPANELS.EQTIPS;
    public const int TSTIPS = (int)UITIPSPANELS.TSTIPS;
    public const int HDTSMSG = (int)UITIPSPANELS.HDTSMSG;
    public const int VIPALERT = (int)UITIPSPANELS.VIPALERT;
    public const int ZHUANSHENSUCESS = (int)UICENTERSTATE.ZHUANSHENSUCESS;
    // 登录界面（mLoginUIState，同 ClosePanel 的编号）
    public const int LOGINPANEL = 31;
    public const int CHAR = 32;
    public const int SELECTSERV = 36;
    public const int LOADING = 37;
    public const int NONETWORKTIPS = 48;
    public const int CONNECTAGAINTIPS = 49;
    public const int BGPANEL = 54;
    public const int AIFENGLOGIN = 85;
    // 中间面板（UIPanelState）
    public const int NEWPLAYERTIPS = (int)UICENTERSTATE.NEWPLAYERTIPS;
    public const int DIALOGPANEL = (int)UICENTERSTATE.NPCTALK;
    public const int TASKPANEL = (int)UICENTERSTATE.TASKPANEL;
    public const int ITEMRECOMMENDPANEL = Friends.DRAGTOFRIENDS;   // FRIENDRECOMMEND（加为好友）时 FriendChange 的操作，同好友界面
    public const int OTHER = 100;               // 中间有其它窗口（非 UICENTERSTATE 的面板）
    // 背景面板加载完后要做的事（mBgState）
    public const int GAME = 1;                  // 打开登录界面
    #endregion

    #region 静态数据
    public static UIMsgReceive instance { get { return Global.uiMsgReceive; } }
    public static int VIPTIME;                  // VIP 剩余秒数
    public static int Liveaddpoint;             // 待显示的活跃度增加值
    public static List<string> mLocalEmail = new List<string>();   // 本地邮件 "状态#时间#标题#内容..."
    public static float mUICameraMinSize = 1f;
    public static float mUICameraMaxSize = 1.5f;
    #endregion

    #region 场景中的界面（由场景/预设连接）
    public GameObject Windows;
    public GameObject Windows_BG;
    public GameObject JiaZai;
    public GameObject FCM;
    public GameObject LeftPanel;
    public UIAnchor TopAnchor;
    public UIAnchor DownAnchor;
    public UIAnchor leftAnchor;
    public UIAnchor rightAnchor;
    public UIPanel mMainPanel;
    public UILabel mChinaLimitTipsLab;
    public Camera _Camera;
    public UICamera _UICamera;
    public CameraEffect GameCameraEffect;
    public Behaviour _GameCameraEffect;         // 死亡时的画面效果
    public ChatMessage _ChatMessage;
    public LoginController _LoginController;
    public GamePanelController _GamePanelController;
    public GamePanelOut _GamePanelOut;
    public BGController _BGController;
    public ItemTipPanel itemTipPanel;
    public ConfirmWindow confirmWindow;
    public DialogController _dialogController;
    public CommonTipPanel _dialogControllerSpecial;
    public CommonTipPanel commonTipPanel;
    public RotaryContrillers Rotary;
    public OtherPlayerStatus OplayerS;
    public LittleMap littleMap;
    public VMHotkey mHotKey;
    public HDTSController _HDTSController;
    public HelpPanel HelpPanel;
    public LevelUpHDTSSound _LevelUpHDTSSound;
    public SkillSound _UseItemSound;
    public ToolsPlantLoader mPlantLoad;
    public UIAtlas Res_ItemEffect;
    public UIAtlas SelectedEffect;
    public float SelectedEffectTime = 0.1f;
    public float LoginLoadingTime = 3f;
    public AfWindowMgr fullShiledMgr;
    #endregion

    #region 运行时打开的界面
    [NonSerialized] public GameObject bgPanel, loginPanel, selectServerPanel, registerPanel, loadingPanel, loadingBgPanel;
    [NonSerialized] public GameObject noNetworkTipsPanel, connectAgainTipsPanel, aifengloginPanel;
    [NonSerialized] public GameObject activityTipsPanel, activateTipsPanel, changItemTipsPanel, equipTipsPanel, vipalertPanel, hdtsPanel, ZhuanshengSuccessTip;
    [NonSerialized] public GameObject SellPanel, TransactionPanel, newPlayerTipsPanel, taskPanel, toastPanel, oneKeyAddPanel, discountShoppingPanel;
    [NonSerialized] public GameObject dungeonsPanel, smallAssistantPanel, equipQuickPushPanel, itemRecommendPanel, utimateSkillTipPanel, newUnlockPanel, mthjPanel;
    [NonSerialized] public GameObject fbcounttimePanel, pkcounttimePanel, zyzPanel, teaminvitePanel, teamreqPanel, RevivalPanel, jylPanel;
    [NonSerialized] public List<GameObject> mTSTIPSList = new List<GameObject>();
    [NonSerialized] public List<Vector3> mTSTIPSPositionList = new List<Vector3>();
    [NonSerialized] public mCharacter mCharacterPanel;
    [NonSerialized] public Equip mSellPanel;
    [NonSerialized] public Transaction TransactionObj;
    [NonSerialized] public LoadingPanel loadController;
    [NonSerialized] public PowerAnimation PowerAnimationObj;
    [NonSerialized] public GuideTip GuidePanel;
    [NonSerialized] public DeadGift mDeadGift;
    [NonSerialized] public NewFunctionTipsSpecial mNewFunctionTipsSpecial;
    [NonSerialized] public BuyPlugs mBuyPlugs;
    [NonSerialized] public Medal mMedal;
    [NonSerialized] public FaBao mFaBao;
    [NonSerialized] public FBStatistics mFBStatistics;
    #endregion

    #region 状态
    [NonSerialized] public int UIPanelState = (int)UICENTERSTATE.NONEPANEL;
    [NonSerialized] public int TipsPanelState;
    [NonSerialized] public List<int> TipsNum = new List<int>();
    [NonSerialized] public int mLoginUIState;
    [NonSerialized] public int mBgState;
    [NonSerialized] public bool SecPanel;
    [NonSerialized] public bool IsDie;
    [NonSerialized] public bool AddMainPanelAlpha;
    [NonSerialized] public bool DengLuMusicUp;
    [NonSerialized] public bool RecPKHDTS = true;
    [NonSerialized] public bool IsOpenFW;
    [NonSerialized] public bool SellFlag, TransactionFlag, ToastopenFlag, AcvaTipsopenFlag, ChangTipsopenFlag, EquipTipsopenFlag, TaskTipsopenFlag;
    [NonSerialized] public bool VipAlertFlag, HdtsFlag, fbcountopenFlag, pkcountopenFlag, zyzopenFlag, TeamInviteopenFlag, TeamReqopenFlag;
    [NonSerialized] public bool ZhuanShengSuccessFlag, DiscountShoppingOpenFlag, DungeonsPanelOpenFlag, SmallAssistantOpenFlag, EquipQuickPushOpenFlag;
    [NonSerialized] public bool ItemRecommendPanelOpenFlag, UtimateSkillTipPanelOpenFlag, NewUnlockPanelOpenFlag, MthjopenFlag;
    [NonSerialized] public int HDTSSeed = -1;
    [NonSerialized] public int BuyItemID;
    [NonSerialized] public int DefaultRQ = 3000;                   // 仓库格子起始位置
    [NonSerialized] public long LoginTime;
    [NonSerialized] public long Timenow;
    [NonSerialized] public int VIPTIMELIMIT;
    [NonSerialized] public int VIPDRAWSTATUS;
    [NonSerialized] public float mConnectAgainTime;
    [NonSerialized] public int mEmailNum;
    [NonSerialized] public string WhoKillMe = string.Empty;
    [NonSerialized] public string DeadGiveEquip = string.Empty;
    [NonSerialized] public string DelayNewFunctionParam = string.Empty;
    [NonSerialized] public NewUnlockDef DelayNewUnlockParam;
    [NonSerialized] public Dictionary<int, int> mDisposeFlag = new Dictionary<int, int>();
    [NonSerialized] public Dictionary<int, int> mActivityNum = new Dictionary<int, int>();
    [NonSerialized] public Dictionary<string, int> FunctionLevel = new Dictionary<string, int>();
    [NonSerialized] public Dictionary<int, IMsgDeal> uiMsgFunMap = new Dictionary<int, IMsgDeal>();
    [NonSerialized] public MethodMap inter2UIMap = new MethodMap();
    private Queue queue = new Queue();                               // 网络线程放入的消息，Update 中处理
    private List<int> _ignoreList = new List<int>();
    private Dictionary<int, string> stateUrlMap = new Dictionary<int, string>();
    private float mVipTick;
    private int mLastAllce = -1;
    private string mTradeInviter = string.Empty;
    private Recieve mRecieve;
    #endregion

    /// <summary>场景外的对象：游戏逻辑（GameObject "Game"）上的组件、地图相机上的 DisplayGround、SDK 接收者</summary>
    public GameMsgReceive _gameMsgReceive
    {
        get { return Global.mGameReceive == null ? null : Global.mGameReceive.GetComponent<GameMsgReceive>(); }
    }

    public XmlDataParse _xmlDataParse
    {
        get { return Global.mGameReceive == null ? null : Global.mGameReceive.GetComponent<XmlDataParse>(); }
    }

    public DisplayGround _DisplayGround
    {
        get { return DisplayMap.mGround != null ? DisplayMap.mGround : Camera.main == null ? null : Camera.main.GetComponent<DisplayGround>(); }
    }

    public Recieve m_Recieve
    {
        get
        {
            if (mRecieve == null)
            {
                GameObject go = GameObject.Find("AF_Recieve");
                mRecieve = go == null ? null : go.GetComponent<Recieve>();
            }
            return mRecieve;
        }
    }

    public LeftTopController leftTopController { get { return Rotary._LeftTopController; } }

    public GameObject BGController { get { return _BGController.gameObject; } }

    /// <summary>加载界面资源包的参数</summary>
    public class LoadJYLPanelParam
    {
        public string content;
        public int seed;
    }

    /// <summary>摩天幻境界面的加载参数</summary>
    public class MTHJParam
    {
        public Transform tran;
        public Dictionary<object, object> Panelparam;
    }

    /// <summary>副本提示界面的加载参数：放在 tran 下，以 param 初始化</summary>
    public class LoadUniversalFBTipParam
    {
        public Transform tran;
        public object param;
    }

    /// <summary>加载进度条的画面类型</summary>
    public class LoadControllerAnchor
    {
        public enum SCREENTYPE
        {
            CHAR_FULL = 0,      // 创建角色后全屏
        }
    }

    /// <summary>uiToui 的界面命令（NPC 窗口消息中用）</summary>
    public static class AfCommand
    {
        public const int FullShieldWindow = (int)InterSource.MsgType.FullShieldFormMsg;        // 打开全屏窗口
        public const int UpdateFullShielUI = (int)InterSource.MsgType.UIFullShieldUpdateMsg;   // 刷新全屏窗口
        public const int MoveOpenTwoPanel = (int)InterSource.MsgType.FullShieldFormMsg;        // 方向 Click：收起打开着的全屏窗口
        public const int ClosePanel = InterSource.MsgCode.MainCityBtnBackClick;                // 关闭中间的面板
        public const int Produce = 0x1440;                                                     // 打开锻造（NPC 窗口 8）
    }

    // 一个函数处理一种 uiToui 消息
    private class FunDeal : IMsgDeal
    {
        private readonly System.Action<InterSource.Msgparam> mFun;
        public FunDeal(System.Action<InterSource.Msgparam> fun) { mFun = fun; }
        public void Deal(InterSource.Msgparam msg) { mFun(msg); }
    }

    #region 初始化
    private void Awake()
    {
        Global.uiMsgReceive = this;
        JiaZai.SetActive(false);
        FCM.SetActive(false);
        RegisterDeals();
        SoundInit();
        SkillParam.Init();
        itemTipPanel.InitItemTipPanel();
    }

    private void RegisterDeals()
    {
        IMsgDeal fullShield = new UIDeal_SHORTCUTBAR();
        uiMsgFunMap[(int)InterSource.MsgType.FullShieldFormMsg] = fullShield;
        uiMsgFunMap[(int)ENMU_MESSAGE_TYPE.SHOW_SERVER_LIST] = fullShield;
        uiMsgFunMap[(int)InterSource.MsgType.UIFullShieldUpdateMsg] = new UIDeal_UPDATE_SHORTCUTBAR();
        Deal(MsgType.QUEUECOUNT, QueueCount);
        Deal((int)InterSource.MsgType.BAG_ITEM_LOSE, BagItemToShortcut);
        Deal(MsgType.M_WINDOW_MASK, m => ToUI(InterSource.MsgCode.IntoTs, m.param));
        Deal(MsgType.SHOWACTIVITYICON, ShowActivityIcon);
        Deal(MsgType.SETHDTS, SetHDTS);
        Deal(MsgType.M_ITEM_LIGHT_IN_ACTIVITY, m => uiToui(new InterSource.Msgparam(InterSource.MsgCode.IntoChangItem, m.msgDirection, m.param)));
        Deal((int)UI_MSG.UM_POP_NETBREAK, m => ToUI(InterSource.MsgCode.NoNetworkRelinkClick, null));
        Deal((int)UI_MSG.UM_RELEASE_TIPS, m => StopLoginLoading());
        Deal((int)InterMsgType.IMT_CLOSE_NET_TIP, m => { _LoginController.mCheckNet = false; StopLoginLoading(); });
        Deal((int)EVENTID.INTER_UI_ENTERGAME, m => OnUIEnterGame());
        Deal((int)InterSource.ProConst.CLOSE_BINDINGINTERFACE, m => CloseBrivaniaCenter());
        Deal((int)InterSource.ProConst.CLOSE_AIFENGCENTERINTERFACE, m => CloseBrivaniaCenter());
        Deal((int)InterMsgType.IM_TYPE_TASKTANSBTN, m => ShowLeftTaskPanel(true));
        Deal((int)InterMsgType.CountDown, m => ToUI(InterSource.MsgCode.PKCounttime, null));
        Deal((int)InterMsgType.CountDownEnd, m => { ToUI(InterSource.MsgCode.FBCOUNTTIMEDESTROY, null); ToUI(InterSource.MsgCode.PKCounttimeDestroy, null); });
        Deal((int)ENMU_MESSAGE_TYPE.GA_SEND_STEP, m => Debug.Log("GA: login step, connect state " + DisplayMap.mConnectState));
        Deal((int)ENMU_MESSAGE_TYPE.SOCKET_STATE_ERR_LOG, m => Debug.Log("GA: socket error, connect state " + DisplayMap.mConnectState));
        Deal((int)ENMU_MESSAGE_TYPE.SHOW_NEW_LOGIN, m => { if (loginPanel == null) ToUI(InterSource.MsgCode.OPENLOGIN, null); else StopLoginLoading(); });
        Deal(InterLoginEvent.CHARLIST, m => ToUI(InterSource.MsgCode.CHAR, null));
        Deal(InterLoginEvent.CREATEUI, m => ToUI(InterSource.MsgCode.CREATECHAR, null));
        Deal(InterDefine.POPUP_OPEN_WINDOW_TEAM_TASK, m => ToUI(InterSource.MsgCode.TEAM, null));
        Deal(InterDefine.POPUP_CLOSE_WINDOW_TEAM_TASK, m => uiToui(new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, (int)InterSource.MsgDirection.Click, null)));
        Deal(InterDefine.POPUP_WINDOW_ACTIVITY_VIDEO, m => ToUI(InterSource.MsgCode.SmallAssistantShow, null));
        Deal(InterDefine.POPUP_WINDOW_ATTRIBUTE, m => uiToui(new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, new FullShieldWindowMsg("角色", "属性", m.msgDirection))));
        Deal(InterDefine.POPUP_WINDOW_VIP, m => ToUI(InterSource.MsgCode.VIPproperty, null));
        Deal(AfCommand.Produce, m => uiToui(new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, new FullShieldWindowMsg("锻造", null, m.param))));
        // interToui 中第一部分没有处理的消息
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.X_C_ALLOW_OPEN_WINDOWS, gameObject, "OnAllowOpenWindows");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.X_C_RELIVE_COUNT_DOWN, gameObject, "OnReliveCountDown");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.X_C_REBORNATTRIBUTE, gameObject, "OnRebornAttribute");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.X_C_OPEN_BACK, gameObject, "OnBagSize");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.C_VCOIN_SHOP_LIST, gameObject, "OnVcoinShopList");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.X_C_GUILD_LEVEL, gameObject, "OnGuildLevel");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.X_C_NOTIFY_ITEM_DESP, gameObject, "OnItemDesp");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.X_C_MOUNT_CHANGE, gameObject, "OnMountChange");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.X_C_SLAVE_DIE, gameObject, "OnSlaveDie");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.X_C_SHOW_GIFT_LIST, gameObject, "OnShowGiftList");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.X_C_NOTIFY_HIGH_FOCUS, gameObject, "OnHighFocus");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.X_C_CHAT_LIST, gameObject, "OnActivityContent");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.X_C_CHAT_LIST_TITLE, gameObject, "OnActivityTitle");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.RES_SYNTHESIS_GETSUCCESS, gameObject, "OnForgeResult");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.X_C_UPGRADEEQUIP_NOGOLD, gameObject, "OnForgeResult");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.C_EQUIP_RESPONSE, gameObject, "OnForgeResult");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.X_CMD_ONEKEY_STRENGTHEN_RES, gameObject, "OnForgeResult");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.XMD_RES_WASH_INFO_RESULT, gameObject, "OnForgeResult");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.C_STORAGE, gameObject, "OnTreasure");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.C_FIND_NEWS, gameObject, "OnTreasure");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.C_NOTIFY_SECRET_PARAM, gameObject, "OnSecret");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.C_NOTIFY_INIT_SECRET, gameObject, "OnSecret");
        RegisterInter2UIFun(GE_C_DISPATCH_MSGNET.C_NOTIFY_SECRET_TYPE, gameObject, "OnSecret");
    }

    private void Deal(int msgType, System.Action<InterSource.Msgparam> fun)
    {
        uiMsgFunMap[msgType] = new FunDeal(fun);
    }

    private void ToUI(int msgType, object param)
    {
        uiToui(new InterSource.Msgparam(msgType, param));
    }

    /// <summary>某个对象的方法处理某种 interToui 消息（参数为 Msgparam）</summary>
    public void RegisterInter2UIFun(int msgType, GameObject obj, string method)
    {
        inter2UIMap.Add(msgType, new GameMethod(obj, method));
    }

    public void UnRegisterInter2UIFun(int msgType, GameObject obj, string method)
    {
        inter2UIMap.Remove(msgType, new GameMethod(obj, method));
    }
    #endregion

    #region 界面工具
    /// <summary>界面下所有 UIPanel 的层次从 depth 起依次排列，sortingOrder 为排序层</summary>
    public void SetDepth(GameObject go, int depth, int sortingOrder = 0)
    {
        if (go == null)
        {
            return;
        }
        UIPanel[] panels = go.GetComponentsInChildren<UIPanel>(true);
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].depth = depth + i;
            panels[i].sortingOrder = sortingOrder;
        }
    }

    // 实例化加载到的界面，放到 parent 下
    private GameObject NewPanel(object retVal, Transform parent)
    {
        GameObject go = (GameObject)Instantiate(retVal as UnityEngine.Object);
        go.transform.parent = parent;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    public void loadAssetBundle(string objname, LoadCallback cbfunc)
    {
        loadAssetBundle(objname, cbfunc, null);
    }

    public FullShieldUpdateMsg ConstructFullSieldUpdateMsg(string method, string menu, string submenu, object param)
    {
        return new FullShieldUpdateMsg(menu, submenu, method, param);
    }

    public void SendMessageToMenu(FullShieldUpdateMsg msg)
    {
        fullShiledMgr.UpdateUI(msg);
    }

    public void UpdateAfWindow(string menu, string submenu, string method, object param)
    {
        fullShiledMgr.UpdateUI(new FullShieldUpdateMsg(menu, submenu, method, param));
    }

    /// <summary>去掉名字末尾的数字（怪物名字中的编号）</summary>
    public string RemoveLastNum(string name)
    {
        return string.IsNullOrEmpty(name) ? name : name.TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
    }

    public void ShowLoadingTip(int depth)
    {
        ShowLoadingTip(depth, Vector3.zero);
    }

    /// <summary>加载中的转圈提示</summary>
    public void ShowLoadingTip(int depth, Vector3 position)
    {
        JiaZai.transform.localPosition = position;
        SetDepth(JiaZai, depth);
        JiaZai.SetActive(true);
    }

    public void HideLoadingTip()
    {
        JiaZai.transform.localPosition = Vector3.zero;
        JiaZai.SetActive(false);
    }

    /// <summary>按设置打开/关闭声音：背景音乐（isIncidentalMusicOn）与游戏音效（isGameMusicOn），0 为开</summary>
    public void SoundInit()
    {
        bool music = PlayerPrefs.GetInt("isIncidentalMusicOn") == 0;
        bool sound = PlayerPrefs.GetInt("isGameMusicOn") == 0;
        foreach (AudioSource source in GetComponentsInChildren<AudioSource>(true))
        {
            bool isMusic = source.GetComponent<DengLuSound>() != null || source.GetComponent<SceneSound>() != null;
            source.enabled = isMusic ? music : sound;
        }
        if (Global.mGameReceive != null)
        {
            foreach (AudioSource source in Global.mGameReceive.GetComponentsInChildren<AudioSource>(true))
            {
                source.enabled = sound;
            }
        }
    }

    public void PlayWelcomeSound()
    {
        _LevelUpHDTSSound.PlaySound(10219);
    }

    /// <summary>选中/取消选中一个玩家（关闭摩天幻境等界面时取消选中）</summary>
    public void SelectOnePlayer(bool select)
    {
        if (!select && DisplayMap.mTarget != null)
        {
            DisplayMap.mTarget.AttackTarget = null;
        }
        OplayerS.OpenOtherPlayer(select);
    }

    public void openOtherPlayerPanel(object param)
    {
        uint id = Convert.ToUInt32(param);
        OplayerS.loadMsg(id);
        OplayerS.OpenOtherPlayer(true);
    }

    public void ShowJoystic()
    {
        _GamePanelController.Joystick.SetActive(true);
    }

    /// <summary>A main-screen button's message (ButtonMsg.Msg): "&lt;InterSource.MsgCode name&gt; [&lt;number&gt;]", sent to
    /// uiToui with the number as its direction and parameter (the windows that no code sends the code for)</summary>
    public void SendCode(string msg)
    {
        string[] parts = msg.Split(' ');
        int number = parts.Length > 1 ? int.Parse(parts[1]) : 0;
        int code = (int)typeof(InterSource.MsgCode).GetField(parts[0]).GetValue(null);
        uiToui(new InterSource.Msgparam(code, number, parts.Length > 1 ? (object)number : null));
    }

    /// <summary>左侧任务栏的显示（副本计时、答题时收起）</summary>
    public void ShowLeftTaskPanel(bool show)
    {
        if (_xmlDataParse != null && _xmlDataParse.taskLabelData != null)
        {
            _xmlDataParse.taskLabelData.gameObject.SetActive(show);
        }
    }

    /// <summary>新技能飞到技能轮盘：{SkillID, Pos}</summary>
    public void AddSkillEffect(object param)
    {
        Dictionary<string, object> dic = (Dictionary<string, object>)param;
        int skill = Convert.ToInt32(dic["SkillID"]);
        int pos = Rotary.TryGetEmptyButton(skill);
        if (pos >= 0)
        {
            Rotary.ShowAddSkillEffect(pos, skill, (Vector3)dic["Pos"]);
        }
    }

    /// <summary>技能放到技能轮盘的空位</summary>
    public void AddRotary(object param)
    {
        int skill = Convert.ToInt32(param);
        int pos = Rotary.TryGetEmptyButton(skill);
        if (pos >= 0)
        {
            Rotary.SetKuaijiejian(skill, pos, UIDefine.BUTTON_TYPE_SKILL);
        }
    }

    /// <summary>技能变化（激活）后刷新轮盘上的技能按钮</summary>
    public void UpdateRotary(object param)
    {
        Dictionary<object, object> data = param as Dictionary<object, object>;
        if (data != null)
        {
            Rotary.CheckActive(Convert.ToInt32(data["skill_type"]));
        }
    }

    // 新物品放到快捷栏：{Type_Id, Item_Pos, ...}
    private void BagItemToShortcut(InterSource.Msgparam msg)
    {
        Dictionary<string, int> bar = (Dictionary<string, int>)msg.param;
        int pos = Rotary.TryGetEmptyButton(bar["Type_Id"]);
        if (pos >= 0)
        {
            Rotary.SetKuaijiejian(bar["Type_Id"], pos, 0, bar["Item_Pos"]);
        }
    }

    private void QueueCount(InterSource.Msgparam msg)
    {
        int count = msg.param == null ? 0 : Convert.ToInt32(msg.param);
        if (count > 0)
        {
            Global.Alert("服务器排队中，前面还有" + count + "人");
        }
        else
        {
            StopLoginLoading();
        }
    }

    private void StopLoginLoading()
    {
        JiaZai.SetActive(false);
        if (loginPanel != null)
        {
            loginPanel.GetComponent<NewLogin>().ShowLoading = false;
        }
    }

    private void ShowActivityIcon(InterSource.Msgparam msg)
    {
        Dictionary<string, bool> icons = (Dictionary<string, bool>)msg.param;
        bool mail;
        if (icons.TryGetValue("EMail", out mail))
        {
            _GamePanelController.UpdateEmailTips(mail ? Math.Max(mEmailNum, 1) : 0);
        }
    }

    // 活动提示：界面正开着（玩家选了“没空”）时放进消息列表，否则弹出提示
    private void SetHDTS(InterSource.Msgparam msg)
    {
        string content = (string)msg.param;
        if (hdtsPanel != null)
        {
            LoadJYLPanelParam p = new LoadJYLPanelParam();
            p.content = content;
            p.seed = HDTSSeed;
            if (jylPanel != null)
            {
                jylPanel.GetComponent<JYLPanel>().AddMsg(p);
            }
            else
            {
                JYLPanel.AddParam(p);
                _GamePanelController.ShowJYLIcon();
            }
            return;
        }
        ToUI(InterSource.MsgCode.IntoHdTsMsg, content);
    }

    public void LoadJYL()
    {
        if (jylPanel == null)
        {
            loadAssetBundle("jylpanel", loadJYLPanel);
        }
    }

    private void loadJYLPanel(object retVal, object param)
    {
        if (jylPanel == null && retVal != null)
        {
            jylPanel = NewPanel(retVal, Windows.transform);
        }
    }

    private void CloseBrivaniaCenter()
    {
        BrivaNiaCenterControl center = FindObjectOfType<BrivaNiaCenterControl>();
        if (center != null)
        {
            Destroy(center.gameObject);
        }
    }
    #endregion

    #region 提示框
    /// <summary>按 TipsPanelState 加载提示框</summary>
    public void SetTipsPanel(object param)
    {
        switch (TipsPanelState)
        {
            case ACTIPS:
                loadAssetBundle("activitytipspanel", loadActivityTips, param);
                break;
            case AVATIPS:
                loadAssetBundle("activatetipspanel", loadActivateTips, param);
                break;
            case CITIPS:
                loadAssetBundle("changitemtipspanel", loadChangItemTips, param);
                break;
            case EQTIPS:
                loadAssetBundle("equiptipspanel", loadEquipTips, param);
                break;
            case TSTIPS:
                loadAssetBundle("tasktipspanel", loadTaskTips, param);
                break;
            case VIPALERT:
                loadAssetBundle("vipalertpanel", loadVipAlertTips, param);
                break;
            case HDTSMSG:
                loadAssetBundle("hdtspanel", loadHDTSTips, param);
                break;
            case ZHUANSHENSUCESS:
                loadAssetBundle("zhuanshengsuccessprefab", loadZhuanShengSuccess, param);
                break;
        }
    }

    // 文字提示：同时可有多条，新的在上
    private void loadTaskTips(object retVal, object param)
    {
        GameObject tip = NewPanel(retVal, Windows.transform);
        SetDepth(tip, 300);
        for (int i = 0; i < mTSTIPSList.Count; i++)
        {
            mTSTIPSList[i].transform.localPosition += new Vector3(0f, 40f, 0f);
            mTSTIPSPositionList[i] = mTSTIPSList[i].transform.localPosition;
        }
        mTSTIPSList.Add(tip);
        mTSTIPSPositionList.Add(tip.transform.localPosition);
        tip.GetComponent<TaskTips>().AddTaskTips(param);
    }

    private void loadZhuanShengSuccess(object retVal, object param)
    {
        if (ZhuanShengSuccessFlag && ZhuanshengSuccessTip == null)
        {
            ZhuanshengSuccessTip = NewPanel(retVal, Windows.transform);
            Global.UIOpenSound();
        }
    }
    #endregion

    #region 登录界面
    /// <summary>加载登录阶段的界面</summary>
    public void OpenLoginUI(int state, object param = null)
    {
        switch (state)
        {
            case BGPANEL:
                loadAssetBundle("bgpanel", loadBgPanel, param);
                break;
            case LOGINPANEL:
                loadAssetBundle("loginpanel", loadLoginPanel, param);
                break;
            case CHAR:
                loadAssetBundle("characterpanel", loadCharacterPanel, param);
                break;
            case SELECTSERV:
                loadAssetBundle("selectserverpanel", loadSelectServer, param);
                break;
            case LOADING:
                loadAssetBundle("loadingpanel", loadLoadingPanel, param);
                break;
            case NONETWORKTIPS:
                loadAssetBundle("nonetworktipspanel", loadNoNetworkTips, param);
                break;
            case CONNECTAGAINTIPS:
                loadAssetBundle("connectagaintipspanel", loadConnectAgainTips, param);
                break;
            case AIFENGLOGIN:
                loadAssetBundle("aifengloginpanel", loadAifengLogin, param);
                break;
        }
    }

    // 爱枫登录界面：盖在登录界面上，登录成功时关闭（loginOpeousberuserpanel）
    private void loadAifengLogin(object retVal, object param)
    {
        if (aifengloginPanel == null && retVal != null)
        {
            aifengloginPanel = NewPanel(retVal, Windows.transform);
            SetDepth(aifengloginPanel, 500);
        }
    }

    /// <summary>爱枫账号中心（设置界面的个人中心），按账号的状态显示绑定或中心</summary>
    public void OpenBrivaniaCenter()
    {
        loadAssetBundle("BrivaniaCenterPanel", LoadBrivaniaCenterPanel, FindObjectOfType<SettingPanelController>());
    }

    private void loadBgPanel(object retVal, object param)
    {
        if (bgPanel == null && retVal != null)
        {
            bgPanel = NewPanel(retVal, Windows.transform);
            SetDepth(bgPanel, 1);
        }
        if (mBgState == GAME)
        {
            mBgState = 0;
            ToUI(InterSource.MsgCode.OPENLOGIN, null);
        }
    }

    private void loadLoginPanel(object retVal, object param)
    {
        if (loginPanel == null && retVal != null && mLoginUIState == LOGINPANEL)
        {
            loginPanel = NewPanel(retVal, Windows.transform);
            if (param is ServerData)
            {
                loginPanel.GetComponent<NewLogin>().Init((ServerData)param);
            }
            _LoginController.HideStaticBG();
        }
    }

    // param 1 选择角色，0 创建角色
    private void loadCharacterPanel(object retVal, object param)
    {
        if (mCharacterPanel == null && retVal != null && mLoginUIState == CHAR)
        {
            mCharacterPanel = NewPanel(retVal, Windows.transform).GetComponent<mCharacter>();
            mCharacterPanel.InitType(Convert.ToInt32(param) == 1 ? mCharacter.CharPanelType.Select : mCharacter.CharPanelType.Creat);
            JiaZai.SetActive(false);
            if (loginPanel != null)
            {
                ClosePanel(LOGINPANEL, false);
            }
        }
    }

    private void loadSelectServer(object retVal, object param)
    {
        if (selectServerPanel == null && retVal != null)
        {
            selectServerPanel = NewPanel(retVal, Windows.transform);
            SetDepth(selectServerPanel, 100);
        }
    }

    // param 为 LoadingPanel.StartLoadProcess 的类型
    private void loadLoadingPanel(object retVal, object param)
    {
        if (loadingPanel == null && retVal != null)
        {
            loadingPanel = NewPanel(retVal, Windows.transform);
            loadController = loadingPanel.GetComponent<LoadingPanel>();
            loadController._uiMsgRce = this;
            loadController.StartLoadProcess(param == null ? 0 : Convert.ToInt32(param));
        }
    }

    private void loadNoNetworkTips(object retVal, object param)
    {
        if (noNetworkTipsPanel == null && retVal != null && mLoginUIState == NONETWORKTIPS)
        {
            noNetworkTipsPanel = NewPanel(retVal, Windows.transform);
            SetDepth(noNetworkTipsPanel, 500);
            // 重新连接：关掉提示，连接所选的服务器；关闭：回到登录界面
            UIEventListener.Get(noNetworkTipsPanel.transform.Find("Relink").gameObject).onClick = delegate (GameObject go)
            {
                ToUI(InterSource.MsgCode.CloseNoNetworkRelink, null);
                _LoginController.EnterGame();
            };
            UIEventListener.Get(noNetworkTipsPanel.transform.Find("Close").gameObject).onClick = delegate (GameObject go)
            {
                ToUI(InterSource.MsgCode.CloseNoNetworkRelink, null);
                ToUI(InterSource.MsgCode.OPENLOGIN, null);
            };
        }
    }

    private void loadConnectAgainTips(object retVal, object param)
    {
        if (connectAgainTipsPanel == null && retVal != null && mLoginUIState == CONNECTAGAINTIPS)
        {
            connectAgainTipsPanel = NewPanel(retVal, Windows.transform);
            SetDepth(connectAgainTipsPanel, 500);
            connectAgainTipsPanel.GetComponent<LoadingPanel>().StartLoadProcess();
        }
    }

    /// <summary>进度条跑完后隐藏加载界面</summary>
    public void LoadingComplete()
    {
        if (loadController != null)
        {
            loadController.StartLoadProcess(0, true);
        }
    }

    /// <summary>显示加载进度条（type 为进度条类型，depth 为层次）</summary>
    public void ShowLoadingBar(int type, int depth)
    {
        if (loadingPanel == null)
        {
            OpenLoginUI(LOADING, type);
            return;
        }
        loadController.StartLoadProcess(type);
        SetDepth(loadingPanel, depth);
    }

    /// <summary>关闭登录阶段的所有界面（进入游戏时）</summary>
    public void CloseAllLoginPanel()
    {
        foreach (int id in new int[] { BGPANEL, LOGINPANEL, CHAR, SELECTSERV, LOADING, NONETWORKTIPS, CONNECTAGAINTIPS, AIFENGLOGIN })
        {
            ClosePanel(id, false);
        }
        mLoginUIState = 0;
        JiaZai.SetActive(false);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>断线重连：显示重连提示，用当前服务器重新连接，连上后自动进入游戏</summary>
    public void ShowConnectAgainTips()
    {
        ToUI(InterSource.MsgCode.ConnectAgainRelinkClick, null);
        DisplayMap.mIsConnectAgain = true;
        DisplayMap.mIsAutoLogin = !string.IsNullOrEmpty(_LoginController.mCharacterName);
        mConnectAgainTime = 0f;
        _LoginController.EnterGame();
    }

    // 网络断开
    private void DisconnectNet()
    {
        _LoginController.mCheckNet = false;
        if (Global.mInterClient != null)
        {
            Global.mInterClient.DestroyTheEnd();
            if (DisplayMap.mTarget == null)
            {
                Global.mInterClient = null;     // 游戏中留着它（画面每帧读主角），重连时换新的
            }
        }
        StopLoginLoading();
        if (DisplayMap.mTarget != null && connectAgainTipsPanel == null)
        {
            ShowConnectAgainTips();
        }
        else if (DisplayMap.mTarget == null)
        {
            ToUI(InterSource.MsgCode.NoNetworkRelinkClick, null);
        }
    }

    private IEnumerator SessionClosed(object param)
    {
        yield return null;
        string reason = param as string;
        Global.Alert(string.IsNullOrEmpty(reason) ? "与服务器的连接已关闭" : reason);
    }

    // 退出游戏世界：关闭游戏中的界面，清掉地图
    private void LeaveGameWorld(bool gc_clean)
    {
        StopCoroutine("CheckOffLine");
        PanelOut(gc_clean);
        if (fullShiledMgr != null)
        {
            fullShiledMgr.Close();
        }
        if (RevivalPanel != null)
        {
            Destroy(RevivalPanel);
            RevivalPanel = null;
        }
        IsDie = false;
        if (_gameMsgReceive != null)
        {
            _gameMsgReceive.ClearWorld();
        }
        if (_DisplayGround != null)
        {
            _DisplayGround.isingame = false;
            _DisplayGround.CancelInvoke("CloseLoading");    // the left map's load end (its check sends the client back to login)
        }
        GamePanelController.couldShow = false;
        DisplayMap.mIsFirstInGame = false;      // 新角色的第一次进入到此为止
        _LoginController.GameCon.SetActive(false);
        _LoginController.LittleMap.SetActive(false);
        _ChatMessage.gameObject.SetActive(false);
    }

    /// <summary>回到登录界面：断开连接，退出游戏世界</summary>
    public void BackToLogin(bool gc_clean)
    {
        if (Global.mInterClient != null)
        {
            Global.mInterClient.DestroyTheEnd();
            Global.mInterClient = null;
        }
        DisplayMap.mIsAutoLogin = false;
        DisplayMap.mIsConnectAgain = false;
        DisplayMap.mConnectState = (int)ENMU_CONNECT_STATE.LOGIN;
        LeaveGameWorld(gc_clean);
        CloseAllLoginPanel();
        _LoginController.ShowStaticBG();
        mBgState = GAME;
        OpenLoginUI(BGPANEL);
    }

    /// <summary>回到选择角色：退出游戏世界，重新取角色列表</summary>
    public void BackToSelectChar()
    {
        LeaveGameWorld(true);
        _LoginController.ShowStaticBG();
        DisplayMap.mIsAutoLogin = false;
        if (Global.mInterClient != null)
        {
            int area;
            int.TryParse(DisplayMap.mGameArea, out area);
            Global.mInterClient.ListCharacter(area);
        }
    }
    #endregion

    #region 进入游戏
    /// <summary>进入游戏：打开游戏界面，显示进度条，之后定时检查连接</summary>
    private IEnumerator OnEnterGame()
    {
        LoginTime = DateTime.Now.ToUniversalTime().Ticks;
        DisplayMap.mIsConnectAgain = false;
        _LoginController.InGame();
        leftTopController.start();
        leftTopController.HpMpUpdate();
        Rotary.Init();
        if (_DisplayGround != null && !_DisplayGround.isingame)
        {
            ShowLoadingBar(0, 55);
        }
        yield return new WaitForSeconds(LoginLoadingTime);
        LoadingComplete();
    }

    // 地图显示好后（DisplayGround.CloseLoading）：主界面显示出来
    private void OnUIEnterGame()
    {
        ClosePanel(LOADING, false);
        _ChatMessage.gameObject.SetActive(true);
        if (Liveaddpoint > 0 && _xmlDataParse != null)
        {
            _xmlDataParse.doAddLivenessAnim();
        }
        if (_xmlDataParse != null)
        {
            _xmlDataParse.UpdateTaskData();
        }
    }

    // 游戏中每5秒检查一次连接
    private IEnumerator CheckOffLine()
    {
        while (true)
        {
            yield return new WaitForSeconds(5f);
            if (DisplayMap.mTarget != null && connectAgainTipsPanel != null)
            {
                // 还没连上：每5秒再试一次
                mConnectAgainTime += 5f;
                _LoginController.EnterGame();
            }
            else if (Global.mInterClient == null && DisplayMap.mTarget != null)
            {
                ShowConnectAgainTips();
            }
        }
    }

    /// <summary>本地邮件：cache1/data/email/角色名.txt，以 @ 分隔</summary>
    private void LocalEmailInit()
    {
        mLocalEmail.Clear();
        string path = InterSource.StaticData.SavePath + "/cache1/data/email/" + Global.mInterClient.mMainCharacter.mName + ".txt";
        if (System.IO.File.Exists(path))
        {
            string text = Encoding.UTF8.GetString(Global.ReadBytes(path));
            foreach (string mail in text.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries))
            {
                mLocalEmail.Add(mail);
            }
        }
    }

    // 未读的本地邮件数
    private int LocalEmailCount()
    {
        int count = 0;
        foreach (string mail in mLocalEmail)
        {
            if (mail.Split('#')[0] == "0")
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>VIP 剩余时间每秒减一，到期时刷新名字和界面</summary>
    private void UpdateVIPTime()
    {
        if (VIPTIME <= 0)
        {
            return;
        }
        mVipTick += Time.deltaTime / Time.timeScale;
        if (mVipTick < 1f)
        {
            return;
        }
        mVipTick -= 1f;
        VIPTIME--;
        if (VIPTIME <= 0)
        {
            fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("VIP福利", string.Empty, "SetTime", 0));
            if (DisplayMap.mTarget != null)
            {
                _DisplayGround._LeftTopController.VipButtonEffecObj.SetActive(true);
                DisplayMap.SetGhostName(Global.mInterClient.mMainCharacter, DisplayMap.mTarget);
            }
        }
    }
    #endregion

    #region interToui 的处理
    // 战力变化时飘出战力数字
    private void ShowMainPower(object param)
    {
        InterChar hero = param as InterChar;
        if (hero == null)
        {
            return;
        }
        int old = mLastAllce;
        mLastAllce = hero.mAllce;
        if (old < 0 || old == hero.mAllce || DisplayMap.mGround == null || DisplayMap.mGround.initflag != 2)
        {
            return;
        }
        if (PowerAnimationObj == null)
        {
            GameObject go = NewPanel(Resources.Load("GameController/Prefab/PowerAnimation", typeof(GameObject)), Windows.transform);
            PowerAnimationObj = go.GetComponent<PowerAnimation>();
        }
        PowerAnimationObj.Init(old, hero.mAllce);
    }

    // 防沉迷：{"msg":提示,"quit":1 时下线}，或一段提示文字
    private void ProcessChinaLimit(object param)
    {
        Dictionary<object, object> data = param as Dictionary<object, object>;
        string text = data != null && data.ContainsKey("msg") ? (string)data["msg"] : param as string;
        if (!string.IsNullOrEmpty(text))
        {
            ToUI(InterSource.MsgCode.ShowChinaLimitTips, text);
        }
        if (data != null && data.ContainsKey("quit") && Convert.ToInt32(data["quit"]) == 1)
        {
            BackToLogin(true);
        }
    }

    // 查看其他玩家的信息返回：{"player_id"}
    private void Info_Player(object param)
    {
        Dictionary<object, object> data = (Dictionary<object, object>)param;
        uint id = Convert.ToUInt32(data["player_id"]);
        InterGhost ghost;
        lock (Global.mInterClient.mMap.mMiniGhosts)
        {
            Global.mInterClient.mMap.mMiniGhosts.TryGetValue(id, out ghost);
        }
        if (ghost != null)
        {
            OplayerS.Update_PropertyDate(id, ghost.mName);
            PlayerUpdateMsg shown = new PlayerUpdateMsg();
            shown.targetName = ghost.mName;
            shown.targetId = id;
            fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("皇城争霸", null, "UpdatePlayerShow2", shown));
        }
        fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("角色信息", "属性", "UpdatePlayerShow", param));
    }

    /// <summary>任务变化：{"id","name","desp","state",...} 或其列表</summary>
    public void InsertTask(object param)
    {
        _xmlDataParse.ApplyTask(param);
        ToUI(InterSource.MsgCode.TASKDATAUPDATE, null);
    }

    // NPC 对话：{"npcid","name","msg":对话内容}
    private void processNPCTalk(object param)
    {
        Dictionary<object, object> data = (Dictionary<object, object>)param;
        XmlDataParse xml = _xmlDataParse;
        xml.mCurNpcID = data.ContainsKey("npcid") ? Convert.ToInt32(data["npcid"]) : 0;
        xml.mTalkNPCName = data.ContainsKey("name") ? (string)data["name"] : string.Empty;
        xml.mDialogHtml = (string)data["msg"];
        xml.mDialogButtonText = string.Empty;           // 对话里有任务（<task>）时 DialogController 再设按钮和奖励
        xml.mRewardImgUrlList = new List<string>();
        ToUI(InterSource.MsgCode.TALKOPEN, xml.mDialogHtml);
    }

    // 脚本（玩家）对话：{"name","msg"} 或对话内容
    private void CheckPLAYERTalk(object param)
    {
        Dictionary<object, object> data = param as Dictionary<object, object>;
        XmlDataParse xml = _xmlDataParse;
        xml.mCurNpcID = 0;
        xml.mTalkNPCName = data != null && data.ContainsKey("name") ? (string)data["name"] : string.Empty;
        xml.mDialogHtml = data != null ? (string)data["msg"] : (string)param;
        ToUI(InterSource.MsgCode.TALKOPEN, xml.mDialogHtml);
    }

    // 打开商店：{"page","srcid","data":[InterGoods]} 或公会商店 {key:InterGoods}
    private void OpenNpcShop(object param, string name, bool open)
    {
        Dictionary<object, object> data = param as Dictionary<object, object>;
        DisplayMap.mMallState = name == "公会商店" ? 2 : 1;
        if (open && !fullShiledMgr.isOpen(name))
        {
            uiToui(new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, new FullShieldWindowMsg(name, null, param)));
        }
        else
        {
            fullShiledMgr.UpdateUI(new FullShieldUpdateMsg(name, null, "SetData", data != null && data.ContainsKey("data") ? data : param));
        }
    }

    // 收到交易邀请：{"name"}
    private void SetOtherPlayerTradeInviteButton(object param)
    {
        Dictionary<object, object> data = param as Dictionary<object, object>;
        mTradeInviter = data != null ? (string)data["name"] : (string)param;
        _GamePanelController.ShowTransactionIcon();
    }

    /// <summary>接受交易邀请</summary>
    public void OtherPlayerTradeInvite()
    {
        if (!string.IsNullOrEmpty(mTradeInviter))
        {
            Global.mInterClient.AgreeTradeInvite(mTradeInviter);
            mTradeInviter = string.Empty;
        }
    }

    // 交易信息变化：打开或刷新交易界面
    private void OtherPlayerTradeInfo()
    {
        if (TransactionObj != null)
        {
            TransactionObj.OpenTransactionPanel();
        }
        else if (!string.IsNullOrEmpty(Global.mInterClient.mMainCharacter.mTradeTarget) && TransactionPanel == null)
        {
            loadAssetBundle("transactionpanel", loadTransaction);
        }
    }

    // 出售界面打开时物品变化：卖掉（不在了）的物品收起它的说明
    private void LoadSell(int position)
    {
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(position))
            {
                itemTipPanel.CloseTip();
            }
        }
    }

    // 服务器要打开的界面："菜单" 或 "菜单_子菜单"，或 {"menu","submenu"}
    private void processOpenGUIPanel(object param)
    {
        Dictionary<object, object> data = param as Dictionary<object, object>;
        string menu, submenu = null;
        if (data != null)
        {
            menu = (string)data["menu"];
            submenu = data.ContainsKey("submenu") ? (string)data["submenu"] : null;
        }
        else
        {
            string[] names = ((string)param).Split('_');
            menu = names[0];
            submenu = names.Length > 1 ? names[1] : null;
        }
        uiToui(new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, new FullShieldWindowMsg(menu, submenu, null)));
    }

    // 名字前后缀：{"mID","mNamePre","mNamePro"}
    private void processNameAdd(object param)
    {
        Dictionary<object, object> data = (Dictionary<object, object>)param;
        uint id = Convert.ToUInt32(data["mID"]);
        InterGhost ghost = null;
        lock (Global.mInterClient.mMap.mGhosts)
        {
            if (Global.mInterClient.mMap.mGhosts.TryGetValue(id.ToString(), out ghost))
            {
                if (data.ContainsKey("mNamePre")) ghost.mNamePre = (string)data["mNamePre"];
                if (data.ContainsKey("mNamePro")) ghost.mNamePro = (string)data["mNamePro"];
            }
        }
        DisplayObjectPlayer obj = DisplayMap.mLayerMid == null ? null : DisplayMap.mLayerMid.find_object(id) as DisplayObjectPlayer;
        if (ghost != null && obj != null)
        {
            DisplayMap.SetGhostName(ghost, obj);
        }
    }

    // 活跃度变化：{"level":当前,"max":上限,"add":增加}
    private void processActivityLevelChange(object param)
    {
        Dictionary<object, object> data = (Dictionary<object, object>)param;
        if (data.ContainsKey("level")) DisplayMap.mAllActivityLevelPoint = Convert.ToInt32(data["level"]);
        if (data.ContainsKey("max")) DisplayMap.mMaxActivityLevelPoint = Convert.ToInt32(data["max"]);
        if (data.ContainsKey("add")) Liveaddpoint += Convert.ToInt32(data["add"]);
        if (Liveaddpoint > 0 && DisplayMap.mGround != null && DisplayMap.mGround.initflag == 2 && !GameCameraEffect.showLoading)
        {
            _xmlDataParse.doAddLivenessAnim();
        }
    }

    // 新功能开放："功能名" 或 {"name"}
    private void processNewFunction(object param)
    {
        Dictionary<object, object> data = param as Dictionary<object, object>;
        string name = data != null ? (string)data["name"] : param as string;
        if (!string.IsNullOrEmpty(name))
        {
            ToUI(InterSource.MsgCode.NewFunctionUnlock, name);
        }
    }

    // 每日弹出窗口："窗口名" 或 {"windowid":活动号}
    private void processSevenDayWindown(object param)
    {
        Dictionary<object, object> data = param as Dictionary<object, object>;
        if (data != null && data.ContainsKey("windowid"))
        {
            ToUI(InterSource.MsgCode.OpenActive, null);
            return;
        }
        string name = param as string;
        if (!string.IsNullOrEmpty(name))
        {
            uiToui(new InterSource.Msgparam((int)InterSource.MsgType.FullShieldFormMsg, 0, new FullShieldWindowMsg(name, null, null)));
        }
    }

    // 功能开放等级的新版本："版本#功能_等级;..."，存起来再解析
    private void SetFunVer(string msg)
    {
        PlayerPrefs.SetString("FunctionLevel", msg);
        CheckFunVer(msg.Split('#')[0]);
    }
    #endregion

    #region interToui 中由本对象注册处理的消息（inter2UIMap）
    // 允许打开的窗口：{"windownid":[窗口号]}
    private void OnAllowOpenWindows(InterSource.Msgparam msg)
    {
        littleMap.SetActivityParam();
        fullShiledMgr.UpdateActivitCount();
    }

    // 复活倒计时：{"limittime":秒} 或秒数
    private void OnReliveCountDown(InterSource.Msgparam msg)
    {
        Dictionary<object, object> data = msg.param as Dictionary<object, object>;
        object time = data != null && data.ContainsKey("limittime") ? data["limittime"] : msg.param;
        if (RevivalPanel != null)
        {
            RevivalPanel.SendMessage("SetTime", Convert.ToInt32(time), SendMessageOptions.DontRequireReceiver);
        }
    }

    private void OnRebornAttribute(InterSource.Msgparam msg)
    {
        fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("角色", "属性", "UpdateReborn", msg.param));
        if (DisplayMap.mTarget != null)
        {
            DisplayMap.SetGhostName(Global.mInterClient.mMainCharacter, DisplayMap.mTarget);
        }
    }

    // 背包格子数
    private void OnBagSize(InterSource.Msgparam msg)
    {
        fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("角色", "背包", "SetBagSize", msg.param));
    }

    private void OnVcoinShopList(InterSource.Msgparam msg)
    {
        if (mBuyPlugs != null)
        {
            mBuyPlugs.SetData(msg.param);
        }
        OpenNpcShop(msg.param, "商城", false);
    }

    private void OnGuildLevel(InterSource.Msgparam msg)
    {
        fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("公会", string.Empty, "UpdateMyGuild", msg.param));
    }

    // 物品说明到达：打开着的界面刷新物品
    private void OnItemDesp(InterSource.Msgparam msg)
    {
        fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("角色", "背包", "Refresh", msg.param));
    }

    private void OnMountChange(InterSource.Msgparam msg)
    {
        fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("坐骑", string.Empty, "Refresh", msg.param));
    }

    private void OnSlaveDie(InterSource.Msgparam msg)
    {
        Global.Alert("你的召唤兽死亡了");
    }

    // 礼包列表 {"type", "itemname"}：type 为福利的页签号时（Fuli.DENGJILIBAO 等级礼包、Fuli.ONLINE 在线奖励），
    // itemname 交给打开着的福利窗口的 LevelData / OnLineData；其他 type 是礼包窗口的（LiBaoController 等自己收）
    private void OnShowGiftList(InterSource.Msgparam msg)
    {
        Dictionary<object, object> data = (Dictionary<object, object>)msg.param;
        int type = (int)data["type"];
        if (type == Fuli.DENGJILIBAO || type == Fuli.ONLINE)
        {
            fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("福利", string.Empty, type == Fuli.ONLINE ? "OnLineData" : "LevelData", data["itemname"]));
        }
    }

    // 需要玩家注意的消息：{"msg"} 或文字
    private void OnHighFocus(InterSource.Msgparam msg)
    {
        Dictionary<object, object> data = msg.param as Dictionary<object, object>;
        ToUI(InterSource.MsgCode.IntoTs, data != null ? data["msg"] : msg.param);
    }

    private void OnActivityContent(InterSource.Msgparam msg)
    {
        fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("活动", string.Empty, "SetContent", msg.param));
    }

    private void OnActivityTitle(InterSource.Msgparam msg)
    {
        fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("活动", string.Empty, "SetTitle", msg.param));
    }

    // 锻造（合成、强化、洗炼）的结果
    private void OnForgeResult(InterSource.Msgparam msg)
    {
        fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("锻造", null, "ServerResult", msg.param));
    }

    private void OnTreasure(InterSource.Msgparam msg)
    {
        fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("宝藏", string.Empty, msg.msgType == GE_C_DISPATCH_MSGNET.C_STORAGE ? "UpdateDepot" : "AddNews", msg.param));
    }

    private void OnSecret(InterSource.Msgparam msg)
    {
        fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("秘境", string.Empty, "ServerResult", msg.param));
    }
    #endregion

    #region 界面加载回调（第一部分用到的）
    private void loadNewPlayerTips(object retVal, object param)
    {
        if (UIPanelState == NEWPLAYERTIPS && newPlayerTipsPanel == null && retVal != null)
        {
            newPlayerTipsPanel = NewPanel(retVal, Windows.transform);
            Global.UIOpenSound();
        }
        JiaZai.SetActive(false);
    }

    // 复活界面（已加载时 retVal 为空，只显示出来）
    private void loadRevival(object retVal, object param)
    {
        if (!IsDie)
        {
            return;
        }
        if (RevivalPanel == null && retVal != null)
        {
            RevivalPanel = NewPanel(retVal, Windows.transform);
        }
        if (RevivalPanel != null)
        {
            RevivalPanel.SetActive(true);
            SetDepth(RevivalPanel, 200);
        }
    }

    private void loadFriendsAdd(object retVal, object param)
    {
        if (UIPanelState == (int)UICENTERSTATE.ONEKEYADD && oneKeyAddPanel == null && retVal != null)
        {
            oneKeyAddPanel = NewPanel(retVal, Windows.transform);
            Global.UIOpenSound();
            oneKeyAddPanel.SendMessage("SetData", param, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void LoadMTHJPanel(object retVal, object param)
    {
        MTHJParam p = (MTHJParam)param;
        if (MthjopenFlag && mthjPanel == null && retVal != null)
        {
            mthjPanel = NewPanel(retVal, p.tran);
            mthjPanel.GetComponent<MTHJPanel>().Init(p.Panelparam);
        }
    }
    #endregion
}
