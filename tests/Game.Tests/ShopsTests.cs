// The shops area's jobs (player/shops.steps), one run shared by the class: the exchange shop, the rune shop and the rune
// system, recharge and its activity, the first recharge, the gift pack, the missing item's panel, VIP, discount shopping,
// the portable shop, the super-value gift and the mall, the VIP face's offer and the recharge activity's claim.
using UnityEngine;
using Xunit;

public class ShopsRun
{
    public readonly string Output = PlayerRun.Run(new[] { "stubs/GameServer/shops.json" }, new[] { PlayerRun.Repo("player/shops.steps") });
}

[Collection("EngineLoop")]
public class ShopsTests : IClassFixture<ShopsRun>
{
    private const string Window = "== UI Root/fullShiledMgr/";
    private readonly string output;

    public ShopsTests(ShopsRun run)
    {
        EngineLoop.Reset();
        output = run.Output;
    }

    private void Opened(string menu)
    {
        Assert.Contains(Window + "menuBar at (0.0, 0.0, 0.0)\n   " + menu + "\n", output);
    }

    [Fact]
    public void ShopsArea_RunsEveryJobWithoutException()
    {
        Assert.DoesNotContain("Exception", output);
        Assert.DoesNotContain("\n! ", output);
    }

    [Fact]
    public void ExchangeShop_ListsBuysRefreshesSwitchesTabAndItsLinkOpensItsWindow()
    {
        Assert.Contains("request NpcTalk [200,\"100\"]", output);
        Assert.Contains("request IconTalk [\"myshop\",\"\",\"300\"]", output);
        Assert.Contains("privateshop(Clone) at (0.0, 0.0, 0.0)\n   10\n   荣誉勋章\n   1\n   100\n   强化石\n   5\n   20\n   祝福油\n   2\n   60\n   每日21:00刷新\n", output);
        Assert.Contains("request IconTalk [\"myshop\",\"\",\"3001\"]", output);
        Assert.Contains("privateshop(Clone)/TipPanel at (0.0, 0.0, 0.0)\n   花费10积分刷新荣誉商店？\n", output);
        Assert.Contains("privateshop(Clone)/ItemGrid at (0.0, 0.0, 0.0)\n   金创药\n   3\n   30\n", output);
        Assert.Contains("   每周一刷新\n   [FFFA00FF]帮贡获取途径:[-]\n   [00FF00][u]公会捐献[/u][-]\n   [00FF00][u]皇城战[/u][-]\n", output);
        Assert.DoesNotContain("找不到URL数据", output);
        Opened("公会");
    }

    [Fact]
    public void RuneShop_ListsARangeOnce_BuysTwoAndBatchSellsTheOneLeftSelected()
    {
        Assert.Contains("runeshop(Clone) at (0.0, 0.0, 0.0)\n   500\n   青龙符文·攻\n   [00ff00]青龙符文·攻[-]\n   攻[00ff00]50-80[-]\n   青龙符文·血\n", output);
        Assert.Contains("request SendLuaMsg [\"runeSystem\",106,\"150101\"]", output);
        Assert.Contains("request SendLuaMsg [\"runeSystem\",106,\"150102\"]", output);
        Assert.Contains("runeshop(Clone)/Sell at (0.0, 0.0, 0.0)\n   青龙符文·攻\n", output);
        Assert.Contains("request SendLuaMsg [\"runeSystem\",103,\"10001\"]", output);
    }

    [Fact]
    public void RuneSystem_ShowsTheBagDressesARuneShowsItAndChangesIt()
    {
        Assert.Contains("runesystem(Clone)/BagPanel at (0.0, 0.0, 0.0)\n   符文背包\n   青龙符文·攻\n   青龙符文·血\n", output);
        Assert.Contains("runesystem(Clone)/BagPanel at (0.0, 0.0, 0.0)\n   可穿戴符文\n", output);
        Assert.Contains("request SendLuaMsg [\"runeSystem\",101,\"10000_1\"]", output);
        Assert.Contains("runesystem(Clone)/DressTipPanel at (0.0, 0.0, 0.0)\n   [fcebc6]攻击50-80[-]\n", output);
        Assert.Contains("runesystem(Clone)/OneRuneInfoPanel at (0.0, 0.0, 0.0)\n   青龙符文·攻\n", output);
        Assert.Contains("request SendLuaMsg [\"runeSystem\",101,\"10001_1\"]", output);
        Assert.Contains("runesystem(Clone)/TypeAttPanel at (0.0, 0.0, 0.0)\n   青龙符文总战力\n   900\n   气血\n", output);
    }

    [Fact]
    public void Recharge_OpensFromTheLeftTopAndTheActivityOpensWithItsData()
    {
        Assert.Contains("> press UI Root/LeftTop/Recharge\n", output);
        Opened("充值");
        Assert.Contains("request NpcTalk [202,\"100\"]", output);
        Assert.Contains("request IconTalk [\"czhd\",\"\",\"2\"]", output);
        Assert.Contains("limitactivity(Clone) at (0.0, 0.0, 0.0)\n   累计充值\n   单笔充值\n   累计充值100元宝\n", output);
        Assert.Contains("limitactivity(Clone)/rechargeRowTran at (0.0, 0.0, 0.0)\n   单笔充值50元宝\n", output);
    }

    [Fact]
    public void GuildShop_ShowsItsGoodsAndTheServersBackground_ThenItsUpdateWhileOpen()
    {
        Assert.Contains("request ReqGuildShop [0]", output);
        Opened("公会商店");
        int list = output.IndexOf("shop(Clone) at (0.0, 0.0, 0.0)\n   50金币\n   强化石\n   80金币\n   金创药\n");
        Assert.True(list > 0 && output.IndexOf("shop(Clone) at (0.0, 0.0, 0.0)\n   40金币\n   强化石\n   80金币\n   金创药\n", list) > list);
        Assert.Contains("http GET /asset/qmsf/data/ui/guildshop_bg.png", output);
    }

    [Fact]
    public void FirstRecharge_ShowsItsTiersClaimsAndGoesToRecharge()
    {
        Assert.Contains("shouchong(Clone) at (0.0, 0.0, 0.0)\n   60元宝\n   5\n   2\n   200元宝\n   1\n   500元宝\n   1\n", output);
        Assert.Contains("request IconTalk [\"sclb\",\"\",\"101\"]", output);
        // claimed: its mark shows, its items once
        Assert.Contains("shouchong(Clone)/0/YiLingQu at (0.0, 0.0, 0.0)\n", output);
        Assert.Contains("shouchong(Clone)/0 at (0.0, 0.0, 0.0)\n   60元宝\n   5\n   2\n>", output);
        Assert.Contains("> press UI Root/fullShiledMgr/shouchong(Clone)/CZ\n", output);
    }

    [Fact]
    public void GiftPack_ListsTheServersItemsAndClaims()
    {
        Opened("神翼大礼包");
        Assert.Contains("libao(Clone) at (0.0, 0.0, 0.0)\n   1\n   3\n", output);
        Assert.Contains("request GetGift [7]", output);
    }

    [Fact]
    public void MissingItem_PanelTakesItsPriceFromTheShopListAndBuysThere()
    {
        Assert.Contains("request IconTalk [\"myshop\",\"\",\"3002\"]", output);
        Assert.Contains("request VcoinShopList [20,0]", output);
        Assert.Contains("BuyPanel(Clone) at (0.0, 0.0, 0.0)\n   2\n   荣誉令\n   5\n   10\n", output);
        Assert.Contains("request NpcBuy [901,20,3,7,19005,2]", output);
    }

    [Fact]
    public void Vip_OpensFromTheLeftTop()
    {
        Assert.Contains("> press UI Root/LeftTop/VipButtonBg\n", output);
        Opened("至尊会员");
    }

    [Fact]
    public void DiscountShopping_ListsItsItemsAndBuys()
    {
        Assert.Contains("discountshopping(Clone)/mItemPanel at (0.0, 0.0, 0.0)\n   1\n   荣誉勋章\n", output);
        Assert.Contains("request IconTalk [\"LowPriceGift\",\"\",\"101\"]", output);
    }

    [Fact]
    public void PortableShop_OpensFromTheBagListsItsGoodsAndBuys()
    {
        Opened("随身商店");
        Assert.Contains("request VcoinShopList [1,1]", output);
        // the buy list, and no sell panel beside it (its bag item's count would come first)
        Assert.Contains("portableshop(Clone) at (0.0, 0.0, 0.0)\n   金创药(小)\n   10\n   魔法药(小)\n   12\n", output);
        Assert.Contains("portableshop(Clone)/mBuyNumPanel at (0.0, 0.0, 0.0)\n   金创药(小)\n   10\n   2\n   20\n", output);
        Assert.Contains("request NpcBuy [900,0,0,1,10001,2]", output);
    }

    [Fact]
    public void SuperValueGiftAndMall_ShowTheirData()
    {
        Assert.Contains("chaozhihaoli(Clone) at (0.0, 0.0, 0.0)\n   1\n   2\n   荣誉勋章\n   祝福油\n", output);
        Assert.Contains("request IconTalk [\"czhl\",\"\",\"201\"]", output);
        Opened("商城");
        Assert.Contains("shop(Clone) at (0.0, 0.0, 0.0)\n   88元宝\n   荣誉勋章\n   30元宝\n   祝福油\n", output);
        Assert.Contains("http GET /asset/qmsf/data/ui/shop_bg.png", output);
    }

    [Fact]
    public void VipFace_OffersVipWhoseBuyOpensTheVipWindow()
    {
        Assert.Contains("== UI Root/Windows/BuyVIPPanel(Clone) at (0.0, 0.0, 0.0)\n   您暂不能使用此表情，成为      即可享受专属表情！\n   立即购买\n", output);
        int buy = output.IndexOf("> press UI Root/Windows/BuyVIPPanel(Clone)/Button\n");
        Assert.True(buy > 0 && output.IndexOf(Window + "menuBar at (0.0, 0.0, 0.0)\n   至尊会员\n", buy) > buy);
    }

    [Fact]
    public void RechargeActivityRow_ClaimsWithItsLastField()
    {
        Assert.Contains("request IconTalk [\"czhd\",\"\",\"1001\"]", output);
        Assert.Contains("rechargeRowTran/rowResource(Clone)/mGot at (0.0, 0.0, 0.0)\n", output);
    }
}
