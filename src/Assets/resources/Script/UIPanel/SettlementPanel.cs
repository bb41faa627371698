/*
 * Shows the end-of-battle screen and applies its rewards to local player data. Init chooses the
 * arena path or the normal path from contineType, and for normal battles also from the outcome. A
 * normal win deducts stamina, grants player exp and gold, records stars and completes growth and
 * daily tasks. When the title or star tween ends, ShopSelfAdd begins spawning hero rows and reward
 * items, one per 0.2 s tick, through InvokeRepeating. Buttons appear only after every hero row
 * exists; continue and replay both destroy the fight panel and this panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class SettlementPanel : MonoBehaviour
{
    private const string PREFAB_SettHeroItem = "Sett_HeroItem";
    private const string PREFAB_SettItem = "Sett_Item";
    /// <summary>
    /// Player level at which no more player exp is granted and "Max" is shown instead.
    /// </summary>
    private const ushort MaxLevel = 80;
    private const string Faile_SpriteName = "failed_title";
    private const string OverTime_SpriteName = "overtime_title";
    private const float WaitTime = 0.2f;
    private const int spacing = 10;

    /// <summary>
    /// Index of the next hero row to spawn; it also sets the row's x offset at 110 per row.
    /// </summary>
    private int CreateIndex;
    private int ItemCreateIndex;
    private List<HeroInfo> HeroList;
    private List<ThirdStr> GoodList;

    /// <summary>
    /// Exp added to every hero row in CreateHero.
    /// </summary>
    private uint AddExp;
    private bool CanRePlay;
    /// <summary>
    /// Chooses the branch taken in ContineCall; Init sets it.
    /// </summary>
    private byte ContineType = 2;
    private byte gateStar;
    
	internal const byte ContineType_JJC = 1;
	internal const byte ContineType_Fight = 2;
	internal const byte ContineType_Shijie = 3;
	internal const byte ContineType_Cangbao = 4;

    public GameObject Shengli;
    public GameObject Shibai;
    public Transform Btn_RePlay;
    public Transform Btn_Contine;
    public Transform Btn_Back;
    public GameObject go_Stars;
    public TweenScale[] Stars;
    public TweenScale ShengliLabel;
    public UISprite Light_Shengli;//胜利激光
    public GameObject SelfAdd;//加成
    public UILabel Level;
    public UILabel ExpAddNum;//加成经验
    public UILabel GoldAdd;//加成金币
    public Transform Btn_Data;
    public UISlider ExpSlider;
    public Transform tr_HeroList;
    public Transform ItemList;

    public UISprite ShibaiLabel;//战斗失败
    public GameObject Line;//间隔线

    public ItemDetails itemDetails;

    public void Init(byte Who_Win, byte contineType, byte starNum = 0, bool CanReplay = false)//1为玩家胜利，2为玩家失败，3为超时
    {
        ContineType = contineType;
        // Arena battles always take the win/lose path and add progress to daily task 10.
        if (contineType == ContineType_JJC)
        {
            Init(true);//竞技场
            if (Who_Win == 1)
                WinInit();
            else
                LoseInit();

			EveryTaskMgr.GetInstance().FinishTask(10,1);
        }
        else
        {//正常战斗
            switch (Who_Win)
            {
                case 2:
                    ShibaiLabel.spriteName = Faile_SpriteName;
                    NGUITools.SetActive(Shibai, true);
                    NGUITools.SetActive(Shengli, false);
                    break;
                // Init(false) builds HeroList before Init(CanReplay, starNum) grants the rewards;
                // tasks are completed last.
                case 1:
                    Init(false);//正常战斗
                    Init(CanReplay, starNum);//完成战斗-》正常1、精英副本
                    OnFinishedGrowTask_guanka();
                    OnFinishedEveryTask_guanka();
                    break;
                case 3:
                    ShibaiLabel.spriteName = OverTime_SpriteName;
                    NGUITools.SetActive(Shibai, true);
                    NGUITools.SetActive(Shengli, false);
                    break;
            }
        }
    }

    /// <summary>
    /// An arena loss grants no exp but still pays out: two entries whose third values, 10 and 40,
    /// match the money and arena coin credited here.
    /// </summary>
    private void LoseInit()
    {
        NGUITools.SetActive(go_Stars, false);
        NGUITools.SetActive(ShengliLabel.gameObject, true);
        ShengliLabel.GetComponent<UISprite>().spriteName = Faile_SpriteName;
        Light_Shengli.spriteName = "b";
        Level.text = UtilManager.GetPlayerInfo().level.ToString();
        ExpAddNum.text = "+0";
        GoldAdd.text = "+0";
        ShengliLabel.AddOnFinished(ShopSelfAdd);
        ShengliLabel.PlayForward();
        AddExp = 0;
        CanRePlay = false;
        GoodList = new List<ThirdStr>();
        ThirdStr tstr = new ThirdStr();
        tstr.first = 4f;
        tstr.second = 2f;
        tstr.third = 10;
        GoodList.Add(tstr);
        UtilManager.RefreshMoney(10);
        ThirdStr tstr2 = new ThirdStr();
        tstr2.first = 4f;
        tstr2.second = 8;
        tstr2.third = 40;
        GoodList.Add(tstr2);
        ArenaPanel.instance_.SelfInfo.coin += 40;
    }

    void OnFinishedGrowTask_guanka()
    {
        List<CGrowTask> tmpTask = new List<CGrowTask>();
        map_point mp = MapInfoPanel.instance_.mapPointInfo;
        // Map type 0 checks PtMap tasks and type 1 checks JyMap tasks; other types leave the list
        // empty.
        if (mp.type == 0)
        {

            tmpTask = DataManager.GetGrowTaskList(GrowTaskType.PtMap);
        }
        else if (mp.type == 1)
        {
            tmpTask = DataManager.GetGrowTaskList(GrowTaskType.JyMap);
        }

        foreach (CGrowTask task in tmpTask)
        {
            // Completes every task whose condition[0] equals the point just cleared.
            if (mp.point == (uint)task.condition[0])
            {
                GrowTaskMgr.GetInstance().FinishTask(task.id);
            }
        }
    }

	void OnFinishedEveryTask_guanka()
	{
		map_point mp = MapInfoPanel.instance_.mapPointInfo;
		// Every cleared stage counts toward daily task 1; type 1 stages also count toward task 2.
		if (mp.type == 1)
		{
			EveryTaskMgr.GetInstance().FinishTask(2,1);
		}	
		EveryTaskMgr.GetInstance().FinishTask(1,1);
	}
    /// <summary> 正常关卡战斗结束界面 </summary>
    void Init(bool canRePlay,byte statsNum)
    {
        CanRePlay = canRePlay;
        gateStar = statsNum;
        SetItems(UtilManager.FightAddItems);
        CMapInfo cmi = DataManager.GetMapInfo(MapInfoPanel.instance_.mapPointInfo);
        Level.text = UtilManager.GetPlayerInfo().level.ToString();
        // Stamina is reduced by the map cost, and the same amount is granted as player exp while
        // the player is below level 80.
        UtilManager.RefreshTili(-(int)cmi.cost);
        if (UtilManager.GetPlayerInfo().level >= MaxLevel)
            ExpAddNum.text = "Max";
        else
        {
            ExpAddNum.text = "+" + cmi.cost;
            UtilManager.GetPlayerManager().AddPlayerExp(cmi.cost);
            float exp = DataManager.GetPlayerExp(UtilManager.GetPlayerInfo().level).second;
            // The slider shows exp against the current level's requirement, so 50 of 200 gives
            // 0.25.
            ExpSlider.value = UtilManager.GetPlayerInfo().exp / exp;
        }
        uint goldAdd = GetGoldMoney(cmi);
        GoldAdd.text = "+" + goldAdd;
        UtilManager.RefreshGold((int)goldAdd);
        MapPanel.instance_.SetServerMapItemInfo(MapPanel.instance_.mapID, gateStar);
        // Replayable stages show stars: the first statsNum star tweens play, the rest are hidden,
        // and Stars[0] finishing starts the reward sequence. Otherwise the title tween starts it.
        if (CanRePlay)
        {
            NGUITools.SetActive(go_Stars, true);
            NGUITools.SetActive(ShengliLabel.gameObject, false);
            Stars[0].AddOnFinished(ShopSelfAdd);
            for (int i = 0; i < Stars.Length; i++)
            {
                if (statsNum > i)
                    Stars[i].PlayForward();
                else
                    NGUITools.SetActive(Stars[i].gameObject, false);
            }
        }
        else
        {
            NGUITools.SetActive(go_Stars, false);
            NGUITools.SetActive(ShengliLabel.gameObject, true);
            ShengliLabel.AddOnFinished(ShopSelfAdd);
            ShengliLabel.PlayForward();
        }
        AddExp = cmi.exp;
        // A first clear with fewer than 3 stars moves the point state from 0 to 1, and any 3-star
        // clear sets it to 2; other results leave it unchanged.
        if (MapInfoPanel.instance_.mapPointInfo.state == 0 && statsNum < 3)
            MapInfoPanel.instance_.mapPointInfo.state = 1;
        else if (statsNum == 3)
            MapInfoPanel.instance_.mapPointInfo.state = 2;
    }

    /// <summary> 竞技场胜利界面 </summary>
    void WinInit()
    {
        NGUITools.SetActive(go_Stars, false);
        NGUITools.SetActive(ShengliLabel.gameObject, true);
        Level.text = UtilManager.GetPlayerInfo().level.ToString();
        ExpAddNum.text = "+0";
        GoldAdd.text = "+0";
        ShengliLabel.AddOnFinished(ShopSelfAdd);
        ShengliLabel.PlayForward();
        // Arena-win exp scales with player level and rounds up: level 20 gives 22, level 7 gives
        // 8.
        AddExp = (uint)Mathf.CeilToInt(UtilManager.GetPlayerInfo().level * 1.1f);
        CanRePlay = false;
        GoodList = new List<ThirdStr>();
        ThirdStr tstr = new ThirdStr();
        tstr.first = 4f;
        tstr.second = 2;
        tstr.third = 50;
        GoodList.Add(tstr);
        // Money 50 and arena coin 80 are credited, matching the third values of the two entries.
        UtilManager.RefreshMoney(50);
        ThirdStr tstr2 = new ThirdStr();
        tstr2.first = 4f;
        tstr2.second = 8;
        tstr2.third = 80;
        GoodList.Add(tstr2);
        ArenaPanel.instance_.SelfInfo.coin += 80;
    }
    /// <summary> 共同参数 </summary>
    void Init(bool IsJJC)
    {
        NGUITools.SetActive(Shibai, false);
        NGUITools.SetActive(Shengli, true);

        NGUITools.SetActive(SelfAdd, false);
        NGUITools.SetActive(Btn_RePlay.gameObject, false);
        NGUITools.SetActive(Btn_Contine.gameObject, false);
        // Slots holding 0 are empty and skipped; every other value is used as a hero id.
        List<float> teamList = IsJJC ? UtilManager.GetRealTeamHero_JJC() : UtilManager.GetPlayerInfo().herosPos;
        HeroList = new List<HeroInfo>();
        for (int i = 0; i < teamList.Count; i++)
        {
            if (teamList[i] == 0)
                continue;

            HeroInfo hero = UtilManager.GetHeroManager().GetHeroInfo((uint)teamList[i]);
            HeroList.Add(hero);
        }
    }

    /// <summary>
    /// Adds up hp across the three monster waves of the current point, then divides by 2 and by
    /// chap*4 with truncating uint math. Example: 4000 total hp in chapter 2 gives 4000/2/8 = 250.
    /// </summary>
    uint GetGoldMoney(CMapInfo cmi)
    {//这里的 金币计算 根据我的计算以服务器下发为准
        CMapPoint cmp = DataManager.GetMapPoint(MapInfoPanel.instance_.mapPointInfo.point);
        uint hp = 0;
        for (int i = 0; i < cmp.monster1.Count; i++)
        {
            CMonster cm = DataManager.GetMonster((uint)cmp.monster1[i]);
            hp += cm.hp;
        }

        for (int i = 0; i < cmp.monster2.Count; i++)
        {
            CMonster cm = DataManager.GetMonster((uint)cmp.monster2[i]);
            hp += cm.hp;
        }

        for (int i = 0; i < cmp.monster3.Count; i++)
        {
            CMonster cm = DataManager.GetMonster((uint)cmp.monster3[i]);
            hp += cm.hp;
        }
        return hp / 2 / (cmi.chap * 4);
    }

    void ShopSelfAdd()
    {
        NGUITools.SetActive(SelfAdd, true);
        // After a short delay, hero rows and item rows begin to appear.
        Invoke("CreateHeroAndItem", WaitTime);
    }

    void CreateHeroAndItem()
    {
        NGUITools.SetActive(Line, true);
        InvokeRepeating("CreateHero", WaitTime, WaitTime);
        // Hero rows always start; items start only when GoodList has entries, and the two timers
        // run side by side.
        if (GoodList == null || GoodList.Count == 0)
            return;
        InvokeRepeating("CreateItem", WaitTime, WaitTime);
    }

    void CreateHero()
    {
        // Each tick handles one hero; once CreateIndex passes the list, the else branch ends the
        // timer.
        if (HeroList.Count > CreateIndex)
        {
            PlayerInfo player = UtilManager.GetPlayerInfo();
            Save2DBStr exp = DataManager.GetHeroExp(HeroList[CreateIndex].level);
            bool lvUP = false;
            string tips = string.Empty;
			// A hero at the player's level, with the player above 15, gains nothing when the
			// player is at 80 or the bar is already full. Its exp is pinned to the full bar and a
			// tip is shown.
			if(HeroList[CreateIndex].level == player.level && player.level > 15
               &&(player.level == MaxLevel || HeroList[CreateIndex].exp >= exp.second))
            {
                if(player.level == MaxLevel)
                    tips = "Max";
                else
                    tips = "经验已满";
                HeroList[CreateIndex].exp = (uint)exp.second;
            }
            else
            {
                HeroList[CreateIndex].exp += AddExp;
                // Levels up while exp covers the requirement, but only while the hero is under 15
                // or below the player's level. Example: level 10 with 90 of 100 plus AddExp 30
                // reaches 120, so it becomes level 11 with 20 left.
                while(HeroList[CreateIndex].exp >= exp.second)
                {
				    if(HeroList[CreateIndex].level < 15 || HeroList[CreateIndex].level < player.level)
				    {
					    string path = GamePath.S_PATH_AUDIO + "Common/LevelUp";
					    AudioManager.Instance_.AddAudio(path,false,1f);
					    HeroList[CreateIndex].level++;
                        HeroList[CreateIndex].exp -= (uint)exp.second;
                        exp = DataManager.GetHeroExp(HeroList[CreateIndex].level);
                        lvUP = true;
				    }
                    else
                    {
                        // When capped at player level 80, exp is pinned to the full bar and "Max"
                        // is shown; otherwise the leftover exp stays.
                        if(HeroList[CreateIndex].level == player.level && player.level == MaxLevel)
                        {
                            tips = "Max";
                            HeroList[CreateIndex].exp = (uint)exp.second;
                        }
                        break;
                    }
                }
            }
            // Writes the new level and exp back to the hero manager before the row displays them.
            UtilManager.GetHeroManager().RefreshHeroList(HeroList[CreateIndex]);
            string path2 = GamePath.S_PATH_UI + PREFAB_SettHeroItem;
            GameObject go = ResourceManager.CreatePrefabToParent(path2, tr_HeroList, (CreateIndex) * (110), 0, " ");
            go.GetComponent<Sett_HeroItem>().Init(HeroList[CreateIndex], AddExp, lvUP,tips);
            CreateIndex++;
        }
        else
        {
            CancelInvoke("CreateHero");//英雄可全部显示出来再把其他显示，避免卡顿
            NGUITools.SetActive(Btn_RePlay.gameObject, CanRePlay);//创建道具之前显示按钮，避免战棋功能不可点击
            NGUITools.SetActive(Btn_Contine.gameObject, true);
            // Equipment tutorial prompt, shown when equipment 15 is owned and hero 1 is at least
            // level 2.
            if(UtilManager.GetPlayerManager().GetEquipCount(15)>0 && UtilManager.GetHeroManager().GetHeroInfo(1).level >=2)
            {
                FirstHelpManager.setFirstHelp(FirstHelpManager.FIRSTGETEQUIP,this.transform);
            }
        }
    }

    void CreateItem()
    {
        string path = GamePath.S_PATH_UI + PREFAB_SettItem;
        if (GoodList.Count > ItemCreateIndex)
        {
            GameObject item = ResourceManager.CreatePrefabToParent(path, ItemList, 0, 0, " ");
            // The item's index is passed as the flag that DetailsShow forwards to itemDetails.
            CtrlEventManager.AddPressListen(UtilManager.GetFullName(item.transform), DetailsShow, ItemCreateIndex);
            Sett_Item script = item.GetComponent<Sett_Item>();
            script.Init(GoodList[ItemCreateIndex], true);
            // Items run left to right, spaced by icon width plus 10; with a width of 80 they sit
            // at x=0, 90 and 180.
            item.transform.localPosition = Vector3.right * (ItemCreateIndex) * (script.Head.width + spacing);
            ItemCreateIndex++;
        }
        else
        {
            CancelInvoke("CreateItem");
        }
    }

    void DetailsShow(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        itemDetails.SetDetails_Sett(acceptor, flag, (bool)obj);
    }

    void SetItems(List<Save2DBStr> goodList)
    {
        // Null or empty input leaves GoodList as it was; CreateHeroAndItem then skips items if it
        // is still null.
        if (goodList == null || goodList.Count == 0)
            return;
        // Merges duplicates with the same first and second values, counting them in third:
        // [(2,5),(2,5),(3,1)] becomes [(2,5,2),(3,1,1)].
        GoodList = new List<ThirdStr>();
        ThirdStr tstr = new ThirdStr();
        tstr.first = goodList[0].first;
        tstr.second = goodList[0].second;
        tstr.third = 1;
        GoodList.Add(tstr);
        for (int i = 1; i < goodList.Count; i++)
        {
            // findOne is the list entry itself, so incrementing its third value updates GoodList.
            ThirdStr findOne = GoodList.Find(a => a.first == goodList[i].first && a.second == goodList[i].second);
            if (findOne == null)
            {
                tstr = new ThirdStr();
                tstr.first = goodList[i].first;
                tstr.second = goodList[i].second;
                tstr.third = 1;
                GoodList.Add(tstr);
            }
            else
            {
                findOne.third++;
            }
        }
    }

    void Start()
    {
        // The back and continue buttons share ContineCall.
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Back), ContineCall);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_RePlay), RePlayCall);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Contine), ContineCall);
    }

    void TestFun()
    {//测试战斗结束
        // Runs Init's normal win path on map point 1, with no stars and no replay.
        MapInfoPanel.instance_ = new MapInfoPanel();
        MapInfoPanel.instance_.mapPointInfo = new map_point();
        MapInfoPanel.instance_.mapPointInfo.point = 1;
        List<Save2DBStr> goods = new List<Save2DBStr>();
        Save2DBStr sds = new Save2DBStr() {
            first = 2,
            second = 1
        };
        goods.Add(sds);
        Init(1, 2, 0, false);
    }

    void ContineCall(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // Types 3 and 4 reopen nothing and run only the shared steps after the switch.
        switch (ContineType)
        {
            case ContineType_JJC:
                MainPanel.instance_.OpenJJCSen();
                break;
            case ContineType_Fight:
                if (MapPanel.instance_ != null)
                    MapPanel.instance_.Open();
                break;
        }
        // Schedules background audio for 10 s later, then destroys the fight panel and this panel.
        MainPanel.instance_.PlayBackAudioWaitSec(10f);
        Destroy(FightPanel.instance_.gameObject);
        Destroy(this.gameObject);
    }

    void RePlayCall(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // Reopens the stage info for the same point, carrying the stars just earned.
        if (MapInfoPanel.instance_ != null)
            MapInfoPanel.instance_.Open(gateStar);
        MainPanel.instance_.PlayBackAudioWaitSec(10f);
        Destroy(FightPanel.instance_.gameObject);
        Destroy(this.gameObject);
    }

    void Update()
    {
    }
}
