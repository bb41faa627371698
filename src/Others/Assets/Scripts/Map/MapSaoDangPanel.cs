/*
 * Runs the sweep result popup. setMapSaoDangItem stores the drops and fight count and creates the
 * first MapSaoDangItem card, and each card's SaoDangItemAniFinish callback creates the next one.
 * Cards for fights 0 to TotalShowFight-1 get a round-robin share of the drops. The final card
 * shows extra exp items computed from the map, and when its tween finishes the close buttons and
 * dragging are enabled. The static instance_ is how the cards call back.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapSaoDangPanel : MonoBehaviour { 

	public UISprite btn_quit1,btn_quit2;
	public UIPanel ItemList;
	const int borderHeight = 30;
 	/// <summary>
 	/// Cards are stacked downward at y = 120 + index * -230, so the fourth card (index 3) is at
 	/// -570.
 	/// </summary>
 	int startX = 0, startY = 120, lengthY = -230;//第一层归零后高度？
	string PREFAB_MAPSAODANGITEM = "MapSaoDangItem"; 


	//扫荡信息
	private int curShowFight = 0, TotalShowItem = 0;
	public int TotalShowFight = 0;
	private List<Save2DBStr> items = null;
	//动画
	private TweenScale ItemCloseAnimation = null;
	private TweenScale CloseAnimation = null;
	
	//显示文本的类
	public ItemDetails itemDetails = null;
	public BoxCollider itemListDrag;
	
	//使得界面可以拖动
	public UISprite bg_small;
	
	/// <summary>
	/// The close buttons and list dragging stay off until the extra card has appeared.
	/// </summary>
	void Start(){
		CloseAnimation = gameObject.GetComponent<TweenScale>(); 
		CloseAnimation.AddOnFinished(AnimationFinish);
		btn_quit1.gameObject.SetActive(false);
		itemListDrag.enabled = false;
	}

	/// <summary>
	/// Runs once after the opening tween, then unhooks so the reverse tween in Close does not call
	/// it.
	/// </summary>
	void AnimationFinish(){
		CloseAnimation.RemoveOnFinished(AnimationFinish);
		UtilManager.SetClipPanelWork(transform);
	}
	
	//新一批扫荡的物品
	public static MapSaoDangPanel instance_ = null;
	public void setMapSaoDangItem(List<Save2DBStr> itemlist, int saodangCount){
		curShowFight = 0; TotalShowFight = saodangCount; items = itemlist;
		instance_ = this; CreateSaodangItem();
	}

	public void SaoDangItemAniFinish(){

		// Both branches create a card. After the extra card, curShowFight is TotalShowFight + 1,
		// so further finishes do nothing.
		if(curShowFight < TotalShowFight){ CreateSaodangItem(); }	//每一场战斗的动画展示
		else if(curShowFight == TotalShowFight){ //额外收获的的动画展示
			CreateSaodangItem();
		}

	}

	void CreateSaodangItem(){
		string itempath = GamePath.S_PATH_UI + PREFAB_MAPSAODANGITEM;
		GameObject mapsaodanguiprefab = ResourceManager.CreatePrefabToParent(
			itempath, ItemList.transform, startX, startY + curShowFight * lengthY, PREFAB_MAPSAODANGITEM+curShowFight);
		ItemCloseAnimation = mapsaodanguiprefab.GetComponent<TweenScale>();

		MapSaoDangItem item = mapsaodanguiprefab.GetComponent<MapSaoDangItem>();
		List<Save2DBStr> setItemList = null;
		// curShowFight is still 0-based here. It is incremented before setSaoDangItem, so cards
		// get 1-based numbers and only the extra card receives a number above TotalShowFight.
		if(curShowFight < TotalShowFight){
			setItemList = getItemList();
		} else {
			setItemList = getExtraExpItemList(MapInfoPanel.instance_.mapPointInfo);
			ItemCloseAnimation.AddOnFinished(ShowCloseBtn);
		}

		curShowFight ++;
		item.setSaoDangItem(setItemList, curShowFight);

		//调整显示战斗面板,第一战和第二战就不需要调整了
		if(curShowFight > 2){
			UIScrollView uisc = ItemList.GetComponent<UIScrollView>();
			Vector3 scrollCenterOffset = -ItemList.cachedTransform.InverseTransformPoint(mapsaodanguiprefab.transform.position);
			scrollCenterOffset -= Vector3.up * (bg_small.height / 2 - borderHeight);
			if(!uisc.canMoveHorizontally) scrollCenterOffset.x = ItemList.cachedTransform.localPosition.x;
			if(!uisc.canMoveVertically) scrollCenterOffset.y = ItemList.cachedTransform.localPosition.y ;
			SpringPanel.Begin(ItemList.cachedGameObject, scrollCenterOffset, 6);//SpringPanel不能自动归零nguidraglight没有这个功能
		}
		
	}

	//扫荡完成，显示关闭按钮
	void ShowCloseBtn(){
		itemListDrag.enabled = true;
		btn_quit1.gameObject.SetActive(true);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit1.transform),Close,0);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit2.transform),Close,0);
		ItemCloseAnimation.RemoveOnFinished(ShowCloseBtn);
	}

	//一共扫荡theTotalSaoDangCount个战斗后，把所有的掉落物品平分
	List<Save2DBStr> getItemList()
	{
		List<Save2DBStr> result = new List<Save2DBStr>();
		int itemIndex = 0;
		foreach(Save2DBStr item in items){
			// Drops are dealt round-robin by index. With 7 drops and 3 fights, fight 0 gets 0, 3
			// and 6, fight 1 gets 1 and 4, and fight 2 gets 2 and 5. This only runs while
			// curShowFight < TotalShowFight, so the modulus is at least 1.
			if(itemIndex % TotalShowFight == curShowFight){ //这场战斗展示的物品
				result.Add(item);
				TotalShowItem++;
			}
			itemIndex++;
		}
		return result;
	}

	//获得额外奖励的物品列表
	public List<Save2DBStr> getExtraExpItemList(map_point mp){
		CMapPoint pointInfo = DataManager.GetMapPoint(mp.point);
		//一开始查错表,经验改成成地图表
		CMapInfo mapInfo = DataManager.GetMapInfo(pointInfo.map);
		// Total exp is five times the map's exp, split greedily over exp items sorted from the
		// largest addValue down. For example, 760 with values 500, 200 and 30 gives counts 1, 1
		// and 2. Whatever the last item cannot cover is dropped.
		int getTotalEXP = (int)mapInfo.exp * 5;
		List<int> itemExp = new List<int>();
		//摸个物品要的数量:
		List<CItemInfo> itemlist = DataManager.GetItemInfoList(ItemType.Exp); //一共有itemlist.Count种道具
		itemlist.Sort(CompareEXP_Des); //排序
		for(int i = 0; i < itemlist.Count; i++){
			int itemneedCount = 0;
			if(getTotalEXP >= itemlist[i].addValue){
				itemneedCount	= getTotalEXP / (int)itemlist[i].addValue ;
				getTotalEXP %= (int)itemlist[i].addValue;
			}
			if(i == itemlist.Count - 1 ){ getTotalEXP = 0; } //最后一个物品把剩下的exp全部给掉。
			itemExp.Add(itemneedCount);
		}


		// Every exp item type is returned as (id, count), including zero counts, which the card
		// skips.
		List<Save2DBStr> result = new List<Save2DBStr>();
		int counts = 0 ;
		foreach(CItemInfo item in itemlist){

			Save2DBStr tempstr = new Save2DBStr();
			tempstr.first = item.id;
			tempstr.second = itemExp[counts];
			result.Add(tempstr);
			counts++ ;
		}

		return result; 
	}

	int CompareEXP_Des(CItemInfo cur, CItemInfo next){
		int curValue = (int)cur.addValue;
		int nextValue = (int)next.addValue;
		// Reversed comparison, so the sort is descending by addValue.
		if(curValue < nextValue)
			return 1;
		else if(curValue == nextValue)
			return 0;
		else return -1;
		
	}

	//恢复层级
	void Close(CtrlEventAcceptor acceptor, int flag, object obj){
		// Plays the popup's tween backwards. Clear then removes the button listeners and destroys
		// the popup once the tween ends.
		CloseAnimation.PlayReverse();
		CloseAnimation.AddOnFinished(Clear);
	}

	void Clear(){
		CloseAnimation.RemoveOnFinished(Clear);
		CtrlEventManager.RemoveCallBack(UtilManager.GetFullName(btn_quit1.cachedTransform),CtrlEventId.ON_CLICK);
		CtrlEventManager.RemoveCallBack(UtilManager.GetFullName(btn_quit2.cachedTransform),CtrlEventId.ON_CLICK);
		Destroy(gameObject);
	}

	public static void DetailsShow(CtrlEventAcceptor acceptor,int flag,object obj)
	{
		// obj is unboxed straight to bool, so the caller must pass a bool.
		instance_.itemDetails.SetDetails(acceptor,(bool)obj);
	}
}
