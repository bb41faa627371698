/*
 * Drives the main menu screen. It fills in the player's level, head, name and VIP badge, greys out
 * or hides features by level and VIP, and sends each button click to a handler that instantiates
 * another UI prefab beside this panel, often hiding this one first. Start runs the setup in order:
 * DataInit reads the player info and caches the detail sprites that OpenItem recolours, then click
 * listeners are registered, the free-draw state is requested from the server and background audio
 * starts. The server's free-draw reply flows through GetFreeTimeRet into shared UtilManager
 * counters, and SetChoukaInvoke uses those counters to switch the draw highlight now or schedule
 * it for later. The arena path likewise sends a request, and OpenJJCRet passes the reply on to the
 * arena panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainPanel : MonoBehaviour
{
    public UITexture player_head;
    public UILabel player_lv;
    public UILabel player_name;
    public UISprite player_name_bg;
    public GameObject player_Vip;
    public UILabel player_Vip_Lab;
    public UISprite btn_head;
    public UISprite btn_recharge;
    public UISprite btn_signin;
    public Transform btn_arena;
    public UISprite arenaSpr;
    public UISprite btn_buy;
    public UISprite btn_buy_vip9;
    public UISprite btn_buy_vip11;
    public Transform btn_chouka;
    public UISprite btn_fumo;
    public UISprite btn_fight;
    public UISprite btn_mail;
    public UISprite btn_union;
    public GameObject houzi_s;
    public UISprite houzi;
    public UISprite btn_gate1;
    public UISprite btn_gate3;
    public GameObject Chouka_NewMsgLight;
    public GameObject Qiandao_NewMsgLight;
    public GameObject BaoxiangAni;
    public GameObject BaoxiangSpr;
    public GameObject baoxiang_yinying;
    /// <summary>
    /// Static handle to the live panel, set in Start, so other code can reach it only after Start
    /// has run.
    /// </summary>
    public static MainPanel instance_;

    /// <summary>
    /// Prefab names; each click handler joins one to GamePath.S_PATH_UI to form the resource path
    /// it instantiates.
    /// </summary>
    string PREFAB_INFOPANEL = "InfoPanel";
    string PREFAB_HEROPANEL = "HeroPanel";
    string PREFAB_BAGPANEL = "BagPanel";
    string PREFAB_COMBINEPANEL = "BagCombinePanel";
    string PREFAB_QUESTPANEL = "QuestPanel";
    string PREFAB_ACTIVITYPANEL = "ActivityPanel";
    string PREFAB_MAILBOX = "MailBox";
    string PREFAB_TAVERNPANEL = "TavernPanel";
    string PREFAB_CAVERNSTRANSITPANEL = "CavernsTransitPanel";
    string PREFAB_HEROTRIALTRANSITPANEL = "HeroTrialTransitPanel";
    string PREFAB_SHOPPANEL = "ShopPanel";
    string PREFAB_DAILYLOGINPANEL = "DailyLoginPanel";
    string PREFAB_FUMOPANEL = "FumoPanel";
    string PREFAB_UNION = "PartyTransitPanel";
    string PREFAB_NORMALGATE = "MapPanel";
    string PREFAB_ARENAPANEL = "ArenaPanel";
    string PREFAB_INFOTIPSCHANGENAME = "InfoTips_ChangeName";
    /// <summary>
    /// Full durations in seconds for the gold draw (172800) and the bronze draw (600).
    /// GetFreeTimeRet subtracts the server's values from them to get the remaining countdowns.
    /// </summary>
    int TwoDay = 2 * 24 * 60 * 60;
    int TenMin = 10 * 60;
    string musicPath =  GamePath.S_PATH_AUDIO + "Main/music";

    /// <summary>
    /// Clears whatever is playing, plays the Main/ho clip, then queues the background music with
    /// RePlayAudio as its callback so the music keeps queuing itself again.
    /// </summary>
    public void PlayBackAudio()
    {
        AudioManager.Instance_.ClearPlayingAudioAndInvoke();
        string a = GamePath.S_PATH_AUDIO + "Main/ho";
        AudioManager.Instance_.PlayAudio(a, true, 1);
        AudioManager.Instance_.AddAudio(musicPath, false, 0.25f, new AudioManager.AudioStaticFun(RePlayAudio), 60);
    }
    /// <summary>
    /// Runs PlayBackAudio after sec seconds through Unity's name-based Invoke. SetChoukaInvoke's
    /// argument-less CancelInvoke also cancels this pending call.
    /// </summary>
    public void PlayBackAudioWaitSec(float sec)
    {
        Invoke("PlayBackAudio", sec);
    }

    /// <summary>
    /// Queues the same music with the same settings and itself as the callback, so each time the
    /// callback fires the loop continues.
    /// </summary>
    void RePlayAudio() {
        AudioManager.Instance_.AddAudio(musicPath, false, 0.25f, new AudioManager.AudioStaticFun(RePlayAudio), 60);
    }

	void Start ()
    {
        // Setup order matters: DataInit must run before anything calls OpenItem, because DataInit
        // fills the cached detail sprites that OpenItem uses.
        instance_ = this;
        Qiandao_NewMsgLight.SetActive(UtilManager.qiandaoFlag == 1);
        DataInit();
        DragPanelManager.CreateDragPanel(transform);
        // Each listener is registered under the string UtilManager.GetFullName builds from the
        // button's transform, paired with the handler that opens its panel.
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_head.transform), new StaticCallBack(OpenHeadMenu), 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_fight.transform), new StaticCallBack(OpenNormalGateMenu), 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_buy.transform), new StaticCallBack(OpenShopMenu), 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_buy_vip9.transform), new StaticCallBack(OpenVip9ShopMenu), 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_buy_vip11.transform), new StaticCallBack(OpenVip11ShopMenu), 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_fumo.transform), new StaticCallBack(OpenFumoMenu), 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_mail.transform), new StaticCallBack(OpenMailMenu), 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_union.transform), new StaticCallBack(OpenUnionMenu), 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_chouka), new StaticCallBack(OpenTavernMenu), 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_gate1.transform), new StaticCallBack(OpenCavernsPanel), 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_gate3.transform), new StaticCallBack(OpenHeroTrialPanel), 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_signin.transform), new StaticCallBack(OpenDailyLoginPanel), 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_recharge.transform), new StaticCallBack(OpenRechargePanel), 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_arena), new StaticCallBack(OpenArenaPanel), 0);
        // Asks the server for the free-draw state; GetFreeTimeRet takes the three returned values
        // and starts the highlight timer.
        GetFreeTimeSen();

        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run or a stored 0 sets
        // IsMusicClose to true, and any other stored value sets it to false.
        UtilManager.IsMusicClose = PlayerPrefs.GetInt("IsMusicClose")==0?true:false;

        PlayBackAudio();
        FirstHelpManager.setFirstHelp(FirstHelpManager.FIRSTENTER, transform);
    }
    /// <summary>
    /// The recharge button only shows a not-yet-open tip.
    /// </summary>
    void OpenRechargePanel(CtrlEventAcceptor acceptor, int flag, System.Object obj)
    {

        UtilManager.IsNullTips(null,"暂未开放充值");
    }

    void GetFreeTimeSen()
    {
        BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.GET_CHOUKA);
        GameCenter.instance_.network_.StreamToServer(bs);
    }
    /// <summary>
    /// Stores the reply in shared UtilManager fields. For example, greenWaitTime 240 gives
    /// QingTongFreeTime 600 - 240 = 360 seconds, and redWaitTime 0 gives GoldFreeTime 172800. The
    /// uint values are cast to int before subtracting, so values above TenMin or TwoDay produce
    /// negative countdowns, which SetChoukaInvoke treats as elapsed.
    /// </summary>
    public void GetFreeTimeRet(byte freeCount, uint greenWaitTime, uint redWaitTime)
    {
        UtilManager.QingTongFreeCount = freeCount;//青铜免费抽剩余次数
        UtilManager.QingTongFreeTime = TenMin - (int)greenWaitTime;//青铜免费抽倒计时
        UtilManager.GoldFreeTime = TwoDay - (int)redWaitTime;//黄金免费抽倒计时
        UtilManager.Log("freeCount=" + UtilManager.QingTongFreeCount);
        UtilManager.Log("GreenWaitTime=" + UtilManager.QingTongFreeTime);
        UtilManager.Log("RedWaitTime=" + UtilManager.GoldFreeTime);
        SetChoukaInvoke();
    }
    /// <summary>
    /// Decides the draw highlight from the shared countdowns. It lights now when a bronze draw is
    /// due with draws left, or when the gold countdown is at or below zero. Otherwise it turns the
    /// light off and schedules SetChoukaLight for the sooner draw. For example, bronze 360 s with 2
    /// draws left and gold 1000 s waits 360 s; with 0 bronze draws left it waits the full 1000 s.
    /// </summary>
    public void SetChoukaInvoke()
    {
        // Removes any earlier scheduled highlight so only one timer is pending; it cancels every
        // Invoke on this component, the delayed PlayBackAudio included.
        CancelInvoke();
        if ((UtilManager.QingTongFreeTime <= 0 && UtilManager.QingTongFreeCount > 0) || UtilManager.GoldFreeTime <= 0)
        {
            SetChoukaLight(true);
        }
        else if (UtilManager.QingTongFreeTime < UtilManager.GoldFreeTime && UtilManager.QingTongFreeTime > 0 && UtilManager.QingTongFreeCount > 0)
        {
            SetChoukaLight(false);
            Invoke("SetChoukaLight", UtilManager.QingTongFreeTime);
        }
        else
        {
            SetChoukaLight(false);
            Invoke("SetChoukaLight", UtilManager.GoldFreeTime);
        }
    }
     
    /// <summary>
    /// Unity's Invoke only calls methods without parameters, so this wrapper gives the timed calls
    /// a target that turns the light on.
    /// </summary>
    void SetChoukaLight()
    {
        SetChoukaLight(true);
    }

    /// <summary>
    /// Refreshes the header and VIP shop buttons from the player info, then caches the detail
    /// sprites and applies the level gates through OpenItem.
    /// </summary>
    public void DataInit()
    {
        PlayerInfo info = UtilManager.GetPlayerInfo();
        // The fill-in block runs only when IsNullTips returns true for info. Elsewhere in this
        // class the same helper is called with null just to show a tip.
        if (UtilManager.IsNullTips(info, "MainPanel GetPlayerInfo Fail!"))
        {
            player_lv.text = info.level.ToString();
            player_head.mainTexture = ResourceManager.GetHeroHeadTexture(info.iconId.ToString(), true);
            player_name.text = info.name;
            player_Vip.SetActive(info.vip>0);
            player_Vip_Lab.text = info.vip.ToString();
            // The name background is hidden only when the name is exactly empty.
            if (info.name == string.Empty)
            {
                player_name_bg.gameObject.SetActive(false);
            }
            else
            {
                player_name_bg.gameObject.SetActive(true);
            }

            // VIP 9 and above reveals the VIP 9 shop and resets its lock art: the grey houzi is
            // shown and houzi_s is hidden. OpenVip9ShopMenu reads houzi_s to decide whether the
            // shop is still locked, so every DataInit call returns it to the locked look.
            if (info.vip >= 9)
            {
                FirstHelpManager.setFirstHelp(FirstHelpManager.FIRSTNEWSHOP1, transform);
                btn_buy_vip9.gameObject.SetActive(true);
                houzi.color = Color.gray;
                NGUITools.SetActive(houzi.gameObject, true);
                NGUITools.SetActive(houzi_s, false);

                // VIP 11 also reveals the second shop; below VIP 9 both shops are hidden.
                if (info.vip >= 11)
                {
                    FirstHelpManager.setFirstHelp(FirstHelpManager.FIRSTNEWSHOP2, transform);
                    btn_buy_vip11.gameObject.SetActive(true);
                }
                else
                    btn_buy_vip11.gameObject.SetActive(false);
            }
            else
            {
                btn_buy_vip9.gameObject.SetActive(false);
                btn_buy_vip11.gameObject.SetActive(false);
            }
        }
        // Cached here because OpenItem recolours them. Each button must have a Btn_Details/Details
        // child with a UISprite, or these lookups throw.
        fumoDetails = btn_fumo.transform.FindChild("Btn_Details/Details").GetComponent<UISprite>();
        arenaDetails = btn_arena.transform.FindChild("Btn_Details/Details").GetComponent<UISprite>();
        buyDetails = btn_buy.transform.FindChild("Btn_Details/Details").GetComponent<UISprite>();
        btn_gate1.transform.FindChild("Btn_Details/Details").GetComponent<UISprite>().color = Color.gray;
        OpenItem();
    }
    
    /// <summary>
    /// Applies level gates by colour: shop parts unlock at level 3, arena at 10 and fumo at 13. It
    /// depends on DataInit having filled the cached sprites, and it ends by refreshing the drag
    /// panel.
    /// </summary>
    public void OpenItem()
    {
        PlayerInfo info = UtilManager.GetPlayerInfo();
        fumoDetails.color = info.level >= 13u ? Color.white : Color.gray;
        btn_fumo.color = info.level >= 13u ? Color.white : Color.gray;
        arenaDetails.color = info.level >= 10 ? Color.white : Color.gray;
        // arenaSpr works the opposite way to the other arena parts: it is enabled only below level
        // 10, while mutourennpc_s shows from level 10.
        arenaSpr.enabled = info.level < 10 ? true : false;
        mutourennpc_s.SetActive(info.level >= 10);
        buyDetails.color = info.level >= 3u ? Color.white : Color.gray;
        ShangrenImg.color = info.level >= 3u ? Color.white : Color.gray;

        DragPanelManager.RefreshDragPanelStatus();
    }

	void Update ()
    {
	
	}

    public void Clear()
    {
        // Destroy(this) removes only this component; the GameObject and its children remain.
        Destroy(this);
    }

    /// <summary>
    /// Handlers that keep the main panel visible just instantiate their prefab under this panel's
    /// parent, so the new panel sits beside it.
    /// </summary>
    void OpenHeadMenu(CtrlEventAcceptor acceptor, int flag, System.Object obj)
    {
        string path = GamePath.S_PATH_UI + PREFAB_INFOPANEL;
        GameObject go = ResourceManager.GetPrefabInstance(path, transform.parent, 0.0f, 0.0f, " ");
    }

    void OpenNormalGateMenu(CtrlEventAcceptor acceptor, int flag, System.Object obj)
    {
        // Full-screen destinations hide this panel first, then instantiate under the same parent.
        gameObject.SetActive(false);

        string path = GamePath.S_PATH_UI + PREFAB_NORMALGATE;
        GameObject go = ResourceManager.GetPrefabInstance(path, transform.parent, 0.0f, 0.0f, " ");
    }
    void OpenShopMenu(CtrlEventAcceptor acceptor, int flag, System.Object obj)
    {
        // This level 3 gate matches the colour gate in OpenItem; below it only a tip is shown. The
        // opened shop receives the normal shop id that DataManager picks for the player's level.
        if (UtilManager.GetPlayerManager().Info.level >= 3u)//开商店
        {
            gameObject.SetActive(false);
            string path = GamePath.S_PATH_UI + PREFAB_SHOPPANEL;
            GameObject go = ResourceManager.GetPrefabInstance(path, transform.parent, 0.0f, 0.0f, " ");
            go.GetComponent<ShopPanel>().setShopPanel(DataManager.GetNormalShopIdByLV());
        }
        else
        {
            string tip = string.Format("战队等级达到{0:d}级解锁", 3u);
            UtilManager.IsNullTips(null, tip);
            return;
        }
    }
    void OpenVip9ShopMenu(CtrlEventAcceptor acceptor, int flag, System.Object obj)
    {
        // houzi_s serves as the unlock flag. While it is inactive the shop counts as locked, so a
        // confirm dialog offers the unlock and calls OpenVIP9ShopSen on confirm. Once houzi_s is
        // active, the click opens ShopPanel with SHOP_OTHER1.
        if (!houzi_s.activeSelf)
        {
            UtilManager.SetTips_Control(string.Empty, "是否花费600宝石永久解锁神秘商店？", 2, new StaticCallBack(OpenVIP9ShopSen));
        }
        else
        {
            gameObject.SetActive(false);
            string path = GamePath.S_PATH_UI + PREFAB_SHOPPANEL;
            GameObject go = ResourceManager.GetPrefabInstance(path, transform.parent, 0.0f, 0.0f, " ");
            go.GetComponent<ShopPanel>().setShopPanel(ShopPanel.SHOP_OTHER1);
        }
        
    }
    /// <summary>
    /// Confirm callback: deducts 600 from the local money and swaps the art so houzi_s is active,
    /// which makes the next click open the shop.
    /// </summary>
    void OpenVIP9ShopSen(CtrlEventAcceptor acceptor, int flag, System.Object obj)
    {
        UtilManager.RefreshMoney(-600);
        NGUITools.SetActive(houzi_s, true);
        NGUITools.SetActive(houzi.gameObject, false);
    }

    /// <summary>
    /// Deducts 600 from the local money and turns the VIP 9 button white.
    /// </summary>
    public void OpenVIP9ShopRet()
    {
        UtilManager.RefreshMoney(-600);
        btn_buy_vip9.color = Color.white;
    }

    void OpenVip11ShopMenu(CtrlEventAcceptor acceptor, int flag, System.Object obj)
    {
        gameObject.SetActive(false);
        string path = GamePath.S_PATH_UI + PREFAB_SHOPPANEL;
        GameObject go = ResourceManager.GetPrefabInstance(path, transform.parent, 0.0f, 0.0f, " ");
        go.GetComponent<ShopPanel>().setShopPanel(ShopPanel.SHOP_OTHER2);
    }
    
    void OpenFumoMenu(CtrlEventAcceptor acceptor, int flag, System.Object obj)
    {
        PlayerInfo info = UtilManager.GetPlayerInfo();
        // This level 13 gate matches OpenItem; below it only a tip appears and the panel stays
        // visible.
        if (info.level < 13u)
        {
            string tip = string.Format("战队等级达到{0:d}级解锁", 13u);
            UtilManager.IsNullTips(null, tip);
            return;
        }
        gameObject.SetActive(false);
        string path = GamePath.S_PATH_UI + PREFAB_FUMOPANEL;
        GameObject go = ResourceManager.GetPrefabInstance(path, transform.parent, 0.0f, 0.0f, " ");
    }
    void OpenUnionMenu(CtrlEventAcceptor acceptor, int flag, System.Object obj)
    {
        string path = GamePath.S_PATH_UI + PREFAB_UNION;
        GameObject go = ResourceManager.GetPrefabInstance(path, transform.parent, 0.0f, 0.0f, " ");
    }
    void OpenMailMenu(CtrlEventAcceptor acceptor, int flag, System.Object obj)
    {
        string path = GamePath.S_PATH_UI + PREFAB_MAILBOX;
        GameObject go = ResourceManager.GetPrefabInstance(path, transform.parent, 0.0f, 0.0f, " ");
    }
    void OpenTavernMenu(CtrlEventAcceptor acceptor, int flag, System.Object obj)
    {
        gameObject.SetActive(false);
        string path = GamePath.S_PATH_UI + PREFAB_TAVERNPANEL;
        GameObject go = ResourceManager.GetPrefabInstance(path, transform.parent, 0.0f, 0.0f, " ");
    }

    void OpenCavernsPanel(CtrlEventAcceptor acceptor, int flag, System.Object obj)
    {
        string path = GamePath.S_PATH_UI + PREFAB_CAVERNSTRANSITPANEL;
        GameObject go = ResourceManager.GetPrefabInstance(path, transform.parent, 0.0f, 0.0f, " ");
    }
    void OpenHeroTrialPanel(CtrlEventAcceptor acceptor, int flag, System.Object obj)
    {
        string path = GamePath.S_PATH_UI + PREFAB_HEROTRIALTRANSITPANEL;
        GameObject go = ResourceManager.GetPrefabInstance(path, transform.parent, 0.0f, 0.0f, " ");
    }

    void OpenDailyLoginPanel(CtrlEventAcceptor acceptor, int flag, System.Object obj)
    {
        string path = GamePath.S_PATH_UI + PREFAB_DAILYLOGINPANEL;
        GameObject go = ResourceManager.GetPrefabInstance(path, transform.parent, 0.0f, 0.0f, " ");
    }

    void OpenArenaPanel(CtrlEventAcceptor acceptor, int flag, System.Object obj)
    {
        PlayerInfo info = UtilManager.GetPlayerInfo();
        // Arena entry has two modes keyed on UtilManager.isOpenJJC. When it is false, a player
        // with no heroes gets a tip, and a player at level 10 or above is sent to the change-name
        // popup. That path moves the tip to y -110, initialises the popup with false and plays its
        // scale tween. Lower levels get the level 10 tip.
        if (!UtilManager.isOpenJJC)
        {
            if (UtilManager.GetHeroManager().heroList.Count == 0)
            {
                UtilManager.IsNullTips(null, "没有英雄是无法参加竞技场活动的");
                return;
            }
            if (info.level >= 10)
            {
                UtilManager.IsNullTips(null, "请先改名后进入竞技场");
                TipsPanel.instance.SetPosition(new Vector3(0,-110,0));
                string path3 = GamePath.S_PATH_UI + PREFAB_INFOTIPSCHANGENAME;
                GameObject go = ResourceManager.GetPrefabInstance(path3, transform.parent, 0.0f, 0.0f, " ");
                go.GetComponent<InfoTips_ChangeName>().Init(false);
                TweenScale ts = go.GetComponent<TweenScale>();
                ts.PlayForward();
            }
            else
            {
                string tip = string.Format("战队等级达到{0:d}级解锁", 10u);
                UtilManager.IsNullTips(null, tip);
                return;
            } 

        }
        else
        {
            string path = GamePath.S_PATH_UI + PREFAB_ARENAPANEL;
            GameObject go = ResourceManager.GetPrefabInstance(path, transform.parent, 0.0f, 0.0f, " ");
            // The GETJJC request goes out only after the arena prefab has been instantiated.
            OpenJJCSen();
        }
    }

    public void OpenJJCSen()
    {
        BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.GETJJC);
        GameCenter.instance_.network_.StreamToServer(bs);
    }
    /// <summary>
    /// Hands the server's arena data, the player's own entry and the opponent list, to
    /// ArenaPanel.instance_.
    /// </summary>
    public void OpenJJCRet(jjc_info myself,List<jjc_info> fighterList)
    {
        (ArenaPanel.instance_ as ArenaPanel).GetArenaInfoRet(myself, fighterList);
    }

    /// <summary>
    /// DataInit fills these from each button's Btn_Details/Details child. ShangrenImg and
    /// mutourennpc_s below are set on the component and gated in OpenItem.
    /// </summary>
    internal UISprite fumoDetails;
    internal UISprite arenaDetails;
    internal UISprite buyDetails;
    public UISprite ShangrenImg;
    public GameObject mutourennpc_s;
    /// <summary>
    /// When active is true, shows the draw highlight, chest animation and shadow and hides the
    /// static chest sprite; when false, does the reverse.
    /// </summary>
    public void SetChoukaLight(bool active)
    {
        Chouka_NewMsgLight.SetActive(active);
        NGUITools.SetActive(BaoxiangAni, active);
        NGUITools.SetActive(baoxiang_yinying, active);
        NGUITools.SetActive(BaoxiangSpr, !active);
    }
}
