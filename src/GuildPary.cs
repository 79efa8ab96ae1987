/*
 * Runs the guild tree prayer panel. Start hooks message 16403, wires the buttons, shows the JiaZai
 * loader and requests the tree state. Replies arrive in LuaMsgCallback, which parses them into
 * guildtreeInfo and redraws through UpdateInfo. Talk id 1 carries the full state and also restarts
 * both countdowns and builds the reward item, while ids 2 to 6 update parts of it. Two coroutines
 * tick the free-prayer and reward countdowns once a second, the crit popup runs on timed Invoke
 * calls, and OnDestroy removes the listener added in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AFEngine;
public class GuildPary : MonoBehaviour {

	public UISprite Exp;                     //经验条
	
	public UISprite Pary0;                  //免费祈福按钮
	public UILabel Pary0Time;                //距离下次可免费祈福倒计时

	public UISprite Pary1;                  //绑定祈福按钮
	public UILabel  Pary1Desc;        //绑定祈福按钮简介
	public UILabel  Pary1GoldNum;     //绑定元宝数量
	
	public UISprite Pary2;                  //元宝祈福按钮
	public UILabel  Pary2GoldNum;		//元宝数量
	
	public UISprite HelpButton;            //帮助按钮
	
	public UISprite Schedule;                 //等级进度显示
	public UILabel ScheduleName;             //等级称呼
	
	public UISprite GetRewardButton;       //领取奖励按钮
	public UIWidget GetRewardTimeShow;      //当前时段剩余显示
	public UILabel GetRewardTime;             //当前时段剩余
	public UILabel GetRewardState;            //奖励状态
	
	public GameObject RewardPrefab;          //奖励
	public UIGrid RewardGrid;                //奖励容器
	RewardItem RewardGoods;                  //奖励引用
	
	public Crit crit;
	
	public GameObject[] LevelEffects;
	public GameObject SucceedEffect;
	
	
	GuildtreeInfo guildtreeInfo = new GuildtreeInfo();
	
	/// <summary>
	/// Click throttle: cleared when a reward request is sent and set back 0.2 s later by
	/// ClickGetRewardDelay.
	/// </summary>
	bool IsCanGetReward = true;
	
	int freeWateCDTime;             //免费祈福倒计时
	
	int getRewardCDTime;            //领取奖励倒计时
	
	/// <summary>
	/// The level last seen; while FirstOpen is true it follows the current level, so opening the
	/// panel plays no level-up effect.
	/// </summary>
	int FirstLv;                    //上次获得的等级
	bool FirstOpen = true;          //首次打开
	// Use this for initialization
	void Start () {
		AFEngine.MsgDispatch.AddListener(16403, LuaMsgCallback);
		UIEventListener.Get(Pary0.gameObject).onClick = Pary0Callback;
		UIEventListener.Get(Pary1.gameObject).onClick = Pary1Callback;
		UIEventListener.Get(Pary2.gameObject).onClick = Pary2Callback;
		UIEventListener.Get(HelpButton.gameObject).onClick = HelpButtonCallback;
		UIEventListener.Get(GetRewardButton.gameObject).onClick = GetRewardButtonCallback;
		UIMsgReceive.instance.JiaZai.SetActive(true);
		
		NewGuildManager.Instance().ReqGuildTreeInfo();
	}
	
	void LuaMsgCallback(object param)
	{
		Dictionary<object,object> msg = (Dictionary<object,object>)param;
		string content = string.Empty;
		
		// The message text is split on '?' with empty pieces dropped, and only the first piece is
		// kept and written back into msg; an empty or all-'?' text returns before the window id is
		// checked.
		string[] msg_talkids = ((string)msg["msg"]).Split(new char[]{'?'},System.StringSplitOptions.RemoveEmptyEntries);
		if(msg_talkids.Length == 0) return;
		msg["msg"] = msg_talkids[0];
		
		int id = (int)msg["windowid"];
		// Only window 85 belongs to this panel.
		if(id != 85) return;
		
		int talkID = (int)msg["talkid"];
		switch(talkID)
		{
			case 1:
			{
				content = (string)msg["msg"];
				guildtreeInfo.Parse(content);
				
				SetGetRewardCDTime();
			
				UpdateInfo();
				SetWateCDTime();
			
				SetRewardGood();
				UIMsgReceive.instance.JiaZai.SetActive(false);
				// FirstOpen is cleared only after the full-state reply has been drawn.
				FirstOpen = false;
			}break;
			case 2:
			{
				content = (string)msg["msg"];
				guildtreeInfo.ParsePartAtt(2, content);
				UpdateInfo();
				SetWateCDTime();
			}break;
			case 3:
			{
				content = (string)msg["msg"];
				guildtreeInfo.ParsePartAtt(3, content);
				UpdateInfo();
			}break;
			case 4:
			{
				content = (string)msg["msg"];
				guildtreeInfo.ParsePartAtt(4, content);
				UpdateInfo();
			}break;
			case 5:
			{
				content = (string)msg["msg"];
				guildtreeInfo.ParsePartAtt(5, content);	
				UpdateInfo();
				// ElevateGrow drives the crit popup; values below 1 show nothing.
				Crit(guildtreeInfo.ElevateGrow);
			}break;
			case 6:
			{
				content = (string)msg["msg"];
				guildtreeInfo.ParsePartAtt(6, content);	
				SetGetRewardCDTime();
				UpdateInfo();
			}break;
		}
	}
	
	//免费祈福
	void Pary0Callback(GameObject obj)
	{
		NewGuildManager.Instance().ReqFreePray();
	}
	
	//绑定祈福
	void Pary1Callback(GameObject obj)
	{
		NewGuildManager.Instance().ReqBindGoldPray();
	}
	
	//元宝祈福
	void Pary2Callback(GameObject obj)
	{
		NewGuildManager.Instance().ReqGoldPray();
	}
	
	void HelpButtonCallback(GameObject obj)
	{	
		Global.uiMsgReceive.HelpPanel.ShowHelp("祈福规则","每天0点 ~ 19：00可进行神树祈福操作\n1.普通祈福\n普通祈福为免费操作，每天0点刷新，可操作1次，操作完后进入冷却.次日重置，每次普通祈福+1点成长值，贡献+5\n2.绑元祈福\n消耗100绑定元宝可进行祈福操作，每次操作成长度+2，贡献+10\n3.元宝祈福\n消耗100元宝可进行祈福操作，次数无限制，每次操作成长度+3，贡献+30\n4.活动开启需要公会频道公告\n祈福活动已开启，快去领取奖励吧",98,"Default",792,412);
	}
	
	void GetRewardButtonCallback(GameObject obj)
	{
		// An isCanGetReward of 1 is treated as already claimed, matching the button state set in
		// UpdateInfo.
		if(guildtreeInfo.isCanGetReward == 1)
		{
			Global.Alert("已领取！");
			return;
		}
		if(IsCanGetReward)
		{
			GetReward();
		}
	}
	
	IEnumerator ClickGetRewardDelay()
	{
		yield return new WaitForSeconds(0.2f);
		IsCanGetReward = true;
	}
	
	void UpdateInfo()
	{	
		// Levels 0 to 2 each fill a third of the bar: treeLv*0.333 plus that level's progress
		// times 0.333. Level 1 with grow1 100, grow2 300 and grow 200 gives (100/200)*0.333+0.333
		// ≈ 0.4995. At level 3 the ratio is 1, and any other level leaves 0/1, so only the base
		// counts.
		float grade =  guildtreeInfo.treeLv * 0.333f;
		float growTemp1 = 1f;
		float growTemp2 = 0f;
		if(guildtreeInfo.treeLv == 0)
		{
			growTemp1 = guildtreeInfo.grow1;
			growTemp2 = guildtreeInfo.grow;
		}
		else if(guildtreeInfo.treeLv == 1)
		{
			growTemp1 = guildtreeInfo.grow2 - guildtreeInfo.grow1;
			growTemp2 = (float)guildtreeInfo.grow - (float)guildtreeInfo.grow1;
		}
		else if(guildtreeInfo.treeLv == 2)
		{
			growTemp1 = guildtreeInfo.grow3 - guildtreeInfo.grow2;
			growTemp2 = (float)guildtreeInfo.grow - (float)guildtreeInfo.grow2;
		}
		else if(guildtreeInfo.treeLv == 3)
		{
			growTemp1 = guildtreeInfo.grow;
			growTemp2 = guildtreeInfo.grow;
		}
		
		Exp.fillAmount =  growTemp2/growTemp1 * 0.333f + grade;
			
		Schedule.spriteName = "tree" + guildtreeInfo.treeLv;
		ScheduleName.text = GetScheduleName(guildtreeInfo.treeLv);
		
		Pary1GoldNum.text = guildtreeInfo.needBindGold.ToString();
		Pary2GoldNum.text = guildtreeInfo.needGold.ToString();
		Pary1Desc.text = "除虫[00ff00]("+guildtreeInfo.bindParyCount+"/"+guildtreeInfo.bindParyMaxCount+")[-]";

		if(guildtreeInfo.isCanGetReward == 1)
		{
			GetRewardState.text = "已领取";
			GetRewardButton.spriteName = "huianniu";
		}
		else
		{
			GetRewardState.text = "领取";
			GetRewardButton.spriteName = "fanniu";
		}
		
		// A running reward countdown greys the button even when the reward is unclaimed.
		if(getRewardCDTime > 0)
		{
			GetRewardButton.spriteName = "huianniu";
		}
		
		int lvsCount = LevelEffects.Length;
		// Only the effect whose index equals treeLv is active; null entries are skipped.
		for(int i = 0; i < lvsCount; i++)
		{
			if(guildtreeInfo.treeLv == i)
			{
				if(LevelEffects[i] != null && LevelEffects[i].activeSelf == false)
				{
					LevelEffects[i].SetActive(true);
				}
			}
			else
			{
				if(LevelEffects[i] != null && LevelEffects[i].activeSelf == true)
				{
					LevelEffects[i].SetActive(false);
				}
			}
		}
		
		if(FirstOpen)
		{
			FirstLv = guildtreeInfo.treeLv;
		}
		
		//等级成长，播放特效
		if(guildtreeInfo.treeLv > FirstLv)
		{
			Debug.Log("播放等级提升特效！");
			FirstLv = guildtreeInfo.treeLv;
			// Switched off and then on so the effect restarts even if it is still active.
			SucceedEffect.SetActive(false);
			SucceedEffect.SetActive(true);
		}
	}
	
	void SetWateCDTime()
	{
		freeWateCDTime = guildtreeInfo.freeWaterCountdown;
		
		// StopCoroutine with the string name halts the earlier countdown, so two loops never tick
		// the same value.
		StopCoroutine("BeginFreeWateCD");
		StartCoroutine("BeginFreeWateCD");
	}
	
	void GetReward()
	{
		// A request is sent only once the countdown has run out.
		if(getRewardCDTime <= 0)
		{
			Debug.Log("获取奖励");
			NewGuildManager.Instance().ReqGetReward();
			IsCanGetReward = false;
			
			StopCoroutine("ClickGetRewardDelay");
			StartCoroutine("ClickGetRewardDelay");
		}
		else
		{
			if(IsCanGetReward)
			{
				Global.Alert("时间未到！");
			}
			else
			{
				Debug.Log("正在从服务器获取奖励");
			}
		}
	}
	
	IEnumerator BeginFreeWateCD()
	{
		while(true)
		{
			// The value is decremented before the check, so the first display is one second lower
			// (3661 first shows 01:01:00), and a start value of 1 or less shows the free label at
			// once.
			freeWateCDTime --;
			if(freeWateCDTime > 0)
			{
				SetFreeWaterCountdown();
				yield return new WaitForSeconds(1f);
			}
			else
			{
				Pary0Time.text = "[fcf476]免费[-]";
				break;
			}
		}
	}
	
	void SetFreeWaterCountdown()
	{
		// Splits seconds into h:m:s with two-digit padding; hours above 99 simply print more
		// digits.
		int hour = freeWateCDTime/3600;
		int minute = (freeWateCDTime%3600)/60;
		int se = (freeWateCDTime%60);
		
		string shour = hour < 10 ? "0" + hour: hour.ToString();
		string sminute = minute < 10 ? "0" + minute: minute.ToString();
		string sse = se < 10 ? "0" + se: se.ToString();
		
		Pary0Time.text = "[fcf476]"+shour+":"+sminute+":"+sse+"[-]";
	}
	
	void SetGetRewardCDTime()
	{
		getRewardCDTime = guildtreeInfo.countDowm;
		
		// Shown each time the countdown restarts and hidden when it reaches zero.
		GetRewardTimeShow.gameObject.SetActive(true);
				
		StopCoroutine("BeginGetRewardCD");
		StartCoroutine("BeginGetRewardCD");
	}
	
	IEnumerator BeginGetRewardCD()
	{
		while(true)
		{
			getRewardCDTime --;
			if(getRewardCDTime > 0)
			{
				SetGetRewardCountdown();
				yield return new WaitForSeconds(1f);
			}
			else
			{
				GetRewardTime.text = "[fcf476]00:00:00[-]";
				GetRewardTimeShow.gameObject.SetActive(false);
				break;
			}
		}
	}
	
	void SetGetRewardCountdown()
	{
		int hour = getRewardCDTime/3600;
		int minute = (getRewardCDTime%3600)/60;
		int se = (getRewardCDTime%60);
		
		string shour = hour < 10 ? "0" + hour: hour.ToString();
		string sminute = minute < 10 ? "0" + minute: minute.ToString();
		string sse = se < 10 ? "0" + se: se.ToString();
		
		GetRewardTime.text = "[fcf476]"+shour+":"+sminute+":"+sse+"[-]";
	}
	
	string GetScheduleName(int lv)
	{
		switch(lv)
		{
			case 0: return "萌芽";
			case 1: return "成萌";
			case 2: return "繁茂";
			case 3: return "参天";
		}
		
		// Levels outside 0 to 3 fall back to the level-0 name.
		return "萌芽";
	}
	
	void SetRewardGood()
	{
		// The reward item is created once; later calls change only its count, so its type stays
		// the one from the first creation.
		if(RewardGoods == null)
		{
			CreateGood(guildtreeInfo.rewardId, guildtreeInfo.rewardNum);
		}
		else
		{
			RewardGoods.SetNumber(guildtreeInfo.rewardNum.ToString());	
		}
		RewardGrid.Reposition();
	}
	
	//创建一个物品
	void CreateGood(int typeid, int haveNum)
	{
		// Instantiate clones the prefab's RewardItem component together with its GameObject.
		RewardItem good = (RewardItem)Instantiate(RewardPrefab.GetComponent<RewardItem>());
		if(good != null)
		{
			good.transform.parent = RewardGrid.gameObject.transform;
			good.transform.localScale = Vector3.one;
			good.AutoSetData(typeid,haveNum.ToString(),null);
			RewardGoods = good;
		}
	}
	
	public void Crit(int critNum)
	{
		if(critNum < 1) return;
		crit.mCritNum.text = critNum.ToString();
		
		// Stops any running scale tween and hides the panel, so a new crit starts again from scale
		// 5.
		iTween.Stop(crit.mCritPanel);
		crit.mCritPanel.SetActive(false);
		
		/* 放大设置 */
		crit.mCritPanel.transform.localScale = new Vector3(5.0f,5.0f,1.0f);
		
		// CancelInvoke keeps rapid crits from stacking; the panel appears 0.3 s later and shrinks
		// to 0.6 over 0.3 s.
		CancelInvoke("ScaleCrit");
		Invoke("ScaleCrit",0.3f);
	}
	
	void ScaleCrit()
	{	
		crit.mCritPanel.SetActive(true);
		
		iTween.ScaleTo(crit.mCritPanel,iTween.Hash("scale",new Vector3(0.6f,0.6f,1.0f), "islocal",true,
                            "time",0.3f,"EaseType", iTween.EaseType.linear));
		
		
		CancelInvoke("HideCritPanel");
		// Hidden and reset to scale one 3 s after it appears; a later ScaleCrit cancels a pending
		// hide.
		Invoke("HideCritPanel",3.0f);
	}
	
	void HideCritPanel()
	{
		crit.mCritPanel.transform.localScale = Vector3.one;
		crit.mCritPanel.SetActive(false);
	}
	
	void OnDestroy()
	{
		// Uses the same id and callback as Start, so the dispatcher drops this handler when the
		// panel is destroyed.
		AFEngine.MsgDispatch.RemoveListener(16403, LuaMsgCallback);
	}
}
