/*
 * Lists the player's runes in a grid whose cells come from a reuse pool. Start wires three buttons
 * that each send LOCALMSG_RUNE_BUTTON_REQUEST with a different event, and adds 60 background
 * cells. UpdateInfo recycles every live cell, then sets the title and buttons for the mode and
 * refills the grid from the main character's items. Fitting and Challenge keep only runes whose
 * mItemexp equals RuneSystemManager.CurrentRuneType; Sell shows every rune. Idle cells wait in
 * m_objectStack and live ones in m_objectStackUsing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AFEngine;
using InterMsg;

public class RuneBagPanel : MonoBehaviour 
{
    public enum BagShowModel
    {
        Default,
        Fitting,
        Sell,
        Challenge
    }

    public BagShowModel CurrentBagShowModel = BagShowModel.Default;

    public UILabel TitleName;
    public UISprite GetRuneButton;
    public UISprite BackButton;
    public UISprite CloseButton;
    public UILabel Tip;

    public UIGrid BgGrid;
    public Transform ItemBgPrefab;

    public UIGrid ItemGrid;
    public RuneBagItem GoodPrefab;

    Queue<RuneBagItem> m_objectStack = new Queue<RuneBagItem>();
    Queue<RuneBagItem> m_objectStackUsing = new Queue<RuneBagItem>();

	void Start ()
    {
        UIEventListener.Get(GetRuneButton.gameObject).onClick = GetRuneButtonHandle;
        UIEventListener.Get(BackButton.gameObject).onClick = BackButtonHandle;
        UIEventListener.Get(CloseButton.gameObject).onClick = CloseButtonHandle;

		// Adds 60 background cells once, no matter how many runes are listed.
		for (int i = 0; i < 60; i++)
		{
			Transform t = Object.Instantiate(ItemBgPrefab) as Transform;
            t.parent = BgGrid.transform;
			t.localScale = Vector3.one;
            t.gameObject.SetActive(true);
		}
	    // repositionNow lays the grid out on its next update rather than at once.
	    BgGrid.repositionNow = true;
	}

    public void UpdateInfo(BagShowModel model)
    {
        this.CurrentBagShowModel = model;
        // Recycles the previous mode's cells first, so the refill reuses them; Default has no case
        // and leaves the grid empty.
        RecycleAll();
        switch (CurrentBagShowModel)
        {
            case BagShowModel.Fitting:
                TitleName.text = "可穿戴符文";
                CloseButton.gameObject.SetActive(false);
                GetRuneButton.gameObject.SetActive(true);
                BackButton.gameObject.SetActive(true);
                Tip.gameObject.SetActive(false);
                ShowTypeRune(BagShowModel.Fitting);
                break;
            case BagShowModel.Sell:
                TitleName.text = "符文背包";
                CloseButton.gameObject.SetActive(false);
                Tip.gameObject.SetActive(false);
                
                ShowAllRune();

                break;
            case BagShowModel.Challenge:
                TitleName.text = "可更换符文";
                CloseButton.gameObject.SetActive(true);
                GetRuneButton.gameObject.SetActive(false);
                BackButton.gameObject.SetActive(false);
                Tip.gameObject.SetActive(true);
                ShowTypeRune(BagShowModel.Challenge);
                break;
        }
    }

    void ShowTypeRune(BagShowModel model)
    {
        // Locks the shared item collection while enumerating it, the same object
        // RuneChangeItem.UpdateInfo locks.
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterItem it in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                if (RuneSystemManager.Instance().IsRune(it.mPosition))
                {
                    // mItemexp is compared as the rune's type here, and RuneChangeItem uses it to
                    // index NameColor.
                    if (it.mItemexp == (int)RuneSystemManager.CurrentRuneType)
                    {
                        RuneBagItem newitem = New();
                        // Each cell is named with ParseSortName built from type id, mItemexp and
                        // level.
                        newitem.gameObject.name = RuneSystemManager.ParseSortName(it.mTypeID, it.mItemexp, it.mItemlevel);
                        newitem.SetInfo(model, it);
                        newitem.AutoSetData(it.mTypeID, "0");
                    }
                }
            }
        }
        ItemGrid.repositionNow = true;
    }

    void ShowAllRune()
    {
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            foreach (InterItem it in Global.mInterClient.mMainCharacter.mItems.Values)
            {
                if (RuneSystemManager.Instance().IsRune(it.mPosition))
                {
                    RuneBagItem newitem = New();
                    newitem.gameObject.name = RuneSystemManager.ParseSortName(it.mTypeID, it.mItemexp, it.mItemlevel);
                    newitem.SetInfo(BagShowModel.Sell, it);
                    newitem.AutoSetData(it.mTypeID, "0");
                }
            }
        }
        ItemGrid.repositionNow = true;
    }

    void GetRuneButtonHandle(GameObject obj)
    {
        MsgDispatch.SendMsg((int)MessageType.LOCALMSG_RUNE_BUTTON_REQUEST, new RuneSendLocalMsgStr(RuneSystemManager.ButtonEventType.Bag_OpenShop));
    }

    void BackButtonHandle(GameObject obj)
    {
        MsgDispatch.SendMsg((int)MessageType.LOCALMSG_RUNE_BUTTON_REQUEST, new RuneSendLocalMsgStr(RuneSystemManager.ButtonEventType.Bag_BackEvent));
    }

    void CloseButtonHandle(GameObject obj)
    {
        MsgDispatch.SendMsg((int)MessageType.LOCALMSG_RUNE_BUTTON_REQUEST, new RuneSendLocalMsgStr(RuneSystemManager.ButtonEventType.Bag_CloseChallengeEvent));
    }
    /// <summary>
    /// Reuses an idle cell when one exists, otherwise instantiates a new one; both paths put the
    /// cell in the live queue.
    /// </summary>
    public RuneBagItem New()
	{
		if (m_objectStack.Count > 0)
		{
			return Pop();
		}

		return Create();
	}
	RuneBagItem Create()
	{
		// New cells are parented to ItemGrid at unit scale.
		RuneBagItem ret = Object.Instantiate(GoodPrefab) as RuneBagItem;
		ret.gameObject.transform.parent = ItemGrid.transform;
		ret.gameObject.transform.localScale = Vector3.one;
        ret.gameObject.SetActive(true);
        m_objectStackUsing.Enqueue(ret);
		return ret;
	}
	RuneBagItem Pop()
	{	
		RuneBagItem ret = m_objectStack.Dequeue();
		ret.gameObject.SetActive(true);
        m_objectStackUsing.Enqueue(ret);
		return ret;
	}
	/// <summary>
	/// Clears the cell's data, moves it to the idle queue and hides it; RecycleAll removes it from
	/// the live queue.
	/// </summary>
	public void Recycle(RuneBagItem obj)
	{
        obj.ClearData();
		m_objectStack.Enqueue(obj);
		obj.gameObject.SetActive(false);
	}
    /// <summary>
    /// The live queue is cleared only after the loop, because changing a Queue while enumerating it
    /// throws.
    /// </summary>
    public void RecycleAll()
    {
        foreach (RuneBagItem item in m_objectStackUsing)
        {
            Recycle(item);
        }
        m_objectStackUsing.Clear();
    }
	/// <summary>
	/// Forgets idle cells without destroying them; they remain inactive children of ItemGrid.
	/// </summary>
	public void ReleaseAll()
	{
		m_objectStack.Clear();
	}
}
