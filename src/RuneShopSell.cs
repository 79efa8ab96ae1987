/*
 * Lists the player's runes of one level that the shop prices, each as a selectable
 * RuneShopSellItem row. UpdateInfo either builds the list at once from shop data or requests the
 * data and waits. Once Init has registered the listener, a Rune_ShopServerUpdate message rebuilds
 * the list for the level last requested. Confirming writes each row's selection into
 * RuneSystemManager.SellDic. Every way of closing hides the panel, returns the rows to the pool
 * and broadcasts Rune_SellDic_Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AFEngine;

public class RuneShopSell : MonoBehaviour
{
    public UIGrid Grid;

    public RuneShopSellItem ShopSellItemPrefab;

    public UISprite CancelButton;

    public UISprite SureButton;

    public UIButton CloseButton;

    public UIScrollView ScrollView;



    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(CancelButton.gameObject).onClick = CancelButtonHandle;
        UIEventListener.Get(SureButton.gameObject).onClick = SureButtonHandle;
        UIEventListener.Get(CloseButton.gameObject).onClick = CloseButtonHandle;
    }

    /// <summary>
    /// Must be called before shop updates are received. OnDestroy removes the listener again.
    /// </summary>
    public void Init()
    {
        AddEventListener();
    }

    void AddEventListener()
    {
        MsgDispatch.AddListener((int)MsgID.Rune_ShopServerUpdate, MsgCallback);
    }

    void RemoveEventListener()
    {
        MsgDispatch.RemoveListener((int)MsgID.Rune_ShopServerUpdate, MsgCallback);
    }

    void OnDestroy()
    {
        RemoveEventListener();
    }

    void MsgCallback(System.Object param)
    {
        // Updates that arrive while the panel is hidden are ignored.
        if (!this.gameObject.activeSelf) return;
        UIMsgReceive.instance.JiaZai.SetActive(false);
        // If the level is still missing from RuneInfoDic, JiaZai is hidden and the list is left
        // unchanged.
        if (RuneSystemManager.RuneInfoDic.ContainsKey(CurrentRuneLV))
        {
            this.UpdateInfo(CurrentRuneLV, RuneSystemManager.RuneInfoDic[CurrentRuneLV]);
        }
    }

    /// <summary>
    /// The level shown now, kept so that a later server update rebuilds the same level.
    /// </summary>
    int CurrentRuneLV;

    public void UpdateInfo(int runeLv, RuneShopInfo serverInfo)
    {
        CurrentRuneLV = runeLv;
        // When there is no shop data, a request is sent and JiaZai stays shown until MsgCallback
        // gets an update.
        if (serverInfo != null)
        {
            UIMsgReceive.instance.JiaZai.SetActive(true);
            UpdatSellInfo(runeLv, serverInfo);
        }
        else
        {
            RuneSystemManager.Instance().ReqRuneShop(runeLv);
            UIMsgReceive.instance.JiaZai.SetActive(true);
        }
    }

    void UpdatSellInfo(int runeLv, RuneShopInfo serverInfo)
    {
        RecycleAll();
        int count = 0;
        // The inventory dictionary is locked while enumerated, with the same lock
        // RuneShopBatchSellItem takes.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterMsg.InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                if (RuneSystemManager.Instance().IsRune(item.mPosition) && item.mItemlevel == runeLv)
                {
                    // Counting happens before the price lookup, so a matching rune that has no
                    // shop entry still counts toward hiding NoSellTip.
                    count++;
                    RuneShopItemInfo sellInfo = null;
                    if (serverInfo.itemDic.ContainsKey(item.mTypeID))
                    {
                        sellInfo = serverInfo.itemDic[item.mTypeID];
                    }
                    if (sellInfo == null)
                    {
                        continue;
                    }
                    RuneShopSellItem sellItem = New();
                    sellItem.gameObject.name = RuneSystemManager.ParseSortName(item.mTypeID, 1, 10);
                    // A row starts selected when its rune's position is already in SellDic, for
                    // example after a batch select of this level.
                    if (RuneSystemManager.SellDic.ContainsKey(item.mPosition))
                    {
                        sellItem.UpdateInfo(item, sellInfo, true);
                    }
                    else
                    {
                        sellItem.UpdateInfo(item, sellInfo, false);
                    }

                }
            }
        }
        if (count == 0)
        {
            NoSellTip.gameObject.SetActive(true);
        }
        else
        {
            NoSellTip.gameObject.SetActive(false);
        }
        Grid.Reposition();
        UIMsgReceive.instance.JiaZai.SetActive(false);
    }

    void CancelButtonHandle(GameObject obj)
    {
        CloseA();
    }

    void SureButtonHandle(GameObject obj)
    {
        // Only the rows in use write their selection. Cancel and close skip this step, so toggles
        // made in the rows are discarded.
        foreach (RuneShopSellItem item in m_objectStackUsing)
        {
            item.UpdateSellDic();
        }
        CloseA();
    }

    void CloseButtonHandle(GameObject obj)
    {
        CloseA();
    }

    void CloseA()
    {
        // The scroll view is reset so the next opening starts from its reset position.
        ScrollView.ResetPosition();
        this.gameObject.SetActive(false);
        // The rows go back to the free queue for the next UpdatSellInfo.
        RecycleAll();
        UIMsgReceive.instance.JiaZai.SetActive(false);
        // Sent on every close, whether or not SellDic changed, so listeners can refresh from it.
        MsgDispatch.SendMsg((int)MsgID.Rune_SellDic_Update);
    }



    public UIWidget NoSellTip;

    /// <summary>
    /// Free rows waiting for reuse. m_objectStackUsing holds the shown rows that SureButtonHandle
    /// walks.
    /// </summary>
    Queue<RuneShopSellItem> m_objectStack = new Queue<RuneShopSellItem>();
    
    Queue<RuneShopSellItem> m_objectStackUsing = new Queue<RuneShopSellItem>();
    /// <summary>
    /// 分配
    /// </summary>
    /// <returns></returns>
    public RuneShopSellItem New()
    {
        if (m_objectStack.Count > 0)
        {
            return Pop();
        }
        return Create();
    }

    RuneShopSellItem Create()
    {
        RuneShopSellItem obj = (RuneShopSellItem)GameObject.Instantiate(this.ShopSellItemPrefab);
        obj.gameObject.SetActive(true);
        obj.gameObject.transform.parent = this.Grid.transform;
        obj.gameObject.transform.localScale = Vector3.one;
        m_objectStackUsing.Enqueue(obj);
        return obj;
    }

    RuneShopSellItem Pop()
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
    public void Recycle(RuneShopSellItem obj)
    {
        m_objectStack.Enqueue(obj);
        obj.gameObject.SetActive(false);
    }

    public void RecycleAll()
    {
        foreach (var obj in m_objectStackUsing)
        {
            Recycle(obj);
        }
        m_objectStackUsing.Clear();
    }

    public void ReleaseAll()
    {
        m_objectStack.Clear();
    }


}
