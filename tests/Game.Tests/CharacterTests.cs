// The character area's jobs (player/character.steps), one run shared by the class: the character window's pages, the
// mount and wings, the hero's titles and another player's details.
using InterMsg;
using UnityEngine;
using Xunit;

public class CharacterRun
{
    public readonly string Output = PlayerRun.Run(new[] { "stubs/GameServer/activities.json", "stubs/GameServer/character.json" },
        new[] { PlayerRun.Repo("player/character.steps") });
}

[Collection("EngineLoop")]
public class CharacterTests : IClassFixture<CharacterRun>
{
    private const string Window = "UI Root/fullShiledMgr/";
    private readonly string output;

    public CharacterTests(CharacterRun run)
    {
        EngineLoop.Reset();
        output = run.Output;
    }

    [Fact]
    public void CharacterArea_RunsEveryJobWithoutException()
    {
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void Portrait_OpensTheCharacterWindowWhoseTabsSwitchPages()
    {
        Assert.Contains("== " + Window + "menuBar at (0.0, 0.0, 0.0)\n   属性\n", output);
        Assert.Contains("== " + Window + "menuBar at (0.0, 0.0, 0.0)\n   背包\n", output);
    }

    [Fact]
    public void AttributePage_ShowsTheHeroAndAStatIconsText()
    {
        Assert.Contains("== " + Window + "attribute(Clone) at (0.0, 0.0, 0.0)\n   Alice\n   1280\n   战士\n   30\n   500/500\n   200/200\n   10-20\n", output);
        Assert.Contains("attribute(Clone)/StatExPanel at (90.0, -200.0, -1.0)\n   [f29e0c]元神3级[-]\n", output);
    }

    [Fact]
    public void AttributePoints_WashLockAndReplace()
    {
        Assert.Contains("request IconTalk [\"washpoint\",\"\",\"wash1\"]", output);
        Assert.Contains("request IconTalk [\"washpoint\",\"\",\"lock2\"]", output);
        Assert.Contains("xidian(Clone)/contentPanel/Change at (0.0, 0.0, 0.0)\n   [00FF00]5[-]\n   [FF0000]-3[-]\n", output);
        Assert.Contains("xidian(Clone)/contentPanel/Now at (0.0, 0.0, 0.0)\n   105\n   20\n   12\n", output);
    }

    [Fact]
    public void EquippedItem_ItsTipTakesTheBrokenBeltOff()
    {
        Assert.Contains("== UI Root/itemTipPanel at (0.0, 62.0, -200.0)\n   [00b1ff]皮腰带[-]\n   战斗力 20\n", output);
        Assert.Contains("> press UI Root/itemTipPanel/ButtonGrid/0_ResurrectionButton\n", output);
        Assert.Contains("request UndressItem [-20]", output);
    }

    [Fact]
    public void Bag_ListsItsItemsUsesSellsAndPutsOn()
    {
        Assert.Contains("== UI Root/itemTipPanel at (0.0, 62.0, -200.0)\n   [ffffff]金创药[-]\n   数量：5\n", output);
        Assert.Contains("request BagUseItem [1,10001,1]", output);
        Assert.Contains("EquipPanel(Clone)/Grid/1 at (200.0, -0.0, 0.0)\n   4\n", output);
        Assert.Contains("request BatchNpcSell [0,[0,0,100001,0,", output);
        Assert.Contains("request BagUseItem [0,20003,1]", output);
    }

    [Fact]
    public void BetterEquipmentPrompt_PutsTheIronSwordBackOnByItself()
    {
        Assert.Contains("== UI Root/Windows/changitemtipspanel(Clone)/NAME at (0.0, 0.0, 0.0)\n   铁剑\n", output);
        Assert.Contains("request BagUseItem [0,20001,1]", output);
    }

    [Fact]
    public void Refining_CritsAndAsksBeforeTheHighRefine()
    {
        Assert.Contains("fabao(Clone)/mFaBao/CurParam at (0.0, 0.0, 0.0)\n   50\n   2-4\n   2-4\n   5-9\n", output);
        Assert.Contains("fabao(Clone)/Crit/CritPoint at (0.0, 0.0, 0.0)\n   2\n", output);
        Assert.Contains("fabao(Clone)/mFaBao/Exp at (0.0, 0.0, 0.0)\n   220 / 300\n", output);
        Assert.Contains("fabao(Clone)/TipsPanel/TipsText at (0.0, 0.0, 0.0)\n   花费 10 元宝进行高级祭炼\n", output);
        Assert.Contains("request IconTalk [\"TalismanSystem\",\"\",\"supprey\"]", output);
    }

    [Fact]
    public void MedalPage_ShowsItsLevelAndUpgrades()
    {
        Assert.Contains("medal(Clone)/mMedalPanel/Exp at (0.0, 0.0, 0.0)\n   140/500\n", output);
        Assert.Contains("medal(Clone)/mMedalPanel/NextName at (0.0, 0.0, 0.0)\n   [fffa00]二级试炼勋章[-]\n", output);
        Assert.Contains("request IconTalk [\"xunzhang\",\"\",\"normalExp\"]", output);
        Assert.Contains("medal(Clone)/mMedalPanel/Exp at (0.0, 0.0, 0.0)\n   210/500\n", output);
    }

    [Fact]
    public void Washing_PicksTheWornSwordAndShowsTheWashedAttribute()
    {
        Assert.Contains("xilian(Clone)/Right/RightItem(Clone) at (0.0, -0.0, 0.0)\n   铁剑\n", output);
        Assert.Contains("request EquipPrayerUpgrade [-4,0]", output);
        Assert.Contains("xilian(Clone)/Params at (0.0, 0.0, 0.0)\n   最小物攻\n   5\n   最大物攻\n   8\n", output);
        Assert.Contains("xilian(Clone)/Params at (0.0, 0.0, 0.0)\n   最小物攻\n   5\n   最大物攻\n   11\n", output);
    }

    [Fact]
    public void MountPage_ShowsTheMountAndRaisesIt()
    {
        Assert.Contains("mountandwing(Clone)/title at (0.0, 0.0, 0.0)\n   幽灵神驹\n", output);
        Assert.Contains("request IconTalk [\"MountSystem\",\"\",\"normalExp\"]", output);
        Assert.Contains("mountandwing(Clone)/exp at (0.0, 0.0, 0.0)\n   60/100\n", output);
        Assert.Contains("mountandwing(Clone)/ybts at (0.0, 0.0, 0.0)\n   20  [ebdcb8]提升[-]\n", output);     // the raise's yuanbao, not the top phase
        Assert.Contains("== UI Root/itemTipPanel at (0.0, 62.0, -200.0)\n   [00b1ff]缰绳[-]\n   战斗力 20\n   生命：30\n> press", output);    // no compared item's page
        Assert.Contains("request UndressItem [-122]", output);
        // the one-key raise to the top tier, whose next tier the server doesn't describe: the page shows the new tier's exp
        Assert.Contains("request IconTalk [\"MountSystem\",\"\",\"normalfullExp\"]", output);
        Assert.Contains("mountandwing(Clone)/exp at (0.0, 0.0, 0.0)\n   10/200\n", output);
    }

    [Fact]
    public void WingPage_ShowsTheWingAndAdvancesIt()
    {
        Assert.Contains("mountandwing(Clone)/title at (0.0, 0.0, 0.0)\n   一阶翅膀\n", output);
        Assert.Contains("request IconTalk [\"chibang\",\"\",\"normalUpgrade\"]", output);
        Assert.Contains("mountandwing(Clone)/exp at (0.0, 0.0, 0.0)\n   0/200\n", output);
    }

    [Fact]
    public void SpiritPage_ShowsTheSpiritEquipmentWorn()
    {
        Assert.Contains("spirit(Clone)/ZuoJiezhi at (0.0, 0.0, 0.0)\n   +2\n", output);
        Assert.Contains("   [f100ff]灵戒 +2[-]\n", output);
        Assert.Contains("request UndressItem [-40]", output);
        Assert.Contains("== UI Root/fullShiledMgr/spirit(Clone)/ZuoJiezhi/empty at", output);
    }

    [Fact]
    public void Titles_GuildLineAboveTheNameTheTitlesInTheTablesOrderAndTheHerosMarkAboveAll()
    {
        Assert.DoesNotMatch(@"URL = \S*/title/title\.json", output);
        Assert.Contains("== Game/Hero(Clone)/mTextName at (0.0, -12.0, -100.0)\n   Alice\n", output);
        Assert.Contains("== Game/Hero(Clone)/gangsName at (0.0, 10.0, -100.0)\n   青龙会 会长\n", output);
        Assert.Contains("== Game/Hero(Clone)/mTitleGrid at (0.0, 58.0, 0.0)\n   初出茅庐\n   青龙会元老\n", output);
        Assert.Contains("== Game/Hero(Clone)/mMainPlayerTitle at (0.0, 115.0, -150.0)\n", output);
    }

    [Fact]
    public void AnotherPlayer_FromTheRankingShowsHisLevelPowerAndEquipment()
    {
        Assert.Contains("request InfoPlayer [\"Bob\"]", output);
        Assert.Contains("otherattribute(Clone)/Label_Level at (0.0, 0.0, 0.0)\n   12\n", output);
        Assert.Contains("otherattribute(Clone)/Label_Power at (0.0, 0.0, 0.0)\n   3100\n", output);
        Assert.Contains("otherattribute(Clone)/WeaponIcon at (0.0, 0.0, 0.0)\n   +3\n", output);
        Assert.Contains("   [ffffff]木剑 +3[-]\n   战斗力 50 [ff0000]↓50[-]\n", output);
    }

    [Fact]
    public void LingHunSuoLian_IsLitInTheWornSwordsTip()
    {
        Assert.Contains("   [00ff00]灵魂锁链：一级试炼勋章[-] [00ff00]攻击 +5[-]\n", output);
        Assert.Contains("== UI Root/fullShiledMgr/shenqijinglian(Clone) at", output);
    }

    [Fact]
    public void ItemRecommendation_OffersThePotionAndUsesIt()
    {
        Assert.Contains("request BagUseItem [3,10020,1]", output);
        Assert.Contains("== UI Root/Windows/itemrecommendpanel(Clone) at (0.0, 0.0, 0.0)\n   使用\n   购买并使用\n   道具推荐\n", output);
        Assert.Contains("> press UI Root/Windows/itemrecommendpanel(Clone)/LeftAction\n", output);
    }

    [Fact]
    public void QuickPush_ShowsTheTaskAndSendsItsEvent()
    {
        Assert.Contains("== UI Root/Windows/equipquickpush(Clone) at (0.0, 0.0, 0.0)\n   前往洗炼\n", output);
        Assert.Contains("request IconTalk [\"guideevent\",\"\",\"xilian_go\"]", output);
    }

    [Fact]
    public void BreakingDown_TheDepotsSwordAfterTheConfirmAndTheBreakDownWindow()
    {
        Assert.Contains("== UI Root/confirmWindow at (0.0, 0.0, 0.0)\n   物品将会被分解，是否继续？\n", output);
        Assert.Contains("request IconTalk [\"equipbreakdown\",\"\",\"2000_20003\"]", output);
        Assert.Contains("== UI Root/fullShiledMgr/menuBar at (0.0, 0.0, 0.0)\n   装备分解\n", output);
    }

    [Fact]
    public void NewYearFashions_ShowTheirTwoGridsFromTheLittleMap()
    {
        Assert.Contains("request IconTalk [\"newyeargoods\",\"\",\"100\"]", output);
        Assert.Contains("   锦绣华服\n   锦绣神兵\n   活动获得\n", output);
    }

    [Fact]
    public void Gems_TheEquipmentsCellsThePickedOneAndTheInlayAndDigOutResults()
    {
        Assert.Contains("xiangqian(Clone)/Grid at (0.0, 0.0, 0.0)\n   铁剑\n   一级试炼勋章\n", output);
        Assert.Contains("xiangqian(Clone)/Name at (0.0, 0.0, 0.0)\n   一级试炼勋章\n", output);
        Assert.Contains("request BagUseItem [7,130001,1]", output);
        Assert.Contains("xiangqian(Clone)/Stones at (0.0, 0.0, 0.0)\n   红宝石\n== UI Root/fullShiledMgr/xiangqian(Clone)/Name at (0.0, 0.0, 0.0)\n   铁剑\n", output);
        Assert.Contains("request BagUseItem [8,10040,1]", output);
        Assert.Contains("xiangqian(Clone)/Name at (0.0, 0.0, 0.0)\n   铁剑\n== UI Root/fullShiledMgr/xiangqian(Clone)/Stones at (0.0, 0.0, 0.0)\n>", output);
    }

    [Fact]
    public void ShenQiJingLian_ShowsThePreviewRowsAndTurnsToTheResult()
    {
        Assert.Contains("request BagUseItem [9,10070,1]", output);
        Assert.Contains("shenqijinglian(Clone)/Result at (0.0, 0.0, 0.0)\n   轩辕剑·二阶\n", output);
        Assert.Contains("shenqijinglian(Clone)/Rows at (0.0, 0.0, 0.0)\n   轩辕剑·一阶\n   轩辕剑·二阶\n   轩辕剑·三阶\n", output);
        Assert.Contains("shenqijinglian(Clone)/Rows/Row(Clone)[2] at (0.0, 0.0, 0.0)\n   轩辕剑·二阶\n", output);
    }

    [Fact]
    public void Bag_HasACellForEachSlotAndGrowsWithTheSlotsTheServerAdds()
    {
        Global.mInterClient = new InterClient();
        Equip bag = new GameObject("EquipPanel").AddComponent<Equip>();
        bag.mItemTipPanel = new GameObject("itemTipPanel").AddComponent<ItemTipPanel>();
        try
        {
            EngineLoop.RunFrame();
            Assert.Equal(49, bag.mGrid.transform.childCount);
            InterItemDef.SetBagSize(56);      // INTER_SLOT_ADD
            bag.SetBagSize(56);
            Assert.Equal(56, bag.mGrid.transform.childCount);
            Assert.Equal("55", bag.mGrid.transform.GetChild(55).name);
        }
        finally
        {
            InterItemDef.SetBagSize(49);
            Global.mInterClient = null;
            EngineLoop.Reset();
        }
    }
}
