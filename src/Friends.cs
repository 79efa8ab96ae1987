/*
 * Splits the main character's contact map into friend, enemy and blacklist lists by each entry's
 * "title" value, then builds one row prefab per matching entry into a Page. Tab handlers set
 * ShowStat, clear the rows and schedule setData through Invoke. setData then calls the same
 * handler again, which this time only refreshes the online count label and scroll position before
 * returning early. Clicking a name opens a floating interaction panel near the row and stores the
 * target in NAME. That panel's buttons send change, check or whisper requests for NAME and then
 * hide the panel through OtherClick. The online counters are filled while rows are created and
 * reset by clearData, so they only hold current values after setData has run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AF;


public class Friends : CustomBehavior
{
    // Title of other characters.
    public const int FRIENDS = 100;
    public const int ENEMY = 50;
    public const int BLACKLIST = 20;
    /// <summary>
    /// Besides being a title-like constant, CHECK is the divisor for the panel's horizontal offset
    /// in InteractivePos.
    /// </summary>
    public const int CHECK = 10;
    /// <summary>
    /// The DRAGTO values equal the title values, so a FriendChange request carries the title the
    /// target should end up with; DELETE sends -1 instead.
    /// </summary>
    public const int DELETE = -1;
    public const int DRAGTOBLACKLIST = 20;
    public const int DRAGTOENEMY = 50;
    public const int DRAGTOFRIENDS = 100;
    public const int PRIVATECHAT = 30;

    /// <summary>
    /// Passed to page.SetPageLen in Start.
    /// </summary>
    public const int PAGE_LEN = 1000;
    /// <summary>
    /// Clamp limits in the panel's local space: InteractivePos caps x at 560 and raises y to at
    /// least -200.
    /// </summary>
    public const int InteractivePanel_boundx = 560;
    public const int InteractivePanel_boundy = -200;

    public GameObject oneKeyAddButton;
    public UILabel Percent;
    public UILabel inputSearch;
    public UISprite FriendsButtonBg;
    public UISprite EnemyButtonBg;
    public UISprite BlackListButtonBg;

    /// <summary>
    /// 1 while the interaction panel is open, 0 after OtherClick.
    /// </summary>
    private int InteractiveStatus = 0;
    /// <summary>
    /// The tab currently shown; setData only builds rows when it equals one of the three title
    /// values.
    /// </summary>
    private int ShowStat = FRIENDS;

    public GameObject InteractivePanel;
    public GameObject friendsItem;
    public GameObject friendsPref;
    public GameObject TargetBG;
    /// <summary>
    /// Entries are the raw dictionaries from mFriends; newData reads the keys name, online_state,
    /// title, job, rebornlevel, level, comat_effectiveness and gender, and casts most of them to
    /// int.
    /// </summary>
    public List<Dictionary<object, object>> listFriend = new List<Dictionary<object, object>>();
    public List<Dictionary<object, object>> listEnemy = new List<Dictionary<object, object>>();
    public List<Dictionary<object, object>> listBlack = new List<Dictionary<object, object>>();
    public Page page;
    /// <summary>
    /// Online row counts per tab, incremented in newData and zeroed in clearData.
    /// </summary>
    private int FriendOnline;
    private int EnemyOnline;
    private int BlackOnline;
    /// <summary>
    /// Start position of the scrolling row container, restored whenever a tab handler runs.
    /// </summary>
    private Vector3 _friendsItemPos;
    /// <summary>
    /// Target of the interaction panel, set by InteractivePos and not cleared by OtherClick.
    /// </summary>
    public String NAME;

    void Start()
    {
        InteractivePanel.SetActive(false);
        // Must run before any scrolling moves the container, since later restores return to this
        // cached value.
        CacheFriendsItemTrf();
        page.SetPageLen(PAGE_LEN);
    }

    private void CacheFriendsItemTrf()
    {
        _friendsItemPos = friendsItem.transform.localPosition;
    }

    /// <summary>
    /// Undoes scrolling: the container goes back to its cached position, the clip offset goes to
    /// zero, and any SpringPanel is removed so its animation stops moving the container.
    /// </summary>
    private void RecoverFriendsItemTrf()
    {
        RecoverItemLocalPos();
        ResetClip();
        DestroyItemSpring();
    }

    private void RecoverItemLocalPos()
    {
        friendsItem.transform.localPosition = _friendsItemPos;
    }

    private void DestroyItemSpring()
    {
        SpringPanel spring = friendsItem.GetComponent<SpringPanel>();
        if (spring != null)
        {
            GameObject.Destroy(spring);
        }
    }

    /// <summary>
    /// Rebuilds from the already split lists without asking the server, and newData applies the
    /// search text as a filter.
    /// </summary>
    public void search()
    {
        InteractivePanel.SetActive(false);
        clearData();
        Invoke("setData", 0.01f);
    }

    // Add all friends recommended.
    public void OneKeyAdd()
    {
        Global.mInterClient.IconTalk("friendrecomm", "", "100");
    }

    public override void Requestor(FullShieldWindowMsg menu)
    {
        // The refresh request goes out, but the rows are built at once from whatever mFriends
        // holds now.
        Global.mInterClient.FriendFresh();
        setInitData();
    }

    /// <summary>
    /// clearData comes first because setData only adds rows and never removes old ones.
    /// </summary>
    public void Refresh()
    {
        clearData();
        setInitData();
    }

    public override void Init(object param)
    {
        // The guide highlight only appears when a guide panel exists.
        if (Global.uiMsgReceive.GuidePanel != null)
        {
            Global.uiMsgReceive.GuidePanel.ShowGuide(oneKeyAddButton.transform, "kuang",
                                                     178, 85, 2, this.gameObject, "OneKeyAdd", null, "", 99, 0, true);
        }
    }

    public void setInitData()
    {
        listFriend.Clear();
        listEnemy.Clear();
        listBlack.Clear();
        // The lock is held for the whole pass, so the split works on one unchanging snapshot of
        // mFriends.
        lock (Global.mInterClient.mMainCharacter.mFriends)
        {
            foreach (var item in Global.mInterClient.mMainCharacter.mFriends.Values)
            {
                Dictionary<object, object> tempDic = (Dictionary<object, object>)item;
                // Entries whose title is not 100, 50 or 20 land in none of the lists.
                switch ((int)tempDic["title"])
                {
                    case FRIENDS:
                        listFriend.Add(tempDic);
                        break;
                    case ENEMY:
                        listEnemy.Add(tempDic);
                        break;
                    case BLACKLIST:
                        listBlack.Add(tempDic);
                        break;
                }
            }
        }
        setData();
    }

    private void setData()
    {
        // After the rows are built, the matching tab handler is called. Since ShowStat already
        // matches, it only updates Percent and the scroll position. For example, 3 enemies with 2
        // online gives "[00ff00]2[-]/3".
        switch (ShowStat)
        {

            case FRIENDS:
                for (int i = 0; i < listFriend.Count; i++)
                {
                    Dictionary<object, object> item = listFriend[i];
                    newData(item);
                }
                Friends_Click();
                break;
            case ENEMY:
                for (int i = 0; i < listEnemy.Count; i++)
                {
                    Dictionary<object, object> item = listEnemy[i];
                    newData(item);
                }
                Enemy_Click();
                break;
            case BLACKLIST:
                for (int i = 0; i < listBlack.Count; i++)
                {
                    Dictionary<object, object> item = listBlack[i];
                    newData(item);
                }
                BlackList_Click();
                break;
        }
        // Runs once after every AddChild call for this pass.
        page.ChangePageIcon();
    }

    void newData(Dictionary<object, object> item)
    {
        string name = (string)item["name"];

        // Case-sensitive substring filter; an empty search box matches every name, because
        // Contains("") is true.
        if (!name.Contains(inputSearch.text)) return;

        GameObject friendsObj = null;
        friendsObj = (GameObject)Instantiate(friendsPref, Vector3.one, Quaternion.identity);

        friendsData frddata = friendsObj.GetComponent<friendsData>();
        frddata.init(this.gameObject);
        frddata.Name.text = name;

        // Blacklisted entries are always drawn as offline with "/" for job and level. The object
        // name prefix is "1/" for offline rows and "0/" for online rows.
        if ((int)item["online_state"] == 0 || (int)item["title"] == BLACKLIST)
        {
            OffLine(frddata);
            friendsObj.name = "1/" + frddata.Name.text;
            frddata.Job.text = "/";
            frddata.Level.text = "/";
        }
        else
        {
            int job = (int)item["job"];

            // Job values other than 100 to 102 keep the job label's text and color from the
            // prefab.
            switch (job)
            {
                case 100:
                    frddata.Job.color = new Color(255f / 255f, 0f / 255f, 0f / 255f);
                    frddata.Job.text = "战士";
                    break;

                case 101:
                    frddata.Job.color = new Color(99f / 255f, 202f / 255f, 246f / 255f);
                    frddata.Job.text = "法师";
                    break;

                case 102:
                    frddata.Job.color = new Color(247f / 255f, 190f / 255f, 0f / 255f);
                    frddata.Job.text = "道士";
                    break;
            }

            OnLine(frddata);

            String reborn = string.Empty;
            if ((int)item["rebornlevel"] != 0)
            {
                // Uses NGUI color markup; level 60 with rebornlevel 2 gives "60 [f1cc00][2转][-]".
                reborn = " [" + "f1cc00" + "][" + ((int)item["rebornlevel"]) + "转][-]";
            }
            frddata.Level.text = ((int)item["level"]) + reborn;

            friendsObj.name = "0/" + frddata.Name.text;
            if ((int)item["title"] == FRIENDS)
            {
                FriendOnline++;
            }
            if ((int)item["title"] == ENEMY)
            {
                frddata.Name.color = Color.red;
                EnemyOnline++;
            }
            if ((int)item["title"] == BLACKLIST)
            {
                BlackOnline++;
            }

        }

        // Appending an empty string turns the boxed value into text, and a null value becomes "".
        frddata.fight_num.text = item["comat_effectiveness"] + string.Empty;
        // gender and job are cast for offline rows too, so every entry needs both keys.
        friendsData.SetIcon((int)item["gender"], (int)item["job"], frddata.icon);
        page.AddChild(friendsObj);
    }

    private static void OffLine(friendsData frddata)
    {
        frddata.onLine.text = "离线";
        frddata.onLine.color = new Color(127f / 255f, 127f / 255f, 127f / 255f);
    }

    private static void OnLine(friendsData frddata)
    {
        frddata.onLine.text = "在线";
        frddata.onLine.color = new Color(235f / 255f, 220f / 255f, 184f / 255f);
    }

    /// <summary>
    /// A click on this object closes the interaction panel.
    /// </summary>
    void OnClick()
    {
        OtherClick();
    }

    /// <summary>
    /// Destroy only takes effect at the end of the frame, so each row is also hidden and detached
    /// right away, leaving the container empty at once. The counters are reset because newData adds
    /// to them.
    /// </summary>
    public void clearData()
    {
        foreach (Transform child in friendsItem.transform)
        {
            child.gameObject.SetActive(false);
            Destroy(child.gameObject);
        }
        friendsItem.transform.DetachChildren();
        FriendOnline = 0;
        EnemyOnline = 0;
        BlackOnline = 0;
        page.Clear();
    }

    // Reset the rendering area of friends panel.
    private void ResetClip()
    {
        // A zero clip offset matches the restored container position, so the list shows from its
        // start.
        friendsItem.GetComponent<UIPanel>().clipOffset = new Vector2(0f, 0f);
        friendsItem.GetComponent<UIGrid>().repositionNow = true; // Reposition friends panel.
        friendsItem.GetComponent<UIGrid>().Reposition();
    }

    public void Friends_Click()
    {
        // The label is set before the early return, so the call from setData still updates it.
        Percent.text = "[" + "00ff00" + "]" + FriendOnline + "[-]/" + listFriend.Count;
        RecoverFriendsItemTrf();

        if (ShowStat == FRIENDS)
            return;

        ShowStat = FRIENDS;
        ChangeTopBg();

        OtherClick();
        clearData();
        // The rows are rebuilt by the delayed setData, which calls back into this method and takes
        // the early return.
        Invoke("setData", 0.01f);

        // One-key add is only shown on the friends tab.
        oneKeyAddButton.SetActive(true);
    }

    public void Enemy_Click()
    {
        RecoverFriendsItemTrf();
        Percent.text = "[" + "00ff00" + "]" + EnemyOnline + "[-]/" + listEnemy.Count;

        if (ShowStat == ENEMY)
            return;

        ShowStat = ENEMY;
        ChangeTopBg();

        OtherClick();
        clearData();
        Invoke("setData", 0.01f);

        oneKeyAddButton.SetActive(false);
    }

    public void BlackList_Click()
    {
        RecoverFriendsItemTrf();
        Percent.text = "[" + "00ff00" + "]" + BlackOnline + "[-]/" + listBlack.Count;

        if (ShowStat == BLACKLIST)
            return;

        ShowStat = BLACKLIST;
        ChangeTopBg();

        OtherClick();
        clearData();
        Invoke("setData", 0.01f);

        oneKeyAddButton.SetActive(false);
    }

    private void FriendsName_Click(Getnameandpos dofriend)
    {
        // When the panel is closed, it opens for any name but the player's own.
        if (InteractiveStatus == 0)
        {
            if (dofriend.name != Global.mInterClient.mMainCharacter.mName)
            {
                InteractivePos(dofriend);
            }
            else
            {
                Global.Alert("无法对自己进行操作");
            }
        }
        else
        {
            // When the panel is open, it closes first. Clicking the same name leaves it closed,
            // while a different name reopens it there.
            OtherClick();

            if (dofriend.name == Global.mInterClient.mMainCharacter.mName)
            {
                Global.Alert("无法对自己进行操作");
            }
            else if (NAME != dofriend.name)
            {
                InteractivePos(dofriend);
            }
        }
    }

    // Open second panel.
    private void InteractivePos(Getnameandpos dofriend)
    {
        UITexture TargetBG_ui = TargetBG.GetComponent<UITexture>();

        // The panel is first placed at the clicked world point, then shifted in local space. For
        // example, a 300 by 200 texture moves it right by 300/10 = 30 and down by 100, both
        // integer division, and then it is clamped.
        InteractivePanel.transform.position = new Vector3(dofriend.xpos, dofriend.ypos, 0);
        InteractivePanel.transform.localPosition = new Vector3(InteractivePanel.transform.localPosition.x + TargetBG_ui.width / CHECK,
                                                                InteractivePanel.transform.localPosition.y - TargetBG_ui.height / 2, 0);

        float bound_x = InteractivePanel.transform.localPosition.x;
        float bound_y = InteractivePanel.transform.localPosition.y;

        if (bound_x > InteractivePanel_boundx)
            bound_x = InteractivePanel_boundx;
        if (bound_y < InteractivePanel_boundy)
            bound_y = InteractivePanel_boundy;

        InteractivePanel.transform.localPosition = new Vector3(bound_x, bound_y, 0);

        InteractivePanel.SetActive(true);
        // Both are set here, so FriendsName_Click can tell whether the panel is open and for whom.
        InteractiveStatus = 1;
        NAME = dofriend.name;
    }

    // On click of the second panel 'check'.
    public void CheckButton_Click()
    {
        OtherClick();
        Ranking.CheckPlayer(NAME, null);
    }

    // On click of the second panel 'delete'.
    public void DeleteButton_Click()
    {
        OtherClick();

        // The alert is shown right away without waiting for any reply.
        Global.mInterClient.FriendChange(NAME, DELETE);
        Global.Alert("已删除好友 " + NAME);
    }

    // On click of the second panel 'add to  blacklist'.
    public void DragToBlackListButton_Click()
    {
        OtherClick();

        Global.mInterClient.FriendChange(NAME, DRAGTOBLACKLIST);
        Global.Alert("已将 " + NAME + " 拉至黑名单");
    }

    // On click of the second panel 'set to enemy'.
    public void DragToEnemyButton_Click()
    {
        OtherClick();

        Global.mInterClient.FriendChange(NAME, DRAGTOENEMY);
        Global.Alert(NAME + " 现在是您的对手");
    }

    // On click of the second panel 'add to friends'.
    public void DragToFriendsButton_Click()
    {
        OtherClick();

        Global.mInterClient.FriendChange(NAME, DRAGTOFRIENDS);
        Global.Alert("已将 " + NAME + " 添加为好友");
    }

    // On click of the second panel 'send message'.
    public void PrivateChatButton_Click()
    {
        OtherClick();
        OtherCharacterOption.Whisper(NAME);
    }

    /// <summary>
    /// NAME is kept, so the next name click can compare against the last target.
    /// </summary>
    public void OtherClick()
    {
        InteractivePanel.SetActive(false);
        InteractiveStatus = 0;
    }

    public void PlaySound()
    {
        Global.OpenCloseSound();
    }

    private void CloseFriend()
    {
    }

    /// <summary>
    /// Highlights the button for ShowStat and clears the other two; any other value leaves all
    /// three unchanged.
    /// </summary>
    private void ChangeTopBg()
    {
        switch (ShowStat)
        {
            case FRIENDS:
                Guild.SelectButtonSprite(FriendsButtonBg);
                Guild.UnSelectButtonSprite(EnemyButtonBg);
                Guild.UnSelectButtonSprite(BlackListButtonBg);
                break;

            case ENEMY:
                Guild.UnSelectButtonSprite(FriendsButtonBg);
                Guild.SelectButtonSprite(EnemyButtonBg);
                Guild.UnSelectButtonSprite(BlackListButtonBg);
                break;

            case BLACKLIST:
                Guild.UnSelectButtonSprite(FriendsButtonBg);
                Guild.UnSelectButtonSprite(EnemyButtonBg);
                Guild.SelectButtonSprite(BlackListButtonBg);
                break;
        }
    }
}
