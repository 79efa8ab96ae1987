/*
 * Shows one shop entry. Init stores the id, count, price and buy event, then resolves the item
 * definition: mount ids are copied into an item definition cached in mItemDesp2, and other ids are
 * fetched asynchronously through EquipUtil.GetDesp. Both paths end in SetData, which starts the
 * icon download, formats the count and finds quality by matching the name in mItemDesp2 to set the
 * name colour and an effect. Update spins the loading indicator, FixedUpdate steps the selection
 * sprite through four frames, OnClick opens the shared tip panel and OnBuyClick sends the stored
 * buy event.
 */
using UnityEngine;
using AFEngine;
using InterMsg;
using System.Text.RegularExpressions;

public class ShopItem : MonoBehaviour {
    public UILabel mName;

    /// <summary>
    /// Set from Init, then replaced in SetData by the resolved type id, which ShowItemTips passes
    /// on.
    /// </summary>
    int texID;
    public UITexture mTexture;

    int count;
    public UILabel mCount;

    string costType;
    public UISprite mCostType;

    int costCount;
    public UILabel mCostCount;
    public UIButton bayBotton;

    string mUrl = string.Empty;
    /// <summary>
    /// Holds the name with line breaks and tabs stripped; it is shown in mName and passed to the
    /// tip panel.
    /// </summary>
    string name = string.Empty;
    public GameObject mLoading;

    public UISprite mEffect;
    public UISprite mSpriteTag;

    public UISprite mSelect;
    public UISprite mButton;

    public GameObject BtnObj;

    float mLoadingTime = 0.0f;

    /// <summary>
    /// SetData clears this flag and re-shows the count label; while it is true, FixedUpdate and
    /// ShowItemTips do nothing.
    /// </summary>
    bool isEmpty = false;
    /// <summary>
    /// Looked up in both Start and SetData, because SetData can run before Start.
    /// </summary>
    private UIMsgReceive _uiMsgRec = null;
    void Start () {
        if (_uiMsgRec == null)
        {
            _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        }
    }

    void Update()
    {
        if (mLoading.activeSelf)
        {
            // Dividing by timeScale keeps the spin tied to real time. At 60 fps every frame passes
            // 0.01 s, so the indicator turns 8° per frame, about 480° per second.
            mLoadingTime += Time.deltaTime / Time.timeScale;
            if (mLoadingTime >= 0.01f)
            {
                mLoadingTime = 0.0f;
                mLoading.transform.Rotate(new Vector3(0, 0, -8));
            }
        }
    }

    InterItemDef itemDef;

    CostType Type;
    string EffectColor;
    string BuyEvent;
    /// <summary>
    /// The price and cost sprite are set right away, but the name, icon and quality may arrive
    /// later through the GetDesp callback.
    /// </summary>
    public void Init(int TexId, int count, int costCount, string buyEvent, CostType costType)
    {
        texID = TexId;
        this.count = count;
        BuyEvent = buyEvent;
        Type = costType;
        this.costCount = costCount;
        SetCostType(Type);
        SetCostCount();
        AutoSetData(texID, this.count);
    }

    public void SetButtonSprite(string param)
    {
        // int.Parse throws on text that is not numeric. A positive value shows BtnObj, and zero or
        // a negative value shows mButton instead.
        int number = int.Parse(param);
        if(number > 0){
            BtnObj.SetActive(true);
            mButton.gameObject.SetActive(false);
        }else{
            mButton.gameObject.SetActive(true);
            BtnObj.SetActive(false);
        }
    }

    float mTime = 0.0f;
    int ShinePicState = 1;
    void FixedUpdate()
    {
        if (isEmpty) return;

        mTime += Time.deltaTime / Time.timeScale;
        // The interval comes from the shared receiver. ShinePicState cycles 2, 3, 4, 1, which
        // gives sprite names "0002" to "0004" and then "0001". The atlas is assigned the first
        // time it is missing.
        if (mTime >= _uiMsgRec.SelectedEffectTime)
        {
            mTime = 0.0f;

            ShinePicState++;
            if (ShinePicState > 4)
            {
                ShinePicState = 1;
            }
            if (mSelect != null)
            {
                if (mSelect.atlas == null)
                {
                    mSelect.atlas = _uiMsgRec.SelectedEffect;
                }
                mSelect.spriteName = "000" + ShinePicState;
            }
        }
    }

    public void OnClick()
    {
        ShowItemTips();
    }
    /// <summary>
    /// 获取道具并设置图片，名字，数量
    /// </summary>
    public void AutoSetData(int typeID, int num)
    {
        string numStr = num.ToString();
        InterMountDef mountData = null;
        InterItemDef itemDef = new InterItemDef();
        // A mount is turned into an item definition and added to mItemDesp2, or replaces the entry
        // there, so that the quality search in SetData can find it by name.
        if (Global.mInterClient.mMountDesp.ContainsKey(typeID))
        {
            lock (Global.mInterClient.mMountDesp)
            {
                mountData = Global.mInterClient.mMountDesp[typeID];
                itemDef.mTypeID = mountData.mType_id;
                itemDef.mIconID = mountData.mCoin_id;
                itemDef.mNeedParam = mountData.mNeed_player_level;
                itemDef.mName = mountData.mName;
                itemDef.mComatEffectiveness = mountData.mAdd_comat_effectiveness;
                itemDef.mDC = mountData.mAdd_dc;
                itemDef.mDCMax = mountData.mAdd_dcmax;
                itemDef.mMC = mountData.mAdd_mc;
                itemDef.mMCMax = mountData.mAdd_mcmax;
                itemDef.mSC = mountData.mAdd_sc;
                itemDef.mSCMax = mountData.mAdd_sc_max;
                itemDef.mMaxHp = mountData.mAdd_hp;
                itemDef.mMaxMp = mountData.mAdd_mp;
                itemDef.mAC = mountData.mAdd_ac;
                itemDef.mACMax = mountData.mAdd_acmax;
                itemDef.mMAC = mountData.mAdd_mac;
                itemDef.mMACMax = mountData.mAdd_macmax;
                itemDef.mDesp = mountData.mDesp;
                lock (Global.mInterClient.mItemDesp2)
                {
                    if (Global.mInterClient.mItemDesp2.ContainsKey(itemDef.mTypeID))
                    {
                        Global.mInterClient.mItemDesp2[itemDef.mTypeID] = itemDef;
                    }
                    else
                    {
                        Global.mInterClient.mItemDesp2.Add(itemDef.mTypeID, itemDef);
                    }
                }

                // The mount icon path is built from the type id, while the GetDesp path uses
                // mIconID.
                string url = "data/i/" + ToolsID2String.tran(itemDef.mTypeID) + ".png";
                SetData(url, itemDef.mName, numStr, itemDef.mTypeID);
            }
        }
        else
        {
            // numStr goes through as the callback parameter and comes back in OnGetDespCallBack.
            EquipUtil.GetDesp(typeID, OnGetDespCallBack, numStr);
        }
    }

    void OnGetDespCallBack(InterItemDef itemDef, object param)
    {
        string numStr = (string)param;
        string url = "data/i/" + ToolsID2String.tran(itemDef.mIconID) + ".png";
        SetData(url, itemDef.mName, numStr, itemDef.mTypeID);
    }

    void SetData(string url, string name, string numberStr = "1", int typeID = 0)
    {
        if(isEmpty){
            isEmpty = false;
            mCount.gameObject.SetActive(true);
        }

        // Removes newlines, carriage returns and tabs so the label shows a single line.
        name = Regex.Replace(name, @"\n", string.Empty);
        name = Regex.Replace(name, @"\r", string.Empty);
        name = Regex.Replace(name, @"\t", string.Empty);
        this.name = name;
        texID = typeID;
        mUrl = url;
        mEffect.gameObject.SetActive(false);
        if (_uiMsgRec == null)
        {
            _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        }
        // A download starts only when no texture is set; an item that already has a texture keeps
        // it even if the url differs.
        if (mTexture.mainTexture == null)
        {
            mLoading.SetActive(true);
            Global.netload.LoadData(url, LoadTextureDone);
        }
        else
        {
            mLoading.SetActive(false);
        }

        SetCount(numberStr);

        int quality = 0;
        bool isSpecialItem = false;

        lock (Global.mInterClient.mItemDesp2) 
        {
            // Linear search by name where the first match wins. With no match, quality stays 0 and
            // the itemDef field keeps its previous value.
            foreach (InterItemDef item in Global.mInterClient.mItemDesp2.Values)
            {
                if (item.mName == name)
                {
                    quality = item.mQuality;
                    itemDef = item;
                    break;
                }
            }
        }

        // quality is used directly as an index into MountAndWing.colors.
        mName.color = MountAndWing.colors[quality];
        SetName();

        // An empty colour string means no effect; mEffect stays hidden because it was turned off
        // earlier in SetData.
        EffectColor = EquipUtil.GetEffectColor(quality);
        if (EffectColor.Equals(string.Empty) == false)
        {
            isSpecialItem = true;
        }

        if (isSpecialItem)
        {
            mEffect.gameObject.SetActive(true);
            mEffect.atlas = _uiMsgRec.Res_ItemEffect;
            EquipUtil.AddItemEffect(mEffect, EffectColor, null);
        }
    }

    void LoadTextureDone(object retVal, object param)
    {
        byte[] buffer = retVal as byte[];
        if (buffer != null)
        {
            // The result is ignored when a texture is already set; a null buffer or a failed
            // conversion leaves the loading indicator showing.
            if (mTexture.mainTexture == null)
            {
                Texture2D texture = Global.byte2texture(buffer);
                if (texture != null)
                {
                    mTexture.mainTexture = texture;
                    mTexture.MakePixelPerfect();
                    mLoading.SetActive(false);
                }
            }
        }
    }

    void SetName()
    {
        mName.text = name;
    }

    void SetCount(string num = "1")
    {
        if (mCount == null)
        {
            return;
        }
        // "0", text that is not numeric and values of zero or less all give an empty label;
        // positive values are shortened by Global.GetShortNum.
        if (num.Equals("0"))
        {
            mCount.text = string.Empty;
        }
        else
        {
            int numValue = 0;
            int.TryParse(num, out numValue);
            if (numValue > 0)
            {
                mCount.text = Global.GetShortNum(numValue);
            }
            else
            {
                mCount.text = string.Empty; 
            }
        }
    }

    void SetCostType(CostType type)
    {
        mCostType.spriteName = "jifenicon";
    }

    void SetCostCount()
    {
        this.mCostCount.text = costCount.ToString();
    }
    
    void ShowItemTips()
    {
        if(isEmpty) return;

        // Passes the resolved type id and cleaned name, then makes mSelect the tip target and
        // shows it.
        _uiMsgRec.itemTipPanel.Init(null, texID, name, true, true, -1);
        _uiMsgRec.itemTipPanel.mTargetTip = mSelect.gameObject;
        mSelect.gameObject.SetActive(true);
    }

    public void OnBuyClick()
    {
        // Sends the buy event string given to Init, under the "myshop" key.
        Global.mInterClient.IconTalk("myshop", string.Empty, BuyEvent);
    }
}
