// The settings area's jobs (player/settings.steps against stubs/GameServer/settings.json), run in-process the way player/
// runs them (PlayerRun): one run shared by the jobs, then a restart of the player with what it saved.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsRun
{
    private static readonly string[] Script = { "stubs/GameServer/settings.json" };
    public readonly string Output = PlayerRun.Run(Script, new[] { PlayerRun.Repo("player/settings.steps") });
    public readonly string Restart;

    public SettingsRun()
    {
        Restart = PlayerRun.Run(Script, new[] { PlayerRun.Repo("player/settings-restart.steps") }, true);
    }

    /// <summary>The labels each print of path showed, in order (a print's lines come out together).</summary>
    public static List<string> Prints(string output, string path)
    {
        List<string> prints = new List<string>();
        string[] lines = output.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].StartsWith("== " + path + " at "))
            {
                prints.Add(string.Join("|", lines.Skip(i + 1).TakeWhile(l => l.StartsWith("   ")).Select(l => l.Trim())));
            }
        }
        return prints;
    }
}

[Collection("EngineLoop")]
public class SettingsTests : IClassFixture<SettingsRun>
{
    private const string Setting = "UI Root/fullShiledMgr/setting(Clone)";
    private const string Values = "60|2|60|2|25|2|25|2|60|20|20|20";
    private readonly string run, restart;

    public SettingsTests(SettingsRun settings)
    {
        EngineLoop.Reset();
        run = settings.Output;
        restart = settings.Restart;
    }

    private List<string> Prints(string path)
    {
        return SettingsRun.Prints(run, path);
    }

    [Fact]
    public void Settings_RunAndRestart_PrintNoException()
    {
        Assert.DoesNotContain("Exception", run);
        Assert.DoesNotContain("Exception", restart);
    }

    [Fact]
    public void Settings_OpenFromTheChatBar_SwitchTabs_AndRestoreTheDefaults()
    {
        Assert.Equal(new[] { "切换左手习惯", Values, "切换右手习惯", "切换左手习惯" }, Prints(Setting));
    }

    [Fact]
    public void SoundAndPeople_TheirTogglesTurnTheSoundOffAndHideOrShowTheOtherPlayer()
    {
        int off = run.IndexOf("GameMusic/2_Close"), on = run.IndexOf("GameMusic/1_Open");
        Assert.Contains("Sound: UI Root plays uiopen", run.Substring(0, off));
        Assert.DoesNotContain("Sound: UI Root plays", run.Substring(off, on - off));
        Assert.Equal(new[] { "", "Dave" }, Prints("Game/Player(Clone)"));
        // kept after a restart: opening the settings plays nothing
        Assert.Contains("> press UI Root/_ChatMessage/SettingButton", restart);
        Assert.DoesNotContain("Sound: UI Root plays", restart);
    }

    [Fact]
    public void RightHanded_MovesTheJoystickAndTheRotary_AndIsKeptAfterARestart()
    {
        Assert.Equal("切换右手习惯", Prints(Setting + "/UISetting").Single());
        Assert.Contains("== UI Root/_LoginController/GameCon/_GamePanelController/Joystick at (194.0, 0.0, 0.0)\n", run);
        Assert.Contains("== UI Root/_LoginController/GameCon/_GamePanelController/Joystick at (-194.0, 0.0, 0.0)\n", run);
        Assert.Equal(new[] { "", "" }, Prints("UI Root/Rotary/AttackButton"));
        Assert.Contains("== UI Root/Rotary/AttackButton at (-84.0, 0.0, 0.0)\n", run);
        Assert.Contains("== UI Root/Rotary/AttackButton at (84.0, 0.0, 0.0)\n", run);
        Assert.Equal("切换右手习惯", SettingsRun.Prints(restart, Setting + "/UISetting").Single());
    }

    [Fact]
    public void HookPage_SavesItsValuesForTheHook_KeptAfterARestart()
    {
        Assert.Equal("50" + Values.Substring(2), Prints(Setting + "/HookSetting/Values").Single());
        Assert.Equal("50" + Values.Substring(2), SettingsRun.Prints(restart, Setting + "/HookSetting/Values").Single());
    }

    [Fact]
    public void CameraSizes_NoneSaved_StartAsTheDefaults_WhichTheSettingsPageSaves_TheSlidersZoomIsTheMapsAfterARestart()
    {
        PlayerRun.Run(new[] { "stubs/GameServer/settings.json" }, new[] { "wait 30", "press UI Root/Windows/loginpanel(Clone)/EnterGame/StartButton",
            "press UI Root/Windows/characterpanel(Clone)/SelectObj/Char0", "press UI Root/Windows/characterpanel(Clone)/RightButton",
            "press UI Root/_ChatMessage/SettingButton", "wait 3" });
        string saved = System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "persistent", "PlayerPrefs.json"));
        Assert.Contains("\"UICameraSize\":[\"f\",\"1.1\"]", saved);
        Assert.Contains("\"GameCameraSize\":[\"f\",\"0.4666667\"]", saved);
        // the slider's zoom of settings.steps (0.5666667) after the restart: a tap by the screen's left edge walks 8 cells, to 52
        Assert.Contains("> tap 136 300\n", restart);
        Assert.Contains("== Game/Hero(Clone) at (2496.0, -1920.0, -19.2)\n", restart);
    }

    [Fact]
    public void FullScreenWindows_OpenFromThePortrait_MoveByMenuAndTabs()
    {
        Assert.Contains("装备强化|装备洗炼|宝石镶嵌|宝石合成|装备进阶", Prints("UI Root/fullShiledMgr/subList"));
        Assert.Equal("宝石合成", Prints("UI Root/fullShiledMgr/menuBar")[0]);
    }

    [Fact]
    public void SmallAssistant_ShowsThePower_AndEachWayToGrowOpensItsWindow()
    {
        Assert.Equal("12345", Prints("UI Root/Windows/smallassistantpanel(Clone)").Single());
        Assert.Equal(new[] { "勋章", "元神", "装备强化", "坐骑", "翅膀", "神器精炼", "BOSS" }, Prints("UI Root/fullShiledMgr/menuBar").Skip(1));
        Assert.Equal("", Prints("UI Root/Windows").Single());
    }

    [Fact]
    public void ActivityTips_GoThereWalksToIt_NotNowTellsTheServer()
    {
        Assert.Equal(new[] { "世界Boss！|世界Boss牛魔王出现在新手村！|立即前往|我 没 空", "勇者挑战！|勇者挑战即将开始，是否前往？|立即前往|我 没 空" },
            Prints("UI Root/hdtspanel(Clone)"));
        Assert.Contains("request SlowWalk [2,61,60]", run);
        Assert.Contains("== Game/Hero(Clone) at (2928.0, -1920.0, -19.2)\n", run);
        Assert.Contains("request ServerScript [\"yongzhe_no\"]", run);
    }

    [Fact]
    public void ConfirmWindows_FromTheServer_CancelAndOkSendTheirLinks_AsDoesAnNpcsTipPanel()
    {
        Assert.Equal(new[] { "确定不参加今天的勇者挑战吗？|确认提示|确  定|再想想", "勇者挑战的奖励是金币一万，真的不去吗？|确认提示|不去了|去" },
            Prints("UI Root/confirmWindow"));
        Assert.Contains("request PlayerTalk [0,\"event:yongzhe_again\"]", run);
        Assert.Contains("request PlayerTalk [0,\"event:yongzhe_giveup\"]", run);
        Assert.Equal("已放弃今天的勇者挑战", Prints("UI Root/_ChatMessage/TipPanel").Single());
        // an NPC's tip panel: its text and button, whose link goes back to him
        Assert.Equal("勇者，村外的稻草人需要你去清理。|这就去", Prints("UI Root/commonTipPanel")[0]);
        Assert.Contains("request NpcTalk [100,\"event:accept_150\"]", run);
    }

    [Fact]
    public void Help_TheWindowsExplainButtonsShowTheirText()
    {
        List<string> help = Prints("UI Root/HelpPanel");
        Assert.Equal(2, help.Count);
        Assert.StartsWith("勋章升级|1、可选择通过消耗", help[0]);
        Assert.StartsWith("炼器说明|1.可选择消耗金币进行普通祭炼", help[1]);
    }

    [Fact]
    public void NewCharacter_GetsTheWelcome_ThenTheGuidePointsAtHerTaskAndGoesOn()
    {
        Assert.Contains("request CreateCharacter [\"Carol\"", run);
        Assert.StartsWith("Carol|千年的浩劫让人类被命运奴役", Prints("UI Root/Windows/newplayertips(Clone)").Single());
        Assert.Single(Prints("UI Root/fullShiledMgr/GuideTips(Clone)"));
        Assert.Contains("request SlowWalk [3,61,61]", run);
        Assert.Equal("Carol", Prints("Game/Hero(Clone)").Last());
        // the guide gone with its step: the guide's answer (his tip panel, the second one shown) and the task panel open
        Assert.Equal("勇者，村外的稻草人需要你去清理。|这就去", Prints("UI Root/commonTipPanel")[1]);
        Assert.StartsWith("主线任务|主线任务|[ffd800]主线[-] 去找", Prints("UI Root/Windows/TaskPanel(Clone)").Single());
    }

    [Fact]
    public void Notifications_AreHandedToThePlatform_DailyAtTheStartAndTheOfflineOneAtTheEnd()
    {
        Assert.Contains("SDK notify every day at 11:06 Game: 混沌魔王再临人世，各路豪杰已在路上，速来除魔夺宝！\n", run);
        Assert.Contains("SDK notify every day at 20:06 Game: 皇城争霸即将开启！皇城之巅，谁才是真正王者？\n", run);
        Assert.Contains("SDK notify in 450 s Game: 经验大餐已经备好，是时候上线领取离线经验啦！\n", run);
    }

    [Fact]
    public void Sounds_TheGuidesVoiceAndAGainsSoundPlayWhenSoundIsOn_NotWhenOff()
    {
        // talks to the guide: the tip's tap, the arrival of the walk the guide points at, the two taps of the sound check
        Assert.Equal(4, run.Split("request NpcTalk [100,\"100\"]").Length - 1);
        Assert.Equal(1, run.Split("Sound: _NpcTalkSound plays xinshouzhidaoyuan").Length - 1);
        Assert.True(run.IndexOf("Sound: _NpcTalkSound") < run.LastIndexOf("GameMusic/2_Close"));
        // and the tip of the potion he hands over plays the gain's sound
        Assert.Equal(1, run.Split("Sound: mGetItemSound plays _Effect_get").Length - 1);
        Assert.True(run.IndexOf("Sound: mGetItemSound") < run.LastIndexOf("GameMusic/2_Close"));
    }
}
