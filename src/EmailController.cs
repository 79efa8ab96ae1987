/*
 * Drives a mail window: it builds a list of mail rows from server records plus locally stored mail
 * strings, shows the body and attachments of the clicked mail, and keeps the unread/total counters
 * and the outside mail badge in step. LoadEmail clears and rebuilds everything; local mails become
 * rows at once through MakeEmailData, while rows for server records appear only when GetEmailTitle
 * is called with their index. A row click (ClickEmail) requests the body with GetMailData for
 * indices below 10001, or feeds GetEmailContent directly for local ones, and GetEmailContent then
 * lays out the reward items. AddEmail, DeleteEmail and SuccessLingqu patch existing rows in place,
 * moving them in 120-unit steps, while message 6402 rebuilds from the saved server records.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using InterMsg;

/// <summary>
/// Plain record for one mail; sorting a List&lt;EmailData&gt; orders it by Time, largest first.
/// </summary>
public class EmailData : IComparable
{
    /// <summary>
    /// Server mails keep the server's index; local mails get their stored position plus 10001, so
    /// any Index above 10000 marks a local mail.
    /// </summary>
    private int _index = 0;
    private string _title = string.Empty;
    private string _content = string.Empty;
    /// <summary>
    /// 0 is counted as unread everywhere in the controller; other values come from the server
    /// records or the local mail text.
    /// </summary>
    private int _state = 0;
    private int _time = 0;
    private int _type = 0;
    /// <summary>
    /// Filled only for local mails whose fifth '#' field is event:client_talk; a non-empty value
    /// makes the claim button send this text through ServerScript.
    /// </summary>
    private string _event = string.Empty;

    public EmailData()
    {
    }

    public int Index
    {
        get { return _index; }
        set { _index = value; }
    }
    public string Title
    {
        get { return _title; }
        set { _title = value; }
    }
    public string Content
    {
        get { return _content; }
        set { _content = value; }
    }
    public int State
    {
        get { return _state; }
        set { _state = value; }
    }
    public int Time
    {
        get { return _time; }
        set { _time = value; }
    }
    public int Type
    {
        get { return _type; }
        set { _type = value; }
    }

    public string Event
    {
        get { return _event; }
        set { _event = value; }
    }

    /// <summary>
    /// Compares the other mail's Time against this one, reversing the usual order so List.Sort puts
    /// larger times first: for this.Time 50 and right.Time 80, 80.CompareTo(50) is positive, so
    /// this mail sorts after. Any non-EmailData argument throws ArgumentException.
    /// </summary>
    public int CompareTo(object right)
    {
        if (!(right is EmailData))
        {
            throw new ArgumentException("参数必须为EmailData类型");
        }
        return ((EmailData)right).Time.CompareTo(Time);
    }


    public override string ToString()
    {
        return _title;
    }
}
/// <summary>
/// Sits on the mail window; the inspector fields are its widgets, and it receives button messages
/// from the rows and reward items it creates, because each one's UIButtonMessage target is set to
/// this object.
/// </summary>
public class EmailController : MonoBehaviour
{
    #region 初始化
    public GameObject mJiantou;
    /// <summary>
    /// Claim button; for local mails with an Event it is reused as the go-again button, with
    /// LingQuFont changing its label.
    /// </summary>
    public GameObject mLingquButton = null;
    public GameObject mScrollBg;
    public GameObject mEmailContentPanel;
    public GameObject mSelect;
    public GameObject OneKeyGet;
    public UISprite JiantouUp;
    public UISprite JiantouDown;
    /// <summary>
    /// Shown instead of mLingquButton once an attachment mail's state is neither 0 nor 1, or after
    /// SuccessLingqu reports success.
    /// </summary>
    public UISprite mYiLingquButton;
    /// <summary>
    /// Re-parented under the clicked reward item when a tip shows, and back under this object on
    /// every row click.
    /// </summary>
    public Transform mItemTip = null;
    public Transform mRewardTran;            //奖励列表
    /// <summary>
    /// Parent of all row objects; lookup, deletion and shifting iterate its children rather than
    /// mEmailItemList.
    /// </summary>
    public Transform mEmailListTran;

    public UIPanel mEmailListUIPanel;
    public UIPanel mContentUIPanel;
    public UIScrollBar mScrollBar;
    public UIScrollView mEmailListDragPanl;
    public UIScrollView mContentDragPanel;
    public UILabel mEmailContentLab;
    public UILabel mEmailContentTitleLab;
    public UILabel mEmailContentTimeLab;
    //显示已读未读邮件数量
    public UILabel IndexCount;
    public UILabel LingQuFont;
    public BoxCollider mContentBoxCol;

    //邮件 item预设
    public EmailItem mItem;
    //物品 tip面板
    public ItemTipPanel mItemTipPanel;
    public RewardItem mEmailRewardItem;
    //邮件队列
    private List<EmailItem> mEmailItemList = new List<EmailItem>();
    /// <summary>
    /// Backing data for the current list, ordered newest-first with unread entries moved to the
    /// front by LoadEmail; AddEmail inserts at the front.
    /// </summary>
    private List<EmailData> mEmailDataList = new List<EmailData>();
    //来自删除邮件的ID
    public int mFromID = 0;
    /// <summary>
    /// Count of rows placed by GetEmailTitle and AddEmail; it picks the next row's vertical slot
    /// and drops by one when GetEmailContent removes a missing mail.
    /// </summary>
    private int mItemIndex = 0;
    /// <summary>
    /// Index of the clicked mail, sent by Lingqu when claiming.
    /// </summary>
    private int mIndex;
    /// <summary>
    /// total and unread feed SetCountLabel; ReduceUnRead and DeleteEmail keep both from going below
    /// zero.
    /// </summary>
    private int total = 0;
    private int unread = 0;
    /// <summary>
    /// Index of the last entry after LoadEmail's ordering; GetEmailTitle checks for it to decide
    /// that loading is finished.
    /// </summary>
    private int lastindex = 0;
    private UIMsgReceive _uiMsgRec;
    /// <summary>
    /// The server record list last passed to LoadEmail, kept so message 6402 can patch states in it
    /// and rebuild; it stays null until LoadEmail receives a non-null argument.
    /// </summary>
    private List<Dictionary<string, int>> saveEmailDic;
    /// <summary>
    /// Non-empty only while a local mail with an Event is selected; Lingqu then sends it instead of
    /// claiming.
    /// </summary>
    private string mQianWangMsg = string.Empty;
    //一次显示宽度
    private const int EMAIL_ITEM_WIDTH = 206;
    /// <summary>
    /// Width shared out among reward items when more than four are shown; spacing is 486 divided by
    /// the count.
    /// </summary>
    private const int REWARD_PANEL_WIDTH = 486;

    //离线邮件奖励
    private List<System.Collections.Generic.Dictionary<string, int>> mRewardList = new List<System.Collections.Generic.Dictionary<string, int>>();

    /// <summary>
    /// Sprites that InitSpriteAtlas points at Global.ItemAtlas during Start.
    /// </summary>
    public List<UISprite> mItemSprite = new List<UISprite>();
    /// <summary>
    /// While true, Update keeps the loading indicator aligned with the window background; set false
    /// once the list counts as loaded.
    /// </summary>
    public bool LeftLoading = true;
    /// <summary>
    /// Home position of the content panel, restored when a mail opens and in the empty placeholder
    /// state.
    /// </summary>
    private Vector3 vectorEmailContent = new Vector3(47, -343, -2);

    void Awake()
    {
        // Subscribing here and unsubscribing in OnDestroy keeps message 6402 from reaching a
        // destroyed controller.
        AFEngine.MsgDispatch.AddListener(6402, OnEmailChangePack);
    }

    void OnDestroy()
    {
        AFEngine.MsgDispatch.RemoveListener(6402, OnEmailChangePack);
    }

    // Use this for initialization
    void Start()
    {
        //加载图片图集
        InitSpriteAtlas();
        //加载默认界面
        InitEmptyPanel();

        // _uiMsgRec must be set here because Update reads it every frame; the empty placeholder is
        // built before Global.mInterClient.OpenMail is called.
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        _uiMsgRec.JiaZai.SetActive(true);

        mItemTipPanel = _uiMsgRec.itemTipPanel;
        Global.mInterClient.OpenMail();
    }

    void Update()
    {
        // Only while the list is still loading, the indicator's x follows Windows_BG, with y and z
        // pinned to 0.
        if (LeftLoading && _uiMsgRec.JiaZai.activeSelf)
        {
            _uiMsgRec.JiaZai.transform.localPosition = new Vector3(_uiMsgRec.Windows_BG.transform.localPosition.x, 0, 0);
        }
    }

    //收到服务端推送改变邮件状态
    void OnEmailChangePack(object param)
    {
        // Each pair maps a mail index to its new istate; matching records in saveEmailDic change
        // in place and the whole list is rebuilt. Example: {12: 2} sets istate 2 on the record
        // with index 12, and indices with no record are ignored.
        Dictionary<int, int> dic = (Dictionary<int, int>)param;
        if (dic.Count == 0)
        {
            return;
        }
        foreach (KeyValuePair<int, int> d in dic)
        {
            foreach (Dictionary<string, int> dd in saveEmailDic)
            {
                if (dd["index"] == d.Key)
                {
                    dd["istate"] = d.Value;
                    break;
                }
            }
        }
        // Rebuilding through LoadEmail recomputes order, counters and rows from the updated
        // records instead of editing rows one by one.
        LoadEmail(saveEmailDic);
    }

    /// <summary>
    /// 填装邮件列表
    /// </summary>
    /// <param name="mailItemList"></param>
    ///     param["index"];     //邮件索引
    ///     param["content_type"];     //邮件类型
    ///     param["istate"];    //邮件状态
    ///     param["mailtime"]     //邮件时间
    public void LoadEmail(object param)
    {
        {
            //清除邮件列表
            EmailItem[] mEmailItem = mEmailListTran.GetComponentsInChildren<EmailItem>();
            // Rows are destroyed and both lists cleared before local mails are re-added, so each
            // rebuild starts from an empty list.
            foreach (EmailItem mitem in mEmailItem)
            {
                Destroy(mitem.gameObject);
            }

            mEmailItemList.Clear();
            mEmailDataList.Clear();
            // Resetting the slot counter makes the first new row land at y = 206 again.
            mItemIndex = 0;

            //取本地发送的邮件
            GetLocalEmailList();
        }

        // A null argument rebuilds from local mails only; otherwise the list is kept in
        // saveEmailDic, and every record needs the keys index, mailtime, content_type and istate,
        // or the dictionary indexer throws.
        if (param != null)
        {
            List<Dictionary<string, int>> mailItemList = (List<Dictionary<string, int>>)param;
            saveEmailDic = mailItemList;

            for (int i = 0; i < mailItemList.Count; i++)
            {
                EmailData mData = new EmailData();
                mData.Index = mailItemList[i]["index"];
                mData.Time = mailItemList[i]["mailtime"];
                mData.Type = mailItemList[i]["content_type"];
                mData.State = mailItemList[i]["istate"];
                mEmailDataList.Add(mData);
            }
        }
        //按照时间排序
        mEmailDataList.Sort();

        // Bubble pass that moves every State 0 mail ahead of the others while keeping time order
        // inside each group, since swaps happen only between an unread entry and a non-zero one
        // just before it. Example: states [2, 0, 1, 0] end up as [0, 0, 2, 1].
        for (int i = 0; i < mEmailDataList.Count; i++)
        {
            for (int j = mEmailDataList.Count - 1; j > i; j--)
            {
                EmailData temp = mEmailDataList[j];
                if (mEmailDataList[j].State == 0 && mEmailDataList[j - 1].State != 0)
                {
                    mEmailDataList[j] = mEmailDataList[j - 1];
                    mEmailDataList[j - 1] = temp;
                }
            }
        }

        // Counters are recomputed from scratch here; AddEmail, DeleteEmail and ClickEmail adjust
        // them incrementally afterwards.
        unread = 0;
        for (int i = 0; i < mEmailDataList.Count; i++)
        {
            if (mEmailDataList[i].State == 0)
            {
                unread++;
            }
        }
        total = mEmailDataList.Count;
        SetCountLabel();

        // A title request goes out for every entry, local ones included; rows for server records
        // are created only when GetEmailTitle is later called with a matching index.
        foreach (EmailData mail in mEmailDataList)
        {
            Global.mInterClient.GetMailTitle(mail.Index);
        }

        if (mEmailDataList.Count > 0)
        {
            lastindex = mEmailDataList[mEmailDataList.Count - 1].Index;
        }

        // Dragging is enabled only when more than four entries exist.
        mEmailListDragPanl.enabled = (mEmailDataList.Count > 4);
        // When the list holds no more entries than there are local mail strings, there are no
        // server titles to wait for, so the indicator is hidden here; the alert shows only when
        // there are no local mail strings at all.
        if (mEmailDataList.Count == 0 || mEmailDataList.Count <= UIMsgReceive.mLocalEmail.Count)
        {
            _uiMsgRec.JiaZai.transform.localPosition = Vector3.zero;
            _uiMsgRec.JiaZai.SetActive(false);

            LeftLoading = false;
            //最后一封邮件
            if (UIMsgReceive.mLocalEmail.Count <= 0)
            {
                Global.Alert("当前没有邮件");
            }
        }
    }

    /// <summary>
    /// The loop position i, not a count of valid strings, becomes the mail's index, so a skipped
    /// string still uses up an index and ClickEmail can map an index back to the same slot in
    /// mLocalEmail.
    /// </summary>
    private void GetLocalEmailList()
    {
        for (int i = 0; i < UIMsgReceive.mLocalEmail.Count; i++)
        {
            string strEmailLocal = UIMsgReceive.mLocalEmail[i];

            if (!IsLocalEmailValid(strEmailLocal))
            {
                continue;
            }

            MakeEmailData(strEmailLocal, i);

        }
    }

    /// <summary>
    /// Fields are separated by '#': state, time, title, content, then optionally a marker and an
    /// event text. Example: "0#50#Hi#Body" gives State 0, Time 50 and title Hi; a field that does
    /// not parse as an int leaves its value at 0.
    /// </summary>
    private void MakeEmailData(string msg, int i)
    {
        string state = msg.Split('#')[0];
        string time = msg.Split('#')[1];
        string title = msg.Split('#')[2];
        string content = msg.Split('#')[3];
        int itemState = 0;
        int.TryParse(state, out itemState);
        int itemTime = 0;
        int.TryParse(time, out itemTime);


        EmailData mData = new EmailData();
        // Local index is position + 10001, so the third stored string (i = 2) becomes 10003.
        mData.Index = i + 10001;
        //类型修改为0文本  1物品
        mData.Type = 0;
        mData.State = itemState;
        mData.Time = itemTime;
        mData.Title = (title);
        mData.Content = content;

        // An event is read only when more than five fields exist and the fifth is exactly
        // event:client_talk.
        if (msg.Split('#').Length > 5 && msg.Split('#')[4] == "event:client_talk")
        {
            string talk = msg.Split('#')[5];
            mData.Event = talk;
        }

        mEmailDataList.Add(mData);

        // The row is created at once by passing GetEmailTitle the keys it reads (istate, index,
        // strTitle), so local rows take the first slots before any server row.
        System.Collections.Generic.Dictionary<string, object> mEmail;
        mEmail = new System.Collections.Generic.Dictionary<string, object>();
        mEmail.Add("istate", itemState);
        mEmail.Add("index", mData.Index);
        mEmail.Add("strTitle", title);
        GetEmailTitle(mEmail);
    }

    /// <summary>
    /// At least four '#' fields are required so that MakeEmailData's reads of fields 0 to 3 exist.
    /// </summary>
    private bool IsLocalEmailValid(string msg)
    {
        if (string.IsNullOrEmpty(msg) || !msg.Contains("#") || msg.Split('#').Length < 4)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 得到邮件标题id
    /// </summary>
    /// <param name="param">index("index", int) strTitle("strTitle", string)</param>
    public void GetEmailTitle(object param)
    {
        Dictionary<string, object> param2 = (Dictionary<string, object>)param;
        if (param2 == null) return;
        // Records with istate 100 get no row; GetEmailContent treats the same value as a mail that
        // no longer exists.
        if ((int)param2["istate"] == 100) return;

        // Only the first entry with this index is used: the title is stored on it and a row goes
        // in the next slot at (-257, 206 - 120n), so the first two rows sit at y 206 and 86.
        foreach (EmailData data in mEmailDataList)
        {
            if (data.Index != (int)param2["index"])
            {
                continue;
            }
            EmailItem mEmailItem = Instantiate(mItem) as EmailItem;
            if (mEmailItem == null) continue;

            mEmailItem.name = mItemIndex.ToString();
            mEmailItem.transform.parent = mEmailListTran;
            mEmailItem.transform.localScale = Vector3.one;
            mEmailItem.transform.localPosition = new Vector3(-257, mItemIndex * -120 + EMAIL_ITEM_WIDTH, -1);
            // The row's button messages go to this controller.
            UIButtonMessage sMsg = mEmailItem.GetComponent<UIButtonMessage>();
            if (sMsg != null)
            {
                sMsg.target = this.gameObject;
            }
            data.Title = (string)param2["strTitle"];
            mEmailItem.SetData(data.Time, data.Title, data.Index, data.Type, data.State, false);
            mEmailItemList.Add(mEmailItem);
            mItemIndex++;
            break;
        }

        // Hides the loading indicator and stops Update's repositioning as soon as mEmailDataList
        // contains an entry whose Index equals lastindex.
        foreach (EmailData mail in mEmailDataList)
        {
            if (mail.Index == lastindex)
            {
                _uiMsgRec.JiaZai.transform.localPosition = Vector3.zero;
                _uiMsgRec.JiaZai.SetActive(false);
                LeftLoading = false;
                break;
            }
        }
    }

    /// <summary>
    /// 获取邮件内容和奖励列表
    /// </summary>
    /// <param name="param"></param>
    ///param["index"];     //邮件索引
    ///param["istate"];    //邮件状态
    ///param["strContent"] //邮件内容
    ///param["recivetime"] //邮件时间
    ///param["items"]      //邮件奖励
    ///         {"type_id", int}    //奖励id
    ///         {"num", int}   //奖励数量
    public void GetEmailContent(object param)
    {
        // Turns back on the clamp that ClickEmail switched off, so the content scroll view is held
        // inside its panel again.
        mContentUIPanel.GetComponent<UIScrollView>().restrictWithinPanel = true;

        mRewardList.Clear();
        Dictionary<string, object> param2 = (Dictionary<string, object>)param;
        if (param2 != null)
        {
            float yValue = 0;
            Boolean isRemove = false;
            // Walks the row objects for the one with this index and stops at it; with istate 100
            // that row is destroyed and the slot counter drops by one, otherwise the body, date,
            // selection and rewards are shown.
            foreach (Transform child in mEmailListTran)
            {
                EmailItem item = child.GetComponent<EmailItem>();
                if (item != null)
                {
                    if (item.mIndex == (int)param2["index"])
                    {
                        if ((int)param2["istate"] == 100)
                        {
                            mItemIndex -= 1;
                            Vector3 pos = child.localPosition;
                            yValue = pos.y;
                            isRemove = true;
                            mEmailContentPanel.SetActive(false);
                            Destroy(child.gameObject);
                            mSelect.SetActive(false);
                            Global.Alert("该邮件不存在，打开失败！");
                        }
                        else
                        {
                            //邮件内容
                            string content = (string)param2["strContent"];
                            mEmailContentLab.text = HandleEmailContent(content);
                            //刷新时间
                            DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                            DateTime dt = startTime.ToLocalTime();
                            DateTime dt2 = dt.AddSeconds((int)param2["recivetime"]);
                            mEmailContentTimeLab.text = "[ebdcb8]时间：[-][fe9c08]" + dt2.Year + " / " + dt2.Month + " / " + dt2.Day + "[-]";
                            // Marks this row selected with the new state, then clears the first
                            // other row still flagged as selected.
                            item.SetData(item.mTime, item.mTitle, item.mIndex, item.mType, (int)param2["istate"], true);

                            foreach (EmailItem setItem in mEmailItemList)
                            {
                                if (setItem.mIsSelected && setItem.mIndex != item.mIndex)
                                {
                                    setItem.SetData(setItem.mTime, setItem.mTitle, setItem.mIndex, setItem.mType, setItem.mState, false);
                                    break;
                                }
                            }

                            //邮件奖励列表      为nil或空则没有显示物品奖励
                            if (param2.ContainsKey("items"))
                            {
                                List<Dictionary<string, int>> rewards = (List<Dictionary<string, int>>)param2["items"];
                                if (rewards != null)
                                {
                                    if (rewards.Count == 0)
                                    {
                                        mLingquButton.SetActive(false);
                                        mYiLingquButton.gameObject.SetActive(false);
                                        _uiMsgRec.JiaZai.SetActive(false);
                                        CancelInvoke("SetContentClick");
                                        Invoke("SetContentClick", 0.5f);
                                        return;
                                    }

                                    mRewardList = rewards;
                                    // With more than four items, the scale shrinks the 96-unit
                                    // item so that items at a 103 pitch fit 486 units, and the
                                    // inner division is integer. Example with 6: (618 - 486) / 6 =
                                    // 22, (96 - 22) / 96 ≈ 0.77, spacing 486 / 6 = 81.
                                    float fFactor = (96 - (103 * rewards.Count - REWARD_PANEL_WIDTH) / rewards.Count) / 96.0f;
                                    float jianJu = REWARD_PANEL_WIDTH / rewards.Count;

                                    for (int i = 0; i < rewards.Count; ++i)
                                    {
                                        // At most 21 reward items (i = 0 to 20) are created.
                                        if (i > 20)
                                        {
                                            break;
                                        }
                                        RewardItem reward = Instantiate(mEmailRewardItem) as RewardItem;

                                        if (reward != null)
                                        {
                                            reward.transform.parent = mRewardTran;
                                            // Up to four items use a fixed 103 pitch at 0.9 scale,
                                            // e.g. x = 0, 103, 206, 309.
                                            if (rewards.Count <= 4)
                                            {
                                                reward.transform.localPosition = new Vector3(103 * i, 0, -1);
                                                reward.transform.localScale = new Vector3(0.9f, 0.9f, 1);
                                            }
                                            else
                                            {
                                                reward.transform.localPosition = new Vector3(jianJu * i, 0, -1);
                                                reward.transform.localScale = new Vector3(fFactor, fFactor, 1);
                                            }
                                            UIButtonMessage msg = reward.GetComponent<UIButtonMessage>();
                                            if (msg != null)
                                            {
                                                msg.target = this.gameObject;
                                            }
                                            // Each reward record must hold type_id and num.
                                            int id = rewards[i]["type_id"];
                                            int num = rewards[i]["num"];
                                            reward.AutoSetData(id, num.ToString(), null);
                                        }

                                    }
                                }
                                else
                                {
                                    mLingquButton.SetActive(false);
                                    mYiLingquButton.gameObject.SetActive(false);
                                    _uiMsgRec.JiaZai.SetActive(false);
                                    CancelInvoke("SetContentClick");
                                    Invoke("SetContentClick", 0.5f);
                                    return;
                                }
                            }
                        }

                        break;
                    }
                    else
                    {
                        if (isRemove)
                        {
                            Vector3 pos = child.localPosition;
                            if (pos.y < yValue)
                            {
                                child.localPosition += new Vector3(0, 120, 0);
                            }
                        }
                    }
                }
            }

            // Hides the loading indicator that ClickEmail showed.
            _uiMsgRec.JiaZai.SetActive(false);
        }
        //延迟重置邮件内容scroll bar
        CancelInvoke("SetContentClick");
        Invoke("SetContentClick", 0.5f);
    }

    /// <summary>
    /// Runs half a second after content is set: it makes the vertical scroll bar active, then turns
    /// the body label off and on again.
    /// </summary>
    private void SetContentClick()
    {
        mEmailContentLab.gameObject.SetActive(false);
        mContentDragPanel.verticalScrollBar.gameObject.SetActive(true);
        mEmailContentLab.gameObject.SetActive(true);
    }

    //收到邮件
    //param["index"]
    //param["istate"]
    //param["content_type"]
    //param["strTitle"]
    public void AddEmail(object param)
    {
        // New mails enter at the front as unread, with Time left at 0; every existing row moves
        // down 120 and the new row takes (0, 0, -1).
        Dictionary<string, object> param2 = (Dictionary<string, object>)param;
        if (param2 == null) return;

        EmailData data = new EmailData();
        data.Index = (int)param2["index"];
        data.Type = (int)param2["content_type"];
        data.Title = (string)param2["strTitle"];
        data.State = 0;
        mEmailDataList.Insert(0, data);
        foreach (Transform child in mEmailListTran)
        {
            child.transform.localPosition -= new Vector3(0, 120, 0);
        }

        EmailItem mEmailItem = Instantiate(mItem) as EmailItem;
        if (mEmailItem != null)
        {
            mEmailItem.transform.parent = mEmailListTran;
            mEmailItem.transform.localScale = Vector3.one;
            mEmailItem.transform.localPosition = new Vector3(0, 0, -1);
            UIButtonMessage msg = mEmailItem.GetComponent<UIButtonMessage>();
            if (msg != null)
            {
                msg.target = this.gameObject;
            }
            data.Title = (string)param2["strTitle"];
            mEmailItem.SetData(data.Time, data.Title, data.Index, data.Type, data.State, false);
            // State was set to 0 above, so each row created here raises both unread and total.
            if (data.State == 0)
            {
                unread++;
            }
            total++;
            SetCountLabel();
            mEmailItemList.Add(mEmailItem);
            mItemIndex++;
        }

    }

    //删除邮件
    public void DeleteEmail(object param)
    {
        Dictionary<string, object> param2 = (Dictionary<string, object>)param;
        if (param2 == null)
            return;
        // A list of mail indices; each one gets its own pass over the row objects.
        List<int> index = (List<int>)param2["index"];
        if (index != null && index.Count > 0)
        {
            for (int j = 0; j < index.Count; j++)
            {
                Boolean isRemove = false;
                float yValue = 0f;
                // Destroy takes effect at the end of the frame, so the pass keeps enumerating the
                // remaining children; rows visited after the deleted one that lie below it move up
                // 120.
                foreach (Transform child in mEmailListTran)
                {
                    EmailItem item = child.GetComponent<EmailItem>();
                    if (item != null && item.mIndex == index[j])
                    {
                        // Deleting an unread row lowers unread and the badge number parsed from
                        // mEmailNumLab; when the badge reaches 0, EMail=false is sent through
                        // uiToui with msgType 5, otherwise true.
                        if (item.mState == 0)
                        {
                            ReduceUnRead();
                            if (_uiMsgRec != null)
                            {
                                int mailNum = 0;
                                // An unparsable or zero badge text leaves the badge and the
                                // outside flags untouched.
                                int.TryParse(_uiMsgRec.Rotary._LeftTopController.mEmailNumLab.text, out mailNum);
                                if (mailNum > 0)
                                {
                                    mailNum -= 1;
                                    _uiMsgRec.Rotary._LeftTopController.mEmailNumLab.text = mailNum.ToString();
                                    _uiMsgRec.mEmailNum = mailNum;

                                    _uiMsgRec.littleMap.SetActivityParam();

                                    Dictionary<string, bool> emailController = new Dictionary<string, bool>();
                                    if (mailNum == 0)
                                    {
                                        emailController.Add("EMail", false);
                                    }
                                    else
                                    {
                                        emailController.Add("EMail", true);
                                    }

                                    InterSource.Msgparam param3 = new InterSource.Msgparam();
                                    param3.msgType = 5;
                                    param3.param = emailController;
                                    _uiMsgRec.uiToui(param3);
                                }
                            }
                        }
                        // total never drops below zero.
                        if (total >= 1)
                        {
                            total -= 1;
                        }
                        else
                        {
                            total = 0;
                        }
                        SetCountLabel();
                        mEmailItemList.Remove(item);
                        Vector3 pos = child.transform.localPosition;
                        yValue = pos.y;
                        isRemove = true;
                        Destroy(child.gameObject);
                    }
                    else
                    {
                        if (isRemove)
                        {
                            Vector3 pos = child.transform.localPosition;
                            if (pos.y < yValue)
                            {
                                child.transform.localPosition += new Vector3(0, 120, 0);
                            }
                        }
                    }

                }

            }
        }

    }

    //领取成功 改变邮件状态
    public void SuccessLingqu(object param)
    {
        Dictionary<string, int> param2 = (Dictionary<string, int>)param;
        if (param2 == null)
            return;
        // openstate 100 is the only value acted on; the matching row takes mailnewstate and keeps
        // its selection flag.
        if (param2["openstate"] == 100)
        {
            foreach (Transform child in mEmailListTran)
            {
                EmailItem item = child.GetComponent<EmailItem>();
                if ((item != null) && (item.mIndex == param2["index"]))
                {
                    item.SetData(item.mTime, item.mTitle, item.mIndex, item.mType, param2["mailnewstate"], item.mIsSelected);
                    // If that row is the selected one, the claim button gives way to
                    // mYiLingquButton and the loop stops.
                    if (item.mIsSelected)
                    {
                        mLingquButton.SetActive(false);
                        mYiLingquButton.gameObject.SetActive(true);
                        // Only the z scale is reset to 1; x and y are kept.
                        mYiLingquButton.transform.localScale = new Vector3(mYiLingquButton.transform.localScale.x, mYiLingquButton.transform.localScale.y, 1f);
                        break;
                    }
                }
            }
        }
    }
    #endregion

    #region 功能实现
    //点击某邮件列表
    private void ClickEmail(GameObject sender)
    {
        // Cleanup runs before the null check, so even a null sender hides the tip, stops the
        // content spring and title scrolling, resets row backgrounds and clears mQianWangMsg.
        mItemTip.gameObject.SetActive(false);

        mItemTip.parent = this.transform;


        // The clamp is dropped and any SpringPanel destroyed before the panel is moved straight to
        // vectorEmailContent; GetEmailContent turns the clamp back on.
        mContentUIPanel.GetComponent<UIScrollView>().restrictWithinPanel = false;
        SpringPanel s = mContentUIPanel.GetComponent<SpringPanel>();
        if (s != null)
        {
            Destroy(s);
        }
        mYiLingquButton.MakePixelPerfect();

        iTween.Stop(mEmailContentTitleLab.gameObject);

        for (int i = 0; i < mEmailItemList.Count; i++)
        {
            mEmailItemList[i].SetItemBg();
        }
        mQianWangMsg = string.Empty;

        if (sender == null)
        {
            return;
        }
        //清除所有奖励
        foreach (Transform child in mRewardTran)
        {
            Destroy(child.gameObject);
        }

        // The loading indicator is placed at the body label, then offset 240 right and 200 down in
        // local units.
        _uiMsgRec.JiaZai.transform.position = mEmailContentLab.transform.position;
        _uiMsgRec.JiaZai.transform.localPosition = new Vector3(_uiMsgRec.JiaZai.transform.localPosition.x + 240, _uiMsgRec.JiaZai.transform.localPosition.y - 200, 0);
        _uiMsgRec.JiaZai.SetActive(true);

        mContentUIPanel.transform.localPosition = vectorEmailContent;
        mContentUIPanel.clipOffset = new Vector2(0, 55);
        mSelect.SetActive(true);
        mEmailContentPanel.SetActive(true);
        // The selection highlight takes the clicked row's y.
        mSelect.transform.localPosition = new Vector3(0, sender.transform.localPosition.y, -7);
        EmailItem item = sender.GetComponent<EmailItem>();
        if (item == null)
        {
            return;
        }
        LingQuFont.text = "领取附件";
        OneKeyGet.SetActive(true);
        mIndex = item.mIndex;
        // Type 1 mails carry attachments: state 0 or 1 offers the claim button, and any other
        // state shows mYiLingquButton.
        if (item.mType == 1)
        {
            if (item.mState == 0 || item.mState == 1)
            {
                //领取的按钮
                mLingquButton.SetActive(true);
                mYiLingquButton.gameObject.SetActive(false);
            }
            else
            {
                mLingquButton.SetActive(false);
                mYiLingquButton.gameObject.SetActive(true);
            }
        }
        else
        {
            mLingquButton.SetActive(false);
            mYiLingquButton.gameObject.SetActive(false);
            // For local mails, OneKeyGet is hidden either way; a non-empty Event relabels the
            // claim button and stores the text for Lingqu.
            if (item.mIndex > 10000)
            {
                foreach (EmailData data in mEmailDataList)
                {
                    if (data.Index != item.mIndex)
                    {
                        continue;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(data.Event))
                        {
                            mQianWangMsg = data.Event;
                            LingQuFont.text = "再次前往";
                            OneKeyGet.SetActive(false);
                            mLingquButton.SetActive(true);
                        }
                        else
                        {
                            mLingquButton.SetActive(false);
                            OneKeyGet.SetActive(false);
                        }
                        break;
                    }
                }
            }
        }
        // First opening of an unread mail lowers unread; for a local mail, the stored string's
        // leading "0" becomes "1" and every string is written back to the character's file, joined
        // by '@'. Example: "0#50#Hi#Body" is rewritten as "1#50#Hi#Body#", with a trailing '#'.
        if (item.mState == 0)
        {
            ReduceUnRead();
            for (int i = 0; i < UIMsgReceive.mLocalEmail.Count; i++)
            {
                if (item.mIndex == i + 10001)
                {
                    if (UIMsgReceive.mLocalEmail[i].Split('#')[0] == "0")
                    {
                        string strIsOpen = "1#"; //已经查看过的邮件
                        for (int j = 1; j < UIMsgReceive.mLocalEmail[i].Split('#').Length; j++)
                        {
                            strIsOpen += UIMsgReceive.mLocalEmail[i].Split('#')[j] + "#";
                        }
                        UIMsgReceive.mLocalEmail[i] = strIsOpen;

                        string strEmailLocal = string.Empty;
                        for (int j = 0; j < UIMsgReceive.mLocalEmail.Count; j++)
                        {
                            strEmailLocal += UIMsgReceive.mLocalEmail[j] + "@";
                        }
                        string filePath = InterSource.StaticData.SavePath + "/cache1/data/email/" + Global.mInterClient.mMainCharacter.mName + ".txt";
                        Global.WriteBytes(filePath, System.Text.Encoding.UTF8.GetBytes(strEmailLocal.ToCharArray(), 0, strEmailLocal.Length));
                        // The row's state becomes 2, so a later click does not count it as unread
                        // again.
                        item.mState = 2;
                        break;
                    }
                }
            }

            SetCountLabel();
            // The badge update mirrors DeleteEmail's: a positive parsed mEmailNumLab value is
            // decremented and EMail true or false is published.
            if (_uiMsgRec != null)
            {
                int mailNum = 0;
                int.TryParse(_uiMsgRec.Rotary._LeftTopController.mEmailNumLab.text, out mailNum);
                if (mailNum > 0)
                {
                    mailNum -= 1;
                    _uiMsgRec.Rotary._LeftTopController.mEmailNumLab.text = mailNum.ToString();
                    _uiMsgRec.mEmailNum = mailNum;

                    _uiMsgRec.littleMap.SetActivityParam();


                    Dictionary<string, bool> emailController = new Dictionary<string, bool>();
                    if (mailNum == 0)
                    {
                        emailController.Add("EMail", false);
                    }
                    else
                    {
                        emailController.Add("EMail", true);
                    }

                    InterSource.Msgparam param3 = new InterSource.Msgparam();
                    param3.msgType = 5;
                    param3.param = emailController;
                    _uiMsgRec.uiToui(param3);
                }
            }

        }

        mEmailContentTitleLab.text = "[ebdcb8]主题：[-][fe9c08]" + item.mTitle + "[-]";
        //远程系统邮件(此消息由系统发送)
        if (item.mIndex < 10001)
        {
            Global.mInterClient.GetMailData(item.mIndex);
        }
        else
        {
            foreach (EmailData data in mEmailDataList)
            {
                if (data.Index != item.mIndex)
                {
                    continue;
                }
                else
                {
                    System.Collections.Generic.Dictionary<string, object> param2;
                    param2 = new System.Collections.Generic.Dictionary<string, object>();
                    param2.Add("index", data.Index);
                    data.State = item.mState;
                    param2.Add("istate", data.State);
                    param2.Add("strContent", data.Content);
                    param2.Add("recivetime", data.Time);

                    GetEmailContent(param2);
                    break;
                }
            }

        }
    }

    /// <summary>
    /// Titles wider than 500 scroll left linearly at 20 units per second, far enough to show the
    /// overflow plus 56; shorter titles are centred. Example: width 600 gives offset 156 over 7.8
    /// s, and width 400 sits at x = 50.
    /// </summary>
    void MoveTitle()
    {
        UIFont font = mEmailContentTitleLab.bitmapFont;
        if (font == null)
        {
            font = Resources.Load("GameController/Font/A750-14", typeof(UIFont)) as UIFont;
        }
        if (font != null)
        {
            int TextWidth = mEmailContentTitleLab.width;
            if (TextWidth > 500)
            {
                mEmailContentTitleLab.transform.localPosition = Vector3.zero;
                int offset = TextWidth - 500 + 56;
                float time = offset / 20f;
                iTween.MoveTo(mEmailContentTitleLab.gameObject, iTween.Hash("position", new Vector3(-offset, 0, 0), "time", time, "islocal", true, "EaseType", iTween.EaseType.linear, "oncomplete", "MoveOver", "oncompletetarget", this.gameObject));
            }
            else
            {
                int offset = 500 - TextWidth;
                mEmailContentTitleLab.transform.localPosition = new Vector3(offset / 2, 0, 0);
            }
        }

    }

    /// <summary>
    /// Called when the scroll tween completes; MoveTitle runs again after 3 seconds, snapping the
    /// title back to 0 and scrolling it again, so a wide title keeps cycling.
    /// </summary>
    void MoveOver()
    {
        CancelInvoke("MoveTitle");
        Invoke("MoveTitle", 3);
    }


    //显示物品tips
    public void ShowItemTips(GameObject sender)
    {
        // Only reward items with a non-empty name open a tip; the shared tip object is parented to
        // the item at (48, -48) so it appears beside that item.
        if (sender != null)
        {
            RewardItem item = sender.GetComponent<RewardItem>();
            if (item != null && !string.IsNullOrEmpty(item.mName))
            {
                mItemTipPanel.Init(null, item.mTypeID, string.Empty, true, true, -1);

                mItemTip.parent = item.transform;
                mItemTip.localPosition = new Vector3(48, -48, 0);
                mItemTipPanel.mTargetTip = mItemTip.gameObject;

                mItemTip.gameObject.SetActive(true);
            }
        }
    }

    //刷新邮件数量显示
    private void SetCountLabel()
    {
        // Shows the unread count in a coloured span followed by " / " and total, e.g. 3 and then "
        // / 10".
        IndexCount.text = "[00ff00]" + unread.ToString() + "[-] / " + total.ToString();
    }
    private void ReduceUnRead()
    {
        // unread never drops below zero.
        if (unread >= 1)
        {
            unread -= 1;
        }
        else
        {
            unread = 0;
        }
    }

    //加载图片图集
    private void InitSpriteAtlas()
    {
        foreach (UISprite item in mItemSprite)
        {
            if (item != null)
            {
                item.atlas = Global.ItemAtlas;
            }
        }
    }

    /// <summary>
    /// 加载默认界面
    /// </summary>
    private void InitEmptyPanel()
    {
        mEmailContentPanel.SetActive(true);
        mLingquButton.SetActive(false);
        mEmailContentTitleLab.text = "[ebdcb8]主题：[-][fe9c08]无[-]";
        mEmailContentTimeLab.text = "[ebdcb8]时间：[-][fe9c08]无[-]";
        // Five empty reward placeholders use the same formula as GetEmailContent: (515 - 486) / 5
        // = 5 in integer math, scale (96 - 5) / 96 ≈ 0.95, spacing 486 / 5 = 97.
        float fFactor = (96 - (103 * 5 - REWARD_PANEL_WIDTH) / 5) / 96.0f;
        float jianJu = REWARD_PANEL_WIDTH / 5;

        for (int i = 0; i < 5; ++i)
        {
            RewardItem reward = Instantiate(mEmailRewardItem) as RewardItem;
            reward.transform.parent = mRewardTran;
            reward.transform.localPosition = new Vector3(jianJu * i, 0, -1);
            reward.transform.localScale = new Vector3(fFactor, fFactor, 1);
            reward.setEmpty();
        }


        mSelect.SetActive(false);
        mContentUIPanel.transform.localPosition = vectorEmailContent;
    }
    #endregion

    #region 功能方法

    /// <summary>
    /// 点击领取按钮
    /// </summary>
    public void Lingqu()
    {
        //非邮件可直接参与活动
        if (mLingquButton.activeSelf)
        {
            // Acts only while the claim button is shown; a non-empty mQianWangMsg, set in
            // ClickEmail for local event mails, is sent with ServerScript, otherwise the selected
            // mail's mIndex goes to GetMailItem.
            if (string.IsNullOrEmpty(mQianWangMsg))
            {
                Global.mInterClient.GetMailItem(mIndex);
            }
            else
            {
                Global.mInterClient.ServerScript(mQianWangMsg);
            }
        }
    }
    /// <summary>
    /// 领取离线邮件
    /// </summary>
    public void OnGetAll()
    {
        // -1 is passed in place of a single mail index.
        Global.mInterClient.GetMailItem(-1);
    }

    public void ButtonSound()
    {
        Global.OpenCloseSound();
    }

    //替换[br] -  换行
    private string HandleEmailContent(string content)
    {
        // [br] becomes a newline and [spc] a space; any other tag passes through unchanged.
        return content.Replace("[br]", "\n").Replace("[spc]", " ");
    }

    #endregion
}
