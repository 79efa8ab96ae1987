/*
 * Batch-sell window for runes. While enabled, it lets the player pick runes through its slots,
 * shows their total sale price, and on confirmation sends one sell request for every position in
 * the shared RuneSystemManager.SellDic. Slot clicks pass through ClickCallback to the action given
 * by InitAction. The price label is recomputed each time message 16451 arrives.
 */
using AFEngine;
using InterMsg;
using System;
using UnityEngine;

public class RuneShopBatchSell : MonoBehaviour
{
    public UILabel SellGetMomey;
    
    public UISprite BatchSellButton;

    public UIButton CloseButton;

    public RuneShopBatchSellItem[] ShopSellItems;

    Action<object> ClickAction;

    RuneShopInfo ServerInfo;

    void Awake()
    {
        // The listener is added here and removed in OnDestroy, so it stays registered even while
        // the window is inactive.
        MsgDispatch.AddListener((object)16451, UpdateMomeny);
    }

    void Start()
    {
        UIEventListener.Get(CloseButton.gameObject).onClick = CloseButtonHandle;
        UIEventListener.Get(BatchSellButton.gameObject).onClick = BatchSellButtonHandle;
    }

    void OnEnable()
    {
        // Reopening the window starts with an empty selection, and the loop below marks only slot
        // 0 as selected.
        RuneSystemManager.SellDic.Clear();
        for (int i = 0; i < ShopSellItems.Length; i++)
        {
            ShopSellItems[i].InitAction(ClickCallback);
            if (i == 0)
            {
                ShopSellItems[i].SetSelectState(true);
            }
            else
            {
                ShopSellItems[i].SetSelectState(false);
            }
        }
    }

    public void InitAction(Action<object> clickAction)
    {
        if (ClickAction != null)
            ClickAction = null;
        ClickAction = clickAction;
    }

    void CloseButtonHandle(GameObject obj)
    {
        this.gameObject.SetActive(false);
    }

    void BatchSellButtonHandle(GameObject obj)
    {
        RuneSystemManager.Instance().ReqSellRune();
        // The request is built from SellDic before hiding. SellDic is not cleared here; the next
        // OnEnable clears it.
        this.gameObject.SetActive(false);
    }

    void ClickCallback(object param)
    {
        // This throws if InitAction was never called, because ClickAction is then null.
        this.ClickAction(param);
    }

    void UpdateMomeny(object param)
    {
        int tempMomery = 0;
        // Both collections are locked, items first and then definitions. An item is counted only
        // if its position is a rune slot, it is in SellDic and its type has a definition. For
        // example, selected runes priced 120 and 80 show "200".
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                foreach (object item in Global.mInterClient.mMainCharacter.mItems.Values)
                {
                    InterItem tempItem = (InterItem)item;
                    if (RuneSystemManager.Instance().IsRune(tempItem.mPosition) &&
                        RuneSystemManager.SellDic.ContainsKey(tempItem.mPosition) && Global.mInterClient.mItemDesp2.ContainsKey(tempItem.mTypeID))
                    {
                        InterItemDef tempItemDef = Global.mInterClient.mItemDesp2[tempItem.mTypeID];
                        tempMomery += tempItemDef.mPrice;
                    }
                }
            }
        }
        
        SellGetMomey.text = tempMomery.ToString();
    }

    void OnDestroy()
    {
        MsgDispatch.RemoveListener((object)16451, UpdateMomeny);
    }
}
