// The main screen's jobs, run in-process the way player/ runs them (PlayerRun).
using UnityEngine;
using Xunit;

[Collection("EngineLoop")]
public class MainScreenTests
{
    public MainScreenTests()
    {
        EngineLoop.Reset();
    }

    [Fact]
    public void EnterGame_ThrowsNothing_ThePortraitOpensTheCharactersAttributes_TheOtherActivitiesButtonTheDailyOnes()
    {
        // mainscreen.json: the map's people around the hero, a trumpet line and a chat line while the map loads (shown
        // once it has loaded), the other-activities icon shown
        string output = PlayerRun.Run(new[] { "stubs/GameServer/mainscreen.json" }, new[] { PlayerRun.Repo("player/login.steps"),
            "wait 30", "print UI Root/_ChatMessage/MessPanel", "press UI Root/LeftTop/Portrait", "print UI Root/fullShiledMgr/menuBar",
            "print UI Root/fullShiledMgr/subList", "print UI Root/fullShiledMgr/attribute(Clone)",
            "press UI Root/fullShiledMgr/closeButton", "press UI Root/littleMap/mOtherActivity", "print UI Root/fullShiledMgr/menuBar" });

        Assert.DoesNotContain("Exception", output);
        Assert.Contains("   [ffffff][url=event:local_name_村长][00FF00]村长[-][/url]: 你好\n", output);
        // the chat line came while the trumpet's waited for the map: each shows once, in the order they came
        Assert.Contains("== UI Root/_ChatMessage/MessPanel at (0.0, 0.0, 0.0)\n   [aa5606][url=event:local_name_Dave][00FF00]Dave[-][/url]: 收购金创药\n"
            + "   [ffffff][url=event:local_name_村长][00FF00]村长[-][/url]: 你好\n> ", output);
        Assert.Contains("== UI Root/fullShiledMgr/menuBar at (0.0, 0.0, 0.0)\n   属性\n", output);
        Assert.Contains("== UI Root/fullShiledMgr/subList at (0.0, 0.0, 0.0)\n   属性\n   背包\n   技能\n", output);
        Assert.Contains("== UI Root/fullShiledMgr/attribute(Clone) at", output);
        Assert.Contains("> press UI Root/littleMap/mOtherActivity\n== UI Root/fullShiledMgr/menuBar at (0.0, 0.0, 0.0)\n   每日活动\n", output);
    }

    [Fact]
    public void TapOnTheMap_TalksToTheNpcTapped_AndWalksToTheItemTapped()
    {
        // mainscreen.json: the NPC next to the hero at (61, 60), an item of hers at (60, 62); the map shows 2/3 of a
        // map pixel a screen pixel, centred above the hero
        string output = PlayerRun.Run(new[] { "stubs/GameServer/mainscreen.json" },
            new[] { PlayerRun.Repo("player/login.steps"), "tap 712 300", "wait 10", "tap 640 204", "wait 10" });

        Assert.DoesNotContain("Exception", output);
        Assert.Contains("request NpcTalk [100,\"100\"]", output);
        Assert.Contains("request SlowWalk [4,60,61]", output);   // a step down towards the item
    }
}
