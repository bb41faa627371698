// Stand-in for the game's server (not the real server): the mailbox of an account (a new account gets a welcome mail
// with a reward and a notice), list, read (state 1) and take the rewards (the mail is then removed).
using System.Collections.Generic;

public partial class Account
{
    public ushort MailIndex = 2;
    public List<mail_info> Mails = new List<mail_info>
    {
        NewMail(1, "欢迎来到格斗的世界", "送上一份见面礼，祝您游戏愉快！", "4:2,100;2:1,5;"),
        NewMail(2, "游戏公告", "封测期间数据不保留，感谢您的参与。", "")
    };

    static mail_info NewMail(ushort index, string title, string desc, string rewards)
    {
        mail_info m = new mail_info { index = index, title = title, desc = desc, time = Now };
        UtilManager.UnThreeStr(rewards, m.rewards);
        return m;
    }

    // 发邮件：rewards 为 "ShopType:id,count;"
    public void AddMail(string title, string desc, string rewards) { Mails.Add(NewMail(++MailIndex, title, desc, rewards)); }

    public mail_info Mail(ushort index) { return Mails.Find(m => m.index == index); }
}

public partial class GameServer
{
    [Msg(MSGTYPE_C2LOGIC.GET_MAILS)]
    void OnGetMails(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.GET_MAILS, 0);
        r.WriteUShort((ushort)a.Mails.Count);
        foreach (mail_info m in a.Mails)
        {
            r.WriteString(m.title);
            r.WriteString(m.desc);
            r.WriteByte(m.state);
            r.WriteUint(m.time);
            r.WriteUShort(m.index);
            r.WriteString(Three(m.rewards));
            r.WriteString(Single(m.others));
            r.WriteString(Pair(m.coin));
        }
        s.Send(r);
    }

    // 读邮件（客户端不读回包内容）
    [Msg(MSGTYPE_C2LOGIC.READ_MAIL)]
    void OnReadMail(Session s, BinaryStream req)
    {
        mail_info m = Acc(s).Mail(req.ReadUInt16());
        if (m != null) m.state = 1;
        s.Send(Reply(MSGTYPE_LOGIC2C.READ_MAIL, (ushort)(m == null ? ERR_BAD_ID : 0)));
    }

    // 领取邮件物品：给全部奖励，删除邮件
    [Msg(MSGTYPE_C2LOGIC.REWARD_MAIL)]
    void OnRewardMail(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        mail_info m = a.Mail(req.ReadUInt16());
        if (m == null || m.rewards.Count == 0)
        {
            s.Send(Reply(MSGTYPE_LOGIC2C.REWARD_MAIL, m == null ? ERR_BAD_ID : ERR_DONE));
            return;
        }
        foreach (ThirdStr t in m.rewards) a.Give((ShopType)t.first, (uint)t.second, (uint)t.third);
        a.Mails.Remove(m);
        s.Send(Reply(MSGTYPE_LOGIC2C.REWARD_MAIL, 0));
        CheckGrowTasks(s, a);
    }
}
