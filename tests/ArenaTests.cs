/*
 * Drives the arena screens through the player as a user would, with helpers that click under the
 * UI Root/Camera prefix, wait for objects or tip text, and change server accounts under the lock
 * on Scene.Server.Sync. Open logs an account in, opens the arena and, for an account whose OpenJJC
 * is false, first types the login name into the rename dialog to open it. Results are checked on
 * screen labels, on the client's player info and on the server's Account records, so each test
 * depends on the order of clicks and of the replies it waits for.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// 竞技场：开通、信息、防守阵容、挑战打到底、换对手、排行、战报、重置冷却、买次数
public class ArenaTests
{
    const string R = "UI Root/Camera/", A = "ArenaPanel(Clone)/";
    /// <summary>
    /// Runs 0.35 seconds of frames before each click, so a button clicked just before can respond
    /// again.
    /// </summary>
    static void Click(string p) { Scene.Frames(0.35f); Player.Run("click " + R + p); }
    static bool Shown(string p) { return Scene.WaitFor(() => GameObject.Find(R + p) != null); }
    /// <summary>
    /// Gives null for a missing or inactive object, so a WaitFor on a label keeps waiting instead
    /// of throwing.
    /// </summary>
    static string Label(string p) { GameObject g = GameObject.Find(R + p); return g == null ? null : g.GetComponent<UILabel>().text; }
    static void Expect(string tip, params string[] clicks)
    {
        // Clears the tip first, so an identical tip left by an earlier step cannot satisfy the
        // wait below.
        if (GameObject.Find(R + "TipsPanel/lab_tips") != null) GameObject.Find(R + "TipsPanel/lab_tips").GetComponent<UILabel>().text = "";
        foreach (string c in clicks) Click(c);
        Assert.True(Scene.WaitFor(() => Label("TipsPanel/lab_tips") == tip), tip);
    }
    static void Server(Action a) { lock (Scene.Server.Sync) a(); }

    // 登录后进竞技场：没开通时改名开通
    static Account Open(string name, Action<Account> setup = null)
    {
        Scene.Login(name);
        Account a = Scene.Server.Accounts[name];
        // The server account exists only after the first login, so setup runs after it and a
        // second login makes the client read the changed values.
        if (setup != null) { Server(() => setup(a)); Scene.Login(name); }
        Click("MainPanel/btn_arena");
        if (!a.OpenJJC)
        {
            Assert.True(Shown("InfoTips_ChangeName(Clone)/input_name"));
            Player.Run("type " + R + "InfoTips_ChangeName(Clone)/input_name " + name);
            Click("InfoTips_ChangeName(Clone)/btn_ok");
        }
        Assert.True(Shown(A + "my_count"), "arena");
        return a;
    }

    [Fact]
    public void ChallengeAnotherPlayerWinTakeHisRankAndHeSeesTheAttack()
    {
        // b is opened first so that it has an arena entry before a adds it to its fighters and
        // gets level-30 heroes; b is expected in slot fighters0.
        Account b = Open("arena_b");
        Account a = Open("arena_a", x => { x.Heroes.ForEach(h => h.level = 30); x.JJCFighters.Add(b); });
        Assert.Equal(new[] { "5/5", b.Name }, new[] { Label(A + "my_count"), Label(A + "fighters0/player_name") });
        string rank = Label(A + "fighters0/player_rank");
        Click(A + "fighters0/btn_fight");
        Assert.True(Shown("BianduiPanel(Clone)/ItemList"));
        // Clicks every head in the list, putting all heroes in the team.
        foreach (Transform t in GameObject.Find(R + "BianduiPanel(Clone)/ItemList").transform) Click("BianduiPanel(Clone)/ItemList/" + t.name);
        Click("BianduiPanel(Clone)/btn_ok");
        Assert.True(Scene.WaitFor(() => FightPanel.instance_ != null));
        // Steps up to 4000 frames of 0.05 seconds (200 seconds of game time) until settlement
        // shows; while the fight is stopped, the short sleep gives the server's reply time to
        // arrive.
        for (int i = 0; i < 4000 && GameObject.Find(R + "SettlementPanel(Clone)") == null; i++)
        {
            EngineHost.Frame(0.05f);
            if (FightPanel.instance_.stop_) System.Threading.Thread.Sleep(5);
        }
        Assert.Equal(1, FightPanel.instance_.fight_.whoWin_);
        Assert.True(Scene.WaitFor(() => GameObject.Find(R + "SettlementPanel(Clone)/Btn_Contine") != null));
        // One win: free tries go from 5 to 4, wins to 1, gems to 50 above Account.SeedBaoshi and
        // arena coins to 80; the client must show the same gems.
        Assert.Equal(new[] { 4u, 1u, Account.SeedBaoshi + 50, 80u }, new[] { a.JJCFree, a.JJCWin, a.Baoshi, a.JJCCoin });
        Assert.Equal(a.Baoshi, UtilManager.GetPlayerInfo().baoshi);
        Click("SettlementPanel(Clone)/Btn_Contine");
        Assert.True(Scene.WaitFor(() => Label(A + "my_count") == "4/5"));
        // Each my_rank sprite name without its first four characters gives one digit; joined in
        // order they must equal the rank b showed before the fight, so a now holds b's rank.
        Assert.Equal(rank, string.Concat(Enumerable.Range(0, rank.Length).Select(i => GameObject.Find(R + A + "my_rank" + i).GetComponent<UISprite>().spriteName.Substring(4))));

        // Logging in as b again shows the attack in b's record list, naming a.
        Open("arena_b");
        Click(A + "btn_record");
        Assert.True(Shown("ArenaRecordPanel(Clone)/itemList/ArenaRecordItem(Clone)"));
        Assert.Equal(a.Name, Label("ArenaRecordPanel(Clone)/itemList/ArenaRecordItem(Clone)/player_name"));
    }

    [Fact]
    public void RankTeamAndNewOpponents()
    {
        Account a = Open("arena_c");
        Click(A + "btn_rank");
        Assert.True(Shown("ArenaRankPanel(Clone)/ItemList/ArenaRankItem9"));
        Assert.Equal("number1", GameObject.Find(R + "ArenaRankPanel(Clone)/ItemList/ArenaRankItem0/player_rank").GetComponent<UISprite>().spriteName);
        Click("ArenaRankPanel(Clone)/btn_quit");

        Click(A + "btn_team");
        Assert.True(Shown("BianduiPanel(Clone)/HeroHeadItem0"));
        Click("BianduiPanel(Clone)/HeroHeadItem0");
        Click("BianduiPanel(Clone)/btn_ok");
        // The server team must end with two heroes, and slot teams2 in the arena must show no
        // level.
        Assert.True(Scene.WaitFor(() => a.Team.Count == 2 && GameObject.Find(R + A + "teams2/hero_lv") == null));

        Click(A + "btn_refresh");
        // The three names on screen must equal the server's new JJCFighters in the same order.
        Assert.True(Scene.WaitFor(() => a.JJCFighters.Select(f => f.Name).SequenceEqual(Enumerable.Range(0, 3).Select(i => Label(A + "fighters" + i + "/player_name")))));
    }

    [Fact]
    public void NoTriesNoGemsAndATakenNameAreRefused()
    {
        // arena_e logs in first so its name already exists when arena_d tries to take it.
        Scene.Login("arena_e");
        Scene.Login("arena_d");
        Click("MainPanel/btn_arena");
        Assert.True(Shown("InfoTips_ChangeName(Clone)/input_name"));
        Player.Run("type " + R + "InfoTips_ChangeName(Clone)/input_name arena_e");
        Expect("开通竞技场失败", "InfoTips_ChangeName(Clone)/btn_ok");
        Account d = Open("arena_d", x => { x.OpenJJC = true; x.JJCFree = 0; });
        Server(() => d.Baoshi = 0);
        Assert.Equal(new[] { "0/5", "购买次数" }, new[] { Label(A + "my_count"), Label(A + "btn_refresh_lab") });
        Expect("挑战次数已满，不可再挑战", A + "fighters0/btn_fight");
        Expect("购买竞技场次数失败", A + "btn_refresh");
        Server(() => d.Baoshi = 60);
        Expect("购买挑战次数成功", A + "btn_refresh");
        // One purchase takes 10 of the 60 gems and gives one try, on the server and in the
        // client's SelfInfo alike.
        Assert.Equal(new[] { 1u, 50u, 1u }, new[] { (uint)d.JJCFree, d.Baoshi, (uint)ArenaPanel.instance_.SelfInfo.freeCount });

        // JJCTime set to Account.Now puts the challenge on cooldown; reopening the arena switches
        // the refresh label to the reset-time text.
        Server(() => { d.JJCTime = Account.Now; d.Baoshi = 0; });
        Click(A + "btn_quit");
        Click("MainPanel/btn_arena");
        Assert.True(Scene.WaitFor(() => Label(A + "btn_refresh_lab") == "重置时间"));
        Expect("挑战还在冷却时间中，请稍后再试", A + "fighters0/btn_fight");
        Expect("重置竞技场冷却时间失败", A + "btn_refresh");
        Server(() => d.Baoshi = 50);
        Expect("重置冷却时间成功", A + "btn_refresh");
        // A cooldown reset takes all 50 gems and sets JJCTime back to 0.
        Assert.Equal(new[] { 0u, 0u }, new[] { d.JJCTime, d.Baoshi });
    }
}
