/*
 * Drains a queue of network-side messages into UI changes on Unity's main loop. interToui may be
 * called from any caller; it only enqueues, under a lock on the shared queue. Each frame Update
 * dequeues one message at a time and first offers it to inter2UIMap through RegisterDeal. Only
 * messages with no registered handler reach the large switch, which updates panels, chat, mail,
 * VIP timers and activity state. Many cases post follow-up messages through uiToui, so the order
 * of steps inside a case matters. CloseToastWhenFarFromNPC and the coroutine helpers are separate
 * entry points that share the same panel fields.
 */
using System;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;
using UnityEngine;
using AFEngine;
using InterMsg;
using InterSource;


public partial class UIMsgReceive : MonoBehaviour
{
	private void gameToui(object obj)
	{
	}
	
	/// <summary>
	/// Closes the current toast when its NPC is out of range. It does nothing if no toast panel is
	/// open. The toast's toastID is treated as the NPC id.
	/// </summary>
	public void CloseToastWhenFarFromNPC()
	{
		if(toastPanel==null)
			return;
		
		// toastID is an int, but DisplayMap.IsTooFar takes a uint, so the value is cast. A
		// negative id would wrap to a large unsigned value.
		int npcID = toastPanel.GetComponent<NewToast>().toastID;
		if(DisplayMap.IsTooFar((uint)npcID))
			PanelOut(true, false);
	}
	
	/// <summary>
	/// Producer side of the queue. Enqueueing must hold the same lock that Update uses when it
	/// reads and dequeues. Every object queued here must be an InterSource.Msgparam, or the cast in
	/// Update throws.
	/// </summary>
	public void interToui(object obj)
	{
		lock(queue)
		{
			queue.Enqueue(obj);
		}
	}
	
	/// <summary>
	/// Returns true when inter2UIMap has a handler for this msgType and has run it. Update then
	/// skips its own switch for that message, so a registered handler replaces the built-in case
	/// rather than adding to it.
	/// </summary>
	private bool RegisterDeal(InterSource.Msgparam msg)
	{
		if(inter2UIMap.Contains(msg.msgType))
		{
			inter2UIMap.Excute(msg.msgType, msg);
			return true;
		}
		
		return false;
	}
	
	private void Update()
	{
		// The VIP countdown is refreshed every frame before queued messages are handled, even when
		// the queue is empty.
		UpdateVIPTime();
		
		int			count = 0;
		bool		mark = false;
		// Takes only a snapshot of the count under the lock. The loop below re-checks the queue
		// under its own lock before each dequeue, because another caller can change the queue in
		// between.
		lock(queue)
		{
			count = queue.Count;
		}
		// Processes messages until the queue is empty, so every message present at the start of
		// the frame is handled in that frame. Messages added while one is being handled are picked
		// up in the same frame, because count is refreshed after each message.
		while(count>0)
		{
			InterSource.Msgparam msg;
			lock(queue)
			{
				// Guards against the queue having been emptied since the last count was taken.
				// Without this check, Dequeue on an empty Queue would throw.
				if(queue.Count == 0)
					break;
				msg = (InterSource.Msgparam)queue.Dequeue();
				// count becomes the number still waiting after this dequeue. For example, 3 queued
				// messages give count 2, then 1, then 0, and the loop ends.
				count = queue.Count;
			}
			
			// Only messages that RegisterDeal did not handle fall through to the switch in the
			// else branch.
			mark = RegisterDeal(msg);
			if(mark == true)
			{
				// Re-reads the count in case the handler enqueued more messages. If the queue is
				// empty, count keeps the value from the dequeue step, which is 0 at that point.
				lock(queue)
				{
					if(queue.Count>0)
					{
						count = queue.Count;
					}
				}
			}
			else
			{
				// Holds the menu update built by several cases and sent immediately with
				// SendMessageToMenu. It is null for cases that do not use it.
				FullShieldUpdateMsg msg3 = null;
				
				switch(msg.msgType)
				{
				case InterRecEvent.DISCONNECT :
					UnityEngine.Debug.Log("InterRecEvent.DISCONNECT : " + (string)msg.param);
					DisconnectNet ();
					break;
					
				case InterRecEvent.INITINFO :
					// For this message, param is an int. A value of 0 starts the login
					// controller's connection; any other value disconnects.
					if(((int)msg.param) == 0)
					{
						_LoginController.Connect();
					}
					else
					{
						DisconnectNet ();
					}
					break;
					
				case InterRecEvent.CONNECT_SUCCEES :
					_LoginController.mCheckNet = false;
					// If the no-network tip is showing, the case stops here. The connect state and
					// reconnect timer are then not reset, and neither the game start nor the UI
					// messages below happen.
					if(noNetworkTipsPanel!=null)
						break;
					
					DisplayMap.mConnectState = 0;
					mConnectAgainTime = 0.0f;
					// With auto-login on, the game starts directly. Otherwise object setup begins,
					// a queue-count request is posted, and then either the character list or the
					// character-creation UI is requested, depending on whether any characters
					// exist.
					if(DisplayMap.mIsAutoLogin == true)
					{
						_LoginController.StartGame();
					}
					else
					{
						Global.mGameReceive.SendMessage("InitObjBegin");
						
						InterSource.Msgparam Msg = new InterSource.Msgparam();
						Msg.msgType = MsgType.QUEUECOUNT;
						uiToui(Msg);
						
						InterSource.Msgparam Msg2 = new InterSource.Msgparam();
						if(Global.mInterClient.mCharList.Count > 0)
							Msg2.msgType = InterLoginEvent.CHARLIST;
						else
							Msg2.msgType = InterLoginEvent.CREATEUI;
						Msg2.param = null;
						uiToui(Msg2);
					}
					break;
					
				case InterRecEvent.DELETE_CHARACTER_SUCCEES :
					if(mCharacterPanel != null && mCharacterPanel.mType == mCharacter.CharPanelType.Select)
					{
						// A result of 100 is reported as a successful delete. Any other value is
						// reported as a failure. The delete result is only acted on while the
						// character panel is in Select mode.
						if((int)msg.param == 100)
							mCharacterPanel.SuccessDelete();
						else
							mCharacterPanel.FailedDelete();
					}
					break;
					
				case InterRecEvent.CREATE_CHARACTER_SUCCEES :
					if(mCharacterPanel != null)
					{
						if((int)mCharacterPanel.mType == (int)mCharacter.CharPanelType.Creat)
						{
							// The create result arrives as a string-keyed dictionary. A "result"
							// of 100 passes the "resname" entry to SuccessCreate; any other result
							// code goes to FailCreate.
							Dictionary<string,object> param = (Dictionary<string,object>)msg.param;
							if((int)param["result"] == 100)
								mCharacterPanel.SuccessCreate((string)param["resname"]);
							else
								mCharacterPanel.FailCreate((int)param["result"]);
						}
					}
					break;
				
				case InterRecEvent.SESSION_CLOSED :
					{
						UnityEngine.Debug.Log("InterRecEvent.SESSION_CLOSED");
						// Returns to the login screen first, then hands the close reason to the
						// SessionClosed coroutine.
						BackToLogin(false);
						StartCoroutine(SessionClosed(msg.param));
					}
					break;
	
				case InterRecEvent.ENTER_GAME_END :
					// For ENTER_GAME_END, param holds a login sub-result code. That code selects
					// success, a retryable failure or a full return to login.
					switch((int)msg.param) {
					
					case InterLoginEvent.DOLOGIN_SUCCEES :
						// Closes every login-stage panel that is still open before the in-game
						// setup below runs.
						if(loginPanel != null) {
							ClosePanel(LOGINPANEL, true);
						}
						
						if(mCharacterPanel != null) {
							ClosePanel(CHAR, true);
						}
						
						if(connectAgainTipsPanel != null) {
							ClosePanel(CONNECTAGAINTIPS, true);
						}
						
						if(noNetworkTipsPanel != null) {
							ClosePanel(NONETWORKTIPS, true);
						}
						
						if(selectServerPanel != null) {
							ClosePanel(SELECTSERV, true);
						}
						
						if(bgPanel != null) {
							ClosePanel(BGPANEL, true);
						}
						
						SetDepth(JiaZai, 550, 0);
						
						Global.mInterClient.UpdateChinaLimit("", "", Global.isChild);
						
						DisplayMap.mConnectState = 0;
						mConnectAgainTime = 0.0f;
						InterSource.Msgparam Msg = new InterSource.Msgparam();
						Msg.msgType = MsgType.QUEUECOUNT;
						uiToui(Msg);
						
						Global.mInterClient.IconTalk("FunctionLevel","","100");					
						
						this._LoginController.mBullentinDataList.Clear();
						
						this._DisplayGround.BeginLoadDefJson();
						
						StartCoroutine(OnEnterGame());
						// Started by name rather than by passing an IEnumerator, so Unity allows
						// it to be stopped later with StopCoroutine("CheckOffLine").
						StartCoroutine("CheckOffLine");
						
						LocalEmailInit();
						break;
					
					case InterLoginEvent.DOLOGIN_FAILED :
						UnityEngine.Debug.Log("ENTER_GAME_ERROR : " + (int)msg.param);
						// Sets connect state 5 and shows the reconnect tip instead of sending the
						// player back to login.
						DisplayMap.mConnectState = 5;
						ShowConnectAgainTips();
						break;
					
					default :
						UnityEngine.Debug.Log("ENTER_GAME_ERROR : " + (int)msg.param);
						// Any sub-result other than success or DOLOGIN_FAILED falls back to the
						// login screen.
						BackToLogin(true);
						break;
					}
					break;
					
				case InterRecEvent.CHINA_LIMIT:
					ProcessChinaLimit(msg.param);
					break;
					
				case InterRecEvent.VIP_HAPPYTIME:
					//current happy time
					break;
					
				case InterRecEvent.VIP_TIMELIMIT:
					{
						Dictionary<object, object> temp = (Dictionary<object, object>)msg.param;
						// Ticks are 100-nanosecond units, so dividing the tick difference by
						// 10,000,000 gives whole seconds since LoginTime. Remaining VIP time is
						// the limit minus those seconds minus the main character's mLoadtime.
						// Example: limit 3600, 600 s elapsed and mLoadtime 100 give VIPTIME 2900.
						Timenow = System.DateTime.Now.ToUniversalTime().Ticks;
						VIPTIMELIMIT = (int)temp["level"];
						VIPTIME = VIPTIMELIMIT - (int)((Timenow - LoginTime) / 10000000) - Global.mInterClient.mMainCharacter.mLoadtime;
						fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("VIP福利",string.Empty,"SetTime",VIPTIME));
						// A positive remaining time hides the VIP button effect. Zero or a
						// negative value shows it.
						if(VIPTIME>0)
							_DisplayGround._LeftTopController.VipButtonEffecObj.SetActive(false);
						else
							_DisplayGround._LeftTopController.VipButtonEffecObj.SetActive(true);
						if(DisplayMap.mTarget!=null)
						{
							int nameColorMgr = 0;
							bool vipMark = (VIPTIME>0)?true:false;
							// Looks up the current target's name colour by matching ghost ids,
							// while holding a lock on the ghost collection. If no ghost matches,
							// the colour stays 0. The VIP flag is then applied when the name is
							// redrawn.
							lock(Global.mInterClient.mMap.mGhosts)
							{
								foreach(InterGhost ghost in Global.mInterClient.mMap.mGhosts.Values)
								{
									if(ghost.mID == DisplayMap.mTarget.mParam)
									{
										nameColorMgr = ghost.mNameColor;
										break;
									}
								}
							}
							DisplayMap.mTarget.SetName(DisplayMap.mTarget.mName, nameColorMgr, vipMark);
						}
					}
					break;
				case InterRecEvent.VIP_DRAWSTATUS:
					// Stores the "draw" status and pushes it to the VIP window.
					Dictionary<object, object> temp_1 = (Dictionary<object, object>)msg.param;
					VIPDRAWSTATUS = (int)temp_1["draw"];
					fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("VIP福利",string.Empty,"SetDrawStatus",VIPDRAWSTATUS));
					break;
				case InterRecEvent.VIP_REFRESH:
					//refresh vip
					Dictionary<object, object> refreshInfo = (Dictionary<object, object>)msg.param;
					// Uses the same remaining-time formula as VIP_TIMELIMIT. In addition, this
					// case refreshes the main character's name and re-broadcasts the message
					// through MsgDispatch after the UI update.
					Timenow = System.DateTime.Now.ToUniversalTime().Ticks;
					VIPTIMELIMIT = (int)refreshInfo["level"];
					VIPTIME = VIPTIMELIMIT - (int)((Timenow - LoginTime) / 10000000) - Global.mInterClient.mMainCharacter.mLoadtime;
					DisplayMap.SetGhostName(Global.mInterClient.mMainCharacter, DisplayMap.mTarget);
					fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("VIP福利",string.Empty,"SetTime",VIPTIME));
					if(DisplayMap.mTarget!=null)
					{
						int nameColorMgr = 0;
						bool vipMark = (VIPTIME>0)?true:false;
						lock(Global.mInterClient.mMap.mGhosts)
						{
							foreach(InterGhost ghost in Global.mInterClient.mMap.mGhosts.Values)
							{
								if(ghost.mID == DisplayMap.mTarget.mParam)
								{
									nameColorMgr = ghost.mNameColor;
									break;
								}
							}
						}
						DisplayMap.mTarget.SetName(DisplayMap.mTarget.mName, nameColorMgr, vipMark);
					}
					AFEngine.MsgDispatch.SendMsg(InterRecEvent.VIP_REFRESH, msg.param);
					break;
				case InterRecEvent.VIP_CHANGELISTENER:
					break;
					
				case InterRecEvent.UPDATE_RANK:
					// Rank data goes to the menu and, if that panel is open, also to the MTHJ
					// panel's rank view.
					msg3 = ConstructFullSieldUpdateMsg("SetData","排行",string.Empty,msg.param);
					SendMessageToMenu(msg3);
					if(mthjPanel != null)
					{
						MTHJPanel mthj = mthjPanel.GetComponent<MTHJPanel>();
						mthj.SetRankPanelData(msg.param);
					}
					break;

				case InterRecEvent.UPDATE_FRIEND :
					msg3 = ConstructFullSieldUpdateMsg("Refresh","好友",string.Empty,null);
					SendMessageToMenu(msg3);
					break;

				case InterRecEvent.UPDATE_TEAMINFO :
					// The team info is re-read only when the two button backgrounds show these
					// sprite names. Whatever the sprite state, the menu still receives the
					// refresh.
					if(_xmlDataParse.TaskButtonBG.spriteName == "an2" && _xmlDataParse.TeamButtonBG.spriteName == "an1")
						_xmlDataParse.GetTeamInfo();
					msg3 = ConstructFullSieldUpdateMsg("setInfoData","组队",string.Empty,null);
					SendMessageToMenu(msg3);
					break;

				case InterRecEvent.UPDATE_TEAMSTAFF :
					if(_xmlDataParse.TaskButtonBG.spriteName == "an2" && _xmlDataParse.TeamButtonBG.spriteName == "an1")
						_xmlDataParse.GetTeamData();
					msg3 = ConstructFullSieldUpdateMsg("setStaData","组队",string.Empty,null);
					SendMessageToMenu(msg3);
					break;

				case InterRecEvent.UPDATE_TEAMREQ :
					// The "group" PlayerPrefs value decides the handling. A value of 1 opens the
					// request panel, but only when neither it nor the guide panel is open. Any
					// other value posts an alert instead. If the key has never been stored, the
					// message is ignored.
					if(PlayerPrefs.HasKey("group"))
					{
						int staffoffline = PlayerPrefs.GetInt("group");
						if(staffoffline == 1)
						{
							if(teamreqPanel == null && GuidePanel == null)
							{
								SecPanel = false;
								// SecPanel is cleared before the asset bundle load. The loaded
								// panel receives msg.param through the loadTEAMREQ callback.
								loadAssetBundle("teamreqpanel", loadTEAMREQ, msg.param);
							}
						}
						else
						{
							Global.Alert("已拒绝" + (string)msg.param + " 加入队伍");
						}
					}
					break;

				case InterRecEvent.UPDATE_TEAMINVITE :
					if(PlayerPrefs.HasKey("group"))
					{
						int teamstaff = PlayerPrefs.GetInt("group");
						if(teamstaff == 1)
						{
							if(teaminvitePanel == null && GuidePanel == null)
							{
								SecPanel = false;
								loadAssetBundle("teaminvitepanel", loadTEAMINVITE, msg.param);
							}
						}
						else
						{
							// For invites, param is a dictionary, and the alert reads its
							// "leader_name" entry. Team requests instead pass the name directly as
							// a string.
							Dictionary<object, object> temp_3 = (Dictionary<object, object>)msg.param;
							Global.Alert("已拒绝加入" + (string)temp_3["leader_name"] + " 的队伍");
						}
					}
					break;

				case InterRecEvent.UPDATE_GUILDNORMLIST :
					msg3 = ConstructFullSieldUpdateMsg("SetGuildList","公会",string.Empty,null);
					SendMessageToMenu(msg3);
					break;

				case InterRecEvent.UPDATE_GUILDMINE :
					msg3 = ConstructFullSieldUpdateMsg("SetMyGuild","公会",string.Empty,null);
					SendMessageToMenu(msg3);
					break;

				case InterRecEvent.UPDATE_MYGUILDINFO :
					msg3 = ConstructFullSieldUpdateMsg("UpdateMyGuild","公会",string.Empty,null);
					SendMessageToMenu(msg3);
					if(DisplayMap.mTarget!=null)
						DisplayMap.SetGhostName(Global.mInterClient.mMainCharacter, DisplayMap.mTarget);
					break;

				case InterRecEvent.UPDATE_GUILDMEMBERLIST :
					msg3 = ConstructFullSieldUpdateMsg("GuildMemeberAndReqList","公会",string.Empty,null);
					SendMessageToMenu(msg3);
					break;

				//GUILD STORE
				case InterRecEvent.LOAD_GUILD_STORE :
					// The shop opens only when param is a non-null goods dictionary. A param of
					// another type makes this cast throw.
					Dictionary<object, InterGoods> temp_91003 = (Dictionary<object, InterGoods>)msg.param;
					if(temp_91003 != null)
					{
						OpenNpcShop(msg.param,"公会商店", true);
					}
					break;
					
				case InterRecEvent.UPDATE_GUILD_STORE :
					// Store updates are forwarded only while DisplayMap.mMallState is 2. The same
					// check gates the guild skill refresh below.
					if(DisplayMap.mMallState == 2)
					{
						msg3 = ConstructFullSieldUpdateMsg("UpdateGuildData", "公会商店",string.Empty, msg.param);
						SendMessageToMenu(msg3);
					}
					break;

				//CHAT MSG
				case InterRecEvent.PRIVATE_MSG :
					// Each chat event maps to a fixed channel index for FreshRecieveMessage: main
					// 0, world 1, team 2, guild 3, private 4 and the PUB channel 5.
					_ChatMessage.FreshRecieveMessage(4, msg.param);
					break;

				case InterRecEvent.CHAT_MAIN :
					_ChatMessage.FreshRecieveMessage(0, msg.param);
					break;

				case InterRecEvent.WORLD_MSG :
					_ChatMessage.FreshRecieveMessage(1, msg.param);
					break;

				case InterRecEvent.GUILD_MSG :
					_ChatMessage.FreshRecieveMessage(3, msg.param);
					break;

				case InterRecEvent.TEAM_MSG :
					_ChatMessage.FreshRecieveMessage(2, msg.param);
					break;

				case InterRecEvent.PUB_MSG :
					_ChatMessage.FreshRecieveMessage(5, msg.param);
					break;

				case InterRecEvent.SYSTEM_MSG :
					Dictionary<object, object> tempmsg = (Dictionary<object,object>)msg.param;
					string tempstr = (string)tempmsg["msg"];
					
					// Marked system messages are only rerouted for characters above level 1.
					// Lower-level characters, and unmarked messages, see them as ordinary system
					// chat.
					if(Global.mInterClient.mMainCharacter.mLevel > 1 && tempstr.Contains("<HDTS>"))
					{
						tempstr = tempstr.Replace("<HDTS>", "");
						// The tag is removed, the text is split on '?', and the leading number of
						// the first part is read before the first '#'. Example: "<HDTS>24#abc?x"
						// becomes "24#abc?x", strs[0] is "24#abc" and msgid is 24. If the parse
						// fails, msgid stays 0.
						string[] strs = tempstr.Split(new char[]{'?'}); 
						
						string firstmsg = strs[0];
						int msgid = 0;
						int.TryParse(firstmsg.Split(new char[]{'#'})[0], out msgid);
						// For id 24, the target stops moving and automatic crossing is switched
						// off before the delayed send.
						if(msgid==24 && DisplayMap.mTarget != null)
						{
							DisplayMap.mTarget.StopMove();
							DisplayMap.mIsCrossAuto = false;
						}
						StartCoroutine(WaitSendHDTS(tempstr));
					}
					else
						_ChatMessage.ShowSystemMessage(msg.param);
					break;

				case InterRecEvent.BLINK_MSG :
					_ChatMessage.Showaa(msg.param);
					break;

				case InterRecEvent.CHANNEL_ADD_EXP :
					_ChatMessage.RecieveEXPMessage(msg.param);
					_GamePanelController.experiencePanel.ExpSizeChange();
					break;
					
				case InterRecEvent.CHANNEL_ADD_MANA :
					_ChatMessage.GetSkillActive(msg.param);
					UpdateRotary(msg.param);
					break;

				case InterRecEvent.CHANNEL_COST_MONEY :
					_ChatMessage.GetMoneyMessage(msg.param);
					leftTopController.UpdateYuanbaoJinbi();
					break;

				case InterRecEvent.ACTIVE_OPEN :
					littleMap.SetActivityParam();
					littleMap.OtherActivity();
					break;
					
				case InterRecEvent.ACTIVE_DISPOSE :
					// Uses a soft cast, so a param of another type is ignored rather than
					// throwing. The two tracking dictionaries are created on first use.
					Dictionary<string, int> activity = msg.param as Dictionary<string, int>;
					if (mDisposeFlag == null)
						mDisposeFlag = new Dictionary<int, int>();
					if (mActivityNum == null)
						mActivityNum = new Dictionary<int, int>();
					if (activity != null)
					{
						int windowId = activity["windowid"];
						int flag = activity["flag"];
						// flag packs two values. The last decimal digit is the dispose flag and
						// the rest is a back-time count. Example: flag 120 gives dispose 0 and
						// backtime 12, which are stored for the window. Flag 125 gives dispose 5,
						// which removes the window's entries.
						int dispose = flag % 10;
						int backtime = flag / 10;
						if (dispose == 0)
						{
							if (mDisposeFlag.ContainsKey(windowId))
								mDisposeFlag[windowId] = dispose;
							else
								mDisposeFlag.Add(windowId, dispose);
							if (mActivityNum.ContainsKey(windowId))
								mActivityNum[windowId] = backtime;
							else
								mActivityNum.Add(windowId, backtime);
						}
						else
						{
							if (mDisposeFlag.ContainsKey(windowId))
								mDisposeFlag.Remove(windowId);
							if (mActivityNum.ContainsKey(windowId))
								mActivityNum.Remove(windowId);
						}
						littleMap.SetActivityParam();
						fullShiledMgr.UpdateActivitCount();
					}
					break;
					
				case InterRecEvent.DISPOSE_ACTIVITY :
					break;
					
				case InterRecEvent.DISPOSE_ACTIVITYNUM :
					break;
					
				case InterRecEvent.DISPOSE_TOASTONE :
					// Forwarded to MsgDispatch before the local handling. The window-10000 layout
					// below is then handled here as well.
					AFEngine.MsgDispatch.SendMsg(InterRecEvent.DISPOSE_TOASTONE, (Dictionary<object,object>)msg.param, false);
					
					Dictionary<object,object> result1 = (Dictionary<object,object>)msg.param;
					int winID = (int)result1["window"];
					string tipsinfo = (string)result1["txt"];
					// Only window 10000 is handled here, and its text must split on '#' into at
					// least six fields. Those fields are, in order: left button resource, centre
					// text, left button text, centre button text, the rt field and right button
					// text.
					if(winID == 10000 && !string.IsNullOrEmpty(tipsinfo) && tipsinfo.Contains("#") && tipsinfo.Split(new char[]{'#'}).Length > 5)
					{
						string leftbtnres = tipsinfo.Split(new char[]{'#'})[0];
						string centerrestxt = tipsinfo.Split(new char[]{'#'})[1];
						string leftbtntxt = tipsinfo.Split(new char[]{'#'})[2];
						string centerbtntxt = tipsinfo.Split(new char[]{'#'})[3];
						string rt = tipsinfo.Split(new char[]{'#'})[4];
						string rightbtntxt = tipsinfo.Split(new char[]{'#'})[5];
						// Converts the centre text's HTML-style markup to the label format. Break
						// tags become newlines, and font colour tags become a bracketed colour
						// code followed by the text, with the closing tag removed.
						centerrestxt = centerrestxt.Replace("<br>", "\n");
						centerrestxt = centerrestxt.Replace("<br/>", "\n");
						centerrestxt = centerrestxt.Replace("</br>", "");
						centerrestxt = centerrestxt.Replace("<font color='#", "[");
						centerrestxt = centerrestxt.Replace("'>", "]");
						centerrestxt = centerrestxt.Replace("</font>", "");
						confirmWindow.Init(centerrestxt, null, null, leftbtnres, leftbtntxt, centerbtntxt, rt, rightbtntxt);
					}
					break;
					
				case InterRecEvent.DISPOSE_TOASTTWO :
					break;
					
				case InterRecEvent.START_MANUAL_TASK :
					InsertTask(msg.param);
					break;
					
				case InterRecEvent.ACTIVE_RANK :
					littleMap.SetActivityParam();
					break;

				case InterRecEvent.UPDATE_ACTIVITY :
					break;

				case InterRecEvent.ACTIVITY_SORT :
					break;

				case InterRecEvent.UPDATE_MYITEM :
					{
						Dictionary<string, int> temp_2 = msg.param as Dictionary<string, int>;
						if(temp_2 != null)
						{
							if(SellPanel != null && mSellPanel != null)
							{
								LoadSell(temp_2["position"]);
							}
							
							//generate normal item
							if ( temp_2["position"] >= 2000 && temp_2["position"] < 2049 || temp_2["position"] >= DefaultRQ && temp_2["position"] < 3049
								|| temp_2["position"] >= 4000 && temp_2["position"] < 4049)
							{
								fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("宝藏",string.Empty,"PickOutItem",temp_2["position"]));
							}
							//generate Medal
							
							if(mMedal != null)
							{
								mMedal.ItemChange(temp_2["position"]);
								
							}
							if(toastPanel != null)
								toastPanel.SendMessage("RefreshWineNums");
							
							// The item list is read under its own lock. Both forging luck panels
							// are refreshed when the changed slot now holds the BuyItemID item
							// type.
							lock(Global.mInterClient.mMainCharacter.mItems)
							{
								if(Global.mInterClient.mMainCharacter.mItems.ContainsKey(temp_2["position"]))
								{
									InterItem item = (InterItem)Global.mInterClient.mMainCharacter.mItems[temp_2["position"]];
									if(item.mTypeID == BuyItemID)
									{
										fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("锻造","宝石合成","UpdateLuckNum",BuyItemID));
										fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("锻造","装备强化","UpdateLuckNum",BuyItemID));
									}
								}
							}
						}
					}
					break;

				case InterRecEvent.UPDATE_MYPOWER :
					ShowMainPower(msg.param);
					break;

				case InterRecEvent.UPDATE_OTHERPOWER :
					break;

				case InterRecEvent.SELECT_INPUT_NUM :
					fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("锻造","装备洗炼","WashResule",msg.param));
					break;

				case InterRecEvent.RECEIVE_SELECT_TRADE :
					SetOtherPlayerTradeInviteButton(msg.param);
					break;

				case InterRecEvent.TRADE_CHANGE :
					OtherPlayerTradeInfo();
					break;

				case InterRecEvent.STORE_OPEN :
					string name = "商城";
					OpenNpcShop(msg.param, name, true);
					break;

				case InterRecEvent.INFO_PLAYER :
					Info_Player(msg.param);
					break;

				case InterRecEvent.TRIGGER_NPC_TALK :
					processNPCTalk(msg.param);
					break;

				case InterRecEvent.CHECKPLAYER :
					CheckPLAYERTalk(msg.param);
					break;

				case InterRecEvent.ANSWER :
					NpcTalkWindow(msg);
					break;

				case InterRecEvent.EXP_ADD :
					break;

				case InterRecEvent.CHAT_C2S :
					break;

				case InterRecEvent.ACTIVE_FB_TIPS_JOIN :
					Dictionary<object, object> fbInfo = (Dictionary<object,object>)msg.param;
					// A non-zero "limittime" loads the countdown panel. A zero value tears down
					// both countdown panels, clears their open flags, and unloads unused assets
					// and collects garbage after each one is destroyed.
					if((int)fbInfo["limittime"] != 0)
					{
						SecPanel = false;
						loadAssetBundle("fbcounttime",loadFBCOUNT, msg.param);
					}
					else
					{
						if(fbcounttimePanel != null)
						{
							FBCOUNTTIME fbTime = fbcounttimePanel.GetComponent<FBCOUNTTIME>();
							if(fbTime.TimeAnchor != null)
							{
								Destroy(fbTime.TimeAnchor);
							}
							Destroy(fbcounttimePanel);
							fbcounttimePanel = null;
							fbcountopenFlag = false;
							Resources.UnloadUnusedAssets();
							System.GC.Collect();
						}
						
						if(pkcounttimePanel != null)
						{
							Destroy(pkcounttimePanel);
							pkcounttimePanel = null;
							pkcountopenFlag = false;
							Resources.UnloadUnusedAssets();
							System.GC.Collect();
						}
					}
					break;

				case InterRecEvent.ANSWERTIME_UPDATE :
					// An empty blackboard message closes the answer panel and brings back the left
					// task panel. Otherwise the task panel is hidden and the answer panel is
					// loaded, or fed the new text if it already exists.
					if(Global.mInterClient.mBlackBoardMsg == string.Empty)
					{
						if(zyzPanel != null)
						{
							Destroy(zyzPanel);
							zyzPanel = null;
							zyzopenFlag = false;
							Resources.UnloadUnusedAssets();
							System.GC.Collect();
						}
						ShowLeftTaskPanel(true);
					}
					else
					{
						if(zyzPanel == null)
						{
							ShowLeftTaskPanel(false);
							SecPanel = false;
							loadAssetBundle("zyzpanel", loadZYZ, null);
						}
						else
						{
							ZYZ mZYZ = zyzPanel.GetComponent<ZYZ>();
							mZYZ.setData(Global.mInterClient.mBlackBoardMsg);
						}
					}
					break;

				case InterRecEvent.ANSWER_TIPS :
					break;

				case InterRecEvent.OPEN_GUI_PANEL :
					processOpenGUIPanel(msg.param);
					break;

				case InterRecEvent.NAME_DEFINE_ADD :
					processNameAdd(msg.param);
					break;

				case InterRecEvent.ACTIVITY_LEVEL_CHANGE :
					processActivityLevelChange(msg.param);
					break;

				case InterRecEvent.FUNCTION_LEVEL :
					processNewFunction(msg.param);
					break;

				case InterRecEvent.PUPUPWINDOW :
					processSevenDayWindown(msg.param);
					break;

				case InterRecEvent.GUILD_SKILL_REFRESH :
					if(DisplayMap.mMallState == 2)
					{
						Global.mInterClient.ReqGuildShop(0);
					}
					break;
					
				case InterRecEvent.LOADMAIL :
					UpdateAfWindow("邮件",null,"LoadEmail",msg.param);
					// The mail count is the number of entries whose "istate" is 0, plus local
					// mails. For example, two unread server mails and one local mail show 3. The
					// EMail activity icon is requested as shown only when the total is non-zero.
					List<Dictionary<string,int>> mailist = (List<Dictionary<string,int>>)msg.param;
					if(mailist != null)
					{
						mEmailNum = 0;
						for(int i=0;i<mailist.Count;++i)
						{
							if(mailist[i]["istate"]==0)
								mEmailNum ++;
						}
						mEmailNum += LocalEmailCount();
						Rotary._LeftTopController.mEmailNumLab.text = mEmailNum.ToString();
						littleMap.SetActivityParam();
						
						Dictionary<string,bool> tempDic = new Dictionary<string, bool>();
						if(mEmailNum == 0)
						{
							tempDic.Add("EMail",false);
						}
						else
							tempDic.Add("EMail",true);
						InterSource.Msgparam emailMsg = new InterSource.Msgparam();
						emailMsg.msgType = MsgType.SHOWACTIVITYICON;
						emailMsg.param = tempDic;
						uiToui(emailMsg);
					}
					break;
				case InterRecEvent.MAILTITLE :
					UpdateAfWindow("邮件",null,"GetEmailTitle",msg.param);
					break;
				case InterRecEvent.MAILCONTENT :
					UpdateAfWindow("邮件",null,"GetEmailContent",msg.param);
					break;
				case InterRecEvent.NEWMAIL :
					int mnums = 0;
					// Increments the number shown on the label rather than mEmailNum. Text that
					// does not parse counts as 0, so the label then shows 1.
					int.TryParse(Rotary._LeftTopController.mEmailNumLab.text, out mnums);
					mnums += 1;
					Rotary._LeftTopController.mEmailNumLab.text = mnums.ToString();
					mEmailNum = mnums;
					littleMap.SetActivityParam();
					
					Dictionary<string,bool> tempDic2 = new Dictionary<string, bool>();
					tempDic2.Add("EMail",true);
					InterSource.Msgparam emailMsg2 = new InterSource.Msgparam();
					emailMsg2.msgType = MsgType.SHOWACTIVITYICON;
					emailMsg2.param = tempDic2;
					uiToui(emailMsg2);
					
					UpdateAfWindow("邮件",null,"AddEmail",msg.param);
					break;
				case InterRecEvent.DELETEMAIL :
					UpdateAfWindow("邮件",null,"DeleteEmail",msg.param);
					break;
				case InterRecEvent.LINGQUMAIL :
					UpdateAfWindow("邮件",null,"SuccessLingqu",msg.param);
					break;
				
				case InterRecEvent.ZHUANSHENGSUCCESS:
					// Compares param with DisplayMap.mTarget.mParam. On a match, the tip is shown
					// if it is not open and closed if it is. Any other id only refreshes that
					// player's name, and only when both its display object and its ghost entry are
					// found. Ghosts are looked up by the id's string form.
					uint playID = (uint)msg.param;
					if(DisplayMap.mTarget != null && playID.Equals(DisplayMap.mTarget.mParam))
					{
						if(ZhuanshengSuccessTip == null)
						{
							PanelOut(true, false);
							TipsPanelState = ZHUANSHENSUCESS;
							TipsNum.Add(ZHUANSHENSUCESS);
							SetTipsPanel(msg.param);
							if(DisplayMap.mTarget!=null)
								DisplayMap.SetGhostName(Global.mInterClient.mMainCharacter, DisplayMap.mTarget);
						}
						else
						{
							ClosePanel(ZHUANSHENSUCESS, true);
						}
					}
					else if(DisplayMap.mLayerMid != null)
					{
						DisplayObjectPlayer ghost0 = DisplayMap.mLayerMid.find_object(playID) as DisplayObjectPlayer;
						InterGhost ghost1 = null;
						lock(Global.mInterClient.mMap.mGhosts)
						{
							if(Global.mInterClient.mMap.mGhosts.ContainsKey(playID.ToString()))
							{
								ghost1 = Global.mInterClient.mMap.mGhosts[playID.ToString()];
							}
						}
						if(ghost0 != null && ghost1 != null)
						{
							DisplayMap.SetGhostName(ghost1, ghost0);
						}
					}
					break;
					
				case InterRecEvent.USE_SKILL :
					_gameMsgReceive._hookController.CheckToUesZhaoHuan();
					break;
				
				case MessageType.UPDATE_SKILL_SLASHTIP :
					fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("角色","技能", "UpdateSkillTips", msg.param));
					break;
					
				case InterRecEvent.RANK_BROAD_GET_MINE:
					fullShiledMgr.UpdateUI(new FullShieldUpdateMsg("排行",null, "UpdateInner", msg.param));
					break;
				}
				
				// Same count refresh as the registered-handler branch, so messages enqueued during
				// the switch are handled in this frame.
				lock(queue)
				{
					if(queue.Count>0)
					{
						count = queue.Count;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sends the tagged system text after waiting LoginLoadingTime seconds if the loading panel is
	/// open, and without a timed wait otherwise. HDTSSeed is reset to -1 before the SETHDTS message
	/// is posted.
	/// </summary>
	private IEnumerator WaitSendHDTS(string param)
	{
		float wait = 0f;
		if(loadingPanel != null)
			wait = LoginLoadingTime;
		yield return new WaitForSeconds(wait);

		InterSource.Msgparam Msg = new InterSource.Msgparam();
		Msg.msgType = MsgType.SETHDTS;
		HDTSSeed = -1;
		Msg.param = param;
		uiToui(Msg);
	}
	
	/// <summary>
	/// Wraps a bare param in a new Msgparam, with msgType left at its default, so the NPC talk
	/// window can be opened without a queued message.
	/// </summary>
	private void LocalNpcTalkWindow(object param)
	{
		InterSource.Msgparam Msg3 = new InterSource.Msgparam();
		Msg3.param = param;
		NpcTalkWindow(Msg3);
	}
}
