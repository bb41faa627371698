// Stand-in for the game's server (not the real server): an account kept in memory (no persistence), made on first
// login and seeded from the shipped tables through the client's DataManager. Partial: handler files may add fields.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class Account
{
    // 新账号的初始值（测试可改）
    public static ushort SeedLevel = 20;
    public static uint SeedGold = 100000, SeedBaoshi = 2000;
    public static uint[] SeedHeroes = { 1, 2, 4 };          // 初始英雄（MapPanel：第一个英雄是 1 号，3 号之后用灵魂石召唤）
    public const int SkillPointSeconds = 300, TiliSeconds = 360;   // 每点技能点 / 体力的恢复时间（PowerScript 每 360 秒一点）

    public uint Id;
    public string Accout, Password, Name = "";
    public uint Gold, Baoshi, IconId, GonghuiId, Exp, CreateTime, OfflineTime, Guide;
    public string GonghuiName = "";
    public ushort Level = 1;
    public byte SkillPoint, BuySkillPointCount, BaoshiToGoldCount, BuyTiliCount, Vip;
    public uint SkillPointAt, TiliAt;                       // 上一次恢复技能点 / 体力的时间
    // 背包：id -> 数量
    public SortedDictionary<uint, uint> Items = new SortedDictionary<uint, uint>();
    public SortedDictionary<uint, uint> Equips = new SortedDictionary<uint, uint>();
    public SortedDictionary<uint, uint> Suipians = new SortedDictionary<uint, uint>();
    public List<HeroInfo> Heroes = new List<HeroInfo>();
    public List<uint> Team = new List<uint>();              // 防守阵容（竞技场）：英雄 id
    public bool OpenJJC;
    public uint CurNormalGatePoint, CurHardGatePoint;
    public uint[] GrowTasks = new uint[16];                 // 成长任务位图：[0..7] 第 id-1 位 = 已完成，[8..15] = 已领奖（GrowTaskMgr）
    public List<Save2DBStr> EveryTasks = new List<Save2DBStr>();   // 每日任务，第 id-1 项：first 次数，second 状态 0/1 完成/2 已领（EveryTaskMgr）
    public byte Qiandao = 1;                                // 1 = 今天可签到
    public byte QingtongFree = 5;                           // 青铜免费抽剩余次数（每天 5 次）
    public uint QingtongFreeAt, GoldFreeAt;                 // 上一次免费抽的时间

    public static uint Now { get { return (uint)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

    public static Account Create(uint id, string accout, string password)
    {
        Account a = new Account { Id = id, Accout = accout, Password = password, Name = accout };
        a.CreateTime = a.OfflineTime = a.SkillPointAt = a.TiliAt = Now;
        a.Level = SeedLevel;
        a.Gold = SeedGold;
        a.Baoshi = SeedBaoshi;
        a.Tili = (uint)a.MaxTili;
        a.SkillPoint = (byte)UtilManager.MaxSkillPoint;
        for (int i = 0; i < GameServer.EveryTaskCount; i++) a.EveryTasks.Add(new Save2DBStr());
        foreach (CHeroInfo h in DataManager.GetHeroInfoList())
        {
            CSuipianInfo soul = DataManager.GetSuipianInfoByChangeID(h.id);
            if (Array.IndexOf(SeedHeroes, h.id) < 0) { a.Add(a.Suipians, soul.id, soul.count); continue; }   // 其余英雄：灵魂石够召唤
            a.AddHero(h.id);
            a.Team.Add(h.id);
            foreach (float e in h.jie[0]) a.Add(a.Equips, (uint)e, 1);          // 第一次进阶要的装备
            a.Add(a.Suipians, soul.id, 20);
        }
        if (a.Heroes.Count > 0) a.IconId = a.Heroes[0].heroId;
        foreach (CItemInfo i in DataManager.GetItemInfoList(ItemType.Exp)) a.Add(a.Items, i.id, 10);
        CSuipianInfo equipSp = DataManager.GetSuipianList().FirstOrDefault(s => s.type != (byte)SuipianType.Hero);
        if (equipSp != null) a.Add(a.Suipians, equipSp.id, equipSp.count);
        return a;
    }

    // 新英雄：1 级、初始星级、0 阶，第一个技能 1 级，其余未开
    public HeroInfo AddHero(uint heroId)
    {
        HeroInfo h = new HeroInfo { heroId = heroId, playerId = Id, level = 1, star = DataManager.GetHeroInfo(heroId).defaultStar };
        for (int j = 1; j <= 4; j++) h.skills.Add(new Save2DBStr { first = j, second = j == 1 ? 1 : 0 });
        Heroes.Add(h);
        return h;
    }

    public HeroInfo Hero(uint heroId) { return Heroes.FirstOrDefault(h => h.heroId == heroId); }

    public void Add(SortedDictionary<uint, uint> bag, uint id, uint count)
    {
        uint have;
        bag.TryGetValue(id, out have);
        bag[id] = have + count;
    }

    // 扣除；不够时不扣，返回 false
    public bool Take(SortedDictionary<uint, uint> bag, uint id, uint count)
    {
        uint have;
        if (!bag.TryGetValue(id, out have) || have < count) return false;
        if (have == count) bag.Remove(id); else bag[id] = have - count;
        return true;
    }

    public uint Count(SortedDictionary<uint, uint> bag, uint id)
    {
        uint have;
        bag.TryGetValue(id, out have);
        return have;
    }

    public int MaxTili { get { return (int)DataManager.GetPlayerExp(Level).third; } }

    // 按时间恢复技能点、体力（到上限为止）；返回到下一点的秒数（总是 > 0，客户端为 0 时会一直重发请求）
    public uint RegenSkillPoints() { return Regen(ref SkillPoint, ref SkillPointAt, SkillPointSeconds, UtilManager.MaxSkillPoint); }

    public uint RegenTili()
    {
        uint n = Now, steps = (n - TiliAt) / TiliSeconds;
        TiliAt += steps * TiliSeconds;
        if (Tili < MaxTili) Tili = (uint)Math.Min(MaxTili, Tili + steps);
        if (Tili >= MaxTili) TiliAt = n;
        return TiliSeconds - (n - TiliAt);
    }

    static uint Regen(ref byte value, ref uint at, int seconds, int max)
    {
        uint n = Now, steps = (n - at) / (uint)seconds;
        at += steps * (uint)seconds;
        if (value < max) value = (byte)Math.Min(max, value + steps);
        if (value >= max) at = n;
        return (uint)seconds - (n - at);
    }
}
