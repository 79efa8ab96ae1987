/*
 * Builds an NPC dungeon panel from one tagged message: Init peels off sections in a fixed order
 * (panel name and image, description with optional recommended items, reward items, count text,
 * tips text, then buttons). Each button click sends its stored function string back to the NPC
 * through NpcTalk. Button 5 also runs a recruit cooldown countdown. Its end time is kept in a
 * static field across panel instances, so a reopened panel can resume a short remaining countdown.
 * A button tagged "guide" makes Start show a shared guide overlay on it, and disabling the panel
 * closes that overlay.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using AF;
using AFEngine;

public class DungeonsPanel : MonoBehaviour {
	public GameObject mButton1;
	public UILabel mButton1Text;
	public GameObject mButton2;
	public UILabel mButton2Text;
	public GameObject mButton3;
	public GameObject mButton4;
	public UILabel mButton4Text;
	public GameObject mButton5;
	public UILabel mButton5Text;
    public UILabel mButton5Tips;
    /// <summary>
    /// Absolute end time of the button 5 cooldown, in whole UTC seconds (ticks divided by
    /// 10,000,000). It is static, so it outlives this panel and is read by the next instance's
    /// ShowButton.
    /// </summary>
    private static long mSaveSecond = 0;
    /// <summary>
    /// Seconds left in the running countdown; it reaches -1 when the countdown finishes.
    /// </summary>
    private int mCutingSecond = 0;

    //上方半透明区字符
    public UILabel mNpcName;
	public UILabel mDungeonsInfo;
	public UILabel mDungeonsCountInfo;
	public UILabel mDungeonsTipsInfo;
	//文字介绍区Texture
	public UITexture mImage;
    public GameObject mHalfAlpha;
	//文字介绍区-物品网格Prefab
	public RewardItem mDungeonsItem;
	//文字介绍区-推荐装备网格
	public Transform mRecommendTransform;
	//文字介绍区-副本奖励网格
	public Transform mRewardTransform;
    private List<int> mRecommendItemIdList;
    private List<int> mRewardItemIdList;
    /// <summary>
    /// Set by ShowButton to the number of the last button tagged "guide"; 0 means no guide.
    /// </summary>
    private int mGuidePosition = 0;

    //点击button传给npc的id
    private int mNpcId;
    private UIMsgReceive _uiMsgRec;
    /// <summary>
    /// Blocks OnButton5Click from restarting the countdown while one is showing.
    /// </summary>
    bool isCutingTime = false;
    string mButton1TalkContent;
    string mButton2TalkContent;
    string mButton3TalkContent;
    string mButton4TalkContent;
    string mButton5TalkContent;
    string mButton5Param1;
    string mButton5Param2;

    private bool mHasGuide = false;

    void Start()
    {
        _uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
        // Init must already have run for mGuidePosition to be set, otherwise no guide is shown.
        if (mGuidePosition != 0)
        {
            LoadGuide();
        }
    }

	public void Init(object param)
	{
        Dictionary<object, object> windowparam = (Dictionary<object, object>)param;
        // The value must be a boxed uint: it is unboxed as uint, then converted, because unboxing
        // straight to int would throw.
        mNpcId = (int)(uint)windowparam["srcid"];
        string msg = (string)windowparam["msg"];
        // Sections must appear in exactly this order, since each getBeginText call consumes its
        // section from the front of msg.
        string panelParam = getBeginText(ref msg, "[/panel]");
        string[] panelParamArray = panelParam.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
        mNpcName.text = panelParamArray[0];
        // The second '_' field names the texture under TaskActivity/, and MakePixelPerfect sizes
        // the widget to it.
        mImage.mainTexture = Global.TextAssetToTexture("TaskActivity/" + panelParamArray[1]);
        mImage.MakePixelPerfect();
        string dungeonsInfoStr = getBeginText(ref msg, "[/text]");
        if (dungeonsInfoStr.Contains("[item]"))
        {
            // Takes the text before "[item]" as the description and leaves dungeonsInfoStr
            // starting at "[item]", so getBeginText can then strip the item tags.
            string dungeonsNoItemInfo = splitTo2(ref dungeonsInfoStr, "[item]");
            mDungeonsInfo.text = dungeonsNoItemInfo;
            string dungeonsInfoItem = getBeginText(ref dungeonsInfoStr, "[/item]");
            mRecommendItemIdList = getItemIds(dungeonsInfoItem);
            ShowDungeonsInfo();
        }
        else
        {
            string dungeonsNoItemInfo = dungeonsInfoStr;
            mDungeonsInfo.text = dungeonsNoItemInfo;
        }
        // Reward ids are a comma-separated list, for example "[item]101,102[/item]" gives [101,
        // 102].
        string rewardItemStr = getBeginText(ref msg, "[/item]");
        mRewardItemIdList = getItemIds(rewardItemStr);
        ShowRewards();
        string dungeonsCountInfo = getBeginText(ref msg,"[/text]");
        mDungeonsCountInfo.text = dungeonsCountInfo;
        // Hides the translucent count backdrop when the count text is empty or a single space.
        if (dungeonsCountInfo.Equals(string.Empty) || dungeonsCountInfo.Equals(" "))
        {
            mHalfAlpha.SetActive(false);
        }
        string dungeonsTipsInfo = getBeginText(ref msg, "[/text]");
        mDungeonsTipsInfo.text = dungeonsTipsInfo;
        // Whatever remains after the tips text is read as buttons.
        List<DungeonsButton> mButtonList = getButtonList(ref msg);
        ShowButton(mButtonList);
	}


    class DungeonsButton
    {
        public string mButtonName;
        public string mFunctionName;
        public int mButtonType;
        public string mGuideStr;
        public string param1;
        public string param2;
    }

    void OnDestroy()
    {
        // Saves the cooldown only when seconds remain, turning it into an absolute time. For
        // example, 12 seconds left at time T stores T+12; reopening at T+5 gives a remaining 7.
        if (mCutingSecond > 0)
        {
            long now = System.DateTime.Now.ToUniversalTime().Ticks / 10000000;
            mSaveSecond = now + mCutingSecond;
        }
    }

    /// <summary>
    /// Requires msg to begin with an opening tag that is the closing tag without '/', and to
    /// contain target. Example: "[text]abc[/text]rest" gives endPos 9 and prefix
    /// "[text]abc[/text]". Substring(6) gives "abc[/text]", dropping the last 7 characters returns
    /// "abc", and msg becomes "rest".
    /// </summary>
    string getBeginText(ref string msg,string target)
    {
        int endPos = msg.IndexOf(target);
        string panelParam = msg.Substring(0, endPos + target.Length);
        // Skips the opening tag, whose length is target.Length - 1, such as "[text]" for
        // "[/text]".
        panelParam = panelParam.Substring(target.Length - 1);
        panelParam = panelParam.Substring(0, panelParam.Length - target.Length);
        msg = msg.Substring(endPos + target.Length);
        return panelParam;
    }

    /// <summary>
    /// Unlike getBeginText, this keeps the target in msg and consumes nothing after it.
    /// </summary>
    string splitTo2(ref string msg, string target)
    {
        int endPos = msg.IndexOf(target);
        string ret = msg.Substring(0, endPos);
        msg = msg.Substring(endPos);
        return ret;
    }

    List<int> getItemIds(string msg)
    {
        List<int> ret = new List<int>();
        string[] itemStrArray = msg.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string itemStr in itemStrArray)
        {
            ret.Add(int.Parse(itemStr));
        }
        return ret;
    }

    List<DungeonsButton> getButtonList(ref string msg)
    {
        List<DungeonsButton> ret = new List<DungeonsButton>();
        // Reads buttons until msg is used up or reaches a trailing part that starts with "?_".
        while (!msg.StartsWith("?_") && msg != string.Empty)
        {
            string buttonStr = getBeginText(ref msg, "[/button]");
            DungeonsButton button = getButton(buttonStr);
            ret.Add(button);
        }
        return ret;
    }

    DungeonsButton getButton(string buttonStr)
    {
        // Fields are name_function_type, optionally followed by _guide, _param1 and _param2. Empty
        // fields are dropped by RemoveEmptyEntries, so later fields shift left.
        string[] valueArray = buttonStr.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
        DungeonsButton btn = new DungeonsButton();
        btn.mButtonName = valueArray[0];
        btn.mFunctionName = valueArray[1];
        btn.mButtonType = int.Parse(valueArray[2]);
        if (valueArray.Length >= 4)
        {
            btn.mGuideStr = valueArray[3];
        }
        if (valueArray.Length >= 5)
        {
            btn.param1 = valueArray[4];
        }
        if (valueArray.Length >= 6)
        {
            btn.param2 = valueArray[5];
        }
        return btn;
    }

    /// <summary>
    /// Recommended items go in one row, 54 units apart, at scale 0.4.
    /// </summary>
    void ShowDungeonsInfo()
    {
        for (int i = 0; i < mRecommendItemIdList.Count; i++)
        {
            RewardItem rewardInfo = Instantiate(mDungeonsItem) as RewardItem;
            rewardInfo.gameObject.transform.parent = mRecommendTransform;
            rewardInfo.gameObject.transform.localPosition = new Vector3(54 * i, 0f, 0f);
            rewardInfo.gameObject.transform.localScale = new Vector3(0.4f, 0.4f, 1);
            int itemId = mRecommendItemIdList[i];
            rewardInfo.AutoSetData(itemId, "0", null);
        }
    }

    void ShowRewards()
    {
        for (int i = 0; i < mRewardItemIdList.Count; i++)
        {
            RewardItem rewardInfo = Instantiate(mDungeonsItem) as RewardItem;
            rewardInfo.gameObject.transform.parent = mRewardTransform;
            // Spacing and scale shrink as the item count grows, and every item uses the same
            // values. Up to 4 items use 95 and 0.7, 5 use 81 and 0.6, 6 use 67 and 0.5, 7 use 57
            // and 0.5, and 8 or more use 48 and 0.4. For example, five items sit at x = 0 to 324.
            if (mRewardItemIdList.Count <= 4)
            {
                rewardInfo.gameObject.transform.localPosition = new Vector3(95 * i, 0f, 0f);
                rewardInfo.gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1);
            }
            else if (mRewardItemIdList.Count == 5)
            {
                rewardInfo.gameObject.transform.localPosition = new Vector3(81 * i, 0f, 0f);
                rewardInfo.gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 1);
            }
            else if (mRewardItemIdList.Count == 6)
            {
                rewardInfo.gameObject.transform.localPosition = new Vector3(67 * i, 0f, 0f);
                rewardInfo.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            }
            else if (mRewardItemIdList.Count == 7)
            {
                rewardInfo.gameObject.transform.localPosition = new Vector3(57 * i, 0f, 0f);
                rewardInfo.gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1);
            }
            else{
                rewardInfo.gameObject.transform.localPosition = new Vector3(48 * i, 0f, 0f);
                rewardInfo.gameObject.transform.localScale = new Vector3(0.4f, 0.4f, 1);
            }
            int itemId = mRewardItemIdList[i];
            rewardInfo.AutoSetData(itemId, "0", null);
        }
    }

    /// <summary>
    /// btnCount counts only button types 1, 2, 4 and 5. Other counts leave positions unchanged.
    /// </summary>
    void AdjustButtonPosition(int btnCount)
    {
        switch (btnCount)
        {
            case 1:
        TransformUtil.SetX(mButton1.transform, 129f);
                break;
            case 2:
        TransformUtil.SetX(mButton1.transform, 34f);
                break;
            case 3:
                // With three buttons, the layout depends on whether button 4 or button 5 is the
                // third one. If it is button 5, button 5 moves to the left and button 1 to the
                // right.
                if(mButton4.activeSelf)
                {
                    TransformUtil.SetX(mButton1.transform, -5f);
                    TransformUtil.SetX(mButton2.transform, 141f);
                    TransformUtil.SetXY(mButton4.transform, 288f, -164f);
                }
                else if (mButton5.activeSelf)
                {
                    TransformUtil.SetXY(mButton5.transform, -5f, -156f);
                    TransformUtil.SetX(mButton1.transform, 282f);
                    TransformUtil.SetX(mButton2.transform, 141f);
                }
                break;
        }
    }

	void ShowButton(List<DungeonsButton> mButtonList)
	{
        int existBtn = 0;
        foreach (DungeonsButton btn in mButtonList)
        {
            switch (btn.mButtonType)
            {
                // Button 1 is not activated here, only labelled. Type 3 below is activated but
                // gets no label and is not counted for layout.
                case 1:
                    existBtn++;
                    mButton1Text.text = btn.mButtonName;
                    mButton1TalkContent = btn.mFunctionName;
                    if (btn.mGuideStr != null && btn.mGuideStr.Equals("guide"))
                    {
                        mGuidePosition = 1;
                    }
                    break;
                case 2:
                    existBtn++;
                    mButton2.SetActive(true);
                    mButton2Text.text = btn.mButtonName;
                    mButton2TalkContent = btn.mFunctionName;
                    if (btn.mGuideStr != null && btn.mGuideStr.Equals("guide"))
                    {
                        mGuidePosition = 2;
                    }
                    break;
                case 3:
                    mButton3.SetActive(true);
                    mButton3TalkContent = btn.mFunctionName;
                    break;
                case 4:
                    existBtn++;
                    mButton4.SetActive(true);
                    mButton4Text.text = btn.mButtonName;
                    mButton4TalkContent = btn.mFunctionName;
                    if (btn.mGuideStr != null && btn.mGuideStr.Equals("guide"))
                    {
                        mGuidePosition = 4;
                    }
                    break;
                case 5:
                    existBtn++;
                    mButton5.SetActive(true);
                    mButton5Text.text = btn.mButtonName;
                    mButton5TalkContent = btn.mFunctionName;
                    mButton5Tips.gameObject.SetActive(false);
                    // Both parameters are stored before the countdown can start, because
                    // DelayCutTime parses mButton5Param2.
                    mButton5Param1 = btn.param1;
                    mButton5Param2 = btn.param2;
                    long now = System.DateTime.Now.ToUniversalTime().Ticks / 10000000;
                    long differ = mSaveSecond - now;
                    // The saved cooldown is resumed only while 1 to 29 seconds of it remain.
                    if (differ > 0 && differ < 30)
                    {
                        mCutingSecond = (int)(differ);
                        StartCoroutine(DelayCutTime(mCutingSecond));
                    }
                    if (btn.mGuideStr != null && btn.mGuideStr.Equals("guide"))
                    {
                        mGuidePosition = 5;
                    }
                    break;
                default:
                    break;
            }
        }
        AdjustButtonPosition(existBtn);
	}

    IEnumerator DelayCutTime(int second)
    {
        // The countdown runs only if the main character's level reaches the level in
        // mButton5Param2 or its reborn level is above zero. Otherwise it just clears isCutingTime.
        if (Global.mInterClient != null && Global.mInterClient.mMainCharacter != null
            && (((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mLevel >= int.Parse(mButton5Param2)
            || ((InterMsg.InterGhost)Global.mInterClient.mMainCharacter).mRebornLevel > 0))
        {
            isCutingTime = true;
            mCutingSecond = second;
            mButton5Tips.gameObject.SetActive(true);
            // Shows each value down to 0, then waits once more. For example, 3 displays 3, 2, 1
            // and 0 over about four seconds and leaves mCutingSecond at -1.
            while (mCutingSecond > -1)
            {
                mButton5Tips.text = "[00ff00]" + mCutingSecond + "秒后可再次招募[-]";
                --mCutingSecond;
                yield return new WaitForSeconds(1.0f);
            }
            mButton5Tips.gameObject.SetActive(false);
        }
        isCutingTime = false;
    }

    public void Close()
    {
        Global.OpenCloseSound();
        InterSource.Msgparam closeMsg = new InterSource.Msgparam();
        closeMsg.msgType = InterSource.MsgCode.CloseDungeonsPanel;
        _uiMsgRec.uiToui(closeMsg);
    }

    public void OnButton1Click()
    {
        Global.mInterClient.NpcTalk(mNpcId, mButton1TalkContent);
    }

    public void OnButton2Click()
    {
        Global.mInterClient.NpcTalk(mNpcId, mButton2TalkContent);
    }

    public void OnButton3Click()
    {
        Global.mInterClient.NpcTalk(mNpcId, mButton3TalkContent);
    }

    public void OnButton4Click()
    {
        Global.mInterClient.NpcTalk(mNpcId, mButton4TalkContent);
    }

    public void OnButton5Click()
    {
        // The click is always sent to the NPC; only the countdown restart is skipped while one is
        // running.
        if (!isCutingTime)
        {
            StartCoroutine(DelayCutTime(int.Parse(mButton5Param1)));
        }
        Global.mInterClient.NpcTalk(mNpcId, mButton5TalkContent);
    }

    /// <summary>
    /// The guide overlay is shared through Global.uiMsgReceive and is created once. Each position
    /// passes the matching click method name as the guide's callback.
    /// </summary>
    private void LoadGuide()
    {
        mHasGuide = true;       
        if (Global.uiMsgReceive.GuidePanel == null)
        {
            InitGuide();
        }
        if (mGuidePosition == 1)
        {
            Global.uiMsgReceive.GuidePanel.ShowGuide(mButton1.transform, "yuan", 200, 200, 2, this.gameObject, "OnButton1Click",
                null, "点击进入副本", 14, 0, false);
        }
        else if (mGuidePosition == 2)
        {
            Global.uiMsgReceive.GuidePanel.ShowGuide(mButton2.transform, "yuan", 200, 200, 2, this.gameObject, "OnButton2Click",
                null, "点击选择", 14, 0, false);
        }
        else if (mGuidePosition == 4)
        {
            Global.uiMsgReceive.GuidePanel.ShowGuide(mButton4.transform, "yuan", 200, 200, 2, this.gameObject, "OnButton4Click",
                null, "点击选择", 14, 0, false);
        }
        else if (mGuidePosition == 5)
        {
            Global.uiMsgReceive.GuidePanel.ShowGuide(mButton5.transform, "yuan", 200, 200, 2, this.gameObject, "OnButton5Click",
                null, "点击选择", 14, 0, false);
        }
    }

    private void InitGuide()
    {
        GameObject Giude = Resources.Load("GuideTips/GuideTips", typeof(GameObject)) as GameObject;
        GameObject giudeObj = Instantiate(Giude) as GameObject;
        giudeObj.transform.parent = Global.uiMsgReceive.fullShiledMgr.transform;
        // Scales the overlay by the UI camera's orthographic size and parents it to the
        // full-screen shield manager.
        giudeObj.transform.localScale = new Vector3(UICamera.mainCamera.orthographicSize, UICamera.mainCamera.orthographicSize, 1F);
        giudeObj.transform.localPosition = Vector3.zero;
        Global.uiMsgReceive.GuidePanel = giudeObj.GetComponent<GuideTip>();
        Global.uiMsgReceive.GuidePanel._XmlDataParse = Global.uiMsgReceive._xmlDataParse;
    }

    private void CloseGuide()
    {
        // Only closes the shared overlay if this panel opened the guide.
        if (mHasGuide)
        {
            mHasGuide = false;
            if (Global.uiMsgReceive.GuidePanel != null)
            {
                Global.uiMsgReceive.GuidePanel.CloseGuide(false);
            }
        }
    }

    void OnDisable()
    {
        CloseGuide();
    }
}
