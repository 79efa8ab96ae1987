/*
 * Shows one rune in the shop list. UpdateInfo fills the name, icon and attribute labels from a
 * RuneShopItemInfo, and clicking the background hands that same info to the callback set by
 * InitAction. Attribute labels are pooled copies of AttPrefab under Grid. RecycleAll hides them
 * and clears their text before each refill, so repeated updates reuse the same labels.
 */
using UnityEngine;
using System.Collections;
using AFEngine;
using System.Collections.Generic;
using InterMsg;
using System;

public class RuneShopItem : MonoBehaviour
{
    public RewardItem Item;

    public UILabel Name;

    public UIGrid Grid;

    public UILabel AttPrefab;

    public UISprite BgButton;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(BgButton.gameObject).onClick = BgButtonHandle;
    }

    System.Action<System.Object> ClickAction;
    /// <summary>
    /// Replaces any earlier callback. Background clicks do nothing until a callback is supplied.
    /// </summary>
    public void InitAction(System.Action<System.Object> clickAction)
    {
        if (ClickAction != null)
        {
            ClickAction = null;
        }
        ClickAction = clickAction;
    }

    /// <summary>
    /// The info last passed to UpdateInfo. The background click hands it out, so a click before any
    /// UpdateInfo passes null.
    /// </summary>
    RuneShopItemInfo serverInfo;
    public void UpdateInfo(RuneShopItemInfo info)
    {
        serverInfo = info;
        // The rune-type colour tag opens the name and "[-]" closes it.
        this.Name.text = RuneSystemManager.NameColor[serverInfo.RuneType] + this.serverInfo.Name +"[-]";
        RecycleAll();
        this.Item.ClearData();
        string valueStr =string.Empty;
        string lastValueStr = string.Empty;
        foreach (KeyValuePair<int, RuneItemAtt> keypair in this.serverInfo.AttsDic)
        {
            InterItemExtraInfo.ExtraType type = (InterItemExtraInfo.ExtraType)keypair.Value.Type;
            InterItemExtraInfo.ExtraType mappingType = InterItemExtraInfo.GetMappingType(type);
            // Attributes whose mapping type is 0 are left out of the list.
            if (mappingType == 0)
            {
                continue;
            }
            // Percent-unit values are divided by ten, so a stored 50 shows as "5%".
            if (InterItemExtraInfo.TypeUnitIsPer(type))
            {
                valueStr = (keypair.Value.Value / 10f) + "%";
            }
            else
            {
                valueStr = keypair.Value.Value.ToString();
            }

            if (InterItemExtraInfo.TypeUnitIsPer(mappingType))
            {
                // The second number of a range comes from the mapped type's own entry, looked up
                // in AttsDic by its int value.
                lastValueStr = (this.serverInfo.AttsDic[(int)mappingType].Value / 10f) + "%";
            }
            else
            {
                lastValueStr = this.serverInfo.AttsDic[(int)mappingType].Value.ToString();
            }

            UILabel itemInfo = New();
            // A self-mapping attribute shows as "+value". Any other shows as "value-lastValue", so
            // 3 and 8 give "3-8". Names come from ExtraTypeName2.
            if (mappingType == type)
            {
                itemInfo.text = InterItemExtraInfo.ExtraTypeName2[type] + "[00ff00]+" + valueStr + "[-]";
            }
            else
            {
                itemInfo.text = InterItemExtraInfo.ExtraTypeName2[type] + "[00ff00]" + valueStr + "-" + lastValueStr + "[-]";
            }
            itemInfo.gameObject.name = ((int)type).ToString();
        }
        // The icon is set from RuneID only after the labels are built.
        this.Item.AutoSetData(serverInfo.RuneID, string.Empty, null);
        Grid.repositionNow = true;
    }

    void BgButtonHandle(GameObject obj)
    {
        if (ClickAction != null)
        {
            ClickAction(serverInfo);
        }
    }

    /// <summary>
    /// Free labels waiting for reuse. m_objectStackUsing holds those currently shown, and
    /// RecycleAll moves them back.
    /// </summary>
    Queue<UILabel> m_objectStack = new Queue<UILabel>();
    Queue<UILabel> m_objectStackUsing = new Queue<UILabel>();
    /// <summary>
    /// 分配
    /// </summary>
    /// <returns></returns>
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
        var obj = (UILabel)GameObject.Instantiate(AttPrefab);
        obj.transform.parent = Grid.transform;
        obj.transform.localScale = Vector3.one;
        obj.gameObject.SetActive(true);
        m_objectStackUsing.Enqueue(obj);
        return obj;
    }

    UILabel Pop()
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
    public void Recycle(UILabel obj)
    {
        // Clearing the text means a pooled label carries no stale attribute into its next use.
        m_objectStack.Enqueue(obj);
        obj.text = string.Empty;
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

    /// <summary>
    /// Drops the free labels from the pool without destroying them. They remain children of Grid.
    /// </summary>
    public void ReleaseAll()
    {
        m_objectStack.Clear();
    }


}
