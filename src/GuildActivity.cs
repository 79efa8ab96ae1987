/*
 * Drives a guild activity panel. Start hides the donation panel, shows the shared loading
 * indicator, listens for message 16403 and requests the guild boss activity info. A reply that
 * passes the window and talk checks fills the three activity items and hides the loading
 * indicator. The button handlers play the click sound, then send a request or open a panel.
 * OnDestroy removes the listener added in Start.
 */
using UnityEngine;
using InterMsg;
using System.Collections.Generic;
using AFEngine;

public class GuildActivity : MonoBehaviour {
	/// <summary>
	/// Mirrors whether JuanPanel is shown; Start hides the panel while this starts at 0, so Juan
	/// can toggle both together.
	/// </summary>
	private int JuanPanelState = 0;//0,关闭;1打开
	public GameObject JuanPanel;
    GameObject DUQUZHONG;

    public GuildActivityItem BossItem;
    public GuildActivityItem ParyItem;
    public GuildActivityItem TaskItem;

	// Use this for initialization
	void Start () {
        JuanPanel.SetActive(false);
        UIMsgReceive.instance.JiaZai.SetActive(true);
        MsgDispatch.AddListener(16403, new System.Action<object>(LuaMsgCallback));
        NewGuildManager.Instance().ReqGuildBossActivityInfo();
	}
    public void init(GameObject target)
    {
        DUQUZHONG = target;
    }

    void LuaMsgCallback(object param)
    {
        var paraDic = (Dictionary<object, object>)param;
        // Only the text before the first '?' is used, so "a|b?x" becomes "a|b"; an empty message,
        // or one made only of '?', stops here.
        string[] strArray = ((string)paraDic["msg"]).Split(new char[1] { '?' }, System.StringSplitOptions.RemoveEmptyEntries);
        if (strArray.Length == 0) return;
        // The trimmed text is written back into the passed dictionary itself, even when the window
        // or talk check then ignores the message.
        paraDic["msg"] = strArray[0];
        string a_strWindowMsg;
        int windowid = (int)paraDic["windowid"];
        if (windowid != 88)
            return;
        int talkid = (int)paraDic["talkid"];
        if (talkid != 1)
            return;
        a_strWindowMsg = (string)paraDic["msg"];
        UpdateActivityInfo(a_strWindowMsg);
        UIMsgReceive.instance.JiaZai.SetActive(false);
    }

    private void UpdateActivityInfo(string msg)
    {
        // Needs at least six fields, taken in pairs for the boss, pray and task items in that
        // order.
        string[] strs = Global.SplitString(msg,'|');
        BossItem.UpdateInfo(strs[0],strs[1]);
        ParyItem.UpdateInfo(strs[2],strs[3]);
        TaskItem.UpdateInfo(strs[4],strs[5]);
    }
	
	public void GuildShop(){
		PlaySound();
		Global.mInterClient.ReqGuildShop(0);
	}
	
	public void Juan(){
		PlaySound();
		if(JuanPanelState == 0){
			JuanPanel.SetActive(true);
			JuanPanelState = 1;
		}else{
			JuanPanel.SetActive(false);
			JuanPanelState = 0;
		}
	}
	
	public void GiveGold(){
		PlaySound();
		// Gold donation sends code 2, while the two other donation buttons send 0 and 1.
		Global.mInterClient.Donate(2);
	}
	
	public void GiveVcion1(){
		PlaySound();
		Global.mInterClient.Donate(0);
	}
	
	public void GiveVcion2(){
		PlaySound();
		Global.mInterClient.Donate(1);
	}
	public void Sure()
    {
		PlaySound();
        UIMsgReceive.instance.confirmWindow.Init("确认离开公会?", new ConfirmWindow.OKorCancle(ClickEvent), null, "提示", "确认", "取消", string.Empty, string.Empty);
	}

    private void ClickEvent(bool result)
    {
        if (result)
        {
            // Leaving is only attempted while a guild name is set, and titles 1000 and 200 are
            // each refused with their own alert.
            if (Global.mInterClient.mMainCharacter.mGuildName != string.Empty)
            {
                if (Global.mInterClient.mMainCharacter.mGuildTitle == 1000)
                {
                    Global.Alert("会长无法退出公会");
                    return;
                }
                if (Global.mInterClient.mMainCharacter.mGuildTitle == 200)
                {
                    Global.Alert("长老无法直接退出公会");
                    return;
                }
                Global.mInterClient.LeaveGuild();
                // The Guild component two levels up switches the view back to its guild list once
                // the character has left.
                Guild gui = transform.parent.parent.GetComponent<Guild>();
                gui.GuildList_Click();
                Global.Alert("您已退出公会");
            }
        }
    }

    void PlaySound()
    {
        Global.OpenCloseSound();
    }

	/// <summary>
	/// 进入公会领地
	/// </summary>
	public void GuildLigeance(){
		PlaySound();
        // A map name containing "ghcj" counts as already being in the guild territory.
        if (!DisplayMap.mMapName.Contains("ghcj"))
        {
			UnityEngine.Debug.Log("进入公会领地");
            Global.mInterClient.SendLuaMsg("enterguildmap", 100,string.Empty);
        }
        else
        {
            Global.Alert("当前已在领地");
        }
	}
    /// <summary>
    /// 公会BOSS
    /// </summary>
    public void OpenGuildBossPanel()
    {
        NewGuildManager.Instance().OpenGuildBoss();
    }
    /// <summary>
    /// 公会祈祷
    /// </summary>
    public void OpenGuildPrayPanel()
    {
        NewGuildManager.Instance().OpenGuildPrayPanel();
    }
    /// <summary>
    /// 公会任务
    /// </summary>
    public void OpenGuildTask()
    {
        NewGuildManager.Instance().OpenGuildTask();
    }

    void OnDestroy()
    {
        MsgDispatch.RemoveListener(16403, new System.Action<object>(LuaMsgCallback));
    }
}
