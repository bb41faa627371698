// Stand-in for the game's server (not the real server): daily sign-in (qiandao table), growth tasks (bitmap as
// GrowTaskMgr reads, finished when the account meets the grow_task condition), daily tasks (every_task counts, reset
// each day), the task pushes (FINISH_TASK, GET_TASK_RED), rewards, and the name change.
using System;
using System.Collections.Generic;
using System.Linq;

public partial class Account
{
    public ushort QiandaoCount;                             // 本月已签到次数
    public int QiandaoMonth, Day;                           // 签到计数所属的月份、上次每日重置的日期（本地时间）

    public static DateTime Local { get { return DateTimeOffset.FromUnixTimeSeconds(Now).ToLocalTime().DateTime; } }

    // 新的一天：可再签到、日常任务清零；新的一月：签到次数清零；再按当前状态标记完成的成长任务
    public List<uint> RefreshTasks()
    {
        DateTime t = Local;
        int day = (int)(t.Date - DateTime.UnixEpoch).TotalDays, month = t.Year * 12 + t.Month;
        if (Day != 0 && Day != day)
        {
            Qiandao = 1;
            foreach (Save2DBStr e in EveryTasks) e.first = e.second = 0;
            BuySkillPointCount = BaoshiToGoldCount = BuyTiliCount = 0;      // 每天的购买、免费抽、竞技场次数
            QingtongFree = 5;
            JJCFree = JJCTries;
        }
        Day = day;
        if (QiandaoMonth != month) QiandaoCount = 0;
        QiandaoMonth = month;
        List<uint> done = new List<uint>();
        for (byte type = 1; type <= UtilManager.GrowTaskTypeCount; type++)
            foreach (CGrowTask g in DataManager.GetGrowTaskList((GrowTaskType)type))
                if (GrowState(g.id) == 0 && GrowMet(g)) { GrowTasks[(g.id - 1) / 32] |= 1u << (int)((g.id - 1) % 32); done.Add(g.id); }
        return done;
    }

    bool GrowMet(CGrowTask g)
    {
        uint c = (uint)g.condition[0];
        switch ((GrowTaskType)g.type)
        {
            case GrowTaskType.Level: return Level >= c;
            case GrowTaskType.PtMap: return CurNormalGatePoint >= c;
            case GrowTaskType.JyMap: return CurHardGatePoint >= c;
            case GrowTaskType.HeroJinjie: return Heroes.Count(h => h.jie >= g.condition[1]) >= c;
            default: return Hero(c) != null;             // 召唤英雄
        }
    }

    // 0 未完成，1 可领取，2 已领取（同 GrowTaskMgr.GetTaskState）
    public int GrowState(uint id)
    {
        int i = (int)(id - 1) / 32, bit = (int)(id - 1) % 32;
        return (GrowTasks[i] >> bit & 1) == 0 ? 0 : (GrowTasks[i + 8] >> bit & 1) == 0 ? 1 : 2;
    }

    // 玩家经验：按 player_exp 升级，每升一级加该级的体力奖励（同 PlayerManager.AddPlayerExp、LevelUpPanel）
    public void AddPlayerExp(uint exp)
    {
        Exp += exp;
        for (uint need; (need = (uint)DataManager.GetPlayerExp(Level).second) != 0 && Exp >= need; Level++)
        {
            Exp -= need;
            Tili += (uint)DataManager.GetPlayerExp(Level).fourth;
        }
    }

    // 奖励一项：ShopType 碎片/装备/道具/英雄，或玩家属性（second 为 PlayeInfoType）
    public void Give(ShopType type, uint id, uint n)
    {
        switch (type)
        {
            case ShopType.Suipian: Add(Suipians, id, n); break;
            case ShopType.Equip: Add(Equips, id, n); break;
            case ShopType.Item: Add(Items, id, n); break;
            case ShopType.Hero: if (Hero(id) == null) AddHero(id); break;
            case ShopType.Player: GiveCoin((PlayeInfoType)id, n); break;
        }
    }

    public void GiveCoin(PlayeInfoType type, uint n)
    {
        switch (type)
        {
            case PlayeInfoType.Tili: Tili += n; break;
            case PlayeInfoType.Gold: Gold += n; break;
            case PlayeInfoType.Baoshi: Baoshi += n; break;
            case PlayeInfoType.Exp: AddPlayerExp(n); break;
        }
    }

    public void Give(List<Save2DBStr> coins, List<ThirdStr> items)
    {
        foreach (Save2DBStr c in coins) GiveCoin((PlayeInfoType)c.first, (uint)c.second);
        foreach (ThirdStr t in items) Give((ShopType)t.first, (uint)t.second, (uint)t.third);
    }
}

public partial class GameServer
{
    public const ushort ERR_DONE = 1, ERR_NOT_FINISHED = 2, ERR_TAKEN = 3, ERR_BAD_ID = 4, ERR_NO_BAOSHI = 5, ERR_NAME = 6, ERR_NAME_USED = 7;
    public const int ChangeNameBaoshi = 100, MaxNameLength = 12, QiandaoTask = 15;
    static readonly uint[] ClientCountedTasks = { 1, 2, 3, 4, 5, 6, 10 };   // 客户端自己累计的日常任务（不推送）

    // 签到信息：本月已签次数，今天是否已签（无 ret）
    [Msg(MSGTYPE_C2LOGIC.GET_QIANDAO)]
    void OnGetQiandao(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        a.RefreshTasks();
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.GET_QIANDAO);
        r.WriteUShort(a.QiandaoCount);
        r.WriteByte((byte)(a.Qiandao == 1 ? 0 : (int)QiandaoFlag.Had));
        s.Send(r);
    }

    // 签到：领本月第 n+1 天的奖励（VIP 达到 doubleVip 双倍；玩家属性奖励给宝石，同 DailyLoginPanel）
    [Msg(MSGTYPE_C2LOGIC.QIANDAO)]
    void OnQiandao(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        a.RefreshTasks();
        List<CQiandao> month = DataManager.GetMonthQiandao((ushort)Account.Local.Month);
        if (a.Qiandao != 1 || a.QiandaoCount >= month.Count)
        {
            s.Send(Reply(MSGTYPE_LOGIC2C.QIANDAO, ERR_DONE));
            return;
        }
        CQiandao q = month[a.QiandaoCount];
        ThirdStr t = q.reward[0];
        uint n = (uint)t.third * (q.doubleVip <= a.Vip ? 2u : 1u);
        if ((ShopType)t.first == ShopType.Player) a.Baoshi += n; else a.Give((ShopType)t.first, (uint)t.second, n);
        a.QiandaoCount++;
        a.Qiandao = 0;
        s.Send(Reply(MSGTYPE_LOGIC2C.QIANDAO, 0));
        EveryTaskDone(s, a, QiandaoTask, 1);
    }

    [Msg(MSGTYPE_C2LOGIC.GET_GROWTASK)]
    [Msg(MSGTYPE_C2LOGIC.GET_EVERYTASK)]
    void OnGetTasks(Session s, BinaryStream req)
    {
        CheckGrowTasks(s, Acc(s));
        s.Send(Reply((ushort)(req.msgID + 1001), 0));
    }

    [Msg(MSGTYPE_C2LOGIC.REWARD_GROWTASK)]
    void OnRewardGrowTask(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        uint id = req.ReadUInt32();
        a.RefreshTasks();
        CGrowTask g = null;
        for (byte type = 1; type <= UtilManager.GrowTaskTypeCount && g == null; type++)
            g = DataManager.GetGrowTaskList((GrowTaskType)type).Find(x => x.id == id);
        int state = g == null ? -1 : a.GrowState(id);
        if (state != 1)
        {
            s.Send(Reply(MSGTYPE_LOGIC2C.REWARD_GROWTASK, state < 0 ? ERR_BAD_ID : state == 0 ? ERR_NOT_FINISHED : ERR_TAKEN));
            return;
        }
        a.GrowTasks[8 + (id - 1) / 32] |= 1u << (int)((id - 1) % 32);
        a.Give(g.rewardCoin, g.rewardItem);
        s.Send(Reply(MSGTYPE_LOGIC2C.REWARD_GROWTASK, 0));
        CheckGrowTasks(s, a);
    }

    [Msg(MSGTYPE_C2LOGIC.REWARD_EVERYTASK)]
    void OnRewardEveryTask(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        uint id = req.ReadUInt32();
        a.RefreshTasks();
        int state = id < 1 || id > a.EveryTasks.Count ? -1 : (int)a.EveryTasks[(int)id - 1].second;
        if (state != 1)
        {
            s.Send(Reply(MSGTYPE_LOGIC2C.REWARD_EVERYTASK, state < 0 ? ERR_BAD_ID : state == 0 ? ERR_NOT_FINISHED : ERR_TAKEN));
            return;
        }
        a.EveryTasks[(int)id - 1].second = 2;
        CEveryTask e = DataManager.GetEveryTask(id);
        a.Give(e.rewardCoin, e.rewardItem);
        s.Send(Reply(MSGTYPE_LOGIC2C.REWARD_EVERYTASK, 0));
        CheckGrowTasks(s, a);
    }

    // 任务红点：有可领奖的日常任务 / 成长任务
    [Msg(MSGTYPE_C2LOGIC.GET_TASK_RED)]
    void OnGetTaskRed(Session s, BinaryStream req) { SendTaskRed(s, Acc(s)); }

    void SendTaskRed(Session s, Account a)
    {
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.GET_TASK_RED, 0);
        r.WriteByte((byte)(a.EveryTasks.Any(e => e.second == 1) ? 1 : 0));
        bool grow = false;
        for (uint id = 1; id <= 256 && !grow; id++) grow = a.GrowState(id) == 1;
        r.WriteByte((byte)(grow ? 1 : 0));
        s.Send(r);
    }

    // 日常任务进度（其它处理也调用）；客户端自己累计的任务不推送，以免重复计数
    public void EveryTaskDone(Session s, Account a, uint id, int n)
    {
        a.RefreshTasks();
        Save2DBStr t = a.EveryTasks[(int)id - 1];
        if (t.second != 0) return;
        uint need = DataManager.GetEveryTask(id).condition;
        t.first = Math.Min(need, t.first + n);
        if (t.first >= need) t.second = 1;
        if (Array.IndexOf(ClientCountedTasks, id) >= 0) return;
        BinaryStream r = Reply(MSGTYPE_LOGIC2C.FINISH_TASK);
        r.WriteByte(1);
        r.WriteUint(id);
        r.WriteByte((byte)n);
        s.Send(r);
        if (t.second == 1) SendTaskRed(s, a);
    }

    // 账号状态变化后（升级、得英雄、通关、进阶）标记成长任务，并推送给客户端
    public void CheckGrowTasks(Session s, Account a)
    {
        List<uint> done = a.RefreshTasks();
        foreach (uint id in done)
        {
            BinaryStream r = Reply(MSGTYPE_LOGIC2C.FINISH_TASK);
            r.WriteByte(2);
            r.WriteUint(id);
            s.Send(r);
        }
        if (done.Count > 0) SendTaskRed(s, a);
    }

    // 改名：扣 100 宝石；名字不能为空、过长或与别人重名
    [Msg(MSGTYPE_C2LOGIC.MODIFY_NAME)]
    void OnModifyName(Session s, BinaryStream req)
    {
        Account a = Acc(s);
        string name = req.ReadString().Trim();
        ushort ret = name.Length == 0 || name.Length > MaxNameLength ? ERR_NAME
            : Accounts.Values.Any(x => x != a && x.Name == name) ? ERR_NAME_USED
            : a.Baoshi < ChangeNameBaoshi ? ERR_NO_BAOSHI : (ushort)0;
        if (ret == 0)
        {
            a.Baoshi -= ChangeNameBaoshi;
            a.Name = name;
        }
        s.Send(Reply(MSGTYPE_LOGIC2C.MODIFY_NAME, ret));
    }
}
