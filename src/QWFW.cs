/*
 * Drives a Unity gift-offer panel: on start it loads a character picture and a frame background,
 * and when a message arrives it reads a price label and a reward list, then spawns one centred
 * item slot per reward. Each reward name is looked up in the shared item-definition table. A name
 * that is not there yet triggers a definition request and a coroutine that checks again every half
 * second until the name appears. When a definition matches, the slot's icon is fetched over the
 * network and given a material that is cached per icon. Clicking a slot opens the tip panel and
 * moves a selection frame onto it; Update animates that frame through four sprites, and LQ claims
 * the gift for the message's type.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class QWFW : MonoBehaviour {
    public UITexture Nv;
    public UITexture BG;
    public GameObject ItemPrefab;
    public UIMsgReceive _UIMsgReceive;
    public Transform Item;
    public UILabel Money;
    /// <summary>
    /// Gift type from the message; it picks the banner sprites and is what LQ sends to GetGift, so
    /// it stays 0 until a message arrives.
    /// </summary>
    int type;
    /// <summary>
    /// Reward entries from after the '#', each either "name" or "namexcount".
    /// </summary>
    string[] mItems;
    List<SevenDayItem> Items = new List<SevenDayItem>();
    public int mFromID = -1;
    public Shader Item_Shader;
    /// <summary>
    /// Materials keyed by icon ID, so slots with the same icon share one material and only the
    /// first loaded texture for an icon is used.
    /// </summary>
    Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
    /// <summary>
    /// Current frame of the selection animation, cycling 1 to 4 to form sprite names "0001" to
    /// "0004".
    /// </summary>
    int SelectedState = 1;
    public UISprite Sprite2;
    public UISprite Sprite4;
    public UIAtlas mAtlas;
    public UISprite SelectedEffect;
    private float mTime = 0f;
    /// <summary>
    /// Carries the target texture and icon ID through the asynchronous load, whose callback only
    /// receives an object.
    /// </summary>
    class LoadParam
    {
        public UITexture ItemTex;
        public string IconID;
    }
    void Awake()
    {
        SelectedEffect.gameObject.SetActive(false);
    }
    void Start()
    {
        Nv.mainTexture = Global.TextAssetToTexture("Women/nv_3");
        Nv.MakePixelPerfect();
        if (config.SongShen)
        {
            // With SongShen both axes are fixed; otherwise only x moves and the prefab's y is
            // kept.
            Nv.transform.localPosition = new Vector3(-724f, -265f, 0f);
        }
        else
        {
            Nv.transform.localPosition = new Vector3(-635f, Nv.transform.localPosition.y, 0f);
        }
        BG.mainTexture = Global.TextAssetToTexture("HuoDongKuang/huodong_kuang");
        BG.MakePixelPerfect();
    }
    void Update()
    {
        // The animation stays idle until RecieveMessage assigns an atlas.
        if (SelectedEffect.atlas != null)
        {
            // Dividing by timeScale turns scaled time back into real seconds, e.g. deltaTime 0.01
            // at timeScale 0.5 adds 0.02.
            mTime += Time.deltaTime / Time.timeScale;
            if (mTime >= _UIMsgReceive.SelectedEffectTime)
            {
                mTime = 0.0f;
                
                SelectedState++;
                if (SelectedState > 4)
                    SelectedState = 1;
                SelectedEffect.spriteName = "000" + SelectedState;
            }
        }
    }
    public void RecieveMessage(object msg)
    {
        SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;
        // Expects "type" as an int and "itemname" as "price#entry,entry", e.g. "P#A,Bx2" gives
        // Money "P" and mItems {"A","Bx2"}.
        Dictionary<object, object> t = (Dictionary<object, object>)msg;
        type = (int)t["type"];
        Money.text = ((string)t["itemname"]).Split('#')[0];
        mItems = ((string)t["itemname"]).Split('#')[1].Split(',');
        Sprite4.atlas = Sprite2.atlas = mAtlas;
        // Only types 4 and 6 set banner sprites; any other type leaves the names the sprites
        // already had.
        switch(type)
        {
            case 4:
                Sprite2.spriteName = "shuangbeilaixi";
                Sprite2.gameObject.transform.localPosition = new Vector3(70f, 5f, 0f);
                Sprite4.spriteName = "zuihoujihui";
                break;
            case 6:
                Sprite2.spriteName =  "wuchaosuozhi";
                Sprite2.gameObject.transform.localPosition = new Vector3(26f, 20f, 0f);
                Sprite4.spriteName = "xianliangfashou";
                break;
        }
        Sprite2.MakePixelPerfect();
        Sprite4.MakePixelPerfect();
        // Slots sit 140 apart, centred on zero: for 3 items startX is -140, so x = -140, 0, 140.
        float startX = (mItems.Length - 1) * -70;
        for (int i = 0; i < mItems.Length; i++)
        {
            GameObject obj = (GameObject)(UnityEngine.Object.Instantiate(ItemPrefab));
            obj.transform.parent = Item.transform;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(startX + i * 140f, 0, 0);

            SevenDayItem tmp = obj.GetComponent<SevenDayItem>();
            tmp.init(gameObject, int.MaxValue);
            string name = string.Empty;
            string num = "1";

            name = mItems[i];
            // An entry "Bx2" splits into name "B" and count "2"; without an 'x' the count stays
            // "1".
            if (mItems[i].Contains("x"))
            {
                name = mItems[i].Split('x')[0];
                num = mItems[i].Split('x')[1];
            }
            tmp.Num.text = num;
            bool found = false;
            // The lock is held across the scan and the fallback request, so the shared table is
            // not read while another holder of this lock changes it.
            lock (Global.mInterClient.mItemDesp2)
            {
                foreach (InterMsg.InterItemDef def in Global.mInterClient.mItemDesp2.Values)
                {
                    // There is no break, so each definition with this name adds the slot to Items
                    // again and starts another icon load.
                    if (name == def.mName)
                    {
						found = true;
                        tmp.TypeID = def.mTypeID;
                        Items.Add(tmp);
                        string icon = ToolsID2String.tran(def.mIconID);
                        
                        tmp.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                        
                        tmp.OpenEffect = true;
                        tmp.StartLoading = true;
                        // Random.Range with ints excludes the upper bound, so the effect ID is 0
                        // to 3.
                        tmp.mEffectID = UnityEngine.Random.Range(0, 4);
                        tmp.EffectColor = EquipUtil.GetEffectColor(def.mQuality, ItemUtil.GetMainCharacterItem(tmp.Pos));
                        // An empty colour means this quality has no effect, so the effect is
                        // switched off.
                        if (tmp.EffectColor.Equals(string.Empty))
                            tmp.OpenEffect = false;
                        string path = "data/i/" + icon + ".png";
                        LoadParam param = new LoadParam();
                        param.IconID = icon;
                        param.ItemTex = tmp.ItemTex;
                        Global.netload.LoadData(path, LoadDone, param);
                    }
                }
                // The slot keeps its count but has no icon yet; the coroutine retries the lookup
                // with the same slot.
                if (!found)
                {
                    Global.mInterClient.GetItemDesp(0, name);
                    Dictionary<string, object> nparam = new Dictionary<string, object>();
                    nparam.Add("name", name);
                    nparam.Add("mItem", tmp);
                    this.StartCoroutine("UpdataInterDef", nparam);
                }
            }
        }
        // Hides the loading indicator once every slot has been created, even though icons may
        // still be loading.
        _UIMsgReceive.JiaZai.SetActive(false);
    }
    /// <summary>
    /// Turns the downloaded bytes into a texture. It reuses the cached material for this icon when
    /// there is one, so the new texture is dropped; otherwise it builds a material with Item_Shader
    /// and caches it.
    /// </summary>
    void LoadDone(object retValue, object param)
    {
        byte[] data = (byte[])retValue;
        LoadParam p = (LoadParam)param;
        if (data != null)
        {
            Texture2D tex = Global.byte2texture(data);
            if (tex != null)
            {
                if (ItemMat.ContainsKey(p.IconID))
                {
                    p.ItemTex.material = ItemMat[p.IconID];
                }
                else
                {
                    Material material = new Material(Item_Shader);
                    material.mainTexture = tex;
                    p.ItemTex.material = material;
                    ItemMat[p.IconID] = material;
                }
                tex = null;
            }
            data = null;
        }
    }
    /// <summary>
    /// Waits half a second so the definition request has time to fill the table before
    /// RefreshItemDef checks again.
    /// </summary>
    IEnumerator UpdataInterDef(object param)
    {
        yield return new WaitForSeconds(0.5f);
        RefreshItemDef(param);
    }
    /// <summary>
    /// Repeats RecieveMessage's slot setup for one deferred reward. If the name is still missing,
    /// it requests the definition again and schedules another check, so polling continues every 0.5
    /// s until the name appears.
    /// </summary>
    void RefreshItemDef(object tmp)
    {
        Dictionary<string, object> nparam = (Dictionary<string, object>)tmp;
        string name = (string)nparam["name"];
        SevenDayItem mitem = (SevenDayItem)nparam["mItem"];
        bool found = false;
        lock (Global.mInterClient.mItemDesp2)
        {
            foreach (InterMsg.InterItemDef def in Global.mInterClient.mItemDesp2.Values)
            {
                if (name == def.mName)
                {
                    found = true;
                    mitem.TypeID = def.mTypeID;
                    Items.Add(mitem);
                    string icon = ToolsID2String.tran(def.mIconID);
                    mitem.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                    mitem.OpenEffect = true;
                    mitem.StartLoading = true;
                    mitem.mEffectID = UnityEngine.Random.Range(0, 4);
                    mitem.EffectColor = EquipUtil.GetEffectColor(def.mQuality, ItemUtil.GetMainCharacterItem(mitem.Pos));
                    if (mitem.EffectColor.Equals(string.Empty))
                        mitem.OpenEffect = false;
                    string path = "data/i/" + icon + ".png";
                    LoadParam param = new LoadParam();
                    param.IconID = icon;
                    param.ItemTex = mitem.ItemTex;
                    // Uses LoadDone2, which handles the result exactly like LoadDone.
                    Global.netload.LoadData(path, LoadDone2, param);
                }
            }
            if (!found)
            {
                Global.mInterClient.GetItemDesp(0, name);
                Dictionary<string, object> nparam2 = new Dictionary<string, object>();
                nparam2.Add("name", name);
                nparam2.Add("mItem", mitem);
                this.StartCoroutine("UpdataInterDef", nparam2);
            }
        }
    }
    /// <summary>
    /// Same caching logic as LoadDone: the first texture per icon ID becomes the shared material.
    /// </summary>
    void LoadDone2(object retValue, object param)
    {
        byte[] data = (byte[])retValue;
        LoadParam p = (LoadParam)param;
        if (data != null)
        {
            Texture2D tex = Global.byte2texture(data);
            if (tex != null)
            {
                if (ItemMat.ContainsKey(p.IconID))
                {
                    p.ItemTex.material = ItemMat[p.IconID];
                }
                else
                {
                    Material material = new Material(Item_Shader);
                    material.mainTexture = tex;
                    p.ItemTex.material = material;
                    ItemMat[p.IconID] = material;
                }
                tex = null;
            }
            data = null;
        }
    }
    /// <summary>
    /// Plays the click sound, then claims the gift for the type from the last message.
    /// </summary>
    void LQ()
    {
        PlaySound();
        Global.mInterClient.GetGift(type);
    }
    /// <summary>
    /// Shows the tip for the clicked slot's Pos. The selection frame is moved under the slot's
    /// parent with the slot's scale and placed 48 units times that scale to the right of the slot,
    /// e.g. 48 at scale 1.
    /// </summary>
    void Item_Click(GameObject obj)
    {
        SevenDayItem item = obj.GetComponent<SevenDayItem>();
        _UIMsgReceive.itemTipPanel.Init(null, item.Pos, string.Empty, true, true);
        _UIMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;
        SelectedEffect.gameObject.transform.parent = obj.transform.parent;
        SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x,obj.transform.localScale.y,obj.transform.localScale.z);
        SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x + 48f * obj.transform.localScale.x, obj.transform.localPosition.y , obj.transform.localPosition.z);
        SelectedEffect.gameObject.SetActive(true);
    }
    /// <summary>
    /// Uses the shared open/close sound from Global.
    /// </summary>
    private void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
