/*
 * Drives the stage-detail popup on the world map: setMapInfo fills labels, stars, enemy heads and
 * drop icons from the map_point record plus the DataManager tables, and binds the sweep-count
 * button. Button handlers check stamina, remaining runs, sweep items and gems before sending
 * BUY_MAP_COUNT or MAP_SAODANG to the server. The matching *Ret methods apply the server's answer
 * to local money, stamina, items and run counts, then call setMapInfo again to redraw.
 * mapPointInfo and saoDangNeedCount carry state between the request and its reply, and Open adopts
 * a cleared gate's star result before redrawing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MapInfoPanel : MonoBehaviour {

	public string PREFAB_SAODANGPANEL = "SaoDangPanel";
	
	public UILabel map_name;
	public UILabel map_content;
	
	public UILabel map_tili;
	public UILabel map_count;
	public UILabel map_saodang;
	
	public UISprite[] map_star;
	
	public UISprite btn_saodang10;
	public UILabel btn_saodang10_lab;
	
	public UISprite btn_saodang;
	public UISprite btn_ok;
	public UISprite btn_buycount;
	
	public GameObject saodang;
	
	public ItemDetails itemDetails;
	
	public UIPanel EnemyItemList;
	
	public UIPanel GetItemList;
	
	private int enemyStartX = -170;
	private int enemyStartY = -30;
	private int enemyLengthX = 80;
	
	private int itemStartX = -180;
	private int itemStartY = -140;
	private int itemLengthX = 90;
	
	private string PREFAB_ITEM = "BagItem";
	private string PREFAB_EMENY = "HeroHeadItem";
	private string PREFAB_BIANDUIPANEL= "BianduiPanel";
	
	private string OpenStar = "6";
	private string CloseStar = "7";
	
	private int saoDangNeedCount;
	
	public map_point mapPointInfo;
	
	public Transform btn_quit;
	
	/// <summary>
	/// Set in Start, so it stays null until this panel has started once; Open returns early while
	/// it is null.
	/// </summary>
	public static MapInfoPanel instance_;
	
	// Use this for initialization
	void Start () {	
		// The single-sweep button passes flag 1, which MapSaoDang stores as the run count. The
		// multi-sweep button starts grey and gets its click binding in setMapInfo, where its count
		// is known.
		instance_ = this;
		UtilManager.SetClipPanelWork(transform);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_saodang.transform),MapSaoDang,1);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_ok.transform),GoToBianDui,0);
		
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_buycount.transform),BuyCount,0);
		
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit.transform),Quit,0);

	    btn_saodang10.color = Color.gray;
	    btn_saodang10_lab.color = Color.gray;
	}
	
	private void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		MapPanel.instance_.Quit_MapInfo(acceptor, flag, obj);
	}
	
	private void BuyCount(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		// BuyCountSen only runs if the player confirms the dialog. The 50 in the text matches the
		// gem check there and the deduction in BuyCountRet.
		UtilManager.SetTips_Control(string.Empty, "购买精英关卡次数需要50宝石,是否确定购买?", 2, new StaticCallBack(BuyCountSen));
	}
	
	private void BuyCountSen(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		if(UtilManager.GetPlayerInfo().baoshi >= 50)
		{
			BinaryStream binaryStream = new BinaryStream((ushort)MSGTYPE_C2LOGIC.BUY_MAP_COUNT);
			binaryStream.WriteUint(mapPointInfo.point);
			GameCenter.instance_.network_.StreamToServer(binaryStream);
		}
		else
		{
			UtilManager.IsNullTips(null,"宝石不足");
		}
	}
	
	/// <summary>
	/// Applied on the server's reply: the run count is set to 3 and 50 gems are subtracted locally,
	/// then setMapInfo redraws the count label and buttons.
	/// </summary>
	public void BuyCountRet()
	{
		NGUITools.SetActive(btn_buycount.gameObject,false);
		NGUITools.SetActive(saodang,true);
        UtilManager.RefreshMoney(-50);
		mapPointInfo.saodang = 3;
		setMapInfo(mapPointInfo);
	}

		
	private void GoToBianDui(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		PlayerInfo p  = UtilManager.GetPlayerInfo();
	    // Stamina is checked against the map found from MapPanel.curMap + 1, not from
	    // mapPointInfo.point as the sweep code does.
	    CMapInfo cmap = DataManager.GetMapInfo((uint)(MapPanel.instance_.curMap + 1));
	   
	    if(p.tili < cmap.cost)
		{
			UtilManager.IsNullTips(null,"体力不足，无法进入关卡");
			return;
		}
		
		// A type 1 stage with zero runs left cannot be entered. Normal stages pass whatever their
		// count is.
		if(mapPointInfo.saodang == 0 && mapPointInfo.type == 1)
		{
			UtilManager.IsNullTips(null,"次数不足无法进入副本");
			return;
		}
		
		if(MapPanel.instance_ != null)
		{
			MapPanel.setActive(false);
			MapPanel.instance_.SetMapOpen(false);
		}
		
		this.gameObject.SetActive(false);
		
		string PathUI = GamePath.S_PATH_UI + PREFAB_BIANDUIPANEL;
		
		// The formation panel is created under this panel's parent, so it survives this object
		// being deactivated just above.
		GameObject go = ResourceManager.GetPrefabInstance (PathUI, transform.parent, 0, 0, " ");
		
		BianduiPanel bd = go.GetComponent<BianduiPanel>();
		
		bd.setBianduiPanel(FightType.S_FUBEN,null);
		
		return;
	}
	
	private void MapSaoDang(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		// The flag is the number of runs and stays in saoDangNeedCount so MapSaoDangSen and
		// MapSaoDangRet use the same value. Any count above 1 is turned away here with a tip, so
		// only single runs reach the server.
		saoDangNeedCount = flag;
		
		if(flag > 1)
		{
			UtilManager.IsNullTips(null,"VIP功能暂未开放");
			return;
		}
		
		PlayerInfo p = UtilManager.GetPlayerInfo();
		
		CMapPoint cpoint = DataManager.GetMapPoint(mapPointInfo.point);
	    CMapInfo cmap = DataManager.GetMapInfo(cpoint.map);
		// The long casts keep cost times count from overflowing. Example: cost 6 and 10 runs need
		// at least 60 stamina.
		if((long)p.tili < (long)cmap.cost * saoDangNeedCount)
		{
			UtilManager.SetTips_Control(string.Empty,"你没有足够的体力可以扫荡，是否花费50宝石购买120体力？",2,new StaticCallBack(MapPanel.instance_.power.BuyTiliSen));
			return;
		}
		
		Save2DBStr info = GameCenter.instance_.playerMgr_.GetItemInfo("扫荡卷");
		if(null != info)
		{
			// info.second is the number of sweep items held. With fewer than needed, each run
			// costs one gem instead, so 1 run needs 1 gem, and the player must confirm before the
			// request goes out.
			if(info.second < saoDangNeedCount)
			{
				
				if((long)p.baoshi < saoDangNeedCount)
				{
					UtilManager.IsNullTips(null,"宝石不足，无法花费宝石进行扫荡");
					return;
				}
				
				string str = string.Format("你没有扫荡卷，是否消耗{0:d}颗宝石进行扫荡？",saoDangNeedCount);
				UtilManager.SetTips_Control(string.Empty, str, 2, new StaticCallBack(MapSaoDangSen));
			}
			else
			{
				// With enough items the request is sent at once, without a dialog.
				MapSaoDangSen(null,0,null);
			}
		}
		else
		{
				
			if(p.baoshi < saoDangNeedCount)
			{
				UtilManager.IsNullTips(null,"宝石不足，无法花费宝石进行扫荡");
				return;
			}
			string str = string.Format("你没有扫荡卷，是否消耗{0:d}颗宝石进行扫荡？",saoDangNeedCount);
			UtilManager.SetTips_Control(string.Empty, str, 2, new StaticCallBack(MapSaoDangSen));
		}
	}
	
	private void MapSaoDangSen(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		BinaryStream binaryStream = new BinaryStream((ushort)MSGTYPE_C2LOGIC.MAP_SAODANG);
		UtilManager.Log("请求扫荡：" + mapPointInfo.point + ",次数：" + saoDangNeedCount);
		binaryStream.WriteUint(mapPointInfo.point);
		binaryStream.WriteUint((uint)saoDangNeedCount);
		GameCenter.instance_.network_.StreamToServer(binaryStream);
	}
	
	/// <summary>
	/// Charges the sweep locally by the same rule as MapSaoDang: gems if fewer items are held than
	/// runs, otherwise the items themselves. This relies on the item count not changing between
	/// request and reply.
	/// </summary>
	public void MapSaoDangRet(List<Save2DBStr> ItemList)
	{
		
		Save2DBStr info = GameCenter.instance_.playerMgr_.GetItemInfo("扫荡卷");
		if(null != info)
		{
			if(info.second < saoDangNeedCount)
			{
				UtilManager.RefreshMoney(0 - saoDangNeedCount);
			}
			else
			{
				GameCenter.instance_.playerMgr_.RemoveItemList((uint)info.first,saoDangNeedCount);
			}
		}
		else
		{
			UtilManager.RefreshMoney(0 - saoDangNeedCount);
		}
		
		// Run count is uint. When it reaches zero, the buy-runs button replaces the sweep group.
		mapPointInfo.saodang -= (uint)saoDangNeedCount;
		
		if(mapPointInfo.saodang == 0)
		{
			NGUITools.SetActive(btn_buycount.gameObject,true);
			NGUITools.SetActive(saodang,false);
		}
		
		CMapPoint cpoint = DataManager.GetMapPoint(mapPointInfo.point);
	    CMapInfo cmap = DataManager.GetMapInfo(cpoint.map);
		int cost = 0 - (int)cmap.cost * (int)saoDangNeedCount;
		UtilManager.RefreshTili(cost);
		
		foreach(Save2DBStr s in ItemList)
		{
			// Reward category in first: 1 equipment, 2 item, 0 fragment. second is the id, and
			// each entry adds one unit.
			if(s.first == 1)
			{
				GameCenter.instance_.playerMgr_.AddEquipList((uint)s.second,1);
			}
			else if(s.first == 2)
			{
				GameCenter.instance_.playerMgr_.AddItemList((uint)s.second,1);
			}
			else if(s.first == 0)
			{
				GameCenter.instance_.playerMgr_.AddSuipianList((uint)s.second,1);
			}
		}
		
		// Gold is the per-run value from getPerFightGold times the run count.
		UtilManager.RefreshGold(getPerFightGold()*saoDangNeedCount);
		
		UtilManager.GetPlayerManager().AddPlayerExp(getTotalFightExp());
		
		setSaoDangInfo(ItemList);
		
		// Read after setSaoDangInfo has created the result panel. Here first is an item id and
		// second a quantity, and entries with quantity 0 are skipped.
		List<Save2DBStr> extraItem = MapSaoDangPanel.instance_.getExtraExpItemList(mapPointInfo);
		foreach (Save2DBStr item in extraItem) {
			if(item.second == 0)
				continue;
			GameCenter.instance_.playerMgr_.AddItemList ((uint)item.first,(int)item.second);
		}
		setMapInfo(mapPointInfo);
		return;
	}
	
	/// <summary>
	/// Adds hp / 2 / (chap * 4) for every monster in all three waves. Example: one monster with hp
	/// 800 on chapter 2 gives 800 / 2 / 8 = 50 gold.
	/// </summary>
	public int getPerFightGold()
	{
		CMapPoint cpoint = DataManager.GetMapPoint(mapPointInfo.point);
	    CMapInfo cmap = DataManager.GetMapInfo(cpoint.map);
		int gold = 0;
		for(int i=0;i<cpoint.monster1.Count;i++)
		{
			CMonster cm = DataManager.GetMonster((uint)cpoint.monster1[i]);
			float  tp = (float)(cm.hp / 2 / (cmap.chap * 4));
			gold += (int)tp;
		}
		for(int i=0;i<cpoint.monster2.Count;i++)
		{
			CMonster cm = DataManager.GetMonster((uint)cpoint.monster2[i]);
			float tp = (float)(cm.hp / 2 / (cmap.chap * 4));
			gold += (int)tp;
		}
		for(int i=0;i<cpoint.monster3.Count;i++)
		{
			CMonster cm = DataManager.GetMonster((uint)cpoint.monster3[i]);
			float  tp = (float)(cm.hp / 2 / (cmap.chap * 4));
			gold += (int)tp;
		}
		return gold;
	}
	
	public uint getTotalFightExp()
	{
		CMapPoint cpoint = DataManager.GetMapPoint(mapPointInfo.point);
	    CMapInfo cmap = DataManager.GetMapInfo(cpoint.map);
		// Experience equals stamina spent: cost 6 over 10 runs gives 60.
		return (uint)(cmap.cost) * (uint)saoDangNeedCount;
	}
	
	private void setSaoDangInfo(List<Save2DBStr> ItemList)
	{
		string PathUI = GamePath.S_PATH_UI + PREFAB_SAODANGPANEL;
		
		// The result panel is created as a child of this panel, and it receives the reward list
		// and run count.
		GameObject go = ResourceManager.GetPrefabInstance (PathUI, transform, 0, 0, " ");

		MapSaoDangPanel md = go.GetComponent<MapSaoDangPanel>();
		UtilManager.Log("返回物品数：" + ItemList.Count);
		md.setMapSaoDangItem(ItemList, saoDangNeedCount);
		
		
		// This local name hides the field and reads it through the static instance instead.
		map_point mapPointInfo = MapInfoPanel.instance_.mapPointInfo;
		if(mapPointInfo.type == 1)//副本
	    {
			// Task 2 advances only for type 1 stages, and task 1 for every sweep. Both take the
			// run count cast to byte.
			EveryTaskMgr.GetInstance().FinishTask(2,(byte)saoDangNeedCount);
	    }
		EveryTaskMgr.GetInstance().FinishTask(1,(byte)saoDangNeedCount);
		
	}
	
	public void setMapInfo(map_point mp)
    {
		mapPointInfo = mp;
		CMapPoint cpoint = DataManager.GetMapPoint(mp.point);
	    CMapInfo cmap = DataManager.GetMapInfo(cpoint.map);
		
	    map_name.text = cpoint.name;
	    map_content.text = cpoint.juqing;
		
		map_tili.text = cmap.cost.ToString();
		
		// For 60000 the count row is hidden and the multi-sweep button gets a fixed 10 runs.
		// Otherwise it shows "remaining / max" and sweeps all remaining runs.
		if(cmap.saodang == 60000)
		{
			map_count.parent.gameObject.SetActive(false);
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_saodang10.transform),MapSaoDang,10);
			btn_saodang10_lab.text = "扫荡10次";
		}
		else
		{
			string count = string.Format("{0:d} / {1:d}",mp.saodang,cmap.saodang);
			map_count.text = count;
			map_count.parent.gameObject.SetActive(true);
			// This adds another listener each time setMapInfo runs, with the current remaining
			// count as the flag.
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_saodang10.transform),MapSaoDang,(int)mp.saodang);
			btn_saodang10_lab.text = string.Format("扫荡{0:d}次",(int)mp.saodang);
			
			if(mapPointInfo.saodang == 0)
			{
				NGUITools.SetActive(btn_buycount.gameObject,true);
				NGUITools.SetActive(saodang,false);
			}
		}
		
	    // The sweep group appears only for state 2 stages, and stays hidden for a type 1 stage
	    // with zero runs.
	    if(mp.state == 2)
		{
			if(mapPointInfo.saodang == 0 && mapPointInfo.type == 1)
			{
				saodang.SetActive(false);
			}
			else
			{
				saodang.SetActive(true);
			}
			Save2DBStr info = GameCenter.instance_.playerMgr_.GetItemInfo("扫荡卷");
			if(null == info)
			{
				map_saodang.text = "0";
			}
			else
			{
				map_saodang.text = info.second.ToString();
			}
		}
		else
		{
			saodang.SetActive(false);
		}
		for(int i=0;i<map_star.Length;i++)
		{
			// Example: star 2 with three sprites gives two open stars and one closed.
			if(i < mp.star)
			{
				map_star[i].spriteName = OpenStar;
			}
			else
			{
				map_star[i].spriteName = CloseStar;
			}
		}
		
		string PathUI = GamePath.S_PATH_UI + PREFAB_EMENY;
		
		List<HeroHeadItem> ItemExitList1 = new List<HeroHeadItem>();
		
		foreach(Transform trans in EnemyItemList.transform)
		{
			ItemExitList1.Add(trans.GetComponent<HeroHeadItem>());
		}
		
		// Existing head icons are reused before new ones are made. The loop covers whichever is
		// larger, the monster list or the child list.
		int max2 = cpoint.monster3.Count > ItemExitList1.Count ? cpoint.monster3.Count : ItemExitList1.Count;
		
		for(int i=0;i<max2;i++)
		{
			// Children are taken from the end: with 3 children and 2 monsters, monster 0 uses
			// child 2, monster 1 uses child 1, and child 0 is hidden.
			if(i >= cpoint.monster3.Count)
			{
				ItemExitList1[ItemExitList1.Count - i-1].gameObject.SetActive(false);
			}
			else if(i < ItemExitList1.Count)
			{
				HeroHeadItem temp = ItemExitList1[ItemExitList1.Count - i-1];
				
				CMonster cm = DataManager.GetMonster((uint)cpoint.monster3[i]);
			    HeroInfo tempHero = GameCenter.instance_.heroMgr_.NewHeroInfo(cm.heroId);
			    tempHero.level = cm.level;
			    // The table's jie is stored one lower in HeroInfo.
			    tempHero.jie = (byte)(cm.jie - 1);
			    // The entry at index max2 - 1 is drawn larger, with the boss flag true, and moved
			    // 7.5 up and right. The bossIcon check adds or removes that offset only once, so
			    // reused icons don't drift over repeated redraws.
			    if(i == max2 - 1)
				{
					if(temp.bossIcon.gameObject.activeSelf == false)					
				        temp.transform.localPosition += (Vector3.up +Vector3.right) *7.5f;
					temp.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
					temp.setHeroHead(tempHero,true,true);
				}
				else
				{
					if(temp.bossIcon.gameObject.activeSelf == true)					
				        temp.transform.localPosition -= (Vector3.up +Vector3.right) *7.5f;
					temp.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
				    temp.setHeroHead(tempHero,false,true);
				}
			}
			else
			{
				// New icons go 80 units apart from x -170. The fourth one (i = 3) sits at x 70, y
				// -30.
				GameObject go = ResourceManager.CreatePrefabToParent(PathUI, EnemyItemList.transform, (float)(enemyStartX + i * enemyLengthX), enemyStartY, PREFAB_EMENY + i);
			    
				CMonster cm = DataManager.GetMonster((uint)cpoint.monster3[i]);
			    HeroInfo tempHero = GameCenter.instance_.heroMgr_.NewHeroInfo(cm.heroId);
			    tempHero.level = cm.level;
			    tempHero.jie = (byte)(cm.jie - 1);
			    if(i == max2 - 1)
				{
					go.transform.localScale = new Vector3(0.7f,0.7f,0.7f);
					go.transform.localPosition += (Vector3.up +Vector3.right) *7.5f;
					go.GetComponent<HeroHeadItem>().setHeroHead(tempHero,true,true);
				}
				else
				{
					go.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
					go.GetComponent<HeroHeadItem>().setHeroHead(tempHero,false,true);
				}
				
				// Only newly created icons get a press listener, so reused icons keep the one they
				// got when they were made.
				CtrlEventManager.AddPressListen(UtilManager.GetFullName(go.transform),OpenInfoItem,MapInfoItem.INFO_HERO);
			}
			
		}
		
		PathUI = GamePath.S_PATH_UI + PREFAB_ITEM;
		
		List<BagItem> ItemExitList = new List<BagItem>();
		
		foreach(Transform trans in GetItemList.transform)
		{
			ItemExitList.Add(trans.GetComponent<BagItem>());
		}
		
		// Drop icons for cpoint.high use the same reuse-from-the-end scheme. New ones go 90 units
		// apart from x -180, at y -140.
		int max = cpoint.high.Count > ItemExitList.Count ? cpoint.high.Count : ItemExitList.Count;
		
		for(int i=0;i<max;i++)
		{
			if(i >= cpoint.high.Count)
			{
				ItemExitList[ItemExitList.Count - i-1].gameObject.SetActive(false);
			}
			else if(i < ItemExitList.Count)
			{
				BagItem temp = ItemExitList[ItemExitList.Count - i-1];
				
				if(cpoint.high[i].first == 1)
				{
					temp.setBagItem(cpoint.high[i].second.ToString(),1,BagItem.EQUIP_TYPE,false);
				}
				else if(cpoint.high[i].first == 2)
				{
					temp.setBagItem(cpoint.high[i].second.ToString(),1,BagItem.ITEM_TYPE,false);
				}
				else if(cpoint.high[i].first == 0)
				{
					temp.setBagItem(cpoint.high[i].second.ToString(),1,BagItem.SUIPIAN_TYPE,false);
				}
			}
			else
			{
				GameObject go = ResourceManager.CreatePrefabToParent(PathUI, GetItemList.transform, (float)(itemStartX + i * itemLengthX), itemStartY, PREFAB_ITEM + i);
				
				BagItem temp = go.GetComponent<BagItem>();
				if(cpoint.high[i].first == 1)
				{
					temp.setBagItem(cpoint.high[i].second.ToString(),1,BagItem.EQUIP_TYPE,false);
					CtrlEventManager.AddPressListen(UtilManager.GetFullName(go.transform),OpenInfoItem,MapInfoItem.INFO_EQUIP);
				}
				else if(cpoint.high[i].first == 2)
				{
					temp.setBagItem(cpoint.high[i].second.ToString(),1,BagItem.ITEM_TYPE,false);
					CtrlEventManager.AddPressListen(UtilManager.GetFullName(go.transform),OpenInfoItem,MapInfoItem.INFO_ITEM);
				}
				else if(cpoint.high[i].first == 0)
				{
					temp.setBagItem(cpoint.high[i].second.ToString(),1,BagItem.SUIPIAN_TYPE,false);
					CtrlEventManager.AddPressListen(UtilManager.GetFullName(go.transform),OpenInfoItem,MapInfoItem.INFO_SUIPIAN);
				}
			}
		}
	}
	
	private void OpenInfoItem(CtrlEventAcceptor acceptor,int flag,object obj)
	{
		// The listener's data is cast to bool and passed on with the pressed icon.
		itemDetails.SetDetails(acceptor,(bool)obj);
	}
	
	/// <summary>
	/// gateStar 0 leaves state and stars unchanged. 1 or 2 moves state 0 to 1, and 3 or more sets
	/// state 2. Stars only ever rise: a stage with 2 stars cleared with 3 ends at state 2 with 3
	/// stars.
	/// </summary>
	public void Open(byte gateStar)
	{
		if(instance_ == null)
			return;
		if(MapPanel.instance_ != null)
		{
			MapPanel.setActive(true);
			MapPanel.instance_.SetMapOpen(false);
		}
		
		this.gameObject.SetActive(true);
		if(gateStar != 0)
		{
			if(gateStar < 3)
			{
				if(mapPointInfo.state == 0)
				{
					mapPointInfo.state = 1;
				}
			}
			else
			{
			    mapPointInfo.state = 2;
			}
			if(gateStar > mapPointInfo.star)
			{
				mapPointInfo.star = gateStar;			
			}
		}
		setMapInfo(mapPointInfo);
	}
}
