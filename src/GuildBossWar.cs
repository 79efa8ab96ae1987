/*
 * Shows a guild boss damage ranking panel driven by messages on 16403 with windowid 84. Talk 2
 * hides the left task panel, shows the ranking panel and fills rows from a '|'-separated message.
 * Talk 3 restores the task panel and hides the ranking panel, and any message on 32768 hides it
 * too. Row objects are pooled in CacheHurtList, so existing rows are reused and surplus rows
 * hidden, not destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using AFEngine;

public class GuildBossWar : MonoBehaviour
{
    public GameObject ShowGameObj;
    public GuildBossHurtItem HurtPrefab;
    public UIGrid Grid;

    public List<GuildBossHurtItem> CacheHurtList = new List<GuildBossHurtItem>(); 

    void Start()
    {
        MsgDispatch.AddListener(16403, LuaMsgCallback);
        MsgDispatch.AddListener(32768, OnMapEnter);
    }

    private void OnMapEnter(object param)
    {
        if (ShowGameObj.activeSelf)
        {
            ShowGameObj.gameObject.SetActive(false);
        }
    }

    private void LuaMsgCallback(object param)
    {
        Dictionary<object, object> Msg = param as Dictionary<object, object>;

        string ret = string.Empty;
        // Split runs before the windowid check, so msg is cut at the first '?' even for other
        // windows.
        string[] Tail = (Msg["msg"] as string).Split(new char[] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
        if (Tail.Length == 0)
            return;
        Msg["msg"] = Tail[0];

        int lpID = (int)Msg["windowid"];
        if (lpID != 84)
            return;

        int lpTalkID = (int)Msg["talkid"];
        switch (lpTalkID)
        {
            case 2:
                ret = Msg["msg"] as string;
                UIMsgReceive.instance.ShowLeftTaskPanel(false);
                if (!ShowGameObj.activeSelf)
                {
                    ShowGameObj.gameObject.SetActive(true);
                }
                UpdateInfo(ret);
                break;
            case 3:
                ret = Msg["msg"] as string;
                OpenResultPanel(ret);
                break;
        }
    }

    /// <summary>
    /// Field 0 of the split message is skipped, and field k fills row k - 1, e.g. "x|a|b" fills
    /// rows 0 and 1.
    /// </summary>
    private void UpdateInfo(string msg)
    {
        string[] hurtInfo = Global.SplitString(msg,'|');

        int listCount = CacheHurtList.Count;
        for (int i1 = 1; i1 < hurtInfo.Length; i1++)
        {
            if (i1 - 1 < listCount)
            {
                if (!CacheHurtList[i1 - 1].gameObject.activeSelf)
                {
                    CacheHurtList[i1 - 1].gameObject.SetActive(true);
                }
                CacheHurtList[i1 - 1].UpdateInfo(hurtInfo[i1],string.Empty);
            }
            else
            {
                GuildBossHurtItem item = GameObject.Instantiate(HurtPrefab) as GuildBossHurtItem;
                item.transform.parent = Grid.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = Vector3.zero;
                item.gameObject.SetActive(true);
                item.UpdateInfo(hurtInfo[i1], string.Empty);
                CacheHurtList.Add(item);
            }
        }

        // Rows from the new count up to the old count are hidden, e.g. 5 cached rows with 3 fields
        // hide rows 2 to 4.
        for (int i = hurtInfo.Length - 1; i < listCount; i++)
        {
            if (CacheHurtList[i].gameObject.activeSelf)
            {
                CacheHurtList[i].gameObject.SetActive(false);
            }
        }

        Grid.repositionNow = true;
    }

    private void OpenResultPanel(string msg)
    {
        UIMsgReceive.instance.ShowLeftTaskPanel(true);
        if (ShowGameObj.activeSelf)
        {
            ShowGameObj.gameObject.SetActive(false);
        }
    }

    public void SetGuildWarHurtShow(bool show)
    {
        // Changes the object only when its state differs.
        if (ShowGameObj.activeSelf != show)
        {
            ShowGameObj.gameObject.SetActive(show);
        }
    }

    void OnDestroy()
    {
        MsgDispatch.RemoveListener(16403, LuaMsgCallback);
        MsgDispatch.RemoveListener(32768, OnMapEnter);
    }
}
