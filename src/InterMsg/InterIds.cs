using System;

namespace InterMsg
{
    // Message ids BasicRecver puts into InterSource.Msgparam.msgType (UI / game queues) and into
    // MsgDispatch.SendMsg. Each id is the InterRecEvent number its readers switch on or listen to
    // (e.g. X_C_LISTITEM = ITEM_CHANGE = 1024, X_C_OPEN_NPC_WINDOW = NPC_TALKWINDOW = 3328).
    public static class GE_C_DISPATCH_MSGNET
    {
        public const int X_C_NOTIFY_CONNECT = InterRecEvent.INITINFO;
        public const int X_C_NOTIFY_DISCONNECT = InterRecEvent.DISCONNECT;
        public const int X_C_LISTCHAR = InterRecEvent.CONNECT_SUCCEES;
        public const int X_C_ENTERGAME = InterRecEvent.ENTER_GAME_END;
        public const int X_C_HERO_ENTER_MAP = InterRecEvent.CHARACTER_LOAD;
        public const int X_C_DELETECHAR = InterRecEvent.DELETE_CHARACTER_SUCCEES;
        public const int X_C_CREATECHAR = InterRecEvent.CREATE_CHARACTER_SUCCEES;
        public const int X_C_PALYER_ENTER_GAME = InterRecEvent.ENTER_GAME;

        public const int X_C_GROUP_INFO_CHANGE = InterRecEvent.GROUP_INFO_CHANGE;
        public const int X_C_PLAYER_STATE_NOTIFY = InterRecEvent.GROUP_INFO_STATE;
        public const int X_C_JOIN_GROUP_TO_LEADER = InterRecEvent.JOIN_GROUP_TO_LEADER;
        public const int X_C_INVITE_GROUP_TO_MEMBER = InterRecEvent.INVITE_GROUP_TO_MEMBER;
        public const int X_C_GUI_FRIEND_FRESH = InterRecEvent.LIST_RES_FRIEND_FRESH;
        public const int X_C_REBORNATTRIBUTE = InterRecEvent.UPDATE_ROLEDATE;
        public const int X_C_ATTRIBUTE = InterRecEvent.UPDATE_ATTRIBUTE;
        public const int X_C_LISTITEM = InterRecEvent.ITEM_CHANGE;
        public const int X_C_OPEN_BACK = InterRecEvent.SLOT_ADD;
        public const int X_C_RED_POINT_FLAG = InterRecEvent.NEW_FUNCTION;
        public const int X_C_LIST_GUILD = InterRecEvent.LIST_GUILD;
        public const int X_C_GUILD_INFO = InterRecEvent.GET_GUILD_INFO;
        public const int X_C_LIST_GUILD_MEMBER = InterRecEvent.LIST_GUILD_MEMBER;
        public const int X_C_GET_GUILD_INFO_INFO = InterRecEvent.GUILD_INFO;
        public const int X_C_GUILD_LEVEL = InterRecEvent.GUILD_LEVEL;
        public const int C_SYNC_VIP_INFO = InterRecEvent.NOTIFY_VIP_INFO;
        public const int C_USER_VIP_INFO = InterRecEvent.NOTIFY_IF_VIP;
        public const int X_C_VIPDRAW_STATUS = InterRecEvent.NOTIFY_VIPDRAW_STATUS;
        public const int C_ILLEGAL_REQ = InterRecEvent.NOTIFY_HAVE_VIP_PROPS;
        public const int X_C_VIP_CHANGE = InterRecEvent.NOTIFY_VIP_CHANGE;
        public const int X_C_GOTO = InterRecEvent.FIND_ROAD_GOTO;
        public const int X_C_GUILD_SHOP_LIST = InterRecEvent.NOTIFY_GUILD_SHOP;
        public const int X_C_CHART_FLAGINFO = InterRecEvent.LIST_CHART_INFO;
        public const int X_C_GUILD_SHOP_UPDATE = InterRecEvent.NOTIFY_GUILD_SHOP_UPDATE;
        public const int C_STORAGE = InterRecEvent.TREASURE_DEPOT_UPDATE;
        public const int C_FIND_NEWS = InterRecEvent.TREASURE_FIND_NEWS;
        public const int C_NOTIFY_SECRET_PARAM = InterRecEvent.TREASURE_SECRET_PARAM;
        public const int C_NOTIFY_INIT_SECRET = InterRecEvent.TREASURE_SECRET_RESULT;
        public const int C_NOTIFY_SECRET_TYPE = InterRecEvent.TREASURE_SECRET_TYPE;
        public const int X_C_GUILD_REFRESH_SHOP = InterRecEvent.GUILD_SHOP_UPDATE;
        public const int X_C_ACTIVE_LIST = InterRecEvent.ACTIVITY_LEVEL;
        public const int X_C_TRADE_INVITE_INFO = InterRecEvent.TRADE_INVITE;
        public const int X_TRADE_INFO = InterRecEvent.TRADE_INFO;
        public const int X_C_SHOP = InterRecEvent.OPENNPCSHOP;

        public const int X_C_CHAT_WORLD = InterRecEvent.WORLD_CHAT;
        public const int X_C_CHAT = InterRecEvent.PRIVATE_CHAT;
        public const int X_C_CHAT_NORMAL = InterRecEvent.COMMON_CHAT;
        public const int X_C_GROUP_CHAT = InterRecEvent.TEAM_CHAT;
        public const int X_C_GUILD_CHAT = InterRecEvent.GUILD_CHAT;
        public const int X_C_HORN_CHAT = InterRecEvent.BUGLE_CHAT;
        public const int X_C_ALERT_NOTIFY = InterRecEvent.SYSTEM_MSG;
        public const int X_C_G_GAMEMONEY = InterRecEvent.MONEY_MESS;
        public const int X_C_EXP = InterRecEvent.CHANNEL_ADD_EXP;
        public const int X_C_LISTSKILL = InterRecEvent.SKILLACTIVE;

        public const int X_C_OPEN_NPC_WINDOW = InterRecEvent.NPC_TALKWINDOW;
        public const int X_C_CHAT_LIST_PLAYER = InterRecEvent.PLAYER_TALK;
        public const int X_C_INFO_PLAYER = InterRecEvent.INFO_PLAYER;
        public const int X_C_GUI_OPEN_PANEL = InterRecEvent.OPENGUIPANEL;
        public const int X_C_ALLOW_OPEN_WINDOWS = InterRecEvent.ALLOW_OPEN_WINDOWS;
        public const int X_C_NOTIFY_GUI_SHOW_TAG = InterRecEvent.ACTIVITY;
        public const int X_C_G_DISPOSE_FLAG = InterRecEvent.ACTIVITYFLAG;
        public const int X_C_DISPOSE_TOASTONE = InterRecEvent.DISPOSE_TOASTONE;
        public const int X_C_COUNT_DOWN = InterRecEvent.COUNTDOWN;
        public const int X_C_SHOW_GIFT_LIST = InterRecEvent.SHOWGIFTLIST;
        public const int X_C_NOTIFY_ITEM_DESP = InterRecEvent.ITEMDESP;
        public const int X_C_NOTIFY_HIGH_FOCUS = InterRecEvent.HIGHFOCUS;
        public const int X_C_OPEN_WINDOWS = InterRecEvent.EVERY_DAY_WINDOWN;
        public const int X_C_CLOSE_SESSION = InterRecEvent.SESSION_CLOSED;
        public const int X_C_CHINA_LIMIT_LV = InterRecEvent.CHINALIMIT;
        public const int X_V2C_SYNC_POS = InterRecEvent.MAIPLAYER_POSITION;
        public const int RES_CHAT = InterRecEvent.CHAT_RES_NORMAL;
        public const int RES_CHAT_WORLD = InterRecEvent.CHAT_RES_WORLD;
        public const int RES_CHAT_GROUP = InterRecEvent.CHAT_RES_GROUP;
        public const int RES_CHAT_GUILD = InterRecEvent.CHAT_RES_GUILD;
        public const int RES_CHAT_PRIVATE = InterRecEvent.CHAT_RES_PRIVATE;
        public const int RES_CHAT_HORN = InterRecEvent.CHAT_RES_TRUMPET;
        public const int X_C_LIST_MAIL = InterRecEvent.GETALLEMAIL;
        public const int C_NOTIFY_OPEN_MAIL_TITLE = InterRecEvent.GETEMAILTITLE;
        public const int X_C_HAVE_READ_MAIL = InterRecEvent.GETEMAILDATA;
        public const int X_C_NEW_MAIL = InterRecEvent.ADDEMAIL;
        public const int X_C_NOTIFY_DELETE_MAIL = InterRecEvent.DELETEEMAIL;
        public const int C_NOTIFY_OPEN_MAIL_ITEM = InterRecEvent.GETEMAILITEM;
        public const int X_C_OP_MOUNT = InterRecEvent.OPERATORMOUNT;
        public const int X_C_MOUNT_CHANGE = InterRecEvent.MOUNTCHANGE;
        public const int C_VCOIN_SHOP_LIST = InterRecEvent.UPDATEVCOINSHOP;
        public const int X_C_SKILL_DESP = InterRecEvent.UPDATESKILLTIPS;
        public const int X_C_CHART_PLAYER_FACADE = InterRecEvent.UPDATE_RANK_INNER;
        public const int X_C_OPERATOR_MAILBAG = InterRecEvent.EMAIL_CHANGE_PACK;
        public const int X_C_APPLY_GUILD_CHANGE = InterRecEvent.APPLY_GUILD_CHANGE;

        public const int ENTRY_MAP = InterRecEvent.MAP_ENTER;
        public const int X_C_ACTOR_ENTER_MAP = InterRecEvent.MAP_MEET;
        public const int X_C_CONN = InterRecEvent.MAP_CONN;
        public const int X_C_ACTOR_LEAVE_MAP = InterRecEvent.MAP_BYE;
        public const int X_C_PLAYER_LEAVE_MAP = InterRecEvent.MAP_LEAVE;
        public const int X_C_RELIVE_COUNT_DOWN = InterRecEvent.FB_COUNT_DOWN;
        public const int C_USER_NOTIFICATION = InterRecEvent.Call_BLACK_BOARD_NOTIFY;
        public const int X_C_WALK = InterRecEvent.PLAYER_WALK;
        public const int X_C_RUN = InterRecEvent.PLAYER_RUN;
        public const int X_C_ATTACK = InterRecEvent.PLAYER_ATTACK;
        public const int X_C_WALK_RES = InterRecEvent.PLAYER_RUN_RES;
        public const int X_C_SLOW_WALK = InterRecEvent.PLAYER_SLOW_WALK;
        public const int X_C_WALK_TO_END = InterRecEvent.PLAYER_GOTO_END;
        public const int X_C_DIE = InterRecEvent.PLAYER_DIE;
        public const int X_C_HPMP = InterRecEvent.HPMP_CHANGE;
        public const int X_C_TURN = InterRecEvent.PLAYER_TURN;
        public const int X_C_KEY_EFFECT = InterRecEvent.PLAY_EFFECT;
        public const int X_C_ACTIVATE_JOB = InterRecEvent.PLAYER_TITLE;
        public const int X_C_AFFECTED = InterRecEvent.PLAYER_INJURY;
        public const int X_C_STATUS = InterRecEvent.PLAYER_BUFF;
        public const int X_C_RELIVE_RES = InterRecEvent.RELIVE_NOTIFY;
        public const int X_C_PLAYERS = InterRecEvent.PLAYER_CHANGE;
        public const int X_C_CHANGE_PK = InterRecEvent.PKSTATE_CHANGE;
        public const int X_C_CHANGE_MODE_RES = InterRecEvent.ATTACK_MODE_RES;
        public const int X_C_USESKILL_EX = InterRecEvent.USESKILL_EX;
        public const int X_C_G_DAMAGE = InterRecEvent.RSE_SKILL;
        public const int X_C_NAME_INFO = InterRecEvent.NAME_ADD;
        public const int X_C_CHANGE_NAME = InterRecEvent.NPC_NAME_CHANGE;
        public const int X_C_SLAVE_DIE = InterRecEvent.SLAVE_DIE;
        public const int X_C_PLAYER_ADD_INFO = InterRecEvent.PLAYER_ADD_INFO;
        public const int X_C_LIST_TASK = InterRecEvent.TASK_DESP;
        public const int X_C_TASK = InterRecEvent.TASK_CHANGE;
        public const int X_C_MOVE_RES = InterRecEvent.TASK_FARCE_MOVE;
        public const int X_C_SHOW_FLAG = InterRecEvent.NPC_SHOW_FLAGS;
        public const int X_C_CHAT_NPC = InterRecEvent.NPC_TALK;
        public const int X_C_CHAT_LIST = InterRecEvent.XFHD_ACTIVITY_GET_CONTENT;
        public const int X_C_CHAT_LIST_TITLE = InterRecEvent.XFHD_ACTIVITY_GET_TITLE;
        public const int RES_SYNTHESIS_GETSUCCESS = InterRecEvent.COMPOUNDGEMSUCEFF;
        public const int X_C_CLEANEQUIP = InterRecEvent.POLISHEDRESULT;
        public const int X_C_UPGRADEEQUIP_NOGOLD = InterRecEvent.NOGOLD;
        public const int C_EQUIP_RESPONSE = InterRecEvent.REFRESHEQUIPINT;
        public const int X_C_EQUIP_CHANGE = InterRecEvent.UPDATEQUIPINFO;
        public const int XMD_RES_WASH_INFO_RESULT = InterRecEvent.NOTIFYWASH;
        public const int X_CMD_ONEKEY_STRENGTHEN_RES = InterRecEvent.FAST_STRENGTHEN;
    }

    // MsgDispatch ids for the login check and the title / achievement pushes.
    public static class GE_C_DISPATCH_INTERSOURCE
    {
        public const int X_C_MSG_LOG_MSG = (int)InterMsgType.IMT_CHECK_LOGIN;
        public const int NOTIFY_TITLE_CHANGE = InterRecEvent.NOTIFY_TITLE_CHANGE;
        public const int NOTIFY_TITLE_USED = InterRecEvent.NOTIFY_TITLE_USED;
        public const int NOTIFY_ACHIEVE_CHANGE = InterRecEvent.NOTIFY_ACHIEVE_CHANGE;
    }

    // Ids of the client's own messages; 0x7F00.. are uiToui message types (read through uiMsgFunMap).
    public enum InterMsgType
    {
        IMT_CHECK_LOGIN = InterRecEvent.AUTHENTICATED,
        IM_MSG_NPCTALKWINDOW = InterRecEvent.NPC_TALKWINDOW,
        IMT_CLOSE_NET_TIP = 0x7F01,
        IMT_AUTOHIDE_CHANGE = 0x7F02,
        IM_TYPE_TASKTANSBTN = 0x7F03,
        CountDown = 0x7F04,
        CountDownEnd = 0x7F05,
        IM_MSG_TASK_QUICKPUSH_WINDOW = 0x7F10,
    }

    public enum InterMessageID
    {
        MSG_NPCTALK_WINDOW = InterRecEvent.NPC_TALKWINDOW,
    }

    public enum InterServerMsgType
    {
        SVR_OPEN_WINDOW = InterRecEvent.NPC_TALKWINDOW,
    }

    // windowid of the NPC talk windows the client tests for by name.
    public enum TalkWindowID
    {
        BAIFU_SHOP = 92,
    }

    public enum INTERMSG
    {
        INTER_FUNC_PORATABLE_SHOP = InterRecEvent.UPDATEVCOINSHOP,
    }

    // Chat channel index of the system channel (ChatMessage's message types: 0 main .. 6 system).
    public enum INTERMSGINDEX
    {
        Ststem = 6,
    }

    // DisplayMap.mConnectState values.
    public enum ENMU_CONNECT_STATE
    {
        LOGIN = 1,
        CONNECTING = 2,
    }

    public enum InterConnect
    {
        LOGIN = ENMU_CONNECT_STATE.LOGIN,
    }

    public enum ENMU_MESSAGE_TYPE
    {
        SHOW_SERVER_LIST = 0x7F20,
        GA_SEND_STEP = 0x7F21,
        SOCKET_STATE_ERR_LOG = 0x7F22,
        SHOW_NEW_LOGIN = 0x7F23,
    }

    // Param of INTER_AUTHENTICATED (LoginController.checkLogin).
    public static class LoginState
    {
        public const int LS_OK = 0;
        public const int LS_PHP_CHECK = 1;
        public const int LS_AUTHENTICATE = 2;
        public const int LS_ALREADY_LOGIN = 3;
        public const int LS_DOING_LOGIN = 4;
        public const int LS_OTHER_LOGIN = 5;
        public const int LS_SERVER_FULL = 6;
    }

    // DOLOGIN_*: param of INTER_ENTER_GAME; CHARLIST / CREATEUI: uiToui message types.
    public static class InterLoginEvent
    {
        public const int DOLOGIN_SUCCEES = 0;
        public const int DOLOGIN_FAILED = 1;
        public const int CHARLIST = 0x7F30;
        public const int CREATEUI = 0x7F31;
    }

    public static class InterDefine
    {
        public const int POPUP_WINDOW = (int)InterSource.MsgType.FullShieldFormMsg;
        public const int POPUP_OPEN_WINDOW_TEAM_TASK = 0x7F41;
        public const int POPUP_CLOSE_WINDOW_TEAM_TASK = 0x7F42;
        public const int POPUP_WINDOW_ACTIVITY_VIDEO = 0x7F43;
        public const int POPUP_WINDOW_ATTRIBUTE = 0x7F44;
        public const int POPUP_WINDOW_VIP = 0x7F45;
        public const int OP_OBJECT_CHANGE = 0x7F40;
        public const int ATTRIBUTE = 1;
        public const int PK_MODE_PEACE = 100;
        public const int OBJECT_TYPE_ENEMY = 502;
        public const int GENDER_BOY = 200;
        public const int GENDER_GIRL = 201;
    }

    // One of the server addresses Initializer.GetAllIps() lists.
    public class IpAddr
    {
        public string ip;
        public int port;
    }
}
