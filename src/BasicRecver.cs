/*
 * Relays events raised by the network client layer, InterClientEvent, to the rest of the game
 * client. OnEnable attaches one handler per event and OnDisable detaches the same set, so the
 * relay is live only while this component is enabled. Each forwarding handler wraps the event
 * payload unchanged in a new InterSource.Msgparam tagged with an integer message type. It then
 * hands that message to the UI receiver, to the game-logic receiver, to the MsgDispatch broadcast,
 * or to a combination of them. Nearly every handler reads the two receiver fields, so both must be
 * assigned before the first event arrives.
 */
using UnityEngine;
using InterMsg;
using AFEngine;

/// <summary>
/// Keeps no per-message state. A handler reads only the receiver references, builds a message and
/// passes it on, so the receivers are called in the same order the client layer raises its events.
/// Unity calls OnEnable, OnDisable and OnApplicationQuit on this MonoBehaviour; nothing in the
/// class calls them itself.
/// </summary>
public class BasicRecver: MonoBehaviour 
{
    //以下解析要进行消息转发机制//
    //需要获得UI和逻辑引擎的消息响应函数
    public UIMsgReceive uiMsgRec = null;
    /// <summary>
    /// Target of every handler that calls interTogame, such as movement, combat and map entry. It
    /// starts null and no handler checks it, so an event routed to the game side before it is
    /// assigned throws NullReferenceException inside the event invocation. uiMsgRec on the line
    /// above has the same requirement for every handler that calls interToui, including the
    /// MsgInterToUI helper.
    /// </summary>
    public GameMsgReceive gameMsgRec = null;

    #region 防沉迷

    public bool mChinaLimitAlert1H = false;

    public bool mChinaLimitAlert2H = false;

    public bool mChinaLimitAlert255H = false;

    public bool mChinaLimitAlert3H = false;

    public bool mChinaLimitAlert35H = false;

    public bool mChinaLimitAlert4H = false;

    public bool mChinaLimitAlert45H = false;

    public bool mChinaLimitAlert5H = false;

    /// 防沉迷踢线定时器
    public System.Threading.Timer mChinaLimitQuit = null;

    // 防沉迷踢线定时器
    public System.Threading.Timer mChinaLimitTimer = null;
    #endregion

    //是否是第一次地图信息
    public bool mFirstLevelInfo = true;

    public bool mFirstChinaLimit = true;
   
	
	/// <summary>
	/// Removes each handler that OnEnable added, one -= for every +=, from the same static
	/// InterClientEvent events. Without these removals the static events would keep a reference to
	/// this component after it is disabled and would go on calling its handlers. OnEnable also runs
	/// again on every re-enable, so a missing removal would make that handler run twice per event.
	/// When adding a new event, add the matching pair to both methods.
	/// </summary>
	void OnDisable ()
	{
        // Delegate removal does not depend on order. The list follows OnEnable, except that DEBUG,
        // which OnEnable attaches first, is removed further down among the later events.
        InterClientEvent.INTER_APPLY_GUILD_CHANGE -= (Process_INTER_APPLY_GUILD_CHANGE);
        InterClientEvent.INTER_NOTIFY_DISCONNECT -= (Process_DISCONNECT);
        InterClientEvent.INTER_NOTIFY_CONNECT -= (Process_CONNECT);
        InterClientEvent.INTER_AUTHENTICATED -= (Process__AUTHENTICATED);
        InterClientEvent.INTER_NOTIFY_ACHIEVE_CHANGE -= (Process_NOTIFY_ACHIEVE_CHANGE);
        InterClientEvent.INTER_NOTIFY_TITLE_CHANGE -= (Process_NOTIFY_TITLE_CHANGE);
        InterClientEvent.INTER_NOTIFY_TITLE_USED -= (Process_NOTIFY_TITLE_USED);
        InterClientEvent.INTER_ERROR -= (Process_ERROR);
        InterClientEvent.INTER_ENTER_GAME -= (Process_ENTER_GAME);
        InterClientEvent.INTER_LIST_CHARACTER -= (Process_LIST_CHARACTER);
        InterClientEvent.INTER_CREATE_CHARACTER -= (Process_CREATE_CHARACTER);
        InterClientEvent.INTER_DELETE_CHARACTER -= (Process_DELETE_CHARACTER);
        InterClientEvent.INTER_CHARACTER_LOAD -= (Process_CHARACTER_LOAD);

        // From here to the end of the method the removals follow the subscriptions in OnEnable
        // line for line. This keeps a side-by-side check of the two lists straightforward.
        InterClientEvent.INTER_MAP_ENTER -= (Process_MAP_ENTER);
        InterClientEvent.INTER_MAP_LEAVE -= (Process_MAP_LEAVE);
        InterClientEvent.INTER_MAP_MEET -= (Process_MAP_MEET);
        InterClientEvent.INTER_MAP_BYE -= (Process_MAP_BYE);
        InterClientEvent.INTER_MAP_CHAT -= (Process_MAP_CHAT);
        InterClientEvent.INTER_WALK -= (Process_WALK);
        InterClientEvent.INTER_SLOW_WALK -= (Process_SLOW_WALK);
        InterClientEvent.INTER_WALK_RES -= (Process_WALK_RES);
        InterClientEvent.INTER_RUN -= (Process_RUN);
        InterClientEvent.INTER_RUN_RES -= (Process_RUN_RES);
        InterClientEvent.INTER_TURN -= (Process_TURN);
        InterClientEvent.INTER_NPC_TALK -= (Process_NPC_TALK);
        InterClientEvent.INTER_PLAYER_TALK -= (Process_PLAYER_TALK);
        InterClientEvent.INTER_NPC_TALKWINDOW -= (Process_NPC_TALKWINDOW);
        InterClientEvent.INTER_PLAYER_TITLE -= (Process_PLAYER_TITLE);
        InterClientEvent.INTER_NPC_NAME -= (Process_NPC_NAME);
        InterClientEvent.INTER_NPC_SHOP -= (Process_NPC_SHOP);
        InterClientEvent.INTER_ATTACK -= (Process_ATTACK);
        InterClientEvent.INTER_INJURY -= (Process_INJURY);
        InterClientEvent.INTER_DIE -= (Process_DIE);
        InterClientEvent.INTER_ITEM_CHANGE -= (Process_ITEM_CHANGE);
        InterClientEvent.INTER_CONSIGN_ITEM_CHANGE -= (Process_CONSIGN_ITEM_CHANGE);
        InterClientEvent.INTER_CONSIGN_ITEM_STATUS_CHANGE -= (Process_CONSIGN_ITEM_STATUS_CHANGE);
        InterClientEvent.INTER_CONSIGN_BUY_ITEM_CHANGE -= (Process_CONSIGN_BUY_ITEM_CHANGE);
        InterClientEvent.INTER_PLAYER_CHANGE -= (Process_PLAYER_CHANGE);
        InterClientEvent.INTER_SKILL_CHANGE -= (Process_SKILL_CHANGE);
        InterClientEvent.INTER_USE_SKILL -= (Process_USE_SKILL);
        InterClientEvent.INTER_RSE_SKILL -= (Process_RSE_SKILL);
        InterClientEvent.INTER_ATTRIBUTE_CHANGE -= (Process_ATTRIBUTE_CHANGE);
        InterClientEvent.INTER_REBORNATTRIBUTE_CHANGE -= (Process_REBORNATTRIBUTE_CHANGE);
        InterClientEvent.INTER_GAMEMONEY_CHANGE -= (Process_GAMEMONEY_CHANGE);
        InterClientEvent.INTER_NPC_BUY -= (Process_NPC_BUY);
        InterClientEvent.INTER_HPMP_CHANGE -= (Process_HPMP_CHANGE);
        InterClientEvent.INTER_TASK_CHANGE -= (Process_TASK_CHANGE);
        InterClientEvent.INTER_EXP_CHANGE -= (Process_EXP_CHANGE);
        InterClientEvent.INTER_LEVEL_CHANGE -= (Process_LEVEL_CHANGE);
        InterClientEvent.INTER_FORCE_MOVE -= (Process_FORCE_MOVE);
        InterClientEvent.INTER_LOAD_SHORTCUT -= (Process_LOAD_SHORTCUT);
        InterClientEvent.INTER_LOAD_PLAYSETTING -= (Process_LOAD_PLAYSETTING);
        InterClientEvent.INTER_GUILD_INFO -= (Process_GUILD_INFO);
        InterClientEvent.INTER_LIST_GUILD -= (Process_LIST_GUILD);
        // Here the event and handler names differ. INTER_NOTIFY_GUILD_LEVEL is paired with
        // Process_GUILD_LEVEL, and OnEnable must use the same pairing, or the -= removes nothing
        // and the subscription stays.
        InterClientEvent.INTER_NOTIFY_GUILD_LEVEL -= (Process_GUILD_LEVEL);
        InterClientEvent.INTER_GET_GUILD_INFO -= (Process_GET_GUILD_INFO);
        InterClientEvent.INTER_LIST_GUILD_MEMBER -= (Process_LIST_GUILD_MEMBER);
        InterClientEvent.INTER_LIST_GUILD_ENEMY -= (Process_LIST_GUILD_ENEMY);
        InterClientEvent.INTER_LIST_GUILD_FRIEND -= (Process_LIST_GUILD_FRIEND);

        InterClientEvent.INTER_NOTIFY_GUILD_SHOP -= (Process_NOTIFY_GUILD_SHOP);

        InterClientEvent.INTER_NOTIFY_GUILD_SHOP_UPDATE -= (Process_NOTIFY_GUILD_SHOP_UPDATE);
        InterClientEvent.INTER_PRIVATE_CHAT -= (Process_PRIVATE_CHAT);
        InterClientEvent.INTER_GUILD_CHAT -= (Process_GUILD_CHAT);
        InterClientEvent.INTER_HORN_CHAT -= (Process_HORN_CHAT);
        InterClientEvent.INTER_GHOST_GUILD_INFO -= (Process_GHOST_GUILD_INFO);
        InterClientEvent.INTER_GHOST_MODE_NOTIFY -= (Process_GHOST_MODE_NOTIFY);
        InterClientEvent.INTER_ALERT_NOTIFY -= (Process_ALERT_NOTIFY);
        InterClientEvent.INTER_RELIVE_NOTIFY -= (Process_RELIVE_NOTIFY);
        InterClientEvent.INTER_CHANGE_ATTACK_MODE_RES -= (Process_CHANGE_ATTACK_MODE_RES);
        InterClientEvent.INTER_GROUP_INFO -= (Process_GROUP_INFO);
        InterClientEvent.INTER_YOUKE_SESSIONID -= (Process_YOUKE_SESSIONID);
        InterClientEvent.INTER_MAP_CONN -= (Process_MAP_CONN);
        InterClientEvent.INTER_MAP_SAFEAREA -= (Process_MAP_SAFEAREA);
        InterClientEvent.INTER_TASK_DESP -= (Process_TASK_DESP);
        InterClientEvent.INTER_NPC_SHOW_FLAGS -= (Process_NPC_SHOW_FLAGS);
        InterClientEvent.INTER_INFO_PLAYER -= (Process_INFO_PLAYER);
        InterClientEvent.INTER_JOIN_GROUP_TO_LEADER -= (Process_JOIN_GROUP_TO_LEADER);
        InterClientEvent.INTER_INVITE_GROUP_TO_MEMBER -= (Process_INVITE_GROUP_TO_MEMBER);
        InterClientEvent.INTER_GROUP_INFO_CHANGE -= (Process_GROUP_INFO_CHANGE);
        InterClientEvent.INTER_GROUP_STATE -= (Process_GROUP_STATE);
        InterClientEvent.INTER_FIND_ROAD_GOTO -= (Process_FIND_ROAD_GOTO);
        InterClientEvent.INTER_GROUP_CHAT -= (Process_GROUP_CHAT);
        InterClientEvent.INTER_NORMAL_CHAT -= (Process_NORMAL_CHAT);
        InterClientEvent.INTER_RES_USE_SKILL -= (Process_RES_USE_SKILL);
        InterClientEvent.INTER_TRADE_INVITE -= (Process_TRADE_INVITE);
        InterClientEvent.INTER_TRADE_INFO -= (Process_TRADE_INFO);
        InterClientEvent.INTER_MOVE_RES_TIME_OUT -= (Process_MOVE_RES_TIME_OUT);
        InterClientEvent.INTER_PKSTATE_CHANGE -= (Process_PKSTATE_CHANGE);
        InterClientEvent.INTER_MONSTER_ADD_INFO -= (Process_MONSTER_ADD_INFO);
        InterClientEvent.INTER_ITEM_TALK -= (Process_ITEM_TALK);
        InterClientEvent.INTER_STATUS_CHANGE -= (Process_STATUS_CHANGE);
        InterClientEvent.INTER_COUNT_DOWN -= (Process_COUNT_DOWN);
        InterClientEvent.INTER_FB_COUNT_DOWN -= (Process_FB_COUNT_DOWN);
        InterClientEvent.INTER_ENABLE_WINDOW -= (Process_ENABLE_WINDOW);
        InterClientEvent.INTER_PLAY_EFFECT -= (Process_PLAY_EFFECT);
        InterClientEvent.INTER_USESKILL_EX -= (Process_USESKILL_EX);
        InterClientEvent.INTER_PLAYER_ADD_INFO -= (Process_PLAYER_ADD_INFO);
        InterClientEvent.INTER_WORLD_CHAT -= (Process_WORLD_CHAT);
        InterClientEvent.INTER_SESSION_CLOSED -= (Process_SESSION_CLOSED);
        InterClientEvent.INTER_WAR_INFO -= (Process_WAR_INFO);
        InterClientEvent.INTER_SLOT_ADD -= (Process_SLOT_ADD);
        InterClientEvent.INTER_RES_MERGE_STEEL -= (Process_RES_MERGE_STEEL);
        InterClientEvent.INTER_RES_UPGRADE_EQUIP -= (Process_RES_UPGRADE_EQUIP);
        InterClientEvent.INTER_RES_EQUIP_CLEAN -= (Process_RES_EQUIP_CLEAN);
        InterClientEvent.INTER_NAME_ADD -= (Process_NAME_ADD);
        InterClientEvent.INTER_NOTIFY_GUI_SHOW_TAG -= (Process_NOTIFY_GUI_SHOW_TAG);
        InterClientEvent.INTER_SET_MODEL -= (Process_SET_MODEL);
        InterClientEvent.INTER_CHINA_LIMIT_LV -= (Process_CHINA_LIMIT_LV);
        InterClientEvent.INTER_SIGN_TIME -= (Process_SIGN_TIME);
        InterClientEvent.INTER_MONSTER_CHAT -= (Process_MONSTER_CHAT);
        InterClientEvent.INTER_UPDATE_TICKET -= (Process_UPDATE_TICKET);
        InterClientEvent.INTER_MAP_OPTION -= (Process_MAP_OPTION);
        InterClientEvent.INTER_TEAM_INFO -= (Process_TEAM_INFO);
        InterClientEvent.INTER_CHART_INFO -= (Process_CHART_INFO);
        InterClientEvent.INTER_CONSIGN_BUY_INFO -= (Process_CONSIGN_BUY_INFO);
        InterClientEvent.INTER_RES_INFO_ITEM_EXCHANGE -= (Process_RES_INFO_ITEM_EXCHANGE);
        InterClientEvent.INTER_RES_ITEM_EXCHANGE -= (Process_RES_ITEM_EXCHANGE);
        InterClientEvent.INTER_PROSPERITY_CHANGE -= (Process_PROSPERITY_CHANGE);
        InterClientEvent.INTER_NOTIFY_ITEM_DESP -= (Process_NOTIFY_ITEM_DESP);
        InterClientEvent.INTER_RES_MAP_CHAT -= (Process_RES_MAP_CHAT);
        InterClientEvent.INTER_RES_NORMAL_CHAT -= (Process_RES_NORMAL_CHAT);
        InterClientEvent.INTER_RES_WORLD_CHAT -= (Process_RES_WORLD_CHAT);
        InterClientEvent.INTER_RES_UPGRADE_NOGOLD -= (Process_RES_UPGRADE_NOGOLD);
        InterClientEvent.INTER_RES_PRIVATE_CHAT -= (Process_RES_PRIVATE_CHAT);
        InterClientEvent.INTER_RES_GROUP_CHAT -= (Process_RES_GROUP_CHAT);
        InterClientEvent.INTER_RES_GUILD_CHAT -= (Process_RES_GUILD_CHAT);
        InterClientEvent.INTER_RES_HORN_CHAT -= (Process_RES_HORN_CHAT);
        InterClientEvent.INTER_NOTIFY_GUI_OPEN_PANEL -= (Process_NOTIFY_GUI_OPEN_PANEL);
        InterClientEvent.INTER_RES_FRIEND_FRESH -= (Process_RES_FRIEND_FRESH);
        InterClientEvent.INTER_BLACK_BOARD_NOTIFY -= (Process_BLACK_BOARD_NOTIFY);

        InterClientEvent.INTER_RES_EXCHANGE_UPGRADE -= (Process_RES_EXCHANGE_UPGRADE);
        InterClientEvent.INTER_RES_RERANDADD -= (Process_RES_RERANDADD);
        InterClientEvent.INTER_RES_CLEAN -= (Process_RES_CLEAN);
        InterClientEvent.INTER_RES_PROTECT_ITEM -= (Process_RES_PROTECT_ITEM);
        InterClientEvent.INTER_NOTIFY_HIGH_FOCUS -= (Process_NOTIFY_HIGH_FOCUS);
        InterClientEvent.INTER_GUI_SHOW_MERGE_EQUIP -= (Process_GUI_SHOW_MERGE_EQUIP);
        InterClientEvent.INTER_NOTIFY_LIST_TALK_LIST -= (Process_NOTIFY_LIST_TALK_LIST);
        InterClientEvent.INTER_NOTIFY_LIST_TALK_CONTENT -= (Process_NOTIFY_LIST_TALK_CONTENT);
        InterClientEvent.INTER_NOTIFY_LIST_TALK_TITLE -= (Process_NOTIFY_LIST_TALK_TITLE);
        InterClientEvent.INTER_NOTIFY_ACHIEVE_DONE -= (Process_NOTIFY_ACHIEVE_DONE);
        InterClientEvent.INTER_NOTIFY_VIP_INFO -= (Process_NOTIFY_VIP_INFO);
        InterClientEvent.INTER_NOTIFY_IF_VIP -= (Process_NOTIFY_IF_VIP);
        InterClientEvent.INTER_NOTIFY_VIPDRAW_STATUS -= (Process_NOTIFY_VIPDRAW_STATUS);
        InterClientEvent.INTER_NOTIFY_HAVE_VIP_PROPS -= (Process_NOTIFY_HAVE_VIP_PROPS);
        InterClientEvent.INTER_NOTIFY_ONEWORLD_DIRECTFLY -= (Process_NOTIFY_ONEWORLD_DIRECTFLY);
        InterClientEvent.INTER_NOTIFY_SHOW_ICON -= (Process_NOTIFY_SHOW_ICON);
        InterClientEvent.INTER_NOTIFY_ITEM_STRONG_INFO -= (Process_NOTIFY_ITEM_STRONG_INFO);

        InterClientEvent.INTER_NOTIFY_GEM_FUSION_INFO -= (Process_NOTIFY_GEM_FUSION_INFO);
        InterClientEvent.INTER_NOTIFY_SHOW_GIFT_LIST -= (Process_NOTIFY_SHOW_GIFT_LIST);
        InterClientEvent.INTER_NOTIFY_TREASURE_FIND_NEWS -= (Process_NOTIFY_TREASURE_FIND_NEWS);
        InterClientEvent.INTER_NOTIFY_TREASURE_DEPOT_UPDATE -= (Process_NOTIFY_TREASURE_DEPOT_UPDATE);
        InterClientEvent.INTER_NOTIFY_SECRET_PARAM -= (Process_NOTIFY_SECRET_PARAM);
        InterClientEvent.INTER_NOTIFY_SECRET_RESULT -= (Process_NOTIFY_SECRET_RESULT);
        InterClientEvent.INTER_NOTIFY_SECRET_TYPE -= (Process_NOTIFY_SECRET_TYPE);
        InterClientEvent.INTER_NOTIFY_SLAVE_DIE -= (Process_NOTIFY_SLAVE_DIE);
        InterClientEvent.INTER_NOTIFY_AUTO_FIGHT -= (Process_NOTIFY_AUTO_FIGHT);
        InterClientEvent.INTER_NOTIFY_VIP_CHANGE -= (Process_NOTIFY_VIP_CHANGE);
        InterClientEvent.INTER_NOTIFY_EQUIP_CHANGE -= (Process_NOTIFY_EQUIP_CHANGE);
        InterClientEvent.INTER_NOTIFY_ACH_COUNT -= (Process_NOTIFY_ACH_COUNT);
        InterClientEvent.INTER_NOTIFY_EQUIP_RES -= (Process_NOTIFY_EQUIP_RES);

        // These PLAYER_ and MAP_LOAD_ events carry no INTER_ prefix but are detached the same way.
        // Of their handlers, only the slow-walk and goto-end ones forward anything.
        InterClientEvent.PLAYER_TURN -= (Process_PLAYER_TURN);
        InterClientEvent.PLAYER_WALK -= (Process_PLAYER_WALK);
        InterClientEvent.PLAYER_SLOW_WALK -= (Process_PLAYER_SLOW_WALK);
        InterClientEvent.PLAYER_RUN -= (Process_PLAYER_RUN);
        InterClientEvent.PLAYER_FOLLOW_END_HALF -= (Process_PLAYER_FOLLOW_END_HALF);
        InterClientEvent.PLAYER_FOLLOW_END -= (Process_PLAYER_FOLLOW_END);
        InterClientEvent.PLAYER_TURNTO_END -= (Process_PLAYER_TURNTO_END);
        InterClientEvent.PLAYER_GOTO_END -= (Process_PLAYER_GOTO_END);
        InterClientEvent.MAP_LOAD_PROCESS -= (Process_MAP_LOAD_PROCESS);
        InterClientEvent.MAP_LOAD_COMPLATE -= (Process_MAP_LOAD_COMPLATE);

        InterClientEvent.INTER_NOTIFY_REARM_RESULT -= (Process_NOTIFY_REARM_RESULT);
        InterClientEvent.INTER_NOTIFY_REARM_FINISHED_CONFIRM -= (Process_NOTIFY_REARM_FINISHED_CONFIRM);
        InterClientEvent.INTER_HUNTLIFE_INFO -= (Process_HUNTLIFE_INFO);
        InterClientEvent.INTER_HUNTLIFE_ADD_ATTRINFO -= (Process_HUNTLIFE_ADD_ATTRINFO);
        InterClientEvent.INTER_HUNTLIFE_SUC -= (Process_HUNTLIFE_SUC);
        InterClientEvent.INTER_RES_ACH_RES -= (Process_RES_ACH_RES);

        InterClientEvent.INTER_RES_GEM_STONE_FUSION -= (Process_RES_GEM_STONE_FUSION);
        InterClientEvent.INTER_RES_GEM_STONE_INLAY -= (Process_RES_GEM_STONE_INLAY);

        InterClientEvent.INTER_RES_SCREEN_COUNT_DOWN -= (Process_RES_SCREEN_COUNT_DOWN);
        InterClientEvent.INTER_RES_DISPOSE_FLAG -= (Process_RES_DISPOSE_FLAG);
        InterClientEvent.INTER_DISPOSE_TOASTONE -= (Process_DISPOSE_TOASTONE);

        InterClientEvent.DEBUG -= (Process_Debug);

        InterClientEvent.INTER_NOTIFY_WASH_RES -= (Process_INTER_NOTIFY_WASH_RES);
        InterClientEvent.INTER_NOTIFY_EMAIL_CHANGE_PACK -= (Process_INTER_NOTIFY_EMAIL_CHANGE_PACK);
        InterClientEvent.INTER_NOTIFY_ACTIVITY_LEVEL -= (Process_INTER_NOTIFY_ACTIVITY_LEVEL);
        InterClientEvent.INTER_NOTIFY_NEW_FUNCTION -= (Process_INTER_NOTIFY_NEW_FUNCTION);
        InterClientEvent.INTER_NOTIFY_EVERY_DAY_WINDOWID -= (Process_INTER_NOTIFY_EVERY_DAY_WINDOWID);
        InterClientEvent.INTER_NOTIFY_MAIN_PLAYER_POSITION -= (Process_INTER_NOTIFY_MAIN_PLAYER_POSITION);
        InterClientEvent.INTER_NOTIFY_REFRESH_GUILD_SHOP -= (Process_INTER_NOTIFY_REFRESH_GUILD_SHOP);
        // Another name mismatch: INTER_NOTIFY_NEW_MAIL is paired with
        // Process_INTER_NOTIFY_NEW_EMAIL. A -= with a different method would leave the original
        // subscription in place.
        InterClientEvent.INTER_NOTIFY_NEW_MAIL -= (Process_INTER_NOTIFY_NEW_EMAIL);
        InterClientEvent.INTER_NOTIFY_DELETE_MESSAGES -= (Process_INTER_NOTIFY_DELETE_MESSAGES);
        InterClientEvent.INTER_NOTIFY_MAIL -= (Process_INTER_NOTIFY_MAIL);
        InterClientEvent.INTER_NOTIFY_MAIL_TITLE -= (Process_INTER_NOTIFY_MAIL_TITLE);
        InterClientEvent.INTER_NOTIFY_MAIL_DATA -= (Process_INTER_NOTIFY_MAIL_DATA);
        InterClientEvent.INTER_NOTIFY_MAIL_ITEM -= (Process_INTER_NOTIFY_MAIL_ITEM);
        InterClientEvent.INTER_NOTIFY_FAST_STRENGTHEN-= (Process_INTER_NOTIFY_FAST_STRENGTHEN);
        InterClientEvent.INTER_NOTIFY_OPERATOR_MOUNT-= (Process_INTER_NOTIFY_OPERATOR_MOUNT);
        InterClientEvent.INTER_NOTIFY_MOUNT_CHANGE -= (Process_INTER_NOTIFY_MOUNT_CHANGE);
        InterClientEvent.INTER_NOTIFY_NEW_REBORNATTRIBUTE_CHANGE -= (Process_INTER_NOTIFY_NEW_REBORNATTRIBUTE_CHANGE);
        InterClientEvent.INTER_NPC_NAME_CHANGE -= (Process_INTER_NPC_NAME_CHANGE);
        InterClientEvent.INTER_VCOIN_SHOP_LIST -=(Process_INTER_VCOIN_SHOP_LIST);
        InterClientEvent.INTER_SKILL_DESP -= (Process_INTER_SKILL_DESP);
        InterClientEvent.INTER_CHART_PLAYER_FACADE -= (Process_INTER_CHART_PLAYER_FACADE);

    }
	
	//Debug相关协议处理函数
	void Process_Debug(object param)
	{
    }
    /// <summary>
    /// Unity calls this as the application shuts down. It asks the shared client held in Global to
    /// tear itself down. The null check covers a quit that happens before that client was ever
    /// created.
    /// </summary>
    void OnApplicationQuit()
    {
        //关闭析构
        if (null != Global.mInterClient)
        {
            Global.mInterClient.DestroyTheEnd();
        }
    }
	// Use this for initialization
	void OnEnable () 
    {	
		// Each line adds one handler to a static event, and the set must stay identical to the
		// removals in OnDisable. No handler inspects its payload: the object arrives as the client
		// layer raised it, and the eventual receiver casts it to whatever type it expects.
		InterClientEvent.DEBUG += (Process_Debug);
        // Guild-application changes are attached second, right after DEBUG. Their handler, at the
        // end of the class, only broadcasts.
        InterClientEvent.INTER_APPLY_GUILD_CHANGE += (Process_INTER_APPLY_GUILD_CHANGE);
        InterClientEvent.INTER_NOTIFY_ACHIEVE_CHANGE += (Process_NOTIFY_ACHIEVE_CHANGE);
        InterClientEvent.INTER_NOTIFY_TITLE_CHANGE += (Process_NOTIFY_TITLE_CHANGE);
        InterClientEvent.INTER_NOTIFY_TITLE_USED += (Process_NOTIFY_TITLE_USED);
        InterClientEvent.INTER_NOTIFY_DISCONNECT += (Process_DISCONNECT);
        InterClientEvent.INTER_NOTIFY_CONNECT += (Process_CONNECT);
        InterClientEvent.INTER_AUTHENTICATED += (Process__AUTHENTICATED);
        InterClientEvent.INTER_ERROR += (Process_ERROR);
        InterClientEvent.INTER_ENTER_GAME += (Process_ENTER_GAME);
        InterClientEvent.INTER_LIST_CHARACTER += (Process_LIST_CHARACTER);
        InterClientEvent.INTER_CREATE_CHARACTER += (Process_CREATE_CHARACTER);
        InterClientEvent.INTER_DELETE_CHARACTER += (Process_DELETE_CHARACTER);
        InterClientEvent.INTER_CHARACTER_LOAD += (Process_CHARACTER_LOAD);

        // The map, movement and combat events start here. Most of them feed the game receiver
        // rather than the UI receiver.
        InterClientEvent.INTER_MAP_ENTER += (Process_MAP_ENTER);
        InterClientEvent.INTER_MAP_LEAVE += (Process_MAP_LEAVE);
        InterClientEvent.INTER_MAP_MEET += (Process_MAP_MEET);
        InterClientEvent.INTER_MAP_BYE += (Process_MAP_BYE);
        InterClientEvent.INTER_MAP_CHAT += (Process_MAP_CHAT);
        InterClientEvent.INTER_WALK += (Process_WALK);
        InterClientEvent.INTER_SLOW_WALK += (Process_SLOW_WALK);
        InterClientEvent.INTER_WALK_RES += (Process_WALK_RES);
        InterClientEvent.INTER_RUN += (Process_RUN);
        InterClientEvent.INTER_RUN_RES += (Process_RUN_RES);
        InterClientEvent.INTER_TURN += (Process_TURN);
        InterClientEvent.INTER_NPC_TALK += (Process_NPC_TALK);
        InterClientEvent.INTER_PLAYER_TALK += (Process_PLAYER_TALK);
        InterClientEvent.INTER_NPC_TALKWINDOW += (Process_NPC_TALKWINDOW);
        InterClientEvent.INTER_PLAYER_TITLE += (Process_PLAYER_TITLE);
        InterClientEvent.INTER_NPC_NAME += (Process_NPC_NAME);
        InterClientEvent.INTER_NPC_SHOP += (Process_NPC_SHOP);
        InterClientEvent.INTER_ATTACK += (Process_ATTACK);
        InterClientEvent.INTER_INJURY += (Process_INJURY);
        InterClientEvent.INTER_DIE += (Process_DIE);
        InterClientEvent.INTER_ITEM_CHANGE += (Process_ITEM_CHANGE);
        InterClientEvent.INTER_CONSIGN_ITEM_CHANGE += (Process_CONSIGN_ITEM_CHANGE);
        InterClientEvent.INTER_CONSIGN_ITEM_STATUS_CHANGE += (Process_CONSIGN_ITEM_STATUS_CHANGE);
        InterClientEvent.INTER_CONSIGN_BUY_ITEM_CHANGE += (Process_CONSIGN_BUY_ITEM_CHANGE);
        InterClientEvent.INTER_PLAYER_CHANGE += (Process_PLAYER_CHANGE);
        InterClientEvent.INTER_SKILL_CHANGE += (Process_SKILL_CHANGE);
        InterClientEvent.INTER_USE_SKILL += (Process_USE_SKILL);
        InterClientEvent.INTER_RSE_SKILL += (Process_RSE_SKILL);
        InterClientEvent.INTER_ATTRIBUTE_CHANGE += (Process_ATTRIBUTE_CHANGE);
        InterClientEvent.INTER_REBORNATTRIBUTE_CHANGE += (Process_REBORNATTRIBUTE_CHANGE);
        InterClientEvent.INTER_GAMEMONEY_CHANGE += (Process_GAMEMONEY_CHANGE);
        InterClientEvent.INTER_NPC_BUY += (Process_NPC_BUY);
        InterClientEvent.INTER_HPMP_CHANGE += (Process_HPMP_CHANGE);
        InterClientEvent.INTER_TASK_CHANGE += (Process_TASK_CHANGE);
        InterClientEvent.INTER_EXP_CHANGE += (Process_EXP_CHANGE);
        InterClientEvent.INTER_LEVEL_CHANGE += (Process_LEVEL_CHANGE);
        InterClientEvent.INTER_FORCE_MOVE += (Process_FORCE_MOVE);
        InterClientEvent.INTER_LOAD_SHORTCUT += (Process_LOAD_SHORTCUT);
        InterClientEvent.INTER_LOAD_PLAYSETTING += (Process_LOAD_PLAYSETTING);
        InterClientEvent.INTER_GUILD_INFO += (Process_GUILD_INFO);
        InterClientEvent.INTER_LIST_GUILD += (Process_LIST_GUILD);
        InterClientEvent.INTER_NOTIFY_GUILD_LEVEL += (Process_GUILD_LEVEL);
        InterClientEvent.INTER_GET_GUILD_INFO += (Process_GET_GUILD_INFO);
        InterClientEvent.INTER_LIST_GUILD_MEMBER += (Process_LIST_GUILD_MEMBER);
        InterClientEvent.INTER_LIST_GUILD_ENEMY += (Process_LIST_GUILD_ENEMY);
        InterClientEvent.INTER_LIST_GUILD_FRIEND += (Process_LIST_GUILD_FRIEND);

        InterClientEvent.INTER_NOTIFY_GUILD_SHOP += (Process_NOTIFY_GUILD_SHOP);

        InterClientEvent.INTER_NOTIFY_GUILD_SHOP_UPDATE += (Process_NOTIFY_GUILD_SHOP_UPDATE);
        InterClientEvent.INTER_PRIVATE_CHAT += (Process_PRIVATE_CHAT);
        InterClientEvent.INTER_GUILD_CHAT += (Process_GUILD_CHAT);
        InterClientEvent.INTER_HORN_CHAT += (Process_HORN_CHAT);
        InterClientEvent.INTER_GHOST_GUILD_INFO += (Process_GHOST_GUILD_INFO);
        InterClientEvent.INTER_GHOST_MODE_NOTIFY += (Process_GHOST_MODE_NOTIFY);
        InterClientEvent.INTER_ALERT_NOTIFY += (Process_ALERT_NOTIFY);
        InterClientEvent.INTER_RELIVE_NOTIFY += (Process_RELIVE_NOTIFY);
        InterClientEvent.INTER_CHANGE_ATTACK_MODE_RES += (Process_CHANGE_ATTACK_MODE_RES);
        InterClientEvent.INTER_GROUP_INFO += (Process_GROUP_INFO);
        InterClientEvent.INTER_YOUKE_SESSIONID +=(Process_YOUKE_SESSIONID);
        InterClientEvent.INTER_MAP_CONN += (Process_MAP_CONN);
        InterClientEvent.INTER_MAP_SAFEAREA += (Process_MAP_SAFEAREA);
        InterClientEvent.INTER_TASK_DESP += (Process_TASK_DESP);
        InterClientEvent.INTER_NPC_SHOW_FLAGS += (Process_NPC_SHOW_FLAGS);
        InterClientEvent.INTER_INFO_PLAYER += (Process_INFO_PLAYER);
        InterClientEvent.INTER_JOIN_GROUP_TO_LEADER += (Process_JOIN_GROUP_TO_LEADER);
        InterClientEvent.INTER_INVITE_GROUP_TO_MEMBER += (Process_INVITE_GROUP_TO_MEMBER);
        InterClientEvent.INTER_GROUP_INFO_CHANGE += (Process_GROUP_INFO_CHANGE);
        InterClientEvent.INTER_GROUP_STATE += (Process_GROUP_STATE);
        InterClientEvent.INTER_FIND_ROAD_GOTO += (Process_FIND_ROAD_GOTO);
        InterClientEvent.INTER_GROUP_CHAT += (Process_GROUP_CHAT);
        InterClientEvent.INTER_NORMAL_CHAT += (Process_NORMAL_CHAT);
        InterClientEvent.INTER_RES_USE_SKILL += (Process_RES_USE_SKILL);
        InterClientEvent.INTER_TRADE_INVITE += (Process_TRADE_INVITE);
        InterClientEvent.INTER_TRADE_INFO += (Process_TRADE_INFO);
        InterClientEvent.INTER_MOVE_RES_TIME_OUT += (Process_MOVE_RES_TIME_OUT);
        InterClientEvent.INTER_PKSTATE_CHANGE += (Process_PKSTATE_CHANGE);
        InterClientEvent.INTER_MONSTER_ADD_INFO += (Process_MONSTER_ADD_INFO);
        InterClientEvent.INTER_ITEM_TALK += (Process_ITEM_TALK);
        InterClientEvent.INTER_STATUS_CHANGE += (Process_STATUS_CHANGE);
        InterClientEvent.INTER_COUNT_DOWN += (Process_COUNT_DOWN);
        InterClientEvent.INTER_FB_COUNT_DOWN += (Process_FB_COUNT_DOWN);
        InterClientEvent.INTER_ENABLE_WINDOW += (Process_ENABLE_WINDOW);
        InterClientEvent.INTER_PLAY_EFFECT += (Process_PLAY_EFFECT);
        InterClientEvent.INTER_USESKILL_EX += (Process_USESKILL_EX);
        InterClientEvent.INTER_PLAYER_ADD_INFO += (Process_PLAYER_ADD_INFO);
        InterClientEvent.INTER_WORLD_CHAT += (Process_WORLD_CHAT);
        InterClientEvent.INTER_SESSION_CLOSED += (Process_SESSION_CLOSED);
        InterClientEvent.INTER_WAR_INFO += (Process_WAR_INFO);
        InterClientEvent.INTER_SLOT_ADD += (Process_SLOT_ADD);
        InterClientEvent.INTER_RES_MERGE_STEEL += (Process_RES_MERGE_STEEL);
        InterClientEvent.INTER_RES_UPGRADE_EQUIP += (Process_RES_UPGRADE_EQUIP);
        InterClientEvent.INTER_RES_EQUIP_CLEAN += (Process_RES_EQUIP_CLEAN);
        InterClientEvent.INTER_NAME_ADD += (Process_NAME_ADD);
        InterClientEvent.INTER_NOTIFY_GUI_SHOW_TAG += (Process_NOTIFY_GUI_SHOW_TAG);
        InterClientEvent.INTER_SET_MODEL += (Process_SET_MODEL);
        InterClientEvent.INTER_CHINA_LIMIT_LV += (Process_CHINA_LIMIT_LV);
        InterClientEvent.INTER_SIGN_TIME += (Process_SIGN_TIME);
        InterClientEvent.INTER_MONSTER_CHAT += (Process_MONSTER_CHAT);
        InterClientEvent.INTER_UPDATE_TICKET += (Process_UPDATE_TICKET);
        InterClientEvent.INTER_MAP_OPTION += (Process_MAP_OPTION);
        InterClientEvent.INTER_TEAM_INFO += (Process_TEAM_INFO);
        InterClientEvent.INTER_CHART_INFO += (Process_CHART_INFO);
        InterClientEvent.INTER_CONSIGN_BUY_INFO += (Process_CONSIGN_BUY_INFO);
        InterClientEvent.INTER_RES_INFO_ITEM_EXCHANGE += (Process_RES_INFO_ITEM_EXCHANGE);
        InterClientEvent.INTER_RES_ITEM_EXCHANGE += (Process_RES_ITEM_EXCHANGE);
        InterClientEvent.INTER_PROSPERITY_CHANGE += (Process_PROSPERITY_CHANGE);
        InterClientEvent.INTER_NOTIFY_ITEM_DESP += (Process_NOTIFY_ITEM_DESP);
        InterClientEvent.INTER_RES_MAP_CHAT += (Process_RES_MAP_CHAT);
        InterClientEvent.INTER_RES_NORMAL_CHAT += (Process_RES_NORMAL_CHAT);
        InterClientEvent.INTER_RES_WORLD_CHAT += (Process_RES_WORLD_CHAT);
        InterClientEvent.INTER_RES_UPGRADE_NOGOLD += (Process_RES_UPGRADE_NOGOLD);
        InterClientEvent.INTER_RES_PRIVATE_CHAT += (Process_RES_PRIVATE_CHAT);
        InterClientEvent.INTER_RES_GROUP_CHAT += (Process_RES_GROUP_CHAT);
        InterClientEvent.INTER_RES_GUILD_CHAT += (Process_RES_GUILD_CHAT);
        InterClientEvent.INTER_RES_HORN_CHAT += (Process_RES_HORN_CHAT);
        InterClientEvent.INTER_NOTIFY_GUI_OPEN_PANEL += (Process_NOTIFY_GUI_OPEN_PANEL);
        InterClientEvent.INTER_RES_FRIEND_FRESH += (Process_RES_FRIEND_FRESH);
        InterClientEvent.INTER_BLACK_BOARD_NOTIFY += (Process_BLACK_BOARD_NOTIFY);

        InterClientEvent.INTER_RES_EXCHANGE_UPGRADE += (Process_RES_EXCHANGE_UPGRADE);
        InterClientEvent.INTER_RES_RERANDADD += (Process_RES_RERANDADD);
        InterClientEvent.INTER_RES_CLEAN += (Process_RES_CLEAN);
        InterClientEvent.INTER_RES_PROTECT_ITEM += (Process_RES_PROTECT_ITEM);
        InterClientEvent.INTER_NOTIFY_HIGH_FOCUS += (Process_NOTIFY_HIGH_FOCUS);
        InterClientEvent.INTER_GUI_SHOW_MERGE_EQUIP += (Process_GUI_SHOW_MERGE_EQUIP);
        InterClientEvent.INTER_NOTIFY_LIST_TALK_LIST += (Process_NOTIFY_LIST_TALK_LIST);
        InterClientEvent.INTER_NOTIFY_LIST_TALK_CONTENT += (Process_NOTIFY_LIST_TALK_CONTENT);
        InterClientEvent.INTER_NOTIFY_LIST_TALK_TITLE += (Process_NOTIFY_LIST_TALK_TITLE);
        InterClientEvent.INTER_NOTIFY_ACHIEVE_DONE += (Process_NOTIFY_ACHIEVE_DONE);
        InterClientEvent.INTER_NOTIFY_VIP_INFO += (Process_NOTIFY_VIP_INFO);
        InterClientEvent.INTER_NOTIFY_IF_VIP += (Process_NOTIFY_IF_VIP);
        InterClientEvent.INTER_NOTIFY_VIPDRAW_STATUS += (Process_NOTIFY_VIPDRAW_STATUS);
        InterClientEvent.INTER_NOTIFY_HAVE_VIP_PROPS += (Process_NOTIFY_HAVE_VIP_PROPS);
        InterClientEvent.INTER_NOTIFY_ONEWORLD_DIRECTFLY += (Process_NOTIFY_ONEWORLD_DIRECTFLY);
        InterClientEvent.INTER_NOTIFY_SHOW_ICON += (Process_NOTIFY_SHOW_ICON);
        InterClientEvent.INTER_NOTIFY_ITEM_STRONG_INFO += (Process_NOTIFY_ITEM_STRONG_INFO);

        InterClientEvent.INTER_NOTIFY_GEM_FUSION_INFO += (Process_NOTIFY_GEM_FUSION_INFO);
        InterClientEvent.INTER_NOTIFY_SHOW_GIFT_LIST += (Process_NOTIFY_SHOW_GIFT_LIST);
        InterClientEvent.INTER_NOTIFY_TREASURE_FIND_NEWS += (Process_NOTIFY_TREASURE_FIND_NEWS);
        InterClientEvent.INTER_NOTIFY_TREASURE_DEPOT_UPDATE += (Process_NOTIFY_TREASURE_DEPOT_UPDATE);
        InterClientEvent.INTER_NOTIFY_SECRET_PARAM += (Process_NOTIFY_SECRET_PARAM);
        InterClientEvent.INTER_NOTIFY_SECRET_RESULT += (Process_NOTIFY_SECRET_RESULT);
        InterClientEvent.INTER_NOTIFY_SECRET_TYPE += (Process_NOTIFY_SECRET_TYPE);
        InterClientEvent.INTER_NOTIFY_SLAVE_DIE += (Process_NOTIFY_SLAVE_DIE);
        InterClientEvent.INTER_NOTIFY_AUTO_FIGHT += (Process_NOTIFY_AUTO_FIGHT);
        InterClientEvent.INTER_NOTIFY_VIP_CHANGE += (Process_NOTIFY_VIP_CHANGE);
        InterClientEvent.INTER_NOTIFY_EQUIP_CHANGE += (Process_NOTIFY_EQUIP_CHANGE);
        InterClientEvent.INTER_NOTIFY_ACH_COUNT += (Process_NOTIFY_ACH_COUNT);
        InterClientEvent.INTER_NOTIFY_EQUIP_RES +=(Process_NOTIFY_EQUIP_RES);

        // Unlike the INTER_ events above, these PLAYER_ and MAP_LOAD_ events are named without a
        // prefix. They are still attached to the same InterClientEvent class.
        InterClientEvent.PLAYER_TURN += (Process_PLAYER_TURN);
        InterClientEvent.PLAYER_WALK += (Process_PLAYER_WALK);
        InterClientEvent.PLAYER_SLOW_WALK += (Process_PLAYER_SLOW_WALK);
        InterClientEvent.PLAYER_RUN += (Process_PLAYER_RUN);
        InterClientEvent.PLAYER_FOLLOW_END_HALF += (Process_PLAYER_FOLLOW_END_HALF);
        InterClientEvent.PLAYER_FOLLOW_END += (Process_PLAYER_FOLLOW_END);
        InterClientEvent.PLAYER_TURNTO_END += (Process_PLAYER_TURNTO_END);
        InterClientEvent.PLAYER_GOTO_END += (Process_PLAYER_GOTO_END);
        InterClientEvent.MAP_LOAD_PROCESS += (Process_MAP_LOAD_PROCESS);
        InterClientEvent.MAP_LOAD_COMPLATE += (Process_MAP_LOAD_COMPLATE);

        InterClientEvent.INTER_NOTIFY_REARM_RESULT += (Process_NOTIFY_REARM_RESULT);
        InterClientEvent.INTER_NOTIFY_REARM_FINISHED_CONFIRM += (Process_NOTIFY_REARM_FINISHED_CONFIRM);
        InterClientEvent.INTER_HUNTLIFE_INFO += (Process_HUNTLIFE_INFO);
        InterClientEvent.INTER_HUNTLIFE_ADD_ATTRINFO += (Process_HUNTLIFE_ADD_ATTRINFO);
        InterClientEvent.INTER_HUNTLIFE_SUC += (Process_HUNTLIFE_SUC);
        InterClientEvent.INTER_RES_ACH_RES += (Process_RES_ACH_RES);

        InterClientEvent.INTER_RES_GEM_STONE_FUSION += (Process_RES_GEM_STONE_FUSION);
        InterClientEvent.INTER_RES_GEM_STONE_INLAY += (Process_RES_GEM_STONE_INLAY);

        InterClientEvent.INTER_RES_SCREEN_COUNT_DOWN += (Process_RES_SCREEN_COUNT_DOWN);
        InterClientEvent.INTER_RES_DISPOSE_FLAG += (Process_RES_DISPOSE_FLAG);
        InterClientEvent.INTER_DISPOSE_TOASTONE += (Process_DISPOSE_TOASTONE);

        // The mail, mount and shop events below are attached last. Their removal block in
        // OnDisable is in the same order.
        InterClientEvent.INTER_NOTIFY_WASH_RES += (Process_INTER_NOTIFY_WASH_RES);
        InterClientEvent.INTER_NOTIFY_EMAIL_CHANGE_PACK += (Process_INTER_NOTIFY_EMAIL_CHANGE_PACK);
        InterClientEvent.INTER_NOTIFY_ACTIVITY_LEVEL += (Process_INTER_NOTIFY_ACTIVITY_LEVEL);
        InterClientEvent.INTER_NOTIFY_NEW_FUNCTION += (Process_INTER_NOTIFY_NEW_FUNCTION);
        InterClientEvent.INTER_NOTIFY_EVERY_DAY_WINDOWID += (Process_INTER_NOTIFY_EVERY_DAY_WINDOWID);
        InterClientEvent.INTER_NOTIFY_MAIN_PLAYER_POSITION += (Process_INTER_NOTIFY_MAIN_PLAYER_POSITION);
        InterClientEvent.INTER_NOTIFY_REFRESH_GUILD_SHOP += (Process_INTER_NOTIFY_REFRESH_GUILD_SHOP);
        InterClientEvent.INTER_NOTIFY_NEW_MAIL += (Process_INTER_NOTIFY_NEW_EMAIL);
        InterClientEvent.INTER_NOTIFY_DELETE_MESSAGES += (Process_INTER_NOTIFY_DELETE_MESSAGES);
        InterClientEvent.INTER_NOTIFY_MAIL+= (Process_INTER_NOTIFY_MAIL);
        InterClientEvent.INTER_NOTIFY_MAIL_TITLE += (Process_INTER_NOTIFY_MAIL_TITLE);
        InterClientEvent.INTER_NOTIFY_MAIL_DATA += (Process_INTER_NOTIFY_MAIL_DATA);
        InterClientEvent.INTER_NOTIFY_MAIL_ITEM +=(Process_INTER_NOTIFY_MAIL_ITEM);
        InterClientEvent.INTER_NOTIFY_FAST_STRENGTHEN += (Process_INTER_NOTIFY_FAST_STRENGTHEN);
        InterClientEvent.INTER_NOTIFY_OPERATOR_MOUNT += (Process_INTER_NOTIFY_OPERATOR_MOUNT);
        InterClientEvent.INTER_NOTIFY_MOUNT_CHANGE += (Process_INTER_NOTIFY_MOUNT_CHANGE);
        InterClientEvent.INTER_NOTIFY_NEW_REBORNATTRIBUTE_CHANGE += (Process_INTER_NOTIFY_NEW_REBORNATTRIBUTE_CHANGE);
        InterClientEvent.INTER_NPC_NAME_CHANGE += (Process_INTER_NPC_NAME_CHANGE);
        InterClientEvent.INTER_VCOIN_SHOP_LIST +=(Process_INTER_VCOIN_SHOP_LIST);
        InterClientEvent.INTER_SKILL_DESP += (Process_INTER_SKILL_DESP);
        InterClientEvent.INTER_CHART_PLAYER_FACADE += (Process_INTER_CHART_PLAYER_FACADE);
	}

    /// <summary>
    /// Authentication is not sent to either receiver; it is posted only on MsgDispatch. It uses the
    /// GE_C_DISPATCH_INTERSOURCE enum rather than GE_C_DISPATCH_MSGNET, so a listener must register
    /// for X_C_MSG_LOG_MSG of that enum to see it. Every MsgDispatch.SendMsg call in this class
    /// passes false as the third argument.
    /// </summary>
    void Process__AUTHENTICATED(object param)
	{
        MsgDispatch.SendMsg(GE_C_DISPATCH_INTERSOURCE.X_C_MSG_LOG_MSG, param, false);
    }

    #region InterClient回调函数

    /// <summary>
    /// This and the two title handlers below only broadcast, using the INTERSOURCE enum. No
    /// Msgparam is built because neither receiver is involved.
    /// </summary>
    void Process_NOTIFY_ACHIEVE_CHANGE(object param)
    {
        MsgDispatch.SendMsg(GE_C_DISPATCH_INTERSOURCE.NOTIFY_ACHIEVE_CHANGE, param, false);
    }

    /// <summary>
    /// Title changes take the same broadcast-only path as achievement changes. Only listeners
    /// registered for NOTIFY_TITLE_CHANGE on MsgDispatch will see them.
    /// </summary>
    void Process_NOTIFY_TITLE_CHANGE(object param)
    {
        MsgDispatch.SendMsg(GE_C_DISPATCH_INTERSOURCE.NOTIFY_TITLE_CHANGE, param, false);
    }

    /// <summary>
    /// Using a title is broadcast under its own INTERSOURCE type, separate from a title change. A
    /// listener that needs both must register for both.
    /// </summary>
    void Process_NOTIFY_TITLE_USED(object param)
    {
        MsgDispatch.SendMsg(GE_C_DISPATCH_INTERSOURCE.NOTIFY_TITLE_USED, param, false);
    }

    /// <summary>
    /// Connection loss goes to the UI receiver only; the game receiver is not told here. The
    /// payload is passed through as is, so the UI side decides what it holds.
    /// </summary>
    void Process_DISCONNECT(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_NOTIFY_DISCONNECT;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Uses the same UI-only path as Process_DISCONNECT, with a different msgType. The UI receiver
    /// tells connect from disconnect by that field alone.
    /// </summary>
    void Process_CONNECT(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_NOTIFY_CONNECT;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    void Process_ERROR(object param)
    {
    }

    /// <summary>
    /// Entering the game is reported to the UI receiver as X_C_ENTERGAME. Character loading, which
    /// reaches the game side, arrives through a separate event.
    /// </summary>
    void Process_ENTER_GAME(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_ENTERGAME;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// The character list goes to the UI receiver under X_C_LISTCHAR. Like the create and delete
    /// handlers below it, it does not touch the game receiver.
    /// </summary>
    void Process_LIST_CHARACTER(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_LISTCHAR;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// Character creation results reach the UI receiver as X_C_CREATECHAR. The raw payload is
    /// passed on without checks, so a failed create is interpreted on the UI side.
    /// </summary>
    void Process_CREATE_CHARACTER(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_CREATECHAR;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// Character deletion results reach the UI receiver as X_C_DELETECHAR, by the same route as
    /// creation.
    /// </summary>
    void Process_DELETE_CHARACTER(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_DELETECHAR;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// Loading the character goes to the game receiver, not the UI, under X_C_HERO_ENTER_MAP. The
    /// game side therefore handles it as the hero entering the map. The map-entry event itself
    /// arrives separately through Process_MAP_ENTER.
    /// </summary>
    void Process_CHARACTER_LOAD(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_HERO_ENTER_MAP;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }

    /// <summary>
    /// Map entry takes two routes. The game receiver gets a Msgparam tagged ENTRY_MAP first. The
    /// same payload is then posted on MsgDispatch under the same enum member. Swapping the two
    /// calls would let broadcast listeners act before the game receiver has been called.
    /// </summary>
    void Process_MAP_ENTER(object param)
    {
        //设置地图消息信息转移//
        InterSource.Msgparam infog = new InterSource.Msgparam();
        infog.msgType = (int)GE_C_DISPATCH_MSGNET.ENTRY_MAP;    //协议ID
        infog.param = param;
        gameMsgRec.interTogame(infog);
      
        //设置共享消息//
        MsgDispatch.SendMsg(GE_C_DISPATCH_MSGNET.ENTRY_MAP, param, false);
    }

    /// <summary>
    /// Leaving a map goes to the game receiver as X_C_PLAYER_LEAVE_MAP. Unlike entry, it is not
    /// broadcast on MsgDispatch.
    /// </summary>
    void Process_MAP_LEAVE(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_PLAYER_LEAVE_MAP;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }

    /// <summary>
    /// Pairs with Process_MAP_BYE. MEET maps to X_C_ACTOR_ENTER_MAP and BYE maps to
    /// X_C_ACTOR_LEAVE_MAP, and both go to the game receiver only.
    /// </summary>
    void Process_MAP_MEET(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_ACTOR_ENTER_MAP;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    /// <summary>
    /// The counterpart of MAP_MEET, routed the same way with the leave type.
    /// </summary>
    void Process_MAP_BYE(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_ACTOR_LEAVE_MAP;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    void Process_MAP_CHAT(object param)
    {
    }
    /// <summary>
    /// Walk updates go to the game receiver as X_C_WALK. Each call creates a fresh Msgparam, so no
    /// instance is shared between successive walk messages.
    /// </summary>
    void Process_WALK(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_WALK;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    /// <summary>
    /// X_C_SLOW_WALK is also produced by Process_PLAYER_SLOW_WALK further down. The game receiver
    /// cannot tell by msgType which of the two events a slow-walk message came from.
    /// </summary>
    void Process_SLOW_WALK(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_SLOW_WALK;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    /// <summary>
    /// Both this handler and Process_RUN_RES tag their message X_C_WALK_RES. On the game side, a
    /// walk result and a run result differ only in their payload.
    /// </summary>
    void Process_WALK_RES(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_WALK_RES;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    /// <summary>
    /// Run updates go to the game receiver as X_C_RUN, with the payload unchanged.
    /// </summary>
    void Process_RUN(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_RUN;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    void Process_RUN_RES(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_WALK_RES;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    /// <summary>
    /// Turning goes to the game receiver as X_C_TURN. The separate PLAYER_TURN event is subscribed
    /// too, but its handler forwards nothing.
    /// </summary>
    void Process_TURN(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_TURN;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    /// <summary>
    /// NPC dialogue is sent to the UI receiver tagged X_C_CHAT_NPC. This is the tag the UI side
    /// switches on, not the event name.
    /// </summary>
    void Process_NPC_TALK(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_CHAT_NPC;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Player dialogue reaches the UI receiver as X_C_CHAT_LIST_PLAYER. It shares the chat-list
    /// naming with the LIST_TALK handlers further down, but uses its own type.
    /// </summary>
    void Process_PLAYER_TALK(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_CHAT_LIST_PLAYER;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Opening an NPC window is broadcast on MsgDispatch first and then sent to the UI receiver
    /// under the same enum member. This order is the reverse of Process_NPC_SHOP, where the UI is
    /// called before the broadcast.
    /// </summary>
    void Process_NPC_TALKWINDOW(object param)
    {
        //发送共享消息//
        MsgDispatch.SendMsg(GE_C_DISPATCH_MSGNET.X_C_OPEN_NPC_WINDOW, param, false);
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_OPEN_NPC_WINDOW;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// A player title update is sent to the game receiver tagged X_C_ACTIVATE_JOB. On the game side
    /// it must be traced under that type, not under a title name.
    /// </summary>
    void Process_PLAYER_TITLE(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_ACTIVATE_JOB;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    void Process_NPC_NAME(object param)
    {
    }
    /// <summary>
    /// The shop payload goes to the UI receiver first and is then broadcast under the same X_C_SHOP
    /// type. Both sinks receive the identical object reference.
    /// </summary>
    void Process_NPC_SHOP(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_SHOP;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
        //发送共享消息
        MsgDispatch.SendMsg(GE_C_DISPATCH_MSGNET.X_C_SHOP, param, false);
    }
    void Process_ATTACK(object param)
    {
    }
    /// <summary>
    /// An injury goes to the game receiver as X_C_AFFECTED. The separate INTER_ATTACK event is
    /// subscribed, but its handler forwards nothing.
    /// </summary>
    void Process_INJURY(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_AFFECTED;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }

    /// <summary>
    /// Death goes to the game receiver as X_C_DIE and is then broadcast on MsgDispatch. The
    /// broadcast uses a different member, X_C_PALYER_ENTER_GAME, so MsgDispatch listeners must
    /// register for that member, not for X_C_DIE, to see a death.
    /// </summary>
    void Process_DIE(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_DIE;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
       
       //发送共享消息
		MsgDispatch.SendMsg(GE_C_DISPATCH_MSGNET.X_C_PALYER_ENTER_GAME, param, false);	
    }
    /// <summary>
    /// An item change updates the UI receiver as X_C_LISTITEM. It is then broadcast under the same
    /// member, so any other listener can refresh from the same payload.
    /// </summary>
    void Process_ITEM_CHANGE(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_LISTITEM;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
        //设置共享消息
        MsgDispatch.SendMsg(GE_C_DISPATCH_MSGNET.X_C_LISTITEM, param, false);
    }

    void Process_CONSIGN_ITEM_CHANGE(object param)
    { 
       
    }

    void Process_CONSIGN_ITEM_STATUS_CHANGE(object param)
    {
       
    }

    void Process_CONSIGN_BUY_ITEM_CHANGE(object param)
    {
       
    }

    /// <summary>
    /// Player changes go to the game receiver as X_C_PLAYERS. Process_LEVEL_CHANGE also routes
    /// here, so any change to this method affects level updates as well.
    /// </summary>
    void Process_PLAYER_CHANGE(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_PLAYERS;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    /// <summary>
    /// Skill list changes go to the UI receiver tagged X_C_LISTSKILL. The actual use of a skill
    /// goes to the game receiver through the two handlers below.
    /// </summary>
    void Process_SKILL_CHANGE(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_LISTSKILL;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Using a skill goes to the game receiver tagged X_C_ATTACK, not under a skill-named type.
    /// </summary>
    void Process_USE_SKILL(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_ATTACK;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    /// <summary>
    /// RSE_SKILL events reach the game receiver as X_C_G_DAMAGE. Together with USE_SKILL they form
    /// the combat messages on the game side.
    /// </summary>
    void Process_RSE_SKILL(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_G_DAMAGE;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    /// <summary>
    /// Attribute changes go to the UI receiver first. They are then broadcast under the same
    /// X_C_ATTRIBUTE member for any other listener.
    /// </summary>
    void Process_ATTRIBUTE_CHANGE(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_ATTRIBUTE;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);

        //发送共享消息//
        MsgDispatch.SendMsg(GE_C_DISPATCH_MSGNET.X_C_ATTRIBUTE, param, false);

    }
    /// <summary>
    /// Reborn attributes reach the UI receiver as X_C_REBORNATTRIBUTE. The NEW_REBORNATTRIBUTE
    /// event near the end of the class uses a literal number instead of this member.
    /// </summary>
    void Process_REBORNATTRIBUTE_CHANGE(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_REBORNATTRIBUTE;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Money changes go to the UI receiver only, tagged X_C_G_GAMEMONEY.
    /// </summary>
    void Process_GAMEMONEY_CHANGE(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_G_GAMEMONEY;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    void Process_NPC_BUY(object param)
    {
    }
    /// <summary>
    /// HP and MP changes go to the game receiver, not the UI receiver, tagged X_C_HPMP.
    /// </summary>
    void Process_HPMP_CHANGE(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_HPMP;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    /// <summary>
    /// Task changes go to the UI receiver as X_C_TASK. Task descriptions go to the game receiver as
    /// X_C_LIST_TASK instead, through Process_TASK_DESP.
    /// </summary>
    void Process_TASK_CHANGE(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_TASK;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Experience changes reach the UI receiver as X_C_EXP. Level changes take a different route,
    /// through Process_PLAYER_CHANGE to the game side.
    /// </summary>
    void Process_EXP_CHANGE(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_EXP;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// A level change is not given its own message type. It reuses the player-change path, so the
    /// game receiver sees it as X_C_PLAYERS.
    /// </summary>
    void Process_LEVEL_CHANGE(object param)
    {
        Process_PLAYER_CHANGE(param);
    }
    /// <summary>
    /// A forced move reaches the game receiver as X_C_MOVE_RES, the type that the game side uses
    /// for move results.
    /// </summary>
    void Process_FORCE_MOVE(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_MOVE_RES;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    void Process_LOAD_SHORTCUT(object param)
    {
    }
    void Process_LOAD_PLAYSETTING(object param)
    {
    }
    /// <summary>
    /// The tags cross over here. GUILD_INFO becomes X_C_GET_GUILD_INFO_INFO, while GET_GUILD_INFO
    /// below becomes X_C_GUILD_INFO. Keep the pairing when editing either handler.
    /// </summary>
    void Process_GUILD_INFO(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_GET_GUILD_INFO_INFO;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// The guild list goes to the UI receiver as X_C_LIST_GUILD.
    /// </summary>
    void Process_LIST_GUILD(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_LIST_GUILD;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Guild level notices reach the UI receiver as X_C_GUILD_LEVEL.
    /// </summary>
    void Process_GUILD_LEVEL(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_GUILD_LEVEL;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// The counterpart of Process_GUILD_INFO, using the opposite tag.
    /// </summary>
    void Process_GET_GUILD_INFO(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_GUILD_INFO;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Guild member lists go to the UI receiver as X_C_LIST_GUILD_MEMBER. The enemy and friend list
    /// events are subscribed, but their handlers send nothing.
    /// </summary>
    void Process_LIST_GUILD_MEMBER(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_LIST_GUILD_MEMBER;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    void Process_LIST_GUILD_ENEMY(object param)
    {
    }
    void Process_LIST_GUILD_FRIEND(object param)
    {
    }
    /// <summary>
    /// The guild shop takes three message types. The list arrives here as X_C_GUILD_SHOP_LIST,
    /// updates come as X_C_GUILD_SHOP_UPDATE and refreshes as X_C_GUILD_REFRESH_SHOP, all sent to
    /// the UI receiver.
    /// </summary>
    void Process_NOTIFY_GUILD_SHOP(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_GUILD_SHOP_LIST;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Shop updates arrive under their own type, so the UI side can apply them without treating
    /// them as a full list.
    /// </summary>
    void Process_NOTIFY_GUILD_SHOP_UPDATE(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_GUILD_SHOP_UPDATE;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Private chat is tagged with the plain X_C_CHAT member. The other chat channels each have a
    /// more specific member.
    /// </summary>
    void Process_PRIVATE_CHAT(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_CHAT;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Guild chat reaches the UI receiver as X_C_GUILD_CHAT. Its send result arrives separately as
    /// RES_CHAT_GUILD.
    /// </summary>
    void Process_GUILD_CHAT(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_GUILD_CHAT;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Horn chat goes to the UI receiver as X_C_HORN_CHAT. Its send result arrives separately
    /// through Process_RES_HORN_CHAT.
    /// </summary>
    void Process_HORN_CHAT(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_HORN_CHAT;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    void Process_GHOST_GUILD_INFO(object param)
    {
    }
    void Process_GHOST_MODE_NOTIFY(object param)
    {
    }
    /// <summary>
    /// Alerts go to the UI receiver as X_C_ALERT_NOTIFY, with the payload untouched.
    /// </summary>
    void Process_ALERT_NOTIFY(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_ALERT_NOTIFY;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Relive notices go to the game receiver as X_C_RELIVE_RES. The related countdown goes to the
    /// UI receiver as X_C_RELIVE_COUNT_DOWN, through Process_FB_COUNT_DOWN.
    /// </summary>
    void Process_RELIVE_NOTIFY(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_RELIVE_RES;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    /// <summary>
    /// The result of an attack-mode change reaches the game receiver as X_C_CHANGE_MODE_RES. PK
    /// state changes arrive separately as X_C_CHANGE_PK.
    /// </summary>
    void Process_CHANGE_ATTACK_MODE_RES(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_CHANGE_MODE_RES;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    void Process_GROUP_INFO(object param)
    {
    }
    void Process_YOUKE_SESSIONID(object param)
    {
    }
    /// <summary>
    /// MAP_CONN events go to the game receiver tagged X_C_CONN.
    /// </summary>
    void Process_MAP_CONN(object param)
    {
        //发送消息//
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_CONN;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    void Process_MAP_SAFEAREA(object param)
    {
    }
    /// <summary>
    /// Task descriptions go to the game receiver, not the UI receiver, under X_C_LIST_TASK.
    /// </summary>
    void Process_TASK_DESP(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_LIST_TASK;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    /// <summary>
    /// NPC flag display goes to the game receiver as X_C_SHOW_FLAG.
    /// </summary>
    void Process_NPC_SHOW_FLAGS(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_SHOW_FLAG;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    /// <summary>
    /// Player information reaches the UI receiver as X_C_INFO_PLAYER.
    /// </summary>
    void Process_INFO_PLAYER(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_INFO_PLAYER;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// A request to join a group goes to the UI receiver under its own type, apart from the
    /// invitation below. The UI side can then tell the two directions apart.
    /// </summary>
    void Process_JOIN_GROUP_TO_LEADER(object param)
    {
        //设置UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_JOIN_GROUP_TO_LEADER;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// A group invitation reaches the UI receiver as X_C_INVITE_GROUP_TO_MEMBER.
    /// </summary>
    void Process_INVITE_GROUP_TO_MEMBER(object param)
    {
        //设置UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_INVITE_GROUP_TO_MEMBER;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Group info changes reach the UI receiver as X_C_GROUP_INFO_CHANGE. The INTER_GROUP_INFO
    /// event is subscribed, but its handler forwards nothing.
    /// </summary>
    void Process_GROUP_INFO_CHANGE(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_GROUP_INFO_CHANGE;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Group state is tagged X_C_PLAYER_STATE_NOTIFY, a player-state member rather than a
    /// group-named one.
    /// </summary>
    void Process_GROUP_STATE(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_PLAYER_STATE_NOTIFY;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Path-finding targets go to the game receiver as X_C_GOTO. Arrival is reported later through
    /// Process_PLAYER_GOTO_END as X_C_WALK_TO_END.
    /// </summary>
    void Process_FIND_ROAD_GOTO(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_GOTO;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    /// <summary>
    /// Group chat reaches the UI receiver as X_C_GROUP_CHAT. Its send result arrives as
    /// RES_CHAT_GROUP.
    /// </summary>
    void Process_GROUP_CHAT(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_GROUP_CHAT;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Normal chat reaches the UI receiver as X_C_CHAT_NORMAL. Its send result arrives as RES_CHAT.
    /// </summary>
    void Process_NORMAL_CHAT(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_CHAT_NORMAL;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);

    }
    void Process_RES_USE_SKILL(object param)
    {

    }
    /// <summary>
    /// Trade invitations go to the UI receiver as X_C_TRADE_INVITE_INFO.
    /// </summary>
    void Process_TRADE_INVITE(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_TRADE_INVITE_INFO;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Trade info uses X_TRADE_INFO, a member without the C_ part found in most other members.
    /// Search for that exact name when tracing it on the UI side.
    /// </summary>
    void Process_TRADE_INFO(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_TRADE_INFO;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    void Process_MOVE_RES_TIME_OUT(object param)
    {
    }
    /// <summary>
    /// PK state changes go to the game receiver as X_C_CHANGE_PK.
    /// </summary>
    void Process_PKSTATE_CHANGE(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_CHANGE_PK;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    void Process_MONSTER_ADD_INFO(object param)
    {
    }
    /// <summary>
    /// This is the only game-bound handler that sets msgType from a bare integer rather than an
    /// enum member. The value will not follow any change to the enum, so the receiver must match
    /// the number itself.
    /// </summary>
    void Process_ITEM_TALK(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = 3329;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    /// <summary>
    /// Status changes go to the game receiver as X_C_STATUS.
    /// </summary>
    void Process_STATUS_CHANGE(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_STATUS;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    /// <summary>
    /// Countdowns go to the UI receiver as X_C_COUNT_DOWN. The screen countdown event further down
    /// is subscribed, but its handler forwards nothing.
    /// </summary>
    void Process_COUNT_DOWN(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_COUNT_DOWN;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// The FB countdown is tagged X_C_RELIVE_COUNT_DOWN on the UI side.
    /// </summary>
    void Process_FB_COUNT_DOWN(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_RELIVE_COUNT_DOWN;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Only the message type is sent here; the event payload is not copied into info.param, so the
    /// UI receiver gets the field's default value. Process_SLOT_ADD works the same way.
    /// </summary>
    void Process_ENABLE_WINDOW(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_ALLOW_OPEN_WINDOWS;    //协议ID
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Effect playback goes to the game receiver as X_C_KEY_EFFECT.
    /// </summary>
    void Process_PLAY_EFFECT(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_KEY_EFFECT;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    /// <summary>
    /// Extended skill use goes to the game receiver as X_C_USESKILL_EX, separately from the
    /// USE_SKILL path.
    /// </summary>
    void Process_USESKILL_EX(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_USESKILL_EX;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    /// <summary>
    /// Extra player information is only broadcast. Neither receiver gets it directly, so only
    /// MsgDispatch listeners for X_C_PLAYER_ADD_INFO see it.
    /// </summary>
    void Process_PLAYER_ADD_INFO(object param)
    {
        //发送共享消息//
        MsgDispatch.SendMsg(GE_C_DISPATCH_MSGNET.X_C_PLAYER_ADD_INFO, param, false);
    }
    /// <summary>
    /// World chat reaches the UI receiver as X_C_CHAT_WORLD. Its send result arrives as
    /// RES_CHAT_WORLD.
    /// </summary>
    void Process_WORLD_CHAT(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_CHAT_WORLD;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// A closed session is a separate event from a disconnect. It reaches the UI receiver as
    /// X_C_CLOSE_SESSION rather than as X_C_NOTIFY_DISCONNECT.
    /// </summary>
    void Process_SESSION_CLOSED(object param)
    {
        //关闭消息协议//
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_CLOSE_SESSION;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    void Process_WAR_INFO(object param)
    {

    }
    /// <summary>
    /// Like Process_ENABLE_WINDOW, this handler sends only the type X_C_OPEN_BACK and leaves
    /// info.param unset.
    /// </summary>
    void Process_SLOT_ADD(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_OPEN_BACK;    //协议ID
        uiMsgRec.interToui(info);
    }
    void Process_RES_MERGE_STEEL(object param)
    {
    }
    void Process_RES_UPGRADE_EQUIP(object param)
    {
    }
    void Process_RES_EQUIP_CLEAN(object param)
    {
    }
    /// <summary>
    /// Name additions go to the UI receiver as X_C_NAME_INFO.
    /// </summary>
    void Process_NAME_ADD(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_NAME_INFO;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    void Process_NOTIFY_GUI_SHOW_TAG(object param)
    {
    }
    void Process_SET_MODEL(object param)
    {
    }
    /// <summary>
    /// The limit level goes straight to the UI receiver. This handler neither reads nor sets the
    /// mChinaLimit fields or timers declared at the top of the class.
    /// </summary>
    void Process_CHINA_LIMIT_LV(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_CHINA_LIMIT_LV;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);

    }
    void Process_SIGN_TIME(object param)
    {
    }
    void Process_MONSTER_CHAT(object param)
    {
    }
    void Process_UPDATE_TICKET(object param)
    {
    }
    void Process_MAP_OPTION(object param)
    {
    }
    void Process_TEAM_INFO(object param)
    {
    }
    /// <summary>
    /// Chart info is tagged X_C_CHART_FLAGINFO. Player appearance for charts comes separately
    /// through Process_INTER_CHART_PLAYER_FACADE.
    /// </summary>
    void Process_CHART_INFO(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_CHART_FLAGINFO;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    void Process_CONSIGN_BUY_INFO(object param)
    {
    }
    void Process_RES_INFO_ITEM_EXCHANGE(object param)
    {
    }
    void Process_RES_ITEM_EXCHANGE(object param)
    {
    }
    void Process_PROSPERITY_CHANGE(object param)
    {
    }
    /// <summary>
    /// Item descriptions reach the UI receiver as X_C_NOTIFY_ITEM_DESP.
    /// </summary>
    void Process_NOTIFY_ITEM_DESP(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_NOTIFY_ITEM_DESP;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    void Process_RES_MAP_CHAT(object param)
    {
    }
    /// <summary>
    /// The chat send results start here. Normal, world, private, group, guild and horn each have
    /// their own RES_CHAT member on the UI side. Map chat results are subscribed, but their handler
    /// forwards nothing.
    /// </summary>
    void Process_RES_NORMAL_CHAT(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.RES_CHAT;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// The world chat send result reaches the UI receiver as RES_CHAT_WORLD.
    /// </summary>
    void Process_RES_WORLD_CHAT(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.RES_CHAT_WORLD;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// A failed upgrade for lack of gold reaches the UI receiver as X_C_UPGRADEEQUIP_NOGOLD. The
    /// RES_UPGRADE_EQUIP event is subscribed, but its handler forwards nothing.
    /// </summary>
    void Process_RES_UPGRADE_NOGOLD(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_UPGRADEEQUIP_NOGOLD;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// The private chat send result reaches the UI receiver as RES_CHAT_PRIVATE.
    /// </summary>
    void Process_RES_PRIVATE_CHAT(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.RES_CHAT_PRIVATE;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// The group chat send result reaches the UI receiver as RES_CHAT_GROUP.
    /// </summary>
    void Process_RES_GROUP_CHAT(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.RES_CHAT_GROUP;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// The guild chat send result reaches the UI receiver as RES_CHAT_GUILD.
    /// </summary>
    void Process_RES_GUILD_CHAT(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.RES_CHAT_GUILD;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// The horn chat send result reaches the UI receiver as RES_CHAT_HORN.
    /// </summary>
    void Process_RES_HORN_CHAT(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.RES_CHAT_HORN;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// A request to open a panel reaches the UI receiver as X_C_GUI_OPEN_PANEL, with the payload
    /// passed through unchanged.
    /// </summary>
    void Process_NOTIFY_GUI_OPEN_PANEL(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_GUI_OPEN_PANEL;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);

    }
    /// <summary>
    /// Friend list refreshes go to the UI receiver as X_C_GUI_FRIEND_FRESH.
    /// </summary>
    void Process_RES_FRIEND_FRESH(object param)
    {
		InterSource.Msgparam info = new InterSource.Msgparam();
		info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_GUI_FRIEND_FRESH;    //协议ID
		info.param = param;
		uiMsgRec.interToui(info);
    }

    /// <summary>
    /// Black-board notices are tagged C_USER_NOTIFICATION on the UI side.
    /// </summary>
    void Process_BLACK_BOARD_NOTIFY(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.C_USER_NOTIFICATION;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    void Process_RES_EXCHANGE_UPGRADE(object param)
    {
    }
    void Process_RES_RERANDADD(object param)
    {
    }
    /// <summary>
    /// RES_CLEAN reaches the UI receiver as X_C_CLEANEQUIP. The separate RES_EQUIP_CLEAN event has
    /// its own handler, which forwards nothing.
    /// </summary>
    void Process_RES_CLEAN(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_CLEANEQUIP;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    void Process_RES_PROTECT_ITEM(object param)
    {
    }
    /// <summary>
    /// High-focus notices reach the UI receiver as X_C_NOTIFY_HIGH_FOCUS.
    /// </summary>
    void Process_NOTIFY_HIGH_FOCUS(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_NOTIFY_HIGH_FOCUS;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    void Process_GUI_SHOW_MERGE_EQUIP(object param)
    {
    }
    void Process_NOTIFY_LIST_TALK_LIST(object param)
    {
    }
    /// <summary>
    /// Talk-list content is tagged X_C_CHAT_LIST and the title below is tagged X_C_CHAT_LIST_TITLE.
    /// The LIST_TALK_LIST event is subscribed, but its handler forwards nothing.
    /// </summary>
    void Process_NOTIFY_LIST_TALK_CONTENT(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_CHAT_LIST;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// The talk-list title reaches the UI receiver separately from the content under
    /// X_C_CHAT_LIST_TITLE.
    /// </summary>
    void Process_NOTIFY_LIST_TALK_TITLE(object param)
    {
        //发送UI消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_CHAT_LIST_TITLE;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    void Process_NOTIFY_ACHIEVE_DONE(object param)
    {
    }

    /// <summary>
    /// Four VIP events come next, each with its own UI type. VIP info becomes C_SYNC_VIP_INFO and
    /// IF_VIP becomes C_USER_VIP_INFO.
    /// </summary>
    void Process_NOTIFY_VIP_INFO(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.C_SYNC_VIP_INFO;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// IF_VIP events reach the UI receiver as C_USER_VIP_INFO.
    /// </summary>
    void Process_NOTIFY_IF_VIP(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.C_USER_VIP_INFO;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// VIP draw status reaches the UI receiver as X_C_VIPDRAW_STATUS.
    /// </summary>
    void Process_NOTIFY_VIPDRAW_STATUS(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_VIPDRAW_STATUS;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// This event is tagged C_ILLEGAL_REQ rather than a VIP-named member. Trace it on the UI side
    /// under that name.
    /// </summary>
    void Process_NOTIFY_HAVE_VIP_PROPS(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.C_ILLEGAL_REQ;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    void Process_NOTIFY_ONEWORLD_DIRECTFLY(object param)
    {
    }

    /// <summary>
    /// SHOW_ICON is tagged X_C_NOTIFY_GUI_SHOW_TAG. The INTER_NOTIFY_GUI_SHOW_TAG event has its own
    /// handler, which forwards nothing, so in this class only SHOW_ICON produces that type.
    /// </summary>
    void Process_NOTIFY_SHOW_ICON(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_NOTIFY_GUI_SHOW_TAG;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    void Process_NOTIFY_ITEM_STRONG_INFO(object param)
    {

    }

    void Process_NOTIFY_GEM_FUSION_INFO(object param)
    {

    }

    /// <summary>
    /// The gift list is broadcast first and then sent to the UI receiver under the same member.
    /// MsgDispatch listeners are therefore called before the UI receiver.
    /// </summary>
    void Process_NOTIFY_SHOW_GIFT_LIST(object param)
    {
        MsgDispatch.SendMsg(GE_C_DISPATCH_MSGNET.X_C_SHOW_GIFT_LIST, param, false);
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_SHOW_GIFT_LIST;
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// Treasure news goes to the UI receiver as C_FIND_NEWS. Depot updates follow as C_STORAGE.
    /// </summary>
    void Process_NOTIFY_TREASURE_FIND_NEWS(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.C_FIND_NEWS;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// Depot updates reach the UI receiver as C_STORAGE.
    /// </summary>
    void Process_NOTIFY_TREASURE_DEPOT_UPDATE(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.C_STORAGE;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// The three SECRET events each map to their own C_NOTIFY member. RESULT is the one whose tag
    /// differs from its event name: it becomes C_NOTIFY_INIT_SECRET.
    /// </summary>
    void Process_NOTIFY_SECRET_PARAM(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.C_NOTIFY_SECRET_PARAM;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// SECRET_RESULT events reach the UI receiver as C_NOTIFY_INIT_SECRET.
    /// </summary>
    void Process_NOTIFY_SECRET_RESULT(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.C_NOTIFY_INIT_SECRET;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// SECRET_TYPE events reach the UI receiver as C_NOTIFY_SECRET_TYPE.
    /// </summary>
    void Process_NOTIFY_SECRET_TYPE(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.C_NOTIFY_SECRET_TYPE;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// SLAVE_DIE goes to the UI receiver, not the game receiver. Player death is handled
    /// differently, going to the game receiver and MsgDispatch.
    /// </summary>
    void Process_NOTIFY_SLAVE_DIE(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_SLAVE_DIE;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    void Process_NOTIFY_AUTO_FIGHT(object param)
    {
    }

    /// <summary>
    /// VIP changes reach the UI receiver as X_C_VIP_CHANGE.
    /// </summary>
    void Process_NOTIFY_VIP_CHANGE(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_VIP_CHANGE;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// Equipment changes are only broadcast as X_C_EQUIP_CHANGE. The equipment response below goes
    /// to the UI receiver instead.
    /// </summary>
    void Process_NOTIFY_EQUIP_CHANGE(object param)
    {
        MsgDispatch.SendMsg(GE_C_DISPATCH_MSGNET.X_C_EQUIP_CHANGE, param, false);
    }

    void Process_NOTIFY_ACH_COUNT(object param)
    {
    }

    /// <summary>
    /// The equipment response reaches the UI receiver as C_EQUIP_RESPONSE.
    /// </summary>
    void Process_NOTIFY_EQUIP_RES(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.C_EQUIP_RESPONSE;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    //PLAYER相关协议处理函数
    void Process_PLAYER_TURN(object param)
    {
    }
    void Process_PLAYER_WALK(object param)
    {
    }
    /// <summary>
    /// Sends the same X_C_SLOW_WALK type as Process_SLOW_WALK, so both events look the same to the
    /// game receiver apart from their payloads.
    /// </summary>
    void Process_PLAYER_SLOW_WALK(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_SLOW_WALK;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    void Process_PLAYER_RUN(object param)
    {
    }
    void Process_PLAYER_FOLLOW_END_HALF(object param)
    {
    }
    void Process_PLAYER_FOLLOW_END(object param)
    {
    }
    void Process_PLAYER_TURNTO_END(object param)
    {
    }
    /// <summary>
    /// Arrival at a path-finding target goes to the game receiver as X_C_WALK_TO_END. It closes the
    /// move started by a FIND_ROAD_GOTO message.
    /// </summary>
    void Process_PLAYER_GOTO_END(object param)
    {
        //发送消息
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_WALK_TO_END;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }
    void Process_MAP_LOAD_PROCESS(object param)
    {
    }

    void Process_MAP_LOAD_COMPLATE(object param)
    {

    }
    void Process_NOTIFY_REARM_RESULT(object param)
    {
    }
    void Process_NOTIFY_REARM_FINISHED_CONFIRM(object param)
    {
    }
    void Process_HUNTLIFE_INFO(object param)
    {
    }
    void Process_HUNTLIFE_ADD_ATTRINFO(object param)
    {
    }
    void Process_HUNTLIFE_SUC(object param)
    {
    }

    void Process_RES_ACH_RES(object param)
    {
        
    }

    /// <summary>
    /// Gem fusion results reach the UI receiver as RES_SYNTHESIS_GETSUCCESS. Inlay results are
    /// subscribed, but their handler forwards nothing.
    /// </summary>
    void Process_RES_GEM_STONE_FUSION(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.RES_SYNTHESIS_GETSUCCESS;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    void Process_RES_GEM_STONE_INLAY(object param)
    {
        
    }

    void Process_RES_SCREEN_COUNT_DOWN(object param)
    {
       
    }

    /// <summary>
    /// The dispose flag reaches the UI receiver as X_C_G_DISPOSE_FLAG. TOASTONE below follows the
    /// same path with its own type.
    /// </summary>
    void Process_RES_DISPOSE_FLAG(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_G_DISPOSE_FLAG;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// DISPOSE_TOASTONE events reach the UI receiver as X_C_DISPOSE_TOASTONE.
    /// </summary>
    void Process_DISPOSE_TOASTONE(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_DISPOSE_TOASTONE;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// Wash results are tagged XMD_RES_WASH_INFO_RESULT on the UI side, an XMD-prefixed member
    /// unlike most others.
    /// </summary>
    void Process_INTER_NOTIFY_WASH_RES(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.XMD_RES_WASH_INFO_RESULT;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// Mail bag changes are only broadcast, as X_C_OPERATOR_MAILBAG. The other mail handlers below
    /// all go to the UI receiver.
    /// </summary>
    void Process_INTER_NOTIFY_EMAIL_CHANGE_PACK(object param)
    {
        MsgDispatch.SendMsg(GE_C_DISPATCH_MSGNET.X_C_OPERATOR_MAILBAG, param, false);
    }

    /// <summary>
    /// Activity levels go to the UI receiver first and are then broadcast under the same
    /// X_C_ACTIVE_LIST member. Both sinks get the same payload object.
    /// </summary>
    void Process_INTER_NOTIFY_ACTIVITY_LEVEL(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_ACTIVE_LIST;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);

        MsgDispatch.SendMsg(GE_C_DISPATCH_MSGNET.X_C_ACTIVE_LIST, param, false);
    }

    /// <summary>
    /// New-function notices are tagged X_C_RED_POINT_FLAG on the UI side.
    /// </summary>
    void Process_INTER_NOTIFY_NEW_FUNCTION(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType =(int)GE_C_DISPATCH_MSGNET.X_C_RED_POINT_FLAG;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// Daily window ids reach the UI receiver as X_C_OPEN_WINDOWS. The ENABLE_WINDOW event uses the
    /// separate X_C_ALLOW_OPEN_WINDOWS type and carries no payload.
    /// </summary>
    void Process_INTER_NOTIFY_EVERY_DAY_WINDOWID(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_OPEN_WINDOWS;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// The main player's position goes to the game receiver as X_V2C_SYNC_POS. It is the only
    /// V2C-prefixed member in this class.
    /// </summary>
    void Process_INTER_NOTIFY_MAIN_PLAYER_POSITION(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_V2C_SYNC_POS;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }

    /// <summary>
    /// Guild shop refreshes reach the UI receiver as X_C_GUILD_REFRESH_SHOP.
    /// </summary>
    void Process_INTER_NOTIFY_REFRESH_GUILD_SHOP(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_GUILD_REFRESH_SHOP;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// A new-mail notice is the first of the mail messages below. Each reaches the UI receiver
    /// under its own type: new mail, deletion, list, title, data and item.
    /// </summary>
    void Process_INTER_NOTIFY_NEW_EMAIL(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_NEW_MAIL;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// Deletions reach the UI receiver as X_C_NOTIFY_DELETE_MAIL.
    /// </summary>
    void Process_INTER_NOTIFY_DELETE_MESSAGES(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_NOTIFY_DELETE_MAIL;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// The mail list reaches the UI receiver as X_C_LIST_MAIL.
    /// </summary>
    void Process_INTER_NOTIFY_MAIL(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_LIST_MAIL;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Mail titles reach the UI receiver as C_NOTIFY_OPEN_MAIL_TITLE.
    /// </summary>
    void Process_INTER_NOTIFY_MAIL_TITLE(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.C_NOTIFY_OPEN_MAIL_TITLE;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Mail data is tagged X_C_HAVE_READ_MAIL on the UI side.
    /// </summary>
    void Process_INTER_NOTIFY_MAIL_DATA(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_HAVE_READ_MAIL;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Mail items reach the UI receiver as C_NOTIFY_OPEN_MAIL_ITEM.
    /// </summary>
    void Process_INTER_NOTIFY_MAIL_ITEM(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.C_NOTIFY_OPEN_MAIL_ITEM;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// Fast-strengthen results reach the UI receiver as X_CMD_ONEKEY_STRENGTHEN_RES.
    /// </summary>
    void Process_INTER_NOTIFY_FAST_STRENGTHEN(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_CMD_ONEKEY_STRENGTHEN_RES;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// Mount operations go to the game receiver. Mount changes below go to the UI receiver instead,
    /// so the two mount events reach different sides.
    /// </summary>
    void Process_INTER_NOTIFY_OPERATOR_MOUNT(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_OP_MOUNT;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }

    /// <summary>
    /// Mount changes reach the UI receiver as X_C_MOUNT_CHANGE.
    /// </summary>
    void Process_INTER_NOTIFY_MOUNT_CHANGE(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_MOUNT_CHANGE;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }
    /// <summary>
    /// Like Process_ITEM_TALK, this handler sets msgType from a bare integer instead of an enum
    /// member. The UI receiver must match that exact number, and renumbering the enum will not
    /// update it.
    /// </summary>
    void Process_INTER_NOTIFY_NEW_REBORNATTRIBUTE_CHANGE(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = 32776;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// NPC name changes go to the game receiver as X_C_CHANGE_NAME. The separate INTER_NPC_NAME
    /// event has its own handler, which forwards nothing.
    /// </summary>
    void Process_INTER_NPC_NAME_CHANGE(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.X_C_CHANGE_NAME;    //协议ID
        info.param = param;
        gameMsgRec.interTogame(info);
    }

    /// <summary>
    /// The VCOIN shop list reaches the UI receiver as C_VCOIN_SHOP_LIST.
    /// </summary>
    void Process_INTER_VCOIN_SHOP_LIST(object param)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = (int)GE_C_DISPATCH_MSGNET.C_VCOIN_SHOP_LIST;    //协议ID
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// Uses the MsgInterToUI helper instead of building the Msgparam inline. The result is the same
    /// as in the other UI handlers.
    /// </summary>
    void Process_INTER_SKILL_DESP(object param)
    {
        MsgInterToUI(param, (int)(GE_C_DISPATCH_MSGNET.X_C_SKILL_DESP));
    }

    /// <summary>
    /// Shared form of the wrap-and-send pattern used inline throughout the class. It builds a new
    /// Msgparam with the given type and payload and calls the UI receiver. New UI-bound handlers
    /// can call it instead of repeating the four lines. It fails the same way as the inline form if
    /// uiMsgRec is null.
    /// </summary>
    void MsgInterToUI(object param, int msgtype)
    {
        InterSource.Msgparam info = new InterSource.Msgparam();
        info.msgType = msgtype;
      
        info.param = param;
        uiMsgRec.interToui(info);
    }

    /// <summary>
    /// Chart player appearance goes to the UI receiver through MsgInterToUI as
    /// X_C_CHART_PLAYER_FACADE.
    /// </summary>
    void Process_INTER_CHART_PLAYER_FACADE(object param)
    {
        MsgInterToUI(param, (int)(GE_C_DISPATCH_MSGNET.X_C_CHART_PLAYER_FACADE));
    }

    /// <summary>
    /// Guild application changes are only broadcast, as X_C_APPLY_GUILD_CHANGE. No receiver is
    /// called directly.
    /// </summary>
    void Process_INTER_APPLY_GUILD_CHANGE(object param)
    {
        MsgDispatch.SendMsg(GE_C_DISPATCH_MSGNET.X_C_APPLY_GUILD_CHANGE, param, false);
    }

#endregion
}
