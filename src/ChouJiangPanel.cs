/*
 * Drives a 12-sector prize wheel that talks to a game script through TalkLua and to HTTP endpoints
 * through Global.netload. Start shows the loading indicator and sends talk "100". Replies arrive
 * in OnNpcTalkWindow; a talkid 1 message loads the reward image, and when that load finishes
 * StartOk reveals the panel and fetches both record lists. A click sends a signed draw request,
 * and a code-2 reply stores the target sector and sets action to 0. FixedUpdate's Rotate then
 * steps through its accelerate, cruise, seek and slow-down phases before ShowResult refreshes the
 * lists and sends "102". The shared running flag refuses a second draw until ShowJieGuo or a
 * failure code clears it.
 */
using UnityEngine;
using System.Collections;
using AFEngine;
using System.Collections.Generic;
using ChouJiang;

public class ChouJiangPanel : MonoBehaviour
{
	public GameObject mContent;
	
	public UITexture mRewardTexture;
	
	public UILabel mCountText;
	
	public UILabel mShareText;
	
	public UIPanel mRightUpPanel;
	
	public UILabel mRightUpText;
	
	public UILabel mRightDownText;
	
	public GameObject mBtnQueDing;
	
	public GameObject mShareButton;
	
	public GameObject mWhite;
	
	public GameObject mPointer;
	
	public GameObject mJieGuo;
	
	public RewardItem mItem;
	
	public UIScrollBar mRightUpSlider;
	
	public UIScrollBar mRightDownSlider;
	
	public List<UISprite> mDengList1;
	
	public List<UISprite> mDengList2;
	
	private int RUNNING_COUNT = 2;
	
	/// <summary>
	/// Sector under the pointer, 1 to 12, advanced by RotatePointer each time 30 degrees
	/// accumulate.
	/// </summary>
	private int nowPosition = 1;
	
	/// <summary>
	/// Sector id from a successful draw; phase 2 spins until nowPosition equals it, and nowPosition
	/// only takes values 1 to 12.
	/// </summary>
	private int targetPosition = 1;
	
	private bool isDengShan = true;
	
	private int rewardId;
	
	private string rewardName;
	
	private bool running;
	
	private bool alpha1 = true;
	
	private float dengTime = 0;
	
	/// <summary>
	/// Rotate phase: 0 to 3 spin the pointer, and any value above 3 means idle.
	/// </summary>
	private int action = 4;
	
	private int now = 1;
	
	private float ttime = 0;
	
	private ChouJiangHelper helper = new ChouJiangHelper();

	private float mRollTime = 0.02f;
	
	private string mShareEvent;
	
	/// <summary>
	/// Degrees turned since the last sector boundary; RotatePointer subtracts 30 at each boundary.
	/// </summary>
	private float nowAngle = 0;
	
	/// <summary>
	/// Set once per sector when nowAngle passes 15, so the white highlight moves exactly once per
	/// sector.
	/// </summary>
	private bool isCross15 = false;
	
	
	void Start()
	{
		// Broadcast scrolling stays off until DelayStartRoll, started in StartOk, turns it on 2
		// seconds later.
		canRoll = false;
		mContent.SetActive(false);
		Global.uiMsgReceive.JiaZai.SetActive(true);
		TalkLua("100");
	}
	
	private void StartOk()
	{
		Global.uiMsgReceive.JiaZai.SetActive(false);
		mContent.SetActive(true);
		PHPLoadMyChouJiang();
		PHPLoadAllChouJiang();
		mRightUpSlider.value = 0.1f;
		mRightUpSlider.barSize = 0.16f;
		mRightUpSlider.Karl_IsChange = true;
		mRightDownSlider.barSize = 0.32f;
		mRightDownSlider.Karl_IsChange = true;
		mWhite.gameObject.SetActive(false);
		StartCoroutine(DelayStartRoll());
		StartCoroutine(DelayLoadAllChouJiang());
	}
	
	private IEnumerator DelayStartRoll()
	{
		yield return new WaitForSeconds(2);
		canRoll = true;
	}
	
	void Update()
	{
		DengShan ();	
	}
	
	void FixedUpdate ()
	{
		Rotate ();
	}
		
	private void OnEnable()
	{
		MsgDispatch.AddListener(EventNames.ON_NPC_TALK_WINDOW, OnNpcTalkWindow);
	}
	
	private void OnDisable()
	{
		MsgDispatch.RemoveListener(EventNames.ON_NPC_TALK_WINDOW, OnNpcTalkWindow);
	}
	
	void OnDestroy()
	{
		// A draw still in progress when the panel is destroyed sends the same "102" talk that
		// ShowResult would have sent.
		if (running )
		{
			TalkLua("102");	
		}
	}
		
	/// <summary>
	/// 指针的旋转动画效果处理
	/// </summary>
	private void Rotate()
	{
		// PHPChouJiangDone starts the sequence by setting action to 0.
		if( action  > 3)
		{
			return;
		}
		ttime += Time.fixedDeltaTime;
		switch (action)
		{
			case 0:
				ttime = 0;
				// Phase 0 accelerates: the speed factor now/12 rises from about 0.08 to 1 over one
				// full turn of 12 sectors.
				if(RotatePointer(now/12f ))
				{
					now++;
				}
				if(now > 12)
				{
					now = 1;
					action = 1;
				}
				break;
			case 1:
				ttime = 0;
				// Phase 1 holds full speed for RUNNING_COUNT*12 sectors, which is 24 with the
				// default of 2.
				if(RotatePointer(1))
				{
					now++;
				}
				if(now > RUNNING_COUNT*12)
				{
					now = 1;
					action = 2;
				}
				break;
			case 2:
				ttime = 0;
				RotatePointer(1);
				if(nowPosition == targetPosition)
				{
					action = 3;
				}
				break;
			case 3:
				ttime = 0;
				// Phase 3 slows down: (1.1 - now/12)/2 falls from about 0.51 at now=1 to 0.05 at
				// now=12; after 12 sectors, one whole turn, the pointer is back on the target
				// sector.
				if(RotatePointer((1.1f - now/12f)/2 ))
				{
					now++;
				}
				if(now > 12)
				{
					// Discards the leftover nowAngle so the pointer rests exactly on the sector's
					// angle.
					AdjustPointerAngle();
					StartCoroutine(ShowResult());
					action = 4;
					now = 1;
				}
				break;
		}
	}
	/// <summary>
	/// 调整指针的最终角度到指定的值
	/// </summary>
	private void AdjustPointerAngle()
	{
		float rotateX = 0f;
		float rotateY = 180f;
		// Each sector spans 30 degrees with sector 1 at 0, so sector 4 gives 90 degrees on z.
		float rotateZ = (nowPosition-1) * 30;
		mPointer.transform.localEulerAngles = new Vector3(rotateX,rotateY,rotateZ);
	}
	
	private IEnumerator ShowResult()
	{
		yield return new WaitForSeconds(0.5f);
		PHPLoadMyChouJiang();
		PHPLoadAllChouJiang();
		TalkLua("102");
		isDengShan = true;
	}
	
	/// <summary>
	/// 声音
	/// </summary>
	public void Sound()
	{
		Global.OpenCloseSound();
	}
	
	/// <summary>
	///  抽奖
	/// </summary>
	public void OnChouJiangClick()
	{
		// The check relies on the running flag, which is cleared only by ShowJieGuo or by failure
		// codes 0 and 1.
		if(running)
		{
			Global.Alert("请等待本次抽奖完成。");
			return;
		}
		running = true;
		// Lights every lamp fully; if the draw succeeds isDengShan is cleared, so the lamps stay
		// lit until ShowResult turns blinking back on.
		foreach (UISprite widget in mDengList1)
		{
			widget.alpha = 1f;
		}
		foreach (UISprite widget in mDengList2)
		{
			widget.alpha = 1f;
		}
		PHPChouJiang();
	}
	
	/// <summary>
	/// 帮助
	/// </summary>
	public void OnHelpClick()
	{
		TalkLua("101");
	}
	
	/// <summary>
	/// 确定
	/// </summary>
	public void OnQueDing()
	{
		mJieGuo.SetActive(false);
	}
	
	/// <summary>
	/// 分享
	/// </summary>
	public void OnFenxiang()
	{
		
	}
	public delegate void ShareCallBack(bool successful);

    private void shareCallBack(bool successful)
    {
        // Only a successful share sends the stored event as a talk id; HandleTalkid_1 takes that
        // event from the fourth field of a talkid 1 message.
        if (!successful)
        {
            return;
        }
        TalkLua(mShareEvent);
    }
	
	/// <summary>
	/// 鼠标移到滚动文字上，停止滚动
	/// </summary>
	private bool canRoll = true;
	public void OnRightUpTextPressDown()
	{
		canRoll = false;
	}
	
	/// <summary>
	/// 鼠标离开滚动文字上，开始滚动
	/// </summary>
	public void OnRightUpTextPressUp()
	{
		canRoll = true;
	}
	
	/// <summary>
	/// Ons the npc talk window.
	/// </summary>
	private void OnNpcTalkWindow(object param)
	{
		Dictionary<object, object> dic = (Dictionary<object, object>)param;
		int windowId = (int)dic["windowid"];
		int talkId =  (int)dic["talkid"];
		string msg = (string)dic["msg"];
		//去掉后面多余的
		msg = msg.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries)[0];
		// Messages for any window other than 60 are ignored; talkid 1 sets up the reward image and
		// texts, 2 updates the count, 3 shows the rules help and 10 shows the prize.
		if(windowId!= 60)
		{
			return;
		}
		switch(talkId)
		{
			case 1:
				HandleTalkid_1(msg);		
				break;
			case 2:
				SetCountText(msg);
				break;
			case 3:
				Global.uiMsgReceive.HelpPanel.ShowHelp("抽奖规则", msg, 99, "Default", 792, 412);
				break;
			case 10:
				ShowJieGuo(msg);
				break;
		}
	}
	
	/// <summary>
	/// 处理Talkid_1的信息 
	/// </summary>
	private void HandleTalkid_1(string content)
	{
		//宝箱_0.png_奖励：10000绑定铜钱_今天拥有1次抽奖机会_{breakcode15}1.拥有1次抽奖机会。2.每天登录自动获得1次抽奖机会。_event:function_OnFenxiang
		string[] texts = content.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
		// Empty fields are dropped by the split, so they shift later fields down; the first two
		// fields are required, and the share text and share event are optional.
		LoadRewardTexture(texts[0]);
		SetCountText(texts[1]);
		if(texts.Length>=3)
		{
			SetShareText(texts[2]);
		}
		if(texts.Length>=4)
		{
			mShareEvent = texts[3];
			SetShareButtonActive(true);
		}
	}

	private IEnumerator DelayLoadAllChouJiang()
	{
		while(true)
		{
			yield return new WaitForSeconds(30);
			PHPLoadAllChouJiang();
		}
	}
	
	/// <summary>
	/// 指针的旋转 
	/// </summary>
	private bool RotatePointer(float xishu)
	{
		// Speed is 700 degrees per second times the factor; with a 0.02 s fixed step, full speed
		// turns 14 degrees per call, less than one 30-degree sector.
		float rotate = Time.fixedDeltaTime * 700 * xishu;
		mPointer.transform.Rotate(new Vector3(0, 0, rotate));
		nowAngle += rotate;
		if(!isCross15 && nowAngle >= 15)
		{
			isCross15 = true;
			RotateWhite();
		}
		if(nowAngle >= 30)
		{
			nowAngle = nowAngle - 30;
			// Keeps the remainder for the next sector and wraps 12 back to 1; returning true tells
			// Rotate that one sector was passed.
			nowPosition = ++nowPosition>12?1:nowPosition;
			isCross15 = false;
			return true;
		}
		return false;
	}
	
	private void RotateWhite()
	{
		mWhite.gameObject.SetActive(true);
		mWhite.transform.Rotate(new Vector3(0, 0, 30));
	}
	
	
	
	/// <summary>
	/// 个人抽奖信息 
	/// </summary>
	private void PHPLoadMyChouJiang()
	{
		string account = DisplayMap.mLoginName;
		string playername = ((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mName;
		// Only the player name is encoded; the account goes into the query unchanged.
		playername = helper.UrlEncode(playername);
		string url = ChouJiangHelper.URL_MY +"?account="+
						account+"&playername="+playername;
		Global.netload.LoadText(url, PHPLoadMyChouJiangDone);
	}
	
	private void PHPLoadMyChouJiangDone(object retVal, object param)
	{
		string my = (string)retVal;
		string done = string.Empty;
		// Expects a JSON object with a "record" array whose items have "time" and "msg"; each item
		// becomes one line of the lower list.
		JsonData js = JsonMapper.ToObject(my);
		JsonData jp = js["record"];
		for (int i = 0; i < jp.Count; i++)
		{
			string time = jp[i]["time"].ToString();
			string msg = jp[i]["msg"].ToString();
			done += time+msg+"\n";
		}
		mRightDownText.text = done;
		mRightDownSlider.value = 0.1f;
	}
	
	private void PHPLoadAllChouJiang()
	{
		string url = ChouJiangHelper.URL_NEW;
		Global.netload.LoadText(url, (retVal,param)=>
		{
			mRightUpText.text = (string)retVal;
		});
	}
	
	/// <summary>
	/// 抽奖
	/// </summary>
	private void PHPChouJiang()
	{
		string account = DisplayMap.mLoginName;
		string playername = ((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mName;
		string zoneid = DisplayMap.mServerId;
		string timestamp = helper.GetTimeStamp();
		// The hash covers account, unencoded player name, zone id, timestamp and KEY concatenated
		// in that order, while the URL carries the encoded name.
		string sign = helper.GetMD5(account + playername + zoneid +
			timestamp + ChouJiangHelper.KEY);
		string url = ChouJiangHelper.URL_CJ + "?account=" +
		  				account + "&playername=" + helper.UrlEncode(playername) + "&zoneid="
						+ zoneid + "&tstamp=" + timestamp + "&sign=" + sign ;

		Global.netload.LoadText(url, PHPChouJiangDone);
		
	}
	
	private void PHPChouJiangDone(object retVal, object param)
	{
		//retval:  code, id, code===0:系统繁忙;1:抽奖次数不足（无法抽奖）;2:抽奖成功（会通知编号id）
		
		JsonData jd = JsonMapper.ToObject((string)retVal);
		// Codes 0 and 1 show a message and free running; code 2 resets every spin variable and
		// starts phase 0; any other code changes nothing and leaves running set.
		int code = int.Parse(jd["code"].ToString());
		switch(code)
		{
			case 0:
				Global.Alert(ChouJiangHelper.TIP_ERROE);
				running = false;
				break;
			case 1:
				Global.Alert(ChouJiangHelper.TIP_ALREADY);
				running = false;
				break;
			case 2:
				targetPosition = int.Parse(jd["id"].ToString());
				action = 0;
				ttime = 0;
				now = 1;
				nowAngle = 0f;
				isCross15 = false;
				isDengShan = false;
				break;
		}
	}
	
	
	/// <summary>
	/// Sets the count text.
	/// </summary>
	/// <param name="text">Text.</param>
	private void SetCountText(string text)
	{
		mCountText.text = text;
	}
	
	/// <summary>
	/// Sets the share text.
	/// </summary>
	/// <param name="text">Text.</param>
	private void SetShareText(string text)
	{
		mShareText.text = text;
	}
	
	/// <summary>
	/// Sets the share button active.
	/// </summary>
	/// <param name="active">If set to <c>true</c> active.</param>
	private void SetShareButtonActive(bool active)
	{
		mShareButton.SetActive(active);
	}
	
	private void HandleTypeId(string typeIdStr, string numberStr)
	{
		int typeId = int.Parse(typeIdStr);
		mItem.ClearData();
		mItem.AutoSetData(typeId, numberStr);
	}
	
	private void LoadRewardTexture(string fileName)
	{
		// The talk message gives the file name without extension; ".png" is appended and the file
		// is fetched from data/zpcj/.
		string netAddress = "data/zpcj/" + fileName + ".png";
		Global.netload.LoadData(netAddress,LoadRewardTextureDone);
	}
	
	private void LoadRewardTextureDone(object retValue, object param)
	{
		byte[] bytes = (byte[]) retValue;
		// A null or undecodable image leaves the texture unchanged, but StartOk still runs, so the
		// panel opens either way.
		if(bytes!= null)
		{
			Texture2D texture = Global.byte2texture(bytes);
	        if (texture != null)
	        {
				mRewardTexture.mainTexture = texture;
				mRewardTexture.MakePixelPerfect();
	        }
		}
		//显示机器
		StartOk();
	}
	
	/// <summary>
	/// Shows the jie guo.
	/// </summary>
	private void ShowJieGuo(string msg)
	{
		mJieGuo.SetActive(true);
		// Showing the prize ends a successful draw's running state; the fields are '_'-separated
		// type id then amount, both required, and the type id must parse as an int.
		running = false;
		string[] texts = msg.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
		//type id 
		HandleTypeId(texts[0], texts[1]);
	}
	
	/// <summary>
	/// Talks the lua.
	/// </summary>
	/// <param name="talkId">Talk identifier.</param>
	private void TalkLua(string talkId)
	{
		Global.mInterClient.IconTalk("luckwheel","", talkId );
	}
	
	/// <summary>
	/// 灯闪动
	/// </summary>
	private void DengShan()
	{
		// While isDengShan is set, the two lamp groups swap every 0.25 s, one at alpha 1 and the
		// other at 0.
		if(isDengShan)
		{
			dengTime += Time.deltaTime;
			if(dengTime >= 0.25f)
			{
				dengTime = 0;
				if(alpha1)
				{
					ChangeDengAlpha(1,0);
				}
				else
				{
					ChangeDengAlpha(0,1);
				}
				alpha1 = !alpha1;
			}
		}
	}
	
	private void ChangeDengAlpha(float a, float b)
	{
		foreach (UISprite widget in mDengList1)
		{
			widget.alpha = a;
		}
		foreach (UISprite widget in mDengList2)
		{
			widget.alpha = b;
		}
	}
	
	/// <summary>
	/// 滚动抽奖播报
	/// </summary>
	private float mRollGet = 0;
	private void RollAllChouJiang()
	{
		// Advances the top bar by 0.001 every mRollTime (0.02 s), about 20 s across the full
		// range; at the end it jumps back to 0 and pauses 2 s through DelayStartRoll.
		if(!canRoll)
		{
			return;
		}
		mRollGet += Time.deltaTime;
		if(mRollGet >= mRollTime)
		{
			mRollGet = 0f;
			mRightUpSlider.value += 0.001f;
			if(mRightUpSlider.value >= 1f)
			{
				mRightUpSlider.value = 0f;
				canRoll = false;
				StartCoroutine(DelayStartRoll());
			}
		}
	}

}
