using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using System.Text;
using AFEngine;
using System.Text.RegularExpressions;
using System.Diagnostics;

/// <summary>
/// 獲取與收发消息.
/// </summary>
public class ChatMessage : MonoBehaviour,ChatEventHandler
{
	private const int MAXCHATMESSAGE = 5;
	#region Variables
	
	/// <summary>
	/// "提示"面板.
	/// </summary>
	public GameObject TipPanel;
	
	/// <summary>
	/// "检测信息显示" - 计时器
	/// </summary>
	private float CheckMsgTime = 0;
	
	/// <summary>
	/// "是否在移动提示"
	/// </summary>
	private Boolean TipsMoveing;
	
	/// <summary>
	/// The tips label
	/// </summary>
	public GameObject TipsLabel;
	
	/// <summary>
	/// 聊天面板.
	/// </summary>
	public GameObject ChatText;
	
	/// <summary>
	/// 消息面板.
	/// </summary>
	
	public UIPanel MessPanel;
	
	public Trumpet trumpet;
	/// <summary>
	/// 聊天按钮
	/// </summary>
	public GameObject ChatButton;
	
	/// <summary>
	/// UI弹出内容.
	/// </summary>
	private GameObject ButtonPanelPref;

	/// <summary>
	/// 弹出OBJ
	/// </summary>
	private GameObject ButtonPanel;
	
	/// <summary>
	/// 名字.
	/// </summary>
	private string NameStr;
	
	/// <summary>
	/// 装备的战斗力
	/// </summary>
	private int EquipPower = 0;
	
	/// <summary>
	/// 身上没有装备
	/// </summary>
	private bool isNoneEquip = false;
	
	/// <summary>
	/// 替换装备面板弹出时间
	/// </summary>
	public static bool isChangItem;
	
	/// <summary>
	/// Bool判断是否打开聊天面板消息队列.
	/// </summary>
	public bool isShowChatPanel;
	
	/// <summary>
	/// 恩赐符文.
	/// </summary>
	public GameObject ShowItemPanel;
	
	/// <summary>
	/// 读取配置行文件.
	/// </summary>
	private XmlDataParse xdata;
	private bool isShowItemPanel;
	private int count = 0;
	public Vector3 ShowItemPos;
	private float OriginY;
	private ShowPanel sp;
	
	public GetItemSound mGetItemSound;
	
	private float SoundInterval;
	#endregion
	
	
	# region Messages


	
	public List<string> AllRecieveMessage = new List<string>();					//full record of received messages.
	public List<int> AllMessageType = new List<int>();							//full types of received messages.
	
	private List<string> RecieveMessage = new List<string>();					//Whitelist of received messages.
	private List<int> messageType = new List<int>();							//Whitelist of received messages's types.
	
	public Dictionary<int, int> ItemList = new Dictionary<int, int> ();			//Type list of equiped items in bag
	
	/// <summary>
	/// The chat text list.
	/// </summary>
	private List<ChatText> ChatTextList = new List<ChatText>();
	
	/// <summary>
	/// The activity mess.
	/// </summary>
	public List<string> activityMess = new List<string>();
	
	/// <summary>
	/// Tips中的消息
	/// </summary>
	private List<MessageTip> tipMess = new List<MessageTip>();
	
	/// <summary>
	/// 提示列表.
	/// </summary>
	private List<TipsLabel> TipLabelArr = new List<TipsLabel>();
	
	/// <summary>
	/// 增加消息列表
	/// </summary>
	private List<MessageTip> AddTipMsg = new List<MessageTip>();
	
	/// <summary>
	/// (时间)检测出现消息
	/// </summary>
	private float CheckMsgSp = 1f;
	
	/// <summary>
	/// true-表示是第一个
	/// </summary>
	private bool PlaySound = true;
	
	/// <summary>
	/// 是否显示活动提示
	/// </summary>
	public bool isShowingActTip;
	
	public List<int> SkillTips = new List<int>();
	
	/// <summary>
	/// 是否是技能技能教学
	/// </summary>
	public bool IsShowSkillTip = false;
	
	private UIAtlas faceAtlas;
	
	#endregion
	
	public GameObject newFunctionPanel;
	
	public CheckSystem CheckObj;

	#region Start and Update
	void Start ()
	{
		xdata = GameObject.Find("Game").GetComponent<XmlDataParse>();
		ButtonPanelPref = Resources.Load("GameController/Prefab/Chat/buttonPanel", typeof(GameObject)) as GameObject;		  
		faceAtlas = Resources.Load("GameController/Prefab/Face/FaceAltas", typeof(UIAtlas)) as UIAtlas;  //表情Altas
		isChangItem = false;
		isNoneEquip = false;
		isShowChatPanel = false;
		isShowItemPanel = false;
		Global.saveLastWords = string.Empty;
		Global.saveLastName = string.Empty;
		Global.lastChatType = 1;
		OriginY = this.ChatButton.transform.localPosition.y;
	}
	
	public void EquipClick()
	{
		FullShieldWindowMsg cbParam = new FullShieldWindowMsg ("角色", "背包", null);
		InterSource.Msgparam Msg = new InterSource.Msgparam (1,0,cbParam);
		Global.mUIReceive.SendMessage("uiToui", Msg);
	}
	
	private void OnEnable()
	{
		MsgDispatch.AddListener("ui" + 18432, OnMouseEvent);
		MsgDispatch.AddListener( 1024,HandleItemChange);    // 物品状态改变的响应
	}
	
	private void OnDisable()
	{
		MsgDispatch.RemoveListener("ui" + 18432, OnMouseEvent);
		MsgDispatch.RemoveListener( 1024,HandleItemChange);    // 物品状态改变的响应
	}
	
	/// <summary>
	/// Handles the item change.
	/// </summary>
	private void HandleItemChange(object param) 
	{
		if (param!=null) 
		{
			StartCoroutine(GetEquipMessage(param));
		}
	}
	
	/// <summary>
	/// Processes the mouse event.
	/// </summary>
	/// <param name='param'>
	/// Parameter.
	/// </param>
	private void OnMouseEvent(object param)
	{
		int OpType = (int)param;
		if (isShowItemPanel)
		{
			if (ShowItemPanel != null)
			{
				if (OpType == 11 && !sp.isClickPanel)
				{
					count++;
					if (count > 1)
					{
						count = 0;
						if (ShowItemPanel != null)
						{
							Destroy(ShowItemPanel);
							ShowItemPanel = null;
							sp = null;
						}
						isShowItemPanel = false;
						return;
					}
				}
				
				if (sp.isClosePanel)
				{
					if (ShowItemPanel != null)
					{
						if (count > 0)
						{
							count = 0;
						}
						Destroy(ShowItemPanel);
						ShowItemPanel = null;
						sp = null;
					}
					isShowItemPanel = false;
					return;
				}
				else if (sp.isClickPanel)
				{
					sp.isClickPanel = false;
				}
			}
			else
			{
				if (OpType == 11)
				{
					count++;
					if (count > 1)
					{
						count = 0;
					    isShowItemPanel = false;
						if (ButtonPanel != null)
						{
							Destroy(ButtonPanel);
							ButtonPanel = null;
						}
					}
				}
			}
		}
	}
	
	void Update ()
	{
		if (!PlaySound)
		{
			SoundInterval += Time.deltaTime;
			if (SoundInterval >= 5f)
			{
				PlaySound = true;
			}
		}
		
		if (TipsMoveing)
		{
			MoveTips();
		}
		
		CheckAddTipMsg();
		
		if(xdata != null && xdata.isShowItem)
		{
			if (!isShowChatPanel)
			{
				xdata.isShowItem = false;
			}
		}
		
		if(xdata != null && xdata.isShowName)
		{
			if (!isShowChatPanel)
			{
				xdata.isShowName = false;
				NameStr = xdata.NameStr;
				ClickName();
			}
		}
		

		
		if (activityMess.Count > 0 && DisplayMap.mGround!= null && DisplayMap.mGround.initflag == 2 && !isShowingActTip)
		{
			UIMsgReceive mUIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive> ();
			InterSource.Msgparam Msg = new InterSource.Msgparam();
				Msg.msgType = (int)MsgType.M_ACTIVITY_TIP;
				Msg.param = activityMess[0];
				mUIMsgReceive.uiToui(Msg);
				Msg = null;
				activityMess.RemoveAt(0);
				isShowingActTip = true;
		}
		
	
		if (tipMess.Count > 0 && DisplayMap.mGround!= null && DisplayMap.mGround.initflag == 2)
		{
			if (!TipPanel.activeSelf)
			{
				TipPanel.SetActive(true);
			}
			
			AddTips(tipMess[0]);
			tipMess.RemoveAt(0);
		}
		
		
		if (RecieveMessage.Count > 0 && DisplayMap.mGround!= null && DisplayMap.mGround.initflag == 2 )
		{
			AddChatMessage ( RecieveMessage[0]);
		}


		HideMessage ();

		if (!IsShowSkillTip && SkillTips.Count > 0)
		{
			InterSource.Msgparam Msg = new InterSource.Msgparam ();
			Msg.msgType = (int)MsgType.M_NEW_FUNCTION_SKILL;
			Msg.param = SkillTips[0];
			Global.mUIReceive.SendMessage ("uiToui", Msg);
			SkillTips.RemoveAt(0);
			IsShowSkillTip = true;
		}
	}
	
	public void ShowItemChangePanel()
	{
		Invoke ("RealCheckShowEquipChange",0.1f);
	}
	
	private void RealCheckShowEquipChange()  //延迟0.1秒调用
	{
		if (Global.uiMsgReceive.mNewFunctionTipsSpecial == null && !isChangItem && ItemList.Count > 0 && !CheckObj.TipsObj.activeSelf)
		{
			isChangItem = true;
			List<int> key = new List<int>(ItemList.Keys);
			StartCoroutine("ShowChangItemTip",key[0]);
		}
	}

	#endregion

	

	
	#region 处理UI按钮消息
	private void ClickName()
	{
		if (ButtonPanel != null)
		{
			Destroy(ButtonPanel);
			ButtonPanel = null;
		}
		if (ShowItemPanel != null)
		{
			DisplayMap.mShowXunzhang = false;
			Destroy(ShowItemPanel);
			ShowItemPanel = null;
			sp = null;
			count = 0;
		}
		ButtonPanel = GameObject.Instantiate(ButtonPanelPref) as GameObject;
		ButtonPanel.transform.parent = this.gameObject.transform;
		ButtonPanel.transform.position = ShowItemPos;
		ButtonPanel.transform.localPosition = new Vector3(ButtonPanel.transform.localPosition.x+200,ButtonPanel.transform.localPosition.y+200,-20);
		ButtonPanel.transform.localScale = Vector3.one;
		
		UIButtonMessage[] messages = ButtonPanel.GetComponentsInChildren<UIButtonMessage>();
		for (int i = 0; i < messages.Length; i++)
		{
			messages[i].target = this.gameObject;
		}
		isShowItemPanel = true;
	}
	
	private void CloseButtonPanel()
	{		
		Destroy(ButtonPanel);
		ButtonPanel = null;		
		NameStr = string.Empty;		
	}
	#endregion

	
	#region 显示聊天消息
	private string TipStringHander(string desp)
	{
		if(!string.IsNullOrEmpty(desp))
		{
			desp = desp.Replace("<br>", "\n");
			desp = desp.Replace("<br/>", "\n");
			desp = desp.Replace("</br>", string.Empty);
			desp = desp.Replace("<font color='#", "[");
				desp = desp.Replace("'>" ,"]");
			desp = desp.Replace("</font>" , string.Empty);
		}
		return desp;
	}
	
	private void AddChatMessage(String text)
	{
		String ReplaceText = text;
		if (messageType[0] == 6)
		{
			ReplaceText = "[FF0000][系统][-]" + ReplaceText;
		}
		GameObject NewLabel = NGUITools.AddChild(MessPanel.gameObject, this.ChatText);
		ChatText chat = NewLabel.GetComponent<ChatText>();

		chat.init(this,20, 430,messageType[0], ReplaceText, true);
		ChatTextList.Insert (0,chat);
		RecieveMessage.RemoveAt(0);
		messageType.RemoveAt(0);
		ReedFromList();

	}
	
	/// <summary>
	/// Reeds from list.
	/// 聊天消息.
	/// </summary>
	private void ReedFromList()
	{
		if (isShowChatPanel)
		{
			return;
		}
		if (ChatTextList.Count == 0)
		{
			return;
		}
		
		if (ChatTextList.Count > 5 )
		{
			for (int i=ChatTextList.Count-1; i>=5; i--)
			{
				if (ChatTextList[i] && ChatTextList[i].gameObject)
				{
					Destroy(ChatTextList[i].gameObject);
				}
				ChatTextList.RemoveAt(i);
			}
		}

		if (ChatTextList.Count == 0)
		{
			return;
		}
		float ne = ChatTextList[0].RealHeight();
		float panelheight;
		float MessagePanelHeight = MessPanel.height;
		if (ne > MessagePanelHeight)
		{
			ne = MessagePanelHeight;
			panelheight = 0f;
		}
		else
		{
			panelheight = MessagePanelHeight - ne ;
		}
		ChatTextList[0].LittleAttachPanel(-220,-78, ne);
		for (int i=1; i<ChatTextList.Count; i++)
		{
			if (i == 1)
			{
				ChatTextList[i].LittleAttachTop(ChatTextList[i - 1], panelheight);
			}
			else
			{
				ChatTextList[i].LittleAttachTop(ChatTextList[i - 1], 0);
			}
		}
	}
		
	
	private void AddMessageToChatting(){}
	
	private void ShowMessageOutChatting(UILabel[] label, int chatType){
		if(chatType != 1 && chatType != 4)
		{
			ChatButton.transform.localPosition = new Vector3(ChatButton.transform.localPosition.x, OriginY, ChatButton.transform.localPosition.z);
		}
	}
	
	private void HideMessage ()
	{
	}
	
	public void CountDown(object msg){}
	public void RecieveActivityFlag(object msg){}
	public void RecieveActivity(object msg){}
	public void ShowSystemMessage(object msg)
	{

		Dictionary<object, object> data = msg as Dictionary<object, object>;
		string message = (string)data["msg"];
		message = ReplaceTag(message);
		
		
		message = BuildItem(message);
		message = BuildPlayerName(message);
		//消息ID中的后缀名，用于类型控制。个位数表示转发到聊天框，十位数表示转发到系统信息流水中，百位数表示转发到滚动条模块中，千位数表示转发到TIPS中
		int lv = (int)data["lv"];
		int flags = (int)data["flags"];
		if (lv % 10 == 1 && flags % 10 != 1)
		{
			if (DisplayMap.mGround!= null && DisplayMap.mGround.initflag == 2)
			{
				InterSource.Msgparam Msg = new InterSource.Msgparam();
				Msg.msgType = (int)MsgType.M_WINDOW_MASK;
				Msg.param = message;
				Global.mUIReceive.SendMessage("uiToui", Msg);
				Msg = null;
			}
			
			RecieveMessage.Add(message);
			messageType.Add(6);
			
			if (AllRecieveMessage.Count > MAXCHATMESSAGE*40 && !isShowChatPanel)
			{
				AllRecieveMessage.RemoveRange(0, AllRecieveMessage.Count-MAXCHATMESSAGE*40);
				AllMessageType.RemoveRange(0, AllMessageType.Count-MAXCHATMESSAGE*40);
			}	  
			
			AllRecieveMessage.Add(message);
			AllMessageType.Add(6);
			Chat.AddSystemMsg(message);
		}
		
		if (lv % 100 / 10 == 1)
		{
			if (flags == 4)
			{
				if(DisplayMap.mGround!= null && DisplayMap.mGround.initflag == 2)
				{
					InterSource.Msgparam Msg = new InterSource.Msgparam ();
					Msg.msgType = (int)MsgType.M_WINDOW_MASK;
					Msg.param = message;
					Global.mUIReceive.SendMessage ("uiToui", Msg);
				}
			}
			else
			{
				RecieveMessage.Add(message);
				messageType.Add(6);
				if (AllRecieveMessage.Count > MAXCHATMESSAGE*40 && !isShowChatPanel)
				{
					AllRecieveMessage.RemoveRange(0, AllRecieveMessage.Count-MAXCHATMESSAGE*40);
					AllMessageType.RemoveRange(0, AllMessageType.Count-MAXCHATMESSAGE*40);
				}
				AllRecieveMessage.Add(message);
				AllMessageType.Add(6);
				Chat.AddSystemMsg(message);
			}
		}
		
		if (lv == 1000 && flags == 0)
		{
			MsgDispatch.SendMsg("ui" + 32769, message, true);
		}
		
		//if 轮播消息
		if ((lv % 1000 )*0.01 == 1)
		{
			MessageTip mTip = new MessageTip();
			mTip.mType = MessageTip.MessageType.System;
			mTip.mMessage = message;
			if(DisplayMap.mGround!= null && DisplayMap.mGround.initflag == 2)
			{
				tipMess.Add(mTip);
			}
		}
		
		//活动消息
		if ((lv % 100000 )*0.0001 == 1 && flags != 10)
		{
			activityMess.Add(message);
		}

		//if 获得物品 
		if (lv == 999 && flags == 0)
		{
			if(DisplayMap.mGround!= null && DisplayMap.mGround.initflag == 2)
			{
				MessageTip mTip = new MessageTip();
				mTip.mType = MessageTip.MessageType.Get;
				mTip.mMessage = message;
				tipMess.Add(mTip);
			}
		}
	
		// if 邮件流程
		if (lv == 20)
		{
			if (flags == 1 || flags == 2 || flags == 3)
			{
				if (UIMsgReceive.mLocalEmail.Count > 0 && UIMsgReceive.mLocalEmail.Count >= Global.mInterClient.mMaxWarEmailNum)
				{
					UIMsgReceive.mLocalEmail.RemoveAt (0);
					for (int i = 0; i < UIMsgReceive.mLocalEmail.Count; i++)
					{
						if (i <= UIMsgReceive.mLocalEmail.Count - Global.mInterClient.mMaxWarEmailNum)
						{
							UIMsgReceive.mLocalEmail.RemoveAt (i);
						}
					}
				}
				
				//如果是战场邮件
				// 0表示战场邮件，1表示系统邮件，2表示其他玩家的邮件
				UIMsgReceive.mLocalEmail.Add("0#" + message);
				string LocalEmailData = string.Empty;
				for (int i = 0; i < UIMsgReceive.mLocalEmail.Count; i++)
				{
					LocalEmailData += UIMsgReceive.mLocalEmail[i] + "@";
				}
				string EnamilPath = InterSource.StaticData.SavePath + "/cache1/data/email/" + Global.mInterClient.mMainCharacter.mName + ".txt";
				Global.WriteBytes (EnamilPath, Encoding.UTF8.GetBytes (LocalEmailData.ToCharArray (), 0, LocalEmailData.Length));

				if (flags != 1)
				{
					Global.uiMsgReceive.mEmailNum++;
				}
			}
		}
	}
	
	/// <summary>
	/// Builds the item.
	/// 拼接物品.
	/// </summary>
	/// <returns>
	/// The item.
	/// </returns>
	/// <param name='mess'>
	/// Mess.
	/// </param>
	private string BuildItem (string mess)
	{
		//只有服务器消息才会带有##，所以客户端请不要自行加入##。
		if(!mess.Contains("##"))
			return mess;
		
		Regex regex = new Regex ("##[^#\\n\\t\\r\\v]+?:\\d##");
		MatchCollection matches = regex.Matches (mess);
		foreach (Match ma in matches)
		{
			string itemstring =  ma.Value;
			//将自定义ITEM形式转换成正常解析模式
			itemstring = itemstring.Substring (2, itemstring.Length-4);
			string[] strS = itemstring.Split (':');
			string itemName = strS[0];
			int quality = 0;
			int.TryParse (strS[1], out quality);
			string color = buildItemColor (quality);
			string vrlItem = "[url=event:local_tipitm_" + itemName + "]" + color + itemName + "[-][/url]";
			mess = mess.Replace (ma.Value, vrlItem);
		}
		return mess;
	}
	
	//过滤一些关键词
	public string ReplaceTag(string mess)
	{
		StringBuilder sb = new StringBuilder(mess);
		//...解析角色名字的信息
		if (mess.Contains("欢迎来到") && Global.ReplaceWelcomeName)
		{
			//首先获取欢迎语句中的角色名
			string CharacterName = mess.Substring(4, mess.Length - 4);
			sb.Replace(CharacterName, Application.productName + ".");
			Global.ReplaceWelcomeName = false;
		}

		sb.Replace ("[/vrl]", "[/url]").Replace ("[vrl", "[url");
		mess = sb.ToString();
		return mess;
	}
	
	
	private IEnumerator GetData(object msg)
	{
		
		yield return new WaitForSeconds (0.1f);
		ShowSystemMessage (msg);
	}
	
	public void FreshRecieveMessage (int type, object msg)
	{
		if (msg == null)
		{
			return;
		}
		Dictionary<object, object> data = msg as Dictionary<object, object>;
		data["msg"] = ItmeFilter (data["msg"] as string);
		data["msg"] = BuildPlayerName (data["msg"] as string);
		StringBuilder talkString = new StringBuilder ();
		
		string targetName = (string)data["name"];
		
		//加入颜色
		talkString.Append (Chat.colorStr[type]);
		//加入玩家的姓名
		talkString.Append ("[url=event:local_name_" + targetName + "]");
		talkString.Append("[00FF00]");
		talkString.Append(targetName);
		talkString.Append ("[-]");
		talkString.Append ("[/url]");
		//加入ＶＩＰ标志
		if (data.ContainsKey("vipflag") && data["vipflag"].ToString() == "1")
		{
			talkString.Append (" [ff9900] [VIP][-]  ");
		}


		//加入喊话说明
		if (type == 0)
		{
			talkString.Append (" 对你说: ");
		}
		else
		{
			talkString.Append (": ");
		}
		
		//显示内容
		string messageFriend = data["msg"].ToString();
		messageFriend = ReplaceTag(messageFriend);
		talkString.Append (messageFriend);
		if (AllRecieveMessage.Count > MAXCHATMESSAGE * 40 && !isShowChatPanel)
		{
			AllRecieveMessage.RemoveRange(0, AllRecieveMessage.Count-MAXCHATMESSAGE*40);
			AllMessageType.RemoveRange(0, AllMessageType.Count-MAXCHATMESSAGE*40);
		}
		string FinalMessage = talkString.ToString();
		AllRecieveMessage.Add(FinalMessage);
		AllMessageType.Add(type);
		Chat.AddQitaMsg(type, FinalMessage);
		RecieveMessage.Add(FinalMessage);
		messageType.Add (type);
		if (type == 5)
		{//大喇叭的内容要显示在大喇叭上
			if (data.ContainsKey("vipflag"))
			{
				if (data["vipflag"].ToString() == "1")
				{
					trumpet.Init ("[00FF00][ " + targetName + " ][-]　　: ", data["msg"] as string, true);
				}
				else
				{
					trumpet.Init ("[00FF00][ " + targetName + " ][-]: ", data["msg"] as string, false);
				}
			}
		}
		else
		{
			AddChatMessage (RecieveMessage[0]);
		}
		
	}
	
	/// <summary>
	/// Itmes the filter.
	/// </summary>
	/// <returns>
	/// The filter.
	/// </returns>
	/// <param name='message'>
	/// Message.
	/// </param>
	public static string ItmeFilter(string message)
	{
		if (message != null)
		{
			try{
				int indexOfItemMessageBegin = message.LastIndexOf ("[url=event:local_tipitm_");
				//转义的"["不在物品解析之前，返回原始message。
				if (indexOfItemMessageBegin <= 0)
				{
					return message;
				}
				Regex reg = new Regex ("##\\d+,\\S+##");
				Match m  = reg.Match (message);
				if (m.Success && indexOfItemMessageBegin > 0)
				{
					string itemInfoStringBegin = message.Substring (indexOfItemMessageBegin, message.LastIndexOf (']') - indexOfItemMessageBegin);
					string[] itemStrs = itemInfoStringBegin.Split ('_');
					string itemNameFilter = itemStrs[2].Substring (0, itemStrs[2].IndexOf (','));
					string itemQualityStr = itemStrs[2].Substring (itemStrs[2].LastIndexOf (',') + 1);
					string tString = Global.SplitString (itemStrs[2], ',')[32];
					int repStatus = int.Parse (tString);
					int itemQulity;
					if (int.TryParse (itemQualityStr, out itemQulity))
					{
						string color = buildItemColor (itemQulity);
						itemNameFilter = color + itemNameFilter + "[-]";
					}
					//替换整容后的名称
					itemNameFilter = InterItemDef.ReplaceRepName (itemNameFilter,repStatus);
					//替换之前数据协议中的物品名称
					string tString2 = message.Substring (0, m.Index)
						+ message.Substring (indexOfItemMessageBegin)
						+ itemNameFilter + "[/url]"
						+ message.Substring (m.Index + m.Value.Length);
					return tString2;
				}
			}
			catch(System.Exception e)
			{UnityEngine.Debug.Log(e.StackTrace);}
		}
		return message;
	}
	
	//检测物品颜色
	private static string buildItemColor (int q)
	{
		string c = "[ffffff]";
		switch (q)
		{
		case 1:
			c = "[00b1ff]";
			break;
		case 2:
			c = "[f100ff]";
			break;
		case 3:
			c = "[fffa00]";
			break;
		case 4:
			c = "[ff8400]";
			break;
		case 5:
			c = "[ff0000]";
			break;
		}
		return c;
	}
	
	/// <summary>
	/// Adds the tips.
	/// 轮播提示.
	/// </summary>
	private void AddTips(MessageTip msgTip)
	{
		msgTip.mMessage = TipStringHander(msgTip.mMessage);
		AddTipMsg.Add(msgTip);
	}
	
	/// <summary>
	/// Inits the tips.
	/// 初始化轮播提示.
	/// </summary>
	private void InitTips(MessageTip messageTip)
	{
		for (int i=TipLabelArr.Count-1; i>=0; i--)
		{
			if (TipLabelArr[i]==null)
			{
				TipLabelArr.RemoveAt(i);
			}
		}

		//如果已有提示 并且在移动状态也返回
		if (TipLabelArr.Count > 0 )
		{
			if (TipLabelArr[TipLabelArr.Count - 1].gameObject.transform.localPosition.y != -17)
			{
				TipsMoveing = true;
				return;
			}
		}

		//播放获得物品音效
		if (PlaySound && messageTip.mType == MessageTip.MessageType.Get)
		{
			mGetItemSound.PlaySound (1);			
			PlaySound = false;
			SoundInterval = 0;
		}

		//获取对象
		GameObject obj = GameObject.Instantiate (this.TipsLabel) as GameObject;
		obj.transform.parent = TipPanel.transform;
		obj.transform.localScale = Vector3.one;
		obj.transform.localPosition = new Vector3(0, -57, 0);

		//设置提示	  
		TipsLabel tips = obj.GetComponent < TipsLabel > (); 
		tips.msg = this;

		tips.Label.text = messageTip.mMessage;
		if (AddTipMsg.Count > 5)
		{
			tips.FadeInSp = 0.006f;
		}
		else
		{
			tips.FadeInSp = 0.01f;
		}
		
		//添加提示到列表中
		TipLabelArr.Add (tips);
		AddTipMsg.RemoveAt (0);
		
		if (TipLabelArr.Count > 5)
		{
			TipLabelArr[0].mStatus = global::TipsLabel.LabelStat.MoveOut;
			TipLabelArr[0].Init();
			TipLabelArr.RemoveAt(0);
		}
	}

	public void CheckTipsNum ()
	{
		CancelInvoke("CheckNum");
		Invoke("CheckNum",0.1f);
	}

	private void CheckNum ()
	{
		//关闭提示面板
		if (TipPanel.activeSelf && TipPanel.transform.childCount == 0)
		{
			TipPanel.SetActive(false);
		}
	}
	
	/// <summary>
	/// Checks the send tips.
	/// </summary>
	private void CheckAddTipMsg()
	{
		CheckMsgTime += Time.deltaTime/Time.timeScale;
		if (CheckMsgTime >= CheckMsgSp)
		{
			if (AddTipMsg.Count > 0)
			{
				CheckMsgTime = 0;
				InitTips(AddTipMsg[0]);
				if (AddTipMsg.Count > 5)
				{
					CheckMsgSp = 0.5f;
				}
				else
				{
					CheckMsgSp = 1f;
				}
			}
		}
	}
	
	/// <summary>
	/// Moves the tips.
	/// </summary>
	private void MoveTips()
	{
		if (TipLabelArr.Count == 0)
		{
			return;
		}
		for (int i = TipLabelArr.Count - 1; i >= 0; i--)
		{
			if (TipLabelArr[i]==null)
			{
				TipLabelArr.RemoveAt(i);
				continue;
			}
			TipLabelArr[i].gameObject.transform.localPosition = new Vector3(
				TipLabelArr[i].gameObject.transform.localPosition.x, 
				TipLabelArr[i].gameObject.transform.localPosition.y + 5, 
				TipLabelArr[i].gameObject.transform.localPosition.z);
			TipLabelArr[i].WaitTime = 0;
		}
		if (TipLabelArr.Count > 0)
		{
			if (TipLabelArr[TipLabelArr.Count - 1].gameObject.transform.localPosition.y == -17)
			{
				TipsMoveing = false;
				if (AddTipMsg.Count > 0)
				{
					InitTips(AddTipMsg[0]);
				}
			}
		}
	}
	
	private void moveOver(TipsLabel li)
	{
	}
	private void moveOver2(TipsLabel li)
	{
	}
	
	public void Showaa(object msg)
	{
	}
	
	/// <summary>
	/// 获取金钱消息.
	/// </summary>
	public void GetMoneyMessage(object msg)
	{
		Dictionary< object, object> data = msg as Dictionary< object, object>;
		
		int changegm = (int)data["gm_change"];
		int changevc = (int)data["vc_change"];
		int changegmb = (int)data["gmb_change"];
		int changevcb = (int)data["vcb_change"];
		int changenumber = (int)data["rune_piece_change"];
		
		MessageTip mTip = new MessageTip();

		//金钱
		if (changegm > 0)
		{
			mTip.mMessage = "获得金币" + changegm;
			mTip.mType = MessageTip.MessageType.Get;
		}
		else if (changegm < 0)
		{
			mTip.mMessage = "失去金币" + changegm;
			mTip.mType = MessageTip.MessageType.Lose;
		}
		//绑金
		else if (changegmb > 0)
		{
			mTip.mMessage = "获得绑定金币" + changegmb;
			mTip.mType = MessageTip.MessageType.Get;
		}
		else if (changegmb < 0)
		{
			mTip.mMessage = "失去绑定金币" + changegmb;
			mTip.mType = MessageTip.MessageType.Lose;
		}
		//元宝
		else if (changevc > 0)
		{
			
			mTip.mMessage = "获得元宝" + changevc;
			mTip.mType = MessageTip.MessageType.Get;
		}
		else if (changevc < 0)
		{
			mTip.mMessage = "失去元宝" + changevc;
			mTip.mType = MessageTip.MessageType.Lose;
		}
		//绑定元宝
		else if (changevcb > 0)
		{
			mTip.mMessage = "获得绑定元宝" + changevcb;
			mTip.mType = MessageTip.MessageType.Get;
		}
		else if (changevcb < 0)
		{
			mTip.mMessage = "失去绑定元宝" + changevcb;
			mTip.mType = MessageTip.MessageType.Lose;
		}
		//符文碎片
		else if (changenumber > 0)
		{
			mTip.mMessage = "获得符文碎片" + changenumber;
			mTip.mType = MessageTip.MessageType.Get;
		}
		else if (changenumber < 0)
		{
			mTip.mMessage = "失去符文碎片" + changenumber;
			mTip.mType = MessageTip.MessageType.Lose;
		}
		
		if (!string.IsNullOrEmpty(mTip.mMessage))
		{
			tipMess.Add (mTip);
		}
	}
	
	public void RecieveEXPMessage(object msg)
	{
		Dictionary< object,object> data = msg as Dictionary< object,object> ;
		int value = (int)data["ExperienceChangeValue"];
		int ExpMulti = (int)data["Multiple"];
		ExpMulti = ExpMulti / 1000;
		if( DisplayMap.mTarget != null  && DisplayMap.mGround!= null && DisplayMap.mGround.initflag == 2)
		{
			if(value > 0)
			DisplayMap.mTarget.Add_Exp(value, ExpMulti);
		}
	}
	
	public void GetSkillActive(object msg)
	{
		Dictionary< object, object> data = msg as Dictionary< object, object>;
		
		int skill_type = (int)data["skill_type"];
		int is_active = (int)data["skill_isactive"];
		if (is_active== 0 && DisplayMap.mGround!= null && DisplayMap.mGround.initflag == 2)
		{
			SkillTips.Add(skill_type);
		}
	}
	

	
	private void SetCancelTrans()
	{
		isCancelTrans = false;
	}
	
	public static bool isCancelTrans = false;
	
	public void GetNewFunctionItemMessage (string name)
	{
		MessageTip mTip = new MessageTip();
		mTip.mType = MessageTip.MessageType.Get;
		switch (name)
		{
		case "翅膀":
			mTip.mMessage = "获得寒蝉之翼";
			break;
		case "勋章":
			mTip.mMessage = "获得一级试炼勋章";
			break;
		case "坐骑":
			mTip.mMessage = "获得幽灵神驹";
			break;
		}
		
		tipMess.Add(mTip);
	}
	
	private IEnumerator GetEquipMessage (object msg)
	{
		float num = 0.2f;
		if (Global.uiMsgReceive.loadingPanel != null)
		{
			num += Global.uiMsgReceive.LoginLoadingTime + 1f;
		}
		yield return new WaitForSeconds (num); //加长等待时间(等待新功能入口拉出 防止重复面板)
#if UNITY_IPHONE
		if(ChatMessage.isCancelTrans)
			Invoke("SetCancelTrans", 0.5f);
#endif			
		Dictionary<string,int> data = msg as Dictionary<string,int>;
		int p = data["position"];
		int showFlags = data["show_flags"];
	    lock (Global.mInterClient.mMainCharacter.mItems)
		{
			Dictionary<int, InterItemDef> itemDesc = Global.mInterClient.mItemDesp2;
			lock (itemDesc)
			{
				foreach (InterMsg.InterItem i in Global.mInterClient.mMainCharacter.mItems.Values)
				{
					if (i.mPosition == p && showFlags >= 1 && Global.mInterClient.mItemDesp2.ContainsKey(i.mTypeID))
					{
						MessageTip mTip = new MessageTip();
						mTip.mType = MessageTip.MessageType.Get;
						if (showFlags > 1)
						{
							mTip.mMessage = "获得" + Global.mInterClient.mItemDesp2[i.mTypeID].GetInterItemName(i) + "x" + showFlags;
						}
						else
						{
							mTip.mMessage = "获得" + Global.mInterClient.mItemDesp2[i.mTypeID].GetInterItemName(i);
						}
						if (i.mTypeID == 10040)
						{
							Dictionary<string, int> losebar = new Dictionary<string, int>();
							losebar.Add ("Type_Id", i.mTypeID);
							losebar.Add ("Item_Pos", i.mPosition);
							losebar.Add ("Button_Type", (int)InterSource.MsgType.SHORT_CUT_OPERATEC);
							losebar.Add ("IconID",Global.mInterClient.mItemDesp2[i.mTypeID].mIconID);
							losebar.Add ("Button_Pos",(int)Constant.SCOperateType.NEW_ITEM);
							losebar.Add ("Cover",0);
							InterSource.Msgparam lose = new InterSource.Msgparam ();
							lose.msgType = (int)InterSource.MsgType.BAG_ITEM_LOSE;
							lose.param = losebar;
							Global.mUIReceive.SendMessage ("uiToui", lose);
						}
						tipMess.Add(mTip);
					}
					
					//准备新装备的替换信息
					if (InterItemDef.IsEquipment(i.mTypeID) || InterItemDef.IsWingEquip(i.mTypeID) || (i.mTypeID/10000)==12 || InterItemDef.IsfashionCloth(i.mTypeID)||InterItemDef.IsfashionWeapon(i.mTypeID))
					{
                        if (EquipUtil.IsEnoughLevelToEquip(Global.mInterClient.mItemDesp2[i.mTypeID]))
                        {
                            if (Global.mInterClient.mItemDesp2[i.mTypeID].mNeedType == Global.mInterClient.mMainCharacter.mJob || Global.mInterClient.mItemDesp2[i.mTypeID].mNeedType == 0)
                            {
                                if (i.mPosition >= 0 && i.mPosition < 50 && i.mDuration > 0)
                                {
                                    if (InterItemDef.IsCloth(i.mTypeID) || InterItemDef.IsfashionCloth(i.mTypeID))
                                    {
                                        if (Global.mInterClient.mMainCharacter.mGender == 200)
                                        {
                                            if (Global.mInterClient.mItemDesp2[i.mTypeID].mResourceID != 0 && Global.mInterClient.mItemDesp2[i.mTypeID].mResourceID < 1000)
                                            {

                                                if (!ItemList.ContainsKey(i.mPosition))
                                                {
                                                    ItemList.Add(i.mPosition, i.mTypeID);
                                                }
                                                else
                                                {
                                                    ItemList[i.mPosition] = i.mTypeID;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (Global.mInterClient.mItemDesp2[i.mTypeID].mResourceID > 1000)
                                            {
                                                if (!ItemList.ContainsKey(i.mPosition))
                                                {
                                                    ItemList.Add(i.mPosition, i.mTypeID);
                                                }
                                                else
                                                {
                                                    ItemList[i.mPosition] = i.mTypeID;
                                                }
                                            }

                                        }
                                    }
                                    else
                                    {
                                        if (!ItemList.ContainsKey(i.mPosition))
                                        {
                                            ItemList.Add(i.mPosition, i.mTypeID);
                                        }
                                        else
                                        {
                                            ItemList[i.mPosition] = i.mTypeID;
                                        }
                                    }
                                }
                            }
                        }
					}
				}
			}
		}
		ShowItemChangePanel();
	}
	
	//装备的战斗力
	public void GetLevelInCharacter(int position)
	{
		lock (Global.mInterClient.mMainCharacter.mItems)
		{
			foreach (object value in Global.mInterClient.mMainCharacter.mItems.Values)
			{
				InterItem i = (InterItem)value;
				if (i.mPosition == position)
				{
					lock (Global.mInterClient.mItemDesp2)
					{
						EquipPower = Global.mInterClient.mItemDesp2[i.mTypeID].mComatEffectiveness;
					}
					return;
				}
			}
		}
		isNoneEquip = true;
	}
	
	/// <summary>
	/// Shows the chang item tip.
	/// </summary>
	/// <param name='pos'>
	/// Position.
	/// </param>
	private IEnumerator ShowChangItemTip(int Pos)
	{
		yield return new WaitForSeconds(0.1f);
		
		lock(Global.mInterClient.mMainCharacter.mItems)
		{
			lock (Global.mInterClient.mItemDesp2)
			{
				bool find = false;
				for (int i = 0; i < 49; i++)
				{
					if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
					{
						InterItem it = (InterItem)Global.mInterClient.mMainCharacter.mItems[i];
						if (Pos == it.mPosition && it.mDuration >0 && Pos == it.mPosition)
						{
							if (InterItemDef.IsWingEquip(it.mTypeID))
							{
								GetLevelInCharacter(-62);
								if (Global.mInterClient.mItemDesp2[it.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
								{
									isNoneEquip = false;
									InterSource.Msgparam Msg = new InterSource.Msgparam ();
									Msg.msgType = (int)MsgType.M_ITEM_LIGHT_IN_ACTIVITY;
									Msg.param = Pos;
									Msg.msgDirection = it.mTypeID;
									find = true;
									Global.mUIReceive.SendMessage ("uiToui", Msg);
								}	
							}
							else if (InterItemDef.IsfashionWeapon(it.mTypeID))
							{
								GetLevelInCharacter(-84);
								if (Global.mInterClient.mItemDesp2[it.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
								{
									isNoneEquip = false;
									InterSource.Msgparam Msg = new InterSource.Msgparam ();
									Msg.msgType = (int)MsgType.M_ITEM_LIGHT_IN_ACTIVITY;
									Msg.param = Pos;
									Msg.msgDirection = it.mTypeID;
									find = true;
									Global.mUIReceive.SendMessage ("uiToui", Msg);
								}
							}
							else if (InterItemDef.IsfashionCloth(it.mTypeID))
							{
								GetLevelInCharacter(-86);
								if (Global.mInterClient.mItemDesp2[it.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
								{
									isNoneEquip = false;
									InterSource.Msgparam Msg = new InterSource.Msgparam ();
									Msg.msgType = (int)MsgType.M_ITEM_LIGHT_IN_ACTIVITY;
									Msg.param = Pos;
									Msg.msgDirection = it.mTypeID;
									find = true;
									Global.mUIReceive.SendMessage ("uiToui", Msg);
								}
							}
							else
							{
								//将各类物品转换成数字，分别检测
								switch (it.mTypeID / 10000)
								{
								//头部
								case 2:
									GetLevelInCharacter(-4);
									if (Global.mInterClient.mItemDesp2[it.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
									{
										find = true;
										isNoneEquip = false;
										InterSource.Msgparam Msg = new InterSource.Msgparam ();
										Msg.msgType = (int)MsgType.M_ITEM_LIGHT_IN_ACTIVITY;
										Msg.param = Pos;
										Msg.msgDirection = it.mTypeID;
										Global.mUIReceive.SendMessage ("uiToui", Msg);
									}
									break;
								//衣服
								case 3:
									GetLevelInCharacter(-6);
									if (Global.mInterClient.mItemDesp2[it.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
									{
										find = true;
										isNoneEquip = false;
										InterSource.Msgparam Msg = new InterSource.Msgparam ();
										Msg.msgType = (int)MsgType.M_ITEM_LIGHT_IN_ACTIVITY;
										Msg.param = Pos;
										Msg.msgDirection = it.mTypeID;
										Global.mUIReceive.SendMessage ("uiToui", Msg);
									}
									break;
								//护肩
								case 4:
									GetLevelInCharacter(-8);
									if (Global.mInterClient.mItemDesp2[it.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
									{
										find = true;
										isNoneEquip = false;
										InterSource.Msgparam Msg = new InterSource.Msgparam ();
										Msg.msgType = (int)MsgType.M_ITEM_LIGHT_IN_ACTIVITY;
										Msg.param = Pos;
										Msg.msgDirection = it.mTypeID;
										Global.mUIReceive.SendMessage ("uiToui", Msg);
									}
									break;
								//武器双持1
								case 5:
									GetLevelInCharacter(-10);
									if (Global.mInterClient.mItemDesp2[it.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
									{
										find = true;
										isNoneEquip = false;
										InterSource.Msgparam Msg = new InterSource.Msgparam ();
										Msg.msgType = (int)MsgType.M_ITEM_LIGHT_IN_ACTIVITY;
										Msg.param = Pos;
										Msg.msgDirection = it.mTypeID;
										Global.mUIReceive.SendMessage ("uiToui", Msg);
									}
									if (!find)
									{
										GetLevelInCharacter(-11);
										if (Global.mInterClient.mItemDesp2[it.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
										{
											find = true;
											isNoneEquip = false;
											InterSource.Msgparam Msg = new InterSource.Msgparam ();
											Msg.msgType = (int)MsgType.M_ITEM_LIGHT_IN_ACTIVITY;
											Msg.param = Pos;
											Msg.msgDirection = it.mTypeID;
											Global.mUIReceive.SendMessage ("uiToui", Msg);
										}
									}
									break;
								//武器双持2
								case 6:
									GetLevelInCharacter(-12);
									if (Global.mInterClient.mItemDesp2[it.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
									{
										find = true;
										isNoneEquip = false;
										InterSource.Msgparam Msg = new InterSource.Msgparam ();
										Msg.msgType = (int)MsgType.M_ITEM_LIGHT_IN_ACTIVITY;
										Msg.param = Pos;
										Msg.msgDirection = it.mTypeID;
										Global.mUIReceive.SendMessage ("uiToui", Msg);
									}
									if (!find)
									{
										GetLevelInCharacter(-13);
										if (Global.mInterClient.mItemDesp2[it.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
										{
											find = true;
											isNoneEquip = false;
											InterSource.Msgparam Msg = new InterSource.Msgparam ();
											Msg.msgType = (int)MsgType.M_ITEM_LIGHT_IN_ACTIVITY;
											Msg.param = Pos;
											Msg.msgDirection = it.mTypeID;
											Global.mUIReceive.SendMessage ("uiToui", Msg);
										}
									}
									break;
								case 7:
									GetLevelInCharacter(-14);
									if (Global.mInterClient.mItemDesp2[it.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
									{
										find = true;
										isNoneEquip = false;
										InterSource.Msgparam Msg = new InterSource.Msgparam ();
										Msg.msgType = (int)MsgType.M_ITEM_LIGHT_IN_ACTIVITY;
										Msg.param = Pos;
										Msg.msgDirection = it.mTypeID;
										Global.mUIReceive.SendMessage ("uiToui", Msg);
									}
									break;
								case 8:
									GetLevelInCharacter(-16);
									if (Global.mInterClient.mItemDesp2[it.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
									{
										find = true;
										isNoneEquip = false;
										InterSource.Msgparam Msg = new InterSource.Msgparam ();
										Msg.msgType = (int)MsgType.M_ITEM_LIGHT_IN_ACTIVITY;
										Msg.param = Pos;
										Msg.msgDirection = it.mTypeID;
										Global.mUIReceive.SendMessage ("uiToui", Msg);
									}
									break;
								case 9:
									GetLevelInCharacter(-18);
									if (Global.mInterClient.mItemDesp2[it.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
									{
										find = true;
										isNoneEquip = false;
										InterSource.Msgparam Msg = new InterSource.Msgparam ();
										Msg.msgType = (int)MsgType.M_ITEM_LIGHT_IN_ACTIVITY;
										Msg.param = Pos;
										Msg.msgDirection = it.mTypeID;
										Global.mUIReceive.SendMessage ("uiToui", Msg);
									}
									break;
								case 10:
									GetLevelInCharacter(-20);
									if (Global.mInterClient.mItemDesp2[it.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
									{
										find = true;
										isNoneEquip = false;
										InterSource.Msgparam Msg = new InterSource.Msgparam ();
										Msg.msgType = (int)MsgType.M_ITEM_LIGHT_IN_ACTIVITY;
										Msg.param = Pos;
										Msg.msgDirection = it.mTypeID;
										Global.mUIReceive.SendMessage ("uiToui", Msg);
									}
									break;
								case 11:
									GetLevelInCharacter(-22);
									if (Global.mInterClient.mItemDesp2[it.mTypeID].mComatEffectiveness > EquipPower || isNoneEquip)
									{
										find = true;
										isNoneEquip = false;
										InterSource.Msgparam Msg = new InterSource.Msgparam ();
										Msg.msgType = (int)MsgType.M_ITEM_LIGHT_IN_ACTIVITY;
										Msg.param = Pos;
										Msg.msgDirection = it.mTypeID;
										Global.mUIReceive.SendMessage ("uiToui", Msg);
									}
									break;
								//时装
								case 12:
									GetLevelInCharacter(-24);
									if (isNoneEquip)
									{
										find = true;
										isNoneEquip = false;
										InterSource.Msgparam Msg = new InterSource.Msgparam ();
										Msg.msgType = (int)MsgType.M_ITEM_LIGHT_IN_ACTIVITY;
										Msg.param = Pos;
										Msg.msgDirection = it.mTypeID;
										Global.mUIReceive.SendMessage ("uiToui", Msg);
									}
									break;
								}
							}
							break;
						}
					}
				}
				if (!find)
				{
					isChangItem = false;
					if (ItemList.ContainsKey(Pos))
					{
						ItemList.Remove(Pos);
					}
					ShowItemChangePanel();
				}
				else if(Global.uiMsgReceive.mNewFunctionTipsSpecial != null)
				{
					isChangItem = false;
					ShowItemChangePanel();
				}
			}
		}
	}
	
	#endregion	
	#region Button 响应
	private void ckzb_Click()
	{
		CloseButtonPanel();
	}
	
	private void jwhy_Click()
	{
		InterSource.Msgparam Msg = new InterSource.Msgparam ();
		Msg.msgType = (int)MsgType.M_IUYING_ADD_FRIEND;
		Msg.param = NameStr;
		Global.mUIReceive.SendMessage ("uiToui", Msg);

		CloseButtonPanel();
	}
	
	private void siliao_Click()
	{
		CloseButtonPanel();
	}
	
	private void yqzd_Click()
	{
		if (NameStr == Global.mInterClient.mMainCharacter.mName)
		{
			Global.Alert ("不能邀请自己组队！");
		}
		else
		{
			InterSource.Msgparam Msg = new InterSource.Msgparam ();
			Msg.msgType = (int)MsgType.M_REQUEST_TEAM;
			Msg.param = NameStr;
			Global.mUIReceive.SendMessage ("uiToui", Msg);	
		}
		CloseButtonPanel();
	}
	#endregion
	
	#region 清除功能
	
	/// <summary>
	/// 清除缓存聊天记录
	/// </summary>
	public void Clear()
	{
		AllRecieveMessage.Clear();
		AllMessageType.Clear();
		RecieveMessage.Clear();
		messageType.Clear();
		ItemList.Clear();
		ClearTipsLabel();
		tipMess.Clear();
		//清除活动提示
		activityMess.Clear();
		isShowingActTip = false;
		activityMess.Clear();
	}
	
	private void ClearTipsLabel()
	{
		for (int i = TipLabelArr.Count - 1; i >= 0; i--)
		{
			TipsLabel target = TipLabelArr[i];
			TipLabelArr.RemoveAt(i);
			if(target != null)
			{
				Destroy(target.gameObject);
			}
		}
	}
	#endregion
	
	#region 页面控制

	private void ChatButton_Click()
	{
		if (DisplayMap.ChangeCameraSize)
		{
			LoginController .startChange = false;
			UICamera.mainCamera.orthographicSize = DisplayMap.UICameraSize;
		}
	}
	
	private void ChattingButton_Click()
	{
		if (DisplayMap.ChangeCameraSize)
		{
			LoginController .startChange = false;
			UICamera.mainCamera.orthographicSize = DisplayMap.UICameraSize;
		}
	}
	
	public void OpenChatButton()
	{}
	
	public void onBtnDemoClicked(GameObject sender)
	{
	}
	#endregion
	
	public void ClearItemPoition()
	{
		ItemList.Clear();
		isChangItem = false;
	}
	
	private void ButtonSound()
	{
		Global.OpenCloseSound();
	}
	
	public void HadleLink(string link, ChatText sender)
	{
		ShowItemPos = sender.transform.position;
		if (link != null && xdata != null)
		{
			xdata.GotoTheTarget(link);
		}
	}

	/// <summary>
	/// 获取表情资源
	/// </summary>
	/// <returns></returns>
	public UIAtlas GetFaceAtlas()
	{
		return faceAtlas;
	}

	/// <summary>
	/// Builds the player name.
	/// </summary>
	/// <returns>
	/// The player name.
	/// </returns>
	/// <param name='mess'>
	/// Mess.
	/// </param>
	private string BuildPlayerName(string mess)
	{
		int indexBegin = mess.IndexOf("[name]");
		if (indexBegin < 0)
			return mess;
		
		int indexEnd = mess.IndexOf ("[/name]");
		if (indexEnd < indexBegin)
			return mess;
		
		string name = mess.Substring(indexBegin + 6, indexEnd - indexBegin -6);
		mess = mess.Substring(0, indexBegin) + "[url=event:local_name_" + name +
					"][00FF00][" + name +"][-][/url]" + mess.Substring(indexEnd + 7);
		
		return BuildPlayerName(mess);
	}


	public void OpenSetting()
	{
		InterSource.Msgparam Msg = new InterSource.Msgparam ();
		Msg.msgType = (int)MsgType.M_OPENJOYBTNSETPANEL;
		Global.mUIReceive.SendMessage ("uiToui", Msg);
	}
	
}
