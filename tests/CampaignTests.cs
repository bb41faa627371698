/*
 * Plays campaign points through the UI to the end of their fights, then compares the client's
 * numbers with the server's Account. Login changes an account by logging in, editing the server
 * record and logging in again; OpenPoint opens the first map point, normal or hard; Fight puts
 * every hero in the team and steps frames until the settlement button shows, returning whether the
 * win mark is present. Same compares stamina, gold, gems, exp, level and the three bag lists as
 * sorted id:count strings, so any difference between client and server fails.
 * ServerRefusesWhatTheMapRulesForbid skips the UI and reads the server's return codes for raw
 * requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using C = MSGTYPE_C2LOGIC;

// 战役：地图、关卡、编队、战斗打到底、结算、扫荡、买次数、英雄试炼与时光洞穴；玩家点界面，服务器替身记账
public class CampaignTests
{
    const string R = "UI Root/Camera/", M = "MapPanel(Clone)/", I = "MapInfoPanel(Clone)/", S = "SettlementPanel(Clone)/";
    static void Click(string p) { Scene.Frames(0.35f); Player.Run("click " + R + p); }
    static bool Shown(string p) { return Scene.WaitFor(() => GameObject.Find(R + p) != null); }
    static string Label(string p) { GameObject g = GameObject.Find(R + p); return g == null ? null : g.GetComponent<UILabel>().text; }
    static bool Tip(string t) { return Scene.WaitFor(() => Label("TipsPanel/lab_tips") == t); }
    static PlayerInfo Me { get { return UtilManager.GetPlayerInfo(); } }
    /// <summary>
    /// Drops zero counts and sorts by id so the string can be compared with GameServer.Pair's:
    /// entries (4, 2) and (1, 3) give "1:3;4:2;".
    /// </summary>
    static string Bag(List<Save2DBStr> l) { return string.Join("", l.Where(s => s.second > 0).OrderBy(s => s.first).Select(s => s.first + ":" + s.second + ";")); }

    // 客户端算的和服务器记的一致：体力、金币、宝石、经验、等级、背包
    static void Same(Account a)
    {
        Assert.Equal(new[] { a.Tili, a.Gold, a.Baoshi, a.Exp, a.Level }, new[] { Me.tili, Me.gold, Me.baoshi, Me.exp, Me.level });
        Assert.Equal(GameServer.Pair(a.Items) + GameServer.Pair(a.Equips) + GameServer.Pair(a.Suipians), Bag(Me.items) + Bag(Me.equips) + Bag(Me.suipians));
    }

    // 登录；要改账号时先登录建号，改完再登录
    static Account Login(string name, Action<Account> setup = null)
    {
        Scene.Login(name);
        if (setup != null) { setup(Scene.Server.Accounts[name]); Scene.Login(name); }
        return Scene.Server.Accounts[name];
    }

    static void OpenPoint(bool hard = false)
    {
        Click("MainPanel/btn_fight");
        Assert.True(Shown(M + "ItemList/MapItem0"), "map");
        // btn_hard switches the map to hard points before the first point is opened.
        if (hard) Click(M + "btn_hard");
        Click(M + "ItemList/MapItem0");
        Assert.True(Shown(I + "btn_ok"), "point");
    }

    // 编队：全部英雄上阵，进入战斗；打到结算：每帧 0.05 秒，波次之间点“下一关”
    static bool Fight()
    {
        Click(I + "btn_ok");
        Assert.True(Shown("BianduiPanel(Clone)/ItemList"), "team");
        foreach (Transform t in GameObject.Find(R + "BianduiPanel(Clone)/ItemList").transform) Click("BianduiPanel(Clone)/ItemList/" + t.name);
        Click("BianduiPanel(Clone)/btn_ok");
        Assert.True(Scene.WaitFor(() => FightPanel.instance_ != null), "fight");
        // Up to 8000 frames of 0.05 seconds (400 seconds of game time); the next-point button
        // shown between waves is clicked as soon as it appears.
        for (int i = 0; i < 8000 && GameObject.Find(R + S + "Btn_Contine") == null; i++)
        {
            GameObject next = GameObject.Find(R + "FightPanel/nextPoint_");
            if (next != null) Player.Click(next);
            EngineHost.Frame(0.05f);
            if (FightPanel.instance_.stop_) System.Threading.Thread.Sleep(5);   // 等服务器回包
        }
        // Shengli marks a win; a loss shows Shibai instead, as LosingAFightGivesNothing checks.
        return GameObject.Find(R + S + "Shengli") != null;
    }

    [Fact]
    public void FightAPointToItsEndAndSettlementAppliesTheRewards()
    {
        Account a = Login("cp_win", x => x.Heroes.ForEach(h => h.level = 15));
        uint tili = Me.tili, gold = Me.gold, exp = Me.exp;
        OpenPoint();
        Assert.True(Fight());
        // Winning the first point costs 6 stamina, gives 193 gold and 6 exp, and moves the
        // server's normal progress to 1.
        Assert.Equal(new[] { tili - 6, gold + 193, exp + 6, 1u }, new[] { Me.tili, Me.gold, Me.exp, a.CurNormalGatePoint });
        Same(a);
        // Every hero must show level 15 with 60 exp on the client and on the server.
        Assert.All(a.Heroes, h => { HeroInfo c = UtilManager.GetHeroManager().GetHeroInfo(h.heroId); Assert.Equal("15/60 15/60", c.level + "/" + c.exp + " " + h.level + "/" + h.exp); });
        map_point p = UtilManager.GetServerMapPoint(1);
        Assert.True(p.state != 0 && p.star > 0);
        // The point's state and stars must be the same in the client and in the server's
        // MapPoints[1].
        Assert.Equal(p.state + "/" + p.star, a.MapPoints[1].state + "/" + a.MapPoints[1].star);
        Click(S + "Btn_Contine");
        Assert.True(Scene.WaitFor(() => GameObject.Find(R + M + "ItemList/MapItem1").GetComponent<MapItem>().isMapPointOpen), "next point");
    }

    // 第二章第 5 关：赢了升级，体力加升级奖励（服务器同客户端）；回到地图读第一个英雄（1 号）的进阶引导
    [Fact]
    public void AChapterTwoWinLevelsUpWithItsStaminaAndTheMapReadsTheFirstHero()
    {
        Account a = Login("cp_ch2", x =>
        {
            x.Heroes.ForEach(h => h.level = 15);
            x.CurNormalGatePoint = 4;
            // Points 1 to 4 are three-starred, passed and given unlimited sweeps, with time set to
            // today's day number (Account.Now divided by 86400), so that point 5 is open.
            for (uint i = 1; i <= 4; i++) x.MapPoints[i] = new map_point { point = i, star = 3, state = 2, saodang = GameServer.MapUnlimited, time = Account.Now / 86400 };
            // Exp is one below second of GetPlayerExp for the current level, so the exp from the
            // win crosses it.
            x.Exp = (uint)DataManager.GetPlayerExp(x.Level).second - 1;
        });
        uint tili = Me.tili;
        Click("MainPanel/btn_fight");
        Assert.True(Shown(M + "ItemList/MapItem1"), "map");
        Click(M + "ItemList/MapItem1");
        Assert.True(Shown(I + "btn_ok"), "point");
        Assert.True(Fight());
        // Level 20 becomes 21; stamina loses 6 for the entry and gains fourth of GetPlayerExp(20)
        // for the level-up; progress moves to 5.
        Assert.Equal(new[] { 21u, tili - 6 + (uint)DataManager.GetPlayerExp(20).fourth, 5u }, new[] { (uint)Me.level, Me.tili, a.CurNormalGatePoint });
        Same(a);
        Click(S + "Btn_Contine");
        // Guide is read as a bit set: bit FIRSTEQUIPFULL - 1 must become 1, e.g. a value of 3
        // tests bit 2 (worth 4).
        Assert.True(Scene.WaitFor(() => (a.Guide >> (FirstHelpManager.FIRSTEQUIPFULL - 1) & 1) == 1), "first hero's guide");
    }

    [Fact]
    public void LosingAFightGivesNothing()
    {
        Account a = Login("cp_lose");
        uint tili = Me.tili, gold = Me.gold;
        OpenPoint();
        Assert.False(Fight());
        Assert.True(GameObject.Find(R + S + "Shibai") != null);
        // A loss leaves stamina, gold, progress and the point's state as they were.
        Assert.Equal(new[] { tili, gold, 0u, 0u, 0u }, new[] { Me.tili, Me.gold, a.CurNormalGatePoint, a.FightPoint, (uint)a.MapPoints[1].state });
        Same(a);
    }

    [Fact]
    public void SweepAThreeStarPointWithTheScrollThenWithAGem()
    {
        Account a = Login("cp_sweep", x =>
        {
            x.CurNormalGatePoint = 1;
            x.MapPoints[1] = new map_point { point = 1, star = 3, state = 2, saodang = GameServer.MapUnlimited, time = Account.Now / 86400 };
            // One sweep scroll (item 4) is added, so the first sweep uses it and the second must
            // offer a gem.
            x.Add(x.Items, 4, 1);
        });
        uint tili = Me.tili, baoshi = Me.baoshi, gold = Me.gold, potions = a.Count(a.Items, 1);
        OpenPoint();
        Click(I + "saodang/btn_saodang");
        Assert.True(Shown(I + "SaoDangPanel(Clone)"));
        // Each sweep costs 6 stamina; the first takes the scroll and no gems.
        Assert.True(Scene.WaitFor(() => Me.tili == tili - 6));
        Assert.Equal(new[] { baoshi, 0u }, new[] { a.Baoshi, a.Count(a.Items, 4) });
        Click(I + "saodang/btn_saodang");
        Assert.Equal("你没有扫荡卷，是否消耗1颗宝石进行扫荡？", Label("TipsPanel_Control/content"));
        Click("TipsPanel_Control/btn_ok");
        Assert.True(Scene.WaitFor(() => Me.tili == tili - 12));
        // The second sweep takes one gem, and the two sweeps together give 2 × 191 gold.
        Assert.Equal(new[] { baoshi - 1, gold + 2 * 191 }, new[] { a.Baoshi, a.Gold });
        Assert.True(a.Count(a.Items, 1) >= potions + 6);                 // 每次另得 3 瓶小经验药水（地图经验×5）
        Same(a);
        Assert.True(Shown(I + "SaoDangPanel(Clone)/btn_quit1"), "shown to the end");
        Click(I + "SaoDangPanel(Clone)/btn_quit1");
        Assert.True(Scene.WaitFor(() => GameObject.Find(R + I + "SaoDangPanel(Clone)") == null));
    }

    [Fact]
    public void EliteTriesAreCheckedAndBoughtWithGems()
    {
        // Elite point 7 (type 1) is stored for today with no tries left, so the hard map shows 0 /
        // 3.
        Account a = Login("cp_buy", x => x.MapPoints[7] = new map_point { point = 7, type = 1, time = Account.Now / 86400 });
        OpenPoint(true);
        Assert.Equal("0 / 3", Label(I + "count/map_count"));
        Click(I + "btn_ok");
        Assert.True(Tip("次数不足无法进入副本"));
        uint baoshi = Me.baoshi;
        Click(I + "btn_buycount");
        Click("TipsPanel_Control/btn_ok");
        Assert.True(Scene.WaitFor(() => Label(I + "count/map_count") == "3 / 3"));
        // Buying tries costs 50 gems and sets the point's saodang to 3.
        Assert.Equal(new[] { baoshi - 50, baoshi - 50, 3u }, new[] { Me.baoshi, a.Baoshi, a.MapPoints[7].saodang });
    }

    [Fact]
    public void EnteringNeedsStaminaOnTheServerAndOnTheClient()
    {
        // Stamina is set to 0 on the server after login, so the client, still showing its loaded
        // stamina, lets the player into team selection and only the server refuses; after the next
        // login the client refuses by itself.
        Login("cp_tili").Tili = 0;
        OpenPoint();
        Click(I + "btn_ok");
        Click("BianduiPanel(Clone)/ItemList/HeroHeadItem5");
        Click("BianduiPanel(Clone)/btn_ok");
        Assert.True(Tip("进入战斗失败"));
        Login("cp_tili");
        OpenPoint();
        Click(I + "btn_ok");
        Assert.True(Tip("体力不足，无法进入关卡"));
    }

    [Fact]
    public void ServerRefusesWhatTheMapRulesForbid()
    {
        Account a = Login("cp_rules");
        using (Raw r = new Raw("cp_rules"))
        {
            // Sends ENTER_FIGHT with a one-hero team: count 1, the hero id, a byte of 1 and the
            // point id, and returns the server's code.
            Func<uint, uint, ushort> enter = (hero, point) => r.Ret(C.ENTER_FIGHT, (ushort)1, hero, (byte)1, point);
            Assert.Equal(GameServer.MAP_LOCKED, enter(2, 2));                       // 上一关没过
            Assert.Equal(GameServer.MAP_LOCKED, enter(2, 8));                       // 精英第二关
            Assert.Equal(GameServer.MAP_BAD_TEAM, enter(3, 1));                     // 没有的英雄
            Assert.Equal(GameServer.MAP_NO_STAR, r.Ret(C.MAP_SAODANG, 1u, 1u));     // 没三星
            Assert.Equal(GameServer.MAP_NO_POINT, r.Ret(C.EXIT_FIGHT, (ushort)1, 1u, (byte)1, (byte)3));   // 没进关卡
            Assert.Equal(GameServer.MAP_NO_POINT, r.Ret(C.BUY_MAP_COUNT, 1u));      // 普通关卡不限次数
            a.Baoshi = 49;
            // 49 gems is one short of the 50 a purchase costs.
            Assert.Equal(GameServer.MAP_NO_BAOSHI, r.Ret(C.BUY_MAP_COUNT, 7u));
            a.Tili = 5;
            Assert.Equal(GameServer.MAP_NO_TILI, enter(2, 1));
            // None of the refused requests changed gems, stamina or progress.
            Assert.Equal(new[] { 49u, 5u, 0u }, new[] { a.Baoshi, a.Tili, a.CurNormalGatePoint });
        }
    }

    // 按星期开放（周日都开）：开的那天打开难度选择，不开时显示开放时间
    static void Attack(string button, string times, params DayOfWeek[] days)
    {
        Click(button);
        // Sunday opens every event, so the attack panel is expected on a listed day or on Sunday;
        // on any other day the panel's DetailsLabel must show the opening times.
        if (days.Contains(DateTime.Now.DayOfWeek) || DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
            Assert.True(Scene.WaitFor(() => Label("AttackPanel(Clone)/FreeNum") == "今日剩余次数: [942838]1次[942838]"));
        else
            Assert.Equal(times, Label(button.Split('/')[0] + "/DetailsLabel"));
    }

    [Fact]
    public void HeroTrialNeedsLevel25AndCavernsOpenTheirAttackOnTheirDays()
    {
        Login("cp_trial");
        Click("MainPanel/btn_gate3");
        Assert.True(Tip("需要达到25级后才可进入英雄试炼。"));
        // The level is raised on the server directly, and the next login makes the client read it.
        Scene.Server.Accounts["cp_trial"].Level = 25;
        Scene.Login("cp_trial");
        Click("MainPanel/btn_gate3");
        Assert.True(Shown("HeroTrialPanel(Clone)"));
        Attack("HeroTrialPanel(Clone)/ZZZC", "每周一,四,日 05:00 开启", DayOfWeek.Monday, DayOfWeek.Thursday);
        Click("MainPanel/btn_gate1");
        Assert.True(Shown("CavernsPanel(Clone)"));
        Attack("CavernsPanel(Clone)/Yinzuo", "每周一,三,五,日 05:00 开启", DayOfWeek.Monday, DayOfWeek.Wednesday, DayOfWeek.Friday);
    }
}
