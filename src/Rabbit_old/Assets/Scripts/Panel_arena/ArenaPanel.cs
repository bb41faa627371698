/*
 * Drives the arena screen: the player's rank, power, challenge count and cooldown, the opponent
 * list and the defence team. Awake publishes the component as instance_. Start builds a default
 * team from the owned heroes (at most MaxTeamCount, ordered by position) and hides the panel. Open
 * sends a GETJJC request. When the reply is passed to FirstOpenJJC or GetArenaInfoRet, the server
 * team replaces the default one and setArenaPanel shows and redraws every section. Each purchase
 * or refresh is a request/response pair: the Sen method checks gems and sends, and the Ret method
 * updates the local state and the UI. A single multi-purpose button picks its action from the
 * label that RefreshBtn last wrote.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArenaPanel : MonoBehaviour
{
	public UISprite[] my_rank;
	public UILabel my_power;
	public UILabel my_count;
	public UILabel my_time;
	public UILabel btn_refresh_lab;
	public UILabel btn_refresh_cost;
	public GameObject cost;

	public ArenaItem[] fighters;
	public UITexture[] fighterInfos;
	public HeroHeadItem[] teams;

	public ArenaMoreDetail MoreDetail;

	public UISprite btn_quit;
	public UISprite btn_refresh;
	public UISprite btn_rule;
	public UISprite btn_rank;
	public UISprite btn_record;
	public UISprite btn_reward;
	public UISprite btn_team;
	public jjc_info fightItem;

	private string PREFAB_BIANDUIPANEL = "BianduiPanel";
	private string RFEFAB_RULE = "ArenaRulePanel";
	private string PREFAB_RANK = "ArenaRankPanel";
	private string PREFAB_RECORD = "ArenaRecordPanel";
	private string PREFAB_SHOP = "ShopPanel";
	private string Btn_Normal = "换一批";
	private string Btn_CoolTime = "重置时间";
	private string Btn_BuyCount = "购买次数";

    /// <summary>
    /// Cooldown length in seconds after a challenge; RefreshMyTime and RefreshBtn both compare the
    /// elapsed time against it.
    /// </summary>
    private int fightSecond = 300;
    private List<jjc_info> FighterList;
    public jjc_info SelfInfo;
    public List<float> JJCTeamList;
	/// <summary>
	/// Seconds elapsed since SelfInfo.time. It is unsigned, so a time later than serverTime wraps
	/// to a huge value and the timer is hidden.
	/// </summary>
	private uint leftTime;

	/// <summary>
	/// Set by GotoBiandui_Fight to the opponent chosen for the challenge.
	/// </summary>
	public uint selectFighterID;

	public static ArenaPanel instance_;

	void Awake ()
	{
				// Lets other code reach this panel; Open also uses it to refuse to send before
				// Awake has run.
				instance_ = this;
				
	}

	void Start ()
	{
		// JJCTeamList must exist before any server reply arrives, because GetArenaInfoRet clears
		// it.
		FighterList = new List<jjc_info> ();
		JJCTeamList = new List<float>();
		setFirstDefendJJCTeam ();
		// The panel stays hidden until setArenaPanel shows it with server data.
		gameObject.SetActive(false);
		MoreDetail.gameObject.SetActive (false);
		//竞技场点击事件
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_team.transform),GotoBiandui,0);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_rank.transform),GetArenaRankSen,0);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_record.transform),GotoRecordSen,0);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_reward.transform),GotoRewardShop,0);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_refresh.transform),ClickBtn,0);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit.transform),Quit,0);
	}
	
	// Update is called once per frame
	void Update ()
	{
		RefreshMyTime();
	}

	//设置默认守护阵容为列表中已有的所有武将
	public void setFirstDefendJJCTeam(){
		// Adds heroes in hero-list order until MaxTeamCount ids are collected, then sorts them by
		// position.
		HeroManager HM = UtilManager.GetHeroManager ();
		foreach (HeroInfo heroInfo in HM.heroList) {
			if(JJCTeamList.Count < UtilManager.MaxTeamCount){
				JJCTeamList.Add(heroInfo.heroId);
			}
		}
		JJCTeamList.Sort(SortJJCTeam);
	}

	//按照定位排序
	public int SortJJCTeam(float cur,float next){
		// Id 0 marks an empty slot and sorts last; other ids sort by ascending posSort. Example:
		// [0, A(pos 2), B(pos 1)] becomes [B, A, 0].
		if (cur == 0) {
			return 1;		
		}
		if (next == 0) {
			return -1;		
		}
		int heroPos1 = DataManager.GetHeroInfo((uint)cur).posSort;
		int heroPos2 = DataManager.GetHeroInfo((uint)next).posSort;
		
		if (heroPos1 > heroPos2) {
			return 1;
		} else if (heroPos1 == heroPos2) {
			return 0;		
		}
		return -1;
	}

	//获取当前对手列表
	public List<jjc_info> GetFighterList(){
		return FighterList;
	}

	//打开竞技场向服务器请求信息
	public void GetArenaInfoSen()
	{
		BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.GETJJC);
		GameCenter.instance_.network_.StreamToServer(bs);
	}
	//服务端返回消息初始化竞技场界面
	public void FirstOpenJJC(jjc_info myself,List<jjc_info> fighterList)
	{
		// Re-publishes the instance, then handles the reply exactly like a normal info refresh.
		instance_ = this;
		GetArenaInfoRet(myself,fighterList);
	}

	//服务器返回请求的竞技场内存信息
	public void GetArenaInfoRet(jjc_info myself,List<jjc_info> fighterList)
	{
		// Both lists are replaced wholesale. With a null SelfInfo the previous team is kept, but
		// setArenaPanel still runs.
		SelfInfo = myself;
		FighterList = fighterList;

		if (SelfInfo != null) 
		{
		    JJCTeamList.Clear ();
			foreach (HeroInfo heroInfo in SelfInfo.heroes) {
				JJCTeamList.Add(heroInfo.heroId);		
			}		
		}
		
		setArenaPanel ();
	}

	//执行刷新或重置CD或购买挑战次数
	private void ClickBtn(CtrlEventAcceptor acceptor,int flag,object obj)
	{
		// The label written by RefreshBtn selects the action. Any other label text does nothing.
		if (btn_refresh_lab.text == Btn_Normal) {
			GetFighterListSen();		
		}else if(btn_refresh_lab.text == Btn_CoolTime){
			BuyCoolTimeSen();		
		}else if(btn_refresh_lab.text == Btn_BuyCount){
			BuyArenaCountSen();		
		}
	}

	//向服务器请求刷新一次挑战次数
	private void BuyArenaCountSen()
	{
		PlayerInfo player = UtilManager.GetPlayerInfo ();
		// A local check against the 10-gem price; the gems are deducted only in BuyArenaCountRet.
		if (player.baoshi < 10) {
			UtilManager.IsNullTips(null,"宝石不足无法购买竞技场次数");
			return;
		} 
		BinaryStream bs = new BinaryStream ((ushort)MSGTYPE_C2LOGIC.BUY_PLAY_COUNT); //更新竞技场次数
		GameCenter.instance_.network_.StreamToServer (bs);
	}

	//服务器响应刷新一次挑战次数
	public void BuyArenaCountRet()
	{
		UtilManager.IsNullTips(null,"购买挑战次数成功");	//飘字
		// Subtracts the same 10 gems locally and adds one challenge, then redraws the count and
		// the button mode.
		UtilManager.RefreshMoney(-10);			//扣除钻石
		SelfInfo.freeCount ++;
		RefreshMyCount ();
		RefreshBtn ();
	}

	//向服务器请求刷新冷却（钻石换次数）
	private void BuyCoolTimeSen()
	{
		PlayerInfo player = UtilManager.GetPlayerInfo ();
		if (player.baoshi < 50) {
			UtilManager.IsNullTips(null,"宝石不足无法刷新竞技场冷却时间");
			return;		
		}
		BinaryStream bs = new BinaryStream ((ushort)MSGTYPE_C2LOGIC.RESET_COOLDOWN); //重置竞技场冷却时间
		GameCenter.instance_.network_.StreamToServer (bs);
	}


	//服务器响应刷新冷却（钻石换次数）
	public void BuyCoolTimeRet()
	{
		UtilManager.IsNullTips(null,"重置冷却时间成功");	//飘字
		UtilManager.RefreshMoney(-50);			//扣除钻石
		// A time of 0 makes the elapsed time equal to serverTime, which normally ends the cooldown
		// for both RefreshMyTime and RefreshBtn.
		SelfInfo.time=0;
		RefreshBtn ();
	}

	//向服务器请求刷新新的对手列表
	private void GetFighterListSen()
	{
		BinaryStream bs = new BinaryStream ((ushort)MSGTYPE_C2LOGIC.UPDATE_JJC); //更新竞技场
		GameCenter.instance_.network_.StreamToServer (bs);
	}

	//服务器响应刷新新的对手列表
	public void GetFighterListRet(List<jjc_info> fighterlist)
	{
		// An empty reply is logged and ignored, so the previous opponents stay on screen.
		if (fighterlist.Count == 0) {
			UtilManager.Log("没有返回任何挑战者数据");
			return;		
		}
		FighterList = fighterlist;
		RefreshFighterList ();
	}

	//玩家修改了竞技场阵容向服务器发送
	public void ChangeJJCTeamListSen()
	{
		BinaryStream bs = new BinaryStream ((ushort)MSGTYPE_C2LOGIC.CHANGEJJCTEAM);
		// The message is a byte count followed by one uint per hero. Zero placeholder slots are
		// dropped, so the count is the number of real heroes.
		List<float> teamHeroList = new List<float> ();
		for(int i=0;i<JJCTeamList.Count;i++){
			if(JJCTeamList[i]!=0){
				teamHeroList.Add(JJCTeamList[i]);			
			}
		}
		bs.WriteByte ((byte)teamHeroList.Count);
		foreach (float JJCHero in teamHeroList) {
			bs.WriteUint((uint)JJCHero);
		}
		
		GameCenter.instance_.network_.StreamToServer (bs);
	}

	//服务器响应玩家修改了竞技场阵容
	public void ChangeJJCTeamListRet()
	{
		setArenaPanel ();
	}

	//显示对手详情界面
	public void ShowFighterInfo(jjc_info fighter)
	{
		MoreDetail.gameObject.SetActive (true);
		MoreDetail.setMoreDetail (fighter);
	}

	//向服务器请求竞技场排名
	private void GetArenaRankSen(CtrlEventAcceptor acceptor,int flag,object obj)
	{
		BinaryStream bs = new BinaryStream ((ushort)MSGTYPE_C2LOGIC.GETTOPJJC); //获取竞技场排名
		GameCenter.instance_.network_.StreamToServer (bs);
	}

	//服务器响应竞技场排名
	public void GetArenaRankRet(List<jjc_info> rank)
	{
		GotoRank (rank);
	}

	//跳转到编队界面
	private void GotoBiandui(CtrlEventAcceptor acceptor,int flag,object obj)
	{
		gameObject.SetActive (false);
		string PrefabPath = GamePath.S_PATH_UI + PREFAB_BIANDUIPANEL;
		GameObject curObj = ResourceManager.GetPrefabInstance(PrefabPath,gameObject.transform.parent,0f,0f," ");
		BianduiPanel BiandePanel = curObj.GetComponent<BianduiPanel> ();
		List<float> newHeroTeam = new List<float>();
		// Pads the team to exactly MaxTeamCount entries with 0. Example: 3 heroes and MaxTeamCount
		// 5 give [a, b, c, 0, 0].
		for (int i=0; i<UtilManager.MaxTeamCount; i++) {
			if(i<JJCTeamList.Count){
				newHeroTeam.Add(JJCTeamList[i]);		
			}else{
				newHeroTeam.Add(0);		
			}
		}
		// The team button registers flag 0, so this always passes fight type 0 to the formation
		// panel.
		BiandePanel.setBianduiPanel ((byte)flag,newHeroTeam);
	}

	//从挑战界面跳转到编队界面(挑战)
	public void GotoBiandui_Fight(int targetID)
	{
		// The visible cooldown label doubles as the cooldown check here, so this follows
		// RefreshMyTime's window rather than RefreshBtn's.
		if(my_time.gameObject.activeSelf){
			UtilManager.IsNullTips(null,"挑战还在冷却时间中，请稍后再试");
			return;
		}
		if(SelfInfo.freeCount<=0){
			UtilManager.IsNullTips(null,"挑战次数已满，不可再挑战");
			return;
		}
		selectFighterID = (uint)targetID;
		gameObject.SetActive (false);
		string PrefabPath = GamePath.S_PATH_UI + PREFAB_BIANDUIPANEL;
		GameObject curObj = ResourceManager.GetPrefabInstance(PrefabPath,gameObject.transform.parent,0f,0f," ");
		BianduiPanel BiandePanel = curObj.GetComponent<BianduiPanel> ();
		PlayerInfo player = UtilManager.GetPlayerInfo();
		// The challenge formation comes from the player's stored arena positions, not from
		// JJCTeamList.
		BiandePanel.setBianduiPanel (FightType.S_ARENA,player.herosPos_jjc);
	}

	//跳转到规则界面
	private void GotoRule(CtrlEventAcceptor acceptor,int flag,object obj)
	{
		string PrefabPath = GamePath.S_PATH_UI + RFEFAB_RULE;
		GameObject curObj = ResourceManager.GetPrefabInstance(PrefabPath,gameObject.transform.parent,0f,0f," ");
	}

	//跳转到排名界面
	private void GotoRank(List<jjc_info> rank)
	{

		string PrefabPath = GamePath.S_PATH_UI + PREFAB_RANK;
		GameObject curObj = ResourceManager.GetPrefabInstance(PrefabPath,gameObject.transform.parent,0f,0f," ");
		ArenaRankPanel rankPanel = curObj.GetComponent<ArenaRankPanel> ();
		rankPanel.setRankPanel (rank);
	}

	//跳转到记录界面(向服务器请求,回调中再调用函数)
	private void GotoRecordSen(CtrlEventAcceptor acceptor,int flag,object obj)
	{
		BinaryStream bs = new BinaryStream ((ushort)MSGTYPE_C2LOGIC.GETJJCEMEMIES); //打开竞技场战报
		GameCenter.instance_.network_.StreamToServer (bs);
	}

	//服务器响应请求竞技场战斗记录
	public void GotoRecordRet(List<jjc_info>infos)
	{
		string PrefabPath = GamePath.S_PATH_UI + PREFAB_RECORD;
		GameObject curObj = ResourceManager.GetPrefabInstance(PrefabPath,gameObject.transform.parent,0f,0f," ");
		ArenaRecordPanel infoPanel = curObj.GetComponent<ArenaRecordPanel> ();
		infoPanel.Init (infos);
	}

	//跳到竞技场商城界面
	private void GotoRewardShop(CtrlEventAcceptor acceptor,int flag,object obj)
	{
		gameObject.SetActive (false);
		string PrefabPath = GamePath.S_PATH_UI + PREFAB_SHOP;
		GameObject curObj = ResourceManager.GetPrefabInstance(PrefabPath,gameObject.transform.parent,0f,0f," ");
		curObj.GetComponent<ShopPanel> ().setShopPanel (ShopPanel.SHOP_ARENA);
	}

	//设置竞技场面板
	private void setArenaPanel()
	{
		gameObject.SetActive(true);
		setTeamList ();
		RefreshTeamPower ();
		RefreshMyRank ();
		RefreshMyCount ();
		RefreshMyTime ();
		RefreshFighterList ();
		RefreshBtn ();
	}
	
	//设置上阵英雄
	private void setTeamList()
	{
		//reset
		for (int i=0; i<UtilManager.MaxTeamCount; i++) {
			// Every head up to MaxTeamCount is blanked first, so slots after the last team member
			// stay empty; this relies on teams having at least MaxTeamCount entries.
			teams[i].setHeroHead_Arena(null);		
		}
		if (JJCTeamList == null) {
			return;
		}
		int teamCurNum = 0;
		HeroManager HM = UtilManager.GetHeroManager ();
		foreach (float enHeroteamid in JJCTeamList) {	
			// Extra ids beyond the number of head slots are ignored.
			if(teamCurNum >= teams.Length){
				break;		
			}
			HeroInfo heroInfo = HM.GetHeroInfo((uint)enHeroteamid);
			teams[teamCurNum].setHeroHead_Arena(heroInfo);
			teamCurNum ++;
		}
	}

    //设置总战力
    private void RefreshTeamPower()
    {
        int teampower = 0;
        //遍歷祝福相關英雄屬性
        foreach (HeroHeadItem heroHeadItem in teams) 
		{
			// Only heads that hold a hero count. For each one, CountHeroInfo fills the per-status
			// arrays through ref, and the hero's power from those arrays is added to the total.
			if(heroHeadItem.heroinfo == null)
				continue;

            float[] heroSpecial, heroZhuFu, heroSuiPian;
            heroSpecial = new float[UtilManager.StatusType.Length];
            heroZhuFu = new float[UtilManager.StatusType.Length];
            heroSuiPian = new float[UtilManager.StatusType.Length];
            HeroDetail_Ohter.CountHeroInfo(heroHeadItem.heroinfo, ref heroSpecial, ref heroZhuFu, ref heroSuiPian);
            teampower += HeroDetail_Ohter.getHeroPower(heroHeadItem.heroinfo, heroSuiPian, heroSpecial);		

		}
		//判斷TeamPower
		my_power.text = teampower.ToString();
	}

	//设置我的排名
	private void RefreshMyRank()
	{
		// Each decimal digit of the rank picks a "blue" digit sprite and the slots after it are
		// hidden. Example: rank 1234 shows blue1-blue4 and hides slots 4 and 5. Six slots are
		// handled.
		char[] arrayrank = SelfInfo.rank.ToString().ToCharArray();
		for (int i=0; i<arrayrank.Length; i++) {
			my_rank[i].spriteName = "blue"+arrayrank[i].ToString();
			my_rank[i].gameObject.SetActive(true);
		}
		for (int i=arrayrank.Length; i<6; i++) {
			my_rank[i].gameObject.SetActive(false);
		}
	}

	//设置我的挑战次数
	private void RefreshMyCount()
	{
		// The maximum of 5 is fixed text, not read from SelfInfo.
		my_count.text = SelfInfo.freeCount.ToString () + "/5";
	}

	//设置我的挑战CD时间
	private void RefreshMyTime()
	{
		if (SelfInfo == null) {
			return;		
		}
		// Example: serverTime 1000 and time 880 give 120 s elapsed and 180 s left, shown as "3:0后"
		// because {0:d} does not pad. Elapsed 0 or 300+ hides the label.
		leftTime = GameCenter.serverTime - SelfInfo.time;
		if (leftTime < fightSecond && leftTime>0) {
						my_time.gameObject.SetActive (true);
						int leftime = fightSecond - (int)leftTime;
						int temp_minute = leftime / 60 % 60;
						int temp_second = leftime % 60;
						my_time.text = string.Format ("{0:d}:{1:d}后", temp_minute, temp_second);
				} else {
						my_time.gameObject.SetActive (false);
				}
	}
	
	//设置竞争对手列表
	private void RefreshFighterList()
	{
		int curNum = 0;
		// Opponents fill the slots in order and the remaining slots get null. Example: 2 opponents
		// and 3 slots leave the third slot cleared.
		foreach (ArenaItem heroItem in fighters) {
			if(FighterList.Count>curNum){
				heroItem.setArenaItem(FighterList[curNum]);
				curNum++;
			}else{
				heroItem.setArenaItem(null);			
			}
		}
	}

	//刷新按钮状态
	private void RefreshBtn()
	{
		// Priority: no challenges left means buying a count (10), then an active cooldown means
		// resetting it (50), otherwise a free opponent refresh with the price hidden. Update
		// redraws only the timer, so this mode changes only when RefreshBtn is called.
		if (SelfInfo.freeCount == 0) 
		{
			btn_refresh_lab.text = Btn_BuyCount;
			btn_refresh_cost.text = "10";
			cost.SetActive(true);
		}
		else if (GameCenter.serverTime - SelfInfo.time < fightSecond) 
		{
			btn_refresh_lab.text = Btn_CoolTime;
			btn_refresh_cost.text = "50";
			cost.SetActive(true);
		}
		else 
		{
			btn_refresh_lab.text = Btn_Normal;
			cost.SetActive(false);
		}
	}

	/// <summary>
	/// The same power sum as the head-based version, but for any hero list; null entries are
	/// skipped.
	/// </summary>
	public int RefreshTeamPower(List<HeroInfo> teamList)
	{
		int teampower = 0;
		//遍歷祝福相關英雄屬性
		foreach (HeroInfo heroInfo in teamList) 
		{
			if(heroInfo == null)
				continue;
			
			float[] heroSpecial, heroZhuFu, heroSuiPian;
			heroSpecial = new float[UtilManager.StatusType.Length];
			heroZhuFu = new float[UtilManager.StatusType.Length];
			heroSuiPian = new float[UtilManager.StatusType.Length];
			HeroDetail_Ohter.CountHeroInfo(heroInfo, ref heroSpecial, ref heroZhuFu, ref heroSuiPian);
			teampower += HeroDetail_Ohter.getHeroPower(heroInfo, heroSuiPian, heroSpecial);
			
		}
		//判斷TeamPower
		return teampower;
	}

	//quit
	private void Quit(CtrlEventAcceptor acceptor,int flag,object obj)
	{
		// The panel is destroyed and the main panel is re-shown if it exists.
		Destroy (gameObject);
		if (MainPanel.instance_ != null) {
			MainPanel.instance_.gameObject.SetActive(true);		
		}
	}
	
	public void Open()
	{
		// Sends nothing until Awake has set instance_; the panel appears only when the reply
		// reaches GetArenaInfoRet.
		if (instance_ == null) {
			return;		
		}
		GetArenaInfoSen();
	}
}
