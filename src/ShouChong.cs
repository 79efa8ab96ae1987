/*
 * Shows a three-tier reward panel. Init parses a server message into each tier's value label,
 * claim state and item icons, and stores one claim token per tier. LQ1 to LQ3 send a claim with
 * their tier's token, and SetState switches a tier to its claimed marker when a reply carrying
 * that token arrives. Item icons load asynchronously. When an item's description is not cached
 * yet, a coroutine polls every half second until it appears. Init must run before SetState or the
 * LQ handlers, because they index ButtonMsg.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
public class ShouChong : MonoBehaviour {
    public UITexture Nv;
    public GameObject ItemPrefab;
    public UIMsgReceive _UIMsgReceive;
    public List<UILabel> JiaZhi = new List<UILabel>();
    public List<GameObject> LQButton = new List<GameObject>();
    public List<GameObject> YiLingQu = new List<GameObject>();
    public List<UISprite> LQButtonBG = new List<UISprite>();
    public List<Transform> Item = new List<Transform>();
    public Shader Item_Shader;
    /// <summary>
    /// Receives every item whose description was found, whether in Init or in a later retry.
    /// </summary>
    List<SevenDayItem> Items = new List<SevenDayItem>();
    /// <summary>
    /// Materials keyed by icon ID, so items with the same icon share one material.
    /// </summary>
    Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
    /// <summary>
    /// Claim tokens in tier order; SetState and LQ1 to LQ3 read indices 0 to 2.
    /// </summary>
    List<string> ButtonMsg = new List<string>();
    /// <summary>
    /// Current highlight frame, cycling through 1 to 4.
    /// </summary>
    int SelectedState = 1;
    public UISprite SelectedEffect;
    private float mTime = 0f;
    public int mFromID = 0;
    /// <summary>
    /// Carries the target texture and icon ID through the asynchronous load to its callback.
    /// </summary>
    class LoadParam
    {
        public UITexture ItemTex;
        public string IconID;
    }
    void Awake()
    {
        // The highlight stays hidden until an item is clicked.
        SelectedEffect.gameObject.SetActive(false);
    }
    void Start()
    {
        Nv.mainTexture = Global.TextAssetToTexture("Women/nv_1");
        Nv.MakePixelPerfect();

        // All three tiers start with neither button nor claimed marker until Init assigns their
        // state.
        for (int i = 0; i < 3; i++)
        {
            LQButton[i].SetActive(false);
            YiLingQu[i].SetActive(false);
        }
    }
    void Update()
    {
        // The atlas is only set in Init, so the animation does not run before data arrives.
        if (SelectedEffect.atlas != null)
        {
            // Dividing by timeScale turns scaled time back into real time, so the frame rate of
            // the highlight ignores game speed changes.
            mTime += Time.deltaTime / Time.timeScale;
            if (mTime >= _UIMsgReceive.SelectedEffectTime)
            {
                mTime = 0.0f;

                // Frames run 1, 2, 3, 4, then back to 1, giving sprite names "0001" to "0004".
                SelectedState++;
                if (SelectedState > 4)
                    SelectedState = 1;
                SelectedEffect.spriteName = "000" + SelectedState;
            }
        }
    }
    public void Init(string msg)
    {
        SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;
        // Turns each bracketed item group into "#...#" for the regex. For example,
        // "x_100_tok_E_[a_5_2]" becomes "x_100_tok_E#a_5_2#". Stripping the group then leaves
        // "x_100_tok_E", so field 1 is the value "100", field 2 the token "tok" and field 3 the
        // state "E".
        msg = msg.Replace("_[", "#");
        msg = msg.Replace("]", "#");
        // Only text before the first '?' is parsed, with tiers separated by ':'; an empty tier
        // stops parsing.
        string[] abc = msg.Split('?')[0].Split(':');
        for (int i = 0; i < abc.Length; i++)
        {
            if (abc[i] == string.Empty)
                break;
            // The non-greedy match captures each #...# group separately, even when several sit
            // side by side.
            Regex r = new Regex(@"#(.*?)#");//匹配#
            MatchCollection mc = r.Matches(abc[i]);
            List<string> hh = new List<string>();
            if (mc.Count > 0)
            {
                foreach (Match s in mc)
                {
                    hh.Add(s.Value);
                    abc[i] = abc[i].Replace(s.Value, string.Empty);
                }
            }
            JiaZhi[i].text = abc[i].Split('_')[1];
            ButtonMsg.Add(abc[i].Split('_')[2]);
            // "D" shows a disabled button, "E" an enabled claim button, and any other state shows
            // the claimed marker.
            if (abc[i].Split('_')[3] == "D")
            {
                YiLingQu[i].SetActive(false);

                LQButton[i].GetComponent<Collider>().enabled = false;
                LQButton[i].SetActive(true);
                LQButtonBG[i].spriteName = "lingqu_b";
            }
            else if (abc[i].Split('_')[3] == "E")
            {
                YiLingQu[i].SetActive(false);
                LQButton[i].GetComponent<Collider>().enabled = true;
                LQButton[i].SetActive(true);
                LQButtonBG[i].spriteName = "lingqu_a";
            }
            else
            {
                LQButton[i].SetActive(false);
                YiLingQu[i].SetActive(true);
            }
            for (int j = 0; j < mc.Count; j++)
            {
                // After the '#' signs are removed, each group reads name_typeid_count; "a_5_2"
                // gives name "a", type 5 and count 2.
                hh[j] = hh[j].Replace("#", string.Empty);
                GameObject obj = (GameObject)(UnityEngine.Object.Instantiate(ItemPrefab));
                obj.transform.parent = Item[i].transform;
                obj.transform.localScale = Vector3.one;
                // Items in a tier are laid out left to right, 150 units apart, under that tier's
                // container.
                obj.transform.localPosition = new Vector3(j * 150f, 0, -1);

                SevenDayItem tmp = obj.GetComponent<SevenDayItem>();
                tmp.init(gameObject, int.MaxValue);
                tmp.name = hh[j].Split('_')[0];
                // A z of -3 places the count label in front of the item.
                tmp.Num.gameObject.transform.localPosition = new Vector3(
                    tmp.Num.gameObject.transform.localPosition.x, tmp.Num.gameObject.transform.localPosition.y, -3f);
                tmp.Num.text = hh[j].Split('_')[2];
                bool found = false;
                // The description dictionary is locked for the whole check-and-read.
                lock (Global.mInterClient.mItemDesp2)
                {
                    int ItemID = -1;
                    // If parsing fails, ItemID becomes 0 and is looked up as such.
                    int.TryParse(hh[j].Split('_')[1], out ItemID);
                    if (Global.mInterClient.mItemDesp2.ContainsKey(ItemID))
                    {
                        found = true;
                        tmp.TypeID = ItemID;
                        Items.Add(tmp);
                        string icon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[ItemID].mIconID);
                        tmp.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                        tmp.OpenEffect = true;
                        tmp.StartLoading = true;
                        // Range with int arguments excludes the maximum, so the effect ID is 0 to
                        // 3.
                        tmp.mEffectID = UnityEngine.Random.Range(0, 4);
                        int quality = Global.mInterClient.mItemDesp2[ItemID].mQuality;
                        tmp.EffectColor = EquipUtil.GetEffectColor(quality, ItemUtil.GetMainCharacterItem(tmp.Pos));
                        // An empty colour from GetEffectColor turns the effect off.
                        if (tmp.EffectColor.Equals(string.Empty))
                            tmp.OpenEffect = false;
                        string path = "data/i/" + icon + ".png";
                        LoadParam param = new LoadParam();
                        param.IconID = icon;
                        param.ItemTex = tmp.ItemTex;
                        Global.netload.LoadData(path, LoadDone, param);
                    }
                    if (!found)
                    {
                        // Asks for the missing description, then polls for it through the
                        // coroutine.
                        Global.mInterClient.GetItemDesp(ItemID, string.Empty);
                        Dictionary<string, object> nparam = new Dictionary<string, object>();
                        nparam.Add("typeid", ItemID);
                        nparam.Add("mItem", tmp);
                        this.StartCoroutine("UpdataInterDef", nparam);
                    }
                }
            }
        }
        // Hides the loading indicator once every tier has been parsed.
        _UIMsgReceive.JiaZai.SetActive(false);
    }
    /// <summary>
    /// Applies a downloaded icon; a null download or an undecodable image leaves the texture
    /// unchanged.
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
                // When a material for this icon already exists, it is reused and the texture just
                // decoded is not used.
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
    public void SetState(string msg)
    {
        // Compares the reply's text before '?' with each tier's token; a matching tier swaps its
        // button for the claimed marker at a fixed scale.
        if (msg.Split('?')[0] == ButtonMsg[0])
        {
            LQButton[0].SetActive(false);
            YiLingQu[0].transform.localScale = new Vector3(158f, 99f, 1f);
            YiLingQu[0].SetActive(true);
        }
        if (msg.Split('?')[0] == ButtonMsg[1])
        {
            LQButton[1].SetActive(false);
            YiLingQu[1].transform.localScale = new Vector3(158f, 99f, 1f);
            YiLingQu[1].SetActive(true);
        }
        if (msg.Split('?')[0] == ButtonMsg[2])
        {
            LQButton[2].SetActive(false);
            YiLingQu[2].transform.localScale = new Vector3(158f, 99f, 1f);
            YiLingQu[2].SetActive(true);
        }
    }
    /// <summary>
    /// Waits half a second before checking the description again.
    /// </summary>
    IEnumerator UpdataInterDef(object param)
    {
        yield return new WaitForSeconds(0.5f);
        RefreshItemDef(param);
    }
    /// <summary>
    /// Retries the description lookup from Init. When it is still missing, this reschedules itself
    /// without sending a new request, so polling continues until the description appears.
    /// </summary>
    void RefreshItemDef(object tmp)
    {
        Dictionary<string, object> nparam = (Dictionary<string, object>)tmp;
        int typeid = (int)nparam["typeid"];
        SevenDayItem mitem = (SevenDayItem)nparam["mItem"];
        bool found = false;
        lock (Global.mInterClient.mItemDesp2)
        {
            if (Global.mInterClient.mItemDesp2.ContainsKey(typeid))
            {
                found = true;
                mitem.TypeID = typeid;
                Items.Add(mitem);
                string icon = ToolsID2String.tran(Global.mInterClient.mItemDesp2[typeid].mIconID);
                mitem.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                mitem.OpenEffect = true;
                mitem.StartLoading = true;
                mitem.mEffectID = UnityEngine.Random.Range(0, 4);
                int quality = Global.mInterClient.mItemDesp2[typeid].mQuality;
                mitem.EffectColor = EquipUtil.GetEffectColor(quality, ItemUtil.GetMainCharacterItem(mitem.Pos));
                if (mitem.EffectColor.Equals(string.Empty))
                    mitem.OpenEffect = false;
                string path = "data/i/" + icon + ".png";
                LoadParam param = new LoadParam();
                param.IconID = icon;
                param.ItemTex = mitem.ItemTex;
                // LoadDone2 applies the icon the same way LoadDone does, sharing the same material
                // cache.
                Global.netload.LoadData(path, LoadDone2, param);
            }
            if (!found)
            {
                Dictionary<string, object> nparam2 = new Dictionary<string, object>();
                nparam2.Add("typeid", typeid);
                nparam2.Add("mItem", mitem);
                this.StartCoroutine("UpdataInterDef", nparam2);
            }
        }
    }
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
    /// Opens the money shop through the UI message router.
    /// </summary>
    void CZ()
    {
        PlaySound();
        InterSource.Msgparam msg = new InterSource.Msgparam();
        msg.msgType = InterSource.MsgCode.MoneyShopMsg;
        Global.mUIReceive.SendMessage("uiToui", msg);
    }
    void LQ1()
    {
        PlaySound();
        // Claims tier 1 using the token parsed for it.
        Global.mInterClient.IconTalk("sclb", string.Empty, ButtonMsg[0]);
    }
    void LQ2()
    {
        PlaySound();
        // Claims tier 2 using the token parsed for it.
        Global.mInterClient.IconTalk("sclb", string.Empty, ButtonMsg[1]);
    }
    void LQ3()
    {
        PlaySound();
        // Claims tier 3 using the token parsed for it.
        Global.mInterClient.IconTalk("sclb", string.Empty, ButtonMsg[2]);
    }
    /// <summary>
    /// Opens the tip for the clicked item's Pos and registers the highlight as the tip's target. It
    /// then moves the highlight into the item's container, 48 units times the item's scale to the
    /// right of the item.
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
    /// Every button handler calls this before acting.
    /// </summary>
    private void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
