/*
 * Builds one scrollable reward list for five menu kinds and keeps its claim buttons in step with
 * server replies. Requestor stores the menu name in mType, sets the header sprite, asks the server
 * for that menu's data through IconTalk and fixes the panel layout. SetData later clears the old
 * rows and parses the reply with the parser mType selects. Each parser makes one Item copy per
 * entry under ListItem and records it in mObjList. ButtonSet hides the row a claim reply names and
 * lays the grid out again.
 */
using System;
using System.Collections.Generic;
using AF;
using Object = System.Object;
using InterMsg;
using UnityEngine;
public class SevenDay : CustomBehavior
{
	/********************************七日礼/七日充值********************/
	public string mType = string.Empty;


	/// <summary>
	/// Clipping panel whose offset and clip region SetDragPanel sets for each menu kind.
	/// </summary>
	public UIPanel DragPanel;
	/// <summary>
	/// Grid that lays out the rows; it is repositioned after every rebuild and every hidden row.
	/// </summary>
	public UIGrid mGrid;
	/// <summary>
	/// Parent of every instantiated row; ClearDate empties it before each rebuild.
	/// </summary>
	public GameObject ListItem;
	public GameObject Item;
	/// <summary>
	/// Rows created by the last SetData, in parse order; ButtonSet searches it, and an empty list
	/// after parsing triggers the all-claimed alert.
	/// </summary>
	public List<SevenDayObj> mObjList = new List<SevenDayObj>();

	/********************************累计豪礼********************/
	public GameObject mLeiJi;
	public UISprite TopFont;
	/// <summary>
	/// Shows the accumulated total divided by 10, and is set only for the "累充豪礼" menu.
	/// </summary>
	public UILabel mMoney;
	public UIScrollBar mScrollBar;

    void Start()
    {
        // Fixed thumb size for the scrollbar, set once when the component starts.
        mScrollBar.barSize = 0.15095f;
        mScrollBar.Velvovan_IsChange = true;
    }

    public override void Requestor(FullShieldWindowMsg menu)
    {
        // mType drives both the parser chosen in SetData and the lookup field used in ButtonSet,
        // so it must be set here before any reply arrives.
        mType = menu.menu;

        // Each case pairs a header sprite with the request key sent to the server; a menu name
        // with no case keeps the current sprite and sends no request, though the header is still
        // shown.
        switch (mType)
        {
            case "七日豪礼":
                TopFont.spriteName = "zi2";
                Global.mInterClient.IconTalk("qrhl", string.Empty, "100");
                break;
            case "等级礼包":
                TopFont.spriteName = "zi1";
                Global.mInterClient.IconTalk("djlb", string.Empty, "100");
                break;
            case "累充豪礼":
                TopFont.spriteName = "zi";
                Global.mInterClient.IconTalk("jfdh", string.Empty, "100");
                break;
            case "七日充值":
                TopFont.spriteName = "qizi";
                Global.mInterClient.IconTalk("qtcz", string.Empty, "100");
                break;
            case "在线奖励":
                TopFont.spriteName = "zaixianzi";
                Global.mInterClient.IconTalk("newcountdown", string.Empty, "100");
                break;
        }
        TopFont.gameObject.SetActive(true);
        TopFont.MakePixelPerfect();

        SetDragPanel();
    }
    public void SetData(object mmmsg)
    {
        // The payload is assumed to be a string; any other type makes the cast throw.
        string msg = (string)mmmsg;
        // Old rows are removed first, so each reply replaces the list rather than adding to it.
        ClearDate();

        // If mType matches no case, nothing is parsed, the list stays empty and the all-claimed
        // alert below fires.
        switch (mType)
        {
            case "七日豪礼":
                QiRiHaoLi(msg);
                break;
            case "等级礼包":
                DengJiLiBao(msg);
                break;
            case "累充豪礼":
                LeiChongHaoLi(msg);
                break;
            case "七日充值":
                QiRiChongZhi(msg);
                break;
            case "在线奖励":
                ZaiXianJiangLi(msg);
                break;
        }

        //大小返回默认，防止出现显示问题
        mGrid.animateSmoothly = false;
        // Repositioning without animation makes rows appear at their final places at once.
        mGrid.Reposition();

        if(mObjList.Count==0)
        {
            Global.Alert("所有奖励均已领取！");
        }
        
    }
    public void ButtonSet(object mmsg)
    {
        // Only the text before the first '?' is compared with the rows.
        string msg = (string)mmsg;
        switch(mType)
        {
            case "七日豪礼":
            case"等级礼包":
            case"七日充值":
                for(int i=0;i<mObjList.Count;i++)
                {
                    // Only the first matching row is hidden; later rows with the same value stay
                    // visible.
                    if(mObjList[i].mParam==msg.Split('?')[0])
                    {
                        mObjList[i].gameObject.SetActive(false);
                        break;
                    }
                }
                break;
            case"累充豪礼":
            case"在线奖励":
                for(int i=0;i<mObjList.Count;i++)
                {
                    // These two kinds are matched on BTMSG, the id parsed from the server entry,
                    // and not on mParam.
                    if(mObjList[i].BTMSG==msg.Split('?')[0])
                    {
                        mObjList[i].gameObject.SetActive(false);
                        break;
                    }
                }
                break;

        }
        // Smooth animation here lets the remaining rows slide into the gap left by the hidden one.
        mGrid.animateSmoothly=true;
        mGrid.Reposition();
        // Layout is reapplied so the clip region matches the current menu kind after the change.
        SetDragPanel();
    }
    #region==================七日豪礼==========
    private 
        void QiRiHaoLi(string mmsg)
    {
        // The part before '?' is "startDay;item#item#...", and the part after it starts with
        // "claimedIndex_flag" before any '|'.
        string[] msg = mmsg.Split('?');
        int day = 0;
        int.TryParse(msg[0].Split(';')[0], out day);
        string rewarditem = msg[0].Split(';')[1];

        int rewardedDay = -1;
        int EnpandNumToday = -1;

        // Both values stay -1 unless both fields are present, which leaves every row with index 0
        // or above getting a grey, disabled button.
        if (msg[1].Split('|','|')[0].Split('_')[0] != string.Empty && msg[1].Split('|','|')[0].Split('_')[1]!=string.Empty)
        {
            int.TryParse(msg[1].Split('|','|')[0].Split('_')[0], out rewardedDay);
            int.TryParse(msg[1].Split('|','|')[0].Split('_')[1], out EnpandNumToday);
        }


        string[] itemmsg = rewarditem.Split('#');


        for (int i = 0; i < itemmsg.Length; i++)
        {
            if (!string.IsNullOrEmpty(itemmsg[i]))
            {
                GameObject tempobj = GameObject.Instantiate(Item) as GameObject;
                tempobj.transform.parent = ListItem.transform;
                tempobj.transform.localScale = Vector3.one;
                tempobj.transform.localPosition = Vector3.zero;

                SevenDayObj obj = tempobj.GetComponent<SevenDayObj>();
                mObjList.Add(obj);
                obj.mType = mType;
                // Rows are numbered from the start day, so a start of 3 gives rows 3, 4 and 5 for
                // three items.
                obj.SetNeedParam(day + i);
                tempobj.name = (day + i).ToString();
                // Underscores become commas and each "x" becomes "*", so "a_bx2" reaches the row
                // as "a,b*2".
                obj.SetData(rewarditem.Split('#')[i].Replace("_", ",").Replace("x", "*"));
                obj.BTMSG = "1001";
                // Rows with an index below the claimed index keep the button exactly as the Item
                // template has it.
                if (i >= rewardedDay)
                {
                   
                    // Only the row at the claimed index, with a flag of exactly 1, gets a green,
                    // clickable button; later rows get a grey, disabled one.
                    if (i == rewardedDay && EnpandNumToday == 1)
                    {
                        obj.LQButtonBG.spriteName = "lvanniu";
                        obj.LQButton.GetComponent<Collider>().enabled = true;
                    }

                    else
                    {
                        obj.LQButtonBG.spriteName = "huianniu";
                        obj.LQButton.GetComponent<Collider>().enabled = false;
                    }
                       
                   
                       obj.LQButton.SetActive(true);
    
                }
            }
    	}
    }
    #endregion
    #region===================等级礼包===========
    private void DengJiLiBao(string msg)
    {
        // Each entry is "level_reborn;rewards;num", separated by '#'.
        string itemmsg = msg.Split('?')[0];
        string[] rewardItem = itemmsg.Split('#');
        for (int i = 0; i < rewardItem.Length; i++)
        {
            if (!string.IsNullOrEmpty(rewardItem[i]))
            {
                GameObject tempobj = GameObject.Instantiate(Item) as GameObject;
                tempobj.transform.parent = ListItem.transform;
                tempobj.transform.localScale = Vector3.one;
                tempobj.transform.localPosition = Vector3.zero;
                SevenDayObj obj = tempobj.GetComponent<SevenDayObj>();
                mObjList.Add(obj);
                obj.mType = mType;
                int level = 0;
                int.TryParse(rewardItem[i].Split(';')[0].Split('_')[0], out level);
                
 				int rebornLevel = 0;
				int.TryParse(rewardItem[i].Split(';')[0].Split('_')[1], out rebornLevel);
                // Reborn level and level are packed into one number, so level 50 at reborn 2 gives
                // 250.
                obj.SetNeedParam(rebornLevel * 100 + level);
                tempobj.name = (rebornLevel * 100 + level).ToString();
                // Unlike the other parsers, "x" is not replaced here, only underscores.
                obj.SetData(rewardItem[i].Split(';')[1].Replace("_", ","));


                int num = 0;
                int.TryParse(rewardItem[i].Split(';')[2], out num);
                // The button id is offset by 1000, so num 3 gives "1003".
                obj.BTMSG = (1000 + num).ToString();
                //转生等级满足
                if (Global.mInterClient.mMainCharacter.mRebornLevel > rebornLevel)
                {
                    obj.LQButtonBG.spriteName = "lvanniu";
                    obj.LQButton.GetComponent<Collider>().enabled = true;
                    obj.LQButton.SetActive(true);
                }
                else if (Global.mInterClient.mMainCharacter.mRebornLevel < rebornLevel)
                {
                    obj.LQButtonBG.spriteName = "huianniu";
                    obj.LQButton.GetComponent<Collider>().enabled = false;
                    obj.LQButton.SetActive(true);
                }
                else
                {
                    //转生等级一样 等级必须满足
                    if (Global.mInterClient.mMainCharacter.mLevel >= level)
                    {
                        obj.LQButtonBG.spriteName = "lvanniu";
                        obj.LQButton.GetComponent<Collider>().enabled = true;
                        obj.LQButton.SetActive(true);
                    }

                    else
                    {
                        obj.LQButtonBG.spriteName = "huianniu";
                        obj.LQButton.GetComponent<Collider>().enabled = false;
                        obj.LQButton.SetActive(true);
                    }
                }

            }
        }
    }

    #endregion
    #region===================累积豪礼=========
    private void LeiChongHaoLi(string msg)
    {
        //P_money_标识
        msg = msg.Split('?')[0];
        int tatol = -1;
        // The total is the first '_' field of the part before ':'; entries after ':' are separated
        // by '@'.
        int.TryParse(msg.Split(':')[0].Split('_')[0], out tatol);
        // Integer division drops the remainder, so a total of 1505 shows "150"; a failed parse
        // shows "0".
        mMoney.text = (tatol/10).ToString();
        string[] rewardItem = msg.Split(':')[1].Split('@');
        for (int i = 0; i < rewardItem.Length; i++)//item
        {
            if (!string.IsNullOrEmpty(rewardItem[i]))
            {
                GameObject tempobj = GameObject.Instantiate(Item) as GameObject;
                tempobj.transform.parent = ListItem.transform;
                tempobj.transform.localScale = Vector3.one;
                tempobj.transform.localPosition = Vector3.zero;
                SevenDayObj obj = tempobj.GetComponent<SevenDayObj>();
                mObjList.Add(obj);
                obj.mType = mType;
                int money = -1;
                // Each entry is "status_money_id#rewards"; money is divided by 10 like the total,
                // so 3000 gives 300.
                int.TryParse(rewardItem[i].Split('#')[0].Split('_')[1], out money);
                obj.SetNeedParam(money/10);
                tempobj.name = (money/10).ToString();
                obj.SetData(rewardItem[i].Split('#')[1].Replace("_", ",").Replace("x", "*"));
                obj.BTMSG = rewardItem[i].Split('#')[0].Split('_')[2];
                // The status letter chooses the button: "E" green and clickable, "D" grey and
                // disabled, "O" hidden; any other letter leaves the template's button as is.
                switch(rewardItem[i].Split('#')[0].Split('_')[0])
                {
                    case"E":
                        obj.LQButtonBG.spriteName = "lvanniu";
                        obj.LQButton.GetComponent<Collider>().enabled = true;
                        obj.LQButton.SetActive(true);
                        break;
                    case"D":
                        obj.LQButtonBG.spriteName = "huianniu";
                        obj.LQButton.GetComponent<Collider>().enabled = false;
                        obj.LQButton.SetActive(true);
                        break;
                    case"O":
                        obj.LQButton.SetActive(false);
                        break;
                }
            }
        }
    }
    #endregion
    #region==========七日充值====================
    private void QiRiChongZhi(string msg)
    {
        msg = msg.Split('?')[0];
        string[] rewardItem = msg.Split('#');
        for (int i = 0; i < rewardItem.Length; i++)
        {
            if (!string.IsNullOrEmpty(rewardItem[i]))
            {
                GameObject tempobj = GameObject.Instantiate(Item) as GameObject;
                tempobj.transform.parent = ListItem.transform;
                tempobj.transform.localScale = Vector3.one;
                tempobj.transform.localPosition = Vector3.zero;
                SevenDayObj obj = tempobj.GetComponent<SevenDayObj>();
                mObjList.Add(obj);
                obj.mType = mType;
                // Rows are numbered 1, 2, 3 and so on by position in the reply, whatever the entry
                // contains.
                obj.SetNeedParam(i + 1);
                tempobj.name = (i + 1).ToString();
                string[] tempitem = rewardItem[i].Split('_');
                // Entries with two or fewer '_' fields still get a row, but it has no reward data,
                // id or button state set.
                if (tempitem.Length>2)
                {
                    // The last two fields, status and id, are cut off before the reward text is
                    // passed on; for "a_b_2_7" the row gets "a,b", the status is "2" and BTMSG is
                    // "7".
                    obj.SetData(rewardItem[i].Replace("_" + tempitem[tempitem.Length - 2] + "_" + tempitem[tempitem.Length - 1], string.Empty).Replace("_", ",").Replace("x", "*"));
                    obj.BTMSG = tempitem[tempitem.Length-1];
                    // Statuses 1 to 3 give a grey, disabled button, where 1 and 3 also change its
                    // label; 4 is clickable; 5 hides it.
                    switch (tempitem[tempitem.Length - 2])
                    {
                        case "1":
                            obj.LQButtonBG.spriteName = "huianniu";
                            obj.LQButtonFont.text = "未开启";
                            obj.LQButton.GetComponent<Collider>().enabled = false;
                            obj.LQButton.SetActive(true);
                            break;
                        case "2":
                            obj.LQButtonBG.spriteName = "huianniu";
                            obj.LQButton.GetComponent<Collider>().enabled = false;
                            obj.LQButton.SetActive(true);
                            break;
                        case"3":
                            obj.LQButtonBG.spriteName = "huianniu";
                            obj.LQButtonFont.text = "已结束";
                            obj.LQButton.GetComponent<Collider>().enabled = false;
                            obj.LQButton.SetActive(true);
                            break;
                        case"4":
                            obj.LQButtonBG.spriteName = "lvanniu";
                            obj.LQButton.GetComponent<Collider>().enabled = true;
                            obj.LQButton.SetActive(true);
                            break;
                        case"5":
                            obj.LQButton.SetActive(false);
                            break;
                    }
                }
            }
        }
    }
    #endregion
    #region=============在线奖励======
    private void ZaiXianJiangLi(string msg)
    {
        //1_E_0
        msg = msg.Split('?')[0];
        // Each entry is "time_status_id:rewards", like the "1_E_0" sample above.
        string[] rewardItem = msg.Split('#');
        for (int i = 0; i < rewardItem.Length; i++)
        {
            if (!string.IsNullOrEmpty(rewardItem[i]))
            {
                GameObject tempobj = GameObject.Instantiate(Item) as GameObject;
                tempobj.transform.parent = ListItem.transform;
                tempobj.transform.localScale = Vector3.one;
                tempobj.transform.localPosition = Vector3.zero;
                SevenDayObj obj = tempobj.GetComponent<SevenDayObj>();
                mObjList.Add(obj);
                obj.mType = mType;
                int time = 0;
                int.TryParse(rewardItem[i].Split(':')[0].Split('_')[0], out time);
                
                // The time is divided by 60 for the row's parameter but kept whole in the object
                // name, so 1800 gives 30 and the name "1800".
                obj.SetNeedParam(time/60);
                tempobj.name =  time.ToString();
                obj.SetData(rewardItem[i].Split(':')[1].Replace("_", ",").Replace("x", "*"));
			    //奖励h标识
                obj.BTMSG =rewardItem[i].Split(':')[0].Split('_')[2];
                //领取标识
                switch(rewardItem[i].Split(':')[0].Split('_')[1])
                {
                    case"E":
                        obj.LQButtonBG.spriteName = "lvanniu";
                        obj.LQButton.GetComponent<Collider>().enabled = true;
                        obj.LQButton.SetActive(true);
                        break;
                    case"D":
                        obj.LQButtonBG.spriteName = "huianniu";
                        obj.LQButton.GetComponent<Collider>().enabled = false;
                        obj.LQButton.SetActive(true);
                        break;
                    case"O":
                        obj.LQButton.SetActive(false);
                        break;
                }
            }
        }
    }
    #endregion
    void ClearDate()
    {
        mObjList.Clear();
        // The loop runs backwards because detaching a child shifts the indices of those after it.
        for (int i = ListItem.transform.childCount - 1; i >= 0; i--)
        {
            Transform item = ListItem.transform.GetChild(i);
            // Destroy runs only at the end of the frame, so detaching first keeps the dead rows
            // out of the grid's Reposition call that follows in SetData.
            item.parent = null;
            Destroy(item.gameObject);
        }
        // The scroll goes back to the top so a new list does not open part way down.
        mScrollBar.value = 0;
    }
    void SetDragPanel()
    {
        //界面控制
        if (mType == "累充豪礼")
        {
            mLeiJi.SetActive(true);
            ListItem.transform.localPosition = new Vector3(99f, -81f, 0f);
            DragPanel.clipOffset = new Vector2(0f, 10f);
            DragPanel.baseClipRegion = new Vector4(0f, -94f, 1040f, 340f);
            DragPanel.clipSoftness = new Vector2(11f, 11f);
        }
        else
        {
            mLeiJi.SetActive(false);
            ListItem.transform.localPosition = new Vector3(99f, -21f, 0f);
            DragPanel.clipOffset = new Vector2(0f, 10f);
            DragPanel.baseClipRegion = new Vector4(0f, -124f, 1040f, 400f);
            DragPanel.clipSoftness = new Vector2(11f, 11f);
        }
    }
}
