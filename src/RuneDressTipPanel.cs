/*
 * Shows a tooltip for a dressed rune by looking up the item at info.RunePos in the main
 * character's item table, then its definition. It writes the colored name and fills a grid with
 * one label for each base attribute and each random attribute. Labels come from a two-queue pool,
 * so each refresh recycles the previous rows before RuneSystemManager.GetTypeAtt supplies new
 * ones. The close button only deactivates the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using AFEngine;
using InterMsg;

public class RuneDressTipPanel : MonoBehaviour
{
    public UIGrid Grid;
    public UILabel LableAttPrefab;
    public UISprite CloseButton;
    public UILabel Name;

    /// <summary>
    /// Idle pool of inactive labels; New takes from here before it instantiates anything.
    /// </summary>
    private Queue<UILabel> m_objectStack = new Queue<UILabel>();
    /// <summary>
    /// Labels currently on screen; RecycleAll moves every one of them back to the idle queue.
    /// </summary>
    private Queue<UILabel> m_objectStackUsing = new Queue<UILabel>();

    void Start()
    {
        UIEventListener.Get(CloseButton.gameObject).onClick = CloseButtonHandle;
    }

    void CloseButtonHandle(GameObject obj)
    {
        gameObject.SetActive(false);
    }

    public void UpdateInfo(RuneDressResult info)
    {
        // Locks the item table, then the definition table, in the same order the other panels here
        // use. If the position or the type id is missing, nothing changes and the previous name
        // and rows stay visible.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(info.RunePos))
                {
                    InterItem item = Global.mInterClient.mMainCharacter.mItems[info.RunePos] as InterItem;
                    if (Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
                    {
                        var itemdef = Global.mInterClient.mItemDesp2[item.mTypeID] as InterItemDef;
                        //名称
                        Name.text = RuneSystemManager.NameColor[item.mItemexp] + itemdef.mName + "[-]";

                        //底下的属性
                        RecycleAll();
                        Dictionary<InterMsg.InterItemExtraInfo.ExtraType, string> BaseAtts = new Dictionary<InterMsg.InterItemExtraInfo.ExtraType, string>();
                        Dictionary<InterMsg.InterItemExtraInfo.ExtraType, string> RandomAtts = new Dictionary<InterMsg.InterItemExtraInfo.ExtraType, string>();
                        RuneSystemManager.GetTypeAtt(item, itemdef, BaseAtts, RandomAtts, string.Empty, true);
                        foreach (KeyValuePair<InterMsg.InterItemExtraInfo.ExtraType, string> noEff in BaseAtts)
                        {
                            UILabel att = New();
                            att.gameObject.name = RuneSystemManager.ParseSortName((int)noEff.Key, 1, 10);
                            // The [rrggbb]...[-] pair is an NGUI color tag; base rows use this
                            // tint and random rows use [00b1ff].
                            att.text = "[fcebc6]" + noEff.Value + "[-]";
                            att.gameObject.name = ((int)noEff.Key).ToString();
                        }
                        foreach (KeyValuePair<InterMsg.InterItemExtraInfo.ExtraType, string> eff in RandomAtts)
                        {
                            UILabel att = New();
                            att.gameObject.name = RuneSystemManager.ParseSortName((int)eff.Key, 2, 10); ;
                            att.text = "[00b1ff]" + eff.Value + "[-]";
                            att.gameObject.name = ((int)eff.Key).ToString();
                        }
                        // Asks the grid to reposition its children so the refilled rows are laid
                        // out again.
                        Grid.repositionNow = true;
                    }
                }
            }
        }
    }

    #region 因为内存优化
    /// <summary>
    /// Returns an active label that is tracked as in use: an idle one if any exist, otherwise a new
    /// copy of the prefab.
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
        UILabel obj = GameObject.Instantiate(LableAttPrefab) as UILabel;
        // Assigning transform.parent keeps the world scale, so the local scale is reset to one
        // afterwards.
        obj.transform.parent = Grid.transform;
        obj.transform.localScale = Vector3.one;
        obj.gameObject.SetActive(true);
        m_objectStackUsing.Enqueue(obj);
        return obj;
    }

    UILabel Pop()
    {
        UILabel obj = m_objectStack.Dequeue();
        obj.gameObject.SetActive(true);
        m_objectStackUsing.Enqueue(obj);
        return obj;
    }

    /// <summary>
    /// Parks a label in the idle queue, blanks its text and hides it; it does not remove the label
    /// from the in-use queue.
    /// </summary>
    public void Recycle(UILabel obj)
    {
        m_objectStack.Enqueue(obj);
        obj.text = string.Empty;
        obj.gameObject.SetActive(false);
    }

    public void RecycleAll()
    {
        foreach (UILabel obj in m_objectStackUsing)
        {
            this.Recycle(obj);
        }
        // The in-use queue is cleared after the loop because a Queue cannot be modified while it
        // is being enumerated.
        m_objectStackUsing.Clear();
    }

    /// <summary>
    /// Forgets the idle labels so that later calls to New instantiate fresh ones; this call does
    /// not destroy the label objects.
    /// </summary>
    public void ReleaseAll()
    {
        m_objectStack.Clear();
    }
    #endregion
}
