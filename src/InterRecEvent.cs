/*
 * Defines the integer codes for events the client receives, as constants with no behaviour. The
 * first part gives each feature its own range, mostly by the second byte: login codes 0 to 8, team
 * 0x01xx, chat 0x0Cxx, map 0x80xx, movement 0x81xx. Some of these values are written in decimal.
 * The part after the UIMsgReceive note gives UI-side names. Most of them are declared from a
 * first-part constant, and a few add the next free code in a range. Every member is a const int,
 * so a name and its alias hold the same number and compare equal.
 */
using UnityEngine;

/// <summary>
/// Holds only public const int fields. A const is copied into the code that uses it at compile
/// time, so changing a number here changes every place that uses that name once it is rebuilt.
/// </summary>
public class InterRecEvent
{
	//登陆相关消息
	public const int CONNECT = 0;
	public const int AUTHENTICATED = 1;
	public const int LIST_CHARACTER = 2;
	public const int ENTER_GAME = 3;
	public const int CHARACTER_LOAD = 4;
	public const int CHARACTER_DELETE = 5;
	public const int CHARACTER_CREATE = 6;
	public const int DISCONNECT = 7;
	
	/// <summary>
	/// VDMLOADOK continues the login range at 8, right after DISCONNECT at 7.
	/// </summary>
	public const int VDMLOADOK		= 8;
	
	//组队
	public const int GROUP_INFO_CHANGE = 0x0100;
	/// <summary>
	/// The team codes 0x0100 to 0x0103 are all reused in the alias part as UPDATE_TEAMINFO,
	/// UPDATE_TEAMSTAFF, UPDATE_TEAMREQ and UPDATE_TEAMINVITE.
	/// </summary>
	public const int GROUP_INFO_STATE  = 0x0101;
	public const int JOIN_GROUP_TO_LEADER = 0x0102;
	public const int INVITE_GROUP_TO_MEMBER = 0x0103;

	//玩法信息相关
	public const int LIST_RES_FRIEND_FRESH = 0x0200;

	//角色属性时间信息相关
	public const int UPDATE_ROLEDATE = 0x0300; //00000300
	/// <summary>
	/// UPDATE_ATTRIBUTE is 0x0301. EXP_ADD and UPDATE_OTHERPOWER in the alias part take 0x0302 and
	/// 0x0303 of this range.
	/// </summary>
	public const int UPDATE_ATTRIBUTE = 0x0301;

	//物品信息
	public const int ITEM_CHANGE = 0x0400; // 00000400
	/// <summary>
	/// SLOT_ADD is 0x0402. No constant here holds 0x0401.
	/// </summary>
	public const int SLOT_ADD = 0x0402;// 00000402

	//功能开放信息
	public const int NEW_FUNCTION = 0x0500;

    //帮會相关
    public const int LIST_GUILD = 0x0600;
    public const int GET_GUILD_INFO = 0x0601;
    public const int LIST_GUILD_MEMBER = 0x0602;
    public const int GUILD_INFO = 0x0603;
    public const int GUILD_LEVEL = 0x0604;
    /// <summary>
    /// FIND_ROAD_GOTO opens the 0x08xx range, although it sits under the guild heading. The guild
    /// list and info codes above stay in 0x06xx.
    /// </summary>
    public const int FIND_ROAD_GOTO = 0x00000800;
    public const int NOTIFY_GUILD_SHOP = 0x00000801;
    public const int LIST_CHART_INFO = 0x00000802;
    public const int NOTIFY_GUILD_SHOP_UPDATE= 0x00000803;
    public const int TREASURE_DEPOT_UPDATE = 0x00000804;
    public const int TREASURE_FIND_NEWS = 0x00000805;
    public const int TREASURE_CHANGE = 0x00000806;
    public const int TREASURE_SECRET_PARAM = 0x00000807;
    public const int TREASURE_SECRET_RESULT = 0x00000808;
    public const int TREASURE_SECRET_TYPE = 0x00000809;
    /// <summary>
    /// 0x0810 is 2064, not the step after 0x0809 (2057). The values 0x080A to 0x080F are held by no
    /// constant here. GUILD_SKILL_REFRESH in the alias part carries this same value.
    /// </summary>
    public const int GUILD_SHOP_UPDATE = 0x00000810;


	// Vip 相关
	public const int NOTIFY_VIP_INFO = 0x0700;
	public const int NOTIFY_IF_VIP = 0x0701;
	public const int NOTIFY_VIPDRAW_STATUS = 0x0702;
	public const int NOTIFY_HAVE_VIP_PROPS = 0x0703;
	public const int NOTIFY_VIP_CHANGE = 0x0704;

    //聊天相關
    public const int WORLD_CHAT = 0x00000C00;         //世界聊天
    public const int PRIVATE_CHAT = 0x00000C01;       //私聊
    public const int COMMON_CHAT = 0x00000C02;       //普通聊天
    public const int TEAM_CHAT = 0x00000C03;         //队伍聊天
    public const int GUILD_CHAT = 0x00000C04;        //帮会聊天
    public const int BUGLE_CHAT = 0x00000C05;        //喇叭
    public const int SYSTEM_CHAT = 0x00000C07;       //系统聊天频道
    /// <summary>
    /// ALERT_NOTIFY is 0x0C06, although it is declared after SYSTEM_CHAT at 0x0C07. The order of
    /// declaration does not change any value.
    /// </summary>
    public const int ALERT_NOTIFY = 0x00000C06;
    public const int TIPS_CHAT = 0x00000C08;       //TIPES聊天
    public const int MONEY_MESS = 0x00000C09;       //money
    /// <summary>
    /// SKILLACTIVE is 0x0C10 (3088), not 0x0C0A. CHANNEL_ADD_EXP and CHAT_C2S in the alias part
    /// take 0x0C0A and 0x0C0B, and CHANNEL_ADD_MANA repeats this value.
    /// </summary>
    public const int SKILLACTIVE = 0x00000C10;      //skill激活

    //npc  相關信息
    public const int NPC_TALKWINDOW = 0x00000D00;
    public const int ITEM_TALK = 0x00000D01;
    public const int PLAYER_TALK = 0x00000D02;

    //煉金打磨緩存
    public const int COMPOUNDGEMSUCEFF = 34048;
    /// <summary>
    /// This block is written in decimal. 34048 is 0x8500 and 34049 is 0x8501. NOGOLD at 34051 is
    /// 0x8503, so 0x8502 is unused. REFRESHEQUIPINT through FAST_STRENGTHEN run from 0x8504 to
    /// 0x8507.
    /// </summary>
    public const int POLISHEDRESULT = 34049;
    public const int NOGOLD = 34051;
    public const int REFRESHEQUIPINT = 34052;
    public const int UPDATEQUIPINFO = 34053;
    public const int NOTIFYWASH = 34054;
    public const int FAST_STRENGTHEN = 34055;


    //圖 在此不再出現
    public const int MAP_ENTER = 0x00008000;
    public const int MAP_MEET = 0x00008001;
    public const int MAP_SAFEAREA = 0x00008002;
    public const int MAP_CONN = 0x00008003;
    public const int MAP_BYE = 0x00008004;
    public const int MAP_LEAVE = 0x00008005;
    /// <summary>
    /// These decimal values continue the map range. 32774, 32775 and 32776 are 0x8006, 0x8007 and
    /// 0x8008, right after MAP_LEAVE. ANSWER_TIPS in the alias part takes 0x8009.
    /// </summary>
    public const int FB_COUNT_DOWN = 32774; // 主角倒数
    public const int Call_BLACK_BOARD_NOTIFY = 32775; //公告
    public const int ZHUANSHENGSUCCESS=32776;//转职进化成功


    //人物相关運動
    public const int PLAYER_WALK = 0x00008100;
    public const int PLAYER_RUN = 0x00008101;
    public const int PLAYER_ATTACK = 0x00008102;
    public const int PLAYER_RUN_RES = 0x00008103;
    public const int PLAYER_SLOW_WALK = 0x00008104;
    public const int PLAYER_GOTO_END = 0x00008105;
    public const int PLAYER_DIE = 0x00008106;
    public const int HPMP_CHANGE = 0x00008107;
    public const int PLAYER_TURN = 0x00008108;
    public const int PLAY_EFFECT = 0x00008109;
    /// <summary>
    /// 33040 is 0x8110, which sits inside the 0x81xx movement range between PLAY_EFFECT (0x8109)
    /// and PLAYER_INJURY (0x8111).
    /// </summary>
    public const int PLAYER_TITLE = 33040;
    public const int PLAYER_INJURY = 0x00008111;
    public const int PLAYER_BUFF = 0x00008112;
    public const int RELIVE_NOTIFY = 0x00008113;
    public const int PLAYER_CHANGE = 0x00008114;
    public const int PKSTATE_CHANGE = 0x00008115;
    public const int ATTACK_MODE_RES = 0x00008116;
    public const int USESKILL_EX = 0x00008117;
    public const int RSE_SKILL = 0x00008118;
    public const int NAME_ADD = 0x00008119;
    /// <summary>
    /// From here the range goes on with hex letters, 0x811A to 0x811C. USE_SKILL in the alias part
    /// takes 0x811D.
    /// </summary>
    public const int NPC_NAME_CHANGE = 0x0000811A;
    public const int SLAVE_DIE = 0x0000811B;
    public const int PLAYER_ADD_INFO = 0x0000811C;

    //任務  相关信息
    public const int TASK_DESP = 0x00008200;
    public const int TASK_CHANGE = 0x00008201;

	
    //NPC相关
	public const int TASK_FARCE_MOVE = 33282;
	/// <summary>
	/// TASK_FARCE_MOVE's 33282 is 0x8202. So it and NPC_SHOW_FLAGS (0x8203) continue the 0x82xx
	/// task range, even though they sit under the NPC heading. NPC_TALK opens 0x83xx.
	/// </summary>
	public const int NPC_SHOW_FLAGS = 0x00008203;
	public const int NPC_TALK = 0x00008300;

    /// <summary>
    /// 33792 and 33793 are 0x8400 and 0x8401, a range of their own.
    /// </summary>
    public const int XFHD_ACTIVITY_GET_CONTENT = 33792; //获取春风化雨的内容
    public const int XFHD_ACTIVITY_GET_TITLE = 33793;   //春风化雨的领取

    //交易
    public const int TRADE_INVITE = 0x00000A00;
    public const int TRADE_INFO = 0x00000A01;
    //PK
    public const int INFO_PLAYER = 0x00000E00;

    public const int NPCSHOP = 0x00000B00;
    public const int OPENNPCSHOP = 0x00000B01;
    public const int OPENGUIPANEL = 0x00000F00;
    public const int ACTIVITY = 0x00001000;
    /// <summary>
    /// The activity range uses 0x1000 to 0x1005 here. The alias part continues it with ACTIVE_RANK
    /// through UPDATE_ACTIVITY at 0x1006 to 0x100C.
    /// </summary>
    public const int ACTIVITYFLAG = 0x00001001;
    public const int COUNTDOWN = 0x00001002;
    public const int SHOWGIFTLIST = 0x00001003;
    public const int ITEMDESP = 0x00001004;
    public const int HIGHFOCUS = 0x00001005;
    public const int ACTIVITY_LEVEL = 0x00000900;
    public const int EVERY_DAY_WINDOWN = 0x00001100;
    public const int SESSION_CLOSED = 0x00001200;
    public const int CHINALIMIT = 0x00001300;
    public const int MAIPLAYER_POSITION = 0x00001400;
    /// <summary>
    /// The CHAT_RES codes use 0x1500 to 0x1505, a range apart from the 0x0Cxx chat channel codes.
    /// </summary>
    public const int CHAT_RES_NORMAL = 0x00001500;  //MESG_TYPE_NORMAL
    public const int CHAT_RES_WORLD = 0x00001501; // MESG_TYPE_WORLD
    public const int CHAT_RES_GROUP = 0x00001502; // MESG_TYPE_GROUP
    public const int CHAT_RES_GUILD = 0x00001503;  // MESG_TYPE_GUILD
    public const int CHAT_RES_PRIVATE = 0x00001504;// MESG_TYPE_PRIVATE
    public const int CHAT_RES_TRUMPET = 0x00001505; //MESG_TYPE_TRUMPET

    public const int GETALLEMAIL = 0x00001600;     // 获取邮件列表
    public const int GETEMAILTITLE = 0x00001601; // 获取邮箱内部的邮件列表标题
    public const int GETEMAILDATA = 0x00001602;    // 获取邮件内容
    public const int ADDEMAIL = 0x00001603;          // 新增邮件
    public const int DELETEEMAIL = 0x00001604;    // 删除邮件
    public const int GETEMAILITEM = 0x00001605;    // 邮件上获取全部物品

    //  battle --
    public const int OPERATORMOUNT = 0x00001700;    // 坐骑
    public const int MOUNTCHANGE = 0x00001701;
    public const int UPDATEVCOINSHOP = 0x00001800;
    public const int UPDATESKILLTIPS = 0x00001900;

    /// <summary>
    /// UPDATE_RANK_INNER is 0x1901 and shares the 0x19xx range with UPDATESKILLTIPS (0x1900).
    /// </summary>
    public const int UPDATE_RANK_INNER = 0x00001901;  // 排名

	/// <summary>
	/// Decimal 6402 to 6406 are 0x1902 to 0x1906, so these continue the 0x19xx range after
	/// UPDATE_RANK_INNER.
	/// </summary>
	public const int EMAIL_CHANGE_PACK = 6402;		// 邮件列表信息变化
	public const int NOTIFY_TITLE_CHANGE = 6403;	// 称号变化消息推送
	public const int NOTIFY_TITLE_USED = 6404;		// 称号使用消息推送
	public const int NOTIFY_ACHIEVE_CHANGE = 6405;	// 成就变化消息推送
    public const int APPLY_GUILD_CHANGE = 6406;


    /// <summary>
    /// 34934 and 34935 are 0x8876 and 0x8877. 34944 and 34945 are 0x8880 and 0x8881.
    /// </summary>
    public const int AttackBuff = 34934;
    public const int DefenceBuff = 34935;
    public const int KillPepole = 34944;
    public const int BeKill = 34945;



    //UIMsgReceive 队列消息 (BasicRecver 以 GE_C_DISPATCH_MSGNET 发送)
    public const int INITINFO = CONNECT;
    public const int CONNECT_SUCCEES = LIST_CHARACTER;
    public const int ENTER_GAME_END = ENTER_GAME;
    public const int DELETE_CHARACTER_SUCCEES = CHARACTER_DELETE;
    public const int CREATE_CHARACTER_SUCCEES = CHARACTER_CREATE;
    /// <summary>
    /// CHINA_LIMIT and CHINALIMIT differ only by the underscore. Both hold 0x1300.
    /// </summary>
    public const int CHINA_LIMIT = CHINALIMIT;
    public const int VIP_TIMELIMIT = NOTIFY_VIP_INFO;
    public const int VIP_HAPPYTIME = NOTIFY_IF_VIP;
    public const int VIP_DRAWSTATUS = NOTIFY_VIPDRAW_STATUS;
    public const int VIP_CHANGELISTENER = NOTIFY_HAVE_VIP_PROPS;
    public const int VIP_REFRESH = NOTIFY_VIP_CHANGE;
    /// <summary>
    /// The two rank names come from different ranges. UPDATE_RANK is LIST_CHART_INFO (0x0802), and
    /// RANK_BROAD_GET_MINE is UPDATE_RANK_INNER (0x1901).
    /// </summary>
    public const int UPDATE_RANK = LIST_CHART_INFO;
    public const int RANK_BROAD_GET_MINE = UPDATE_RANK_INNER;
    public const int UPDATE_FRIEND = LIST_RES_FRIEND_FRESH;
    public const int UPDATE_TEAMINFO = GROUP_INFO_CHANGE;
    public const int UPDATE_TEAMSTAFF = GROUP_INFO_STATE;
    public const int UPDATE_TEAMREQ = JOIN_GROUP_TO_LEADER;
    public const int UPDATE_TEAMINVITE = INVITE_GROUP_TO_MEMBER;
    public const int UPDATE_GUILDNORMLIST = LIST_GUILD;
    public const int UPDATE_GUILDMINE = GET_GUILD_INFO;
    public const int UPDATE_GUILDMEMBERLIST = LIST_GUILD_MEMBER;
    public const int UPDATE_MYGUILDINFO = GUILD_INFO;
    public const int LOAD_GUILD_STORE = NOTIFY_GUILD_SHOP;
    public const int UPDATE_GUILD_STORE = NOTIFY_GUILD_SHOP_UPDATE;
    public const int GUILD_SKILL_REFRESH = GUILD_SHOP_UPDATE;
    // UIMsgReceive shows WORLD_MSG on the common channel (1), PRIVATE_MSG on the world channel (4), CHAT_MAIN as a private line (0)
    public const int WORLD_MSG = COMMON_CHAT;
    /// <summary>
    /// As declared, PRIVATE_MSG holds 0x0C00 and WORLD_MSG holds 0x0C02.
    /// </summary>
    public const int PRIVATE_MSG = WORLD_CHAT;
    public const int CHAT_MAIN = PRIVATE_CHAT;
    public const int TEAM_MSG = TEAM_CHAT;
    public const int GUILD_MSG = GUILD_CHAT;
    public const int PUB_MSG = BUGLE_CHAT;
    public const int SYSTEM_MSG = SYSTEM_CHAT;
    public const int BLINK_MSG = TIPS_CHAT;
    public const int CHANNEL_COST_MONEY = MONEY_MESS;
    /// <summary>
    /// CHANNEL_ADD_EXP and CHAT_C2S are new codes, 0x0C0A and 0x0C0B, that no first-part name
    /// holds.
    /// </summary>
    public const int CHANNEL_ADD_EXP = 0x00000C0A;
    public const int CHAT_C2S = 0x00000C0B;
    public const int CHANNEL_ADD_MANA = SKILLACTIVE;
    public const int ANSWER = NPC_TALKWINDOW;
    public const int CHECKPLAYER = PLAYER_TALK;
    public const int OPEN_GUI_PANEL = OPENGUIPANEL;
    /// <summary>
    /// ALLOW_OPEN_WINDOWS is a new code, 0x0F01, next to OPENGUIPANEL at 0x0F00.
    /// </summary>
    public const int ALLOW_OPEN_WINDOWS = 0x00000F01;
    public const int ACTIVE_OPEN = ACTIVITY;
    public const int ACTIVE_DISPOSE = ACTIVITYFLAG;
    public const int ACTIVE_FB_TIPS_JOIN = COUNTDOWN;
    /// <summary>
    /// ACTIVE_RANK through UPDATE_ACTIVITY are new codes, 0x1006 to 0x100C, that follow HIGHFOCUS
    /// (0x1005).
    /// </summary>
    public const int ACTIVE_RANK = 0x00001006;
    public const int ACTIVITY_SORT = 0x00001007;
    public const int DISPOSE_ACTIVITY = 0x00001008;
    public const int DISPOSE_ACTIVITYNUM = 0x00001009;
    public const int DISPOSE_TOASTONE = 0x0000100A;
    public const int DISPOSE_TOASTTWO = 0x0000100B;
    public const int UPDATE_ACTIVITY = 0x0000100C;
    public const int PUPUPWINDOW = EVERY_DAY_WINDOWN;
    public const int ACTIVITY_LEVEL_CHANGE = ACTIVITY_LEVEL;
    public const int FUNCTION_LEVEL = NEW_FUNCTION;
    public const int LOADMAIL = GETALLEMAIL;
    public const int MAILTITLE = GETEMAILTITLE;
    public const int MAILCONTENT = GETEMAILDATA;
    public const int NEWMAIL = ADDEMAIL;
    public const int DELETEMAIL = DELETEEMAIL;
    public const int LINGQUMAIL = GETEMAILITEM;
    public const int UPDATE_MYITEM = ITEM_CHANGE;
    public const int UPDATE_MYPOWER = UPDATE_ATTRIBUTE;
    /// <summary>
    /// EXP_ADD and UPDATE_OTHERPOWER are new codes, 0x0302 and 0x0303, in the attribute range.
    /// </summary>
    public const int EXP_ADD = 0x00000302;
    public const int UPDATE_OTHERPOWER = 0x00000303;
    /// <summary>
    /// SELECT_INPUT_NUM shares POLISHEDRESULT's 34049 (0x8501).
    /// </summary>
    public const int SELECT_INPUT_NUM = POLISHEDRESULT;
    public const int RECEIVE_SELECT_TRADE = TRADE_INVITE;
    public const int TRADE_CHANGE = TRADE_INFO;
    public const int STORE_OPEN = OPENNPCSHOP;
    public const int START_MANUAL_TASK = TASK_CHANGE;
    public const int TRIGGER_NPC_TALK = NPC_TALK;
    public const int NAME_DEFINE_ADD = NAME_ADD;
    /// <summary>
    /// ANSWERTIME_UPDATE carries 32775 (0x8007). ANSWER_TIPS next is a new code, 0x8009.
    /// </summary>
    public const int ANSWERTIME_UPDATE = Call_BLACK_BOARD_NOTIFY;
    public const int ANSWER_TIPS = 0x00008009;
    /// <summary>
    /// USE_SKILL is a new code, 0x811D, right after PLAYER_ADD_INFO (0x811C).
    /// </summary>
    public const int USE_SKILL = 0x0000811D;
}
