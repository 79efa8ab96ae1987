// The login job, run in-process the way player/ runs it (PlayerRun).
using UnityEngine;
using Xunit;

[Collection("EngineLoop")]
public class LoginTests
{
    public LoginTests()
    {
        EngineLoop.Reset();
    }

    [Fact]
    public void Login_ShowsBothCharactersThenEntersTheSentMapAtTheSentPosition()
    {
        string output = PlayerRun.Run(PlayerRun.Repo("player/login.steps"));

        Assert.Contains("== UI Root/Windows/characterpanel(Clone)/SelectObj at (0.0, 0.0, 0.0)\n   Alice\n   Lv.30\n   Bob\n   Lv.12\n", output);
        Assert.Contains("request EnterGame [\"Alice\"]", output);
        Assert.Contains("== UI Root/littleMap at (0.0, 0.0, 0.0)\n   新手村\n", output);
        // cell (60, 60) of 48 x 32 pixels
        Assert.Contains("== Game/Hero(Clone) at (2880.0, -1920.0, -19.2)\n   Alice\n", output);
    }

    [Fact]
    public void Login_EmptyAccount_IsRefusedByTheLoginPanel()
    {
        string output = PlayerRun.Run("--account", "", PlayerRun.Repo("player/empty-account.steps"));

        Assert.Contains("== UI Root/Windows/loginpanel(Clone)/TipsPanel at (0.0, 0.0, 0.0)\n   账号不能为空  请重新输入!\n", output);
        Assert.DoesNotContain("request Authenticate", output);
    }
}
