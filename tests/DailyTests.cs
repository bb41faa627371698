/*
 * Covers daily features through the UI: sign-in, growth and daily tasks, mail, renaming and the
 * head icon, the newbie guide, the music switch, and server refusals of claims the panels would
 * not send. Click waits for a path, clicks it and can then wait for a second object, but runs no
 * frames of its own, so tests that click the same button twice run frames in between. Many tests
 * log in a second time to show the server kept a change. Refused sends a bare request whose id, if
 * any, is written as uint or ushort, and waits for the exact failure tip.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// 签到、任务、邮件、改名换头像、新手引导、升级解锁、系统设置（第 8 项）
public class DailyTests
{
    const string Main = "UI Root/Camera/MainPanel/", Drag = Main + "MainDragPanel(Clone)/", Info = "UI Root/Camera/InfoPanel(Clone)/",
        Daily = "UI Root/Camera/DailyLoginPanel(Clone)/", Quest = "UI Root/Camera/QuestPanel(Clone)/", Mail = "UI Root/Camera/MailBox(Clone)/",
        Act = "UI Root/Camera/ActivityPanel(Clone)/", Name = "UI Root/Camera/InfoTips_ChangeName(Clone)/";

    static GameObject Go(string path) { return GameObject.Find(path); }
    static string Text(string path) { return Go(path).GetComponent<UILabel>().text; }
    static PlayerInfo Me { get { return UtilManager.GetPlayerInfo(); } }

    // 确认框的确定
    static void Confirm()
    {
        // The confirm dialog is found through ResourceManager by its prefab path and its ok button
        // is clicked by full path, not by a fixed UI path.
        string path = GamePath.S_PATH_UI + "TipPanel_Control";
        Assert.True(Scene.WaitFor(() => ResourceManager.isHavePrefabInstance(path)), "confirm");
        Click(ResourceManager.s_Instance[path].GetComponent<TipPanel_Control>().btn_ok.transform.GetFullName());
    }

    static void Click(string path, string waitFor = null)
    {
        Assert.True(Scene.WaitFor(() => Go(path) != null), path);
        Player.Run("click " + path);
        if (waitFor != null) Assert.True(Scene.WaitFor(() => Go(waitFor) != null), waitFor);
    }

    [Fact]
    public void SignInGivesTheDaysRewardAndFinishesTheSignInDailyTask()
    {
        Scene.Login("daily_sign");
        Assert.True(Go(Main + "Qiandao_NewMsgLight") != null);
        // The expected gem gain comes from day 1 of the month's sign-in table, using the server's
        // month.
        CQiandao day1 = DataManager.GetMonthQiandao((ushort)UtilManager.GetServerTime().Month)[0];
        uint baoshi = Me.baoshi;
        Click(Main + "btn_signin", Daily + "Content_Border/DailyItem0");
        Click(Daily + "Content_Border/DailyItem0", Daily + "Content_Border/DailyItem0/Received");
        Assert.Equal(baoshi + (uint)day1.reward[0].third, Me.baoshi);
        Assert.Null(Go(Main + "Qiandao_NewMsgLight"));
        Assert.Contains("[ffffff]1[-]", Text(Daily + "TotalNum"));
        // Index 14 is the sign-in daily task; 1 means done, and claiming it in the activity panel
        // below moves it to 2.
        Assert.True(Scene.WaitFor(() => EveryTaskMgr.GetInstance().GetData()[14].second == 1), "sign-in task pushed");

        Click(Daily + "Btn_Quit");
        Click(Drag + "btn_activity", Act + "AcivityList/ActivityItem0");
        Assert.Equal("每日签到", Text(Act + "AcivityList/ActivityItem0/activity_name"));
        uint tili = Me.tili;
        Click(Act + "AcivityList/ActivityItem0", Act + "ActivityDetail/RewardItem0");
        Assert.Equal(2f, EveryTaskMgr.GetInstance().GetData()[14].second);
        // Claiming the sign-in task gives 20 stamina.
        Assert.Equal(tili + 20, Me.tili);

        Scene.Login("daily_sign");                          // 服务器记下了：今天已签，奖励在账上
        Assert.Null(Go(Main + "Qiandao_NewMsgLight"));
        Assert.Equal(baoshi + (uint)day1.reward[0].third, Me.baoshi);
        Assert.Equal(2f, EveryTaskMgr.GetInstance().GetData()[14].second);
    }

    [Fact]
    public void GrowthTaskRewardIsTakenAndTheNextTaskOfItsKindShows()
    {
        Scene.Login("daily_grow");
        Assert.True(Go(Drag + "quest_add") != null);        // 20 级：等级任务已完成
        uint gold = Me.gold;
        Click(Drag + "btn_quest", Quest + "QuestList/QuestItem0");
        Assert.Equal("初露锋芒", Text(Quest + "QuestList/QuestItem0/quest_name"));
        Click(Quest + "QuestList/QuestItem0", Quest + "QuestDetail/RewardItem0");
        Assert.Equal(gold + 5000, Me.gold);
        // State 2 marks growth task 1 as claimed, and the list now shows the next task of its
        // kind.
        Assert.Equal(2, GrowTaskMgr.GetInstance().GetTaskState(1));
        Assert.Equal("小有名气", Text(Quest + "QuestList/QuestItem0/quest_name"));
    }

    [Fact]
    public void LevelUpFromATaskShowsTheLevelUpAndUnlockPanels()
    {
        // SeedLevel is lowered only for the account created by this login, and finally puts back
        // 20 for later accounts even if the login throws.
        Account.SeedLevel = 9;
        try { Scene.Login("daily_lvup"); }
        finally { Account.SeedLevel = 20; }
        uint tili = Me.tili;
        Click(Drag + "btn_quest", Quest + "QuestList/QuestItem1");
        Assert.Equal("铁锤勇士", Text(Quest + "QuestList/QuestItem1/quest_name"));     // 500 经验：9 → 11 级
        Click(Quest + "QuestList/QuestItem1", "UI Root/Camera/LevelUpPanel(Clone)");
        Assert.Equal(11, Me.level);
        Assert.Equal("11", Text("UI Root/Camera/LevelUpPanel(Clone)/AfterLevel"));
        Assert.Equal(tili + 12 + 14, Me.tili);              // 9、10 级的体力奖励
        Assert.Equal("已解锁!竞技场功能", Text("UI Root/Camera/LevelUpPanel(Clone)/UnLockPanel_/UnLockLabel"));
    }

    [Fact]
    public void MailsAreListedReadAndTheirRewardsTaken()
    {
        Scene.Login("daily_mail");
        Click(Main + "btn_mail", Mail + "m_MailGrid/MailItem1");
        Assert.Equal("游戏公告", Text(Mail + "m_MailGrid/MailItem1/Mail_Title"));
        Click(Mail + "m_MailGrid/MailItem1");
        // Gives the mail detail 1.2 seconds before its button is clicked.
        Scene.Wait(1.2f);
        Click(Mail + "MailDetail/Back_Msg");                // 关闭 = 已读
        // The icon sprite becoming "10" is the read mark, checked again after reopening.
        Assert.True(Scene.WaitFor(() => Go(Mail + "m_MailGrid/MailItem1/Mail_Img").GetComponent<UISprite>().spriteName == "10"));

        uint baoshi = Me.baoshi;
        float exp1 = Me.items.Where(p => p.first == 1).Sum(p => p.second);
        Click(Mail + "m_MailGrid/MailItem0");
        Scene.Wait(1.2f);
        Assert.Equal("领取", Text(Mail + "MailDetail/Back_Msg"));
        Click(Mail + "MailDetail/Back_Msg");
        // A mail with rewards leaves the list once taken: gems rise by 100 and item 1 by 5.
        Assert.True(Scene.WaitFor(() => Go(Mail + "m_MailGrid/MailItem0") == null));
        Assert.Equal(baoshi + 100, Me.baoshi);
        Assert.Equal(exp1 + 5, Me.items.Where(p => p.first == 1).Sum(p => p.second));

        Click(Mail + "btn_quit");
        Click(Main + "btn_mail", Mail + "m_MailGrid/MailItem0");    // 服务器：剩下已读的公告
        Assert.Equal("游戏公告", Text(Mail + "m_MailGrid/MailItem0/Mail_Title"));
        Assert.Equal("10", Go(Mail + "m_MailGrid/MailItem0/Mail_Img").GetComponent<UISprite>().spriteName);
        Assert.Null(Go(Mail + "m_MailGrid/MailItem1"));
    }

    [Fact]
    public void InfoPanelChangesTheNameForGemsAndTheHead()
    {
        Scene.Login("daily_name");
        uint baoshi = Me.baoshi;
        Click(Main + "btn_head", Info + "btn_changename");
        Click(Info + "btn_changename", Name + "input_name");
        Assert.NotEqual("", Go(Name + "input_name").GetComponent<UIInput>().value);   // 随机名
        Player.Run("type " + Name + "input_name 新名字");
        Click(Name + "btn_ok");
        Confirm();
        Assert.True(Scene.WaitFor(() => Text(Main + "player_name") == "新名字"));
        // The rename is confirmed, then costs 100 gems.
        Assert.Equal(baoshi - 100, Me.baoshi);

        Click(Info + "btn_changehead", Info + "tips_changehead/HeroHeadList/InfoTips_BtnHead4");
        // The third head button, InfoTips_BtnHead2, sets iconId to 3 and closes the head list.
        Click(Info + "tips_changehead/HeroHeadList/InfoTips_BtnHead2");
        Assert.Equal(3u, Me.iconId);
        Assert.True(Scene.WaitFor(() => Go(Info + "tips_changehead") == null));
    }

    [Fact]
    public void NewbieGuideLeadsToTheHeroesOnceAndTheServerKeepsItDone()
    {
        Scene.Login("daily_guide");
        Assert.Equal("欢迎来到格斗的世界！先去看看你的英雄吧。", Text("UI Root/Camera/FirstHelpPanel(Clone)/talk_lab"));
        Click("UI Root/Camera/FirstHelpPanel(Clone)/btn_point", "UI Root/Camera/HeroPanel(Clone)");
        // Guide step 1 reads 1 on the client after the click; the next login shows no guide panel,
        // so the server kept it done.
        Assert.Equal(1, UtilManager.GetPlayerManager().GetGuideState(1));
        Scene.Login("daily_guide");
        Assert.Null(Go("UI Root/Camera/FirstHelpPanel(Clone)"));
    }

    [Fact]
    public void MusicSwitchIsKeptInPlayerPrefs()
    {
        Scene.Login("daily_music");
        Click(Main + "btn_head", Info + "btn_system");
        Click(Info + "btn_system", Info + "tips_system/lab_music");
        Scene.Frames(0.1f);
        Assert.Equal("声音:关", Text(Info + "tips_system/lab_music"));       // 没有存过：关
        Click(Info + "tips_system/btn_music");
        Assert.Equal("声音:开", Text(Info + "tips_system/lab_music"));
        // Turning sound on stores 1 under IsMusicClose and some audio plays; the second click
        // stores 0 and all audio stops.
        Assert.Equal(1, PlayerPrefs.GetInt("IsMusicClose"));
        Assert.False(UtilManager.IsMusicClose);
        Assert.Contains(AudioManager.Instance_.Audios, a => a.isPlaying);
        Scene.Frames(0.4f);                                 // 按钮 0.3 秒内不响应第二次点击
        Click(Info + "tips_system/btn_music");
        Assert.Equal(0, PlayerPrefs.GetInt("IsMusicClose"));
        Assert.DoesNotContain(AudioManager.Instance_.Audios, a => a.isPlaying);
    }

    // 界面不会发出的请求：直接发，等服务器拒绝的提示
    static void Refused(string tip, ushort msg, uint id, bool u16 = false)
    {
        if (TipsPanel.instance != null) TipsPanel.instance.lab_tips.text = "";
        BinaryStream bs = new BinaryStream(msg);
        // u16 writes the id as a ushort, as for mail ids; otherwise a nonzero id is written as a
        // uint, and 0 writes nothing, as for QIANDAO.
        if (u16) bs.WriteUShort((ushort)id); else if (id != 0) bs.WriteUint(id);
        GameCenter.instance_.network_.StreamToServer(bs);
        Assert.True(Scene.WaitFor(() => TipsPanel.instance != null && TipsPanel.instance.lab_tips.text == tip), tip + " " + msg + ":" + id);
    }

    [Fact]
    public void RepeatedOrUnfinishedClaimsAndBadNamesAreRefused()
    {
        Scene.Login("daily_err");
        Click(Main + "btn_signin", Daily + "Content_Border/DailyItem0");
        Click(Daily + "Content_Border/DailyItem0", Daily + "Content_Border/DailyItem0/Received");
        Refused("签到失败", MSGTYPE_C2LOGIC.QIANDAO, 0);                             // 今天已签
        Refused("领取成长任务奖励失败", MSGTYPE_C2LOGIC.REWARD_GROWTASK, 4);          // 未通关
        Refused("领取成长任务奖励失败", MSGTYPE_C2LOGIC.REWARD_GROWTASK, 99);         // 没有这个任务
        Refused("领取日常任务奖励失败", MSGTYPE_C2LOGIC.REWARD_EVERYTASK, 1);         // 未完成
        Refused("领取邮件物品失败.", MSGTYPE_C2LOGIC.REWARD_MAIL, 2, true);           // 公告没有物品
        Refused("领取邮件物品失败.", MSGTYPE_C2LOGIC.REWARD_MAIL, 9, true);           // 没有这封邮件
        Click(Daily + "Btn_Quit");
        Click(Drag + "btn_activity", Act + "AcivityList/ActivityItem0");
        Click(Act + "AcivityList/ActivityItem0", Act + "ActivityDetail/RewardItem0");
        Refused("领取日常任务奖励失败", MSGTYPE_C2LOGIC.REWARD_EVERYTASK, 15);        // 已领
        Click(Drag + "btn_quest", Quest + "QuestList/QuestItem0");
        Click(Quest + "QuestList/QuestItem0", Quest + "QuestDetail/RewardItem0");
        Refused("领取成长任务奖励失败", MSGTYPE_C2LOGIC.REWARD_GROWTASK, 1);          // 已领

        Click(Main + "btn_head", Info + "btn_changename");
        Click(Info + "btn_changename", Name + "btn_ok");
        // With only the path given, Player.Run's type finds the object over the whole argument and
        // sets the input to an empty string.
        Player.Run("type " + Name + "input_name");
        Click(Name + "btn_ok");
        Assert.True(Scene.WaitFor(() => TipsPanel.instance.lab_tips.text == "名字不能为空"));
        // A 13-character name passes the client's check, but after confirm the server refuses it:
        // no gems are taken and the old name stays.
        Player.Run("type " + Name + "input_name 一二三四五六七八九十一二三");
        // Runs 0.4 seconds of frames so that btn_ok, clicked just before, responds again.
        Scene.Frames(0.4f);
        uint baoshi = Me.baoshi;
        Click(Name + "btn_ok");
        Confirm();
        Assert.True(Scene.WaitFor(() => TipsPanel.instance.lab_tips.text == "修改名字失败"));
        Assert.Equal(baoshi, Me.baoshi);
        Assert.Equal("daily_err", Text(Main + "player_name"));
    }
}
