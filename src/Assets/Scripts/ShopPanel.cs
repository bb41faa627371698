/*
 * Runs a shop screen. Start registers the click handlers, shows tips for sold items, greets the
 * player with a speech bubble and shows the next refresh hour. setShopPanel picks the look for a
 * shop kind and asks the server for that shop's stock. Server replies come back through the public
 * Ret methods, which build or reuse the item tiles and adjust the local currency counters. A
 * purchase runs OpenBuyDetail, then BuyShopItemSen, then BuyShopItemRet, and the last two depend
 * on buyItem and buyPos still holding what the first one stored.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopPanel : MonoBehaviour {	

	/// <summary>
	/// These shop kind ids are compared against shopId. Arena, union and the two OTHER shops get
	/// their own branch in setShopPanel, and every other id takes the default branch.
	/// </summary>
	public static uint SHOP_NORMAL1 = 1u;
	public static uint SHOP_NORMAL2 = 2u;
	public static uint SHOP_NORMAL3 = 3u;
	public static uint SHOP_NORMAL4 = 4u;
	public static uint SHOP_NORMAL5 = 5u;
	public static uint SHOP_ARENA = 6u;
	public static uint SHOP_CHALLENGE = 7u;
	public static uint SHOP_OTHER1 = 8u;
	public static uint SHOP_OTHER2 = 9u;
	public static uint SHOP_UNION = 10u;
	public static uint SHOP_BAOZANG = 11u;
	public GameObject bg_shop;
	public GameObject bg_unionshop;
	
	public UILabel union_lv;
	public UILabel union_exp;
	public UISlider union_bar;
	public UILabel union_gold;
	public UISprite btn_explain;
	public UISprite btn_pay;
	

	public UISprite Coin;
	public UISprite Money;
	public UISprite Power;
	public UISprite JJCoin;

	public UISprite shop_name;
	public UILabel shop_nexttime;
	public UISprite shop_head;
	public UISprite btn_refresh;
	public UISprite btn_quit;

	public GameObject tips_buy;
	public UITexture tips_icon;
	public UILabel tips_name;
	public UILabel tips_curcount;
	public UILabel tips_buycount;
	public UILabel tips_cost;
	public UISprite tips_costicon;
	public UILabel tips_content;
	public UISprite tips_quit1;
	public UISprite tips_quit2;
	public UISprite btn_buy;

	public UISprite bg_speak;
	public UILabel lab_speak;

	public UIPanel ItemList;

	private string PREFAB_EXPLAIN = "RuleExplainPanel";	

	/// <summary>
	/// Tile i goes to column i/perColItem and row i%perColItem, so tiles fill two rows top to
	/// bottom and then move right. For example, i=5 gives column 2 and row 1, which places it at x
	/// = -230+2*230 = 230 and y = 0+1*-170 = -170.
	/// </summary>
	static int strPosX = -230;
	static int strPosY = 0;
	static int lengthX = 230;
	static int lengthY = -170;
	static int perColItem = 2;
	/// <summary>
	/// CreateShopItem overwrites this with the size of each list it receives.
	/// </summary>
	private int ItemCount = 12;

	private string PREFAB_SHOP = "ShopItem";
	private string PREFAB_SOLDTIPS = "SoldTips";

	public static ShopPanel instance_;
	
	private List<ShopItem> shopItemList;
	/// <summary>
	/// OpenBuyDetail sets buyItem and buyPos, and both BuyShopItemSen and BuyShopItemRet read them,
	/// so they describe the tile clicked most recently.
	/// </summary>
	private CShopItem buyItem;
	private int buyPos;
	
	private TweenScale CloseAnimation;
	/// <summary>
	/// SetSpeak and ResetTips share this field. After SetSpeak it points at the label's tween,
	/// which is the one carrying the finish callback.
	/// </summary>
	private TweenColor tc;

	private uint shopId = 1;
	void Start(){
		// The list must exist before any server reply reaches CreateShopItem.
		shopItemList = new List<ShopItem>();
		instance_ = this;
		
		IsItemSold();
		tips_buy.SetActive(false);
		SetSpeak("欢迎光临我的小店");	
		// This reads shopId, which is still 1 here unless setShopPanel ran before Start.
		SetRefreshTime();

		buyItem = new CShopItem();
		DragPanelManager.CreateDragPanel(this.transform);
		UtilManager.SetClipPanelWork(this.transform);
		
		// Handlers are registered by the full path of each button's transform.
		CtrlEventManager.AddClickListen( UtilManager.GetFullName(btn_refresh.transform), OpenUpdateTips, 0);
		CtrlEventManager.AddClickListen( UtilManager.GetFullName(btn_buy.transform), BuyShopItemSen, 0);
		CtrlEventManager.AddClickListen( UtilManager.GetFullName(shop_head.transform), Speak, 0);
		CtrlEventManager.AddClickListen( UtilManager.GetFullName(tips_quit1.transform), QuitTips, 0);
		CtrlEventManager.AddClickListen( UtilManager.GetFullName(tips_quit2.transform), QuitTips, 0);
		CtrlEventManager.AddClickListen( UtilManager.GetFullName(btn_quit.transform), Quit, 0);

	}
	/// <summary>
	/// Each branch destroys whichever background does not apply. Only the union branch wires the
	/// explain and pay buttons, and only the arena branch swaps the currency display to JJCoin. The
	/// shop info request is sent last, after the look is set.
	/// </summary>
	public void setShopPanel(uint shopid) { 
		shopId = shopid;
		if(shopId == SHOP_OTHER1){
			Destroy(bg_unionshop);
			shop_name.parent.GetComponent<UISprite> ().spriteName = "shop_title_bg_red";
			shop_name.spriteName = "shop_title_2";
			shop_head.spriteName = "shop_head_2";
		}
		else if(shopId == SHOP_OTHER2){
			Destroy(bg_unionshop);
			shop_name.parent.GetComponent<UISprite> ().spriteName = "shop_title_bg_red";
			shop_name.spriteName = "shop_title_3";
			shop_head.spriteName = "shop_head_4";
		}
		else if(shopId == SHOP_ARENA){
			Destroy(bg_unionshop);
			shop_name.parent.GetComponent<UISprite> ().spriteName = "shop_title_bg_red";
			shop_name.spriteName = "shop_title_arena";
			shop_head.spriteName = "shop_head_3";
			Coin.gameObject.SetActive(false);
			Money.gameObject.SetActive(false);
			Power.gameObject.SetActive(false);
			JJCoin.gameObject.SetActive(true);
		}
		else if(shopId == SHOP_UNION){
			Destroy(bg_shop);
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_explain.transform) , OpenExplain, 0);
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_pay.transform) , PayShopExp, 0);
		}
		else{
			Destroy(bg_unionshop);
		}
		ShopInfoSen();
	
	}
	private void OpenExplain(CtrlEventAcceptor acceptor , int flag , object obj){
		string path = GamePath.S_PATH_UI + PREFAB_EXPLAIN;
		GameObject prefab = ResourceManager.GetPrefabInstance(path, this.transform, 0 , 0 , " ");
		prefab.SetActive(true);
		TweenScale ts = prefab.GetComponent<TweenScale> ();
		ts.PlayForward ();
	}
	private void PayShopExp(CtrlEventAcceptor acceptor , int flag , object obj){
		PlayerInfo info = UtilManager.GetPlayerInfo ();
		// The donation prompt appears only when the player has at least 100 baoshi. Otherwise the
		// click does nothing.
		if(info.baoshi>=100)
		{
			UtilManager.SetTips_Control(string.Empty , "是否捐献100宝石给公会？" , 2 , PayShopExpSen);
		}
	}
	/// <summary>
	/// This is the confirmation callback. It changes the local counters directly, lowering money by
	/// 100 and raising gold by 60000, which is the same change PayShopExpRet makes.
	/// </summary>
	private void PayShopExpSen(CtrlEventAcceptor acceptor , int flag , object obj){
		UtilManager.IsNullTips (null , "捐款成功");
		UtilManager.RefreshMoney (-100);
		UtilManager.RefreshGold (60000);

	}
	
	public void PayShopExpRet(){
		UtilManager.IsNullTips (null , "捐款成功");
		UtilManager.RefreshMoney (-100);
		UtilManager.RefreshGold (60000);
		
	}
	private void RefreshUnionShop(){
		// This resets the union labels and bar to fixed starting values.
		union_lv.text = "1";
		union_gold.text = "0";
		union_exp.text = "0";
		union_bar.value = 0;
		
	}
	/// <summary>
	/// Collects every owned item whose item info has type 0. If at least one matches, it opens a
	/// SoldTips prefab listing them.
	/// </summary>
	private void IsItemSold(){
		PlayerInfo info = UtilManager.GetPlayerInfo();
		List<Save2DBStr> soldList=new List<Save2DBStr>();
		foreach(Save2DBStr item in info.items){
			CItemInfo cinfo = DataManager.GetItemInfo( (uint)item.first);
			if(cinfo.type == 0)
			{
				soldList.Add(item);
			}
		}
		if(soldList.Count != 0)
		{
			string path = GamePath.S_PATH_UI + PREFAB_SOLDTIPS;
			GameObject prefab = ResourceManager.GetPrefabInstance(path, this.transform, 0 , 0 , " ");
			SoldTips st = prefab.GetComponent<SoldTips>();
			st.setSoldTips(soldList);
		}
	}
	
	private void ShopInfoSen(){
		// The request goes out only when this id check passes.
		if(UtilManager.IsNullIdTips(shopId, "ShopPanel GetShopInfo Fail! shopId is null"))
		{
			BinaryStream target = new BinaryStream((ushort)MSGTYPE_C2LOGIC.GET_SHOP_INFO);
			target.WriteUint(shopId);
			GameCenter.instance_.network_.StreamToServer(target);
		}
	}
	public void ShopInfoRet(uint shopID , List<Save2DBStr> itemlist){
		if(UtilManager.IsNullTips(itemlist, "ShopPanel GetShopItemList Fail!"))
		{
			CreateShopItem(itemlist);
		}
	}
	/// <summary>
	/// An arena refresh checks the arena coin held by ArenaPanel.instance_, and any other shop
	/// checks baoshi. The threshold of 50 matches the amount ShopUpdateRet deducts.
	/// </summary>
	private void ShopUpdateSen(CtrlEventAcceptor acceptor , int flag , object obj){
		if(shopId == SHOP_ARENA){
			if(ArenaPanel.instance_.SelfInfo.coin < 50)
			{
				UtilManager.IsNullTips(null , "竞技币不足，无法刷新");
				return;
			}
			if(UtilManager.IsNullIdTips(shopId, "ShopPanel GetShopUpdate Fail! shopId is null"))
			{
				BinaryStream target = new BinaryStream((ushort)MSGTYPE_C2LOGIC.UPDATE_SHOP);
				target.WriteUint(shopId);
				GameCenter.instance_.network_.StreamToServer(target);
			}
		}
		else{
			PlayerInfo info = UtilManager.GetPlayerInfo();
			if(info.baoshi < 50)
			{
				UtilManager.IsNullTips(null , "宝石不足，无法刷新");
				return;
			}
			if(UtilManager.IsNullIdTips(shopId, "ShopPanel GetShopUpdate Fail! shopId is null"))
			{
				BinaryStream target = new BinaryStream((ushort)MSGTYPE_C2LOGIC.UPDATE_SHOP);
				target.WriteUint(shopId);
				GameCenter.instance_.network_.StreamToServer(target);
			}
		}
	}

	public void ShopUpdateRet(List<Save2DBStr> itemlist){
		// The list is shuffled before layout, so slot order differs from the order the server
		// sent.
		RandomShopItem(itemlist);
		CreateShopItem(itemlist);
		if(shopId == SHOP_ARENA){
			JJCoinScript.instance_.RefreshJJCoin(-50);
		}
		else
			UtilManager.RefreshMoney(-50);

		// The scroll view returns to its start so the new stock is shown from the first column.
		ResetScrollPanel();
	}

	/// <summary>
	/// The SpringPanel target is moved together with the position so a running spring does not pull
	/// the list back. The clip offset's x is zeroed as well, so the visible region matches the new
	/// position.
	/// </summary>
	private void ResetScrollPanel(){
		SpringPanel sp = ItemList.GetComponent<SpringPanel> ();
		if (sp != null) {
			sp.target = new Vector3(0 ,this.ItemList.transform .localPosition.y , this.ItemList.transform.localPosition.z );
		}
		this.ItemList.transform.localPosition = new Vector3(0 ,this.ItemList.transform .localPosition.y , this.ItemList.transform.localPosition.z );
		ItemList.clipOffset = new Vector2(0 , this.ItemList.clipOffset.y);
	}

	private void BuyShopItemSen(CtrlEventAcceptor acceptor , int flag , object obj){
		PlayerInfo info = UtilManager.GetPlayerInfo();
		// valueType 2 is checked against baoshi, 1 against gold and 8 against arena coin. Any
		// other valueType sends the request without a funds check.
		if(buyItem.valueType == 2)
		{
			if(buyItem.value > info.baoshi)
			{
				UtilManager.IsNullTips(null , "宝石不足，无法购买");
				return;
			}
		}
		else if(buyItem.valueType == 1)
		{
			if(buyItem.value > info.gold)
			{
				UtilManager.IsNullTips(null , "金币不足，无法购买");
				return;
			}
		}
		else if(buyItem.valueType == 8)
		{
			if(buyItem.value > ArenaPanel.instance_.SelfInfo.coin ){
				UtilManager.IsNullTips(null , "竞技币不足，无法购买");
				return;
			}
		}
		BinaryStream target = new BinaryStream((ushort)MSGTYPE_C2LOGIC.BUY_SHOP_ITEM);
		target.WriteUint(shopId);
		target.WriteUint(buyItem.id);
		target.WriteUint(buyItem.count);
		GameCenter.instance_.network_.StreamToServer(target);
	}
	public void BuyShopItemRet(){
		PlayerManager mgr = UtilManager.GetPlayerManager();
		// buyItem.type decides which inventory receives the goods, and buyItem.valueType, cast to
		// PlayeInfoType, decides which currency is charged.
		ShopType type = (ShopType)buyItem.type;
		if(UtilManager.IsNullTips(mgr , "ShopPanel GetplayerMgr Fail!"))
		{
			switch(type){
			case ShopType.Item:
				mgr.AddItemList(buyItem.targetId , (int)buyItem.count);
				break;
			case ShopType.Equip:
				mgr.AddEquipList(buyItem.targetId , (int)buyItem.count);
				break;
			case ShopType.Suipian:
				mgr.AddSuipianList(buyItem.targetId , (int)buyItem.count);
				break;
			}
		}
		PlayeInfoType pitype = (PlayeInfoType)buyItem.valueType;
		switch(pitype){
		case PlayeInfoType.Gold:
			UtilManager.RefreshGold((int)-buyItem.value);
			break;
		case PlayeInfoType.Baoshi:
			UtilManager.RefreshMoney((int)-buyItem.value);
			break;
		case PlayeInfoType.JJC:
			JJCoinScript.instance_.RefreshJJCoin((int)-buyItem.value);
			break;
		}
		foreach (ShopItem item in shopItemList) {
			// Matching pos as well as id marks the exact slot that was clicked, even when the same
			// id fills more than one slot.
			if(item.id == buyItem.id && item.pos==buyPos)
			{
				item.SetSoldOut();
				break;
			}
		}
		UtilManager.IsNullTips(null , "购买商品成功");
		QuitTips(null, 0, null);
	}

	/// <summary>
	/// Shuffles the list in place, so the caller's list changes. Step i picks j from the first
	/// Count-i entries and swaps it into position Count-1-i. For Count=3: step 0 moves a random one
	/// of 0..2 into 2, step 1 moves one of 0..1 into 1, and step 2 swaps 0 with itself.
	/// </summary>
	private void RandomShopItem(List<Save2DBStr> itemlist){
		System.Random rd = new System.Random ();
		for (int i = 0; i < itemlist.Count; i++) {
			int j = rd.Next (0, itemlist.Count - i);
			Save2DBStr temp = itemlist[j];	
			itemlist[j] = itemlist[itemlist.Count-1-i];
			itemlist[itemlist.Count-1-i]=temp;		
		}
	}
	public void CreateShopItem(List<Save2DBStr> itemlist){
		ItemCount = itemlist.Count;
		int count = 0;
		// When the tile count equals the list size, the existing tiles are refilled and their
		// click listeners registered again with the new ids. Otherwise one new tile is created per
		// entry and appended.
		if(shopItemList.Count == ItemCount)
		{
			foreach(ShopItem SI in shopItemList)
			{
				SI.SetShopItem( (uint) itemlist[count].first , (ShopBuyFlag)(int)itemlist[count].second, count);
				// The item id is passed as the flag, and OpenBuyDetail uses it to look up the
				// CShopItem.
				CtrlEventManager.AddClickListen( UtilManager.GetFullName(SI.transform) , OpenBuyDetail , (int)itemlist[count].first);
				count++;
			}
			return;
		}
		string path = GamePath.S_PATH_UI + PREFAB_SHOP;
		for(int i=0; i<ItemCount; i++)
		{
			GameObject prefab = ResourceManager.CreatePrefabToParent(path, this.ItemList.transform , strPosX + (i/perColItem)*lengthX , strPosY +(i%perColItem)*lengthY  , PREFAB_SHOP+i);
			ShopItem si = prefab.GetComponent<ShopItem>();
			si.SetShopItem((uint)itemlist[i].first , (ShopBuyFlag)(int)itemlist[i].second, i);
			CtrlEventManager.AddClickListen( UtilManager.GetFullName(prefab.transform) , OpenBuyDetail , (int)itemlist[i].first);
			shopItemList.Add(si);
		}
		// The scroll view is reset only for more than 6 tiles.
		if(ItemCount>6)
		{
			ItemList.GetComponent<UIScrollView>().ResetPosition();
		}
	}

	/// <summary>
	/// Destroys the panel and reactivates the panel it came from: the party panel for the union
	/// shop, the arena panel for the arena shop, and the main panel otherwise.
	/// </summary>
	public void Clear()
	{
		shopItemList.Clear();
		Destroy(base.gameObject);
		if(shopId == SHOP_UNION)
			PartyPanel.Instance_.gameObject.SetActive(true);
		else if (shopId == SHOP_ARENA)
			ArenaPanel.instance_.gameObject.SetActive(true);
		else
			MainPanel.instance_.gameObject.SetActive(true);
	}
	private void OpenUpdateTips (CtrlEventAcceptor acceptor , int flag , object obj){
		if(shopId == SHOP_ARENA)
			UtilManager.SetTips_Control(string.Empty , "显示一批新货物需要消耗50竞技币是否继续？" , 2 , ShopUpdateSen);
		else
			UtilManager.SetTips_Control(string.Empty , "显示一批新货物需要消耗50钻石是否继续？" , 2 , ShopUpdateSen);
	
	}
	private void OpenBuyDetail(CtrlEventAcceptor acceptor , int flag , object obj){
		GameObject SIobj = ((CtrlEventAcceptor)acceptor).gameObject;
		ShopItem SI = SIobj.GetComponent<ShopItem>();
		if(!SI.isCanBuy)
		{
			SetSpeak("已经卖完啦");
			return;
		}
		// flag is the item id registered in CreateShopItem.
		CShopItem item = DataManager.GetShopItem( (uint)flag);
		buyItem = item;
		buyPos = SI.pos;
		
		ShopBuyTips SBT = tips_buy.GetComponent<ShopBuyTips>();
		SBT.SetBuyTips(item);
		tips_buy.SetActive(true);
		TweenScale ts = tips_buy.GetComponent<TweenScale> ();
		ts.PlayForward ();
	}
	private void Speak(CtrlEventAcceptor acceptor , int flag , object obj){
		ResetTips();
		SetSpeak("点什么点，没见过美女吗！");
	}
	/// <summary>
	/// Both tweens are rewound before playing forward, so calling this again restarts the fade. The
	/// bubble is 24 units wide per character, so an 8-character line is 192 wide.
	/// </summary>
	private void SetSpeak(string content){
		tc = bg_speak.gameObject.GetComponent<TweenColor>();
		tc.ResetToBeginning();
		tc = lab_speak.gameObject.GetComponent<TweenColor>();
		tc.ResetToBeginning();
		
		lab_speak.text = content;
		bg_speak.width = content.Length * 24 ;
		lab_speak.gameObject.SetActive(true);
		tc = bg_speak.gameObject.GetComponent<TweenColor>();
		tc.PlayForward();
		tc = lab_speak.gameObject.GetComponent<TweenColor>();
		tc.PlayForward();
		// When the label's fade finishes, ResetTips hides the label.
		tc.AddOnFinished(ResetTips);
	}
	
	private void ResetTips(){
		// The callback is removed through tc before tc is reassigned, so repeated SetSpeak calls
		// do not stack callbacks.
		tc.RemoveOnFinished(new EventDelegate(ResetTips));
		lab_speak.gameObject.SetActive(false);
		tc = bg_speak.gameObject.GetComponent<TweenColor>();
		tc.ResetToBeginning();
		tc = lab_speak.gameObject.GetComponent<TweenColor>();
		tc.ResetToBeginning();
	}
	
	private void Quit(CtrlEventAcceptor acceptor , int flag , object obj){
		Clear();
		
	}
	/// <summary>
	/// Plays the open tween backward and hides the buy tips only when that reverse finishes.
	/// </summary>
	private void QuitTips (CtrlEventAcceptor acceptor , int flag , object obj){
	
		tips_buy.GetComponent<ShopBuyTips> ().ClearShuxingList ();
		CloseAnimation = tips_buy.GetComponent<TweenScale>();
		CloseAnimation.PlayReverse();
		CloseAnimation.AddOnFinished(QuitAnimationFinished);
	}
	
	private void QuitAnimationFinished(){
		CloseAnimation.RemoveOnFinished(new EventDelegate(QuitAnimationFinished));
		tips_buy.SetActive(false);
	}
	
	
	
	/// <summary>
	/// Shows the first of the four times[] hours that is later than the current hour. For example,
	/// with times 9, 12, 18 and 21 at 14:00, it shows today at 18. From the last hour onward, it
	/// shows tomorrow's first hour.
	/// </summary>
	private void SetRefreshTime(){
		CShopInfo info = DataManager.GetShopInfo(shopId);
		System.DateTime time = System.DateTime.Now;
		int hour = time.Hour;
		if(hour < info.times[0])
		{
			shop_nexttime.text = "今日" + ((int)info.times[0]).ToString() + "点刷新";
		}
		else if(info.times[0] <= hour && hour<info.times[1])
		{
			shop_nexttime.text = "今日" + ((int)info.times[1]).ToString() + "点刷新";
		}
		else if(info.times[1] <= hour && hour<info.times[2])
		{
			shop_nexttime.text = "今日" + ((int)info.times[2]).ToString() + "点刷新";
		}
		else if(info.times[2] <= hour && hour<info.times[3])
		{
			shop_nexttime.text = "今日" + ((int)info.times[3]).ToString() + "点刷新";
		}
		else if(info.times[3] <= hour)
		{
			shop_nexttime.text = "明日" + ((int)info.times[0]).ToString() + "点刷新";
		}
	}
}
