/*
 * Runs a guild window whose five tabs are keyed by ShowStat. Each tab click runs its guards, then
 * ClosePanel destroys the current tab's view and CancelCreatGuild drops any creation form. It then
 * sets ShowStat, and ChangeTopBg highlights the tab button, sets up the bottom bar and search
 * label, instantiates the tab's prefab under MyPanel and asks Global.mInterClient for its data.
 * DUQUZHONG is a loading spinner shown after each switch and passed to every view's init. The
 * class also handles applying to, leaving and creating guilds, and routes search text to whichever
 * list is showing.
 */
using UnityEngine;
using System.Collections;
using System;
using InterMsg;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using InterSource;

/// <summary>
/// Tab controller; ClosePanel must run while ShowStat still holds the old tab, because it picks the
/// view to destroy from that value.
/// </summary>
public class Guild : CustomBehavior {
	/// <summary>
	/// Tab ids stored in ShowStat and matched by the switches in ClosePanel, ChangeTopBg and
	/// Search.
	/// </summary>
	public const int MYGUILD = 0;
	public const int MEMBERLIST = 1;
	public const int REQLIST = 2;
	public const int GUILDLIST = 3;
	public const int GUILDACTIVITY = 4;
    public GameObject yijingshenqing;
    public GameObject chuangjiangonghui;
    public GameObject zidongpizhun;
    public GameObject ReqJoinPanel;
    public UILabel ReqGuildName;
	public GameObject bottom;
	/// <summary>
	/// Starts on the guild list, so Start's ChangeTopBg builds that view first, and GuildList_Click
	/// does nothing until another tab is chosen.
	/// </summary>
	public int ShowStat = GUILDLIST;
	public GameObject MyGuild;
	public GameObject GuildMember;
	public GameObject ReqGuildList;
	public GameObject GuildList;
	public GameObject CreatGuild;
    public GameObject GuildActicity;
	public GameObject MyPanel;
	public GameObject BottomPanel;
	public GameObject DUQUZHONG;
	/// <summary>
	/// Unscaled seconds gathered between spinner rotation steps.
	/// </summary>
	private float LoadingTime = 0;

	public UISprite MyGuildButtonBG;
	public UISprite ReqListButtonBG;
	public UISprite MemberListButtonBG;
	public UISprite GuildListButtonBG;
	public UISprite CreatGuildButtonBG;
	public UISprite GuildActivityButtonBG;

	public UILabel SearchLabel;
	public UISprite zidongshengqingbg;
	public UILabel zidongshengqingfont;

	// Use this for initialization
	void Start () {
		BottomPanel.SetActive(false);
        ReqJoinPanel.SetActive(false);
        // Builds the view for the starting ShowStat; for list tabs ChangeTopBg turns BottomPanel
        // back on.
        ChangeTopBg();
	}

    public override void Requestor(FullShieldWindowMsg menu)
    {
        // The menu message is ignored; any request just tries to open the player's own guild tab.
        MyGuild_Click();
    }
	 
	/// <summary>
	/// NPC对话打开界面进行Init
	/// </summary>
	/// <param name="param"></param>
	public override void Init (object param)
	{
        // Only the empty string skips this; a null name reaches MyGuild_Click, which rejects it
        // with IsNullOrEmpty.
        if (Global.mInterClient.mMainCharacter.mGuildName != string.Empty)
        {
            MyGuild_Click();
        }
        if (param != null)
        {
           
            var wentType = param as string;
            if (wentType != null)
            {
                // The "FromIH" entry opens the member list 0.2 s later through Invoke rather than
                // at once.
                if (wentType == "FromIH")
                {
                    DelayMemberList_Click(0.2f);
                }
            }
        }
	}
	
	void FixedUpdate(){
		if(DUQUZHONG.activeSelf){
			// Dividing by timeScale undoes time scaling, so the spinner turns at the same real
			// speed under slow motion.
			LoadingTime = LoadingTime + Time.deltaTime/Time.timeScale;
			// With Unity's default 0.02 s fixed step this passes on every step, giving 8 degrees ×
			// 50 steps = 400 degrees per second.
			if(LoadingTime>=0.01f){
				LoadingTime = 0;
				DUQUZHONG.transform.Rotate(new Vector3(0,0,-8));
			}
		}
	}
	
	void HideButtomBG(){
		bottom.SetActive(false);
	}
	
	void ShowBottomBG(){
		bottom.SetActive(true);
	}
	public void MyGuild_Click(){
        // Guard order is pending request, same tab, then no guild; an already open tab returns
        // silently without reloading.
        if (GuildUtil.IsInReqGuild())
        {
            Global.Alert("您还未加入任何公会");
            return;
        }

		if(ShowStat == MYGUILD){
			return;
		}

		if(string.IsNullOrEmpty(Global.mInterClient.mMainCharacter.mGuildName)){
			Global.Alert("您还未加入任何公会");
			return;
		}
		
		// The own-guild tab has no bottom bar, unlike the list tabs that call ShowBottomBG.
		HideButtomBG();
		ClosePanel();
        CancelCreatGuild();
		ShowStat = MYGUILD;
		ChangeTopBg();
		DUQUZHONG.SetActive(true);
	}
	
	public void ReqList_Click(){
		// The bottom bar is shown before the guards, so it stays visible even when the switch is
		// refused.
		ShowBottomBG();
        if (GuildUtil.IsInReqGuild())
        {
            Global.Alert("您还未加入任何公会");
            return;
        }

		if(ShowStat == REQLIST){
			return;
		}
		
		if(string.IsNullOrEmpty(Global.mInterClient.mMainCharacter.mGuildName)){
			Global.Alert("您还未加入任何公会");
			return;
		}
		
		// Only a guild title of 200 or more may open the request list; the same limit applies in
		// GuildSet_Click.
		if (Global.mInterClient.mMainCharacter.mGuildTitle < 200)
		{
			Global.Alert("权限不够,无法查看此项");
			return;
		}
		
		ClosePanel();
        CancelCreatGuild();
		ShowStat = REQLIST;
		ChangeTopBg();
		DUQUZHONG.SetActive(true);
	}
	
	public void MemberList_Click(){
		ShowBottomBG();
        if (GuildUtil.IsInReqGuild())
        {
            Global.Alert("您还未加入任何公会");
            return;
        }
		
		if(ShowStat == MEMBERLIST){
			return;
		}

		if(string.IsNullOrEmpty(Global.mInterClient.mMainCharacter.mGuildName)){ 
			Global.Alert("您还未加入任何公会");
			return;
		}
		
		ClosePanel();
        CancelCreatGuild();
		ShowStat = MEMBERLIST;
		ChangeTopBg();
		DUQUZHONG.SetActive(true);
	}
	
	public void GuildActivity_Click(){
        if (GuildUtil.IsInReqGuild())
        {
            Global.Alert("您还未加入任何公会");
            return;
        }
		if(ShowStat == GUILDACTIVITY){
			return;
		}
		
        if (string.IsNullOrEmpty(Global.mInterClient.mMainCharacter.mGuildName))
        {
            Global.Alert("您还未加入任何公会");
            return;
        }
		
		HideButtomBG();
		ClosePanel();
        CancelCreatGuild();
		ShowStat = GUILDACTIVITY;
		ChangeTopBg();
		DUQUZHONG.SetActive(true); 
	}

    public void DelayMemberList_Click(float sec)
    {
        // Invoke calls by name, so renaming MemberList_Click breaks this delay.
        Invoke("MemberList_Click", sec);
    }

	public void GuildList_Click(){
		// The guild list needs no membership, so it has none of the guild guards the other tabs
		// use.
		ShowBottomBG();
		
		if(ShowStat == GUILDLIST){
			return;
		}
		
		ClosePanel();
        CancelCreatGuild();
		ShowStat = GUILDLIST;
		ChangeTopBg();
		DUQUZHONG.SetActive(true);
	}
	
	public void Unapply(string guildName){
		Global.mInterClient.UnapplyGuild(guildName);
		// The alert is shown as soon as the request is sent, without waiting for a server reply.
		Global.Alert("申请已取消");
	}
	
	/// <summary>
	///	检查申请 
	/// </summary>
	/// <param name="name"></param>
	public void CheckReq(string name){
		string serverName = string.Empty;
		
		Regex rx = new Regex("【(.*?)区】");
    	Match serr = rx.Match(serverName);
		
		// Below level 12 is refused only when the player has never been reborn; any rebirth level
		// skips the level limit.
		if(Global.mInterClient.mMainCharacter.mLevel<12 && Global.mInterClient.mMainCharacter.mRebornLevel==0){
			Global.Alert("11级以上才能申请加入行会");
			return;
		}
        if (!string.IsNullOrEmpty(Global.mInterClient.mMainCharacter.mGuildName))
        {
            Global.Alert("请先退出公会后再申请加入其它公会");
			return;
        }

        Dictionary<string, InterMsg.InterGuild> guildList = Global.mInterClient.mGuildList;
        foreach (InterGuild info in guildList.Values)
        {
            // Exact, case-sensitive name match against the cached guild list; if no guild matches,
            // nothing is sent and no alert is shown.
            if (info.mName.Equals(name))
            {
                Global.mInterClient.JoinGuild(name, 0);
                Global.Alert("申请已发送");
                // A guild_set of 0 means the request waits for approval; 1 is the auto-approve
                // case handled below.
                if (info.guild_set == 0)
                {
                    break;
                }
                else if (info.guild_set == 1)
                {
                    //遇到自动批准的公会
                    if (Global.uiMsgReceive != null && Global.uiMsgReceive._xmlDataParse != null)
                    {
                        XmlDataParse dataParse = Global.uiMsgReceive._xmlDataParse;
                        // When the task map holds OtherTaskID, a "close" message goes to the UI
                        // receiver and the method returns without polling for membership.
                        if (dataParse != null && dataParse.mTaskMap != null && dataParse.mTaskMap.ContainsKey(dataParse.OtherTaskID))
                        {
                            FullShieldWindowMsg closeWindowMsg = new FullShieldWindowMsg("close");
                            Msgparam msg = new Msgparam(1, 1, closeWindowMsg);
                            Global.mUIReceive.SendMessage("uiToui", msg);
                            return;
                        }
                    }
                    // Started by name, so StopCoroutine("CheckisInGuild") can stop it.
                    StartCoroutine("CheckisInGuild");
                }
                break;
            }
        }
	}

    IEnumerator CheckisInGuild()
    {
        // Polls every 0.1 s, restarting itself until a guild name appears, then switches to the
        // own-guild tab.
        yield return new WaitForSeconds(0.1f);
        if (!string.IsNullOrEmpty(Global.mInterClient.mMainCharacter.mGuildName))
        {
            MyGuild_Click();
        }
        else
        {
            StartCoroutine("CheckisInGuild");
        }
    }
	
	public void ReqCheck(){
        if (Global.mInterClient.mMainCharacter.mLevel < 12 && Global.mInterClient.mMainCharacter.mRebornLevel == 0)
        {
            Global.Alert("11级以上才能申请加入行会");
            return;
        } 

        // Lists the guilds the player has applied to in ReqJoinPanel.
        List<string> reqGuilds = Global.mInterClient.applyGuildNameList;
		
		if(reqGuilds.Count==0){
			Global.Alert("你未申请加入任何公会");
			return;
		}

		ReqJoinPanel.SetActive(true);
		
		string myGuildName = Global.mInterClient.mMainCharacter.mGuildName;
		
		Regex rx = new Regex("【(.*?)区】");
		// Strips the first 【…区】 area prefix, e.g. "【3区】Alpha" becomes "Alpha", matching the prefix
		// CompleteCreat adds.
		Match sMarch = rx.Match(myGuildName);
		
		if(sMarch!=null && !string.IsNullOrEmpty(sMarch.Value)){
			myGuildName = myGuildName.Replace(sMarch.Value,string.Empty);
		}
		
		// NGUI colour markup: [61ADFF] tints the names and [-] ends the tint.
		StringBuilder sb = new StringBuilder("你当前申请的公会有[61ADFF]");
		
		foreach(string sp in reqGuilds){
			sb.Append(sp+" ");
		}
		
		sb.Append(myGuildName);
		
		sb.Append("[-]");
		
		ReqGuildName.text = sb.ToString();
	}
	
	public void queding(){
		PlaySound();
		ReqJoinPanel.SetActive(false);
	}
	public void quxiao(){
		PlaySound();
        // A real member only gets an alert; anyone else, including a player whose guild state is
        // only a pending request, goes through LeaveGuild.
        if (hasGuild() && !GuildUtil.IsInReqGuild())
        {
            Global.Alert("您已加入此公会");
        }
        else
        {
		    Global.mInterClient.LeaveGuild();	
        }
		ReqJoinPanel.SetActive(false);
	}
	
	public void CreatGuild_Click(){
        if (GuildUtil.IsInReqGuild())
        {
            Global.Alert("您已申请加入其它公会,无法创建");
            return;
        }
	
		// A creation form is already open, so a second click does nothing; CancelCreatGuild nulls
		// the field so the form can be opened again.
		if(CreatGuild!=null){
			return;
		}
		
		if(!string.IsNullOrEmpty(Global.mInterClient.mMainCharacter.mGuildName)){
			Global.Alert("请先退出公会再创建");
			return;
		}

		if(CreatGuild == null){
			var go = Resources.Load("GameController/Prefab/Guild/5_creatguild", typeof(GameObject)) as GameObject;
			CreatGuild = (GameObject) GameObject.Instantiate(go);
			CreatGuild.transform.parent = MyPanel.transform;
			CreatGuild.transform.localScale = Vector3.one;
			// Offset -5 on z from the views, which sit at zero under the same MyPanel.
			CreatGuild.transform.localPosition = new Vector3(0,0,-5);
            CreatGuild creatGuild = CreatGuild.GetComponent<CreatGuild>();
            // The form gets this GameObject as its owner.
            creatGuild.init(this.gameObject);
			// The spinner is hidden because the form makes no server request of its own.
			DUQUZHONG.SetActive(false);
		}
	}

    void CompleteCreat(List<string> list)
    { 
        // Expects [name, description]; with fewer than two entries creation is abandoned and the
        // form stays open.
        if (list.Count < 2)
            return;

        string guildname = list[0];
        string guildinfo = list[1];

        CancelCreatGuild();
		
		if(!string.IsNullOrEmpty(guildname)){
			// Prefixes the area, e.g. area 3 and "Alpha" give "【3区】Alpha"; an empty name is sent
			// without a prefix.
			guildname = "【" + DisplayMap.mGameArea + "区】" + guildname;
		}

        Global.mInterClient.CreateGuild(guildname, 0);
        Global.mInterClient.SetGuildInfo(guildname, string.Empty, guildinfo);
        // After one second isinguild looks at mGuildName to tell whether creation took effect.
        Invoke("isinguild",1f);
    }

    void isinguild()
    { 
        if(Global.mInterClient.mMainCharacter.mGuildName != string.Empty)
        {
			MyGuild_Click();
		}else{
			GuildList_Click();
		}
    }

    public bool hasGuild()
    {
        // Only the empty string counts as having no guild here.
        return Global.mInterClient.mMainCharacter.mGuildName != string.Empty;
    }

    void CancelCreat()
    {
        CancelCreatGuild();
    }

    void CancelCreatGuild()
    {
        if (CreatGuild != null)
        {
            // Nulling the field lets CreatGuild_Click's null check open a new form later.
            Destroy(CreatGuild);
            CreatGuild = null;
        }
    }
	
	public void Search(){
		switch(ShowStat){
			case MEMBERLIST:
				if(GuildMember!=null){
					GuildMember gm = GuildMember.GetComponent<GuildMember>();
					// The scroll bar goes back to the top before the list content changes.
					gm.mScrollBar.value = 0;
					// "请输入" is the placeholder set by ChangeTopBg, so the placeholder or an empty
					// box reloads the full list and any other text filters it.
					if(SearchLabel.text=="请输入" || SearchLabel.text==string.Empty){
						gm.setMemberData(Global.mInterClient.mMainCharacter.mGuildName);
					}else{
						gm.MemberSearch(SearchLabel.text);
					}
				}
				break;
			case REQLIST:
				if(ReqGuildList!=null){
					ReqGuildList rm = ReqGuildList.GetComponent<ReqGuildList>();
					rm.mScrollBar.value = 0;
					if(SearchLabel.text=="请输入" || SearchLabel.text==string.Empty){
						rm.reqsetdata(Global.mInterClient.mMainCharacter.mGuildName);
					}else{
						rm.ReqSearch(SearchLabel.text);
					}
				}
				break;
			case GUILDLIST:
				if(GuildList!=null){
					GuildList gl = GuildList.GetComponent<GuildList>();
					gl.mScrollBar.value = 0;
					if(SearchLabel.text=="请输入" || SearchLabel.text==string.Empty){
						gl.setGuildListData();
					}else{
						gl.GuildSearch(SearchLabel.text);
					}
				}
				break;
			// The own-guild and activity tabs have no search.
			case MYGUILD:
				
				break;
			case GUILDACTIVITY:
				
				break;
		}
	}

	public void SetGuildList(){
		// Refresh entry points; each does nothing if a tab switch has already destroyed its view.
		if(GuildList!=null){
			GuildList gl = GuildList.GetComponent<GuildList>();
			gl.setGuildListData();
		}
	}
	
	public void SetMyGuild(){
		if(MyGuild!=null){
			MyGuild mg = MyGuild.GetComponent<MyGuild>();
			mg.mguildsetdata( Global.mInterClient.mMainCharacter.mGuildName);
		}
	}
	
	public void UpdateMyGuild(){
		if(MyGuild!=null){
			MyGuild mg = MyGuild.GetComponent<MyGuild>();
			mg.mguildresetdata( Global.mInterClient.mMainCharacter.mGuildName);
		}
	}
	
	public void GuildMemeberAndReqList(){
		if(GuildMember!=null){
			GuildMember gm = GuildMember.GetComponent<GuildMember>();
			gm.setMemberData(Global.mInterClient.mMainCharacter.mGuildName);
		}
		
		if(ReqGuildList!=null){
			ReqGuildList rg = ReqGuildList.GetComponent<ReqGuildList>();
			rg.reqsetdata(Global.mInterClient.mMainCharacter.mGuildName);
		}
	}

	void PlaySound(){
        Global.OpenCloseSound();
	}
	
	void CloseGuild(){
	}
	
	void ClosePanel(){
		// Destroys the view of the current ShowStat and nulls its field so ChangeTopBg builds a
		// fresh one when that tab returns.
		switch(ShowStat){
			case MYGUILD:
				Destroy(MyGuild);
				MyGuild = null;
				break;
			case MEMBERLIST:
				Destroy(GuildMember);
				GuildMember = null;
				break;
			case REQLIST:
				Destroy(ReqGuildList);
				ReqGuildList = null;
				break;
			case GUILDLIST:
				Destroy(GuildList);
				GuildList = null;
				break;
			case GUILDACTIVITY:
				Destroy(GuildActicity);
				GuildActicity = null;
				break;
		}
	}
	
	void ChangeTopBg(){
		// Every tab button is reset first so only the new tab stays highlighted.
		UnSelectAllButton();
		switch(ShowStat){
			case MYGUILD:
				BottomPanel.SetActive(false);
				SelectButtonSprite(MyGuildButtonBG);
				SearchLabel.text = string.Empty;
				// The prefab and its data request are created only while the field is null, so an
				// existing view sends no new request.
				if(MyGuild == null){
					var go = Resources.Load("GameController/Prefab/Guild/1_myguild", typeof(GameObject)) as GameObject;
					MyGuild = (GameObject) GameObject.Instantiate(go);
                    MyGuild mg = MyGuild.GetComponent<MyGuild>();
                    mg.init(DUQUZHONG);
					MyGuild.transform.parent = MyPanel.transform;
					MyGuild.transform.localScale = Vector3.one;
					MyGuild.transform.localPosition = Vector3.zero;
					Global.mInterClient.GetGuildInfo(Global.mInterClient.mMainCharacter.mGuildName, 0);
				}
				break;
			case MEMBERLIST:
				BottomPanel.SetActive(true);
		    	yijingshenqing.SetActive(false);
		        chuangjiangonghui.SetActive(false);
		        zidongpizhun.SetActive(false);
	            SelectButtonSprite(MemberListButtonBG);
				SearchLabel.text = "请输入";
				if(GuildMember == null){
					var go = Resources.Load("GameController/Prefab/Guild/2_member", typeof(GameObject)) as GameObject;
					GuildMember = (GameObject) GameObject.Instantiate(go);
					GuildMember gm = GuildMember.GetComponent<GuildMember>();
					gm.init(DUQUZHONG);
					GuildMember.transform.parent = MyPanel.transform;
					GuildMember.transform.localScale = Vector3.one;
					GuildMember.transform.localPosition = Vector3.zero;
					// The member list and request list use the same call, told apart only by the
					// 101 and 100 arguments.
					Global.mInterClient.ListGuildMember(Global.mInterClient.mMainCharacter.mGuildName, 101);
				}
				break;
			case REQLIST:
				BottomPanel.SetActive(true);
		    	yijingshenqing.SetActive(false);
		        chuangjiangonghui.SetActive(false);
                // Shows the auto-approve toggle in its current state: 0 grey and 1 red; any other
                // value leaves the toggle as it was.
                switch (Global.mInterClient.mMainCharacter.mGuildSet)
                {
                    case 0:
                        zidongpizhun.SetActive(true);
                        zidongshengqingbg.spriteName = "zuoan_hei";
                        zidongshengqingfont.color = Color.gray;
                        zidongshengqingbg.MakePixelPerfect();
                        break;
                    case 1:
                        zidongpizhun.SetActive(true);
                        zidongshengqingbg.spriteName = "zuoan_hong";
                        zidongshengqingfont.color = Color.white;
                        zidongshengqingbg.MakePixelPerfect();
                        break;
                }
	        	SelectButtonSprite(ReqListButtonBG);
				SearchLabel.text = "请输入";
				if(ReqGuildList == null){
					var go = Resources.Load("GameController/Prefab/Guild/3_reqlist", typeof(GameObject)) as GameObject;
					ReqGuildList = (GameObject) GameObject.Instantiate(go);
					ReqGuildList rg = ReqGuildList.GetComponent<ReqGuildList>();
					rg.init(DUQUZHONG);
					ReqGuildList.transform.parent = MyPanel.transform;
					ReqGuildList.transform.localScale = Vector3.one;
					ReqGuildList.transform.localPosition = Vector3.zero;
					Global.mInterClient.ListGuildMember(Global.mInterClient.mMainCharacter.mGuildName, 100);
				}
				break;
			case GUILDLIST:
				BottomPanel.SetActive(true);
		    	yijingshenqing.SetActive(true);
		        chuangjiangonghui.SetActive(true);
		        zidongpizhun.SetActive(false);
				SelectButtonSprite(GuildListButtonBG);
				SearchLabel.text = "请输入";
				if(GuildList == null){
					var go = Resources.Load("GameController/Prefab/Guild/4_guildlist", typeof(GameObject)) as GameObject;
					GuildList = (GameObject) GameObject.Instantiate(go);
					GuildList gl = GuildList.GetComponent<GuildList>();
					gl.init(DUQUZHONG, this);
					// Set before ListGuild(0) sends the first page request.
					gl.isLastPage = true;
					GuildList.transform.parent = MyPanel.transform;
					GuildList.transform.localScale = Vector3.one;
					GuildList.transform.localPosition = Vector3.zero;
					Global.mInterClient.ListGuild(0);
				}
				break;
			case GUILDACTIVITY:
				BottomPanel.SetActive(false);
				SelectButtonSprite(GuildActivityButtonBG);
				SearchLabel.text = string.Empty;
				if(GuildActicity == null){
					var go = Resources.Load("GameController/Prefab/Guild/6_guildActivity", typeof(GameObject)) as GameObject;
					GuildActicity = (GameObject) GameObject.Instantiate(go);
					GuildActivity gl = GuildActicity.GetComponent<GuildActivity>();
                    gl.init(DUQUZHONG);
					GuildActicity.transform.parent = MyPanel.transform;
					GuildActicity.transform.localScale = Vector3.one;
					GuildActicity.transform.localPosition = Vector3.zero;
				}
				break;
		}
	}

    public void GuildSet_Click()
    {
        PlaySound();
        // Title below 200 cannot change the setting; nothing is sent.
        if (Global.mInterClient.mMainCharacter.mGuildTitle < 200)
        {
            Global.Alert("权限不够,无法更改此设置");
            return;
        }
        // Sends the opposite setting and redraws the toggle at once, without waiting for mGuildSet
        // to update; values other than 0 or 1 do nothing.
        switch (Global.mInterClient.mMainCharacter.mGuildSet)
        {
            case 0:
                Global.mInterClient.ChangeGuildSet(Global.mInterClient.mMainCharacter.mGuildName, 1);
                zidongshengqingbg.spriteName = "zuoan_hong";
                zidongshengqingfont.color = Color.white;
                zidongshengqingbg.MakePixelPerfect();
                break;
            case 1:
                Global.mInterClient.ChangeGuildSet(Global.mInterClient.mMainCharacter.mGuildName, 0);
               zidongshengqingbg.spriteName = "zuoan_hei";
                zidongshengqingfont.color = Color.gray;
                zidongshengqingbg.MakePixelPerfect();
                break;
        }

    }
	
	void UnSelectAllButton(){
		UnSelectButtonSprite(MyGuildButtonBG);
		UnSelectButtonSprite(ReqListButtonBG);
		UnSelectButtonSprite(MemberListButtonBG);
		UnSelectButtonSprite(GuildListButtonBG);
        UnSelectButtonSprite(GuildActivityButtonBG);
	}
	
	/// <summary>
	/// Unselected tab: dark sprite at height 46, against 94 for the selected red sprite.
	/// </summary>
	public static void UnSelectButtonSprite(UISprite sprite){
		sprite.spriteName = "shangan_hei";
		sprite.height = 46;
	}
	
	public static void SelectButtonSprite(UISprite sprite){
		sprite.spriteName = "shangan_hong";
		sprite.height = 94;
	}
}
