/*
 * Runs a rune shop window with five level tabs. Start wires the tab and batch-sell clicks,
 * subscribes to the window message, selects level 1 and asks RuneSystemManager for that level's
 * shop. Replies come back through LuaMsgCallback, which caches each level's RuneShopInfo in
 * RuneSystemManager.RuneInfoDic and rebuilds the grid only when the reply matches the tab that is
 * showing. Grid rows come from a two-queue pool of RuneShopItem instances, and clicks on rows or
 * on the batch-sell panel open the buy or sell panels with the cached data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AFEngine;

public class RuneShopPanel : MonoBehaviour
{
    public UISprite RuneLv1;

    public UISprite RuneLv2;

    public UISprite RuneLv3;

    public UISprite RuneLv4;

    public UISprite RuneLv5;

    public UILabel TreasureNum;

    public UISprite BatchSellButton;

    public UIGrid Grid;

    public RuneShopItem ShopItemPrefab;

    public RuneShopBuy RuneShopBuyFun;

    public RuneShopBatchSell RuneShopBatchSellFun;

    public RuneShopSell RuneShopSellFun;

    public Color SelectColor;

    public Color UnSelectColor;

    /// <summary>
    /// Level of the tab currently shown, from 1 to 5; UpdateServerInfo compares each reply against
    /// it so replies for other levels are cached but not drawn.
    /// </summary>
    int CurrentRuneLv = 1;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(RuneLv1.gameObject).onClick = RuneLv1Handle;
        UIEventListener.Get(RuneLv2.gameObject).onClick = RuneLv2Handle;
        UIEventListener.Get(RuneLv3.gameObject).onClick = RuneLv3Handle;
        UIEventListener.Get(RuneLv4.gameObject).onClick = RuneLv4Handle;
        UIEventListener.Get(RuneLv5.gameObject).onClick = RuneLv5Handle;
        UIEventListener.Get(BatchSellButton.gameObject).onClick = BatchSellHandle;
        AddEventListener();

        RuneShopBatchSellFun.InitAction(ClickOpenSellDetail);
        RuneLv1.color = SelectColor;
        RuneLv2.color = UnSelectColor;
        RuneLv3.color = UnSelectColor;
        RuneLv4.color = UnSelectColor;
        RuneLv5.color = UnSelectColor;
        // The first request is for level 1, matching the tab colored as selected just above;
        // JiaZai is shown here and hidden again in UpdateServerInfo once the matching reply has
        // been drawn.
        RuneSystemManager.Instance().ReqRuneShop(1);
        UIMsgReceive.instance.JiaZai.SetActive(true);
        CurrentRuneLv = 1;
        // The same label is refreshed after every message for the rune sell window in
        // LuaMsgCallback.
        TreasureNum.text = Global.mInterClient.mMainCharacter.mRunePiece.ToString();
        RuneShopSellFun.Init();
    }

    void AddEventListener()
    {
        MsgDispatch.AddListener((int)MsgID.Windows_Msg_Show, LuaMsgCallback);
    }

    void RemoveEventListener()
    {
        MsgDispatch.RemoveListener((int)MsgID.Windows_Msg_Show, LuaMsgCallback);
    }

    /// <summary>
    /// Each tab handler highlights only its own sprite, sends a shop request for its level and
    /// records that level; the grid is left as it is until the reply arrives.
    /// </summary>
    void RuneLv1Handle(GameObject obj)
    {
        RuneLv1.color = SelectColor;
        RuneLv2.color = UnSelectColor;
        RuneLv3.color = UnSelectColor;
        RuneLv4.color = UnSelectColor;
        RuneLv5.color = UnSelectColor;
        RuneSystemManager.Instance().ReqRuneShop(1);
        CurrentRuneLv = 1;
    }

    void RuneLv2Handle(GameObject obj)
    {
        RuneLv1.color = UnSelectColor;
        RuneLv2.color = SelectColor;
        RuneLv3.color = UnSelectColor;
        RuneLv4.color = UnSelectColor;
        RuneLv5.color = UnSelectColor;
        RuneSystemManager.Instance().ReqRuneShop(2);
        CurrentRuneLv = 2;
    }

    void RuneLv3Handle(GameObject obj)
    {
        RuneLv1.color = UnSelectColor;
        RuneLv2.color = UnSelectColor;
        RuneLv3.color = SelectColor;
        RuneLv4.color = UnSelectColor;
        RuneLv5.color = UnSelectColor;
        RuneSystemManager.Instance().ReqRuneShop(3);
        CurrentRuneLv = 3;
    }

    void RuneLv4Handle(GameObject obj)
    {
        RuneLv1.color = UnSelectColor;
        RuneLv2.color = UnSelectColor;
        RuneLv3.color = UnSelectColor;
        RuneLv4.color = SelectColor;
        RuneLv5.color = UnSelectColor;
        RuneSystemManager.Instance().ReqRuneShop(4);
        CurrentRuneLv = 4;
    }

    void RuneLv5Handle(GameObject obj)
    {
        RuneLv1.color = UnSelectColor;
        RuneLv2.color = UnSelectColor;
        RuneLv3.color = UnSelectColor;
        RuneLv4.color = UnSelectColor;
        RuneLv5.color = SelectColor;
        RuneSystemManager.Instance().ReqRuneShop(5);
        CurrentRuneLv = 5;
    }

    /// <summary>
    /// Opening the batch-sell panel only activates it; picking a level there calls back into
    /// ClickOpenSellDetail, registered in Start.
    /// </summary>
    void BatchSellHandle(GameObject obj)
    {
        RuneShopBatchSellFun.gameObject.SetActive(true);
    }

    /// <summary>
    /// The param is taken as a dictionary with "msg", "windowid" and "talkid" entries. The message
    /// is split on '?' with empty pieces dropped, and only the first piece is kept and written back
    /// into the dictionary: "abc?def" becomes "abc", while "?" gives no pieces and the method
    /// returns without doing anything.
    /// </summary>
    void LuaMsgCallback(System.Object param)
    {
        Dictionary<System.Object, System.Object> objDic = param as Dictionary<System.Object, System.Object>;
        string showMsg = (string)objDic["msg"];
        string[] array = showMsg.Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
        if (array.Length == 0) return;
        objDic["msg"] = array[0];
        int wid = (int)objDic["windowid"];
        // Only messages for the rune sell window are handled; any other window id falls through
        // and changes nothing.
        switch (wid)
        {
            case (int)ShopBase.WindowRuneSell:
                switch ((int)objDic["talkid"])
                {
                    case (int)ShopBase.RuneShopInfoMenu:
                        break;
                    case (int)ShopBase.RuneShopInfo:
                        RuneShopInfo shopInfo = new RuneShopInfo();
                        shopInfo.ParseMsg(array[0]);
                        // A later reply for the same level replaces the cached one, so the
                        // dictionary holds at most one RuneShopInfo per level.
                        if (!RuneSystemManager.RuneInfoDic.ContainsKey(shopInfo.RuneLv))
                        {
                            RuneSystemManager.RuneInfoDic.Add(shopInfo.RuneLv, shopInfo);
                        }
                        else
                        {
                            RuneSystemManager.RuneInfoDic[shopInfo.RuneLv] = shopInfo;
                        }
                        UpdateServerInfo(shopInfo);
                        // Other listeners are told after the cache and the grid are updated, so
                        // they read the new entry.
                        MsgDispatch.SendMsg((int)MsgID.Rune_ShopServerUpdate, null);
                        break;
                    case (int)ShopBase.RuneClickSell:
                        break;
                }
                TreasureNum.text = Global.mInterClient.mMainCharacter.mRunePiece.ToString();
                break;
        }
    }

    /// <summary>
    /// Removing the listener keeps the dispatcher from calling LuaMsgCallback on a destroyed panel.
    /// </summary>
    void OnDestroy()
    {
        RemoveEventListener();
    }

    /// <summary>
    /// 通过服务器的消息,刷新符文商店
    /// </summary>
    /// <param name="serverShopInfo"></param>
    void UpdateServerInfo(RuneShopInfo serverShopInfo)
    {
        // For example, if tab 2 was clicked while the level 1 reply was still pending, the level 1
        // reply is cached and ignored here because CurrentRuneLv is 2.
        if (serverShopInfo.RuneLv == CurrentRuneLv)
        {
            // Every row in use goes back to the pool first, so the grid shows only this reply's
            // items; a level with no entries leaves the grid empty.
            RecycleAll();
            if (RuneSystemManager.RuneInfoDic.ContainsKey(serverShopInfo.RuneLv))
            {
                foreach (RuneShopItemInfo iteminfo in RuneSystemManager.RuneInfoDic[serverShopInfo.RuneLv].itemDic.Values)
                {
                    RuneShopItem item = New();
                    // The row is named with ParseSortName so that its name carries the ordering
                    // used when the grid is repositioned.
                    item.gameObject.name = RuneSystemManager.ParseSortName(iteminfo.RuneID, iteminfo.RuneType, 1);
                    item.UpdateInfo(iteminfo);
                }
            }
            // Asks the grid to lay out its children again now that rows have been activated or
            // hidden.
            Grid.repositionNow = true;
            UIMsgReceive.instance.JiaZai.SetActive(false);
        }
    }

    /// <summary>
    /// 展示 购买界面
    /// </summary>
    /// <param name="param"></param>
    void ShopItemClickAction(System.Object param)
    {
        // Each row passes its own RuneShopItemInfo, which Create registers through InitAction.
        RuneShopItemInfo info = (RuneShopItemInfo)param;
        this.RuneShopBuyFun.gameObject.SetActive(true);
        RuneShopBuyFun.UpdateInfo(info);
    }

    void ClickOpenSellDetail(System.Object param)
    {
        int runelv = (int)param;
        RuneShopSellFun.gameObject.SetActive(true);
        // A level whose shop reply has not arrived yet is passed on as null.
        if (RuneSystemManager.RuneInfoDic.ContainsKey(runelv))
        {
            RuneShopSellFun.UpdateInfo(runelv, RuneSystemManager.RuneInfoDic[runelv]);
        }else{
            RuneShopSellFun.UpdateInfo(runelv, null);
        }

    }

    /// <summary>
    /// Free rows, inactive and waiting for reuse.
    /// </summary>
    Queue<RuneShopItem> m_objectStack = new Queue<RuneShopItem>();
    
    /// <summary>
    /// Rows handed out by New and currently active in the grid; RecycleAll moves them all back to
    /// the free queue.
    /// </summary>
    Queue<RuneShopItem> m_objectStackUsing = new Queue<RuneShopItem>();
    /// <summary>
    /// 分配
    /// </summary>
    /// <returns></returns>
    public RuneShopItem New()
    {
        if (m_objectStack.Count > 0)
        {
            return Pop();
        }
        return Create();
    }

    RuneShopItem Create()
    {
        // A new row is parented to the grid with its scale reset to one, and its click callback is
        // set once here; reused rows keep that callback.
        RuneShopItem obj = (RuneShopItem)GameObject.Instantiate(this.ShopItemPrefab);
        obj.gameObject.transform.parent = Grid.transform;
        obj.gameObject.transform.localScale = Vector3.one;
        obj.gameObject.SetActive(true);
        obj.InitAction(ShopItemClickAction);
        m_objectStackUsing.Enqueue(obj);
        return obj;
    }

    RuneShopItem Pop()
    {
        var obj = m_objectStack.Dequeue();
        obj.gameObject.SetActive(true);
        m_objectStackUsing.Enqueue(obj);
        return obj;
    }

    /// <summary>
    /// 回收
    /// </summary>
    /// <param name="obj"></param>
    public void Recycle(RuneShopItem obj)
    {
        m_objectStack.Enqueue(obj);
        obj.gameObject.SetActive(false);
    }

    /// <summary>
    /// Recycle adds to the free queue rather than to the queue being looped over, so the loop runs
    /// safely, and the in-use queue is cleared only after every row has been moved.
    /// </summary>
    public void RecycleAll()
    {
        foreach (var obj in m_objectStackUsing)
        {
            Recycle(obj);
        }
        m_objectStackUsing.Clear();
    }

    /// <summary>
    /// Empties only the free queue; rows in use stay tracked.
    /// </summary>
    public void ReleaseAll()
    {
        m_objectStack.Clear();
    }
}
