/*
 * Shows one guild's member roster as NGUI grid rows and runs the menu of actions for a single
 * member. setMemberData copies the guild's member dictionaries from Global.mInterClient into the
 * shared list arr, sorts it by title and rebuilds the rows. The other sort methods and
 * MemberSearch also build their rows from that same list. Clicking a row opens
 * MemberOperationPanel for one member, and that name stays in MemberName for every later action.
 * Each title-changing action clears the rows and, after a short Invoke delay, asks the server for
 * the member list again.
 */
using UnityEngine;
using InterMsg;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class GuildMember : MonoBehaviour
{
	public GameObject MemberOperationPanel;
	public GameObject ChuanWeiPanel;
	public UILabel chuanweiname;
	/// <summary>
	/// Confirmation text for handing a title on; MemberOperate builds it and chuanwei shows it.
	/// </summary>
	private string chuanweitext;
	private string MemberName = string.Empty;
	/// <summary>
	/// 0 while the operation panel is closed, 1 while it is open for MemberName.
	/// </summary>
	private int MemberOperationStat;
	public GameObject MemberList;
	public GameObject MemberListPref;
	/// <summary>
	/// Loading indicator supplied through init; ReGrid and MemberSearch use it directly, so init
	/// must run before any rows are built.
	/// </summary>
	private GameObject DUQUZHONG;
	public UIScrollBar mScrollBar;
	
	public GameObject appellation;
	
	/// <summary>
	/// Current roster in display order; every sort, rebuild, search and permission lookup in this
	/// class reads this list.
	/// </summary>
	List<MemberType> arr = new List<MemberType>();
	void Start()
	{
		MemberOperationPanel.SetActive(false);
		ChuanWeiPanel.SetActive(false);
		appellation.SetActive(false);
	}
	
	public void init(GameObject target)
	{
		DUQUZHONG = target;
	}
	
	public bool checkInReqGuild()
	{
		// True only when the local character's guild title is exactly 101; setMemberData then
		// leaves the roster as it is.
		if(Global.mInterClient.mMainCharacter.mGuildTitle == 101) return true;
		else return false;
	}
	
	public void setMemberData(string guildname)
	{
		if(checkInReqGuild() == true)
		{
			return;
		}
		
		// An unknown guild name, or a null mRealMembers below, returns without clearing arr or the
		// existing rows.
		if(false == Global.mInterClient.mGuildList.ContainsKey(guildname))
		{
			return;
		}
		
		InterGuild interGuild = Global.mInterClient.mGuildList[guildname];
		System.Collections.Generic.Dictionary<object, object> members = interGuild.mRealMembers;
		
		if(members == null) return;
		
		arr.Clear();
		foreach(System.Collections.Generic.Dictionary<object, object> item in members.Values)
		{
			// lasttime is in Unix seconds: multiplying by 10,000,000 gives 100 ns ticks, and
			// 621355968000000000 is the tick count of 1970-01-01, so lasttime 86400 prints as
			// 1970/01/02.
			long ltTime = ((int)item["lasttime"]) * 10000000L + 621355968000000000L;
        	DateTime st = new DateTime(ltTime);
			// Each dictionary must hold all six keys with exactly these boxed types; a missing key
			// or a different type throws and ends the loop.
			arr.Add(new MemberType((string)item["nick_name"],(int)item["level"],(int)item["donation"],(int)item["title"],st.ToString("yyyy/MM/dd"),(int)item["rebornlevel"]));
		}
		zhiwei_paixu();
	}
	
	public void clearMemberData()
	{
		// Destroy takes effect only at the end of the frame, which is why rebuilds are scheduled
		// with a 0.01 s Invoke rather than run right away.
		foreach(Transform child in MemberList.transform)
       	{
            GameObject.Destroy(child.gameObject);
        }
		MemberList.GetComponent<UIGrid>().repositionNow = true;
		MemberList.GetComponent<UIGrid>().Reposition();
	}
	
	/// <summary>
	/// Toggles the sort direction: starting at 1, the first call sorts descending and sets 0, and
	/// the next sorts ascending and sets 1 again. levelcom and gongcom work the same way.
	/// </summary>
	int namecom = 1;
	private void name_paixu()
	{
		switch(namecom)
		{
		case 0:
			namecom = 1;
			MemberComparerUp mcompu_N = new MemberComparerUp(MemberComparerUp.ComparerType.Name);	
			arr.Sort(mcompu_N);
			break;
		case 1:
			namecom = 0;
			MemberComparerDown mcompd_N = new MemberComparerDown(MemberComparerDown.ComparerType.Name);	
			arr.Sort(mcompd_N);
			break;
		}
		clearMemberData();
		this.Invoke("ReGrid",0.01f);
	}
	
	int levelcom = 1;
	private void dengji_paixu()
	{
		switch(levelcom)
		{
		case 0:
			levelcom = 1;
			MemberComparerUp mcompu_N = new MemberComparerUp(MemberComparerUp.ComparerType.Level);	
			arr.Sort(mcompu_N);
			break;
		case 1:
			levelcom = 0;
			MemberComparerDown mcompd_N = new MemberComparerDown(MemberComparerDown.ComparerType.Level);	
			arr.Sort(mcompd_N);
			break;
		}
		clearMemberData();
		this.Invoke("ReGrid",0.01f);
	}
	
	int gongcom = 1;
	private void gongxian_paixu()
	{
		switch(gongcom)
		{
		case 0:
			gongcom = 1;
			MemberComparerUp mcompu_N = new MemberComparerUp(MemberComparerUp.ComparerType.Gongxian);	
			arr.Sort(mcompu_N);
			break;
		case 1:
			gongcom = 0;
			MemberComparerDown mcompd_N = new MemberComparerDown(MemberComparerDown.ComparerType.Gongxian);	
			arr.Sort(mcompd_N);
			break;
		}
		clearMemberData();
		this.Invoke("ReGrid",0.01f);
	}
	
	/// <summary>
	/// Always descending by title, with no toggle; setMemberData leaves the list in this order.
	/// </summary>
	private void zhiwei_paixu()
	{
		MemberComparerDown mcompd_N = new MemberComparerDown(MemberComparerDown.ComparerType.Zhiwei);	
		arr.Sort(mcompd_N);
		
		clearMemberData();
		this.Invoke("ReGrid",0.01f);
	}
	
	public void ReGrid()
	{
		// The loading indicator is shown while rows are created and hidden at the end, both within
		// the same call.
		DUQUZHONG.SetActive(true);
		foreach(MemberType m in arr)
		{
			GameObject obj = (GameObject)GameObject.Instantiate(MemberListPref);
			obj.transform.parent = MemberList.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, -1);
			
			guildData gd = obj.GetComponent<guildData>();
			gd.init(this.gameObject);
			gd.MEMBERNAME.text = m.Name;
			gd.MEMBERLEVEL.text = m.Level.ToString();
			string ReLevel = string.Empty;
			// A reborn level of 0 shows the plain level; otherwise colour markup is appended, so
			// level 80 with reborn 2 shows "80 [f1cc00][2转][-]".
			if(m.RebornLevel != 0)
			{
				ReLevel = " [f1cc00]["+m.RebornLevel.ToString()+"转][-]";
			}
			gd.MEMBERLEVEL.text = gd.MEMBERLEVEL.text + ReLevel;
			gd.MEMBERGONGXIAN.text = m.Gongxian.ToString();
			// Only titles 1000, 200 and 102 get a label and a colour; any other value leaves the
			// prefab's default title text.
			switch(m.Zhiwei)
			{
			case 1000:
				gd.MEMBERZHIWEI.text = "会长";
				gd.MEMBERZHIWEI.color = new Color(1.0f,0.5882353f,0.0f,1.0f);
				break;
			case 200:
				gd.MEMBERZHIWEI.text = "长老";
				gd.MEMBERZHIWEI.color = new Color(1.0f,0.89411765f,0.0f,1.0f);
				break;
			case 102:
				gd.MEMBERZHIWEI.text = "会员";
				gd.MEMBERZHIWEI.color = Color.white;
				break;
			}
			gd.ZUIJINDENGLU.text = m.Zuijin;
		}
		
		MemberList.GetComponent<UIGrid>().repositionNow = true;
		MemberList.GetComponent<UIGrid>().Reposition();
		DUQUZHONG.SetActive(false);
	}
	
	public void MemberSearch(string temp)
	{
		// Filters without changing arr, so a later sort or setMemberData shows the whole roster
		// again.
		clearMemberData();
		List<MemberType> remember_arr = new List<MemberType>();
		foreach(MemberType m in arr)
		{
			// Only names carrying a 【…区】 tag can match, and the tag is removed before the
			// substring test: "【5区】Tom" matches "Tom", an untagged "Tom" never matches, and an
			// empty search matches every tagged name.
			Regex MRegex = new Regex(@"【(.*?)区】");
			Match MOwner = MRegex.Match(m.Name);
			if(MRegex != null && MOwner.Value != string.Empty)
			{
				string temp_Name = m.Name.Replace(MOwner.Value,string.Empty);
				if(temp_Name.Contains(temp))
				{
					remember_arr.Add(m);
				}
			}
		}
		// Rows are added in the same frame as clearMemberData, while the old children still exist;
		// the delayed Reposition lays out the grid once they are gone and sets the scroll bar back
		// to 0.
		DUQUZHONG.SetActive(true);
		for(int i = 0; i < remember_arr.Count; i++)
		{
			GameObject obj = (GameObject)GameObject.Instantiate(MemberListPref);
			obj.transform.parent = MemberList.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, -1);
			
			guildData gd = obj.GetComponent<guildData>();
			gd.init(this.gameObject);
			gd.MEMBERNAME.text = remember_arr[i].Name;
			gd.MEMBERLEVEL.text = remember_arr[i].Level.ToString();
			string ReLevel = string.Empty;
			if(remember_arr[i].RebornLevel != 0)
			{
				ReLevel = " [f1cc00]["+remember_arr[i].RebornLevel.ToString()+"转][-]";
			}
			gd.MEMBERLEVEL.text = gd.MEMBERLEVEL.text + ReLevel;
			gd.MEMBERGONGXIAN.text = remember_arr[i].Gongxian.ToString();
			switch(remember_arr[i].Zhiwei)
			{
			case 1000:
				gd.MEMBERZHIWEI.text = "会长";
				gd.MEMBERZHIWEI.color = new Color(1.0f,0.5882353f,0.0f,1.0f);
				break;
			case 200:
				gd.MEMBERZHIWEI.text = "长老";
				gd.MEMBERZHIWEI.color = new Color(1.0f,0.89411765f,0.0f,1.0f);
				break;
			case 102:
				gd.MEMBERZHIWEI.text = "会员";
				gd.MEMBERZHIWEI.color = Color.white;
				break;
			}
			gd.ZUIJINDENGLU.text = remember_arr[i].Zuijin;
		}
		
		DUQUZHONG.SetActive(false);
		this.Invoke("Reposition",0.01f);
	}
	
	private void Reposition()
	{
		MemberList.GetComponent<UIGrid>().Reposition();
		mScrollBar.value = 0f;
	}
	
	private void MemberOperate(string name)
	{
		// chuanweitext is rebuilt only for tagged names when the local title is 1000 or 200;
		// otherwise the text from an earlier click stays.
		chuanweiname.text = name;
		Regex MRegex = new Regex(@"【(.*?)区】");
		Match MOwner = MRegex.Match(name);
		if(MOwner != null && MOwner.Value != string.Empty)
		{
			if(Global.mInterClient.mMainCharacter.mGuildTitle == 1000)
			{
				chuanweitext = "你确定将 [ff9600]会长[-] 职位传给 [f1ecbd]" + name.Replace(MOwner.Value,string.Empty) + "[-] 吗?";	
			}
			if(Global.mInterClient.mMainCharacter.mGuildTitle == 200)
			{
				chuanweitext = "你确定将 [fefe33]长老[-] 职位传给 [f1ecbd]" + name.Replace(MOwner.Value,string.Empty) + "[-] 吗?";	
			}
		}
		// Clicking yourself only raises an alert. With the panel closed, a click opens it for that
		// name; with it open, clicking the same name closes it and clicking another name reopens
		// it for the new one.
		if(MemberOperationStat == 0)
		{
			if(name != Global.mInterClient.mMainCharacter.mName)
			{
				MemberOperationPanel.SetActive(true);
				MemberOperationStat = 1;
				MemberName = name;
			}
			else
			{
				Global.Alert("无法对自己进行操作");
			}
		}
		else
		{
			OtherClick();
			if(name == Global.mInterClient.mMainCharacter.mName)
			{
				Global.Alert("无法对自己进行操作");
				return;
			}
			
			if(MemberName != name)
			{
				MemberOperationPanel.SetActive(true);
				MemberOperationStat = 1;
				MemberName = name;
			}
		}
	}
	
	#region 私聊
	public void siliao()
	{
		PlaySound();
		OtherClick();
		OtherCharacterOption.Whisper(MemberName);	
	}
	#endregion
	
	#region 查看
	public void chakan()
	{
		PlaySound();
		OtherClick();
		InterSource.Msgparam msg = new InterSource.Msgparam();
		msg.msgType = (int)InterSource.MsgType.FullShieldFormMsg;
		msg.msgDirection = 0;
		msg.param = new FullShieldWindowMsg("角色信息", "属性", MemberName);
		Global.uiMsgReceive.uiToui(msg);
	}
	#endregion
	#region 加好友
	public void jiahaoyou()
	{
		PlaySound();
		OtherClick();
		InterSource.Msgparam msg = new InterSource.Msgparam();
		msg.msgType = InterSource.MsgCode.FRIENDRECOMMEND;
		msg.param = MemberName;
		Global.mUIReceive.SendMessage("uiToui",msg);
	}
	#endregion
	#region 邀请组队
	public void yaoqing()
	{
		PlaySound();
		OtherClick();
		// A missing "group" key allows the invite; only a stored 0 blocks it.
		if(PlayerPrefs.HasKey("group") &&  PlayerPrefs.GetInt("group") == 0)
		{
			Global.Alert("已关闭组队,请前往队伍界面勾选允许组队");
			return ;
		}
		else
		{
			Global.mInterClient.FastTeam(MemberName);	
		}
	}
	#endregion
	
	#region 工会职位
	#region 提升工会
	public void tisheng()
	{
		PlaySound();
		OtherClick();
		// Only title 1000 may promote; the request passes 1 for MemberName, and the roster is
		// fetched again 0.01 s later.
		if(Global.mInterClient.mMainCharacter.mGuildTitle == 1000)
		{
			Global.mInterClient.ChangeGuildMemberTitle(Global.mInterClient.mMainCharacter.mGuildName,MemberName,1);
			clearMemberData();
			this.Invoke("reqlistguild",0.01f);
		}
		else
		{
			Global.Alert("权限不够,无法进行此项操作");	
		}
	}
	#endregion
	#region 降低工会
	public void jiangdi()
	{
		PlaySound();
		OtherClick();
		if(Global.mInterClient.mMainCharacter.mGuildTitle == 1000)
		{
			Global.mInterClient.ChangeGuildMemberTitle(Global.mInterClient.mMainCharacter.mGuildName,MemberName,0);
			clearMemberData();
			this.Invoke("reqlistguild",0.01f);
		}
		else if(Global.mInterClient.mMainCharacter.mGuildTitle == 200)
		{
			// A title-200 caller may demote only members whose title in arr is below 200, such as
			// 102; the default of 1000 makes the check fail when the name is not in arr.
			int t_title = 1000;
			foreach(MemberType m in arr)
			{
				if(m.Name == MemberName)
				{
					t_title = m.Zhiwei;
					break;
				}
			}
			if(Global.mInterClient.mMainCharacter.mGuildTitle > t_title)
			{
				Global.mInterClient.ChangeGuildMemberTitle(Global.mInterClient.mMainCharacter.mGuildName,MemberName,0);
				clearMemberData();
				this.Invoke("reqlistguild",0.01f);
			}
			else
			{
				Global.Alert("权限不够,无法进行此项操作");	
			}
		}
		else
		{
			Global.Alert("权限不够,无法进行此项操作");	
		}
	}
	#endregion
	
	#region 传位
	public void chuanwei()
	{
		PlaySound();
		OtherClick();
		if(Global.mInterClient.mMainCharacter.mGuildTitle == 1000)   //会长传位
		{
			// Only opens the confirmation; queding sends the request once the user confirms.
			UIMsgReceive.instance.confirmWindow.Init(chuanweitext, new ConfirmWindow.OKorCancle(queding), null,
                    "确认提示", "确  定", "取  消", string.Empty, string.Empty);
		}
		else if(Global.mInterClient.mMainCharacter.mGuildTitle == 200)   //长老传位
		{
			// Same rule as jiangdi: the target must be listed in arr with a title below 200.
			int t_title = 1000;
			foreach(MemberType m in arr)
			{
				if(m.Name.Equals(MemberName))
				{
					t_title = m.Zhiwei;
					break;
				}
			}
			if(Global.mInterClient.mMainCharacter.mGuildTitle > t_title )
			{
				UIMsgReceive.instance.confirmWindow.Init(chuanweitext, new ConfirmWindow.OKorCancle(queding), null,
                    "确认提示", "确  定", "取  消", string.Empty, string.Empty);
			}
			else
			{
				Global.Alert("权限不够,无法进行此项操作");	
			}
		}
		else
		{
			Global.Alert("权限不够,无法进行此项操作");	
		}
	}
	
	public void queding(bool choose)
	{
		// Cancelling returns before ChuanWeiPanel is hidden. On confirm, the request passes the
		// caller's own title, 1000 or 200, for MemberName.
		if(choose != true) return;
		PlaySound();
		if(Global.mInterClient.mMainCharacter.mGuildTitle == 1000)   //会长传位
		{
			Global.mInterClient.ChangeGuildMemberTitle(Global.mInterClient.mMainCharacter.mGuildName,MemberName,1000);
			clearMemberData();
			this.Invoke("reqlistguild",0.01f);
		}
		if(Global.mInterClient.mMainCharacter.mGuildTitle == 200)   //长老传位
		{
			Global.mInterClient.ChangeGuildMemberTitle(Global.mInterClient.mMainCharacter.mGuildName,MemberName,200);
			clearMemberData();
			this.Invoke("reqlistguild",0.01f);
		}
		ChuanWeiPanel.SetActive(false);
	}
	public void quxiao()
	{
		PlaySound();
		ChuanWeiPanel.SetActive(false);
	}
	#endregion
	
	#region 踢出公会
	public void tichu()
	{
		PlaySound();
		OtherClick();
		if(Global.mInterClient.mMainCharacter.mGuildTitle == 1000)
		{
			// Title 1000 only; sends 0 for MemberName, then fetches the roster again.
			Global.mInterClient.ChangeGuildMemberTitle(Global.mInterClient.mMainCharacter.mGuildName,MemberName,0);
			clearMemberData();
			this.Invoke("reqlistguild",0.01f);
		}
		else
		{
			Global.Alert("权限不够,无法进行此项操作");	
		}
	}
	#endregion
	#endregion
	
	private void reqlistguild()
	{
		// Asks the server for the local guild's member list with argument 101; the caller has
		// already cleared the rows.
		Global.mInterClient.ListGuildMember(Global.mInterClient.mMainCharacter.mGuildName,101);
	}
	
	private void OtherClick()
	{
		// Shared reset run by every action: it hides both menus and marks the panel closed, so the
		// next row click opens it afresh.
		appellation.SetActive(false);
		MemberOperationPanel.SetActive(false);
		MemberOperationStat = 0;
	}
	
	private void PlaySound()
	{
		Global.OpenCloseSound();
	}
	
	public void OnSetAppellationClick()
	{
		PlaySound();
		OtherClick();
		// Titles 1000 and 200 may open the appellation picker, but each option below sends its
		// request only for title 1000.
		if(Global.mInterClient.mMainCharacter.mGuildTitle == 1000 || Global.mInterClient.mMainCharacter.mGuildTitle == 200)
		{
			appellation.SetActive(true);
		}
		else
		{
			Global.Alert("权限不够,无法进行此项操作");	
		}
	}	
	
	void OnLordWifeClick()
	{
		PlaySound();
		OtherClick();
		
		if(Global.mInterClient.mMainCharacter.mGuildTitle == 1000)
		{
			// The appellation options pass codes 1000000 to 1000004 as the title and, unlike the
			// actions above, do not fetch the list again.
			Global.mInterClient.ChangeGuildMemberTitle(Global.mInterClient.mMainCharacter.mGuildName, MemberName, 1000000);
		}
		else
		{
			Global.Alert("权限不够,无法进行此项操作");
		}
	}
	
	void OnLeftHufaClick()
	{
		PlaySound();
		OtherClick();
		
		if(Global.mInterClient.mMainCharacter.mGuildTitle == 1000)
		{
			Global.mInterClient.ChangeGuildMemberTitle(Global.mInterClient.mMainCharacter.mGuildName, MemberName, 1000001);
		}
		else
		{
			Global.Alert("权限不够,无法进行此项操作");
		}
	}
	
	void OnRightHufaClick()
	{
		PlaySound();
		OtherClick();
		
		if(Global.mInterClient.mMainCharacter.mGuildTitle == 1000)
		{
			Global.mInterClient.ChangeGuildMemberTitle(Global.mInterClient.mMainCharacter.mGuildName, MemberName, 1000002);
		}
		else
		{
			Global.Alert("权限不够,无法进行此项操作");
		}
	}
	
	void OnGeneralClick()
	{
		PlaySound();
		OtherClick();
		
		if(Global.mInterClient.mMainCharacter.mGuildTitle == 1000)
		{
			Global.mInterClient.ChangeGuildMemberTitle(Global.mInterClient.mMainCharacter.mGuildName, MemberName, 1000004);
		}
		else
		{
			Global.Alert("权限不够,无法进行此项操作");
		}
	}
	
	void OnMarshalClick()
	{
		PlaySound();
		OtherClick();
		
		if(Global.mInterClient.mMainCharacter.mGuildTitle == 1000)
		{
			Global.mInterClient.ChangeGuildMemberTitle(Global.mInterClient.mMainCharacter.mGuildName, MemberName, 1000003);
		}
		else
		{
			Global.Alert("权限不够,无法进行此项操作");
		}
	}
}
