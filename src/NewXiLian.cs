/*
 * Drives an equipment panel: Awake sends a request, NeedParam stores the comma-separated values it
 * receives in ItemDate, then ClearAddItems rebuilds the right-hand list of items and clicks the
 * first row. Item_Click fills three left slots through CreatLeftItem: slot 0 with the chosen
 * equipment (which sets MainItem), slots 1 and 2 with the type ids in ItemDate[0] and ItemDate[1],
 * showing owned counts against ItemDate[2] and ItemDate[3]. PolishAttribute shows the item's
 * current value, WashResule shows a new value, and MaxParam scales the two bars against MaxPoint.
 * RefreshLeft and RefreshRight decide which bar MaxParam redraws. Icons load asynchronously into
 * materials cached per icon id, and a type with no cached description is retried every 0.5 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;
using AFEngine;

public class NewXiLian : MonoBehaviour {

#region 每个物品的实例
	/// <summary>
	/// Carries the icon id and the target texture through the asynchronous LoadData call, so the
	/// callback knows which UITexture to set and which cache key to use.
	/// </summary>
	class LoadParam
	{
		public string  IconID;
		public UITexture ItemTex;	
	}
#endregion
	
#region 属性UI界面
	public Transform LeftItemsTran;
	public Transform RightItemsTran;
	
	public UIScrollBar    mScrollBar;
	
	/// <summary>
	/// PARAMType, Point and Percent are used only at index 0 (current value, left) and index 1 (new
	/// result, right).
	/// </summary>
	public List<UILabel> PARAMType = new List<UILabel>();
	public List<UILabel> Point = new List<UILabel>();
	public List<UISprite> Percent = new List<UISprite>();
	public UISprite HelpButton ;
	
	public UISprite JieGuoAnim;
	public UILabel HelpDespLabel;
		
		public GameObject MainShow;	
		public GameObject HelpDesp;
		public GameObject RightItemPrefab;
		public GameObject LeftItemPrefab;
		public GameObject SelectedEffect;
		/// <summary>
		/// CreatLeftItem reads SelectedItems[Index] for Index 0 to 2 and only fills null entries,
		/// so the list needs at least three entries (null is fine) before any slot is built.
		/// </summary>
		public List<SevenDayItem> SelectedItems = new List<SevenDayItem>();
		public GameObject LeftParams;
#endregion	
	
	/// <summary>
	/// MaxPoint is the bar cap; OldPoint is the value before the operation and NewPoint the value
	/// after it.
	/// </summary>
	public int MaxPoint;
	public int OldPoint;
	public int NewPoint;
	
	InterItem MainItem;
	
	/// <summary>
	/// Filled by NeedParam: [0] and [1] are type ids for slots 1 and 2, and [2] and [3] are the
	/// counts those slots are compared against.
	/// </summary>
	List<int> ItemDate = new List<int>();
	/// <summary>
	/// Positions (keys of mMainCharacter.mItems) listed on the right, in display order once PaiXu
	/// has run.
	/// </summary>
	List<int> AllmItems = new List<int>();
	
    /// <summary>
    /// Gets every slot whose icon load has started; the shown code only appends to it.
    /// </summary>
    List<SevenDayItem> Items = new List<SevenDayItem>();
	/// <summary>
	/// One Material per icon id, so rows that share an icon also share a material and its texture.
	/// </summary>
	private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
	public  Shader Item_Shader;
	
	/// <summary>
	/// Set by PolishAttribute (left) and WashResule (right) to tell the next MaxParam call which
	/// bar to redraw.
	/// </summary>
	bool RefreshLeft ;
	bool RefreshRight ;
	
	void Awake()
	{
		// Sent in Awake, before Start runs.
		Global.mInterClient.IconTalk("PrayEquipt","","100");	
	}
	
	UIMsgReceive _UIMsgReceive;
	
	string Alert1;
	string Alert2;
	void Start()
	{
		_UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
		Alert1 = "请先选择你要洗炼的装备";
		Alert2 = "请先选择你要祈灵的装备";
		mScrollBar.barSize = 0.09176f;
		mScrollBar.Karl_IsChange = true;
		
		SetHelpLabel();
		// ReSetRightDragPanel uses this panel to reset the list's clip region after each rebuild.
		RightItemPanel = RightItemsTran.GetComponent<UIPanel>();
	}
	
	public void PlaySound()
	{
		Global.OpenCloseSound();
	}
	/// <summary>
	/// Keeps only the text before the first '?'. TryParse failures store 0 but are still added, so
	/// each value keeps its position. For example, "101,102,3,5?x" gives ItemDate [101,102,3,5].
	/// The right-hand list is then rebuilt from the current items.
	/// </summary>
	void NeedParam(object msg)
	{
		string flags = ((string)msg).Split('?')[0];
		
		ItemDate.Clear();
		for(int i = 0 ; i < flags.Split(',').Length;i++)
		{
			int count = 0;
			int.TryParse(flags.Split(',')[i],out count);
			ItemDate.Add(count);
		}
		ClearAddItems();
	}
	/// <summary>
	/// MaxPoint is stored even when no item is selected; the early return skips only the bar
	/// redraw. A parse failure leaves MaxPoint at 0 and takes the else branch.
	/// </summary>
	void MaxParam(object msg)
	{
		string max = ((string)msg).Split('?')[0];
		
		int.TryParse(max,out MaxPoint);
		if(MainItem == null)return;
		
		// Bar width is 152 scaled by point over max and capped at 152. For example, OldPoint 30
		// and MaxPoint 120 give 152 * 0.25 = 38 pixels.
		if(MaxPoint > 0)
		{
			if(RefreshLeft)
			{
				if(OldPoint <= MaxPoint)
				{
					Percent[0].width = (int)(152 * ((float)OldPoint/(float)MaxPoint));
				}else
				{
					Percent[0].width =  152;
				}
			}
			if(RefreshRight)
			{
				if(NewPoint <= MaxPoint)
				{
					Percent[1].width = (int)(152 * ((float)NewPoint/(float)MaxPoint));
				}else
				{
					Percent[1].width =  152;
				}
			}
		}else
		{
			Debug.Log("没有洗炼属性");
		}
	}
	/// <summary>
	/// Expects a dictionary holding a string "attr" and an int "add"; a missing key or a different
	/// type throws on the cast.
	/// </summary>
	void WashResule(object msg)
    {
		Dictionary<object,object> info = (Dictionary<object, object>)msg;
		
		string attr = (string)info["attr"];
		int add = (int)info["add"];
		 
		// Shortens long attribute names to the labels PolishAttribute uses for flags 0 to 11.
		// Names not listed pass through unchanged.
		switch(attr)
		{
			case "最小物理攻击":  attr = "最小物攻";break;
			case "最大物理攻击": attr = "最大物攻";break;
			case "最小魔法攻击": attr = "最小魔攻";break;
			case "最大魔法攻击": attr = "最大魔攻";break;
			case "最小道术攻击": attr = "最小道攻";break;
			case "最大道术攻击": attr = "最大道攻";break;
			case "最小物理防御": attr = "最小物防";break;
			case "最大物理防御": attr = "最大物防";break;
			case "最小魔法防御": attr = "最小魔防";break;
			case "最大魔法防御": attr = "最大魔防";break;
			case "血量":  		attr = "最大血量";break;
			case "魔量":  		attr = "最大魔法";break;
		}
		
		PARAMType[1].color = new Color(0.8039216f,0.57254905f,0.03137255f);
		PARAMType[1].text = attr;
		NewPoint = add;
		Point[1].color = Color.white;
		Point[1].text = add.ToString();
		
		// The material slots are redrawn so their owned counts are current. This needs all four
		// ItemDate entries, because CreatLeftItem reads [2] and [3].
		if(ItemDate != null && ItemDate.Count > 3)
		{
			CreatLeftItem(1,ItemDate[0]);
			CreatLeftItem(2,ItemDate[1]);
		}
		
		if(MainItem != null)
		{
			// Repeats the argument-3 request that PolishAttribute sends, this time with only
			// RefreshRight set, so the next MaxParam redraws only bar 1.
			if(MainItem.mWashPrayAdd > 0)
			{
				RefreshLeft = false;
				RefreshRight = true;
				Global.mInterClient.EquipPrayerUpgrade(MainItem.mPosition,3);
			}	
		}
    }
	
	public void mItem_Click()
	{
		if(MainItem == null)return;
		
        _UIMsgReceive.itemTipPanel.Init(MainItem, 0,string.Empty, false, true);
	}
	
	/// <summary>
	/// Slots 1 and 2 hold type ids only, so the tip is built from TypeID with no item instance.
	/// </summary>
	public void HuPo_Click()
	{
		if(SelectedItems[1] == null)return;
		
        _UIMsgReceive.itemTipPanel.Init(null, SelectedItems[1].TypeID,string.Empty, false, true);
	}
	
	public void ZhuQue_Click()
	{
		if(SelectedItems[2] == null)return;
		
        _UIMsgReceive.itemTipPanel.Init(null, SelectedItems[2].TypeID,string.Empty, false, true);
	}
	
	/// <summary>
	/// Has three states. With no MainItem, every label shows the no-equipment text. With
	/// mWashPrayAdd at 0 or below, labels go grey with placeholder text. With a positive value,
	/// label 0 is named from mWashPrayflags (0 to 11; other flags leave the old text) and the right
	/// side is reset to a placeholder until a result arrives.
	/// </summary>
	void PolishAttribute(bool SendMsg = true)
	{
		if(MainItem != null)
		{
			
			if(MainItem.mWashPrayAdd > 0)
			{ 
				PARAMType[0].color = new Color(0.8039216f,0.57254905f,0.03137255f);
				int Flag = MainItem.mWashPrayflags;
				switch(Flag)
				{
				case 0:  PARAMType[0].text = "最小物攻";break;
				case 1:  PARAMType[0].text = "最大物攻";break;
				case 2:  PARAMType[0].text = "最小魔攻";break;
				case 3:  PARAMType[0].text = "最大魔攻";break;
				case 4:  PARAMType[0].text = "最小道攻";break;
				case 5:  PARAMType[0].text = "最大道攻";break;
				case 6:  PARAMType[0].text = "最小物防";break;
				case 7:  PARAMType[0].text = "最大物防";break;
				case 8:  PARAMType[0].text = "最小魔防";break;
				case 9:  PARAMType[0].text = "最大魔防";break;
				case 10:  PARAMType[0].text = "最大血量";break;
				case 11:  PARAMType[0].text = "最大魔法";break;
				}
				OldPoint = MainItem.mWashPrayAdd;
				NewPoint = 0;
				Point[0].color = Color.white;
				Point[0].text = OldPoint.ToString();
				
				PARAMType[1].color = Point[1].color = Color.gray;
				PARAMType[1].text = "暂无属性";
				Point[1].text = "/";
				// A width of 2 serves as the empty-bar width in every reset.
				Percent[1].width = 2;
				
			
				RefreshLeft = true;
				RefreshRight = false;
				
				// If SendMsg is true, the left bar waits for MaxParam. If false, it is redrawn
				// from the current MaxPoint, which CreatLeftItem sets to 0 just before its own
				// call.
				if(SendMsg)
				{
					Global.mInterClient.EquipPrayerUpgrade(MainItem.mPosition,3);	
				}else
				{
					if(MaxPoint > 0)
					{
						if(OldPoint <= MaxPoint)
						{
							Percent[0].width = (int)(152 * ((float)OldPoint/(float)MaxPoint));
						}else
						{
							Percent[0].width =  152;
						}
					}
				}
			}else
			{
				NewPoint = OldPoint = 0;
				
				PARAMType[1].color = PARAMType[0].color = Point[1].color = Point[0].color = Color.gray;
				PARAMType[1].text = PARAMType[0].text = "暂无属性";
				Point[1].text = Point[0].text = "/";
				Percent[1].width = Percent[0].width = 2;
			}
		}else
		{
			NewPoint =  OldPoint = 0;
			
			PARAMType[1].color = PARAMType[0].color = Point[1].color = Point[0].color = Color.gray;
			PARAMType[1].text = PARAMType[0].text = "无装备";
			Point[1].text = Point[0].text = "/";
			Percent[1].width = Percent[0].width = 2;
		}
	}
	/// <summary>
	/// PolishAttribute(false) resets the right side without sending another request. The operation
	/// request then goes out with argument 0; QiLing_Click follows the same steps with argument 1.
	/// </summary>
	public void XiLian_Click()
	{
		if(MainItem == null)
		{
			Global.Alert(Alert1);
			return;
		}
		PolishAttribute(false);  
		
		Global.mInterClient.EquipPrayerUpgrade(MainItem.mPosition,0);	
	}
	public void QiLing_Click()
	{
		if(MainItem == null)
		{
			Global.Alert(Alert2);
			return;
		}
		PolishAttribute(false);  
		
		Global.mInterClient.EquipPrayerUpgrade(MainItem.mPosition,1);	
	}
	
	

	public void HelpOrBack_Click()
	{
		Global.uiMsgReceive.HelpPanel.ShowHelp("洗炼规则", HelpDespLabel.text, 98, "Default", 792, 412);
	}
	
	/// <summary>
	/// The highlight is moved onto the clicked row's parent and only its y is copied, so x and z
	/// stay as they were. Clicking the item that is already selected (same type and position) stops
	/// after moving the highlight, so the slots are not rebuilt.
	/// </summary>
	void Item_Click(GameObject obj)
	{
		
		SevenDayItem item = obj.GetComponent<SevenDayItem>();
		if(item != null)
		{
			SelectedEffect.transform.parent = obj.transform.parent;
			SelectedEffect.transform.localPosition = new Vector3(SelectedEffect.transform.localPosition.x,obj.transform.localPosition.y,SelectedEffect.transform.localPosition.z);
			SelectedEffect.SetActive(true);
				
			if(MainItem != null)
			{
				if(MainItem.mTypeID == item.TypeID && MainItem.mPosition == item.Pos)
				{
					return;
				}
			}
			
			CreatLeftItem(0,item.TypeID,item);
			// Reads ItemDate[0] and ItemDate[1], so NeedParam must have filled ItemDate before any
			// row is clicked.
			CreatLeftItem(1,ItemDate[0]);
			CreatLeftItem(2,ItemDate[1]);
		}
	}
	
	/// <summary>
	/// Each slot is instantiated once at a fixed position and reused after that. Non-equipment
	/// slots get Pos int.MaxValue. Slot 0 with an item looks up MainItem among the listed
	/// positions, resets MaxPoint and calls PolishAttribute, which sends the argument-3 request.
	/// </summary>
	void CreatLeftItem(int Index,int TypeID,SevenDayItem item = null)
	{
		if(SelectedItems[Index] == null)
		{
			GameObject item1 = Instantiate(LeftItemPrefab) as GameObject;
		
			item1.transform.parent = LeftItemsTran;
			item1.transform.localScale = Vector3.one;
			switch(Index)
			{
				case 0: 
					item1.transform.localPosition = new Vector3(-544f, 229f, 0f);break;
				case 1: 
					item1.transform.localPosition = new Vector3(-724.5f, -46f, 0f);break;
				case 2:
					item1.transform.localPosition = new Vector3(-322.5f, -47f, 0f);break;
			}
			
			SelectedItems[Index] = item1.GetComponent<SevenDayItem>();
		}
		if(item != null)
		{
			SelectedItems[Index].init(gameObject,item.Pos);
		}else
		{
			// int.MaxValue marks a slot that has no inventory position.
			SelectedItems[Index].init(gameObject,int.MaxValue);
		}
		
		SelectedItems[Index].TypeID = TypeID;
		
		
		if(SelectedItems[Index].ItemBG != null)
		{
			SelectedItems[Index].ItemBG.gameObject.SetActive(false);
		}
		
		if(SelectedItems[Index].Tips != null)
		{
			SelectedItems[Index].Tips.gameObject.SetActive(false);
		}
		
		if(Index == 0 && item != null)
		{
			SelectedItems[Index].Pos = item.Pos;
			int ItemPos = item.Pos;
			foreach(int pos in AllmItems)
			{
				if(pos == ItemPos)
				{
					MainItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[pos];
					break;
				}
			}
			
			if(SelectedItems[Index].UpGradeCount != null)
			{
				if(MainItem != null && MainItem.mUpgradeCount > 0)
				{
					SelectedItems[Index].UpGradeCount.fontSize = 26;
					SelectedItems[Index].UpGradeCount.text = "+" + MainItem.mUpgradeCount;
				}else
				{
					SelectedItems[Index].UpGradeCount.text = string.Empty;
				}
			}
			
			// Cleared so a bar is never scaled by the previous item's maximum before MaxParam
			// answers.
			MaxPoint = 0;
			PolishAttribute();
		}else
		{
			SelectedItems[Index].Pos = int.MaxValue;
			if(SelectedItems[Index].Num != null)
			{
				// Owned count is red when it is below the required count. "[ff0000]" … "[-]" is
				// NGUI colour markup, so Num 2 against ItemDate[2] = 5 gives "[ff0000]2[-]/5".
				int Num = GetItemNum(TypeID);
				
				string color = "[ffffff]";
				switch(Index)
				{
					case 1:
						if(Num >= ItemDate[2]){				
							color = "[ffffff]";		
						}else
						{						
							color = "[ff0000]";
						}
						SelectedItems[Index].Num.text = color + Num + "[-]/"+ ItemDate[2];
						break;
					case 2:
						if(Num >= ItemDate[3]){				
							color = "[ffffff]";		
						}else
						{						
							color = "[ff0000]";
						}
						SelectedItems[Index].Num.text = color + Num + "[-]/"+ ItemDate[3];
						break;
				}
				SelectedItems[Index].Num.transform.localPosition = new Vector3(40,-46,0);
			}
			
			if(SelectedItems[Index].UpGradeCount != null)
			{
				SelectedItems[Index].UpGradeCount.text = string.Empty;
			}
		}
		
		bool HasIcon = false;
		// If the type description is cached, the effect, name, quality colour and icon load are
		// set up now. Otherwise GetItemDesp is requested and UpdataInterDef retries after 0.5 s
		// with the type id, position and slot.
		lock (Global.mInterClient.mItemDesp2) {
		if(Global.mInterClient.mItemDesp2.ContainsKey(TypeID))
		{
			HasIcon = true;
			Items.Add(SelectedItems[Index]);
			
			string mIconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[TypeID].mIconID);
			
			SelectedItems[Index].ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
			SelectedItems[Index].OpenEffect = true;
			SelectedItems[Index].StartLoading = true;
			// Random.Range with int arguments excludes the maximum, so this picks 0 to 3.
			SelectedItems[Index].mEffectID = Random.Range(0,4);
			
			if(SelectedItems[Index].Name != null)
			{
				SelectedItems[Index].Name.text = Global.mInterClient.mItemDesp2[TypeID].mName;
				SelectedItems[Index].Name.gameObject.SetActive(false);
			}
			
			int  quality = Global.mInterClient.mItemDesp2[TypeID].mQuality;
			
			SelectedItems[Index].EffectColor = EquipUtil.GetEffectColor(quality,ItemUtil.GetMainCharacterItem(SelectedItems[Index].Pos));
			 
			// An empty effect colour from EquipUtil turns the effect off for this slot.
			if(SelectedItems[Index].EffectColor.Equals(string.Empty))
			{
				SelectedItems[Index].OpenEffect = false;
			}
			
			// Qualities 1 to 5 each get a fixed name colour; any other quality uses white.
			switch(quality)
			{
				case 1:
				    if(SelectedItems[Index].Name != null)
					{
						SelectedItems[Index].Name.color = new Color(0f,177f/255f,1f);
					}
					break;
				case 2:
					if(SelectedItems[Index].Name != null)
					{
						SelectedItems[Index].Name.color = new Color(241f/255f, 0f, 1f);
					}
					break;
				case 3:
					if(SelectedItems[Index].Name != null)
					{
						SelectedItems[Index].Name.color = new Color(1f,250f/255f,0f);
					}
					break;
				case 4:
					if(SelectedItems[Index].Name != null)
					{
						SelectedItems[Index].Name.color = new Color(1f,132f/255f,0f);
					}
					break;
				case 5:
					if(SelectedItems[Index].Name != null)
					{
						SelectedItems[Index].Name.color = new Color(1f,0f,0f);
					}
					break;
				default:
					if(SelectedItems[Index].Name != null)
					{
						SelectedItems[Index].Name.color = Color.white;
					}
					break;
			}

			// Icons are fetched from "data/i/<icon id>.png", and LoadDone applies the result.
			string spath = "data/i/" + mIconID + ".png";
			
			LoadParam param = new LoadParam();
			param.IconID = mIconID;
			param.ItemTex = SelectedItems[Index].ItemTex;
			
			Global.netload.LoadData(spath,LoadDone,param);
		}
		 if(HasIcon == false)
		     {
				Global.mInterClient.GetItemDesp(TypeID,"");
    		    Dictionary<string, object> newDictionary=new Dictionary<string, object>();
					
			  		//添加值到字典中
					newDictionary.Add("typeid", SelectedItems[Index].TypeID);
			  		newDictionary.Add("pos", SelectedItems[Index].Pos);
					newDictionary.Add("mItem", SelectedItems[Index]);

	  		StartCoroutine("UpdataInterDef",newDictionary);
			}
        }
	}
	
	/// <summary>
	/// Turns the downloaded bytes into a texture. If a material is already cached for the icon id,
	/// that material is reused and the new texture is not used. Otherwise a material with
	/// Item_Shader is created and cached. If the data or the texture is null, nothing is assigned.
	/// </summary>
	void LoadDone(object retValue, object param)
	{
		var data = (byte[])retValue;
		var mParam = (LoadParam)param;
		
		if (data != null)
		{
			Texture2D texture = Global.byte2texture(data);
			
			if (texture != null)
			{							
                if (ItemMat.ContainsKey(mParam.IconID))
				{
					mParam.ItemTex.material = ItemMat[mParam.IconID];
				}
				else
				{
					Material mat = new Material(Item_Shader);
					mat.mainTexture = texture;
					mParam.ItemTex.material = mat;
					
					ItemMat[mParam.IconID] = mat;
				}
				
				texture = null;
			}
				
			data = null;
		}
	}
	
	/// <summary>
	/// Destroys every row under RightItemsTran except the child named "Selected" (the highlight).
	/// It then clears MainItem and gathers item positions that match the listed negative values,
	/// holding the lock on both shared dictionaries while reading them.
	/// </summary>
	void ClearAddItems()
	{
		foreach(Transform tran in RightItemsTran)
		{
			if(tran.name != "Selected")
			{
				Destroy(tran.gameObject);
			}
		}
		SelectedEffect.SetActive(false);
		MainItem = null;
		
		AllmItems.Clear();
		
		lock (Global.mInterClient.mMainCharacter.mItems) {
		lock (Global.mInterClient.mItemDesp2) {
		foreach(InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
		{
			switch(item.mPosition)
			{
				case -22:
				case -20:
				case -18:
				case -14:
				case -13:
				case -12:
				case -11:
				case -10:
				case -8:
				case -6:
				case -4:
					AllmItems.Add(item.mPosition);
					break;
			}
		}
	    }
	}
		
		// Rows are placed 125 units apart in PaiXu order; j counts the rows built so far.
		PaiXu();
		int j = 0;
		foreach(int index in AllmItems)
		{
			int id = index;
			GameObject item1 = Instantiate(RightItemPrefab) as GameObject;
			item1.transform.parent = RightItemsTran;
			item1.transform.localScale = Vector3.one;
			item1.transform.localPosition = new Vector3(0f, -125f*(j), 0f);
			j++;
			
			InterItem TempItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[index];
			
			SevenDayItem itm = item1.GetComponent<SevenDayItem>();
			if(itm != null)
			{
				itm.init(gameObject,id);			
				
				if(TempItem.mUpgradeCount > 0 && itm.UpGradeCount != null)
				{
					itm.UpGradeCount.fontSize = 26;
					itm.UpGradeCount.text = "+" + TempItem.mUpgradeCount;
				}
				
				if(itm.Tips != null)
				{
					// Positions 0 to 48 get one tip sprite and every other position gets the
					// second.
					if(TempItem.mPosition >= 0 && TempItem.mPosition < 49)
					{
						itm.Tips.spriteName = "beibao";
					}else
					{
						itm.Tips.spriteName = "shenshang";
					}
					itm.Tips.MakePixelPerfect();
				}
				
				bool HasIcon = false;
				lock (Global.mInterClient.mItemDesp2) {
				if(Global.mInterClient.mItemDesp2.ContainsKey(TempItem.mTypeID))
				{
					HasIcon = true;
					
					itm.TypeID = TempItem.mTypeID;
					itm.Pos = TempItem.mPosition;
					Items.Add(itm);
					
					string mIconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[TempItem.mTypeID].mIconID);
					itm.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
					itm.OpenEffect = true;
					itm.StartLoading = true;
					itm.mEffectID = Random.Range(0,4);
				
			
					if(itm.Name != null)
					{
						itm.Name.text = Global.mInterClient.mItemDesp2[TempItem.mTypeID].GetInterItemName(TempItem);
						itm.Name.gameObject.SetActive(true);
					}
					
					int quality = Global.mInterClient.mItemDesp2[TempItem.mTypeID].mQuality;
					itm.EffectColor = EquipUtil.GetEffectColor(quality,TempItem);
					
					if(itm.EffectColor.Equals(string.Empty))
					{
						itm.OpenEffect = false;
					}
					
					switch(quality)
					{
						case 1:
						    if(itm.Name != null)
							{
								itm.Name.color = new Color(0f,177f/255f,1f);
							}
							break;
						case 2:
							if(itm.Name != null)
							{
								itm.Name.color = new Color(241f/255f, 0f, 1f);
							}
							break;
						case 3:
							if(itm.Name != null)
							{
								itm.Name.color = new Color(1f,250f/255f,0f);
							}
							break;
						case 4:
							if(itm.Name != null)
							{
								itm.Name.color = new Color(1f,132f/255f,0f);
							}
							break;
						case 5:
							if(itm.Name != null)
							{
								itm.Name.color = new Color(1f,0f,0f);
							}
							break;
						default:
							if(itm.Name != null)
							{
								itm.Name.color = Color.white;
							}
							break;
					}

					string spath = "data/i/" + mIconID + ".png";
			
					LoadParam param = new LoadParam();
					param.IconID = mIconID;
					param.ItemTex = itm.ItemTex;
					
					Global.netload.LoadData(spath,LoadDone1,param);
				}
				
				if(HasIcon == false)
			    {
					Global.mInterClient.GetItemDesp(TempItem.mTypeID,"");
		    		Dictionary<string, object> newDictionary=new Dictionary<string, object>();
							
					//添加值到字典中
					newDictionary.Add("typeid", TempItem.mTypeID);
					newDictionary.Add("pos", TempItem.mPosition);
					newDictionary.Add("mItem", itm);

				    StartCoroutine("UpdataInterDef",newDictionary);
				}
				}
				
				// Clicking the first row as soon as it exists selects it and fills the three left
				// slots.
				if(j == 1)
				{
					Item_Click(item1);
				}
			}
			
		}
		
		// Pads the list to five rows, then scrolls back to the top.
		NoneEquipInstantiate(j);
		
		ReSetRightDragPanel();
	}
	
	void LoadDone1(object retValue, object param)
	{
		var data = (byte[])retValue;
		var mParam = (LoadParam)param;
		
		if (data != null)
		{
			Texture2D texture = Global.byte2texture(data);
			
			if (texture != null)
			{							
                if (ItemMat.ContainsKey(mParam.IconID))
				{
					mParam.ItemTex.material = ItemMat[mParam.IconID];
				}
				else
				{
					Material mat = new Material(Item_Shader);
					mat.mainTexture = texture;
					mParam.ItemTex.material = mat;
					
					ItemMat[mParam.IconID] = mat;
				}
				
				texture = null;
			}
			
			data = null;
		}
	}
	
	/// <summary>
	/// Adds empty rows until there are five, continuing the 125 spacing. For example, index 2 adds
	/// three rows at y -250, -375 and -500. Empty rows get no owner and their loading, click label
	/// and tip are hidden.
	/// </summary>
	void NoneEquipInstantiate(int index)
	{
		if(index < 5)
		{
			int num = 5 - index;
			float y = -125f*index;
			for(int i = 0; i < num;i++)
			{
				GameObject item1 = Instantiate(RightItemPrefab) as GameObject;
				item1.transform.parent = RightItemsTran;
				item1.transform.localScale = Vector3.one;
				item1.transform.localPosition = new Vector3(0f, y - 125f*(i), 0f);
				SevenDayItem itm = item1.GetComponent<SevenDayItem>();
				if(itm != null)
				{
					itm.init(null,int.MaxValue);
					itm.StartLoading = false;
					itm.Loading.SetActive(false);
					if(itm.DianJiLabel != null)
					{
						itm.DianJiLabel.SetActive(false);
					}
					if(itm.Tips != null)
					{
						itm.Tips.gameObject.SetActive(false);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Puts positions 0 to 48 in one list and all others in a second. Each list is sorted by
	/// descending mComat_effectiveness: for each i, any later entry with a higher value is swapped
	/// in, so index i ends up holding the largest remaining value. The second list is written back
	/// first.
	/// </summary>
	void PaiXu()
	{
		List<int> Intem = new List<int>();
		List<int> OUttem = new List<int>();
		foreach(int pos in AllmItems)
		{
			if(pos >= 0 && pos  < 49)
			{
				Intem.Add(pos);
			}else
			{
				OUttem.Add(pos);
			}
		}
		for(int i = 0; i < Intem.Count; i ++)
		{
			for(int j = i; j < Intem.Count; j++)
			{ 
				InterItem left = (InterItem)Global.mInterClient.mMainCharacter.mItems[Intem[i]];
				InterItem right = (InterItem)Global.mInterClient.mMainCharacter.mItems[Intem[j]];
				if(left.mComat_effectiveness < right.mComat_effectiveness)
				{
					int temp = Intem[i];
					Intem[i] = Intem[j];
					Intem[j] = temp;
				}
			}
		}
		
		for(int i = 0; i < OUttem.Count; i ++)
		{
			for(int j = i; j < OUttem.Count; j++)
			{
				InterItem left = (InterItem)Global.mInterClient.mMainCharacter.mItems[OUttem[i]];
				InterItem right = (InterItem)Global.mInterClient.mMainCharacter.mItems[OUttem[j]];
				if(left.mComat_effectiveness < right.mComat_effectiveness)
				{
					int temp = OUttem[i];
					OUttem[i] = OUttem[j];
					OUttem[j] = temp;
				}
			}
		}
		AllmItems.Clear();
		foreach(int p in OUttem)
		{
			AllmItems.Add(p);
		}
		foreach(int p in Intem)
		{
			AllmItems.Add(p);
		}
		
		Intem.Clear();
		OUttem.Clear();
	}
	
	/// <summary>
	/// Adds up mZipNum for items in positions 0 to 48 with the given type, under the items lock.
	/// For example, stacks of 3 and 4 give 7.
	/// </summary>
	int GetItemNum(int TypeID)
	{
		int Count = 0;
		lock (Global.mInterClient.mMainCharacter.mItems) {
		for(int i = 0; i < 49 ; i++)
		{
			if(Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
			{
				InterItem mItem = (InterItem)Global.mInterClient.mMainCharacter.mItems[i];
				
				if(mItem.mTypeID == TypeID)
				{
					Count += mItem.mZipNum;
				}
			}
		}
		}
		
		return Count;
	}
	
	UIPanel RightItemPanel;
	/// <summary>
	/// Restores the list's fixed position and clip region and puts the scroll bar back at 0, so a
	/// rebuilt list starts at its first row.
	/// </summary>
	void ReSetRightDragPanel()
	{
		RightItemsTran.localPosition = new Vector3(297,128,0);
		
		RightItemPanel.clipOffset = new Vector2(0f,14f);
        RightItemPanel.baseClipRegion = new Vector4(148,-204,328,546);
        RightItemPanel.clipSoftness = new Vector2(11f, 11f);
        mScrollBar.value = 0f;
	}
	
	void SetHelpLabel()
	{
		HelpDespLabel.text = "1、仅限【角色装备】可通过【洗炼】提升装备属性。\n" +
					"2、消耗【东良玉】可对装备进行【洗炼】，原洗炼属性将被替换，属性加成数值将重新随机生成。\n" +
					"3、消耗【净琉璃】可对装备进行【祈灵】，在原有的洗炼属性基础上提升属性数值，未经过洗炼的装备无法进行祈灵。";
	}
	static Dictionary<string, int> sn;
	
	/// <summary>
    /// 延时显示
    /// </summary>
	IEnumerator UpdataInterDef(object param)
	{
		yield return new WaitForSeconds(0.5f);
		
		RefreshItemDef(param);
	}
	
	/// <summary>
	/// Repeats the cached-description branch of CreatLeftItem for a single slot. If the type is
	/// still missing, it schedules another 0.5 s retry without sending GetItemDesp again, so it
	/// keeps polling until the description arrives.
	/// </summary>
	void RefreshItemDef(object tmp)
    {
		Dictionary<string, object> param;
		param = (Dictionary<string, object>)tmp;
		
		int typeid = (int)param["typeid"];
		int pos = (int)param["pos"];
		SevenDayItem item = (SevenDayItem)param["mItem"];
		
		bool HasIcon = false;
		
		lock (Global.mInterClient.mItemDesp2) {
		if(Global.mInterClient.mItemDesp2.ContainsKey(typeid))
		{
			HasIcon = true;
			
			item.TypeID = typeid;
			item.Pos = pos;
			Items.Add(item);
			
			string mIconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeid].mIconID);
			
			item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
			item.OpenEffect = true;
			item.StartLoading = true;
			item.mEffectID = Random.Range(0,4);
			
			if(item.Name != null)
			{
				item.Name.text = Global.mInterClient.mItemDesp2[typeid].mName;
			}
			
			int quality = Global.mInterClient.mItemDesp2[typeid].mQuality;
			item.EffectColor = EquipUtil.GetEffectColor(quality,ItemUtil.GetMainCharacterItem(item.Pos));
			if(item.EffectColor.Equals(string.Empty))
			{
				item.OpenEffect = false;
			}
			
			switch(quality)
			{
				case 1:
				    if(item.Name != null)
					{
						item.Name.color = new Color(0f,177f/255f,1f);
					}
					break;
				case 2:
					if(item.Name != null)
					{
						item.Name.color = new Color(241f/255f, 0f, 1f);
					}
					break;
				case 3:
					if(item.Name != null)
					{
						item.Name.color = new Color(1f,250f/255f,0f);
					}
					break;
				case 4:
					if(item.Name != null)
					{
						item.Name.color = new Color(1f,132f/255f,0f);
					}
					break;
				case 5:
					if(item.Name != null)
					{
						item.Name.color = new Color(1f,0f,0f);
					}
					break;
				default:
					if(item.Name != null)
					{
						item.Name.color = Color.white;
					}
					break;
			}
				
			string spath = "data/i/" + mIconID + ".png";
			
			LoadParam param1 = new LoadParam();
			param1.IconID = mIconID;
			param1.ItemTex = item.ItemTex;
			
			Global.netload.LoadData(spath,LoadDone3,param1);
		}
		
		if(HasIcon == false)
	    {
    		Dictionary<string, object> newDictionary=new Dictionary<string, object>();
					
			//添加值到字典中
			newDictionary.Add("typeid", typeid);
	  		newDictionary.Add("pos", pos);
			newDictionary.Add("mItem", item);
		  
	  		StartCoroutine("UpdataInterDef",newDictionary);
		}
		}
    }
	
	/// <summary>
	/// Applies an icon loaded from RefreshItemDef; the body is the same as LoadDone's.
	/// </summary>
	void LoadDone3(object retValue, object param)
	{
		var data = (byte[])retValue;
		var mParam = (LoadParam)param;
		
		if (data != null)
		{
			Texture2D texture = Global.byte2texture(data);
			
			if (texture != null)
			{							
                if (ItemMat.ContainsKey(mParam.IconID))
				{
					mParam.ItemTex.material = ItemMat[mParam.IconID];
				}
				else
				{
					Material mat = new Material(Item_Shader);
					mat.mainTexture = texture;
					mParam.ItemTex.material = mat;
					
					ItemMat[mParam.IconID] = mat;
				}
				
				texture = null;
			}
				
			data = null;
		}
	}
}
