// Stand-in for the game's server (not the real server): shops (info, refresh, buy), tavern draws and the currencies
// (gems to gold, buying stamina, skill points to stamina), with costs and goods from the shipped tables.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class Account
{
    public Dictionary<uint, List<Save2DBStr>> Shops = new Dictionary<uint, List<Save2DBStr>>();   // 商店 id -> (商品 id, 是否已买)
    public Dictionary<uint, long> ShopSlots = new Dictionary<uint, long>();                      // 商店上次按时刷新的时段
}

public partial class GameServer
{
    public const ushort SHOP_BOUGHT = 12, SHOP_NO_MONEY = 13, SHOP_NO_ITEM = 14, CHOUKA_NO_MONEY = 5, NO_MONEY = 1, NO_COUNT = 2;
    public const int ChangeMoney = 20, ChangeGold = 25000, BuyTili = 120, RefreshCost = 50;      // CoinScript、PowerScript、ShopPanel 的数
    static readonly Random rnd = new Random();

    // 付款：PlayeInfoType 金币 / 宝石 / 竞技币；不够时不扣，返回 false
    static bool Pay(Account a, int type, uint value)
    {
        if (type == (int)PlayeInfoType.Gold) { if (a.Gold < value) return false; a.Gold -= value; }
        else if (type == (int)PlayeInfoType.Baoshi) { if (a.Baoshi < value) return false; a.Baoshi -= value; }
        else if (type == (int)PlayeInfoType.JJC) { if (a.JJCCoin < value) return false; a.JJCCoin -= value; }
        else return false;
        return true;
    }

    // 本时段：刷新时刻表里不晚于现在的最后一个（今天没有则昨天最后一个），以小时计
    static long ShopSlot(CShopInfo info)
    {
        DateTime n = DateTime.Now;
        long day = n.Date.Ticks / TimeSpan.TicksPerDay;
        float h = info.times.LastOrDefault(t => t <= n.Hour, -1);
        return h < 0 ? (day - 1) * 24 + (long)info.times.Last() : day * 24 + (long)h;
    }

    // 换一批货：竞技场商店卖竞技币的商品，其他商店卖其余的，随机取 maxCount 个
    static List<Save2DBStr> NewShopItems(uint shopId)
    {
        List<CShopItem> all = new List<CShopItem>();
        try { for (uint i = 1; ; i++) all.Add(DataManager.GetShopItem(i)); }
        catch (ArgumentOutOfRangeException) { }
        return all.Where(i => (i.valueType == (byte)PlayeInfoType.JJC) == (shopId == ShopPanel.SHOP_ARENA)).OrderBy(i => rnd.Next())
            .Take(DataManager.GetShopInfo(shopId).maxCount).Select(i => new Save2DBStr { first = i.id }).ToList();
    }

    // 账号在某商店的货架，到了刷新时刻就换一批；没有这个商店为 null
    static List<Save2DBStr> Shop(Account a, uint shopId)
    {
        CShopInfo info;
        try { info = DataManager.GetShopInfo(shopId); }
        catch (ArgumentOutOfRangeException) { return null; }
        long slot = ShopSlot(info), had;
        if (!a.ShopSlots.TryGetValue(shopId, out had) || had != slot)
        {
            a.Shops[shopId] = NewShopItems(shopId);
            a.ShopSlots[shopId] = slot;
        }
        return a.Shops[shopId];
    }

    [Msg(MSGTYPE_C2LOGIC.GET_SHOP_INFO)]
    void OnGetShopInfo(Session s, BinaryStream req)
    {
        uint shopId = req.ReadUInt32();
        List<Save2DBStr> items = Shop(Acc(s), shopId);
        if (items == null) { s.Send(Reply(MSGTYPE_LOGIC2C.GET_SHOP_INFO, SHOP_NO_ITEM)); return; }
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.GET_SHOP_INFO, 0);
        r.WriteUint(shopId);
        r.WriteString(Pair(items));
        s.Send(r);
    }

    // 手动刷新：竞技场商店 50 竞技币，其他 50 宝石
    [Msg(MSGTYPE_C2LOGIC.UPDATE_SHOP)]
    void OnUpdateShop(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        uint shopId = req.ReadUInt32();
        if (Shop(a, shopId) == null) { s.Send(Reply(MSGTYPE_LOGIC2C.UPDATE_SHOP, SHOP_NO_ITEM)); return; }
        if (!Pay(a, shopId == ShopPanel.SHOP_ARENA ? (int)PlayeInfoType.JJC : (int)PlayeInfoType.Baoshi, RefreshCost))
        {
            s.Send(Reply(MSGTYPE_LOGIC2C.UPDATE_SHOP, SHOP_NO_MONEY));
            return;
        }
        List<Save2DBStr> items = a.Shops[shopId] = NewShopItems(shopId);
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.UPDATE_SHOP, 0);
        r.WriteUShort((ushort)items.Count);
        foreach (Save2DBStr i in items) r.WriteUint((uint)i.first);
        s.Send(r);
    }

    [Msg(MSGTYPE_C2LOGIC.BUY_SHOP_ITEM)]
    void OnBuyShopItem(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        uint shopId = req.ReadUInt32(), itemId = req.ReadUInt32();
        List<Save2DBStr> items = Shop(a, shopId);
        Save2DBStr have = items == null ? null : items.FirstOrDefault(i => i.first == itemId);
        ushort ret = have == null ? SHOP_NO_ITEM : have.second != (float)ShopBuyFlag.NOBUY ? SHOP_BOUGHT : (ushort)0;
        CShopItem item = ret == 0 ? DataManager.GetShopItem(itemId) : null;
        if (ret == 0 && !Pay(a, item.valueType, item.value)) ret = SHOP_NO_MONEY;
        if (ret == 0)
        {
            a.Give((ShopType)item.type, item.targetId, item.count);
            have.second = 1;
        }
        s.Send(Reply(MSGTYPE_LOGIC2C.BUY_SHOP_ITEM, ret));
        if (ret == 0) EveryTaskDone(s, a, 13, 1);
    }

    // 抽卡：单抽从卡池各表按权重抽一件（卡池只有必出表时从必出表抽），十连先从必出表抽一件；
    // 已有的英雄换成它的灵魂石。青铜单抽每天 5 次、隔 10 分钟免费，黄金单抽隔 2 天免费
    [Msg(MSGTYPE_C2LOGIC.CHOUKA)]
    void OnChouka(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        byte type = req.ReadByte(), times = req.ReadByte();
        if (type > (byte)ChoukaType.Linghui || (times != 1 && times != 10)) { s.Send(Reply(MSGTYPE_LOGIC2C.CHOUKA, NO_COUNT)); return; }
        CChoukaInfo c = DataManager.GetChouka(type);
        uint now = Account.Now;
        bool free = times == 1 && (type == (byte)ChoukaType.Qingtong ? a.QingtongFree > 0 && now - a.QingtongFreeAt >= 600
            : type == (byte)ChoukaType.Gold && now - a.GoldFreeAt >= 172800);
        if (free && type == (byte)ChoukaType.Qingtong) { a.QingtongFree--; a.QingtongFreeAt = now; }
        else if (free) a.GoldFreeAt = now;
        else if (!Pay(a, c.costType, times == 1 ? c.cost1 : c.cost10)) { s.Send(Reply(MSGTYPE_LOGIC2C.CHOUKA, CHOUKA_NO_MONEY)); return; }

        var pool = new List<(ShopType type, ThirdStr t)>();
        foreach (var l in new[] { (ShopType.Hero, c.hero), (ShopType.Item, c.item), (ShopType.Equip, c.equip), (ShopType.Suipian, c.suipian) })
            pool.AddRange(l.Item2.Select(t => (l.Item1, t)));
        List<(ShopType type, ThirdStr t)> must = c.mustOut.Select(t => (ShopType.Suipian, t)).ToList();
        if (pool.Count == 0) pool = must;
        List<ThirdStr> goods = new List<ThirdStr>();
        for (int i = 0; i < times; i++)
        {
            var list = i == 0 && times == 10 ? must : pool;
            double n = rnd.NextDouble() * list.Sum(x => x.t.third);
            var p = list.First(x => (n -= x.t.third) < 0 || x == list.Last());
            ThirdStr g = new ThirdStr { first = (float)p.type, second = p.t.first, third = p.t.second };
            if (p.type == ShopType.Hero && a.Hero((uint)g.second) != null)
            {
                CSuipianInfo soul = DataManager.GetSuipianInfoByChangeID((uint)g.second);
                g = new ThirdStr { first = (float)ShopType.Suipian, second = soul.id, third = soul.count };
            }
            a.Give((ShopType)(int)g.first, (uint)g.second, (uint)g.third);
            goods.Add(g);
        }
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.CHOUKA, 0);
        r.WriteString(Three(goods));
        s.Send(r);
        EveryTaskDone(s, a, 6, times);
        CheckGrowTasks(s, a);
    }

    // 点金手：20 宝石换 25000 金币
    [Msg(MSGTYPE_C2LOGIC.BAOSHITOGOLD)]
    void OnBaoshiToGold(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        ushort ret = a.BaoshiToGoldCount == byte.MaxValue ? NO_COUNT : !Pay(a, (int)PlayeInfoType.Baoshi, ChangeMoney) ? NO_MONEY : (ushort)0;
        if (ret == 0)
        {
            a.Gold += ChangeGold;
            a.BaoshiToGoldCount++;
        }
        s.Send(Reply(MSGTYPE_LOGIC2C.BAOSHITOGOLD, ret));
        if (ret == 0) EveryTaskDone(s, a, 5, 1);
    }

    // 买体力：第 n 次的宝石价见 add_tili，每次 120 体力
    [Msg(MSGTYPE_C2LOGIC.BUYTILI)]
    void OnBuyTili(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        Save2DBStr cost = DataManager.GetTiliCost(a.BuyTiliCount);
        ushort ret = cost == null ? NO_COUNT : !Pay(a, (int)PlayeInfoType.Baoshi, (uint)cost.second) ? NO_MONEY : (ushort)0;
        if (ret == 0)
        {
            a.RegenTili();
            a.Tili += BuyTili;
            a.BuyTiliCount++;
        }
        s.Send(Reply(MSGTYPE_LOGIC2C.BUYTILI, ret));
        if (ret == 0) EveryTaskDone(s, a, 7, 1);
    }

    // 1 技能点换 1 体力
    [Msg(MSGTYPE_C2LOGIC.SKILLTOTILI)]
    void OnSkillToTili(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        a.RegenSkillPoints();
        if (a.SkillPoint == 0) { s.Send(Reply(MSGTYPE_LOGIC2C.SKILLTOTILI, NO_COUNT)); return; }
        a.RegenTili();
        a.SkillPoint--;
        a.Tili++;
        s.Send(Reply(MSGTYPE_LOGIC2C.SKILLTOTILI, 0));
    }
}
