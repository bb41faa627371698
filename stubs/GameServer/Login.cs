// Stand-in for the game's server (not the real server): login, heartbeats, enter game and what the client asks
// right after entering (heroes, skill points, stamina, free draws, the first guide step).
using System;
using System.Collections.Generic;

public partial class GameServer
{
    public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();   // 账号名 -> 账号
    readonly Dictionary<string, Account> loginKeys = new Dictionary<string, Account>();
    uint nextId = 10001;

    public const ushort LOGIN_OK = 10, LOGIN_FAIL = 1;

    // 进入游戏后的请求：会话必须已有账号
    static Account Acc(Session s)
    {
        if (s.Account == null) throw new InvalidOperationException("request before ENTER_GAME");
        return s.Account;
    }

    // 登录：账号首次登录即创建，之后校验密码；回复游戏服地址（本服务）和登录 key
    [Msg(MSGTYPE_C2LOGIN.PLAYER_LOGIN)]
    void OnLogin(Session s, BinaryStream req)
    {
        string name = req.ReadString(), password = req.ReadString();
        req.ReadUInt32();                                   // 区号
        Account a;
        if (!Accounts.TryGetValue(name, out a))
        {
            a = Account.Create(nextId++, name, password);
            Accounts[name] = a;
            Log("new account " + name + " id " + a.Id);
        }
        else if (a.Password != password)
        {
            s.Send(Reply(MSGTYPE_LOGIN2C.PLAYER_LOGIN_RET, LOGIN_FAIL));
            return;
        }
        string key = Guid.NewGuid().ToString("N");
        loginKeys[key] = a;
        BinaryStream r = Reply(MSGTYPE_LOGIN2C.PLAYER_LOGIN_RET, LOGIN_OK);
        r.WriteString("127.0.0.1");
        r.WriteUShort((ushort)Port);
        r.WriteString(key);
        s.Send(r);
    }

    [Msg(MSGTYPE_C2LOGIN.HEARTBEAT)]
    [Msg(MSGTYPE_C2LOGIC.HEARTBEAT)]
    void OnHeartbeat(Session s, BinaryStream req)
    {
    }

    [Msg(MSGTYPE_C2LOGIC.ENTER_GAME)]
    void OnEnterGame(Session s, BinaryStream req)
    {
        string key = req.ReadString();
        Account a;
        if (!loginKeys.TryGetValue(key, out a))
        {
            s.Send(Reply(MSGTYPE_LOGIC2C.ENTER_GAME, 1));
            return;
        }
        loginKeys.Remove(key);
        s.Account = a;
        a.RegenTili();
        a.RegenSkillPoints();
        a.RefreshTasks();
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.ENTER_GAME, 0);
        r.WriteUint(Account.Now);
        WritePlayer(r, a);
        s.Send(r);
    }

    [Msg(MSGTYPE_C2LOGIC.GET_HERO_INFO)]
    void OnGetHeroInfo(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.GET_HERO_INFO, 0);
        r.WriteUShort((ushort)a.Heroes.Count);
        foreach (HeroInfo h in a.Heroes) WriteHero(r, h);
        s.Send(r);
    }

    [Msg(MSGTYPE_C2LOGIC.GET_SKILLPOINT)]
    void OnGetSkillPoint(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.GET_SKILLPOINT, 0);
        r.WriteUint(a.RegenSkillPoints());
        r.WriteByte(a.BuySkillPointCount);
        r.WriteByte(a.SkillPoint);
        s.Send(r);
    }

    [Msg(MSGTYPE_C2LOGIC.GETTILIINFO)]
    void OnGetTiliInfo(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.GETTILIINFO, 0);
        r.WriteUint(a.RegenTili());
        r.WriteByte(a.BuyTiliCount);
        r.WriteUint(a.Tili);
        s.Send(r);
    }

    // 免费抽卡：青铜剩余次数，距上次青铜 / 黄金免费抽的秒数
    [Msg(MSGTYPE_C2LOGIC.GET_CHOUKA)]
    void OnGetChouka(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.GET_CHOUKA, 0);
        r.WriteByte(a.QingtongFree);
        r.WriteUint(Account.Now - a.QingtongFreeAt);
        r.WriteUint(Account.Now - a.GoldFreeAt);
        s.Send(r);
    }

    // 完成一步新手引导：guide 的第 id 位（从右数）置 1
    [Msg(MSGTYPE_C2LOGIC.FINISH_GUIDE)]
    void OnFinishGuide(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        uint id = req.ReadUInt32();
        if (id >= 1 && id <= 32) a.Guide |= 1u << (int)(id - 1);
        s.Send(Reply(MSGTYPE_LOGIC2C.FINISH_GUIDE, 0));
    }
}
