// Tests of the panels (src/Panels): the full-screen window manager, guild member ordering, the hero's buff icons and the
// hook's skills.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using InterMsg;
using UnityEngine;
using Xunit;

[Collection("EngineLoop")]
public class PanelTests : IDisposable
{
    public class Receiver : MonoBehaviour
    {
        public List<object> got = new List<object>();

        void Done(object p) { got.Add(p); }
    }

    public PanelTests()
    {
        EngineLoop.Reset();
        Global.mInterClient = new InterClient();
        Global.uiMsgReceive = null;
        DisplayMap.mLayerMid = new DisplayLayer();
        DisplayMap.mTarget = null;
        DisplayMap.mAutoFightState = 0;
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        if (Global.mInterClient != null) Global.mInterClient.DestroyTheEnd();
        Global.mInterClient = null;
        DisplayMap.mLayerMid = null;
        DisplayMap.mTarget = null;
        DisplayMap.mAutoFightState = 0;
    }

    [Fact]
    public void AfWindowMgr_OpensMenuPageSwitchesTabsRoutesUpdatesAndCloses()
    {
        AfWindowMgr mgr = new GameObject("FullShield").AddComponent<AfWindowMgr>();
        Assert.False(mgr.closeButton.activeSelf || mgr.mainList.activeSelf);

        mgr.Show(new FullShieldWindowMsg("锻造"));
        Loaded(mgr);
        Assert.True(mgr.isOpen("锻造"));
        Assert.Equal("装备强化", mgr.curWindow.curSubMenu);      // first page when none is named
        Assert.Equal("装备强化", mgr.menuBar.mTitle.text);
        Assert.True(mgr.closeButton.activeSelf && mgr.mainList.activeSelf && mgr.shield.gameObject.activeSelf);
        GameObject panel = mgr.curWindow.panel;
        Assert.Same(mgr.transform, panel.transform.parent);
        mgr.Show(new FullShieldWindowMsg("锻造", "装备强化", 5));  // same page: keeps its panel
        Assert.Same(panel, mgr.curWindow.panel);

        UICamera.Notify(mgr.subList.transform.Find("宝石镶嵌").gameObject, "OnClick", null);
        Assert.Equal("宝石镶嵌", mgr.curWindow.curSubMenu);
        Loaded(mgr);
        Assert.True(panel == null);
        Receiver page = mgr.curWindow.panel.AddComponent<Receiver>();
        mgr.UpdateUI(new FullShieldUpdateMsg("锻造", "装备强化", "Done", 1));
        mgr.UpdateUI(new FullShieldUpdateMsg("锻造", "宝石镶嵌", "Done", 2));
        mgr.UpdateUI(new FullShieldUpdateMsg("锻造", null, "Done", 3));
        Assert.Equal(new object[] { 2, 3 }, page.got.ToArray());

        mgr.Show(new FullShieldWindowMsg("角色", "成就"));           // the page's script is put on its panel
        Loaded(mgr);
        Assert.NotNull(mgr.curWindow.panel.GetComponent<AchieveSystem>());
        mgr.Show(new FullShieldWindowMsg("no such menu"));
        Assert.True(mgr.isOpen("角色"));
        mgr.Show(new FullShieldWindowMsg("离线经验"));          // not a main menu: found among the others
        Assert.True(mgr.isOpen("离线经验"));
        Assert.True(AfWindowMgr.CheckActivityMenuValid("终极技能", new List<int> { 70 }));
        Assert.False(AfWindowMgr.CheckActivityMenuValid("终极技能", new List<int> { 7 }));
        mgr.Show(new FullShieldWindowMsg("至尊会员", null, null, "menu_others"));
        Assert.True(mgr.isOpen("至尊会员"));
        Assert.False(mgr.mainList.activeSelf);

        UICamera.Notify(mgr.closeButton, "OnClick", null);
        Assert.False(mgr.FullshieldShowing());
        Assert.False(mgr.closeButton.activeSelf || mgr.subList.activeSelf || mgr.shield.gameObject.activeSelf);
    }

    // The window's bundle loads over frames.
    static void Loaded(AfWindowMgr mgr)
    {
        for (int i = 0; i < 100 && mgr.curWindow.panel == null; i++) EngineLoop.RunFrame();
    }

    [Fact]
    public void GuildMember_ListsByTitleThenLevelOnHeaderClicks()
    {
        InterGuild guild = new InterGuild();
        string[] names = { "Ann", "Bob", "Dan" };
        int[] levels = { 30, 50, 20 };
        int[] titles = { 102, 1000, 200 };
        for (int i = 0; i < names.Length; i++)
        {
            guild.mRealMembers[i] = new Dictionary<object, object> { { "lasttime", 0 }, { "nick_name", names[i] }, { "level", levels[i] },
                { "donation", 0 }, { "title", titles[i] }, { "rebornlevel", 0 } };
        }
        Global.mInterClient.mGuildList["Order"] = guild;
        GuildMember members = new GameObject("GuildMember").AddComponent<GuildMember>();
        members.MemberList.AddComponent<UIGrid>();
        members.MemberListPref.AddComponent<guildData>();
        members.init(new GameObject("Loading"));

        members.setMemberData("Order");
        Assert.Equal(new[] { "Bob:会长", "Dan:长老", "Ann:会员" }, Rows(members, true));
        members.SendMessage("dengji_paixu");     // the level header: highest first, then lowest first
        Assert.Equal(new[] { "Bob", "Ann", "Dan" }, Rows(members, false));
        members.SendMessage("dengji_paixu");
        Assert.Equal(new[] { "Dan", "Ann", "Bob" }, Rows(members, false));
    }

    static List<string> Rows(GuildMember members, bool title)
    {
        EngineLoop.RunFrame();
        EngineLoop.RunFrame();
        List<string> rows = new List<string>();
        foreach (Transform row in members.MemberList.transform)
        {
            guildData data = row.GetComponent<guildData>();
            rows.Add(data.MEMBERNAME.text + (title ? ":" + data.MEMBERZHIWEI.text : string.Empty));
        }
        return rows;
    }

    [Fact]
    public void BuffController_AddsChangesExpiresIconsAndShowsTimeLeft()
    {
        BuffController buffs = new GameObject("Buff").AddComponent<BuffController>();
        int wired = buffs.transform.childCount;     // its atlas and label
        buffs.CreateBuffItem("buff0", 0, "护盾", 5);
        buffs.CreateBuffItem("buff8", 8, "防御", 30);
        buffs.CreateBuffItem("buff0", 0, "护盾", 8);     // the same status again: no second icon
        Assert.Equal(wired + 2, buffs.transform.childCount);
        GameObject defence = buffs.transform.Find("buff8").gameObject;
        Assert.Equal(40f, defence.transform.localPosition.x);

        UICamera.Notify(defence, "OnClick", null);
        Assert.Equal("防御\n剩余时间: 0:30", buffs.mDesp.text);
        buffs.BuffItemChange("buff9", 8, "防御+", 90);
        Assert.Equal("防御+\n剩余时间: 1:30", buffs.mDesp.text);
        Assert.Equal("buff9", defence.GetComponent<UISprite>().spriteName);

        for (int i = 0; i < 9; i++) EngineLoop.RunFrame(1f);    // the shield's 8 s run out
        Assert.Null(buffs.transform.Find("buff0"));
        Assert.Equal(0f, defence.transform.localPosition.x);
        Assert.Equal("防御+\n剩余时间: 1:21", buffs.mDesp.text);

        buffs.BuffItemChange("buff9", 8, "防御+", 0);       // ended by the server
        Assert.False(buffs.mDesp.gameObject.activeSelf);
        EngineLoop.RunFrame();
        Assert.Equal(wired, buffs.transform.childCount);
    }

    [Fact]
    public void HookHelper_ChecksMpAndSummonsOnlyWhenMonkHasNoSlave()
    {
        GameServer server = GameServer.Start(@"{ ""onConnect"": [ {""event"": ""DEBUG"", ""data"": ""hook-hello""} ], ""on"": {
            ""UseSkill"": [ {""event"": ""DEBUG"", ""data"": ""hook-skill""} ],
            ""GetItemDesp"": [ {""event"": ""DEBUG"", ""data"": ""hook-end""} ] } }", 0, 0, null);
        int skills = 0;
        bool hello = false, end = false;
        System.Action<object> onDebug = p => { if ("hook-skill".Equals(p)) skills++; else if ("hook-end".Equals(p)) end = true; else if ("hook-hello".Equals(p)) hello = true; };
        InterClientEvent.DEBUG += onDebug;
        try
        {
            InterClient client = Global.mInterClient;
            client.TheInit("127.0.0.1", server.Port, null);
            Assert.True(WaitFor(() => hello));
            InterChar hero = client.mMainCharacter;
            hero.mJob = IDCode.ACCOUNT_JOB_MONK;
            hero.mHp = 100;
            hero.mMp = 14;
            hero.mSkills[505] = new InterSkill { mTypeID = 505, mLevel = 3 };
            client.mSkillDesp[505] = new InterSkillDef { mTypeID = 505, spell_def = 10, spell = 4 };
            client.mSkillDesp[513] = new InterSkillDef { mTypeID = 513 };
            hero.mSkills[412] = new InterSkill { mTypeID = 412 };
            client.mSkillDesp[412] = new InterSkillDef { mTypeID = 412, spell_def = 5 };
            HookController hook = new GameObject("Hook").AddComponent<HookController>();
            hook.gameObject.SetActive(false);
            for (int i = 0; i < 21; i++) hook.mHookSelectedList.Add(1);
            HookHelper helper = new HookHelper(hook);

            Assert.True(helper.IsEnoughMp(505));        // 10 + 4 * (3 + 1) / 4
            Assert.False(helper.IsEnoughMp(513));       // not learnt
            hero.mMp = 13;
            Assert.False(helper.IsEnoughMp(505));
            hero.mMp = 100;

            DisplayGameObjectMain main = new GameObject("Hero").AddComponent<DisplayGameObjectMain>();
            main.gameObject.SetActive(false);
            DisplayMap.mTarget = main;
            helper.TryUesZhaoHuan();                    // not hooking: nothing
            EngineLoop.RunFrame(10f);
            DisplayMap.mAutoFightState = 1;
            DisplayObjectPlayer slave = new GameObject("Slave").AddComponent<DisplayObjectPlayer>();
            slave.mIsMainSlave = true;
            DisplayMap.mLayerMid.add_object(slave);
            helper.TryUesZhaoHuan();                    // has its slave: nothing
            EngineLoop.RunFrame(10f);
            DisplayMap.mLayerMid.remove_object(slave);
            helper.TryUesZhaoHuan();                    // summons
            helper.TryUesZhaoHuan();                    // waits for the summon to appear
            EngineLoop.RunFrame(10f);
            helper.TryUesZhaoHuan();                    // summons again
            main.mMofadun = true;
            helper.TryUseMofadun();                     // shield on already
            EngineLoop.RunFrame(10f);
            hook.mHookSelectedList[6] = 0;
            helper.TryUesZhaoHuan();                    // skills off in the hook settings

            client.GetItemDesp(1);                      // answered after every earlier request
            Assert.True(WaitFor(() => end));
            Assert.Equal(2, skills);
        }
        finally
        {
            InterClientEvent.DEBUG -= onDebug;
            server.Stop();
        }
    }

    static bool WaitFor(Func<bool> done)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done())
        {
            if (watch.ElapsedMilliseconds > 5000) return false;
            System.Threading.Thread.Sleep(10);
        }
        return true;
    }
}
