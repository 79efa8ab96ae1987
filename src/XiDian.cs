/*
 * Drives a point-wash panel that asks the server for data through IconTalk and redraws five
 * attribute rows from the replies. ReceiveTalkWindow filters talk-window events and routes each
 * reply by talk id to a parser. Replies are '?'-separated and their fields '_'-separated. The full
 * reply (id 0) must come first, because it fills nowAttributeNumberList, checkEntryList and
 * maxParam, which the lock, wash and replace replies and OnSelect then read. Lock state lives only
 * in the lock sprites' names, and CountCost reads them back to price the replace button.
 */
using UnityEngine;
using InterMsg;
using System.Collections.Generic;
using AFEngine;

public class XiDian : MonoBehaviour
{
    private const string GREEN_ARROW = "lvsanjiao";
    private const string RED_ARROW = "xiajiang";
    private const string OPEN_LOCK = "kaisuo";
    private const string LOCK = "guansuo";

    public GameObject contentPanel;
    public GameObject loading;
    public List<GameObject> objCheckList;
    public List<UILabel> attributeNameList;
    public List<UILabel> nowAttributeList;
    public List<UILabel> maxAttributeList;
    public List<UILabel> newAttributeList;
    public List<UISprite> changeSpriteList;
    public List<UILabel> changeAttributeList;
    public XiDianButton btnCommon;
    public XiDianButton btnHigh;
    public XiDianButton btnReplace;

    private bool hasCommonWash = false;
    private bool hasHighWash = false;
    private string maxParam;
    private List<int> nowAttributeNumberList = new List<int>();
    private List<CheckEntry> checkEntryList = new List<CheckEntry>();

    void Start()
    {
        // The panel stays hidden until ReceiveParam has filled it. Unity runs OnEnable before
        // Start, so the listener is registered before this request goes out.
        contentPanel.SetActive(false);
        Global.uiMsgReceive.ShowLoadingTip(5, new Vector3());
        GetParam();
    }

    public void GetParam()
    {
        Global.mInterClient.IconTalk("washpoint", string.Empty, "100");
    }

    void OnEnable()
    {
        // Paired with OnDisable so replies are handled only while this object is enabled.
        MsgDispatch.AddListener((int)ProConst.TALKWINDOWEVENT, ReceiveTalkWindow);
    }

    void OnDisable()
    {
        MsgDispatch.RemoveListener((int)ProConst.TALKWINDOWEVENT, ReceiveTalkWindow);
    }

    //收到交互窗口信息
    public void ReceiveTalkWindow(object param)
    {
        // A missing key or a value of another type throws here. Events whose window id is not 51
        // return at once.
        Dictionary<object, object> talkwindowparam = (Dictionary<object, object>)param;
        int window = (int)talkwindowparam["windowid"];
        if (window != 51)
            return;
        int talkID = (int)talkwindowparam["talkid"];
        string msg = (string)talkwindowparam["msg"];
        // Talk ids other than 0 to 3 fall through the switch and are ignored.
        switch (talkID)
        {
            case 0:
                ReceiveParam(msg);
                break;
            case 1:
                ReceiveCheck(msg);
                break;
            case 2:
                ReceiveWash(msg);
                break;
            case 3:
                ReceiveReplace(msg);
                break;
        }
    }

    //洗点参数信息
    private void ReceiveParam(string msg)
    {
        // Only the first '?' segment is used. It holds seven ':'-separated fields, read in this
        // order: locks, names, current values, maximums, changes, lock events and buttons.
        string[] messageList = msg.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
        messageList = messageList[0].Split(new char[] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
        HandleCheck(messageList[0]);
        HandleAttributeName(messageList[1]);
        HandleNowAttribute(messageList[2], messageList[3]);
        HandleAddAttribute(messageList[4]);
        HandleCheckEvent(messageList[5]);
        HandleButton(messageList[6]);
        // CountCost must run after HandleCheckEvent has filled the lock costs and HandleButton has
        // given the replace button its base cost, because the surcharge is added to that base.
        CountCost();
        Global.mUIReceive.GetComponent<UIMsgReceive>().JiaZai.SetActive(false);
        contentPanel.SetActive(true);
        Global.uiMsgReceive.HideLoadingTip();
    }

    //改变锁定状态信息
    private void ReceiveCheck(string msg)
    {
        string[] messageList = msg.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
        HandleCheck(messageList[0]);
        CountCost();
    }

    //洗点结果信息
    private void ReceiveWash(string msg)
    {
        string[] messageList = msg.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
        // Redraws only the change and new columns. The current values stay until a replace reply
        // arrives.
        HandleAddAttribute(messageList[0]);
    }

    //替换属性结果信息
    private void ReceiveReplace(string msg)
    {
        string[] messageList = msg.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
        // This reply carries no maximums, so the ones kept from ReceiveParam are drawn again.
        HandleNowAttribute(messageList[0], maxParam);
        // After a replace, the new column is set to the current values just parsed.
        for (int i = 0; i < 5; ++i)
        {
            int newAttributeNumber = nowAttributeNumberList[i];
            newAttributeList[i].text = newAttributeNumber.ToString();
        }
    }

    //处理锁状态
    private void HandleCheck(string param)
    {
        // Short strings are left-padded with '0', so missing leading digits count as unlocked.
        // Only the first five characters are read.
        while (param.Length < 5)
        {
            param = "0" + param;
        }
        // Character i drives slot 4 - i, so the last character controls slot 0. Example: "101"
        // becomes "00101", which locks slots 0 and 2 and opens slots 1, 3 and 4.
        for (int i = 0; i < 5; i++)
        {
            if (param[i].Equals('0'))
            {
                objCheckList[4 - i].GetComponent<UISprite>().spriteName = OPEN_LOCK;
                objCheckList[4 - i].GetComponent<UISprite>().alpha = 0.4f;
            }
            else {
                objCheckList[4 - i].GetComponent<UISprite>().spriteName = LOCK;
                objCheckList[4 - i].GetComponent<UISprite>().alpha = 1f;
            }
        }
    }

    //处理属性名称
    private void HandleAttributeName(string param)
    {
        // At least five names are needed, since fewer throw. Any extra names are ignored.
        string[] arrList = param.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < 5; ++i)
        {
            attributeNameList[i].text = arrList[i];
        }
    }

    //处理属性的赋值
    private void HandleNowAttribute(string param, string maxParam)
    {
        // The parameter shadows the field. It is stored so ReceiveReplace can redraw the maximums
        // later.
        this.maxParam = maxParam;
        // The list is rebuilt in row order. HandleAddAttribute and ReceiveReplace index it by row,
        // so this must have run before they do.
        nowAttributeNumberList.Clear();
        string[] arrList = param.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < 5; ++i)
        {
            nowAttributeList[i].text = arrList[i];
            nowAttributeNumberList.Add(int.Parse(arrList[i]));
        }
        string[] maxList = maxParam.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < 5; ++i)
        {
            // Wrapped in NGUI colour tags: [FF9600] starts the colour and [-] ends it.
            maxAttributeList[i].text = "[FF9600](" + maxList[i] + ")[-]";
        }
    }

    //处理属性变化
    private void HandleAddAttribute(string param)
    {
        string[] arrList = param.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < 5; ++i)
        {
            int addAttribute = int.Parse(arrList[i]);
            // The sign picks the display. A positive change shows green with GREEN_ARROW, and a
            // negative one shows red with RED_ARROW, taking its minus sign from ToString. Zero
            // clears the label and hides the arrow.
            if (addAttribute > 0)
            {
                changeAttributeList[i].text = "[00FF00]" + addAttribute.ToString() + "[-]";
                changeSpriteList[i].spriteName = GREEN_ARROW;
                changeSpriteList[i].gameObject.SetActive(true);
            }
            else if (addAttribute < 0)
            {
                changeAttributeList[i].text = "[FF0000]" + addAttribute.ToString() + "[-]";
                changeSpriteList[i].spriteName = RED_ARROW;
                changeSpriteList[i].gameObject.SetActive(true);
            }
            else {
                changeAttributeList[i].text = string.Empty;
                changeSpriteList[i].gameObject.SetActive(false);
            }
            int nowAttributeNumber = nowAttributeNumberList[i];
            int newAttributeNumber = nowAttributeNumber + addAttribute;
            // The preview is clamped at zero: a current value of 5 with a change of -8 shows 0,
            // not -3.
            if (newAttributeNumber < 0)
                newAttributeNumber = 0;
            newAttributeList[i].text = newAttributeNumber.ToString();
        }
    }

    //处理选择请求
    private void HandleCheckEvent(string param)
    {
        // Cleared first so that a second full reply replaces the entries rather than appending to
        // them.
        checkEntryList.Clear();
        string[] arrList = param.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
        // Reads five triples of event, cost type and cost number, so fifteen fields are needed.
        // Field 3i is row i's event.
        for (int i = 0; i < 5; ++i)
        {
            CheckEntry entry = new CheckEntry();
            entry.checkEvent = arrList[i * 3];
            entry.checkCostType = arrList[i * 3 + 1];
            entry.checkCostNumber = int.Parse(arrList[i * 3 + 2]);
            checkEntryList.Add(entry);
        }
    }

    //处理按钮
    private void HandleButton(string param)
    {
        // Reset so that only buttons named in this reply count for the layout.
        hasCommonWash = false;
        hasHighWash = false;
        string[] arrList = param.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
        // Fields come in groups of name, event, cost type and base cost. Integer division drops a
        // trailing partial group, so nine fields give two buttons.
        for (int i = 0; i < arrList.Length / 4; i++)
        {
            SetButton(arrList[i * 4], arrList[i * 4 + 1], arrList[i * 4 + 2], arrList[i * 4 + 3]);
        }
        AdjustButtonPosition();
    }

    private void SetButton(string name, string strEvent, string costType, string baseCost)
    {
        // A name matching no case is ignored, and that button keeps its earlier setup.
        switch (name)
        {
            case "普通洗点":
                hasCommonWash = true;
                btnCommon.Init(name, strEvent, costType, baseCost);
                break;
            case "高级洗点":
                hasHighWash = true;
                btnHigh.Init(name, strEvent, costType, baseCost);
                break;
            case "替换属性":
                btnReplace.Init(name, strEvent, costType, baseCost);
                break;
        }
    }

    //调整按钮位置
    private void AdjustButtonPosition()
    {
        // Only the two wash buttons are placed here, while the replace button is left untouched.
        // If both are present they go left and right, one alone goes to the middle, and if neither
        // is present both stay hidden.
        btnCommon.SetActive(false);
        btnHigh.SetActive(false);
        if (hasCommonWash && hasHighWash)
        {
            btnCommon.SetPosition(XiDianButton.Position.LEFT);
            btnCommon.SetActive(true);
            btnHigh.SetPosition(XiDianButton.Position.RIGHT);
            btnHigh.SetActive(true);
        }
        else if (hasCommonWash)
        {
            btnCommon.SetPosition(XiDianButton.Position.MIDDLE);
            btnCommon.SetActive(true);
        }
        else if (hasHighWash)
        {
            btnHigh.SetPosition(XiDianButton.Position.MIDDLE);
            btnHigh.SetActive(true);
        }
    }

    //统计额外花费
    private void CountCost()
    {
        int costNumber = 0;
        for (int i = 0; i < 5; i++)
        {
            // The sprite name set by HandleCheck is the only record of the lock state. Example: if
            // slots 0 and 2 are locked with costs 10 and 20, then 30 is added to the replace
            // button's base cost.
            string spriteName = objCheckList[i].GetComponent<UISprite>().spriteName;
            if (objCheckList[i].activeSelf && spriteName == LOCK)
            {
                costNumber += checkEntryList[i].checkCostNumber;
            }
        }
        // AddAddCost adds to the stored base cost, so calling this again after a lock change does
        // not accumulate.
        btnReplace.AddAddCost(costNumber);
    }

    public void OnHelp()
    {
        Global.uiMsgReceive.HelpPanel.ShowHelp("洗点说明", "1、消耗金币或元宝进行洗点，然后消耗元宝对已经洗出的属性进行替换，如果不点击替换属性，新属性不会影响到原属性的变化\n2、如果遇到不想要的属性可以锁定该属性，被锁定的属性将不会被新属性替换掉，锁定属性后点击替换属性需要额外消耗一定的元宝\n3、洗点的属性上限随玩家等级和转生等级的提升而增加", 99, "Default", 792, 412);
    }

    public void OnCloseHelp()
    {
    }

    public void ClickSound()
    {
        Global.OpenCloseSound();
    }

    public void OnSelect(GameObject obj)
    {
        // The clicked object's name must be a 1-based row number: "3" reads checkEntryList[2], and
        // a non-numeric name throws.
        int attributeIndex = int.Parse(obj.name);
        string strEvent = checkEntryList[attributeIndex - 1].checkEvent;
        // Sends that row's lock event string to the server.
        Global.mInterClient.IconTalk("washpoint", string.Empty, strEvent);
    }

    private class CheckEntry
    {
        public string checkEvent;
        public string checkCostType;
        public int checkCostNumber;
    }
}
