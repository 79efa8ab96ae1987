/*
 * Drives a two-pane rewards window, with category buttons on the left and a detail pane on the
 * right whose layout depends on the chosen category. Server replies arrive as message 3328, and
 * IconTalk routes them by talk id to GetButtonParam (builds the buttons), RefreshDate (marks one
 * reward as claimed) or SetRightPanel (rebuilds the right pane). SetRightPanel first calls
 * ClearParam. It then picks a layout from mTypeState and fills it with SetOnLineDate, SetHczbData
 * or SetDragDate, each of which parses the delimited string kept in RightParam. Claim buttons send
 * the event name and key saved during that parsing, and RefreshDate compares replies against the
 * same saved pairs. Item icons load through coroutines that poll the shared item description
 * table, and each icon gets one cached material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using AFEngine;
using Object = UnityEngine.Object;
using System;

/// <summary>
/// Nothing here creates the widget references below. Awake and SetRightPanel use them directly, so
/// each must be set before the object wakes.
/// </summary>
public class KaiFuHuoDong : MonoBehaviour
{
    #region public property

    public UIPanel DragPanel;
    public UILabel mTitle;
    public UILabel OnLineTime1;
    public UILabel OnLineTime2;
    public UITexture RightTopTex;
    public UITexture RightDownTex;
    public UISprite LeftButtonKuang;
    public UISprite RightPanelKuang;
    public UISprite RightLine;
    public UISprite SelectedEffect;
    public UISprite OnLineButtonBG1;
    public UISprite OnLineButtonBG2;
    public GameObject ButtonPrefab;
    public GameObject GuildTitle;
    public GameObject OnLineParam;
    public GameObject ItemPrefab;
    public GameObject OnLineYLQ1;
    public GameObject OnLineYLQ2;
    public GameObject DragPrefab;
    public Transform ButtonTran;
    public UIScrollBar mScrollBar;
    public UIScrollBar leftScrollBar;
    public Shader Item_Shader;
    /// <summary>
    /// Layout key taken from the last right-panel message. It picks the case in SetRightPanel and
    /// is copied to each drag row's mType. If a message lacks '?' or ',', it keeps its earlier
    /// value.
    /// </summary>
    public string mTypeState;
    public int SelectButton = -1;
    /// <summary>
    /// Text after the first ',' of the last right-panel message, before any '?'. It is parsed again
    /// by whichever filler SetRightPanel calls.
    /// </summary>
    public string RightParam = string.Empty;
    public UIScrollView rightScrollView;
    public UIGrid mGrid;

    //合成战甲
    public GameObject hczbPanel;
    public UILabel hczb_guildName;
    public EquipItem hczb_equpItem1;
    public EquipItem hczb_equpItem2;
    public EquipItem hczb_equpItem3;
    public EquipItem hczb_equpItem4;
    public UILabel hczb_lingqu1Lbl;
    public UILabel hczb_lingqu2Lbl;
    public UISprite hczb_linqqu1Btn;
    public UISprite hczb_linqqu2Btn;
    public UISprite hczb_yilingqu1;
    public UISprite hczb_yilingqu2;
    public UILabel hczb_num1;
    public UILabel hczb_num2;
	public UILabel hczb_num3;
	public UILabel hczb_num4;

    #endregion

    #region private property

    private float mTime;
    private UIMsgReceive _UIMsgReceive;
    /// <summary>
    /// Event name and key for the two online claim buttons, filled by SetOnLineDate. ClearParam
    /// empties them, so RefreshDate stops matching them once another layout is shown.
    /// </summary>
    private string OnLineButton1;
    private string OnLineButton2;
    private string OnLineButtonMSG1;
    /// <summary>
    /// Current frame, 1 to 4, of the selection-effect animation stepped in Update.
    /// </summary>
    private int SelectedState = 1;
    private string OnLineButtonMSG2 = string.Empty;

    /// <summary>
    /// Event name and id sent by the two hczb claim buttons. SetHczbData fills them and RefreshDate
    /// compares replies against them. ClearParam does not reset them.
    /// </summary>
    private int huizhangbtnId;
    private int chengyuanbtnId;
    private string huizhangBtnPreStr;
    private string chengyuanBtnPreStr;

    #endregion

    #region
    /// <summary>
    /// Left buttons keyed by their ButtonMSG. RefreshDate looks buttons up by a reply key rounded
    /// down to a multiple of 100, so button keys need that form to be refreshed.
    /// </summary>
    public Dictionary<string, KaiFuButton> AllButtons = new Dictionary<string, KaiFuButton>();
    /// <summary>
    /// Rows created by SetDragDate. ClearParam destroys and clears them, and SetRightPanel uses the
    /// count to decide whether to show the alert.
    /// </summary>
    public List<KaiFuDragObj> AllDrags = new List<KaiFuDragObj>();
    /// <summary>
    /// Carries the icon ID and the target texture through the asynchronous netload call to
    /// LoadDone.
    /// </summary>
    class LoadParam
    {
        public string IconID;
        public UITexture ItemTex;
    }
    #endregion

    /// <summary>
    /// Backgrounds loaded once in Start. SetRightPanel indexes this directly, so a missing key
    /// throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, Texture> AllRightTexs = new Dictionary<string, Texture>();
    /// <summary>
    /// Reward items created by SetOnLineDate; ClearParam destroys them.
    /// </summary>
    private List<SevenDayItem> Items = new List<SevenDayItem>();
    /// <summary>
    /// One material per icon ID, shared by every texture that shows that icon. Nothing in this
    /// class ever clears it.
    /// </summary>
    private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();

    #region life cycle

    /// <summary>
    /// Pairs with OnDisable, so IconTalk receives 3328 messages only while this object is active.
    /// </summary>
    private void OnEnable()
    {
        MsgDispatch.AddListener(3328, IconTalk);
    }

    private void OnDisable()
    {
        MsgDispatch.RemoveListener(3328, IconTalk);
    }

    /// <summary>
    /// Hides the widgets that have no data yet. GetButtonParam shows LeftButtonKuang again, and the
    /// SetRightPanel layouts show the rest.
    /// </summary>
    void Awake()
    {
        _UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        LeftButtonKuang.gameObject.SetActive(false);
        RightLine.gameObject.SetActive(false);
        GuildTitle.SetActive(false);
        OnLineParam.SetActive(false);
        SelectedEffect.gameObject.SetActive(false);
    }

    void Start()
    {
        // Sends the initial request. "100" is the same value that IconTalk's button-list branch
        // checks for as talk id.
        Global.mInterClient.IconTalk("sservergift", string.Empty, "100");
        // These keys must match the mTypeState strings and the "huangbj" and "bj" keys used in
        // SetRightPanel.
        AllRightTexs.Add("zaixian_bj", Global.TextAssetToTexture("KaiFuHuoDong/zaixian_bj"));
        AllRightTexs.Add("Applewatch_bj", Global.TextAssetToTexture("KaiFuHuoDong/Applewatch_bj"));
        AllRightTexs.Add("hczb_bj", Global.TextAssetToTexture("KaiFuHuoDong/hczb_bj"));
        AllRightTexs.Add("zhanlitisheng_bj", Global.TextAssetToTexture("KaiFuHuoDong/zhanlitisheng_bj"));
        AllRightTexs.Add("zhanlipaiming_bj", Global.TextAssetToTexture("KaiFuHuoDong/zhanlipaiming_bj"));
        AllRightTexs.Add("chipang_bj", Global.TextAssetToTexture("KaiFuHuoDong/chipang_bj"));
        AllRightTexs.Add("meirileichong_bj", Global.TextAssetToTexture("KaiFuHuoDong/meirileichong_bj"));
        AllRightTexs.Add("leijichongzhi_bj", Global.TextAssetToTexture("KaiFuHuoDong/leijichongzhi_bj"));
        AllRightTexs.Add("lianxuchongzhi_bj", Global.TextAssetToTexture("KaiFuHuoDong/lianxuchongzhi_bj"));
        AllRightTexs.Add("huangbj", Global.TextAssetToTexture("CommonTex/huangbj"));
        AllRightTexs.Add("bj", Global.TextAssetToTexture("CommonTex/bj"));

        mScrollBar.barSize = 0.1371428f;
        mScrollBar.Karl_IsChange = true;

        leftScrollBar.barSize = 0.1371428f;
        leftScrollBar.Karl_IsChange = true;
    }

    void Update()
    {
        // The effect animates only while an atlas is set: SetOnLineDate sets it and ClearParam
        // nulls it. For example, with SelectedEffectTime 0.2 the sprite steps through 0001, 0002,
        // 0003, 0004 and back to 0001, one step every 0.2 seconds.
        if (SelectedEffect.atlas != null)
        {
            mTime += Time.deltaTime;
            if (mTime >= _UIMsgReceive.SelectedEffectTime)
            {
                mTime = 0;
                SelectedState++;
                if (SelectedState > 4)
                {
                    SelectedState = 1;
                }
                SelectedEffect.spriteName = "000" + SelectedState.ToString();
            }
        }
    }
    #endregion
    #region Function
    //windowid:66   talkId:100获取按钮数据    talkId:1按钮刷新    其他talkId设置右侧面板
    private void IconTalk(object param)
    {
        // param must be a Dictionary<object, object> holding int "windowid" and "talkid" and a
        // string "msg", or the casts throw. Only window 66 is handled, and any talk id other than
        // 100 or 1 goes to SetRightPanel.
        var mParam = (Dictionary<object, object>)param;
        if ((int)mParam["windowid"] == 66)
        {
            if ((int)mParam["talkid"] == 100)
            {
                GetButtonParam((string)mParam["msg"]);
            }
            else if ((int)mParam["talkid"] == 1)
            {
                //刷新数据
                RefreshDate((string)mParam["msg"]);
            }
            else
            {
                SetRightPanel((string)mParam["msg"]);
            }
        }
    }
    /// <summary>
    /// Waits one frame before checking the item description. If the description is missing, it
    /// requests it, waits 0.5 seconds and starts a fresh copy of itself. There is no retry limit,
    /// so an id that never gets a description is requested every 0.5 seconds.
    /// </summary>
    IEnumerator Hczb_LoadIcon(EquipItem equipItem, int id)
    {
        yield return null;
        if (!Global.mInterClient.mItemDesp2.ContainsKey(id))
        {
            Global.mInterClient.GetItemDesp(id, string.Empty);
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(Hczb_LoadIcon(equipItem, id));
        }
        else
        {
            equipItem.SetEquipInfo(id);
        }
    }
    //获取左侧按钮信息 标题+任务个数x2
    public void GetButtonParam(string msg)
    {
        // The frame is hidden during the rebuild. It is shown again at the end even when msg
        // yields no buttons.
        LeftButtonKuang.gameObject.SetActive(false);
        ClearButtons();
        // Only text before the first '?' is used, and it must read title#label1#label2. For
        // example, "T#a#b?" sets the title to T and creates 1_Button at y 246 and 2_Button at y
        // 164 (82 apart). An empty label is skipped but still uses up its index, which leaves a
        // gap.
        if (msg.Contains("?"))
        {
            msg = msg.Split('?')[0];
            if (msg.Contains("#"))
            {
                var msgArray = msg.Split('#');
                mTitle.text = msgArray[0];
                if (msgArray.Length > 1)
                {
                    for (int i = 1; i < msgArray.Length; i++)
                    {
                        if (string.IsNullOrEmpty(msgArray[i]))
                        { continue; }
                        var newButton = Instantiate(ButtonPrefab) as GameObject;
                        newButton.name = i + "_Button";
                        newButton.transform.parent = ButtonTran;
                        newButton.transform.localScale = Vector3.one;
                        newButton.transform.localPosition = new Vector3(0, 246 - (i - 1) * 82, 0);
                        var mbutton = newButton.GetComponent<KaiFuButton>();
                        mbutton.mTarget = this;
                        mbutton.SetButton(i, msgArray[i]);
                        // Dictionary.Add throws on a repeated ButtonMSG. The loop then stops, and
                        // the later buttons and the frame reactivation never run.
                        AllButtons.Add(mbutton.ButtonMSG, mbutton);
                    }
                }
            }
        }
        LeftButtonKuang.gameObject.SetActive(true);
    }
    //设置右侧面板
    private void SetRightPanel(string msg)
    {
        // Expected form is "type,param?...". For example, "hczb_bj,DATA?x" sets mTypeState to
        // hczb_bj and RightParam to DATA. Only the first two comma fields are kept, so the
        // parameter itself cannot contain ','. If '?' or ',' is missing, the earlier type and
        // parameter are reused.
        if (msg.Contains("?"))
        {
            msg = msg.Split('?')[0];
            if (msg.Contains(","))
            {
                mTypeState = msg.Split(',')[0];
                if (msg.Split(',').Length > 1)
                {
                    RightParam = msg.Split(',')[1];
                }
            }
        }
        // Must run before the fillers. They append to Items and AllDrags, and drag rows are placed
        // by index from the top of an empty panel.
        ClearParam();
        // The shared frame geometry is restored on every call, because some layouts change widget
        // sizes and depths.
        RightPanelKuang.transform.parent.localPosition = new Vector3(-421f, 266f, 0f);
        RightPanelKuang.transform.localPosition = Vector3.zero;
        RightPanelKuang.width = 1042;
        RightPanelKuang.height = 610;
        hczbPanel.SetActive(false);
        // Reset because the Applewatch_bj case raises the depth to 2 and the other layouts assume
        // 0.
        RightTopTex.depth = 0;

        // An unrecognised mTypeState leaves the pane with only the resets above, and RePosition is
        // still scheduled.
        switch (mTypeState)
        {
            case "zaixian_bj":
                RightTopTex.transform.localPosition = new Vector3(9f, -9f, 0f);
                RightTopTex.gameObject.SetActive(true);
                RightTopTex.mainTexture = AllRightTexs["zaixian_bj"];
                RightTopTex.width = 1024;
                RightTopTex.height = 236;
                RightLine.gameObject.SetActive(true);
                RightLine.transform.localPosition = new Vector3(0, -245f, 0f);
                RightLine.width = 1042;
                RightLine.height = 8;
                mScrollBar.gameObject.SetActive(false);

                RightDownTex.transform.localPosition = new Vector3(0, -245f, 0f);
                RightDownTex.gameObject.SetActive(true);
                RightDownTex.mainTexture = AllRightTexs["huangbj"];
                RightDownTex.width = 1042;
                RightDownTex.height = 365;
                GuildTitle.SetActive(false);
                DragPanel.gameObject.SetActive(false);
                OnLineParam.SetActive(true);
                SetOnLineDate();
                break;
            // Uses a larger top texture drawn above the frame. The drag panel is shown, but
            // SetDragDate is not called, so no rows appear and no alert is raised.
            case "Applewatch_bj":
                RightTopTex.transform.localPosition = new Vector3(-24f, 95.1f, 0f);
                RightTopTex.gameObject.SetActive(true);
                RightTopTex.mainTexture = AllRightTexs["Applewatch_bj"];
                RightTopTex.width = 1084;
                RightTopTex.height = 720;
                RightTopTex.depth = 2;
                RightLine.gameObject.SetActive(true);
                RightLine.transform.localPosition = new Vector3(0, -245f, 0f);
                RightLine.width = 1042;
                RightLine.height = 8;
                mScrollBar.gameObject.SetActive(true);

                RightDownTex.transform.localPosition = new Vector3(0, -245f, 0f);
                RightDownTex.gameObject.SetActive(true);
                RightDownTex.mainTexture = AllRightTexs["huangbj"];
                RightDownTex.width = 1042;
                RightDownTex.height = 365;
                GuildTitle.SetActive(false);
                DragPanel.gameObject.SetActive(true);
                OnLineParam.SetActive(false);
                break;
            // The only layout that uses the plain "bj" lower background and shows hczbPanel.
            // ClearParam does not reset its widgets, so SetHczbData overwrites them.
            case "hczb_bj":
                RightTopTex.transform.localPosition = new Vector3(9f, -9f, 0f);
                RightTopTex.gameObject.SetActive(true);
                RightTopTex.mainTexture = AllRightTexs["hczb_bj"];
                RightTopTex.width = 1024;
                RightTopTex.height = 236;
                RightLine.gameObject.SetActive(true);
                RightLine.transform.localPosition = new Vector3(0, -245f, 0f);
                RightLine.width = 1042;
                RightLine.height = 8;
                mScrollBar.gameObject.SetActive(false);
                RightDownTex.transform.localPosition = new Vector3(0, -245f, 0f);
                RightDownTex.gameObject.SetActive(true);
                RightDownTex.mainTexture = AllRightTexs["bj"];
                RightDownTex.width = 1042;
                RightDownTex.height = 365;
                GuildTitle.SetActive(false);
                DragPanel.gameObject.SetActive(false);
                OnLineParam.SetActive(false);
                hczbPanel.SetActive(true);
                SetHczbData();
                break;
            // Only this case zeroes clipOffset before filling. RePosition then sets it to (0, -89)
            // about 0.1 seconds later.
            case "zhanlipaiming_bj":
                RightTopTex.transform.localPosition = new Vector3(9f, -9f, 0f);
                RightTopTex.gameObject.SetActive(true);
                RightTopTex.mainTexture = AllRightTexs["zhanlipaiming_bj"];
                RightTopTex.width = 1024;
                RightTopTex.height = 236;
                RightLine.gameObject.SetActive(true);
                RightLine.transform.localPosition = new Vector3(0, -245f, 0f);
                RightLine.width = 1042;
                RightLine.height = 8;
                mScrollBar.gameObject.SetActive(true);

                RightDownTex.transform.localPosition = new Vector3(0, -245f, 0f);
                RightDownTex.gameObject.SetActive(true);
                RightDownTex.mainTexture = AllRightTexs["huangbj"];
                RightDownTex.width = 1042;
                RightDownTex.height = 365;
                GuildTitle.SetActive(false);
                DragPanel.gameObject.SetActive(true);
                DragPanel.clipOffset = Vector2.zero;
                OnLineParam.SetActive(false);
                SetDragDate();
                // AllDrags was emptied by ClearParam, so a count of 0 means RightParam had no
                // non-empty ';' segment.
                if (AllDrags.Count == 0)
                {
                    Global.Alert("所有奖励均已领取！");
                }
                break;
            // This case and the four below differ only in their top texture. Unlike the cases
            // above, they leave GuildTitle as it was.
            case "zhanlitisheng_bj":
                RightTopTex.transform.localPosition = new Vector3(9f, -9f, 0f);
                RightTopTex.gameObject.SetActive(true);
                RightTopTex.mainTexture = AllRightTexs["zhanlitisheng_bj"];
                RightTopTex.width = 1024;
                RightTopTex.height = 236;
                RightLine.gameObject.SetActive(true);
                RightLine.transform.localPosition = new Vector3(0, -245f, 0f);
                RightLine.width = 1042;
                RightLine.height = 8;
                mScrollBar.gameObject.SetActive(true);
                RightDownTex.transform.localPosition = new Vector3(0, -245f, 0f);
                RightDownTex.gameObject.SetActive(true);
                RightDownTex.mainTexture = AllRightTexs["huangbj"];
                RightDownTex.width = 1042;
                RightDownTex.height = 365;
                DragPanel.gameObject.SetActive(true);
                OnLineParam.SetActive(false);
                SetDragDate();
                if (AllDrags.Count == 0)
                {
                    Global.Alert("所有奖励均已领取！");
                }
                break;
            case "chipang_bj":
                RightTopTex.transform.localPosition = new Vector3(9f, -9f, 0f);
                RightTopTex.gameObject.SetActive(true);
                RightTopTex.mainTexture = AllRightTexs["chipang_bj"];
                RightTopTex.width = 1024;
                RightTopTex.height = 236;
                RightLine.gameObject.SetActive(true);
                RightLine.transform.localPosition = new Vector3(0, -245f, 0f);
                RightLine.width = 1042;
                RightLine.height = 8;
                mScrollBar.gameObject.SetActive(true);
                RightDownTex.transform.localPosition = new Vector3(0, -245f, 0f);
                RightDownTex.gameObject.SetActive(true);
                RightDownTex.mainTexture = AllRightTexs["huangbj"];
                RightDownTex.width = 1042;
                RightDownTex.height = 365;
                DragPanel.gameObject.SetActive(true);
                OnLineParam.SetActive(false);
                SetDragDate();
                if (AllDrags.Count == 0)
                {
                    Global.Alert("所有奖励均已领取！");
                }
                break;
            case "meirileichong_bj":
                RightTopTex.transform.localPosition = new Vector3(9f, -9f, 0f);
                RightTopTex.gameObject.SetActive(true);
                RightTopTex.mainTexture = AllRightTexs["meirileichong_bj"];
                RightTopTex.width = 1024;
                RightTopTex.height = 236;
                RightLine.gameObject.SetActive(true);
                RightLine.transform.localPosition = new Vector3(0, -245f, 0f);
                RightLine.width = 1042;
                RightLine.height = 8;
                mScrollBar.gameObject.SetActive(true);
                RightDownTex.transform.localPosition = new Vector3(0, -245f, 0f);
                RightDownTex.gameObject.SetActive(true);
                RightDownTex.mainTexture = AllRightTexs["huangbj"];
                RightDownTex.width = 1042;
                RightDownTex.height = 365;
                DragPanel.gameObject.SetActive(true);
                OnLineParam.SetActive(false);
                SetDragDate();
                if (AllDrags.Count == 0)
                {
                    Global.Alert("所有奖励均已领取！");
                }
                break;
            case "leijichongzhi_bj":
                RightTopTex.transform.localPosition = new Vector3(9f, -9f, 0f);
                RightTopTex.gameObject.SetActive(true);
                RightTopTex.mainTexture = AllRightTexs["leijichongzhi_bj"];
                RightTopTex.width = 1024;
                RightTopTex.height = 236;
                RightLine.gameObject.SetActive(true);
                RightLine.transform.localPosition = new Vector3(0, -245f, 0f);
                RightLine.width = 1042;
                RightLine.height = 8;
                mScrollBar.gameObject.SetActive(true);
                RightDownTex.transform.localPosition = new Vector3(0, -245f, 0f);
                RightDownTex.gameObject.SetActive(true);
                RightDownTex.mainTexture = AllRightTexs["huangbj"];
                RightDownTex.width = 1042;
                RightDownTex.height = 365;
                DragPanel.gameObject.SetActive(true);
                OnLineParam.SetActive(false);
                SetDragDate();
                if (AllDrags.Count == 0)
                {
                    Global.Alert("所有奖励均已领取！");
                }
                break;
            case "lianxuchongzhi_bj":
                RightTopTex.transform.localPosition = new Vector3(9, -9, 0);
                RightTopTex.gameObject.SetActive(true);
                RightTopTex.mainTexture = AllRightTexs["lianxuchongzhi_bj"];
                RightTopTex.width = 1024;
                RightTopTex.height = 236;
                RightLine.gameObject.SetActive(true);
                RightLine.transform.localPosition = new Vector3(0, -245, 0);
                RightLine.width = 1042;
                RightLine.height = 8;
                mScrollBar.gameObject.SetActive(true);
                RightDownTex.transform.localPosition = new Vector3(0, -245, 0);
                RightDownTex.gameObject.SetActive(true);
                RightDownTex.mainTexture = AllRightTexs["huangbj"];
                RightDownTex.width = 1042;
                RightDownTex.height = 365;
                DragPanel.gameObject.SetActive(true);
                OnLineParam.SetActive(false);
                SetDragDate();
                if (AllDrags.Count == 0)
                {
                    Global.Alert("所有奖励均已领取！");
                }
                break;
        }

        // Invoke uses the method name as a string, so renaming RePosition silently stops this
        // call. The 0.1 second delay lets the deferred Destroy calls from ClearParam finish before
        // the grid is laid out again.
        Invoke("RePosition", 0.1f);
    }

    private void RePosition()
    {
        // After the grid relayout, the drag panel is moved to a fixed spot with clip offset (0,
        // -89), and the scroll view is reset to its start.
        ReGrid();
        DragPanel.transform.localPosition = new Vector3(516f, -337F, 0f);
        DragPanel.clipOffset = new Vector2(0f, -89f);
        rightScrollView.ResetPosition();
    }
    private void ReGrid()
    {
        mGrid.Reposition();
    }

    public void HczbHuizhangBtnClick()
    {
        // Sends the prefix and id saved by the last SetHczbData. Before any hczb data arrives, the
        // prefix is null and the id is 0.
        Global.mInterClient.IconTalk(huizhangBtnPreStr, string.Empty, huizhangbtnId.ToString());
    }

    public void HczbChengyuanBtnClick()
    {
        Global.mInterClient.IconTalk(chengyuanBtnPreStr, string.Empty, chengyuanbtnId.ToString());
    }

    //合成战甲
    private void SetHczbData()
    {
        // An empty RightParam only blanks the guild name. Icons, counts and claim widgets keep
        // their earlier state.
        if (string.IsNullOrEmpty(RightParam))
        {
            hczb_guildName.text = string.Empty;
            return;
        }
        // Example: "101x2_102x1#G@a_ev_7_E;201x3#b_ev2_8_O". The leader half gives items 101
        // (count 2) and 102 (count 1), guild name G, prefix ev, id 7 and state E; the field "a"
        // before the first '_' is not read. The member half gives item 201 (count 3), no second
        // item, prefix ev2, id 8 and state O.
        char[] separator = new char[] { '_' };
        string[] halves = RightParam.Split(new char[] { ';' });
        string[] leaderParts = halves[0].Split(new char[] { '#' });
        string[] leaderItems = leaderParts[0].Split(separator);
        int leaderItemId1 = Convert.ToInt32(leaderItems[0].Split('x')[0]);
        int leaderCount1 = Convert.ToInt32(leaderItems[0].Split('x')[1]);
        int leaderItemId2 = 0;
        int leaderCount2 = 0;
        // Exactly two leader items fill the second slot. Any other count hides that slot and marks
        // its id -1, so no icon loads and its count label is blanked.
        if (leaderItems.Length != 2)
        {
            hczb_equpItem2.gameObject.SetActive(false);
            leaderItemId2 = -1;
        }
        else
        {
            leaderItemId2 = Convert.ToInt32(leaderItems[1].Split('x')[0]);
            leaderCount2 = Convert.ToInt32(leaderItems[1].Split('x')[1]);
        }
        // leaderParts[1] must read name@field_prefix_id_state. Missing parts throw
        // IndexOutOfRangeException, and a non-numeric id throws FormatException.
        string[] leaderButton = leaderParts[1].Split('@');
        string guildName = leaderButton[0];
        leaderButton = leaderButton[1].Split(separator);
        huizhangBtnPreStr = leaderButton[1];
        huizhangbtnId = Convert.ToInt32(leaderButton[2]);
        string leaderClaimState = leaderButton[3];

        int memberItemId1 = Convert.ToInt32(RightParam.Split(';')[1].Split('#')[0].Split('_')[0].Split('x')[0]);
        int memberCount1 = Convert.ToInt32(RightParam.Split(';')[1].Split('#')[0].Split('_')[0].Split('x')[1]);
        int memberItemId2 = 0;
        int memberCount2 = 0;
        // The second member item is optional. A missing '_' segment or a malformed count throws
        // inside the try and is caught, which leaves id -1 and count 0.
        try
        {
            memberItemId2 = Convert.ToInt32(RightParam.Split(';')[1].Split('#')[0].Split('_')[1].Split('x')[0]);
            memberCount2 = Convert.ToInt32(RightParam.Split(';')[1].Split('#')[0].Split('_')[1].Split('x')[1]);
        }
        catch
        {
            memberItemId2 = -1;
        }
        chengyuanBtnPreStr = RightParam.Split(';')[1].Split('#')[1].Split('_')[1];
        chengyuanbtnId = Convert.ToInt32(RightParam.Split(';')[1].Split('#')[1].Split('_')[2]);
        string memberClaimState = RightParam.Split(';')[1].Split('#')[1].Split('_')[3];
        hczb_guildName.text = guildName;
        // Icons load through coroutines that may retry. The second slots load only when their id
        // is positive.
        StartCoroutine(Hczb_LoadIcon(hczb_equpItem1, leaderItemId1));
        if (leaderItemId2 > 0)
        {
            StartCoroutine(Hczb_LoadIcon(hczb_equpItem2, leaderItemId2));
        }
        StartCoroutine(Hczb_LoadIcon(hczb_equpItem3, memberItemId1));
        if (memberItemId2 > 0)
        {
            StartCoroutine(Hczb_LoadIcon(hczb_equpItem4, memberItemId2));
        }
        // Counts show only when above 1: "101x2" shows "2", while "102x1" shows an empty label.
        if (leaderCount1 > 1)
        {
            hczb_num1.text = leaderCount1.ToString();
        }
        else
        {
            hczb_num1.text = string.Empty;
        }
        if (leaderItemId2 > 0)
        {
            if (leaderCount2 > 1)
            {
                hczb_num2.text = leaderCount2.ToString();
            }
            else
            {
                hczb_num2.text = string.Empty;
            }
        }
        else
        {
            hczb_num2.text = string.Empty;
        }
        if (memberItemId1 > 1)
        {
            hczb_num3.text = memberCount1.ToString();
        }
        else
        {
            hczb_num3.text = string.Empty;
        }
        // When there is no second member item, slot 4 is hidden and its count cleared. Otherwise
        // hczb_num4 is left as it was.
        if (memberItemId2 <= 0)
        {
            hczb_equpItem4.gameObject.SetActive(false);
            hczb_num4.text = string.Empty;
        }
        // Claim state letters: E shows the button with the lvanniu sprite, D shows it with the
        // huianniu sprite, O hides the button and shows the claimed marker, and anything else
        // hides both. SetOnLineDate uses the same mapping.
        switch (leaderClaimState)
        {
            case "E":
                hczb_yilingqu1.gameObject.SetActive(false);
                hczb_linqqu1Btn.spriteName = "lvanniu";
                hczb_linqqu1Btn.gameObject.SetActive(true);
                break;
            case "D":
                hczb_yilingqu1.gameObject.SetActive(false);
                hczb_linqqu1Btn.spriteName = "huianniu";
                hczb_linqqu1Btn.gameObject.SetActive(true);
                break;
            case "O":
                hczb_yilingqu1.gameObject.SetActive(true);
                hczb_linqqu1Btn.gameObject.SetActive(false);
                break;
            default:
                hczb_yilingqu1.gameObject.SetActive(false);
                hczb_linqqu1Btn.gameObject.SetActive(false);
                break;
        }
        switch (memberClaimState)
        {
            case "E":
                hczb_yilingqu2.gameObject.SetActive(false);
                hczb_linqqu2Btn.spriteName = "lvanniu";
                hczb_linqqu2Btn.gameObject.SetActive(true);
                break;
            case "D":
                hczb_yilingqu2.gameObject.SetActive(false);
                hczb_linqqu2Btn.spriteName = "huianniu";
                hczb_linqqu2Btn.gameObject.SetActive(true);
                break;
            case "O":
                hczb_yilingqu2.gameObject.SetActive(true);
                hczb_linqqu2Btn.gameObject.SetActive(false);
                break;
            default:
                hczb_yilingqu2.gameObject.SetActive(false);
                hczb_linqqu2Btn.gameObject.SetActive(false);
                break;
        }
    }

    //在线有礼
    private void SetOnLineDate()
    {
        // Needs at least two ';' segments, each of the form IDxNum#time_event_key_state. For
        // example, "5001x10#30_evA_1203_E" gives the time label "30", event evA, key 1203 and
        // state E. With fewer segments the pane stays as ClearParam left it, and a third segment
        // is ignored.
        if (RightParam.Contains(";") && RightParam.Split(';').Length > 1)
        {
            var param1 = RightParam.Split(';')[0];
            var param2 = RightParam.Split(';')[1];
            OnLineTime1.text = param1.Split('#')[1].Split('_')[0];
            OnLineTime2.text = param2.Split('#')[1].Split('_')[0];

            OnLineButton1 = param1.Split('#')[1].Split('_')[1];
            OnLineButton2 = param2.Split('#')[1].Split('_')[1];
            OnLineButtonMSG1 = param1.Split('#')[1].Split('_')[2];
            OnLineButtonMSG2 = param2.Split('#')[1].Split('_')[2];
            switch (param1.Split('#')[1].Split('_')[3])
            {
                case "E":
                    OnLineButtonBG1.transform.parent.gameObject.SetActive(true);
                    OnLineButtonBG1.spriteName = "lvanniu";
                    OnLineYLQ1.SetActive(false);
                    break;
                case "D":
                    OnLineButtonBG1.transform.parent.gameObject.SetActive(true);
                    OnLineButtonBG1.spriteName = "huianniu";
                    OnLineYLQ1.SetActive(false);
                    break;
                case "O":
                    OnLineButtonBG1.transform.parent.gameObject.SetActive(false);
                    OnLineYLQ1.SetActive(true);
                    break;
                default:
                    OnLineButtonBG1.transform.parent.gameObject.SetActive(false);
                    OnLineYLQ1.SetActive(false);
                    break;
            }
            switch (param2.Split('#')[1].Split('_')[3])
            {
                case "E":
                    OnLineButtonBG2.transform.parent.gameObject.SetActive(true);
                    OnLineButtonBG2.spriteName = "lvanniu";
                    OnLineYLQ2.SetActive(false);
                    break;
                case "D":
                    OnLineButtonBG2.transform.parent.gameObject.SetActive(true);
                    OnLineButtonBG2.spriteName = "huianniu";
                    OnLineYLQ2.SetActive(false);
                    break;
                case "O":
                    OnLineButtonBG2.transform.parent.gameObject.SetActive(false);
                    OnLineYLQ2.SetActive(true);
                    break;
                default:
                    OnLineButtonBG2.transform.parent.gameObject.SetActive(false);
                    OnLineYLQ2.SetActive(false);
                    break;
            }
            // Setting the atlas is what lets Update animate the selection effect. ClearParam sets
            // it back to null.
            SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;//选中的
            // Creates exactly two reward items. Each is parented beside its claim marker and
            // placed at that parent's origin.
            for (int i = 0; i < 2; i++)
            {
                var newItem = Instantiate(ItemPrefab) as GameObject;
                int id = 0;
                int num = 0;
                if (i == 0)
                {
                    // Underscores are stripped and TryParse is used, so a bad id or count becomes
                    // 0 instead of throwing. An id of 0 makes Selected_Click ignore the item.
                    int.TryParse(param1.Split('#')[0].Split('x')[0].Replace("_", string.Empty), out id); 
                    int.TryParse(param1.Split('#')[0].Split('x')[1].Replace("_", string.Empty), out num);
                    newItem.transform.parent = OnLineYLQ1.transform.parent;
                }
                else if (i == 1)
                {
                    int.TryParse(param2.Split('#')[0].Split('x')[0].Replace("_", string.Empty), out id);
                    int.TryParse(param2.Split('#')[0].Split('x')[1].Replace("_", string.Empty), out num); 
                    newItem.transform.parent = OnLineYLQ2.transform.parent;
                }
                newItem.name = "4_" + id;
                newItem.transform.localScale = Vector3.one;
                newItem.transform.localPosition = Vector3.zero;
                var mbutton = newItem.GetComponent<SevenDayItem>();
                Items.Add(mbutton);
                mbutton.init(this.gameObject, int.MaxValue);
                mbutton.TypeID = id;
                mbutton.Num.text = Global.GetShortNum(num);
                // The icon arrives later through GetItemTexture and LoadDone. The count text is
                // set at once.
                StartCoroutine(GetItemTexture(mbutton));
            }
        }
    }
    //拖拽任务
    private void SetDragDate()
    {
        // Creates one row per non-empty ';' segment, placed 130 units apart by segment index, so
        // empty segments leave gaps: "a;;b" puts a at y 0 and b at y -260. Each row parses its own
        // segment in SetData.
        var paramArray = RightParam.Split(';');
        for (int i = 0; i < paramArray.Length; i++)
        {
            if (string.IsNullOrEmpty(paramArray[i]))
            { continue; }
            var newDrag = Instantiate(DragPrefab) as GameObject;
            newDrag.transform.parent = DragPanel.transform;
            newDrag.transform.localScale = Vector3.one;
            newDrag.transform.localPosition = new Vector3(0, i * -130);
            var mDrag = newDrag.GetComponent<KaiFuDragObj>();
            AllDrags.Add(mDrag);
            mDrag.mType = mTypeState;
            mDrag.SetData(paramArray[i]);
        }
    }
    //返回信息  要刷新数字or隐藏
    private void RefreshDate(string msg)
    {
        // Reply form is "event_key?...", for example "evA_1203?x". Branches are tried in order:
        // first online button, leader hczb button, member hczb button, second online button, then
        // drag rows. Only the first match acts, and a matched key must be numeric or
        // Convert.ToInt32 throws.
        if (msg.Contains("?"))
        {
            msg = msg.Split('?')[0];
            var Event = msg.Split('_')[0];
            var key = msg.Split('_')[1];
            if (Event == OnLineButton1 && key == OnLineButtonMSG1)
            {
                OnLineButtonBG1.transform.parent.gameObject.SetActive(false);
                OnLineYLQ1.SetActive(true);
                // The matching left button is found by rounding the key down to a hundred: 1203 /
                // 100 * 100 = 1200, so the button keyed "1200" refreshes its count. If no button
                // has that key, nothing is refreshed.
                int sumkey1 = Convert.ToInt32(key);
                sumkey1 = sumkey1 / 100 * 100;
                if (AllButtons.ContainsKey(sumkey1.ToString()))
                {
                    AllButtons[sumkey1.ToString()].RefreshNum();
                }
            }
            else if (Event == huizhangBtnPreStr && key == huizhangbtnId.ToString())
            {
                hczb_yilingqu1.gameObject.SetActive(true);
                hczb_linqqu1Btn.gameObject.SetActive(false);
                int sumkey1 = Convert.ToInt32(key);
                sumkey1 = sumkey1 / 100 * 100;
                if (AllButtons.ContainsKey(sumkey1.ToString()))
                {
                    AllButtons[sumkey1.ToString()].RefreshNum();
                }
            }
            else if (Event == chengyuanBtnPreStr && key == chengyuanbtnId.ToString())
            {
                hczb_yilingqu2.gameObject.SetActive(true);
                hczb_linqqu2Btn.gameObject.SetActive(false);
                int sumkey1 = Convert.ToInt32(key);
                sumkey1 = sumkey1 / 100 * 100;
                if (AllButtons.ContainsKey(sumkey1.ToString()))
                {
                    AllButtons[sumkey1.ToString()].RefreshNum();
                }
            }
            else if (Event == OnLineButton2 && key == OnLineButtonMSG2)
            {
                OnLineButtonBG2.transform.parent.gameObject.SetActive(false);
                OnLineYLQ2.SetActive(true);
                int sumkey2 = Convert.ToInt32(key);
                sumkey2 = sumkey2 / 100 * 100;
                if (AllButtons.ContainsKey(sumkey2.ToString()))
                {
                    AllButtons[sumkey2.ToString()].RefreshNum();
                }
            }
            else
            {
                for (int i = 0; i < AllDrags.Count; i++)
                {
                    // Only the first row whose ButtonEvent and ButtonMSG both match is affected.
                    // It is hidden, not destroyed, and stays in AllDrags until ClearParam. ReGrid,
                    // invoked by name 0.1 seconds later, lays the grid out again.
                    if (AllDrags[i].ButtonEvent == Event && AllDrags[i].ButtonMSG == key)
                    {
                        AllDrags[i].gameObject.SetActive(false);
                        Invoke("ReGrid", 0.1f);
                        int sumkey3 = Convert.ToInt32(key);
                        sumkey3 = sumkey3 / 100 * 100;
                        if (AllButtons.ContainsKey(sumkey3.ToString()))
                        {
                            AllButtons[sumkey3.ToString()].RefreshNum();
                        }
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Waits waitCount seconds and does nothing if the item has been destroyed. A missing
    /// description is requested and the check retried every 0.5 seconds with no limit. Otherwise it
    /// sets up the quality effect and starts the icon download that LoadDone finishes.
    /// </summary>
    private IEnumerator GetItemTexture(SevenDayItem Item, float waitCount = 0f)
    {
        yield return new WaitForSeconds(waitCount);

        if (Item != null)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                if (!Global.mInterClient.mItemDesp2.ContainsKey(Item.TypeID))
                {
                    Global.mInterClient.GetItemDesp(Item.TypeID, string.Empty);
                    StartCoroutine(GetItemTexture(Item, 0.5f));
                    yield break;
                }
                string text = ToolsID2String.tran(Global.mInterClient.mItemDesp2[Item.TypeID].mIconID);
                Item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                Item.ItemEffect.spriteName = string.Empty;
                Item.OpenEffect = true;
                Item.StartLoading = true;
                // Unity's integer Random.Range excludes the upper bound, so the effect id is 0 to
                // 3.
                Item.mEffectID = UnityEngine.Random.Range(0, 4);
                int mQuality = Global.mInterClient.mItemDesp2[Item.TypeID].mQuality;
                // An empty effect color string turns the effect off for this item.
                Item.EffectColor = EquipUtil.GetEffectColor(mQuality, ItemUtil.GetMainCharacterItem(Item.Pos));
                if (Item.EffectColor.Equals(string.Empty))
                {
                    Item.OpenEffect = false;
                }
                // The download path is built from the string that ToolsID2String.tran gives for
                // the item's icon ID.
                string newpath = "data/i/" + text + ".png";
                LoadParam lp = new LoadParam();
                lp.IconID = text;
                lp.ItemTex = Item.ItemTex;
                Global.netload.LoadData(newpath, LoadDone, lp, false);
                yield break;
            }
        }
    }
    private void LoadDone(object retValue, object param)
    {
        // Null data or an undecodable texture leaves ItemTex unchanged.
        byte[] array = (byte[])retValue;
        LoadParam lp = (LoadParam)param;
        if (array != null)
        {
            Texture2D texture2D = Global.byte2texture(array);
            if (texture2D != null)
            {
                // A cached material for this icon is reused and the newly decoded texture is
                // dropped. Because the material is shared, changing it affects every item with
                // that icon.
                if (ItemMat.ContainsKey(lp.IconID))
                {
                    lp.ItemTex.material = ItemMat[lp.IconID];
                }
                else
                {
                    Material m = new Material(Item_Shader);
                    m.mainTexture = texture2D;
                    lp.ItemTex.material = m;
                    ItemMat[lp.IconID] = m;
                }
                texture2D = null;
            }
            array = null;
        }
    }
    private void Selected_Click(GameObject obj)
    {
        // Ignores objects without a SevenDayItem or with TypeID 0. Otherwise it opens the item tip
        // and moves SelectedEffect into the clicked item's parent with the same scale and local
        // position, so the effect overlays it.
        var mSevenDayItem = obj.GetComponent<SevenDayItem>();
        if (mSevenDayItem != null && mSevenDayItem.TypeID != 0)
        {
            _UIMsgReceive.itemTipPanel.Init(null, mSevenDayItem.TypeID, string.Empty, true, true, -1);
            _UIMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;
            SelectedEffect.gameObject.transform.parent = obj.transform.parent;
            SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
            SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
            SelectedEffect.gameObject.SetActive(true);
        }
    }
    //领取按钮
    public void OnLineLingQu1()
    {
        // Sends the event and key saved by SetOnLineDate. They are empty strings after ClearParam
        // until an online layout is parsed again.
        Global.mInterClient.IconTalk(OnLineButton1, string.Empty, OnLineButtonMSG1);
    }
    public void OnLineLingQu2()
    {
        Global.mInterClient.IconTalk(OnLineButton2, string.Empty, OnLineButtonMSG2);
    }

    #endregion
    private void ClearButtons()
    {
        // The dictionary is cleared at once, but Unity destroys the old button objects only at the
        // end of the frame. Buttons that GetButtonParam creates in the same call therefore coexist
        // with the old ones until then. The child named "0_Kuang" is kept.
        AllButtons.Clear();
        foreach (Transform g in ButtonTran)
        {
            if (g.name != "0_Kuang")
            {
                Destroy(g.gameObject);
            }
        }
    }

    private void ClearParam()
    {
        // Resets the online widgets and saved claim strings, destroys reward items and drag rows,
        // and scrolls back to the top. The hczb widgets, the hczb claim fields and ItemMat are
        // left untouched.
        OnLineTime2.text = OnLineTime1.text = string.Empty;
        SelectedEffect.atlas = null;
        OnLineYLQ1.SetActive(false);
        OnLineYLQ2.SetActive(false);
        OnLineButtonBG1.transform.parent.gameObject.SetActive(false);
        OnLineButtonBG2.transform.parent.gameObject.SetActive(false);
        OnLineButton2 = OnLineButton1 = OnLineButtonMSG1 = OnLineButtonMSG2 = string.Empty;
        for (int i = 0; i < Items.Count; i++)
        {
            Destroy(Items[i].gameObject);
        }
        Items.Clear();
        for (int n = 0; n < AllDrags.Count; n++)
        {
            Destroy(AllDrags[n].gameObject);
        }
        AllDrags.Clear();
        mScrollBar.value = 0f;
    }


    private void SetLeftBG()
    {
        // Places the left frame at a fixed position and size.
        LeftButtonKuang.transform.localPosition = new Vector3(-95f, 58f, 0f);
        LeftButtonKuang.width = 189;
        LeftButtonKuang.height = 610;
    }

    public void PlaySound()
    {
        // Public hook that forwards to Global.OpenCloseSound.
        Global.OpenCloseSound();
    }
}
