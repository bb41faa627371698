/*
 * End-to-end tests of paid actions: the shop, tavern draws, buying gold and stamina with gems, and
 * trading skill points for stamina. Each test logs a named account in through Scene.Login, then
 * reads and edits that account's server-side Account record directly while clicking the UI by path
 * with Player.Run. Success checks compare the server record with the client PlayerInfo through
 * Same. The refusal test drains the account on the server and checks that the client shows a tip
 * and keeps its own numbers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Cloned panels are found by their (Clone) path. Ok is the confirm button on the tips dialog,
    /// clicked after actions that ask for confirmation.
    /// </summary>
    const string Shop = "UI Root/Camera/ShopPanel(Clone)", Tavern = "UI Root/Camera/TavernPanel(Clone)", Ok = "UI Root/Camera/TipsPanel_Control/btn_ok";

    /// <summary>
    /// Waits up to the default five seconds for an active label with exactly this text.
    /// </summary>
    static bool Tip(string text) { return Scene.WaitFor(() => Scene.Labels().Contains(text)); }

    // 点击后出现这条提示（先清掉上一条）
    static void Expect(string tip, params string[] clicks)
    {
        // Clearing the last tip label first stops an earlier identical tip from satisfying the
        // wait.
        GameObject old = GameObject.Find("UI Root/Camera/TipsPanel/lab_tips");
        if (old != null) old.GetComponent<UILabel>().text = "";
        foreach (string c in clicks) Player.Run("click " + c);
        Assert.True(Tip(tip), tip);
    }

    // 客户端的钱、背包与服务器一致
    static void Same(Account a)
    {
        PlayerInfo pi = UtilManager.GetPlayerInfo();
        // Comparing the currencies as one tuple makes a mismatch report all three values together.
        Assert.Equal((a.Gold, a.Baoshi, a.Tili), (pi.gold, pi.baoshi, pi.tili));
        foreach (var (bag, list) in new[] { (a.Items, pi.items), (a.Equips, pi.equips), (a.Suipians, pi.suipians) })
            Assert.Equal(bag.Select(kv => (kv.Key, kv.Value)), list.Where(s => s.second > 0).OrderBy(s => s.first).Select(s => ((uint)s.first, (uint)s.second)));
    }

    [Fact]
    public void ShopBuysAnItemOnceAndRefreshesForGems()
    {
        Scene.Login("shop_buy");
        Account a = Scene.Server.Accounts["shop_buy"];
        Player.Run("click UI Root/Camera/MainPanel/btn_buy");
        Assert.True(Scene.WaitFor(() => GameObject.Find(Shop + "/ItemList/ShopItem0") != null));
        // goods is the server's list for the current level's normal shop. Its entries' second
        // value reads 1 once bought and 0 again after a refresh.
        List<Save2DBStr> goods = a.Shops[DataManager.GetNormalShopIdByLV()];
        Player.Run("click " + Shop + "/ItemList/ShopItem0");
        Player.Run("click " + Shop + "/btn_buy");
        Assert.True(Tip("购买商品成功"));
        Assert.Equal(1f, goods[0].second);
        Assert.NotNull(GameObject.Find(Shop + "/ItemList/ShopItem0/item_soldout_icon"));
        Same(a);

        uint gems = a.Baoshi;
        // Refresh asks for confirmation, costs 50 gems and clears the sold-out mark. The shop list
        // is read again from a.Shops rather than through goods.
        Player.Run("click " + Shop + "/btn_refresh");
        Player.Run("click " + Ok);
        Assert.True(Scene.WaitFor(() => GameObject.Find(Shop + "/ItemList/ShopItem0/item_soldout_icon") == null));
        Assert.Equal(gems - 50, a.Baoshi);
        Assert.All(a.Shops[DataManager.GetNormalShopIdByLV()], g => Assert.Equal(0f, g.second));
        Same(a);
    }

    [Fact]
    public void TavernTenDrawIsPaidAndTheSingleDrawIsFree()
    {
        Scene.Login("tavern");
        Account a = Scene.Server.Accounts["tavern"];
        a.Baoshi = 5000;                                                // 够再抽一次，再十连
        // Logging in again rebuilds the client, so it picks up the 5000 gems set directly on the
        // server record.
        Scene.Login("tavern");
        Player.Run("click UI Root/Camera/MainPanel/btn_chouka");
        Assert.True(Tip("免费次数:5/5"));
        const string Again = "UI Root/Camera/LotteryPanel(Clone)/";    // 黄金宝箱首抽免费；再抽一次、十连收抽卡面板上写的宝石
        Player.Run("click " + Tavern + "/Red_Buy_One");
        // Waits up to ten seconds for the server to record GoldFreeAt and for the result panel's
        // draw-again button to appear.
        Assert.True(Scene.WaitFor(() => a.GoldFreeAt != 0 && GameObject.Find(Again + "LotteryAgain") != null, 10));
        // Both paid draws are checked the same way: the gems the server took must match the
        // AgainMoney price label. For instance, 5000 before and 4700 after means the label must
        // read 300.
        foreach (string buy in new[] { Again + "LotteryAgain", Tavern + "/Red_Buy_Ten" })
        {
            uint gems = a.Baoshi;
            Player.Run("click " + buy);
            Assert.True(Scene.WaitFor(() => a.Baoshi != gems && GameObject.Find(Again + "AgainMoney") != null));
            Assert.Equal(GameObject.Find(Again + "AgainMoney").GetComponent<UILabel>().text, (gems - a.Baoshi).ToString());
            // After a one-second pause, BackBtn closes the result panel, and the loop waits for it
            // to disappear before the next click.
            Scene.Wait(1);
            Player.Run("click " + Again + "BackBtn");
            Assert.True(Scene.WaitFor(() => GameObject.Find(Again + "BackBtn") == null));
        }
        Player.Run("click " + Tavern + "/Green_Buy_Ten");
        Assert.True(Tip("再抽十次"));
        // Green_Buy_Ten is paid in gold: the server's gold must be exactly SeedGold minus cost10
        // of chouka entry 0, while the five free draws stay untouched.
        Assert.Equal(Account.SeedGold - DataManager.GetChouka(0).cost10, a.Gold);
        Assert.Equal(5, a.QingtongFree);
        Same(a);

        // A Green single draw then uses up one free draw, so both the client count and the server
        // count go from 5 to 4.
        Player.Run("click " + Tavern + "/Green_Buy_One");
        Assert.True(Scene.WaitFor(() => UtilManager.QingTongFreeCount == 4));
        Assert.Equal(4, a.QingtongFree);
        Same(a);
    }

    [Fact]
    public void GemsBuyGoldAndStaminaAndSkillPointsBecomeStamina()
    {
        Scene.Login("coins");
        Account a = Scene.Server.Accounts["coins"];
        Player.Run("click UI Root/Camera/MainPanel/CoinScript");
        Player.Run("click UI Root/Camera/MainPanel/CoinScript/cointips_btnok");
        Player.Run("click " + Ok);
        // The wait needs both the server record and the client to show SeedGold plus 25000 before
        // stamina is bought.
        Assert.True(Scene.WaitFor(() => a.Gold == Account.SeedGold + 25000 && UtilManager.GetPlayerInfo().gold == a.Gold));
        Scene.Wait(1);
        Player.Run("click UI Root/Camera/MainPanel/PowerScript/btn_buyTili");
        Player.Run("click " + Ok);
        Assert.True(Tip("购买体力成功"));
        // The two purchases together take 70 gems off the seed amount, written as 20 plus 50.
        Assert.Equal(Account.SeedBaoshi - 20 - 50, a.Baoshi);
        Same(a);

        Player.Run("click UI Root/Camera/MainPanel/MainDragPanel(Clone)/btn_hero");
        Player.Run("click UI Root/Camera/HeroPanel(Clone)/HeroList/HeroItem1");
        Player.Run("click UI Root/Camera/HeroPanel(Clone)/HeroDetail_Skill(Clone)/btn_buySkill");
        Assert.True(Tip("您消耗了1点技能点成功兑换了1点体力"));
        // One skill point becomes one point of stamina, so the server's count ends one below
        // MaxSkillPoint.
        Assert.Equal(UtilManager.MaxSkillPoint - 1, a.SkillPoint);
        Same(a);
    }

    // 服务器上钱不够、次数用完时拒绝，客户端给出提示、不改数
    [Fact]
    public void RequestsTheAccountCannotPayAreRefused()
    {
        Scene.Login("shop_poor");
        Account a = Scene.Server.Accounts["shop_poor"];
        // Gold, gems and skill points are zeroed only on the server, without logging in again. The
        // client still holds the seed values, so refusals come from the server unless the client's
        // own state blocks the request first.
        a.Gold = a.Baoshi = 0;
        a.SkillPoint = 0;
        a.SkillPointAt = Account.Now;
        const string Main = "UI Root/Camera/MainPanel/";
        Expect("购买金币失败", Main + "CoinScript", Main + "CoinScript/cointips_btnok", Ok);
        Scene.Wait(1);
        Expect("购买体力失败", Main + "PowerScript/btn_buyTili", Ok);
        a.Baoshi = 1000;
        // Gems are restored, but BuyTiliCount is set to GetTiliMaxBuy, so the stamina purchase is
        // still refused and no gems are taken.
        a.BuyTiliCount = (byte)DataManager.GetTiliMaxBuy();
        Scene.Wait(1);
        Expect("购买体力失败", Main + "PowerScript/btn_buyTili", Ok);
        Assert.Equal(1000u, a.Baoshi);
        UtilManager.GetPlayerInfo().buyTiliCount = a.BuyTiliCount;       // 客户端也到了上限：只提示，不发请求
        Scene.Wait(1);
        Expect("购买次数已满，不能再购买体力", Main + "PowerScript/btn_buyTili");
        // Gems go back to zero so the final check sees the server at 0 gold and 0 gems.
        a.Baoshi = 0;

        Player.Run("click " + Main + "btn_chouka");
        // Green_Buy_Ten is paid in gold, which the server account no longer has.
        Expect("金币不足", Tavern + "/Green_Buy_Ten");
        Player.Run("click " + Tavern + "/Btn_Quit");

        Player.Run("click " + Main + "btn_buy");
        Assert.True(Scene.WaitFor(() => GameObject.Find(Shop + "/ItemList/ShopItem0") != null));
        Expect("货币不足，无法购买", Shop + "/ItemList/ShopItem0", Shop + "/btn_buy");
        // The first shop entry stays unbought on the server.
        Assert.Equal(0f, a.Shops[DataManager.GetNormalShopIdByLV()][0].second);
        Expect("刷新商店失败，请稍后再试", Shop + "/btn_refresh", Ok);
        Player.Run("click " + Shop + "/btn_quit");

        Player.Run("click " + Main + "MainDragPanel(Clone)/btn_hero");
        Player.Run("click UI Root/Camera/HeroPanel(Clone)/HeroList/HeroItem1");
        Expect("技能点兑换体力失败", "UI Root/Camera/HeroPanel(Clone)/HeroDetail_Skill(Clone)/btn_buySkill");
        // The server stays at zero while the client still shows seed gold and gems, so no refused
        // request changed the client's numbers.
        Assert.Equal((0u, 0u), (a.Gold, a.Baoshi));
        PlayerInfo pi = UtilManager.GetPlayerInfo();
        Assert.Equal((Account.SeedGold, Account.SeedBaoshi), (pi.gold, pi.baoshi));
    }
}
