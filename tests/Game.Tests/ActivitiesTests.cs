// The activities' jobs (player/activities.steps against stubs/GameServer/activities.json), run in-process the way player/
// runs them (PlayerRun): one run shared by the jobs, each job's test reading its part of the output.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ActivitiesRun
{
    public readonly string Output = PlayerRun.Run(new[] { "stubs/GameServer/activities.json" }, new[] { PlayerRun.Repo("player/activities.steps") });
}

[Collection("EngineLoop")]
public class ActivitiesTests : IClassFixture<ActivitiesRun>
{
    private const string Window = "UI Root/fullShiledMgr/";
    private readonly string run;

    public ActivitiesTests(ActivitiesRun activities)
    {
        EngineLoop.Reset();
        run = activities.Output;
    }

    private List<string> Prints(string path)
    {
        return SettingsRun.Prints(run, path);
    }

    [Fact]
    public void Activities_RunToTheEnd_PrintNoException()
    {
        Assert.DoesNotContain("Exception", run);
        Assert.DoesNotContain("\n! ", run);
    }

    [Fact]
    public void SignIn_ShowsTheDays_ClaimsToday_AndTicksIt()
    {
        Assert.Equal("1|第1天|2|第2天|1|第3天|5|第4天", Prints(Window + "signin(Clone)/mItemsTran").Single());
        Assert.Contains("request IconTalk [\"meiriqiandao\",\"\",\"qd3\"]", run);
        Assert.Single(Prints(Window + "signin(Clone)/mItemsTran/2_10003/Gou"));
    }

    [Fact]
    public void Achievements_ShowTheGroupsFromTheWebSide_ClaimOne_TheProgressGrows_AndOneReachedShowsAtTheTop()
    {
        Assert.StartsWith("成长|[00ff00]1[-]/2|战斗|初出茅庐|", Prints(Window + "achieve(Clone)").Single());
        Assert.Contains("request ReqAchGift [101]", run);
        Assert.Equal("[00ff00]66%[-]", Prints(Window + "achieve(Clone)/mLevelLabel").Single());
        Assert.Equal("达成成就：小有所成 等级达到?/30级", Prints("UI Root/NewFunctionPanel/AchieveTip_achieve_102").Single());
    }

    [Fact]
    public void Rankings_ShowTheBoards_APlayersDetails_AndTheWealthRanking()
    {
        Assert.Equal("Alice|战士|5200|Bob|法师|3100|1", Prints(Window + "ranking(Clone)").Single());
        Assert.Equal("Bob|法师|45 [f1cc00][1转][-]|Alice|战士|30", Prints(Window + "ranking(Clone)/grid").Single());
        Assert.DoesNotContain("request GetChartInfo [0,1]", run);   // the list's scroll bar starts at its top
        Assert.Contains("request GetChartPlayerFacade [\"Bob\"]", run);
        Assert.Equal("属性", Prints(Window + "menuBar")[0]);
        Assert.Equal("1|Alice|[ff0000]战士[-]|30|1000", Prints(Window + "rmbranking(Clone)/grid/itemPrefab(Clone)").Single());
        Assert.StartsWith("1|Bob|[00ff00]法师[-]|[1转]45|8800", Prints(Window + "rmbranking(Clone)/grid").Single());
        Assert.Equal("活动详情|活动期间充值越多排名越高。", Prints("UI Root/HelpPanel")[0]);
    }

    [Fact]
    public void GiftWindows_ListTheirRewards_AndAClaimHidesItsRow()
    {
        foreach (string claim in new[] { "qrhl\",\"\",\"1001", "djlb\",\"\",\"1001", "jfdh\",\"\",\"lc1", "qtcz\",\"\",\"cz1", "newcountdown\",\"\",\"zx1" })
        {
            Assert.Contains("request IconTalk [\"" + claim + "\"]", run);
        }
        Assert.Equal(new[] { "1|1|2|2|1", "40|2", "500|2", "2|未开启|2", "30|1|1" }, Prints(Window + "sevenday(Clone)/DragPanel/ListItem"));
        Assert.Equal("120", Prints(Window + "sevenday(Clone)/mLeiJi").Single());
    }

    [Fact]
    public void DailyActivities_ShowTheLivenessAndActivities_ClaimAReward_AndGoToOne()
    {
        Assert.Equal("35", Prints(Window + "liveness(Clone)/mCurLivenessLab").Single());
        Assert.StartsWith("0/1|每日福利|+  5|0/1|宝藏寻宝|", Prints(Window + "liveness(Clone)/mHdListTran").Single());
        Assert.Contains("击杀首领|+  20|0/1|跨服战场|Lv.40开启", Prints(Window + "liveness(Clone)/mHdListTran").Single());
        Assert.Contains("request IconTalk [\"ActivityWindows\",\"\",\"hy1\"]", run);
        Assert.Single(Prints(Window + "liveness(Clone)/rewardGrid/rewardPref(Clone)/getState/already"));
        Assert.Contains("request PlayerTalk [0,\"event:fuli_goto\"]", run);
    }

    [Fact]
    public void DailyActivities_PressedRightAfterEnteringTheGame_FillTheList()
    {
        // the enter press destroys the character panel, whose end closes the full-screen window: done at the end of the
        // press's frame, before the user's next click opens the daily activities
        string output = PlayerRun.Run(new[] { "stubs/GameServer/activities.json" }, new[] { "wait 30",
            "press UI Root/Windows/loginpanel(Clone)/EnterGame/StartButton", "press UI Root/Windows/characterpanel(Clone)/SelectObj/Char0",
            "press UI Root/Windows/characterpanel(Clone)/RightButton", "press UI Root/LeftTop/mEveryDayButton",
            "read UI Root/fullShiledMgr/liveness(Clone)/mHdListTran" });

        Assert.DoesNotContain("\n! ", output);
        Assert.Contains("== UI Root/fullShiledMgr/liveness(Clone)/mHdListTran at (0.0, 0.0, 0.0)\n   0/1\n   每日福利\n", output);
    }

    [Fact]
    public void Welfare_ShowsTheLevelGifts_RedeemsACode_AndTheRefreshedGiftsFillTheOnlineTab()
    {
        Assert.Single(Prints(Window + "fuli(Clone)/DJLB"));
        // each tab its own list: the level gifts (the first claimed), no online rewards before the code, the online rewards
        // that the refresh after the code brings, the level gifts again
        Assert.Equal(new[] { "10|2|30|1|1|40|1", "", "10|1|30|1|1", "10|2|30|1|1|40|1" }, Prints(Window + "fuli(Clone)/LevelGiftPanel/objitem"));
        Assert.Single(Prints(Window + "fuli(Clone)/LevelGiftPanel/objitem/Obj0/YLQ"));
        string redeem = run.Substring(run.IndexOf("fuli(Clone)/JiHuoMaPanel/JihuoButton at"));
        Assert.Contains("Alert: 请输入激活码\n", redeem);
        // (the server's lines come from its own threads: each part of the answer after the one before)
        string refused = redeem.Substring(redeem.IndexOf("http POST /server/newgetgift.php?name=Alice&code=ABC&sid=local-session\n"));
        Assert.Contains("Alert: 激活码无效\n", refused);
        Assert.Contains("request FreshGift []", refused.Substring(refused.IndexOf("SDK A_ExchangeGiftCode VIP888\n")));
        Assert.Single(Prints(Window + "fuli(Clone)/ONLINE/On"));
    }

    [Fact]
    public void Lottery_ShowsTheRecords_ADrawSpinsTheWheel_AndShowsThePrize()
    {
        Assert.Contains("http GET /choujiang/my.php?account=player1&playername=Alice", run);
        Assert.Contains("http GET /choujiang/cj.php?account=player1&playername=Alice&zoneid=1&tstamp=", run);
        Assert.Equal("2|强化石", Prints(Window + "choujiang(Clone)/mContent/mJieGuo").Single());
        Assert.Equal("抽奖规则|转动转盘，指针停在哪里就得到哪件奖品。", Prints("UI Root/HelpPanel")[1]);
    }

    [Fact]
    public void Treasure_ADigPutsItsItemInTheDepot_WhichTakesItOut()
    {
        Assert.Contains("request IconTalk [\"TreasureDig\",\"\",\"OneTimeEquip\"]", run);
        Assert.Equal("1", Prints(Window + "baozang(Clone)/JieGuoPanel/JieGuoObj/MyItemsTran").Single());
        Assert.Equal("1", Prints(Window + "baozang(Clone)/CKPanel/DepotItemsTran/ItemPrefab(Clone)").Single());
        Assert.Contains("request GetFromTreasuresDepot [0,2]", run);
    }

    [Fact]
    public void ImperialHegemony_ShowsTheLord_Worships_TheAwardAndBack_AndTheLordsDetails()
    {
        Assert.Equal("Bob|3|天下会|128|01:00:00|距离皇城争霸开启", Prints(Window + "imperialhegemony(Clone)").Single());
        Assert.Equal("129", Prints(Window + "imperialhegemony(Clone)/worshipNum").Single());
        List<string> titles = Prints(Window + "menuBar");
        Assert.Equal(new[] { "皇城奖励", "属性" }, titles.Skip(titles.Count - 2));
    }

    [Fact]
    public void SuccessiveLevels_ShowTheLevels_ALevelsBoss_ChallengeIt_TheResultGoesOn_AndItsCountDownLeaves()
    {
        Assert.Equal("1|2|[ffb900]推荐战斗力 5000[-]|3|[ff0000]挑战条件  等级达到40级[-]", Prints(Window + "successivelevels(Clone)/Grid").Single());
        Assert.Equal("强化石|元宝礼包|赤炎魔", Prints(Window + "successivelevels(Clone)/BossInfo").Single());
        Assert.Contains("request SendLuaMsg [\"checkpoint\",102,\"2\"]", run);
        Assert.Equal("勇闯天关|每关击败首领即可通关，通关后解锁下一关。", Prints("UI Root/HelpPanel")[2]);
        Assert.Contains("Alert: 通关普通难度的所有关卡才能挑战困难难度的关卡", run);
        // won: its rewards and count-down, the next level; lost: the count-down's end leaves the level
        List<string> results = Prints("UI Root/Windows/SuccessiveLevelResult(Clone)");
        Assert.Matches(@"^1\|强化石\|2\|元宝礼包\|\([78]s\)$", results[0]);
        Assert.Single(Prints("UI Root/Windows/SuccessiveLevelResult(Clone)/WinObj"));
        Assert.Contains("request SendLuaMsg [\"checkpoint\",102,\"3\"]", run);
        Assert.Single(Prints("UI Root/Windows/SuccessiveLevelResult(Clone)/LoseObj"));
        Assert.Contains("request SendLuaMsg [\"checkpoint\",103,\"\"]", run);
        Assert.Equal("新手村", Prints("UI Root/littleMap")[1]);
    }

    [Fact]
    public void ServerOpeningEvents_ShowTheEventsAndRewards_AClaimCountsDown()
    {
        Assert.EndsWith("|开服七天乐", Prints(Window + "kaifuhuodong(Clone)").Single());
        Assert.Contains("request IconTalk [\"sservergift\",\"\",\"101\"]", run);
        Assert.Equal("战力排名|0|战力提升|1", Prints(Window + "kaifuhuodong(Clone)/ButtonTran").Single());
        Assert.Equal("1|8000", Prints(Window + "kaifuhuodong(Clone)/DragPanel").Single());
    }

    [Fact]
    public void Dungeon_EnterFromItsNpc_ShowsTasksTimeAndFloor_TheResultBringsYouBack()
    {
        Assert.StartsWith("进入神石之塔|神石之塔使者|", Prints("UI Root/Windows/dungeonspanel(Clone)").Single());
        Assert.Contains("request NpcTalk [900,\"event:ryztenter\"]", run);
        Assert.Matches(@"^(10:00|09:5\d)\|\1$", Prints("UI Root/_LoginController/GameCon/_GamePanelController/rotaryAnchor/fbcounttime(Clone)").Single());
        Assert.Equal("D1L", Prints("UI Root/Windows/New Game Object/Res_Time(Clone)").Single());
        Assert.Equal("击败神石守卫即可通关", Prints("UI Root/Windows/universalfbtip(Clone)").Single());
        Assert.Equal("[deb608]目标:[-]击败神石守卫|[deb608]击杀:[-]10/10", Prints("UI Root/FBTaskPanel/content").Single());
        Assert.Contains("request IconTalk [\"UndercityAward\",\"\",\"101\"]", run);
        Assert.Equal("新手村", Prints("UI Root/littleMap").Last());
    }

    [Fact]
    public void JylAndCampBattle_TheTipPutAsideOpensFromItsIcon_TheBattleShowsItsBoard()
    {
        Assert.Equal("牛魔王 Lv.50[0转]|击败牛魔王可得大量经验", Prints("UI Root/Windows/jylpanel(Clone)/itemTransform/itemPrefab(Clone)").Single());
        Assert.Contains("request PlayerTalk [-1,\"event:boss_niumo_goto\"]", run);
        Assert.StartsWith("1.Alice|60|2.Bob|50|", Prints("UI Root/Windows/zyzpanel(Clone)").Single());
    }

    [Fact]
    public void TipsAndNewFunctions_TheNoticeShows_ASkillIsLearnt_TheMountIsUnveiled_AndItsUnlockShows()
    {
        Assert.Equal("[f9ee1c]皇城争霸将于今晚20:00开启，请做好准备！[-]", Prints("UI Root/Windows/activitytipspanel(Clone)").Single());
        Assert.Equal("Alice在阵营战中勇夺第一！", Prints("UI Root/NewFunctionPanel/NewFunNotice_Alice在阵营战中勇夺第一！").Single());
        Assert.Equal("力量冲撞", Prints("UI Root/Windows/activatetipspanel(Clone)").Single());
        Assert.Single(Prints("UI Root/Windows/NewFunctionTipsSpecial(Clone)"));
        Assert.Equal("恭喜你，新坐骑解锁！|幽灵神驹：坐骑的第一阶|快去搜集材料，升级坐骑吧！", Prints("UI Root/Windows/newunlockpanel(Clone)").Single());
    }

    [Fact]
    public void OfflineExp_ShowsTheExperienceTheServerSends_AndClearsIt()
    {
        Assert.Equal("12000", Prints(Window + "offlineexp(Clone)/mExp").Single());
        Assert.Equal(string.Empty, Prints(Window + "offlineexp(Clone)").Single());
    }
}
