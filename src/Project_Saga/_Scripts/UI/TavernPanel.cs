/*
 * Drives the tavern draw screen with three draw kinds: Qingtong, checked against gold, and Gold
 * and Linghui, checked against baoshi. Start reads prices from DataManager, lays out the cards by
 * VIP level, wires every button through CtrlEventManager and asks the server for free-draw state.
 * GetFreeTimeRet then shows free labels or starts one-second countdowns on UtilManager's shared
 * counters. A buy click sets ct and isBuyOne and calls BuyLotterySen, which checks funds and sends
 * the request. BuyLotteryRet adds the returned goods, charges or uses up the free draw, and opens
 * a LotteryPanel; it relies on ct and isBuyOne still holding the values the request was sent with.
 */
using System.Collections.Generic;
using UnityEngine;

public class TavernPanel : MonoBehaviour
{
    /// <summary>
    /// Spacing and BorderHeight are the pixel gaps HeroClick uses to size the hero tip box and
    /// place its contents.
    /// </summary>
    int Spacing = 10;
    int BorderHeight = 5;
    public ChoukaType ct;
    public bool isBuyOne;

    /// <summary>
    /// 动画控制prefab变量
    /// </summary>
    string PREFAB_LOTTERYPANEL = "LotteryPanel";

    /// <summary>
    /// Flag values passed to the buy click handlers. Ten is only a marker (2); the draw count sent
    /// to the server comes from isBuyOne, as 1 or 10.
    /// </summary>
    int One = 1;
    int Ten = 2;
    /// <summary>
    /// Flags for the Green, Red and Blue control handlers. Into plays the card's content tween
    /// forward, and any other value plays it back.
    /// </summary>
    int ClickNum_Into = 1;
    int ClickNum_Return = 2;

    /// <summary>
    /// Whether the next single Qingtong draw is free. SetTimes and GetFreeTimesString recompute it,
    /// and it is only read for the price labels.
    /// </summary>
    private bool IsFree = true;

    /// <summary>
    /// NGUI colour tags that GetWaitTimeLabel puts before the countdown and before the trailing
    /// text.
    /// </summary>
    private string OrangeString = "[ff8e00]";
    private string BlackString = "[000000]";

    private void Start()
    {
        // Static handle to the open panel, set here in Start rather than in Awake.
        instance_ = this;

        DragPanelManager.CreateDragPanel(transform);

        UtilManager.SetClipPanelWork(transform);

        // Draw config 2 supplies both the Linghui price and the hero previews; configs 0 and 1
        // supply the Qingtong and Gold prices.
        CChoukaInfo linghuiChoukaInfo = DataManager.GetChouka(2);

        Qingtong_BuyOne = DataManager.GetChouka(0).cost1;
        Qingtong_BuyTen = DataManager.GetChouka(0).cost10;

        Gold_BuyOne = DataManager.GetChouka(1).cost1;
        Gold_BuyTen = DataManager.GetChouka(1).cost10;

        Linghui_BuyOne = linghuiChoukaInfo.cost1;

        VipLevel = UtilManager.GetPlayerInfo().vip;

        // At VIP 12 or above all three cards show and Red is centred on x = 0. Below that, Blue is
        // hidden and Red and Green are pushed apart symmetrically.
        if (VipLevel >= 12)
        {
            NGUITools.SetActive(Blue.gameObject, true);
            Red.localPosition = Vector3.up * Red.localPosition.y;
        }
        else
        {
            NGUITools.SetActive(Blue.gameObject, false);
            // Integer maths: a Red sprite 120 wide gives 120 * 5 / 6 = 100, so Red sits at x = 100
            // and Green at x = -100.
            int offset = Red.GetComponent<UISprite>().width * 5 / 6;

            Red.localPosition = new Vector3(offset, Red.localPosition.y, 0);
            Green.localPosition = new Vector3(-offset, Green.localPosition.y, 0);
        }

        NGUITools.SetActive(HeroTips.gameObject, false);

        // Preview slot i takes entry i * 3 of mustOut. So mustOut needs at least 3 *
        // (Heros_Above.Count - 1) + 1 entries, and Heros_Below needs as many slots as Heros_Above.
        for (int i = 0; i < Heros_Above.Count; i++)
        {
            CSuipianInfo hero = DataManager.GetSuipianInfo((uint)linghuiChoukaInfo.mustOut[i * 3].first);

            Heros_Above[i].mainTexture = ResourceManager.GetHeroHeadTexture(hero.changeId.ToString());

            // The hero's changeId travels as the event flag, and HeroClick uses it to load the
            // head texture and the hero data.
            CtrlEventManager.AddPressListen(UtilManager.GetFullName(Heros_Above[i].transform), HeroClick, (int)hero.changeId);

            Heros_Below[i].mainTexture = ResourceManager.GetHeroHeadTexture(hero.changeId.ToString());

            CtrlEventManager.AddPressListen(UtilManager.GetFullName(Heros_Below[i].transform), HeroClick, (int)hero.changeId);
        }

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Green_Buy_One), GreenBuyClick, One);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Green_Buy_Ten), GreenBuyClick, Ten);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_into_Green), GreenControl, ClickNum_Into);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_return_Green), GreenControl, ClickNum_Return);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Red_Buy_One), RedBuyClick, One);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Red_Buy_Ten), RedBuyClick, Ten);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_into_Red), RedControl, ClickNum_Into);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_return_Red), RedControl, ClickNum_Return);

        // Blue has only a single-draw button, so BlueBuyClick ignores this flag.
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Blue_Buy_One), BlueBuyClick, 0);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_into_Blue), BlueControl, ClickNum_Into);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_return_Blue), BlueControl, ClickNum_Return);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(Btn_Quit), Quit);

        // The free-draw labels are filled in only when GetFreeTimeRet runs.
        GetFreeTimeSen();
    }

    /// <summary>
    /// Blue, Red and Green use the same toggle: ClickNum_Into plays the detail tween forward, and
    /// ClickNum_Return or any other flag plays it back.
    /// </summary>
    void BlueControl(CtrlEventAcceptor acceptor, int flag = 0, object obj = null)
    {
        if (flag == ClickNum_Into)
        {
            BlueContent.PlayForward();
        }
        else
        {
            BlueContent.PlayReverse();
        }
    }

    void RedControl(CtrlEventAcceptor acceptor, int flag = 0, object obj = null)
    {
        if (flag == ClickNum_Into)
        {
            RedContent.PlayForward();
        }
        else
        {
            RedContent.PlayReverse();
        }
    }

    void GreenControl(CtrlEventAcceptor acceptor, int flag = 0, object obj = null)
    {
        if (flag == ClickNum_Into)
        {
            GreenContent.PlayForward();
        }
        else
        {
            GreenContent.PlayReverse();
        }
    }

    void GetFreeTimeSen()
    {
        // The request carries only the message type.
        BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.GET_CHOUKA);
        GameCenter.instance_.network_.StreamToServer(bs);
    }

    /// <summary>
    /// Qingtong is free when its wait has run out and free uses remain; otherwise the paid price
    /// shows and SetTimes counts the wait down each second, starting now. Gold has no use count: it
    /// is free as soon as GoldFreeTime is 0 or less, and otherwise RedSetTimes counts it down.
    /// </summary>
    public void GetFreeTimeRet()
    {
        if (UtilManager.QingTongFreeTime <= 0 && UtilManager.QingTongFreeCount > 0)
        {
            TodayNum_Above.text = TodayNum_Below.text = GetFreeTimesString();

            // GetFreeTimesString on the line above has just refreshed IsFree, so this reads the
            // current state.
            Green_One_Above.text = Green_One_Below.text = IsFree ? "免费" : Qingtong_BuyOne.ToString();
        }
        else
        {
            Green_One_Above.text = Green_One_Below.text = Qingtong_BuyOne.ToString();

            // When free uses are 0, SetTimes stops on its first tick and shows the used-up text
            // instead of a countdown.
            InvokeRepeating("SetTimes", 0, 1);
        }

        if (UtilManager.GoldFreeTime <= 0)
        {
            Countdown_Above.text = Countdown_Below.text = string.Empty;

            Red_One_Above.text = Red_One_Below.text = "免费";
        }
        else
        {
            InvokeRepeating("RedSetTimes", 0, 1);
        }
    }

    void Quit(CtrlEventAcceptor acceptor, int flag = 0, object obj = null)
    {
        // The main panel is shown again before this one is destroyed, and any running countdown
        // Invokes end with this object.
        NGUITools.SetActive(MainPanel.instance_.gameObject, true);

        Destroy(gameObject);
    }

    void HeroClick(CtrlEventAcceptor acceptor, int flag = 0, object obj = null)
    {
        UITexture heroHead = acceptor.GetComponent<UITexture>();

        // Each press toggles the tip, so pressing a hero while it shows hides it. The contents are
        // still refreshed on that hiding press.
        NGUITools.SetActive(HeroTips.gameObject, !NGUITools.GetActive(HeroTips.gameObject));

        HeroTips.transform.position = acceptor.transform.position;

        // The tip is placed at the pressed head's position, then moved left by half that head's
        // width.
        HeroTips.transform.localPosition += Vector3.left * heroHead.width / 2;

        HeroHead.mainTexture = ResourceManager.GetHeroHeadTexture(flag.ToString());

        CHeroInfo hero = DataManager.GetHeroInfo((uint)flag);

        HeroName.text = hero.name;

        HeroDetails.text = hero.desc;

        // With BorderHeight 5 and Spacing 10 the fixed part is 40. A head 80 high and details 60
        // high give a tip 180 high.
        HeroTips.height = BorderHeight + Spacing + HeroHead.height + Spacing + HeroDetails.height + Spacing + BorderHeight;

        // Continuing the example, the head goes to y = 180 / 2 - 15 = 75 and the details on the
        // next line to y = 75 - 80 - 10 = -15. Each sits one Spacing below the piece above it.
        HeroHead.transform.localPosition = new Vector3(HeroHead.transform.localPosition.x, HeroTips.height / 2 - (BorderHeight + Spacing), HeroHead.transform.localPosition.z);

        HeroDetails.transform.localPosition = new Vector3(HeroDetails.transform.localPosition.x, HeroHead.transform.localPosition.y - HeroHead.height - Spacing, HeroDetails.transform.localPosition.z);
    }

    void BlueBuyClick(CtrlEventAcceptor acceptor, int flag = 0, object obj = null)
    {
        // Linghui is single-draw only, so isBuyOne is always true here.
        ct = ChoukaType.Linghui;

        isBuyOne = true;

        BuyLotterySen();
    }
    /// <summary>
    /// Runs once per second under InvokeRepeating. At 0 it stops itself and switches the label to
    /// free; otherwise it decrements the shared UtilManager.GoldFreeTime and shows the paid price.
    /// </summary>
    void RedSetTimes()
    {
        if (UtilManager.GoldFreeTime == 0)
        {
            CancelInvoke("RedSetTimes");

            Countdown_Above.text = Countdown_Below.text = string.Empty;

            Red_One_Above.text = Red_One_Below.text = "免费";

            return;
        }

        UtilManager.GoldFreeTime--;

        // The countdown shows the value after decrementing, so 3 becomes 2 on this tick.
        Countdown_Above.text = Countdown_Below.text = GetWaitTimeLabel(UtilManager.GoldFreeTime);

        Red_One_Above.text = Red_One_Below.text = Gold_BuyOne.ToString();
    }

    void RedBuyClick(CtrlEventAcceptor acceptor, int flag = 0, object obj = null)
    {
        // Both branches differ only in isBuyOne: flag One means a single draw, and any other flag
        // means a ten-draw.
        if (flag == One)
        {
            ct = ChoukaType.Gold;

            isBuyOne = true;

            BuyLotterySen();
        }
        else
        {
            ct = ChoukaType.Gold;

            isBuyOne = false;

            BuyLotterySen();
        }
    }

    void GreenBuyClick(CtrlEventAcceptor acceptor, int flag = 0, object obj = null)
    {
        // As in RedBuyClick, One selects a single draw and any other flag a ten-draw.
        if (flag == One)
        {
            isBuyOne = true;

            ct = ChoukaType.Qingtong;

            BuyLotterySen();
        }
        else
        {
            isBuyOne = false;

            ct = ChoukaType.Qingtong;

            BuyLotterySen();
        }
    }

    /// <summary>
    /// Qingtong ticker. It stops once the wait reaches 0 or no free uses are left; otherwise it
    /// decrements QingTongFreeTime and shows the wait. The price label is refreshed on every tick
    /// either way.
    /// </summary>
    void SetTimes()
    {
        if (UtilManager.QingTongFreeTime <= 0 || UtilManager.QingTongFreeCount == 0)
        {
            CancelInvoke("SetTimes");

            TodayNum_Above.text = TodayNum_Below.text = GetFreeTimesString();
        }
        else
        {
            UtilManager.QingTongFreeTime--;

            TodayNum_Below.text = TodayNum_Above.text = GetWaitTimeLabel(UtilManager.QingTongFreeTime);
        }

        // Same rule as GetFreeTimesString: a wait of 0 or less with uses left makes the next
        // single draw free.
        IsFree = UtilManager.QingTongFreeCount > 0 && !(UtilManager.QingTongFreeTime > 0);

        Green_One_Above.text = Green_One_Below.text = IsFree ? "免费" : Qingtong_BuyOne.ToString();
    }

    string GetFreeTimesString()
    {
        IsFree = UtilManager.QingTongFreeCount > 0 && !(UtilManager.QingTongFreeTime > 0);

        // Shows the uses left out of a fixed 5, or a used-up message once the count is 0 or below.
        return UtilManager.QingTongFreeCount > 0 ? "免费次数:" + UtilManager.QingTongFreeCount + "/5" : "今日免费次数已用完";
    }

    /// <summary>
    /// The LotteryPanel that asked for a repeat draw, if any. CreateLotteryPanel destroys it once
    /// this request ends in a refusal or a reply.
    /// </summary>
    LotteryPanel BuyLotteryFrom = null;
    bool lastTimeIsFree = false;
    /// <summary>
    /// Checks the chosen draw against the player's currency, then either refuses with a tip or
    /// sends CHOUKA with the draw kind and count. On refusal, CreateLotteryPanel runs without
    /// goods, which only closes the calling LotteryPanel. Callers must set ct and isBuyOne first,
    /// because both the request and the later reply read them.
    /// </summary>
    public void BuyLotterySen(LotteryPanel from = null)
    {
        BuyLotteryFrom = from;
        PlayerInfo pi = UtilManager.GetPlayerInfo();
        lastTimeIsFree = false;
        if (ct == ChoukaType.Qingtong)
        {
            if (isBuyOne)
            {
                // A free single Qingtong draw skips the gold check. The empty branch makes the
                // else-if apply only to paid draws.
                if (UtilManager.QingTongFreeCount > 0 && UtilManager.QingTongFreeTime <= 0)
                {

                }
                else if (Qingtong_BuyOne > pi.gold)
                {
                    UtilManager.IsNullTips(null, "金币不足，无法购买");

                    CreateLotteryPanel();

                    return;
                }
            }
            else
            {
                if (Qingtong_BuyTen > pi.gold)
                {
                    UtilManager.IsNullTips(null, "金币不足，无法购买");

                    CreateLotteryPanel();

                    return;
                }
            }
        }
        else if (ct == ChoukaType.Gold)
        {
            if (isBuyOne)
            {
                // The gem check applies only while the Gold free wait is running. When
                // GoldFreeTime is 0 or less, a single draw goes through whatever the balance.
                if (Gold_BuyOne > pi.baoshi && UtilManager.GoldFreeTime > 0)
                {
                    UtilManager.IsNullTips(null, "宝石不足，无法购买");

                    CreateLotteryPanel();

                    return;
                }
            }
            else
            {
                if (Gold_BuyTen > pi.baoshi)
                {
                    UtilManager.IsNullTips(null, "宝石不足，无法购买");

                    CreateLotteryPanel();

                    return;
                }
            }
        }
        else if (ct == ChoukaType.Linghui)
        {
            if (Linghui_BuyOne > pi.baoshi)
            {
                UtilManager.IsNullTips(null, "宝石不足，无法购买");

                CreateLotteryPanel();

                return;
            }
        }

        BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.CHOUKA);

        bs.WriteByte((byte)ct);

        // The server gets 1 or 10, and Linghui always sends 1 because BlueBuyClick sets isBuyOne.
        int t = isBuyOne ? 1 : 10;

        bs.WriteByte((byte)t);

        GameCenter.instance_.network_.StreamToServer(bs);
    }

    /// <summary>
    /// Buys the lottery ret.
    /// </summary>
    /// <param name="goodsList">Goods list.</param>
    public void BuyLotteryRet(List<ThirdStr> goodsList)
    {
        // Each goods entry is read as (kind, id, amount). Items, equipment and fragments go into
        // the PlayerManager lists, and a hero entry builds a new level-1 hero at its default star.
        // The switch runs only when IsNullTips passes for the player manager.
        PlayerManager pm = UtilManager.GetPlayerManager();
        for (int i = 0; i < goodsList.Count; i++)
        {
            ShopType st = (ShopType)goodsList[i].first;

            if (UtilManager.IsNullTips(pm, "GetplayerMgr Fail!"))
            {
                switch (st)
                {
                    case ShopType.Item:

                        pm.AddItemList((uint)goodsList[i].second, (int)goodsList[i].third);

                        break;

                    case ShopType.Equip:

                        pm.AddEquipList((uint)goodsList[i].second, (int)goodsList[i].third);

                        break;

                    case ShopType.Suipian:

                        pm.AddSuipianList((uint)goodsList[i].second, (int)goodsList[i].third);

                        break;

                    case ShopType.Hero:

                        // Hero entries ignore the amount field. DataManager must know the id,
                        // because defaultStar is read from the result.
                        CHeroInfo info = DataManager.GetHeroInfo((uint)goodsList[i].second);

                        HeroInfo hi = new HeroInfo();

                        hi.heroId = (uint)goodsList[i].second;

                        hi.playerId = UtilManager.GetPlayerInfo().id;

                        hi.level = 1;

                        hi.star = info.defaultStar;

                        hi.jie = 0;

                        hi.skills = new List<Save2DBStr>();

                        // Creates skill slots 1 to 4; only slot 1 starts at level 1, and the rest
                        // start at 0.
                        for (int j = 0; j < 4; j++)
                        {
                            Save2DBStr s = new Save2DBStr();

                            s.first = j + 1;

                            s.second = j == 0 ? 1 : 0;

                            hi.skills.Add(s);
                        }

                        UtilManager.GetHeroManager().AddHero(hi);

                        break;
                }
            }
        }

        // Works out again which currency the draw used and its price from ct and isBuyOne, so
        // these must not change between the request and this reply.
        PlayerInfo playerInfo = UtilManager.GetPlayerInfo();

        PlayeInfoType pit = PlayeInfoType.Baoshi;

        uint cost = 0;

        switch (ct)
        {
            case ChoukaType.Qingtong:

                pit = PlayeInfoType.Gold;

                cost = isBuyOne ? Qingtong_BuyOne : Qingtong_BuyTen;

                break;

            case ChoukaType.Gold:
                pit = PlayeInfoType.Baoshi;

                cost = isBuyOne ? Gold_BuyOne : Gold_BuyTen;

                break;

            case ChoukaType.Linghui:
                pit = PlayeInfoType.Baoshi;

                cost = Linghui_BuyOne;
                break;
            default:
                break;
        }

        if (UtilManager.IsNullTips(playerInfo, "ShopPanel GetplayerInfo Fail!"))
        {
            switch (pit)
            {
                case PlayeInfoType.Gold:
                    // Mirrors the check in BuyLotterySen: a free single Qingtong draw spends one
                    // free use instead of gold. The 600-second wait restarts only while uses
                    // remain; on the last use the ticker stops at once and shows the used-up text.
                    if (isBuyOne && UtilManager.QingTongFreeCount > 0 && UtilManager.QingTongFreeTime <= 0)
                    {
                        UtilManager.QingTongFreeCount--;

                        if (UtilManager.QingTongFreeCount > 0)
                        {
                            UtilManager.QingTongFreeTime = 600;
                            lastTimeIsFree = true;
                        }

                        // The ticker's first step comes one second after the reply.
                        InvokeRepeating("SetTimes", 1f, 1f);

                        MainPanel.instance_.SetChoukaLight(false);

                        MainPanel.instance_.SetChoukaInvoke();
                    }
                    else
                    {
                        UtilManager.RefreshGold(-(int)cost);
                    }
                    break;

                case PlayeInfoType.Baoshi:
                    // A single Gold draw taken after the wait is over costs nothing and restarts a
                    // wait of 172800 one-second ticks, which is two days. Any other draw deducts
                    // the gems.
                    if (isBuyOne && UtilManager.GoldFreeTime <= 0)
                    {
                        UtilManager.GoldFreeTime = 172800;//24*3600*2

                        InvokeRepeating("RedSetTimes", 1f, 1f);

                        lastTimeIsFree = true;

                        MainPanel.instance_.SetChoukaLight(false);

                        MainPanel.instance_.SetChoukaInvoke();
                    }
                    else
                    {
                        UtilManager.RefreshMoney(-(int)cost);
                    }
                    break;
            }
        }
        // The goods list is passed on even if it is empty, and the panel opens before the daily
        // task is credited.
        CreateLotteryPanel(goodsList);

        // Daily task 6 is credited 10 for a ten-item reply and 1 for any other count.
        if (goodsList.Count == 10)
        {
            EveryTaskMgr.GetInstance().FinishTask(6, 10);
        }
        else
        {
            EveryTaskMgr.GetInstance().FinishTask(6, 1);
        }

    }

    /// <summary>
    /// Orange countdown text followed by black trailing text; UtilManager.TimeToString decides the
    /// time format.
    /// </summary>
    string GetWaitTimeLabel(int time)
    {
        return OrangeString + UtilManager.TimeToString(time) + "   " + BlackString + "后免费";
    }

    /// <summary>
    /// First closes the calling LotteryPanel and its BoxCenter animation. With no goods it stops
    /// there, which is the refusal path. With goods it builds a new LotteryPanel under this panel's
    /// parent and hands it the draw kind, the single-draw flag and the goods.
    /// </summary>
    private void CreateLotteryPanel(List<ThirdStr> goodsList = null)
    {
        if (BuyLotteryFrom != null)
        {
            AnimationFrameManager.DestroyAnimation("BoxCenter");

            Destroy(BuyLotteryFrom.gameObject);
        }

        if (goodsList == null)
            return;

        string PREFAB_PATH = GamePath.S_PATH_UI + PREFAB_LOTTERYPANEL;

        GameObject prefab = ResourceManager.CreatePrefabToParent(PREFAB_PATH, transform.parent);

        prefab.GetComponent<LotteryPanel>().SetLotteryPanel(ct, isBuyOne, goodsList);
    }

    void Update()
    {

    }

    /// <summary>
    /// 其他参数
    /// </summary>
    private uint Qingtong_BuyOne;

    private uint Qingtong_BuyTen;

    private uint Gold_BuyOne;

    private uint Gold_BuyTen;

    private uint Linghui_BuyOne;

    //当前玩家Vip
    private int VipLevel;

    /// <summary>
    /// Set in Start.
    /// </summary>
    public static TavernPanel instance_;

    public List<UITexture> Heros_Above;

    public List<UITexture> Heros_Below;

    public UISprite HeroTips;

    public UITexture HeroHead;

    public UILabel HeroDetails;

    public UILabel HeroName;

    public Transform Green;

    public Transform Green_Buy_One;

    public Transform Green_Buy_Ten;

    public UILabel TodayNum_Above;

    public UILabel TodayNum_Below;

    public UILabel Green_One_Above;

    public UILabel Green_One_Below;

    public Transform btn_into_Green;
    public Transform btn_return_Green;

    public TweenPosition GreenContent;

    public Transform Red;

    public Transform Red_Buy_One;

    public Transform Red_Buy_Ten;

    public UILabel Countdown_Above;

    public UILabel Countdown_Below;

    public UILabel Red_One_Above;

    public UILabel Red_One_Below;

    public Transform btn_into_Red;
    public Transform btn_return_Red;

    public TweenPosition RedContent;

    public Transform Blue;

    public Transform Blue_Buy_One;

    public Transform btn_into_Blue;
    public Transform btn_return_Blue;

    public TweenPosition BlueContent;

    public Transform Btn_Quit;
}
