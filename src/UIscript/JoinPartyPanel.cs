/*
 * Runs the guild join screen: three tabs (join list, search, create) that are swapped by toggling
 * panels, plus an icon picker. Init fills the join list from a list of JoinPartyInfo, and
 * FindGuild and OnCreateSend later search that same list. Each row's join button carries its list
 * index back to OnJoinSen. Join and create requests go to the server as binary messages 531 and
 * 528. OnJoinRet and OnCreateRet update player data and call TurnToParty, which swaps this panel
 * for the party transit panel; OnJoinSen reaches TurnToParty through the static instance_ that
 * Start sets.
 */
using UnityEngine;
using System.Collections.Generic;
public class JoinPartyPanel : MonoBehaviour {
    public CtrlEventAcceptor btnQuit_, btnCreate_, btnFind_, btnJoin_,btnSelect_,btnCreateSend_;
    public GameObject createPanel_, findPanel_, joinPanel_,selectPanel_,selectContent_;
    public UIGrid grid_JoinPanel;
    public Transform grid_FindPanel;
    public UIInput nameInput_, findInput_;
    public UITexture btnIcon_;
    public Transform btn_Find_Guild;
    const string PREFAB_GUILDITEM = "GuildItem";
    const string PREFAB_SELECTICON = "SelectIcon";
    const string PREFAB_PARTYTRANSITPANEL = "PartyTransitPanel";
    /// <summary>
    /// Backing list for the join grid: row click flags index into it, and the search and
    /// duplicate-name checks read it. It stays null until Init or TestFun assigns it.
    /// </summary>
    List<JoinPartyInfo> partyItemInfos;
    public static JoinPartyPanel instance_;
    /// <summary>
    /// Local gates for creating a guild: player level must be at least CreatePartyLevel and gems at
    /// least CreatePartyBaoshi, which OnCreateRet also deducts.
    /// </summary>
    internal uint CreatePartyLevel = 10;
    internal uint CreatePartyBaoshi = 1000;
    /// <summary>
    /// nowIconID is the head icon sent with a create request and starts at 1 to match the texture
    /// Start shows. guildId holds the parsed search id for GuildMatch, because the List.Find
    /// predicate takes no extra argument.
    /// </summary>
    uint nowIconID=1, guildId;
    /// <summary>
    /// Gap in pixels between icons in the selector grid.
    /// </summary>
    int Spacing = 10;
    /// <summary>
    /// Fills the join grid with ten generated entries with ids 1–10, member counts 1–49, icons 1–28
    /// and levels 32–49. Unlike Init, it registers no join click listeners.
    /// </summary>
    void TestFun() {
        partyItemInfos = new List<JoinPartyInfo>();
        string path = GamePath.S_PATH_UI + PREFAB_GUILDITEM;
        for (int i = 0; i < 10; i++) {
            GameObject item = ResourceManager.CreatePrefabToParent(path, grid_JoinPanel.transform, 0, 0, " ");
            item.name = PREFAB_GUILDITEM + i;
            JoinPartyInfo info = new JoinPartyInfo();
            info.count = (uint)Random.Range(1, 50);
            info.icon = (uint)Random.Range(1, 29);
            info.id = (uint)(i+ 1);
            info.name = "第" + (10 - i) + "个公会,id=" + (i+1);
            info.needLevel = (ushort)Random.Range(32, 50);
            info.tips = "公告要显得霸气一点  87 87 87 87 87 87 87";
            item.GetComponent<GuildItem>().Init(info);
            this.partyItemInfos.Add(info);
        }
        grid_JoinPanel.repositionNow = true;
    }
	// Use this for initialization
	void Start () {
        // Set first so that OnJoinSen, which calls through instance_, works once the panel has
        // started.
        instance_ = this;
        // Listeners are keyed by each control's full transform path. The icon texture and the
        // select button both open the picker.
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btnQuit_.transform), OnClose);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btnCreate_.transform), OnCreate);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btnFind_.transform), OnFind);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btnJoin_.transform), OnJoinPanel);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btnSelect_.transform), OnSelect);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btnIcon_.transform), OnSelect);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btnCreateSend_.transform), OnCreateSend);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_Find_Guild), FindGuild);
        UtilManager.SetClipPanelWork(grid_JoinPanel.transform.parent.parent);

        // The panel opens on the join tab, with the search, create and picker panels hidden.
        createPanel_.SetActive(false);
        findPanel_.SetActive(false);
        joinPanel_.SetActive(true);
        selectPanel_.SetActive(false);

        // Builds the picker and shows icon 1, matching the starting value of nowIconID.
        CreateSelectIcon();
        this.btnIcon_.mainTexture = ResourceManager.GetHeroHeadTexture(nowIconID.ToString());
	}
    /// <summary>
    /// Adopts infos as the backing list and spawns one GuildItem per entry, from last to first.
    /// Each join button is registered with its index as flag, so OnJoinSen reads the same entry.
    /// With three infos, the first row made is named GuildItem2 and its button passes 2, which
    /// reads infos[2].
    /// </summary>
    public void Init(List<JoinPartyInfo> infos)
    {
        this.partyItemInfos = infos;
        string path = GamePath.S_PATH_UI + PREFAB_GUILDITEM;
        for (int i = infos.Count - 1; i >= 0; i--)
        {
            GameObject item = ResourceManager.CreatePrefabToParent(path, grid_JoinPanel.transform, 0, 0, " ");
            item.name = PREFAB_GUILDITEM + i;
            GuildItem gi = item.GetComponent<GuildItem>();
            gi.Init(infos[i]);
           
            CtrlEventManager.AddClickListen(UtilManager.GetFullName( gi.Btn_Join), OnJoinSen, i);
        }
        grid_JoinPanel.repositionNow = true;
       

    }

    /// <summary>
    /// Handles a row's join click, where flag is the index from Init. A player below the entry's
    /// needLevel gets a tip and nothing is sent. A gonghuiId of 0 means no guild yet, so message
    /// 531 is sent with the guild id. Otherwise the player already has a guild and goes straight to
    /// the party screen.
    /// </summary>
    private void OnJoinSen(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        if (partyItemInfos[flag].needLevel > UtilManager.GetPlayerInfo().level)
        {
            UtilManager.IsNullTips(null, "等级不足,无法加入.");
            return;
        }
        if (UtilManager.GetPlayerInfo().gonghuiId == 0)
        {
            UtilManager.IsNullTips(null, "申请加入公会,公会id为" + partyItemInfos[flag].id);

            BinaryStream stm = new BinaryStream((ushort)531);
            stm.WriteUint(partyItemInfos[flag].id);
            GameCenter.instance_.network_.StreamToServer(stm);
        }
        else
        {
            UtilManager.IsNullTips(null, "已加入公会,正在跳转");
            instance_.TurnToParty();
        }
    }
    /// <summary>
    /// Join reply: stores the guild id on the player before switching screens, so later checks of
    /// gonghuiId see the membership.
    /// </summary>
    public void OnJoinRet(uint GuildId)
    {
        UtilManager.GetPlayerInfo().gonghuiId = GuildId;
        UtilManager.IsNullTips(null, "已加入公会,正在跳转");
        TurnToParty();
    }
    
    /// <summary>
    /// Input that parses as an unsigned integer is always looked up as an id, never as a name; any
    /// other input must equal a guild name exactly. Only entries in partyItemInfos are searched, so
    /// a guild that Init did not load is reported as missing.
    /// </summary>
    void FindGuild(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        //查找　根据公会名字 或根据公会ID
        if (uint.TryParse(this.findInput_.value, out this.guildId))
        {
            JoinPartyInfo info = this.partyItemInfos.Find(GuildMatch);
            if (info == null)
            {
                UtilManager.IsNullTips(null, "此公会id不存在");
                return;
            }
            this.CreateFindInfo(info);
        }
        else
        {
            JoinPartyInfo info = this.partyItemInfos.Find(PartyNameMatch);
            if (info == null)
            {
                UtilManager.IsNullTips(null, "该公会不存在");
                return;
            }
            this.CreateFindInfo(info);
        }
    }
    /// <summary>
    /// Shows the single match in the search grid after clearing earlier results.
    /// </summary>
    void CreateFindInfo(JoinPartyInfo info)
    {
        int count = this.grid_FindPanel.childCount;
        for (int i = 0; i < count; i++)
        {
            Destroy(this.grid_FindPanel.GetChild(0).gameObject);
        }
        string path = GamePath.S_PATH_UI + PREFAB_GUILDITEM;
        GameObject item = ResourceManager.CreatePrefabToParent(path, this.grid_FindPanel, 0, 0, " ");
        item.name = PREFAB_GUILDITEM;
    
        item.GetComponent<GuildItem>().Init(info);
    }
    /// <summary>
    /// Exact, case-sensitive comparison with the current search text.
    /// </summary>
    bool PartyNameMatch(JoinPartyInfo obj)
    {
        return obj.name == this.findInput_.value;
    }
    bool GuildMatch(JoinPartyInfo obj)
    {
        UtilManager.Log(obj.id.ToString());
        return obj.id == this.guildId;
    }
    /// <summary>
    /// Creates 12 icons with texture ids 1–12 in rows of five, stepping tex.height plus Spacing
    /// both down and right. For i = 7: row 7/5 = 1 and column 7%5 = 2, so an 80-pixel icon moves 90
    /// down and 180 right. Each click passes i+1, so the flag ChangeIcon receives equals the
    /// texture id shown.
    /// </summary>
    void CreateSelectIcon()
    {
        string path = GamePath.S_PATH_UI + PREFAB_SELECTICON;
        for (int i = 0; i < 12; i++)
        {
           
            GameObject icon = NGUITools.AddChild(selectContent_, (GameObject)Resources.Load(path));
            icon.name = PREFAB_SELECTICON + i;

            UITexture tex=icon.GetComponent<UITexture>();
            tex.mainTexture = ResourceManager.GetHeroHeadTexture((i + 1).ToString());

            icon.transform.localPosition += Vector3.down * (i / 5) * (tex.height + Spacing) + Vector3.right * (i % 5) * (tex.height + Spacing);
            CtrlEventManager.AddClickListen(UtilManager.GetFullName(icon.transform), ChangeIcon,i+1);
        }
    }
    /// <summary>
    /// Adopts the clicked icon's id, copies its texture to the preview, then closes the picker.
    /// </summary>
    void ChangeIcon(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        this.nowIconID = (uint)flag;
        this.btnIcon_.mainTexture = acceptor.GetComponent<UITexture>().mainTexture;

        this.selectPanel_.SetActive(false);
    }

    /// <summary>
    /// Checks run in order: level, empty name, all-digit name, name already in the loaded list,
    /// line break, then gem balance. The first failure shows a tip and stops. If all pass, message
    /// 528 is sent with the icon id and then the name. Gems are not taken here; OnCreateRet deducts
    /// them when the reply arrives.
    /// </summary>
    void OnCreateSend(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        string value = this.nameInput_.value;
        if (UtilManager.GetPlayerInfo().level < CreatePartyLevel)
        {
            UtilManager.IsNullTips(null, "需要等级达到" + CreatePartyLevel + "级才可创建公会");
            return;
        }

        if (string.IsNullOrEmpty(value))
        {
            UtilManager.IsNullTips(null, "请输入公会名字");
            return;
        }
        int tmp;
        if (int.TryParse(value, out tmp))
        {
            UtilManager.IsNullTips(null, "公会名字不能为纯数字");
            return;
        }
        for (int i = 0; i < this.partyItemInfos.Count; i++)
        {
            if (this.partyItemInfos[i].name == value)
            {
                UtilManager.IsNullTips(null, "该公会名字已存在");
                return;
            }
        }
        if (this.IsHaveNewline(value))
        {
            UtilManager.IsNullTips(null, "公会名字无法换行");
            return;
        }
        if (UtilManager.GetPlayerInfo().baoshi < CreatePartyBaoshi)
        {
            UtilManager.IsNullTips(null, "宝石不足,无法创建公会");
            return;
        }
 
   
        BinaryStream stm = new BinaryStream((ushort)528);
        stm.WriteUint(nowIconID);
        stm.WriteString(value);
        GameCenter.instance_.network_.StreamToServer(stm);

    }
    /// <summary>
    /// Only a line feed counts, so a lone carriage return passes. The IgnoreCase option has no
    /// effect on this pattern.
    /// </summary>
    bool IsHaveNewline(string str)
    {
        return System.Text.RegularExpressions.Regex.IsMatch(str, @"[\n]", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
    }
    /// <summary>
    /// Create reply: subtracts the cost locally by passing a negative amount, then switches
    /// screens.
    /// </summary>
    public void OnCreateRet()
    {
        UtilManager.RefreshMoney(-(int)CreatePartyBaoshi);
        UtilManager.IsNullTips(null, "创建公会成功,宝石减少"+CreatePartyBaoshi);
        TurnToParty();  
    }
    /// <summary>
    /// Spawns the transit panel under this panel's parent, then destroys this panel. Any reference
    /// to this panel or to instance_ is stale afterward.
    /// </summary>
    public void TurnToParty()
    {
        string path = GamePath.S_PATH_UI + PREFAB_PARTYTRANSITPANEL;
        ResourceManager.CreatePrefabToParent(path, this.transform.parent, 0, 0, " ");
        Destroy(gameObject);
    }
    void OnSelect(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        this.selectPanel_.SetActive(true);
    }
    void OnClose(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        Destroy(gameObject);
    }
    /// <summary>
    /// Each of the three tab handlers shows one of create, find and join and hides the other two;
    /// the picker panel is left as it is.
    /// </summary>
    void OnCreate(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        createPanel_.SetActive(true);
        findPanel_.SetActive(false);
        joinPanel_.SetActive(false);
    }
    void OnFind(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        createPanel_.SetActive(false);
        findPanel_.SetActive(true);
        joinPanel_.SetActive(false);
    }
    void OnJoinPanel(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        createPanel_.SetActive(false);
        findPanel_.SetActive(false);
        joinPanel_.SetActive(true);
    }
}
