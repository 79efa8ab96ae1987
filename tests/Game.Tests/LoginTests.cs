// The login jobs, run in-process the way player/ runs them (PlayerRun); the login area's jobs (player/login-area.steps)
// share one run.
using UnityEngine;
using Xunit;

public class LoginAreaRun
{
    public readonly string Output = PlayerRun.Run(new[] { "stubs/GameServer/login-area.json" }, new[] { PlayerRun.Repo("player/login-area.steps") });
}

[Collection("EngineLoop")]
public class LoginTests : IClassFixture<LoginAreaRun>
{
    private const string Char = "UI Root/Windows/characterpanel(Clone)";
    private const string Bullentin = "UI Root/fullShiledMgr/bullentin(Clone)";
    private readonly string area;

    public LoginTests(LoginAreaRun run)
    {
        EngineLoop.Reset();
        area = run.Output;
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

    [Fact]
    public void LoginArea_RunsEveryJobWithoutException()
    {
        Assert.DoesNotContain("Exception", area);
    }

    [Fact]
    public void FullServer_ShowsItsTipThatClosesAndOffersTheServerList()
    {
        Assert.Contains("request Authenticate [101,\"key-full\",1999,0]\n== UI Root/_LoginController/mServerFullTips at", area);
        Assert.Contains("> press UI Root/_LoginController/mServerFullTips/SelectServer\n", area);
        Assert.Contains("== UI Root/Windows/selectserverpanel(Clone)/List at (0.0, 0.0, 0.0)\n   推荐  本地服\n   推荐  新区\n   推荐  满员服\n   推荐  维护服\n   推荐  断线服\n", area);
        Assert.Contains("== UI Root/Windows/selectserverpanel(Clone)/List/断线服 at (0.0, -800.0, 0.0)\n", area);    // one under another
    }

    [Fact]
    public void ChosenServer_IsShownOnTheLoginPanelAndTheNextLoginGoesToIt()
    {
        Assert.Contains("   当前所在  :  新区\n> press UI Root/Windows/loginpanel(Clone)/EnterGame/StartButton", area);
        Assert.Contains("servernum=2&", area);
        Assert.Contains("request ListCharacter [2]", area);
    }

    [Fact]
    public void CreateCharacter_LongNameIsCutRefusedNameShowsItsTipAndBackReturnsToLogin()
    {
        Assert.Contains("> submit " + Char + "/CreatName\nAlert: 角色名限7字以内!\n== " + Char + "/CreatName at (0.0, 0.0, 0.0)\n   八个字的角色名\n", area);
        Assert.Contains("request CreateCharacter [\"坏名字\",101,201,2,\"\"]\n== " + Char + "/TipPanel at (0.0, 0.0, 0.0)\n   名字不能包含非法字符，请重新输入！\n", area);
        Assert.Contains("> press " + Char + "/Back\nSound: UI Root plays openclose\n> press UI Root/Windows/loginpanel(Clone)/ChangeServer", area);
    }

    [Fact]
    public void DeleteCharacter_RefusesAWrongCodeThenDeletesWithTheShownOne()
    {
        Assert.Contains("Alert: 验证码输入错误\n", area);
        Assert.Contains("request DeleteCharacter [\"Bob\"]\nAlert: 角色已删除\n== " + Char + "/SelectObj at (0.0, 0.0, 0.0)\n   Alice\n   Lv.30\n   创建角色\n   创建角色\n", area);
    }

    [Fact]
    public void BackFromTheCharacterList_ShowsTheLoginPanelAndLogsInAgain()
    {
        Assert.Contains("> press " + Char + "/Back\n", area);
        Assert.Contains("== UI Root/Windows/loginpanel(Clone) at (0.0, 0.0, 0.0)\n   v  1.0.0\n", area);
        Assert.Contains("== " + Char + "/SelectObj at (0.0, 0.0, 0.0)\n   Alice\n   Lv.30\n   Bob\n   Lv.12\n   创建角色\n> press " + Char + "/Bullentin", area);
    }

    [Fact]
    public void Bulletin_ListsTheNoticesAndShowsTheirTextsAndTheOtherPages()
    {
        Assert.Contains("== " + Bullentin + "/AllPrePanel/Common at (0.0, 88.0, 0.0)\n   欢迎\n   开服活动\n", area);
        Assert.Contains("ggid=1&", area);
        Assert.Contains("== " + Bullentin + "/DespPanel at (0.0, 0.0, 0.0)\n   欢迎\n   2000-01-01 ~ 2099-12-31\n", area);
        Assert.Contains("== " + Bullentin + "/DespPanel at (0.0, 0.0, 0.0)\n   常见问题\n   欢迎来到本地服。\n", area);
        Assert.Contains("== " + Bullentin + "/DespPanel at (0.0, 0.0, 0.0)\n   关于游戏\n   欢迎来到本地服。\n", area);
    }

    [Fact]
    public void AntiAddiction_TipClosesAndTheAnswerThatSendsThePlayerOutReturnsToLogin()
    {
        Assert.Contains("request EnterGame [\"Carol\"]", area);
        Assert.Contains("== UI Root/FCM at (0.0, 0.0, 0.0)\n   您已累计在线3小时，请注意休息。\n> press UI Root/FCM/CloseButton\n", area);
        // sent out: the login panel alone under the windows, no loading panel over it
        Assert.Contains("== UI Root/FCM at (0.0, 0.0, 0.0)\n   您今日的游戏时间已满，请下线休息。\n", area);
        Assert.Contains("== UI Root/Windows at (0.0, 0.0, 0.0)\n   v  1.0.0\n   当前所在  :  本地服\n> press", area);
    }

    [Fact]
    public void NoNetworkAtLogin_TipRelinksOrGoesBackToTheLoginPanel()
    {
        Assert.Contains("request Authenticate [101,\"key-gone\",1999,0]\nclosing the connection; no connections for 3 s\n", area);
        Assert.Contains("== UI Root/Windows/nonetworktipspanel(Clone) at (0.0, 0.0, 0.0)\n> press UI Root/Windows/nonetworktipspanel(Clone)/Relink\n== UI Root/Windows/nonetworktipspanel(Clone) at (0.0, 0.0, 0.0)\n> press UI Root/Windows/nonetworktipspanel(Clone)/Close\n", area);
        Assert.Contains("/nonetworktipspanel(Clone)/Close\nhttp POST /server/getjson.php?func=getServerInfo", area);
        Assert.Contains("== UI Root/Windows at (0.0, 0.0, 0.0)\n   v  1.0.0\n   当前所在  :  断线服\n", area);   // the server still chosen
    }

    [Fact]
    public void ChangeCharacterThenAccount_FromTheSettingsWindow()
    {
        int role = area.IndexOf("> press UI Root/fullShiledMgr/setting(Clone)/Buttons/ChangeRole\n");
        int account = area.IndexOf("> press UI Root/fullShiledMgr/setting(Clone)/Buttons/ChangeAccount\n");
        Assert.True(role > 0 && account > role);
        Assert.Contains("request ListCharacter [1]\n== " + Char + "/SelectObj at (0.0, 0.0, 0.0)\n   Alice\n", area.Substring(role, account - role));
        // the connection closes and the login panel asks for its server again (the server's lines in either order), before
        // the next step
        string after = area.Substring(account, area.IndexOf("> press UI Root/Windows/loginpanel(Clone)/ChangeServer\n", account) - account);
        Assert.Contains("client closed\n", after);
        Assert.Contains("http POST /server/getjson.php?func=getServerInfo", after);
        // the server list opened right after stays open past the left map's load end (its check went back to login)
        Assert.Contains("> press UI Root/fullShiledMgr/selectserverpanel(Clone)/List/维护服\n", area.Substring(account));
    }

    [Fact]
    public void AifengAccounts_ChecksThenRegisterRememberedLoginAndTouristEachCarryTheLoginOn()
    {
        const string Aifeng = "> press UI Root/Windows/aifengloginpanel(Clone)";
        Assert.Contains("request Authenticate [101,\"key-refused\",1999,0]\n== UI Root/_LoginController/mAuthenTips at (0.0, 0.0, 0.0)\n   登录失败，请稍后再试！\n", area);
        Assert.Contains(Aifeng + "/Login/LoginButton\nSDK A_MakeText 帐号或密码输入不能为空!\n", area);
        Assert.Contains("SDK A_MakeText 账号包含有非法字符,账号长度应为6位-20位！\n", area);
        Assert.Contains("SDK A_MakeText 两次密码输入不一致！\n", area);
        Assert.Contains("SDK A_MakeText 请检查是否输入邮箱或者邮箱地址格式不正确！\n", area);
        Assert.Contains("http POST /aifeng/sign.php?", area);
        Assert.Contains("http POST /server/login.php?username=10001&", area);
        // the registered account is remembered: the login page shows it, and logs in with it
        Assert.Contains("== UI Root/Windows/aifengloginpanel(Clone)/Login at (0.0, 0.0, 0.0)\n   aifeng01\n   secret1\n" + Aifeng + "/Login/LoginButton\nhttp POST /aifeng/login.php?user=aifeng01&", area);
        Assert.Contains("http POST /server/login.php?username=10002&", area);
        Assert.Contains(Aifeng + "/Login/Tourist\nhttp POST /aifeng/quick_login.php?", area);
        Assert.Contains("http POST /server/login.php?username=20001&", area);
        Assert.DoesNotContain("203.0.113", area);
    }

    [Fact]
    public void AifengCentre_BindsTheTouristThenShowsTheInfoChangesThePasswordAndEditsTheInfo()
    {
        const string Centre = "UI Root/Windows/BrivaniaCenterPanel(Clone)";
        Assert.Contains("== " + Centre + " at (0.0, 0.0, 0.0)\n   绑定账号\n   绑定资料\n", area);
        Assert.Contains("SDK A_MakeText 邮箱的输入不能为空!\n", area);
        Assert.Contains("http POST /aifeng/act.php?act=ADD_INFO&user=guest001&token=token-guest&", area);
        Assert.Contains("== " + Centre + " at (0.0, 0.0, 0.0)\n   个人中心\n   游戏账号:guest001\n   小明\n", area);
        Assert.Contains("SDK A_MakeText 2次密码输入不一致\n", area);
        Assert.Contains("http POST /aifeng/act.php?act=PASSWORD&token=token-guest&", area);
        Assert.Contains("http POST /aifeng/act.php?act=EDIT_INFO&token=token-guest&name=小红&phone=13900000000&", area);
    }

    [Fact]
    public void OldClient_ShowsTheVersionTipAndConnectsToNoServer()
    {
        string output = PlayerRun.Run(new[] { "stubs/GameServer/login-version.json" }, new[] { PlayerRun.Repo("player/login-version.steps") });

        Assert.Contains("== UI Root/_LoginController/mAuthenTips at (0.0, 0.0, 0.0)\n   请下载最新版本后再登录\n", output);
        Assert.DoesNotContain("request Authenticate", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void Reconnect_KeepsTryingWhileTheServerIsAwayThenEntersAgain()
    {
        string output = PlayerRun.Run(new[] { "stubs/GameServer/reconnect.json" }, new[] { PlayerRun.Repo("player/reconnect.steps") });

        int away = output.IndexOf("closing the connection; no connections for 8 s");
        Assert.True(away > 0);
        Assert.Contains("== UI Root/Windows/connectagaintipspanel(Clone) at (0.0, 0.0, 0.0)\n   连接已断开,正在重新连接 ...\n", output);
        Assert.Contains("request EnterGame [\"Alice\"]", output.Substring(away));
        Assert.Contains("== Game/Hero(Clone) at (2880.0, -1920.0, -19.2)\n   Alice\n", output.Substring(away));
        Assert.DoesNotContain("Exception", output);
    }
}
