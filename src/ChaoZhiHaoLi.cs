/*
 * Shows a panel with a list of reward slots. Awake sends a "czhl" IconTalk request, and Init
 * parses a message into SevenDayItem slots laid out by mGrid. Each slot waits in the
 * GetItemTexture coroutine until its item description is in Global.mInterClient.mItemDesp2. Then
 * the first two slots also fill the left and right name and power labels and start a frame
 * animation and a bobbing tween. Icons are fetched through Global.netload, and LoadDone gives them
 * a Material cached per icon ID; LQ sends the stored BTMsg back on the same channel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AFEngine;


public class ChaoZhiHaoLi : MonoBehaviour {

	public GameObject ItemPrefab;
	public Transform Item;
	public UIGrid mGrid;
	public Shader Item_Shader;
    
	public UILabel LeftName;
	public UILabel RightName;
	public UILabel LeftZDL;
	public UILabel RightZDL;
    public UISprite SelectedEffect;
    /// <summary>
    /// Frame 1 to 4 of the selection marker sprite; Update wraps it from 4 back to 1 and builds the
    /// names "0001" to "0004".
    /// </summary>
    private int SelectedState = 1;
    public UITexture LeftSQ;
    public UITexture RightSJ;

    /// <summary>
    /// Each bobbing leg lasts 0.35 s and moves 10 local units, so a full up-and-down cycle of
    /// LeftSQ or RightSJ takes 0.7 s.
    /// </summary>
    private float MoveTime = 0.35f;
    private float MoveDistance = 10.0f;

    /// <summary>
    /// Materials keyed by icon ID, so slots that share an icon share one Material built from
    /// Item_Shader.
    /// </summary>
    private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();

    /// <summary>
    /// Slots whose description has arrived; GetItemTexture adds them.
    /// </summary>
    private List<SevenDayItem> Items = new List<SevenDayItem>();

	/// <summary>
	/// Frame textures keyed "&lt;innerID&gt;_&lt;frame&gt;". AddAnimTexture fills this table and
	/// Update reads from it.
	/// </summary>
	private Dictionary<string, Texture> AnimTexture = new Dictionary<string, Texture>(); 

    /// <summary>
    /// Seconds counted toward the next selection-marker frame; reset to 0 on each change.
    /// </summary>
    private float mTime; 
    private float Anim1Time;
    private float Anim2Time;

    /// <summary>
    /// Field 0 of the '#'-split Init message, kept so that LQ can send it back.
    /// </summary>
    private string BTMsg;

	private int Anim1State = 0;
	private int Anim2State = 0;
	/// <summary>
	/// LeftICONID and RightICONID hold the inner IDs of slots 0 and 1 and form the prefixes of the
	/// AnimTexture keys.
	/// </summary>
	private string LeftICONID;
	private string RightICONID = string.Empty;
    /// <summary>
    /// GetItemTexture sets these flags once slot 0 or slot 1 has its description; Update does not
    /// animate a side before then.
    /// </summary>
    private bool Anim1Start = false;
    private bool Anim2Start = false;
	private UIMsgReceive _UIMsgReceive;
    
	void Awake() {
		Global.mInterClient.IconTalk("czhl", string.Empty, "100");
	}

	void Start () {
		_UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
    }
	
	void Update () {
        #region 选中状态变化

        // The marker runs only after Init has assigned an atlas, and by then _UIMsgReceive has
        // been set.
        if (SelectedEffect.atlas != null)
        {
            // Dividing by timeScale undoes time scaling, so the marker cycles at the same
            // real-time rate when the game is slowed or sped up.
            mTime += Time.deltaTime / Time.timeScale;
            if (mTime >= _UIMsgReceive.SelectedEffectTime)
            {

                mTime = 0.0f;
                SelectedState++;
                if (SelectedState > 4)
                    SelectedState = 1;

                SelectedEffect.spriteName = "000" + SelectedState.ToString();
            }
        }

		#endregion

		#region 属性帧动画

			// The left animation shows a frame every 0.1 s over frames 0 to 5. Anim1State starts
			// at 0 and is incremented before the lookup, so the first frame shown is 1. For
			// LeftICONID "20021" the keys run "20021_1" to "20021_5", then "20021_0". A missing
			// key leaves the current texture in place, and scaled deltaTime is used here, unlike
			// the marker.
			if (Anim1Start) {
				Anim1Time+= Time.deltaTime;
				if (Anim1Time>= 0.1f) {
					Anim1Time =0.0f;
					Anim1State ++;
					if (Anim1State >5) {
						Anim1State = 0;
					}
					if (AnimTexture.ContainsKey(LeftICONID +"_" +Anim1State.ToString())) {
						Texture tempText = AnimTexture [LeftICONID +"_" +Anim1State.ToString ()];
						LeftSQ.mainTexture = tempText;
						LeftSQ.MakePixelPerfect ();
					}
				}
			}

			// The right animation shows a frame every 0.15 s over frames 0 to 3, with the same
			// lookup keyed by RightICONID.
			if (Anim2Start) {
				Anim2Time+= Time.deltaTime;
				if (Anim2Time>= 0.15f) {
					Anim2Time =0.0f;
					Anim2State ++;
					if (Anim2State >3) {
						Anim2State = 0;
					}
					if (AnimTexture.ContainsKey(RightICONID +"_" +Anim2State.ToString())) {
						Texture tempText = AnimTexture [RightICONID +"_" +Anim2State.ToString ()];
						RightSJ.mainTexture = tempText;
						RightSJ.MakePixelPerfect ();
					}
				}
			}

		#endregion
	}

	/// <summary>
	/// Clears the table first, so a second Init does not hit duplicate-key errors from Add. Three
	/// prefixes get six distinct frames each. 30010 and 35010 reuse one texture for all four
	/// frames, so their animation shows a still image while the tween keeps bobbing.
	/// </summary>
	void AddAnimTexture() {
		AnimTexture.Clear ();
		//属性
		AnimTexture.Add ("20020_0", Global.TextAssetToTexture ("SQSJ/20020_0"));
		AnimTexture.Add ("20020_1", Global.TextAssetToTexture ("SQSJ/20020_1"));
		AnimTexture.Add ("20020_2", Global.TextAssetToTexture ("SQSJ/20020_2"));
		AnimTexture.Add ("20020_3", Global.TextAssetToTexture ("SQSJ/20020_3"));
		AnimTexture.Add ("20020_4", Global.TextAssetToTexture ("SQSJ/20020_4"));
		AnimTexture.Add ("20020_5", Global.TextAssetToTexture ("SQSJ/20020_5"));
		AnimTexture.Add ("20021_0", Global.TextAssetToTexture ("SQSJ/20021_0"));
		AnimTexture.Add ("20021_1", Global.TextAssetToTexture ("SQSJ/20021_1"));
		AnimTexture.Add ("20021_2", Global.TextAssetToTexture ("SQSJ/20021_2"));
		AnimTexture.Add ("20021_3", Global.TextAssetToTexture ("SQSJ/20021_3"));
		AnimTexture.Add ("20021_4", Global.TextAssetToTexture ("SQSJ/20021_4"));
		AnimTexture.Add ("20021_5", Global.TextAssetToTexture ("SQSJ/20021_5"));
		AnimTexture.Add ("20022_0", Global.TextAssetToTexture ("SQSJ/20022_0"));
		AnimTexture.Add ("20022_1", Global.TextAssetToTexture ("SQSJ/20022_1"));
		AnimTexture.Add ("20022_2", Global.TextAssetToTexture ("SQSJ/20022_2"));
		AnimTexture.Add ("20022_3", Global.TextAssetToTexture ("SQSJ/20022_3"));
		AnimTexture.Add ("20022_4", Global.TextAssetToTexture ("SQSJ/20022_4"));
		AnimTexture.Add ("20022_5", Global.TextAssetToTexture ("SQSJ/20022_5"));
		//男
		Texture NanSQ = Global.TextAssetToTexture ("SQSJ/nan2");
		AnimTexture.Add ("30010_0", NanSQ);
		AnimTexture.Add ("30010_1", NanSQ);
		AnimTexture.Add ("30010_2", NanSQ);
		AnimTexture.Add ("30010_3", NanSQ);
		//女
		Texture NvSQ = Global.TextAssetToTexture ("SQSJ/nv2");
		AnimTexture.Add ("35010_0", NvSQ);
		AnimTexture.Add ("35010_1", NvSQ);
		AnimTexture.Add ("35010_2", NvSQ);
		AnimTexture.Add ("35010_3", NvSQ);
	}

	/// <summary>
	/// Moves LeftSQ up by MoveDistance from its current position and calls LeftMoveDown on
	/// completion. The two methods chain each other into a repeating bob that ends with iTween.Stop
	/// in OnDestroy.
	/// </summary>
	void LeftMoveUp(){
		iTween.MoveTo(LeftSQ.gameObject, iTween.Hash("position", new Vector3(LeftSQ.transform.localPosition.x, 
            LeftSQ.transform.localPosition.y + MoveDistance, LeftSQ.transform.localPosition.z), 
            "islocal", true, "time", MoveTime, "EaseType", iTween.EaseType.linear, "oncomplete", "LeftMoveDown", "oncompletetarget", gameObject));
	}
	/// <summary>
	/// RightSJ counterpart of LeftMoveUp, chained with RightMoveDown.
	/// </summary>
	void RightMoveUp(){
		iTween.MoveTo(RightSJ.gameObject, iTween.Hash("position", new Vector3(RightSJ.transform.localPosition.x, 
			RightSJ.transform.localPosition.y + MoveDistance, RightSJ.transform.localPosition.z), 
			"islocal", true, "time", MoveTime, "EaseType", iTween.EaseType.linear, "oncomplete", "RightMoveDown", "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Down leg of the left bob; it hands back to LeftMoveUp when done.
	/// </summary>
	void LeftMoveDown(){
		iTween.MoveTo(LeftSQ.gameObject, iTween.Hash("position", new Vector3(LeftSQ.transform.localPosition.x, 
            LeftSQ.transform.localPosition.y - MoveDistance, LeftSQ.transform.localPosition.z), 
            "islocal", true, "time", MoveTime, "EaseType", iTween.EaseType.linear, "oncomplete", "LeftMoveUp", "oncompletetarget", gameObject));
	}
	void RightMoveDown(){
		iTween.MoveTo(RightSJ.gameObject, iTween.Hash("position", new Vector3(RightSJ.transform.localPosition.x, 
			RightSJ.transform.localPosition.y - MoveDistance, RightSJ.transform.localPosition.z), 
			"islocal", true, "time", MoveTime, "EaseType", iTween.EaseType.linear, "oncomplete", "RightMoveUp", "oncompletetarget", gameObject));
	}

	//生成Item
	void Init(object msg){
        // _UIMsgReceive may still be null if Init runs before Start, so it is looked up again. The
        // message part before the first '?' is split on '#': field 0 becomes BTMsg and field 1 is
        // a '_'-separated item list. For example, "k#101x2_205x1?rest" gives BTMsg "k" and the
        // entries "101x2" and "205x1".
        if (_UIMsgReceive == null)
        {
            _UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        }
        // Assigning the atlas switches on the marker cycling in Update.
        SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;

		AddAnimTexture ();
		BTMsg = ((string)msg).Split('?')[0].Split('#')[0];
		string[] itemID = ((string)msg).Split('?')[0].Split('#')[1].Split('_');
		// The loop index i, not the number of slots created, goes to GetItemTexture, so an empty
		// entry still uses up its index. Only indexes 0 and 1 drive the left and right panels.
		for (int i = 0; i < itemID.Length; i++)
        {
            if (string.IsNullOrEmpty(itemID[i]))
				continue;

			GameObject Item1 = Instantiate(ItemPrefab) as GameObject;
            Item1.transform.parent = Item;
            Item1.transform.localScale = Vector3.one;
            Item1.transform.localPosition = Vector3.zero;
            SevenDayItem Items1 = Item1.GetComponent<SevenDayItem>();
            // An entry of the form "typeIDxcount" is split at 'x'. An entry without 'x' keeps
            // these defaults and gets TypeID 0 and count "1"; a failed TryParse also gives 0.
            string intstr = "0";
            string numstr = "1";
            if (itemID[i].Contains("x")){
                intstr = itemID[i].Split('x')[0];
                numstr = itemID[i].Split('x')[1];
            }
			int.TryParse (intstr,out Items1.TypeID);
            Items1.Num.text= numstr;
            Items1.init(this.gameObject, int.MaxValue);
            Items1.Init(Items1.TypeID);
            // Description and icon loading finish later, but the slots already exist, so the grid
            // is repositioned straight away.
            StartCoroutine(GetItemTexture(Items1,i));
		}
		mGrid.Reposition ();
	}

    /// <summary>
    /// Polls for the item description. If mItemDesp2 lacks TypeID, it calls GetItemDesp and
    /// restarts itself after 0.5 s, until the entry appears or the slot is destroyed (Item then
    /// compares equal to null). Once the entry is there, it records the slot, fills the side panel
    /// for index 0 or 1, sets up the item effect and requests the icon PNG.
    /// </summary>
    IEnumerator GetItemTexture(SevenDayItem Item,int index,float waitCount=0.0f)
    {                
        yield return new WaitForSeconds(waitCount);
        if (Item != null)
        {
			lock (Global.mInterClient.mItemDesp2)
			{
                if (!Global.mInterClient.mItemDesp2.ContainsKey(Item.TypeID))
                {
                    Global.mInterClient.GetItemDesp(Item.TypeID, string.Empty);
					StartCoroutine(GetItemTexture(Item,index,0.5f));
                }
                else
                {
                    Items.Add(Item);

                    string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[Item.TypeID].mIconID);

					// Index 0 feeds the left labels, the LeftSQ animation and the left bob; index
					// 1 feeds the right ones; other indexes skip this switch.
					switch (index) {
					case 0:
						LeftICONID = Global.mInterClient.mItemDesp2 [Item.TypeID].mInnerID.ToString ();
                        Anim1Start = true;
						LeftMoveUp ();
						// Qualities 1 to 5 each map to a fixed name colour, and any other value
						// gives white. For example, quality 3 gives RGB (1, 250/255, 0); the right
						// side uses the same table.
						switch(Global.mInterClient.mItemDesp2[Item.TypeID].mQuality){
						case 1:
							this.LeftName.color = new Color(0.00f, 177 / 255f, 1.00f);
							break;
						case 2:
							this.LeftName.color = new Color(241 / 255f, 0.00f, 1.00f);
							break;
						case 3:
							this.LeftName.color = new Color(1.00f, 250 / 255f, 0.00f);
							break;
						case 4:
							this.LeftName.color = new Color(1.00f, 132 / 255f, 0.00f);
							break;
						case 5:
							this.LeftName.color = new Color(1.00f,0.00f,0.00f);
							break;
						default:
							this.LeftName.color = Color.white;
							break;
						}
						LeftName.text = Global.mInterClient.mItemDesp2[Item.TypeID].mName;
						LeftZDL.text = Global.mInterClient.mItemDesp2[Item.TypeID].mComatEffectiveness.ToString ();
						break;
					case 1:
						RightICONID = Global.mInterClient.mItemDesp2 [Item.TypeID].mInnerID.ToString ();
                        Anim2Start = true;
						RightMoveUp ();
						switch(Global.mInterClient.mItemDesp2[Item.TypeID].mQuality){
						case 1:
							this.RightName.color = new Color(0.00f, 177 / 255f, 1.00f);
									break;
						case 2:
							this.RightName.color = new Color(241 / 255f, 0.00f, 1.00f);
									break;
						case 3:
							this.RightName.color = new Color(1.00f, 250 / 255f, 0.00f);
									break;
						case 4:
							this.RightName.color = new Color(1.00f, 132 / 255f, 0.00f);
									break;
						case 5:
							this.RightName.color = new Color(1.00f,0.00f,0.00f);
									break;
						default:
							this.RightName.color = Color.white;
									break;
						}
                        RightName.text = Global.mInterClient.mItemDesp2[Item.TypeID].mName;
						RightZDL.text = Global.mInterClient.mItemDesp2[Item.TypeID].mComatEffectiveness.ToString ();
						break;
					}
                    Item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                    Item.ItemEffect.spriteName = string.Empty;
                    Item.OpenEffect = true;
                    Item.StartLoading = true;
                    // Picks effect variant 0 to 3, since the int overload of Random.Range excludes
                    // 4.
                    Item.mEffectID = Random.Range(0, 4);
					int quality = Global.mInterClient.mItemDesp2 [Item.TypeID].mQuality;
					Item.EffectColor = EquipUtil.GetEffectColor (quality, ItemUtil.GetMainCharacterItem (Item.Pos));
                    // An empty colour from EquipUtil.GetEffectColor turns the effect off again.
                    if (Item.EffectColor.Equals(string.Empty))
                    {
                        Item.OpenEffect = false;
                    }
                    // IconID comes from ToolsID2String.tran of the description's icon ID. It forms
                    // the path data/i/<IconID>.png and is also the ItemMat key.
                    string path = "data/i/" + IconID + ".png";
                    LoadParam lp = new LoadParam();
                    lp.IconID = IconID;
                    lp.ItemTex = Item.ItemTex;
                    Global.netload.LoadData(path, LoadDone, lp);
                }
            }            
        }
    }
    /// <summary>
    /// Callback of Global.netload.LoadData. Null bytes or a texture that fails to decode leave the
    /// slot unchanged. If ItemMat already holds this icon, the cached material is reused and the
    /// newly decoded texture is not used.
    /// </summary>
    void LoadDone(object retValue, object param)
    {
        byte[] bytes = (byte[])retValue;
        LoadParam lp = (LoadParam)param;
        if (bytes != null)
        {
            Texture2D t = Global.byte2texture(bytes);
            if (t != null)
            {
                if (ItemMat.ContainsKey(lp.IconID))
                {
                    lp.ItemTex.material = ItemMat[lp.IconID];
                }
                else
                {
                    Material mat = new Material(Item_Shader);
                    mat.mainTexture = t;
                    lp.ItemTex.material = mat;
                    ItemMat[lp.IconID] = mat;
                }
                t = null;
            }
            bytes = null;
        }
	}
    /// <summary>
    /// Carries the icon ID and the target texture through LoadData's untyped param to LoadDone.
    /// </summary>
    private class LoadParam
    {
        public string IconID;
        public UITexture ItemTex;
	}
	   
	//领取
	public void LQ(){
		// Sends BTMsg, taken from the Init message, on the same "czhl" channel that Awake used
		// with "100".
		Global.mInterClient.IconTalk ("czhl", string.Empty, BTMsg);
	}

    void Selected_Click(GameObject obj)
    {
        // Opens the tip panel for the clicked slot's TypeID and points the panel's target at the
        // marker.
        SevenDayItem Item = obj.GetComponent<SevenDayItem>();
        _UIMsgReceive.itemTipPanel.Init(null, Item.TypeID, string.Empty,true,true);

        _UIMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;

        // Reparents the marker beside the clicked slot and copies its local scale and position, so
        // the marker sits over that slot.
        SelectedEffect.gameObject.transform.parent = obj.transform.parent;
        SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
        SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
        SelectedEffect.gameObject.SetActive(true);
    }

	void OnDestroy() {
		// Stops both bob chains, then unloads assets no longer referenced and forces a garbage
		// collection.
		iTween.Stop (LeftSQ.gameObject);
		iTween.Stop (RightSJ.gameObject);
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();
	}

    public void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
