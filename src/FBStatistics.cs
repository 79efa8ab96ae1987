/*
 * Shows a reward panel. SetDate stores a '#'-separated message, and one second later ShowPanel
 * fades the panel in, starts the logo animation, lays out the buttons and fills a grid with item
 * icons. Update cycles a four-frame highlight sprite, counts down from eight seconds and then
 * calls Free_Click, and keeps the particle render queues at the panel depth. Icons load in two
 * stages: GetItemTexture waits until the item description exists and then requests the icon bytes,
 * and LoadDone turns them into a material shared per icon id. Awake loads the animation frames and
 * calls Init to clear the previous contents.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AFEngine;
using InterMsg;

public class FBStatistics : MonoBehaviour {

	//Item资源预制体
	public GameObject ItemPrefab;
	//购买按钮
	public GameObject Button1;
	//充值按钮
	public GameObject Button2;
	//粒子效果
	public GameObject Partycle;
	//Item父节点
	public Transform ItemTran;
	public Shader Item_Shader;
	public UILabel ButtonFont;
	public UILabel NeedVcoin;
	public UILabel CountLabel;
	public UISprite SelectedEffect;
	public FBAnimTexture Anim1;
	public FBAnimTexture Anim2;
	public FBAnimTexture Anim3;
	public ParticleRenderQ mRD;

	/// <summary>
	/// Read by an FBAnimTexture in rotate mode, which starts Anim2 and decrements this while it is
	/// positive, so the default of 1 starts Anim2 once.
	/// </summary>
	public int AnimCount = 1;
	
	private int SelectedState = 1;
	private float mTime, sTime;
	/// <summary>
	/// Countdown in seconds, matching the "(8s)" text set in Start.
	/// </summary>
	private int mCount = 8;
	/// <summary>
	/// Render queue forced onto every particle in Update; ShowPanel replaces it with the panel's
	/// starting queue plus one.
	/// </summary>
	private int depth = 3003;//1000+1003

	/// <summary>
	/// Cache keyed by icon id, so items that share an icon also share one material.
	/// </summary>
	private Dictionary<string,Material> ItemMat = new Dictionary<string,Material>();
	private List<SevenDayItem> Items = new List<SevenDayItem>();

	private UIPanel mPanel;
	private UIGrid mGrid;
	private UIMsgReceive _UIMsgReceive;
	private string mmsg = string.Empty;
	private string BTMsg;

	void Awake()
	{
		_UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
		mPanel = GetComponent<UIPanel>();
		Anim1.AllTexture.Add(Global.TextAssetToTexture("tongguan/guang/0"));
		Anim2.AllTexture.Add(Global.TextAssetToTexture("tongguan/logo/0"));
		Anim2.AllTexture.Add(Global.TextAssetToTexture("tongguan/logo/1"));
		Anim2.AllTexture.Add(Global.TextAssetToTexture("tongguan/logo/2"));
		Anim2.AllTexture.Add(Global.TextAssetToTexture("tongguan/logo/3"));
		Anim2.AllTexture.Add(Global.TextAssetToTexture("tongguan/logo/4"));
		Anim3.AllTexture.Add(Global.TextAssetToTexture("tongguan/lizi/0"));
		Anim3.AllTexture.Add(Global.TextAssetToTexture("tongguan/lizi/1"));
		Anim3.AllTexture.Add(Global.TextAssetToTexture("tongguan/lizi/2"));
		Anim3.AllTexture.Add(Global.TextAssetToTexture("tongguan/lizi/3"));
		
		Init();
	}

	void Start()
	{
		CountLabel.text = "(8s)";
		Partycle.SetActive(false);
	}

	void Update()
	{
		//流光
		if(SelectedEffect.atlas != null)
		{
			mTime += Time.deltaTime;
			if(mTime >= _UIMsgReceive.SelectedEffectTime)
			{
				mTime = 0;
				SelectedState ++;
				if(SelectedState > 4)SelectedState = 1;
				// The state runs 1 to 4 and wraps: after 4 comes 5, which resets to 1, giving
				// sprite "0001".
				SelectedEffect.spriteName = "000"+SelectedState.ToString();
			}
		}

		//倒计时
		sTime += Time.deltaTime;
		if(sTime >= 1)
		{
			sTime = 0;
			mCount --;
			// Once the count drops below zero it is held at 0, so every later second takes this
			// branch again.
			if(mCount < 0)
			{
				mCount = 0;
				CountLabel.text = string.Empty;
				Free_Click();
			}
			else
			{
				CountLabel.text = "("+mCount+"s)";
			}
		}

		foreach(SortingLayerController e in mRD.AllParticle)
		{
			// mUpdate is set only when the queue actually changes, so unchanged particles are not
			// flagged each frame.
			if(e.mRenderQueue != depth)
			{
				e.mRenderQueue = depth;
				e.mUpdate = true;
			}
		}
	}

	private void Init()
	{
		foreach(Transform item in ItemTran)
		{
			// The child named "Selected" is the highlight, so it survives while the old items are
			// destroyed.
			if(item.name != "Selected")Destroy(item.gameObject);
		}
		SelectedEffect.atlas = null;
		SelectedEffect.gameObject.SetActive(false);

		mTime = 0;
		SelectedState = 1;
		ItemMat.Clear();
		Items.Clear();
		BTMsg = mmsg = string.Empty;
		// The panel stays invisible until ShowPanel sets alpha to 1.
		mPanel.alpha = 0.0f;
	}

	public void SetDate(object msg)
	{
		// The references are fetched again if they are still unset, so this works even when called
		// before Awake.
		if(_UIMsgReceive == null)_UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
		if(mPanel == null)mPanel = GetComponent<UIPanel>();
		SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;
		// Only the text before the first '?' is kept; for example "a#b#c#d#e?x" becomes
		// "a#b#c#d#e".
		mmsg = ((string)msg).Split('?')[0];
		Invoke("ShowPanel", 1.0f);
	}

	private void ShowPanel()
	{
		_UIMsgReceive.PanelOut(true, false);

		InterSource.Msgparam mp = new InterSource.Msgparam(1,1,null);
		_UIMsgReceive.uiToui(mp);

		mPanel.alpha = 1.0f;
		Anim2.StartAnim();
		Partycle.SetActive(true);

		UIPanel mUIPanel = gameObject.GetComponent<UIPanel>();
		// For example, a starting queue of 3000 gives depth 3001, so the particles draw just above
		// the panel.
		depth = (int)mUIPanel.startingRenderQueue+1;
		mRD.SetRenderQ(depth);

		List<string> FreeItemList = new List<string>();
		List<string> ButtonItemList = new List<string>();
		
		// Field 0 is the button text, 1 is sent by Vcoin_Click, 2 is the coin cost, 3 lists the
		// free items and 4 the recharge items. With fewer than five fields, no items are built and
		// the buttons keep their state.
		if(mmsg.Contains("#"))
		{
			string[] str = mmsg.Split('#');
			if(str.Length > 4)
			{
				ButtonFont.text = str[0];
				BTMsg = str[1];
				NeedVcoin.text = str[2];
				//免费Item
				if(!string.IsNullOrEmpty(str[3]))
				{
					if(str[3].Contains("_"))
					{
						// For example, "101x2__202x1" yields two entries, because empty pieces are
						// dropped.
						string[] s = str[3].Split('_');
						for(int i = 0; i < s.Length; i ++)
						{
							if(!string.IsNullOrEmpty(s[i]))FreeItemList.Add(s[i]);
						}
					}
					else
					{
						FreeItemList.Add(str[3]);
					}
				}
				//充值重置
				if(string.IsNullOrEmpty(str[4]))
				{
					// An empty field 4 shows only the buy button, centred.
					Button1.SetActive(true);
					Button2.SetActive(false);
					Button1.transform.localPosition = new Vector3(0,-258,0);
				}
				else
				{
					// A value of "2" shows both buttons but adds no recharge items.
					if(str[4] != "2")
					{
						if(str[4].Contains("_"))
						{
							string[] s = str[4].Split('_');
							for(int i = 0; i < s.Length; i ++)
							{
								if(!string.IsNullOrEmpty(s[i]))ButtonItemList.Add(s[i]);
							}
						}
						else
						{
							ButtonItemList.Add(str[4]);
						}
					}
					Button1.SetActive(true);
					Button2.SetActive(true);
					Button1.transform.localPosition = new Vector3(-167f,-258,0);
					Button2.transform.localPosition = new Vector3(167f,-258,0);
				}
			}
		}

		// Free items come first; an index i at or past FreeItemList.Count reads ButtonItemList at
		// i minus that count.
		int Counts = FreeItemList.Count + ButtonItemList.Count;
		if(Counts > 0)
		{
			mGrid = ItemTran.GetComponent<UIGrid>();
			for(int i = 0; i < Counts; i ++)
			{
				GameObject Item = GameObject.Instantiate(ItemPrefab) as GameObject;
				Item.transform.parent = ItemTran;
				Item.transform.localScale = Vector3.one;
				Item.transform.localPosition = Vector3.zero;

				SevenDayItem DayItem = Item.GetComponent<SevenDayItem>();
				DayItem.init(gameObject);

				// An entry without 'x' keeps id 0 and count 1; "305x10" gives id 305 and count 10,
				// and any further 'x' parts are ignored.
				string id = "0";
				string num = "1";
				if(i < FreeItemList.Count)
				{
					if(FreeItemList[i].Contains("x") && FreeItemList[i].Split('x').Length > 1)
					{
						id = FreeItemList[i].Split('x')[0];
						num = FreeItemList[i].Split('x')[1];
					}
				}
				else
				{
					if(ButtonItemList[i-FreeItemList.Count].Contains("x") && ButtonItemList[i-FreeItemList.Count].Split('x').Length > 1)
					{
						id = ButtonItemList[i-FreeItemList.Count].Split('x')[0];
						num = ButtonItemList[i-FreeItemList.Count].Split('x')[1];
					}
				}
				
				// If the id does not parse, TypeID becomes 0.
				int.TryParse(id, out DayItem.TypeID);
				DayItem.Num.text = num;

				StartCoroutine(GetItemTexture(DayItem));
				if(DayItem.Double != null)
				{
					
					if(i < FreeItemList.Count) DayItem.Double.SetActive(false);
					else 
					{
						if(DayItem.Day != null)
						{
							// Recharge items show field 0 of the message in their Day label.
							DayItem.Day.text = mmsg.Split('#')[0];
						}
						DayItem.Double.SetActive(true);
					}
				}
			}

			// Up to ten items fit on one row; above that, two rows. For example, 15 items give 8
			// per line (rows of 8 and 7), and 14 give 7.
			if(Counts < 11) mGrid.maxPerLine = 10;
			else if(Counts % 2 == 0) mGrid.maxPerLine = Counts/2;
			else mGrid.maxPerLine = Counts/2+1;

			// Ranges are 1-20, 21-30, 31-60 and 61 or more: the grid shrinks while the cell height
			// grows.
			if(Counts < 21)
			{
				ItemTran.localScale = Vector3.one;
				mGrid.cellHeight = 110;
			}
			else if(Counts > 20 && Counts < 31)
			{
				ItemTran.localScale = new Vector3(0.65f,0.65f,1);
				mGrid.cellHeight = 130;
			}
			else if(Counts > 30 && Counts < 61)
			{
				ItemTran.localScale = new Vector3(0.50f,0.50f,1);
				mGrid.cellHeight = 140;
			}
			else
			{
				ItemTran.localScale = new Vector3(0.30f,0.30f,1);
				mGrid.cellHeight = 160;
			}			

			Invoke("Reposition", 0.1f);
		}
	}

	private void Reposition()
	{
		mGrid.Reposition();
	}

	public void Close()
	{
		OnDestroy();
	}
	
	/// <summary>
	/// If the description is missing, it requests it and restarts itself after 0.5 s, repeating
	/// until the description exists or the item is gone.
	/// </summary>
	private IEnumerator GetItemTexture(SevenDayItem Item,float waitCount = 0.0f)
	{
		yield return new WaitForSeconds(waitCount);

		if(Item != null && Global.mInterClient != null)
		{
			lock(Global.mInterClient.mItemDesp2)
			{
				if(!Global.mInterClient.mItemDesp2.ContainsKey(Item.TypeID))
				{
					Global.mInterClient.GetItemDesp (Item.TypeID,string.Empty);
					StartCoroutine(GetItemTexture(Item,0.5f));
				}
				else
				{
					Items.Add(Item);
					string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[Item.TypeID].mIconID);
					Item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
					Item.ItemEffect.spriteName = string.Empty;
					Item.OpenEffect = true;
					Item.StartLoading = true;
					// Unity's integer Range excludes the maximum, so the effect id is 0 to 3.
					Item.mEffectID = UnityEngine.Random.Range(0,4);
					
					int quality = Global.mInterClient.mItemDesp2[Item.TypeID].mQuality;
					Item.EffectColor = EquipUtil.GetEffectColor(quality,ItemUtil.GetMainCharacterItem(Item.Pos));
					// An empty colour from the quality lookup turns the item effect off.
					if(Item.EffectColor.Equals(string.Empty))Item.OpenEffect = false;
					
					string name = "data/i/"+IconID+".png";
					LoadParam lp = new LoadParam();
					lp.IconID = IconID;
					lp.ItemTex = Item.ItemTex;
					Global.netload.LoadData(name, new LoadCallback(LoadDone),lp);
				}
			}
		}
	}

	/// <summary>
	/// Load callback. Null bytes or a failed decode leave the texture as it was. When a material is
	/// already cached for the icon, it is reused and the newly decoded texture goes unused.
	/// </summary>
	private void LoadDone(object retValue, object param)
	{
		byte[] ba = (byte[])retValue;
		LoadParam lp = (LoadParam)param;
		if(ba != null)
		{
			Texture2D texture = Global.byte2texture(ba);
			if(texture != null)
			{
				if(ItemMat.ContainsKey(lp.IconID))
				{
					lp.ItemTex.material = ItemMat[lp.IconID];
				}
				else
				{
					Material mat = new Material(Item_Shader);
					mat.mainTexture = (Texture)texture;
					lp.ItemTex.material = mat;
					ItemMat[lp.IconID] = mat;
				}
				texture = null;
			}
			ba = null;		
		}
	}

	public void Free_Click()
	{
		if(Global.mInterClient != null)
			Global.mInterClient.IconTalk("UndercityAward",string.Empty,"101");
	}

	public void Vcoin_Click()
	{
		if(Global.mInterClient != null)
			Global.mInterClient.IconTalk("UndercityAward", string.Empty, BTMsg);
	}

	/// <summary>
	/// Moves the highlight onto the clicked item by giving it the item's parent, scale and
	/// position, and makes it the tip panel's target.
	/// </summary>
	private void Selected_Click(GameObject obj)
	{
		SevenDayItem mtexture = obj.GetComponent<SevenDayItem>();
		_UIMsgReceive.itemTipPanel.Init(null,mtexture.TypeID,string.Empty,true,true);
		_UIMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;
		SelectedEffect.gameObject.transform.parent = obj.transform.parent;
		SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x,obj.transform.localScale.y,obj.transform.localScale.z);
		SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x,obj.transform.localPosition.y,obj.transform.localPosition.z);
		SelectedEffect.gameObject.SetActive(true);
	}

	//-------Destroy-------
	private void OnDestroy() 
	{
		Destroy (gameObject); 
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	//-------音效-------
	public void PlaySound()
	{
		Global.OpenCloseSound();
	}
	
	/// <summary>
	/// Carries the target texture and the cache key through the asynchronous load.
	/// </summary>
	private class LoadParam
	{								
		public UITexture ItemTex;
		public string IconID;
	}
}
