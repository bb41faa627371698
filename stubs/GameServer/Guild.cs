// Stand-in for the game's server (not the real server): guilds (create, list, join, applications, positions, info,
// notice, leave, kick), hired heroes and the guardian beasts, kept in memory. A guild gains exp from the stamina its
// members spend (gonghui_exp gives the level thresholds and member caps).
using System;
using System.Collections.Generic;
using System.Linq;

public class Guild
{
    public static ushort SeedLevel = 1;                     // 新公会的等级（测试可改）
    public uint Id, Icon, Exp, BossId, CreateTime;
    public ushort Level = SeedLevel, NeedLevel = 10;
    public byte JoinCondition = (byte)PartyJoinCondition.Check, ShouhuType = (byte)ChengzhangType.Liliang, ShouhuCount;
    public string Name, Tips = "";
    public List<Account> Members = new List<Account>(), Joins = new List<Account>();
    public List<Hire> Hires = new List<Hire>();

    public uint MaxMembers { get { return DataManager.GetPartyExp(Level).count; } }

    public void AddExp(uint exp)
    {
        Exp += exp;
        for (uint need; Exp >= (need = DataManager.GetPartyExp(Level).exp); Level++)
        {
            try { DataManager.GetPartyExp((ushort)(Level + 1)); }
            catch (ArgumentOutOfRangeException) { Exp = need; return; }
            Exp -= need;
        }
    }
}

// 派出的佣兵：主人的英雄
public class Hire
{
    public Account Owner;
    public HeroInfo Hero;
    public uint JoinTime, Count;

    // 佣金：被雇次数 × 价格 / 2 + 每 3 分钟的收入（同 MyHireItem）
    public uint Fee
    {
        get
        {
            CHireCost c = DataManager.GetHireCost(Hero.level);
            return Count * c.price / 2 + (Account.Now - JoinTime) / 60 / 3 * c.time;
        }
    }
}

public partial class Account
{
    public Guild Guild;
    public byte Position, ShouhuType = (byte)ChengzhangType.Liliang, ShouhuLevel = 1, ShouhuJie = 1;
    public uint ShouhuExp;
    uint tili;
    // 体力：成员消耗的体力加到公会经验
    public uint Tili
    {
        get { return tili; }
        set { if (value < tili && Guild != null) Guild.AddExp(tili - value); tili = value; }
    }
}

public partial class GameServer
{
    public const uint CreatePartyLevel = 10, CreatePartyBaoshi = 1000, ChangeShouhuBaoshi = 200;
    public readonly List<Guild> Guilds = new List<Guild>();
    uint nextGuildId = 1;
    static readonly Random guildRnd = new Random();

    static ushort R(PartyReturn r) { return (ushort)r; }
    static bool Admin(Account a) { return a.Guild != null && a.Position != 0 && a.Position <= (byte)PartyPosition.Second; }
    Account Player(uint id) { return Accounts.Values.FirstOrDefault(x => x.Id == id); }
    Guild FindGuild(uint id) { return Guilds.Find(g => g.Id == id); }

    void Enter(Guild g, Account a, PartyPosition pos)
    {
        foreach (Guild o in Guilds) o.Joins.Remove(a);
        g.Members.Add(a);
        a.Guild = g;
        a.GonghuiId = g.Id;
        a.GonghuiName = g.Name;
        a.Position = (byte)pos;
    }

    // 离开公会：派出的佣兵归队（佣金照付）
    void Quit(Account a)
    {
        Guild g = a.Guild;
        foreach (Hire h in g.Hires.FindAll(h => h.Owner == a)) RemoveHire(h);
        g.Members.Remove(a);
        a.Guild = null;
        a.GonghuiId = 0;
        a.GonghuiName = "";
        a.Position = 0;
    }

    void RemoveHire(Hire h)
    {
        h.Owner.Gold += h.Fee;
        h.Owner.Guild.Hires.Remove(h);
    }

    [Msg(MSGTYPE_C2LOGIC.CREATE_PARTY)]
    void OnCreateParty(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        uint icon = req.ReadUInt32();
        string name = req.ReadString();
        ushort ret = 0;
        if (a.Guild != null) ret = R(PartyReturn.HAD_PARTY);
        else if (a.Level < CreatePartyLevel || a.Baoshi < CreatePartyBaoshi) ret = R(PartyReturn.NO_CONDITION);
        else if (name.Trim().Length == 0 || Guilds.Exists(g => g.Name == name)) ret = R(PartyReturn.CANT_JOIN);
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.CREATE_PARTY, ret);
        if (ret == 0)
        {
            a.Baoshi -= CreatePartyBaoshi;
            Guild g = new Guild { Id = nextGuildId++, Icon = icon, Name = name, BossId = a.Id, CreateTime = Account.Now };
            Guilds.Add(g);
            Enter(g, a, PartyPosition.Boss);
            r.WriteUint(g.Id);
        }
        s.Send(r);
    }

    [Msg(MSGTYPE_C2LOGIC.GET_PARTIES)]
    void OnGetParties(Session s, BinaryStream req)
    {
        Acc(s);
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.GET_PARTIES);
        r.WriteUint((uint)Guilds.Count);
        foreach (Guild g in Guilds)
        {
            r.WriteUint(g.Id);
            r.WriteUint(g.Icon);
            r.WriteUint((uint)g.Members.Count);
            r.WriteUShort(g.NeedLevel);
            r.WriteString(g.Name);
            r.WriteString(g.Tips);
        }
        s.Send(r);
    }

    [Msg(MSGTYPE_C2LOGIC.GET_PARTY_INFO)]
    void OnGetPartyInfo(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        Guild g = a.Guild;
        if (g == null) throw new InvalidOperationException("not in a guild");
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.GET_PARTY_INFO);
        r.WriteUint(g.Id);
        r.WriteUShort(g.Level);
        r.WriteUint(g.Exp);
        r.WriteUint(g.Icon);
        r.WriteByte(g.JoinCondition);
        r.WriteUShort(g.NeedLevel);
        r.WriteUint(g.BossId);
        r.WriteUint(g.CreateTime);
        r.WriteByte(g.ShouhuType);
        r.WriteByte(g.ShouhuCount);
        r.WriteString(g.Name);
        r.WriteString(g.Tips);
        r.WriteUint((uint)g.Members.Count);
        foreach (Account m in g.Members)
        {
            r.WriteUint(m.Id);
            r.WriteByte(m.Position);
            r.WriteUint(m.IconId);
            r.WriteString(m.Name);
            r.WriteUShort(m.Level);
            r.WriteByte(m.ShouhuLevel);
            r.WriteByte(m.ShouhuJie);
        }
        if (Admin(a))
        {
            r.WriteUint((uint)g.Joins.Count);
            foreach (Account j in g.Joins)
            {
                r.WriteUint(j.Id);
                r.WriteUShort(j.Level);
                r.WriteUint(j.IconId);
                r.WriteString(j.Name);
                r.WriteByte(j.ShouhuLevel);
                r.WriteByte(j.ShouhuJie);
            }
        }
        s.Send(r);
    }

    // 加入：任何人可加入则直接加入（回公会 id），需验证则进申请名单（回 0）
    [Msg(MSGTYPE_C2LOGIC.JOIN_PARTY)]
    void OnJoinParty(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        Guild g = FindGuild(req.ReadUInt32());
        ushort ret = 0;
        if (a.Guild != null) ret = R(PartyReturn.HAD_PARTY);
        else if (g == null || g.JoinCondition == (byte)PartyJoinCondition.Cant || a.Level < g.NeedLevel) ret = R(PartyReturn.CANT_JOIN);
        else if (g.Members.Count >= g.MaxMembers) ret = R(PartyReturn.MEMBER_MORE);
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.JOIN_PARTY, ret);
        if (ret == 0)
        {
            if (g.JoinCondition == (byte)PartyJoinCondition.Every) Enter(g, a, PartyPosition.Common);
            else if (!g.Joins.Contains(a)) g.Joins.Add(a);
            r.WriteUint(a.GonghuiId);
        }
        s.Send(r);
    }

    [Msg(MSGTYPE_C2LOGIC.CLEAR_JOIN_LIST)]
    void OnClearJoinList(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        if (Admin(a)) a.Guild.Joins.Clear();
        s.Send(Reply(MSGTYPE_LOGIC2C.CLEAR_JOIN_LIST, Admin(a) ? (ushort)0 : R(PartyReturn.NO_CONDITION)));
    }

    [Msg(MSGTYPE_C2LOGIC.AGREE_JOIN)]
    [Msg(MSGTYPE_C2LOGIC.REMOVE_JOINER)]
    void OnJoiner(Session s, BinaryStream req)
    {
        Account a = Acc(s), j = Player(req.ReadUInt32());
        bool agree = req.msgID == MSGTYPE_C2LOGIC.AGREE_JOIN;
        ushort ret = 0;
        if (!Admin(a)) ret = R(PartyReturn.NO_CONDITION);
        else if (j == null || !a.Guild.Joins.Contains(j)) ret = R(PartyReturn.CANT_JOIN);
        else if (agree && j.Guild != null) ret = R(PartyReturn.HAD_PARTY);
        else if (agree && a.Guild.Members.Count >= a.Guild.MaxMembers) ret = R(PartyReturn.MEMBER_MORE);
        if (ret == 0 && agree) Enter(a.Guild, j, PartyPosition.Common);
        else if (ret == 0 || ret == R(PartyReturn.HAD_PARTY)) a.Guild.Joins.Remove(j);
        s.Send(Reply(agree ? MSGTYPE_LOGIC2C.AGREE_JOIN : MSGTYPE_LOGIC2C.REMOVE_JOINER, ret));
    }

    // 任免副会长：只有会长；副会长只能有一个
    [Msg(MSGTYPE_C2LOGIC.SET_POSITION)]
    void OnSetPosition(Session s, BinaryStream req)
    {
        Account a = Acc(s), m = Player(req.ReadUInt32());
        byte pos = req.ReadByte();
        ushort ret = 0;
        if (a.Guild == null || a.Position != (byte)PartyPosition.Boss) ret = R(PartyReturn.NO_CONDITION);
        else if (m == null || m.Guild != a.Guild) ret = R(PartyReturn.MEMBER_NOT_EXIST);
        else if (m == a || (pos != (byte)PartyPosition.Second && pos != (byte)PartyPosition.Common)
            || (pos == (byte)PartyPosition.Second && a.Guild.Members.Exists(x => x != m && x.Position == pos))) ret = R(PartyReturn.CANT_JOIN);
        if (ret == 0) m.Position = pos;
        s.Send(Reply(MSGTYPE_LOGIC2C.SET_POSITION, ret));
    }

    [Msg(MSGTYPE_C2LOGIC.SET_INFO)]
    void OnSetInfo(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        byte cond = req.ReadByte();
        uint icon = req.ReadUInt32();
        ushort needLevel = req.ReadUInt16();
        ushort ret = !Admin(a) ? R(PartyReturn.NO_CONDITION) : cond > (byte)PartyJoinCondition.Cant ? R(PartyReturn.CANT_JOIN) : (ushort)0;
        if (ret == 0)
        {
            a.Guild.JoinCondition = cond;
            a.Guild.Icon = icon;
            a.Guild.NeedLevel = needLevel;
        }
        s.Send(Reply(MSGTYPE_LOGIC2C.SET_INFO, ret));
    }

    [Msg(MSGTYPE_C2LOGIC.SET_TIPS)]
    void OnSetTips(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        string tips = req.ReadString();
        if (Admin(a)) a.Guild.Tips = tips;
        s.Send(Reply(MSGTYPE_LOGIC2C.SET_TIPS, Admin(a) ? (ushort)0 : R(PartyReturn.NO_CONDITION)));
    }

    // 踢人：会长踢副会长和成员，副会长踢成员；被踢的人在线则收到 BE_OUT_PARTY
    [Msg(MSGTYPE_C2LOGIC.OUT_MEMBER)]
    void OnOutMember(Session s, BinaryStream req)
    {
        Account a = Acc(s), m = Player(req.ReadUInt32());
        ushort ret = 0;
        if (!Admin(a)) ret = R(PartyReturn.NO_CONDITION);
        else if (m == null || m.Guild != a.Guild) ret = R(PartyReturn.MEMBER_NOT_EXIST);
        else if (m.Position <= a.Position) ret = R(PartyReturn.NO_CONDITION);
        s.Send(Reply(MSGTYPE_LOGIC2C.OUT_MEMBER, ret));
        if (ret != 0) return;
        Quit(m);
        Session o = Online(m);
        if (o != null) o.Send(Reply(MSGTYPE_LOGIC2C.BE_OUT_PARTY));
    }

    [Msg(MSGTYPE_C2LOGIC.LEAVE_PARTY)]
    void OnLeaveParty(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        ushort ret = a.Guild == null ? R(PartyReturn.MEMBER_NOT_EXIST) : a.Position == (byte)PartyPosition.Boss ? R(PartyReturn.BOSS_CANT_LEAVE) : (ushort)0;
        if (ret == 0) Quit(a);
        s.Send(Reply(MSGTYPE_LOGIC2C.LEAVE_PARTY, ret));
    }

    // 佣兵营：公会里所有派出的英雄
    [Msg(MSGTYPE_C2LOGIC.GET_HIRER)]
    void OnGetHirer(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.GET_HIRER, a.Guild == null ? R(PartyReturn.MEMBER_NOT_EXIST) : (ushort)0);
        if (a.Guild != null)
        {
            r.WriteUint((uint)a.Guild.Hires.Count);
            foreach (Hire h in a.Guild.Hires)
            {
                r.WriteUint(h.Hero.heroId);
                r.WriteUint(h.Hero.playerId);
                r.WriteUShort(h.Hero.level);
                r.WriteByte(h.Hero.star);
                r.WriteByte(h.Hero.jie);
                r.WriteString(Four(h.Hero.equips));
                r.WriteString(Pair(h.Hero.skills));
                r.WriteUint(h.JoinTime);
                r.WriteString(h.Owner.Name);
                r.WriteUint(h.Count);
                r.WriteUShort(h.Owner.Level);
                r.WriteUint(h.Owner.IconId);
            }
        }
        s.Send(r);
    }

    // 派出佣兵：最多 2 个，VIP 3 个（同 HirePanel）
    [Msg(MSGTYPE_C2LOGIC.JOIN_HIRER)]
    void OnJoinHirer(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        HeroInfo h = a.Hero(req.ReadUInt32());
        ushort ret = 0;
        if (a.Guild == null) ret = R(PartyReturn.MEMBER_NOT_EXIST);
        else if (h == null) ret = R(PartyReturn.CANT_JOIN);
        else if (a.Guild.Hires.Exists(x => x.Hero == h)) ret = R(PartyReturn.HIRER_HAD_EXIST);
        else if (a.Guild.Hires.Count(x => x.Owner == a) >= (a.Vip > 0 ? 3 : 2)) ret = R(PartyReturn.HIRER_MORE);
        if (ret == 0) a.Guild.Hires.Add(new Hire { Owner = a, Hero = h, JoinTime = Account.Now });
        s.Send(Reply(MSGTYPE_LOGIC2C.JOIN_HIRER, ret));
    }

    [Msg(MSGTYPE_C2LOGIC.REMOVE_HIRER)]
    void OnRemoveHirer(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        uint heroId = req.ReadUInt32();
        Hire h = a.Guild == null ? null : a.Guild.Hires.Find(x => x.Owner == a && x.Hero.heroId == heroId);
        if (h != null) RemoveHire(h);
        s.Send(Reply(MSGTYPE_LOGIC2C.REMOVE_HIRER, h == null ? R(PartyReturn.MEMBER_NOT_EXIST) : (ushort)0));
    }

    [Msg(MSGTYPE_C2LOGIC.GET_SHOUHU)]
    void OnGetShouhu(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.GET_SHOUHU);
        r.WriteByte(a.ShouhuType);
        r.WriteByte(a.ShouhuLevel);
        r.WriteByte(a.ShouhuJie);
        r.WriteUint(a.ShouhuExp);
        s.Send(r);
    }

    // 培养守护兽：金币或宝石（守护兽表的价格和经验），一成机会暴击 ×2；满经验升阶，10 阶后升级
    [Msg(MSGTYPE_C2LOGIC.UP_SHOUHU)]
    void OnUpShouhu(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        byte flag = req.ReadByte();
        CShouhushou c = DataManager.GetShouhu(a.ShouhuType, a.ShouhuLevel, a.ShouhuJie);
        bool gold = flag == (byte)PlayeInfoType.Gold;
        if ((a.ShouhuLevel == 10 && a.ShouhuJie == 10) || (!gold && flag != (byte)PlayeInfoType.Baoshi)
            || (gold ? a.Gold < c.goldValue : a.Baoshi < c.baoshiValue))
        {
            s.Send(Reply(MSGTYPE_LOGIC2C.UP_SHOUHU, R(PartyReturn.NO_CONDITION)));
            return;
        }
        if (gold) a.Gold -= c.goldValue; else a.Baoshi -= c.baoshiValue;
        byte mul = (byte)(guildRnd.Next(10) == 0 ? 2 : 1);
        uint exp = (gold ? c.goldExp : c.baoshiExp) * mul;
        a.ShouhuExp += exp;
        while (a.ShouhuExp >= c.totalExp && !(a.ShouhuLevel == 10 && a.ShouhuJie == 10))
        {
            a.ShouhuExp -= c.totalExp;
            if (a.ShouhuJie == 10) { a.ShouhuLevel++; a.ShouhuJie = 1; } else a.ShouhuJie++;
            c = DataManager.GetShouhu(a.ShouhuType, a.ShouhuLevel, a.ShouhuJie);
        }
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.UP_SHOUHU, 0);
        r.WriteUint(exp);
        r.WriteByte(mul);
        s.Send(r);
        EveryTaskDone(s, a, 14, 1);                       // 日常：培养守护兽
    }

    static bool ShouhuType(byte t) { return t >= (byte)ChengzhangType.Liliang && t <= (byte)ChengzhangType.Zhili; }

    // 改自己守护兽的类型（客户端没有发送者；请求同公会守护兽：u8 类型）
    [Msg(MSGTYPE_C2LOGIC.CHANGE_SELF_SHOUHU)]
    void OnChangeSelfShouhu(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        byte t = req.ReadByte();
        if (ShouhuType(t)) a.ShouhuType = t;
        s.Send(Reply(MSGTYPE_LOGIC2C.CHANGE_SELF_SHOUHU, ShouhuType(t) ? (ushort)0 : R(PartyReturn.CANT_JOIN)));
    }

    // 改公会守护兽类型：会长、副会长；第一次免费，之后 200 宝石；自己的守护兽随之改类型（同 GuardianPanel）
    [Msg(MSGTYPE_C2LOGIC.CHANGE_PARTY_SHOUHU)]
    void OnChangePartyShouhu(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        byte t = req.ReadByte();
        uint cost = a.Guild != null && a.Guild.ShouhuCount > 0 ? ChangeShouhuBaoshi : 0;
        ushort ret = !Admin(a) ? R(PartyReturn.NO_CONDITION) : !ShouhuType(t) || a.Baoshi < cost ? R(PartyReturn.CANT_JOIN) : (ushort)0;
        if (ret == 0)
        {
            a.Baoshi -= cost;
            a.Guild.ShouhuType = a.ShouhuType = t;
            a.Guild.ShouhuCount = 1;
        }
        s.Send(Reply(MSGTYPE_LOGIC2C.CHANGE_PARTY_SHOUHU, ret));
    }
}
