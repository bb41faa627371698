/*
 * Shows tili against the level cap and drives a tips popup with a per-second regeneration
 * countdown and a gem-paid tili purchase. Opening the popup sends request 552. GetTiliInfoRet then
 * fills the popup and starts TiliTime ticking every second, until the popup closes or a point is
 * regenerated and the info is requested again. Buying runs through IsBuyTili (checks), a
 * confirmation dialog, BuyTiliSen (sends 554) and BuyTiliRet, which applies the purchase locally.
 */
using UnityEngine;
public class PowerScript : UnityEngine.MonoBehaviour {

	//体力提示界面
	public UISprite PowerTips;
	public UILabel power;
	public UILabel maxpower;
	public UILabel powertips_curtime;
	public UILabel powertips_buycount;
	public UILabel powertips_buymaxcount;
	public UILabel powertips_nextpowertime;
	public UILabel powertips_allpowertime;
	public UILabel powertips_perpowertime;
	public UISprite btn_buyTili;
	/// <summary>
	/// Seconds per regenerated point, and the tili granted per purchase.
	/// </summary>
	int pertiliTime = 360;
	int buyTili = 120;

	/// <summary>
	/// True only while tili is below the cap, as set by setPowerTips. While false, the ticker only
	/// updates the clock.
	/// </summary>
	private bool isRefreshTiliTime = false;

	public static PowerScript instance_ = null;
	// Use this for initialization
	void Start () {
		instance_ = this;
		PlayerInfo pi = UtilManager.GetPlayerInfo();
		RefreshPower(pi);
		CtrlEventManager.AddPressListen(UtilManager.GetFullName(transform), OpenPowerTips,0);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_buyTili.transform), IsBuyTili,0);

		PlayerManager pm = UtilManager.GetPlayerManager();
		pm.AddModifyCallBack(RefreshPower);
		
	}

	void TiliTime(){
		if(!isRefreshTiliTime){
			powertips_curtime.text = UtilManager.GetServerTime().ToString("HH:mm:ss");
			return ;
		}
		// When the countdown hits zero, the point is added locally, the ticker stops and fresh
		// info is requested, which restarts the ticker through GetTiliInfoRet.
		if(GameCenter.instance_.playerMgr_.Info.tiliTime == 0){
			GameCenter.instance_.playerMgr_.Info.tili += 1;
			CancelInvoke();
			GetTiliInfoSen();
			RefreshPower(GameCenter.instance_.playerMgr_.Info);
			return ;
		}else {
			GameCenter.instance_.playerMgr_.Info.tiliTime--;
			setPowerTips();
			if(GameCenter.instance_.playerMgr_.Info.tiliTime == 0){
				GameCenter.instance_.playerMgr_.Info.tili += 1;
				CancelInvoke();
				GetTiliInfoSen();
				RefreshPower(GameCenter.instance_.playerMgr_.Info);
				return ;
			}
		}
	}

	//跳到购买体力的界面
	void IsBuyTili(CtrlEventAcceptor acceptor,int flag,object obj){

		PlayerInfo pi = UtilManager.GetPlayerInfo();
		// A null cost entry for the current purchase count means no purchases remain.
		if(DataManager.GetTiliCost(pi.buyTiliCount) == null){
			UtilManager.IsNullTips(null,"购买次数已满，不能再购买体力");
			return;
		}
		int needCost = (int)(DataManager.GetTiliCost(pi.buyTiliCount).second);
		if((int)pi.baoshi < needCost){
			UtilManager.IsNullTips(null,"宝石不足，无法购买");
			return;
		}
		string conter = string.Format("是否消耗{0:d}个宝石购买{1:d}体力？", needCost, buyTili);
		UtilManager.SetTips_Control(string.Empty, conter, 2, BuyTiliSen);
	}
	//购买体力需要消耗宝石
	public void BuyTiliSen(CtrlEventAcceptor acceptor,int flag,object obj){
		instance_ = this;
		PlayerInfo pi = UtilManager.GetPlayerInfo();
		// Checks a fixed 50 gems and the purchase count again before sending the request.
		if(pi.baoshi < 50){
			//弹出tips
			UtilManager.IsNullTips(null,"宝石不足，无法购买体力");
			return;
		} if(DataManager.GetTiliCost(pi.buyTiliCount) == null){
			UtilManager.IsNullTips(null,"购买次数已满，不能再购买体力");
			return;
		}

		BinaryStream os = new BinaryStream((ushort)554);
		GameCenter.instance_.network_.StreamToServer(os);
		
	}
	
	
	public void BuyTiliRet(){
		UtilManager.IsNullTips(null,"购买体力成功");
		PlayerInfo pi = UtilManager.GetPlayerInfo();
		// The cost is read before buyTiliCount is incremented, so it matches the purchase just
		// made.
		int needCost = (int)(DataManager.GetTiliCost(pi.buyTiliCount).second);
		UtilManager.RefreshTili(buyTili);
		UtilManager.RefreshMoney(-needCost);
		pi.buyTiliCount++;
		RefreshPower(pi);
	}

	void setPowerTips(){
		int tilimaxbuy = DataManager.GetTiliMaxBuy();
		PlayerInfo pi = UtilManager.GetPlayerInfo();
		int tilimax = (int)DataManager.GetPlayerExp(pi.level).third;
		powertips_curtime.text = UtilManager.GetServerTime().ToString("HH:mm:ss");
		powertips_buycount.text = pi.buyTiliCount.ToString();
		powertips_buymaxcount.text = "/ " + tilimaxbuy.ToString();
		if(pi.tili < tilimax){
			isRefreshTiliTime = true;
			powertips_nextpowertime.text = UtilManager.TimeToString((int)pi.tiliTime);
			// Time to full is the remaining whole intervals plus the current countdown. With cap
			// 60, tili 57 and tiliTime 100, that is 2 * 360 + 100 = 820 seconds.
			powertips_allpowertime.text = UtilManager.TimeToString(((tilimax - (int)pi.tili -1) * pertiliTime + (int)pi.tiliTime));
		}else{
			isRefreshTiliTime = false;
			powertips_nextpowertime.text = "-";
			powertips_allpowertime.text = "-";
		}
		powertips_perpowertime.text = (pertiliTime / 60) + "分钟";
	}
	
	void GetTiliInfoSen(){
		instance_ = this;
		BinaryStream os = new BinaryStream((ushort)552);
		GameCenter.instance_.network_.StreamToServer(os);
	}

	public void GetTiliInfoRet(){
		PlayerInfo pi = UtilManager.GetPlayerInfo();
		// A zero countdown leads to another request instead of starting the ticker.
		if(pi.tiliTime == 0){
			GetTiliInfoSen();
			return ;
		}
		setPowerTips();
		// Ticks TiliTime immediately and then every second.
		InvokeRepeating("TiliTime", 0, 1);
	}
	
	void RefreshPower(PlayerInfo pi){
		if(UtilManager.IsNullTips(pi, "Power GetPlayerInfo Fail!")){
			int tilimax = (int)DataManager.GetPlayerExp(pi.level).third;
			// Tili above the cap is prefixed with an NGUI color tag.
			power.text = (pi.tili > tilimax) ? ("[47d1ff]" + pi.tili.ToString()) : pi.tili.ToString();
			maxpower.text = "/ " + tilimax.ToString();
		}
	}

	void OpenPowerTips(CtrlEventAcceptor acceptor,int flag,object obj)
	{
		// Toggles the popup, and closing it stops the ticker.
		bool b = !PowerTips.gameObject.activeSelf;
		PowerTips.gameObject.SetActive(b);
		if(b == true){
			GetTiliInfoSen();
		}else{
			CancelInvoke();
		}
	}
}
