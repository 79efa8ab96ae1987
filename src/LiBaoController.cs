/*
 * Gift panel that asks for its contents by menu name in Requestor. It fills itself when a
 * MsgID_Recharge_UpgradeGift message arrives, and it listens for that message only while enabled.
 * RecieveMessage clears earlier slots, switches the background and layout by the message's type,
 * parses item entries into SevenDayItem slots and delays the grid layout. Each slot goes through
 * description polling, effect setup and icon loading with a per-icon material cache. LQ claims the
 * gift by type, first opening a URL in the one branch that loads it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AFEngine;

public class LiBaoController : CustomBehavior {
    public string mType = string.Empty;
    public Transform mLine;
    public Transform mLeftTop;
    public Transform mRightTop;
	public UIGrid mGrid;
    public Transform BGTran;
    public Transform Item;
    public Transform mButton;
    public UITexture TopBG;
    public UITexture DownBG;
    public Shader Item_Shader;
    public UISprite BaoShiLevel;
    public UISprite SelectedEffect;
	/// <summary>
	/// Marker frame 1 to 4, which Update cycles into the sprite names "0001" to "0004".
	/// </summary>
	private int SelectedState = 1;
	public GameObject ItemPrefab;

    private float mTime;

    /// <summary>
    /// Materials keyed by icon ID; ClearDate empties this cache for each new message.
    /// </summary>
    private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();

    private UIMsgReceive _UIMsgReceive;

    /// <summary>
    /// Gift type from the last message; LQ passes it to GetGift.
    /// </summary>
    private int type;

    private List<SevenDayItem> Items = new List<SevenDayItem>();

    /// <summary>
    /// Stays empty unless url.txt loads; LQ opens it only when it is not empty.
    /// </summary>
    private string wdjLiBaoURL = string.Empty;

    static Dictionary<string, int> sj;
    /// <summary>
    /// The listener is added in OnEnable and removed in OnDisable, so a message sent while the
    /// panel is inactive is not received.
    /// </summary>
    void OnEnable()
    {
        MsgDispatch.AddListener(MsgID.MsgID_Recharge_UpgradeGift, RecieveMessage);
    }
    void OnDisable()
    {
        MsgDispatch.RemoveListener(MsgID.MsgID_Recharge_UpgradeGift, RecieveMessage);
    }
    void Start()
    {
        _UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
    }
	// Update is called once per frame
    void Update()
    {
        
        #region 选中状态变化

        // Nothing cycles until RecieveMessage assigns an atlas. The timer is divided by timeScale,
        // so the marker runs at real-time pace.
        if (SelectedEffect.atlas != null)
        {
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

    }
    
    /// <summary>
    /// Maps the menu name to the IconTalk code that requests this gift's data, and unknown names
    /// send nothing. The url.txt branch first adjusts the layout and sends its request only after
    /// that file has been loaded.
    /// </summary>
    public override void Requestor(FullShieldWindowMsg menu)
    {
        mType = menu.menu;

        switch (mType)//活动功能类型
        {
            case "神翼大礼包"://神翼大礼包
                Global.mInterClient.IconTalk("sylb", string.Empty, "100");
                break;
            case "坐骑大礼包":
                Global.mInterClient.IconTalk("zqlb", string.Empty, "100");
                break;
            case "宝石大礼包":
                Global.mInterClient.IconTalk("bslb", string.Empty, "100");
                break;
            case "充值送神戒":
                Global.mInterClient.IconTalk("czssj", string.Empty, "100");
                break;
            case "豌豆荚礼包":
                InitPanelForWDJ();
                LoadWDJLiBaoURL();
                break;

        }
	}

	/// <summary>
	/// Loads url.txt with no param; LoadWDJLiBaoURLDone runs when the load finishes.
	/// </summary>
	void LoadWDJLiBaoURL() {
		string path = "data/wandoujia/url.txt";
        Global.netload.LoadData(path, LoadWDJLiBaoURLDone);
	}

    /// <summary>
    /// Decodes the file with the system default encoding. The "wdjlb" request is sent whether or
    /// not the file loaded, so a missing file only means LQ opens no URL.
    /// </summary>
    void LoadWDJLiBaoURLDone(object retValue, object param)
    {
        byte[] bytes = (byte[])retValue;
        if (bytes != null)
        {
            wdjLiBaoURL = System.Text.Encoding.Default.GetString(bytes);
        }

        Global.mInterClient.IconTalk("wdjlb", string.Empty, "100");
    }

    /// <summary>
    /// Hides the level sprite, swaps the top texture and passes fixed Y values to
    /// TransformUtil.SetY for the backgrounds, the line and the corner pieces.
    /// </summary>
    void InitPanelForWDJ()
    {
        BaoShiLevel.gameObject.SetActive(false);
        TopBG.mainTexture = Global.TextAssetToTexture("CommonTex/libao_wandoujia");
        TopBG.MakePixelPerfect();

        TransformUtil.SetY(TopBG.transform, 235);
        TransformUtil.SetY(DownBG.transform, 170);
        TransformUtil.SetY(mLine, 175);
        TransformUtil.SetY(mLeftTop, 171);
        TransformUtil.SetY(mRightTop, 172);
    }

     /// <summary>
     /// Resets state between messages: it empties the material cache and the slot list and destroys
     /// every child of Item except one named "Selected".
     /// </summary>
     void ClearDate()
    {
        ItemMat.Clear();
		
        Items.Clear();
        // Destroy is deferred to the end of the frame, so these children are still present right
        // after this loop.
        foreach (Transform item in Item.transform)
        {
            if (item.name != "Selected")
            Destroy(item.gameObject);
        }
    }

    /// <summary>
    /// Expects a Dictionary&lt;object, object&gt; with an int under "type" and a string under
    /// "itemname"; any other shape throws on the cast or the lookup.
    /// </summary>
    void RecieveMessage(object msg)
    {
		ClearDate();

        if (_UIMsgReceive == null)
        {
            _UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        }
        SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;

        Dictionary<object, object> data = msg as Dictionary<object, object>;

        type = (System.Int32)data["type"];
        // Types 7, 8, 9 and 3 choose the top texture, and 9 also shows the level sprite. Type 3
        // sets a 1026×594 background, hides DownBG and every BGTran child except "5_KUANG", and
        // moves the items and the button. Type 11 leaves the layout as it is; any other type hides
        // TopBG.
        switch (type)
        {
            case 7:
                this.BaoShiLevel.gameObject.SetActive(false);
                this.TopBG.mainTexture = Global.TextAssetToTexture("CommonTex/libao_shenyi");
                break;
            case 8:
                this.BaoShiLevel.gameObject.SetActive(false);
                this.TopBG.mainTexture = Global.TextAssetToTexture("CommonTex/libao_zuoqi");
                break;
            case 9:
                this.BaoShiLevel.gameObject.SetActive(true);
                this.BaoShiLevel.transform.localPosition = new Vector3(-10, 138,0);
                this.TopBG.mainTexture = Global.TextAssetToTexture("CommonTex/libao_baoshi");
                break;
            case 3:
                this.BaoShiLevel.gameObject.SetActive(false);
                this.TopBG.mainTexture = Global.TextAssetToTexture("CommonTex/libao_shenjie");
                this.TopBG.width = 1026;
                this.TopBG.height = 594;
                this.TopBG.transform.localPosition = Vector3.zero;
                this.DownBG.gameObject.SetActive(false);
                foreach (Transform item in BGTran)
                {
                    if (item.name != "5_KUANG")
                    {
                        item.gameObject.SetActive(false);
                    }
                }
                this.Item.localPosition = new Vector3(252, -115, 0);
                this.mButton.localPosition = new Vector3(430, -238, 0); 
                break;

                case 11:
                    break;

            default:
                this.BaoShiLevel.gameObject.SetActive(false);
                this.TopBG.gameObject.SetActive(false);
                break;
        }

        string par = (string)data["itemname"];
        string[] itemID;
        // After the first '#' comes a ','-separated item list, optionally followed by ':' and a
        // sprite name for BaoShiLevel. "a#101x2,205x1:3" gives the entries "101x2" and "205x1" and
        // the sprite "3". "a#101x2" gives one entry and keeps the current sprite.
        if (par.Split('#')[1].Contains(":"))//含有品质参数
        {
            itemID = par.Split('#')[1].Split(':')[0].Split(',');
            this.BaoShiLevel.spriteName = par.Split('#')[1].Split(':')[1];
            this.BaoShiLevel.MakePixelPerfect();
        }
        else
        {
            itemID = par.Split('#')[1].Split(',');
        }
        for (int i = 0; i < itemID.Length; i++)
        {
            if (string.IsNullOrEmpty(itemID[i]))
                continue;


            GameObject Item1 = Instantiate(ItemPrefab) as GameObject;
            Item1.transform.parent = this.Item;
            Item1.transform.localScale = Vector3.one;
            Item1.transform.localPosition = Vector3.zero;
            SevenDayItem Items1 = Item1.GetComponent<SevenDayItem>();
            Items1.init(this.gameObject, int.MaxValue);
            // Entries use the form "typeIDxcount". An entry without 'x' becomes TypeID 0 with
            // count "1".
            string intstr = "0";
            string numstr = "1";
            if (itemID[i].Contains("x"))
            {
                intstr = itemID[i].Split('x')[0];
                numstr = itemID[i].Split('x')[1];
            }
            int.TryParse(intstr, out Items1.TypeID);
            Items1.Init(Items1.TypeID);
            Items1.Num.text = numstr;
			
            StartCoroutine(GetItemTexture(Items1));
			
        }
        // Layout waits 0.05 s, so the children destroyed in ClearDate are gone and only the new
        // slots are arranged.
        Invoke("Reposition", 0.05F);
    }

	void Reposition() {
		mGrid.Reposition ();
	}
	
    /// <summary>
    /// Retries every 0.5 s until mItemDesp2 has the TypeID or the slot is destroyed. Then it
    /// records the slot, sets up its effect and requests data/i/&lt;IconID&gt;.png.
    /// </summary>
    IEnumerator GetItemTexture(SevenDayItem Item, float waitCount = 0.0f)
    {
        yield return new WaitForSeconds(waitCount);
        if (Item != null)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                if (!Global.mInterClient.mItemDesp2.ContainsKey(Item.TypeID))
                {
                    Global.mInterClient.GetItemDesp(Item.TypeID, string.Empty);
                    StartCoroutine(GetItemTexture(Item, 0.5f));
                }
                else
                {
                    Items.Add(Item);

                    string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[Item.TypeID].mIconID);

                    Item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                    Item.ItemEffect.spriteName = string.Empty;
                    Item.OpenEffect = true;
                    Item.StartLoading = true;
                    // Effect variant 0 to 3, since the int overload of Random.Range excludes 4. An
                    // empty colour from GetEffectColor then turns the effect off.
                    Item.mEffectID = Random.Range(0, 4);
                    int quality = Global.mInterClient.mItemDesp2 [Item.TypeID].mQuality;
                    Item.EffectColor = EquipUtil.GetEffectColor (quality, ItemUtil.GetMainCharacterItem (Item.Pos));
                    if (Item.EffectColor.Equals(string.Empty))
                    {
                        Item.OpenEffect = false;
                    }

                    string path = "data/i/" + IconID + ".png";
                    LoadParam lp = new LoadParam();
                    lp.IconID = IconID;
                    lp.ItemTex = Item.ItemTex;
                    Global.netload.LoadData(path, LoadDone, lp);
                }
            }
        }
    }
    private class LoadParam
    {
        public string IconID;
        public UITexture ItemTex;
		
    }
    /// <summary>
    /// Null or undecodable data leaves the slot unchanged. An icon already in ItemMat reuses that
    /// material, and the new texture is not used.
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
    public void LQ()
    {
        // The URL opens only for the matching menu and only if url.txt supplied text; the gift is
        // claimed by type in every case.
        if (mType.Equals("豌豆荚礼包") && !string.IsNullOrEmpty(wdjLiBaoURL)) {
            Application.OpenURL(wdjLiBaoURL);
        }
        Global.mInterClient.GetGift(type);
    }

    void Selected_Click(GameObject obj)
    {
        // Opens the tip panel for the clicked slot's TypeID and moves the marker onto the slot by
        // taking its parent, local scale and local position.
        SevenDayItem Item = obj.GetComponent<SevenDayItem>();
        _UIMsgReceive.itemTipPanel.Init(null, Item.TypeID, string.Empty,true,true);

        _UIMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;

        SelectedEffect.gameObject.transform.parent = obj.transform.parent;
        SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
        SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
        SelectedEffect.gameObject.SetActive(true);
    }
    public void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
