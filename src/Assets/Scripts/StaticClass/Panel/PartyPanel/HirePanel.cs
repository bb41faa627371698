/*
 * Runs the guild mercenary screen: a grid of every hired-out hero, up to three of the player's own
 * hire slots, and a picker for sending one of the player's free heroes out. The public Init must
 * run after the fields are wired. It creates one item per entry of the shared AllHireList and
 * gathers the player's own entries into MyHireList while doing so, then fills the slots and builds
 * the picker from the heroes not yet hired out. Sending and recalling work in two steps. A click
 * handler stores the pending index or slot and sends a request. The matching Ret method runs on
 * the reply and updates the shared list, the local lists and the views. Clicks are bound with an
 * integer flag that is either a list position or a hero id.
 */
using UnityEngine;
using System.Collections.Generic;

public class HirePanel : MonoBehaviour
{
    const string PREFAB_HIREITEM = "HireItem";
    const string PREFAB_SELECTITEM= "SelectItem";
    const string PREFAB_HERODETAIL = "HeroDetail";
    public static HirePanel Instance_;
    /// <summary>
    /// The entries of the shared AllHireList that belong to this player. CreateHireItem adds them,
    /// and the count is shown against CanSenHireMax.
    /// </summary>
    List<party_hire_t> MyHireList;
    /// <summary>
    /// The player's heroes that are not hired out. Position i matches the i-th child of SelectView
    /// and the click flag bound to it.
    /// </summary>
    List<HeroInfo> MyHeroList;//派出佣兵列表用到
    /// <summary>
    /// The MyHeroList position picked in SendHireSen, which SendHireRet reads once the reply
    /// arrives.
    /// </summary>
    int SendHireFlag;
    /// <summary>
    /// Init overwrites this with 3 for VIP players and 2 otherwise.
    /// </summary>
    int CanSenHireMax=3;//当前可派出佣兵最大值（默认3个）
    int Spacing=10;//下一层pre之间的间距
    /// <summary>
    /// The slot whose recall request is in flight, held until HeroBackRet finishes with it.
    /// </summary>
    MyHireItem HeroBackItem;

    public Transform btn_quit_HirePanel;
    public Transform ListView;
    public UISprite Btn_MyHire;
    public UISprite Btn_HireList;
    public GameObject HireList;
    public GameObject MyHire;
    public Transform Details_MyHire;
    public Transform SendHire_MyHire;
    public UILabel Content_Title;
    public GameObject HireDetailsPanel;
    public Transform HireDetailsPanel_Quit;
    /// <summary>
    /// Init removes the last entry for players without VIP, so later loops skip that hidden slot.
    /// </summary>
    public List<MyHireItem> HireViewList;
    public Transform SelectView;
    public GameObject SelectHeroPanel;
    public Transform Bg_Black＿SelectHeroPanel;

    /// <summary>
    /// Replaces the shared AllHireList with 21 generated records: one named "test" and twenty named
    /// "test0" to "test19". Each has a random hero id from MyRandom.Range(1, 10), player id 2,
    /// level 1 and four skills numbered 1 to 4.
    /// </summary>
    void TestFun()
    {
        party_hire_t h;

        h = new party_hire_t();
        h.count = 0;
        h.hero = new HeroInfo();
        h.hero.heroId = (uint)MyRandom.Range(1, 10);
        h.hero.equips = new List<FourthStr>();
        h.hero.exp = 0;
        h.hero.jie = 1;
        h.hero.level = 1;
        h.hero.playerId = 2;
        h.hero.skills = new List<Save2DBStr>();
        for (int i = 1; i <= 4; i++)
        {
            Save2DBStr s = new Save2DBStr();
            s.first = i;
            s.second = 1;
            h.hero.skills.Add(s);
        }
        h.hero.star = 1;
        h.icon = 0;
        h.level = 1;
        h.name = "test";
        h.joinTime = 0;

        GameCenter.instance_.partyMgr_.AllHireList = new List<party_hire_t>();
        GameCenter.instance_.partyMgr_.AllHireList.Add(h);

        for (int i = 0; i < 20; i++)
		{
            party_hire_t h1;

            h1 = new party_hire_t();
            h1.count = 0;
            h1.hero = new HeroInfo();
            h1.hero.heroId =(uint) MyRandom.Range(1, 10);
            h1.hero.equips = new List<FourthStr>();
            h1.hero.exp = 0;
            h1.hero.jie = 1;
            h1.hero.level = 1;
            h1.hero.playerId = 2;
            h1.hero.skills = new List<Save2DBStr>();
            for (int j = 1; j <= 4; j++)
            {
                Save2DBStr s = new Save2DBStr();
                s.first = j;
                s.second = 1;
                h1.hero.skills.Add(s);
            }
            h1.hero.star = 1;
            h1.icon = 0;
            h1.level = 1;
            h1.name = "test"+i;
            h1.joinTime = 0;
            GameCenter.instance_.partyMgr_.AllHireList.Add(h1);
		}
    }
    void Start()
    {
        // Start only registers the tab, close, details and picker handlers, and the list content
        // waits for Init.
        UtilManager.SetClipPanelWork(transform);

        Instance_ = this;
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit_HirePanel), Quit, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_HireList.transform), ShowHireList, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_MyHire.transform), ShowMyHire, 0);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(SendHire_MyHire), ShowSelectHeroPanel, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Details_MyHire), ShowHireDetailsPanel, 0);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(HireDetailsPanel_Quit), HideHireDetailsPanel, 0);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Bg_Black＿SelectHeroPanel), HideSelectHeroPanel, 0);
    }
    //退出UI界面
    void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // Destroyed at once, without the closing tween other panels use.
        Object.Destroy(gameObject);
    }
    /// <summary>
    /// The order matters. CreateHireItem fills MyHireList, and both the slot fill and
    /// InitSelectHero read it. ShowSelectHeroPanel and the Ret methods also need the lists built
    /// here.
    /// </summary>
    public void Init()
    {
        MyHireList = new List<party_hire_t>();
        string path1 = GamePath.S_PATH_UI + PREFAB_HIREITEM;
        for (int i = 0; i < GameCenter.instance_.partyMgr_.AllHireList.Count; i++)
        {
            CreateHireItem(path1, i);
        }

        // The VIP check decides the slot count. Without VIP the last slot view is hidden and
        // dropped from HireViewList, so only two are filled.
        if (UtilManager.GetPlayerInfo().vip > 0)
        {
            CanSenHireMax = 3;
            NGUITools.SetActive(HireViewList[HireViewList.Count - 1].gameObject, true);
        }
        else
        {
            CanSenHireMax = 2;
            NGUITools.SetActive(HireViewList[HireViewList.Count - 1].gameObject, false);
            HireViewList.RemoveAt(HireViewList.Count - 1);
        }
        #region 派出（传递数据进来，获取该处的显示数据）
        // Shows used versus allowed slots, for example "1/3" with one hero sent out by a VIP
        // player.
        Content_Title.text = "[000000]已派出佣兵数量: [ff8f38]" + MyHireList.Count + "/" + CanSenHireMax;
        for (int i = 0; i < HireViewList.Count; i++)
        {
            if (i < MyHireList.Count)
            {
                HireViewList[i].Init(MyHireList[i]);
                // Occupied slots bind their recall button with the hero id as flag, and
                // HeroBackSen sends that id to the server.
                CtrlEventManager.AddClickListen(UtilManager.GetFullName(HireViewList[i].Btn_Back), HeroBackSen, (int)MyHireList[i].hero.heroId);
            }
            else
            {
                HireViewList[i].Init();
            }

            // Every slot forwards clicks to ShowSelectHeroPanel, which ignores slots that are
            // already hired.
            CtrlEventManager.AddClickListen(UtilManager.GetFullName(HireViewList[i].transform), ShowSelectHeroPanel, 0);
        }
        #endregion

        InitSelectHero();
    }
    void HeroBackSen(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // The recall button is two levels below its slot, so the grandparent carries the
        // MyHireItem to reset later.
        HeroBackItem = acceptor.transform.parent.parent.GetComponent<MyHireItem>();
        BinaryStream bs = new BinaryStream(MSGTYPE_C2LOGIC.REMOVE_HIRER);
        bs.WriteUint((uint)flag);
        GameCenter.instance_.network_.StreamToServer(bs);
    }
    /// <summary>
    /// The recalled hero goes back to the free list and leaves both hire lists, and the grid is
    /// redrawn. The refund is parsed from the slot's gold label, so int.Parse throws if that text
    /// is not a number. The slot is then cleared and the picker rebuilt.
    /// </summary>
    public void HeroBackRet()
    {
        MyHeroList.Add(HeroBackItem.Hire.hero);
        //移除派出列表
        MyHireList.Remove(HeroBackItem.Hire);
        GameCenter.instance_.partyMgr_.AllHireList.Remove(HeroBackItem.Hire);
        RefreshAllList();

        Content_Title.text = "[000000]已派出佣兵数量: [ff8f38]" + MyHireList.Count + "/" + CanSenHireMax;
        UtilManager.Log("增加佣兵佣金" + HeroBackItem.GoldNum.text);
        UtilManager.RefreshGold(int.Parse(HeroBackItem.GoldNum.text));
        HeroBackItem.Init();
        HeroBackItem = null;
        RefreshSelectHero();
    }
    void InitSelectHero()
    {
        MyHeroList = new List<HeroInfo>();
        MyHeroList.AddRange(UtilManager.GetHeroManager().heroList);
        for (int i = 0; i < MyHireList.Count; i++)
        {
            // Removes from the copy the first hero whose id matches each of the player's hired
            // entries.
            MyHeroList.Remove(MyHeroList.Find((a) => { return a.heroId == MyHireList[i].hero.heroId; }));
        }

        // With no free heroes nothing is built, and ShowSelectHeroPanel shows its no-hero message
        // instead.
        if (MyHeroList.Count == 0)
        {
            return;
        }

        string path1 = GamePath.S_PATH_UI + PREFAB_SELECTITEM;
        for (int i = 0; i < MyHeroList.Count; i++)
        {
            //创建一个proto 对象
            GameObject heroObject = ResourceManager.CreatePrefabToParent(path1, SelectView, 0, 0, " ");
            heroObject.name = PREFAB_SELECTITEM + i;

            UITexture tx = heroObject.GetComponent<UITexture>();
            int w = tx.height;

            // Five columns per row. Example: w 80 and i 7 give row 1, column 2, so x = 2*(80+10) =
            // 180 and y = 1*-(80+5) = -85, since Spacing/2 is integer 5.
            heroObject.transform.localPosition = new Vector3(i % 5 * (w + Spacing), i / 5 * -(w + Spacing / 2));
            SelectItem sp = heroObject.GetComponent<SelectItem>();
            sp.Init(MyHeroList[i].jie, MyHeroList[i].star, MyHeroList[i].heroId, string.Empty);

            // The flag is the hero's position in MyHeroList, not its id.
            CtrlEventManager.AddClickListen(UtilManager.GetFullName(heroObject.transform), SendHireSen, i);
        }
    }

    void HideHireDetailsPanel(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(HireDetailsPanel, false);

    }

    void ShowHireDetailsPanel(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(HireDetailsPanel, true);
    }
    //显示我的佣兵
    void ShowMyHire(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // Raising the active tab's depth to 2 draws it above the other tab at 0.
        Btn_HireList.depth = 0;
        Btn_MyHire.depth = 2;

        NGUITools.SetActive(HireList, false);
        NGUITools.SetActive(MyHire, true);
    }

    void ShowHireList(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        Btn_HireList.depth = 2;
        Btn_MyHire.depth = 0;

        NGUITools.SetActive(HireList, true);
        NGUITools.SetActive(MyHire, false);
    }
    void CreateHireItem(string path, int i)
    {
        // Items are named by their AllHireList position so RefreshAllList can find them by name
        // again.
        party_hire_t h = GameCenter.instance_.partyMgr_.AllHireList[i];
        //创建一个proto 对象
        GameObject heroObject = ResourceManager.CreatePrefabToParent(path, ListView, 0, 0, " ");
        heroObject.name = PREFAB_HIREITEM + i;
        //读取prefab 的宽度
        int w = heroObject.GetComponent<UISprite>().height;
        HireItem hrp = heroObject.GetComponent<HireItem>();
        //设置位置放列表内
        heroObject.transform.localPosition = new Vector3(-w + i % 3 * w, w / 2 - i / 3 * w, 0);
        hrp.Init(h.hero.heroId, h.hero.jie, h.hero.level, h.hero.star, h.name);
        // The flag is the AllHireList position that ShowHireDetails reads.
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(heroObject.transform), ShowHireDetails, i);

        //如果该佣兵是自己派出的，添加进MyHireList
        if (h.hero.playerId == UtilManager.GetPlayerInfo().id)
        {
            MyHireList.Add(h);
        }
    }

    //显示派出佣兵
    void ShowSelectHeroPanel(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // The checks run in order: occupied slot, slots full, then no free hero. Only when all
        // three pass does the picker open.
        MyHireItem item = acceptor.GetComponent<MyHireItem>();
        if (item != null && item.IsHire )
        {
            return;
        }
        
        if (MyHireList.Count == CanSenHireMax)
        {
            UtilManager.IsNullTips(null,"当前可派出佣兵已达上限");
            return;
        }

        if (MyHeroList.Count == 0)
        {
            UtilManager.IsNullTips(null, "当前没有可派出的英雄");
            return;
        }

        //显示panel 上的伙伴头像
        NGUITools.SetActive(SelectHeroPanel, true);
    }
    void HideSelectHeroPanel(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        NGUITools.SetActive(SelectHeroPanel, false);
    }
    void SendHireSen(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        SendHireFlag = flag;
        // AddHire is given SendHireRet as its callback, so the local lists change only after it
        // answers.
        GameCenter.instance_.partyMgr_.AddHire(MyHeroList[flag].heroId, new PartyManager.CallBack(SendHireRet));
    }

    public void SendHireRet()
    {
        party_hire_t hire = new party_hire_t();
        // The record is built from MyHeroList[SendHireFlag], so that position must still refer to
        // the chosen hero when the reply comes.
        hire.hero = MyHeroList[SendHireFlag];
        hire.name = UtilManager.GetPlayerInfo().name;
        hire.joinTime = GameCenter.serverTime;
        hire.level = UtilManager.GetPlayerInfo().level;
        GameCenter.instance_.partyMgr_.AllHireList.Add(hire);

        string path = GamePath.S_PATH_UI + PREFAB_HIREITEM;
        // CreateHireItem adds the new record to MyHireList only when its hero's playerId equals
        // the player's id, and the title count depends on that.
        CreateHireItem(path,GameCenter.instance_.partyMgr_.AllHireList.Count-1);

        // Fills the first free slot and binds its recall button with the hero id.
        for (int i = 0; i < HireViewList.Count; i++)
        {
            if (HireViewList[i].IsHire)
            {
                continue;
            }
            else
            {
                HireViewList[i].Init(hire);
                CtrlEventManager.AddClickListen(UtilManager.GetFullName(HireViewList[i].Btn_Back), HeroBackSen, (int)hire.hero.heroId);
                break;
            }
        }

        // Removing the hero shifts the later heroes down one position. RefreshSelectHero then
        // re-inits each child by position, so the index flags bound earlier stay correct.
        MyHeroList.Remove(MyHeroList[SendHireFlag]);
        Content_Title.text = "[000000]已派出佣兵数量: [ff8f38]" + MyHireList.Count + "/" + CanSenHireMax;

        NGUITools.SetActive(SelectHeroPanel, false);

        RefreshSelectHero();


    }


    void ShowHireDetails(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // The flag is read against AllHireList when clicked, so it shows whatever entry is at that
        // position now.
        party_hire_t h = GameCenter.instance_.partyMgr_.AllHireList[flag];
        string path = GamePath.S_PATH_UI + PREFAB_HERODETAIL;
        GameObject hd = ResourceManager.GetPrefabInstance(path, transform.parent.parent, 0, 0, " ");
        HeroDetailPanel hp = hd.GetComponent<HeroDetailPanel>();
        hp.setHeroDetail_Union(h.hero, h.level,h.name, h.icon.ToString());
    }

    void RefreshSelectHero()
    {
        string path1 = GamePath.S_PATH_UI + PREFAB_SELECTITEM;
        for (int i = 0; i < MyHeroList.Count; i++)
        {
            // Existing children are reused by position and only the missing ones are created, each
            // bound with its position.
            if (SelectView.childCount > i)
            {
                Transform trans = SelectView.GetChild(i);
                SelectItem sp = trans.GetComponent<SelectItem>();
                sp.Init(MyHeroList[i].jie, MyHeroList[i].star, MyHeroList[i].heroId, string.Empty);
            }
            else
            {
                //创建一个proto 对象
                GameObject heroObject = ResourceManager.CreatePrefabToParent(path1, SelectView, 0, 0, " ");
                heroObject.name = PREFAB_SELECTITEM + i;

                UITexture tx = heroObject.GetComponent<UITexture>();
                int w = tx.height;

                heroObject.transform.localPosition = new Vector3(i % 5 * (w + Spacing), i / 5 * -(w + Spacing / 2));
                SelectItem sp1 = heroObject.GetComponent<SelectItem>();
                sp1.Init(MyHeroList[i].jie, MyHeroList[i].star, MyHeroList[i].heroId, string.Empty);
                CtrlEventManager.AddClickListen(UtilManager.GetFullName(heroObject.transform), SendHireSen, i);
            }
        }

        //将多余的Item给销毁了
        if (SelectView.childCount > MyHeroList.Count)
        {
            // Destroy takes effect at the end of the frame, so childCount stays the same during
            // this loop and every extra child is destroyed.
            for (int i = MyHeroList.Count; i < SelectView.childCount; i++)
            {
                Transform tr = SelectView.GetChild(i);
                Destroy(tr.gameObject);
            }
        }
    }
    void RefreshAllList()
    {
        for (int i = 0; i < GameCenter.instance_.partyMgr_.AllHireList.Count; i++)
        {
            if (ListView.childCount > i)
            {
                // Example: after a recall leaves 5 entries and 6 items, items 0 to 4 are re-filled
                // so the later entries move up, and item "HireItem5" is destroyed below.
                Transform trans = ListView.FindChild(PREFAB_HIREITEM + i);
                HireItem hrp = trans.GetComponent<HireItem>();
                party_hire_t h = GameCenter.instance_.partyMgr_.AllHireList[i];
                hrp.Init(h.hero.heroId, h.hero.jie, h.hero.level, h.hero.star, h.name);
            }
        }

        if (ListView.childCount > GameCenter.instance_.partyMgr_.AllHireList.Count)
        {
            for (int i = GameCenter.instance_.partyMgr_.AllHireList.Count; i < ListView.childCount; i++)
            {
                Transform trans = ListView.FindChild(PREFAB_HIREITEM + i);
                Destroy(trans.gameObject);
            }
        }
    }

    void Update()
    {

    }

}
