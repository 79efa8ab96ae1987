// The combat area's jobs (player/combat.steps), one run shared by the class: targets, attacks, the skills window, a skill
// on the rotary, its groups, the attack mode, the bars, the level, a buff, an effect and the PK count-down, the ultimate.
using UnityEngine;
using Xunit;

public class CombatRun
{
    public readonly string Output = PlayerRun.Run(new[] { "stubs/GameServer/combat.json" }, new[] { PlayerRun.Repo("player/combat.steps") });
}

[Collection("EngineLoop")]
public class CombatTests : IClassFixture<CombatRun>
{
    private const string Skills = "== UI Root/fullShiledMgr/skill(Clone)/";
    private readonly string output;

    public CombatTests(CombatRun run)
    {
        EngineLoop.Reset();
        output = run.Output;
    }

    [Fact]
    public void CombatArea_RunsEveryJobWithoutException()
    {
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void Targets_TabAndSwipesPickMonstersAndPlayers_AndNoneLeftIsSaid()
    {
        Assert.Contains("== Game/Monster(Clone) at (2976.0, -1920.0, -19.2)\n   50/50\n   鸡 Lv5\n", output);
        Assert.Contains("== Game/Monster(Clone)[2] at (2736.0, -1984.0, -19.8)\n   80/80\n   鹿 Lv8\n", output);
        Assert.Contains("== Game/Player(Clone) at (2976.0, -2016.0, -20.2)\n   300/300\n   Bob\n", output);
        Assert.Contains("Alert: 当前没有可选怪物。\n", output);
    }

    [Fact]
    public void Attack_StrikesTheTarget_WhoseHpBarDrops_ThenItDiesAndGoes()
    {
        Assert.Contains("request SlowWalk [2,61,60]", output);
        Assert.Contains("request UseSkill [100,62,60,101,0]", output);
        Assert.Contains("== Game/Monster(Clone) at (2976.0, -1920.0, -19.2)\n   20/50\n   鸡 Lv5\n", output);
        // its peck hurts her: the left top's HP (after MP) drops to 400/500
        Assert.Contains("== UI Root/LeftTop at (0.0, 0.0, 0.0)\n   [0转] Lv.45\n   100%\n   80%\n", output);
        Assert.Contains("== Game at (0.0, 0.0, 0.0)\n   Alice\n   鹿 Lv8\n   Bob\n", output);
    }

    [Fact]
    public void SkillsWindow_ListsTheSkillsWithTheirLevels_AndASkillsNextLevelWhereItHasOne()
    {
        Assert.Contains(Skills + "mItemList at (0.0, 0.0, 0.0)\n   普通攻击\n   [ddc69c]Lv.[-][ff9d08]1[-]\n   斩月刺杀\n   [ff0000]4级可学习[-]\n", output);
        Assert.Contains("   穿刺地钉\n   [ddc69c]Lv.[-][ff9d08]1[-]\n   [ff0000]烈火斩[-]\n   [ff0000]特惠-终极技能 购买获得[-]\n", output);
        Assert.Contains("request GetSkillDesp [107,0]", output);
        // 普通攻击, shown first, has no exp and no next level: neither shows
        Assert.Contains("   对目标造成物理伤害\n   1\n   当前效果\n> press", output);
        Assert.Contains(Skills + "mNextSkillParamPanel at (0.0, 0.0, 0.0)\n   50\n", output);
        Assert.Contains("   地钉刺穿目标及其身后的敌人\n> press", output);
    }

    [Fact]
    public void SkillOnTheRotary_IsUsedFromItsSlot_AndCoolsDown()
    {
        Assert.Contains("request UseSkill [107,57,62,102,0]", output);
        Assert.Contains("Alert: 技能冷却中\n", output);
    }

    [Fact]
    public void SwipeUp_TurnsTheRotaryToItsNextGroup()
    {
        Assert.Contains("== UI Root/Rotary/ButtonRotary_2 at (0.0, 0.0, 0.0)\n", output);
        Assert.Contains("== UI Root/Rotary/tip1Lbl at (-150.0, 105.0, 0.0)\n   2\n", output);
    }

    [Fact]
    public void AttackMode_FromTheModePanel_IsAnswered()
    {
        Assert.Contains("request ChangeAttackMode [102]", output);
        Assert.Contains("Alert: 攻击模式：组队\n", output);
    }

    [Fact]
    public void HpMpAndExp_ShowOnTheirBars()
    {
        Assert.Contains("== UI Root/LeftTop at (0.0, 0.0, 0.0)\n   [0转] Lv.45\n   100%\n   100%\n", output);     // at entry
        Assert.Contains("== UI Root/LeftTop at (0.0, 0.0, 0.0)\n   [0转] Lv.46\n   80%\n   90%\n", output);
        Assert.Contains("experiencePanel at (0.0, 0.0, 0.0)\n   40%\n", output);
    }

    [Fact]
    public void LevelUp_ShowsTheNewLevel()
    {
        Assert.Contains("== UI Root/LeftTop at (0.0, 0.0, 0.0)\n   [0转] Lv.46\n", output);
    }

    [Fact]
    public void Buff_ShowsItsIcon_WhichTappedShowsItsTextAndTimeLeft()
    {
        Assert.Matches(@"== UI Root/Buff at \(151\.0, 10\.0, 0\.0\)\n   魔神庇护：魔法防御提升 剩余时间: (1:00|0:5\d)\n", output);
    }

    [Fact]
    public void EffectPlays_AndTheCountDownShowsItsTimeThenThePkCount()
    {
        Assert.Contains("http GET /asset/qmsf/data/af/rgb16/e/10/1/data.inf", output);
        Assert.Matches(@"rotaryAnchor/fbcounttime\(Clone\) at \(-75\.0, 474\.0, 0\.0\)\n   00:(10|0\d)\n", output);
        Assert.Contains("== UI Root/Windows/pkcounttime(Clone) at", output);
    }

    [Fact]
    public void UltimateSkill_IsForSaleInTheSkillsWindow_AndItsTipShowsOnceBought()
    {
        Assert.Contains("== UI Root/fullShiledMgr/menuBar at (0.0, 0.0, 0.0)\n   终极技能\n", output);
        Assert.Contains("== UI Root/Windows/utimateskilltippanel(Clone) at (0.0, 0.0, 0.0)\n   恭喜你，获得终极技能！\n   烈火斩\n", output);
    }
}
