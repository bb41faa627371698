// Stand-in for the game's server (not the real server): writers for the records NetHandle reads and for the
// UtilManager string formats (single "a,b,", pair "a:b;", three "a:b,c;", four "a:b,c!d;"), shared by all handlers.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public partial class GameServer
{
    static string F(float f) { return f.ToString(CultureInfo.InvariantCulture); }

    public static string Single(IEnumerable<float> list)
    {
        StringBuilder sb = new StringBuilder();
        foreach (float f in list) sb.Append(F(f)).Append(',');
        return sb.ToString();
    }

    public static string Pair(IDictionary<uint, uint> bag)
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<uint, uint> kv in bag) sb.Append(kv.Key).Append(':').Append(kv.Value).Append(';');
        return sb.ToString();
    }

    public static string Pair(IEnumerable<Save2DBStr> list)
    {
        StringBuilder sb = new StringBuilder();
        foreach (Save2DBStr s in list) sb.Append(F(s.first)).Append(':').Append(F(s.second)).Append(';');
        return sb.ToString();
    }

    public static string Three(List<ThirdStr> list) { return UtilManager.ThreeStr(list); }

    public static string Four(IEnumerable<FourthStr> list)
    {
        StringBuilder sb = new StringBuilder();
        foreach (FourthStr s in list)
            sb.Append(F(s.first)).Append(':').Append(F(s.second)).Append(',').Append(F(s.third)).Append('!').Append(F(s.fourth)).Append(';');
        return sb.ToString();
    }

    // 英雄（GET_HERO_INFO 等）：heroId, playerId, level, star, jie, exp, equips(four), skills(pair)
    public static void WriteHero(BinaryStream r, HeroInfo h)
    {
        r.WriteUint(h.heroId);
        r.WriteUint(h.playerId);
        r.WriteUShort(h.level);
        r.WriteByte(h.star);
        r.WriteByte(h.jie);
        r.WriteUint(h.exp);
        r.WriteString(Four(h.equips));
        r.WriteString(Pair(h.skills));
    }

    // 竞技场列表里的英雄：heroId, level, star, jie, equips(four), skills(pair)
    public static void WriteHeroBrief(BinaryStream r, HeroInfo h)
    {
        r.WriteUint(h.heroId);
        r.WriteUShort(h.level);
        r.WriteByte(h.star);
        r.WriteByte(h.jie);
        r.WriteString(Four(h.equips));
        r.WriteString(Pair(h.skills));
    }

    // 关卡：point, star, state, saodang, type, buyCount, time
    public static void WritePoint(BinaryStream r, map_point p)
    {
        r.WriteUint(p.point);
        r.WriteByte(p.star);
        r.WriteByte(p.state);
        r.WriteUint(p.saodang);
        r.WriteByte(p.type);
        r.WriteUint(p.buyCount);
        r.WriteUint(p.time);
    }

    // 玩家（ENTER_GAME 在 ret、serverTime 之后的部分）
    public static void WritePlayer(BinaryStream r, Account a)
    {
        r.WriteUint(a.Id);
        r.WriteUint(a.Tili);
        r.WriteUint(a.Gold);
        r.WriteUint(a.Baoshi);
        r.WriteUint(a.IconId);
        r.WriteUint(a.GonghuiId);
        r.WriteUint(a.Exp);
        r.WriteUShort(a.Level);
        r.WriteString(a.Accout);
        r.WriteString(a.Name);
        r.WriteUint(a.CreateTime);
        r.WriteUint(a.OfflineTime);
        r.WriteByte(a.SkillPoint);
        r.WriteByte(a.BuySkillPointCount);
        r.WriteByte(a.BaoshiToGoldCount);
        r.WriteByte(a.BuyTiliCount);
        r.WriteByte(a.Vip);
        r.WriteUint(a.Guide);
        r.WriteString(Pair(a.Items));
        r.WriteString(Pair(a.Equips));
        r.WriteString(Pair(a.Suipians));
        r.WriteByte((byte)(a.OpenJJC ? 1 : 0));
        r.WriteUint(a.CurNormalGatePoint);
        r.WriteUint(a.CurHardGatePoint);
        r.WriteByte((byte)a.GrowTasks.Length);
        foreach (uint t in a.GrowTasks) r.WriteUint(t);
        r.WriteString(Pair(a.EveryTasks));
        r.WriteByte(a.Qiandao);
        if (a.GonghuiId != 0) r.WriteString(a.GonghuiName);
    }
}
