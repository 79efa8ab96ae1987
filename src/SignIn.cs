/*
 * Runs a daily sign-in calendar. Awake sends IconTalk with "meiriqiandao" and "100", SetData
 * builds one tile per day from a reply string, and LingQu_Click sends the claim message stored for
 * the claimable day. Tiles are laid out eight per row; each gets its icon through GetItemTexture,
 * which polls the item-description table every half second and hands the download to LoadDone,
 * which shares one material per icon ID. ButtonState masks and checks the tile for a given day and
 * greys the button. Update animates SelectedEffect once SetData or Selected_Click has assigned its
 * atlas.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class SignIn : MonoBehaviour
{
    public Shader Item_Shader;
    public UIScrollBar mScrollBar;
    public Transform mItemsTran;
    public UILabel HelpDespLabel;
    public UISprite LQButtonBG;
    public UISprite HelpButton;
    public UISprite SelectedEffect;
    public GameObject ItemPrefab;
    public GameObject HelpPanel;

    private float mTime = 0;
    private int SelectedState = 1;
    private UIMsgReceive _UIMsgReceive;
    private string ButtonMSG = string.Empty;
    /// <summary>
    /// mAllItems holds the tiles built by SetData and is searched by ButtonState; Items receives
    /// tiles once their description is available.
    /// </summary>
    private List<SevenDayItem> mAllItems = new List<SevenDayItem>();
    private List<SevenDayItem> Items = new List<SevenDayItem>();
    private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();

    private void Awake()
    {
        Global.mInterClient.IconTalk("meiriqiandao", string.Empty, "100");
    }

    private void Start()
    {
        _UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        // The claim button starts greyed and unclickable until SetData finds a tile in state "k".
        LQButtonBG.spriteName = "huianniu";
        LQButtonBG.GetComponent<Collider>().enabled = false;
        mScrollBar.barSize = 0.17143f;
        mScrollBar.Karl_IsChange = true;
        SetHelpLabel();
    }

    private void Update()
    {
        if (SelectedEffect.atlas != null)
        {
            // Frame time is divided by timeScale, so the effect cycles in real seconds through
            // "0001" to "0004".
            this.mTime += Time.deltaTime / Time.timeScale;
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
    /// Reads only the part before the first '?'. Its '#' head gives Day from the second '_' field.
    /// Its tail holds ':'-separated tiles whose '_' fields are [0] day number, [2] type ID, [3]
    /// count, [4] claim message, [5] state letter and an optional [6] double flag.
    /// </summary>
    private void SetData(object mmsg)
    {
        string msg = (string)mmsg;
        int Day = 0;
        int.TryParse(msg.Split('?')[0].Split('#')[0].Split('_')[1], out Day);
        string[] items = msg.Split('?')[0].Split('#')[1].Split(':');

        mAllItems.Clear();
        for (int i = 0; i < items.Length; i++)
        {
            // An empty entry, such as one from a trailing ':', ends the whole method, so later
            // tiles and this pass's panel setup are skipped.
            if (string.IsNullOrEmpty(items[i]))
                return;
            GameObject go = Instantiate(ItemPrefab) as GameObject;
            go.name = i + "_" + items[i].Split('_')[2];
            go.transform.parent = mItemsTran;
            go.transform.localScale = Vector3.one;

            // Eight columns 126 apart and rows 110 apart; e.g. i = 10 gives column 2, row 1,
            // position (252, -110).
            float LocalX = (i % 8) * 126;
            float LocalY = -(i / 8) * 110;
            go.transform.localPosition = new Vector3(LocalX, LocalY, 0f);

            SevenDayItem Item = go.GetComponent<SevenDayItem>();
            Item.init(this.gameObject, int.MaxValue);
            if (Item.ItemBG != null)
            {
                Item.ItemBG.gameObject.SetActive(true);
                Item.ItemBG.autoResizeBoxCollider = false;
                Item.ItemBG.GetComponent<BoxCollider>().size = new Vector3(150f, 150f, 0f);
            }
            int typeId = 0;
            int.TryParse(items[i].Split('_')[2], out typeId);
            Item.TypeID = typeId;
            Item.Init(typeId);
            Item.Num.text = items[i].Split('_')[3];
            // mDay is the 1-based position, which ButtonState matches against the day it receives.
            Item.mDay = i + 1;
            Item.Day.text = "第" + (i + 1) + "天";

            int ItemDay = 0;
            int.TryParse(items[i].Split('_')[0], out ItemDay);
            // Days up to the current Day start masked and checked, and later days start clear; the
            // state letter below can override this.
            if (ItemDay > Day)
            {
                Item.ZheZhao.SetActive(false);
                Item.Gou.SetActive(false);
            }
            else
            {
                Item.ZheZhao.SetActive(true);
                Item.Gou.SetActive(true);
            }            
            switch (items[i].Split('_')[5])
            {
                // If several tiles are in state "k", the last one sets ButtonMSG and holds the
                // selection.
                case "k":
                    //Can LingQu
                    ButtonMSG = items[i].Split('_')[4];
                    LQButtonBG.spriteName = "lvanniu";
                    LQButtonBG.GetComponent<Collider>().enabled = true;
                    Item.ZheZhao.SetActive(false);
                    Item.Gou.SetActive(false);

                    SelectedEffect.gameObject.transform.parent = Item.transform.parent;
                    SelectedEffect.gameObject.transform.localScale = new Vector3(Item.transform.localScale.x, Item.transform.localScale.y, Item.transform.localScale.z);
                    SelectedEffect.gameObject.transform.localPosition = new Vector3(Item.transform.localPosition.x, Item.transform.localPosition.y, Item.transform.localPosition.z);
                    SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;
                    SelectedEffect.gameObject.SetActive(true);
                    // Rows 0–1 scroll to the top, row 2 to the middle and rows 3–4 to the bottom;
                    // e.g. i = 20 is row 2, giving 0.5. Rows beyond 4 leave the bar unchanged.
                    switch (i / 8)
                    {
                        case 0:
                        case 1:
                            mScrollBar.value = 0f;
                            break;
                        case 2:
                            mScrollBar.value = 0.5f;
                            break;
                        case 3:
                        case 4:
                            mScrollBar.value = 1f;
                            break;
                    }
                    break;
                case "w":
                    //Not LingQu
                    Item.Gou.SetActive(false);
                    break;
                case "y":
                    //Already LingQu
                    Item.Gou.SetActive(true);
                    break;
            }
            // Field 6 is optional; when absent, Double keeps its prefab state.
            if (items[i].Split('_').Length > 6)
            {
                if (items[i].Split('_')[6] == "1")
                    Item.Double.SetActive(true);
                else
                    Item.Double.SetActive(false);
            }
            mAllItems.Add(Item);
            StartCoroutine(GetItemTexture(Item));

            // Runs inside the loop, so the same clip region is reapplied for every tile built.
            mItemsTran.localPosition = new Vector3(-345f, -21, 0);
            UIPanel panel = mItemsTran.GetComponent<UIPanel>();
            panel.clipOffset = new Vector2(0, 11f);
            panel.baseClipRegion = new Vector4(443f, -85f, 1040f, 320f);
            panel.clipSoftness = new Vector2(11f, 11f);
            mItemsTran.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The day is the first '_' field before any '?'; a day with no matching tile changes nothing.
    /// A match hides the selection, greys the button, masks the tile and scales its check from 0 to
    /// 1 over 0.3 s.
    /// </summary>
    private void ButtonState(object mmsg)
    {
        string msg = (string)mmsg;
        int Day = 0;
        int.TryParse(msg.Split('?')[0].Split('_')[0], out Day);
        foreach (SevenDayItem Item in mAllItems)
        {
            if (Item.mDay == Day)
            {
                SelectedEffect.gameObject.SetActive(false);
                LQButtonBG.spriteName = "huianniu";
                LQButtonBG.GetComponent<Collider>().enabled = false;
                Item.ZheZhao.SetActive(true);
                Item.Gou.transform.localScale = Vector3.zero;
                Item.Gou.SetActive(true);
                iTween.ScaleTo(Item.Gou, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easeType", iTween.EaseType.linear, "islocal", true));
                break;
            }
        }
    }

    public void LingQu_Click()
    {
        // Empty until a state "k" tile has been seen, so a click before then sends nothing.
        if (!string.IsNullOrEmpty(ButtonMSG))
            Global.mInterClient.IconTalk("meiriqiandao", string.Empty, ButtonMSG);
    }

    public void HelpOrBack_Click()
    {
        // Shows HelpDespLabel's text, which SetHelpLabel fills in Start.
        Global.uiMsgReceive.HelpPanel.ShowHelp("签到规则", HelpDespLabel.text, 93, "Default", 792, 412);
    }

    private void Selected_Click(GameObject obj)
    {
        SevenDayItem Item = obj.GetComponent<SevenDayItem>();
        // TypeID 0 means no parsable item, so no tip opens. This also assigns the effect atlas,
        // which starts the Update animation.
        if (Item != null && Item.TypeID != 0)
        {
            _UIMsgReceive.itemTipPanel.Init(null, Item.TypeID);
            _UIMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;
            SelectedEffect.gameObject.transform.parent = obj.transform.parent;
            SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
            SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
            SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;
            SelectedEffect.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Retries every 0.5 s while the description for TypeID is missing, asking for it each time; a
    /// destroyed tile ends the chain. Once the description is found, the tile joins Items and its
    /// quality picks the effect colour (an empty colour turns the effect off). Then
    /// "data/i/&lt;IconID&gt;.png" is requested with LoadDone as the callback.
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
                    Items.Add(Item);
                    string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[Item.TypeID].mIconID);
                    Item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                    Item.ItemEffect.spriteName = string.Empty;
                    Item.OpenEffect = true;
                    Item.StartLoading = true;
                    // Integer Random.Range excludes 4, so the effect ID is 0 to 3.
                    Item.mEffectID = Random.Range(0, 4);
                    int Quality = Global.mInterClient.mItemDesp2[Item.TypeID].mQuality;
                    Item.EffectColor = EquipUtil.GetEffectColor(Quality, ItemUtil.GetMainCharacterItem(Item.Pos));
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
    /// Nothing changes on a null download or a failed decode. The first texture per icon ID becomes
    /// a cached material from Item_Shader; later tiles with that ID reuse it.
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

    private void SetHelpLabel()
    {
        HelpDespLabel.text = "1、依据累计签到的天数，可领取相应的签到奖励。\n2、VIP玩家可以领取到部分特定的双倍奖励。\n3、非VIP玩家的第二份奖励也可在当日内升级VIP后补领。\n4、每日签到奖励将在每天的 00:00 计算至隔天，前一天未领取的奖励不能被领取。";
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
