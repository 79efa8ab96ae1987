/*
 * Drives a three-tab reward window: a level-gift list, a code-redemption page and an online-time
 * list. Server text arrives through LevelData and OnLineData. Each caches its raw message per tab
 * in mLists, and rebuilds the shared row container objitem only when its own tab is active.
 * ShowList replays the cache when a tab is pressed. Each row is a Fuliobj prefab given its claim
 * state, request id (BTMSG) and item string; SetLevelButton or SetOnLineButton later switch a
 * single row to claimed. The scroll position is computed while building and applied 0.1 s later by
 * SetScrollBar, which also reveals the hidden panel.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

public class Fuli : MonoBehaviour {
	public const int DENGJILIBAO = 0;
	public const int JIHUOMADUIHUAN = 1;
	public const int ONLINE = 2;

	/// <summary>
	/// Active tab, one of the three constants above; LevelData, OnLineData and ShowList compare
	/// against it.
	/// </summary>
	public int State = 0;

	public GameObject LevelGiftPanel;
	public GameObject JiHuoMaPanel;
	public UIScrollBar ScrollBar;

	public UISprite LevelGiftButtonBG;
	public UISprite CDKEYButtonBG;
	public UISprite OnLineButtonBG;
	public UISprite Title;

	public UILabel CD_KEY;
	public UILabel DespLabel;

	public UITexture Nv;
	public Transform objitem;
	public GameObject FuLiPrefab;
	public GameObject OnLinePrefab;

	public bool GetData = false;
	public int mFromID = -1;

	/// <summary>
	/// First row found claimable; it is filled only while null, so rebuilding a list does not
	/// replace it.
	/// </summary>
	public Fuliobj HasCouldLQ = null;
	/// <summary>
	/// Rows of the list currently built, in build order with empty entries skipped; SetLevelButton
	/// indexes it and SetOnLineButton searches it.
	/// </summary>
	public List<Fuliobj> mObjList = new List<Fuliobj>();
	
	public UIMsgReceive _UIMsgReceive = null;

	private int mLevel;
	private int mRebornLevel;
	/// <summary>
	/// Scroll value from 0 to 1, computed by the list builders and applied by SetScrollBar.
	/// </summary>
	private float BarSize; 
	private UIPanel objpanel;
	private Dictionary<int, string> mLists = new Dictionary<int, string>();	// 每个页签收到的最后一个列表，按下页签时显示
	
	void Start()
	{
		// Level and reborn level are read only here, so the claimable state of level rows uses the
		// values from when the window started.
		mLevel = ((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mLevel;
		mRebornLevel = ((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mRebornLevel;
		
		ChangeTopBg();
		objpanel = objitem.GetComponent<UIPanel>();
	}
	
	/// <summary>
	/// Expects msg as entries before '?', separated by '#', each 'level_reborn;items;index'. After
	/// '?' comes a ';' list of claimed 1-based entry numbers, ending at '_', where empty and '0'
	/// items are ignored. For example, a claim list of '3;0;' marks only entry index 2 as claimed.
	/// </summary>
	public void LevelData(string msg)
	{
		// Cached before the State check, so a list received for an inactive tab is still shown
		// when that tab is pressed.
		mLists[DENGJILIBAO] = msg;
		if(State != DENGJILIBAO) return;
		string Str = msg.Split(new char[]{'?'})[0];
		string[] objstr = Str.Split(new char[]{'#'});
		string mylevelgiftStr = msg.Split(new char[]{'?'})[1].Split(new char[]{'_'})[0];
		List<string> mylevelgiftList = new List<string>();
		for(int i = 0; i < mylevelgiftStr.Split(new char[]{';'}).Length; i++)
		{
			if(mylevelgiftStr.Split(new char[]{';'})[i] == string.Empty || mylevelgiftStr.Split(new char[]{';'})[i] == "0")
				continue;
			mylevelgiftList.Add(mylevelgiftStr.Split(new char[]{';'})[i]);
		}
		
		mObjList.Clear();
		int length = 0;
		int HightLevel = 0;
		bool CanSetHight = false;
		
		// The panel stays hidden until SetScrollBar runs, so the rows are not seen before the
		// scroll position is applied.
		objpanel.alpha = 0;
		foreach(Transform old in objitem) Destroy(old.gameObject);	// 两个页签共用一个列表：新的换掉旧的
		for(int i=0;i<objstr.Length;i++)
		{
			if(string.IsNullOrEmpty(objstr[i]))
				continue;
			
			length ++;
			
			GameObject obj = (GameObject)Instantiate(FuLiPrefab);
			obj.name = "Obj" + i;
			obj.transform.parent = objitem.transform;
			obj.transform.localScale = Vector3.one;
			// Rows step down 170 units from y=120 using the raw entry index, so entry 2 sits at
			// y=-220.
			obj.transform.localPosition = new Vector3(0, 120 - i * 170, -1);
			
			Fuliobj _Fuliobj = obj.GetComponent<Fuliobj>();
			mObjList.Add(_Fuliobj);
			
			string Str2 = objstr[i].Split(new char[]{';'})[0];
			string Str3 = objstr[i].Split(new char[]{';'})[1];
			string Str4 = objstr[i].Split(new char[]{';'})[2];
			
			int leveltemp = 0;
			int.TryParse(Str2.Split(new char[]{'_'})[0], out leveltemp);
			int reborntemp = 0;
			int.TryParse(Str2.Split(new char[]{'_'})[1], out reborntemp);
			// The shown requirement folds reborn level into the hundreds: reborn 2 with level 35
			// displays 235.
			_Fuliobj.NeedParam.text = (reborntemp * 100 + leveltemp).ToString();
			
			if(mylevelgiftList.Contains((i + 1).ToString()))
			{
				_Fuliobj.LQButton.SetActive(false);
				_Fuliobj.YLQ.SetActive(true);
			}
			else
			{
				_Fuliobj.YLQ.SetActive(false);
				
				// A higher reborn level makes the row claimable regardless of level. An equal
				// reborn level falls through to the level comparison, and a lower one disables the
				// button.
				if(mRebornLevel > reborntemp)
				{
					_Fuliobj.LQButtonBG.spriteName = "lingqu_a";
					_Fuliobj.LQButton.GetComponent<Collider>().enabled = true;
					// Remembers the index of the first claimable row so the scroll bar can start
					// there.
					if(!CanSetHight)
					{
						HightLevel = i;
						CanSetHight = true;
					}
					
					if(HasCouldLQ == null)
						HasCouldLQ = _Fuliobj;
				}
				else if(mRebornLevel < reborntemp)
				{
					_Fuliobj.LQButtonBG.spriteName = "lingqu_b";
					_Fuliobj.LQButton.GetComponent<Collider>().enabled = false;
				}
				else if(mLevel >= leveltemp)
				{
					_Fuliobj.LQButtonBG.spriteName = "lingqu_a";
					_Fuliobj.LQButton.GetComponent<Collider>().enabled = true;
					if(!CanSetHight)
					{
						HightLevel = i;
						CanSetHight = true;
					}
					
					if(HasCouldLQ == null)
						HasCouldLQ = _Fuliobj;
				}
				else
				{
					_Fuliobj.LQButtonBG.spriteName = "lingqu_b";
					_Fuliobj.LQButton.GetComponent<Collider>().enabled = false;
				}
				
				_Fuliobj.LQButton.SetActive(true);
			}
			
			int indexTemp = 0;
			int.TryParse(Str4, out indexTemp);
			// The request id is the entry's index plus 1000: index 5 gives '1005', which LingQu
			// sends.
			_Fuliobj.BTMSG = (1000 + indexTemp).ToString();
			_Fuliobj._UIMsgReceive = _UIMsgReceive;
			_Fuliobj.SetData(Str3);
		}
		
		// The scroll value is 0 when the first claimable index is 0 or there are fewer than 3
		// rows, and 1 when that index lies past length-2. Otherwise it is HightLevel/(length-2):
		// with 6 rows and index 2 that is 0.5.
		if(HightLevel == 0 || length < 3)
			BarSize = 0f;
		else if(HightLevel > length - 2)
			BarSize = 1f;
		else
			BarSize = 1f / (length - 2) * HightLevel;
		
		// Delayed so that the new rows exist before the scroll bar moves and the panel is shown.
		Invoke("SetScrollBar", 0.1f);
		_UIMsgReceive.JiaZai.SetActive(false);
		GetData = true;
	}
	
	/// <summary>
	/// Takes the claimed entry number before '?' and switches the row at position number-1 to its
	/// claimed look; a number of 0 or beyond the row count changes nothing.
	/// </summary>
	public void SetLevelButton(string msg)
	{
		for(int i=0;i<mObjList.Count;i++)
		{
			int levelid = 0;
			int.TryParse(msg.Split(new char[]{'?'})[0], out levelid);
			
			if(i == levelid - 1)
			{
				mObjList[i].LQButton.SetActive(false);
				mObjList[i].YLQ.transform.localScale = new Vector3(1, 1, 1);
				mObjList[i].YLQ.SetActive(true);
				break;
			}
		}
	}
	
	/// <summary>
	/// Entries before '?' are '#'-separated 'need_state_index:items'. The displayed requirement is
	/// need/60 with integer division, so 150 shows 2.
	/// </summary>
	public void OnLineData(string msg)
	{
		mLists[ONLINE] = msg;
		if(State != ONLINE) return;
		string Str = msg.Split(new char[]{'?'})[0];
		string[] objstr = Str.Split(new char[]{'#'});
		
		mObjList.Clear();
		int length = 0;
		int HightLevel = 0;
		bool CanSetHight = false;
		
		objpanel.alpha = 0;
		foreach(Transform old in objitem) Destroy(old.gameObject);	// 两个页签共用一个列表：新的换掉旧的
		for(int i=0;i<objstr.Length;i++)
		{
			if(string.IsNullOrEmpty(objstr[i]))
				continue;
			
			length++;
			GameObject obj = (GameObject)Instantiate(OnLinePrefab);
			obj.name = "Obj" + i;
			obj.transform.parent = objitem.transform;
			obj.transform.localScale = Vector3.one;
			obj.transform.localPosition = new Vector3(0, 120 - i * 170, -1);
			Fuliobj _Fuliobj = obj.GetComponent<Fuliobj>();
			mObjList.Add(_Fuliobj);
			
			int Minute_Need = 0;
			int.TryParse(objstr[i].Split(new char[]{':'})[0].Split(new char[]{'_'})[0], out Minute_Need);
			// This local hides the State field inside the loop; it holds the row's state letter.
			string State = objstr[i].Split(new char[]{':'})[0].Split(new char[]{'_'})[1];
			string index = objstr[i].Split(new char[]{':'})[0].Split(new char[]{'_'})[2];
			string Items = objstr[i].Split(new char[]{':'})[1];
			
			_Fuliobj.NeedParam.text = (Minute_Need / 60).ToString();
			
			// 'E' makes the row claimable and a scroll target, 'D' shows a disabled button, and
			// 'O' shows the claimed mark. Any other letter hides both the button and the mark.
			switch(State)
			{
				case "E":
				{
					_Fuliobj.YLQ.SetActive(false);
					_Fuliobj.LQButtonBG.spriteName = "lingqu_a";
					_Fuliobj.LQButton.GetComponent<Collider>().enabled = true;
					_Fuliobj.LQButton.SetActive(true);
					
					if(!CanSetHight)
					{
						HightLevel = i;
						CanSetHight = true;
					}
					
					if(HasCouldLQ == null)
						HasCouldLQ = _Fuliobj;
				}
					break;
				case "D":
				{
					_Fuliobj.YLQ.SetActive(false);
					_Fuliobj.LQButtonBG.spriteName = "lingqu_b";
					_Fuliobj.LQButton.GetComponent<Collider>().enabled = false;
					_Fuliobj.LQButton.SetActive(true);
				}
					break;
				case "O":
				{
					_Fuliobj.LQButton.SetActive(false);
					_Fuliobj.YLQ.SetActive(true);
				}
					break;
				default:
				{
					_Fuliobj.LQButton.SetActive(false);
					_Fuliobj.YLQ.SetActive(false);
				}
					break;	
			}
			
			// BTMSG is the raw index text, and SetOnLineButton matches rows by it.
			_Fuliobj.BTMSG = index;
			_Fuliobj._UIMsgReceive = _UIMsgReceive;
			_Fuliobj.SetData(Items);
		}
		
		if(HightLevel == 0 || length < 3)
			BarSize = 0f;
		else if(HightLevel > length - 2)
			BarSize = 1f;
		else
			BarSize = 1f / (length - 2) * HightLevel;
		
		Invoke("SetScrollBar", 0.1f);
		_UIMsgReceive.JiaZai.SetActive(false);
		GetData = true;
	}
	
	/// <summary>
	/// Marks the first row whose BTMSG equals the text before '?' as claimed; with no match, no row
	/// changes.
	/// </summary>
	public void SetOnLineButton(string msg)
	{
		for(int i = 0; i < mObjList.Count; i++)
		{
			if(mObjList[i].BTMSG == msg.Split(new char[]{'?'})[0])
			{
				mObjList[i].LQButton.SetActive(false);
				mObjList[i].YLQ.transform.localScale = new Vector3(1, 1, 1);
				mObjList[i].YLQ.SetActive(true);
				break;
			}
		}
	}
	
	private void SetScrollBar()
	{
		ScrollBar.value = BarSize;
		
		objpanel.alpha = 1;
	}
	
	/// <summary>
	/// Pressing the already active tab only plays the sound. Otherwise the handler switches State,
	/// updates the header and replays the cached list.
	/// </summary>
	private void DJLB()
	{
		Global.OpenCloseSound();
		
		if(State == DENGJILIBAO)
			return;
		
		State = DENGJILIBAO;
		ChangeTopBg();
		ShowList();
	}
	
	/// <summary>
	/// The code tab has no list, so ShowList is not called; the rows stay in objitem while
	/// ChangeTopBg hides LevelGiftPanel.
	/// </summary>
	private void JHMDH()
	{
		Global.OpenCloseSound();
		
		if(State == JIHUOMADUIHUAN)
			return;
		
		State = JIHUOMADUIHUAN;
		ChangeTopBg();
	}
	
	private void ONLINECLICK()
	{
		Global.OpenCloseSound();
		
		if(State == ONLINE)
			return;
		
		State = ONLINE;
		ChangeTopBg();
		ShowList();
	}
	
	// 按下的页签显示它自己最后收到的列表，没有就空着
	private void ShowList()
	{
		string list;
		// With no cached message, the shared container is emptied. Otherwise the tab's handler
		// runs again, now passes its State check, and rebuilds the rows.
		if(!mLists.TryGetValue(State, out list)) foreach(Transform old in objitem) Destroy(old.gameObject);
		else if(State == ONLINE) OnLineData(list);
		else LevelData(list);
	}
	
	private void CD_KEY_Click()
	{
		Global.OpenCloseSound();
		
		StartCoroutine(GET());
	}
	
	/// <summary>
	/// Posts the character name, trimmed code and session id. The script URL replaces the last path
	/// segment of Global.server, so 'a/b/login' becomes 'a/b/newgetgift.php'; without a '/' it is
	/// built from GetBestIP.
	/// </summary>
	IEnumerator GET()
	{
		WWWForm form = new WWWForm();
		form.AddField("name",((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mName);
		form.AddField("code",CD_KEY.text.Trim());
		form.AddField("sid",Global.mInterClient.SessionID());

		// Upload to a cgi script
		string gotourl = string.Empty;
		if (!string.IsNullOrEmpty(Global.server) && Global.server.Contains("/")) {
			gotourl = Global.server.Substring (0, Global.server.LastIndexOf ("/")) + "/newgetgift.php";
		} else {
			gotourl = "http://" + Global.GetBestIP()+ "/newgetgift.php";
		}

		WWW GETTalk = new WWW(gotourl,form);
		yield return GETTalk;
		if (GETTalk.error != null)
		{
			Global.Alert("礼包领取失败!");
		}
		else
		{
			// The body is cut from the first '{' to the last '}' before JSON parsing. Code 1
			// schedules RefreshGift, and any other code shows the returned msg.
			string data = GetBetween(GETTalk.text,"{","}");
			JsonData sbytjson = JsonMapper.ToObject(data);
			int code = (int)sbytjson["code"];
			string msg = (string)sbytjson["msg"];
			
			if(code==1)
			{
				Invoke("RefreshGift",0.1f);
				//礼包兑换成功
			}
			else
			{
				Global.Alert(msg);
			}
			
			if (GETTalk != null && GETTalk.assetBundle != null) GETTalk.assetBundle.Unload(false);
		}
		GETTalk = null;
	}

	/// <summary>
	/// Returns the span from the first start to the last end, inclusive. It returns null when
	/// either is missing or the end comes before the start; 'x{a}y' gives '{a}'.
	/// </summary>
	string GetBetween(string src, string start, string end)
	{
		string vRetVal = null;
		int srcIdx, endIdx;
		srcIdx = src.IndexOf(start);
		if (srcIdx > -1)
		{
			endIdx = src.LastIndexOf(end);
			if (endIdx > -1)
			{
				int length = endIdx - srcIdx + 1;
				if (length > 0)
					vRetVal = src.Substring(srcIdx, length);
			}
		}
		return vRetVal;
	}
	
	/// <summary>
	/// Shows the loading indicator and refreshes after 2 s; RefreshGift hides the indicator again.
	/// </summary>
	public void GetGift()
	{
		Invoke("RefreshGift", 2f);
		
		if(_UIMsgReceive != null)
		{
			_UIMsgReceive.JiaZai.SetActive(true);
		}
	}
	
	public void RefreshGift()
	{
		if(_UIMsgReceive != null)
		{
			_UIMsgReceive.JiaZai.SetActive(false);
		}
		
		Global.mInterClient.FreshGift();

	}
	
	private void CloseFuli()   
	{
		Global.OpenCloseSound();
	}
	
	/// <summary>
	/// Shows only the active tab's highlight and panel, and sets the title and description. The
	/// online tab reuses LevelGiftPanel because both lists share objitem.
	/// </summary>
	void ChangeTopBg()
	{
		switch(State)
		{
			case DENGJILIBAO:
			{
				LevelGiftButtonBG.transform.parent.gameObject.SetActive(true);
				CDKEYButtonBG.transform.parent.gameObject.SetActive(false);
				OnLineButtonBG.transform.parent.gameObject.SetActive(false);

				LevelGiftPanel.SetActive(true);
				JiHuoMaPanel.SetActive(false);
				Title.spriteName = "dengji";
				DespLabel.text = "当你达到指定等级时,可以领取对应的奖励哦,奖励可是非常丰厚的,加快你的升级的步伐吧!";
				ScrollBar.barSize = 0.1643f;
				ScrollBar.Velvovan_IsChange = true;
			}
			break;
			case JIHUOMADUIHUAN:
			{
				// The texture is loaded only once, and later visits to this tab reuse it.
				if(Nv.mainTexture == null)
					Nv.mainTexture = Global.TextAssetToTexture("Women/nv_3");
				
				Nv.MakePixelPerfect();
				
				if(config.SongShen)
				{
					Nv.transform.eulerAngles = Vector3.zero;
					Nv.transform.localScale = Vector3.one;
					Nv.transform.localPosition = new Vector3(140,-292,0);
				}
				else
				{
					Nv.transform.localScale = new Vector3(0.8f,0.8f,1);
				}
				
				LevelGiftButtonBG.transform.parent.gameObject.SetActive(false);
				CDKEYButtonBG.transform.parent.gameObject.SetActive(true);
				OnLineButtonBG.transform.parent.gameObject.SetActive(false);

				LevelGiftPanel.SetActive(false);
				JiHuoMaPanel.SetActive(true);
				Title.spriteName = "jihuoma";
				
				_UIMsgReceive.JiaZai.SetActive(false);
			}
			break;
			case ONLINE:
			{
				LevelGiftButtonBG.transform.parent.gameObject.SetActive(false);
				CDKEYButtonBG.transform.parent.gameObject.SetActive(false);
				OnLineButtonBG.transform.parent.gameObject.SetActive(true);
	
				LevelGiftPanel.SetActive(true);
				JiHuoMaPanel.SetActive(false);
				Title.spriteName = "zaixian";
				DespLabel.text = "当您的在线时长达到要求时,可以领取对应的奖励,在线时长是可以累积的哦!";
				ScrollBar.barSize = 0.1643f;
				ScrollBar.Velvovan_IsChange = true;
			}
			break;
		}
		// Resizes the title to its new sprite after whichever case ran.
		Title.MakePixelPerfect();
	}
}
