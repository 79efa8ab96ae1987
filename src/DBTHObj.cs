/*
 * Fills one reward row from a '#'-separated message: up to four item icons, an amount label, a
 * button state and an optional count. It also drives the row's claim button and item selection.
 * SetData builds the item objects and starts one GetItemTexture coroutine per item. Each coroutine
 * polls the shared item-description table every half second until the entry exists, then requests
 * the icon file; LoadDone applies a material cached per icon ID. Update animates SelectedEffect
 * only after SetData has assigned its atlas, and LingQu sends the event and message strings that
 * SetData stored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DBTHObj : MonoBehaviour
{
    public UILabel leftZiLbl;
    public UILabel centerZiLbl;
    public UILabel rightZiLbl;
    public UILabel NumLabel;
    public UISprite LQButtonBG;
    public UISprite SelectedEffect;
    public Transform ItemTran;
    public GameObject ItemPrefab;
    public GameObject YLQ;
    public GameObject NumBG;
    public UIGrid mGrid;
    public Shader Item_Shader;

    /// <summary>
    /// ButtonMSG starts empty and ButtonEvent null until SetData copies them from the second '#'
    /// section; LingQu sends both unchanged.
    /// </summary>
    public string ButtonMSG = string.Empty;
    public string ButtonEvent;

    private float mTime = 0;
    /// <summary>
    /// SelectedState cycles 1 to 4 and picks the effect frame; mTime collects frame time between
    /// frame changes.
    /// </summary>
    private int SelectedState = 1;
    private UIMsgReceive _UIMsgReceive;
    /// <summary>
    /// One material per icon ID, so items sharing an icon share a material; nothing in this class
    /// removes entries.
    /// </summary>
    private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();

    private void Awake()
    {
        // Global.mUIReceive must already carry a UIMsgReceive; Update, SetData and the coroutines
        // all read from this reference.
        _UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        SelectedEffect.gameObject.SetActive(false);
    }

    private void Update()
    {
        // Stays idle until SetData assigns the atlas. Every SelectedEffectTime seconds the frame
        // advances 1→2→3→4→1, giving sprite names "0001" to "0004".
        if (SelectedEffect.atlas != null)
        {
            this.mTime += Time.deltaTime;
            if (mTime >= _UIMsgReceive.SelectedEffectTime)
            {
                mTime = 0;
                SelectedState++;
                if (SelectedState > 4)
                    SelectedState = 1;
                SelectedEffect.spriteName = "000" + SelectedState;
            }
        }
    }

    /// <summary>
    /// Expects "items#amount_event_msg_state[_count]", where items are '_'-separated "typeIdxcount"
    /// pairs. For example "1001x5_2002x3#500_ev_m_E_2" shows two items with counts 5 and 3, the
    /// amount 500, a "lvanniu" button and the count 2. A missing '#' or fewer than four fields
    /// after it throws IndexOutOfRangeException.
    /// </summary>
    public void SetData(string msg)
    {
        SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;
        
        leftZiLbl.transform.localPosition = new Vector3(-444f, 0f, 0f);
        leftZiLbl.text = "单笔";
        rightZiLbl.text = "元";

        // The amount must be an integer string or Convert.ToInt32 throws; amounts above 9999 sit 4
        // units lower (y 3 instead of 7).
        centerZiLbl.text = msg.Split('#')[1].Split('_')[0];
        int money = System.Convert.ToInt32(centerZiLbl.text);
        if (money > 9999)
            centerZiLbl.transform.localPosition = new Vector3(-360f, 3f, 0f);
        else
            centerZiLbl.transform.localPosition = new Vector3(-360f, 7f, 0f);

        rightZiLbl.transform.localPosition = new Vector3(-287.42f, 0f, 0f);

        ButtonEvent = msg.Split('#')[1].Split('_')[1];
        ButtonMSG = msg.Split('#')[1].Split('_')[2];
        // E shows the button with "lvanniu", D shows it with "huianniu", O hides the button and
        // shows YLQ, and any other letter hides both.
        switch (msg.Split('#')[1].Split('_')[3])
        {
            case "E":
                LQButtonBG.transform.parent.gameObject.SetActive(true);
                LQButtonBG.spriteName = "lvanniu";
                YLQ.SetActive(false);
                break;
            case "D":
                LQButtonBG.transform.parent.gameObject.SetActive(true);
                LQButtonBG.spriteName = "huianniu";
                YLQ.SetActive(false);
                break;
            case "O":
                LQButtonBG.transform.parent.gameObject.SetActive(false);
                YLQ.SetActive(true);
                break;
            default:
                LQButtonBG.transform.parent.gameObject.SetActive(false);
                YLQ.SetActive(false);
                break;
        }
        // The count field is optional; when absent, NumBG and NumLabel keep their previous state.
        // A non-numeric count parses as 0 and hides them.
        if (msg.Split('#')[1].Split('_').Length > 4)
        {
            int Num = 0;
            int.TryParse(msg.Split('#')[1].Split('_')[4], out Num);
            if (Num > 0)
            {
                NumBG.SetActive(true);
                NumLabel.text = Num.ToString();
            }
            else
            {
                NumBG.SetActive(false);
                NumLabel.text = string.Empty;
            }
        }
        ItemTran.localPosition = new Vector3(-128f, 0f, 0f);
        mGrid.cellWidth = 127f;
        string items = msg.Split('#')[0];
        // A lone item gains a trailing '_'; the split then gives the item plus an empty entry,
        // which the loop skips.
        if (!items.Contains("_"))
            items += "_";
        string[] itemlist = items.Split('_');
        for (int i = 0; i < itemlist.Length; i++)
        {
            // Only indexes 0–3 become objects, so a fifth item onward is ignored, and empty
            // entries from doubled separators are skipped. An entry without 'x' throws on
            // Split('x')[1].
            if (!string.IsNullOrEmpty(itemlist[i]) && i < 4)
            {
                GameObject go = Instantiate(ItemPrefab) as GameObject;   
                // The name is "index_typeId", e.g. "0_1001".
                go.name = i + "_" + itemlist[i].Split('x')[0];
                go.transform.parent = ItemTran;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;

                SevenDayItem Item = go.GetComponent<SevenDayItem>();
                Item.init(this.gameObject, int.MaxValue);
                int typeId = 0;
                // A non-numeric type ID leaves TypeID at 0, which Selected_Click ignores.
                int.TryParse(itemlist[i].Split('x')[0], out typeId);
                Item.TypeID = typeId;
                Item.Num.text = itemlist[i].Split('x')[1];
                StartCoroutine(GetItemTexture(Item));
            }
        }
        // Lays out the new children using the 127-unit cell width set above.
        mGrid.Reposition();
    }

	/// <summary>
	/// Waits waitCount seconds. If the description for TypeID is not cached, it asks for it and
	/// restarts itself after 0.5 s, repeating until the entry appears; a destroyed item ends the
	/// chain. Once the entry is present, it sets up the glow effect and requests
	/// "data/i/&lt;IconID&gt;.png" with LoadDone as the callback.
	/// </summary>
	private IEnumerator GetItemTexture(SevenDayItem Item, float waitCount = 0f)
	{
		yield return new WaitForSeconds(waitCount);
        if (Item != null)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                if (!Global.mInterClient.mItemDesp2.ContainsKey(Item.TypeID))
                {
                    Global.mInterClient.GetItemDesp(Item.TypeID);
                    StartCoroutine(GetItemTexture(Item, 0.5f));
                }
                else
                {
                    string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[Item.TypeID].mIconID);
                    Item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                    Item.ItemEffect.spriteName = string.Empty;
                    Item.OpenEffect = true;
                    Item.StartLoading = true;
                    // Random.Range with int bounds excludes the upper bound, so mEffectID is 0 to
                    // 3.
                    Item.mEffectID = Random.Range(0, 4);
                    int Quality = Global.mInterClient.mItemDesp2[Item.TypeID].mQuality;
                    Item.EffectColor = EquipUtil.GetEffectColor(Quality, ItemUtil.GetMainCharacterItem(Item.Pos));
                    // An empty colour for this quality turns the effect off.
                    if (Item.EffectColor.Equals(string.Empty))
                        Item.OpenEffect = false;
                    string UrlLink = "data/i/" + IconID + ".png";

                    LoadParam lp = new LoadParam();
                    lp.IconID = IconID;
                    lp.ItemTex = Item.ItemTex;
                    Global.netload.LoadData(UrlLink, LoadDone, lp);
                }
            }
        }
	}

    /// <summary>
    /// A null download or bytes that fail to decode leave the texture untouched. The first icon of
    /// a given ID creates a material from Item_Shader and caches it; later items with the same ID
    /// reuse that material.
    /// </summary>
    private void LoadDone(object retValue, object param)
    {
        byte[] result = (byte[])retValue;
        LoadParam lp = (LoadParam)param;

        if (result != null)
        {
            Texture2D texture = Global.byte2texture(result);
            if (texture != null)
            {
                if (ItemMat.ContainsKey(lp.IconID))
                {
                    lp.ItemTex.material = ItemMat[lp.IconID];
                }
                else
                {
                    Material mat = new Material(Item_Shader);
                    mat.mainTexture = texture;
                    lp.ItemTex.material = mat;
                    ItemMat[lp.IconID] = mat;
                }
                texture = null;
            }
            result = null;
        }        
    }

    /// <summary>
    /// TypeID 0 means no parsable item, so no tip opens. The effect is reparented to the clicked
    /// item's parent and given its scale and local position so that it overlays the item; the tip
    /// panel receives it as mTargetTip.
    /// </summary>
    private void Selected_Click(GameObject obj)
    {
        SevenDayItem Item = obj.GetComponent<SevenDayItem>();
        if (Item != null && Item.TypeID != 0)
        {
            _UIMsgReceive.itemTipPanel.Init(null, Item.TypeID);
            _UIMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;
            SelectedEffect.gameObject.transform.parent = obj.transform.parent;
            SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
            SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
            SelectedEffect.gameObject.SetActive(true);
        }
    }

    public void LingQu()
    {
        // Sends the strings stored by SetData; before SetData runs, ButtonEvent is null.
        Global.mInterClient.IconTalk(ButtonEvent, string.Empty, ButtonMSG);
    }

    /// <summary>
    /// Unlike SetData, this always shows the button and hides YLQ. A positive num gives "lvanniu"
    /// and shows the count; zero or less gives "huianniu" and hides it.
    /// </summary>
    public void RefreshButton(int num)
    {
        LQButtonBG.transform.parent.gameObject.SetActive(true);
        YLQ.SetActive(false);
        if (num > 0)
        {
            LQButtonBG.spriteName = "lvanniu";
            NumBG.SetActive(true);
            NumLabel.text = num.ToString();
        }
        else
        {
            LQButtonBG.spriteName = "huianniu";
            NumBG.SetActive(false);
            NumLabel.text = string.Empty;
        }
    }

    public void PlaySound()
    {
        Global.OpenCloseSound();
    }

    /// <summary>
    /// Carries the icon ID and the target texture through netload to LoadDone.
    /// </summary>
    private class LoadParam
    {
        public string IconID;
        public UITexture ItemTex;
    }
}
