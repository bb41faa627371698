/*
 * Drives guild features end to end through the UI of the logged-in player, while other accounts
 * talk to the local server over a plain socket through Raw. Helpers wait out the click debounce,
 * find panels and labels by path under the UI root, and pick list rows by their label text. Each
 * test checks both what the UI shows and the server-side Account in Scene.Server.Accounts. Raw
 * logs in and enters the game in its constructor; Ask then sends one request and returns the first
 * reply with the expected id, and Ret reads only its leading ushort result, where 0 means success.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using C = MSGTYPE_C2LOGIC;

// 公会：界面由玩家操作；另一个账号是裸连服务器替身的客户端（Raw）
public class GuildTests
{
    /// <summary>
    /// Path prefixes for the UI root and then the guild, join, hire and guardian panels; each ends
    /// in a slash so child names can be appended.
    /// </summary>
    const string R = "UI Root/Camera/", P = "PartyPanel(Clone)/", J = "JoinPartyPanel(Clone)/", H = "HirePanel(Clone)/", G = "GuardianPanel(Clone)/";
    // 按钮 0.3 秒内只认一次点击（CtrlEventAcceptor），点前先让时间走过
    static void Click(string p) { Scene.Frames(0.35f); Player.Run("click " + R + p); }
    /// <summary>
    /// Same debounce wait, for a target found as an object rather than by path.
    /// </summary>
    static void Click(GameObject g) { Scene.Frames(0.35f); Player.Click(g); }
    /// <summary>
    /// Returns null instead of throwing when the path isn't present, so WaitFor predicates stay
    /// false until the label appears.
    /// </summary>
    static string Label(string p) { GameObject g = GameObject.Find(R + p); return g == null ? null : g.GetComponent<UILabel>().text; }
    /// <summary>
    /// Passes once the shared tips label shows exactly t.
    /// </summary>
    static bool Tip(string t) { return Scene.WaitFor(() => Label("TipsPanel/lab_tips") == t); }
    static PlayerInfo Me { get { return UtilManager.GetPlayerInfo(); } }
    /// <summary>
    /// Casts a result code to the ushort type that Ret returns, so both sides of Assert.Equal share
    /// a type.
    /// </summary>
    static ushort E(PartyReturn r) { return (ushort)r; }

    /// <summary>
    /// The prefixes end in a slash, which GameObject.Find would not match, so it is trimmed first.
    /// </summary>
    static bool Shown(string panel) { return Scene.WaitFor(() => GameObject.Find(R + panel.TrimEnd('/')) != null); }
    static void Open(string panel)
    {
        Click("MainPanel/btn_union");
        // The same main button opens either the join panel or the guild panel; the caller names
        // the one it expects to appear.
        Assert.True(Shown(panel), panel);
    }

    static void Create(string name, bool done = true)
    {
        Open(J);
        Click(J + "btnCreate_");
        Player.Run("type " + R + J + "nameInput_ " + name);
        Click(J + "btnCreateSend_");
        // With done false the wait is shorter and must run out, meaning the guild panel never
        // shows the new name.
        Assert.Equal(done, Scene.WaitFor(() => Label(P + "Name") == name, done ? 5 : 1));
    }

    static void Join(string guild)
    {
        Open(J);
        // Matches the name between a ']' and a '[' in the row label, so a guild whose name only
        // begins with the given text is not picked; First throws if no row matches.
        Transform item = GameObject.Find(R + J + "grid_JoinPanel").transform.Cast<Transform>()
            .First(t => t.Find("Name").GetComponent<UILabel>().text.Contains("]" + guild + "["));
        Click(item.Find("Btn_Join").gameObject);
    }

    static GameObject Man(string name)
    {
        // Finds a member row by exact label text and returns null once the member is gone, which
        // lets callers wait for a removal.
        return GameObject.Find(R + P + "MemberList").transform.Cast<Transform>()
            .Select(t => t.gameObject).FirstOrDefault(g => g.transform.Find("Name").GetComponent<UILabel>().text == name);
    }

    [Fact]
    public void CreateApplyAndAgree()
    {
        Scene.Login("gd_boss1");
        // Gem balance read before creation, so the deduction of GameServer.CreatePartyBaoshi can
        // be checked exactly.
        uint baoshi = Me.baoshi;
        Create("第一公会");
        Assert.Equal(baoshi - GameServer.CreatePartyBaoshi, Me.baoshi);
        Assert.Equal("会长", Label(P + "MemberList/GuildMan0/Identity"));

        // Scene.Login switches the UI to another account; the leader sees the application after
        // logging back in.
        Scene.Login("gd_app1");
        Join("第一公会");
        Assert.True(Tip("已成功发出加入申请"));

        Scene.Login("gd_boss1");
        Open(P);
        Click(P + "GuildAdmin");
        Click(P + "ApplicationList");
        Assert.Equal("gd_app1", Label(P + "Grid_Application/ApplicationItem0/Name"));
        Click(P + "Grid_Application/ApplicationItem0/Agree");
        Assert.True(Scene.WaitFor(() => Man("gd_app1") != null));
        // The server record of the applicant now carries the leader's guild id.
        Assert.Equal(Me.gonghuiId, Scene.Server.Accounts["gd_app1"].GonghuiId);
    }

    [Fact]
    public void LeaderSetsInfoNoticeAndPositionsAndKicks()
    {
        Scene.Login("gd_boss2");
        Create("第二公会");
        Click(P + "GuildAdmin");
        Click(P + "GuildSet");
        // Changing the guild type in settings is what lets the raw member below join without
        // approval.
        Click(P + "Left_GuildType");
        Click(P + "ChangeSet");
        Click(P + "GuildAdmin");
        Click(P + "ChangeTips");
        Player.Run("type " + R + P + "Tips 欢迎");
        Click(P + "Change");
        Assert.True(Scene.WaitFor(() => Label(P + "TipsContent") == "欢迎"));
        using (Raw m = new Raw("gd_mem2"))
        {
            BinaryStream r = m.Ask(C.JOIN_PARTY, Me.gonghuiId);
            Assert.Equal(0, r.ReadUInt16());
            Assert.Equal(Me.gonghuiId, r.ReadUInt32());          // 任何人可加入：直接加入
            // The guild panel is closed and reopened so the member list is rebuilt with the new
            // member.
            Click(P + "Btn_Quit_Main");
            Open(P);
            Click(Man("gd_mem2"));
            Click(P + "OperatPanel/Appoint_President");
            Click(P + "OperatPanel/Btn_AppointVice");
            Click(P + "OperatPanel/Yes_SetViceTips");
            Assert.True(Tip("任命/降职成功"));
            Assert.Equal("副会长", Man("gd_mem2").transform.Find("Identity").GetComponent<UILabel>().text);
            Assert.Equal((byte)PartyPosition.Second, Scene.Server.Accounts["gd_mem2"].Position);
            Click(Man("gd_mem2"));
            Click(P + "OperatPanel/Remove_President");
            Click(P + "OperatPanel/Yes_RemoveTips");
            Assert.True(Scene.WaitFor(() => Man("gd_mem2") == null));
            // Blocks until the kicked client receives the push that it is out of the guild; the
            // five second receive timeout throws if it never comes.
            m.Read(MSGTYPE_LOGIC2C.BE_OUT_PARTY);
            Assert.Equal(0u, Scene.Server.Accounts["gd_mem2"].GonghuiId);
        }
    }

    [Fact]
    public void MemberIsKickedOrLeaves()
    {
        Scene.Login("gd_mem3");
        using (Raw boss = new Raw("gd_boss3"))
        {
            // The raw leader creates the guild, then sets the join condition to Every so the UI
            // player's request joins directly.
            BinaryStream r = boss.Ask(C.CREATE_PARTY, 1u, "第三公会");
            Assert.Equal(0, r.ReadUInt16());
            Assert.Equal(0, boss.Ret(C.SET_INFO, (byte)PartyJoinCondition.Every, 1u, (ushort)10));
            Join("第三公会");
            Assert.True(Shown(P));
            Assert.Equal(0, boss.Ret(C.OUT_MEMBER, Me.id));
            Assert.True(Tip("被T出公会."));
            Assert.Equal(0u, Me.gonghuiId);
            // Closes the stale guild panel before joining again.
            Click(P + "Btn_Quit_Main");
            Join("第三公会");
            Assert.True(Shown(P));
            Click(P + "Btn_Quit_Main");
            Click("MainPanel/btn_head");
            Click("InfoPanel(Clone)/QuitParty");
            Click("InfoPanel(Clone)/Yes");
            Assert.True(Tip("退出公会成功"));
            // A second kick reports MEMBER_NOT_EXIST, showing the leave reached the server.
            Assert.Equal((ushort)PartyReturn.MEMBER_NOT_EXIST, boss.Ret(C.OUT_MEMBER, Me.id));
        }
    }

    [Fact]
    public void HireAHeroOutAndBackForItsFee()
    {
        Scene.Login("gd_boss4");
        Create("第四公会");
        Click(P + "GuildHire");
        Assert.True(Shown(H));
        Click(H + "Btn_MyHire");
        Click(H + "SendHire_MyHire");
        Click(H + "SelectView/SelectItem0");
        // The title counts dispatched heroes against the limit, going from 0/2 to 1/2.
        Assert.True(Scene.WaitFor(() => Label(H + "Content_Title").EndsWith("1/2")));
        Hire h = Scene.Server.Accounts["gd_boss4"].Guild.Hires.Single();
        // Moves the server copy 1800 seconds back, so a fee has accrued without real waiting.
        h.JoinTime -= 30 * 60;                                   // 派出半小时
        Click(H + "btn_quit_HirePanel");
        // Reopening the hire panel makes it show the list again with the shifted time.
        Click(P + "GuildHire");
        Assert.True(Scene.WaitFor(() => Label(H + "ListView/HireItem0/PlayerName") == "gd_boss4"));
        // The expected fee is ten times the cost table's time value for the hero's level; gold is
        // sampled before the recall.
        uint fee = 10 * DataManager.GetHireCost(h.Hero.level).time, gold = Me.gold;
        Assert.Equal(fee.ToString(), Label(H + "MyHire/MyHireItem0/GoldNum"));
        Click(H + "Btn_MyHire");
        Click(H + "MyHire/MyHireItem0/ItemDetails/Btn_Back");
        Assert.True(Scene.WaitFor(() => Label(H + "Content_Title").EndsWith("0/2")));
        // The recall pays out the fee, and the client balance must equal the server account's.
        Assert.Equal(gold + fee, Me.gold);
        Assert.Equal(Me.gold, Scene.Server.Accounts["gd_boss4"].Gold);
    }

    [Fact]
    public void GuardianUpgradesAndChangesType()
    {
        Guild.SeedLevel = 2;                                    // 公会 2 级才有守护兽
        try
        {
            Scene.Login("gd_boss5");
            Create("第五公会");
        }
        finally { Guild.SeedLevel = 1; }
        // Balances read after creation, so only guardian costs are compared.
        uint gold = Me.gold, baoshi = Me.baoshi;
        Click(P + "GuildGuardian");
        Assert.True(Shown(G));
        // The row GetShouhu returns for arguments 1, 1, 1 supplies both upgrade prices.
        CShouhushou c = DataManager.GetShouhu(1, 1, 1);
        Click(G + "Btn_SelfGuardian");
        Click(G + "Btn_GoldUp");
        Assert.True(Scene.WaitFor(() => Me.gold == gold - c.goldValue));
        Click(G + "Btn_BaoshiUp");
        Assert.True(Scene.WaitFor(() => Me.baoshi == baoshi - c.baoshiValue));
        Assert.EndsWith("]2", Label(G + "ShouhuJie_Self"));   // 10 + 50 经验 = 1 阶满
        Click(G + "Btn_PartyGuardian");
        Click(G + "Btn_ChangeType_Party");
        Click(G + "Btn_Zhili");
        Assert.True(Tip("修改守护兽类型成功,免费次数已用完!"));
        // A second change is no longer free and costs GameServer.ChangeShouhuBaoshi gems on top of
        // the earlier upgrade.
        Click(G + "Btn_ChangeType_Party");
        Click(G + "Btn_Minjie");
        Assert.True(Scene.WaitFor(() => Me.baoshi == baoshi - c.baoshiValue - GameServer.ChangeShouhuBaoshi));
        Assert.Equal("Minjie", GameObject.Find(R + G + "GuardianImg_Party").GetComponent<UISprite>().spriteName);
        Account a = Scene.Server.Accounts["gd_boss5"];
        // Boxed values in object arrays compare with Equals, so each server field must itself be a
        // byte for these to match.
        Assert.Equal(new object[] { (byte)1, (byte)2, (byte)ChengzhangType.Minjie }, new object[] { a.ShouhuLevel, a.ShouhuJie, a.Guild.ShouhuType });
    }

    [Fact]
    public void GuildRefusesWhatCantBeDone()
    {
        // SeedBaoshi is lowered only while this account is created and restored in finally, so
        // later accounts get the usual amount.
        uint seed = Account.SeedBaoshi;
        Account.SeedBaoshi = 500;
        try { Scene.Login("gd_poor"); }
        finally { Account.SeedBaoshi = seed; }
        // With 500 gems creation must fail, so the guild panel never shows the name.
        Create("穷", false);
        Assert.Equal("宝石不足,无法创建公会", Label("TipsPanel/lab_tips"));
        // Four raw clients, disposed in reverse order at the end; gd_poor is the same account the
        // UI just logged in with.
        using (Raw poor = new Raw("gd_poor"))
        using (Raw boss = new Raw("gd_boss6"))
        using (Raw m = new Raw("gd_mem6"))
        using (Raw o = new Raw("gd_other6"))
        {
            Assert.Equal(E(PartyReturn.NO_CONDITION), poor.Ret(C.CREATE_PARTY, 1u, "穷"));
            // Skip(2) passes over the result code; the new guild id follows it.
            uint gid = boss.Ask(C.CREATE_PARTY, 1u, "第六公会").Skip(2).ReadUInt32();
            Assert.Equal(E(PartyReturn.HAD_PARTY), boss.Ret(C.CREATE_PARTY, 1u, "又一个"));
            // Only a nonzero code is checked here, not a particular one.
            Assert.NotEqual(0, o.Ret(C.CREATE_PARTY, 1u, "第六公会"));             // 重名
            BinaryStream r = m.Ask(C.JOIN_PARTY, gid);
            // Both fields widened to uint so they fit one array: result 0 and guild id 0.
            Assert.Equal(new uint[] { 0, 0 }, new uint[] { r.ReadUInt16(), r.ReadUInt32() });   // 需验证：只是申请
            // A member can't approve its own application; only the leader's approval succeeds.
            Assert.Equal(E(PartyReturn.NO_CONDITION), m.Ret(C.AGREE_JOIN, m.Id));
            Assert.Equal(0, boss.Ret(C.AGREE_JOIN, m.Id));
            Assert.Equal(E(PartyReturn.HAD_PARTY), m.Ret(C.JOIN_PARTY, gid));
            // 普通成员没有权限
            Assert.Equal(new[] { E(PartyReturn.NO_CONDITION), E(PartyReturn.NO_CONDITION), E(PartyReturn.NO_CONDITION), E(PartyReturn.NO_CONDITION) },
                new[] { m.Ret(C.CLEAR_JOIN_LIST), m.Ret(C.SET_TIPS, "x"), m.Ret(C.OUT_MEMBER, boss.Id), m.Ret(C.CHANGE_PARTY_SHOUHU, (byte)2) });
            Assert.Equal(E(PartyReturn.BOSS_CANT_LEAVE), boss.Ret(C.LEAVE_PARTY));
            // Positions can only be set for members of the leader's guild.
            Assert.Equal(E(PartyReturn.MEMBER_NOT_EXIST), boss.Ret(C.SET_POSITION, o.Id, (byte)PartyPosition.Second));
            Assert.Equal(0, boss.Ret(C.SET_POSITION, m.Id, (byte)PartyPosition.Second));
            Assert.Equal(E(PartyReturn.NO_CONDITION), m.Ret(C.OUT_MEMBER, boss.Id));   // 副会长不能踢会长
            // Setting condition Cant closes the guild to new joins.
            Assert.Equal(0, boss.Ret(C.SET_INFO, (byte)PartyJoinCondition.Cant, 1u, (ushort)10));
            Assert.Equal(E(PartyReturn.CANT_JOIN), o.Ret(C.JOIN_PARTY, gid));

            uint[] h = Scene.Server.Accounts["gd_mem6"].Heroes.Select(x => x.heroId).ToArray();
            // Each account may dispatch two heroes: the first succeeds, the same hero again is
            // refused, a second hero succeeds and a third is over the limit.
            Assert.Equal(new[] { (ushort)0, E(PartyReturn.HIRER_HAD_EXIST), (ushort)0, E(PartyReturn.HIRER_MORE) },
                new[] { m.Ret(C.JOIN_HIRER, h[0]), m.Ret(C.JOIN_HIRER, h[0]), m.Ret(C.JOIN_HIRER, h[1]), m.Ret(C.JOIN_HIRER, h[2]) });
            Assert.NotEqual(0, boss.Ret(C.REMOVE_HIRER, h[0]));                   // 不是自己的佣兵

            // With no gems only the free first change works; a paid change and a gem upgrade both
            // fail.
            Scene.Server.Accounts["gd_boss6"].Baoshi = 0;
            Assert.Equal(0, boss.Ret(C.CHANGE_PARTY_SHOUHU, (byte)3));            // 第一次免费
            Assert.NotEqual(0, boss.Ret(C.CHANGE_PARTY_SHOUHU, (byte)2));
            Assert.NotEqual(0, boss.Ret(C.UP_SHOUHU, (byte)PlayeInfoType.Baoshi));
        }
    }
}

// 另一个账号：裸连服务器替身，登录、进入游戏，发请求、读回包
class Raw : IDisposable
{
    /// <summary>
    /// The 5000 ms receive timeout makes a missing reply throw instead of hanging the test.
    /// </summary>
    readonly Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) { ReceiveTimeout = 5000 };
    public readonly uint Id;

    public Raw(string name)
    {
        sock.Connect("127.0.0.1", LoginPanel.serverPort_);
        // Login reply: Skip(2) passes the result code, one string and one ushort are discarded,
        // and the next string is sent with ENTER_GAME; the account id is the uint six bytes into
        // that reply.
        BinaryStream r = Ask(MSGTYPE_C2LOGIN.PLAYER_LOGIN, MSGTYPE_LOGIN2C.PLAYER_LOGIN_RET, name, "123", 1u).Skip(2);
        r.ReadString();
        r.ReadUInt16();
        Id = Ask(C.ENTER_GAME, MSGTYPE_LOGIC2C.ENTER_GAME, r.ReadString()).Skip(6).ReadUInt32();
    }

    // 公会请求的回包 id 为请求 id + 1000，先读 ret
    public ushort Ret(ushort id, params object[] body) { return Ask(id, (ushort)(id + 1000), body).ReadUInt16(); }
    /// <summary>
    /// The constructor's login and enter-game calls name their reply ids explicitly through the
    /// private overload instead.
    /// </summary>
    public BinaryStream Ask(ushort id, params object[] body) { return Ask(id, (ushort)(id + 1000), body); }

    BinaryStream Ask(ushort id, ushort reply, params object[] body)
    {
        BinaryStream b = new BinaryStream(id);
        foreach (object o in body)
            if (o is string s) b.WriteString(s); else if (o is byte y) b.WriteByte(y); else if (o is ushort u) b.WriteUShort(u); else b.WriteUint((uint)o);
        // The packet is finished with SetPackage before Length is read and its bytes are copied
        // out and sent.
        b.SetPackage();
        byte[] bytes = new byte[b.Length];
        b.Read(bytes, 0, bytes.Length);
        sock.Send(bytes);
        return Read(reply);
    }

    public BinaryStream Read(ushort id)
    {
        while (true)
        {
            // Each frame starts with a little-endian ushort total length that counts these two
            // bytes, so a length of 10 means 8 more bytes.
            byte[] head = Recv(2), rest = Recv((head[0] | head[1] << 8) - 2);
            BinaryStream r = new BinaryStream();
            r.Write(head, 0, 2);
            r.Write(rest, 0, rest.Length);
            r.HandlePakage();
            r.SetReadPos(BinaryStream.HEAD_SIZE);
            // Frames with other ids are dropped until the wanted one arrives; a push dropped here
            // can't be read later.
            if (r.msgID == id) return r;
        }
    }

    byte[] Recv(int n)
    {
        byte[] b = new byte[n];
        for (int got = 0; got < n;)
        {
            // Receive may return fewer bytes than asked, so it loops; 0 means the server closed
            // the connection.
            int k = sock.Receive(b, got, n - got, SocketFlags.None);
            if (k <= 0) throw new Exception("closed");
            got += k;
        }
        return b;
    }

    public void Dispose() { sock.Close(); }
}

static class StreamSkip
{
    /// <summary>
    /// Sets the read position to HEAD_SIZE + n from the start, however much was already read.
    /// </summary>
    public static BinaryStream Skip(this BinaryStream r, int n) { r.SetReadPos(BinaryStream.HEAD_SIZE + n); return r; }
}
