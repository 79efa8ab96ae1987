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
    public void EnterGame_ThrowsNothing_AndThePortraitOpensTheCharactersAttributes()
    {
        string output = PlayerRun.Run(PlayerRun.Repo("player/login.steps"), "press UI Root/LeftTop/Portrait",
            "print UI Root/fullShiledMgr/menuBar", "print UI Root/fullShiledMgr/subList", "print UI Root/fullShiledMgr/attribute(Clone)");

        Assert.DoesNotContain("Exception", output);
        Assert.Contains("== UI Root/fullShiledMgr/menuBar at (0.0, 0.0, 0.0)\n   属性\n", output);
        Assert.Contains("== UI Root/fullShiledMgr/subList at (0.0, 0.0, 0.0)\n   属性\n   背包\n   技能\n", output);
        Assert.Contains("== UI Root/fullShiledMgr/attribute(Clone) at", output);
    }
}
