/*
 * One row in the sell list. UpdateInfo shows an inventory rune with its shop info and an initial
 * selection. The select button toggles a local flag, and UpdateSellDic copies that flag into
 * RuneSystemManager.SellDic, keyed by the rune's position, when the owning list confirms.
 * Attribute labels come from a pool of AttPrefab copies under Grid, and OnDisable returns them
 * whenever the row is hidden.
 */
using UnityEngine;
using System.Collections;
using InterMsg;
using System.Collections.Generic;

public class RuneShopSellItem : MonoBehaviour
{
    public RuneBagItem GoodItem;

    public UILabel Name;

    public UISprite SelectButton;

    public UISprite Select;

    /// <summary>
    /// The local selection. SellDic changes only when UpdateSellDic runs.
    /// </summary>
    bool selestSate;

    public UIGrid Grid;

    public UILabel AttPrefab;

    RuneShopItemInfo serverInfo;

    InterItem RuneInterItem;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(SelectButton.gameObject).onClick = SelectButtonHandle;
    }

    /// <summary>
    /// Toggling changes only the flag and the check sprite.
    /// </summary>
    void SelectButtonHandle(GameObject obj)
    {
        selestSate = !selestSate;
        Select.gameObject.SetActive(selestSate);
    }

    /// <summary>
    /// When the list recycles this row by hiding it, the row's attribute labels go back to its
    /// pool.
    /// </summary>
    void OnDisable()
    {
        RecycleAll();
    }

    public void UpdateSellDic()
    {
        
        // Adding skips positions already present and removing skips absent ones, so repeated calls
        // leave SellDic unchanged.
        if (selestSate)
        {
            if (!RuneSystemManager.SellDic.ContainsKey(RuneInterItem.mPosition))
            {
                RuneSystemManager.SellDic.Add(RuneInterItem.mPosition, RuneInterItem);
            }
        }
        else
        {
            if (RuneSystemManager.SellDic.ContainsKey(RuneInterItem.mPosition))
            {
                RuneSystemManager.SellDic.Remove(RuneInterItem.mPosition);
            }
        }
    }


    public void UpdateInfo(InterItem runeInterItem, RuneShopItemInfo info, bool isSelect)
    {
        // UpdateSellDic reads RuneInterItem, so UpdateInfo must run before it.
        this.RuneInterItem = runeInterItem;
        this.serverInfo = info;
        this.Name.text = RuneSystemManager.NameColor[serverInfo.RuneType] + this.serverInfo.Name + "[-]";
        this.selestSate = isSelect;
        Select.gameObject.SetActive(selestSate);
        RecycleAll();
        this.GoodItem.ClearData();
        // GoodItem gets the inventory item first, then its display data from RuneID.
        this.GoodItem.SetInfo(RuneBagPanel.BagShowModel.Default, runeInterItem);
        this.GoodItem.AutoSetData(info.RuneID, string.Empty, null);
        string valueStr = string.Empty;
        string lastValueStr = string.Empty;
        foreach (KeyValuePair<int, RuneItemAtt> keypair in this.serverInfo.AttsDic)
        {
            InterItemExtraInfo.ExtraType type = (InterItemExtraInfo.ExtraType)keypair.Value.Type;
            InterItemExtraInfo.ExtraType mappingType = InterItemExtraInfo.GetMappingType(type);
            if (mappingType == 0)
            {
                continue;
            }
            // Percent-unit values are divided by ten, so a stored 125 shows as "12.5%".
            if (InterItemExtraInfo.TypeUnitIsPer(type))
            {
                valueStr = (keypair.Value.Value /10f) + "%";
            }
            else
            {
                valueStr = keypair.Value.Value.ToString();
            }

            // The mapped type's entry in AttsDic, found by its int value, supplies the second
            // number of a range.
            if (InterItemExtraInfo.TypeUnitIsPer(mappingType))
            {
                lastValueStr = (this.serverInfo.AttsDic[(int)mappingType].Value / 10f) + "%";
            }
            else
            {
                lastValueStr = this.serverInfo.AttsDic[(int)mappingType].Value.ToString();
            }

            UILabel itemInfo = New();
            // An attribute that maps to itself shows as "+value". Any other shows as
            // "value-lastValue", so 10 and 20 give "10-20".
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
        // Asks Grid to lay out the refreshed labels.
        Grid.repositionNow = true;
    }

    /// <summary>
    /// Free labels waiting for reuse. m_objectStackUsing holds those shown in this row.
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
        // Text is cleared so a reused label starts empty.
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
    /// Forgets the free labels only. Their GameObjects remain under Grid.
    /// </summary>
    public void ReleaseAll()
    {
        m_objectStack.Clear();
    }

}
