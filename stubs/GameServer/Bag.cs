// Stand-in for the game's server (not the real server): the bag — selling items, equipment and fragments for their
// sellValue, combining equipment from its sources and fragments into equipment or heroes (costs from the tables).
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    /// <summary>
    /// Each handler checks the request before it changes the account and replies with one result
    /// code; Row turns an out-of-range table lookup into null, and the daily combine tasks are
    /// counted only after a combine that succeeded.
    /// </summary>
    public const ushort BAG_LACK = 1, BAG_NO_GOLD = 2, BAG_NO_BAOSHI = 3, BAG_CANT = 4;   // 东西不够或没有，金币不足，宝石不足，规则不允许
    public const uint EquipHechengTask = 11, SuipianHechengTask = 12;                      // 日常任务：装备合成、碎片合成

    // 表里的一行；id 不在表里为 null
    static T Row<T>(Func<T> get) where T : class
    {
        try { return get(); } catch (ArgumentOutOfRangeException) { return null; }
    }

    // 出售道具：n 项 {id, 数量}（背包一次一项，商店出售废品多项），全部拥有才卖
    [Msg(MSGTYPE_C2LOGIC.SELL_ITEM)]
    void OnSellItem(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        SortedDictionary<uint, uint> sell = new SortedDictionary<uint, uint>();
        for (int n = req.ReadUInt16(); n > 0; n--) a.Add(sell, req.ReadUInt32(), req.ReadUInt32());
        bool ok = sell.Count > 0 && sell.All(kv => kv.Value > 0 && a.Count(a.Items, kv.Key) >= kv.Value);
        if (ok)
            foreach (KeyValuePair<uint, uint> kv in sell)
            {
                a.Take(a.Items, kv.Key, kv.Value);
                a.Gold += DataManager.GetItemInfo(kv.Key).sellValue * kv.Value;
            }
        s.Send(Reply(MSGTYPE_LOGIC2C.SELL_ITEM, ok ? (ushort)0 : BAG_LACK));
    }

    [Msg(MSGTYPE_C2LOGIC.SELL_EQUIP)]
    void OnSellEquip(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        uint id = req.ReadUInt32(), n = req.ReadUInt32();
        bool ok = n > 0 && a.Take(a.Equips, id, n);
        if (ok) a.Gold += DataManager.GetEquipInfo(id).sellValue * n;
        s.Send(Reply(MSGTYPE_LOGIC2C.SELL_EQUIP, ok ? (ushort)0 : BAG_LACK));
    }

    [Msg(MSGTYPE_C2LOGIC.SELL_SUIPIAN)]
    void OnSellSuipian(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        uint id = req.ReadUInt32(), n = req.ReadUInt32();
        bool ok = n > 0 && a.Take(a.Suipians, id, n);
        if (ok) a.Gold += DataManager.GetSuipianInfo(id).sellValue * n;
        s.Send(Reply(MSGTYPE_LOGIC2C.SELL_SUIPIAN, ok ? (ushort)0 : BAG_LACK));
    }

    // 装备合成：按 sourceIds 扣材料装备，扣 hechengValue 金币
    [Msg(MSGTYPE_C2LOGIC.HECHENG_EQUIP)]
    void OnHechengEquip(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        CEquipInfo e = Row(() => DataManager.GetEquipInfo(req.ReadUInt32()));
        ushort ret = e == null || e.sourceIds.Count == 0 ? BAG_CANT
            : e.sourceIds.Any(x => a.Count(a.Equips, (uint)x.first) < x.second) ? BAG_LACK
            : a.Gold < e.hechengValue ? BAG_NO_GOLD : (ushort)0;
        if (ret == 0)
        {
            foreach (Save2DBStr x in e.sourceIds) a.Take(a.Equips, (uint)x.first, (uint)x.second);
            a.Gold -= e.hechengValue;
            a.Add(a.Equips, e.id, 1);
        }
        s.Send(Reply(MSGTYPE_LOGIC2C.HECHENG_EQUIP, ret));
        if (ret == 0) EveryTaskDone(s, a, EquipHechengTask, 1);
    }

    // 碎片合成：灵魂石召唤英雄（金币 = 初始星级的进化金币），装备碎片 / 卷轴合成装备（金币 = 装备的 hechengValue）
    [Msg(MSGTYPE_C2LOGIC.HECHENG_SUIPIAN)]
    void OnHechengSuipian(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        uint id = req.ReadUInt32();
        CSuipianInfo sp = a.Count(a.Suipians, id) > 0 ? DataManager.GetSuipianInfo(id) : null;
        bool hero = sp != null && sp.type == (byte)SuipianType.Hero;
        uint gold = sp == null ? 0 : hero ? (uint)UtilManager.GetHechengSPGold(sp) : DataManager.GetEquipInfo(sp.changeId).hechengValue;
        ushort ret = sp == null || a.Count(a.Suipians, id) < sp.count ? BAG_LACK
            : hero && a.Hero(sp.changeId) != null ? BAG_CANT
            : a.Gold < gold ? BAG_NO_GOLD : (ushort)0;
        if (ret == 0)
        {
            a.Take(a.Suipians, id, sp.count);
            a.Gold -= gold;
            if (hero) a.AddHero(sp.changeId); else a.Add(a.Equips, sp.changeId, 1);
        }
        s.Send(Reply(MSGTYPE_LOGIC2C.HECHENG_SUIPIAN, ret));
        if (ret != 0) return;
        EveryTaskDone(s, a, SuipianHechengTask, 1);
        if (hero) CheckGrowTasks(s, a);
    }
}
