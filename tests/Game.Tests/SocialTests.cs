// The social area's jobs (player/social.steps), one run shared by the class: chat, the trumpet, friends, one-key add,
// guild, team, mail, trade and another player's menu.
using UnityEngine;
using Xunit;

public class SocialRun
{
    public readonly string Output = PlayerRun.Run(new[] { "stubs/GameServer/social.json" }, new[] { PlayerRun.Repo("player/social.steps") });
}

[Collection("EngineLoop")]
public class SocialTests : IClassFixture<SocialRun>
{
    private const string Window = "UI Root/fullShiledMgr/";
    private const string Friends = Window + "friends(Clone)";
    private const string Guild = Window + "guild(Clone)/MyPanel/";
    private readonly string output;

    public SocialTests(SocialRun run)
    {
        EngineLoop.Reset();
        output = run.Output;
    }

    [Fact]
    public void SocialArea_RunsEveryJobWithoutException()
    {
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void ChatWindow_RefusesAnEmptyLine_SendsALineWithAFaceToTheWorldChannel()
    {
        Assert.Contains("== " + Window + "chat(Clone)/Warning at (0.0, 0.0, 0.0)\n   请输入任意文字！！\n", output);
        Assert.Contains("request WorldChat [\"你好[%3%]\",2147483647]", output);
        Assert.Contains("chatScrollPanel/ChatText(Clone) at (0.0, 0.0, 0.0)\n   [aa5606][世界] [url=event:local_name_Alice][00FF00][ Alice ][-][/url]  : 你好　[-]\n", output);
    }

    // The common channel's lines show as common lines (not private ones, "对你说"), the trumpet's over them.
    [Fact]
    public void MainScreenChat_ShowsOthersCommonLinesAndTheTrumpet()
    {
        Assert.Contains("== UI Root/_ChatMessage at (0.0, 0.0, 0.0)\n   [ffffff][url=event:local_name_Bob][00FF00]Bob[-][/url]: 欢迎Alice\n"
            + "   [ffffff][url=event:local_name_Carol][00FF00]Carol[-][/url]: 一起打怪吧　\n"
            + "   [aa5606][url=event:local_name_Dave][00FF00]Dave[-][/url]: 收购金创药\n   收购金创药\n   [00FF00][ Dave ][-]: \n", output);
        Assert.Contains("> press UI Root/_ChatMessage/MessPanel/ChatText(Clone)\n== " + Window + "menuBar at (0.0, 0.0, 0.0)\n   聊天\n", output);
    }

    [Fact]
    public void Friends_FillWhenTheAnswerComesAfterTheWindow_TabsShowEachList()
    {
        // the window, empty, before the answer came; its rows once it came
        int empty = output.IndexOf("== " + Friends + " at (0.0, 0.0, 0.0)\n   [00ff00]0[-]/0\n");
        Assert.InRange(empty, 0, output.IndexOf("== " + Friends + "/friendsItem/groupPref(Clone)/grid/0/Bob"));
        Assert.Contains("== " + Friends + " at (0.0, 0.0, 0.0)\n   [00ff00]1[-]/2\n   Bob\n   法师\n   12\n   800\n   在线\n   Carol\n   /\n   /\n   1500\n   离线\n", output);
        Assert.Contains("== " + Friends + " at (0.0, 0.0, 0.0)\n   [00ff00]1[-]/1\n   Dave\n   战士\n   35 [f1cc00][1转][-]\n", output);
        // opened again, the list the last answer left shows at once: printed after the answer and after the second opening
        Assert.Equal(2, output.Split("== " + Friends + " at (0.0, 0.0, 0.0)\n   [00ff00]1[-]/2\n").Length - 1);
    }

    [Fact]
    public void FriendsMenu_DeletesMakesEnemyBlacklistsWhispersAndShowsHim()
    {
        Assert.Contains("request FriendChange [\"Bob\",-1]", output);
        Assert.Contains("request FriendChange [\"Bob\",50]", output);
        Assert.Contains("request FriendChange [\"Bob\",20]", output);
        Assert.Contains("== " + Window + "chat(Clone)/input at (0.0, 0.0, 0.0)\n   /Bob \n", output);
        Assert.Contains("request InfoPlayer [\"Bob\"]", output);
    }

    [Fact]
    public void OneKeyAdd_ShowsTheRecommendedPlayersAndAddsThem()
    {
        Assert.Contains("request IconTalk [\"friendrecomm\",\"\",\"100\"]", output);
        Assert.Contains("== UI Root/Windows/onekeyaddfriendspanel(Clone) at (0.0, 0.0, 0.0)\n   Erin Frank\n", output);
        Assert.Contains("request FriendChange [\"Erin\",100]\nrequest FriendChange [\"Frank\",100]\n", output);   // as a recommended player's add
        Assert.Contains("== " + Friends + "/friendsItem/groupPref(Clone)/grid/0/Frank", output);
    }

    [Fact]
    public void Guild_ListApplyCreateMembersRequestsActivitiesHandOnAndLeave()
    {
        Assert.Contains("Alert: 您还未加入任何公会", output);
        Assert.Contains("GuildListItem/NO.1 at (0.0, -0.0, -1.0)\n   已申请\n   龙腾\n", output);
        Assert.Contains("request UnapplyGuild [\"【1区】龙腾\"]", output);
        Assert.Contains("Alert: 公会名限7字以内,请重新输入", output);
        Assert.Contains("request CreateGuild [\"【1区】新会\",0]", output);
        Assert.Contains("1_myguild(Clone) at (0.0, 0.0, 0.0)\n   新会\n   1\n   0\n   [00ff00]2[-]/30\n   Alice\n", output);
        Assert.Contains("2_member(Clone)/MemberList at (0.0, 0.0, 0.0)\n   【1区】Bob\n   12 [f1cc00][1转][-]\n   50\n   会员\n", output);
        Assert.Contains("request ChangeGuildMemberTitle [\"【1区】新会\",\"【1区】Bob\",1]", output);
        Assert.Contains("request ChangeGuildMemberTitle [\"【1区】新会\",\"【1区】Dave\",1]", output);
        Assert.Contains("6_guildActivity(Clone) at (0.0, 0.0, 0.0)\n   每天20:00\n   击杀公会BOSS\n", output);
        Assert.Contains("request ChangeGuildMemberTitle [\"【1区】新会\",\"【1区】Bob\",1000]", output);
        Assert.Contains("request LeaveGuild []", output);
        Assert.Contains("Alert: 您已退出公会", output);
    }

    [Fact]
    public void GuildPrayerAndBoss_ShowTheTreeAndTheBosses()
    {
        Assert.Matches(@"guildpray\(Clone\)/Pary0Time at \(0\.0, 0\.0, 0\.0\)\n   \[fcf476\]23:59:5\d\[-\]\n", output);   // (a second's count-down)
        Assert.Contains("request SendLuaMsg [\"guildtree\",101,\"\"]", output);
        Assert.Contains("guildboss(Clone) at (0.0, 0.0, 0.0)\n   魔龙教主\n   50\n   赤月恶魔\n   60\n   魔龙教主\n   每天20:00\n   推荐等级50\n", output);
        Assert.Contains("request SendLuaMsg [\"guildboss\",101,\"\"]", output);
    }

    [Fact]
    public void GuildChancel_ItsNpcInTheTerritoryOpensIt_AMarkLitIsKept()
    {
        Assert.Contains("request SendLuaMsg [\"enterguildmap\",100,\"\"]", output);
        Assert.Contains("request NpcTalk [200,\"100\"]", output);
        Assert.Contains("guildchancel(Clone) at (0.0, 0.0, 0.0)\n   120\n   80\n   30\n   25\n   25\n", output);
        Assert.Contains("== UI Root/confirmWindow at (0.0, 0.0, 0.0)\n   本次注入随机点亮了  [00ff00]魔法印记2[-]\n", output);
        Assert.Contains("request SendLuaMsg [\"guildskill\",103,\"\"]", output);
        Assert.Contains("guildchancel(Clone)/AttInfoPanel at (0.0, 0.0, 0.0)\n   点亮所有印记可获得属性 圣坛等级： 2 [f5f900]魔法： [-][17b917]60-80[-]", output);
    }

    [Fact]
    public void Team_AllowedInvitationJoinsBobsTeam_RequestsPopUpOrAreRefused()
    {
        Assert.Contains("== UI Root/Windows/teaminvitepanel(Clone) at (0.0, 0.0, 0.0)\n   Bob 邀请你加入队伍\n", output);
        Assert.Contains("request FastTeam [\"Bob\"]", output);
        Assert.Contains("team(Clone) at (0.0, 0.0, 0.0)\n   Bob  Lv.12  在线 Alice  Lv.30  在线\n", output);
        Assert.Contains("== UI Root/Windows/teamreqpanel(Clone) at (0.0, 0.0, 0.0)\n   Carol 申请加入你的队伍\n", output);
        Assert.Contains("Alert: 已拒绝Dave 加入队伍", output);
    }

    [Fact]
    public void Mail_ReadsAMailTakesItsAttachment_ADeletedMailLeavesTheList_ALocalMailReadTwiceCountsOnce()
    {
        Assert.Contains("email(Clone)/mEmailContentPanel at (0.0, 0.0, 0.0)\n   [ebdcb8]主题：[-][fe9c08]新手礼包[-]\n   [ebdcb8]时间：[-][fe9c08]2023 / 11 / 14[-]\n   送你一份礼物 请收下\n   金创药\n   2\n", output);
        Assert.Contains("request GetMailItem [1]", output);
        Assert.Contains("email(Clone)/mEmailListTran at (0.0, 0.0, 0.0)\n   新手礼包\n   2023/11/14\n   公会通知\n   2023/11/3\n>", output);
        // opened again: the system mail kept by the client (unread) and the server's three; read twice, one fewer unread
        Assert.Contains("email(Clone)/IndexCount at (0.0, 0.0, 0.0)\n   [00ff00]3[-] / 4\n", output);
        Assert.Contains("email(Clone)/mEmailContentPanel at (0.0, 0.0, 0.0)\n   [ebdcb8]主题：[-][fe9c08]系统通知[-]\n", output);
        Assert.Contains("email(Clone)/IndexCount at (0.0, 0.0, 0.0)\n   [00ff00]2[-] / 4\n", output);
    }

    [Fact]
    public void Trade_AcceptedFromItsIcon_MyItemAndMoneyIn_SubmittedBothSides_ClosedThePanelGoes_TheNextOpensCleanOverAWindowThatStays()
    {
        Assert.Contains("request AgreeTradeInvite [\"Bob\"]", output);
        Assert.Contains("transactionpanel(Clone)/EquipItemPanel/Item0 at (-212.0, 237.0, -1.0)\n   2\n", output);
        Assert.Contains("request TradeAddItem [0,1001]", output);
        Assert.Contains("transactionpanel(Clone)/AddPanel at (0.0, 0.0, 0.0)\n   100\n", output);
        Assert.Contains("request TradeAddGameMoney [100]", output);
        Assert.Contains("request TradeSubmit []", output);
        Assert.Contains("transactionpanel(Clone) at (0.0, 0.0, 0.0)\n   已确定\n   Bob(Lv12)\n   0\n   50\n   0\n   100\n", output);
        Assert.Contains("request CloseTrade []", output);
        Assert.DoesNotContain("! still at UI Root/_BGController/transactionpanel(Clone)", output);
        // the next trade (invited from his menu, accepted while the chat is open): nothing of the last; its end leaves the chat
        Assert.Contains("transactionpanel(Clone) at (0.0, 0.0, 0.0)\n   Bob(Lv12)\n   0\n   0\n   0\n   0\n", output);
        Assert.Contains("== " + Window + "menuBar at (0.0, 0.0, 0.0)\n   聊天\n", output.Substring(output.LastIndexOf("transactionpanel(Clone)/CloseButton")));
    }

    // Adding him as a friend sends the friends window's "add" (100).
    [Fact]
    public void OtherPlayer_TappedOnTheMap_HisMenuAddsTeamsTradesViewsWhispers()
    {
        Assert.Contains("== UI Root/OplayerS at (0.0, 0.0, 0.0)\n   Bob\n   12\n   100%\n", output);
        Assert.Contains("request FriendChange [\"Bob\",100]", output);
        Assert.Contains("request FastTeam [\"Bob\"]", output);
        Assert.Contains("Alert: 您已有队伍", output);
        Assert.Contains("request TradeInvite [\"Bob\"]", output);
        Assert.Contains("> press UI Root/OplayerS/OtherButtonPanel/CheckEquip\n", output);
        Assert.Equal(2, output.Split("== " + Window + "otherattribute(Clone) at (0.0, 0.0, 0.0)\n   Bob\n").Length - 1);
        Assert.Equal(2, output.Split("== " + Window + "chat(Clone)/input at (0.0, 0.0, 0.0)\n   /Bob \n").Length - 1);
    }
}
