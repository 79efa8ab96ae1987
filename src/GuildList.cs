/*
 * Shows a paged, scrollable list of guilds taken from Global.mInterClient.mGuildList.
 * setGuildListData clears the grid, and one short Invoke later setData copies the dictionary into
 * arr; Sort then orders it and schedules ReGrid, which builds the first page of rows. Update
 * appends further pages of ten as the scroll bar nears the bottom. GuildSearch rebuilds the grid
 * from a name filter over arr and sets IsSearch, which stops paging until setGuildListData runs
 * again. init must be called before any build, because every build path toggles DUQUZHONG, and the
 * join and unapply forwards need mGuild.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using InterMsg;

public class GuildList : MonoBehaviour
{
    /// <summary>
    /// Parent of the row objects; it also carries the UIGrid that lays rows out and the UIPanel
    /// whose clipping Reposition resets.
    /// </summary>
    public GameObject GuildListItem;
    public GameObject GuildListPref;
    public UIScrollBar mScrollBar;//滑动条
    public UIScrollView mDragPanel;
    private GameObject DUQUZHONG;
    /// <summary>
    /// Number of rows built per page, both by ReGrid and by each append in Update.
    /// </summary>
    private const int pagenum = 10;
    /// <summary>
    /// Number of pages Update has appended after the first page; ReGrid resets it to zero.
    /// </summary>
    private int PullCount = 0;
    private const string NUM_COLOR = "[ffffff]";
    private const string NUM_MAX_COLOR = "[fcf476]";
    private const string COLOR_END = "[-]";
    /// <summary>
    /// Number of full pages in arr (arr.Count / pagenum, integer division); it stays -1 until
    /// ReGrid runs, so the index &gt; 0 test in Update blocks paging before then.
    /// </summary>
    private int index = -1;
    [HideInInspector]
    public bool isLastPage = true;
    private bool IsSearch = false;
    /// <summary>
    /// Sorted copy of the guild dictionary; it always holds every guild, however many rows have
    /// been built from it.
    /// </summary>
    List<GuildType> arr = new List<GuildType>();
    private Guild mGuild;
    /// <summary>
    /// Last non-empty search text, so a repeated identical search can return without rebuilding.
    /// </summary>
    private string searchText = string.Empty;
    public void init(GameObject target,Guild guild)
    {
        DUQUZHONG = target;
        mGuild = guild;
    }

    public void setGuildListData()
    {
        // Clearing the search flag lets Update page again; the delay gives Destroy, which takes
        // effect at the end of the frame, time to remove the old rows before new ones are made.
        IsSearch = false;
        clearGuildListData();
        Invoke("setData", 0.01f);
    }

    public void setData()
    {
        // arr is emptied before the null checks, so a missing client or dictionary leaves an empty
        // list, and Sort is never reached.
        arr.Clear();

        if (Global.mInterClient == null) return;
        Dictionary<string, InterGuild> mDict = Global.mInterClient.mGuildList;
        if (mDict == null) return;
        foreach (InterGuild pos in mDict.Values)
        {
            arr.Add(new GuildType(pos.mName, pos.mLevel, pos.mDonation, pos.mMemberNumber, pos.Member_Max, 0, pos.mMasterName, pos.guild_set));
        }

        Sort();
    }

    public void clearGuildListData()
    {
        foreach (Transform n in GuildListItem.transform)
        {
            Destroy(n.gameObject);
        }

        GuildListItem.GetComponent<UIGrid>().Reposition();
    }

    /// <summary>
    /// Bubble sort, descending by Level, then Fanrong, then Renshu; e.g. A(level 3, Fanrong 100),
    /// B(level 3, Fanrong 200), C(level 5) ends as C, B, A. Swaps happen only on strict less-than,
    /// so guilds equal on all three keys keep their dictionary order.
    /// </summary>
    void Sort()
    {
        for (int i = 0; i < arr.Count - 1; i++)
        {
            for (int j = 0; j < arr.Count - i - 1; j++)
            {
                if (arr[j].Level < arr[j + 1].Level)
                {
                    GuildType temp = arr[j];
                    arr[j] = arr[j + 1];
                    arr[j + 1] = temp;
                }
                else if (arr[j].Level == arr[j + 1].Level && arr[j].Fanrong < arr[j + 1].Fanrong)
                {
                    GuildType temp = arr[j];
                    arr[j] = arr[j + 1];
                    arr[j + 1] = temp;
                }
                else if (arr[j].Level == arr[j + 1].Level && arr[j].Fanrong == arr[j + 1].Fanrong && arr[j].Renshu < arr[j + 1].Renshu)
                {
                    GuildType temp = arr[j];
                    arr[j] = arr[j + 1];
                    arr[j + 1] = temp;
                }
            }
        }

        // The grid is cleared again, and ReGrid is delayed so the destroyed rows are gone before
        // the new ones are positioned.
        clearGuildListData();
        Invoke("ReGrid", 0.01f);
    }

    public void ReGrid()
    {
        // For example, 25 guilds give index 2, and 7 guilds give index 0.
        index = arr.Count / pagenum;
        PullCount = 0;
        isLastPage = true;
        // With fewer than ten guilds (index 0), every row is built at once and Update never pages.
        if (index == 0)
        {
            // The DUQUZHONG object is shown and dragging is disabled while rows are built, then
            // both are restored after Reposition.
            DUQUZHONG.SetActive(true);
            mDragPanel.enabled = false;
            for (int i = 0; i < arr.Count; i++)
            {
                GameObject go = Instantiate(GuildListPref) as GameObject;
                go.name = "NO." + (i + 1);
                go.transform.parent = GuildListItem.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -1f);
                guildData gd = go.GetComponent<guildData>();
                gd.init(gameObject);
                // The rank is the 1-based position in the sorted arr, and it is also written back
                // into arr.
                gd.PAIMING = arr[i].Paiming = i + 1;
                gd.GUILDNAME.text = gd.mGuildName = arr[i].Name;
                // NGUI colour tags: the current member count uses NUM_COLOR and the maximum uses
                // NUM_MAX_COLOR, each closed by [-]; the paged branches below use plain text.
                gd.GUILDNUMB.text = NUM_COLOR + arr[i].Renshu + COLOR_END + "/" + NUM_MAX_COLOR + arr[i].MaxRenshu + COLOR_END;
                gd.GUILDFANRONG.text = arr[i].Fanrong.ToString();
                gd.GUILDLEVEL.text = arr[i].Level.ToString();
                gd.GUILDHUIZHANG.text = arr[i].Mastername;

                // Only this branch sets the apply button text, from GuildUtil.IsApplyingGuild on
                // the full guild name.
                if (GuildUtil.IsApplyingGuild(arr[i].Name))
                {
                    gd.SetButtonText("已申请");
                }
                else
                {
                    gd.SetButtonText("申请");
                }

                // The first text in 【…区】 form is found, and every occurrence of that exact text is
                // removed from the displayed master name and guild name; mGuildName keeps the full
                // name.
                Regex partten = new Regex("【(.*?)区】");
                Match match = partten.Match(arr[i].Mastername);
                if (match != null && match.Value != string.Empty)
                {
                    gd.GUILDHUIZHANG.text = arr[i].Mastername.Replace(match.Value, string.Empty);
                }

                match = partten.Match(arr[i].Name);
                if (match != null && match.Value != string.Empty)
                {
                    gd.GUILDNAME.text = arr[i].Name.Replace(match.Value, string.Empty);
                }

                // A Guildset of 1 appends a green-tagged suffix after the displayed name.
                if (arr[i].Guildset == 1)
                {
                    gd.GUILDNAME.text += "[00ff00](自动批准)[-]";
                }
            }

            GuildListItem.GetComponent<UIGrid>().Reposition();
            DUQUZHONG.SetActive(false);
            mDragPanel.enabled = true;
        }
        else
        {
            // With ten or more guilds, only arr[0..9] are built here, and later pages are left to
            // Update.
            DUQUZHONG.SetActive(true);
            mDragPanel.enabled = false;
            for (int i = 0; i < pagenum; i++)
            {
                GameObject go = Instantiate(GuildListPref) as GameObject;
                go.name = "NO." + (i + 1);
                go.transform.parent = GuildListItem.transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -1f);
                guildData gd = go.GetComponent<guildData>();
                gd.init(gameObject);
                gd.PAIMING = arr[i].Paiming = i + 1;
                gd.GUILDNAME.text = gd.mGuildName = arr[i].Name;
                gd.GUILDNUMB.text = arr[i].Renshu + "/" + arr[i].MaxRenshu;
                gd.GUILDFANRONG.text = arr[i].Fanrong.ToString();
                gd.GUILDLEVEL.text = arr[i].Level.ToString();
                gd.GUILDHUIZHANG.text = arr[i].Mastername;

                Regex partten = new Regex("【(.*?)区】");
                Match match = partten.Match(arr[i].Mastername);
                if (match != null && match.Value != string.Empty)
                {
                    gd.GUILDHUIZHANG.text = arr[i].Mastername.Replace(match.Value, string.Empty);
                }

                match = partten.Match(arr[i].Name);
                if (match != null && match.Value != string.Empty)
                {
                    gd.GUILDNAME.text = arr[i].Name.Replace(match.Value, string.Empty);
                }

                if (arr[i].Guildset == 1)
                {
                    gd.GUILDNAME.text += "[00ff00](自动批准)[-]";
                }
            }

            GuildListItem.GetComponent<UIGrid>().Reposition();
            DUQUZHONG.SetActive(false);
            mDragPanel.enabled = true;
        }
    }

    void Update()
    {
        // Paging runs only when the bar is almost at the bottom, no search is active, ReGrid has
        // found at least one full page, and pages remain.
        if (mScrollBar.value > 0.99f && isLastPage && !IsSearch && index > 0)
        {
            // Trace with 25 guilds (index 2): the first hit appends rows 10..19 (PullCount 0 to
            // 1); the next hit takes the else-if and appends rows 20..24 (PullCount 1 to 2); any
            // later hit sets isLastPage false.
            if (PullCount < index - 1)
            {
                DUQUZHONG.SetActive(true);
                mDragPanel.enabled = false;
                // Each call builds one full page of ten rows: for PullCount p, these are indices
                // (p+1)*10 to (p+2)*10-1.
                for (int i = (PullCount + 1) * pagenum; i < (PullCount + 2) * pagenum; i++)
                {
                    GameObject go = Instantiate(GuildListPref) as GameObject;
                    go.name = "NO." + (i + 1);
                    go.transform.parent = GuildListItem.transform;
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -1f);
                    guildData gd = go.GetComponent<guildData>();
                    gd.init(gameObject);

                    switch (i)
                    {
                        case 0:
                            gd.BG1.spriteName = "tiao_1";
                            gd.BG2.spriteName = "tiao_1";
                            gd.TIP.gameObject.SetActive(true);
                            break;
                        case 1:
                            gd.BG1.spriteName = "tiao_2";
                            gd.BG2.spriteName = "tiao_2";
                            gd.TIP.gameObject.SetActive(true);
                            break;
                        case 2:
                            gd.BG1.spriteName = "tiao_3";
                            gd.BG2.spriteName = "tiao_3";
                            gd.TIP.gameObject.SetActive(true);
                            break;
                        default:
                            gd.BG1.spriteName = "kuang2_zuo";
                            gd.BG2.spriteName = "kuang2_zuo";
                            gd.TIP.gameObject.SetActive(false);
                            break;
                    }

                    gd.PAIMING = arr[i].Paiming = i + 1;
                    gd.GUILDNAME.text = gd.mGuildName = arr[i].Name;
                    gd.GUILDNUMB.text = arr[i].Renshu + "/" + arr[i].MaxRenshu;
                    gd.GUILDFANRONG.text = arr[i].Fanrong.ToString();
                    gd.GUILDLEVEL.text = arr[i].Level.ToString();
                    gd.GUILDHUIZHANG.text = arr[i].Mastername;
                    Regex partten = new Regex("【(.*?)区】");
                    Match match = partten.Match(arr[i].Mastername);
                    if (match != null && match.Value != string.Empty)
                    {
                        gd.GUILDHUIZHANG.text = arr[i].Mastername.Replace(match.Value, string.Empty);
                    }

                    match = partten.Match(arr[i].Name);
                    if (match != null && match.Value != string.Empty)
                    {
                        gd.GUILDNAME.text = arr[i].Name.Replace(match.Value, string.Empty);
                    }

                    if (arr[i].Guildset == 1)
                    {
                        gd.GUILDNAME.text += "[00ff00](自动批准)[-]";
                    }
                }

                GuildListItem.GetComponent<UIGrid>().Reposition();
                DUQUZHONG.SetActive(false);
                mDragPanel.enabled = true;
                PullCount++;
            }
            else if (PullCount == index - 1)
            {
                DUQUZHONG.SetActive(true);
                mDragPanel.enabled = false;

                // The final append starts after the last full page and runs to arr.Count, so it
                // builds the remainder of 0 to 9 rows.
                for (int i = index * pagenum; i < arr.Count; i++)
                {
                    GameObject go = Instantiate(GuildListPref) as GameObject;
                    go.name = "NO." + (i + 1);
                    go.transform.parent = GuildListItem.transform;
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -1f);
                    guildData gd = go.GetComponent<guildData>();
                    gd.init(gameObject);

                    switch (i)
                    {
                        case 0:
                            gd.BG1.spriteName = "tiao_1";
                            gd.BG2.spriteName = "tiao_1";
                            gd.TIP.gameObject.SetActive(true);
                            break;
                        case 1:
                            gd.BG1.spriteName = "tiao_2";
                            gd.BG2.spriteName = "tiao_2";
                            gd.TIP.gameObject.SetActive(true);
                            break;
                        case 2:
                            gd.BG1.spriteName = "tiao_3";
                            gd.BG2.spriteName = "tiao_3";
                            gd.TIP.gameObject.SetActive(true);
                            break;
                        default:
                            gd.BG1.spriteName = "kuang2_zuo";
                            gd.BG2.spriteName = "kuang2_zuo";
                            gd.TIP.gameObject.SetActive(false);
                            break;
                    }

                    gd.PAIMING = arr[i].Paiming = i + 1;
                    gd.GUILDNAME.text = gd.mGuildName = arr[i].Name;
                    gd.GUILDNUMB.text = arr[i].Renshu + "/" + arr[i].MaxRenshu;
                    gd.GUILDFANRONG.text = arr[i].Fanrong.ToString();
                    gd.GUILDLEVEL.text = arr[i].Level.ToString();
                    gd.GUILDHUIZHANG.text = arr[i].Mastername;
                    Regex partten = new Regex("【(.*?)区】");
                    Match match = partten.Match(arr[i].Mastername);
                    if (match != null && match.Value != string.Empty)
                    {
                        gd.GUILDHUIZHANG.text = arr[i].Mastername.Replace(match.Value, string.Empty);
                    }

                    match = partten.Match(arr[i].Name);
                    if (match != null && match.Value != string.Empty)
                    {
                        gd.GUILDNAME.text = arr[i].Name.Replace(match.Value, string.Empty);
                    }

                    if (arr[i].Guildset == 1)
                    {
                        gd.GUILDNAME.text += "[00ff00](自动批准)[-]";
                    }
                }

                GuildListItem.GetComponent<UIGrid>().Reposition();
                DUQUZHONG.SetActive(false);
                mDragPanel.enabled = true;
                PullCount++;
            }
            else
            {
                // Clearing isLastPage stops the Update test from passing until ReGrid sets it
                // again.
                isLastPage = false;
            }
        }
    }

    public void GuildSearch(string temp)
    {
        // Empty text always rebuilds, and its empty string matches every candidate in the filter
        // below; the same non-empty text as last time returns without change.
        if (string.IsNullOrEmpty(temp))
        {
            searchText = temp;
        }
        else
        {
            if (searchText.Equals(temp))
            {
                return;
            }
            else
            {
                searchText = temp;
            }
        }

        // Setting IsSearch keeps Update from appending pages onto the search results.
        IsSearch = true;
        clearGuildListData();

        List<GuildType> list = new List<GuildType>();

        // A guild is a candidate only if its name contains a 【…区】 tag; the query is then matched
        // against the name with that tag removed, so guilds without a tag never appear in results.
        foreach (GuildType guild in arr)
        {
            Regex partten = new Regex("【(.*?)区】");
            Match match = partten.Match(guild.Name);
            if (partten != null && match.Value != string.Empty)
            {
                string tempName = guild.Name.Replace(match.Value, string.Empty);
                if (tempName.Contains(temp))
                {
                    list.Add(guild);
                }
            }
        }

        DUQUZHONG.SetActive(true);

        // Search rows get no go.name or PAIMING rank, and no apply button text, unlike the rows
        // built by ReGrid and Update.
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = Instantiate(GuildListPref) as GameObject;
            go.transform.parent = GuildListItem.transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -1f);
            guildData gd = go.GetComponent<guildData>();
            gd.init(gameObject);
            gd.GUILDNAME.text = gd.mGuildName = list[i].Name;
            gd.GUILDNUMB.text = list[i].Renshu + "/" + list[i].MaxRenshu;
            gd.GUILDFANRONG.text = list[i].Fanrong.ToString();
            gd.GUILDLEVEL.text = list[i].Level.ToString();
            gd.GUILDHUIZHANG.text = list[i].Mastername;

            Regex partten = new Regex("【(.*?)区】");
            Match match = partten.Match(list[i].Mastername);
            if (match != null && match.Value != string.Empty)
            {
                gd.GUILDHUIZHANG.text = list[i].Mastername.Replace(match.Value, string.Empty);
            }

            match = partten.Match(list[i].Name);
            if (match != null && match.Value != string.Empty)
            {
                gd.GUILDNAME.text = list[i].Name.Replace(match.Value, string.Empty);
            }

            if (list[i].Guildset == 1)
            {
                gd.GUILDNAME.text += "[00ff00](自动批准)[-]";
            }
        }

        DUQUZHONG.SetActive(false);
        // The delay lets the destroyed rows leave the hierarchy before the grid is laid out again.
        Invoke("Reposition", 0.01f);
    }

    /// <summary>
    /// Re-lays out the grid, then puts the scroll bar, grid position and panel clip region back to
    /// fixed values, so search results are shown from the top even after a drag.
    /// </summary>
    private void Reposition()
    {
        GuildListItem.GetComponent<UIGrid>().Reposition();
        mScrollBar.value = 0;
        GuildListItem.transform.localPosition = new Vector3(58.5f, 121.9f, -1f);
        UIPanel panel = GuildListItem.GetComponent<UIPanel>();
        panel.clipOffset = Vector2.zero;
        panel.baseClipRegion = new Vector4(16.9f, -160, 1077.9f, 394);
    }

    public void JoinReq(string name)
    {
        // mGuild is set only by init, so these requests are dropped if init has not run.
        if (mGuild != null)
        {
            mGuild.CheckReq(name);
        }
    }

    public void Unapply(string name)
    {
        if (mGuild != null)
        {
            mGuild.Unapply(name);
        }
    }

    public void CancelReq()
    {
        PlaySound();
        // Plays the click sound, then asks the client to leave the guild.
        Global.mInterClient.LeaveGuild();
    }

    /// <summary>
    /// Only plays the click sound.
    /// </summary>
    public void queding()
    {
        PlaySound();
    }

    public void PlaySound()
    {
        Global.OpenCloseSound();
    }

    public void OtherClick()
    {

    }

    /// <summary>
    /// When the list is destroyed, it sends ServerScript("guild") if the task map has an entry for
    /// OtherTaskID whose mState is 1.
    /// </summary>
    void OnDestroy()
    {
        if (Global.uiMsgReceive != null && Global.uiMsgReceive._xmlDataParse != null)
        {
            XmlDataParse xml = Global.uiMsgReceive._xmlDataParse;

            if (xml != null && xml.mTaskMap != null && xml.mTaskMap.ContainsKey(xml.OtherTaskID))
            {
                if (xml.mTaskMap[xml.OtherTaskID].mState == 1)
                {
                    Global.mInterClient.ServerScript("guild");
                }
            }
        }
    }
}
