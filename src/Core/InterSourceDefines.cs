namespace InterSource
{
    /// <summary>UI消息方向（msgDirection）：Send 打开窗口（先收起当前面板），Click 关闭窗口</summary>
    public enum MsgDirection
    {
        Send = 0,
        Click = 1,
    }

    /// <summary>窗口方向，DOWN/NEGATIVE 打开窗口</summary>
    public enum Direction
    {
        DOWN = 0,
        NEGATIVE = DOWN,
    }

    /// <summary>窗口标志位（非0时全屏窗口关闭）</summary>
    public enum MsgFlags
    {
        SF_SHOWSCREEN = 1,
        SF_CLICKCURSOR = 2,
    }

    /// <summary>系统频道消息类型</summary>
    public enum XMLSYSTEMCHANNELTYPE
    {
        远程直接提示 = 1,
    }

    /// <summary>UI消息类型（uiToui 的 msgType）</summary>
    public enum MsgType
    {
        FullShieldFormMsg = 1,                              // 全屏窗口 打开/关闭 (FullShieldWindowMsg)
        UPDATE_UI_STATUS = FullShieldFormMsg,               // 按菜单打开窗口
        BAG_ITEM_LOSE = 3,                                  // 新物品放入快捷栏
        UIFullShieldUpdateMsg = 7,                          // 全屏窗口刷新 (FullShieldUpdateMsg)
        SHORT_CUT_OPERATEC = global::UIDefine.BUTTON_TYPE_ITEM,   // 快捷栏物品按钮类型
        INTER_NETWORK_REQUEST = MsgCode.FRIENDRECOMMEND,    // 加好友
        CHARACTER_RANK_INFO = InterRecEvent.INFO_PLAYER,     // 查看玩家信息返回
        mtSmallVipPanel = MsgCode.VIPproperty,              // 打开VIP面板
    }

    /// <summary>窗口协议常量</summary>
    public enum ProConst
    {
        CLOSE_BINDINGINTERFACE = 0x5501,
        CLOSE_AIFENGCENTERINTERFACE = 0x5502,
    }

    /// <summary>UIMsgReceive.uiToui 处理的消息号</summary>
    public static class MsgCode
    {
        // 好友 组队
        public const int FRIENDRECOMMEND = 0x0202;
        public const int TEAM = 0x0210;
        public const int TEAM_REQ = 0x0211;
        public const int TEAM_STATUS = 0x0212;
        public const int TEAM_MEMBER = 0x0213;
        public const int TEAM_OPEN = 0x0214;
        public const int TEAM_CLOSE = 0x0215;

        // 技能轮盘
        public const int HPSKILLSHOW = 0x0D03;
        public const int HPROTARY = 0x0D04;
        public const int HPROTARYEND = 0x0D05;

        // 主界面
        public const int SmallMenu1 = 0x1100;
        public const int SmallMenu2 = 0x1101;
        public const int ActiveInit = 0x1102;
        public const int ActiveBegin = 0x1103;
        public const int RoleLevelUpFail = 0x1104;
        public const int RefreshPack = 0x1105;
        public const int PlayerDie = 0x1106;
        public const int PlayerLive = 0x1107;
        public const int FBKILLMANMSG = 0x1108;
        public const int MainCityBtnBackClick = 0x1109;
        public const int ShowRolePanel = 0x110A;
        public const int JystOpen = 0x110B;
        public const int OpenGameShop = 0x110C;
        public const int RequestShopList = 0x110D;
        public const int CloseShop = 0x110E;
        public const int EnterChat = 0x110F;
        public const int PlayerInfoHeadClick = 0x1110;
        public const int FameHallButtonClick = 0x1111;
        public const int CharcreateActive = 0x1112;
        public const int MapActive = 0x1113;
        public const int DamageActive = 0x1114;
        public const int ENTERTIPS = 0x1115;
        public const int TELEPORT = 0x1116;
        public const int SUCCESSLOGIN = 0x1117;
        public const int FBCOUNTTIMEDESTROY = 0x1118;
        public const int CLOSEALLTIPS = 0x1119;
        public const int NoNetworkRelinkClick = 0x111A;
        public const int CloseNoNetworkRelink = 0x111B;
        public const int ConnectAgainRelinkClick = 0x111C;
        public const int ConnectAgainRelinkClickRefuse = 0x111D;
        public const int CloseConnectAgainRelink = 0x111E;
        public const int ShowChinaLimitTips = 0x111F;
        public const int CloseChinaLimitTips = 0x1120;
        public const int PKCounttime = 0x1121;
        public const int PKCounttimeDestroy = 0x1122;
        public const int OpenAttackList = 0x1123;
        public const int OpenSpringFashion = 0x1124;

        // 提示框
        public const int IntoActivate = 0x1300;
        public const int CloseActivate = 0x1301;
        public const int IntoActivity = 0x1302;
        public const int CloseActivity = 0x1303;
        public const int IntoChangItem = 0x1304;
        public const int CloseChangItem = 0x1305;
        public const int IntoEquip = 0x1306;
        public const int CloseEquip = 0x1307;
        public const int IntoTs = 0x1308;
        public const int CloseTs = 0x1309;
        public const int IntoVipAlert = 0x130A;
        public const int CloseVipAlert = 0x130B;
        public const int IntoZhSuccess = 0x130C;
        public const int IntoHdTsMsg = 0x1313;
        public const int CloseHdTsMsg = 0x1314;

        // 登录 选角
        public const int OPENLOGIN = 0x1400;
        public const int CLOSELOGIN = 0x1401;
        public const int CHAR = 0x1402;
        public const int CLOSECHAR = 0x1403;
        public const int CREATECHAR = 0x1404;
        public const int CLOSECREATECHAR = 0x1405;
        public const int SELECTSERV = 0x1406;
        public const int CLOSESELECTSERV = 0x1407;
        public const int LOADING = 0x1408;
        public const int CLOSELOADING = 0x1409;
        public const int LOGINBG = 0x140A;
        public const int CLOSELOGINBG = 0x140B;
        public const int loginOpeousberuserpanel = 0x1419;
        public const int CHANGELOGIN = 0x1600;
        public const int CHANGECHARACTER = 0x1601;

        // 商城 VIP
        public const int VIPproperty = 0x1700;
        public const int VIPDiscountShopMsg = 0x1701;
        public const int MoneyShopMsg = 0x1702;

        // 活动
        public const int OpenActive = 0x1800;
        public const int OpenSevenDaysGift = 0x1801;
        public const int OpenActivityReward = 0x1802;
        public const int OpenDailySignReward = 0x1803;
        public const int OpenOnlineReward = 0x1804;
        public const int OpenGrowthFund = 0x1805;

        // 任务 对话
        public const int TaskBtnClick = 0x1900;
        public const int CloseTaskPanel = 0x1901;
        public const int TASKDATAUPDATE = 0x1902;
        public const int TASKPADATAUPDATE = 0x1903;
        public const int TALKOPEN = 0x1904;
        public const int TALOSCLOSE = 0x1905;
        public const int TALKUPDATE = 0x1906;

        // 新手 选目标 新功能 副本 助手 推荐
        public const int NEWSELFHELP = 0x3100;
        public const int RESTORE = 0x3101;
        public const int RUNTOSELECTONE = 0x4000;
        public const int NewFunctionUnlock = 0x4300;
        public const int NewFunctionUnlockReceive = 0x4301;
        public const int DiscountShoppingLaunch = 0x4500;
        public const int CloseDiscountShoppingPanel = 0x4501;
        public const int NewDungeonsOpen = 0x4600;
        public const int CloseDungeonsPanel = 0x4601;
        public const int SmallAssistantShow = 0x5000;
        public const int SmallAssistantHide = 0x5001;
        public const int ItemRecommendPanelOpen = 0x5300;
        public const int ItemRecommendPanelClose = 0x5301;
        public const int EquipQuickPushOpen = 0x5302;
        public const int EquipQuickPushClose = 0x5303;
        public const int LotteryActivityOn = 0x5304;
        public const int NewUtimateSkillTipOpen = 0x5305;
        public const int NewUtimateSkillTipClose = 0x5306;
        public const int NewUnlockPanelOpen = 0x5307;
        public const int NewUnlockPanelClose = 0x5308;
    }
}
