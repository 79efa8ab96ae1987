/*
 * Builds a paged list of guild bosses from an XML file and shows the selected boss's name, refresh
 * text, recommended level, picture and drop items. Start fetches a remote version number. When
 * that number is newer than the stored one, it downloads and caches the XML. It then loads the
 * cached file or a bundled fallback, parses each boss element into a BossParam record and
 * instantiates one GuildBossItem per record. After the list is built, the first boss is selected
 * and current boss info is requested from NewGuildManager; messages on 16403 with windowid 84 and
 * talkid 4 then carry a boss number that ServerSelectBoss uses to select, page and mark bosses.
 * Drop items are created or reused per selected boss, polled until their descriptions exist, and
 * their icon materials are cached per icon ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using InterMsg;
using AFEngine;

public class GuildBoss : MonoBehaviour
{
    /// <summary>
    /// Holds the child texts of one boss element as read by loadBossXml; a missing or empty child
    /// leaves its field null, or ID 0.
    /// </summary>
    private struct BossParam
    {
        public string Type;
        public int ID;
        public string Name;
        public string Icon;
        public string Fresh;
        public string Map;
        public string GoPos;
        public string Event;
        public string Level;
        public string Recommend;
        public string Drop;
    }

    /// <summary>
    /// Carries the icon ID and the target texture from RefreshItem through Global.netload to
    /// LoadDone, so the callback knows which texture to fill and which cache key to use.
    /// </summary>
    private class LoadParam
    {
        public string IconID;
        public UITexture ItemTex;
    }

    public Transform ItemTran;
    public Shader Item_Shader;
    public UIPanel BossTran;
    public GameObject BossItemPrefab;
    public GameObject ItemPrefab;
    public GameObject BossItemTran;
    public GameObject LeftArrow;
    public GameObject RightArrow;
    public GameObject DownSelected;
    public UISprite SelectedEffect;
    public UITexture mBossTexture;
    public UILabel mBossName;
    public UILabel mBossTime;
    public UILabel mRecommendLevel;
    public UILabel mCount;
    /// <summary>
    /// Number of boss entries created by the last CreatBossItem call; Page is derived from it.
    /// </summary>
    public int mBossNum = 0;
    /// <summary>
    /// Page count at seven bosses per page, e.g. 15 bosses give 3 pages.
    /// </summary>
    public int Page = 0;
    /// <summary>
    /// Zero-based page currently shown, reset to 0 whenever the list is rebuilt.
    /// </summary>
    public int CurPage = 0;
    public GuildBossItem SelectedBoss;
    private UIGrid BossGrid;
    private int mTime = 0;
    private static Dictionary<string, int> rq;

    /// <summary>
    /// Boss entries in creation order; ServerSelectBoss indexes it with a one-based boss number
    /// minus one.
    /// </summary>
    public List<GuildBossItem> ShowBossItem = new List<GuildBossItem>();
    /// <summary>
    /// Drop item slots reused across selections; slot index matches the position in the Drop
    /// string.
    /// </summary>
    public List<SevenDayItem> ShowItem = new List<SevenDayItem>();

    /// <summary>
    /// Frame number cycled 1 to 4 by SetSelectedEffect.
    /// </summary>
    private int SelectedState = 1;
    private List<BossParam> mBossItem = new List<BossParam>();
    /// <summary>
    /// Every drop item whose description was found is appended here.
    /// </summary>
    private List<SevenDayItem> Items = new List<SevenDayItem>();
    /// <summary>
    /// Materials keyed by icon ID, so items sharing an icon share one material.
    /// </summary>
    private Dictionary<string, Material> ItemMat = new Dictionary<string, Material>();
	void Awake()
    {
        mBossTexture.transform.localPosition = new Vector3(-200f, 40f, 0f);
        // Cached here because CreatBossItem sets its cell width and repositions it.
        BossGrid = BossItemTran.GetComponent<UIGrid>();

        // Arrows stay hidden until CreatBossItem knows the page count.
        LeftArrow.SetActive(false);
        RightArrow.SetActive(false);
    }

	void Start()
    {
        SelectedEffect.gameObject.SetActive(false);
        // Loading indicator stays on until ServerSelectBoss turns it off.
        UIMsgReceive.instance.JiaZai.SetActive(true);
        // Starts the chain version check, XML download, parse, list build.
        StartCoroutine("GetVersion");

        // Registered here and removed with the same method in OnDestroy.
        MsgDispatch.AddListener(16403, LuaMsgCallback);
    }

    void OnDestroy()
    {
        MsgDispatch.RemoveListener(16403, LuaMsgCallback);
    }

    private void LuaMsgCallback(object param)
    {
        // Expects a dictionary holding windowid, msg and talkid entries.
        Dictionary<object, object> Msg = param as Dictionary<object, object>;

        string ret = string.Empty;
        int lpID = (int)Msg["windowid"];
        if (lpID != 84)
            return;

        // Only the text before the first '?' is kept, e.g. "3?x" becomes "3"; a message made only
        // of '?' characters gives no entries and is ignored.
        string[] Tail = (Msg["msg"] as string).Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
        if (Tail.Length == 0)
            return;
        Msg["msg"] = Tail[0];

        // Talk 4 carries a one-based boss number; int.Parse throws on non-numeric text.
        int lpTalkID = (int)Msg["talkid"];
        switch (lpTalkID)
        {
            case 4:
                ret = Msg["msg"] as string;
                ServerSelectBoss(int.Parse(ret));
                break;
        }
    }

    private void ServerSelectBoss(int id)
    {
        // The number is one-based, so 3 selects ShowBossItem[2]; a number past the list hides the
        // selection marker instead.
        if (id - 1 < ShowBossItem.Count)
        {
            Boss_Click(ShowBossItem[id - 1]);
        }
        else
            DownSelected.SetActive(false);

        // Numbers 8 and above move one page forward through Left_Click, which increments CurPage;
        // smaller numbers move one page back. Each does nothing if CurPage is already at that end.
        if (id >= 8)
        {
            Left_Click();
        }
        else
        {
            Right_Click();
        }

        // Bosses before the given number are flagged as killed, e.g. 3 marks entries 0 and 1 and
        // clears the rest.
        for (int i1 = 0; i1 < ShowBossItem.Count; i1++)
        {
            if (i1 < id - 1)
            {
                ShowBossItem[i1].BeKill.SetActive(true);
            }
            else
                ShowBossItem[i1].BeKill.SetActive(false);
        }

        UIMsgReceive.instance.JiaZai.SetActive(false);
    }

    /// <summary>
    /// Steps 1, 2, 3, 4, then back to 1, and sets sprite "0001" to "0004"; Selected_Click drives it
    /// every 0.2 seconds.
    /// </summary>
    private void SetSelectedEffect()
    {
        SelectedState++;
        if (SelectedState > 4)
        {
            SelectedState = 1;
        }
        SelectedEffect.spriteName = "000" + SelectedState.ToString();
    }

    private void ChangePanel()
    {
        CreatBossItem();
    }

    /// <summary>
    /// Acts only when a boss is selected: it asks the manager to go to the boss, then sends a close
    /// message through uiToui.
    /// </summary>
    public void Go_Click()
    {
        if(SelectedBoss != null)
        {
            NewGuildManager.Instance().ReqGotoBoss();
            FullShieldWindowMsg closeMsg = new FullShieldWindowMsg("close", null, null);
            InterSource.Msgparam msgParam = new InterSource.Msgparam(1, 1, closeMsg);
            UIMsgReceive.instance.uiToui(msgParam);
        }
    }

    /// <summary>
    /// Copies the selected entry's texts to the labels, blanking empty ones, and hides the count
    /// row. It loads the picture from "BossTexture/" plus Icon at 0.9 scale, then rebuilds the drop
    /// items.
    /// </summary>
    private void SetShowDate()
    {
        if (SelectedBoss == null)
            return;

        mBossName.text = SelectedBoss.Name;
        if(!string.IsNullOrEmpty(SelectedBoss.Fresh))
            mBossTime.text = SelectedBoss.Fresh;
        else
            mBossTime.text = string.Empty;
        if(!string.IsNullOrEmpty(SelectedBoss.Recommend))
            mRecommendLevel.text = SelectedBoss.Recommend;
        else
            mRecommendLevel.text = string.Empty;
        mCount.text = string.Empty;
        mCount.transform.parent.gameObject.SetActive(false);

        mBossTexture.mainTexture = Global.TextAssetToTexture("BossTexture/" + SelectedBoss.Icon);
        mBossTexture.MakePixelPerfect();
        mBossTexture.transform.localScale = new Vector3(0.9f, 0.9f, 1);

        CreatDropItem();
    }

    void BossUpdateTime(System.Object date)
    {
        // The cast throws if the argument is not a string.
        Debug.Log((string)date);
    }

    /// <summary>
    /// The version text must parse as an integer. The XML is fetched only when that version exceeds
    /// the stored one, which defaults to 9, e.g. remote 12 against stored 10 downloads and 10
    /// against 10 does not. GetData runs whenever the version file itself arrived, even if parsing
    /// or the XML download failed. If the version request fails, nothing is loaded.
    /// </summary>
    IEnumerator GetVersion()
    {
        //获取版本
        string Path = InterSource.StaticData.MAINURL + "data/xml/BossXml/GuildBossVersion.inf";
        WWW Ver = new WWW(Path);
        yield return Ver;
        if (Ver.error == null)
        {
            int newVersion = 0;
            if (int.TryParse(Ver.text, out newVersion))
            {
                int oldVersion = 0;
                oldVersion = PlayerPrefs.GetInt("GuildBossVersion", 9);
                if (newVersion > oldVersion)
                {
                    //拿到文件
                    Path = InterSource.StaticData.MAINURL + "data/xml/BossXml/guildBoss.xml";
                    WWW boss = new WWW(Path);
                    yield return boss;
                    if (boss.error == null)
                    {
                        Global.WriteBytes(InterSource.StaticData.SavePath + "/cache1/data/xml/BossXml/guildBoss.xml", boss.bytes);
                        // The version is saved only after the file is written, so a failed
                        // download is tried again next time.
                        PlayerPrefs.SetInt("GuildBossVersion", newVersion);
                    }
                    else
                    {
                        Debug.Log("GetGuildBossXmlError: " + boss.error);
                    }
                }
            }
            GetData();
        }
        else
        {
            Debug.Log("GetGuildBossVersionError: " + Ver.error);
        }
    }

    void GetData()
    {
        string Path = InterSource.StaticData.SavePath + "/cache1/data/xml/BossXml/guildBoss.xml";
        if (System.IO.File.Exists(Path))
            Path = "file://" + Path;
        else
            Path = Global.ASSERT_PATH + Path.Substring(Path.LastIndexOf("BossXml/"));
        StartCoroutine(loadBossXml(Path));
    }

    IEnumerator loadBossXml(string Path)
    {
        WWW getData = new WWW(Path);

        yield return getData;
        if (getData.error != null)
        {
            Debug.Log("WWWError: " + getData.error);
            yield break;
        }

        XmlDocument xmlDoc = new XmlDocument();
        // Bytes are decoded as UTF-8, and a leading BOM plus XML declaration is removed only when
        // it matches this exact text. LoadXml throws on malformed text, which ends the coroutine.
        string strXml = System.Text.Encoding.UTF8.GetString(getData.bytes, 0, getData.bytes.Length);
        xmlDoc.LoadXml(strXml.Replace("\xFEFF<?xml version=\"1.0\" encoding=\"UTF-8\"?>", string.Empty));

        XmlNodeList nodeList = null;
        // If the lookup throws, nodeList stays null and nothing is parsed or built.
        try
        {
            nodeList = Global.SelectNodeFromXmlDocument(xmlDoc, "xml").ChildNodes;
        }
        catch
        {

        }
        if (nodeList != null)
        {
            // Cleared so a reload replaces the records instead of adding to them.
            mBossItem.Clear();
            foreach (XmlNode xn in nodeList)
            {
                // Only "boss" children are read, and unknown child names inside them are ignored.
                // A non-numeric id makes TryParse leave ID at 0.
                if (xn.Name == "boss")
                {
                    BossParam mBoss = new BossParam();
                    foreach (XmlNode itemNode in xn.ChildNodes)
                    {
                        switch (itemNode.Name)
                        {
                            case "id":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    int.TryParse(itemNode.InnerText, out mBoss.ID);
                                }
                                break;
                            case "type":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    mBoss.Type = itemNode.InnerText;
                                }
                                break;
                            case "name":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    mBoss.Name = itemNode.InnerText;
                                }
                                break;
                            case "iconname":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    mBoss.Icon = itemNode.InnerText;
                                }
                                break;
                            case "fresh":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    mBoss.Fresh = itemNode.InnerText;
                                }
                                break;
                            case "map":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    mBoss.Map = itemNode.InnerText;
                                }
                                break;
                            case "gopos":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    mBoss.GoPos = itemNode.InnerText;
                                }
                                break;
                            case "event":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    mBoss.Event = itemNode.InnerText;
                                }
                                break;
                            case "level":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    mBoss.Level = itemNode.InnerText;
                                }
                                break;
                            case "recommend":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    mBoss.Recommend = itemNode.InnerText;
                                }
                                break;
                            case "drop":
                                if (!string.IsNullOrEmpty(itemNode.InnerText))
                                {
                                    mBoss.Drop = itemNode.InnerText;
                                }
                                break;
                        }
                    }
                    mBossItem.Add(mBoss);
                }
            }
            ChangePanel();
        }
    }

    /// <summary>
    /// Earlier entries are only hidden and kept in ShowBossItem; a new entry for every record is
    /// appended after them.
    /// </summary>
    private void CreatBossItem()
    {
        foreach (GuildBossItem mBoss in ShowBossItem)
        {
            mBoss.gameObject.SetActive(false);
        }

        bool IsFirst = true;
        mBossNum = 0;
        for (int i = 0; i < mBossItem.Count; i++)
        {
            GameObject BossObj = GameObject.Instantiate(BossItemPrefab) as GameObject;
            BossObj.name = mBossItem[i].ID.ToString();
            BossObj.transform.parent = BossItemTran.transform;
            BossObj.transform.localScale = Vector3.one;
            BossObj.transform.localPosition = Vector3.zero;
            GuildBossItem mBoss = BossObj.GetComponent<GuildBossItem>();
            mBoss.mTarget = gameObject;
            mBoss.Type = mBossItem[i].Type;
            mBoss.ID = mBossItem[i].ID;
            mBoss.Name = mBossItem[i].Name;
            mBoss.Icon = mBossItem[i].Icon;
            mBoss.Fresh = mBossItem[i].Fresh;
            mBoss.Map = mBossItem[i].Map;
            mBoss.GoPos = mBossItem[i].GoPos;
            mBoss.Level = mBossItem[i].Level;
            mBoss.Recommend = mBossItem[i].Recommend;
            mBoss.Drop = mBossItem[i].Drop;
            mBoss.SetDate();
            mBoss.mBossDrag.mBOSS = this;
            ShowBossItem.Add(mBoss);
            mBossNum++;

            // The first record becomes the selection, and the marker is moved to its position
            // before the grid is laid out.
            if (IsFirst)
            {
                SelectedBoss = mBoss;
                SetShowDate();
                DownSelected.SetActive(true);
                DownSelected.transform.position = SelectedBoss.transform.position;

                IsFirst = false;
            }
        }
        // Fixed 130-unit spacing, applied by Reposition.
        BossGrid.cellWidth = 130f;
        BossGrid.Reposition();

        ReSetDragPanel();

        // Ceiling division by seven: 7 gives 1 page, 8 gives 2, 14 gives 2, 0 gives 0.
        if (mBossNum % 7 == 0)
            Page = mBossNum / 7;
        else
            Page = (mBossNum / 7) + 1;
        CurPage = 0;
        RightArrow.SetActive(false);
        // On page 0 only the left arrow shows and bobs when there are more pages.
        if (Page > 1)
        {
            LeftArrow.SetActive(true);
            LeftArrowAnim();
        }
        else
        {
            LeftArrow.SetActive(false);
        }

        // Requested after the entries exist, so ServerSelectBoss has something to index.
        NewGuildManager.Instance().ReqGuildCurrentBossInfo();
    }

    /// <summary>
    /// Moves one page forward while CurPage is below Page - 1. On reaching the last page it shows
    /// the right arrow, hides the left one and widens the clip region from 900 to 910. Middle pages
    /// change no visuals.
    /// </summary>
    public void Left_Click()
    {
        if (CurPage < Page - 1)
        {
            CurPage++;
            if (Page > 1)
            {
                if (CurPage == 0)
                {
                    RightArrow.SetActive(false);
                    LeftArrow.SetActive(true);
                    iTween.Stop(RightArrow);
                    LeftArrowAnim();
                    BossTran.baseClipRegion = new Vector4(389f, -24f, 900f, 178f);
                }
                else if (CurPage == Page - 1)
                {
                    LeftArrow.SetActive(false);
                    RightArrow.SetActive(true);
                    RightArrowAnim();
                    iTween.Stop(LeftArrow);
                    BossTran.baseClipRegion = new Vector4(389f, -24f, 910f, 178f);
                }
            }
            else
            {
                LeftArrow.SetActive(false);
                RightArrow.SetActive(false);
                iTween.Stop(LeftArrow);
                iTween.Stop(RightArrow);
                BossTran.baseClipRegion = new Vector4(389f, -24f, 910f, 178f);
            }
        }
    }

    /// <summary>
    /// Moves one page back while CurPage is above 0. On reaching page 0 it shows the left arrow,
    /// hides the right one and restores width 900.
    /// </summary>
    public void Right_Click()
    {
        if (CurPage > 0)
        {
            CurPage--;
            if (Page > 1)
            {
                if (CurPage == 0)
                {
                    RightArrow.SetActive(false);
                    LeftArrow.SetActive(true);
                    iTween.Stop(RightArrow);
                    LeftArrowAnim();
                    BossTran.baseClipRegion = new Vector4(389f, -24f, 900f, 178f);
                }
                else if (CurPage == Page - 1)
                {
                    LeftArrow.SetActive(false);
                    RightArrow.SetActive(true);
                    RightArrowAnim();
                    iTween.Stop(LeftArrow);
                    BossTran.baseClipRegion = new Vector4(389f, -24f, 910f, 178f);
                }
            }
            else
            {
                LeftArrow.SetActive(false);
                RightArrow.SetActive(false);
                iTween.Stop(LeftArrow);
                iTween.Stop(RightArrow);
                BossTran.baseClipRegion = new Vector4(389f, -24f, 910f, 178f);
            }
        }
    }

    /// <summary>
    /// Bobs the arrow between local x -473 and -493, 0.3 seconds each way, ping-pong forever until
    /// iTween.Stop.
    /// </summary>
    public void LeftArrowAnim()
    {
        LeftArrow.transform.localPosition = new Vector3(-473f, 0f, 0f);
        iTween.MoveTo(LeftArrow, iTween.Hash(
            "position", new Vector3(-493f, 0f, 0f),
            "time", 0.3f,
            "EaseType", iTween.EaseType.linear,
            "loopType", iTween.LoopType.pingPong,
            "islocal", true));
    }

    /// <summary>
    /// Mirror of LeftArrowAnim at x 473 to 493.
    /// </summary>
    public void RightArrowAnim()
    {
        RightArrow.transform.localPosition = new Vector3(473f, 0f, 0f);
        iTween.MoveTo(RightArrow, iTween.Hash(
            "position", new Vector3(493f, 0f, 0f),
            "time", 0.3f,
            "EaseType", iTween.EaseType.linear,
            "loopType", iTween.LoopType.pingPong,
            "islocal", true));
    }

    /// <summary>
    /// Returns the grid and marker to the local origin and restores the panel position, clip
    /// offset, a 900 by 178 region centred at (389, -24), and the softness.
    /// </summary>
    private void ReSetDragPanel()
    {
        Transform selectTran = DownSelected.transform;
        Vector3 pos = Vector3.zero;
        BossItemTran.transform.localPosition = pos;
        selectTran.localPosition = pos;

        BossTran.transform.localPosition = new Vector3(-385f, 25f, 0f);
        BossTran.clipOffset = new Vector2(-5f, 0f);
        BossTran.baseClipRegion = new Vector4(389f, -24f, 900f, 178f);
        BossTran.clipSoftness = new Vector2(1, 1);
    }

    /// <summary>
    /// Drop is a '_'-separated list of item IDs, e.g. "101_202" fills slots 0 and 1. An empty Drop
    /// returns before hiding anything, so the previous boss's items stay visible.
    /// </summary>
    private void CreatDropItem()
    {        
        if (SelectedBoss == null)
            return;
        if (!string.IsNullOrEmpty(SelectedBoss.Drop))
        {
            // All existing slots are hidden and zeroed before refilling.
            foreach (SevenDayItem mItem in ShowItem)
            {
                mItem.TypeID = 0;
                mItem.gameObject.SetActive(false);
            }
            string[] itemStr = SelectedBoss.Drop.Split('_');
            
            for (int i = 0; i < itemStr.Length; i++)
            {
                // An empty piece, as in "101__202", still advances i, so that slot stays hidden.
                if (!string.IsNullOrEmpty(itemStr[i]))
                {
                    // Indices above 11 end the method, which caps the list at 12 slots, two rows
                    // of six.
                    if (i > 11)
                        return;
                    // Reuses a slot created for an earlier selection.
                    if (ShowItem != null && ShowItem.Count > i)
                    {
                        int.TryParse(itemStr[i], out ShowItem[i].TypeID);
                        StartCoroutine(RefreshItem(ShowItem[i], 0f));
                        ShowItem[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        GameObject mObj = GameObject.Instantiate(ItemPrefab) as GameObject;
                        mObj.name = itemStr[i];
                        mObj.transform.parent = ItemTran;
                        mObj.transform.localScale = new Vector3(0.8f, 0.8f, 1f);

                        float x = 0f;
                        float Y = 0f;
                        // Six per row, 92 units across and 90 down, e.g. i = 7 gives (92, -90).
                        x = (i % 6) * 92f;
                        Y = -(i / 6) * 90f;
                        mObj.transform.localPosition = new Vector3(x, Y, 0f);
                        SevenDayItem mItem = mObj.GetComponent<SevenDayItem>();
                        if (mItem.ItemBG != null)
                        {
                            mItem.ItemBG.gameObject.SetActive(true);
                        }
                        if (mItem.UpGradeCount != null)
                        {
                            mItem.UpGradeCount.text = string.Empty;
                        }
                        if (mItem.Tips != null)
                        {
                            mItem.Tips.gameObject.SetActive(false);
                        }
                        int.TryParse(itemStr[i], out mItem.TypeID);
                        mItem.Pos = int.MaxValue;
                        if (mItem.Num != null)
                        {
                            mItem.Num.text = string.Empty;
                        }
                        mItem.init(gameObject, int.MaxValue);
                        StartCoroutine(RefreshItem(mItem, 0f));
                        ShowItem.Add(mItem);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits, then checks the item's description. If it is missing, the coroutine requests it and
    /// runs again after 0.5 seconds, polling until it appears. Once found, it sets up the item
    /// effect and loads "data/i/&lt;icon&gt;.png" with LoadDone as the callback.
    /// </summary>
    private IEnumerator RefreshItem(SevenDayItem mItem, float waitCount = 0f)
    {
        yield return new WaitForSeconds(waitCount);
        if (mItem != null)
        {
            // Held while the dictionary is checked and read.
            lock (Global.mInterClient.mItemDesp2)
            {
                if (!Global.mInterClient.mItemDesp2.ContainsKey(mItem.TypeID))
                {
                    Global.mInterClient.GetItemDesp(mItem.TypeID, string.Empty);
                    StartCoroutine(RefreshItem(mItem, 0.5f));
                }
                else
                {
                    Items.Add(mItem);

                    string IconID = ToolsID2String.tran(Global.mInterClient.mItemDesp2[mItem.TypeID].mIconID);

                    mItem.ItemEffect.atlas = UIMsgReceive.instance.Res_ItemEffect;
                    mItem.ItemEffect.spriteName = string.Empty;
                    mItem.OpenEffect = true;
                    mItem.StartLoading = true;
                    // Random.Range with ints excludes the upper bound, giving 0 to 3.
                    mItem.mEffectID = Random.Range(0, 4);
                    int nQuality = Global.mInterClient.mItemDesp2[mItem.TypeID].mQuality;
                    mItem.EffectColor = EquipUtil.GetEffectColor(nQuality, ItemUtil.GetMainCharacterItem(mItem.Pos));
                    // An empty colour turns the effect off.
                    if (mItem.EffectColor.Equals(string.Empty)) //不是装备，没有飘光
                    {
                        mItem.OpenEffect = false;
                    }
                    string Path = "data/i/" + IconID + ".png";
                    LoadParam lp = new LoadParam();
                    lp.IconID = IconID;
                    lp.ItemTex = mItem.ItemTex;
                    Global.netload.LoadData(Path,LoadDone,lp,false);
                }
            }
        }
    }

    /// <summary>
    /// Null data or a failed decode leaves the texture untouched. The first load of an icon ID
    /// creates and caches a material; later loads reuse it, and the newly decoded texture goes
    /// unused.
    /// </summary>
    private void LoadDone(object retValue, object param)
    {
        byte[] data = (byte[])retValue;
        LoadParam lp = (LoadParam)param;
        if (data != null)
        {
            Texture2D SkilliconTexture = Global.byte2texture(data);
            if (SkilliconTexture != null)
            {
                if (ItemMat.ContainsKey(lp.IconID))
                {
                    lp.ItemTex.material = ItemMat[lp.IconID];
                }
                else
                {
                    Material mat = new Material(Item_Shader);
                    mat.mainTexture = SkilliconTexture;
                    lp.ItemTex.material = mat;
                    ItemMat[lp.IconID] = mat;
                }
                SkilliconTexture = null;
            }
            data = null;
        }
    }

    /// <summary>
    /// Selecting the current boss again does nothing; otherwise the marker moves and the details
    /// and drops refresh.
    /// </summary>
    private void Boss_Click(GuildBossItem mBoss)
    {
        if (SelectedBoss == mBoss)
            return;

        SelectedBoss = mBoss;
        DownSelected.SetActive(true);
        DownSelected.transform.position = mBoss.transform.position;
        SetShowDate();
    }

    /// <summary>
    /// Works only for items with a nonzero TypeID: it opens the tip panel and moves the highlight
    /// onto the clicked item's parent, scale and position.
    /// </summary>
    private void Selected_Click(GameObject obj)
    {
        SevenDayItem item = obj.GetComponent<SevenDayItem>();
        if (item != null && item.TypeID != 0)
        {
            UIMsgReceive.instance.itemTipPanel.Init(null, item.TypeID, string.Empty, true, true, -1);//显示物品显示
            UIMsgReceive.instance.itemTipPanel.mTargetTip = SelectedEffect.gameObject;
            SelectedEffect.gameObject.transform.parent = obj.transform.parent;
            SelectedEffect.gameObject.transform.localScale = new Vector3(obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
            SelectedEffect.gameObject.transform.localPosition = new Vector3(obj.transform.localPosition.x, obj.transform.localPosition.y, obj.transform.localPosition.z);
            SelectedEffect.atlas = UIMsgReceive.instance.SelectedEffect;
            // Switching off then on restarts the highlight even when it is already active.
            SelectedEffect.gameObject.SetActive(false);
            SelectedEffect.gameObject.SetActive(true);

            // Cancelled first so repeated clicks don't stack several 0.2-second cycles.
            CancelInvoke("SetSelectedEffect");
            InvokeRepeating("SetSelectedEffect", 0, 0.2f);
        }
    }

    public void PlaySound()
    {
        Global.OpenCloseSound();
    }
}
