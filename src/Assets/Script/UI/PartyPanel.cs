/*
 * Drives the guild (party) screen: Init fills the header, member rows and, for members above
 * Common rank, the application list from a party_info_t, and Start wires every button through
 * CtrlEventManager with an int flag passed back to the handler. Most actions come in pairs: a
 * ...Sen method writes a message to the server, and a public ...Ret method applies the change to
 * PartyInfo_ and the widgets, so local state changes only in the Ret half. The selecting and
 * OperatMan fields carry the clicked row from a Sen or click handler to the later Ret or
 * ChangeMemberPosition call. Sub-panels (admin, settings, announcement, applications, icon picker)
 * are shown and hidden with NGUITools.SetActive, while hire, guardian and shop panels are created
 * as new prefabs beside this one.
 */
using System.Collections.Generic;
using UnityEngine;

public class PartyPanel : MonoBehaviour
{
    private const string PREFAB_SELECTICON = "SelectIcon";
    private const string PREFAB_GUILDMAN = "GuildMan";
    private const string PREFAB_APPLICATIONITEM = "ApplicationItem";
    private const string PREFAB_HIREPANEL = "HirePanel";
    private const string PREFAB_GUARDIANPANEL = "GuardianPanel";
    private const string PREFAB_SHOPPANEL = "ShopPanel";

    // 现有最大公会头像数量 配表..
    private const int NowMaxIconNum = 12;

    internal party_info_t PartyInfo_;    //记录公会信息
    /// <summary>
    /// Set by Init when any member holds the PartyDeputy position, cleared before the scan.
    /// </summary>
    internal bool isHaveView = false;   //是否公会中已有副会长..

    /// <summary>
    /// Icon ID picked in the settings panel; sent by GuildSetSen and copied into PartyInfo_.icon
    /// only in GuildSetRet.
    /// </summary>
    private uint nowIconID;

    private PartyPosition MyPosition;
    private Transform selecting;
    /// <summary>
    /// Member row last opened by MemberOperat, consumed and cleared by ChangeMemberPosition.
    /// </summary>
    private GuildMan OperatMan;
    private uint GuildMaxCount;

    /// <summary>
    /// Minus and Add serve both as click flags for the arrow buttons and as the step added in
    /// ChangeNeedLv and ChangeType.
    /// </summary>
    private int Minus = -1;
    private int Add = 1;
    /// <summary>
    /// Gap in pixels between icons in the picker grid.
    /// </summary>
    private int Spacing = 10;

    /// <summary>
    /// Bounds for the required join level; ChangeNeedLv never steps past them, e.g. at 80 the right
    /// arrow does nothing.
    /// </summary>
    private int MinLv = 10;
    private int MaxLv = 80;

    private int type = 1;
    /// <summary>
    /// Setting this also refreshes LevelLabel, so the label always shows the value that GuildSetSen
    /// will send.
    /// </summary>
    private int NeedLv
    {
        get
        {
            return needLv;
        }
        set
        {
            needLv = value;
            LevelLabel.text = value.ToString();
        }
    }
    private int needLv;

    /// <summary>
    /// Accepts only 0 to 2; any other value shows a tip and leaves type and TypeLabel unchanged.
    /// </summary>
    private int Type
    {
        get
        {
            return type;
        }
        set
        {
            if (value > 2 || value < 0)
            {
                UtilManager.IsNullTips(null, "加入权限数据有误");
                return;
            }
            type = value;
            switch ((PartyJoinCondition)type)
            {
                case PartyJoinCondition.Every:
                    TypeLabel.text = "任何人都可加入";
                    break;
                case PartyJoinCondition.Check:
                    TypeLabel.text = "需要验证才可加入";
                    break;
                case PartyJoinCondition.Cant:
                    TypeLabel.text = "任何人都不可加入";
                    break;
            }
        }
    }

    private uint GuildIDInt
    {
        set
        {
            GuildID.text = "[ff8f38]公会ID : [ffffff]" + value;
        }
    }

    private uint GuildLevel
    {
        set
        {
            Level.text = "公会等级 : " + value;
        }
    }

    /// <summary>
    /// Both labels use GuildMaxCount, so it must be set before this is assigned, as Init does.
    /// </summary>
    private int GuildCountInt
    {
        set
        {
            GuildCount.text = "[ff8f38]成员 : [ffffff]" + value + "/" + GuildMaxCount;
            GuildCount_Application.text = "[ff8f38]公会成员数量:     [ffffff]" + value + "/" + GuildMaxCount;
        }
    }

    //party 面板
    public Transform Btn_Quit_Main;
    public Transform MainPanels;    //该界面的所有东西

    public UITexture Head;          //公会头像

    public UILabel GuildID;         //公会ID

    public UILabel Level;           //公会等级

    public UILabel GuildCount;      //公会人数  数量/最多数量

    public UILabel Name;            //公会名称

    public UISlider GuildExp;       //公会经验值

    public Transform MemberList;    //公会成员列表


    //公会管理界面
    public GameObject AdminPanel;
    public Transform GuildAdmin;    //公会管理

    //关闭
    public Transform Admin_Btn_Quit;
    public GameObject RedIcon_GuildAdmin;
    //解散公会
    public Transform DissolutionGuild;
    public GameObject DissolutionTips;
    public Transform Yes_DissolutionTips;
    public Transform Cancel_DissolutionTips;
    //公会设置
    public Transform GuildSet;
    public GameObject GuildSetPanel;
    public Transform Set_Btn_Quit;
    public Transform Set_Cancel;
    public Transform ChangeSet;         //确认修改
    public Transform Change_Icon;
    public UITexture Icon;              //新选择的头像 Icon
    //修改面板
    public GameObject SelectPanel;
    public GameObject SelectContent;
    public Transform Left_GuildType;
    public Transform Right_GuildType;
    public UILabel TypeLabel;           //公会权限
    public Transform Left_NeedLv;
    public Transform Right_NeedLv;
    public UILabel LevelLabel;          //最低等级需要
    //修改公会宣言
    public Transform ChangeTips;
    public GameObject ChangeTipsPanel;
    public UIInput Tips;
    public Transform Btn_Quit_ChangeTips;
    public Transform Change;
    //公会申请名单
    public Transform ApplicationList;
    public GameObject ApplicationPanel;
    public UILabel GuildCount_Application;
    public UIGrid Grid_Application;
    public Transform Clear;
    public Transform Btn_Quit_Application;
    public GameObject RedIcon_GuildApplicition;
    //公会雇佣
    public UILabel TipsContent;
    public Transform GuildHire;
    //操作面板
    public OperationPanel OperatPanel;
    //公会守护兽
    public Transform GuildGuardian;
    public Transform GuildShop;

    public static PartyPanel Instance_;

    // Use this for initialization
    void Start()
    {
        // Apply clipping settings to the panel and its content root before anything is shown.
        UtilManager.SetClipPanelWork(transform);
        UtilManager.SetClipPanelWork(MainPanels);
        Instance_ = this;

        // The admin panel starts hidden and is opened only from the GuildAdmin button.
        NGUITools.SetActive(AdminPanel, false);

        //main Panel
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Quit_Main), Quit, 0);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(GuildAdmin), ShowAdminPanel, 0);

        //管理界面
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Admin_Btn_Quit), HideAdminPanel, 0);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(DissolutionGuild), ShowDissolutionTips, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Yes_DissolutionTips), Dissolution, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Cancel_DissolutionTips), HideDissolutionTips, 0);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(GuildSet), ShowGuildSetPanel, 0);
        //设置界面
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Set_Btn_Quit), HideGuildSetPanel, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Set_Cancel), HideGuildSetPanel, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(ChangeSet), GuildSetSen, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Icon.transform), ShowChangeIcon, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Change_Icon), ShowChangeIcon, 0);
        // The arrows pass Minus or Add as the flag, which ChangeType and ChangeNeedLv read as the
        // step direction.
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Left_GuildType), ChangeType, Minus);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Right_GuildType), ChangeType, Add);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Left_NeedLv), ChangeNeedLv, Minus);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Right_NeedLv), ChangeNeedLv, Add);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(ChangeTips), ShowChangeTips, 0);
        //修改公会宣言面板
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Quit_ChangeTips), HideChangeTips, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Change), ChangeTipsSen, 0);


        CtrlEventManager.AddClickListen(UtilManager.GetFullName(ApplicationList), ShowApplicationPanel, 0);
        //申请名单界面
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Clear), ClearApplicationListSen, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Quit_Application), HideApplicationPanel, 0);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(GuildHire), ShowHireSen, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(GuildGuardian), ShowGuardianPanelSen, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(GuildShop), ShowPartyShopPanel, 0);

        // Icons are built once here; Type and NeedLv get starting values, and ShowGuildSetPanel
        // replaces them from PartyInfo_ whenever it is set.
        CreateSelectIcon();
        Type = 2;
        NeedLv = 32;
    }

    //公会商店面板
    private void ShowPartyShopPanel(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // The shop needs guild level 3; below that only a tip is shown.
        if (PartyInfo_.level < 3)
        {
            UtilManager.IsNullTips(null, "公会达到三级后开启公会商店");
            return;
        }
        //显示公会商店
        string shopPanelPath = GamePath.S_PATH_UI + PREFAB_SHOPPANEL;
        GameObject shopPanel = ResourceManager.CreatePrefabToParent(shopPanelPath, transform.parent, 0, 0, " ");
		shopPanel.GetComponent<ShopPanel>().setShopPanel(ShopPanel.SHOP_UNION);
        // The guild panel is hidden, not destroyed, so its state survives while the shop is open.
        NGUITools.SetActive(gameObject, false);
    }

    //公会守护兽面板
    private void ShowGuardianPanelSen(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // Only requests the guardian data; the panel is opened by ShowGuardianPanelRet with the
        // reply.
        BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.GET_SHOUHU);
        GameCenter.instance_.network_.StreamToServer(bs);
    }
    //显示公会守护兽界面
    public void ShowGuardianPanelRet(party_shouhu_t shouhu)
    {
        // Guilds below level 2 get a tip and no panel.
        if (PartyInfo_.level < 2)
        {
            UtilManager.IsNullTips(null, "公会暂时没有守护兽");
            return;
        }
        // Stage and level outside 1 to 10 are replaced with stage 1, level 1 and zero exp so the
        // guardian panel still opens with valid data.
        if (shouhu.ShouhuJie <= 0 || shouhu.ShouhuLevel <= 0 || shouhu.ShouhuJie > 10 || shouhu.ShouhuLevel > 10)
        {
            UtilManager.IsNullTips(null, "当前个人守护兽等级或阶级有误,使用1级1阶数据,请勿升级..升级会出错");
            shouhu.ShouhuJie = 1; shouhu.ShouhuLevel = 1; shouhu.ShouhuExp = 0;
        }
        string guardianPath = GamePath.S_PATH_UI + PREFAB_GUARDIANPANEL;
        GameObject guardian = ResourceManager.CreatePrefabToParent(guardianPath, transform.parent, 0, 0, " ");
        guardian.GetComponent<GuardianPanel>().
            Init(PartyInfo_.members, shouhu, PartyInfo_.shouhuType, PartyInfo_.shouhuCount, (byte)MyPosition);
    }

    /// <summary>
    /// Reads the member into a local, changes its position and writes it back, so the list is
    /// updated even if the element is a value type; then updates the clicked row. Needs OperatMan
    /// set by MemberOperat first, and clears it afterwards.
    /// </summary>
    public void ChangeMemberPosition(byte memberPosition, int index)
    {
        party_member_t m = PartyInfo_.members[index];
        m.position = memberPosition;
        PartyInfo_.members[index] = m;
        OperatMan.IdentityInt = memberPosition;                 // 在公会界面显示全局修改...  
        OperatMan = null;
    }

    //创建头像列表
    void CreateSelectIcon()
    {
        string selectIconPath = GamePath.S_PATH_UI + PREFAB_SELECTICON;
        
        // Lays icons out five per row: for i = 7 the row is 7 / 5 = 1 and the column 7 % 5 = 2, so
        // it moves down one and right two steps of (height + Spacing), and its click flag is icon
        // ID 8.
        for (int i = 0; i < NowMaxIconNum; i++)
        {
            GameObject icon = NGUITools.AddChild(SelectContent, (GameObject)Resources.Load(selectIconPath));
            icon.name = PREFAB_SELECTICON + i;
            UITexture texture = icon.GetComponent<UITexture>();
            texture.mainTexture = ResourceManager.GetHeroHeadTexture((i + 1).ToString(), false);
            icon.transform.localPosition += Vector3.down * (i / 5) * (texture.height + Spacing)
                + Vector3.right * (i % 5) * (texture.height + Spacing);
            CtrlEventManager.AddClickListen(UtilManager.GetFullName(icon.transform), ChangeIcon, i + 1);
        }
    }

    //退出公会面板
    void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        Destroy(gameObject);
    }

    //显示雇佣面板发送
    void ShowHireSen(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // The hire panel is created only after the guild manager's refresh finishes and calls
        // ShowHireRet.
        GameCenter.instance_.partyMgr_.RefreshSen(ShowHireRet);
    }

    //显示雇佣面板接收
    public void ShowHireRet()
    {
        string hirePanelPath = GamePath.S_PATH_UI + PREFAB_HIREPANEL;
        GameObject hirePanel = ResourceManager.CreatePrefabToParent(hirePanelPath, transform.parent, 0, 0, " ");
        hirePanel.GetComponent<HirePanel>().Init();
    }

    //隐藏申请面板
    void HideApplicationPanel(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(ApplicationPanel, false);
    }

    //清空申请列表发送
    void ClearApplicationListSen(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.CLEAR_JOIN_LIST);
        GameCenter.instance_.network_.StreamToServer(bs);
    }

    //清空申请列表接收
    public void ClearApplicationListRet()
    {
        //清空Grid
        Transform grid = Grid_Application.transform;
        // Destroy is deferred to the end of the frame, so childCount and the child indexes stay
        // stable while this loop runs.
        for (int i = 0, count = grid.childCount; i < count; i++)
        {
            Destroy(grid.GetChild(i).gameObject);
        }
        // With the list empty, both red dot markers for pending applications are turned off.
        PartyInfo_.joinList.Clear();
        NGUITools.SetActive(RedIcon_GuildAdmin, false);
        NGUITools.SetActive(RedIcon_GuildApplicition, false);
    }

    //显示申请名额panel
    void ShowApplicationPanel(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(ApplicationPanel, true);
        NGUITools.SetActive(AdminPanel, false);
    }

    //修改公告发送
    void ChangeTipsSen(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        UtilManager.Log("先判断有没有跟之前的一样");
        // An empty text or one equal to the current announcement is dropped without sending.
        if (string.IsNullOrEmpty(Tips.value) || Tips.value == TipsContent.text)
        {
            return;
        }
        UtilManager.Log("修改公告为" + Tips.value);
        BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.SET_TIPS);
        bs.WriteString(Tips.value);
        GameCenter.instance_.network_.StreamToServer(bs);
    }

    //修改公告接收
    public void ChangeTipsRet()
    {
        UtilManager.Log("修改成功");
        // Tips.value is read here, so the input must not be changed between ChangeTipsSen and this
        // reply.
        TipsContent.text = Tips.value;
        Tips.value = string.Empty;
        NGUITools.SetActive(ChangeTipsPanel, false);
    }

    //隐藏修改宣言界面
    void HideChangeTips(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(ChangeTipsPanel, false);
    }

    //显示修改宣言界面
    void ShowChangeTips(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(ChangeTipsPanel, true);
        NGUITools.SetActive(AdminPanel, false);
    }

    //公会设置发送  修改公会加入权限
    void GuildSetSen(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // Payload order is join condition byte, icon ID uint, required level ushort.
        BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.SET_INFO);
        bs.WriteByte((byte)Type);
        bs.WriteUint(nowIconID);
        bs.WriteUShort((ushort)NeedLv);
        GameCenter.instance_.network_.StreamToServer(bs);
    }

    //公会设置接收
    public void GuildSetRet()
    {
        UtilManager.Log("修改公会设置成功");
        // Local guild data and the header icon change only once the server confirms the settings.
        Head.mainTexture = Icon.mainTexture;
        PartyInfo_.needLevel = (ushort)NeedLv;
        PartyInfo_.icon = nowIconID;
        PartyInfo_.joinCondition = (byte)Type;
        NGUITools.SetActive(GuildSetPanel, false);
    }

    //修改头像确认
    void ChangeIcon(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // The flag is the icon ID given in CreateSelectIcon, and the preview uses the texture of
        // the clicked icon.
        nowIconID = (uint)flag;
        Icon.mainTexture = ((CtrlEventAcceptor)acceptor).GetComponent<UITexture>().mainTexture;
        NGUITools.SetActive(SelectPanel, false);
    }

    //修改加入等级
    void ChangeNeedLv(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        if (flag == Minus && NeedLv > MinLv)          //-
        {
            NeedLv += Minus;
        }
        else if (flag == Add && NeedLv < MaxLv)            //+
        {
            NeedLv += Add;
        }
    }

    //修改加入权限
    void ChangeType(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // Checks the backing field first so the arrows stop at 0 and 2 instead of reaching the
        // setter's error tip.
        if (flag == Minus && type > 0)         //-
        {
            Type += Minus;
        }
        else if (flag == Add && type < 2) //+
        {
            Type += Add;
        }
    }

    //显示修改Icon的Panel
    void ShowChangeIcon(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(SelectPanel, true);
    }

    //隐藏公会设置面板
    void HideGuildSetPanel(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(GuildSetPanel, false);
    }

    //显示公会设置面板
    void ShowGuildSetPanel(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // Loads the saved settings into the editor each time it opens, discarding unsent edits.
        if (PartyInfo_ != null)
        {
            NeedLv = PartyInfo_.needLevel;
            Type = PartyInfo_.joinCondition;
            Icon.mainTexture = ResourceManager.GetHeroHeadTexture(PartyInfo_.icon.ToString(), false);
        }
        NGUITools.SetActive(GuildSetPanel, true);
        NGUITools.SetActive(AdminPanel, false);
    }

    //隐藏的解散公会面板
    void HideDissolutionTips(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(DissolutionTips, false);
    }

    //解散发送
    void Dissolution(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(DissolutionTips, false);
    }

    //显示的解散公会面板
    void ShowDissolutionTips(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(DissolutionTips, true);
        NGUITools.SetActive(AdminPanel, false);
    }

    //关闭公会操作面板
    void HideAdminPanel(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(AdminPanel, false);
    }

    //显示公会操作面板
    void ShowAdminPanel(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(AdminPanel, true);
    }

    //初始化数据
    public void Init(party_info_t partyInfo, string partyName, string partyTips, byte position)
    {
        // Shows the guild ID as a tip.
        UtilManager.IsNullTips(null, partyInfo.id.ToString());
        PartyInfo_ = partyInfo;
        // Icon IDs above 12, the number of icons in the picker, fall back to icon 1.
        if (PartyInfo_.icon > 12) // 由于玩家自定义的头像客户端不是key值是index
            PartyInfo_.icon = 1;
        Head.mainTexture = ResourceManager.GetHeroHeadTexture(PartyInfo_.icon.ToString(), false);
        nowIconID = PartyInfo_.icon;
        GuildIDInt = PartyInfo_.id;
        GuildLevel = PartyInfo_.level;

        // The level's table row gives the exp needed and the member cap; the float cast keeps the
        // bar from integer division, e.g. 50 / 200 gives 0.25.
        CPartyExp exp = DataManager.GetPartyExp(PartyInfo_.level);
        GuildExp.value = (float)PartyInfo_.exp / exp.exp;
        GuildMaxCount = exp.count;

        GuildCountInt = PartyInfo_.members.Count;
        Name.text = partyName;
        TipsContent.text = string.IsNullOrEmpty(partyTips) ? "会长很懒,没有写公会宣言" : partyTips;
        //初始化成员列表
        UtilManager.Log("partyInfo.members.Count=" + PartyInfo_.members.Count);
        string guildManPath = GamePath.S_PATH_UI + PREFAB_GUILDMAN;
        // Sorts members by ascending level before building the rows, so row i matches members[i]
        // and its click flag i.
        PartyInfo_.members.Sort(delegate(party_member_t a, party_member_t b) { return a.level - b.level; });
        isHaveView = false;
        for (int i = 0; i < PartyInfo_.members.Count; i++)
        {
            GameObject guildMan = ResourceManager.CreatePrefabToParent(guildManPath, MemberList, 0, 0, " ");
            guildMan.name = PREFAB_GUILDMAN + i;
            GuildMan man = guildMan.GetComponent<GuildMan>();
            man.Init(PartyInfo_.members[i]);
            // Rows stack downward by their sprite height times the index.
            guildMan.transform.localPosition += Vector3.down * (int)guildMan.GetComponent<UISprite>().height *i;
            CtrlEventManager.AddClickListen(UtilManager.GetFullName(guildMan.transform), MemberOperat, i);

            //判断该公会中是否有副会长..  
            // 写在这个for循环里面  不需要额外再逻辑中循环..
            // 主要用于判断 公会可以提升位置 还是只有普通的人..
            if (PartyInfo_.members[i].position == (byte)PartyPosition.PartyDeputy)
            {
                isHaveView = true;
            }
        }

        //若为公会成员申请公会(我)未加入..
        MyPosition = (PartyPosition)position;
        // Common rank or position 0 cannot manage the guild, so the admin panel and its button are
        // destroyed instead of hidden.
        if (MyPosition == PartyPosition.Common || (int)MyPosition == 0)
        {
            Destroy(AdminPanel);
            Destroy(GuildAdmin.gameObject);
        }
        else //若成功加入公会
        {
            // The clear-all button shows only when there are at least 10 applications.
            if (PartyInfo_.joinList.Count < 10)
            {
                NGUITools.SetActive(Clear.gameObject, false);
            }
        
            guildManPath = GamePath.S_PATH_UI + PREFAB_APPLICATIONITEM;
            for (int i = 0; i < PartyInfo_.joinList.Count; i++)
            {
                GameObject applicationItem = NGUITools.AddChild(Grid_Application.gameObject, (GameObject)Resources.Load(guildManPath));
                ApplicationItem item = applicationItem.GetComponent<ApplicationItem>();
                applicationItem.name = PREFAB_APPLICATIONITEM + i;
                item.Init(PartyInfo_.joinList[i]);
                // Each button carries the applicant's player ID as its flag, cast to int here and
                // back to uint when sent.
                CtrlEventManager.AddClickListen(UtilManager.GetFullName(item.Agree), AgreeIntoSen, (int)PartyInfo_.joinList[i].playerId);
                CtrlEventManager.AddClickListen(UtilManager.GetFullName(item.Refuse), RefuseIntoSen, (int)PartyInfo_.joinList[i].playerId);
            }
            // Pending applications light both red dots, and the grid is laid out again next
            // update.
            if (PartyInfo_.joinList.Count > 0)
            {
                NGUITools.SetActive(RedIcon_GuildAdmin, true);
                NGUITools.SetActive(RedIcon_GuildApplicition, true);
                Grid_Application.repositionNow = true;
            }
        }
    }

    //成员操作
    void MemberOperat(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // Clicks from members without admin rights, or on one's own row, are ignored.
        if (MyPosition == PartyPosition.Common || (int)MyPosition == 0)
            return;
        if (PartyInfo_.members[flag].playerId == UtilManager.GetPlayerInfo().id)
            return;
        NGUITools.SetActive(OperatPanel.gameObject, true);
        OperatPanel.Init((byte)MyPosition, PartyInfo_.members[flag], flag);
        // Remembers the row so ChangeMemberPosition can update its display after the operation
        // panel acts.
        OperatMan = ((CtrlEventAcceptor)acceptor).GetComponent<GuildMan>();
    }

    //拒绝申请发送
    void RefuseIntoSen(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // The button's parent is the application row; RefuseIntoRet reads its ApplicationItem and
        // destroys it.
        selecting = ((CtrlEventAcceptor)acceptor).transform.parent;
        BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.REMOVE_JOINER);
        bs.WriteUint((uint)flag);
        GameCenter.instance_.network_.StreamToServer(bs);
    }

    //同意申请发送
    void AgreeIntoSen(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // The request is blocked locally when the member count has reached the level's cap.
        if (PartyInfo_.members.Count >= GuildMaxCount)
        {
            UtilManager.IsNullTips(null, "公会人数已满.操作失败.");
            return;
        }
        selecting = ((CtrlEventAcceptor)acceptor).transform.parent;
        BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.AGREE_JOIN);
        bs.WriteUint((uint)flag);
        GameCenter.instance_.network_.StreamToServer(bs);
    }

    //拒绝申请接收
    public void RefuseIntoRet()
    {
        // Removes the joinList entry equal to the row's Info_, then the row; selecting must still
        // hold the row set by RefuseIntoSen.
        PartyInfo_.joinList.Remove(selecting.GetComponent<ApplicationItem>().Info_);
        Destroy(selecting.gameObject);
        Grid_Application.repositionNow = true;
        selecting = null;
        if (PartyInfo_.joinList.Count == 0)
        {
            NGUITools.SetActive(RedIcon_GuildAdmin, false);
            NGUITools.SetActive(RedIcon_GuildApplicition, false);
        }
    }

    //同意申请接收
    public void AgreeIntoRet()
    {
        // Builds the new member from the application with PartyLow rank, moves it from joinList to
        // members, and rebuilds the rows.
        party_join_t jm = selecting.GetComponent<ApplicationItem>().Info_;
        party_member_t member = new party_member_t();
        member.position = (byte)PartyPosition.PartyLow;
        member.playerId = jm.playerId;
        member.name = jm.name;
        member.level = jm.level;
        member.icon = jm.icon;
        PartyInfo_.joinList.Remove(jm);
        PartyInfo_.members.Add(member);
        ReSetMemberList();
        Destroy(selecting.gameObject);
        Grid_Application.repositionNow = true;
        selecting = null;

        if (PartyInfo_.joinList.Count == 0)
        {
            NGUITools.SetActive(RedIcon_GuildAdmin, false);
            NGUITools.SetActive(RedIcon_GuildApplicition, false);
        }
    }


    //重置公会成员列表
    void ReSetMemberList()
    {
        // Sorts by descending level, then reuses existing rows for the first childCount members,
        // creates rows for the rest, and destroys any extra rows; for example, going from 5
        // members to 4 reinits rows 0 to 3 and destroys row 4. Reused rows keep their click flag
        // i, which stays valid because row i is reinitialised with members[i].
        PartyInfo_.members.Sort(delegate(party_member_t a, party_member_t b) { return b.level - a.level; });
        string guildManPath = GamePath.S_PATH_UI + PREFAB_GUILDMAN;
        for (int i = 0; i < PartyInfo_.members.Count; i++)
        {
            if (MemberList.childCount > i)
            {
                Transform gm = MemberList.GetChild(i);
                GuildMan oldMan = gm.GetComponent<GuildMan>();
                oldMan.Init(PartyInfo_.members[i]);
                continue;
            }
            GameObject guildMan = ResourceManager.CreatePrefabToParent(guildManPath, MemberList.transform, 0, 0, " ");
            guildMan.name = PREFAB_GUILDMAN + i;
            GuildMan man = guildMan.GetComponent<GuildMan>();
            man.Init(PartyInfo_.members[i]);
            guildMan.transform.localPosition += Vector3.down * (int)guildMan.GetComponent<UISprite>().height * i;
            CtrlEventManager.AddClickListen(UtilManager.GetFullName(guildMan.transform), MemberOperat, i);
        }
        if (MemberList.childCount > PartyInfo_.members.Count)
        {
            for (int i = PartyInfo_.members.Count; i < MemberList.childCount; i++)
            {
                Transform gm = MemberList.GetChild(i);
                Destroy(gm.gameObject);
            }
        }
    }

    //移除公会成员
    public void RemoveMember(party_member_t member)
    {
        // Removes the first entry equal to member, refreshes the count label, then rebuilds the
        // rows.
        PartyInfo_.members.Remove(member);
        GuildCountInt = PartyInfo_.members.Count;
        ReSetMemberList();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
