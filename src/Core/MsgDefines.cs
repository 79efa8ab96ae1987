// 消息号与UI常量：uiToui / uiTogame 的 msgType，以及 MsgDispatch 的消息号
using InterSource;

/// <summary>UI消息（uiToui）</summary>
public enum UI_MSG
{
    UM_FULLSHIELD_OPEN = (int)InterSource.MsgType.FullShieldFormMsg,  // 打开全屏窗口
    UM_SELECT_SERVER_CLICK = MsgCode.SELECTSERV,                 // 打开选服
    UM_POP_NETBREAK = 0x1420,                                    // 弹出断网提示
    UM_RELEASE_TIPS = 0x1421,                                    // 验证失败，释放登录提示
}

/// <summary>UI发给游戏逻辑的消息（uiTogame）</summary>
public enum UIGame_MSG
{
    UIGM_DESIGNATE_PLAY = 0x0100,   // 以指定角色进入游戏
}

/// <summary>摇杆/键盘移动（uiTogame）：msgType 为 MOVE/STOPMOVE，msgDirection 为方向 0上 1右上 2右 3右下 4下 5左下 6左 7左上</summary>
public enum GameMsg
{
    RIGHTFRONT = 0,
    FRONTLEFT = 1,
    LEFTBACK = 2,
    RIGHT = 3,
    FRONT = 4,
    LEFT = 5,
    BACK = 6,
    BACKRIGHT = 7,
    MOVE = 0x0105,
    STOPMOVE = 0x0106,
}

/// <summary>UI消息类型（uiToui）</summary>
public static class MsgType
{
    public const int QUEUECOUNT = 2;                                    // 排队人数
    public const int M_WINDOW_MASK = 4;                                 // 屏幕提示
    public const int SHOWACTIVITYICON = 5;                              // 活动图标（邮件等）
    public const int SETHDTS = 6;                                       // 活动提示
    public const int M_ITEM_LIGHT_IN_ACTIVITY = 8;                      // 更好装备的按钮高亮
    public const int M_ACTIVITY_TIP = MsgCode.IntoActivity;             // 活动提示框
    public const int M_NEW_FUNCTION_SKILL = MsgCode.IntoActivate;       // 新技能激活提示
    public const int M_IUYING_ADD_FRIEND = MsgCode.FRIENDRECOMMEND;     // 加好友
    public const int M_REQUEST_TEAM = MsgCode.TEAM_REQ;                 // 邀请组队
    public const int M_OPENJOYBTNSETPANEL = MsgCode.ShowRolePanel;      // 打开设置
}

/// <summary>UI消息定义</summary>
public enum UIMessageDefine
{
    UI2UI = 0,                                                  // UI之间打开窗口
    UI_FULL_SHIELD = (int)InterSource.MsgType.UIFullShieldUpdateMsg, // 刷新全屏窗口
}

/// <summary>UIMsgDispatcher 的消息号</summary>
public static class UIMsgDispatcher
{
    public static class UIMsgType
    {
        public const int uiPopupEquipQuickPush = MsgCode.EquipQuickPushOpen;
        public const int uiCloseEquipQuickPush = MsgCode.EquipQuickPushClose;
    }
}

/// <summary>UI中心面板状态（UIMsgReceive.UIPanelState）</summary>
public enum UICENTERSTATE
{
    NONEPANEL = 0,
    SELL = 1,
    TRANSACTION = 2,
    NEWPLAYERTIPS = 3,
    NPCTALK = 4,
    TASKPANEL = 5,
    TOAST = 6,
    ONEKEYADD = 7,
    DISCOUNTSHOPPING = 8,
    DUNGEONSPANEL = 9,
    SMALLASSISTANT = 10,
    EQUIPQUICKPUSH = 11,
    ITEMRECOMMENDPANEL = 12,
    UTIMATESKILLTIP = 13,
    NEWUNLOCKPANEL = 14,
    MTHJ = 15,
    ZHUANSHENSUCESS = 82,
}

/// <summary>提示框面板（UIMsgReceive.TipsPanelState，与 ClosePanel 的编号一致）</summary>
public enum UITIPSPANELS
{
    ACTIPS = 26,
    AVATIPS = 27,
    CITIPS = 28,
    EQTIPS = 29,
    TSTIPS = 30,
    HDTSMSG = 63,
    VIPALERT = 75,
}

/// <summary>窗口号（NPC对话窗口 windowid）</summary>
public enum WindowID
{
    WindowID_QuickBuy = 66,
}

/// <summary>界面按钮定义</summary>
public static class UIDefine
{
    public const int BUTTON_TYPE_ITEM = 1027;   // 快捷栏物品
    public const int BUTTON_TYPE_SKILL = 1283;  // 快捷栏技能
    public const int BUTTON_3_NUMBER = 100;     // 背包格子数
}

/// <summary>鼠标事件（MouseEventDispatch 发出的类型）</summary>
public enum UIMouseEvents
{
    OnClick = MouseEventDispatch.TYPE_LEFT_DOWN,
}

public enum UIEventDefine
{
    UIOBJECT_CLICK = MouseEventDispatch.TYPE_LEFT_DOWN,
}

/// <summary>鼠标事件频道（MsgDispatch "ui"+id）</summary>
public enum MouseEventType
{
    OTHERPLAYER_UI_PANEL = 18432,
}

/// <summary>MsgDispatch "ui"+id 事件</summary>
public enum UI_EVENT
{
    UI_EVENT_TIPSHOW_CHANGED = 32769,    // 屏幕上方的提示（NewFunctionPanel）：达成的成就
}

/// <summary>以下为 MsgDispatch 消息号</summary>
public enum EVENTID
{
    VDMOK = InterRecEvent.VDMLOADOK,                                    // 地图数据加载完
    INTER_NPCTALKWINDOW = InterRecEvent.NPC_TALKWINDOW,                 // NPC对话窗口
    INTER_SERVERERRORLOGIN = MsgCode.CHANGELOGIN,                       // 时间异常，返回登录
    INTER_CUSTOMTOUI_GETOTHERPLAYERINFO = MsgCode.PlayerInfoHeadClick,  // 选中玩家，显示其信息
    INTER_UI_CLOSECHANGING = MsgCode.CLOSELOADING,                      // 切换地图完毕
    INTER_UI_ENTERGAME = 0x1430,                                        // 进入游戏
    INTER_UI_SHOWTELEPORTWINDOW = MsgCode.NEWSELFHELP,                  // 新角色第一次进入新手村：新手提示（RESTORE 时主界面回来）
}

public static class EventID
{
    public const int UI_FBTIME = 0x7001;   // 副本倒计时
}

public static class EventNames
{
    public const int ON_NPC_TALK_WINDOW = InterRecEvent.NPC_TALKWINDOW;
}

public static class ProConst
{
    public const int TALKWINDOWEVENT = InterRecEvent.NPC_TALKWINDOW;
}

public static class CLIENT_MSG
{
    public const int RESPOND_ADDITEM = InterRecEvent.ITEM_CHANGE;   // 物品变化
}

public enum Events
{
    AchieveChange = InterRecEvent.NOTIFY_ACHIEVE_CHANGE,   // 成就变化
}

public enum UITYPE
{
    ACHIEVE = (int)Events.AchieveChange,
}

public static class MsgID
{
    public const int MsgMainCharacterHpChange = 0x7002;
    public const int MsgID_Recharge_UpgradeGift = InterRecEvent.SHOWGIFTLIST;   // 礼包的物品（INTER_NOTIFY_SHOW_GIFT_LIST）
    public const int Rune_ShopServerUpdate = 0x7004;
    public const int Rune_SellDic_Update = 16451;
    public const int Windows_Msg_Show = 16403;
}

public static class MessageType
{
    public const int LOCALMSGUI_RUNE_BAG_SELECT = 0x7005;
    public const int LOCALMSG_RUNE_BUTTON_REQUEST = 16449;
    public const int UPDATE_SKILL_SLASHTIP = InterRecEvent.UPDATESKILLTIPS;   // 技能提示刷新（interToui）
}
