/*
 * Runs an NGUI notice window with three tabs: an announcement list, an FAQ page and an about-game
 * page. Init takes a string dictionary of tab settings and the announcement list held by the login
 * controller, sorts that list and builds one list entry per item; if the list is empty it opens
 * the about tab instead. Announcement text is fetched by a form POST to getjson.php on the host
 * from Global.GetBestIP. FAQ and about text is read first from a versioned local cache file, and
 * is downloaded and cached when that file is missing. All text is split into 3900-character pages,
 * and a chain of coroutines creates one stacked label per page, while mPanelState (0 list, 1 FAQ,
 * 2 about) decides how the shared detail view behaves.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using InterMsg;

public class BullentinController : CustomBehavior
{
    public UIPanel CommonTran;
    public UIPanel SpecialTran;
    public UIPanel ContentTran;

    public UIScrollBar mScrollBar;
    public UIScrollBar ContentScrollBar;
    
    public UIScrollView mScrollView;
    public UIScrollView ContentScrollView;

    public GameObject GGPrefab;
    public GameObject LabelPrefab;
    public GameObject AllPrePanel;
    public GameObject DespPanel;
    
    public UISprite GGButtonBG;
    public UISprite FAQButtonBG;
    public UISprite AboutButtonBG;
    
    public UILabel mTitle;
    public UILabel mTime;
    public UILabel DetailBack;
    
    /// <summary>
    /// Current tab: 0 is the announcement list or one announcement's detail, 1 is FAQ and 2 is
    /// about. Each tab handler returns early when this already holds its own value.
    /// </summary>
    public int mPanelState = 0;
    /// <summary>
    /// Count of type "21" entries placed on CommonTran; more than three turns on the list scroll
    /// view and bar.
    /// </summary>
    public int CommNum = 0;
    
    private UIMsgReceive mUIMsgReceive;
    /// <summary>
    /// Arrow frame for the back label animation, cycling through 0..3.
    /// </summary>
    private int ArrowCount = 0;
    private int TotalPage = 0;
    /// <summary>
    /// Running vertical position where the next content page label is placed; reset to 113.5 before
    /// each build.
    /// </summary>
    private float mPosY = 0;
    /// <summary>
    /// Maximum characters per content label. For example, 8000 characters make three pages of 3900,
    /// 3900 and 200.
    /// </summary>
    private int PageLength = 3900;
    /// <summary>
    /// Delay before a label's height is read; the next page waits this plus 0.05 s, so it is placed
    /// after mPosY has been moved.
    /// </summary>
    private float FreshTime = 0.1f;
    private float BackLabelChangeTime = 0.0f;
    private bool ShowDetail = false;
    private IpAddr[] mAllIPList;
    
    /// <summary>
    /// Page text keyed by 1-based page number, rebuilt for every detail that is shown.
    /// </summary>
    private Dictionary<int, string> AllmContent = new Dictionary<int, string>();
    private List<BullentinData> mDataList = new List<BullentinData>();
    /// <summary>
    /// Tab settings passed to Init. Keys read here: FAQggID, AboutGameggID, FAQVersion,
    /// AboutGameVersion, FAQString and AboutGameString.
    /// </summary>
    private Dictionary<string, string> mBullentinString = new Dictionary<string, string>();
    #region 页面初始化

    public override void Init(object param)
    {
        base.Init(param);
        // With `as`, any param that is not a string dictionary gives null here instead of
        // throwing.
        mBullentinString = param as Dictionary<string, string>;
        mAllIPList = Initializer.GetInstance().GetAllIps();
        mUIMsgReceive = Global.mUIReceive.GetComponent<UIMsgReceive>();
        if (mUIMsgReceive != null)
        {
            LoginController mLoginController = mUIMsgReceive._LoginController;
            if (mLoginController != null)
            {
                // This is the same list object the login controller holds, so the in-place Sort in
                // InitBullentin reorders it there too.
                mDataList = mLoginController.mBullentinDataList;
                if (mDataList != null)
                    InitBullentin();
            }
        }
    }

    void Start()
    {
        mScrollBar.barSize = 0.231884f;
        mScrollBar.Velvovan_IsChange = true;
        ContentScrollBar.barSize = 0.21334f;
        ContentScrollBar.Velvovan_IsChange = true;
    }

    void Update()
    {
        if (ShowDetail)
        {
            // Dividing by timeScale turns scaled delta into real elapsed time, so the arrow
            // animation keeps its pace when the game time scale changes.
            BackLabelChangeTime += Time.deltaTime / Time.timeScale;
            // Every 0.3 s the back label advances one frame: no arrows, then one, two and three,
            // and then it wraps to none.
            if (BackLabelChangeTime >= 0.3f)
            {
                BackLabelChangeTime = 0f;
                switch (ArrowCount)
                {
                    case 0:
                        DetailBack.text = "返回";
                        break;
                    case 1:
                        DetailBack.text = "< 返回";
                        break;
                    case 2:
                        DetailBack.text = "<< 返回";
                        break;
                    case 3:
                        DetailBack.text = "<<< 返回";
                        break;
                }
                ArrowCount++;
                if (ArrowCount > 3)
                    ArrowCount = 0;
            }
        }

    }

    #endregion

    #region 系统方法


    public void InitBullentin()
    {
        // Both branches build the first view; the else branch leaves mPanelState at 2 only if
        // About_Click finds an AboutGameggID.
        if(mDataList.Count > 0)
        {	
        		mDataList.Sort();
            SetGongGaoPrefab();
        }
        else //当公告内容为空时，直接跳转到游戏介绍列表（没有公告内容时需要提供游戏介绍）
        {
        		About_Click();
        }
    }


    #endregion

    #region 按钮点击事件

    public void GongGao_Click()
    {
        if (mPanelState == 0)
            return;
        else
        {
            // The chosen tab uses the red sprite at height 96 and the other two use the black one
            // at 46; every tab handler sets all three buttons.
            GGButtonBG.spriteName = "shangan_hong_2";
            GGButtonBG.width = 138;
            GGButtonBG.height = 96;
            FAQButtonBG.spriteName = "shangan_hei";
            FAQButtonBG.width = 138;
            FAQButtonBG.height = 46;
            AboutButtonBG.spriteName = "shangan_hei";
            AboutButtonBG.width = 138;
            AboutButtonBG.height = 46;

            mPanelState = 0;
            // Returning to state 0 always shows the list view and not a previously opened detail.
            BackToList_Click();
        }
    }
    
    

    public void FAQ_Click()
    {
        if (mPanelState == 1)
            return;
        else
        {
            // A missing or empty id leaves the tab and its state unchanged, so the click does
            // nothing.
            if (!mBullentinString.ContainsKey("FAQggID") || string.IsNullOrEmpty(mBullentinString["FAQggID"]))
                return;
            GGButtonBG.spriteName = "shangan_hei";
            GGButtonBG.width = 138;
            GGButtonBG.height = 46;
            FAQButtonBG.spriteName = "shangan_hong_2";
            FAQButtonBG.width = 138;
            FAQButtonBG.height = 96;
            AboutButtonBG.spriteName = "shangan_hei";
            AboutButtonBG.width = 138;
            AboutButtonBG.height = 46;

            mPanelState = 1;
            ShowDetail_Click(null);
        }
    }
    
    public void About_Click()
    {
        if (mPanelState == 2)
            return;
        else
        {
            // Same guard as the FAQ tab, for the about-game id.
            if (!mBullentinString.ContainsKey("AboutGameggID") || string.IsNullOrEmpty(mBullentinString["AboutGameggID"]))
                return;
            GGButtonBG.spriteName = "shangan_hei";
            GGButtonBG.width = 138;
            GGButtonBG.height = 46;
            FAQButtonBG.spriteName = "shangan_hei";
            FAQButtonBG.width = 138;
            FAQButtonBG.height = 46;
            AboutButtonBG.spriteName = "shangan_hong_2";
            AboutButtonBG.width = 138;
            AboutButtonBG.height = 96;

            mPanelState = 2;
            ShowDetail_Click(null);
        }
    }
    
    public void BackToList_Click()
    {
        //移除之前的Label
        DestroyLabels();

        //重置公告列表位置
        ReSetDragPanel();

        //如果公告数量大于3启用滚动条
        if (CommNum > 3)
        {
            mScrollView.enabled = true;
            mScrollBar.gameObject.SetActive(true);
        }
        else
        {
            mScrollView.enabled = false;
            mScrollBar.gameObject.SetActive(false);
        }
        AllPrePanel.SetActive(true);
        DespPanel.SetActive(false);

        ShowDetail = false;

        mTitle.text = string.Empty;
        mTime.text = string.Empty;
    }

    private void ShowDetail_Click(BullentinData mData = null)
    {
        //移除之前的Label
        DestroyLabels();

        //重置公告详细列表位置
        ReSetContentDragPanel();

        // Swaps the list for the detail panel and raises the loading overlay to depth 550 so it
        // sits above both; every finishing path in the coroutines puts it back to depth 5 and
        // hides it.
        AllPrePanel.SetActive(false);
        DespPanel.SetActive(true);
        mUIMsgReceive.SetDepth(mUIMsgReceive.JiaZai, 550, 0);
        mUIMsgReceive.JiaZai.SetActive(true);

        switch (mPanelState)
        {
            // In state 0 the coroutine reads mData's fields, so this case needs a non-null item;
            // FAQ and about pass null and take the other cases.
            case 0:
                ShowDetail = true;
                DetailBack.gameObject.SetActive(true);
                // Coroutines started by name can be stopped by name, so a request still running
                // from an earlier click is cancelled before a new one starts.
                StopCoroutine("GetBullebtinContent");
                StartCoroutine("GetBullebtinContent", mData);
                break;

            case 1:
                ShowDetail = false;
                DetailBack.gameObject.SetActive(false);
                if (mBullentinString.ContainsKey("FAQggID"))
                {
                    StopCoroutine("GetContent");
                    StartCoroutine("GetContent", mBullentinString["FAQggID"]);
                }
                break;

            case 2:
                ShowDetail = false;
                DetailBack.gameObject.SetActive(false);
                if (mBullentinString.ContainsKey("AboutGameggID"))
		    {
		    		StopCoroutine("GetContent");
	                    StartCoroutine("GetContent", mBullentinString["AboutGameggID"]);
		    }
                break;
        }
    }
    #endregion 
    #region 公告部分
    //获取游戏公告内容
    private IEnumerator GetBullebtinContent(BullentinData mData)
    {
        // A channel such as "x_y" gives operating "x" and platform "y". Without an underscore, or
        // with an empty channel, both stay empty strings.
        string channel = mUIMsgReceive.m_Recieve.getChannel();
        string operating = string.Empty;
        string platform = string.Empty;
        string ggid = mData.ggID.ToString();
        string uid = mUIMsgReceive.m_Recieve.uid;
        string extra = Recieve.GetSDKValue("SDK_LOGIN_EXTRA");
        string currentVer = SDKApi.getVersion();
        if (!string.IsNullOrEmpty(channel))
        {
            string[] data = channel.Split('_');
            if (data.Length > 1)
            {
                operating = data[0];
                platform = data[1];
            }
        }
		
        WWWForm form = new WWWForm();
        form.AddField("func", "getNoticeContent");
        form.AddField("operating", operating);
        form.AddField("platform", platform);
        form.AddField("ggid", ggid);
        form.AddField("uid", uid);
        form.AddField("extra", extra);
        form.AddField("version", currentVer);
        // Unity's WWW sends the form as a POST; yielding it suspends the coroutine until the
        // response or an error arrives.
        WWW getData = new WWW("http://" + Global.GetBestIP() + "/server/getjson.php", form);
        if (getData != null)
        {
            yield return getData;
            // On error only the loading overlay is cleared; the detail panel stays open with no
            // title or content.
            if (getData.error != null)
            {
                Debug.Log("getData.error = " + getData.error);
                mUIMsgReceive.SetDepth(mUIMsgReceive.JiaZai, 5, 0);
                mUIMsgReceive.JiaZai.SetActive(false);
            }
            else
            {
                mUIMsgReceive.SetDepth(mUIMsgReceive.JiaZai, 5, 0);
                mUIMsgReceive.JiaZai.SetActive(false);
                mTitle.text = Replacebr(mData.title);
                mTitle.transform.localPosition = new Vector3(0f, 92f, 0f);
                // Keeps only the text before the first space of each start and end time, joined
                // with " ~ ".
                mTime.text = Replacebr(mData.startTime.Substring(0, mData.startTime.IndexOf(" "))) + " ~ " + Replacebr(mData.endTime.Substring(0, mData.endTime.IndexOf(" ")));
                TotalPage = 0;
                AllmContent.Clear();
                if (string.IsNullOrEmpty(getData.text))
		    {
		    		TotalPage = 1;
                    AllmContent.Add(1, "暂无内容");
		    }
                else if (getData.text.Length <= PageLength)
                {
                    TotalPage = 1;
                    AllmContent.Add(1, getData.text);
                }
                else
                {
                    // Page count rounds up: 7800 characters give exactly 2 pages, while 7801 give
                    // 3, the last holding one character.
                    if (getData.text.Length % PageLength == 0)
                        TotalPage = getData.text.Length / PageLength;
                    else
                        TotalPage = getData.text.Length / PageLength + 1;
                    for (int i = 1; i < TotalPage + 1; i++)
                    {
                        if (i == TotalPage)
                        {
                            // The last page takes the rest of the string, because a fixed 3900
                            // length would run past the end on a short final page.
                            AllmContent.Add(i, getData.text.Substring(PageLength * (i - 1)));
                        }
                        else
                        {
                            AllmContent.Add(i, getData.text.Substring(PageLength * (i - 1), PageLength));
                        }
                    }
                }
                SetContentLabels();
            }
        }
    }
    //获取游戏介绍群文件公告，FAQ，关于游戏等其他形式公告内容。
    private IEnumerator GetContent(string ggID)
    {
        string localpath = string.Empty;
        // localpath stays empty when the version key is missing; File.Exists then returns false,
        // so the text is downloaded but not cached.
        switch (mPanelState)
        {
                     case 1:
                         if (mBullentinString.ContainsKey("FAQVersion"))
                             localpath = Global.APP_Path + "/cache1/data/notice/faq/" + mBullentinString["FAQVersion"] + ".txt";
                        break;

            case 2:
                if (mBullentinString.ContainsKey("AboutGameVersion"))
                    localpath = Global.APP_Path + "/cache1/data/notice/aboutgame/" + mBullentinString["AboutGameVersion"] + ".txt";
                break;
        }
        // The cache file is named by version, so a new version value misses the cache and triggers
        // a fresh download.
        if (File.Exists(localpath))
        {
            SetOtherContent(Encoding.UTF8.GetString(Global.ReadBytes(localpath)));
        }
        else
        {
            string channel = mUIMsgReceive.m_Recieve.getChannel();
            string operating = string.Empty;
            string platform = string.Empty;
            string uid = mUIMsgReceive.m_Recieve.uid;
            string extra = Recieve.GetSDKValue("SDK_LOGIN_EXTRA");
            string currentVer = SDKApi.getVersion();
            if (!string.IsNullOrEmpty(channel))
            {
                string[] data = channel.Split('_');
                if (data.Length > 1)
                {
                    operating = data[0];
                    platform = data[1];
                }
            }

            WWWForm form = new WWWForm();
            form.AddField("func", "getNoticeContent");
            form.AddField("operating", operating);
            form.AddField("platform", platform);
            form.AddField("ggid", ggID);
            form.AddField("uid", uid);
            form.AddField("extra", extra);
            form.AddField("version", currentVer);
            WWW getData = new WWW("http://" + Global.GetBestIP() + "/server/getjson.php", form);
            if (getData != null)
            {
                yield return getData;
                if (getData.error != null)
                {
                    Debug.Log("getData.error = " + getData.error);
                    mUIMsgReceive.SetDepth(mUIMsgReceive.JiaZai, 5, 0);
                    mUIMsgReceive.JiaZai.SetActive(false);
                }
                else
                {
                    // Displays the text first, so a failure while writing the cache does not hide
                    // the content that was downloaded.
                    SetOtherContent(getData.text);
					//保存信息到本地
					if(!string.IsNullOrEmpty(localpath) && localpath.Contains("/"))
					{
						// Removes the whole cache directory and every file in it, including files
						// for other versions, before writing the new one.
						string dirPath = localpath.Substring(0, localpath.LastIndexOf('/'));
						if(Directory.Exists(dirPath))
						{
							Directory.Delete(dirPath, true);
						}
						Global.WriteBytes(localpath, getData.bytes);
					}
                }
            }
        }
    }
    //显示游戏介绍等上form另外一个接口的其他公告内容
    private void SetOtherContent(string date)
    {
        // Clears the loading overlay here because a cache hit reaches this method without any
        // network wait.
        mUIMsgReceive.SetDepth(mUIMsgReceive.JiaZai, 5, 0);
        mUIMsgReceive.JiaZai.SetActive(false);
        // Title sits at y 85 for FAQ and about, while announcements place it at y 92 beside a time
        // line.
        mTitle.transform.localPosition = new Vector3(0f, 85f, 0f);
        switch (mPanelState)
        {
            case 1:
                if (mBullentinString.ContainsKey("FAQString")) 
                    mTitle.text = mBullentinString["FAQString"] ;
                break;

            case 2:
                if (mBullentinString.ContainsKey("AboutGameString"))
                    mTitle.text = mBullentinString["AboutGameString"] ;
                break;
        }
        mTime.text =  string.Empty;
        TotalPage = 0;
        AllmContent.Clear();
        // Same paging as announcements: empty text becomes a single placeholder page, and longer
        // text is cut into 3900-character pages with a shorter last one.
        if (string.IsNullOrEmpty(date))
	    {  
	        TotalPage = 1;
                AllmContent.Add(1, "暂无内容");
	    }
        else if (date.Length <= PageLength)
        {
            TotalPage = 1;
            AllmContent.Add(1, date);
        }
        else
        {
            if (date.Length % PageLength == 0)
                TotalPage = date.Length / PageLength;
            else
                TotalPage = date.Length / PageLength + 1;
            for (int i = 1; i < TotalPage + 1; i++)
            {
                if (i == TotalPage)
                {
                    AllmContent.Add(i, date.Substring(PageLength * (i - 1)));
                }
                else
                {
                    AllmContent.Add(i, date.Substring(PageLength * (i - 1), PageLength));
                }
            }
        }
        SetContentLabels();
    }
    //生成公告内容Label，根据数据创建预设物设置相应属性
    private void SetContentLabels()
    {
        // With no pages there is nothing to build, and mPosY keeps its previous value.
        if (AllmContent == null || AllmContent.Count == 0)
            return;
        mPosY = 113.5f;
        StartCoroutine(CreatLabel());
    }
    //此处需要延迟创建prefab异步设置Label及背景高度，以便得到Prefab里UILabel的高度
    private IEnumerator CreatLabel(int page = 1, float waittime = 0)
    {
        // Page 1 waits 0 s. Later pages wait FreshTime + 0.05 s, after the previous page's
        // SetContentScroll (FreshTime) has moved mPosY down.
        yield return new WaitForSeconds(waittime);
        if (AllmContent.ContainsKey(page))
        {
            GameObject go = Instantiate(LabelPrefab) as GameObject;
            BullentinLabel mLabel = go.GetComponent<BullentinLabel>();
            mLabel.mContent.text = Replacebr(AllmContent[page]);
            // When the label uses a bitmap font, its text layout is refreshed right away so its
            // size can be read later.
            if (mLabel.mContent.bitmapFont != null)
                mLabel.mContent.UpdateNGUIText();
            go.transform.parent = ContentTran.transform;
            // Each page label goes at x -400 and the current mPosY. Pages are chained one at a
            // time, so each one sees the position left by the page before.
            go.transform.localPosition = new Vector3(-400f,mPosY, 0);
            go.transform.localScale = Vector3.one;
            // Only the first page decides whether content scrolling is enabled.
            if (page == 1)
                StartCoroutine(SetContentScroll(mLabel, true));
            else
                StartCoroutine(SetContentScroll(mLabel));
            // Starts the next page only while page numbers remain, so the recursion stops after
            // the last page.
            if(AllmContent.Count > page)
                StartCoroutine( CreatLabel(page + 1, FreshTime + 0.05f));
        }
    }
    //根据公告数量生成Prefab
    private void SetGongGaoPrefab()
    {
        float tempy = 0;
        CommNum = 0;
        foreach (BullentinData mData in mDataList)
        {
            GameObject go = Instantiate(GGPrefab) as GameObject;
            BullebtinPrefab mBullebtinPrefab = go.GetComponent<BullebtinPrefab>();
            switch (mData.Type)
            {
                // Type "22" items all go at the origin of SpecialTran, while type "21" items stack
                // downward on CommonTran. Any other Type value leaves the instance unparented and
                // uncounted.
                case "22":
                    go.transform.parent = SpecialTran.transform;
                    go.transform.localPosition = Vector3.zero;
                    break;
                case "21":
                    go.transform.parent = CommonTran.transform;
                    go.transform.localPosition = new Vector3(0 , tempy ,0f);
                    // Each common entry moves the next one down by its background height plus a
                    // 10-unit gap.
                    tempy -= mBullebtinPrefab.BG.height + 10;
                    CommNum ++;
                    break;
            }
            go.transform.localScale = Vector3.one;
            // The controller's own GameObject is passed along with the data.
            mBullebtinPrefab.SetData(gameObject, mData);
        }
        //设置滚动条
        ReSetDragPanel();
        if (CommNum > 3)
        {
            mScrollView.enabled = true;
            mScrollBar.gameObject.SetActive(true);
        }
        else
        {
            mScrollView.enabled = false;
            mScrollBar.gameObject.SetActive(false);
        }
    }

    private string Replacebr(string desp)
    {
        // Turns each "[br]" marker into a newline; null or empty input is returned unchanged.
        if (!string.IsNullOrEmpty(desp))
            desp =  desp.Replace("[br]", "\n");
        return desp;
    }




    #endregion
    #region 系统方法
    //根据是否需要滚动条来判断是否显示滚动条和重置滚动条滚动区域之外的部分
    private void ReSetDragPanel()
    {
        // A SpringPanel left over from an earlier drag could keep moving the panel after this
        // reset, so it is removed first.
        SpringPanel mSpringPanel = CommonTran.GetComponent<SpringPanel>();
        if (mSpringPanel != null)
            Destroy(mSpringPanel);
        // Position and clip offset are reset together so that the clip region lines up with the
        // top of the list.
        CommonTran.transform.localPosition = new Vector3(0f,88f,0);

        CommonTran.clipOffset = new Vector2(0f, 10f);
        CommonTran.baseClipRegion = new Vector4(0f, -98f, 870, 284f);
        CommonTran.clipSoftness = new Vector2(11, 11);
            
        mScrollBar.value = 0;
        mScrollView.enabled = false;
        mScrollBar.gameObject.SetActive(false);
    }

    private void ReSetContentDragPanel()
    {
        SpringPanel mSpringPanel = ContentTran.GetComponent<SpringPanel>();
        if (mSpringPanel != null)
            Destroy(mSpringPanel);
        // Same reset for the content panel, using its own position and clip values.
        ContentTran.transform.localPosition = new Vector3(0f,-111f,0);
        ContentTran.clipOffset = new Vector2(0f, -9f);
        ContentTran.baseClipRegion = new Vector4(0f, -18f, 870, 282f);
        ContentScrollBar.value = 0;
        ContentScrollView.enabled = false;
        ContentScrollBar.gameObject.SetActive(false);
    }
    //此处延迟调用以便读取游戏公告内容长度后决定是否需要滚动条
    private IEnumerator SetContentScroll(BullentinLabel mLabel, bool IsFirst = false)
    {
		// Waits so that NGUI has laid out the label and its height can be read.
		yield return new WaitForSeconds(FreshTime);
        if (mLabel != null)
        {
               // Moves the running position down by half of this label's height before the next
               // page is placed.
               mPosY -= mLabel.mContent.height / 2;
              mLabel.mCollider.size = new Vector3(mLabel.mContent.width, mLabel.mContent.height, 0);
              // The collider is sized to the label and centered at (w/2, -h/2), so it covers the
              // area to the right of and below the label's origin.
              mLabel.mCollider.center = new Vector3(mLabel.mContent.width / 2f, -mLabel.mContent.height / 2f, 0);
            if (IsFirst)
            {
               // Scrolling is turned on when there are several pages, or when the first page is
               // taller than the clip region height (282 after ReSetContentDragPanel).
               if (AllmContent.Count > 1 || mLabel.mContent.height > ContentTran.baseClipRegion.w)
                {
                     ContentScrollView.enabled = true;
                     ContentScrollBar.gameObject.SetActive(true);
                 }
            }
        }
    }
    //移除游戏公告详细内容,删除相应Prefab
    private void DestroyLabels()
    {
        // Destroy is deferred to the end of the frame, so the children are still present while
        // this loop runs.
        foreach (Transform mTran in ContentTran.transform)
        {
            Destroy(mTran.gameObject);
        }
        StopCoroutine("CreatLabel");
        StopCoroutine("SetContentScroll");
    }
    //移除游戏公告列表详细内容,删除生成的prefab
    private void DestroyPrefabs()
    {
        // Clears list entries from both the common and the special panel; CommNum is not changed
        // here.
        foreach (Transform mTran in CommonTran.transform)
        {
            Destroy(mTran.gameObject);
        }
        foreach (Transform mTran in SpecialTran.transform)
        {
            Destroy(mTran.gameObject);
        }
    }
    #endregion


    public void PlaySound()
    {
        // Sound switching is handled entirely by Global.OpenCloseSound; no field of this
        // controller is changed.
        Global.OpenCloseSound();
    }
}
