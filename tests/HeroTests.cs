/*
 * Tests hero features by clicking through the hero list, detail, skill, equipment and enchanting
 * panels as the logged-in player, then checking both the labels and the server-side Account. Prep
 * logs in once, edits the server account under Scene.Server.Sync and logs in again so the client
 * loads the edited state; OpenFirstHero then opens the hero Prep changed. Several tests log in
 * again at the end to confirm the change stayed on the server. The last test sends raw requests
 * through BagTests.Refused and checks that the account is left as it was.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// 英雄：列表与详情、穿装备与进阶、进化、技能与技能点、装备合成与来源、附魔、灵魂石召唤（第 3 项）
public class HeroTests
{
    /// <summary>
    /// Path prefixes for the main drag panel, the hero panel with its detail, skill and equipment
    /// views, the enchanting panel and the confirm button of the control tips panel.
    /// </summary>
    const string Drag = "UI Root/Camera/MainPanel/MainDragPanel(Clone)/", Hero = "UI Root/Camera/HeroPanel(Clone)/",
        Detail = Hero + "HeroDetail(Clone)/", Skill = Hero + "HeroDetail_Skill(Clone)/", Equip = Hero + "HeroDetail_Equip/HeroDetail_Equip/",
        Fumo = "UI Root/Camera/FumoPanel(Clone)/", Ok = "UI Root/Camera/TipsPanel_Control/btn_ok";

    static PlayerInfo Me { get { return UtilManager.GetPlayerInfo(); } }
    /// <summary>
    /// Throws when the path isn't found, unlike GuildTests.Label, so call it only once the object
    /// is known to exist.
    /// </summary>
    static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }
    /// <summary>
    /// Shares the click helper of BagTests; waitFor is forwarded unchanged.
    /// </summary>
    static void Click(string path, string waitFor = null) { BagTests.Click(path, waitFor); }
    static Account Server(string name) { return Scene.Server.Accounts[name]; }

    // 先登录建号，改服务器上的账号，再登录
    static Account Prep(string name, System.Action<Account, HeroInfo> change)
    {
        Scene.Login(name);
        Account a = Server(name);
        // The lock is held while the callback edits the account and hero 2.
        lock (Scene.Server.Sync) change(a, a.Hero(2));
        Scene.Login(name);
        return a;
    }

    // 从主界面进英雄界面（没开地图，技能点引导不出），打开第一个英雄（2 级以上）的详情（第 0 项是可召唤的包子）
    static void OpenFirstHero()
    {
        Click(Drag + "btn_hero", Hero + "HeroList/HeroItem1");
        Click(Hero + "HeroList/HeroItem1", Detail + "hero_name");
        // Level 5 is what Prep's callers set on hero 2, confirming the opened row is that edited
        // hero.
        Assert.Equal("5", Text(Detail + "hero_lv"));
    }

    [Fact]
    public void HeroListAndDetailShowTheAccountsHeroes()
    {
        Scene.Login("hero_list");
        // Waiting for the fourth row makes sure the list is built before the names are read.
        Click(Drag + "btn_hero", Hero + "HeroList/HeroItem3");
        string[] names = Enumerable.Range(0, 4).Select(i => Text(Hero + "HeroList/HeroItem" + i + "/hero_name")).ToArray();
        Assert.Equal(new[] { "包子", "[ffffff]陈国汉", "[ffffff]大锡尔", "[ffffff]坦克" }, names);   // 包子未召唤
        Click(Hero + "HeroList/HeroItem1", Detail + "hero_name");
        Assert.Equal("[ffffff]陈国汉", Text(Detail + "hero_name"));
        Assert.Equal("20", Text(Detail + "hero_combineCount"));
        Assert.Equal("可装备", Text(Detail + "hero_equip0"));
        Assert.Equal(new[] { "震地重击", "1" }, new[] { Text(Skill + "skill_name0"), Text(Skill + "skill_lv0") });
    }

    [Fact]
    public void SixPiecesOfEquipmentAdvanceTheHero()
    {
        Scene.Login("hero_jie");
        Click(Drag + "btn_hero", Hero + "HeroList/HeroItem1");
        Click(Hero + "HeroList/HeroItem1", Detail + "hero_name");
        for (int i = 0; i < 6; i++)
        {
            Click(Detail + "hero_equip" + i, Equip + "btn");
            Click(Equip + "btn");
            // The slot label empties and the equip button goes away once the piece is worn; the
            // index goes into the failure message.
            Assert.True(Scene.WaitFor(() => GameObject.Find(Equip + "btn") == null && Text(Detail + "hero_equip" + i) == ""), "equip " + i);
        }
        Click(Detail + "btn_upJie", Detail + "HeroUpPanel(Clone)");
        Assert.Equal("[00ff00]陈国汉", Text(Detail + "hero_name"));
        Assert.Equal("新技能：霸王锤", Text(Detail + "HeroUpPanel(Clone)/skill_name"));

        Scene.Login("hero_jie");
        HeroInfo h = UtilManager.GetHeroManager().GetHeroInfo(4);
        // After re-login: step 1, the worn pieces used up by advancing, and the second skill
        // unlocked at level 1.
        Assert.Equal(new[] { 1, 0, 1 }, new[] { (int)h.jie, h.equips.Count, (int)h.skills[1].second });
        Assert.Equal(2, (int)Me.equips.First(x => x.first == 1).second);
    }

    [Fact]
    public void StarUpSpendsSoulStonesAndGold()
    {
        Scene.Login("hero_star");
        // The price comes from the GetStarCost(1) row, read before anything is spent.
        uint gold = Me.gold, cost = DataManager.GetStarCost(1).cost;
        Click(Drag + "btn_hero", Hero + "HeroList/HeroItem1");
        Click(Hero + "HeroList/HeroItem1", Detail + "btn_upStar");    // 陈国汉 1 星，灵魂石 20/10
        Click(Detail + "btn_upStar", Ok);
        Click(Ok, Detail + "HeroUpPanel(Clone)");
        // Ten stones are spent, leaving 10, and the next star needs 20.
        Assert.Equal(new[] { "10", "20" }, new[] { Text(Detail + "hero_combineCount"), Text(Detail + "hero_combineMaxCount") });
        Assert.Equal(gold - cost, Me.gold);

        Scene.Login("hero_star");
        Assert.Equal(2, UtilManager.GetHeroManager().GetHeroInfo(4).star);
        Assert.Equal(gold - cost, Me.gold);
        // Stones of id 3 are still 10 after re-login.
        Assert.Equal(10f, Me.suipians.Single(x => x.first == 3).second);
    }

    [Fact]
    public void SkillLevelsUpAndSkillPointsAreBought()
    {
        // Hero 2 at level 5 with exactly one skill point, so the buy button appears as soon as it
        // is spent.
        Account a = Prep("hero_skill", (s, h) => { h.level = 5; s.SkillPoint = 1; s.SkillPointAt = Account.Now; });
        uint gold = Me.gold, baoshi = Me.baoshi;
        OpenFirstHero();
        Click(Skill + "skill_upbtn0");
        Assert.True(Scene.WaitFor(() => Text(Skill + "skill_lv0") == "2"));
        Assert.Equal(new[] { "0", "购买" }, new[] { Text(Skill + "skill_point"), Text(Skill + "lab_buySkill") });
        // The gold spent matches skill1 in the row GetSkillCost(1) returns.
        Assert.Equal(gold - DataManager.GetSkillCost(1).skill1, Me.gold);
        Click(Skill + "btn_buySkill", Ok);
        Click(Ok);
        Assert.True(Scene.WaitFor(() => Text(Skill + "skill_point") == "10"));
        // The first purchase is priced by row 0, and the server's purchase count becomes 1.
        Assert.Equal(baoshi - DataManager.GetSkillPoint(0).cost, Me.baoshi);
        Assert.Equal(new uint[] { 2, 10, 1, baoshi - DataManager.GetSkillPoint(0).cost },
            new uint[] { (uint)a.Hero(2).skills[0].second, a.SkillPoint, a.BuySkillPointCount, a.Baoshi });
        Assert.Equal(new[] { 1f, 1f }, new[] { a.EveryTasks[2].second, EveryTaskMgr.GetInstance().GetData()[2].second });   // 日常任务 3：技能升级
    }

    [Fact]
    public void EquipmentIsCombinedFromItsSourcesAndShowsWhereFragmentsDrop()
    {
        // Hero at level 5 and step 1, so slot 0 wants equipment 7, which first has to be combined.
        Account a = Prep("hero_comb", (s, h) => { h.level = 5; h.jie = 1; });
        uint gold = Me.gold;
        OpenFirstHero();
        Click(Detail + "hero_equip0", Equip + "btn");
        Assert.Equal("合成公式", Text(Equip + "btn_lab"));
        Click(Equip + "btn", Equip + "EquipHecheng/EquipSourceItem0");
        // Three of the material are owned and two are needed.
        Assert.Equal(new[] { "3", "2" }, new[] { Text(Equip + "EquipHecheng/EquipSourceItem0/source_cur"), Text(Equip + "EquipHecheng/EquipSourceItem0/source_need") });
        Click(Equip + "EquipHecheng/btn_hecheng");
        Assert.True(Scene.WaitFor(() => Text(Equip + "btn_lab") == "装备"));
        Assert.Equal(gold - DataManager.GetEquipInfo(7).hechengValue, Me.gold);
        Click(Equip + "btn");
        Assert.True(Scene.WaitFor(() => GameObject.Find(Equip + "btn") == null && Text(Detail + "hero_equip0") == ""));
        Assert.Equal(new[] { 7f, 0f }, new[] { a.Hero(2).equips[0].first, a.Hero(2).equips[0].fourth });
        // Material id 1 drops from 3 to 1 after the recipe uses two, equipment 7 is worn rather
        // than kept in the bag, and 500 gold is the recipe price.
        Assert.Equal(new uint[] { 1, 0, gold - 500 }, new[] { a.Count(a.Equips, 1), a.Count(a.Equips, 7), a.Gold });

        Click(Detail + "hero_equip4", Equip + "btn");             // 魔法书：卷轴合成，卷轴从关卡来
        Click(Equip + "btn", Equip + "EquipHecheng/EquipSourceItem0");
        Click(Equip + "EquipHecheng/EquipSourceItem0", Equip + "EquipHecheng/FromList/FromItem0");
        // The first source listed is map point 4, named from the data table.
        Assert.Equal(DataManager.GetMapPoint(4).name, Text(Equip + "EquipHecheng/FromList/FromItem0/getPosName"));
    }

    [Fact]
    public void EnchantingWithMaterialsThenWithGemsReachesTheTopLevel()
    {
        // Hero 2 at step 1 wearing equipment 7 in its first slot, plus four of item 5 in the bag
        // to feed the enchant.
        Account a = Prep("hero_fumo", (s, h) => { h.jie = 1; h.equips.Add(new FourthStr { first = 7 }); s.Add(s.Items, 5, 4); });
        uint gold = Me.gold, baoshi = Me.baoshi;
        Click("UI Root/Camera/MainPanel/btn_fumo", Fumo + "btn_openHero1");
        Click(Fumo + "btn_openHero1", Fumo + "SelectHeroPanel/HeroList/Fumo_HeroItem1");
        Click(Fumo + "SelectHeroPanel/HeroList/Fumo_HeroItem1", Fumo + "equipList/equip1");
        Click(Fumo + "equipList/equip1", Fumo + "btn_openBag");
        Click(Fumo + "btn_openBag", Fumo + "ItemList/Fumo_HeroItem0");
        for (int i = 0; i < 4; i++) Click(Fumo + "ItemList/Fumo_HeroItem0");  // 附魔石 ×4 = 200 经验
        Assert.Equal((200 * GameServer.FumoGoldPerExp).ToString(), Text(Fumo + "fumo_cost_gold"));
        Click(Fumo + "btn_fumo");
        Assert.True(Scene.WaitFor(() => UtilManager.GetHeroManager().GetHeroInfo(2).equips[0].second == 1));
        Assert.Equal(100f, a.Hero(2).equips[0].third);                        // 0 级要 100，余 100
        Assert.Equal(gold - 200 * GameServer.FumoGoldPerExp, Me.gold);
        // Selecting the equipment again refreshes the panel so the gem cost of the one-shot
        // enchant is shown.
        Click(Fumo + "equipList/equip1");
        Assert.Equal("300", Text(Fumo + "fumo_cost_baoshi"));                  // (200 + 400) × 0.5
        Click(Fumo + "btn_onefumo");
        Assert.True(Scene.WaitFor(() => UtilManager.GetHeroManager().GetHeroInfo(2).equips[0].second == 3));
        Assert.Equal(baoshi - 300, Me.baoshi);

        Scene.Login("hero_fumo");
        FourthStr e = UtilManager.GetHeroManager().GetHeroInfo(2).equips[0];
        // After re-login: level 3 with the exp of the GetFumoInfo(1, 3) row, all four materials
        // used, and both balances as spent earlier.
        Assert.Equal(new[] { 3f, DataManager.GetFumoInfo(1, 3).exp }, new[] { e.second, e.third });
        Assert.Equal(new uint[] { 0, gold - 36800, baoshi - 300 }, new[] { a.Count(a.Items, 5), Me.gold, Me.baoshi });
    }

    [Fact]
    public void SoulStonesSummonAMissingHero()
    {
        Scene.Login("hero_call");
        Account a = Server("hero_call");
        uint gold = Me.gold;
        Click(Drag + "btn_hero", Hero + "HeroList/HeroItem3");
        Assert.Equal("点击召唤", Text(Hero + "HeroList/HeroItem0/hero_combineMid"));   // 灵魂石够的排在前面
        // Clicking the summonable row asks for confirmation before summoning.
        Click(Hero + "HeroList/HeroItem0", Ok);
        Click(Ok);
        Assert.True(Scene.WaitFor(() => UtilManager.GetHeroManager().GetHeroInfo(3) != null));
        // Summoning charges the GetStarCost(2) price and uses up every stone of id 2.
        Assert.Equal(gold - DataManager.GetStarCost(2).cost, Me.gold);
        Assert.NotNull(a.Hero(3));
        Assert.Equal(0u, a.Count(a.Suipians, 2));
    }

    [Fact]
    public void TheServerRefusesHeroChangesTheAccountCannotMake()
    {
        Scene.Login("hero_err");
        Account a = Server("hero_err");
        // With no gold, each request below is expected to be refused with the named tip.
        lock (Scene.Server.Sync) a.Gold = 0;
        BinaryStream r = new BinaryStream((ushort)MSGTYPE_C2LOGIC.EQUIP_TO_HERO);
        r.WriteUint(2); r.WriteUint(2); r.WriteByte(0);      // 布甲不是 0 号位
        BagTests.Refused(r, "装备英雄失败");
        r = new BinaryStream((ushort)MSGTYPE_C2LOGIC.EQUIP_TO_HERO);
        r.WriteUint(7); r.WriteUint(2); r.WriteByte(0);      // 没有精钢剑
        BagTests.Refused(r, "装备英雄失败");
        r = new BinaryStream((ushort)MSGTYPE_C2LOGIC.HERO_JINJIE);
        r.WriteUint(2);                                       // 装备没穿齐
        BagTests.Refused(r, "英雄进阶失败");
        r = new BinaryStream((ushort)MSGTYPE_C2LOGIC.HERO_JINHUA);
        r.WriteUint(2);                                       // 灵魂石够，没有金币
        BagTests.Refused(r, "英雄进化失败");
        r = new BinaryStream((ushort)MSGTYPE_C2LOGIC.HERO_UPSKILL);
        r.WriteUint(2); r.WriteByte(2);                       // 第二个技能未开
        BagTests.Refused(r, "升级失败");
        r = new BinaryStream((ushort)MSGTYPE_C2LOGIC.USE_EXP_ITEM);
        r.WriteUint(3); r.WriteUint(1); r.WriteUint(1);       // 没有 3 号英雄
        BagTests.Refused(r, "使用失败");
        r = new BinaryStream((ushort)MSGTYPE_C2LOGIC.BUY_SKILLPOINT);
        BagTests.Refused(r, "购买技能点失败");                  // 技能点没用完
        r = new BinaryStream((ushort)MSGTYPE_C2LOGIC.HERO_FUMO);
        r.WriteUint(2); r.WriteUint(1); r.WriteByte(0); r.WriteUShort(2);   // 没穿的装备
        BagTests.Refused(r, "附魔失败");
        HeroInfo h = a.Hero(2);
        // Nothing changed: gold 0, 20 stones of id 1, star 1, step 0, no equipment, skill level 1,
        // 10 skill points and 2000 gems.
        Assert.Equal(new uint[] { 0, 20, 1, 0, 0, 1, 10, 2000 },
            new uint[] { a.Gold, a.Count(a.Suipians, 1), h.star, h.jie, (uint)h.equips.Count, (uint)h.skills[0].second, a.SkillPoint, a.Baoshi });
    }
}
