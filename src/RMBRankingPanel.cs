/*
 * Shows a ranking panel fed by two sources: a single-server list that arrives as dispatched talk
 * messages, and an all-server list fetched as JSON over HTTP. Start sends talk 100. A talkid 0
 * reply for window 71 sets the banner and which sources are enabled, then OnSelectOne loads the
 * first enabled source. Both sources fill a reusable pool of items through PrepareItems and start
 * a timed refresh that runs only while nowPage still names that source. On the all-server page,
 * NextLight keeps moving a highlight through the top three active items.
 */
using UnityEngine;
using System.Collections;
using AFEngine;
using InterMsg;
using System.Collections.Generic;

///充值排行榜
public class RMBRankingPanel : MonoBehaviour 
{
    /// <summary>
    /// Built once from the configured PHP host; PHPRanking appends the query string for each
    /// request.
    /// </summary>
    private static string URL_RANKING = "http://" + config.PHPIP + "/server/getjson.php?func=getTopList";
    public GameObject content;
    public UITexture activityBar;
    public UISprite spriteSelectOne;
    public UISprite spriteSelectTwo;
    public UISprite spriteSelectLabelOne;
    public UISprite spriteSelectLabelTwo;
    public GameObject selectOne;
    public GameObject selectTwo;
    public RMBRankingItem itemPrefab;
    public UIGrid grid;
    public UILabel myRankLabel;
    public UIScrollBar itemScrollBar;
    /// <summary>
    /// Both flags come from the flag string in the talkid 0 reply; together they decide which
    /// select buttons appear and what each one loads.
    /// </summary>
    private bool isAllServerOpen = false;
    private bool isSingleServerOpen = false;
   
    /// <summary>
    /// Filled by a talkid 1 reply; while it is null, OnHelp sends a request instead of showing
    /// cached text.
    /// </summary>
    private string activityDesciption;
    private Recieve receive;
    private List<RMBRankingItem> itemList = new List<RMBRankingItem>();
    /// <summary>
    /// Holds empty, "single" or "all"; the refresh coroutines, OnSelectOne/OnSelectTwo and
    /// NextLight all check it to decide whether to act.
    /// </summary>
    private string nowPage = string.Empty;
    /// <summary>
    /// Starts at 4 so the first NextLight decrement lands on 3, the top of the three-item highlight
    /// cycle.
    /// </summary>
    private int nowLightIndex = 4;

    void Start()
    {
        receive = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
        InitData();
        TalkLua("100");
    }

    void OnEnable()
    {
        // The listener is active only while the panel is enabled, so replies that arrive while it
        // is hidden are dropped.
        AFEngine.MsgDispatch.AddListener(3328, OnNpcTalkWindow);
    }

    void OnDisable()
    {
        AFEngine.MsgDispatch.RemoveListener(3328, OnNpcTalkWindow);
    }

    private void InitData()
    {
        itemScrollBar.barSize = 0.15f;
        itemScrollBar.Karl_IsChange = true;
        // No select button is shown until a talkid 0 reply sets these flags.
        isAllServerOpen = isSingleServerOpen = false;
        ShowSelectButton();
    }

    private void OnNpcTalkWindow(object param)
    {
        Dictionary<object, object> h = (Dictionary<object, object>)param;
        int windowID = (int)h["windowid"];
        int talkId = (int)h["talkid"];
        string msg = (string)h["msg"];
        // Only the text before the first '?' is used, e.g. "a_01?x" becomes "a_01".
        msg = msg.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries)[0];
        // Every talk for windows other than 71 is ignored; talkid 0 is the header, 1 the help
        // text, 2 the single-server ranking.
        if (windowID != 71)
        {
            return;
        }
        switch (talkId)
        {
            case 0:
                HandleTalk0(msg);
                break;
            case 1: 
                activityDesciption = msg;
                Global.uiMsgReceive.HelpPanel.ShowHelp("活动详情", activityDesciption, 99, "Default", 792, 412);
                break;
            case 2:
                ServerRanking(msg);
                break;
        }
    }

    void HandleTalk0(string msg)
    {
        // Expected form is "<textureName>_<flags>", where the last character of the flags enables
        // all-server and the one before it enables single-server.
        string[] divs = msg.Split(new char[] { '_' }, System.StringSplitOptions.RemoveEmptyEntries);
        LoadActivityBarTexture(divs[0]);
        isAllServerOpen = IsNumberPosValue(divs[1], 1);
        isSingleServerOpen = IsNumberPosValue(divs[1], 2);
        ShowSelectButton();
        OnSelectOne();
    }

    private void LoadActivityBarTexture(string fileName)
    {
        string url = "data/rmbranking/" + fileName + ".png";
        Global.netload.LoadData(url, LoadActivityBarTextureDone);
    }

    void LoadActivityBarTextureDone(object retValue, object param)
    {
        byte[] buffer = (byte[])retValue;
        if(buffer == null){
            return;
        }

        Texture2D texture = Global.byte2texture(buffer);
        if (texture == null)
        {
            return;
        }
        activityBar.mainTexture = texture;
        activityBar.MakePixelPerfect();
        // The content root is shown only after a texture decodes, so a failed load keeps the panel
        // hidden.
        content.SetActive(true);
    }

    void ServerRanking(string msg)
    {
        // Expected form is "<entries>#<refreshSeconds>"; an entries value of "0" means an empty
        // list.
        string[] readyInfo = msg.Split(new char[] { '#' }, System.StringSplitOptions.RemoveEmptyEntries);
        if(!readyInfo[0].Equals("0"))
        {
            ShowSingleServer(readyInfo[0]);
        }
        else
        {
            PrepareItems(0);
        }
        int refreshSecond = int.Parse(readyInfo[1]);
        nowPage = "single";
        // Uses the string overloads so this stop can cancel a coroutine started by name on an
        // earlier reply.
        StopCoroutine("delayToRefreshServer");
        StartCoroutine("delayToRefreshServer", refreshSecond);
        // When both sources are enabled, single-server sits on the second button, so that button
        // is lit; otherwise it occupies the first slot.
        if(isAllServerOpen)
        {
            SetButtonSprite("shangan_hei3", "shangan_hong3");
        }else
        {
            SetButtonSprite("shangan_hong3", "shangan_hei3");
        }
    }

    private void ShowSingleServer(string content)
    {
        // Entries are '@'-separated, and list order gives the rank: the first entry is rank 1.
        string[] infoList = content.Split(new char[]{'@'}, System.StringSplitOptions.RemoveEmptyEntries);
        PrepareItems(infoList.Length);
        for (int i = 0; i < infoList.Length; i++)
        {
            itemList[i].InitWithStringData(i+1, infoList[i]);
        }
    }

    IEnumerator delayToRefreshServer(int second)
    {
        yield return new WaitForSeconds(second);
        // Does nothing if the user has switched away from the single page during the wait.
        if(nowPage.Equals("single")){
            TalkLua("102");
        }
    }

    private void PHPRanking()
    {
        string operatio = string.Empty;
        string platform = string.Empty;
        string channel = receive.getChannel();
        if(!string.IsNullOrEmpty(channel))
        {
            // A channel such as "a_b" gives operator "a" and platform "b"; with no '_' both stay
            // empty.
            string[] channelInfo = channel.Split(new char[]{'_'});
            if(channelInfo.Length > 1)
            {
                operatio = channelInfo[0];
                platform = channelInfo[1];
            }
        }
        string version = SDKApi.getVersion();
        string account = DisplayMap.mLoginName;
        string url = URL_RANKING + string.Format("&operatiog={0}&platform={1}&account={2}&version={3}", operatio, platform, account, version);
        Global.netload.LoadText(url, PHPRankingDone);
    }

    void PHPRankingDone(object retVal, object param)
    {
        if (string.IsNullOrEmpty(retVal as string))
        {
            // Clearing nowPage makes OnSelectOne request again on the next click, and it stops the
            // all-server refresh.
            nowPage = string.Empty;
            PrepareItems(0);
            return;
        }
        // Set before the status check, so a response with a status other than "1" still marks the
        // page as "all" but schedules no refresh.
        nowPage = "all";
        JsonData jObject = JsonMapper.ToObject((string)retVal);
        if (jObject["status"].ToString() != "1")
        {
            PrepareItems(0);
            return;
        }
        // The server's next_refresh value (in seconds) sets the delay before delayToRefreshPHP
        // fetches again.
        int refreshSecond = int.Parse(jObject["next_refresh"].ToString());
        StopCoroutine("delayToRefreshPHP");
        StartCoroutine("delayToRefreshPHP", refreshSecond);
        string rank = jObject["my_rank"].ToString();
        myRankLabel.text = rank;
        ShowAllServer(jObject["data"]);
        SetButtonSprite("shangan_hong3", "shangan_hei3");
    }

    IEnumerator delayToRefreshPHP(int second)
    {
        yield return new WaitForSeconds(second);
        if(nowPage.Equals("all")){
            PHPRanking();
        }
    }

    private void ShowAllServer(JsonData jData)
    {
        PrepareItems(jData.Count);
        for (int i = 0; i < jData.Count; i++)
        {
            itemList[i].InitWithJsonData(i+1, jData[i]);
        }
        // Resets the button sprites to the default layout, then starts the highlight cycle.
        ShowSelectButton();
        TryLight();
    }

    private void PrepareItems(int number)
    {
        // The pool only grows: surplus items are deactivated rather than destroyed, so entries
        // 0..number-1 are always the active ones.
        if(itemList.Count < number)
        {
            int needMakeCounts = number - itemList.Count;
            MakeItems(needMakeCounts);
        }
        for (int i = 0; i < itemList.Count; i++)
        {
            bool isActive = i < number;
            itemList[i].gameObject.SetActive(isActive);
        }
        grid.Reposition();
        // Scrolls back to the top each time the list is refilled.
        itemScrollBar.value = 0f;
    }

    private void TryLight()
    {
        NextLight();
    }

    private void NextLight()
    {
        if (nowPage.Equals("single"))
        {
            return;
        }

        // The index cycles 3, 2, 1, 3, ….
        nowLightIndex--;
        if (nowLightIndex == 0)
        {
            nowLightIndex = 3;
        }
        if (CountActiveItem() == 0)
        {
            return;
        }
        // Clamps to the number of shown items; with 2 active items, index 3 becomes 2, and the
        // next call continues from 1.
        while (nowLightIndex > CountActiveItem())
        {
            nowLightIndex--;
        }
        // NextLight is passed to ShowLight as the callback, which chains the cycle until the
        // single page is shown.
        itemList[nowLightIndex - 1].ShowLight(NextLight);
    }

    private int CountActiveItem()
    {
        int tempNowActive = 0;
        for (int i = 0; i < itemList.Count; i++)
        {
            // Counts activeSelf, which PrepareItems sets, so this equals the number last passed to
            // PrepareItems.
            if (itemList[i].gameObject.activeSelf == true)
            {
                tempNowActive++;
            }
        }
        return tempNowActive;
    }

    private void MakeItems(int number)
    {
        for (int i = 0; i < number; i++)
        {
            RMBRankingItem item = (RMBRankingItem)Instantiate(itemPrefab); 
            item.transform.parent = grid.transform;
            // Reparenting through transform.parent keeps world scale, so local scale is reset to
            // one under the grid.
            item.transform.localScale = Vector3.one;
            itemList.Add(item);
        }
    }

    void ShowSelectButton()
    {
        selectOne.gameObject.SetActive(false);
        selectTwo.gameObject.SetActive(false);
        // With both sources enabled, the first button is all-server and the second is
        // single-server; with only one enabled, just the first button is shown, labelled for that
        // source.
        if (isAllServerOpen && isSingleServerOpen)
        {
            selectOne.gameObject.SetActive(true);
            selectTwo.gameObject.SetActive(true);
            spriteSelectOne.spriteName = "shangan_hong3";
            spriteSelectTwo.spriteName = "shangan_hei3";
            spriteSelectLabelOne.spriteName = "quanqupaihang";
            spriteSelectLabelTwo.spriteName = "benqupaihang";
        }else if (isAllServerOpen)
        {
            selectOne.gameObject.SetActive(true);
            spriteSelectOne.spriteName = "shangan_hong3";
            spriteSelectLabelOne.spriteName = "quanqupaihang";
        }else if (isSingleServerOpen)
        {
            selectOne.gameObject.SetActive(true);
            spriteSelectOne.spriteName = "shangan_hong3";
            spriteSelectLabelOne.spriteName = "benqupaihang";
        }
        spriteSelectOne.MakePixelPerfect();
        spriteSelectTwo.MakePixelPerfect();
    }

    //light no
    public void OnSelectOne()
    {
        SetButtonSprite("shangan_hong3", "shangan_hei3");
        // The first button loads all-server when that source is enabled, otherwise single-server,
        // and skips the request when that page is already shown.
        if (isAllServerOpen)
        {
            if (!nowPage.Equals("all"))
            {
                PHPRanking();
            }
        }else if (isSingleServerOpen)
        {
            if (!nowPage.Equals("single"))
            {
                TalkLua("102");
            }
        }
    }

    //no light
    public void OnSelectTwo()
    {
        SetButtonSprite("shangan_hei3", "shangan_hong3");
        // The second button appears only when both sources are enabled, and it always stands for
        // single-server.
        if (isSingleServerOpen)
        {
            if (!nowPage.Equals("single"))
            {
                TalkLua("102");
            }
        }
    }

    public void OnHelp()
    {
        if (activityDesciption != null)
        {
            Global.uiMsgReceive.HelpPanel.ShowHelp("活动详情", activityDesciption, 99, "Default", 792, 412);
        }
        else
        {
            TalkLua("101");
        }
    }

    private void SetButtonSprite(string oneSpriteName, string twoSpriteName)
    {
        spriteSelectOne.spriteName = oneSpriteName;
        spriteSelectTwo.spriteName = twoSpriteName;
        spriteSelectOne.MakePixelPerfect();
        spriteSelectTwo.MakePixelPerfect();
    }

    private void TalkLua(string talkId)
    {
        Global.mInterClient.IconTalk("RMBRanking", string.Empty, talkId);
    }

    private bool IsNumberPosValue(string flags, int rightPosition)
    {
        // Only positions 1 and 2 are supported; position 1 is the last character. For "01",
        // position 1 is true and position 2 is false.
        if(rightPosition > 2){
            return false;
        }

        if(flags.Length < rightPosition){
            return false;
        }

        return flags[flags.Length - rightPosition].Equals('1');
    }
}
