/*
 * Shows a paged leaderboard for one of six chart types, plus a panel for acting on a chosen entry.
 * A tab click sets ShowStat, clears the grid and requests page 0. The reply arrives through
 * SetData, which defers to setrealData to add up to ten rows per page. After a full page, Update
 * asks for the next page once the scroll bar reaches the bottom. Replies whose chart type differs
 * from ShowStat, or which repeat the last page, are dropped. Picking a name stores rankingName,
 * which the chat, inspect and friend actions reuse.
 */
using UnityEngine;
using System.Collections.Generic;
using InterMsg;
using System;

public class Ranking : CustomBehavior
{
	/// <summary>
	/// Chart type codes sent to GetChartInfo and compared with each reply's DDType; ChangeTopBg
	/// also uses them to pick the highlighted tab and header.
	/// </summary>
	public const int QUN_YING_RANK  = 100;
	public const int ZHAN_SHEN_RANK = 101;
	public const int FA_SHEN_RANK   = 102;
	public const int DAO_ZUN_RANK   = 103;
	public const int TONG_TIAN_TA_RANK = 109;
	public const int POWER_RANK     = 106;

    /// <summary>
    /// Chart currently on screen; setrealData discards replies of any other type.
    /// </summary>
    private int ShowStat = POWER_RANK;
    /// <summary>
    /// Last page that arrived full (ten rows), or -1 when the grid is empty; used to drop a
    /// repeated page.
    /// </summary>
    private int curpage = -1;
    /// <summary>
    /// Page and type of the latest reply; Update requests page + 1 of this type.
    /// </summary>
    private int  page;
    private int  type;
    private float LoadingTime = 0;//菊花旋转的计时器
    public GameObject rankPref;
    public GameObject rankItem;
    public GameObject DUQUZHONG;
    public GameObject OperatePanel;
	public RankingScroll _RankingScroll;
    public UISprite QYButtonBG;
    public UISprite ZSButtonBG;
    public UISprite FSButtonBG;
    public UISprite DZButtonBG;
    public UISprite FHButtonBG;
    public UISprite ZLButtonBG;
    /// <summary>
    /// Paging gate: Update clears it when it sends a next-page request, and only a full page sets
    /// it again, so each full page allows one further request.
    /// </summary>
    private bool CouldSentMsg = true;

    /// <summary>
    /// Latest chart payload from SetData, a list of row dictionaries that setrealData reads.
    /// </summary>
    private object     mDate;
    /// <summary>
    /// Name of the entry picked in RankingName_Click; it stays null until a name is picked, and the
    /// action buttons check for that.
    /// </summary>
    private string rankingName;

    public UILabel  MyPoint;
    public UIGrid   grid;
    public UILabel tips;

	public GameObject   character;
	private CharacterShow cShow;
	/// <summary>
	/// Current clone of the character template; InitCShow destroys it and makes a new one.
	/// </summary>
	private GameObject ch = null;
	private DrawMount draw;

    void Start()
    {
        DUQUZHONG.SetActive(false);
    }

    void Update()
    {
        // A scroll value of 0.99 or more means the list is at its end; page 2 just received leads
        // to a request for page 3.
        if (_RankingScroll.GetComponent<UIScrollBar>().value >= 0.99f && CouldSentMsg)
        {
            CouldSentMsg = false;
            Global.mInterClient.GetChartInfo(type, page + 1);
        }
    }

    protected void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step length, so whenever that step is
        // 0.01 s or more, DUQUZHONG turns 8 degrees about z on every step.
        LoadingTime += Time.deltaTime;
        if (LoadingTime >= 0.01f)
        {
            LoadingTime = 0;
            DUQUZHONG.transform.Rotate(new Vector3(0, 0, -8));
        }
    }

    public override void Requestor(FullShieldWindowMsg menu)
    {
        // Opening the window starts on POWER_RANK page 0, which matches ShowStat's initial value.
        Global.mInterClient.GetChartInfo(POWER_RANK, 0);
    }

    public void SetData(object data) 
    {
        mDate = data;
        // The rows are built by setrealData after a 0.01 s Invoke, which reads whatever mDate
        // holds at that time.
        Invoke("setrealData",0.01f);    
    }

    void OnEnable()
    {
        // CHARACTER_RANK_INFO messages reach UpdatePlayerShow by name only while the panel is
        // enabled; OnDisable removes the same registration.
        Global.uiMsgReceive.RegisterInter2UIFun((Int32)InterSource.MsgType.CHARACTER_RANK_INFO, gameObject, "UpdatePlayerShow");
    }

    void OnDisable()
    {
        Global.uiMsgReceive.UnRegisterInter2UIFun((Int32)InterSource.MsgType.CHARACTER_RANK_INFO, gameObject, "UpdatePlayerShow");
    }

    public void UpdatePlayerShow(InterSource.Msgparam msg)
    {
        Dictionary<object, object> dic = msg.param as Dictionary<object, object>;
        if (dic != null)
        {
            // player_id must hold a boxed uint; unboxing any other type throws.
            uint playerId = (uint)dic["player_id"];
            SetPlayerEquip(playerId);
        }
    }

    void SetPlayerEquip(uint id)
    {
        // Looks the player up by id and loads it into a freshly made character clone.
        InterGhost character = OtherAttribute.GetPlayer(id);
        InitCShow();
        cShow.LoadCharacter(character);
    }

    private void InitCShow()
    {
        // Destroys the previous clone, so only one model sits under this panel. After reparenting,
        // the new clone copies the template's local scale and position, because Instantiate placed
        // it at world (1,1,1).
        GameObject.Destroy(ch);
        Transform t = character.transform;
        ch = GameObject.Instantiate(character, Vector3.one, Quaternion.identity) as GameObject;
        ch.transform.parent = this.transform;
        ch.transform.localScale = t.localScale;
        ch.transform.localPosition = t.localPosition;
        ch.gameObject.SetActive(true);
        // cShow and draw always refer to the current clone; UpdateInner passes draw on through
        // InnerResource.
        cShow = ch.GetComponent<CharacterShow>();
        draw = ch.GetComponent<DrawMount>();
    }

    void setrealData()
    {
        // A null payload only hides DUQUZHONG.
        if (mDate != null)
        {
            List<Dictionary<object, object>> rankingData = (List<Dictionary<object,object>>)mDate;
            // Resets page and type before reading. With an empty list they stay -1 and 0, and no
            // rows are cleared or added.
            page = -1;
            type = 0;
            if (rankingData.Count > 0)
            {
                type = (int)rankingData[0]["DDType"];

                // A reply for another chart, such as a late POWER_RANK page that arrives after a
                // tab switch, empties the grid and is discarded.
                if (type != this.ShowStat)
                {
                    clearData();
                    return;
                }
                else
                {
                    page = (int)rankingData[0]["DDPage"];
                    // The same page again is ignored. Page 0, or a page earlier than curpage,
                    // starts the list over; a later page is appended below the existing rows.
                    if (page == curpage)
                    {
                        return;
                    }
                    if (page == 0 || page < curpage)
                    {
                        clearData();
                    }
                }
            }
            // An mChartMyRank of 0 means the player has no rank and is shown as fixed text.
            if (Global.mInterClient.mChartMyRank != 0)
            {
                MyPoint.text = Global.mInterClient.mChartMyRank.ToString();
            }
            else
            {
                MyPoint.text = "未上榜";
            }
            for (int i = 0; i < rankingData.Count; i++)
            {
                GameObject targetItem = UnityEngine.Object.Instantiate(rankPref) as GameObject;
                RankData rkData = targetItem.GetComponent<RankData>();
                // The absolute rank is page * 10 + i + 1, which assumes ten rows per page: page 2,
                // row 4 gives rank 25. The row object is named rank_name.
                targetItem.name = (page*10+i+1) + "_" + (string)rankingData[i]["DDName"];
				rkData.init(gameObject);
                string reborn;
                // Ranks 1 to 3 show the no1 to no3 sprite in place of the number label; rank 4 and
                // below show the rankOrder text.
                switch (page * 10 + i + 1)
                {
                    case 1:
                        rkData.Num.spriteName = "no1";
                        break;
                    case 2:
                        rkData.Num.spriteName = "no2";
                        break;
                    case 3:
                        rkData.Num.spriteName = "no3";
                        break;
                }
                if (page * 10 + i + 1 < 4)
                {
                    rkData.rankOrder.gameObject.SetActive(false);
                    rkData.Num.gameObject.SetActive(true);
                }
                else
                {
                    rkData.rankOrder.gameObject.SetActive(true);
                    rkData.Num.gameObject.SetActive(false);
                }
                rkData.rankOrder.text = (page * 10 + i + 1).ToString();
                rkData.playerName.text = (string)rankingData[i]["DDName"];
                int job = (int)rankingData[i]["DDJob"];
                // DDJob values 100, 101 and 102 set a class label and colour; any other value
                // leaves the prefab's defaults.
                switch (job)
                {
                    case 100:
                        rkData.playerClasses.color = new Color(1f, 0f, 0f);
                        rkData.playerClasses.text = "战士";
                        break;
                    case 101:
                        rkData.playerClasses.color = new Color(99f / 255f, 202f / 255f, 247f / 255f, 1f); ;
                        rkData.playerClasses.text = "法师";
                        break;
                    case 102:
                        rkData.playerClasses.color = new Color(0xF7 / 255f, 0xBE / 255f, 0x00, 1);
                        rkData.playerClasses.text = "道士";
                        break;
                }
                reborn = string.Empty;
                // Of the six chart codes, only QUN_YING_RANK passes this test, so the reborn
                // suffix appears only on that chart, and only when DDRebornLevel is non-zero.
                if (this.ShowStat != TONG_TIAN_TA_RANK && this.ShowStat != POWER_RANK
                        && this.ShowStat != ZHAN_SHEN_RANK
                        && this.ShowStat != FA_SHEN_RANK
                        && this.ShowStat != DAO_ZUN_RANK && (int)rankingData[i]["DDRebornLevel"] != 0)
                {
                    reborn = " [f1cc00][" + (int)rankingData[i]["DDRebornLevel"] + "转][-]";
                }
                // The value column shows DDParam plus any reborn suffix; the header set in
                // ChangeTopBg names what it is for each chart.
                rkData.level.text = ((int)rankingData[i]["DDParam"]).ToString() + reborn;
                targetItem.transform.parent = grid.transform;
                targetItem.transform.localScale = Vector3.one;
                grid.Reposition();

				// Only row 0 of page 0 is selected and clicked, so a freshly loaded chart opens
				// its first entry.
				ClickFirstItem (page, i, rkData);
            }
            // Only a full page of ten rows records curpage and re-arms paging; a shorter page
            // leaves curpage and CouldSentMsg as they were.
            if (rankingData.Count == 10)
            {
                curpage = page;
                CouldSentMsg = true;
            }
          }
        if (DUQUZHONG.activeSelf)
        {
            DUQUZHONG.SetActive(false);
        }
    }

	static void ClickFirstItem(int page, int i, RankData rkdata)
	{
		if (page == 0 && i == 0)
		{
			rkdata.Select();
			rkdata.OnClick();
		}
	}

    public void clearData()
    {
        // Destroys every row object and forgets the payload. Setting curpage to -1 lets the next
        // page 0 pass the duplicate check.
        foreach (Transform child in grid.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        mDate = null;
        curpage = -1;
    }



    /// <summary>
    /// Each tab handler returns early if its chart is already shown. Otherwise ShowStat changes
    /// first, so older replies fail the type check. Then the tabs and header update, the rows
    /// clear, DUQUZHONG shows and page 0 is requested.
    /// </summary>
    public void QunYingClick()
    {
        if (ShowStat == QUN_YING_RANK) return;
        ShowStat = QUN_YING_RANK;
        ChangeTopBg();
        clearData();
        DUQUZHONG.SetActive(true);
        Global.mInterClient.GetChartInfo(QUN_YING_RANK, 0);
    }
    public void ZhanShenClick()
    {
        if (ShowStat == ZHAN_SHEN_RANK) return;
        ShowStat = ZHAN_SHEN_RANK;
        ChangeTopBg();
        clearData();
        DUQUZHONG.SetActive(true);
        Global.mInterClient.GetChartInfo(ZHAN_SHEN_RANK, 0);
    }
    public void FaShenClick()
    {
        if (ShowStat == FA_SHEN_RANK) return;
        ShowStat = FA_SHEN_RANK;
        ChangeTopBg();
        clearData();
        DUQUZHONG.SetActive(true);
        Global.mInterClient.GetChartInfo(FA_SHEN_RANK, 0);
    }
    public void DaoZunClick()
    {
        if (ShowStat == DAO_ZUN_RANK) return;
        ShowStat = DAO_ZUN_RANK;
        ChangeTopBg();
        clearData();
        DUQUZHONG.SetActive(true);
        Global.mInterClient.GetChartInfo(DAO_ZUN_RANK, 0);
    }
    public void TongTianTaClick()
    {
        if (ShowStat == TONG_TIAN_TA_RANK) return;
        ShowStat = TONG_TIAN_TA_RANK;
        ChangeTopBg();
        clearData();
        DUQUZHONG.SetActive(true);
        Global.mInterClient.GetChartInfo(TONG_TIAN_TA_RANK, 0);
    }
    public void PowerClick()
    {
        if (ShowStat == POWER_RANK) return;
        ShowStat = POWER_RANK;
        ChangeTopBg();
        clearData();
        DUQUZHONG.SetActive(true);
        Global.mInterClient.GetChartInfo(POWER_RANK, 0);
    }
    private void RankingName_Click(Getnameandpos dorank)
    {
        // Picking your own name shows an alert and hides OperatePanel instead of opening it.
        if (dorank.name == Global.mInterClient.mMainCharacter.mName)
        {
            Global.Alert("无法对自己进行操作");
            OperatePanel.SetActive(false);
            return;
        }
        OperatePanel.SetActive(true);
        rankingName = dorank.name;
        LoadInner();
    }

    /// <summary>
    /// Requests the appearance of the player named in rankingName.
    /// </summary>
    void LoadInner()
    {
        Global.mInterClient.GetChartPlayerFacade(rankingName);
    }

    void UpdateInner(object param)
    {
        // Every appearance reply gets a new clone. Each key read below must be present, or the
        // indexer throws.
        InitCShow();
        Dictionary<string, int> dict = param as Dictionary<string,int>;
        InnerResource innerResource = new InnerResource();

        innerResource.clothID     = dict["cloth"];
        innerResource.wingID      = dict["wing"];
        innerResource.weaponID    = dict["weapon"];
        innerResource.hatID       = dict["helmet"];
        innerResource.jobID       = dict["addparam1"];
        innerResource.genderID    = dict["addparam2"];
        innerResource.draw        = draw;

        cShow.LoadInner(innerResource);
    }

	public void Select(GameObject go)
	{
		// Forwards the clicked row to the Select handler on the grid object through SendMessage.
		grid.SendMessage("Select", go);
	}

    /// <summary>
    /// PrivateChat, CheckEquip and AddFriend do nothing until a name has been picked in
    /// RankingName_Click.
    /// </summary>
    public void PrivateChat()
    {
        if (rankingName == null)
        {
            return;
        }
        OtherCharacterOption.Whisper(rankingName);
    }

    /// <summary>
    /// Wraps type, param and direction (default -1) in a Msgparam and sends it to the uiToui
    /// handler on Global.mUIReceive, the same route CheckPlayer and AddFriend use.
    /// </summary>
    void SendMessageToUI(int type, object param, int direction = -1)
    {
        InterSource.Msgparam winparam = new InterSource.Msgparam();
        winparam.msgType = type;
        winparam.param = param;
        winparam.msgDirection = direction;
        Global.mUIReceive.SendMessage("uiToui", winparam);
    }

    public void CheckEquip()
    {
        if (rankingName == null)
        {
            return;
        }
        CheckPlayer(rankingName);
    }

    public static void CheckPlayer(string name, InterSource.Msgparam rollback = null)
    {
        // Asks the UI to open a FullShieldWindowMsg window for name. Any rollback, such as one
        // built by MsgBackPanel, travels on the menu as messageRollBack.
        InterSource.Msgparam m = new InterSource.Msgparam();
        m.msgType = (int)InterSource.MsgType.UPDATE_UI_STATUS;
        m.msgDirection = (int)InterSource.Direction.DOWN;
        FullShieldWindowMsg menu = new FullShieldWindowMsg("角色信息", "属性", name);
        menu.messageRollBack = rollback;
        m.param = menu;
        Global.mUIReceive.SendMessage("uiToui", m);
    }

    public static InterSource.Msgparam MsgBackPanel(string name)
    {
        // Builds an UPDATE_UI_STATUS DOWN message that names only the panel, with null in the
        // other two menu arguments, for use as a rollback.
        FullShieldWindowMsg backmenu = new FullShieldWindowMsg(name, null, null);
        return new InterSource.Msgparam((int)InterSource.MsgType.UPDATE_UI_STATUS, (int)InterSource.Direction.DOWN, backmenu);
    }

    public void AddFriend()
    {
        if (rankingName == null)
        {
            return;
        }
        AddFriend(rankingName);
    }

	public void PlaySound()
	{
		Global.OpenCloseSound();
	}

    public static void AddFriend(string name)
    {
        // Sends name as an INTER_NETWORK_REQUEST; this method sets no direction.
        InterSource.Msgparam m = new InterSource.Msgparam();
        m.msgType = (int)InterSource.MsgType.INTER_NETWORK_REQUEST;
        m.param = name;
        Global.mUIReceive.SendMessage("uiToui", m);
    }


    #region 排行榜切换UI背景方法
    /// <summary>
    /// The list order fixes the indices that ChangeTopBg passes: 0 is QY through 5 is ZL.
    /// </summary>
    private List<UISprite> AddBgSpritesToList()
    {
        List<UISprite> mBgList = new List<UISprite>();
        mBgList.Add(QYButtonBG);
        mBgList.Add(ZSButtonBG);
        mBgList.Add(FSButtonBG);
        mBgList.Add(DZButtonBG);
        mBgList.Add(FHButtonBG);
        mBgList.Add(ZLButtonBG);
        return mBgList;
    }

    /// <summary>
    /// Selects only the sprite at index and unselects all the others; an index outside the list
    /// unselects every sprite.
    /// </summary>
    private void SelectSprite(List<UISprite> bglist, int index)
    {
        for (int i = 0; i < bglist.Count; i++)
        {
            if (index == i)
            {
                Guild.SelectButtonSprite(bglist[i]);
            }
            else
            {
                Guild.UnSelectButtonSprite(bglist[i]);
            }
        }
    }

    private void ChangeTopBg()
    {
        List<UISprite> bgsprite = AddBgSpritesToList();
        // Resets the scroll bar to 0 on every tab change. Left at 0.99 or more, it would let
        // Update request another page whenever CouldSentMsg is set.
        _RankingScroll.ReSetBarValue();
        // Each chart code maps to a tab index and header text. The three class charts and
        // POWER_RANK share one header; an unknown code changes nothing.
        switch (ShowStat)
        {
            case QUN_YING_RANK:
                SelectSprite(bgsprite, 0);
                this.tips.text = "等级";
                break;
            case ZHAN_SHEN_RANK:
                SelectSprite(bgsprite, 1);
                this.tips.text = "战斗力";
                break;
            case FA_SHEN_RANK:
                SelectSprite(bgsprite, 2);
                this.tips.text = "战斗力";
                break;
            case DAO_ZUN_RANK:
                SelectSprite(bgsprite, 3);
                this.tips.text = "战斗力";
                break;
            case TONG_TIAN_TA_RANK:
                SelectSprite(bgsprite, 4);
                this.tips.text = "挑战层数";
                break;
            case POWER_RANK:
                SelectSprite(bgsprite, 5);
                this.tips.text = "战斗力";
                break;
            default:
                break;
        }
    }
    #endregion





    
}
