/*
 * Batch-selects every rune of one level for selling. Toggling the select button adds each
 * inventory rune whose level equals RuneLv to RuneSystemManager.SellDic, or removes every SellDic
 * entry of that level, and then broadcasts Rune_SellDic_Update. The details button passes RuneLv
 * to the callback given in InitAction and requests that level's shop data.
 */
using UnityEngine;
using InterMsg;
using System.Collections.Generic;
using AFEngine;

public class RuneShopBatchSellItem : MonoBehaviour
{
    public UISprite SellDetailsButton;

    public UISprite SelectButton;

    public UISprite SelectSprite;

    public UIWidget ShowButton;



    /// <summary>
    /// Backing flag for IsSelectRune. It also decides whether SelectSprite and ShowButton are
    /// visible.
    /// </summary>
    private bool IsSelect = false;

    public bool IsSelectRune { get { return IsSelect; } }

    /// <summary>
    /// -1为初始错误
    /// 1为一级
    /// 2为二级
    /// 3:三级
    /// 4:四级
    /// 5:五级
    /// </summary>
    public int RuneLv = -1;
    void Start()
    {
        // RuneLv must be set on the instance before Start runs. A value of -1 only logs an error,
        // and the handlers are still wired.
        if (RuneLv == -1)
        {
            Debug.LogError("RuneShopSellItem RuneLv is -1 !");
        }
        UIEventListener.Get(SellDetailsButton.gameObject).onClick = SellDetailsButtonHandle;
        UIEventListener.Get(SelectButton.gameObject).onClick = SelectButtonHandle;
    }

    System.Action<System.Object> ClickAction;
    /// <summary>
    /// Replaces any earlier callback. The details button does nothing until a callback is supplied.
    /// </summary>
    public void InitAction(System.Action<System.Object> clickAction)
    {
        if (ClickAction != null)
        {
            ClickAction = null;
        }
        ClickAction = clickAction;
    }

    void SellDetailsButtonHandle(GameObject obj)
    {
        if (ClickAction != null)
        {
            ClickAction(RuneLv);
            // The shop request is sent only when a callback is present.
            RuneSystemManager.Instance().ReqRuneShop(RuneLv);
        }
    }

    void SelectButtonHandle(GameObject obj)
    {
        IsSelect = !IsSelect;
        SelectSprite.gameObject.SetActive(IsSelect);
        ShowButton.gameObject.SetActive(IsSelect);
        AddSellDic();
    }

    public void SetSelectState(bool state)
    {
        IsSelect = state;
        SelectSprite.gameObject.SetActive(IsSelect);
        ShowButton.gameObject.SetActive(IsSelect);
        AddSellDic();
    }

    void AddSellDic()
    {
        // Entries are keyed by mPosition, so a rune already in SellDic is skipped rather than
        // added twice.
        if (IsSelect)
        {
            lock (Global.mInterClient.mMainCharacter.mItems)
            {
                foreach (InterItem item in Global.mInterClient.mMainCharacter.mItems.Values)
                {
                    if (RuneSystemManager.Instance().IsRune(item.mPosition) && item.mItemlevel == RuneLv)
                    {
                        if (!RuneSystemManager.SellDic.ContainsKey(item.mPosition))
                        {
                            RuneSystemManager.SellDic.Add(item.mPosition, item);
                        }
                    }
                }
            }
        }
        else
        {
            // The keys are copied first because removing from SellDic while enumerating its Keys
            // would invalidate the enumerator. Removal matches on level alone, so it also drops
            // entries of this level that were added elsewhere.
            List<int> keys = new List<int>(RuneSystemManager.SellDic.Keys);
            for (int i = 0; i < keys.Count; i++)
            {
                if (RuneSystemManager.SellDic[keys[i]].mItemlevel == RuneLv)
                {
                    RuneSystemManager.SellDic.Remove(RuneSystemManager.SellDic[keys[i]].mPosition);
                }
            }
        }
        MsgDispatch.SendMsg((int)MsgID.Rune_SellDic_Update);
    }

}
