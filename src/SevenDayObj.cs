/*
 * Shows one reward row: it turns a list of items into icons with counts, fills in the condition
 * text that goes with mType, and sends the claim request. SetData creates the icons and starts one
 * coroutine per icon. Each coroutine waits until the item's description is cached in
 * Global.mInterClient.mItemDesp2, asking for it again every half second while it is missing. Once
 * the description is there, the coroutine sets up the icon effect and loads the icon image, and
 * LoadDone turns that image into a material shared by every icon with the same ID. mType must be
 * set before SetNeedParam and LingQu are called. Update animates the selection highlight, and
 * Selected_Click moves it onto the clicked icon.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 要抽取不同类型的活动的公有功能的类型
/// </summary>
public class SevenDayObj : MonoBehaviour
{
    public UILabel mParamLabel;//领取活动礼包的前置条件

    public UILabel LQButtonFont;
    public UISprite Font1;
    public UISprite Font2;

    public UISprite LQButtonBG;


    public UISprite SelectedEffect;

    public string BTMSG = string.Empty;
    public GameObject LQButton;

    public GameObject ItemPanel;
    public GameObject ItemPrefab;

    public Shader Item_Shader;
    public string mType;
    public string mParam;

    /// <summary>
    /// Current highlight frame, from 1 to 4.
    /// </summary>
    private int SelectedState = 1;
    /// <summary>
    /// Real time that has passed since the highlight frame last changed.
    /// </summary>
    private float mTime;
    /// <summary>
    /// One material per icon ID for this row. It is filled by LoadDone and reused for repeated
    /// icons.
    /// </summary>
    private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();


    private UIMsgReceive _UIMsgReceive;
    /// <summary>
    /// Icons whose item description was found, in the order they were found.
    /// </summary>
    List<SevenDayItem> Items = new List<SevenDayItem>();

    void Awake()
    {
        // SetData and Update read _UIMsgReceive, so this lookup must happen first. Awake runs when
        // the row is instantiated.
        _UIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        SelectedEffect.gameObject.SetActive(false);
    }

    void Update()
    {
        // The highlight animates only after SetData has given it an atlas.
        if (SelectedEffect.atlas != null)
        {
            // Dividing by timeScale undoes time scaling, so the frame rate follows real time.
            mTime += Time.deltaTime / Time.timeScale;
            if (mTime >= _UIMsgReceive.SelectedEffectTime)
            {
                mTime = 0;
                SelectedState++;
                // The frames cycle 1, 2, 3, 4, 1, and each is shown as sprite "000" plus the
                // number. For example, 4 steps to 5 and wraps to 1, which shows "0001".
                if (SelectedState > 4)
                    SelectedState = 1;
                SelectedEffect.spriteName = "000" + SelectedState.ToString();
            }
        }
    }

    public void SetData(string msg)
    {
        SelectedEffect.atlas = _UIMsgReceive.SelectedEffect;
        // Each comma-separated entry has the form "typeId*count", and the number of entries picks
        // the icon scale and spacing.
        string[] strArray = msg.Split(new char[] { ',' });
        float num = 1.0f;
        float interval = 130f;
        int length = strArray.Length;
        switch (length)
        {
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
                num = 1.0f;
                interval = 130f;
                ItemPanel.transform.localPosition = new Vector3(-170, 0, 0);
                break;
            case 5:
                num = 0.9f;
                interval = 101;
                ItemPanel.transform.localPosition = new Vector3(-174, 0, 0);
                break;
            // Example: 6 entries are drawn at 0.8 scale and placed at x 0, 84, 168, 252, 336 and
            // 420.
            case 6:
                num = 0.8f;
                interval = 84;
                ItemPanel.transform.localPosition = new Vector3(-180, 0, 0);
                break;
            case 7:
                num = 0.7f;
                interval = 71f;
                ItemPanel.transform.localPosition = new Vector3(-184, 0, 0);
                break;
            case 8:
                num = 0.6f;
                interval = 63;
                ItemPanel.transform.localPosition = new Vector3(-188, 0, 0);
                break;
            // Nine or more entries use the smallest settings, but the loop below builds at most
            // nine icons.
            default:
                num = 0.5f;
                interval = 55f;
                ItemPanel.transform.localPosition = new Vector3(-192, 0, 0);
                break;
        }
        for (int i = 0; i < length; i++)
        {
            // An empty entry, such as the one after a trailing comma, ends the loop. Index 9 and
            // higher are never built, so at most nine icons appear.
            if (string.IsNullOrEmpty(strArray[i]))
                return;
            if (i > 8)
                return;
            GameObject obj = Instantiate(ItemPrefab) as GameObject;
            // The icon is named with its index and type ID, for example "0_1001".
            obj.name = i.ToString() + "_" + strArray[i].Split(new char[] { '*' })[0];
            obj.transform.parent = ItemPanel.transform;
            obj.transform.localScale = new Vector3(num, num, 1f);
            obj.transform.localPosition = new Vector3(interval * i, 0f, 0f);
            SevenDayItem sevenDayItem = obj.GetComponent<SevenDayItem>();
            sevenDayItem.init(gameObject);
            int typeId = 0;
            // A type ID that does not parse becomes 0. Selected_Click ignores icons with type ID
            // 0.
            int.TryParse(strArray[i].Split(new char[] { '*' })[0], out typeId);
            sevenDayItem.TypeID = typeId;
            sevenDayItem.Init(typeId);
            sevenDayItem.Num.text = strArray[i].Split(new char[] { '*' })[1];
            // Each icon fetches its description and texture on its own, without waiting for the
            // others.
            StartCoroutine(GetItemTexture(sevenDayItem, 0f));
        }
    }

    /// <summary>
    /// 设置要领取活动礼包的条件
    /// mType确定之后进行
    /// </summary>
    /// <param name="param"></param>
    public void SetNeedParam(int param)
    {
        // The label and mParam receive the same text. An mType that matches no case leaves both
        // sprites as they were but still schedules SetFont2Pos.
        this.mParamLabel.text = this.mParam = param.ToString();
        switch (mType)
        {
            case "七日豪礼":
                Font1.spriteName = "di";
                Font2.spriteName = "tian";
                Font1.gameObject.SetActive(true);
                Font2.gameObject.SetActive(true);
                Font1.MakePixelPerfect();
                Font2.MakePixelPerfect();
                break;
            // In this case only Font2 is switched on here, and Font1 keeps whatever active state
            // it already had.
            case "等级礼包":
                Font1.spriteName = "";
                Font2.spriteName = "ji";
                Font2.gameObject.SetActive(true);
                Font2.MakePixelPerfect();
                break;
            case "累充豪礼":
                Font1.spriteName = "leichong";
                Font2.spriteName = "yuan1";
                Font1.gameObject.SetActive(true);
                Font2.gameObject.SetActive(true);
                Font1.MakePixelPerfect();
                Font2.MakePixelPerfect();
                break;
            case "七日充值":
                Font1.spriteName = "di";
                Font2.spriteName = "tian";
                Font1.gameObject.SetActive(true);
                Font2.gameObject.SetActive(true);
                Font1.MakePixelPerfect();
                Font2.MakePixelPerfect();
                break;
            case "在线奖励":
                Font1.spriteName = "zaixian";
                Font2.spriteName = "fenzhong";
                Font1.gameObject.SetActive(true);
                Font2.gameObject.SetActive(true);
                Font1.MakePixelPerfect();
                Font2.MakePixelPerfect();
                break;
        }

        // Font2 is positioned 0.1 seconds later from the label's width.
        Invoke("SetFont2Pos", 0.1f);
    }

    private void SetFont2Pos()
    {
        // Font2 is placed 7 units past the label's right edge, with half the width computed in
        // integer division. For example, a label 41 wide at x 20 puts Font2 at 20 + 20 + 7 = 47.
        Font2.transform.localPosition = new Vector3(mParamLabel.transform.localPosition.x + mParamLabel.width / 2 + 7, Font2.transform.localPosition.y, 0);
    }

    IEnumerator GetItemTexture(SevenDayItem Item, float waitCount = 0.0f)
    {

        yield return new WaitForSeconds(waitCount);
        // After the wait the icon may have been destroyed, and Unity's null check is true for a
        // destroyed object.
        if (Item == null)
        {
            yield break;
        }
        // The whole check and setup run while holding the lock on mItemDesp2.
        lock (Global.mInterClient.mItemDesp2)
        {
            if (!Global.mInterClient.mItemDesp2.ContainsKey(Item.TypeID))
            {
                // If the description is missing, it is requested and this check repeats after 0.5
                // seconds. Every retry sends the request again until the entry appears.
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
                // Unity's integer Random.Range excludes its upper bound, so this picks an effect
                // from 0 to 3.
                Item.mEffectID = UnityEngine.Random.Range(0, 4);
                Item.EffectColor = EquipUtil.GetEffectColor(Global.mInterClient.mItemDesp2[Item.TypeID].mQuality, ItemUtil.GetMainCharacterItem(Item.Pos));

                // An empty effect colour turns the effect off for this quality.
                if (Item.EffectColor.Equals(string.Empty))
                {
                    Item.OpenEffect = false;
                }
                string path = "data/i/" + IconID + ".png";
                LoadParam lp = new LoadParam();
                lp.IconID = IconID;
                lp.ItemTex = Item.ItemTex;
                Global.netload.LoadData(path, LoadDone, lp, false);
            }
        }
    }

    private void LoadDone(object retValue, object param)
    {
        byte[] retBytes = (byte[])retValue;
        LoadParam lp = (LoadParam)param;
        if (retBytes != null)
        {
            Texture2D tex = Global.byte2texture(retBytes);
            if (tex != null)
            {
                // Only the first image loaded for an icon ID becomes that ID's material. Later
                // loads of the same ID reuse it, and their new texture is not applied.
                if (ItemMat.ContainsKey(lp.IconID))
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
        }
    }

    // 显示itemTip
    private void Selected_Click(GameObject obj)
    {
        // Only icons with a nonzero type ID open a tip.
        SevenDayItem si = obj.GetComponent<SevenDayItem>();
        if (si != null && si.TypeID != 0)
        {
            _UIMsgReceive.itemTipPanel.Init(null, si.TypeID, string.Empty, true, true, -1);
            _UIMsgReceive.itemTipPanel.mTargetTip = SelectedEffect.gameObject;
            // The highlight is moved under the icon's parent and given the icon's scale and
            // position so it sits over the icon. It is also set as the tip panel's mTargetTip.
            SelectedEffect.gameObject.transform.parent = obj.transform.parent;
            SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x,
                obj.transform.localScale.y, obj.transform.localScale.z);
            SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x,
                obj.transform.localPosition.y, obj.transform.localPosition.z);
            SelectedEffect.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 向服务器发送领取礼包的请求
    /// </summary>
    public void LingQu()
    {
        // Each known mType sends its own command word with BTMSG. Any other mType sends nothing.
        switch (mType)
        {
            case "七日豪礼":
                Global.mInterClient.IconTalk("qrhl", string.Empty, BTMSG);
                break;
            case "等级礼包":
                Global.mInterClient.IconTalk("djlb", string.Empty, BTMSG);
                break;
            case "累充豪礼":
                Global.mInterClient.IconTalk("jfdh", string.Empty, BTMSG);
                break;
            case "七日充值":
                Global.mInterClient.IconTalk("qtcz", string.Empty, BTMSG);
                break;
            case "在线奖励":
                Global.mInterClient.IconTalk("newcountdown", string.Empty, BTMSG);
                break;
        }
    }

    public void PlaySound()
    {
        Global.OpenCloseSound();
    }

    /// <summary>
    /// Carries the target texture and the icon ID through the network load to LoadDone.
    /// </summary>
    private class LoadParam
    {
        public UITexture ItemTex;
        public string IconID;
    }
}
