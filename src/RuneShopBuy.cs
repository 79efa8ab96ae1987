/*
 * Shows one rune offered for purchase. UpdateInfo fills the name, price, icon and attribute labels
 * from a RuneShopItemInfo. The confirm button sends a buy request for that rune's RuneID and hides
 * the panel. Attribute labels come from a pool of AttPrefab copies placed under Grid. RecycleAll
 * hides the previous set before each refill, so repeated UpdateInfo calls reuse labels instead of
 * adding more.
 */
using UnityEngine;
using System.Collections;
using AFEngine;
using System.Collections.Generic;
using InterMsg;

public class RuneShopBuy : MonoBehaviour
{

    public UISprite SureBuyButton;

    public UIButton CloseButton;

    public UILabel Money;

    public RewardItem GoodItem;

    public UILabel Name;

    public UIGrid Grid;

    public UILabel AttPrefab;

    /// <summary>
    /// Set by UpdateInfo and read by the confirm button for its RuneID, so UpdateInfo must run
    /// before a purchase.
    /// </summary>
    RuneShopItemInfo serverInfo;
    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(SureBuyButton.gameObject).onClick = SureBuyButtonHandle;
        UIEventListener.Get(CloseButton.gameObject).onClick = CloseButtonHandle;
    }

    /// <summary>
    /// 更新展示信息
    /// </summary>
    /// <param name="info"></param>
    public void UpdateInfo(RuneShopItemInfo info)
    {
        this.serverInfo = info;
        // NameColor supplies an opening NGUI colour tag chosen by rune type, and "[-]" closes it.
        this.Name.text = RuneSystemManager.NameColor[serverInfo.RuneType] + this.serverInfo.Name +"[-]";
        this.Money.text = this.serverInfo.Price.ToString();
        RecycleAll();
        this.GoodItem.ClearData();
        this.GoodItem.AutoSetData(this.serverInfo.RuneID, string.Empty, null);
        string valueStr =string.Empty;
        string lastValueStr = string.Empty;
        foreach (KeyValuePair<int, RuneItemAtt> keypair in this.serverInfo.AttsDic)
        {
            InterItemExtraInfo.ExtraType type = (InterItemExtraInfo.ExtraType)keypair.Value.Type;
            InterItemExtraInfo.ExtraType mappingType = InterItemExtraInfo.GetMappingType(type);
            // Attributes whose mapping type is 0 get no label.
            if (mappingType == 0)
            {
                continue;
            }
            // Percent-unit values are divided by ten, so a stored 125 shows as "12.5%".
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
                // The mapped type's own entry is looked up in AttsDic by its int value and
                // supplies the second number of a range.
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
                itemInfo.text = InterItemExtraInfo.ExtraTypeName[type] + "[00ff00]+" + valueStr + "[-]";
            }
            else
            {
                itemInfo.text = InterItemExtraInfo.ExtraTypeName[type] + "[00ff00]" + valueStr + "-" + lastValueStr + "[-]";
            }
            // Each label is named after its attribute type number.
            itemInfo.gameObject.name = ((int)type).ToString();
        }
        // Asks Grid to lay out the refreshed labels.
        Grid.repositionNow = true;
    }

    void SureBuyButtonHandle(GameObject obj)
    {
        RuneSystemManager.Instance().ReqRuneBuy(this.serverInfo.RuneID);
        this.gameObject.SetActive(false);
    }

    public void CloseButtonHandle(GameObject obj)
    {
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Free labels waiting for reuse. m_objectStackUsing holds the ones currently shown, and New
    /// moves labels from the first queue to the second.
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
        m_objectStack.Enqueue(obj);
        obj.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns every shown label to the free queue and hides it. Labels here keep their old text
    /// until New hands them out and their text is reassigned.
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
    /// Only forgets the free labels. Their GameObjects stay under Grid.
    /// </summary>
    public void ReleaseAll()
    {
        m_objectStack.Clear();
    }
}
