/*
 * Shows one level's boss name, texture and reward list, and sends a fight request for that level
 * when the challenge button is clicked. RewardItem objects are pooled in two queues:
 * m_objectStackUsing holds the items on display, and m_objectStack holds hidden idle ones.
 * UpdateInfo first recycles every shown item, then takes one item per reward from New, which
 * reuses an idle item or instantiates one under Grid. ChallengeButtonHandle reads
 * LevelServerInfo.ID, so UpdateInfo must have run first.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using System;

public class SuccessiveBoosInfo : MonoBehaviour
{
    //领取奖励
    public RewardItem RewardItemPrefab;
    public UIGrid Grid;
    private Queue<RewardItem> m_objectStack = new Queue<RewardItem>();
    private Queue<RewardItem> m_objectStackUsing = new Queue<RewardItem>();

    //挑战
    private SuccessiveLevelsItem LevelServerInfo;
    public UISprite ChallengeButton;

    //BOSS
    public UILabel BossName;
    public UITexture BossTexture;

    void Start()
    {
        UIEventListener.Get(ChallengeButton.gameObject).onClick = ChallengeButtonHandle;
    }

    #region ChallengeButtonHandle
    void ChallengeButtonHandle(GameObject obj)
    {
        SuccessiveLevelsManager.Instance().ReqSuccessiveLevelsFight(LevelServerInfo.ID);
    }
    #endregion

    #region 初始化信息
    #region UpdateInfo
    public void UpdateInfo(SuccessiveLevelsItem info, bool canChallenge)
    {
        LevelServerInfo = info;

        // Recycling first removes the previous level's rewards. For example, going from 5 rewards
        // to 3 hides all 5, reuses 3 of them, and leaves 2 idle and hidden.
        RecycleAll();

        BossName.text = info.MosterName;
        BossTexture.mainTexture = Global.TextAssetToTexture("BossTexture/" + info.MosterResource);

        if (canChallenge == false)
        {
            ChallengeButton.gameObject.SetActive(false);
        }
        else
        {
            ChallengeButton.gameObject.SetActive(true);
        }

        for (int i = 0; i < info.RewardInfos.Count; i++)
        {
            RewardItem item = New();
            item.AutoSetData(info.RewardInfos[i].Id, string.Empty, null);
        }
        // This asks the grid to lay out the active children again on its next update.
        Grid.repositionNow = true;
    }
    #endregion
    #region New
    public RewardItem New()
    {
        if (m_objectStack.Count > 0)
        {
            return Pop();
        }
        else
        {
            return Create();
        }
    }
    #endregion

    #region Create
    private RewardItem Create()
    {
        RewardItem Item = UnityEngine.Object.Instantiate(RewardItemPrefab) as RewardItem;
        Item.gameObject.transform.parent = Grid.transform;
        Item.gameObject.transform.localScale = Vector3.one;
        Item.gameObject.SetActive(true);
        // Both creation and reuse record the item in the using queue, so RecycleAll can find it
        // later.
        m_objectStackUsing.Enqueue(Item);
        return Item;
    }
    #endregion

    #region Pop
    private RewardItem Pop()
    {
        RewardItem Item = m_objectStack.Dequeue();
        Item.gameObject.SetActive(true);
        m_objectStackUsing.Enqueue(Item);
        return Item;
    }
    #endregion

    #region Recycle
    public void Recycle(RewardItem obj)
    {
        obj.ClearData();
        m_objectStack.Enqueue(obj);
        obj.gameObject.SetActive(false);
    }
    #endregion

    #region RecycleAll
    public void RecycleAll()
    {
        foreach (var item in m_objectStackUsing)
        {
            Recycle(item);
        }
        // Recycle does not remove items from the using queue, so the queue is cleared once after
        // the loop.
        m_objectStackUsing.Clear();
    }
    #endregion

    #region ReleaseAll
    public void ReleaseAll()
    {
        // Only the idle references are dropped. Shown items and the GameObjects themselves are
        // left as they are.
        m_objectStack.Clear();
    }
    #endregion
    #endregion
}
