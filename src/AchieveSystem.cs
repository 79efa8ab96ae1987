/*
 * Builds the achievement window. It fetches a version number from the server and either downloads
 * a fresh JSON layout or falls back to the copy cached under the app path. It parses that JSON
 * into AchieveDate groups of AchieveParam entries, then lays out one top tab per group and a
 * vertical list of rows for the selected tab. Tabs and rows are pooled in AllTopObj and
 * AllCenterObj and reused across rebuilds by hiding and reactivating them. Progress is the number
 * of the main character's achievements flagged EXIST and SHOW, divided by the sum of the group
 * counts. AchieveChange events recount it and replay a fade on the marker, while OpenKey from Init
 * picks which tab and entry open scrolled into view.
 */
using AFEngine;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class AchieveSystem : CustomBehavior
{
    /// <summary>
    /// Groups in JSON order; index i here corresponds to tab i in AllTopObj. GetJsonDate appends to
    /// this list and CreatTopObj reads it.
    /// </summary>
    private List<AchieveDate> mAchieveDate = new List<AchieveDate>();
    /// <summary>
    /// Pool of tab components. After CreatTopObj only the first mAchieveDate.Count of them are
    /// active; any extra ones stay hidden for later reuse.
    /// </summary>
    private List<AchieveTop> AllTopObj = new List<AchieveTop>();
    /// <summary>
    /// Pool of list-row components filled by TopClick. Rows past the selected group's entry count
    /// stay hidden.
    /// </summary>
    private List<AchieveCenter> AllCenterObj = new List<AchieveCenter>();
    /// <summary>
    /// Horizontal spacing of tabs: tab i sits at x = 155 * i inside TopTran. The scroll math and
    /// the arrow bounds use the same step.
    /// </summary>
    private float TopDis = 155f;
    /// <summary>
    /// Vertical spacing of list rows: row i sits at y = -130 * i inside CenterTran.
    /// </summary>
    private float CenterDis = 130f;
    /// <summary>
    /// Resting x of TopTran when the strip shows the first tab. Scroll offsets and the arrow
    /// thresholds in SetTopArrow are measured from it.
    /// </summary>
    private float TopStartPosX = -391f;
    /// <summary>
    /// The same two names are used on the server path and in the local cache. GetLocalVer trusts
    /// the cached version only when both files exist.
    /// </summary>
    private string VerFileName = "version.txt";
    private string JsonFileName = "uidate.json";
    /// <summary>
    /// Set in Start. The file helpers build paths from it, so they must not run before Start.
    /// </summary>
    private string LocalSavePath;
    public GameObject LeftArrow;
    public GameObject RightArrow;
    public GameObject TopObj;
    public GameObject CenterObj;
    public UISprite ProgressBar;
    public Transform TopTran;
    public Transform CenterTran;
    public Transform TopSelected;
    public UISprite LevelLight;
    public UILabel TipLabel;
    public UILabel LevelLabel;
    public UILabel mLevelLabel;
    public List<UILabel> AllCountLabel = new List<UILabel>();
    /// <summary>
    /// Rest positions of the arrows. The looping tweens swing 15 units outward from these, and
    /// hiding an arrow snaps it back here.
    /// </summary>
    Vector3 LeftArrowPos = new Vector3(-501, 91f);
    Vector3 RightArrowPos = new Vector3(335f, 91f);
    /// <summary>
    /// Count of the character's achievements with both the EXIST and SHOW bits, as returned by
    /// GetmCount.
    /// </summary>
    private int mCount;
    /// <summary>
    /// Sum of every group's mCount. ClearProgress zeroes it, and CreatTopObj then accumulates it in
    /// its loop.
    /// </summary>
    private int TotalCount;
    /// <summary>
    /// Tab selected last; TopClick ignores a repeat click on it.
    /// </summary>
    private AchieveTop CurTop;
    private UIScrollView ScrollView;
    /// <summary>
    /// Achievement id the window should open on. A value of 0 opens the first tab and scrolls no
    /// entry into view.
    /// </summary>
    private int OpenKey = 0;

    public override void Init(object param)
    {
        // A non-null param is unboxed straight to int, so it must be a boxed int or the cast
        // throws. A null param leaves OpenKey at 0.
        if (param != null)
        {
            OpenKey = (int)param;
        }
    }

    void Test()
    {
        FullShieldWindowMsg msg = new FullShieldWindowMsg("角色", "成就", "id");
    }

    void OnEnable()
    {
        // The handler is subscribed only while the window is enabled. OnDisable removes the same
        // delegate.
        MsgDispatch.AddListener((int)Events.AchieveChange, OnAchieveChange);
    }

    void OnDisable()
    {
        MsgDispatch.RemoveListener((int)Events.AchieveChange, OnAchieveChange);
    }

    /// <summary>
    /// Puts the window into its empty state: no arrows, no highlight, an empty bar and the marker
    /// at its rest position. ScrollView must be fetched here because Update reads it every frame.
    /// </summary>
    void Awake()
    {
        Global.mInterClient.IconTalk("AchieveWindow","","100");

        ScrollView = TopTran.GetComponent<UIScrollView>();
        // A value of -1 falls into the default branch, which hides both arrows and stops their
        // tweens.
        ChangeArrowAnim(-1);
        TopSelected.gameObject.SetActive(false);
        ProgressBar.fillAmount = 0f;
        LevelLight.transform.localPosition = new Vector3(363f, 117f, 0f);
    }

    void Start()
    {
        // The path is set before the coroutine starts, so the cache reads and writes inside it get
        // a valid folder.
        LocalSavePath = Global.APP_Path + "/cache1/data/achieve/";
        StartCoroutine(DownLoadVer());
    }

    void Update()
    {
        // Arrow visibility is refreshed only while the tab strip is being dragged. CreatTopObj
        // also refreshes it once after a rebuild.
        if (ScrollView.isDragging)
        {
            SetTopArrow();
        }
    }

    /// <summary>
    /// Recounts from the character's achievement list. If the count has not changed, nothing is
    /// redrawn. Otherwise the percentage label updates and the marker animation plays, and that
    /// animation moves the bar.
    /// </summary>
    void OnAchieveChange(object param)
    {
        int count = GetmCount();
        if (mCount == count)
        {
            return;
        }
        mCount = count;
        SetmPointLabel();
        PlayAnim();
    }
    
    /// <summary>
    /// Starts a chain: the marker fades to 0 over 0.2 s, ProgressAnim2 moves the bar and fades the
    /// marker back to 1 over 0.2 s, and CheckAnim tidies up. Setting alpha to 1 first makes the
    /// fade-out start from fully visible.
    /// </summary>
    void PlayAnim()
    {
        LevelLight.alpha = 1f;
        ProgressAnim1();
    }

    void ProgressAnim1()
    {
        TweenAlpha tween = TweenAlpha.Begin(LevelLight.gameObject, 0.2f, 0f);
        tween.from = LevelLight.alpha;
        tween.to = 0f;
        tween.style = UITweener.Style.Once;
        // The next step is bound by method name, so ProgressAnim2 must keep exactly that name for
        // the chain to continue.
        EventDelegate del = new EventDelegate(this, "ProgressAnim2");
        EventDelegate.Add(tween.onFinished, del);
    }

    void ProgressAnim2()
    {
        // The bar and marker move while the marker is invisible, between the two fades.
        SetProgressBar();
        TweenAlpha tween = TweenAlpha.Begin(LevelLight.gameObject, 0.2f, 1f);
        tween.from = LevelLight.alpha;
        tween.to = 1f;
        tween.style = UITweener.Style.Once;
        EventDelegate del = new EventDelegate(this, "CheckAnim");
        EventDelegate.Add(tween.onFinished, del);
    }

    void CheckAnim()
    {
        // Removes the TweenAlpha component the fades left on the marker, then pins alpha at
        // exactly 1.
        TweenAlpha tween = LevelLight.GetComponent<TweenAlpha>();
        if (tween != null)
        {
            GameObject.Destroy(tween);
        }
        LevelLight.alpha = 1f;
    }
    
    /// <summary>
    /// Resets the tab strip and progress, then for each group reuses or instantiates a tab, places
    /// it, feeds it its data and adds the group's count to TotalCount. TotalCount is only right
    /// because ClearTopObj zeroes it through ClearProgress first, and mAchieveDate must already be
    /// filled.
    /// </summary>
    void CreatTopObj ()
    {
        ClearTopObj();
        
        for (int i = 0; i < mAchieveDate.Count; ++i)
        {
            AchieveTop top;
            if (AllTopObj.Count > i)
            {
                top = AllTopObj[i];
            }
            else
            {
                GameObject obj = GameObject.Instantiate(TopObj) as GameObject;
                // Assigning the parent keeps the world transform, so local scale is reset to 1
                // afterwards to cancel the parent's scaling.
                obj.transform.parent = TopTran;
                obj.transform.localScale = Vector3.one;
                top = obj.GetComponent<AchieveTop>();
                AllTopObj.Add(top);
            }
            
            top.gameObject.SetActive(true);
            top.transform.localPosition = new Vector3(TopDis * i, 0f);
            top.SetDate(mAchieveDate[i], this);
            TotalCount += mAchieveDate[i].mCount;

            // Selection rule: with OpenKey at 0 only the first tab is clicked. Otherwise a tab is
            // clicked when any of its entries has mID equal to OpenKey.
            bool check = false;
            if (OpenKey == 0)
            {
                if (i == 0)
                {
                    check = true;
                }
            }
            else
            {
                foreach (AchieveParam param in mAchieveDate[i].mContent)
                {
                    if (param.mID == OpenKey)
                    {
                        check = true;
                        break;
                    }
                }
            }

            if (check)
            {
                top.ClickButton();
                // Tabs 0 to 4 are left unscrolled. Later tabs scroll to the left edge, clamped at
                // Count - 5 so the strip stops at the last five tabs. Example with 10 tabs and i =
                // 8: max = 5, x = -391 - 775 = -1166, clipOffset.x = 775.
                if (i > 4)
                {
                    int max = i;
                    if (i > mAchieveDate.Count - 5)
                    {
                        max = mAchieveDate.Count - 5;
                    }
                    TopTran.localPosition = new Vector3(TopStartPosX - TopDis * max, 91f);
                    UIPanel panel = TopTran.GetComponent<UIPanel>();
                    // The panel moves by -d while clipOffset moves by +d. This keeps the visible
                    // region fixed on screen while the content slides, so both must change
                    // together.
                    panel.clipOffset = new Vector2(TopDis * max, 0);
                }
            }
        }
        // Arrows are set first, then mCount is refreshed, before the labels and bar that divide it
        // by the now complete TotalCount.
        SetTopArrow();
        mCount = GetmCount();
        SetmPointLabel();
        SetAllPointLabels();
        SetProgressBar();
    }

    /// <summary>
    /// Integer percentage, truncated and capped at 100, or 0 when TotalCount is 0. Example: mCount
    /// 7 and TotalCount 30 give 700 / 30 = 23, shown as 23% inside an NGUI color tag.
    /// </summary>
    void SetmPointLabel ()
    {
        string colorlabel = "[00ff00]";
        int num = 0;
        if (TotalCount > 0)
        {
            num = mCount * 100 / TotalCount;
            if (num > 100)
            {
                num = 100;
            }
        }
        mLevelLabel.text = colorlabel + num.ToString() + "%[-]";
    }
    
    /// <summary>
    /// Spreads the scale labels from 0 at the first to TotalCount at the last. The interior step is
    /// an integer division done before conversion to float. Example: TotalCount 10 with 4 labels
    /// gives a step of 3, so the labels read 0, 3, 6, 10.
    /// </summary>
    void SetAllPointLabels ()
    {
        for (int i = 0; i < AllCountLabel.Count; ++i)
        {
            if (i == 0)
            {
                AllCountLabel[i].text = "0";
            }
            else if (i == AllCountLabel.Count - 1)
            {
                AllCountLabel[i].text = TotalCount.ToString();
            }
            else
            {
                float jiange = TotalCount / (AllCountLabel.Count - 1);
                AllCountLabel[i].text = ((int)(jiange * i)).ToString();
            }
        }
    }
    
    /// <summary>
    /// Clamps the completion fraction to [0, 1], sets the fill and lifts LevelLight to the bar's y
    /// plus height times the fraction. Example: mCount 15, TotalCount 60 and height 400 give 0.25,
    /// putting the marker 100 units above the bar.
    /// </summary>
    void SetProgressBar ()
    {
        float allachieve = (float)mCount / (float)TotalCount;
        if (allachieve <= 0f)
        {
            allachieve = 0f;
        }
        else if (allachieve > 1f)
        {
            allachieve = 1f;
        }
        ProgressBar.fillAmount = allachieve;
        LevelLight.transform.localPosition = new Vector3(LevelLight.transform.localPosition.x, ProgressBar.transform.localPosition.y + (ProgressBar.height * allachieve), LevelLight.transform.localPosition.z);
    }

    int GetmCount ()
    {
        // This local shadows the mCount field, so the field is left unchanged here; the caller
        // assigns the result.
        int mCount = 0;
        if (Global.mInterClient != null && Global.mInterClient.mMainCharacter != null)
        {
            // The list stays locked while it is iterated, so code that changes it under the same
            // lock cannot alter it mid-loop.
            lock (Global.mInterClient.mMainCharacter.mAchList)
            {
                foreach (object obj in Global.mInterClient.mMainCharacter.mAchList.Values)
                {
                    // Each value must be a Dictionary<object, object> and its "state" a boxed int,
                    // or the casts throw. Entries without "state", or with a negative one, are not
                    // counted.
                    Dictionary<object, object> param = (Dictionary<object, object>)obj;
                    if (param.ContainsKey("state"))
                    {
                        int state = (int)param["state"];
                        if (state >= 0)
                        {
                            if (Global.CheckBinary(state, ACHIEVESTATE.EXIST) && Global.CheckBinary(state, ACHIEVESTATE.SHOW))
                            {
                                mCount++;
                            }
                        }
                    }
                }
            }
        }
        return mCount;
    }

    /// <summary>
    /// Ignores a second click on the current tab. Otherwise it moves the highlight onto the tab,
    /// resets the list, and fills rows from the first group whose mKey matches the tab's key.
    /// </summary>
    public void TopClick (AchieveTop topbutton)
    {
        if (CurTop == topbutton)
        {
            return;
        }
        CurTop = topbutton;
        
        if (!TopSelected.gameObject.activeSelf)
        {
            TopSelected.gameObject.SetActive(true);
        }
        TopSelected.localPosition = topbutton.transform.localPosition;
        ClearCenterObj();
        foreach (AchieveDate date in mAchieveDate)
        {
            if (date.mKey == topbutton.mKey)
            {
                for (int i = 0; i < date.mContent.Count; ++i)
                {
                    AchieveCenter center;
                    if (AllCenterObj.Count > i)
                    {
                        center = AllCenterObj[i];
                    }
                    else
                    {
                        GameObject obj = GameObject.Instantiate(CenterObj) as GameObject;
                        obj.transform.parent = CenterTran;
                        obj.transform.localScale = Vector3.one;
                        center = obj.GetComponent<AchieveCenter>();
                        AllCenterObj.Add(center);
                    }
                    center.gameObject.SetActive(true);
                    // Rows stack downward from the top of CenterTran.
                    center.transform.localPosition = new Vector3(0f, -CenterDis * i);
                    center.SetDate(date, date.mContent[i]);
                    
                    // Scrolls the opened entry into view only when it is past row 1, clamped so
                    // the last three rows end the list. Example with 10 entries: i = 9 gives max =
                    // 7 and limit = 62, so y = -20 + 910 + 62 = 952 and clipOffset.y = -905. i = 4
                    // gives y = 520 and clipOffset.y = -473.
                    if (OpenKey != 0 && date.mContent[i].mID == OpenKey)
                    {
                        if (i > 1)
                        {
                            int max = i;
                            float limit = 20f;
                            
                            if (i > date.mContent.Count - 3)
                            {
                                max = date.mContent.Count - 3;
                                limit = 62f;
                            }
                            CenterTran.localPosition = new Vector3(-80f, -20f + CenterDis * max + limit);
                            UIPanel panel = CenterTran.GetComponent<UIPanel>();
                            panel.clipOffset = new Vector2(0f, 67f - CenterDis * max - limit);
                        }
                    }
                }
                // Stops at the first matching group, so a later group with the same key is never
                // shown.
                break;
            }
        }
    }

    /// <summary>
    /// Picks the arrow state from the strip's x, and the first test wins. x at or above -546 (at
    /// most one tab scrolled) shows only the right arrow. x at or below 391 - 155 * (Count - 1)
    /// shows only the left arrow. Anything between shows both. Example with 10 tabs: the left-only
    /// bound is -1004.
    /// </summary>
    void SetTopArrow ()
    {
        if (TopTran.localPosition.x >= TopStartPosX - TopDis)
        {
            ChangeArrowAnim(2);
        }
        else if (TopTran.localPosition.x <= -(TopStartPosX + TopDis * (mAchieveDate.Count - 1)))
        {
            ChangeArrowAnim(1);
        }
        else
        {
            ChangeArrowAnim(0);
        }
    }

    /// <summary>
    /// State 0 shows both arrows bobbing, 1 only the left arrow, 2 only the right arrow, and any
    /// other value hides both. A tween is created only when none exists, so calling this every
    /// frame while dragging does not restart the bob.
    /// </summary>
    void ChangeArrowAnim (int state = -1)
    {
        TweenPosition leftt = LeftArrow.GetComponent<TweenPosition>();
        TweenPosition rightt = RightArrow.GetComponent<TweenPosition>();
        float time = 0.5f;
        switch (state)
        {
            case 0:
                if (LeftArrow.activeSelf == false)
                {
                    LeftArrow.SetActive(true);
                }
                if (RightArrow.activeSelf == false)
                {
                    RightArrow.SetActive(true);
                }

                if (leftt == null)
                {
                    // Bobs the arrow 15 units outward over 0.5 s; Loop style repeats it.
                    Vector3 leftvector = new Vector3(LeftArrowPos.x - 15f, LeftArrowPos.y, LeftArrowPos.z);
                    TweenPosition leftt1 = TweenPosition.Begin(LeftArrow, time, leftvector);
                    leftt1.from = LeftArrowPos;
                    leftt1.to = leftvector;
                    leftt1.delay = 0f;
                    leftt1.style = UITweener.Style.Loop;
                }

                if (rightt == null)
                {
                    Vector3 rightvector = new Vector3(RightArrowPos.x + 15f, RightArrowPos.y, RightArrowPos.z);
                    TweenPosition rightt1 = TweenPosition.Begin(RightArrow, time, rightvector);
                    rightt1.from = RightArrowPos;
                    rightt1.to = rightvector;
                    rightt1.delay = 0f;
                    rightt1.style = UITweener.Style.Loop;
                }
                break;
            case 1:
                if (rightt != null)
                {
                    // A hidden arrow loses its tween and snaps to its rest position, so its next
                    // tween starts from there.
                    Destroy(rightt);
                }

                if (RightArrow.activeSelf == true)
                {
                    RightArrow.SetActive(false);
                }
                RightArrow.transform.localPosition = RightArrowPos;

                if (LeftArrow.activeSelf == false)
                {
                    LeftArrow.SetActive(true);
                }
                if (leftt == null)
                {
                    Vector3 leftvector = new Vector3(LeftArrowPos.x - 15f, LeftArrowPos.y, LeftArrowPos.z);
                    TweenPosition leftt1 = TweenPosition.Begin(LeftArrow, time, leftvector);
                    leftt1.from = LeftArrowPos;
                    leftt1.to = leftvector;
                    leftt1.delay = 0f;
                    leftt1.style = UITweener.Style.Loop;
                }
                break;
            case 2:
                if (leftt != null)
                {
                    Destroy(leftt);
                }
                if (LeftArrow.activeSelf == true)
                {
                    LeftArrow.SetActive(false);
                }
                LeftArrow.transform.localPosition = LeftArrowPos;

                if (RightArrow.activeSelf == false)
                {
                    RightArrow.SetActive(true);
                }
                if (rightt == null)
                {
                    Vector3 rightvector = new Vector3(RightArrowPos.x + 15f, RightArrowPos.y, RightArrowPos.z);
                    TweenPosition rightt1 = TweenPosition.Begin(RightArrow, time, rightvector);
                    rightt1.from = RightArrowPos;
                    rightt1.to = rightvector;
                    rightt1.delay = 0f;
                    rightt1.style = UITweener.Style.Loop;
                }
                break;
            default:
                if (leftt != null)
                {
                    Destroy(leftt);
                }
                if (rightt != null)
                {
                    Destroy(rightt);
                }
                
                if (LeftArrow.activeSelf == true)
                {
                    LeftArrow.SetActive(false);
                }
                if (RightArrow.activeSelf == true)
                {
                    RightArrow.SetActive(false);
                }

                LeftArrow.transform.localPosition = LeftArrowPos;
                RightArrow.transform.localPosition = RightArrowPos;
                break;
        }
    }

    /// <summary>
    /// Downloads the version text. On a network error it falls back to the cached JSON if that is
    /// non-empty. If the text parses to an int greater than the cached version, the JSON is
    /// downloaded; otherwise the cache is used. A version that does not parse shows an alert and
    /// loads nothing.
    /// </summary>
    IEnumerator DownLoadVer()
    {
        string url = @"http://" + Global.GetBestIP() +
          @"/asset/qmsf/data/json/achieve/" + VerFileName;
        WWW www = new WWW(url);
        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error + "\n" + "URL = " + url);
            string json = GetLocalJson();
            if (!string.IsNullOrEmpty(json)) GetJsonDate(json);
        }
        else
        {
            string verstring = www.text.Trim();
            int netver = 0;
            if (int.TryParse(verstring, out netver))
            {
                int localver = GetLocalVer();
                if (netver > localver)
                {
                    // The version bytes are passed along so they are written only together with a
                    // successfully downloaded JSON.
                    StartCoroutine(GetNetJson(www.bytes));
                }
                else
                {
                    string json = GetLocalJson();
                    GetJsonDate(json);
                }
            }
            else
            {
                Global.Alert("服务器异常，请联系管理员！");
            }
        }
    }

    /// <summary>
    /// Downloads the JSON. On an error it falls back to the cache. On success it saves both files
    /// before parsing, so the next GetLocalVer sees the new version. An empty body is still saved
    /// but not parsed.
    /// </summary>
    IEnumerator GetNetJson(byte[] netverbytes)
    {
        string url = @"http://" + Global.GetBestIP() +
          @"/asset/qmsf/data/json/achieve/" + JsonFileName;
        WWW www = new WWW(url);
        yield return www;

        if (www.error != null)
        {
            Debug.Log(www.error + "\n" + "URL = " + url);
            string json = GetLocalJson();
            if (!string.IsNullOrEmpty(json)) GetJsonDate(json);
        }
        else
        {
            SaveNetParam(netverbytes, www.bytes);
            string json = www.text.Trim();
            if (!string.IsNullOrEmpty(json))
            {
                GetJsonDate(json);
            }
            else
            {
                Debug.Log("NetJsonIsNullOrEmpty");
            }
        }
    }

    /// <summary>
    /// Returns 0 when either cache file is missing or the read or parse fails, so any positive
    /// server version counts as newer.
    /// </summary>
    int GetLocalVer()
    {
        int ver = 0;
        if (File.Exists(LocalSavePath + VerFileName) && File.Exists(LocalSavePath + JsonFileName))
        {
            try
            {
                byte[] bytes = Global.ReadBytes(LocalSavePath + VerFileName);
                string verstring = Encoding.UTF8.GetString(bytes);
                int.TryParse(verstring, out ver);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }
        return ver;
    }
    
    /// <summary>
    /// Returns an empty string when there is no cache or the read fails. The error fallbacks check
    /// for that before parsing.
    /// </summary>
    string GetLocalJson ()
    {
        string json = string.Empty;
        if (File.Exists(LocalSavePath + JsonFileName))
        {
            try
            {
                byte[] bytes = Global.ReadBytes(LocalSavePath + JsonFileName);
                json = Encoding.UTF8.GetString(bytes);
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }
        }
        return json;
    }

    /// <summary>
    /// Overwrites both cache files with the server copies. Failures are logged and not rethrown.
    /// </summary>
    void SaveNetParam (byte[] netverbytes, byte[] netjsonbytes)
    {
        try
        {
            Global.WriteBytes(LocalSavePath + VerFileName, netverbytes);
            Global.WriteBytes(LocalSavePath + JsonFileName, netjsonbytes);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }
    
    /// <summary>
    /// The JSON holds optional "tiplabel" and "levellabel" strings, plus a "date" array of groups
    /// {key, count, title, special, content[]} whose entries are {id, name, need, achieve, reward,
    /// item}. Numbers arrive as strings and stay 0 when TryParse fails. Any cast or parse exception
    /// stops the rest and is logged with the text. CreatTopObj runs only if at least one group was
    /// appended.
    /// </summary>
    void GetJsonDate (string text)
    {
        try
        {
            JsonData json = JsonMapper.ToObject(text.Trim());
            if (json != null)
            {
                if (LoginController.JsonDataContainsKey(json, "tiplabel"))
                {
                    TipLabel.text = (string)json["tiplabel"];
                }

                if (LoginController.JsonDataContainsKey(json, "levellabel"))
                {
                    LevelLabel.text = (string)json["levellabel"];
                }

                if (LoginController.JsonDataContainsKey(json, "date"))
                {
                    JsonData dates = json["date"];
                    if (dates != null)
                    {
                        for (int i = 0; i < dates.Count; ++i)
                        {
                            JsonData date = dates[i];
                            if (date != null)
                            {
                                AchieveDate achievedate = new AchieveDate();
                                if (LoginController.JsonDataContainsKey(date, "key"))
                                {
                                    int.TryParse((string)date["key"], out achievedate.mKey);
                                }
                                if (LoginController.JsonDataContainsKey(date, "count"))
                                {
                                    int.TryParse((string)date["count"], out achievedate.mCount);
                                }
                                if (LoginController.JsonDataContainsKey(date, "title"))
                                {
                                    achievedate.mTitle = (string)date["title"];
                                }
                                if (LoginController.JsonDataContainsKey(date, "special"))
                                {
                                    int.TryParse((string)date["special"], out achievedate.mSpecial);
                                }
                                if (LoginController.JsonDataContainsKey(date, "content"))
                                {
                                    JsonData contents = date["content"];
                                    if (contents != null)
                                    {
                                        for (int j = 0; j < contents.Count; ++j)
                                        {
                                            JsonData param = contents[j];
                                            if (param != null)
                                            {
                                                AchieveParam achievecountent = new AchieveParam();
                                                if (LoginController.JsonDataContainsKey(param, "id"))
                                                {
                                                    int.TryParse((string)param["id"], out achievecountent.mID);
                                                }
                                                if (LoginController.JsonDataContainsKey(param, "name"))
                                                {
                                                    achievecountent.mName = (string)param["name"];
                                                }
                                                if (LoginController.JsonDataContainsKey(param, "need"))
                                                {
                                                    int.TryParse((string)param["need"], out achievecountent.mNeed);
                                                }
                                                if (LoginController.JsonDataContainsKey(param, "achieve"))
                                                {
                                                    achievecountent.mAchieve = (string)param["achieve"];
                                                }
                                                if (LoginController.JsonDataContainsKey(param, "reward"))
                                                {
                                                    achievecountent.mReward = (string)param["reward"];
                                                }
                                                if (LoginController.JsonDataContainsKey(param, "item"))
                                                {
                                                    // The item string is split on '_' with empty pieces
                                                    // dropped. Examples: "a_b" gives [a, b], "a" becomes
                                                    // "a_" and gives [a], and "_a__b" gives [a, b].
                                                    string itemtext = (string)param["item"];
                                                    if (!string.IsNullOrEmpty(itemtext))
                                                    {
                                                        if (!itemtext.Contains("_"))
                                                        {
                                                            itemtext += "_";
                                                        }
                                                        string[] itemarray = itemtext.Split('_');
                                                        for (int k = 0; k < itemarray.Length; ++k)
                                                        {
                                                            if (string.IsNullOrEmpty(itemarray[k]))
                                                            {
                                                                continue;
                                                            }
                                                            achievecountent.mItem.Add(itemarray[k]);
                                                        }
                                                    }
                                                }
                                                achievedate.mContent.Add(achievecountent);
                                            }
                                        }
                                    }
                                }
                                // A group is added even when it has no "content" or its entries
                                // list is empty.
                                mAchieveDate.Add(achievedate);
                            }
                        }

                        if (mAchieveDate.Count > 0)
                        {
                            CreatTopObj();
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.Log(e.Message + "\n" + text);
        }
    }

    /// <summary>
    /// Hides and clears every pooled tab and returns the strip to its start with zero clip offset.
    /// The 812-wide clip region is centred at x = 391 - 80 = 311, which offsets the panel's -391
    /// position. Progress is cleared too, so CreatTopObj can accumulate TotalCount from zero.
    /// </summary>
    void ClearTopObj()
    {
        for (int i = 0; i < AllTopObj.Count; ++i)
        {
            if (AllTopObj[i] != null)
            {
                AllTopObj[i].Clear();
                AllTopObj[i].gameObject.SetActive(false);
            }
        }

        TopTran.localPosition = new Vector3(TopStartPosX, 91f);
        UIPanel panel = TopTran.GetComponent<UIPanel>();
        panel.clipOffset = new Vector2(0f, 0f);
        panel.baseClipRegion = new Vector4(-TopStartPosX - 80, 0, 812f, 150f);
        panel.clipSoftness = new Vector2(10f, 1f);
        ClearProgress();
    }

    void ClearProgress()
    {
        // Zeroes both counters, blanks every label, empties the bar and returns the marker to the
        // position Awake uses.
        mCount = 0;
        TotalCount = 0;
        mLevelLabel.text = string.Empty;
        foreach (UILabel label in AllCountLabel)
        {
            if (label != null)
            {
                label.text = string.Empty;
            }
        }
        ProgressBar.fillAmount = 0f;
        LevelLight.transform.localPosition = new Vector3(363f, 117f, 0f);
    }

    /// <summary>
    /// Hides and clears every pooled row and resets the list panel. Any SpringPanel is destroyed so
    /// a running spring scroll cannot pull the list away from the reset position.
    /// </summary>
    void ClearCenterObj()
    {
        for (int i = 0; i < AllCenterObj.Count; ++i)
        {
            if (AllCenterObj[i] != null)
            {
                AllCenterObj[i].Clear();
                AllCenterObj[i].gameObject.SetActive(false);
            }
        }
        SpringPanel spr = CenterTran.GetComponent<SpringPanel>();
        if (spr != null)
        {
            GameObject.Destroy(spr);
        }
        // y = -20 with clipOffset.y = 67 is the unscrolled pair that TopClick's scroll math
        // offsets from; the two sum to 47 in every position it sets.
        CenterTran.localPosition = new Vector3(-80f, -20f);
        UIPanel panel = CenterTran.GetComponent<UIPanel>();
        panel.clipOffset = new Vector2(0f, 67f);
        panel.baseClipRegion = new Vector4(0f, -164f, 900f, 354f);
        panel.clipSoftness = new Vector2(1f, 1f);
    }
}

/// <summary>
/// One tab group parsed from the "date" array. TopClick matches mKey against the tab's key, mCount
/// adds into TotalCount, and mContent supplies the list rows.
/// </summary>
public class AchieveDate
{
    public int mKey;
    public int mCount;
    public int mSpecial;
    public string mTitle = string.Empty;
    public List<AchieveParam> mContent = new List<AchieveParam>();
}

/// <summary>
/// One achievement entry. mID is compared with OpenKey and with event ids in AchieveTip, and mItem
/// holds the pieces of the '_'-separated item string.
/// </summary>
public class AchieveParam
{
    public int mID;
    public int mNeed;
    public string mName = string.Empty;
    public string mAchieve = string.Empty;
    public string mReward = string.Empty;
    public List<string> mItem = new List<string>();
}
