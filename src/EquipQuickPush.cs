/*
 * A popup that shows one of several offer or task panels, chosen by the panel name in the
 * InitParam given to Open. Open sends that InitParam as the payload of a UI popup message, and
 * AFUIInit switches on the name to set the layout. Most panels then send an IconTalk request and
 * stay in a loading state until a reply reaches OnNpcTalkWindow or RecieveMessage. Those handlers
 * parse the reply string into item ID and count lists, and a Show method places RewardItem copies
 * at fixed positions. ShowNanOrNv in Start reads panelForName, so AFUIInit must run first unless
 * config.SongShen is set. OnGetEquip and OnClose send the follow-up request for the current panel
 * and close it, and TaskQuickPushHandler decides whether a task message opens this panel or goes
 * straight to a link.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using AFEngine;
using InterMsg;
using Debug = UnityEngine.Debug;
using UnityEngine;

public class EquipQuickPush : MonoBehaviour
{
    /// <summary>
    /// Shown by AFUIInit and hidden by whichever parser or init method fills the panel, so it stays
    /// visible if no reply ever comes.
    /// </summary>
    public GameObject loadingObj;
    public GameObject objNan;
    public GameObject objNv;
    public UILabel labelZhuFuYouUp;
    public UILabel labelZhuFuYouDown;
    public UILabel labelZhuFuYouYuanbao;
    public GameObject objZhuFuYouYuanbao;
    public Transform weaponTran;
    public List<UISprite> spriteList;
    public RewardItem itemPrefab;
    public Transform itemPanel;
    public UILabel labelContent;
    public GameObject buttonGet;
    public UILabel labelButton;
    public UITexture mLogo;

    public BoxCollider mBgBoxCollider;
    public Transform mHeiDi;
    public Transform mContent;

    /// <summary>
    /// Set once in AFUIInit; ShowNanOrNv, RecieveMessage, OnGetEquip and OnClose each switch on the
    /// same literal names, so a new panel needs a case in each of them.
    /// </summary>
    private string panelForName;
    /// <summary>
    /// Gift type read from the reply by Handle8Yuan or HandleSkill and sent back through GetGift
    /// when the button is pressed.
    /// </summary>
    private int type;
    /// <summary>
    /// First '_' field after the '?' in the reply handled by InitShenQiShenJia; the value "1" makes
    /// OnGetEquip close and possibly reopen another panel.
    /// </summary>
    private string shenqishenjiaState;
    private string zhufuyouTalkEvent;
    private string taskQuickPushEvent;
    private string taskQuickPushCloseEvent;

    public UITexture LeftSQ;
    public UITexture RightSJ;
    /// <summary>
    /// Keyed as "innerID_frame" with frames 0 to 3; filled by AddAnimTexture and read by ShowAnim1
    /// and ShowAnim2.
    /// </summary>
    private Dictionary<string, Texture> AnimTexture = new Dictionary<string, Texture>();

    /// <summary>
    /// Frame counters stepped every 0.1 s, one for each of the two animated icons.
    /// </summary>
    private int Anim1State;
    private int Anim2State;
    /// <summary>
    /// Each icon bobs MoveDistance units up from its start position over MoveTime seconds and back,
    /// in a ping-pong loop.
    /// </summary>
    private float MoveTime = 0.7f;
    private float MoveDistance = 10f;
    private string BTMsg;
    private string LeftICONID;
    private string RightICONID;

    private float itemScaleForSQSJ = 0.65f;
    /// <summary>
    /// Slot positions in item order; ShowSQSJ indexes this list by item index, so a reply may list
    /// at most six items. The other layouts below follow the same rule with their own counts.
    /// </summary>
    private List<Vector2> itemPosForSQSJ = new List<Vector2>()
    {
        new Vector2(40, 119),
        new Vector2(114, 119),
        new Vector2(187, 119),
        new Vector2(40, 45),
        new Vector2(114, 45),
        new Vector2(187, 45),
    }; 

    /// <summary>
    /// Z angle for weaponTran by main character job; a job not listed leaves the rotation
    /// unchanged.
    /// </summary>
    private Dictionary<int, float> jobShenQiAngleDic = new Dictionary<int, float>()
    {
        { 100, 337 },
        { 101, 320 },
        { 102, 322 },
    };  

    private float itemScaleFor8Yuan = 0.75f;
    /// <summary>
    /// Ten slots in two rows of five; the lower row is shifted left relative to the upper.
    /// </summary>
    private List<Vector2> itemPosFor8Yuan = new List<Vector2>()
    {
        new Vector2(-56, 139),
        new Vector2(36, 139),
        new Vector2(128, 139),
        new Vector2(220, 139),
        new Vector2(312, 139),
        new Vector2(-81, 45),
        new Vector2(11, 45),
        new Vector2(103, 45),
        new Vector2(195, 45),
        new Vector2(287, 45),
    };  

    private float itemScaleForSkill = 0.75f;
    private List<Vector2> itemPosForSkill = new List<Vector2>()
    {
        new Vector2(55, 91),
        new Vector2(147, 91),
    };  

    private float itemScaleForZhuFuYou = 0.75f;
    private List<Vector2> itemPosForZhuFuYou = new List<Vector2>()
    {
        new Vector2(55, 72),
        new Vector2(147, 72),
    };    

    /// <summary>
    /// Single slot, so the task panel shows at most one reward item.
    /// </summary>
    private float itemScaleForTaskQuick = 0.8f;
    private List<Vector2> itemPosForTaskQuick = new List<Vector2>()
    {
        new Vector2(82, 33),
    };

    /// <summary>
    /// panelName selects the layout; param1 is read only by the task panel, and only as a string.
    /// </summary>
    public class InitParam
    {
        public string panelName;
        public object param1;
    }

    public static void Open(InitParam initParam)
    {
        InterSource.Msgparam msgParam = new InterSource.Msgparam();
        msgParam.msgType = UIMsgDispatcher.UIMsgType.uiPopupEquipQuickPush;
        msgParam.param = initParam;
        Global.uiMsgReceive.uiToui(msgParam);
    }

    public static void Close()
    {
        InterSource.Msgparam msgParam = new InterSource.Msgparam();
        msgParam.msgType = UIMsgDispatcher.UIMsgType.uiCloseEquipQuickPush;
        Global.uiMsgReceive.uiToui(msgParam);
    }

    /// <summary>
    /// The cast throws if param is not an InitParam. A name that matches no case leaves the loading
    /// object visible and nothing else set up.
    /// </summary>
    public void AFUIInit(object param)
    {
        InitParam initParam = (InitParam)param;
        loadingObj.SetActive(true);
        panelForName = initParam.panelName;
        switch (panelForName)
        {
            case "神器神甲":
                InitForSQSJ();
                Global.mInterClient.IconTalk("czhl", string.Empty, "100");
                break;
            case "8元神兵":
                InitFor8Yuan();
                Global.mInterClient.IconTalk("LowPriceGift", string.Empty, "100");
                break;
            case "终极技能":
                InitForSkill();
                Global.mInterClient.IconTalk("zjjn", string.Empty, "100");
                break;
            case "祝福油":
                InitForZhuFuYou();
                Global.mInterClient.IconTalk("goods", string.Empty, "100");
                break;
            case "快速任务":
                // Before the task panel opens, the player's current movement is stopped and
                // cross-map auto movement is turned off.
                if (DisplayMap.mTarget != null)
                {
                    DisplayMap.mTarget.StopMove();
                }
                DisplayMap.mIsCrossAuto = false;
                // Only this branch fills the panel at once; the others wait for a reply to their
                // IconTalk request.
                InitForTaskQuickPush((string)initParam.param1);
                break;
        }
    }

    /// <summary>
    /// Collider and backdrop are sized from the screen, so they cover it at any resolution.
    /// </summary>
    void Awake()
    {
        mBgBoxCollider.size = new Vector3(Screen.width * 4, Screen.height * 4, 1);
        mHeiDi.localScale = new Vector3(Screen.width * 2, Screen.height * 2, 1);

        mContent.localPosition = new Vector3(-57.58f, -46f, 0f);
    }

    void Start()
    {
        ShowNanOrNv();
        mLogo.MakePixelPerfect();
        // Scale is set after MakePixelPerfect, because that call resets the logo to its texture
        // size.
        mLogo.transform.localScale = new Vector3(0.65f, 0.65f, 1);
        mLogo.transform.localPosition = new Vector3(169f, 203f, 0f);
        MsgDispatch.AddListener((int)InterMsgType.IM_MSG_NPCTALKWINDOW, OnNpcTalkWindow);
        MsgDispatch.AddListener((int)InterMsgType.IM_MSG_TASK_QUICKPUSH_WINDOW, RecieveMessage);
    }

    /// <summary>
    /// config.SongShen always shows objNan; otherwise objNan shows only for the "神器神甲" panel and
    /// objNv for every other one. A null panelForName throws here when SongShen is off.
    /// </summary>
    void ShowNanOrNv()
    {
        if (config.SongShen)
        {
            objNan.SetActive(true);
            objNv.SetActive(false);
        }
        else
        {
            if (panelForName.Equals("神器神甲"))
            {
                objNan.SetActive(true);
                objNv.SetActive(false);
            }
            else
            {
                objNan.SetActive(false);
                objNv.SetActive(true);
            }
        }

    }
    /// <summary>
    /// Listeners are removed so the dispatcher no longer calls into this destroyed popup, and the
    /// looping tweens are stopped on both icons.
    /// </summary>
    void OnDestroy()
    {
        MsgDispatch.RemoveListener((int)InterMsgType.IM_MSG_NPCTALKWINDOW, OnNpcTalkWindow);
        MsgDispatch.RemoveListener((int)InterMsgType.IM_MSG_TASK_QUICKPUSH_WINDOW, RecieveMessage);
        if (LeftSQ != null && LeftSQ.gameObject != null)
        {
            iTween.Stop(LeftSQ.gameObject);
        }
        if (RightSJ != null && RightSJ.gameObject != null)
        {
            iTween.Stop(RightSJ.gameObject);
        }
    }

    /// <summary>
    /// The dictionary must hold int "windowid" and "talkid" and a string "msg", or the casts throw.
    /// It runs whatever panel is shown: window 36 with talk 0 fills the equipment offer, window 80
    /// with talk 0 fills the oil offer, and any other pair is ignored.
    /// </summary>
    void OnNpcTalkWindow(object param)
    {
        Dictionary<object, object> windowparam = (Dictionary<object, object>)param;
        int windowid = (int)windowparam["windowid"];
        int talkid = (int)windowparam["talkid"];
        string messages = (string)windowparam["msg"];
        switch (windowid)
        {
            case 36:
                switch (talkid)
                {
                    case 0:
                        InitShenQiShenJia(messages);
                        break;
                }
                break;
             case 80:
                switch (talkid)
                {
                    case 0:
                        InitZhuFuYou(messages);
                        break;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Task quick-push replies matter only to two panels; with any other panel shown, the message
    /// is dropped.
    /// </summary>
    void RecieveMessage(object msg)
    {
        switch (panelForName)
        {
            case "8元神兵":
                Handle8Yuan(msg);
                break;
            case "终极技能":
                HandleSkill(msg);
                break;
        }
    }

    /// <summary>
    /// "itemname" needs at least one '#'. The part after it, cut at any ':', is a comma list of
    /// "IDxCount" entries. For "p#101x2,102x5:z" the IDs are 101 and 102 and the counts "2" and
    /// "5". An entry without 'x' becomes ID 0 with count "0".
    /// </summary>
    void Handle8Yuan(object msg)
    {
        loadingObj.SetActive(false);
        Dictionary<object, object> msgObject = (Dictionary<object, object>)msg;
        type = (int)msgObject["type"];
        string itemMsg = (string)msgObject["itemname"];
        string[] itemArray = new string[0];
        if (itemMsg.Split('#')[1].Contains(":"))
        {
            itemArray = itemMsg.Split('#')[1].Split(':')[0].Split(',');
        }
        else
        {
            itemArray = itemMsg.Split('#')[1].Split(',');
        }
        List<int> itemIDList = new List<int>();
        List<string> numberList = new List<string>();
        for (int i = 0; i < itemArray.Length; i++)
        {
            // An empty entry, for example from a trailing comma, ends the method before Show8Yuan,
            // so no items appear at all, although loading is already hidden.
            if (string.IsNullOrEmpty(itemArray[i]))
            {
                return;
            }
            int itemID = 0;
            string number = "0";
            if (itemArray[i].Contains("x"))
            {
                int.TryParse(itemArray[i].Split('x')[0], out itemID);
                number = itemArray[i].Split('x')[1];
            }
            itemIDList.Add(itemID);
            numberList.Add(number);
        }
        Show8Yuan(itemIDList, numberList);
    }

    /// <summary>
    /// The text before the first '#' is the price shown in the price label, and the comma list
    /// after it is parsed as in Handle8Yuan. The differences are that an entry without 'x' defaults
    /// to count "1" and ':' is not cut off.
    /// </summary>
    void HandleSkill(object msg)
    {
        loadingObj.SetActive(false);
        List<int> itemIDList = new List<int>();
        List<string> numberList = new List<string>();

        Dictionary<object, object> msgObject = (Dictionary<object, object>)msg;
        type = (int)msgObject["type"];
        string itemMsg = (string)msgObject["itemname"];
        string buyPrice = itemMsg.Split('#')[0];
        string[] itemArray = itemMsg.Split('#')[1].Split(',');
        for (int i = 0; i < itemArray.Length; i++)
        {
            if (string.IsNullOrEmpty(itemArray[i]))
            {
                return;
            }

            string itemID = "0";
            string number = "1";

            if (itemArray[i].Contains("x"))
            {
                itemID = itemArray[i].Split('x')[0];
                number = itemArray[i].Split('x')[1];
            }
            int itemIDInt = 0;
            int.TryParse(itemID, out itemIDInt);
            itemIDList.Add(itemIDInt);
            numberList.Add(number);
        }
        ShowSkill(itemIDList, numberList, buyPrice);
    }

    /// <summary>
    /// Takes the text before '?' and expects six '_' fields: event, price, ID, count, ID, count.
    /// For "ev_30_1001_2_1002_1" the event is "ev", the price "30", and the items are 1001 x2 and
    /// 1002 x1. The length check counts characters, not fields, and int.Parse throws on a
    /// non-numeric ID.
    /// </summary>
    void InitZhuFuYou(string msg)
    {
        loadingObj.SetActive(false);
        msg = Global.SplitString(msg, '?')[0];
        if (msg.Length < 6)
        {
            return;
        }
        string[] messageArr = Global.SplitString(msg, '_');
        zhufuyouTalkEvent = messageArr[0];
        string buyPrice =  messageArr[1];
        List<int> itemIDList = new List<int>();
        List<string> numberList = new List<string>();
        itemIDList.Add(int.Parse(messageArr[2]));
        numberList.Add(messageArr[3]);
        itemIDList.Add(int.Parse(messageArr[4]));
        numberList.Add(messageArr[5]);
        ShowZhuFuYou(itemIDList, numberList,buyPrice);
    }

   //神器神甲

    void InitShenQiShenJia(object msg)
    {
        // Expects "BT#entry_entry...?state_...". The BT part is sent back when the button is
        // pressed. For "a#11x1_22x3?1_0" BTMsg is "a", the state is "1", and the items are 11 x1
        // and 22 x3. Raw index 0 drives the right icon and index 1 the left. Slots follow the
        // order of kept entries, so an empty or malformed entry shifts the later items into
        // earlier slots.
        loadingObj.SetActive(false);
        // Textures are loaded before the GetDesp callbacks start the animations that look them up.
        AddAnimTexture();
        BTMsg = ((string)msg).Split('?')[0].Split('#')[0];
        shenqishenjiaState = ((string)msg).Split('?')[1].Split('_')[0];
        List<int> itemIDList = new List<int>();
        List<string> numberList = new List<string>();
        string[] itemArray  = ((string)msg).Split('?')[0].Split('#')[1].Split('_');
        for (int i = 0; i < itemArray.Length; i++)
        {
            if (string.IsNullOrEmpty(itemArray[i]))
            {
                continue;
            }
            if (itemArray[i].Contains("x") && itemArray[i].Split('x').Length > 1)
            {
                int itemID = 0;
                string number = string.Empty;
                int.TryParse(itemArray[i].Split('x')[0], out itemID);
                number = itemArray[i].Split('x')[1];
                itemIDList.Add(itemID);
                numberList.Add(number);
                if (i == 1)
                {
                    EquipUtil.GetDesp(itemID, OnGetDespLeft, null);
                }
                else if (i == 0)
                {
                    EquipUtil.GetDesp(itemID, OnGetDespRight, null);
                }
            }
        }
        ShowSQSJ(itemIDList, numberList);
    }

    /// <summary>
    /// The item's inner ID becomes the key prefix for the texture frames; the frame cycling and the
    /// ping-pong bob both start from the icon's current local position.
    /// </summary>
    void OnGetDespLeft(InterItemDef itemDef, object param)
    {
        LeftICONID = itemDef.mInnerID + "";
        InvokeRepeating("ShowAnim1", 0f, 0.1f);
        Vector3 MovePosition = LeftSQ.transform.localPosition;
        MovePosition.y += MoveDistance;
        iTween.MoveTo(LeftSQ.gameObject, iTween.Hash("position", MovePosition, "islocal", true, "time", MoveTime, "loopType", iTween.LoopType.pingPong));
    }

    void OnGetDespRight(InterItemDef itemDef, object param)
    {
        RightICONID = itemDef.mInnerID + "";
        InvokeRepeating("ShowAnim2", 0f, 0.1f);
        Vector3 MovePosition = RightSJ.transform.localPosition;
        MovePosition.y += MoveDistance;
        iTween.MoveTo(RightSJ.gameObject, iTween.Hash("position", MovePosition, "islocal", true, "time", MoveTime, "loopType", iTween.LoopType.pingPong));
    }

    void ShowSQSJ(List<int> itemIDList, List<string> numberList)
    {
        for (int i = 0; i < itemIDList.Count; i++)
        {
            MakeItem(itemIDList[i], numberList[i], itemScaleForSQSJ, itemPosForSQSJ[i]);
        }
    }

    void Show8Yuan(List<int> itemIDList, List<string> numberList)
    {
        for (int i = 0; i < itemIDList.Count; i++)
        {
            MakeItem(itemIDList[i], numberList[i], itemScaleFor8Yuan, itemPosFor8Yuan[i]);
        }
    }

    void ShowSkill(List<int> itemIDList, List<string> numberList,string buyPrice)
    {
        labelZhuFuYouYuanbao.gameObject.SetActive(true);
        labelZhuFuYouYuanbao.text = buyPrice;
        for (int i = 0; i < itemIDList.Count; i++)
        {
            MakeItem(itemIDList[i], numberList[i], itemScaleForSkill, itemPosForSkill[i]);
        }
    }

    void ShowZhuFuYou(List<int> itemIDList, List<string> numberList,string buyPrice)
    {
        labelZhuFuYouYuanbao.gameObject.SetActive(true);
        labelZhuFuYouYuanbao.text = buyPrice;
        for (int i = 0; i < itemIDList.Count; i++)
        {
            MakeItem(itemIDList[i], numberList[i], itemScaleForZhuFuYou, itemPosForZhuFuYou[i]);
        }
    }

    void ShowTaskQuickItem(List<int> itemIDList, List<string> numberList)
    {
        for (int i = 0; i < itemIDList.Count; i++)
        {
            MakeItem(itemIDList[i], numberList[i], itemScaleForTaskQuick, itemPosForTaskQuick[i]);
        }
    }

    /// <summary>
    /// Parenting comes before scale and position, so both are set relative to itemPanel.
    /// </summary>
    RewardItem MakeItem(int itemID, string number, float scale, Vector2 position)
    {
        RewardItem itemObj = Instantiate(itemPrefab) as RewardItem;
        itemObj.transform.parent = itemPanel;
        itemObj.AutoSetData(itemID, number, null);
        TransformUtil.SetScale(itemObj.transform, scale);
        itemObj.transform.localPosition = position;
        return itemObj;
    }

    void InitForSQSJ()
    {
        // spriteList entries 0 to 3 are the backgrounds for the four offer panels, so the list
        // needs at least four entries.
        spriteList[0].gameObject.SetActive(true);
        AdjustShenQiAngle();
    }

    void AdjustShenQiAngle()
    {
        int mainCharacterJob = Global.mInterClient.mMainCharacter.mJob;
        if (!jobShenQiAngleDic.ContainsKey(mainCharacterJob))
        {
            return;
        }
        float euleranglesZ = jobShenQiAngleDic[mainCharacterJob];
        TransformUtil.SetEulerAnglesZ(weaponTran, euleranglesZ);
    }

    void InitFor8Yuan()
    {
        spriteList[1].gameObject.SetActive(true);
    }

    /// <summary>
    /// Moves the price icon, price label and button to the layout used by this panel; ShowSkill
    /// later fills the price text.
    /// </summary>
    void InitForSkill()
    {
        spriteList[2].gameObject.SetActive(true);
        objZhuFuYouYuanbao.SetActive(true);
        objZhuFuYouYuanbao.transform.localPosition = new Vector3(233, -121, 0);
        labelZhuFuYouYuanbao.transform.localPosition = new Vector3(262, -112, 0);
        buttonGet.transform.localPosition = new Vector3(269, -68, 0);
    }

    void InitForZhuFuYou()
    {
        spriteList[3].gameObject.SetActive(true);
        labelZhuFuYouUp.gameObject.SetActive(true);
        labelZhuFuYouDown.gameObject.SetActive(true);
        labelButton.text = "购买";
        buttonGet.transform.localPosition = new Vector3(175, -52, 0);
        objZhuFuYouYuanbao.SetActive(true);
    }

    /// <summary>
    /// Reads up to six '#' fields: content, button label, click event, close event, item ID and
    /// count; missing trailing fields are skipped. For "text#OK#guide1" only the content, button
    /// label and click event are set. An item is shown only when all six fields exist and the ID is
    /// not "nil".
    /// </summary>
    void InitForTaskQuickPush(string msg)
    {
        loadingObj.SetActive(false);
        string[] msgArray = Global.SplitString(msg, '#');
        if (msgArray.Length >= 1)
        {
            labelContent.text = msgArray[0];
            labelContent.gameObject.SetActive(true);
        }
        if (msgArray.Length >= 2)
        {
            labelButton.text = msgArray[1];
        }
        if (msgArray.Length >= 3)
        {
            taskQuickPushEvent = msgArray[2];
        }
        if (msgArray.Length >= 4)
        {
            taskQuickPushCloseEvent = msgArray[3];
        }
        if (msgArray.Length >= 6 && !msgArray[4].Equals("nil"))
        {
            List<int> itemIDList = new List<int>();
            List<string> numberList = new List<string>();
            itemIDList.Add(int.Parse(msgArray[4]));
            numberList.Add(msgArray[5]);
            ShowTaskQuickItem(itemIDList, numberList);
        }
    }

    /// <summary>
    /// Each panel sends its own follow-up request, then the shared Close at the end runs. For the
    /// "神器神甲" panel with state "1", the method closes at once and may open the "8元神兵" panel when
    /// dispose flag 149 is present, then returns before the final Close.
    /// </summary>
    public void OnGetEquip()
    {
        switch (panelForName)
        {
            case "神器神甲":
                Global.mInterClient.IconTalk("czhl", string.Empty, BTMsg);
                switch (shenqishenjiaState)
                {
                    case "1":
                        Close();
                        if (Global.uiMsgReceive.mDisposeFlag.ContainsKey(149))
                        {
                            Open(new EquipQuickPush.InitParam(){ panelName = "8元神兵" });
                        }
                        return;
                }
                break;
            case "8元神兵":
                Global.mInterClient.GetGift(type);
                break;
            case "终极技能":
                Global.mInterClient.GetGift(type);
                break;
            case "祝福油":
                Global.mInterClient.IconTalk("goods", string.Empty, zhufuyouTalkEvent);
                break;
            case "快速任务":
                // An event containing "url" is split on '=' and the second piece is passed to
                // ParseLinkText; for "url=abc" that piece is "abc". Any other event is sent as a
                // guideevent IconTalk.
                if (taskQuickPushEvent.Contains("url"))
                {
                    string[] taskArray = Global.SplitString(taskQuickPushEvent, '=');
                    Global.uiMsgReceive._xmlDataParse.ParseLinkText(taskArray[1], string.Empty, false, 0);
                }
                else
                {
                    Global.mInterClient.IconTalk("guideevent", string.Empty, taskQuickPushEvent);
                }
                break;
        }
        Close();
    }


    /// <summary>
    /// Close is sent first, then the follow-up for the panel. The equipment offer can chain to the
    /// "8元神兵" panel under the same flag check as OnGetEquip, and the task panel sends its close
    /// event only if the message gave one.
    /// </summary>
    public void OnClose()
    {
        Close();
        switch (panelForName)
        {
            case "神器神甲":
                if (Global.uiMsgReceive.mDisposeFlag.ContainsKey(149))
                {
                    Open(new EquipQuickPush.InitParam(){ panelName = "8元神兵" });
                }
                break;
            case "快速任务":
                if (!string.IsNullOrEmpty(taskQuickPushCloseEvent))
                {
                    Global.mInterClient.IconTalk("guideevent", string.Empty, taskQuickPushCloseEvent);
                }
                break;
        }
    }

    /// <summary>
    /// The counter is raised before the lookup, so the frames run 1, 2, 3, 0, 1 and so on. A
    /// missing key leaves the current texture in place, and MakePixelPerfect resizes the widget to
    /// each new frame.
    /// </summary>
    void ShowAnim1()
    {
        Anim1State++;
        if (Anim1State > 3)
        {
            Anim1State = 0;
        }
        if (AnimTexture.ContainsKey(LeftICONID + "_" + Anim1State.ToString()))
        {
            Texture TempTexture = AnimTexture[LeftICONID + "_" + Anim1State.ToString()];
            LeftSQ.mainTexture = TempTexture;
            LeftSQ.MakePixelPerfect();
        }
    }

    /// <summary>
    /// Same cycle as ShowAnim1, driven by the right icon's ID and counter.
    /// </summary>
    void ShowAnim2()
    {
        Anim2State++;
        if (Anim2State > 3)
        {
            Anim2State = 0;
        }
        if (AnimTexture.ContainsKey(RightICONID + "_" + Anim2State.ToString()))
        {
            Texture TempTexture = AnimTexture[RightICONID + "_" + Anim2State.ToString()];
            RightSJ.mainTexture = TempTexture;
            RightSJ.MakePixelPerfect();
        }
    }

    void AddAnimTexture()
    {
        // Cleared first because Dictionary.Add throws on a duplicate key, which a second reply
        // would otherwise cause. Only the five IDs below have frames, so other items stay static.
        AnimTexture.Clear();
        AnimTexture.Add("20020_0", Global.TextAssetToTexture("SQSJ/20020_0"));
        AnimTexture.Add("20020_1", Global.TextAssetToTexture("SQSJ/20020_1"));
        AnimTexture.Add("20020_2", Global.TextAssetToTexture("SQSJ/20020_2"));
        AnimTexture.Add("20020_3", Global.TextAssetToTexture("SQSJ/20020_3"));
        AnimTexture.Add("20021_0", Global.TextAssetToTexture("SQSJ/20021_0"));
        AnimTexture.Add("20021_1", Global.TextAssetToTexture("SQSJ/20021_1"));
        AnimTexture.Add("20021_2", Global.TextAssetToTexture("SQSJ/20021_2"));
        AnimTexture.Add("20021_3", Global.TextAssetToTexture("SQSJ/20021_3"));
        AnimTexture.Add("20022_0", Global.TextAssetToTexture("SQSJ/20022_0"));
        AnimTexture.Add("20022_1", Global.TextAssetToTexture("SQSJ/20022_1"));
        AnimTexture.Add("20022_2", Global.TextAssetToTexture("SQSJ/20022_2"));
        AnimTexture.Add("20022_3", Global.TextAssetToTexture("SQSJ/20022_3"));

        AnimTexture.Add("30010_0", Global.TextAssetToTexture("SQSJ/30010_0"));
        AnimTexture.Add("30010_1", Global.TextAssetToTexture("SQSJ/30010_1"));
        AnimTexture.Add("30010_2", Global.TextAssetToTexture("SQSJ/30010_2"));
        AnimTexture.Add("30010_3", Global.TextAssetToTexture("SQSJ/30010_3"));
        AnimTexture.Add("35010_0", Global.TextAssetToTexture("SQSJ/35010_0"));
        AnimTexture.Add("35010_1", Global.TextAssetToTexture("SQSJ/35010_1"));
        AnimTexture.Add("35010_2", Global.TextAssetToTexture("SQSJ/35010_2"));
        AnimTexture.Add("35010_3", Global.TextAssetToTexture("SQSJ/35010_3"));


    }
}

public class TaskQuickPushHandler
{
    /// <summary>
    /// Splits the text before '?' on '#' and needs at least three fields. When the first field is
    /// "nil", no popup opens: the third field is cut after '=' and then after ':' and passed as a
    /// link, so "a=b:c" gives "c". Otherwise the popup opens with the text before '?' as param1,
    /// and InitForTaskQuickPush reads the same fields in its own roles.
    /// </summary>
    public void OnHandle(Dictionary<object, object> windowparam)
    {
        string message = (string)windowparam["msg"];
        message = Global.SplitString(message, '?')[0];
        string[] messageArr = Global.SplitString(message, '#');
        string leftButtonStr = messageArr[0];
        string rightButtonStr = messageArr[1];
        string windowContent = messageArr[2];
        //不显示复杂窗口
        if (leftButtonStr.Equals("nil"))   
        {
            string url = Global.SplitString(windowContent, '=')[1];
            url = Global.SplitString(url, ':')[1];
            Global.uiMsgReceive._xmlDataParse.ParseLinkText(url, string.Empty, false, 0);
        }
        else
        {
            EquipQuickPush.Open(new EquipQuickPush.InitParam(){ panelName = "快速任务", param1 = message });
        }
    }
}
