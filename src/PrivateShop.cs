/*
 * Drives a four-tab shop window that exchanges short strings with the server. Each tab handler
 * sends a request code such as "100" through IconTalk. The replies come in through
 * ReceiveTalkWindow, which listens only while the component is enabled and sends each message by
 * talk id to a parser for '_', '#' and '?' separated text. Item lists are rebuilt over two frames
 * in DelayMakeItem, which destroys the old entries, repositions the grid and creates one ShopItem
 * per record. shopType is the shared state: the tab handlers set it, and the cost type, hint text,
 * dungeon entry labels and buy event codes are all chosen from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;


/// <summary>
/// Holds one selected shop at a time. Switching tabs replaces the item list, the entry labels and
/// the refresh code; nothing is kept per shop.
/// </summary>
public class PrivateShop : CustomBehavior
{

    #region 静态属性
    /// <summary>
    /// PrivateShop实例
    /// </summary>
    public static PrivateShop instance;
    #endregion

    #region 成员变量
    /// <summary>
    /// Template that DelayMakeItem clones once per item record; the clones go under ItemGrid and
    /// are tracked in shopItemList.
    /// </summary>
    public ShopItem itemPrefab;
    /// <summary>
    /// 物品列表
    /// </summary>
    private List<ShopItem> shopItemList = new List<ShopItem>();
    /// <summary>
    /// button背景图列表
    /// </summary>
    public List<UISprite> ShopBtnSprList = new List<UISprite>();
    /// <summary>
    /// button字体列表
    /// </summary>
    public List<UILabel> ShopBtnLableList = new List<UILabel>();
    /// <summary>
    /// 几个商店
    /// </summary>
    private int ShopCount = 4;
    /// <summary>
    /// 商品数量
    /// </summary>
    private int ItemCount = 8;
    /// <summary>
    /// Parent of the item clones. ClearItem destroys all of its children before each rebuild, so it
    /// must hold nothing but items.
    /// </summary>
    public UIGrid ItemGrid;
    /// <summary>
    /// 当前商店类型
    /// </summary>
    public ShopType shopType = ShopType.None;
    /// <summary>
    /// 刷新类型
    /// </summary>
    private CostType costType;
    /// <summary>
    /// 刷新消耗item数量
    /// </summary>
    private int precostcount;
    /// <summary>
    /// 刷新消耗类型
    /// </summary>
    public UILabel PreCostCount;
    /// <summary>
    /// Icon next to the refresh cost. SetCostTypeSpriteAndNewFuction gives it the same sprite for
    /// every shop.
    /// </summary>
    public UISprite PreCostType;
    /// <summary>
    /// 刷新时间文本
    /// </summary>
    private string refleshTime;

    /// <summary>
    /// Shows the text after the first '_' of a talk id 1 to 4 message, with '?' trimmed from it.
    /// </summary>
    public UILabel RefleshTime;
    /// <summary>
    /// 直接刷新发送Key
    /// </summary>
    private string RefleshEvent = "101";

    /// <summary>
    /// Event code taken from the second '#' part of a tip message (talk ids 101, 201, 301, 401).
    /// OnReflesh sends it back when the player confirms, and it stays null until such a message
    /// arrives.
    /// </summary>
    private string OnRefleshEvent;
    /// <summary>
    /// 提示面板（刷新次数用完了）
    /// </summary>
    public GameObject TipPanel;
    /// <summary>
    /// 提示内容
    /// </summary>
    private string tipcontent = null;
    /// <summary>
    /// Gets tipcontent when the tip panel opens; CloseTipPanel and OnReflesh clear it again.
    /// </summary>
    public UILabel TipContent;

    /// <summary>
    /// Init sets this when its parameter contains "guide", and nothing here resets it, so every
    /// later rebuild still looks for the guide item.
    /// </summary>
    private bool HasGuide = false;//是否过完新手引导
    /// <summary>
    /// Pay button background of the item whose id matches GuidePosIndex, found by the child path
    /// "PayButton/bg" while items are built.
    /// </summary>
    private Transform GuidePos;    //引导定位坐标
    /// <summary>
    /// Holds an item id, not a position. It is parsed from the third '_' segment of the guide
    /// parameter and compared with each record's id.
    /// </summary>
    private int GuidePosIndex = 0;   //如果有新手引导在第几个家族展示光效
    /// <summary>
    /// Zero-based index of the matching record within the data message, set together with GuidePos.
    /// </summary>
    private int GuideIndex = 0;   //如果有新手引导在第几个家族展示光效

    /// <summary>
    /// Shows the hint line that SetCostTypeSpriteAndNewFuction picks from newfuctionList according
    /// to shopType.
    /// </summary>
    public UILabel newfuction;
    public GameObject NewFuctiontipPanel;
    public UISprite tipBg;
    public UILabel tipLabel;
    /// <summary>
    /// Scroll view whose clipping ResetPanel restores before each item rebuild.
    /// </summary>
    public UIPanel SrollViewPanel;
    /// <summary>
    /// 物品购买发送事件key
    /// </summary>
    private List<string> ItemBuyEvent = new List<string>();
    /// <summary>
    /// 与each other相关的New功能
    /// </summary>
    private List<string> newfuctionList = new List<string>() {
        "[FFFA00FF]威望获取途径:[-]",
         "[FFFA00FF]荣誉获取途径:[-]",
         "[FFFA00FF]积分获取途径:[-]",
         "[FFFA00FF]帮贡获取途径:[-]",
    };

    /// <summary>
    /// 相关副本入口
    /// </summary>
    private Dictionary<string, List<string>> shopUrlDic = new Dictionary<string, List<string>>();
    /// <summary>
    /// 群芳争霸的相关副本
    /// </summary>
    private List<string> WWShopUrlList = new List<string>() { "群雄争战"};
    /// <summary>
    /// 荣誉相关副本
    /// </summary>
    private List<string> RYShopUrlList = new List<string>() { "魔天幻境" ,"洪荒炼狱"};
    /// <summary>
    /// 积分相关副本
    /// </summary>
    private List<string> JFShopUrlList = new List<string>() { "蛮荒之地","怪物攻城" };
    /// <summary>
    /// 公会相关副本
    /// </summary>
    private List<string> GHShopUrlList = new List<string>() { "公会捐献","皇城战"};
    /// <summary>
    /// 商店名字
    /// </summary>
    private List<string> shopnameList = new List<string>() { 
        "威望商店" ,
        "荣誉商店",
        "积分商店",
        "公会商店"
    };
    //商店副本入口
    public GameObject refleshButtonObj;
    /// <summary>
    /// Start hides this together with refleshButtonObj, and nothing in this class shows either of
    /// them again.
    /// </summary>
    public GameObject refleshTimeObj;
    /// <summary>
    /// CreateShopUrlLabel clones this once per entry name and parents each clone under urlparent.
    /// </summary>
    public ShopUrlLabel shopurlprefab;
    /// <summary>
    /// Parent for the entry labels. ClearShopUrlLabel destroys every child, so it should hold only
    /// those labels.
    /// </summary>
    public GameObject urlparent;
    /// <summary>
    /// Menu key set by Init. When a guide parameter is given, it is the text before the first '_'.
    /// </summary>
    public string menu = string.Empty;
    //副本入口json地址
    private string shopurljsonPath = "PrivateShopJson/shop_url_func";
    /// <summary>
    /// Jump data keyed by the JSON key. It is filled once in Awake and read through GetShopUrlById.
    /// </summary>
    private Dictionary<string, ShopUrl> ShopUrlDic = new Dictionary<string, ShopUrl>();

    
    #endregion
    //===================================================================
    #region override CustomInterface
    #endregion

    void OnEnable()
    {
        // The handler is added on enable and removed on disable, so replies that arrive while the
        // window is inactive are not handled.
        AFEngine.MsgDispatch.AddListener((int)InterMsg.InterServerMsgType.SVR_OPEN_WINDOW, ReceiveTalkWindow);
    }

    void OnDisable()
    {
        AFEngine.MsgDispatch.RemoveListener((int)InterMsg.InterServerMsgType.SVR_OPEN_WINDOW, ReceiveTalkWindow);
    }

    void Awake()
    {
        // Loading here fills the jump table before Start runs.
        LoadShopUrlData(shopurljsonPath);
    }

    /// <summary>
    /// Shows a loading tip that DelayMakeItem hides once the items are built.
    /// </summary>
    void Start()
    {
        refleshButtonObj.SetActive(false);
        refleshTimeObj.SetActive(false);

        //容错处理
        Global.uiMsgReceive.ShowLoadingTip(5);
    }
    /// <summary>
    /// Picks the entry name list for the shop. ShopType.None matches no case, so the previous
    /// labels stay as they are.
    /// </summary>
    private void HaddleShopUrlLabel(ShopType shoptype)
    {
        switch (shoptype)
        {
            case ShopType.WWShop:
                CreateShopUrlLabel(WWShopUrlList);
                break;
            case ShopType.GHShop:
                CreateShopUrlLabel(GHShopUrlList);
                break;
            case ShopType.RYShop:
                CreateShopUrlLabel(RYShopUrlList);
                break;
            case ShopType.JFShop:
                CreateShopUrlLabel(JFShopUrlList);
                break;
        }
    }

    /// <summary>
    /// Rebuilds the entry labels. The x position is i*100 by list index, except that a name
    /// containing the first WWShopUrlList entry goes to x 177; y copies urlparent's own local y.
    /// For example, RYShop's two names land at x 0 and 100.
    /// </summary>
    private void CreateShopUrlLabel(List<string> list)
    {
        ClearShopUrlLabel();
        for (int i = 0; i < list.Count; i++)
        {
            ShopUrlLabel label = GameObject.Instantiate(shopurlprefab) as ShopUrlLabel;
            label.transform.parent = urlparent.transform;

            if (list[i].Contains("群雄争战"))
            {
                label.transform.localPosition = new Vector3(177, urlparent.transform.localPosition.y, 0);
            }
            else
            {
                label.transform.localPosition = new Vector3(i * 100, urlparent.transform.localPosition.y, 0);
            }
            label.transform.localScale = Vector3.one;
            label.SetName(list[i],this);
        }
    }
    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so the old labels are still children
    /// while CreateShopUrlLabel adds the new ones in the same call.
    /// </summary>
    private void ClearShopUrlLabel()
    {
        foreach (Transform trans in urlparent.transform)
        {
            Destroy(trans.gameObject);
        }
    }
    /// <summary>
    /// A null parameter opens the WeiWang shop. A string containing "guide" is split on '_': part 0
    /// is the menu key and part 2 the guide item id, so "OpenJiFenShop_guide_12" gives menu
    /// "OpenJiFenShop" and GuidePosIndex 12. Any other string is used as the key itself, and an
    /// unknown key opens nothing.
    /// </summary>
    public override void Init(object param)
    {
        if (param == null)
        {
            OnClick_WeiWangBtn();
        }
        else 
        {
            if ((param as string).Contains("guide"))
            {
                HasGuide = true;
                menu = (param as string).Split('_')[0] as string;
                GuidePosIndex = int.Parse((param as string).Split('_')[2]);
            }
            else
            {
                menu = param as string;
            }
            switch (menu)
            {
                //公会商店
                case "OpenGongHuiShop":
                    OnClick_GongHuiBtn();
                    break;
                //威望商店
                case "OpenWeiWangShop":
                    OnClick_WeiWangBtn();
                    break;
                //荣誉商店
                case "OpenRongYuShop":
                    OnClick_RongYuBtn();
                    break;
                //积分商店
                case "OpenJiFenShop":
                    OnClick_JiFenBtn();
                    break;
            }
        }
    }

    /// <summary>
    /// Reads windowid, talkid and msg from the dictionary and ignores messages for other windows.
    /// Talk ids 1 to 4 carry refresh info and 5 one item's button. For the other ids, the hundreds
    /// digit matches the tab request codes: x00 is the item list and x01 a tip.
    /// </summary>
    private void ReceiveTalkWindow(object param)
    {
        Dictionary<object, object> dic = (Dictionary<object, object>)param;
        int windowid = (int)dic["windowid"];
        if (windowid != (int)InterMsg.TalkWindowID.BAIFU_SHOP)
        {
            return;
        }
        int event_id = (int)dic["talkid"];
        string str = (string)dic["msg"];
        Debug.Log("id" + event_id + "msg=====" + str);

        switch (event_id)
        {
            //刷新时间和Cost Item
            case 1:
            case 2:
            case 3:
            case 4:
                HaddleRefleshTime(str);
                break;
            //改变物品图标状态 抢先购买
            case 5:
                RefleshItemButtonSprite(str);
                break;
            //提示刷新
            case 101:
            case 201:
            case 301:
            case 401:
                HaddleTipMsg(str);
                break;
            //处理数据
            case 100:
            case 200:
            case 300:
            case 400:
                HaddleData(str);
                break;
        }
    }
    /// <summary>
    /// 处理刷新时间和Cost Item数量
    /// </summary>
    /// <param name="param"></param>
    private void HaddleRefleshTime(string param)
    {
        // The expected form is "cost_time". For example, "3_12:00?" sets the cost label to 3 and
        // the time text to "12:00"; fewer than two parts throws.
        string[] paramArray = param.Split(new char[] { '_' });
        // Every timing message also refreshes the hint text and rebuilds the entry labels for the
        // current shopType.
        SetCostTypeSpriteAndNewFuction();
        precostcount = int.Parse(paramArray[0]);
        PreCostCount.text = precostcount.ToString();
        string temp = paramArray[1].Trim(new char[] { '?' });
        refleshTime = temp;
        SetRefleshTime();
    }
    /// <summary>
    /// 处理msg提示面板
    /// </summary>
    /// <param name="param"></param>
    private void HaddleTipMsg(string param)
    {
        // The expected form is "text#event". The event part is trimmed of '?', '_' and '|' at both
        // ends, so "msg#_401?" gives the event "401".
        string[] paramArray = param.Split(new char[] { '#' });
        tipcontent = paramArray[0];
        OnRefleshEvent = paramArray[1].Trim(new char[] { '?', '_', '|', '|' });
        SetTipPanel();
    }
    /// <summary>
    /// 处理数据
    /// </summary>
    /// <param name="param"></param>
    private void HaddleData(string param)
    {
        // Only the text before the first '?' is used. It holds '#'-separated item records, each
        // "id_count_cost" with an optional fourth part naming a button sprite.
        string[] msg0 = param.Split(new char[] { '?' });

        string[] msgArray0 = msg0[0].Split(new char[] { '#' });

        // The scroll view is reset before the rebuild so the new list starts from the top.
        ResetPanel();
        CreateItem(msgArray0);
    }
    /// <summary>
    /// 改变物品图标状态 抢先购买
    /// </summary>
    /// <param name="param"></param>
    private void RefleshItemButtonSprite(string param)
    {
        // The expected form is "index_sprite" with a 1-based index, so "2_name" changes
        // shopItemList[1]. An index outside the list changes nothing.
        string temp = param.Split(new char[] { '?' })[0];
        int Index = int.Parse(temp.Split(new char[] { '_' })[0]);
        string ButtonName = temp.Split(new char[] { '_' })[1];
        for (int i = 0; i < shopItemList.Count;i++ )
        {
            if (i == Index - 1)
            {
                shopItemList[i].SetButtonSprite(ButtonName);
            }
        }
    }
    /// <summary>
    /// 设置商店按钮背景图和文字
    /// </summary>
    private void SetBtnSprite(int selectedIndex)
    {
        // Index i in both lists stands for one tab: the selected one gets the red sprite and a
        // yellow gradient, and the others get grey. Callers pass (int)shopType, so the enum values
        // must match the tab order in these lists.
        for (int i = 0; i < ShopBtnSprList.Count; i++)
        {
            if (selectedIndex == i)
            {
                ShopBtnSprList[i].spriteName = "zuoan_hong";
                ShopBtnLableList[i].gradientTop = new Color32(255, 255, 123, 255);
                ShopBtnLableList[i].gradientBottom = new Color32(255, 186, 0, 255);
            }
            else
            {
                ShopBtnSprList[i].spriteName = "zuoan_hei";
                ShopBtnLableList[i].gradientTop = new Color32(223, 223, 223, 255);
                ShopBtnLableList[i].gradientBottom = new Color32(157, 157, 157, 255);
            }
        }
    }

    //设置CostType图标
    private void SetCostTypeSpriteAndNewFuction()
    {
        // JFShop and None both fall into the last branch and show the points hint.
        if(shopType == ShopType.WWShop)
        {
            newfuction.text = newfuctionList[0];
        }
        else if (shopType ==  ShopType.GHShop)
        {
            newfuction.text = newfuctionList[3];
        }
        else if (shopType == ShopType.RYShop)
        {
            newfuction.text = newfuctionList[1];
        }
        else
        {
            newfuction.text = newfuctionList[2];
        }
        PreCostType.spriteName = "jifenicon";
        HaddleShopUrlLabel(shopType);
        //成本品图标适配
        PreCostType.MakePixelPerfect();
    }

    /// <summary>
    /// 设置刷新文本
    /// </summary>
    private void SetRefleshTime()
    {
        RefleshTime.text = refleshTime.ToString(); ;
    }

    /// <summary>
    /// 弹出刷新次数用光提示面板
    /// </summary>
    private void SetTipPanel()
    {
        TipPanel.SetActive(true);
        TipContent.text = tipcontent;
    }

    /// <summary>
    /// 创建itme实体
    /// </summary>
    private void CreateItem(string[] param)
    {
        // Each shop has its own cost type and buy event base, and record i (0-based) gets base + i
        // + 1. For example, three GHShop records get "2001", "2002" and "2003".
        if (shopType == ShopType.WWShop)
        {
            costType = CostType.WEIWANG;
            ItemBuyEvent.Clear();
            for (int i = 1; i < param.Length + 1; i++)
            {
                ItemBuyEvent.Add((1000 + i).ToString());
            }
            StartCoroutine(DelayMakeItem(param, ItemBuyEvent, costType));
        }
        else if (shopType == ShopType.GHShop)
        {
            costType = CostType.GONGHUI;
            ItemBuyEvent.Clear();
            for (int i = 1; i < param.Length + 1; i++)
            {
                ItemBuyEvent.Add((2000 + i).ToString());
            }
            StartCoroutine(DelayMakeItem(param, ItemBuyEvent, costType));
        }
        else if (shopType == ShopType.RYShop)
        {
            costType = CostType.RONGYU;
            ItemBuyEvent.Clear();
            for (int i = 1; i < param.Length + 1; i++)
            {
                ItemBuyEvent.Add((3000 + i).ToString());
            }
            StartCoroutine(DelayMakeItem(param, ItemBuyEvent, costType));
        }
        else
        {
            costType = CostType.JIFEN;
            ItemBuyEvent.Clear();
            for (int i = 1; i < param.Length + 1; i++)
            {
                ItemBuyEvent.Add((4000 + i).ToString());
            }
            StartCoroutine(DelayMakeItem(param, ItemBuyEvent, costType));
        }
    }


    /// <summary>
    /// The first frame lets the destroyed items leave the grid before Reposition, and the second
    /// lets positions settle before new items are added. A record with fewer than three '_' parts
    /// or a non-numeric value throws and ends the coroutine, so the remaining items are not built
    /// and the loading tip stays shown.
    /// </summary>
    IEnumerator DelayMakeItem(string[] msgArray, List<string> BuyEventList,CostType type)
    {
        //清除之前实体
        ClearItem();

        //延迟1帧，soclllview更新数据
        yield return 1;
        ItemGrid.Reposition();

        //延迟帧,position更新
        yield return 1;

        for (int i = 0; i < msgArray.Length; i++)
        {

            string[] itemArray = msgArray[i].Split(new char[] { '_' });

            int id = int.Parse(itemArray[0]);
            int count =int.Parse(itemArray[1]);
            int costCount = int.Parse(itemArray[2]);

            ShopItem item = GameObject.Instantiate(itemPrefab) as ShopItem;
            item.Init(id, count, costCount, BuyEventList[i],type);
            // A fourth part sets the button sprite through the same call that talk id 5 uses
            // later.
            if(itemArray.Length > 3)
            {
                string ButtonName = itemArray[3] as string;
                item.SetButtonSprite(ButtonName);
            }

            // 如果有新手引导
            if (HasGuide&&GuidePosIndex == id)
            {
                GuidePos = item.transform.FindChild("PayButton/bg");
                GuideIndex = i;
            }


            ItemGrid.AddChild(item.transform);
            item.transform.localScale = Vector3.one;
            shopItemList.Add(item);
        }

        Global.uiMsgReceive.HideLoadingTip();
    }

    /// <summary>
    /// 清除item实体
    /// </summary>
    private void ClearItem()
    {
        // shopItemList is emptied at once, but the objects are destroyed only at the end of the
        // frame, which is why DelayMakeItem waits a frame.
        shopItemList.Clear();
        foreach (Transform trans in ItemGrid.transform)
        {
            Destroy(trans.gameObject);
        }
    }
    //消费页面
    public void OnClick_WeiWangBtn()
    { 
        // Clicking the tab that is already selected does nothing. Otherwise the request code "100"
        // is sent and RefleshEvent becomes "101" for the refresh button. The other three tab
        // handlers repeat this with 200/201, 300/301 and 400/401.
        if (shopType != ShopType.WWShop)
        {
            Global.mInterClient.IconTalk("myshop", string.Empty, "100");
            RefleshEvent = "101";
        }
        else
        {
            return;
        }
        // The reply handlers read shopType to choose the cost type, hint text and event codes.
        shopType = ShopType.WWShop;
        SetBtnSprite((int)shopType);

        SetCostTypeSpriteAndNewFuction();
    }
    
    //公会商店
    public void OnClick_GongHuiBtn()
    {
        if (shopType != ShopType.GHShop)
        {
            Global.mInterClient.IconTalk("myshop", string.Empty, "200");
            RefleshEvent = "201";
            
        }
        else
        {
            return;
        }
        shopType = ShopType.GHShop;
        SetBtnSprite((int)shopType);

        SetCostTypeSpriteAndNewFuction();
    }
    //荣誉商店
    public void OnClick_RongYuBtn()
    {
        if (shopType != ShopType.RYShop)
        {
            Global.mInterClient.IconTalk("myshop", string.Empty, "300");
            RefleshEvent = "301";

        }
        else
        {
            return;
        }
        shopType = ShopType.RYShop;
        SetBtnSprite((int)shopType);

        SetCostTypeSpriteAndNewFuction();
    }
    //积分商店
    public void OnClick_JiFenBtn()
    {
        if (shopType != ShopType.JFShop)
        {
            Global.mInterClient.IconTalk("myshop", string.Empty, "400");
            RefleshEvent = "401";

        }
        else
        {
            return;
        }
        shopType = ShopType.JFShop;
        SetBtnSprite((int)shopType);

        SetCostTypeSpriteAndNewFuction();
    }

    /// <summary>
    /// 直接刷新按钮
    /// </summary>
    public void OnClick_Reflesh()
    {
        // Sends the refresh code of whichever tab was selected last; before any tab is chosen it
        // is "101".
        Global.mInterClient.IconTalk("myshop", string.Empty, RefleshEvent);
    }
    public void CloseTipPanel()
    {
        TipPanel.SetActive(false);
        TipContent.text = string.Empty;
    }
    /// <summary>
    /// 刷新（刷新次数用完了）
    /// </summary>
    public void OnReflesh()
    {
        // Sends the event code from the last tip message; it is null if no tip has arrived yet.
        Global.mInterClient.IconTalk("myshop", string.Empty, OnRefleshEvent);
        TipPanel.SetActive(false);
        TipContent.text = string.Empty;
    }
    /// <summary>
    /// 刷新面板
    /// </summary>
    private void ResetPanel()
    {
        // Restores a fixed clip rectangle (centre 71,2, size 1078x480) with zero offset and
        // position, undoing any scrolling.
        SrollViewPanel.Refresh();
        SrollViewPanel.transform.localPosition = Vector3.zero;
        SrollViewPanel.baseClipRegion = new Vector4(71, 2, 1078, 480);
        SrollViewPanel.clipOffset = new Vector2(0, 0);
        SrollViewPanel.clipSoftness = new Vector2(4, 4);
    }

    /// <summary>
    /// 显示tip
    /// </summary>
    public void ClickPointShowTip()
    {
        Global.uiMsgReceive.itemTipPanel.Init(null, (int)GoldExchangeType.JIFEN, "荣誉", true);
    }
    public void CloseNewTipPanel()
    {
        NewFuctiontipPanel.SetActive(false);
        tipLabel.text = string.Empty;
    }


    /// <summary>
    /// 获取跳转信息根据唯一ID
    /// </summary>
    /// <returns></returns>
    public ShopUrl GetShopUrlById(string id)
    {
        // Returns null for an unknown id, so callers must check the result.
        ShopUrl data = null;
        if (ShopUrlDic.TryGetValue(id, out data))
        {
            return data;
        }
        return null;
    }

    /// <summary>
    /// 解析全部跳转信息
    /// </summary>
    /// <returns></returns>
    private void LoadShopUrlData(string path)
    {
        // The resource must be a JSON object whose keys are ids and whose values each hold name,
        // x, y, map and openlevel. A duplicate id is logged and the first entry is kept. A parse
        // or field error is logged with the raw text and ends loading, but entries added before it
        // stay.
        TextAsset ta = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        try {
            JsonData root = JsonMapper.ToObject(ta.text);
            IDictionary jd_dic = (IDictionary)root;
            
            IDictionaryEnumerator jd_Enu = jd_dic.GetEnumerator();
            while (jd_Enu.MoveNext()) {
                JsonData _data = (JsonData)jd_Enu.Value;

                ShopUrl ShopUrlData = new ShopUrl(_data);
                if (!ShopUrlDic.ContainsKey(jd_Enu.Key.ToString()))
                {//ID cannot be null because of it would be the key of the dictionary.
                    ShopUrlDic.Add(jd_Enu.Key.ToString(), ShopUrlData);
                }
                else
                {
                    Debug.Log("ShopUrlDic ID 重复！！！ID====" + jd_Enu.Key.ToString());
                }
            }
        } catch (System.Exception ex) {
            Debug.Log(ex.Message + "\n" + ta.text);
        }
    }
    
}

//跳转信息编译
public class ShopUrl
{
    public string name;
    public string x;
    public string y;
    public string map;
    public string openlevel;

    /// <summary>
    /// Stores each field through ToString, so a numeric JSON value becomes its text form, for
    /// example 12 becomes "12".
    /// </summary>
    public ShopUrl(JsonData jsondata)
    {
        name = jsondata["name"].ToString();
        x = jsondata["x"].ToString();
        y = jsondata["y"].ToString();
        map = jsondata["map"].ToString();
        openlevel = jsondata["openlevel"].ToString();
    }
    
}
