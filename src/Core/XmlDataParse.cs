using System;
using System.Collections.Generic;
using UnityEngine;
using InterMsg;

/// <summary>
/// GameObject "Game" 上的任务与对话数据：任务表（服务器的任务描述）、NPC 对话内容、左侧任务栏、链接文字的处理
/// （寻路、飞鞋、物品和名字链接、发给服务器的事件）、自动拾取、NPC 对话音效（Resources/Config/NpcSound）
///
/// 链接（[url=...]）的格式：
///   event:local_tipitm_物品名   显示物品说明          event:local_name_角色名   点击角色名
///   event:local_GPS_地图_x_y    走到坐标              event:goto_类型_地图_x_y_目标[_战斗]  寻路（DisplayMap.DoGotoCommand）
///   event:fly_地图_x_y[_目标]   飞鞋传送（发给服务器）  其它 event:...           发给服务器（NPC 对话中发给该 NPC）
/// 任务（INTER_TASK_DESP 列表 / INTER_TASK_CHANGE 单个）：{"id","name","desp":任务描述xml,"state","p1".."p4"}，state 为 -1 时删除；
/// 没有 name/desp 时取任务表 Resources/Config/Task.xml 中该任务的名字和描述模板（{0}..{3} 为 p1..p4）
/// </summary>
public class XmlDataParse : MonoBehaviour
{
    public static XmlDataParse mInstance;
    public static bool JoystickDown;            // 摇杆按着
    public static bool PointerStatus;           // 鼠标左键按着
    public static bool BeginPickUp;             // 自动拾取身边的物品
    public static bool mIsGetTask;              // 刚接了任务
    public static bool mIsFirstOpenTask;        // 第一次打开任务（不自动做任务）

    public GameObject TargetRingObj;            // 选中目标脚下的圈
    public GameObject mFlyButton;               // 飞鞋按钮
    public UISprite TaskButtonBG;               // 左侧 任务/组队 页签
    public UISprite TeamButtonBG;
    public NpcTalkSound _NpcTalkSound;

    // 任务
    [NonSerialized] public Dictionary<int, TaskData> mTaskMap = new Dictionary<int, TaskData>();
    [NonSerialized] public int mTaskCount;
    [NonSerialized] public int HookTaskID = TaskLabelData.TASK_XYCM;          // 挂机（降妖除魔）任务
    [NonSerialized] public int OtherTaskID = TaskLabelData.TASK_GUILD_TASK;   // 加入公会的任务
    [NonSerialized] public string mTaskHtml = string.Empty;
    [NonSerialized] public string mCurTaskHtml = string.Empty;
    [NonSerialized] public string mTaskName = string.Empty;
    [NonSerialized] public UILabel mLeftTaskLabel;
    [NonSerialized] public TaskController taskController;
    // NPC 对话
    [NonSerialized] public int mCurNpcID;
    [NonSerialized] public string mTalkNPCName = string.Empty;
    [NonSerialized] public string mDialogHtml = string.Empty;
    [NonSerialized] public string mDialogButtonText = string.Empty;
    [NonSerialized] public string mState = string.Empty;
    [NonSerialized] public string mTaskID = string.Empty;
    [NonSerialized] public string mTaskLinktext = string.Empty;
    [NonSerialized] public string mFinishText = string.Empty;
    [NonSerialized] public List<string> mRewardImgUrlList = new List<string>();
    [NonSerialized] public bool mIsSell;
    // 链接交给聊天界面显示的物品、名字
    [NonSerialized] public bool isShowItem;
    [NonSerialized] public string ItemAttr = string.Empty;
    [NonSerialized] public bool isShowName;
    [NonSerialized] public string NameStr = string.Empty;
    // 飞鞋
    [NonSerialized] public string mFlyButtonData = string.Empty;
    [NonSerialized] public int mFlyButtonState;

    private readonly Dictionary<string, string> mNpcSound = new Dictionary<string, string>();
    private readonly Dictionary<int, string[]> mTaskDefs = new Dictionary<int, string[]>();    // 任务号 -> 名字、描述模板
    private float mPickUpTime;

    /// <summary>左侧任务栏（登录控制器上的那一个）</summary>
    public TaskLabelData taskLabelData
    {
        get { return Global.uiMsgReceive == null ? null : Global.uiMsgReceive._LoginController.mTaskLabels; }
    }

    /// <summary>物品说明面板（UI 上的那一个）</summary>
    public ItemTipPanel _ItemTipsPanel
    {
        get { return Global.uiMsgReceive.itemTipPanel; }
    }

    private void Awake()
    {
        mInstance = this;
        TargetRingObj.SetActive(false);
        mFlyButton.SetActive(false);
        TaskButtonBG.spriteName = "an1";
        TeamButtonBG.spriteName = "an2";
        TextAsset tasks = Resources.Load("Config/Task", typeof(TextAsset)) as TextAsset;
        if (tasks != null)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(tasks.text);
            foreach (System.Xml.XmlNode node in doc.DocumentElement.ChildNodes)
            {
                if (node.Name == "task")
                {
                    mTaskDefs[int.Parse(node.Attributes["id"].Value)] = new string[] { node.Attributes["name"].Value, node.InnerText.Trim() };
                }
            }
        }
        TextAsset sounds = Resources.Load("Config/NpcSound", typeof(TextAsset)) as TextAsset;
        if (sounds != null)
        {
            foreach (string line in sounds.text.Split('\n'))
            {
                string[] kv = line.Trim().Split('=');
                if (kv.Length == 2)
                {
                    mNpcSound[kv[0]] = kv[1];
                }
            }
        }
    }

    private void Update()
    {
        if (!BeginPickUp || DisplayMap.mTarget == null || DisplayMap.mTarget.mState != IDCode.PLAYER_STATUS_FREE)
        {
            return;
        }
        mPickUpTime += Time.deltaTime / Time.timeScale;
        if (mPickUpTime >= 0.5f)
        {
            mPickUpTime = 0f;
            TryPickupItem(DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY);
        }
    }

    #region 任务
    /// <summary>服务器的任务：列表替换整个任务表，单个任务更新（state -1 删除）</summary>
    public void ApplyTask(object param)
    {
        List<object> list = param as List<object>;
        if (list != null)
        {
            mTaskMap.Clear();
            foreach (object o in list)
            {
                SetTask(o as Dictionary<object, object>);
            }
        }
        else
        {
            SetTask(param as Dictionary<object, object>);
        }
        mTaskCount = mTaskMap.Count;
    }

    private static int Int(Dictionary<object, object> d, string key)
    {
        object v;
        return d.TryGetValue(key, out v) && v != null ? Convert.ToInt32(v) : 0;
    }

    private void SetTask(Dictionary<object, object> d)
    {
        if (d == null || !d.ContainsKey("id"))
        {
            return;
        }
        int id = Int(d, "id");
        if (d.ContainsKey("state") && Int(d, "state") == -1)
        {
            mTaskMap.Remove(id);
            return;
        }
        TaskData task;
        if (!mTaskMap.TryGetValue(id, out task))
        {
            mTaskMap[id] = task = new TaskData();
        }
        int p1 = Int(d, "p1"), p2 = Int(d, "p2"), p3 = Int(d, "p3"), p4 = Int(d, "p4");
        // 没有给名字、描述时用任务表（Config/Task）的，描述中的 {0}..{3} 为任务进度 p1..p4
        string[] def;
        mTaskDefs.TryGetValue(id, out def);
        string desp = d.ContainsKey("desp") ? (string)d["desp"] : def != null ? string.Format(def[1], p1, p2, p3, p4) : task.mDesp ?? string.Empty;
        string name = d.ContainsKey("name") ? (string)d["name"] : def != null ? def[0] : task.mName ?? string.Empty;
        task.SetTaskData(desp, name, id, d.ContainsKey("state") ? Int(d, "state") : task.mState, p1, p2, p3, p4);
    }

    /// <summary>任务表变化后刷新左侧任务栏；刚接任务（TaskController.IsWaitForNewTask）时接着去做</summary>
    public void UpdateTaskData()
    {
        mTaskCount = mTaskMap.Count;
        TaskLabelData labels = taskLabelData;
        if (labels == null || IsTeamPage())
        {
            return;
        }
        if (mLeftTaskLabel == null)
        {
            labels.ResetEffectPos();
        }
        labels.Init(mTaskMap, TaskController.IsWaitForNewTask);
        TaskController.IsWaitForNewTask = false;
    }

    /// <summary>显示某任务的左侧任务栏那一行（没有时为当前选中的一行）</summary>
    public GameObject TaskLabelInit(int taskID)
    {
        TaskLabelData labels = taskLabelData;
        foreach (KeyValuePair<UILabel, int> kv in labels.labelIDMap)
        {
            if (kv.Value == taskID)
            {
                return kv.Key.gameObject;
            }
        }
        return (mLeftTaskLabel != null ? mLeftTaskLabel : labels.startLabel).gameObject;
    }

    /// <summary>左侧任务栏把某任务放到 leftTask 那一行</summary>
    public void initTaskMini(GameObject leftTask, string taskDesc, int id, Dictionary<int, TaskData> taskMap, bool autoDoTask)
    {
        taskLabelData.Init(leftTask, taskDesc, id, taskMap, autoDoTask);
    }

    /// <summary>做左侧选中的任务：沿任务描述里最后一个链接去做</summary>
    public void StartToGetTask()
    {
        TaskLabelData labels = taskLabelData;
        if (mLeftTaskLabel == null)
        {
            labels.ResetEffectPos();
        }
        int id = labels.GetIDByDesc(mLeftTaskLabel);
        TaskData task;
        if (!mTaskMap.TryGetValue(id, out task) && !mTaskMap.TryGetValue(TaskLabelData.TASK_MAIN, out task))
        {
            return;     // 左侧没有选中任务时做主线任务
        }
        mTaskHtml = mCurTaskHtml = task.mDesp;
        mTaskName = task.mName;
        if (Global.uiMsgReceive.GuidePanel != null)
        {
            Global.uiMsgReceive.GuidePanel.CloseGuide();   // its step (点击任务自动前往) is done
        }
        string link = LastLink(task.mDesp);
        if (link != null)
        {
            DisplayMap.mIsDoingTask = true;
            GotoTheTarget(link);
        }
    }

    // 文字中最后一个 [url=链接] 的链接
    private static string LastLink(string text)
    {
        int start = text == null ? -1 : text.LastIndexOf("[url=");
        if (start < 0)
        {
            return null;
        }
        int end = text.IndexOf(']', start);
        return end < 0 ? null : text.Substring(start + 5, end - start - 5);
    }

    /// <summary>对话中的任务按钮（没有链接时）：接受/完成该 NPC 的任务</summary>
    public void GetTaskButton()
    {
        ParseLinkText("event:task_" + mState + "_" + mTaskID, string.Empty, false, 0);
    }

    /// <summary>新手提示关闭后：指引玩家点左侧的任务</summary>
    public void GuideTask()
    {
        TaskLabelData labels = taskLabelData;
        if (labels == null || mTaskMap.Count == 0)
        {
            return;
        }
        if (mLeftTaskLabel == null)
        {
            labels.ResetEffectPos();
        }
        UIMsgReceive ui = Global.uiMsgReceive;
        if (ui.GuidePanel == null)
        {
            GameObject go = (GameObject)Instantiate(Resources.Load("GuideTips/GuideTips", typeof(GameObject)));
            go.transform.parent = ui.fullShiledMgr.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            ui.GuidePanel = go.GetComponent<GuideTip>();
            ui.GuidePanel._XmlDataParse = this;
        }
        ui.GuidePanel.ShowGuide(mLeftTaskLabel.transform, "yuan", 260, 60, 1, labels.gameObject, "StartToGetTask", mLeftTaskLabel.gameObject, "点击任务自动前往");
    }

    private bool IsTeamPage()
    {
        return TaskButtonBG.spriteName == "an2" && TeamButtonBG.spriteName == "an1";
    }

    /// <summary>组队页：左侧显示队员名字和等级</summary>
    public void GetTeamInfo()
    {
        ShowTeam("level", "Lv.");
    }

    /// <summary>组队页：左侧显示队员名字和在线状态</summary>
    public void GetTeamData()
    {
        ShowTeam("online", "在线:");
    }

    private void ShowTeam(string key, string title)
    {
        TaskLabelData labels = taskLabelData;
        labels.ClearLabels();
        int i = 0;
        lock (Global.mInterClient.mMainCharacter.mGroupMembers)
        {
            foreach (KeyValuePair<object, object> m in Global.mInterClient.mMainCharacter.mGroupMembers)
            {
                if (i >= labels.tasklabels.Count)
                {
                    break;
                }
                Dictionary<object, object> info = m.Value as Dictionary<object, object>;
                labels.tasklabels[i++].text = m.Key + (info != null && info.ContainsKey(key) ? "  " + title + info[key] : string.Empty);
            }
        }
    }
    #endregion

    #region 链接
    /// <summary>点击链接：本地的链接（寻路、物品、名字）在这里处理，其它事件发给服务器</summary>
    public void ParseLinkText(string link, string text, bool silent, int seed = 0)
    {
        if (string.IsNullOrEmpty(link))
        {
            return;
        }
        if (!silent)
        {
            Global.OpenCloseSound();
        }
        if (link.StartsWith("event:local_") || link.StartsWith("event:goto_"))
        {
            GotoTheTarget(link);
            return;
        }
        if (link.StartsWith("event:fly_"))
        {
            HideFlyButton();
            PlayFlyEffect();
        }
        if (Global.mInterClient == null)
        {
            return;
        }
        if (seed != 0 || mCurNpcID == 0)
        {
            Global.mInterClient.PlayerTalk(seed, link);
        }
        else
        {
            Global.mInterClient.NpcTalk(mCurNpcID, link);
        }
    }

    /// <summary>走向链接指向的地方，或显示链接里的物品、名字</summary>
    public void GotoTheTarget(string link)
    {
        if (string.IsNullOrEmpty(link))
        {
            return;
        }
        string[] param = link.Split('_');
        switch (param[0])
        {
            case "event:local":
                string value = link.Substring(link.IndexOf('_', 12) + 1);
                if (param[1] == "tipitm")
                {
                    ItemAttr = value;
                    isShowItem = true;
                }
                else if (param[1] == "name")
                {
                    NameStr = value;
                    isShowName = true;
                }
                else if (param[1] == "GPS" && param.Length >= 5)
                {
                    DisplayMap.CrossAutoFindRoad(param[2], int.Parse(param[3]), int.Parse(param[4]), string.Empty, 1);
                }
                break;
            case "event:goto":
                DisplayMap.DoGotoCommand(param);
                break;
            default:
                if (link.StartsWith("event:"))
                {
                    ParseLinkText(link, string.Empty, true, 0);
                }
                break;
        }
    }

    /// <summary>显示物品说明（聊天界面按名字显示）</summary>
    public void ShowItemTips(string itemName)
    {
        ItemAttr = itemName;
        isShowItem = true;
    }

    /// <summary>按物品类型显示物品提示面板（活跃度奖励等）</summary>
    public void ShowItemTips(int typeId)
    {
        Global.uiMsgReceive.itemTipPanel.Init(null, typeId);
    }

    /// <summary>购买 VIP 的提示框（BuyVIPPanel，type 1：非 VIP 点了 VIP 表情）；其立即购买再打开 VIP 面板或充值</summary>
    public void ShowBuyVIPPanel(int type)
    {
        GameObject go = (GameObject)Instantiate(Resources.Load("GameController/Prefab/BuyVIPPanel/BuyVIPPanel", typeof(GameObject)));
        go.transform.parent = Global.uiMsgReceive.Windows.transform;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.GetComponent<BuyVIPPanel>().Init(type);
    }
    #endregion

    #region 飞鞋、拾取、显示
    /// <summary>显示飞鞋按钮（count 为飞鞋数，state 为飞鞋状态）</summary>
    public void ShowFlyButton(int count, int state)
    {
        mFlyButtonState = state;
        foreach (UILabel label in mFlyButton.GetComponentsInChildren<UILabel>(true))
        {
            label.text = count.ToString();
        }
        mFlyButton.SetActive(true);
    }

    public void HideFlyButton()
    {
        mFlyButton.SetActive(false);
    }

    /// <summary>传送的画面：到达后（CameraEffect.Over）发出传送完成</summary>
    public void PlayFlyEffect()
    {
        DisplayMap.mIsFlyTo = true;
        Global.uiMsgReceive.GameCameraEffect.StartInstantiate();
    }

    /// <summary>与 NPC 对话的语音（地图加载中时等加载完再放）</summary>
    public void PlayNpcSound(string npcName, Vector3 pos)
    {
        CameraEffect effect = Global.uiMsgReceive.GameCameraEffect;
        if (effect.showLoading)
        {
            effect.DelyPlayNpcSound = true;
            effect.NpcName = npcName;
            effect.NpcPos = pos;
            return;
        }
        string sound;
        if (!string.IsNullOrEmpty(npcName) && mNpcSound.TryGetValue(Global.uiMsgReceive.RemoveLastNum(npcName), out sound))
        {
            _NpcTalkSound.transform.position = pos;
            _NpcTalkSound.PlaySound(sound);
        }
    }

    /// <summary>选中目标时其它对象的名字血条收起（show 为 false），目标的由目标自己显示</summary>
    public void ShowName_hp(bool show, DisplayPixesObject target)
    {
        if (DisplayMap.mLayerMid == null)
        {
            return;
        }
        foreach (DisplayPixesObject obj in DisplayMap.mLayerMid.mObjs)
        {
            DisplayObjectPlayer player = obj as DisplayObjectPlayer;
            if (player != null && obj != target && !obj.mIsMain && player.ShowName_Hp != show)
            {
                player.ShowName_Hp = show;
                player.SetHP(player.mCurHp, player.mMaxHp);
            }
        }
    }

    /// <summary>拾取：走到身边最近的、属于自己的掉落物品上（服务器在走上去时拾取），没有时停止自动拾取</summary>
    public void TryPickupItem(int x, int y)
    {
        InterGhost nearest = null;
        float best = 10f;
        lock (Global.mInterClient.mMap.mGhosts)
        {
            foreach (InterGhost g in Global.mInterClient.mMap.mGhosts.Values)
            {
                if (g.mType != (int)GhostTypeDef.item || (g.mMapItemOwner != 0 && g.mMapItemOwner != Global.mInterClient.mMainCharacter.mID))
                {
                    continue;
                }
                float d = Vector2.Distance(new Vector2(x, y), new Vector2(g.mX, g.mY));
                if (d <= best)
                {
                    best = d;
                    nearest = g;
                }
            }
        }
        if (nearest == null)
        {
            BeginPickUp = false;
            DisplayMap.mPickUpItemID = 0;
            return;
        }
        DisplayMap.mPickUpItemID = nearest.mID;
        if (nearest.mX != x || nearest.mY != y)
        {
            DisplayMap.mTarget.Goto(nearest.mX, nearest.mY, 0);
        }
    }

    /// <summary>活跃度增加的提示</summary>
    public void doAddLivenessAnim()
    {
        if (UIMsgReceive.Liveaddpoint <= 0)
        {
            return;
        }
        Global.uiMsgReceive.uiToui(new InterSource.Msgparam(InterSource.MsgCode.IntoTs, "活跃度 +" + UIMsgReceive.Liveaddpoint));
        UIMsgReceive.Liveaddpoint = 0;
    }
    #endregion
}
