/*
 * A Unity UI row that turns one message string into a reward entry: a text caption, a claim-button
 * state and up to four reward item icons. SetData reads the message according to mType, creates
 * SevenDayItem children and starts a GetItemTexture coroutine for each one. That coroutine polls
 * Global.mInterClient until the item's description is available, then asks Global.netload for the
 * icon bytes, and LoadDone turns those bytes into a per-icon cached material. Awake must run
 * before SetData, because SetData and every later method use _UIMsgReceive. Update animates the
 * selection highlight once SetData has given it an atlas, Selected_Click moves the highlight onto
 * a clicked item, and LingQu sends the button data that SetData stored.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AFEngine;
using InterMsg;

public class KaiFuDragObj : MonoBehaviour {
    public UILabel ColorLabel;
    public UILabel ZDLLabel;
    public UILabel WhiteLabel;
    public UISprite LQButtonBG;
    public UISprite SelectedEffect;
    public Transform ItemTran;
    public GameObject ItemPrefab;
    public GameObject YLQ;
    public UIGrid mGrid;
    public Shader Item_Shader;

    /// <summary>
    /// Chooses which branch of SetData runs; a value that matches no case leaves every caption
    /// label hidden, sets no button data and creates no items.
    /// </summary>
    public string mType;
    /// <summary>
    /// ButtonMSG and ButtonEvent are filled by SetData from the third and second '_' fields after
    /// the '#', and LingQu sends both; ButtonEvent stays null until SetData sets it.
    /// </summary>
    public string ButtonMSG = string.Empty;
    public string ButtonEvent;
    /// <summary>
    /// Current highlight frame, cycled 1 to 4 by Update and turned into the sprite names "0001" to
    /// "0004".
    /// </summary>
    private int SelectedState = 1;
    /// <summary>
    /// Receives each item once its description has arrived in GetItemTexture; the shown code only
    /// adds to it.
    /// </summary>
    private List<SevenDayItem> Items = new List<SevenDayItem>();
    /// <summary>
    /// Seconds since the highlight frame last changed.
    /// </summary>
    private float mTime = 0f;
    /// <summary>
    /// Maps icon ID to a material so rows that show the same icon share one material instead of
    /// creating one per load.
    /// </summary>
    private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
    
    public UILabel leftZiLbl;
    public UILabel centerZiLbl;
    public UILabel rightZiLbl;
    
    public UILabel zhanlidadaoLbl;
    public UILabel zhanliLbl;
    private UIMsgReceive _UIMsgReceive;
    void Awake()
    {
        // Global.mUIReceive must already exist when this component wakes, since every other method
        // reads _UIMsgReceive.
        _UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();

        // The highlight stays hidden until Selected_Click places it over an item.
        SelectedEffect.gameObject.SetActive(false);
    }

    void Update()
    {
        // The atlas is null until SetData assigns it, so the frame animation does not run before
        // data arrives.
        if (SelectedEffect.atlas != null)
        {
            mTime += Time.deltaTime;
            // Example: with SelectedEffectTime at 0.1, the frame moves on about every 0.1 s;
            // resetting mTime to 0 drops any overshoot past the threshold.
            if (mTime >= _UIMsgReceive.SelectedEffectTime)
            {
                mTime = 0f;
                SelectedState++;
                if (SelectedState > 4)
                {
                    SelectedState = 1;
                }
                SelectedEffect.spriteName = "000" + SelectedState.ToString();
            }
        }
    }

    /// <summary>
    /// Expects msg as "rewards#value_event_msg_state", where rewards are '_'-separated "id x count"
    /// entries such as "1001x5_1002x2#3_evt_abc_E". That example yields two items, caption value
    /// "3", ButtonEvent "evt", ButtonMSG "abc" and the "lvanniu" button. Fewer than four '_' fields
    /// after the '#', or a missing '#', throws IndexOutOfRangeException.
    /// </summary>
    public void SetData(string msg)
    {
        // Giving the highlight its atlas here is what lets Update begin animating it.
        SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;
        // Each branch starts from these hidden labels and default positions and then moves only
        // what its layout needs.
        leftZiLbl.gameObject.SetActive(false);
        rightZiLbl.gameObject.SetActive(false);
        centerZiLbl.gameObject.SetActive(false);
        leftZiLbl.transform.localPosition = new Vector3(-444, 0, 0);
        rightZiLbl.transform.localPosition = new Vector3(-310, 0, 0);
        centerZiLbl.transform.localPosition = new Vector3(-379, 0, 0);
        
        zhanlidadaoLbl.gameObject.SetActive(false);
        zhanliLbl.gameObject.SetActive(false);

        
        // Every branch repeats the same parse of value, event, message and state, and the same
        // reward loop; only the caption text and label positions differ.
        switch (mType)
        {
            case "zhanlipaiming_bj":
                leftZiLbl.gameObject.SetActive(true);
                rightZiLbl.gameObject.SetActive(true);
                centerZiLbl.gameObject.SetActive(true);
                leftZiLbl.text = "第";
                rightZiLbl.text = "名";
                // The first field after the '#' is shown between the two fixed words.
                centerZiLbl.text = msg.Split('#')[1].Split('_')[0];
                // Longer values are drawn lower: "12345" has 5 characters, so y is 3; "123" gets y
                // 7.
                if (centerZiLbl.text.Length > 4)
                {
                    centerZiLbl.transform.localPosition = new Vector3(-379, 3, 0);
                }
                else
                {
                    centerZiLbl.transform.localPosition = new Vector3(-379, 7, 0);
                }
                
                ButtonEvent = msg.Split('#')[1].Split('_')[1];
                ButtonMSG = msg.Split('#')[1].Split('_')[2];
                // The state letter picks the button look. "E" and "D" show the button with
                // different sprites, "O" hides the button and shows YLQ, and any other letter
                // hides both.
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
                // The item container and grid spacing are reset before the new children are added,
                // so Reposition lays them out 127 units apart.
                ItemTran.localPosition = new Vector3(-128, 0, 0);
                mGrid.cellWidth = 127;
                // The part before the '#' holds the reward list.
                string sss = msg.Split('#')[0];
                // A single reward with no '_' gets one appended. "1001x5" becomes "1001x5_" and
                // splits into ["1001x5", ""], and the empty entry is skipped below. An empty list
                // becomes ["", ""] and creates no items.
                if (!sss.Contains("_"))
                {
                    sss += "_";
                }
                string[] Reward = sss.Split('_');
                for (int i = 0; i < Reward.Length; i++)
                {
                    // Only indices 0 to 3 can create an item, and empty entries still use up an
                    // index. For example, "a__b" fills slots 0 and 3.
                    if (!string.IsNullOrEmpty(Reward[i]) && i < 4)
                    {
                        GameObject mItem = Instantiate(ItemPrefab) as GameObject;
                        // The item name joins its slot index and the raw id text, such as
                        // "0_1001".
                        mItem.name = i.ToString() + "_" + Reward[i].Split('x')[0];
                        mItem.transform.parent = ItemTran;
                        mItem.transform.localScale = Vector3.one;
                        mItem.transform.localPosition = Vector3.zero;
                        SevenDayItem sdi = mItem.GetComponent<SevenDayItem>();
                        sdi.init(gameObject);
                        int itemid = 0;
                        // A non-numeric id leaves itemid at 0, which Selected_Click then ignores.
                        int.TryParse(Reward[i].Split('x')[0], out itemid);
                        sdi.TypeID = itemid;
                        // The count is the text after the first 'x'; an entry with no 'x' throws
                        // IndexOutOfRangeException here, after the item has already been created
                        // and parented.
                        sdi.Num.text = Reward[i].Split('x')[1];
                        // Icons load asynchronously, so the items are positioned below before
                        // their textures arrive.
                        StartCoroutine(GetItemTexture(sdi));
                    }
                }
                // Lays out all children created above at the cellWidth set earlier.
                mGrid.Reposition();
                break;

            // This branch shows zhanliLbl instead of the three caption labels.
            case "zhanlitisheng_bj": //显示战斗力
                
                zhanlidadaoLbl.gameObject.SetActive(true);
                zhanliLbl.gameObject.SetActive(true);
                
                zhanliLbl.text = msg.Split('#')[1].Split('_')[0];
                ButtonEvent = msg.Split('#')[1].Split('_')[1];
                ButtonMSG = msg.Split('#')[1].Split('_')[2];
                // Values above 9999999 (eight or more digits) get y 3, others get y 7; non-numeric
                // text throws FormatException from Convert.ToInt32.
                if(System.Convert.ToInt32(zhanliLbl.text) > 9999999)
                {
                    zhanliLbl.transform.localPosition = new Vector3(-262.48f, 3, 0);
                }
                else
                {
                    zhanliLbl.transform.localPosition = new Vector3(-262.48f, 7, 0);
                }
                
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
                ItemTran.localPosition = new Vector3(-128, 0, 0);
                mGrid.cellWidth = 127;
                sss = msg.Split('#')[0];
                if (!sss.Contains("_"))
                {
                    sss += "_";
                }
                Reward = sss.Split('_');
                for (int i = 0; i < Reward.Length; i++)
                {
                    if (!string.IsNullOrEmpty(Reward[i]) && i < 4)
                    {
                        GameObject mItem = Instantiate(ItemPrefab) as GameObject;
                        mItem.name = i.ToString() + "_" + Reward[i].Split('x')[0];
                        mItem.transform.parent = ItemTran;
                        mItem.transform.localScale = Vector3.one;
                        mItem.transform.localPosition = Vector3.zero;
                        SevenDayItem sdi = mItem.GetComponent<SevenDayItem>();
                        sdi.init(gameObject);
                        int itemid = 0;
                        int.TryParse(Reward[i].Split('x')[0], out itemid);
                        sdi.TypeID = itemid;
                        sdi.Num.text = Reward[i].Split('x')[1];
                        StartCoroutine(GetItemTexture(sdi));
                    }
                }
                mGrid.Reposition();
                break;
            // This branch keeps the default x of -379 for the centre label and only sets its y to
            // 7, then shifts the right label to -325.
            case "chipang_bj":
                leftZiLbl.gameObject.SetActive(true);
                rightZiLbl.gameObject.SetActive(true);
                centerZiLbl.gameObject.SetActive(true);
                leftZiLbl.text = "升到";
                rightZiLbl.text = "阶";
                centerZiLbl.text = msg.Split('#')[1].Split('_')[0];
                
                ButtonEvent = msg.Split('#')[1].Split('_')[1];
                ButtonMSG = msg.Split('#')[1].Split('_')[2];
                Vector3 centerPos = centerZiLbl.transform.localPosition;
                centerPos.y = 7;
                centerZiLbl.transform.localPosition = centerPos;
                rightZiLbl.transform.localPosition = new Vector3(-325, 0, 0);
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
                
                ItemTran.localPosition = new Vector3(-128, 0, 0);
                mGrid.cellWidth = 127;
                sss = msg.Split('#')[0];
                if (!sss.Contains("_"))
                {
                    sss += "_";
                }
                Reward = sss.Split('_');
                for (int i = 0; i < Reward.Length; i++)
                {
                    if (!string.IsNullOrEmpty(Reward[i]) && i < 4)
                    {
                        GameObject mItem = Instantiate(ItemPrefab) as GameObject;
                        mItem.name = i.ToString() + "_" + Reward[i].Split('x')[0];
                        mItem.transform.parent = ItemTran;
                        mItem.transform.localScale = Vector3.one;
                        mItem.transform.localPosition = Vector3.zero;
                        SevenDayItem sdi = mItem.GetComponent<SevenDayItem>();
                        sdi.init(gameObject);
                        int itemid = 0;
                        int.TryParse(Reward[i].Split('x')[0], out itemid);
                        sdi.TypeID = itemid;
                        sdi.Num.text = Reward[i].Split('x')[1];
                        StartCoroutine(GetItemTexture(sdi));
                    }
                }
                mGrid.Reposition();
                break;
            case "meirileichong_bj":
                leftZiLbl.gameObject.SetActive(true);
                rightZiLbl.gameObject.SetActive(true);
                centerZiLbl.gameObject.SetActive(true);
                leftZiLbl.text = "累计";
                rightZiLbl.text = "元";
                centerZiLbl.text = msg.Split('#')[1].Split('_')[0];
                
                // Amounts above 9999 (five or more digits) are drawn at y 3; for example, 20000
                // gives y 3 and 648 gives y 7. Non-numeric text throws FormatException.
                int len6 = System.Convert.ToInt32(centerZiLbl.text);
                if (len6 > 9999)
                {
                    centerZiLbl.transform.localPosition = new Vector3(-360, 3, 0);
                }
                else
                {
                    centerZiLbl.transform.localPosition = new Vector3(-360, 7, 0);
                }
                
                rightZiLbl.transform.localPosition = new Vector3(-287.42f, 0, 0);
                ButtonEvent = msg.Split('#')[1].Split('_')[1];
                ButtonMSG = msg.Split('#')[1].Split('_')[2];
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

                ItemTran.localPosition = new Vector3(-128, 0, 0);
                mGrid.cellWidth = 127;
                sss = msg.Split('#')[0];
                if (!sss.Contains("_"))
                {
                    sss += "_";
                }
                Reward = sss.Split('_');
                for (int i = 0; i < Reward.Length; i++)
                {
                    if (!string.IsNullOrEmpty(Reward[i]) && i < 4)
                    {
                        GameObject mItem = Instantiate(ItemPrefab) as GameObject;
                        mItem.name = i.ToString() + "_" + Reward[i].Split('x')[0];
                        mItem.transform.parent = ItemTran;
                        mItem.transform.localScale = Vector3.one;
                        mItem.transform.localPosition = Vector3.zero;
                        SevenDayItem sdi = mItem.GetComponent<SevenDayItem>();
                        sdi.init(gameObject);
                        int itemid = 0;
                        int.TryParse(Reward[i].Split('x')[0], out itemid);
                        sdi.TypeID = itemid;
                        sdi.Num.text = Reward[i].Split('x')[1];
                        StartCoroutine(GetItemTexture(sdi));
                    }
                }
                mGrid.Reposition();
                break;
            case "leijichongzhi_bj":
                leftZiLbl.gameObject.SetActive(true);
                rightZiLbl.gameObject.SetActive(true);
                centerZiLbl.gameObject.SetActive(true);
                // These positions widen the layout for the longer left caption; the right label is
                // moved again below, and that later position is the one kept.
                leftZiLbl.transform.localPosition = new Vector3(-424, 0, 0);
                rightZiLbl.transform.localPosition = new Vector3(-253, 0, 0);
                centerZiLbl.transform.localPosition = new Vector3(-316, 0, 0);

                leftZiLbl.text = "累计充值";
                rightZiLbl.text = "元";
                centerZiLbl.text = msg.Split('#')[1].Split('_')[0];
                // The same rule as above: a total above 9999 moves the value label to y 3.
                int leijishuliang = System.Convert.ToInt32(centerZiLbl.text);
                rightZiLbl.transform.localPosition = new Vector3(-246.2F, 0, 0);
                if (leijishuliang > 9999)
                {
                    centerZiLbl.transform.localPosition = new Vector3(-316, 3, 0);
                }
                else
                {
                    centerZiLbl.transform.localPosition = new Vector3(-316, 7, 0);
                }

                ButtonEvent = msg.Split('#')[1].Split('_')[1];
                ButtonMSG = msg.Split('#')[1].Split('_')[2];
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

                ItemTran.localPosition = new Vector3(-128, 0, 0);
                mGrid.cellWidth = 127;
                sss = msg.Split('#')[0];
                if (!sss.Contains("_"))
                {
                    sss += "_";
                }
                Reward = sss.Split('_');
                for (int i = 0; i < Reward.Length; i++)
                {
                    if (!string.IsNullOrEmpty(Reward[i]) && i < 4)
                    {
                        GameObject mItem = Instantiate(ItemPrefab) as GameObject;
                        mItem.name = i.ToString() + "_" + Reward[i].Split('x')[0];
                        mItem.transform.parent = ItemTran;
                        mItem.transform.localScale = Vector3.one;
                        mItem.transform.localPosition = Vector3.zero;
                        SevenDayItem sdi = mItem.GetComponent<SevenDayItem>();
                        sdi.init(gameObject);
                        int itemid = 0;
                        int.TryParse(Reward[i].Split('x')[0], out itemid);
                        sdi.TypeID = itemid;
                        sdi.Num.text = Reward[i].Split('x')[1];
                        StartCoroutine(GetItemTexture(sdi));
                    }
                }
                mGrid.Reposition();
                break;
            // This branch sets the left caption from the day count instead of using fixed text.
            case "lianxuchongzhi_bj":
                leftZiLbl.gameObject.SetActive(true);
                rightZiLbl.gameObject.SetActive(true);
                centerZiLbl.gameObject.SetActive(true);
                leftZiLbl.transform.localPosition = new Vector3(-424, 0, 0);
                rightZiLbl.transform.localPosition = new Vector3(-253, 0, 0);
                centerZiLbl.transform.localPosition = new Vector3(-316, 0, 0);
                rightZiLbl.text = "天";
                centerZiLbl.text = msg.Split('#')[1].Split('_')[0];
                int lixuCount = System.Convert.ToInt32(centerZiLbl.text);
                // Widening leftZiLbl to 160 makes room for the longer caption used when the count
                // is above 1.
                leftZiLbl.width = 160;
                // A count above 1, such as 3, uses the long caption and positions the labels for
                // it; a count of 1 or less uses the short caption and a tighter layout.
                if (lixuCount > 1)
                {
                    leftZiLbl.text = "连续充值满";
                    leftZiLbl.transform.localPosition = new Vector3(-398.8f, 0, 0);
                    rightZiLbl.transform.localPosition = new Vector3(-275.7f, 0, 0);
                    centerZiLbl.transform.localPosition = new Vector3(-309.5f, 7, 0);
                }
                else
                {
                    leftZiLbl.text = "充值";
                    leftZiLbl.transform.localPosition = new Vector3(-400, 0, 0);
                    rightZiLbl.transform.localPosition = new Vector3(-317.30f, 0, 0);
                    centerZiLbl.transform.localPosition = new Vector3(-354.5f, 7, 0);
                }
                
                ButtonEvent = msg.Split('#')[1].Split('_')[1];
                ButtonMSG = msg.Split('#')[1].Split('_')[2];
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
                ItemTran.localPosition = new Vector3(-128, 0, 0);
                mGrid.cellWidth = 127;
                sss = msg.Split('#')[0];

                if (!sss.Contains("_"))
                {
                    sss += "_";
                }
                Reward = sss.Split('_');
                for (int i = 0; i < Reward.Length; i++)
                {
                    if (!string.IsNullOrEmpty(Reward[i]) && i < 4)
                    {
                        GameObject mItem = Instantiate(ItemPrefab) as GameObject;
                        mItem.name = i.ToString() + "_" + Reward[i].Split('x')[0];
                        mItem.transform.parent = ItemTran;
                        mItem.transform.localScale = Vector3.one;
                        mItem.transform.localPosition = Vector3.zero;
                        SevenDayItem sdi = mItem.GetComponent<SevenDayItem>();
                        sdi.init(gameObject);
                        int itemid = 0;
                        int.TryParse(Reward[i].Split('x')[0], out itemid);
                        sdi.TypeID = itemid;
                        sdi.Num.text = Reward[i].Split('x')[1];
                        StartCoroutine(GetItemTexture(sdi));
                    }
                }
                mGrid.Reposition();
                break;
        }
    }

    /// <summary>
    /// If the item's description is not yet cached in mItemDesp2, this requests it and starts a new
    /// copy of itself after 0.5 s, repeating until the entry appears. The first call passes no
    /// delay, so WaitForSeconds(0) only defers to a later frame.
    /// </summary>
    IEnumerator GetItemTexture(SevenDayItem Item, float waitCount = 0.0f)
    {
        yield return new WaitForSeconds(waitCount);
        // Unity's null check is also true for a destroyed item, so polling stops once the item
        // object is gone.
        if(Item != null)
        {
            // The description dictionary is shared with the network client, so the lookup and the
            // read happen under its lock.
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
                    // The icon file name comes from the description's mIconID, converted by
                    // ToolsID2String.
                    string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[Item.TypeID].mIconID);
                    Item.ItemEffect.atlas = _UIMsgReceive.Res_ItemEffect;
                    Item.ItemEffect.spriteName = string.Empty;
                    Item.OpenEffect = true;
                    Item.StartLoading = true;
                    // Random.Range with int bounds excludes the maximum, so the effect ID is 0, 1,
                    // 2 or 3.
                    Item.mEffectID = UnityEngine.Random.Range(0, 4);
                    int quality = Global.mInterClient.mItemDesp2[Item.TypeID].mQuality;
                    // The effect colour depends on the item's quality and on the main-character
                    // item for Item.Pos.
                    Item.EffectColor = EquipUtil.GetEffectColor(quality, ItemUtil.GetMainCharacterItem(Item.Pos));
                    // An empty colour turns off the effect that was switched on just above.
                    if (Item.EffectColor.Equals(string.Empty))
                    {
                        Item.OpenEffect = false;
                    }

                    string ItemID = "data/i/" + IconID + ".png";
                    LoadParam lp = new LoadParam();
                    lp.IconID = IconID;
                    lp.ItemTex = Item.ItemTex;
                    // The icon is fetched by path, and LoadParam carries the icon ID and target
                    // texture to LoadDone through the callback's object parameter.
                    Global.netload.LoadData(ItemID, new LoadCallback(LoadDone), lp);
                }
            }
        }
    }

    /// <summary>
    /// Carries the icon ID, used as the cache key, and the UITexture to receive the material
    /// through the untyped callback parameter.
    /// </summary>
    class LoadParam
    {
        public string IconID;
        public UITexture ItemTex;
    }
    /// <summary>
    /// Null bytes, or bytes that do not decode into a texture, leave the item's texture untouched.
    /// When an icon ID is already cached, its existing material is reused, so the newly decoded
    /// texture is not applied.
    /// </summary>
    void LoadDone(System.Object retValue, System.Object param)
    {
        byte[] bytes = (byte[])retValue;
        LoadParam lp = (LoadParam)param;
        if (bytes != null)
        {
            Texture2D texture = Global.byte2texture(bytes);
            if (texture != null)
            {
                if (ItemMat.ContainsKey(lp.IconID))
                {
                    lp.ItemTex.material = ItemMat[lp.IconID];
                }
                else
                {
                    Material tempMat = new Material(Item_Shader);
                    tempMat.mainTexture = texture;
                    lp.ItemTex.material = tempMat;
                    ItemMat[lp.IconID] = tempMat;
                }
                texture = null;
            }
            bytes = null;
        }
    }

    /// <summary>
    /// Items whose TypeID is 0 (an id that did not parse) are ignored. Otherwise the item tip opens
    /// for the clicked item, and the highlight is set as the tip's target. The highlight is then
    /// moved under the item's parent with the item's scale and position so it sits over the clicked
    /// item.
    /// </summary>
    void Selected_Click(GameObject obj)
    {
        SevenDayItem item = obj.GetComponent<SevenDayItem>();
        if (item != null && item.TypeID != 0)
        {
            _UIMsgReceive.itemTipPanel.Init(null, item.TypeID, string.Empty);
            _UIMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;
            SelectedEffect.gameObject.transform.parent = obj.transform.parent;
            SelectedEffect.gameObject.transform.localScale = new Vector3(
                obj.transform.localScale.x,
                obj.transform.localScale.y,
                obj.transform.localScale.z);
            SelectedEffect.gameObject.transform.localPosition = new Vector3(
                obj.transform.localPosition.x,
                obj.transform.localPosition.y,
                obj.transform.localPosition.z);
            SelectedEffect.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sends the event and message that SetData parsed; before SetData runs, the event is null and
    /// the message is empty.
    /// </summary>
    public void LingQu()
    {
        Global.mInterClient.IconTalk(ButtonEvent, string.Empty, ButtonMSG);
    }

    /// <summary>
    /// Passes straight to Global.OpenCloseSound.
    /// </summary>
    public void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
