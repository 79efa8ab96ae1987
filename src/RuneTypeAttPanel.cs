/*
 * Attribute summary panel for one rune type. UpdateServerInfo takes the title and total power from
 * a RuneInfo, then rebuilds one row per attribute using the pairing rules of
 * RuneSystemManager.GetTypeAtt, applied to integer values. Rows are tracked in two queues, free
 * and in use. The shop and bag buttons post message 16449 with a RuneSendLocalMsgStr.
 */
using AFEngine;
using InterMsg;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RuneTypeAttPanel : MonoBehaviour
{

    public UILabel AttTitle;
    public UILabel Power;
    public UIGrid Grid;

    public RuneTypeAttItem ItemPrefab;

    // 符文商店
    public UISprite ShopButton;

    // 符文背包
    public UISprite BagButton;

    public UIScrollBar ScrollBar;

    public UIScrollView ScrollView;

    private Queue<RuneTypeAttItem> m_objectStack = new Queue<RuneTypeAttItem>();

    private Queue<RuneTypeAttItem> m_objectStackUsing = new Queue<RuneTypeAttItem>();

    void Start ()
    {
        UIEventListener.Get(ShopButton.gameObject).onClick = ShopButtonHandle;
        UIEventListener.Get(BagButton.gameObject).onClick = BagButtonHandle;
    }

    public void UpdateServerInfo(RuneInfo info)
    {
        // info.Type must be a key of RuneTypeName (1 to 4), or this lookup throws.
        AttTitle.text = RuneSystemManager.Instance().RuneTypeName[info.Type] + "总战力";
        Power.text = info.AllPower.ToString();

        // Existing rows are cleared first, so a repeat call leaves no stale rows.
        RecycleAll();
        foreach (KeyValuePair<int, RuneItemAtt> item in info.AttsDic)
        {
            InterItemExtraInfo.ExtraType type = (InterItemExtraInfo.ExtraType)item.Key;
            InterItemExtraInfo.ExtraType otherType = InterItemExtraInfo.GetMappingType(type);
            if (otherType == InterItemExtraInfo.ExtraType.Extra_None) continue;
            string atts = string.Empty;
            string left = string.Empty, right = string.Empty;

            float leftV = 0;
            float rightV = 0;
            if (InterItemExtraInfo.TypeUnitIsPer(type))
            {
                left = item.Value.Value / 10f + "%";
            }
            else
            {
                left = item.Value.Value.ToString();
            }

            if (!info.AttsDic.ContainsKey((int)otherType))
            {
                right = string.Empty;
            }
            else if (InterItemExtraInfo.TypeUnitIsPer(otherType))
            {
                right = info.AttsDic[(int)otherType].Value / 10f + "%";
            }
            else
            {
                right = info.AttsDic[(int)otherType].Value.ToString();
            }

            // For example, a percentage value 35 with a flat partner 300 shows "3.5%-300[-]", and
            // a self-pair shows "+3.5%". The trailing "[-]" closes an NGUI color tag.
            if (otherType == type)//与自己一致
            {
                atts = "+" + left;
            }
            else if (info.AttsDic.ContainsKey((int)otherType))
            {
                atts = left + "-" + right + "[-]";
            }
            else
            {
                atts = left + "-?[-]";
            }

            RuneTypeAttItem tempItem = Create();
            tempItem.UpdateInfo(InterItemExtraInfo.ExtraTypeName[type], atts);
            tempItem.transform.parent = Grid.transform;

            // Each row is named by its numeric attribute type, for example "12".
            tempItem.gameObject.name = ((int)type).ToString();
        }

        Grid.repositionNow = true;

        // Unity cannot start a coroutine on an inactive object, so the nudge is skipped while
        // hidden. Stopping by name first keeps only one instance running.
        if (gameObject.activeSelf)
        {
            StopCoroutine("ScrollBarDelta");
            StartCoroutine("ScrollBarDelta");
        }
    }

    IEnumerator ScrollBarDelta()
    {
        yield return new WaitForEndOfFrame();

        // Setting 0.01 and then 0 after 0.1 seconds forces a real change even when the value was
        // already 0.
        ScrollBar.value = 0.01f;
        ScrollBar.Velvovan_IsChange = true;

        yield return new WaitForSeconds(0.1f);

        ScrollBar.value = 0f;
        ScrollBar.Velvovan_IsChange = true;
    }

    void ShopButtonHandle(GameObject obj)
    {
        MsgDispatch.SendMsg(16449, new RuneSendLocalMsgStr(RuneSystemManager.ButtonEventType.Att_OpenShop, null));
    }

    void BagButtonHandle(GameObject obj)
    {
        MsgDispatch.SendMsg(16449, new RuneSendLocalMsgStr(RuneSystemManager.ButtonEventType.Att_OpenBag, null));
    }

    public RuneTypeAttItem New()
    {
        if (m_objectStack.Count > 0)
        {
            return Pop();
        }
        return Create();
    }

    RuneTypeAttItem Create()
    {
        RuneTypeAttItem tempItem = GameObject.Instantiate(ItemPrefab);
        tempItem.transform.parent = Grid.transform;
        tempItem.transform.localPosition = Vector3.zero;
        tempItem.transform.localScale = Vector3.one;
        tempItem.gameObject.SetActive(true);
        // Every created row is queued as in use so RecycleAll can find it.
        m_objectStackUsing.Enqueue(tempItem);
        return tempItem;
    }

    RuneTypeAttItem Pop()
    {
        RuneTypeAttItem tempItem = m_objectStack.Dequeue();
        tempItem.gameObject.SetActive(true);
        m_objectStackUsing.Enqueue(tempItem);
        return tempItem;
    }

    public void Recycle(RuneTypeAttItem obj)
    {
        m_objectStack.Enqueue(obj);
        obj.gameObject.SetActive(false);
        Destroy(obj.gameObject);
    }

    public void RecycleAll()
    {
        foreach (RuneTypeAttItem item in m_objectStackUsing)
        {
            Recycle(item);
        }
        // The queue is cleared after the loop rather than inside it, because changing a Queue
        // during foreach throws.
        m_objectStackUsing.Clear();
    }

    public void ReleaseAll()
    {
        // Clears only the free queue; rows in use stay tracked.
        m_objectStack.Clear();
    }

}
