using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AFEngine;
using InterMsg;

/// <summary>
/// 游戏逻辑的消息接收者（GameObject "Game" 上）：网络线程经 BasicRecver 放入的消息（interTogame）在 Update 中按顺序处理，
/// UI 发来的消息（uiTogame）立即处理；由消息驱动地图（DisplayMap）上的主角和其它对象：进出地图、相遇离开、走跑转向、
/// 攻击受伤死亡复活、状态（Buff）、特效
///
/// 没有固定类型的消息（README 的 "Game-server stand-in" 一节：data 为任意 JSON）这里读的字段：
///   INTER_USE_SKILL / INTER_USESKILL_EX {"id":施法者,"skill":技能,"x","y","target":目标}
///   INTER_INJURY {"id":受伤者,"hp":剩余血量,"maxhp"}      INTER_RSE_SKILL {"skill":主角放出的技能}
///   INTER_PLAY_EFFECT {"res":特效号,"x","y","id":挂在谁身上（可无）}
///   INTER_NPC_SHOW_FLAGS {"id":NPC,"flag":0 无 1 可接 2 可交} 或其列表
///   INTER_FIND_ROAD_GOTO "event:goto_..." 或 {"map","x","y","npc"}    INTER_ITEM_TALK 对话内容 或 {"msg"}
///   INTER_TASK_DESP 任务列表 [{"id","name","desp","state","p1".."p4"}]（见 XmlDataParse.ApplyTask）
/// </summary>
public class GameMsgReceive : MonoBehaviour
{
    public static string ZhanShenName = string.Empty;      // 战神的角色名，头顶显示战神称号

    public BuffController Buff;                             // 主角的状态图标栏

    [NonSerialized] public bool TalkToNpc;                  // 走向 NPC，到了之后对话
    [NonSerialized] public string LastFindNpcName = string.Empty;
    [NonSerialized] public uint LastFindNpcID;
    [NonSerialized] public DisplayObjectPlayer mTalkNpc;

    private readonly Queue<InterSource.Msgparam> mQueue = new Queue<InterSource.Msgparam>();
    private readonly Dictionary<uint, List<int>> mShownStatus = new Dictionary<uint, List<int>>();
    private InterSource.NetLoaderMaster mMaster;

    private static readonly List<GameObject> sEffectPool = new List<GameObject>();

    public UIMsgReceive mUIMsgRec { get { return Global.uiMsgReceive; } }

    public HookController _hookController { get { return GetComponent<HookController>(); } }

    public LittleMapCamera littleMapCamera { get { return mUIMsgRec._DisplayGround.littleMapCamera; } }

    #region 消息入口
    /// <summary>网络消息（网络线程调用）：放进队列</summary>
    public void interTogame(object obj)
    {
        lock (mQueue)
        {
            mQueue.Enqueue((InterSource.Msgparam)obj);
        }
    }

    /// <summary>UI 消息：指定角色进入游戏、摇杆移动</summary>
    public void uiTogame(object obj)
    {
        InterSource.Msgparam msg = (InterSource.Msgparam)obj;
        switch (msg.msgType)
        {
            case (int)UIGame_MSG.UIGM_DESIGNATE_PLAY:
                Global.mInterClient.EnterGame((string)msg.param);
                break;
            case (int)GameMsg.MOVE:
                if (DisplayMap.mTarget != null && msg.msgDirection >= 0)
                {
                    if (!XmlDataParse.JoystickDown)
                    {
                        DisplayMap.mTarget.StopMove();
                    }
                    XmlDataParse.JoystickDown = true;
                    DisplayMap.mRundir = msg.msgDirection;
                    DisplayMap.mTarget.walk(msg.msgDirection);
                }
                break;
            case (int)GameMsg.STOPMOVE:
                XmlDataParse.JoystickDown = false;
                DisplayMap.mRundir = -1;
                break;
        }
    }

    /// <summary>连上服务器（选择角色前）：开始加载地图公用资源（动画表、地图物品的图集）</summary>
    public void InitObjBegin()
    {
        if (DisplayMap.GameItem == null)
        {
            GameObject items = Resources.Load("GameController/GameItem", typeof(GameObject)) as GameObject;
            DisplayMap.GameItem = items == null ? null : items.GetComponent<tk2dSpriteCollectionData>();
        }
        if (mMaster == null)
        {
            mMaster = new InterSource.NetLoaderMaster();
            mMaster.TheInit("ch", SDKApi.getVersion(), Global.serverIP);
        }
    }

    private void OnEnable()
    {
        MsgDispatch.AddListener("ui" + 18432, OnMouseEvent);
        MsgDispatch.AddListener("ui" + 32899, OnGotoEnd);
    }

    private void OnDisable()
    {
        MsgDispatch.RemoveListener("ui" + 18432, OnMouseEvent);
        MsgDispatch.RemoveListener("ui" + 32899, OnGotoEnd);
    }

    private void Update()
    {
        int count;
        lock (mQueue)
        {
            count = mQueue.Count;
        }
        for (int i = 0; i < count; i++)
        {
            InterSource.Msgparam msg;
            lock (mQueue)
            {
                msg = mQueue.Dequeue();
            }
            Deal(msg);
        }
    }

    private void Deal(InterSource.Msgparam msg)
    {
        switch (msg.msgType)
        {
            case GE_C_DISPATCH_MSGNET.X_C_HERO_ENTER_MAP:
                if (DisplayMap.mTarget != null)
                {
                    UpdateActor(Global.mInterClient.mMainCharacter);
                }
                break;
            case GE_C_DISPATCH_MSGNET.ENTRY_MAP:
                EnterMap();
                break;
            case GE_C_DISPATCH_MSGNET.X_C_PLAYER_LEAVE_MAP:
                LeaveMap();
                break;
            case GE_C_DISPATCH_MSGNET.X_C_CONN:
                CreateMapConn(msg.param as List<InterMapConn>);
                break;
            case GE_C_DISPATCH_MSGNET.X_C_ACTOR_ENTER_MAP:
                AddActor(msg.param as InterGhost);
                break;
            case GE_C_DISPATCH_MSGNET.X_C_ACTOR_LEAVE_MAP:
                RemoveActor(msg.param as InterGhost);
                break;
            case GE_C_DISPATCH_MSGNET.X_C_WALK:
            case GE_C_DISPATCH_MSGNET.X_C_SLOW_WALK:
            case GE_C_DISPATCH_MSGNET.X_C_RUN:
                MoveActor(msg.param as InterGhost, msg.msgType == GE_C_DISPATCH_MSGNET.X_C_RUN);
                break;
            case GE_C_DISPATCH_MSGNET.X_C_WALK_RES:
            case GE_C_DISPATCH_MSGNET.X_V2C_SYNC_POS:
                SyncHeroPosition(msg.param as InterGhost, false);
                break;
            case GE_C_DISPATCH_MSGNET.X_C_MOVE_RES:
                SyncHeroPosition(msg.param as InterGhost, true);
                break;
            case GE_C_DISPATCH_MSGNET.X_C_TURN:
                TurnActor(msg.param as InterGhost);
                break;
            case GE_C_DISPATCH_MSGNET.X_C_WALK_TO_END:
                if (Global.uiMsgReceive._xmlDataParse != null)
                {
                    Global.uiMsgReceive._xmlDataParse.HideFlyButton();
                }
                break;
            case GE_C_DISPATCH_MSGNET.X_C_ATTACK:
            case GE_C_DISPATCH_MSGNET.X_C_USESKILL_EX:
                UseSkill(msg.param as Dictionary<object, object>);
                break;
            case GE_C_DISPATCH_MSGNET.X_C_G_DAMAGE:
                SkillResult(msg.param as Dictionary<object, object>);
                break;
            case GE_C_DISPATCH_MSGNET.X_C_AFFECTED:
                Injury(msg.param as Dictionary<object, object>);
                break;
            case GE_C_DISPATCH_MSGNET.X_C_HPMP:
                HpChange(msg.param as InterGhost);
                break;
            case GE_C_DISPATCH_MSGNET.X_C_DIE:
                Die(msg.param as InterGhost);
                break;
            case GE_C_DISPATCH_MSGNET.X_C_RELIVE_RES:
                Relive(msg.param as InterGhost);
                break;
            case GE_C_DISPATCH_MSGNET.X_C_STATUS:
                ApplyStatus(msg.param is InterGhost ? ((InterGhost)msg.param).mID : Convert.ToUInt32(msg.param));
                break;
            case GE_C_DISPATCH_MSGNET.X_C_PLAYERS:
            case GE_C_DISPATCH_MSGNET.X_C_OP_MOUNT:
                UpdateActor(msg.param as InterGhost);
                break;
            case GE_C_DISPATCH_MSGNET.X_C_CHANGE_PK:
            case GE_C_DISPATCH_MSGNET.X_C_CHANGE_NAME:
                RefreshName(msg.param as InterGhost);
                break;
            case GE_C_DISPATCH_MSGNET.X_C_ACTIVATE_JOB:
                if (msg.param is InterGhost)
                {
                    SetPlayerTitle(((InterGhost)msg.param).mID);
                }
                break;
            case GE_C_DISPATCH_MSGNET.X_C_CHANGE_MODE_RES:
                Global.Alert("攻击模式：" + AttackModeName(Convert.ToInt32(msg.param)));
                DisplayMap.RefreshGhostNameLevel();
                break;
            case GE_C_DISPATCH_MSGNET.X_C_KEY_EFFECT:
                PlayEffect(msg.param as Dictionary<object, object>);
                break;
            case GE_C_DISPATCH_MSGNET.X_C_SHOW_FLAG:
                ShowNpcFlags(msg.param);
                break;
            case GE_C_DISPATCH_MSGNET.X_C_GOTO:
                GotoTarget(msg.param);
                break;
            case GE_C_DISPATCH_MSGNET.X_C_LIST_TASK:
                Global.uiMsgReceive.InsertTask(msg.param);
                break;
            case InterRecEvent.ITEM_TALK:
                ItemTalk(msg.param);
                break;
        }
    }
    #endregion

    #region 地图
    // 进入地图：建主角，放入地图上已有的对象和连接点；已在地图中时先清掉旧地图
    private void EnterMap()
    {
        InterChar hero = Global.mInterClient.mMainCharacter;
        bool change = DisplayMap.mTarget != null;
        if (change)
        {
            ClearWorld();
            DisplayMap.ChangeMapLoading = true;
        }
        InitObjBegin();
        DisplayMap.entermap(Global.mInterClient.mMap.mMapFile, 0, mMaster, hero.mX, hero.mY);
        List<InterGhost> ghosts;
        lock (Global.mInterClient.mMap.mGhosts)
        {
            ghosts = new List<InterGhost>(Global.mInterClient.mMap.mGhosts.Values);
        }
        foreach (InterGhost g in ghosts)
        {
            AddActor(g);
        }
        if (change)
        {
            Global.uiMsgReceive.uiToui(new InterSource.Msgparam(InterSource.MsgCode.MapActive, null));
        }
    }

    // 离开地图（传送）：停下主角，显示切换地图的加载画面
    private void LeaveMap()
    {
        if (DisplayMap.mTarget == null)
        {
            return;
        }
        DisplayMap.mTarget.StopMove();
        DisplayMap.ChangeMapLoading = true;
        Global.uiMsgReceive.uiToui(new InterSource.Msgparam(InterSource.MsgCode.CharcreateActive, null));
    }

    /// <summary>清掉地图上的所有对象（换地图、回到登录）</summary>
    public void ClearWorld()
    {
        if (DisplayMap.mLayerMid != null)
        {
            foreach (DisplayPixesObject obj in DisplayMap.mLayerMid.mObjs.ToArray())
            {
                if (obj != null)
                {
                    obj.DestroyTheEnd(true);
                }
            }
            DisplayMap.mLayerMid.TheInit();
        }
        DisplayMap.mTarget = null;
        DisplayMap.initflag = false;
        DisplayMap.CleanData(false);
        mShownStatus.Clear();
        mTalkNpc = null;
        TalkToNpc = false;
        XmlDataParse.JoystickDown = false;
        ClearAttackEffectList();
    }

    private void CreateMapConn(List<InterMapConn> conns)
    {
        if (conns == null || DisplayMap.mGround == null)
        {
            return;
        }
        foreach (InterMapConn c in conns)
        {
            DisplayMap.SetMapconnData(c.mDesMapID, c.mFromX, c.mFromY);
        }
    }
    #endregion

    #region 地图对象
    private static bool IsHero(uint id)
    {
        return DisplayMap.mTarget != null && DisplayMap.mTarget.mParam == id;
    }

    private static DisplayObjectPlayer Find(uint id)
    {
        if (IsHero(id))
        {
            return DisplayMap.mTarget;
        }
        return DisplayMap.mLayerMid == null ? null : DisplayMap.mLayerMid.find_object(id) as DisplayObjectPlayer;
    }

    // 对象的数据：主角为 mMainCharacter，其它为地图上的 ghost
    public static InterGhost GhostOf(uint id)
    {
        if (Global.mInterClient.mMainCharacter.mID == id)
        {
            return Global.mInterClient.mMainCharacter;
        }
        InterGhost g;
        lock (Global.mInterClient.mMap.mGhosts)
        {
            Global.mInterClient.mMap.mGhosts.TryGetValue(id.ToString(), out g);
        }
        return g;
    }

    // 有对象进入视野：按类型建显示对象
    private void AddActor(InterGhost g)
    {
        if (g == null || DisplayMap.mLayerMid == null || IsHero(g.mID) || g.mID == Global.mInterClient.mMainCharacter.mID)
        {
            return;
        }
        DisplayPixesObject old = DisplayMap.mLayerMid.find_object(g.mID);
        if (old != null)
        {
            old.set_position(g.mX, g.mY);
            return;
        }
        if (g.mType == (int)GhostTypeDef.item)
        {
            DisplayObjectItem item = NewActor<DisplayObjectItem>("GameController/Player/Item");
            item.TheInit(DisplayMap.mVDDLoader);
            item.mParam = g.mID;
            item.mObjectType = g.mType;
            item.Display_ObjectItem(g.mX, g.mY, g.mMapItemType, 1f);
            item.mName = g.mName;
            DisplayMap.mLayerMid.add_object(item);
            item.SetName(g.mName, g.mNameColor, 0, 0, false);
            return;
        }
        DisplayObjectPlayer obj = NewActor<DisplayObjectPlayer>(g.mType == (int)AF.ObjectType.GHOST_TYPE_PLAYER ? "GameController/Player/Player" : "GameController/Player/Monster");
        obj.mParam = g.mID;
        obj.mObjectType = g.mType;
        obj.mName = g.mName;
        obj.mGender = g.mGhostGender;
        obj.mLevel = g.mLevel;
        obj.mRebornLevel = g.mRebornLevel;
        obj.mEquipEffect = g.mEquipEffect;
        obj.mTeXiao = g.mTeXiao;
        obj._gameMsgReceive = this;
        obj.set_position(g.mX, g.mY);
        obj.mPlayer.Direction = g.mDir;
        DisplayMap.mLayerMid.add_object(obj);
        DressActor(obj, g);
        obj.SetHP(g.mHp, g.mMaxHp);
        DisplayMap.SetGhostName(g, obj);
        if (g.mDead != 0 || (g.mMaxHp > 0 && g.mHp <= 0))
        {
            obj.dead();
        }
        if (g.mStatus.Count > 0)
        {
            ApplyStatus(g.mID);
        }
        if (g.mName == ZhanShenName)
        {
            obj.ShowTitle();
        }
    }

    private T NewActor<T>(string prefab) where T : DisplayPixesObject
    {
        GameObject go = (GameObject)Instantiate(Resources.Load(prefab, typeof(GameObject)));
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        return go.GetComponent<T>();
    }

    private static void DressActor(DisplayObjectPlayer obj, InterGhost g)
    {
        obj.Dress(0, g.mCloth);
        obj.Dress(1, g.mWeapon);
        obj.Dress(2, g.mWing);
        obj.Dress(3, g.mMount);
    }

    // 对象离开视野
    private void RemoveActor(InterGhost g)
    {
        if (g == null || DisplayMap.mLayerMid == null || IsHero(g.mID))
        {
            return;
        }
        DisplayPixesObject obj = DisplayMap.mLayerMid.find_object(g.mID);
        if (obj == null)
        {
            return;
        }
        if (DisplayMap.mTarget != null && DisplayMap.mTarget.AttackTarget == obj)
        {
            DisplayMap.mTarget.AttackTarget = null;
        }
        if (mTalkNpc == obj)
        {
            mTalkNpc = null;
        }
        mShownStatus.Remove(g.mID);
        DisplayMap.mLayerMid.remove_object(obj);
        obj.DestroyTheEnd(true);
    }

    // 其它对象走、跑（主角自己的移动由本地先行，服务器的回应见 SyncHeroPosition）
    private void MoveActor(InterGhost g, bool run)
    {
        if (g == null || IsHero(g.mID))
        {
            return;
        }
        DisplayObjectPlayer obj = Find(g.mID);
        if (obj == null)
        {
            AddActor(GhostOf(g.mID));
            return;
        }
        if (run)
        {
            obj.run(g.mDir, g.mX, g.mY);
        }
        else
        {
            obj.walk(g.mDir, g.mX, g.mY);
        }
    }

    // 服务器给出的主角位置：与本地不一致（被拉回、强制移动）时以服务器为准
    private void SyncHeroPosition(InterGhost g, bool force)
    {
        if (g == null)
        {
            return;
        }
        if (!IsHero(g.mID))
        {
            if (force && Find(g.mID) != null)
            {
                Find(g.mID).set_position(g.mX, g.mY);
            }
            return;
        }
        DisplayGameObjectMain hero = DisplayMap.mTarget;
        if (force || (hero.mState == IDCode.PLAYER_STATUS_FREE && (hero.mLogicPositionX != g.mX || hero.mLogicPositionY != g.mY)))
        {
            hero.StopMove();
            hero.set_position(g.mX, g.mY);
            DisplayMap.mFocusX = g.mX * DisplayMap.cellWidth + DisplayMap.cellWidth / 2;
            DisplayMap.mFocusY = g.mY * DisplayMap.cellHeight + DisplayMap.cellHeight / 2;
        }
    }

    private void TurnActor(InterGhost g)
    {
        DisplayObjectPlayer obj = g == null || IsHero(g.mID) ? null : Find(g.mID);
        if (obj != null)
        {
            obj.trun(g.mDir);
        }
    }

    // 外观、等级变化
    private void UpdateActor(InterGhost g)
    {
        DisplayObjectPlayer obj = g == null ? null : Find(g.mID);
        if (obj == null)
        {
            return;
        }
        obj.mLevel = g.mLevel;
        obj.mRebornLevel = g.mRebornLevel;
        if (obj.IsOnMount() && g.mMount <= 0)
        {
            obj.DownMount();
        }
        DressActor(obj, g);
        obj.SetHP(g.mHp, g.mMaxHp);
        DisplayMap.SetGhostName(g, obj);
        if (IsHero(g.mID))
        {
            Global.uiMsgReceive.leftTopController.start();   // the left top's level, power and money
            Global.uiMsgReceive.leftTopController.HpMpUpdate();
        }
    }

    private void RefreshName(InterGhost g)
    {
        DisplayObjectPlayer obj = g == null ? null : Find(g.mID);
        if (obj != null)
        {
            DisplayMap.SetGhostName(GhostOf(g.mID) ?? g, obj);
        }
    }

    /// <summary>头顶显示称号（战神）</summary>
    public void SetPlayerTitle(object param)
    {
        uint id = Convert.ToUInt32(param);
        if (IsHero(id))
        {
            DisplayMap.mTarget.SetMainPlayerTitle();
            DisplayMap.mTarget.ShowTitle();
        }
        else if (Find(id) != null)
        {
            Find(id).ShowTitle();
        }
    }

    private void HpChange(InterGhost g)
    {
        DisplayObjectPlayer obj = g == null ? null : Find(g.mID);
        if (obj == null)
        {
            return;
        }
        bool add = g.mHp >= obj.mCurHp;
        obj.SetHP(g.mHp, g.mMaxHp);
        if (IsHero(g.mID))
        {
            MsgDispatch.SendMsg(MsgID.MsgMainCharacterHpChange, add);
            Global.uiMsgReceive.leftTopController.HpMpUpdate();
            if (!add)
            {
                Global.uiMsgReceive._GamePanelController.TellGetHurt();
            }
        }
    }

    private void Die(InterGhost g)
    {
        DisplayObjectPlayer obj = g == null ? null : Find(g.mID);
        if (obj == null)
        {
            return;
        }
        obj.SetHP(0, obj.mMaxHp);
        obj.dead();
        if (IsHero(g.mID))
        {
            DisplayMap.mTarget.StopMove();
            DisplayMap.mTarget.AttackTarget = null;
            g.mHp = 0;
            Global.uiMsgReceive.leftTopController.HpMpUpdate();
            Global.uiMsgReceive.uiToui(new InterSource.Msgparam(InterSource.MsgCode.PlayerDie, null));
        }
        else if (DisplayMap.mTarget != null && DisplayMap.mTarget.AttackTarget == obj)
        {
            DisplayMap.mTarget.AttackTarget = null;
        }
    }

    // 复活：回到空闲，站到服务器给的位置
    private void Relive(InterGhost g)
    {
        DisplayObjectPlayer obj = g == null ? null : Find(g.mID);
        if (obj == null)
        {
            return;
        }
        obj.mState = IDCode.PLAYER_STATUS_FREE;
        obj.mPlayer.Action = global::Action.noAction;
        obj.set_position(g.mX, g.mY);
        obj.SetHP(g.mHp, g.mMaxHp);
        if (IsHero(g.mID))
        {
            Global.uiMsgReceive.leftTopController.HpMpUpdate();
            Global.uiMsgReceive.uiToui(new InterSource.Msgparam(InterSource.MsgCode.PlayerLive, null));
        }
    }

    private static int Int(Dictionary<object, object> d, string key, int def = 0)
    {
        object v;
        return d != null && d.TryGetValue(key, out v) && v != null ? Convert.ToInt32(v) : def;
    }

    // 放技能：施法者转向、做动作并放出特效
    private void UseSkill(Dictionary<object, object> d)
    {
        if (d == null)
        {
            return;
        }
        uint owner = (uint)Int(d, "id", (int)Global.mInterClient.mMainCharacter.mID);
        DisplayObjectPlayer obj = Find(owner);
        if (obj == null)
        {
            return;
        }
        Eff e = new Eff();
        e.skill_type = Int(d, "skill");
        e.paramX = Int(d, "x", obj.mLogicPositionX);
        e.paramY = Int(d, "y", obj.mLogicPositionY);
        e.paramID = (uint)Int(d, "target");
        e.ownerID = owner;
        e.resID = Int(d, "res");
        obj.attack(e);
        if (IsHero(owner))
        {
            DisplayEffectFactory.SendSkillCDMsg(e.skill_type);
        }
    }

    // 主角技能的结果：开始冷却
    private void SkillResult(Dictionary<object, object> d)
    {
        int skill = Int(d, "skill");
        if (skill > 0)
        {
            DisplayEffectFactory.SendSkillCDMsg(skill);
        }
    }

    private void Injury(Dictionary<object, object> d)
    {
        uint id = (uint)Int(d, "id");
        DisplayObjectPlayer obj = Find(id);
        if (obj == null)
        {
            return;
        }
        obj.SetHP(Int(d, "hp", obj.mCurHp), Int(d, "maxhp", obj.mMaxHp));
        if (IsHero(id))
        {
            // the hero's own data and the left top, as HpChange has them
            Global.mInterClient.mMainCharacter.mHp = Int(d, "hp", Global.mInterClient.mMainCharacter.mHp);
            Global.mInterClient.mMainCharacter.mMaxHp = Int(d, "maxhp", Global.mInterClient.mMainCharacter.mMaxHp);
            Global.uiMsgReceive._GamePanelController.TellGetHurt();
            MsgDispatch.SendMsg(MsgID.MsgMainCharacterHpChange, false);
            Global.uiMsgReceive.leftTopController.HpMpUpdate();
        }
    }

    // 在地图某处（或某对象身上）放一段特效
    private void PlayEffect(Dictionary<object, object> d)
    {
        if (d == null || DisplayMap.mLayerMid == null)
        {
            return;
        }
        Eff e = new Eff();
        e.resID = e.skill_type = Int(d, "res");
        e.ownerID = (uint)Int(d, "id");
        DisplayObjectPlayer owner = Find(e.ownerID);
        e.paramX = Int(d, "x", owner != null ? owner.mLogicPositionX : 0);
        e.paramY = Int(d, "y", owner != null ? owner.mLogicPositionY : 0);
        DisplayEffectMCAirPosition effect = new DisplayEffectMCAirPosition();
        effect.Display_EffectMCAirPosition(e, 1);
        effect.TheInit();
        effect.start();
    }

    private static string AttackModeName(int mode)
    {
        switch (mode)
        {
            case Championship.PEACE: return "全体";
            case Championship.TEAM: return "和平";
            case Championship.GROUP: return "组队";
            case Championship.GUILD: return "公会";
            case Championship.KILL: return "善恶";
            default: return "阵营";
        }
    }

    // NPC 头上的任务标记
    private void ShowNpcFlags(object param)
    {
        List<object> list = param as List<object>;
        if (list == null)
        {
            list = new List<object>();
            list.Add(param);
        }
        foreach (object o in list)
        {
            Dictionary<object, object> d = o as Dictionary<object, object>;
            DisplayObjectPlayer npc = Find((uint)Int(d, "id"));
            if (npc == null)
            {
                continue;
            }
            npcflag[] flags = npc.GetComponentsInChildren<npcflag>(true);
            npcflag flag = flags.Length > 0 ? flags[0] : null;
            if (flag == null)
            {
                GameObject go = new GameObject("npcflag");
                go.transform.parent = npc.transform;
                go.transform.localPosition = new Vector3(0f, 120f, -1f);
                go.transform.localScale = Vector3.one;
                flag = go.AddComponent<npcflag>();
            }
            switch (Int(d, "flag"))
            {
                case 1: flag.npcFlagAccept(); break;
                case 2: flag.npcFlagComlete(); break;
                default: flag.gameObject.SetActive(false); break;
            }
        }
    }

    // 服务器让主角寻路
    private void GotoTarget(object param)
    {
        Dictionary<object, object> d = param as Dictionary<object, object>;
        if (d != null)
        {
            DisplayMap.CrossAutoFindRoad((string)d["map"], Int(d, "x"), Int(d, "y"), d.ContainsKey("npc") ? (string)d["npc"] : string.Empty, 1);
        }
        else if (param is string)
        {
            Global.uiMsgReceive._xmlDataParse.GotoTheTarget((string)param);
        }
    }

    // 使用物品弹出的对话
    private void ItemTalk(object param)
    {
        Dictionary<object, object> d = param as Dictionary<object, object>;
        XmlDataParse xml = Global.uiMsgReceive._xmlDataParse;
        xml.mCurNpcID = 0;
        xml.mDialogHtml = d != null ? (string)d["msg"] : (string)param;
        Global.uiMsgReceive.uiToui(new InterSource.Msgparam(InterSource.MsgCode.TALKOPEN, xml.mDialogHtml));
    }

    // 点在地图上（MouseEventDispatch 的 "ui18432"，抬起时，手指下没有界面）：点到 NPC 走过去与它对话，点到物品走过去拾取，点到别的玩家选他为目标，
    // 否则走到点的格子。屏幕中心是地图相机所对的像素，一个屏幕像素是 DisplayMap.mHeight * orthographicSize / 屏幕半高 个地图像素
    // （同 DisplayGround 的 screenHalfH）
    private void OnMouseEvent(object param)
    {
        DisplayGameObjectMain hero = DisplayMap.mTarget;
        if ((int)param != MouseEventDispatch.TYPE_LEFT_UP || hero == null || UICamera.hoveredObject != null || mUIMsgRec.GameCameraEffect.showLoading)
        {
            return;
        }
        Camera map = Camera.main;
        float scale = DisplayMap.mHeight * map.orthographicSize / (Screen.height / 2f);
        int x = (int)((map.transform.localPosition.x + (Input.mousePosition.x - Screen.width / 2f) * scale) / DisplayGround.mCellWidth);
        int y = (int)((-map.transform.localPosition.y - (Input.mousePosition.y - Screen.height / 2f) * scale) / DisplayGround.mCellHeight);
        InterGhost tapped = null;
        lock (Global.mInterClient.mMap.mGhosts)
        {
            foreach (InterGhost g in Global.mInterClient.mMap.mGhosts.Values)
            {
                if (Mathf.Abs(g.mX - x) <= 1 && Mathf.Abs(g.mY - y) <= 1 && (g.mType == IDCode.RESOURCE_NPC || g.mType == (int)GhostTypeDef.item || g.mType == (int)GhostTypeDef.player)
                    && (tapped == null || Mathf.Abs(g.mX - x) + Mathf.Abs(g.mY - y) <= Mathf.Abs(tapped.mX - x) + Mathf.Abs(tapped.mY - y)))
                {
                    tapped = g;     // the nearest to the tapped cell (of two as near, the later)
                }
            }
        }
        TalkToNpc = tapped != null && tapped.mType == IDCode.RESOURCE_NPC;
        if (tapped == null || tapped.mType != (int)GhostTypeDef.player)
        {
            DisplayMap.mIsCrossAuto = false;    // a walk of the user's own, as the joystick's
        }
        if (TalkToNpc)
        {
            DisplayMap.mLastFindTargetName = LastFindNpcName = tapped.mName;
            DisplayMap.mLastFindTargetID = LastFindNpcID = tapped.mID;
            mTalkNpc = DisplayMap.mLayerMid.find_object(tapped.mID) as DisplayObjectPlayer;
            hero.Goto(tapped.mX, tapped.mY);
        }
        else if (tapped != null && tapped.mType == (int)GhostTypeDef.player)
        {
            hero.AttackTarget = DisplayMap.mLayerMid.find_object(tapped.mID);    // another player: the target (OtherPlayerStatus)
        }
        else if (tapped != null)
        {
            DisplayMap.mLastFindTargetName = string.Empty;     // only a walk to an NPC talks on arrival
            DisplayMap.mPickUpItemID = tapped.mID;
            hero.Goto(tapped.mX, tapped.mY, 0);
        }
        else
        {
            // 阻挡的格子：走到它旁边最近的可走格子（DisplayMap.FindPointToGo）
            Vector2 cell = DisplayMap.GetBlockLogic(x, y) > 0 ? DisplayMap.FindPointToGo(x, y) : new Vector2(x, y);
            DisplayMap.mLastFindTargetName = string.Empty;
            hero.Goto((int)cell.x, (int)cell.y, 0);
        }
    }

    // 寻路走到了（DisplayGameObjectMain 的 "ui32899"，传送后 CameraEffect 也发）：要对话的 NPC 在身边就与它对话
    // 寻路的目标是 NPC（任务链接、活动提示：DisplayMap.mLastFindTargetName）时也与它对话
    private void OnGotoEnd(object param)
    {
        if (!TalkToNpc && DisplayMap.mLayerMid != null)
        {
            lock (Global.mInterClient.mMap.mGhosts)
            {
                foreach (InterGhost g in Global.mInterClient.mMap.mGhosts.Values)
                {
                    if (g.mType == IDCode.RESOURCE_NPC && g.mName == DisplayMap.mLastFindTargetName)
                    {
                        TalkToNpc = true;
                        LastFindNpcName = g.mName;
                        LastFindNpcID = g.mID;
                        mTalkNpc = DisplayMap.mLayerMid.find_object(g.mID) as DisplayObjectPlayer;
                    }
                }
            }
        }
        CheckTalkToNpc();
    }

    // 走到要对话的 NPC 身边后与它对话
    private void CheckTalkToNpc()
    {
        DisplayGameObjectMain hero = DisplayMap.mTarget;
        if (!TalkToNpc || hero == null || mTalkNpc == null || hero.mState != IDCode.PLAYER_STATUS_FREE)
        {
            return;
        }
        if (Mathf.Abs(hero.mLogicPositionX - mTalkNpc.mLogicPositionX) > 2 || Mathf.Abs(hero.mLogicPositionY - mTalkNpc.mLogicPositionY) > 2)
        {
            return;
        }
        TalkToNpc = false;
        XmlDataParse xml = Global.uiMsgReceive._xmlDataParse;
        xml.mCurNpcID = (int)LastFindNpcID;
        xml.mTalkNPCName = LastFindNpcName;
        xml.PlayNpcSound(LastFindNpcName, mTalkNpc.transform.position);
        Global.mInterClient.NpcTalk((int)LastFindNpcID, "100");
    }
    #endregion

    #region 状态（Buff）
    // 0 法神盾、54 金钟罩、55 狂暴 每调用一次 BuffSelector 切换一次
    private static bool IsToggle(int status)
    {
        return status == 0 || status == 54 || status == 55;
    }

    /// <summary>按对象当前的状态表更新状态图标、颜色和特效</summary>
    private void ApplyStatus(uint id)
    {
        DisplayObjectPlayer obj = Find(id);
        InterGhost g = GhostOf(id);
        if (obj == null || g == null)
        {
            return;
        }
        bool isMain = obj == DisplayMap.mTarget;
        List<int> shown;
        if (!mShownStatus.TryGetValue(id, out shown))
        {
            mShownStatus[id] = shown = new List<int>();
        }
        Dictionary<int, InterStatus> status;
        lock (Global.mInterClient.mMap.mGhosts)
        {
            status = new Dictionary<int, InterStatus>(g.mStatus);
        }
        BuffSelector selector = new BuffSelector(Buff);
        foreach (KeyValuePair<int, InterStatus> s in status)
        {
            bool change = shown.Contains(s.Key);
            if (change && IsToggle(s.Key))
            {
                continue;
            }
            int special = selector.Buff_Hander(isMain, s.Key, s.Value, obj, -1, change);
            if (!change)
            {
                shown.Add(s.Key);
            }
            ShowSpecial(obj, s.Key, special);
        }
        foreach (int key in shown.ToArray())
        {
            if (status.ContainsKey(key))
            {
                continue;
            }
            shown.Remove(key);
            int special = selector.Buff_Hander(isMain, key, new InterStatus(), obj, -1, true);
            ShowSpecial(obj, key, special);
            switch (key)
            {
                case 1:
                case 16:
                    obj.mAlphaColor = false;
                    break;
                case 4:
                case 5:
                    obj.mGreenColor = false;
                    break;
                case 20:
                    obj.mPetrifaction = false;
                    obj.mGrayColor = false;
                    break;
            }
        }
        CheckParalysis(obj);
    }

    // 特殊状态的特效：法神盾由技能412的特效显示，金钟罩、狂暴显示身上的特效
    private void ShowSpecial(DisplayObjectPlayer obj, int status, int special)
    {
        switch (status)
        {
            case 0:
                if (special == 0 && obj.MoFaDunEffect == null)
                {
                    Eff e = new Eff();
                    e.skill_type = 412;
                    e.ownerID = obj.mParam;
                    e.paramID = obj.mParam;
                    e.paramX = obj.mLogicPositionX;
                    e.paramY = obj.mLogicPositionY;
                    DisplayEffect shield = DisplayEffectFactory.BuildEffect(e);
                    if (shield != null)
                    {
                        shield.start();
                    }
                }
                else if (special == -1 && obj.MoFaDunEffect != null)
                {
                    if (obj.MoFaDun != null)
                    {
                        obj.MoFaDun.DestroyTheEnd();
                    }
                    Destroy(obj.MoFaDunEffect);
                    obj.MoFaDunEffect = null;
                }
                break;
            case 54:
                if (obj.JinZhongZhaoEffect != null)
                {
                    obj.JinZhongZhaoEffect.SetActive(obj.mJinZhongZhao);
                }
                break;
            case 55:
                if (obj.KuangBaoEffect != null)
                {
                    obj.KuangBaoEffect.SetActive(obj.mKuangBao);
                }
                break;
        }
    }

    /// <summary>麻痹（状态20）时显示麻痹动画</summary>
    public void CheckParalysis(DisplayObjectPlayer obj)
    {
        InterGhost g = GhostOf(obj.mParam);
        bool paralysis = g != null && g.mStatus.ContainsKey(20);
        obj.mPetrifaction = paralysis;
        obj.mGrayColor = paralysis;
        if (obj.ParalysisStat == null)
        {
            return;
        }
        obj.ParalysisStat.gameObject.SetActive(paralysis);
        if (paralysis && obj.ParalysisStat.GetComponent<DisplayParalysis>() == null)
        {
            obj.ParalysisStat.gameObject.AddComponent<DisplayParalysis>().mParalysisEffect = obj.ParalysisStat;
        }
    }

    /// <summary>主角进入地图时显示身上已有的状态</summary>
    public void CheckRingBuff()
    {
        if (DisplayMap.mTarget != null)
        {
            mShownStatus.Remove(DisplayMap.mTarget.mParam);
            ApplyStatus(DisplayMap.mTarget.mParam);
        }
    }
    #endregion

    #region 攻击特效的物体（复用）
    /// <summary>取一个特效物体：mapEffect 为地图上的特效（带 DisplayEffectMapFly），否则为挂在角色身上的</summary>
    public static GameObject CloneAttackEffect(bool mapEffect)
    {
        GameObject go = sEffectPool.Find(e => e != null && !e.activeSelf && (e.GetComponent<DisplayEffectMapFly>() != null) == mapEffect);
        if (go == null)
        {
            go = (GameObject)Instantiate(Resources.Load(mapEffect ? "GameController/Effect/MapEffect" : "GameController/Effect/OwnerEffect", typeof(GameObject)));
            go.transform.parent = Global.mGameReceive.transform;
            tk2dSprite sprite = go.GetComponent<tk2dSprite>();
            if (mapEffect)
            {
                go.GetComponent<DisplayEffectMapFly>().mSprite = sprite;
            }
            sEffectPool.Add(go);
        }
        go.SetActive(true);
        if (mapEffect)
        {
            go.GetComponent<DisplayEffectMapFly>().Init();
        }
        return go;
    }

    /// <summary>特效播完：物体收回，留待下次使用</summary>
    public static void DestroyAttackEffect(GameObject go)
    {
        if (go == null)
        {
            return;
        }
        go.SetActive(false);
        go.transform.parent = Global.mGameReceive.transform;
        if (!sEffectPool.Contains(go))
        {
            sEffectPool.Add(go);
        }
    }

    /// <summary>换地图时销毁所有特效物体</summary>
    public static void ClearAttackEffectList()
    {
        foreach (GameObject go in sEffectPool)
        {
            if (go != null)
            {
                Destroy(go);
            }
        }
        sEffectPool.Clear();
    }
    #endregion
}
