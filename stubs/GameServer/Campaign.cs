// Stand-in for the game's server (not the real server): the campaign — map points and their progress, entering and
// leaving a fight (drops rolled from the point's table at entry, given with stamina cost, exp and gold on a win),
// sweeps, buying elite tries. Costs and gains as the client's MapInfoPanel / SettlementPanel count them.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class Account
{
    /// <summary>
    /// MapPoint creates a point's progress on first use and refills its elite count when the day
    /// number (Now / 86400) changes. ENTER_FIGHT passes CanFight and a team check, then stores the
    /// point, the team and the drops rolled at entry on the account. EXIT_FIGHT accepts only that
    /// stored point and clears it, so a second exit fails. On a win it updates the stars, costs
    /// stamina, gives gold of half the total monster hp divided by chap × 4 (800 hp, chap 2 gives
    /// 50), and adds the stored drops, hero exp and progress. A sweep divides per monster before
    /// summing, so rounding can differ. A sweep needs state 2, at most ten runs, and scrolls for
    /// every run, or else one gem per run. It turns map exp × 5 into potions, largest first: 1300
    /// with 1000 and 100 potions gives one and three.
    /// </summary>
    public readonly Dictionary<uint, map_point> MapPoints = new Dictionary<uint, map_point>();   // 关卡 id -> 进度
    public uint FightPoint;                                 // ENTER_FIGHT 后正在打的关卡
    public List<uint> FightTeam = new List<uint>();
    public List<Save2DBStr> FightDrops = new List<Save2DBStr>();
}

public partial class GameServer
{
    public const ushort MAP_NO_POINT = 1, MAP_LOCKED = 2, MAP_NO_TILI = 3, MAP_NO_COUNT = 4, MAP_BAD_TEAM = 5,
        MAP_NO_STAR = 6, MAP_NO_BAOSHI = 7;
    public const uint MapUnlimited = 60000, BuyMapCountBaoshi = 50;
    public static Random MapRandom = new Random();

    static CMapInfo MapOf(uint point) { return DataManager.GetMapInfo(DataManager.GetMapPoint(point).map); }

    // 关卡进度：没打过为 0 星、state 0；精英次数按天恢复（time = 天数）
    static map_point MapPoint(Account a, uint id)
    {
        CMapInfo m = MapOf(id);
        uint day = Account.Now / 86400;
        map_point p;
        if (!a.MapPoints.TryGetValue(id, out p)) a.MapPoints[id] = p = new map_point { point = id, type = m.type, saodang = m.saodang, time = day };
        if (p.time != day) { p.time = day; p.saodang = m.saodang; p.buyCount = 0; }
        return p;
    }

    static void WritePoints(BinaryStream r, List<map_point> list)
    {
        r.WriteUShort((ushort)list.Count);
        foreach (map_point p in list) WritePoint(r, p);
    }

    // 能否打（扫荡 n 次）：关卡开放、等级、体力、精英次数
    static ushort CanFight(Account a, uint id, uint n)
    {
        if (id < 1 || id > DataManager.GetAllMapPointCount() || n < 1) return MAP_NO_POINT;
        CMapPoint cp = DataManager.GetMapPoint(id);
        CMapInfo m = MapOf(id);
        uint firstHard = (uint)DataManager.GetMapPointCount(MapPanel.MAP_NORMAL) + 1;
        uint open = cp.type == 0 ? a.CurNormalGatePoint + 1 : Math.Max(a.CurHardGatePoint + 1, firstHard);
        if (a.Level < m.level || id > open || id > firstHard && cp.type == 1 && MapPoint(a, DataManager.GetSameNormalMap(id)).state == 0) return MAP_LOCKED;
        a.RegenTili();
        if (a.Tili < m.cost * n) return MAP_NO_TILI;
        if (m.saodang != MapUnlimited && MapPoint(a, id).saodang < n) return MAP_NO_COUNT;
        return 0;
    }

    // 按关卡掉落表（类型:id,几率%）掷一次
    static List<Save2DBStr> RollDrops(uint id)
    {
        List<Save2DBStr> list = new List<Save2DBStr>();
        foreach (ThirdStr t in DataManager.GetMapPoint(id).high)
            if (MapRandom.Next(100) < t.third) list.Add(new Save2DBStr { first = t.first, second = t.second });
        return list;
    }

    static void AddGoods(Account a, List<Save2DBStr> goods)
    {
        foreach (Save2DBStr g in goods)
        {
            if (g.first == (float)ShopType.Suipian) a.Add(a.Suipians, (uint)g.second, 1);
            else if (g.first == (float)ShopType.Equip) a.Add(a.Equips, (uint)g.second, 1);
            else if (g.first == (float)ShopType.Item) a.Add(a.Items, (uint)g.second, 1);
        }
    }

    // 体力、战队经验（升级加体力，同 PlayerManager.AddPlayerExp、LevelUpPanel）、金币
    static void MapCost(Account a, CMapInfo m, uint n, uint gold)
    {
        a.RegenTili();
        a.Tili -= Math.Min(a.Tili, m.cost * n);
        a.AddPlayerExp(m.cost * n);
        a.Gold += gold;
    }

    [Msg(MSGTYPE_C2LOGIC.GET_MAP)]
    void OnGetMap(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        List<map_point> list = new List<map_point>();
        for (int i = 0; i < 2; i++)
        {
            uint map = req.ReadUInt32();
            if (map >= 1 && map <= DataManager.GetAllMapInfoCount())
                foreach (float p in DataManager.GetMapInfo(map).point) list.Add(MapPoint(a, (uint)p));
        }
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.GET_MAP, (ushort)(list.Count == 0 ? MAP_NO_POINT : 0));
        if (list.Count > 0) WritePoints(r, list);
        s.Send(r);
    }

    [Msg(MSGTYPE_C2LOGIC.GET_MAP_UINTS)]
    void OnGetMapUints(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        List<map_point> list = new List<map_point>();
        for (int n = req.ReadUInt16(); n > 0; n--)
        {
            uint id = req.ReadUInt32();
            if (id >= 1 && id <= DataManager.GetAllMapPointCount()) list.Add(MapPoint(a, id));
        }
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.GET_MAP_UINTS);
        WritePoints(r, list);
        s.Send(r);
    }

    // 进入关卡：阵容（自己的英雄，不重复）、关卡类型 1、关卡 id；回复本场掉落
    [Msg(MSGTYPE_C2LOGIC.ENTER_FIGHT)]
    void OnEnterFight(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        List<uint> team = new List<uint>();
        for (int n = req.ReadUInt16(); n > 0; n--) team.Add(req.ReadUInt32());
        byte type = req.ReadByte();
        uint id = req.ReadUInt32();
        ushort ret = type != FightType.S_FUBEN ? MAP_NO_POINT : CanFight(a, id, 1);
        if (ret == 0 && (team.Count == 0 || team.Count > UtilManager.MaxTeamCount || team.Distinct().Count() != team.Count || team.Any(h => a.Hero(h) == null)))
            ret = MAP_BAD_TEAM;
        if (ret != 0)
        {
            s.Send(Reply(MSGTYPE_LOGIC2C.ENTER_FIGHT, ret));
            return;
        }
        a.FightPoint = id;
        a.FightTeam = team;
        a.FightDrops = RollDrops(id);
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.ENTER_FIGHT, 0);
        r.WriteString(Pair(a.FightDrops));
        s.Send(r);
    }

    // 离开关卡：赢了记星、扣体力、加战队经验、金币、掉落、英雄经验（同 SettlementPanel）
    [Msg(MSGTYPE_C2LOGIC.EXIT_FIGHT)]
    void OnExitFight(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        req.ReadUInt16();
        uint id = req.ReadUInt32();
        byte win = req.ReadByte(), star = Math.Min(req.ReadByte(), (byte)3);
        if (id == 0 || id != a.FightPoint)
        {
            s.Send(Reply(MSGTYPE_LOGIC2C.EXIT_FIGHT, MAP_NO_POINT));
            return;
        }
        a.FightPoint = 0;
        if (win == 1)
        {
            CMapPoint cp = DataManager.GetMapPoint(id);
            CMapInfo m = MapOf(id);
            map_point p = MapPoint(a, id);
            if (star == 3) p.state = 2; else if (p.state == 0) p.state = 1;
            p.star = Math.Max(p.star, Math.Max(star, (byte)1));
            if (m.saodang != MapUnlimited && p.saodang > 0) p.saodang--;
            uint hp = 0;
            foreach (float mon in cp.monster1.Concat(cp.monster2).Concat(cp.monster3)) hp += DataManager.GetMonster((uint)mon).hp;
            MapCost(a, m, 1, hp / 2 / (m.chap * 4));
            AddGoods(a, a.FightDrops);
            foreach (uint h in a.FightTeam) HeroFightExp(a, a.Hero(h), m.exp);
            if (cp.type == 0) a.CurNormalGatePoint = Math.Max(a.CurNormalGatePoint, id);
            else a.CurHardGatePoint = Math.Max(a.CurHardGatePoint, id);
            EveryTaskDone(s, a, 1, 1);                          // 每日任务 1 普通关卡 / 2 精英关卡
            if (cp.type == 1) EveryTaskDone(s, a, 2, 1);
        }
        a.FightDrops = new List<Save2DBStr>();
        s.Send(Reply(MSGTYPE_LOGIC2C.EXIT_FIGHT, 0));
        CheckGrowTasks(s, a);
    }

    // 英雄经验：15 级以下或低于战队等级时可升级（同 SettlementPanel.CreateHero）
    static void HeroFightExp(Account a, HeroInfo h, uint add)
    {
        const int MaxLevel = 80;
        Save2DBStr need = DataManager.GetHeroExp(h.level);
        if (h.level == a.Level && a.Level > 15 && (a.Level == MaxLevel || h.exp >= need.second))
        {
            h.exp = (uint)need.second;
            return;
        }
        for (h.exp += add; h.exp >= need.second; need = DataManager.GetHeroExp(h.level))
        {
            if (h.level >= 15 && h.level >= a.Level) break;
            h.level++;
            h.exp -= (uint)need.second;
        }
    }

    // 扫荡 n 次：三星关卡，扫荡卷够则用卷、否则每次 1 宝石；回复每次的掉落
    [Msg(MSGTYPE_C2LOGIC.MAP_SAODANG)]
    void OnMapSaodang(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        uint id = req.ReadUInt32(), n = req.ReadUInt32();
        ushort ret = n > 10 ? MAP_NO_POINT : CanFight(a, id, n);
        if (ret == 0 && MapPoint(a, id).state != 2) ret = MAP_NO_STAR;
        CItemInfo scroll = DataManager.GetItems().FirstOrDefault(i => i.name == "扫荡卷");
        bool byScroll = scroll != null && a.Count(a.Items, scroll.id) >= n;
        if (ret == 0 && !byScroll && a.Baoshi < n) ret = MAP_NO_BAOSHI;
        if (ret != 0)
        {
            s.Send(Reply(MSGTYPE_LOGIC2C.MAP_SAODANG, ret));
            return;
        }
        if (byScroll) a.Take(a.Items, scroll.id, n); else a.Baoshi -= n;
        CMapPoint cp = DataManager.GetMapPoint(id);
        CMapInfo m = MapOf(id);
        map_point p = MapPoint(a, id);
        if (m.saodang != MapUnlimited) p.saodang -= n;
        uint gold = 0;
        foreach (float mon in cp.monster1.Concat(cp.monster2).Concat(cp.monster3)) gold += DataManager.GetMonster((uint)mon).hp / 2 / (m.chap * 4);
        MapCost(a, m, n, gold * n);
        List<Save2DBStr> drops = new List<Save2DBStr>();
        for (uint i = 0; i < n; i++) drops.AddRange(RollDrops(id));
        AddGoods(a, drops);
        // 额外经验药水：地图经验×5，从大到小换成药水（同 MapSaoDangPanel.getExtraExpItemList）
        int exp = (int)m.exp * 5;
        List<CItemInfo> potions = DataManager.GetItemInfoList(ItemType.Exp).OrderByDescending(i => i.addValue).ToList();
        foreach (CItemInfo i in potions)
            if (exp >= i.addValue)
            {
                a.Add(a.Items, i.id, (uint)(exp / (int)i.addValue));
                exp %= (int)i.addValue;
            }
        EveryTaskDone(s, a, 1, (int)n);
        if (cp.type == 1) EveryTaskDone(s, a, 2, (int)n);
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.MAP_SAODANG, 0);
        r.WriteString(Pair(drops));
        s.Send(r);
        CheckGrowTasks(s, a);
    }

    // 买精英关卡次数：50 宝石，次数回满
    [Msg(MSGTYPE_C2LOGIC.BUY_MAP_COUNT)]
    void OnBuyMapCount(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        uint id = req.ReadUInt32();
        ushort ret = id < 1 || id > DataManager.GetAllMapPointCount() || MapOf(id).saodang == MapUnlimited ? MAP_NO_POINT
            : a.Baoshi < BuyMapCountBaoshi ? MAP_NO_BAOSHI : (ushort)0;
        if (ret == 0)
        {
            map_point p = MapPoint(a, id);
            a.Baoshi -= BuyMapCountBaoshi;
            p.saodang = MapOf(id).saodang;
            p.buyCount++;
        }
        s.Send(Reply(MSGTYPE_LOGIC2C.BUY_MAP_COUNT, ret));
    }
}
