// Stand-in for the game's server (not the real server): heroes — putting on equipment, exp potions, advancing (jinjie),
// star up (jinhua), skill levels and skill points, enchanting (fumo); rules and costs as the client's panels and tables.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class GameServer
{
    public const int FumoGoldPerExp = 184;                                    // 附魔：每点附魔经验的金币（FumoPanel）
    public const uint ExpItemTask = 8, FumoTask = 4, SkillTask = 3, JinjieTask = 9;
    public const byte FumoStoneType = 3;                                      // 道具类型：附魔材料

    // 穿装备：该位置该阶要的装备，背包里有，英雄等级够
    [Msg(MSGTYPE_C2LOGIC.EQUIP_TO_HERO)]
    void OnEquipToHero(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        uint equipId = req.ReadUInt32();
        HeroInfo h = a.Hero(req.ReadUInt32());
        byte pos = req.ReadByte();
        List<float> slots = h == null ? null : DataManager.GetHeroInfo(h.heroId).jie[h.jie];
        ushort ret = h == null || a.Count(a.Equips, equipId) == 0 ? BAG_LACK
            : pos >= slots.Count || slots[pos] != equipId || h.equips.Any(e => e.fourth == pos)
              || DataManager.GetEquipInfo(equipId).useLevel > h.level ? BAG_CANT : (ushort)0;
        if (ret == 0)
        {
            a.Take(a.Equips, equipId, 1);
            h.equips.Add(new FourthStr { first = equipId, fourth = pos });
        }
        s.Send(Reply(MSGTYPE_LOGIC2C.EQUIP_TO_HERO, ret));
    }

    // 经验药水：经验按 SelectHeroPanel.HeroMaxUseExp 封顶，等级按 HeroItem.setHeroExpItem 提升（15 级后不超过战队等级）
    [Msg(MSGTYPE_C2LOGIC.USE_EXP_ITEM)]
    void OnUseExpItem(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        HeroInfo h = a.Hero(req.ReadUInt32());
        uint itemId = req.ReadUInt32(), n = req.ReadUInt32();
        CItemInfo item = a.Count(a.Items, itemId) > 0 ? DataManager.GetItemInfo(itemId) : null;
        ushort ret = h == null || item == null || item.type != (byte)ItemType.Exp || n == 0 || a.Count(a.Items, itemId) < n ? BAG_LACK : (ushort)0;
        for (uint i = 0; ret == 0 && i < n; i++)
        {
            if (h.level >= UtilManager.MaxHeroLV || h.level >= 15 && h.level >= a.Level && h.exp >= DataManager.GetHeroExp(h.level).second)
            {
                ret = BAG_CANT;
                break;
            }
            a.Take(a.Items, itemId, 1);
            h.exp += (uint)new SelectHeroPanel().HeroMaxUseExp(h, item.addValue, a.Level);
            for (Save2DBStr need; (float)h.exp / (need = DataManager.GetHeroExp(h.level)).second >= 1.005f && (h.level < a.Level || h.level < 15); h.level++)
                h.exp -= (uint)need.second;
        }
        s.Send(Reply(MSGTYPE_LOGIC2C.USE_EXP_ITEM, ret));
        if (ret == 0) EveryTaskDone(s, a, ExpItemTask, 1);
    }

    // 进阶：六件装备穿齐；装备清空，附魔经验折成附魔材料退回，阶 +1，到 1/3/6 阶开第 2/3/4 个技能
    [Msg(MSGTYPE_C2LOGIC.HERO_JINJIE)]
    void OnHeroJinjie(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        HeroInfo h = a.Hero(req.ReadUInt32());
        ushort ret = h == null ? BAG_LACK : h.jie >= 9 || h.equips.Select(e => e.fourth).Distinct().Count() != 6 ? BAG_CANT : (ushort)0;
        if (ret != 0)
        {
            s.Send(Reply(MSGTYPE_LOGIC2C.HERO_JINJIE, ret));
            return;
        }
        uint exp = 0;
        foreach (FourthStr e in h.equips)
        {
            byte pz = DataManager.GetEquipInfo((uint)e.first).pingzhi;
            for (ushort lv = 0; lv < e.second; lv++) exp += DataManager.GetFumoInfo(pz, lv).exp;
            exp += (uint)e.third;
        }
        h.equips.Clear();
        h.jie++;
        for (int i = 1; i < 4; i++)
            if (h.jie >= new[] { 0, 1, 3, 6 }[i] && h.skills[i].second == 0) h.skills[i].second = 1;
        CItemInfo stone = DataManager.GetItemInfoList((ItemType)FumoStoneType).FirstOrDefault();
        Dictionary<uint, uint> back = new Dictionary<uint, uint>();
        if (stone != null && exp / stone.addValue > 0) back[stone.id] = exp / stone.addValue;
        foreach (KeyValuePair<uint, uint> kv in back) a.Add(a.Items, kv.Key, kv.Value);
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.HERO_JINJIE, 0);
        r.WriteUShort((ushort)back.Count);
        if (back.Count > 0) r.WriteString(Pair(back));
        s.Send(r);
        EveryTaskDone(s, a, JinjieTask, 1);
        CheckGrowTasks(s, a);
    }

    // 进化：灵魂石和金币按 hero_star 当前星级一行
    [Msg(MSGTYPE_C2LOGIC.HERO_JINHUA)]
    void OnHeroJinhua(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        HeroInfo h = a.Hero(req.ReadUInt32());
        CHeroStar cost = h == null || h.star >= DataManager.GetStarLevel() ? null : DataManager.GetStarCost(h.star);
        CSuipianInfo soul = h == null ? null : DataManager.GetSuipianInfoByChangeID(h.heroId);
        ushort ret = h == null ? BAG_LACK : cost == null ? BAG_CANT
            : soul == null || a.Count(a.Suipians, soul.id) < cost.count ? BAG_LACK
            : a.Gold < cost.cost ? BAG_NO_GOLD : (ushort)0;
        if (ret == 0)
        {
            a.Take(a.Suipians, soul.id, cost.count);
            a.Gold -= cost.cost;
            h.star++;
        }
        s.Send(Reply(MSGTYPE_LOGIC2C.HERO_JINHUA, ret));
    }

    // 技能升级：技能已开、未到英雄等级给的上限、战队 2 级起，扣 1 技能点和 skill_cost 的金币
    [Msg(MSGTYPE_C2LOGIC.HERO_UPSKILL)]
    void OnUpSkill(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        HeroInfo h = a.Hero(req.ReadUInt32());
        int slot = req.ReadByte(), lv = h == null || slot < 1 || slot > 4 ? 0 : (int)h.skills[slot - 1].second;
        CSkillCost c = lv == 0 ? null : DataManager.GetSkillCost((byte)lv);
        uint gold = c == null ? 0 : new[] { c.skill1, c.skill2, c.skill3, c.skill4 }[slot - 1];
        bool capped = c != null && (slot <= 2 ? h.level <= lv : slot == 3 ? h.level <= 22 || lv >= h.level - 20 : h.level <= 42 || lv >= h.level - 40);
        a.RegenSkillPoints();
        ushort ret = h == null ? BAG_LACK : c == null || capped || a.Level < 2 ? BAG_CANT
            : a.SkillPoint == 0 ? BAG_LACK : a.Gold < gold ? BAG_NO_GOLD : (ushort)0;
        if (ret == 0)
        {
            h.skills[slot - 1].second++;
            a.Gold -= gold;
            a.SkillPoint--;
        }
        s.Send(Reply(MSGTYPE_LOGIC2C.HERO_UPSKILL, ret));
        if (ret == 0) EveryTaskDone(s, a, SkillTask, 1);
    }

    // 买技能点：技能点用完时，按今天第几次购买付宝石，得 MaxSkillPoint 点
    [Msg(MSGTYPE_C2LOGIC.BUY_SKILLPOINT)]
    void OnBuySkillPoint(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        a.RegenSkillPoints();
        CSkillPoint p = DataManager.GetSkillPoint(a.BuySkillPointCount);
        ushort ret = p == null || a.SkillPoint > 0 ? BAG_CANT : a.Baoshi < p.cost ? BAG_NO_BAOSHI : (ushort)0;
        if (ret == 0)
        {
            a.Baoshi -= p.cost;
            a.BuySkillPointCount++;
            a.SkillPoint += (byte)UtilManager.MaxSkillPoint;
        }
        s.Send(Reply(MSGTYPE_LOGIC2C.BUY_SKILLPOINT, ret));
    }

    // 附魔：方式 1 用材料（附魔经验 × 184 金币），方式 2 付宝石直接到顶级（剩余各级经验 × 0.5）
    [Msg(MSGTYPE_C2LOGIC.HERO_FUMO)]
    void OnHeroFumo(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        HeroInfo h = a.Hero(req.ReadUInt32());
        uint equipId = req.ReadUInt32();
        byte pos = req.ReadByte();
        ushort mode = req.ReadUInt16();
        List<ThirdStr> mats = new List<ThirdStr>();
        if (mode == 1) UtilManager.UnThreeStr(req.ReadString(), mats);
        FourthStr e = h == null ? null : h.equips.Find(x => x.first == equipId && x.fourth == pos);
        byte pz = e == null ? (byte)0 : DataManager.GetEquipInfo(equipId).pingzhi;
        int max = DataManager.GetFumoMaxLV(pz), lv = e == null ? 0 : (int)e.second;
        uint exp = 0, gold = 0, baoshi = 0;
        ushort ret = h == null ? BAG_LACK : e == null || pz == 0 || lv >= max || mode == 1 && mats.Count == 0 || mode != 1 && mode != 2 ? BAG_CANT : (ushort)0;
        foreach (ThirdStr m in mats)
        {
            uint id = (uint)m.second, n = (uint)m.third;
            ShopType t = (ShopType)m.first;
            SortedDictionary<uint, uint> bag = t == ShopType.Equip ? a.Equips : t == ShopType.Suipian ? a.Suipians : t == ShopType.Item ? a.Items : null;
            int used = mats.Where(x => x.first == m.first && x.second == m.second).Sum(x => (int)x.third);
            if (bag == null || n == 0 || a.Count(bag, id) < used) { ret = ret == 0 ? BAG_LACK : ret; continue; }
            if (t == ShopType.Item && DataManager.GetItemInfo(id).type != FumoStoneType || t == ShopType.Suipian && DataManager.GetSuipianInfo(id).type == (byte)SuipianType.Hero)
                ret = ret == 0 ? BAG_CANT : ret;
            else exp += n * (t == ShopType.Equip ? DataManager.GetEquipInfo(id).exp : t == ShopType.Suipian ? DataManager.GetSuipianInfo(id).exp : DataManager.GetItemInfo(id).addValue);
        }
        if (mode == 1) gold = exp * FumoGoldPerExp;
        else for (int l = lv; ret == 0 && l < max; l++) baoshi += DataManager.GetFumoInfo(pz, (ushort)l).exp;
        baoshi = (uint)(baoshi * 0.5f);
        if (ret == 0) ret = a.Gold < gold ? BAG_NO_GOLD : a.Baoshi < baoshi ? BAG_NO_BAOSHI : (ushort)0;
        if (ret != 0)
        {
            s.Send(Reply(MSGTYPE_LOGIC2C.HERO_FUMO, ret));
            return;
        }
        a.Gold -= gold;
        a.Baoshi -= baoshi;
        foreach (ThirdStr m in mats)
            a.Take((ShopType)m.first == ShopType.Equip ? a.Equips : (ShopType)m.first == ShopType.Suipian ? a.Suipians : a.Items, (uint)m.second, (uint)m.third);
        if (mode == 2) { lv = max; exp = DataManager.GetFumoInfo(pz, (ushort)max).exp; }
        else
        {
            exp += (uint)e.third;
            for (uint need; lv < max && exp >= (need = DataManager.GetFumoInfo(pz, (ushort)lv).exp); )
                if (lv + 1 >= max) { exp = need; lv = max; } else { exp -= need; lv++; }
        }
        e.second = lv;
        e.third = exp;
        s.Send(Reply(MSGTYPE_LOGIC2C.HERO_FUMO, 0));
        if (mode == 1 && lv == max) EveryTaskDone(s, a, FumoTask, 1);
    }
}
