/*
 * Runs a chat window. It sends messages typed into the input box on a chosen channel and shows the
 * shared chat history, either filtered by channel or all together. OnEnable registers one handler
 * per channel for replies, and each handler formats the line and appends it to the ChatMessage
 * history lists. AddQitaMsg then routes that line back through the UI message bus to
 * GetMsgFromServer, which adds it to the scroll panel. currentSelectPage picks the sending channel
 * (0–5), while curShowingPage picks the display filter, where 8 means all. Clicking a player name
 * opens a button panel whose buttons call back into this class, and OnMouseEvent closes such
 * popups after a second outside click.
 */
using UnityEngine;
using AFEngine;
using System.Collections.Generic;

using InterMsg;
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Channel numbers 0–6 are shared by ChanelStr, colorStr, AllMessageType, the GetRes handlers and
/// the Show/Select button handlers, so all of them must agree on the same numbering.
/// </summary>
public class Chat : CustomBehavior, ChatEventHandler
{
    /// <summary>
    /// Counts qualifying clicks while a popup is open. OnMouseEvent closes the popup when this
    /// count passes 1 and then resets it to 0.
    /// </summary>
    private int showItemCount = 0;

    public UIMsgReceive mUIMsgReceive;

    /// <summary>
    /// Set to 32 in Start. AddChatMessage inserts a line at the top only while messObj holds at
    /// most this many entries, and destroys the new line otherwise.
    /// </summary>
    private int maxMessageCount;

    private int lastShowPage;

    public UnityEngine.Transform _RightAnchor;

    private GameObject ButtonPanelPref;

    public GameObject mFacePanel;

    public GameObject HighSpeedPref;

    public GameObject Panel;

    public GameObject changePref;

    public UILabel SelectButtonFont;

    public UILabel Warning;

    public UISprite SelectButtonSp;

    public UIInput input;

    public UIScrollBar scrollbar;

    public UIScrollBar FaceScroll;

    public UIPanel uiMessagePanel;

    /// <summary>
    /// Holds the line objects built by AddChatMessage. CloseButton_Click stops their coroutines,
    /// destroys their GameObjects and empties the list.
    /// </summary>
    private List<MessObj> messObj = new List<MessObj>();

    /// <summary>
    /// The sending channel, 0–5. It chooses the label text in SetSelectButtonFont and the branch
    /// taken in SendMesButton_Click, and CloseButton_Click saves it to Global.lastChatType.
    /// </summary>
    private int currentSelectPage;

    /// <summary>
    /// Read in Start to pick which top button sprite gets the "1" suffix appended to its base name.
    /// </summary>
    private int currentShowPage;

    /// <summary>
    /// Indexed by message type 0–6. AddChatMessage puts the entry in front of each line as its
    /// channel label.
    /// </summary>
    public static string[] ChanelStr = new string[] { "[私聊]", "[普通]", "[队伍]", "[公会]", "[世界]", "[传音]","[系统]" };

    /// <summary>
    /// An NGUI color tag for each channel, using the same index as ChanelStr. Each tag opened here
    /// is closed by a later "[-]".
    /// </summary>
    public static string[] colorStr = new string[] { "[8144fc]", "[ffffff]", "[00aeff]", "[15fa04]", "[aa5606]", "[aa5606]", "[fa0404]" };

    private int fontSize = 24;

    private string NameStr;

    private bool isFirst = false;

    private bool isLoading = false;

    private GameObject SHowItemPanel;

    private GameObject HighSpeedPanel;

    private GameObject ButtonPanel;

    public Shader Item_Shader;

    public UISprite[] mFaceSprites;

    public UISprite[] TopButtonSp;

    public UISprite[] TopDownBG;

    public GameObject[] LowButton;

    public GameObject btnTopAll;

    public GameObject btnTopCommon;

    public GameObject btnTopGuild;

    public GameObject btnTopPrivate;

    public GameObject btnTopTeam;

    public GameObject btnTopWorld;

    public GameObject btnTopSystem;

    private ShowPanel sp;

    /// <summary>
    /// Counts how many times in a row the same world-channel text has been tried. It is static, so
    /// the count survives when the window is destroyed and reopened.
    /// </summary>
    private static int LastWorldChatIndex = 0;

    private static string LastWorldChatMessage = string.Empty;

    /// <summary>
    /// Starts at -30, so the first world message passes the 20-second gate at once: Time.time -
    /// (-30) is at least 30, which is more than 20 when timeScale is 1.
    /// </summary>
    private static volatile float LastWorldChatTime = -30;

    /// <summary>
    /// Item index sent with every chat call. int.MaxValue means no item is attached;
    /// SendMesButton_Click resets it before each send and then reads it from a ##index,text##
    /// pattern.
    /// </summary>
    private volatile int NewShowItemPos = int.MaxValue;

    /// <summary>
    /// True while the name button panel or the item panel is open. OnMouseEvent does nothing unless
    /// it is set.
    /// </summary>
    private bool isShowItemPanel;

    private bool isShowChatChanel;

    /// <summary>
    /// World position of the last clicked link. ClickName places the button panel here before it
    /// sets the local position.
    /// </summary>
    private Vector3 ShowItemPos;

    private ChatMessage chatMessage;

    private XmlDataParse _xmlDataParse;

    private UIAtlas faceAtlas;

    /// <summary>
    /// Private chat target. The input box is prefixed with "/" + TargetName + " ", and
    /// SendMesButton_Click removes that prefix by length.
    /// </summary>
    private string TargetName = string.Empty;

    private string warn = "请输入任意文字！！";

    /// <summary>
    /// Base sprite names for the top buttons; Start appends "1" to the selected one.
    /// </summary>
    private string[] topButtonStr = new string[] { "a", "a", "a", "a", "a", "a", "a" };

    /// <summary>
    /// Chat line objects in top-to-bottom order. RefreshLoc lays them out, and
    /// SetScrollViewToBottom reads the last one.
    /// </summary>
    private List<GameObject> showingObjs = new List<GameObject>();

    /// <summary>
    /// Starts at -1, so the first FirstShow(8) is not skipped by the equality check in
    /// RealFirstShow.
    /// </summary>
    private int curShowingPage = -1;

    private ChatText last;

    /// <summary>
    /// Set when Init opens a private chat or an item showing. If it is set before Start runs, Start
    /// does not reset the channel to the last saved one.
    /// </summary>
    private bool inited = false;

    public ChatScrollPanel chatScrollPanel;

    private void OnEnable()
    {
        // Each reply id is tied to a method name that is called by name on this GameObject. The
        // same six pairs must be removed in OnDisable, or a disabled window would keep receiving
        // replies.
        Global.uiMsgReceive.RegisterInter2UIFun(0x1500, gameObject, "GetResNormal");
        Global.uiMsgReceive.RegisterInter2UIFun(0x1501, gameObject, "GetResWorld");
        Global.uiMsgReceive.RegisterInter2UIFun(0x1502, gameObject, "GetResGroup");
        Global.uiMsgReceive.RegisterInter2UIFun(0x1503, gameObject, "GetResGuild");
        Global.uiMsgReceive.RegisterInter2UIFun(0x1505, gameObject, "GetResTrumpet");
        Global.uiMsgReceive.RegisterInter2UIFun(0x1504, gameObject, "GetResPrivate");

        // Mouse events for this UI id go to OnMouseEvent, which uses them to close open popups.
        MsgDispatch.AddListener("ui" + ((int)Global.mResourceUIID.Chat), OnMouseEvent);

    }

    private void OnDisable()
    {
        Global.uiMsgReceive.UnRegisterInter2UIFun(0x1500, gameObject, "GetResNormal");
        Global.uiMsgReceive.UnRegisterInter2UIFun(0x1501, gameObject, "GetResWorld");
        Global.uiMsgReceive.UnRegisterInter2UIFun(0x1502, gameObject, "GetResGroup");
        Global.uiMsgReceive.UnRegisterInter2UIFun(0x1503, gameObject, "GetResGuild");
        Global.uiMsgReceive.UnRegisterInter2UIFun(0x1505, gameObject, "GetResTrumpet");
        Global.uiMsgReceive.UnRegisterInter2UIFun(0x1504, gameObject, "GetResPrivate");
        MsgDispatch.RemoveListener("ui" + ((int)Global.mResourceUIID.Chat), OnMouseEvent);

        // chatMessage is assigned only in Start, so it can still be null if the window is disabled
        // before Start has run.
        if (chatMessage != null)
        {
            chatMessage.isShowChatPanel = false;
        }
    }

    public override void Init(System.Object param)
    {
        // Init expects a Dictionary<string,string> with "way" and "name" keys. A "way" value other
        // than the two handled here is ignored.
        if (param == null)
            return;
        Dictionary<string, string> p = param as Dictionary<string, string>;
        if (p["way"] == "私聊")
        {
            string name = p["name"];
            SelectTalkChanel(false, name);
        }
        else if (p["way"] == "展示")
        {
            string facilities = p["name"];
            // "name" is passed through as item text. ShowItem places it in the input box and
            // switches to the world channel.
            ShowItem(facilities);
        }
    }

    private void Awake()
    {
        // The scroll panel is initialized in Awake so it is ready before Start calls ShowAll.
        chatScrollPanel.Init();
    }

    // Use this for initialization
    void Start()
    {
        if (!inited)
        {
            // Restores the channel saved by CloseButton_Click, unless Init has already chosen
            // private chat or item showing.
            SelectTalkChanel(true, string.Empty);
        }
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
        // If the atlas fails to load, the face sprites keep their current atlas and GetFaceAtlas
        // returns null.
        UIAtlas faceAtlas1 = Resources.Load("GameController/Prefab/Face/FaceAltas", typeof(UIAtlas)) as UIAtlas;
        faceAtlas = faceAtlas1;
        if (faceAtlas1 != null)
        {
            for (int i = 0; i < mFaceSprites.Length; i++)
            {
                mFaceSprites[i].atlas = faceAtlas1;
            }
        }

        mUIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        isLoading = false;
        chatMessage = Global.uiMsgReceive._ChatMessage;
        // Marks the panel as open in the shared ChatMessage. OnDisable and CloseButton_Click clear
        // this flag again.
        chatMessage.isShowChatPanel = true;
        Warning.gameObject.SetActive(false);
        ButtonPanelPref = Resources.Load("GameController/Prefab/Chat/buttonPanel", typeof(GameObject)) as GameObject;
        isFirst = true;
        isShowItemPanel = false;
        maxMessageCount = 32;



        TopButtonSp[currentShowPage].spriteName = topButtonStr[currentShowPage] + "1";
        SetSelectButtonFont();
        isShowChatChanel = false;
        input.label.keepCrispWhenShrunk = UILabel.Crispness.Never;
        Invoke("bbbb", 0.5f);

        btnTopAll.GetComponent<UISprite>().spriteName = "zuoan_hong";

        // Shows the full history across all channels, using filter 8.
        FirstShow(8);
    }

    private void FirstShow(int type)
    {

        RealFirstShow(type);
    }

    /// <summary>
    /// Returns early when the filter has not changed, so clicking the active tab again does not
    /// rebuild the panel.
    /// </summary>
    void RealFirstShow(int type)
    {
        if (curShowingPage == type)
        {
            return;
        }
        curShowingPage = type;
        UpdateLeftButtonState();
        List<string> l = new List<string>();
        if (type != 8)
        {
            // AllRecieveMessage and AllMessageType are parallel lists, and GetResMsg adds to both
            // together. For example, with types [4,1,4], filter 4 collects the first and third
            // messages.
            for (int i = 0; i < chatMessage.AllRecieveMessage.Count; i++)
            {
                if (chatMessage.AllMessageType[i] == type)
                {
                    l.Add(chatMessage.AllRecieveMessage[i]);
                }
            }
            if (l.Count > 0)
            {
                chatScrollPanel.Show(type, l.ToArray());
            }
            else
            {
                // When no stored message matches the filter, null is passed instead of an empty
                // array.
                chatScrollPanel.Show(type, null);
            }
        }
        else
        {
            chatScrollPanel.ShowAll(chatMessage.AllRecieveMessage.ToArray(), chatMessage.AllMessageType.ToArray());
        }
    }

    private void LoadBg()
    {
    }

    void SetSelectButtonFont()
    {
        // Only channels 0–5 have a label. For any other value, such as 6, the label keeps its
        // previous text.
        switch (currentSelectPage)
        {
            case 0:
                SelectButtonFont.text = "私  聊";
                break;
            case 1:
                SelectButtonFont.text = "普  通";
                break;
            case 2:
                SelectButtonFont.text = "队  伍";
                break;
            case 3:
                SelectButtonFont.text = "公  会";
                break;
            case 4:
                SelectButtonFont.text = "世  界";
                break;
            case 5:
                SelectButtonFont.text = "传  音";
                break;
            default: break;
        }
        input.selectAllTextOnFocus = false;
    }

    //弹出框的引用
    public void SelectTalkChanel(bool isNormal, string Name)
    {
        // With isNormal set, the last saved channel is restored. Otherwise private chat is opened
        // to Name, and the call is refused when Name is the player's own character.
        if (isNormal)
        {
            currentSelectPage = Global.lastChatType;
        }
        else
        {
            if (Name == Global.mInterClient.mMainCharacter.mName)
                return;
            TargetName = Name;
            currentSelectPage = 0;
            // The "/Name " prefix is what SendMesButton_Click strips off using TargetName.Length +
            // 1.
            input.value = "/" + TargetName + " ";
            inited = true;
        }
        SetSelectButtonFont();

    }

    public void ShowItem(string name)
    {
        inited = true;
        // Channel 4 is the world channel, so item showings are sent under the world cooldown and
        // repeat limit.
        currentSelectPage = 4;
        input.value = name;
        SetSelectButtonFont();
    }

    public void ShowItemTip(string text)
    {
        StartCoroutine(TransformItemTip(text));
    }

    /// <summary>
    /// There are two cases. With the item panel open, clicks outside the panel (sp.isClickPanel
    /// false) are counted, and the second one destroys the panel; sp.isClosePanel closes it at
    /// once. Without the item panel, the second click destroys the name button panel.
    /// </summary>
    void OnMouseEvent(object param)
    {
        int Events = (int)param;
        if (isShowItemPanel)
        {
            if (SHowItemPanel != null && sp != null)
            {
                if (Events == (int)UIMouseEvents.OnClick && !sp.isClickPanel)
                {
                    showItemCount++;
                    if (showItemCount > 1)
                    {
                        showItemCount = 0;

                        if (SHowItemPanel != null)
                        {

                            Destroy(SHowItemPanel);
                            SHowItemPanel = null;
                            sp = null;
                        }
                        isShowItemPanel = false;
                        return;

                    }
                }
                if (sp.isClosePanel)
                {

                    if (SHowItemPanel != null)
                    {
                        if (showItemCount > 0)
                        {
                            showItemCount = 0;
                        }
                        Destroy(SHowItemPanel);
                        SHowItemPanel = null;
                        sp = null;
                    }
                    isShowItemPanel = false;
                    return;
                }
                else if (sp.isClickPanel)
                {
                    // A click inside the panel is consumed here, so the flag does not stop the
                    // next outside click from being counted.
                    sp.isClickPanel = false;
                }
            }
            else
            {
                if (Events == (int)UIMouseEvents.OnClick)
                {
                    showItemCount++;
                    if (showItemCount > 1)
                    {
                        showItemCount = 0;
                        if (ButtonPanel != null)
                        {
                            Destroy(ButtonPanel);
                            ButtonPanel = null;
                        }
                        isShowItemPanel = false;
                    }
                }
            }
        }
    }

    void Update2()
    {

        // isLoading is set first so that UnLoading's guard passes and the loading indicator is
        // hidden. UnLoading then clears the flag again.
        if (isLoading == false)
        {
            Vector3 pos = uiMessagePanel.transform.localPosition;
            if (pos.z > -9)
            {
                isLoading = true;
                UnLoading();
            }
        }
        // The parser flags are cleared as soon as they are read, so each request starts one
        // tooltip or one name menu.
        if (_xmlDataParse != null && _xmlDataParse.isShowItem)
        {
            StartCoroutine(TransformItemTip(_xmlDataParse.ItemAttr));
            _xmlDataParse.isShowItem = false;
        }
        if (_xmlDataParse != null && _xmlDataParse.isShowName)
        {
            _xmlDataParse.isShowName = false;
            NameStr = _xmlDataParse.NameStr;

            ClickName();
        }


        // The backgrounds grow to twice the anchor offset plus 10. For example, an anchor x of 640
        // gives a width of 1290 for all five sprites. They are only grown, never shrunk.
        if ((TopDownBG[0].width < _RightAnchor.localPosition.x * 2f || TopDownBG[0].height < _RightAnchor.localPosition.y * 2f))
        {
            int w = (int)((_RightAnchor.localPosition.x * 2f + 10f));
            TopDownBG[4].width = w; TopDownBG[3].width = w; TopDownBG[2].width = w; TopDownBG[1].width = w; TopDownBG[0].width = w;

            TopDownBG[0].height = (int)(_RightAnchor.localPosition.y * 2f + 10f);
        }

    }

    private void SetScrollViewToBottom()
    {
        // diff is 250 plus the last line's y. For example, a last line at y -400 gives diff -150,
        // a clip offset of -150 and a panel y of 160.
        if (showingObjs.Count > 0)
        {
            float diff = 250f;
            diff += showingObjs[showingObjs.Count - 1].transform.localPosition.y;
            uiMessagePanel.GetComponent<UIPanel>().clipOffset = new Vector3(0, diff);
            Vector3 v3 = uiMessagePanel.transform.localPosition;
            v3.y = diff * -1 + 10;
            uiMessagePanel.transform.localPosition = v3;
        }
    }

    public void RefreshAllChanel()
    {
    }

    public static void AddSystemMsg(string msg)
    {

        // System lines use type 6, which matches the last entries of ChanelStr and colorStr.
        Dictionary<string, object> d = new Dictionary<string, object>();
        d["type"] = 6;
        d["msg"] = msg;

        // The dictionary travels through the UI_FULL_SHIELD message together with the method name
        // GetMsgFromServer, which is the method in this class that reads "type" and "msg".
        FullShieldUpdateMsg updateTipDialogMsg = new FullShieldUpdateMsg("聊天", null, "GetMsgFromServer", d);

        Global.mUIReceive.SendMessage("uiToui", new InterSource.Msgparam((int)UIMessageDefine.UI_FULL_SHIELD, updateTipDialogMsg));
    }

    public static void AddQitaMsg(int type, string msg)
    {
        Dictionary<string, object> d = new Dictionary<string, object>();
        d["type"] = type;
        d["msg"] = msg;

        FullShieldUpdateMsg updateTipDialogMsg = new FullShieldUpdateMsg("聊天", null, "GetMsgFromServer", d);

        Global.mUIReceive.SendMessage("uiToui", new InterSource.Msgparam((int)UIMessageDefine.UI_FULL_SHIELD, updateTipDialogMsg));
    }

    public void GetMsgFromServer(Dictionary<string, object> param)
    {
        // The casts require "type" to hold a boxed int and "msg" to hold a string, as AddQitaMsg
        // and AddSystemMsg provide.
        int type = (int)param["type"];
        string msg = (string)param["msg"];
        chatScrollPanel.Add(type, msg);
    }

    public void Refresh(int type)
    {
    }

    private void RefreshLoc()
    {
        for (int i = 0; i < showingObjs.Count; i++)
        {
            GameObject o = showingObjs[i];
            ChatText ct = o.GetComponent<ChatText>();
            if (i == 0)
            {
                o.transform.localPosition = new Vector3(-531, 0, 0);
            }
            else
            {
                o.transform.localPosition = new Vector3(-531, showingObjs[i - 1].transform.localPosition.y - ct.RealHeight(), 0);
            }
            o.SetActive(true);
            // The collider is refreshed after the line is moved and activated, so its clickable
            // area matches the new position.
            ct.UpdateCollider2();
        }
        SetScrollViewToBottom();
    }

    private int CalculateChatTextWholeHeight()
    {
        int result = 0;
        for (int i = messObj.Count - 1; i >= 0; i--)
        {
        }
        return result;
    }

    private void bbbb()
    {
    }

    /// <summary>
    /// 查看名称菜单
    /// </summary>
    /// <param name="name"></param>
    void ShowName(string name)
    {
        // Shares the name-menu path that Update2 also uses after the parser sets isShowName.
        NameStr = name;
        ClickName();
    }

    void ClickName()
    {

        // The player's own name cannot be acted on, so no menu opens for it.
        if (NameStr == Global.mInterClient.mMainCharacter.mName)
        {
            Global.Alert("无法对自己进行操作！");
            return;
        }
        // Any existing button or item panel is destroyed first, so only one popup exists at a time
        // and the click counter starts from 0.
        if (ButtonPanel != null)
        {
            Destroy(ButtonPanel);
            ButtonPanel = null;
        }
        if (SHowItemPanel != null)
        {
            Destroy(SHowItemPanel);
            SHowItemPanel = null;
            sp = null;
            showItemCount = 0;

        }
        ButtonPanel = Instantiate(ButtonPanelPref) as GameObject;
        ButtonPanel.transform.parent = gameObject.transform;
        ButtonPanel.transform.position = ShowItemPos;
        // The local position overrides the world position set just above. It is then clamped to 40
        // units below TopAnchor, so the panel stays under the top edge.
        ButtonPanel.transform.localPosition = new Vector3(372, -114, 0);
        if (ButtonPanel.transform.localPosition.y > mUIMsgReceive.TopAnchor.transform.localPosition.y - 40)
        {
            ButtonPanel.transform.localPosition = new Vector3(ButtonPanel.transform.localPosition.x, mUIMsgReceive.TopAnchor.transform.localPosition.y - 40, ButtonPanel.transform.localPosition.z);
        }
        ButtonPanel.transform.localScale = Vector3.one;
        UIButtonMessage[] bm = ButtonPanel.GetComponentsInChildren<UIButtonMessage>();
        for (int i = 0; i < bm.Length; i++)
        {
            // Retargeting every button sends its click message to this object, where handlers such
            // as ckzb_Click and siliao_Click read NameStr.
            bm[i].target = gameObject;
        }
        isShowItemPanel = true;
    }



    void CloseButtonPanel()
    {
        Destroy(ButtonPanel);
        ButtonPanel = null;
        // NameStr is cleared so a later menu action cannot reuse the old name.
        NameStr = string.Empty;
    }

    /// <summary>
    /// 点击展示TIP
    /// </summary>
    /// <param name="param">param.长度==2:type:psd</param>
    /// <returns></returns>
    public IEnumerator TransformItemTip(string item_param, int waitCount = 0)
    {
        // The data is a comma-separated string whose first field is the item name and whose
        // optional second field is the type id. When the id is 0 or missing, it is looked up by
        // name.
        if (waitCount > 0)
            yield return new WaitForSeconds(1);
        string[] param = item_param.Split(',');
        if (param.Length > 0)
        {
            string name = param[0];
            int type_id = 0;
            if (param.Length > 1)
                int.TryParse(param[1], out type_id);
            if (type_id == 0)
                type_id = FindItemID(name);
            // If the definition is not loaded yet, the first pass requests it and restarts with
            // waitCount 1. Each later pass waits one second, and passes 1 and 2 schedule one more.
            // So up to three one-second waits happen before the request is dropped silently.
            if (!Global.mInterClient.mItemDesp2.ContainsKey(type_id))
            {
                if (waitCount == 0)
                {
                    Global.mInterClient.GetItemDesp(type_id, name);
                    StartCoroutine(TransformItemTip(item_param, 1));
                }
                else if (waitCount < 3)
                    StartCoroutine(TransformItemTip(item_param, waitCount + 1));
                yield break;
            }
            InterItem item = new InterItem();
            item.mTypeID = type_id;

            InterItemDef itemdesp = Global.mInterClient.mItemDesp2[type_id];
            item.mCritRate = itemdesp.mCritRate;
            // Short data is padded to 35 fields of "0". All fields except the last are copied, and
            // luck, both durability fields and index 34 come from the definition. For example,
            // "Sword,1001" becomes "Sword" followed by 34 zeros with those four fields filled in.
            if (param.Length <= 34)
            {
                string[] p = new string[35];
                for (int i = 0; i < 35; i++)
                {
                    p[i] = "0";
                }
                for (int i = 0; i < param.Length - 1; i++)
                {
                    p[i] = param[i];
                }
                p[3] = itemdesp.mLuck.ToString();
                p[4] = itemdesp.mDurationMax.ToString();
                p[5] = p[4];
                p[34] = itemdesp.mComatEffectiveness.ToString();
                param = p;
            }
            if (param.Length > 28)
            {
                // Fields 2–34 must parse as integers, because int.Parse throws on anything else
                // and that ends the coroutine.
                item.mItemlevel = int.Parse(param[2]);
                item.mLuck = int.Parse(param[3]);
                item.mDuraMax = int.Parse(param[4]);
                item.mDuration = int.Parse(param[5]);
                item.mItemFlags = int.Parse(param[6]);

                item.mAddAC = int.Parse(param[7]);
                item.mAddMAC = int.Parse(param[8]);
                item.mAddDC = int.Parse(param[9]);
                item.mAddMC = int.Parse(param[10]);
                item.mAddSC = int.Parse(param[11]);
                item.mProtect = int.Parse(param[12]);
                item.mAddHp = int.Parse(param[13]);
                item.mAddMp = int.Parse(param[14]);

                item.mUpgradeCount = int.Parse(param[15]);
                item.mStone1 = int.Parse(param[16]);
                item.mStone2 = int.Parse(param[17]);
                item.mStone3 = int.Parse(param[18]);
                item.mStone4 = int.Parse(param[19]);

                //virtual attributes
                item.mStrongHp = int.Parse(param[20]);
                item.mStrongMp = int.Parse(param[21]);
                item.mStrongAc = int.Parse(param[22]);
                item.mStrongAcMax = int.Parse(param[23]);
                item.mStrongMac = int.Parse(param[24]);
                item.mStrongMacMax = int.Parse(param[25]);
                item.mStrongDc = int.Parse(param[26]);
                item.mStrongDcMax = int.Parse(param[27]);
                item.mStrongMc = int.Parse(param[28]);
                item.mStrongMcMax = int.Parse(param[29]);
                item.mStrongSc = int.Parse(param[30]);
                item.mStrongScMax = int.Parse(param[31]);

                item.rankAttrFlag = int.Parse(param[32]);
                item.rankValue = int.Parse(param[33]);

                item.mComat_effectiveness = int.Parse(param[34]);

                mUIMsgReceive.itemTipPanel.Init(item, 0, string.Empty, true, true);
            }
        }
    }

    private int FindItemID(string name)
    {
        // Scans the definitions linearly and returns the first one whose name matches. It returns
        // 0 when none matches.
        Dictionary<int, InterItemDef> desp = Global.mInterClient.mItemDesp2;
        foreach (KeyValuePair<int, InterItemDef> kv in desp)
        {
            if (kv.Value.mName == name)
                return kv.Value.mTypeID;
        }
        return 0;
    }

    /// <summary>
    /// 消息处理接口，将数字转化为颜色
    /// </summary>
    /// <param name="desp"></param>
    /// <returns></returns>
    string TipStringHander(string desp)
    {
        // Converts HTML-style markup to NGUI tags. For example, "<font color='#ff0000'>Hi</font>"
        // becomes "[ff0000]Hi". Any "'>" in the text is also turned into "]".
        if (!string.IsNullOrEmpty(desp))
        {
            desp = desp.Replace("<br>", "\n");
            desp = desp.Replace("<br/>", "\n");
            desp = desp.Replace("</br>", string.Empty);
            desp = desp.Replace("<font color='#", "[");
            desp = desp.Replace("'>", "]");
            desp = desp.Replace("</font>", string.Empty);
        }
        return desp;
    }

    /// <summary>
    /// 添加聊天信息
    /// </summary>
    /// <param name="text"></param>
    /// <param name="count"></param>
    private void AddChatMessage(string text, int count, bool isInserst)
    {
        // The line is built as "[color][channel] text[-]". For system lines (type 6) the color is
        // closed right after the label, so only the label takes the channel color.
        StringBuilder sb = new StringBuilder();

        sb.Append(colorStr[chatMessage.AllMessageType[count]]);
        sb.Append(ChanelStr[chatMessage.AllMessageType[count]]);
        sb.Append(" ");

        if (chatMessage.AllMessageType[count] == 6)
        {
            sb.Append("[-]");
            sb.Append(text);
        }
        else
        {
            sb.Append(text);
            sb.Append("[-]");
        }

        GameObject o = NGUITools.AddChild(uiMessagePanel.gameObject, changePref);
        ChatText ct = o.GetComponent<ChatText>();
        // The wrap width is the panel's clip width minus 35.
        ct.init(this, fontSize, (int)uiMessagePanel.baseClipRegion.z - 35, chatMessage.AllMessageType[count], sb.ToString(), true);
        showingObjs.Add(o);

        MessObj m;
        m = new MessObj();
        m.chatText = ct;
        m.oj = o;
        m.type = chatMessage.AllMessageType[count];
        // When inserting at the top and messObj already has entries, the new line is parked at z
        // -10000 while AppendAttachChatTextTop attaches it above the current first line.
        if (isInserst == true && messObj.Count <= maxMessageCount)
        {
            if (messObj.Count > 0)
            {
                ct.transform.localPosition = new Vector3(0, 0, -10000);
                ct.StartCoroutine(ct.AppendAttachChatTextTop(messObj[0].chatText));
            }

            messObj.Insert(0, m);


        }
        else if (isInserst == false)
        {
            messObj.Add(m);
        }
        else
        {
            // A top insert past maxMessageCount is discarded: its coroutines are stopped and its
            // object is destroyed.
            m.chatText.StopAllCoroutines();
            Destroy(m.oj);
        }

        if (isInserst == false && isFirst == false)
        {
        }
    }

    private void ResetScrollView()
    {
    }

    private void Loading()
    {
        isLoading = true;
        mUIMsgReceive.JiaZai.SetActive(true);
    }

    void UnLoading()
    {
        // The indicator is hidden only if Loading turned it on.
        if (isLoading)
        {
            isLoading = false;
            mUIMsgReceive.JiaZai.SetActive(false);
        }
    }

    /// <summary>
    /// 执行频道切换按钮弹出/收起动画
    /// </summary>
    void ShowChatChanel()
    {
        // Opening moves button i to y 60*(i+1) in 0.05*(i+1) seconds, so the buttons fan out one
        // after another. For example, button 2 moves to 180 in 0.15 s. Only buttons at or below
        // 37*(i+1) are moved. Closing returns every button with y of at least 0 to the origin.
        if (isShowChatChanel)
        {
            for (int i = 0; i < LowButton.Length; i++)
            {

                if (LowButton[i].transform.localPosition.y <= 37 * (i + 1))
                {
                    iTween.MoveTo(LowButton[i], iTween.Hash("position", new Vector3(LowButton[i].transform.localPosition.x, 60 * (i + 1), LowButton[i].transform.localPosition.z), "islocal", true, "time", 0.05f * (i + 1), "EaseType", iTween.EaseType.linear));
                }
            }
        }
        else
        {
            for (int i = 0; i < LowButton.Length; i++)
            {
                if (LowButton[i].transform.localPosition.y >= 0)
                {
                    iTween.MoveTo(LowButton[i], iTween.Hash("position", new Vector3(0, 0, 0), "islocal", true, "time", 0.05f * (i + 1), "EaseType", iTween.EaseType.linear));
                }
            }
        }
    }


    /// <summary>
    /// 按照通道发送信息
    /// </summary>
    /// <param name="type"></param>
    /// <param name="text"></param>
    /// <param name="target"></param>
    private void SendMessageToServer(int type, string text, string target, string GPS)
    {
        // Only the user's text passes through the "url"/"vrl" masking, because GPS is appended
        // after those Replace calls. The GPS link's "[url=...][/url]" survives and becomes
        // "[vrl=...][/vrl]". For example, "see url" is sent as "see ***".
        StringBuilder sb = new StringBuilder();
        sb.Append(text).
            Replace("url", "***").
            Replace("vrl", "***").Replace("URL", "***").Replace("VRL", "***").//屏蔽url VRL字段
            Append(GPS).Replace("[url=", "[vrl=").Replace("[/url]", "[/vrl]");//把URL信息替换为Tag格式
        text = sb.ToString();
        switch (type)
        {
            case 0:
                // perChat starts with the space after "/Name", and Substring(1) removes it. For
                // example, "/Bob hello" becomes " hello", which is sent as "hello".
                Global.mInterClient.PrivateChat(target, text.Substring(1), NewShowItemPos);
                break;
            case 1:
                Global.mInterClient.NormalChat(text, NewShowItemPos);
                break;
            case 2:
                Global.mInterClient.GroupChat(text, NewShowItemPos);
                break;
            case 3:
                Global.mInterClient.GuildChat(text, NewShowItemPos);
                break;
            case 4:
                Global.mInterClient.WorldChat(text, NewShowItemPos);
                break;
            case 5:


                // Types other than 0–5 fall through the switch without sending anything.
                Global.mInterClient.HornChat(text, NewShowItemPos);
                break;

        }

    }

    private void SetReed()
    {
    }

    private void SetScrollBar()
    {
    }

    public void HighSpeedTalk(string text)
    {
        // Appends the quick phrase to the existing input instead of replacing it, then hides the
        // warning.
        input.value = input.value + text;

        SetWarningActive();
    }

    public void CloseHighSpeed()
    {
        Destroy(HighSpeedPanel);
        HighSpeedPanel = null;
    }

    private void SetWarningActive()
    {
        Warning.gameObject.SetActive(false);
    }

    void ckzb_Click()
    {
        // Clears the shown message objects and stores the channel before the info window for
        // NameStr opens.
        CloseButton_Click();
        InterSource.Msgparam param = new InterSource.Msgparam();
        param.msgType = (int)Global.mResourceUIID.ChatLookInfo;
        param.msgDirection = (int)UIMessageDefine.UI2UI;
        param.param = new FullShieldWindowMsg("角色信息", null, NameStr);
        Global.mUIReceive.SendMessage("uiToui", param);
        CloseButtonPanel();
    }

    void jwhy_Click()
    {
        InterSource.Msgparam param = new InterSource.Msgparam();
        param.msgType = (int)Global.mResourceUIID.Friend;
        param.param = NameStr;
        Global.mUIReceive.SendMessage("uiToui", param);
        CloseButtonPanel();
    }

    void siliao_Click()
    {
        SelectTalkChanel(false, NameStr);
        CloseButtonPanel();
    }

    void yqzd_Click()
    {
        if (NameStr == Global.mInterClient.mMainCharacter.mName)
        {
            Global.Alert("不能邀请自己组队！");
            return;
        }
        InterSource.Msgparam param = new InterSource.Msgparam();
        param.msgType = (int)Global.mResourceUIID.Team;
        param.param = NameStr;
        Global.mUIReceive.SendMessage("uiToui", param);
        CloseButtonPanel();
    }

    void SelectFace(GameObject sender)
    {
        if (sender != null)
        {
            // The face id is the clicked sprite's GameObject name. Ids 1–20 are free, and ids
            // above 20 need VIPTIME > 0; otherwise the VIP purchase panel opens. For example, "25"
            // inserts "[%25%]" only with VIP. Names that do not parse as numbers do nothing.
            int id = 0;
            int.TryParse(sender.name, out id);
            if (id > 0 && id <= 20)
            {
                input.value = input.value + "[%" + sender.name + "%]";
            }
            else if (id > 20)
            {
                if (UIMsgReceive.VIPTIME > 0)
                {
                    input.value = input.value + "[%" + sender.name + "%]";
                }
                else
                {
                    _xmlDataParse.ShowBuyVIPPanel(1);
                }
            }
        }
    }

    void HighSpeedButton_click()
    {
        mFacePanel.SetActive(false);
        // Toggles the quick-phrase panel. It is placed half a screen width minus 60 to the right,
        // at z -20.
        if (HighSpeedPanel == null)
        {
            HighSpeedPanel = NGUITools.AddChild(Panel, HighSpeedPref);
            HighSpeedPanel.transform.localPosition = new Vector3(Screen.width / 2f - 60, 0, -20);
            HighSpeedPanel.transform.localScale = Vector3.one;

        }
        else
        {
            Destroy(HighSpeedPanel);
            HighSpeedPanel = null;
        }
    }

    void OtherClick()
    {
    }

    void CloseButton_Click()
    {
        // Global.lastChatType lets SelectTalkChanel(true) restore this channel the next time the
        // window starts.
        chatMessage.isShowChatPanel = false;
        for (int i = 0; i < messObj.Count; i++)
        {
            messObj[i].chatText.StopAllCoroutines();
            Destroy(messObj[i].oj);
        }
        messObj.RemoveRange(0, messObj.Count);
        Global.lastChatType = currentSelectPage;

    }

    void CurrentChatButton_Click()
    {
        // Toggles the channel menu; ShowChatChanel animates it to match the new state.
        isShowChatChanel = !isShowChatChanel;
        ShowChatChanel();
    }

    void SendMesButton_Click()
    {
        // A plain send carries an empty GPS string, so empty input is rejected with the warning.
        SendMesButton_Click(string.Empty);
    }

    void SendMesButton_Click(string GPS)
    {
        mFacePanel.SetActive(false);

        string NaviText = input.value;
        NewShowItemPos = int.MaxValue;
        // A pattern such as "##12,Sword##" attaches item index 12. The number is taken from after
        // "##" up to the first comma.
        Regex ShowItemRegex = new Regex("##\\d+,\\S+?##");
        Match m = ShowItemRegex.Match(NaviText);
        if (m.Success)
        {
            string itemString = m.Value;
            int itemIndex;
            if (itemString.Contains(",") && int.TryParse(itemString.Substring(2, itemString.IndexOf(",") - 2), out itemIndex))
            {
                NewShowItemPos = itemIndex;
            }
            else
            {
                NewShowItemPos = int.MaxValue;
            }
        }

        // 判断非法VIP表情
        if (UIMsgReceive.VIPTIME <= 0)
        {
            // Without VIP, any "[%n%]" whose n is above 20 aborts the send and clears the input.
            // For example, "[%25%]" is trimmed by two characters on each side to "25".
            ShowItemRegex = new Regex(@"\[%\d+?%]");
            System.Text.RegularExpressions.MatchCollection matches = ShowItemRegex.Matches(NaviText);
            if (matches.Count > 0)
            {
                string faceID = string.Empty;
                int faceIdx = 0;
                foreach (Match ma in matches)
                {
                    faceID = ma.Value.Substring(2, ma.Value.Length - 4);
                    if (int.TryParse(faceID, out faceIdx) && faceIdx > 20)
                    {
                        Global.Alert("不能发送VIP表情，请重新输入！");
                        input.value = string.Empty;
                        return;
                    }
                }
            }
        }

        Encoding myEncoding = Encoding.GetEncoding("UTF-8");
        int bytect = 0;
        if (myEncoding != null)
        {
            bytect = myEncoding.GetByteCount(NaviText);
        }
        // The limit is in UTF-8 bytes, not characters. A CJK character is 3 bytes, so about 165 of
        // them fit in 496.
        if (bytect > 496)
        {
            Global.Alert("发送字数超过限制，请重新输入！");
            return;
        }

        if (currentSelectPage != 0)
        {
            // The last words are saved here for every channel except private, which saves its own
            // text after sending.
            Global.saveLastWords = input.value;
        }

        // A send needs either text or a GPS link. When both are empty, the warning shows for 1.5
        // seconds, and CancelInvoke restarts that timer on each repeated attempt.
        if (NaviText.Length >= 1 || GPS != string.Empty)
        {
            // For private chat, the input must start with "/" + TargetName. Substring throws when
            // the input is shorter than the prefix, and the catch reports that no target is set.
            if (currentSelectPage == 0)
            {
                if (TargetName == string.Empty || TargetName == null)
                {
                    Global.Alert("缺少私聊对象!!");
                    return;
                }
                string perChat = null;
                try
                {
                    perChat = NaviText.Substring(TargetName.Length + 1);
                }
                catch
                {
                    Global.Alert("缺少私聊对象!!");
                    return;
                }
                if (perChat != null)
                {
                    string p = perChat.Trim();
                    if (p == string.Empty && string.IsNullOrEmpty(GPS))
                    {
                        Global.Alert("请在名字后输入私聊内容!!");
                        return;
                    }
                }
                SendMessageToServer(0, perChat, TargetName, GPS);
                Global.saveLastWords = perChat;
                Global.saveLastName = TargetName;
                // The "/Name " prefix is put back so the next message goes to the same target.
                input.value = "/" + TargetName + " ";
            }

            else if (currentSelectPage == 4)
            {
                // The 20-second cooldown is scaled by timeScale, and a refused attempt does not
                // reset the timer.
                if (Time.time - LastWorldChatTime > 20 * Time.timeScale)
                {
                    // Identical text raises the count from 1 to 2, 3 and 4, and those sends go
                    // through. The fifth identical attempt reaches 5 and is refused, and so is
                    // every later one until different text resets the count to 1.
                    if (input.value == LastWorldChatMessage)
                    {
                        LastWorldChatIndex++;
                        if (LastWorldChatIndex >= 5)
                        {
                            Global.Alert("您已经重复说过同一句话了，换一句吧？");
                        }
                        else
                        {
                            LastWorldChatTime = Time.time;
                            LastWorldChatMessage = NaviText;
                            input.value = string.Empty;
                            SendMessageToServer(currentSelectPage, NaviText, string.Empty, GPS);
                        }
                    }
                    else
                    {
                        LastWorldChatIndex = 1;
                        LastWorldChatTime = Time.time;
                        LastWorldChatMessage = NaviText;
                        input.value = string.Empty;
                        SendMessageToServer(currentSelectPage, NaviText, string.Empty, GPS);
                    }
                }
                else
                {
                    // Remaining seconds, truncated. For example, with timeScale 1 and 7.4 s since
                    // the last send, (int)12.6 shows 12.
                    int timerRemain = (int)(20.0 - (Time.time - LastWorldChatTime) / Time.timeScale);
                    Global.Alert("世界频道发言还需间隔" + timerRemain + "秒！");
                }
            }
            else if (currentSelectPage == 2)
            {
                // Team messages need at least one entry in the group member list.
                if (Global.mInterClient.mMainCharacter.mGroupMembers.Count < 1)
                {
                    Global.Alert("您未加入任何队伍，不能发言");
                    return;
                }
                input.value = string.Empty;
                SendMessageToServer(currentSelectPage, NaviText, string.Empty, GPS);
            }
            else if (currentSelectPage == 3)
            {
                // A true result blocks the guild send.
                bool result = checkInReqGuild();
                if (result)
                {
                    Global.Alert("您还未加入任何公会");
                    return;
                }
                input.value = string.Empty;
                SendMessageToServer(currentSelectPage, NaviText, string.Empty, GPS);
            }
            else
            {
                input.value = string.Empty;
                SendMessageToServer(currentSelectPage, NaviText, string.Empty, GPS);
            }
        }
        else
        {
            Warning.gameObject.SetActive(true);
            Warning.fontSize = 30;
            Warning.text = warn;
            CancelInvoke("SetWarningActive");
            Invoke("SetWarningActive", 1.5f);
        }

    }

    /// <summary>
    /// Returns true only when the guild title is exactly 101.
    /// </summary>
    public bool checkInReqGuild()
    {
        //发言前检测
        if (Global.mInterClient.mMainCharacter.mGuildTitle == 101)
        {
            return true;
        }
        else
        {
            return false;
        }


    }

    public void GetResNormal(InterSource.Msgparam msg)
    {
        // Each GetRes handler passes the channel number that indexes ChanelStr, so the reply is
        // stored and shown under that channel.
        GetResMsg(1, (string)msg.param, string.Empty);
    }

    public void GetResWorld(InterSource.Msgparam msg)
    {
        GetResMsg(4, (string)msg.param, string.Empty);
    }

    public void GetResGroup(InterSource.Msgparam msg)
    {
        GetResMsg(2, (string)msg.param, string.Empty);
    }

    public void GetResGuild(InterSource.Msgparam msg)
    {
        GetResMsg(3, (string)msg.param, string.Empty);
    }

    public void GetResTrumpet(InterSource.Msgparam msg)
    {
        GetResMsg(5, (string)msg.param, string.Empty);
    }

    public void GetResPrivate(InterSource.Msgparam msg)
    {
        // Private replies carry a dictionary with "msg" and "targetname" entries instead of a
        // plain string.
        Dictionary<object, object> p = (Dictionary<object, object>)msg.param;
        GetResMsg(0, (string)p["msg"], (string)p["targetname"]);
    }

    public void GetResMsg(int state, string msg, string target_name = "")
    {
        // Null or empty replies are ignored, so nothing is added to the history.
        if (!string.IsNullOrEmpty(msg))
        {

            // The text is filtered, then tags are replaced, before it is wrapped in the name link.
            msg = ChatMessage.ItmeFilter(msg);
            msg = chatMessage.ReplaceTag(msg);

            string str = string.Empty;
            if (UIMsgReceive.VIPTIME > 0)
            {
                str = " [ff9900] [VIP][-]";
            }
            string addstr = null;
            if (state == 0)
            {
                // Private lines show the target's name as a "local_name_" link. Other channels
                // show the player's own name, followed by the VIP tag when VIPTIME > 0.
                addstr = "你对[url=event:local_name_" + target_name + "][00FF00][ " + target_name + " ][-][/url] 说: " + msg;
                // Each entry is added to both parallel lists together, which keeps the type
                // filtering in RealFirstShow aligned.
                chatMessage.AllRecieveMessage.Add(addstr);
                chatMessage.AllMessageType.Add(state);
            }
            else
            {
                addstr = "[url=event:local_name_" + Global.mInterClient.mMainCharacter.mName + "][00FF00][ " + Global.mInterClient.mMainCharacter.mName + " ][-][/url]" + str + "  : " + msg;
                chatMessage.AllRecieveMessage.Add(addstr);
                chatMessage.AllMessageType.Add(state);
            }
            // The line reaches the scroll panel only through the UI message round trip to
            // GetMsgFromServer.
            AddQitaMsg(state, addstr);


            // Trumpet messages are also sent to the trumpet display. The VIP variant uses
            // full-width spacing and passes true.
            if (state == 5)
            {

                if (UIMsgReceive.VIPTIME > 0)
                {
                    chatMessage.trumpet.Init("[00FF00][ " + Global.mInterClient.mMainCharacter.mName + " ][-]　　: ", msg, true);
                }
                else
                {
                    chatMessage.trumpet.Init("[00FF00][ " + Global.mInterClient.mMainCharacter.mName + " ][-]: ", msg);
                }
            }


        }

    }

    void Input_Click()
    {
        Warning.gameObject.SetActive(false);
    }

    public void BG_Click()
    {
        // Clicking the background closes both the quick-phrase panel and the face panel.
        if (HighSpeedPanel != null)
        {
            CloseHighSpeed();
        }
        if (mFacePanel.activeSelf)
        {
            mFacePanel.SetActive(false);
        }
    }

    void FaceButtonClick()
    {
        // The quick-phrase panel is closed first, so it and the face panel are never open
        // together.
        if (HighSpeedPanel != null)
        {
            CloseHighSpeed();
        }
        if (mFacePanel.activeSelf)
        {
            mFacePanel.SetActive(false);
        }
        else
        {
            mFacePanel.SetActive(true);
        }
    }

    void SendGPSPos()
    {
        // Builds a "local_GPS_" link from the map id and logic coordinates. For example, map 3 at
        // (120,45) gives "event:local_GPS_3_120_45" with the label showing 120.45. It is sent on
        // the current channel.
        string GpsText = "[url=event:local_GPS_" + Global.mInterClient.mMap.mMap_ID + "_" + DisplayMap.mTarget.mLogicPositionX + "_" + DisplayMap.mTarget.mLogicPositionY + "][00f2e7] 坐标 | " + Global.mInterClient.mMap.mName + "【" + DisplayMap.mTarget.mLogicPositionX + "." + DisplayMap.mTarget.mLogicPositionY + "】" + "[-][/url]";

        SendMesButton_Click(GpsText);

    }

    void SelectPerChatButton_Click()
    {
        // Every channel selector collapses the menu first, then sets and labels the channel.
        isShowChatChanel = false;
        ShowChatChanel();
        currentSelectPage = 0;
        SetSelectButtonFont();
    }

    void SelectCommonButton_Click()
    {
        isShowChatChanel = false;
        ShowChatChanel();
        currentSelectPage = 1;
        SetSelectButtonFont();
    }

    void SelectTeamButton_Click()
    {
        isShowChatChanel = false;
        ShowChatChanel();
        currentSelectPage = 2;
        SetSelectButtonFont();
    }

    void SelectGuildButton_Click()
    {
        isShowChatChanel = false;
        ShowChatChanel();
        currentSelectPage = 3;
        SetSelectButtonFont();
    }

    void SelectWorldButton_Click()
    {
        isShowChatChanel = false;
        ShowChatChanel();
        currentSelectPage = 4;
        SetSelectButtonFont();
    }

    void SelectTrumpetButton_Click()
    {
        isShowChatChanel = false;
        ShowChatChanel();
        currentSelectPage = 5;
        SetSelectButtonFont();
    }

    void SelectBugleButton_Click()
    {
        // Uses channel 5, the same channel as SelectTrumpetButton_Click.
        isShowChatChanel = false;
        ShowChatChanel();
        currentSelectPage = 5;
        SetSelectButtonFont();
    }

    void ShowAllButton_Click()
    {
        // Filter 8 shows all channels; the other Show handlers pass a single channel number.
        FirstShow(8);
    }

    void ShowSystemButton_Click()
    {
        FirstShow(6);
    }

    void ShowWorldButton_Click()
    {
        FirstShow(4);
    }

    void ShowGuildButton_Click()
    {
        FirstShow(3);
    }

    void ShowTeamButton_Click()
    {
        FirstShow(2);
    }

    void ShowCommonButton_Click()
    {
        FirstShow(1);
    }

    private void UpdateLeftButtonState()
    {
        // Every tab is reset to "zuoan_hei", then only the tab for curShowingPage gets
        // "zuoan_hong". A filter with no tab, such as 5, leaves all of them as "zuoan_hei".
        btnTopAll.GetComponent<UISprite>().spriteName = "zuoan_hei";
        btnTopPrivate.GetComponent<UISprite>().spriteName = "zuoan_hei";
        btnTopTeam.GetComponent<UISprite>().spriteName = "zuoan_hei";
        btnTopWorld.GetComponent<UISprite>().spriteName = "zuoan_hei";
        btnTopSystem.GetComponent<UISprite>().spriteName = "zuoan_hei";
        btnTopCommon.GetComponent<UISprite>().spriteName = "zuoan_hei";
        btnTopGuild.GetComponent<UISprite>().spriteName = "zuoan_hei";

        if (curShowingPage == 8)
        {
            btnTopAll.GetComponent<UISprite>().spriteName = "zuoan_hong";
        }
        else if (curShowingPage == 0)
        {
            btnTopPrivate.GetComponent<UISprite>().spriteName = "zuoan_hong";
        }
        else if (curShowingPage == 2)
        {
            btnTopTeam.GetComponent<UISprite>().spriteName = "zuoan_hong";
        }
        else if (curShowingPage == 4)
        {
            btnTopWorld.GetComponent<UISprite>().spriteName = "zuoan_hong";
        }
        else if (curShowingPage == 6)
        {
            btnTopSystem.GetComponent<UISprite>().spriteName = "zuoan_hong";
        }
        else if (curShowingPage == 1)
        {
            btnTopCommon.GetComponent<UISprite>().spriteName = "zuoan_hong";
        }
        else if (curShowingPage == 3)
        {
            btnTopGuild.GetComponent<UISprite>().spriteName = "zuoan_hong";
        }

    }

    void ShowPerChatButton_Click()
    {
        FirstShow(0);
    }

    public void onBtnDemoClicked(GameObject sender)
    {
    }

    public void onLinkClicked(GameObject sender)
    {
        NGUILinkText link1 = sender.GetComponent<NGUILinkText>();
        if (link1 != null)
        {
            // The link's world position is stored before parsing, so a name menu opened from it
            // appears at the clicked link.
            ShowItemPos = link1.transform.position;
            if (_xmlDataParse != null)
            {
                _xmlDataParse.ParseLinkText(link1.linkText, string.Empty, false);
            }
        }

    }

    void BugleSound()
    {
        Global.OpenCloseSound();
    }

    public void HadleLink(string link, ChatText sender)
    {
        // The sender's position is recorded even when link is null.
        ShowItemPos = sender.transform.position;
        if (link != null)
        {
            if (_xmlDataParse != null)
            {
                _xmlDataParse.GotoTheTarget(link);
            }
        }
    }

    public UIAtlas GetFaceAtlas()
    {
        // Returns the atlas loaded in Start, or null if the load failed.
        return faceAtlas;
    }
}
