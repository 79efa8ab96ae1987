/*
 * Shows the detail view for a rune in a filled slot. UpdateInfo takes the dictionary a slot sends,
 * keeps it for the change button, and looks up the rune item and its definition. It then fills the
 * icon, the colored name and an attribute grid built from pooled rows. The buttons send a
 * dismantle request for the stored type and slot, reopen the change view with the same dictionary,
 * or send the Default button message. After a refresh, a coroutine nudges the scroll bar back to
 * its start.
 */
using System.Collections.Generic;
using UnityEngine;
using AFEngine;
using InterMsg;

public class RuneInfoPanel : MonoBehaviour
{
    public RewardItem Item;
    public RuneTypeAttItem LableAttPrefab;
    public UIGrid Grid;
    public UISprite DDismantleButton;
    public UISprite ChangeButton;
    public UISprite CloseButton;
    public UILabel Name;

    private int Index = 0;                  //符文index
    private int Pos = 0;        //参数-1未解锁 0未镶嵌 pos 已镶嵌
    private int RuneType = 0;   //符文类型     系统类型

    /// <summary>
    /// The same dictionary instance that UpdateInfo received; the change button forwards it
    /// unchanged.
    /// </summary>
    private Dictionary<string, int> msgDic = new Dictionary<string, int>();

    public UIScrollBar ScrollBar;

    private Queue<RuneTypeAttItem> m_objectStack = new Queue<RuneTypeAttItem>();
    private Queue<RuneTypeAttItem> m_objectStackUsing = new Queue<RuneTypeAttItem>();

    void Start()
    {
        UIEventListener.Get(DDismantleButton.gameObject).onClick = DDismantleButtonHandle;
        UIEventListener.Get(ChangeButton.gameObject).onClick = ChangeButtonHandle;
        UIEventListener.Get(CloseButton.gameObject).onClick = CloseButtonHandle;
    }

    void DDismantleButtonHandle(GameObject obj)
    {
        // Uses the type and slot index from the last UpdateInfo; before any call, both are 0.
        RuneSystemManager.Instance().ReqDisboardRune(RuneType, Index);
    }

    void ChangeButtonHandle(GameObject obj)
    {
        MsgDispatch.SendMsg((int)MessageType.LOCALMSG_RUNE_BUTTON_REQUEST, new RuneSendLocalMsgStr(RuneSystemManager.ButtonEventType.OneAtt_OpenChange, msgDic));
    }

    void CloseButtonHandle(GameObject obj)
    {
        MsgDispatch.SendMsg((int)MessageType.LOCALMSG_RUNE_BUTTON_REQUEST, new RuneSendLocalMsgStr(RuneSystemManager.ButtonEventType.Default));
    }

    public void UpdateInfo(object param)
    {
        // param must be a Dictionary<string, int> holding the keys Index, RuneStatePos and
        // RuneType, as RuneFittingItem sends for a filled slot; a missing key throws
        // KeyNotFoundException.
        Dictionary<string, int> msg = (Dictionary<string, int>)param;
        msgDic = msg;
        Index = msg["Index"];
        Pos = msg["RuneStatePos"];
        RuneType = msg["RuneType"];

        //清楚上一个Icon以及Name
        Item.ClearData();

        // The icon was cleared before this lookup, so if the item or its definition is missing,
        // the icon stays empty while the name and rows keep the previous rune's values. The locks
        // are taken in the same order as in the other panels.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            lock (Global.mInterClient.mItemDesp2)
            {
                if (Global.mInterClient.mMainCharacter.mItems.ContainsKey(Pos))
                {
                    InterItem item = Global.mInterClient.mMainCharacter.mItems[Pos] as InterItem;
                    if (Global.mInterClient.mItemDesp2.ContainsKey(item.mTypeID))
                    {
                        InterItemDef itemdef = Global.mInterClient.mItemDesp2[item.mTypeID] as InterItemDef;
                        
                        //名称
                        Name.text = RuneSystemManager.NameColor[item.mItemexp] + itemdef.mName + "[-]";

                        //图标
                        Item.AutoSetData(item.mTypeID);

                        //底下的属性
                        RecycleAll();
                        Dictionary<InterMsg.InterItemExtraInfo.ExtraType, string> BaseAtts = new Dictionary<InterItemExtraInfo.ExtraType, string>();
                        Dictionary<InterMsg.InterItemExtraInfo.ExtraType, string> RandomAtts = new Dictionary<InterItemExtraInfo.ExtraType, string>();
                        // The same helper the tooltip uses, but with false as the last argument;
                        // base rows are added to the grid before random rows.
                        RuneSystemManager.GetTypeAtt(item, itemdef, BaseAtts, RandomAtts, string.Empty, false);
                        
                        foreach (KeyValuePair<InterMsg.InterItemExtraInfo.ExtraType, string> noEff in BaseAtts)
                        {
                            RuneTypeAttItem att = New();
                            att.gameObject.name = RuneSystemManager.ParseSortName((int)noEff.Key,1,10);
                            // Each row gets the attribute's display name from ExtraTypeName and
                            // its value text from GetTypeAtt.
                            att.UpdateInfo(InterMsg.InterItemExtraInfo.ExtraTypeName[noEff.Key], noEff.Value);
                        }
                        foreach (KeyValuePair<InterMsg.InterItemExtraInfo.ExtraType, string> eff in RandomAtts)
                        {
                            RuneTypeAttItem att = New();
                            att.gameObject.name = RuneSystemManager.ParseSortName((int)eff.Key, 2, 10);
                            att.UpdateInfo(InterMsg.InterItemExtraInfo.ExtraTypeName[eff.Key], eff.Value);
                        }
                        Grid.repositionNow = true;

                        // StartCoroutine fails on an inactive GameObject, so the scroll reset runs
                        // only while the panel is shown. Starting it by name lets StopCoroutine
                        // with the same name cancel a run that is still in progress.
                        if (gameObject.activeSelf)
                        {
                            StopCoroutine("ScrollBarDelta");
                            StartCoroutine("ScrollBarDelta");
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Waits until the frame has been drawn, sets the bar to 0.01, then after 0.1 s sets it to 0,
    /// raising Velvovan_IsChange each time. The value therefore changes twice even when it was
    /// already 0.
    /// </summary>
    System.Collections.IEnumerator ScrollBarDelta()
    {
        yield return new WaitForEndOfFrame();
        ScrollBar.value = 0.01f;
        ScrollBar.Velvovan_IsChange = true;
        yield return new WaitForSeconds(0.1f);
        ScrollBar.value = 0;
        ScrollBar.Velvovan_IsChange = true;
    }
    #region 因为内存优化
    /// <summary>
    /// The same two-queue pool as the tooltip: it reuses an idle row if one exists, otherwise it
    /// instantiates the prefab under the grid.
    /// </summary>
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
        RuneTypeAttItem obj = GameObject.Instantiate(LableAttPrefab) as RuneTypeAttItem;
        obj.transform.parent = Grid.transform;
        obj.transform.localScale = Vector3.one;
        obj.gameObject.SetActive(true);
        m_objectStackUsing.Enqueue(obj);
        return obj;
    }

    RuneTypeAttItem Pop()
    {
        RuneTypeAttItem obj = m_objectStack.Dequeue();
        obj.gameObject.SetActive(true);
        m_objectStackUsing.Enqueue(obj);
        return obj;
    }

    public void Recycle(RuneTypeAttItem obj)
    {
        m_objectStack.Enqueue(obj);
        // Blanks both texts so that a reused row shows nothing stale before UpdateInfo fills it
        // again.
        obj.UpdateInfo(string.Empty, string.Empty);
        obj.gameObject.SetActive(false);
    }

    public void RecycleAll()
    {
        foreach (RuneTypeAttItem obj in m_objectStackUsing)
        {
            this.Recycle(obj);
        }
        // Cleared after the loop because the queue cannot change during enumeration; the rows stay
        // as inactive children of the grid.
        m_objectStackUsing.Clear();
    }

    public void ReleaseAll()
    {
        // Drops the idle rows from the pool without destroying them, so the next New call
        // instantiates a new row.
        m_objectStack.Clear();
    }
    #endregion
}
