/*
 * Drives a treasure-draw screen with three tabs: equipment draws, gem draws, and a paged treasure
 * depot. Server strings are parsed into costs, showcase item IDs, draw results and recycle offers.
 * These string handlers take `object` payloads and are not called from this class, while the
 * extra-depot state arrives through `MsgDispatch` id 3328. A draw runs in stages: a click sets
 * `mType` and starts a fade in `Update`, `AnimStart` then sends the request after 2.8 s, and
 * `Result` lays out 1 or 10 reward slots and animates them in. Item slots are pooled
 * `SevenDayItem` prefabs kept in the public lists. Their icons load asynchronously, and each
 * icon's material is cached per icon ID.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AFEngine;
using InterMsg;

public class BaoZang : MonoBehaviour {
	public Shader Item_Shader;
	public UIScrollBar mScrollBar;
	
	public UIPanel JieGuoPanel;
	public UIButtonMessage MoreButton;
	
	public UIGrid mGrid;
	public UIGrid mCycleGrid;
	
	public ParticleRenderQ mRD;
	public ParticleRenderQ mLightRD;
	public Transform AllItemsTran;
	public Transform MyItemsTran;
	public Transform DepotItemsTran;
	
	public UILabel MyVcoin;
	public UILabel OneCoast;
	public UILabel TenCoast;
	public UILabel MoreCoast;
	public UILabel MoreButtonFont;
	public UILabel HelpDespLabel;
	public UILabel ZhengliCKFont;
	public UILabel ZengSongLabel;
	
	public UILabel CycleTips;
	
	public UISprite EquipButtonBG;
	public UISprite GemButtonBG;
	public UISprite DepotButtonBG;
	public UISprite HelpButton;
	public UISprite SelectedEffect;
	
	public UISprite Depot1BG;
	public UISprite Depot2BG;
	public UISprite Depot3BG;
	
	public GameObject ItemPrefab;
	public GameObject mPanel;
	public GameObject mmPanel;
	public GameObject CKPanel;
	public GameObject HelpPanel;
	
	public GameObject mButtons;
	public GameObject CKButtons;
	public GameObject mDownButtons;
	
	public GameObject JieGuoDown;
	public GameObject AllItemBG;
	public GameObject JieGuoObj;
	public GameObject TeXiao;
	public GameObject CyclePanel;
	public GameObject GongGaoGou;
	public GameObject Depot_Three_Sock;
	public GameObject OpenTipPanel;
	
	public UILabel OpenTipSignLabel;
	public UILabel TipContentLabel;
	
	#region var
	/// <summary>
	/// Accumulator for the selection-frame animation in `Update`, reset each time the frame sprite
	/// advances.
	/// </summary>
	private float mTime;
	private float fTime;
	/// <summary>
	/// Seconds from `AnimStart` until `AnimOver` clears `isAnimStart`; while that flag is set,
	/// every draw button refuses with an alert.
	/// </summary>
	private float AnimTime = 5;
	/// <summary>
	/// Length in seconds of the cooldown after `RefreshDepot_Click`, during which the button label
	/// counts down and further sort requests are refused.
	/// </summary>
	private float DepotRefreshTime = 3;
	
	/// <summary>
	/// Depot position of the slot last chosen in `Selected_Click`; `PutToEquip` and
	/// `onConfirmBreakDownResult` act on it.
	/// </summary>
	private int PickPos;
	private int mType;								//null:0,One:1,Ten:10
	public int EquipCoast1;
	public int EquipCoast10;
	public int GemCoast1;
	public int GemCoast10;
	public int NoGGCoast;
	
	private int mPanelState;					//Equip:0,Gem:1,Depot:2,Null:3
	private int SelectedState = 1;
	/// <summary>
	/// Current depot page as a position base: 2, 3 or 4, so slot i of the page is item position i +
	/// 1000*CurDepot (page 2 covers 2000..2049).
	/// </summary>
	private int CurDepot = 2;
	/// <summary>
	/// Command string taken from field 4 of a recycle offer in `ShowCycleTips`, sent back unchanged
	/// by `Sure_Destroy`.
	/// </summary>
	private string CycleMsg = string.Empty;
	
	private bool ChangeJieGuoAlpha;
	/// <summary>
	/// True during the sort cooldown that `Update` counts down.
	/// </summary>
	private bool DepotRefresh;
	/// <summary>
	/// Set by `AnimStart` and cleared by `AnimOver`; guards the draw buttons against overlapping
	/// draws.
	/// </summary>
	private bool isAnimStart;
	
	private UIMsgReceive _UIMsgReceive;
	private UIPanel DepotItemsPanel;
	private UIPanel jieguopanel;
	
	public List<GameObject> AllTypeCycle = new List<GameObject>();
	public List<UILabel> AllCycleNum = new List<UILabel>();
	public List<int> ShowEquipItems = new List<int>();
	public List<int> ShowGemItems = new List<int>();
	public List<int> ResultItems = new List<int>();
	public List<SevenDayItem> mShowItems = new List<SevenDayItem>();
	public List<SevenDayItem> mResultItems = new List<SevenDayItem>();
	public List<SevenDayItem> mDepotItems = new List<SevenDayItem>();
	/// <summary>
	/// Every slot whose icon load started in `GetItemTexture` is appended here; nothing in this
	/// class reads it back.
	/// </summary>
	private List<SevenDayItem> Items = new List<SevenDayItem>();
	
	/// <summary>
	/// Icon ID to material cache filled by `LoadDone`, so slots showing the same icon share one
	/// material.
	/// </summary>
	private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
	/// <summary>
	/// Carries the icon ID and target texture widget through the asynchronous `netload` call to
	/// `LoadDone`.
	/// </summary>
	private class LoadParam
	{
		public string IconID;
		public UITexture ItemTex;
	}
	/// <summary>
	/// Whether the third depot page is unlocked, as reported by `ThreeDepotStateData`; it also
	/// widens the free-space count in `CheckNullPos` from two pages to three.
	/// </summary>
	private bool isOpenDepot_Three = false;
	#endregion
	
	void Awake()
	{		
		// Two opening requests go to the server as soon as the component wakes, before `Start`
		// wires up the UI.
		Global.mInterClient.IconTalk("TreasureDig",string.Empty,"100");
		Global.mInterClient.IconTalk("TreasureDig",string.Empty,"200");
	}

	// Use this for initialization
	void Start () {
		jieguopanel = JieGuoObj.GetComponent<UIPanel>();
		_UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
		// The scrollbar thumb is sized to one eighth of the track.
		mScrollBar.barSize = 0.125f;
		mScrollBar.Karl_IsChange = true;
		DepotItemsPanel = DepotItemsTran.GetComponent<UIPanel>();
		MyVcoin.text = Global.mInterClient.mMainCharacter.mVCoin.ToString();
		// Gives the particle renderer `mRD` a fixed render queue of 3099.
		mRD.SetRenderQ(3099,false);
		GongGaoGou.SetActive(false);
	}
	
	void OnEnable()
	{
		// The listener is bound only while the object is enabled; `OnDisable` removes the same
		// delegate, so the pair must stay symmetric.
		MsgDispatch.AddListener(3328,ReceiveThreeDepotData);
	}
	
	void OnDisable()
	{
		MsgDispatch.RemoveListener(3328,ReceiveThreeDepotData);
	}
	
	void SetLightRD()
	{
		// Puts the light particles one queue above the result panel's starting queue; `Result`
		// runs this 0.2 s after activating that panel.
		int RenderQ = jieguopanel.startingRenderQueue + 1;
		mLightRD.SetRenderQ(RenderQ,false);
	}
	
	void Update () {
		if (SelectedEffect.atlas != null)
		{
			// Dividing by timeScale cancels game-time scaling, so the frame animation runs at
			// real-time speed.
			mTime += Time.deltaTime/Time.timeScale;
			if (mTime >= _UIMsgReceive.SelectedEffectTime)
			{
				mTime = 0;
				SelectedState++;
				if (SelectedState > 4)
				{
					SelectedState = 1;
				}
				// The frame cycles through sprites "0001" to "0004" and then wraps back to 1. The
				// loop only runs once `Selected_Click` has assigned an atlas.
				SelectedEffect.spriteName = "000" + SelectedState.ToString();
			}
		}
		
		if (DepotRefresh)
		{
			fTime += Time.deltaTime/Time.timeScale;
			// Shows whole seconds left, truncated: with fTime = 1.4 it shows 1 (3 - 1.4 = 1.6
			// truncated), and the label reverts once 3 s have passed.
			ZhengliCKFont.text = ((int)(DepotRefreshTime - fTime)).ToString() + "秒";
			if (fTime >= DepotRefreshTime)
			{
				fTime = 0;
				DepotRefresh = false;
				ZhengliCKFont.text = "整理仓库";
			}
		}
		
		if (ChangeJieGuoAlpha)
		{
			JieGuoPanel.gameObject.SetActive(true);
			TeXiao.SetActive(false);
			if (JieGuoPanel.alpha < 1f)
			{
				// The fade rises by 3 per second, so it reaches full opacity in about a third of a
				// second. After that the showcase is hidden and the draw animation starts.
				JieGuoPanel.alpha += Time.deltaTime*3;
			}
			else
			{
				JieGuoPanel.alpha = 1f;
				ChangeJieGuoAlpha = false;
				AllItemBG.SetActive(false);
				mDownButtons.SetActive(false);
				AllItemsTran.gameObject.SetActive(false);
				// This is the only path from `One_Click`/`Ten_Click` into `AnimStart`; the "again"
				// buttons call `AnimStart` directly and skip the fade.
				AnimStart();
			}
		}
	}
	
	private void CallServer()
	{
		// Asks whether the extra depot page is open; the answer comes back through
		// `ReceiveThreeDepotData`.
		Global.mInterClient.IconTalk("TreasureDig",string.Empty,"IsOpenExtraGrid");
	}
	
	void ReceiveThreeDepotData(object msg)
	{
		Dictionary<object, object> dict = (Dictionary<object, object>)msg;
		int windowid = (int)dict["windowid"] ;
		// Messages for other windows share id 3328, so only window 54 with talk id 6 is handled
		// here.
		if (windowid != 54)
			return;
		int talkid = (int)dict["talkid"] ;
		string szmsg = (string)dict["msg"] ;
		switch (talkid){
		case 6:
			ThreeDepotStateData(szmsg);
		break;
		}
	}
	
	void ThreeDepotStateData(string param)
	{
		// Expects "state|gold" before the first '?': state 1 unlocks the third page, 0 locks it,
		// and gold is the unlock price shown by `SetTipPanel`. For example, "0|500?" gives a
		// locked page and OpenNeedGold = 500. A state other than 0 or 1 leaves the flag unchanged.
		string[] strArray = Global.SplitString(param, '?');		
		
		string[] strArray0 = Global.SplitString(strArray[0], '|');		
		int tempState = 0;
		int.TryParse(strArray0[0], out tempState);
		// If the gold text fails to parse, TryParse writes 0 into OpenNeedGold.
		int.TryParse(strArray0[1], out OpenNeedGold);
		
		switch (tempState)
		{
			case 0:
				isOpenDepot_Three = false;
			break;
			case 1:
				isOpenDepot_Three = true;
			break;
		}
		Depot_Three_State();
	}
	
	void AnimStart()
	{
		isAnimStart = true;
		TeXiao.SetActive(true);
		
		AudioSource TeXiaoSound = TeXiao.GetComponent<AudioSource>();
		// Restarts the sound so that a repeat draw replays it from the beginning.
		if(TeXiaoSound.isPlaying == true) TeXiaoSound.Stop();
        TeXiaoSound.Play();
		
		// The request goes out 2.8 s into the 5 s animation. The result handler can therefore fill
		// slots while the effect is still playing.
		Invoke("SendMsg",2.8f);

		// `AnimOver` ends the lock after AnimTime seconds, whether or not a result has arrived.
		Invoke("AnimOver",AnimTime);
	}
	
	void SendMsg()
	{
		// Picks one of eight request strings from draw size (`mType` 1 or 10), tab (`mPanelState`
		// 0 or 1) and whether `GongGaoGou` is shown, which selects the "1"-suffixed variant. Any
		// other combination, such as `mType` 0 or the depot tab, sends nothing.
		switch(mType)
		{
			case 1:
				switch(mPanelState)
				{
					case 0:
						if (GongGaoGou.activeSelf)
							Global.mInterClient.IconTalk("TreasureDig",string.Empty,"OneTimeEquip1");
						else
							Global.mInterClient.IconTalk("TreasureDig",string.Empty,"OneTimeEquip");
					break;
					case 1:
						if (GongGaoGou.activeSelf)
							Global.mInterClient.IconTalk("TreasureDig",string.Empty,"OneTimeStoneGem1");
						else
							Global.mInterClient.IconTalk("TreasureDig",string.Empty,"OneTimeStoneGem");
					break;
				}
			break;
			case 10:
				switch(mPanelState)
				{
					case 0:
						if (GongGaoGou.activeSelf)
							Global.mInterClient.IconTalk("TreasureDig",string.Empty,"TenTimeEquip1");
						else
							Global.mInterClient.IconTalk("TreasureDig",string.Empty,"TenTimeEquip");
					break;
					case 1:
						if (GongGaoGou.activeSelf)
							Global.mInterClient.IconTalk("TreasureDig",string.Empty,"TenTimeStoneGem1");
						else
							Global.mInterClient.IconTalk("TreasureDig",string.Empty,"TenTimeStoneGem");
					break;
				}
			break;
		}		
	}
	
	public void GongGaoGou_Click()
	{
		if (GongGaoGou.activeSelf)
		{
			GongGaoGou.SetActive(false);
			// The choice is stored per character, under the character name followed by
			// "NoGGBonus", so `EquipDate` can restore it the next time prices arrive.
			PlayerPrefs.SetInt(((InterGhost)Global.mInterClient.mMainCharacter).mName + "NoGGBonus",0);
			switch(mPanelState){
				case 0:
				OneCoast.text = EquipCoast1.ToString();
				TenCoast.text = EquipCoast10.ToString();
				break;
				case 1:
				OneCoast.text = GemCoast1.ToString();
				TenCoast.text = GemCoast10.ToString();
				break;
			}
		}		
		else
		{
			GongGaoGou.SetActive(true);
			PlayerPrefs.SetInt(((InterGhost)Global.mInterClient.mMainCharacter).mName + "NoGGBonus",1);
			switch(mPanelState){
				case 0:
				// While `GongGaoGou` is shown, each price label adds `NoGGCoast` to the base
				// price: with EquipCoast1 = 20 and NoGGCoast = 5 the single-draw label reads 25.
				OneCoast.text = (EquipCoast1 + NoGGCoast).ToString();
				TenCoast.text = (EquipCoast10 + NoGGCoast).ToString();
				break;
				case 1:
				OneCoast.text = (GemCoast1 + NoGGCoast).ToString();
				TenCoast.text = (GemCoast10 + NoGGCoast).ToString();
				break;
			}
		}
	}
	
	void AnimOver()
	{
		isAnimStart = false;
		TeXiao.SetActive(false);
	}
	
	void EquipDate(object msg)
	{
		// Requires a '?' in the message, otherwise indexing [1] throws. The first '_' field after
		// it is the `GongGaoGou` surcharge, and an empty field keeps the previous value.
		String noGGcoast = ((string)msg).Split('?')[1].Split('_')[0];
		if (!string.IsNullOrEmpty(noGGcoast)){
			int.TryParse(noGGcoast, out NoGGCoast);
		}
		
		// The layout before '?' is "one_ten[_gift];id_id_...". For example, "20_180_x;101_102?5_"
		// gives EquipCoast1 20, EquipCoast10 180, gift text "x", showcase [101, 102] and surcharge
		// 5.
		String date = ((string)msg).Split('?')[0];
		string mecoast = date.Split(';')[0];
		string msg1 = date.Split(';')[1];
		int.TryParse(mecoast.Split('_')[0], out EquipCoast1);
		int.TryParse(mecoast.Split('_')[1], out EquipCoast10);
		// The optional third price field is shown verbatim as the gift text; without it the label
		// keeps its old text.
		if (mecoast.Split('_').Length > 2)
		{
			ZengSongLabel.text = mecoast.Split('_')[2];
		}
		OneCoast.text = EquipCoast1.ToString();
		TenCoast.text = EquipCoast10.ToString();
		
		// Restores a saved `GongGaoGou` choice for this character; a stored 1 shows it and puts
		// the surcharge into both labels, while a missing key or 0 leaves it as `Start` set it
		// (hidden).
		if (PlayerPrefs.HasKey(((InterGhost)Global.mInterClient.mMainCharacter).mName + "NoGGBonus"))
		{
			int temp = PlayerPrefs.GetInt(((InterGhost)Global.mInterClient.mMainCharacter).mName + "NoGGBonus");
			if (temp == 1)
			{
				GongGaoGou.SetActive(true);
				OneCoast.text = (EquipCoast1 + NoGGCoast).ToString();
				TenCoast.text = (EquipCoast10 + NoGGCoast).ToString();
			}
		}
			
		
		// Empty fields, such as the one after a trailing '_', are skipped; a non-numeric field
		// still adds 0.
		String[] temp1 = msg1.Split('_');
		ShowEquipItems.Clear();
		for (int i = 0; i < temp1.Length; i++){
			if (string.IsNullOrEmpty(temp1[i]))
			{
				continue;
			}
			int TemplateID = 0;
			int.TryParse(temp1[i], out TemplateID);
			ShowEquipItems.Add(TemplateID);
		}
		// Builds the showcase at once, because the equipment tab is the one shown first
		// (`mPanelState` starts at 0).
		CreatShowItems();
	}
	
	void GemDate(object msg)
	{
		// Same layout as `EquipDate` minus the gift field. Gem prices and items are only stored
		// here; the showcase is rebuilt when `Gem_Click` switches tabs.
		String noGGcoast = ((string)msg).Split('?')[1].Split('_')[0];
		if (!string.IsNullOrEmpty(noGGcoast)){
			int.TryParse(noGGcoast, out NoGGCoast);
		}
		
		String date = ((string)msg).Split('?')[0];
		string mecoast = date.Split(';')[0];
		string msg1 = date.Split(';')[1];
		int.TryParse(mecoast.Split('_')[0], out GemCoast1);
		int.TryParse(mecoast.Split('_')[1], out GemCoast10);
		
		// A message with no ';' throws on the [1] above, and `ShowGemItems` is then left
		// unchanged.
		String[] temp1 = msg1.Split('_');
		ShowGemItems.Clear();
		for (int i = 0; i < temp1.Length; i++){
			if (string.IsNullOrEmpty(temp1[i]))
			{
				continue;
			}
			int TemplateID = 0;
			int.TryParse(temp1[i], out TemplateID);
			ShowGemItems.Add(TemplateID);
		}
	}
	
	void Result(object msg)
	{
		MyVcoin.text = Global.mInterClient.mMainCharacter.mVCoin.ToString();

		// Only the text before '?' holds reward IDs separated by '_', for example "5_6_" gives [5,
		// 6]; `CreatResultItems` shows them only when exactly 1 or 10 remain.
		String date = ((string)msg).Split('?')[0];
		String[] temp1 = date.Split('_');
		ResultItems.Clear();
		for (int i = 0; i < temp1.Length; i++){
			if (string.IsNullOrEmpty(temp1[i]))
			{
				continue;
			}
			int TemplateID = 0;
			int.TryParse(temp1[i], out TemplateID);
			ResultItems.Add(TemplateID);
		}
		JieGuoObj.SetActive(true);
		// `SetLightRD` runs shortly after the result panel is activated.
		Invoke("SetLightRD",0.2f);
		
		// Parks the result row at x = 1289, off to the right. A single reward later tweens the row
		// back to (9, 44), and ten rewards each slide left by 1289.
		MyItemsTran.localPosition = new Vector3(1289,44,0);
		CreatResultItems();
	}
	
	public void Equip_Click(){
		// Also refuses to switch before `EquipDate` has supplied at least one showcase item.
		if (mPanelState == 0 || ShowEquipItems.Count == 0)
			return;
		EquipButtonBG.spriteName = "shangan_hong_2";
		EquipButtonBG.width = 138;
		EquipButtonBG.height = 96;
		GemButtonBG.spriteName = "shangan_hei";
		GemButtonBG.width = 138;
		GemButtonBG.height = 46;
		DepotButtonBG.spriteName = "shangan_hei";
		DepotButtonBG.width = 138;
		DepotButtonBG.height = 46;
		mPanel.SetActive(true);
		mButtons.SetActive(true);
		CKPanel.SetActive(false);
		CKButtons.SetActive(false);
		if (HelpPanel.activeSelf)
		{
			HelpOrBack_Click();
		}
		mPanelState = 0;
		// Switching to a draw tab sends the depot back to its first page, so the depot tab always
		// reopens on page 2.
		CurDepot = 2;
		// Prices shown here must agree with the cost checked in `One_Click`/`Ten_Click`, which
		// adds the same surcharge.
		if (GongGaoGou.activeSelf)
		{
			OneCoast.text = (EquipCoast1 + NoGGCoast).ToString();
			TenCoast.text = (EquipCoast10 + NoGGCoast).ToString();
		}
		else
		{
			OneCoast.text = EquipCoast1.ToString();
			TenCoast.text = EquipCoast10.ToString();
		}
		CreatShowItems();
		ZengSongLabel.gameObject.SetActive(true);
	}
	public void Gem_Click(){
		if (mPanelState == 1 || ShowGemItems.Count == 0)
			return;
		EquipButtonBG.spriteName = "shangan_hei";
		EquipButtonBG.width = 138;
		EquipButtonBG.height = 46;
		GemButtonBG.spriteName = "shangan_hong_2";
		GemButtonBG.width = 138;
		GemButtonBG.height = 96;
		DepotButtonBG.spriteName = "shangan_hei";
		DepotButtonBG.width = 138;
		DepotButtonBG.height = 46;
		mPanel.SetActive(true);
		mButtons.SetActive(true);
		CKPanel.SetActive(false);
		CKButtons.SetActive(false);
		if (HelpPanel.activeSelf)
		{
			HelpOrBack_Click();
		}
		mPanelState = 1;
		CurDepot = 2;
		if (GongGaoGou.activeSelf)
		{
			OneCoast.text = (GemCoast1 + NoGGCoast).ToString();
			TenCoast.text = (GemCoast10 + NoGGCoast).ToString();
		}
		else
		{
			OneCoast.text = GemCoast1.ToString();
			TenCoast.text = GemCoast10.ToString();
		}
		CreatShowItems();
		ZengSongLabel.gameObject.SetActive(false);
	}
	public void Depot_Click(){
		// The depot tab has no showcase precondition, unlike the draw tabs.
		if (mPanelState == 2)
			return;
		EquipButtonBG.spriteName = "shangan_hei";
		EquipButtonBG.width = 138;
		EquipButtonBG.height = 46;
		GemButtonBG.spriteName = "shangan_hei";
		GemButtonBG.width = 138;
		GemButtonBG.height = 46;
		DepotButtonBG.spriteName = "shangan_hong_2";
		DepotButtonBG.width = 138;
		DepotButtonBG.height = 96;		
		mPanel.SetActive(false);
		mButtons.SetActive(false);
		CKPanel.SetActive(true);
		CKButtons.SetActive(true);
		if (HelpPanel.activeSelf)
		{
			HelpOrBack_Click();
		}
		mPanelState = 2;
		CurDepot = 2;
		DifDepot();
		ZengSongLabel.gameObject.SetActive(false);
		// The lock overlay on page three is refreshed from the server answer each time this tab
		// opens.
		CallServer();
	}
	
	public void One_Click(){
		// If the help view is open (the button shows "fanhui"), it is closed before drawing.
		if (HelpButton.spriteName == "fanhui")
		{
			HelpOrBack_Click();
		}
		
		// Checks in order: depot space, a running animation, then currency. A failed check alerts
		// and returns before `mType` changes.
		if (CheckNullPos() < 1)
		{
			Global.Alert("宝藏仓库空间不足，请整理后再尝试");
			return;
		}
		
		if (isAnimStart)
		{
			Global.Alert("寻宝中，请稍后！");
			return;
		}
		
		// Cost is the tab's single-draw price plus the surcharge when `GongGaoGou` is shown: for
		// example 20 + 5 = 25, so a balance of 24 is refused. On the depot tab nothing happens.
		int coast = 0;
		switch(mPanelState)
		{
			case 0:
				coast = EquipCoast1;
				if (GongGaoGou.activeSelf)
					coast += NoGGCoast;
				if (Global.mInterClient.mMainCharacter.mVCoin < coast) 
				{
					Global.Alert("元宝不足，快去充值吧！");
					return;
				}
				// The draw does not start here. `Update` sees `ChangeJieGuoAlpha`, fades in the
				// result panel, then calls `AnimStart`, whose `SendMsg` reads this `mType`.
				mType = 1;
				ChangeJieGuoAlpha = true;
			break;
			case 1:
				coast = GemCoast1;
				if (GongGaoGou.activeSelf)
					coast += NoGGCoast;
				if (Global.mInterClient.mMainCharacter.mVCoin < coast) 
				{
					Global.Alert("元宝不足，快去充值吧！");
					return;
				}
				mType = 1;
				ChangeJieGuoAlpha = true;
			break;
		}
	}
	public void Ten_Click(){
		if (HelpButton.spriteName == "fanhui")
		{
			HelpOrBack_Click();
		}
		
		if (CheckNullPos() < 10)
		{
			Global.Alert("宝藏仓库空间不足，请整理后再尝试");
			return;
		}
		if (isAnimStart)
		{
			Global.Alert("寻宝中，请稍后！");
			return;
		}
		
		int coast = 0;
		switch(mPanelState)
		{
			case 0:
				coast = EquipCoast10;
				if (GongGaoGou.activeSelf)
					coast += NoGGCoast;
				if (Global.mInterClient.mMainCharacter.mVCoin < coast) 
				{
					Global.Alert("元宝不足，快去充值吧！");
					return;
				}
				mType = 10;
				ChangeJieGuoAlpha = true;
			break;
			case 1:
				coast = GemCoast10;
				if (GongGaoGou.activeSelf)
					coast += NoGGCoast;
				if (Global.mInterClient.mMainCharacter.mVCoin < coast) 
				{
					Global.Alert("元宝不足，快去充值吧！");
					return;
				}
				mType = 10;
				ChangeJieGuoAlpha = true;
			break;
		}
	}
	
	/// <summary>
	/// Repeat button on the result panel, bound by `LeftMoveEnd`. It keeps the previous `mType`,
	/// hides the old rewards and starts the animation directly, so the request is sent 2.8 s later.
	/// </summary>
	public void OneMore_Click(){	
		if (CheckNullPos() < 1)
		{
			Global.Alert("宝藏仓库空间不足，请整理后再尝试");
			return;
		}
		if (isAnimStart)
		{
			Global.Alert("寻宝中，请稍后！");
			return;
		}
		
		int coast = 0;
		switch(mPanelState)
		{
			case 0:
				coast = EquipCoast1;
				if (GongGaoGou.activeSelf)
					coast += NoGGCoast;
				if (Global.mInterClient.mMainCharacter.mVCoin < coast) 
				{
					Global.Alert("元宝不足，快去充值吧！");
					return;
				}
				ReSetRound();
				AnimStart();
			break;
			case 1:
				coast = GemCoast1;
				if (GongGaoGou.activeSelf)
					coast += NoGGCoast;
				if (Global.mInterClient.mMainCharacter.mVCoin < coast) 
				{
					Global.Alert("元宝不足，快去充值吧！");
					return;
				}
				ReSetRound();
				AnimStart();
			break;
		}
	}
	public void TenMore_Click(){
		if (CheckNullPos() < 10)
		{
			Global.Alert("宝藏仓库空间不足，请整理后再尝试");
			return;
		}
		if (isAnimStart)
		{
			Global.Alert("寻宝中，请稍后！");
			return;
		}
		
		int coast = 0;
		switch(mPanelState)
		{
			case 0:
				coast = EquipCoast10;
				if (GongGaoGou.activeSelf)
					coast += NoGGCoast;
				if (Global.mInterClient.mMainCharacter.mVCoin < coast) 
				{
					Global.Alert("元宝不足，快去充值吧！");
					return;
				}
				ReSetRound();
				AnimStart();
			break;
			case 1:
				coast = GemCoast10;
				if (GongGaoGou.activeSelf)
					coast += NoGGCoast;
				if (Global.mInterClient.mMainCharacter.mVCoin < coast) 
				{
					Global.Alert("元宝不足，快去充值吧！");
					return;
				}
				ReSetRound();
				AnimStart();
			break;
		}
	}
	public void Sure_Click(){
		JieGuoPanel.gameObject.SetActive(false);
		// Zero alpha makes the next draw's fade in `Update` start from fully transparent.
		JieGuoPanel.alpha = 0;
		AllItemBG.SetActive(true);
		mDownButtons.SetActive(true);
		AllItemsTran.gameObject.SetActive(true);
		// Clearing `mType` makes any later `SendMsg` a no-op until a new draw button sets it.
		ReSetRound();
		mType = 0;
	}
	private void ReSetRound()
	{
		// Hides the repeat button and every pooled reward slot, but keeps them for reuse.
		JieGuoDown.SetActive(false);
		JieGuoObj.SetActive(false);
		foreach(SevenDayItem mSevenDayItem in mResultItems)
		{
			if (mSevenDayItem != null)
			{
				mSevenDayItem.gameObject.SetActive(false);
			}
		}
	}
	
	private void ReSetShowItems()
	{
		foreach(SevenDayItem mSevenDayItem in mShowItems)
		{
			if (mSevenDayItem != null)
			{
				mSevenDayItem.gameObject.SetActive(false);
				// Clears icon, effect and tag state so a pooled slot does not show the previous
				// tab's item while its new icon loads.
				mSevenDayItem.StartLoading = false;
				mSevenDayItem.ItemEffect.spriteName = string.Empty;
				mSevenDayItem.ItemEffect.atlas = null;
				mSevenDayItem.ItemTex.material = null;
				mSevenDayItem.ItemTex.mainTexture = null;
				mSevenDayItem.CheckEquipTag(null,null);
			}
		}
	}

	public void DestroyDepot_Click()
	{
		// Recycles the contents of the current depot page through the client; `ShowCycleTips`
		// shows an offer when its string arrives.
		Global.mInterClient.RecoverEquipmentFromTreasuresDepot(CurDepot);
	}
	
	public void OnKeyBreakDown()
	{
		int depotNum = 1;
		// Page 2, 3 or 4 is passed on unchanged; any other value falls back to 1.
		switch (CurDepot)
		{
			case 2:
				depotNum = 2;
				break;
			case 3:
				depotNum = 3;
				break;
			case 4:
				depotNum = 4;
				break;
			default:
				break;
		}
		// The request is sent as a message to the UI receiver rather than called directly.
		FullShieldWindowMsg itemShowWndPanelMsg = new FullShieldWindowMsg("装备分解",null, depotNum);
		InterSource.Msgparam msg = new InterSource.Msgparam();
		msg.param = itemShowWndPanelMsg;
		msg.msgDirection = 0;
		msg.msgType = (int)InterSource.MsgType.FullShieldFormMsg;
		Global.mUIReceive.SendMessage("uiToui", msg);
	}
	
	void ShowCycleTips(object msg)
	{
		string tempMsg = (string)msg;
		// Format "a_b_c_d_cmd_level?..." with more than five fields: four reward counts, a command
		// string and a level. For example, "3_0_2_0_x_1?" shows rewards 0 and 2 plus the warning
		// line. A payload with no '?' or no '_', or with too few fields, shows nothing.
		if (tempMsg.Contains("?"))
		{
			tempMsg = tempMsg.Split('?')[0];
			
			if (tempMsg.Contains("_"))
			{
				CycleTips.fontSize = 44;
				CycleTips.text = "所有物品将永久消失且不可找回,是否继续回收?\n回收可获得以下奖励:";
				if (tempMsg.Split('_').Length > 5)
				{					
					int AFcount = 0;
					int.TryParse(tempMsg.Split('_')[0], out AFcount);
					int Xfcount = 0;
					int.TryParse(tempMsg.Split('_')[1], out Xfcount);
					int Xqcount = 0;
					int.TryParse(tempMsg.Split('_')[2], out Xqcount);
					int Smcount = 0;
					int.TryParse(tempMsg.Split('_')[3], out Smcount);
					int level = 0;
					// A level above 0 puts a red warning line before the confirmation text.
					int.TryParse(tempMsg.Split('_')[5], out level);
					if (level > 0)
						CycleTips.text = "[ff0000]注意：宝藏仓库中存有高级装备（逆魔、一转、坐骑、元神）[-]\n" + CycleTips.text;
					
					if (AFcount > 0)
					{
						AllCycleNum[0].text = AFcount.ToString();
						AllTypeCycle[0].SetActive(true);
					}
					else
						AllTypeCycle[0].SetActive(false);
					if (Xfcount > 0)
					{
						AllCycleNum[1].text = Xfcount.ToString();
						AllTypeCycle[1].SetActive(true);
					}
					else
						AllTypeCycle[1].SetActive(false);
					if (Xqcount > 0)
					{
						AllCycleNum[2].text = Xqcount.ToString();
						AllTypeCycle[2].SetActive(true);
					}
					else
						AllTypeCycle[2].SetActive(false);
					if (Smcount > 0)
					{
						AllCycleNum[3].text = Smcount.ToString();
						AllTypeCycle[3].SetActive(true);
					}
					else
						AllTypeCycle[3].SetActive(false);
					
					// Stored so that `Sure_Destroy` can send it back if the player confirms.
					CycleMsg = tempMsg.Split('_')[4];
					
					CyclePanel.SetActive(true);
					mCycleGrid.Reposition();					
				}
			}
		}
	}
	
	public void Depot_One()
	{
		if (CurDepot != 2)
		{
			CurDepot = 2;
			DifDepot();
		}
	}
	
	public void Depot_Two()
	{
		if (CurDepot != 3)
		{
			CurDepot = 3;
			DifDepot();
		}
	}
	
	public void Depot_Three()
	{
		// A locked third page opens the unlock prompt instead of switching pages.
		if(isOpenDepot_Three)
		{
			if (CurDepot != 4)
			{
				CurDepot = 4;
				DifDepot();
			}
		}
		else
		{
			HaddleDepot_Three();
		}
	}
	
	void Depot_Three_State()
	{
		if(isOpenDepot_Three)
		{
			// The lock overlay is shown exactly when the third page is not open.
			Depot_Three_Sock.SetActive(false);
		}
		else
		{
			Depot_Three_Sock.SetActive(true);	
		}	
	}
	
	void HaddleDepot_Three()
	{
		OpenTipPanel.SetActive(true);
		SetTipPanel();
	}
	
	void SetTipPanel()
	{
		OpenTipSignLabel.text = "仓库开启";
		// The price comes from the last `ThreeDepotStateData`; before any reply it is 0.
		TipContentLabel.text = "亲，解锁该页仓库需要"+OpenNeedGold + "元宝";
	}
	
	public void Sure_OpenDepot_Three()
	{
		// Only sends the request; the unlocked state shows up when the next id-3328 reply reaches
		// `ThreeDepotStateData`.
		Global.mInterClient.IconTalk("TreasureDig",string.Empty,"OpenExtraGrid");
		CloseOpenTipPanel();
	}
	
	public void CloseOpenTipPanel()
	{
		OpenTipPanel.SetActive(false);
	}
	
	private int OpenNeedGold;
	/// <summary>
	/// Highlights the tab sprite for the current page, then rebuilds all 50 depot slots for it.
	/// </summary>
	void DifDepot()
	{
		switch (CurDepot)
		{
			case 2:
				Depot1BG.spriteName = "shangan_hong";
				Depot2BG.spriteName = "shangan_hei";
				Depot3BG.spriteName = "shangan_hei";
			break;
			case 3:
				Depot1BG.spriteName = "shangan_hei";
				Depot2BG.spriteName = "shangan_hong";
				Depot3BG.spriteName = "shangan_hei";
			break;
			case 4:
				Depot1BG.spriteName = "shangan_hei";
				Depot2BG.spriteName = "shangan_hei";
				Depot3BG.spriteName = "shangan_hong";
			break;
		}
		CreatDepotItems();
	}
	
	public void Sure_Destroy()
	{
		// Sends whatever the last offer supplied; if no offer has arrived, CycleMsg is still its
		// empty initial value.
		Global.mInterClient.IconTalk("TreasureDig",string.Empty,CycleMsg);
		Cancel_Destroy();
	}
	
	public void Cancel_Destroy()
	{
		CyclePanel.SetActive(false);
	}
	
	public void RefreshDepot_Click()
	{
		// Refuses while the 3 s cooldown counted down in `Update` is still running.
		if (DepotRefresh)
		{
			Global.Alert("整理中,请稍后!");
			return;
		}
		
		Global.mInterClient.SortTreasureDepot(CurDepot);
		DepotRefresh = true;
	}
	
	private void PutToEquip()
	{
		if (mPanelState != 2)
			return;
		int MaxPos = -1;
		lock(Global.mInterClient.mMainCharacter.mItems)
		{
			// Finds the lowest free bag position among 0..48; if all 49 are taken, the item stays
			// in the depot.
			for (int i = 0; i < 49; i++)
			{
				if (!Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
				{
					MaxPos = i;
					break;
				}
			}
		}
		
		if (MaxPos == -1)
		{
			Global.Alert("背包已满,无法取出");
			return;
		}
		
		// Only positions on a depot page move: 2000..2048, 3000..3048 or 4000..4048, which
		// excludes the last slot (index 49) of each page.
		if (PickPos > 1999 && PickPos < 2049
			|| PickPos > 2999 && PickPos < 3049
			|| PickPos > 3999 && PickPos < 4049)
		{
			Global.mInterClient.ItemPositionExchange(PickPos, MaxPos);
		}		
	}
	
	private void BreakDown_Click()
	{
		string words = "物品将会被分解，是否继续？";
		_UIMsgReceive.confirmWindow.Init(words, onConfirmBreakDownResult, null, "确认提示", "确  定", "取  消", string.Empty, string.Empty);
	}
	
	void onConfirmBreakDownResult(bool result)
	{
		if(result)
		{
			// Breaks down the item at `PickPos`, the slot chosen when the tip opened.
			InterMsg.InterItem item = Global.mInterClient.mMainCharacter.mItems[PickPos] as InterMsg.InterItem;
			new EquipBreakDowner().BreakDown(item); 
		}
	}
	
	public void PickOut_Click()
	{
		// Passes 0 and the current page to the client call.
		Global.mInterClient.GetFromTreasuresDepot(0, CurDepot);
	}
	
	public void HelpOrBack_Click()
	{		
		SetHelpLabel();
		Global.uiMsgReceive.HelpPanel.ShowHelp("寻宝规则",HelpDespLabel.text,99,"Default",792,412);
	}
	
	void Selected_Click(GameObject obj)
	{
		SevenDayItem item = obj.GetComponent<SevenDayItem>();
		// Empty slots (TypeID 0) ignore clicks, so no tip or selection frame appears for them.
		if (item != null && item.TypeID != 0)
		{
			_UIMsgReceive.itemTipPanel.Init(null, item.TypeID, string.Empty, true, true, -1);
			// On the depot tab the tip gains a button to move the item to the bag, plus a
			// break-down button when `EquipBreakDowner` allows it for this type. Showcase and
			// reward slots only get the plain tip.
			if(this.mPanelState == 2)
			{
				foreach (SevenDayItem temp in mDepotItems)
				{
					if(temp.Pos == item.Pos)
					{
						PickPos = item.Pos;
						
						Dictionary<string, ItemTipButtonMsg.ClickCallBack> dictionary = new Dictionary<string, ItemTipButtonMsg.ClickCallBack>();
						dictionary.Add("PutToEquipButton", PutToEquip);
						if(EquipBreakDowner.CheckCanBreakDown(item.TypeID))
							dictionary.Add("BreakDownButton", BreakDown_Click); 
						_UIMsgReceive.itemTipPanel.InitButton(dictionary);
						break;
					}
				}
			}
			_UIMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;
			// The frame is re-parented onto the clicked slot and copies its scale and position, so
			// it overlays the slot.
			SelectedEffect.gameObject.transform.parent = obj.transform.parent;
			SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x,obj.transform.localScale.y,obj.transform.localScale.z);
			SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
			// Assigning the atlas is what starts the frame animation in `Update`.
			SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;
		    SelectedEffect.gameObject.SetActive(true);
		}
	}
	
	void CreatShowItems()
	{
		List<int> NewShowItems = new List<int>();
		// Chooses the list for the current tab. On any other tab the list stays empty, so the
		// showcase is only cleared.
		switch (mPanelState)
		{
			case 0:
				NewShowItems = ShowEquipItems;
			break;
			case 1:
				NewShowItems = ShowGemItems;
			break;
		}			
		
		ReSetShowItems();
		for (int i = 0; i < NewShowItems.Count; i++)
		{
			// Showcase capacity is 13: index 13 and above are dropped. `mShowItems` must already
			// hold at least that many entries (null or not) for the indexer to work.
			if (i > 12)
			{
				return;
			}
			// Slots are created lazily and kept for reuse, so later calls only refill them.
			if(mShowItems[i] == null)
			{
				GameObject strip = GameObject.Instantiate(ItemPrefab) as GameObject;
				strip.transform.parent = AllItemsTran;
				strip.transform.localScale = Vector3.one;
				// Fixed layout in three rows: 5 at y = 131 (x from -344 to 344, step 172), 3 at y
				// = 0 for indices 5..7, and 5 at y = -142.
				switch(i){
					case 0:
						strip.transform.localPosition = new Vector3(-344,131,0);
					break;
					case 1:
						strip.transform.localPosition = new Vector3(-172,131,0);
					break;
					case 2:
						strip.transform.localPosition = new Vector3(0,131,0);
					break;
					case 3:
						strip.transform.localPosition = new Vector3(172,131,0);
					break;
					case 4:
						strip.transform.localPosition = new Vector3(344,131,0);
					break;
					case 5:
						strip.transform.localPosition = new Vector3(-172,0,0);
					break;
					case 6:
						strip.transform.localPosition = new Vector3(0,0,0);
					break;
					case 7:
						strip.transform.localPosition = new Vector3(172,0,0);
					break;
					case 8:
						strip.transform.localPosition = new Vector3(-344,-142,0);
					break;
					case 9:
						strip.transform.localPosition = new Vector3(-172,-142,0);
					break;
					case 10:
						strip.transform.localPosition = new Vector3(0,-142,0);
					break;
					case 11:
						strip.transform.localPosition = new Vector3(172,-142,0);
					break;
					case 12:
						strip.transform.localPosition = new Vector3(344,-142,0);
					break;
				}
				mShowItems[i] = strip.GetComponent<SevenDayItem>();
			}
			if (mShowItems[i].ItemBG != null)
			{
				// The three middle-row slots (5..7) get the "kuang_2" frame and the others
				// "dakuang". `MakePixelPerfect` then sizes each frame to its sprite.
				if (i > 4 && i < 8)
				{
					mShowItems[i].ItemBG.spriteName = "kuang_2";
				}
				else
				{
					mShowItems[i].ItemBG.spriteName = "dakuang";
				}
				mShowItems[i].ItemBG.MakePixelPerfect();
				mShowItems[i].ItemBG.gameObject.SetActive(true);
			}
			if (mShowItems[i].UpGradeCount != null)
			{
				mShowItems[i].UpGradeCount.text = string.Empty;
			}
			if (mShowItems[i].Tips != null)
			{
				mShowItems[i].Tips.gameObject.SetActive(false);
			}
			if (mShowItems[i].Num != null)
			{
				mShowItems[i].Num.text = string.Empty;
			}
			mShowItems[i].TypeID = NewShowItems[i];
			// Showcase slots carry position int.MaxValue because they are not stored items.
			mShowItems[i].Pos = int.MaxValue;
			mShowItems[i].init(gameObject, int.MaxValue);
			mShowItems[i].Init(NewShowItems[i]);
			mShowItems[i].gameObject.SetActive(true);
			mShowItems[i].StartLoading = true;
			// Icons load asynchronously; `StartLoading` stays true until `GetItemTexture` has
			// issued the load.
			StartCoroutine(GetItemTexture(mShowItems[i]));
		}
	}
	
	void PickOutItem(int pos)
	{
		if (mPanelState != 2)
			return;
		
		lock(Global.mInterClient.mMainCharacter.mItems){
			// Scans the first 50 entries of `mDepotItems` for the slot at `pos`, then refreshes it
			// from the item table or clears it if the item is gone. Only the first match is
			// updated.
			for(int i = 0; i < 50; i++){
				if(mDepotItems[i] != null && mDepotItems[i].Pos == pos){
					if(Global.mInterClient.mMainCharacter.mItems.ContainsKey(pos)){
						InterMsg.InterItem item = (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[pos];
						mDepotItems[i].TypeID = item.mTypeID;
						if(mDepotItems[i].Num != null)
						{
							mDepotItems[i].Num.text = item.mZipNum.ToString();
						}
						StartCoroutine(GetItemTexture(mDepotItems[i]));
					}
					else{
						mDepotItems[i].TypeID = 0;
						if(mDepotItems[i].Num != null)
						{
							mDepotItems[i].Num.text = string.Empty;
						}
						mDepotItems[i].StartLoading = false;
						mDepotItems[i].ItemEffect.atlas = null;
						mDepotItems[i].ItemTex.material = null;
						mDepotItems[i].ItemTex.mainTexture = null;
						mDepotItems[i].CheckEquipTag(null,null);
					}
					break;
				}
			}
		}
	}
	
	void FreshDepot()
	{
		if (mPanelState != 2)
			return;
		
		lock(Global.mInterClient.mMainCharacter.mItems){
			// Only slots that currently show an item are rechecked against the item table; empty
			// slots are left as they are.
			for(int i = 0; i < mDepotItems.Count; i++){
				if(mDepotItems[i] != null && mDepotItems[i].TypeID != 0){
					if(Global.mInterClient.mMainCharacter.mItems.ContainsKey(mDepotItems[i].Pos)){
						InterMsg.InterItem item = (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[mDepotItems[i].Pos];
						mDepotItems[i].TypeID = item.mTypeID;
						if(mDepotItems[i].Num != null)
						{
							mDepotItems[i].Num.text = item.mZipNum.ToString();
						}
						StartCoroutine(GetItemTexture(mDepotItems[i]));
					}
					else{
						mDepotItems[i].TypeID = 0;
						if(mDepotItems[i].Num != null)
						{
							mDepotItems[i].Num.text = string.Empty;
						}
						mDepotItems[i].StartLoading = false;
						mDepotItems[i].ItemEffect.atlas = null;
						mDepotItems[i].ItemTex.material = null;
						mDepotItems[i].ItemTex.mainTexture = null;
						mDepotItems[i].CheckEquipTag(null,null);
					}
				}
			}
		}
	}
	
	void CreatDepotItems()
	{
		if (mPanelState != 2)
			return;
		
		// Builds or refills all 50 slots of the current page; `mDepotItems` must already have 50
		// entries.
		for(int i = 0; i < 50; i++)
		{
			if(mDepotItems[i] == null){
				GameObject obj = GameObject.Instantiate(ItemPrefab) as GameObject;
				obj.transform.parent = DepotItemsTran;
				obj.transform.localScale = Vector3.one;
				float _x = 0;
				float _y = 0;
				// Ten columns of 111 units by rows of 121 units: for i = 23 this gives x = 333, y
				// = -242.
				_x = (i%10) * 111;
				_y = -(i/10) * 121;
				obj.transform.localPosition = new Vector3(_x,_y,0);
				mDepotItems[i] = obj.GetComponent<SevenDayItem>();
			}
			if (mDepotItems[i].ItemBG != null)
			{
				mDepotItems[i].ItemBG.gameObject.SetActive(true);
				mDepotItems[i].ItemBG.autoResizeBoxCollider = false;
				mDepotItems[i].ItemBG.GetComponent<BoxCollider>().size = new Vector3(150,150,0);
			}
			// The last slot (index 49) has its `Suo` object activated.
			if (mDepotItems[i].Suo != null && i == 49)
			{
				mDepotItems[i].Suo.SetActive(true);
			}
			if (mDepotItems[i].UpGradeCount != null)
			{
				mDepotItems[i].UpGradeCount.text = string.Empty;
			}
			if (mDepotItems[i].Tips != null)
			{
				mDepotItems[i].Tips.gameObject.SetActive(false);
			}
			// For example, slot 7 on the second page (CurDepot 3) maps to item position 3007.
			int tempPos = i + 1000*CurDepot;
			mDepotItems[i].Pos = tempPos;
			if(Global.mInterClient.mMainCharacter.mItems.ContainsKey(tempPos)){
				InterMsg.InterItem item = (InterMsg.InterItem)Global.mInterClient.mMainCharacter.mItems[tempPos];
				mDepotItems[i].TypeID = item.mTypeID;
				if(mDepotItems[i].Num != null)
				{
					mDepotItems[i].Num.text = item.mZipNum.ToString();
				}
				StartCoroutine(GetItemTexture(mDepotItems[i]));
			}
			else{
				mDepotItems[i].TypeID = 0;
				if(mDepotItems[i].Num != null)
				{
					mDepotItems[i].Num.text = string.Empty;
				}
				mDepotItems[i].StartLoading = false;
				mDepotItems[i].ItemEffect.atlas = null;
				mDepotItems[i].ItemTex.material = null;
				mDepotItems[i].ItemTex.mainTexture = null;
				mDepotItems[i].CheckEquipTag(null,null);
			}
			mDepotItems[i].init(gameObject, int.MaxValue);
			// Slot data is only initialised when the position holds an item.
			if (mDepotItems[i].TypeID != 0)
			{
				mDepotItems[i].Init(mDepotItems[i].TypeID);
			}
		}
		SelectedEffect.gameObject.SetActive(false);
		ReSetDragPanel();
	}
	
	void CreatResultItems()
	{
		// Index 0 of `mResultItems` is the single-draw slot and indices 1..10 hold a ten-draw, so
		// the list needs 11 entries. Any count other than 1 or 10 returns without showing
		// anything.
		switch (ResultItems.Count)
		{
			case 1:
				// Hides a previous ten-draw so that only slot 0 remains visible.
				for (int i = 1; i < 11; i++)
				{
					if (mResultItems[i] != null)
					{
						mResultItems[i].gameObject.SetActive(false);
					}
				}
				if(mResultItems[0] == null){
					GameObject strip = GameObject.Instantiate(ItemPrefab) as GameObject;
					strip.transform.parent = MyItemsTran;
					strip.transform.localScale = Vector3.one;
					strip.transform.localPosition = Vector3.zero;
					mResultItems[0] = strip.GetComponent<SevenDayItem>();
				}
				else{
					mResultItems[0].gameObject.SetActive(true);
				}
				if (mResultItems[0].ItemBG != null)
				{
					mResultItems[0].ItemBG.gameObject.SetActive(true);
				}
				if (mResultItems[0].UpGradeCount != null)
				{
					mResultItems[0].UpGradeCount.text = string.Empty;
				}
				if (mResultItems[0].Tips != null)
				{
					mResultItems[0].Tips.gameObject.SetActive(false);
				}
				mResultItems[0].TypeID = ResultItems[0];
				mResultItems[0].Pos = int.MaxValue;
				if (mResultItems[0].Num != null)
				{
					mResultItems[0].Num.text = "1";
				}
				StartCoroutine(GetItemTexture(mResultItems[0]));
				mResultItems[0].init(gameObject, int.MaxValue);
				mResultItems[0].Init(ResultItems[0]);
			break;
			case 10:
				if (mResultItems[0] != null)
				{
					mResultItems[0].gameObject.SetActive(false);
				}
				for (int i = 0; i < ResultItems.Count; i++)
				{
					// Reward i goes into slot i+1, keeping slot 0 for single draws.
					if(mResultItems[i+1] == null){
						GameObject strip = GameObject.Instantiate(ItemPrefab) as GameObject;
						strip.transform.parent = MyItemsTran;
						strip.transform.localScale = Vector3.one;
						strip.transform.localPosition = Vector3.zero;
						mResultItems[i+1] = strip.GetComponent<SevenDayItem>();
					}
					else{
						mResultItems[i+1].gameObject.SetActive(true);
					}
					if (mResultItems[i+1].ItemBG != null)
					{
						mResultItems[i+1].ItemBG.gameObject.SetActive(true);
					}
					if (mResultItems[i+1].UpGradeCount != null)
					{
						mResultItems[i+1].UpGradeCount.text = string.Empty;
					}
					if (mResultItems[i+1].Tips != null)
					{
						mResultItems[i+1].Tips.gameObject.SetActive(false);
					}
					mResultItems[i+1].TypeID = ResultItems[i];
					mResultItems[i+1].Pos = int.MaxValue;
					if (mResultItems[i+1].Num != null)
					{
						mResultItems[i+1].Num.text = "1";
					}
					StartCoroutine(GetItemTexture(mResultItems[i+1]));
					mResultItems[i+1].init(gameObject, int.MaxValue);
					mResultItems[i+1].Init(ResultItems[i]);
				}
			break;
			default:
				return;
		}
		// The grid lays out the active slots before the slide-in tweens read their positions.
		mGrid.Reposition();
		
		if (ResultItems.Count == 1)
		{
			// A single reward moves the whole row from x = 1289 to (9, 44) in 0.5 s, with
			// `LeftMoveEnd` as the completion callback.
			iTween.MoveTo(MyItemsTran.gameObject,iTween.Hash("position",new Vector3(9,44,0),"islocal",true,"time",0.5f,"EaseType",iTween.EaseType.easeOutBack,"oncomplete","LeftMoveEnd","oncompletetarget",gameObject));
		}
		else
		{
			// Ten rewards slide in one by one starting with slot 1.
			StartCoroutine(ShowAnim(1));
		}
	}
	
	/// <summary>
	/// Each call tweens slot `index` left by 1289 over 0.25 s and schedules the next slot 0.1 s
	/// later. Only slot 10 registers `LeftMoveEnd`, so the whole sequence ends when that last tween
	/// finishes.
	/// </summary>
	IEnumerator ShowAnim(int index, float wait = 0f)
	{
		yield return new WaitForSeconds(wait);
		// Slot 10 is the last; its tween alone carries the completion callback.
		if (index == 10)
		{
			iTween.MoveTo(mResultItems[index].gameObject,iTween.Hash("position",new Vector3(mResultItems[index].transform.localPosition.x-1289,mResultItems[index].transform.localPosition.y,mResultItems[index].transform.localPosition.z),"islocal",true,"time",0.25f,"EaseType",iTween.EaseType.easeOutBack,"oncomplete","LeftMoveEnd","oncompletetarget",gameObject));
		}
		else
		{
			iTween.MoveTo(mResultItems[index].gameObject,iTween.Hash("position",new Vector3(mResultItems[index].transform.localPosition.x-1289,mResultItems[index].transform.localPosition.y,mResultItems[index].transform.localPosition.z),"islocal",true,"time",0.25f,"EaseType",iTween.EaseType.easeOutBack,"oncompletetarget",gameObject));
			StartCoroutine(ShowAnim(index+1, 0.1f));
		}
	}
	
	void LeftMoveEnd()
	{
		iTween.Stop(MyItemsTran.gameObject);
		// An active slot 10 means a ten-draw, and the repeat button is then bound to
		// `TenMore_Click`. Otherwise an active slot 0 binds `OneMore_Click`. The price shown is
		// the plain base price, without the surcharge.
		if (mResultItems[10] != null && mResultItems[10].gameObject.activeSelf)
		{
			switch(mPanelState){
				case 0:				
					MoreCoast.text = EquipCoast10.ToString();
				break;
				case 1:
					MoreCoast.text = GemCoast10.ToString();
				break;
			}
			MoreButtonFont.text = "再抽[e1a800]10[-]次";
			MoreButton.functionName = "TenMore_Click";
			JieGuoDown.SetActive(true);
		}
		else if (mResultItems[0] != null && mResultItems[0].gameObject.activeSelf)
		{
			switch(mPanelState){
				case 0:
					MoreCoast.text = EquipCoast1.ToString();
				break;
				case 1:
					MoreCoast.text = GemCoast1.ToString();
				break;
			}
			MoreButtonFont.text = "再抽[e1a800]1[-]次";
			MoreButton.functionName = "OneMore_Click";
			JieGuoDown.SetActive(true);
		}
	}
	
	IEnumerator GetItemTexture(SevenDayItem Item, float waitCount = 0f){
		yield return new WaitForSeconds(waitCount);
		if(Item != null)
		{
			lock(Global.mInterClient.mItemDesp2)
			{
				// If the description is not cached yet, it is requested and the coroutine retries
				// every 0.5 s until it arrives. The retry is started while this lock is held.
				if (!Global.mInterClient.mItemDesp2.ContainsKey(Item.TypeID))
				{
					Global.mInterClient.GetItemDesp(Item.TypeID, string.Empty);
					StartCoroutine(GetItemTexture(Item,0.5f));
				}
				else
				{					
					Items.Add(Item);
					String IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[Item.TypeID].mIconID);
					Item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
					Item.ItemEffect.spriteName = string.Empty;
					Item.OpenEffect = true;
					Item.StartLoading = true;
					// The integer Random.Range excludes its upper bound, so the effect ID is 0 to
					// 3.
					Item.mEffectID = UnityEngine.Random.Range(0, 4);
					InterMsg.InterItemDef itemDef = Global.mInterClient.mItemDesp2[Item.TypeID];
					int quality = itemDef.mQuality;
					Item.EffectColor = EquipUtil.GetEffectColor(quality,ItemUtil.GetMainCharacterItem(Item.Pos));
					
					Item.CheckEquipTag(itemDef,null);
					// An empty colour from `EquipUtil` turns the quality effect off for this item.
					if (Item.EffectColor.Equals(string.Empty))
					{
						Item.OpenEffect = false;
					}
					// Icons are fetched as "data/i/<IconID>.png"; `LoadDone` applies them when the
					// data arrives, which may be after `StartLoading` is cleared.
					string fName = "data/i/"+IconID+".png";
					LoadParam lp = new LoadParam();
					lp.IconID = IconID;					
					lp.ItemTex = Item.ItemTex;
					Global.netload.LoadData(fName,LoadDone, lp);
					Item.StartLoading = false;
				}		
			}
		}
	}
	
	private void LoadDone(object retValue, object param)
	{		
		byte[] data = (byte[])retValue;
		LoadParam lp = (LoadParam)param;
		if(data != null){
			Texture2D tex = Global.byte2texture(data);
			if(tex != null)
			{
				// If a material for this icon already exists it is reused, and the newly decoded
				// texture is dropped. Otherwise a new material using `Item_Shader` is created and
				// cached.
				if(ItemMat.ContainsKey(lp.IconID))
				{
					lp.ItemTex.material = ItemMat[lp.IconID];
				}
				else
				{
					Material mat = new Material(Item_Shader);
					mat.mainTexture = tex;
					lp.ItemTex.material = mat;
					ItemMat[lp.IconID] = mat;
				}
				tex = null;
			}
			data = null;
		}
	}
	
	private int CheckNullPos()
	{
		int count = 0;
		lock(Global.mInterClient.mMainCharacter.mItems)
		{
			// Counts occupied positions on each page, 49 per page (indices 0..48, so index 49 is
			// never counted). The third page counts only when unlocked.
			for (int i = 2000; i < 2049; i++)
			{
				if(Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
				{
					count++;
				}
			}
			for (int i = 3000; i < 3049; i++)
			{
				if(Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
				{
					count++;
				}
			}
			if(isOpenDepot_Three)
			{
				for (int i = 4000; i < 4049; i++)
				{
					if(Global.mInterClient.mMainCharacter.mItems.ContainsKey(i))
					{
						count++;
					}
				}
			}
		}
		
		// Free slots are 49 per open page minus those occupied: two pages with 10 items give 98 -
		// 10 = 88. A ten-draw needs at least 10.
		if (isOpenDepot_Three)
		{
			return 147 - count;
		}
		else
		{
			return 98 - count;
		}
	}
	
	private void ReSetDragPanel()
	{
		// Resets the clipped depot panel and scrollbar to the top, so a page always opens
		// unscrolled.
		DepotItemsTran.localPosition = new Vector3(-65,-37,0);
		DepotItemsPanel.clipOffset = new Vector2(0,11);
		DepotItemsPanel.baseClipRegion = new Vector4(545,-125,1200,400);
		DepotItemsPanel.clipSoftness = new Vector2(11,11);
		mScrollBar.value = 0;
	}
	
	void SetHelpLabel()
	{
		// All three tabs share the same rules text; state 3 clears it.
		switch (mPanelState)
		{
			case 0:
			case 1:
			case 2:
				HelpDespLabel.text = "1、宝藏分为【装备】及【宝石】两种，消耗少量元宝就有机会获得极品装备或宝石。\n2、游戏中所有【角色装备】、【坐骑装备】、【元神装备】均可通过【抽取装备】获得。\n3、游戏中所有【宝石】均可通过【抽取宝石】获得。";
			break;
			case 3:
				HelpDespLabel.text = string.Empty;
			break;
		}
	}
	
	public void PlaySound()
	{
		Global.OpenCloseSound();
	}
}
