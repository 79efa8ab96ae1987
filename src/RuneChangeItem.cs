/*
 * Shows one rune from the bag: a coloured name, its icon in Good, and a pooled list of attribute
 * labels. UpdateInfo locks the item collection and then the item definitions, and fills the view
 * only when the position and its type id are both known. RuneSystemManager.GetTypeAtt fills two
 * dictionaries, one shown in purple, the other in blue. Labels are taken from and returned to the
 * same two-queue pool RuneBagPanel uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InterMsg;

public class RuneChangeItem : MonoBehaviour 
{
    public RewardItem Good;
    public UILabel RuneName;
    public UIGrid Grid;

    public UILabel LablePrefab;


    Queue<UILabel> m_objectStack = new Queue<UILabel>();
    Queue<UILabel> m_objectStackUsing = new Queue<UILabel>();

    public void UpdateInfo(int pos)
    {
        // Good is cleared on every call, but RuneName and the labels change only when the item and
        // its definition are both found.
        Good.ClearData();
        // Takes the item lock and then the definition lock; taking both in the opposite order
        // elsewhere could deadlock.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(pos))
                {
                    InterItem runeitem = (InterItem)Global.mInterClient.mMainCharacter.mItems[pos];
                    if (Global.mInterClient.mItemDesp2.ContainsKey(runeitem.mTypeID))
                    {
                        InterItemDef itemDef = Global.mInterClient.mItemDesp2[runeitem.mTypeID];
                        // NameColor is indexed by mItemexp, and the name is closed with [-].
                        RuneName.text = RuneSystemManager.NameColor[runeitem.mItemexp] + itemDef.mName + "[-]";
                        Good.AutoSetData(runeitem.mTypeID, "0");
                        CreateAttItems(runeitem, itemDef);
                    }
                }
            }
        }
    }

    void CreateAttItems(InterItem it, InterItemDef itemDef)
    {
        // Returns every current label to the pool before adding the new ones.
        RecycleAll();
        Dictionary<InterItemExtraInfo.ExtraType, string> oldValue = new Dictionary<InterItemExtraInfo.ExtraType, string>();
        Dictionary<InterItemExtraInfo.ExtraType, string> desValue = new Dictionary<InterItemExtraInfo.ExtraType, string>();

        RuneSystemManager.GetTypeAtt(it, itemDef, oldValue, desValue);

        foreach (KeyValuePair<InterItemExtraInfo.ExtraType, string> oldData in oldValue)
        {
            UILabel newLabel = New();
            // oldValue labels get 1 and desValue labels get 2 as ParseSortName's second argument,
            // each with 10 as the third.
            newLabel.name = RuneSystemManager.ParseSortName((int)oldData.Key, 1, 10);
            newLabel.text = "[d80bd6]" + oldData.Value + "[-]";
        }

        foreach (KeyValuePair<InterItemExtraInfo.ExtraType, string> desData in desValue)
        {
            UILabel newLabel = New();
            newLabel.name = RuneSystemManager.ParseSortName((int)desData.Key, 2, 10);
            newLabel.text ="[00b1ff]" + desData.Value + "[-]";
        }
        Grid.repositionNow = true;
    }

    public void Clear()
    {
        RuneName.text = string.Empty;
        RecycleAll();
    }

    /// <summary>
    /// Reuses an idle label when one exists, otherwise instantiates one under Grid; either way the
    /// label joins the live queue.
    /// </summary>
    public UILabel New()
    {
        if (m_objectStack.Count > 0)
        {
            return Pop();
        }
        return Create();
    }
    UILabel Create()
    {
        UILabel ret = Object.Instantiate(LablePrefab) as UILabel;
        ret.transform.parent = Grid.transform;
        ret.transform.localScale = Vector3.one;
        ret.gameObject.SetActive(true);
        m_objectStackUsing.Enqueue(ret);
        return ret;
    }
    UILabel Pop()
    {
        UILabel ret = m_objectStack.Dequeue();
        ret.gameObject.SetActive(true);
        m_objectStackUsing.Enqueue(ret);
        return ret;
    }
    /// <summary>
    /// Hides the label without clearing its text; New is always followed here by a new name and
    /// text.
    /// </summary>
    public void Recycle(UILabel obj)
    {
        m_objectStack.Enqueue(obj);
        obj.gameObject.SetActive(false);
    }
    /// <summary>
    /// The live queue is cleared after the loop, because changing a Queue during foreach throws.
    /// </summary>
    public void RecycleAll()
    {
        foreach (UILabel item in m_objectStackUsing)
        {
            Recycle(item);
        }
        m_objectStackUsing.Clear();
    }
    /// <summary>
    /// Drops idle labels from the pool without destroying them.
    /// </summary>
    public void ReleaseAll()
    {
        m_objectStack.Clear();
    }
}
