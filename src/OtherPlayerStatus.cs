/*
 * Shows a head-up portrait panel for the object the local player has targeted, with its name,
 * level, portrait and HP/MP bars, and offers actions on it such as trade, team, friend, chat and
 * equipment view. loadMsg fills the panel and stores the object id in saveId. Update then
 * refreshes the bars each frame from the display object and the ghost table, closes the panel when
 * the target is gone, and runs the alpha fade. Server and UI events arrive through MsgDispatch
 * listeners, and every read of Global.mInterClient.mMap.mGhosts is done inside a lock on that
 * dictionary. Trade requests go through a stored name: the name is held until the confirm dialog
 * is shown, and the dialog answers through RequestConfirm.
 */
using UnityEngine;
using System.Collections.Generic;
using AFEngine;

/// <summary>
/// 玩家的头像框，装备状态，和玩家交互的窗口
/// </summary>

public class OtherPlayerStatus : MonoBehaviour
{
	public Shader Item_Shader;

	public UIMsgReceive uiMsgRec;

	//设置选择关注，交易，组队，私聊
	public GameObject OtherButtonPanel;

	//其他玩家头像按钮
	public GameObject OtherButtonBt;

	public UIWidget PortraitPanel;

	//交易窗口
	public GameObject TransactionPanel;

	private Transaction TransactionSc;
	//物品窗口
	private GameObject PropertyPanel;

	public OtherPlayerProperty PropertyPanelSc;

	public Transform LeftAnchor;

	/// <summary>
	/// 玩家姓名
	/// </summary>
	public UILabel Label_name;

	/// <summary>
	/// 玩家等级
	/// </summary>
	public UILabel Label_level;

	/// <summary>
	/// 玩家生命
	/// </summary>
	public UILabel Label_life;

	/// <summary>
	/// 玩家法力
	/// </summary>
	public UILabel Label_Mp;

	/// <summary>
	/// 玩家血
	/// </summary>
	public UISlider Slider_Hp;

	/// <summary>
	/// 玩家魔
	/// </summary>
	public UISlider Slider_Mp;

	public UISprite Sprite_Portrait;

	public UISprite mpSprite;
	public UISprite hpSprite;

	public UILabel lblMp;
	public UILabel lblHp;

	/// <summary>
	/// Static flag shared by all instances: set to true by loadMsg and by the button handlers, and
	/// cleared by OnMouseEvent on button id 11.
	/// </summary>
	public static bool  ClickPortrait=false;
	/// <summary>
	/// Set on the first id-11 mouse event after OtherButton, so that the next such event closes the
	/// button panel instead.
	/// </summary>
	private  bool ModePanelOver=false;
	/// <summary>
	/// Id of the object the panel shows, used as the key into mGhosts and find_object. 0 means no
	/// object, and Update skips the bar refresh while it is 0.
	/// </summary>
	public uint saveId = 0;

	private bool ShowPlayer = false;   

	/// <summary>
	/// True while fading in or idle, false while fading out. Update only runs its close checks
	/// while this is true.
	/// </summary>
	private bool ShowPlayerIn = true;

	private float ShowPlayerTime = 0; //  显示玩家tween

	
	public enum OtherPlayerStatEnum
	{
		In,
		Out,
	}

	/// <summary>
	/// Static, so it holds the last In/Out state set by any instance's OpenOtherPlayer.
	/// </summary>
	public static OtherPlayerStatEnum OtherPlayerStat = OtherPlayerStatEnum.Out;

	/// <summary>
	/// 碰撞体，有禁也有开
	/// </summary>
	public Collider BgCollider;

	private string saveName = string.Empty;

	
	/// <summary>
	/// Listeners are added here and removed in OnDisable, so a disabled panel gets no updates.
	/// </summary>
	void OnEnable()
	{
		MsgDispatch.AddListener(33052,On_PLAYER_ADD_INFO);
		MsgDispatch.AddListener("ui" + 18432,OnMouseEvent);
	}

	void OnDisable()
	{
		MsgDispatch.RemoveListener(33052,On_PLAYER_ADD_INFO);
		MsgDispatch.RemoveListener("ui" + 18432,OnMouseEvent);
	}

	/// <summary>
	/// With the button panel open and ModePanelOver false, the first id-11 event only sets the
	/// flag. The second event closes the panel. Every id-11 event clears ClickPortrait.
	/// </summary>
	void OnMouseEvent(object param)
	{
		int buttonId = (int)param;
		if(buttonId == 11)
		{
			if(OtherButtonPanel.activeSelf && ModePanelOver)
			{
				ChangeButtonPanel(false);
				ModePanelOver = false;
			}
			else if(!ModePanelOver)
			{
				ModePanelOver = buttonId == 11;
			}
			ClickPortrait = false;
		}
	}

	/// <summary>
	/// Refreshes level and bars only when the event's id matches saveId. Events for any other
	/// object are ignored.
	/// </summary>
	void On_PLAYER_ADD_INFO(object param)
	{
		if(Global.mInterClient == null || Global.mInterClient.mMap == null || Global.mInterClient.mMap.mGhosts == null)
		{
			return;
		}
	
		if(param!=null)
		{
			uint id = (uint)param;
			if(id == saveId)
			{
				lock(Global.mInterClient.mMap.mGhosts)
				{
					if(Global.mInterClient.mMap.mGhosts.ContainsKey(id.ToString()))
					{
						InterMsg.InterGhost Ghost = Global.mInterClient.mMap.mGhosts[id.ToString()];
						if(Ghost != null)
						{
							Label_level.text=Ghost.mLevel.ToString();
							if(Ghost.mMaxHp == 0)
							{
								hpSprite.fillAmount = 0;
								lblHp.text = "0%";
							}
							else
							{
								// Example: mHp 50 and mMaxHp 100 give fHp 0.5, a fill of 0.182 and
								// a label of "50%". Clamping keeps the fill at 1 or less and the
								// label at 100 or less when HP exceeds the maximum.
								float fHp =(float)Ghost.mHp/(float)Ghost.mMaxHp;
								float temHp = fHp*0.364f;
								if(temHp > 1)
								{
									temHp = 1;
								}
								hpSprite.fillAmount = temHp;
								int nHp = (int)(fHp*100.0f);
								if(nHp > 100)
								{
									nHp = 100;
								}
								lblHp.text =  nHp.ToString() + "%" ;
							}
							
							
							
							if(Ghost.mMaxMp == 0)
							{
								mpSprite.fillAmount = 0;
								lblMp.text = "0%";
							}
							else
							{
								float fMp =(float)Ghost.mMp/(float)Ghost.mMaxMp;
								float temMp = fMp*0.364f;
								if(temMp > 1)
								{
									temMp = 1;
								}
								mpSprite.fillAmount = temMp;
								int nMp = (int)(fMp*100.0f);
								if(nMp > 100)
								{
									nMp = 100;
								}
								lblMp.text =nMp.ToString() + "%" ;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs three steps in order: close checks, bar refresh and the alpha fade.
	/// </summary>
	void Update()
	{
		/// 如果是玩家检测一下，解决窗口丢失问题；如果是怪物检测一下，解决怪物消失后窗口不关闭问题
		if(PortraitPanel.gameObject.activeSelf == true && ShowPlayerIn == true)
		{
			// Closes the panel, and clears saveId, when the ghost has left the table or the
			// current attack target is not of type 501, the type loadMsg treats as a player.
			if(DisplayMap.mTarget != null)
			{
				lock(Global.mInterClient.mMap.mGhosts)
				{
					if(!Global.mInterClient.mMap.mGhosts.ContainsKey(saveId.ToString()))
					{
						OpenOtherPlayer(false,true);
					}
					else if(DisplayMap.mTarget.AttackTarget == null || DisplayMap.mTarget.AttackTarget.mObjectType != 501)
					{
						OpenOtherPlayer(false,true);
					}
				}
			
			}
		}
		if(saveId!=0)
		{
			// HP comes from the display object and MP from the ghost entry, so both must still
			// exist. The early return also skips the fade step for this frame.
			DisplayObjectPlayer obj = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object((uint)saveId);
			lock(Global.mInterClient.mMap.mGhosts)
			{
				if((null == obj) || (false == Global.mInterClient.mMap.mGhosts.ContainsKey(saveId.ToString())))
					return;
			}
			if(obj.mMaxHp == 0)
			{
				hpSprite.fillAmount = 0;
				lblHp.text = "0%";
			}
			else
			{
				float fHp = (float)obj.mCurHp/(float)obj.mMaxHp;
				float temHp = fHp*0.364f;
				if(temHp > 1)
				{
					temHp = 1;
				}
				hpSprite.fillAmount = temHp;
				int nHp = (int)(fHp*100.0f);
				if(nHp > 100)
				{
					nHp = 100;
				}
				lblHp.text = nHp.ToString() + "%" ;
			}
			
			lock(Global.mInterClient.mMap.mGhosts)
			{
				InterMsg.InterGhost Ghost = Global.mInterClient.mMap.mGhosts[saveId.ToString()];
				if(Ghost.mMaxMp == 0)
				{
					mpSprite.fillAmount = 0;
					lblMp.text = "0%";
				}
				else
				{
					float fMp =(float)Ghost.mMp/(float)Ghost.mMaxMp;
					float temMp = fMp*0.364f;
					if(temMp > 1)
					{
						temMp = 1;
					}
					mpSprite.fillAmount = temMp;
					int nMp =(int)(fMp*100.0f);
					if(nMp > 100)
					{
						nMp = 100;
					}
					lblMp.text = nMp.ToString() + "%";
				}
			}
		}
		if(ShowPlayer == true)
		{
			ShowPlayerTime += Time.deltaTime;
			// Once at least 0.01 s has built up, alpha moves by 0.12. A fade from 0 to 1 takes 9
			// steps, because 0.12 × 9 is 1.08 and is clamped to 1.
			if(ShowPlayerTime >= 0.01f)
			{
				if(ShowPlayerIn == true)
				{
					PortraitPanel.alpha+= 0.12f;
					if(PortraitPanel.alpha>=1)
					{
						PortraitPanel.alpha = 1;
						ShowPlayer = false;
					}
				}
				else if(ShowPlayerIn == false)
				{
					PortraitPanel.alpha-= 0.12f;
					if(PortraitPanel.alpha<=0)
					{
						PortraitPanel.alpha = 0;
						// The panel is deactivated only here, when a fade-out finishes.
						// ShowPlayerIn is reset to true so the close checks run again on the next
						// open.
						PortraitPanel.gameObject.SetActive(false);
						ShowPlayer = false;
						ShowPlayerIn = true;
					}
				}
				ShowPlayerTime = 0;
			}
		}
	}

	/// <summary>
	/// 设置这个窗口，包括：玩家头像、名称、等级
	/// </summary>
	/// <param name='id'>
	/// Debug object id
	/// </param>
	public void loadMsg(uint id)
	{
		// Returns without changing anything unless the object is both in the mid display layer and
		// in the ghost table.
		DisplayObjectPlayer obj = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(id);
		lock(Global.mInterClient.mMap.mGhosts)
		{
			if(null == obj || false == Global.mInterClient.mMap.mGhosts.ContainsKey(id.ToString()))
				return;
		}
		InterMsg.InterGhost Ghost = Global.mInterClient.mMap.mGhosts[id.ToString()];  
		Label_level.text=Ghost.mLevel.ToString();
		
		float fHp = (float)obj.mCurHp/(float)obj.mMaxHp;
		float temHp = fHp*0.364f;
		hpSprite.fillAmount = temHp;
		
		lblHp.text = ((int)(fHp*100)).ToString() + "%";
		
		
		
		// For type 501 it shows the raw name, the job and gender portrait and the action button.
		// For any other type it strips digits from the name, so "Wolf12" becomes "Wolf", and uses
		// the monster portrait with the action button hidden.
		if(obj.mObjectType == 501)
		{
			Label_name.text = obj.mName;
			SetPortrait(Ghost.mGhostJob,Ghost.mGhostGender,false);
			OtherButtonBt.SetActive(true);
		}
		else // 怪物
		{
			string temName = obj.mName;
			temName = temName.Replace("0","");
			temName = temName.Replace("1","");
			temName = temName.Replace("2","");
			temName = temName.Replace("3","");
			temName = temName.Replace("4","");
			temName = temName.Replace("5","");
			temName = temName.Replace("6","");
			temName = temName.Replace("7","");
			temName = temName.Replace("8","");
			temName = temName.Replace("9","");
			Label_name.text = temName;
			SetPortrait(0,0,true);
			OtherButtonBt.SetActive(false);
		}
		// saveId is set before OpenOtherPlayer so that the next Update refreshes this object.
		saveId = id;
		ClickPortrait = true;
		OpenOtherPlayer(true);
	}

	/// <summary>
	/// Opening makes the panel visible at once and starts the fade-in. Closing starts the fade-out,
	/// and Update deactivates the panel later. With removeData false, saveId is kept, so the bars
	/// keep refreshing while the panel is hidden.
	/// </summary>
	public void OpenOtherPlayer(bool status, bool removeData = true)
	{
		if(status == true)
		{
			PortraitPanel.gameObject.SetActive(true);
			// Collapses the little map when it is shown at the top right before the portrait
			// appears.
			if(uiMsgRec.littleMap.ShowRightTop == true)
			{
				uiMsgRec.littleMap.PickUpMapPanel();
			}
			ShowPlayer = true;
			ShowPlayerTime = 0;
			ShowPlayerIn = true;
			BgCollider.enabled = true;
			OtherPlayerStat = OtherPlayerStatEnum.In;
		}
		else
		{
			ChangeButtonPanel(false);
			ShowPlayer = true;
			ShowPlayerTime = 0;
			ShowPlayerIn = false;
			if(removeData == true)
			{
				saveId = 0;
			}
			BgCollider.enabled = false;
			OtherPlayerStat = OtherPlayerStatEnum.Out;
		}
	}

	private void ChangeButtonPanel(bool status)
	{
		if(status == true)
		{
			OtherButtonPanel.SetActive(true);
		}
		else
		{
			OtherButtonPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Gender 200 or 201 together with job 100, 101 or 102 picks one of six sprites. Any other
	/// combination leaves the previous sprite in place.
	/// </summary>
	private void SetPortrait(int job, int Gender ,bool Monster)
	{
		if(Monster == true)
		{
			Sprite_Portrait.spriteName = "Monster";
		}
		else
		{
			if(Gender == 200)
			{
				if(Gender == 200)
				{
					switch(job)
					{
					case 100:
						Sprite_Portrait.spriteName = "MalePriests";
						break;
					case 101:
						Sprite_Portrait.spriteName = "MaleMaster";
						break;
					case 102:
						Sprite_Portrait.spriteName = "MaleSoldiers";
						break;
					}
				}
			}
			else if(Gender == 201) //女
			{
				switch(job)
				{
				case 100:
					Sprite_Portrait.spriteName = "FemalePriests";
					break;
				case 101:
					Sprite_Portrait.spriteName = "FemaleMaster";
					break;
				case 102:
					Sprite_Portrait.spriteName = "FemaleSoldiers";
					break;
				}
			}
		}
	}

	/// <summary>
	/// Retargets the open property panel to the new id, but only when the name matches the one it
	/// was opened for.
	/// </summary>
	public void Update_PropertyDate(uint id ,string name)
	{
		if(PropertyPanel != null)
		{
			if(name == PropertyPanelSc.TargetName)
			{
				PropertyPanelSc.TargetID = id;
				PropertyPanelSc.SetDate();
			}
		}
	}
	
	/// <summary>
	/// Slides the property panel to 200 units left of LeftAnchor over 0.3 s. The oncomplete
	/// callback then calls PropertyPanelOver on this object to destroy it.
	/// </summary>
	public void CloseProperty()
	{
		iTween.MoveTo(PropertyPanel,
		              iTween.Hash("position",new Vector3(LeftAnchor.localPosition.x-200,PropertyPanel.transform.localPosition.y,0),
		            	"time",0.3f,
		            	"easeType",iTween.EaseType.linear,
		            	"islocal",true,
		            	"oncomplete","PropertyPanelOver",
		            	"oncompletetarget",gameObject));
	}

	private void PropertyPanelOver()
	{
		// Unity compares a destroyed GameObject as equal to null, so ShowEquip and
		// Update_PropertyDate treat the panel as gone after this.
		Destroy(PropertyPanel);
		PropertyPanelSc = null;
	}

	/// <summary>
	/// Holds one pending trade requester. A later SaveTransactionLis call replaces an earlier one
	/// that has not been shown yet.
	/// </summary>
	private string mWaitingTransaction = string.Empty;
	/// <summary>
	/// 申请交易窗口
	/// </summary>
	/// <param name='str_name'>
	/// String_name.
	/// </param>
	public void SaveTransactionLis(string str_name)
	{
		mWaitingTransaction = str_name;
	}

	/// <summary>
	/// Does nothing when no request is pending. Otherwise it opens the confirm dialog with
	/// RequestConfirm as its callback, copies the name into saveName for EnterRequest, and clears
	/// the pending name so the dialog opens only once.
	/// </summary>
	public void ShowConfirmPanel()
	{
		if(mWaitingTransaction == string.Empty)
			return;
		uiMsgRec.confirmWindow.Init(mWaitingTransaction+"[d4c400]向你申请交易[-]",RequestConfirm,null,"交易请求","确  定","取  消");
		saveName = mWaitingTransaction;
		lock(Global.mInterClient.mMap.mGhosts)
		{
			foreach(InterMsg.InterGhost ghost in Global.mInterClient.mMap.mGhosts.Values)
			{
				if(ghost.mName == mWaitingTransaction)
				{
				}
			}
		}
		mWaitingTransaction = string.Empty;
	}

	public void RequestConfirm(bool result)
	{
		if(result)
		{
			EnterRequest();
		}
		else
		{
			CancelRequest();
		}
	}

	/// <summary>
	/// 同意交易窗口
	/// </summary>
	public void EnterRequest()
	{
			// Accepts the trade from the name saved by ShowConfirmPanel.
			Global.mInterClient.AgreeTradeInvite(saveName);
	}

	/// <summary>
	/// 取消交易窗口
	/// </summary>
	public void CancelRequest()
	{
		saveName = string.Empty;
	}
    
	/// <summary>
	/// 展示等待交易界面
	/// </summary>
	public void ShowWaitBgSprite()
	{
        Global.Alert("交易请求已发送，等待对方回复。");
	}
	/// <summary>
	/// 其他按钮显示的窗口
	/// </summary>
	public void OtherButton()
	{
		// Resetting ModePanelOver means the next id-11 mouse event only arms the flag instead of
		// closing the panel just opened.
		ClickPortrait = true;
		ModePanelOver = false;
		ChangeButtonPanel(true);
	}
	/// <summary>
	/// 关闭头像按钮
	/// </summary>
	public void CloseButton()
	{
		// Besides closing the panel, this clears the attack target and the last target and stops
		// auto-fighting. The former target first has its name and HP display turned off and
		// refreshed.
		OpenOtherPlayer(false);
		if(DisplayMap.mTarget != null)
		{
		    DisplayObjectPlayer targetObj = (DisplayObjectPlayer)DisplayMap.mTarget.AttackTarget;
			if (targetObj)
			{
				targetObj.ShowName_Hp = false;
				targetObj.SetHP(targetObj.mCurHp, targetObj.mMaxHp);
			}
		    DisplayMap.mTarget.AttackTarget = null;
		}
		DisplayMap.mLastTarget = string.Empty;
	     //自动打怪退出
	     DisplayMap.mStartAutoFight = false;
	     DisplayMap.mAutoFightState = AutoFightingState.NONE;
	}

	/// <summary>
	/// 查看装备按钮
	/// </summary>
	public void CheckEquip()
	{
		ClickPortrait = true;
		InterSource.Msgparam msg = new InterSource.Msgparam();
		msg.msgType = (int)InterSource.MsgType.FullShieldFormMsg;
		msg.msgDirection = 0;
		// Asks the UI receiver to open the full-screen role info window on the property page for
		// the name shown on the panel.
		msg.param = new FullShieldWindowMsg("角色信息","属性",Label_name.text);
		uiMsgRec.uiToui(msg);
	}
	/// <summary>
	/// 添加到好友
	/// </summary>
	public void InFriend()
	{
		ClickPortrait = true;
		DisplayObjectPlayer obj = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(saveId);
		InterSource.Msgparam msg = new InterSource.Msgparam();
		msg.msgType = InterSource.MsgCode.FRIENDRECOMMEND;
		msg.param = obj.mName;
		uiMsgRec.uiToui(msg);
	}
	/// <summary>
	/// 邀请加入队伍
	/// </summary>
	public void InTeam()
	{
		ClickPortrait = true;

        // Acts only when the "group" preference exists. A value of 1 allows joining the target's
        // group, unless the local character is already in one. Any other value shows the
        // disabled-teaming alert. A missing key does nothing.
        if (PlayerPrefs.HasKey("group"))
		{
			int nvalue = PlayerPrefs.GetInt("group");
			if(nvalue == 1)
			{
				if (Global.mInterClient.mMainCharacter.mGroupID != 0)
	            {
					Global.Alert("您已有队伍");
	            }
	            else
	            {
					lock(Global.mInterClient.mMap.mGhosts)
					{
						if(Global.mInterClient.mMap.mGhosts.ContainsKey(saveId.ToString()) == false)
						{
							return;
						}
		                InterMsg.InterGhost Ghost = Global.mInterClient.mMap.mGhosts[saveId.ToString()];
						if(Ghost.mGroupID == 0)
						{
							Global.Alert("该玩家不在队伍中");
						}
						else
						{
							Global.mInterClient.JoinGroup(Ghost.mGroupID);
						}	
					}
	            }
			}
			else
			{
				Global.Alert("已关闭组队,请前往队伍界面勾选允许组队");
			}
		}
	}

	/// <summary>
	/// 发起聊天
	/// </summary>
	public void PrivateTask()
	{
		ClickPortrait = true;
		DisplayObjectPlayer obj = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(saveId);
		if(obj != null)
		{
			
			InterSource.Msgparam msg = new InterSource.Msgparam();  
			msg.msgType = (int)InterSource.MsgType.FullShieldFormMsg;
			Dictionary<string,string> dic = new Dictionary<string, string>();
			dic["way"] = "私聊";
			dic["name"] =  Label_name.text;
			msg.param = new FullShieldWindowMsg("聊天",null,dic);
			msg.msgDirection = 0;
			// Uses Unity's SendMessage, which calls a method named uiToui on the components of the
			// receiver's GameObject.
			Global.mUIReceive.SendMessage("uiToui",msg);
		}
	}
	/// <summary>
	/// 交易
	/// </summary>
	public void TransactionClick()
	{
		ClickPortrait = true;
		Global.mInterClient.TradeInvite(Label_name.text);
		ShowWaitBgSprite();
		
	}

	public void Team()
	{
		ClickPortrait = true;

		// Unlike InTeam, this is blocked only when the key exists and equals 0. A missing key
		// still sends the quick-team request.
		if (PlayerPrefs.HasKey("group"))
		{
			int nvalue = PlayerPrefs.GetInt("group");
			if(nvalue == 0)
			{
				Global.Alert("已关闭组队,请前往队伍界面勾选允许组队");
				return;
			}
		}
		Global.mInterClient.FastTeam(Label_name.text);
	}

	/// <summary>
	/// 关闭交易窗口
	/// </summary>
	public void CloseAllPanel()
	{
		if(TransactionPanel != null)
		{
			Destroy(TransactionPanel);
		}
		if(PropertyPanel != null)
		{
			Destroy(PropertyPanel);
		}
	}


	/// <summary>
	/// 查看玩家装备
	/// </summary>
	/// <param name='name'>
	/// Name.
	/// </param>
	public void ShowEquip(string name)
	{
		// Only one property panel exists at a time: while one is alive, later calls neither
		// request the info nor create another.
		if(PropertyPanel == null)
		{
			Global.mInterClient.InfoPlayer(name);
			// The prefab starts at y -384 and 200 units left of LeftAnchor, the same x that
			// CloseProperty slides it back to.
			PropertyPanel = (GameObject)GameObject.Instantiate(Resources.Load("OtherPlayerStatus/Prefab/PropertyPanel"));
			PropertyPanel.transform.parent = transform;
			PropertyPanel.transform.localScale = Vector3.one;
			PropertyPanel.transform.localPosition = new Vector3(LeftAnchor.localPosition.x-200,-384,0);
			PropertyPanelSc = PropertyPanel.GetComponent<OtherPlayerProperty>();
			PropertyPanelSc.TargetName = name;
			PropertyPanelSc.Label_Name.text = name;
		}
	}

	public void ClickSound()
	{
		Global.OpenCloseSound();
	}
	public void OtherClick()
	{
		
	}
}
