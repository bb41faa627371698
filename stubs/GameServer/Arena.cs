// Stand-in for the game's server (not the real server): the arena. One ladder holds every account that entered the
// game (ranked in the order first seen) after ten defenders made from the monster table (stronger ones first); each account has its
// tries, cooldown, arena coin, current opponents and the list of those who attacked it.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class Account
{
    /// <summary>
    /// Ladder() fills the shared ladder list on first use with ten generated defenders (levels 30
    /// down to 12, three monsters each, ids 6–8 for the first and 1–3 for the tenth), then appends
    /// any account not yet in it by Id; list position is the rank. NewFighters sorts the other
    /// entries by distance above the caller, with those below it after all of those above, takes
    /// ten, picks three at random and orders them by rank. OnJJCFight checks in order whether the
    /// arena is open, the target, the team, the tries left and the cooldown. It then spends a try,
    /// stamps the time and puts the attacker first in the target's list, which it cuts to ten. A
    /// win swaps places only with a higher-ranked target. It then gives the rewards and redraws the
    /// opponents.
    /// </summary>
    public const byte JJCTries = 5;
    public uint JJCWin, JJCTime, JJCCoin;                   // 胜场、上次挑战时间（冷却）、竞技币
    public byte JJCFree = JJCTries;                         // 剩余挑战次数
    public List<Account> JJCFighters = new List<Account>(); // 当前对手
    public List<KeyValuePair<Account, uint>> JJCEnemies = new List<KeyValuePair<Account, uint>>();   // 来挑战我的人、时间
}

public partial class GameServer
{
    public const ushort JJC_CLOSED = 1, JJC_NO_FIGHTER = 3, JJC_COOLING = 4, JJC_BAD_TEAM = 6;
    public const int JJCCooldown = 300, JJCFighterCount = 3, JJCNpcCount = 10, JJCTop = 10;
    public const uint JJCResetCost = 50, JJCCountCost = 10;    // ArenaPanel 的价格
    readonly List<Account> ladder = new List<Account>();      // 第 i 个 = 第 i+1 名

    // 排行榜：先放怪物做的守擂者，再按 id 补上进过游戏的账号
    List<Account> Ladder()
    {
        for (uint i = (uint)ladder.Count; i < JJCNpcCount; i++)
        {
            Account npc = new Account { Id = i + 1, Name = DataManager.GetChinaSuijiName(), Level = (ushort)(30 - 2 * i) };
            for (uint j = 0; j < 3; j++)
            {
                HeroInfo h = UtilManager.MakeMonster(5 - i * 5 / 9 + j + 1);   // 第一名 6、7、8 号怪，第十名 1、2、3 号
                h.playerId = npc.Id;
                npc.Heroes.Add(h);
                npc.Team.Add(h.heroId);
            }
            npc.IconId = npc.Heroes[0].heroId;
            ladder.Add(npc);
        }
        foreach (Account a in Accounts.Values.OrderBy(x => x.Id)) if (!ladder.Contains(a)) ladder.Add(a);
        return ladder;
    }

    uint Rank(Account a) { return (uint)Ladder().IndexOf(a) + 1; }

    // 换一批对手：名次在我前面最近的十名里随机挑，不够时用后面的
    void NewFighters(Account a)
    {
        List<Account> l = Ladder();
        int me = l.IndexOf(a);
        a.JJCFighters = l.Where(x => x != a).OrderBy(x => l.IndexOf(x) < me ? me - l.IndexOf(x) : l.IndexOf(x) + l.Count).Take(JJCNpcCount)
            .OrderBy(x => rnd.Next()).Take(JJCFighterCount).OrderBy(x => l.IndexOf(x)).ToList();
    }

    static IEnumerable<HeroInfo> TeamHeroes(Account a) { return a.Team.Select(a.Hero).Where(h => h != null); }

    static void WriteTeam(BinaryStream r, Account a)
    {
        r.WriteByte((byte)TeamHeroes(a).Count());
        foreach (HeroInfo h in TeamHeroes(a)) WriteHeroBrief(r, h);
    }

    void WriteFighter(BinaryStream r, Account f)
    {
        r.WriteUint(f.Id);
        r.WriteUint(f.IconId);
        r.WriteUint(Rank(f));
        r.WriteString(f.Name);
        r.WriteString(f.GonghuiName);
        r.WriteUint(f.JJCWin);
        r.WriteUShort(f.Level);
        WriteTeam(r, f);
    }

    // 自己的竞技场信息和对手列表（GETJJC、OPEN_JJC 共用）
    void SendJJCSelf(Session s, ushort msgId, Account a)
    {
        if (a.JJCFighters.Count == 0) NewFighters(a);
        BinaryStream r = Reply(msgId, 0);
        r.WriteUint(Rank(a));
        r.WriteUint(a.JJCWin);
        r.WriteUint(a.JJCTime);
        r.WriteByte(a.JJCFree);
        r.WriteUint(a.JJCCoin);
        r.WriteString(Single(a.Team.Select(t => (float)t)));
        r.WriteByte((byte)a.JJCFighters.Count);
        foreach (Account f in a.JJCFighters) WriteFighter(r, f);
        s.Send(r);
    }

    // 队伍只能是自己的英雄，1 到 5 个，不重复
    static List<uint> ReadTeam(Account a, BinaryStream req)
    {
        List<uint> team = new List<uint>();
        for (int n = req.ReadByte(); n > 0; n--) team.Add(req.ReadUInt32());
        bool ok = team.Count > 0 && team.Count <= UtilManager.MaxTeamCount && team.Distinct().Count() == team.Count && team.All(id => a.Hero(id) != null);
        return ok ? team : null;
    }

    // 开通竞技场：改名并设防守阵容
    [Msg(MSGTYPE_C2LOGIC.OPEN_JJC)]
    void OnOpenJJC(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        string name = req.ReadString();
        List<uint> team = ReadTeam(a, req);
        if (a.OpenJJC || name.Length == 0 || Accounts.Values.Any(x => x != a && x.Name == name) || team == null) { s.Send(Reply(MSGTYPE_LOGIC2C.OPEN_JJC, a.OpenJJC ? JJC_CLOSED : JJC_BAD_TEAM)); return; }
        a.OpenJJC = true;
        a.Name = name;
        a.Team = team;
        SendJJCSelf(s, MSGTYPE_LOGIC2C.OPEN_JJC, a);
    }

    [Msg(MSGTYPE_C2LOGIC.GETJJC)]
    void OnGetJJC(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        if (!a.OpenJJC) { s.Send(Reply(MSGTYPE_LOGIC2C.GETJJC, JJC_CLOSED)); return; }
        SendJJCSelf(s, MSGTYPE_LOGIC2C.GETJJC, a);
    }

    [Msg(MSGTYPE_C2LOGIC.CHANGEJJCTEAM)]
    void OnChangeJJCTeam(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        List<uint> team = ReadTeam(a, req);
        if (team != null) a.Team = team;
        s.Send(Reply(MSGTYPE_LOGIC2C.CHANGEJJCTEAM, team == null ? JJC_BAD_TEAM : (ushort)0));
    }

    // 换一批对手（回复没有 ret）
    [Msg(MSGTYPE_C2LOGIC.UPDATE_JJC)]
    void OnUpdateJJC(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        NewFighters(a);
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.UPDATE_JJC);
        r.WriteByte((byte)a.JJCFighters.Count);
        foreach (Account f in a.JJCFighters) WriteFighter(r, f);
        s.Send(r);
    }

    // 排行榜前十（回复没有 ret）
    [Msg(MSGTYPE_C2LOGIC.GETTOPJJC)]
    void OnGetTopJJC(Session s, BinaryStream req)
    {
        Acc(s);
        List<Account> top = Ladder().Take(JJCTop).ToList();
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.GETTOPJJC);
        r.WriteByte(0);
        r.WriteByte((byte)top.Count);
        foreach (Account f in top)
        {
            r.WriteUint(f.Id);
            r.WriteUint(f.IconId);
            r.WriteString(f.Name);
            r.WriteString(f.GonghuiName);
            r.WriteUint(Rank(f));
            r.WriteUint(f.JJCWin);
            r.WriteUShort(f.Level);
            WriteTeam(r, f);
        }
        s.Send(r);
    }

    // 战报：来挑战过我的人（可复仇），新的在前
    [Msg(MSGTYPE_C2LOGIC.GETJJCEMEMIES)]
    void OnGetJJCEnemies(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.GETJJCEMEMIES, 0);
        r.WriteByte((byte)a.JJCEnemies.Count);
        foreach (KeyValuePair<Account, uint> e in a.JJCEnemies)
        {
            Account f = e.Key;
            r.WriteUint(f.Id);
            r.WriteUint(f.IconId);
            r.WriteUint(Rank(f));
            r.WriteString(f.Name);
            r.WriteUint(Account.Now - e.Value);
            r.WriteUShort(f.Level);
            r.WriteString(Single(f.Team.Select(t => (float)t)));
            WriteTeam(r, f);
        }
        s.Send(r);
    }

    // 挑战结束：胜负由客户端的战斗算出。赢了与名次更高的对手换名次；奖励同 SettlementPanel
    // （胜 50 宝石 80 竞技币、出战英雄得 等级×1.1 经验，负 10 宝石 40 竞技币）
    [Msg(MSGTYPE_C2LOGIC.JJC_FIGHT)]
    void OnJJCFight(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        uint targetId = req.ReadUInt32();
        byte win = req.ReadByte();
        List<uint> team = ReadTeam(a, req);
        Account f = Ladder().FirstOrDefault(x => x.Id == targetId);
        ushort ret = !a.OpenJJC ? JJC_CLOSED : f == null || f == a ? JJC_NO_FIGHTER : team == null ? JJC_BAD_TEAM
            : a.JJCFree == 0 ? NO_COUNT : Account.Now - a.JJCTime < JJCCooldown ? JJC_COOLING : (ushort)0;
        if (ret != 0) { s.Send(Reply(MSGTYPE_LOGIC2C.JJC_FIGHT, ret)); return; }
        a.JJCFree--;
        a.JJCTime = Account.Now;
        f.JJCEnemies.Insert(0, new KeyValuePair<Account, uint>(a, a.JJCTime));
        if (f.JJCEnemies.Count > JJCTop) f.JJCEnemies.RemoveAt(JJCTop);
        if (win == 1)
        {
            int me = ladder.IndexOf(a), other = ladder.IndexOf(f);
            if (other < me) { ladder[me] = f; ladder[other] = a; }
            a.JJCWin++;
            a.Baoshi += 50;
            a.JJCCoin += 80;
            uint add = (uint)Math.Ceiling(a.Level * 1.1f);
            foreach (HeroInfo h in team.Select(a.Hero))
            {
                h.exp += add;
                for (Save2DBStr need = DataManager.GetHeroExp(h.level); h.exp >= need.second && (h.level < 15 || h.level < a.Level); need = DataManager.GetHeroExp(h.level))
                {
                    h.exp -= (uint)need.second;
                    h.level++;
                }
            }
        }
        else
        {
            a.Baoshi += 10;
            a.JJCCoin += 40;
        }
        NewFighters(a);
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.JJC_FIGHT, 0);
        r.WriteByte(win);
        s.Send(r);
        EveryTaskDone(s, a, 10, 1);
    }

    [Msg(MSGTYPE_C2LOGIC.RESET_COOLDOWN)]
    void OnResetCooldown(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        ushort ret = !a.OpenJJC ? JJC_CLOSED : !Pay(a, (int)PlayeInfoType.Baoshi, JJCResetCost) ? NO_MONEY : (ushort)0;
        if (ret == 0) a.JJCTime = 0;
        s.Send(Reply(MSGTYPE_LOGIC2C.RESET_COOLDOWN, ret));
    }

    [Msg(MSGTYPE_C2LOGIC.BUY_PLAY_COUNT)]
    void OnBuyPlayCount(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        ushort ret = !a.OpenJJC ? JJC_CLOSED : a.JJCFree == byte.MaxValue ? NO_COUNT : !Pay(a, (int)PlayeInfoType.Baoshi, JJCCountCost) ? NO_MONEY : (ushort)0;
        if (ret == 0) a.JJCFree++;
        s.Send(Reply(MSGTYPE_LOGIC2C.BUY_PLAY_COUNT, ret));
    }
}
