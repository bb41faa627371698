/*
 * Animates one result card of a sweep run. setSaoDangItem lays out either a numbered fight (title,
 * cost and gold) or the extra-reward card, then shows its drops one at a time. CreateItem spawns a
 * BagItem prefab with a scale tween, and that tween's finish callback ItemAniFinished spawns the
 * next drop, so drops appear strictly in sequence. When the last drop finishes, or the card's own
 * tween if there are no drops, MapSaoDangPanel.SaoDangItemAniFinish lets the panel create the next
 * card. The card is in extra mode whenever curFight exceeds the panel's TotalShowFight.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapSaoDangItem : MonoBehaviour {

	public UILabel title,exp,gold;
	public UISprite bg;
	public UISprite bg_finish;
	public GameObject ItemList;
	public GameObject Tips;

	//上几战，多少经验，多少金钱，那些装备和碎片，那些物品

	private string PREFAB_ITEM = "BagItem";
	/// <summary>
	/// Drop icons are laid out in a row at x = itemStartX + index * itemLengthX and y 20. The third
	/// drop (index 2) sits at -210 + 180 = -30.
	/// </summary>
	private int itemStartX	= -210;
	private int itemStartY 	= 20;
	private int itemLengthX = 90;

	/// <summary>
	/// Each drop scales from 2 down to 1 over 0.6 seconds with no delay.
	/// </summary>
	private float AniSpeed = 0.6f;
	private float AniFromScale = 2f;
	private float AniToScale   = 1f;

	private float AniDelay = 0.0f;

	/// <summary>
	/// Index of the next slot position and, in normal mode, of the next entry in items.
	/// </summary>
	private int curItem = 0 ;//0 -> items.Count;
	private List<Save2DBStr> items = null;

	/// <summary>
	/// In extra mode this indexes items and advances past zero-count entries too. curItem counts
	/// only drops actually shown, so skipped entries leave no gap in the row.
	/// </summary>
	private int curExpItem = 0;
	/// <summary>
	/// Set once any extra drop is shown. If every extra entry has count zero, the card deactivates
	/// itself instead.
	/// </summary>
	private bool isGetExpItem = false;


	private int curShowFight = 0;


	private TweenScale ItemShowAnimation; //获得物品后，物品的动画
	private TweenScale PanelAnimation; //面板扫出来动画
	// Use this for initialization
	void Start () {

	}

	/// <summary>
	/// curFight is 1-based as passed by the panel. The card's own scale tween restarts on each
	/// call, so the card sweeps in before its drops.
	/// </summary>
	public void setSaoDangItem(List<Save2DBStr> itemlist, int curFight){

		curItem = 0 ;
		items = itemlist;
		curShowFight = curFight;
		bg_finish.gameObject.SetActive(false);
		//物品显示
		//面版扫出来动
		PanelAnimation = gameObject.GetComponent<TweenScale>(); 
		PanelAnimation.ResetToBeginning();
		PanelAnimation.PlayForward();

		//判断是否是获取额外物品
		if(curFight > MapSaoDangPanel.instance_.TotalShowFight){ //要关闭，并且关闭按钮可以按
			//上调长度
			bg_finish.gameObject.SetActive(true);
			// The extra card is moved down 94 units, and its background width is doubled while the
			// height is kept.
			transform.localPosition = new Vector3(transform.localPosition.x,
			                                               transform.localPosition.y - 94 , transform.localPosition.z );
			title.text = "额外奖励";
			exp.parent.gameObject.SetActive(false);
			gold.parent.gameObject.SetActive(false);
			//item底面板变长了
			bg.SetDimensions((int)(bg.drawingDimensions.x*2), (int)(Mathf.Abs(bg.drawingDimensions.y)));

			CreateItem(items[curExpItem]);
		} else {
			//text
			string tempTitle = string.Format("第{0:d}战", curFight);
			title.text = tempTitle;
			//查地图信息
			CMapPoint pointInfo = DataManager.GetMapPoint(MapInfoPanel.instance_.mapPointInfo.point);
			CMapInfo sceneInfo = DataManager.GetMapInfo(pointInfo.map);
		
			// The exp label shows the map's cost value, and gold comes from MapInfoPanel's
			// per-fight amount.
			exp.text = sceneInfo.cost.ToString();
			gold.text = MapInfoPanel.instance_.getPerFightGold().ToString();


			//显示每个碎片的信息
			if(items != null && items.Count > 0){
				CreateItem( items[ curItem ] );
			} else { 	//无碎片掉落
				// With no drops, the panel is told to continue only after the card's own tween
				// finishes.
				NGUITools.SetActive(Tips, true );
				PanelAnimation.AddOnFinished(PanelAniFinished);
			}

		}
	}

	void PanelAniFinished(){
		// Unhooks itself first so that a later replay of the same tween does not notify the panel
		// again.
		PanelAnimation.RemoveOnFinished(PanelAniFinished);
		MapSaoDangPanel.instance_.SaoDangItemAniFinish();
	}


	void ItemAniFinished(){
		ItemShowAnimation.RemoveOnFinished(ItemAniFinished);
		// CreateItem has already incremented both counters, so the one chosen here points at the
		// next entry to show.
		int nextItem = (curShowFight > MapSaoDangPanel.instance_.TotalShowFight) ? curExpItem : curItem;
		if(nextItem < items.Count){
			CreateItem( items[ nextItem] );
		}
		else {
			MapSaoDangPanel.instance_.SaoDangItemAniFinish();
		}
	}

	void CreateItem(Save2DBStr item){
		string itempath = GamePath.S_PATH_UI + PREFAB_ITEM;
		GameObject itempre = null ;

		// Extra entries are (item id, count) pairs. Zero-count entries are skipped by recursing to
		// the next one without creating anything.
		if(curShowFight > MapSaoDangPanel.instance_.TotalShowFight){ //额外物品

			if(item.second == 0 ){ //0值掠过
				curExpItem++;
				if(curExpItem < items.Count){
					CreateItem(items[curExpItem]);
				} else if( !isGetExpItem ){
					gameObject.SetActive(false);
				}
				return ;
			}
			itempre = ResourceManager.CreatePrefabToParent(
				itempath, ItemList.transform, itemStartX + curItem * itemLengthX, itemStartY, PREFAB_ITEM +curItem);
			itempre.GetComponent<BagItem>().setBagItem(item.first.ToString(), item.second, BagItem.ITEM_TYPE, false);

			ItemShowAnimation = itempre.AddComponent("TweenScale") as TweenScale;
			ItemShowAnimation.from = new Vector3(AniFromScale, AniFromScale, AniFromScale);
			ItemShowAnimation.to  = new Vector3(AniToScale, AniToScale, AniToScale);
			ItemShowAnimation.duration = AniSpeed;
			ItemShowAnimation.delay = AniDelay;
			ItemShowAnimation.PlayForward();
			ItemShowAnimation.AddOnFinished(ItemAniFinished);
			curItem++;
			curExpItem++;
			isGetExpItem = true;
			// Pressing a drop routes to MapSaoDangPanel.DetailsShow.
			CtrlEventManager.AddPressListen(UtilManager.GetFullName(itempre.transform), MapSaoDangPanel.DetailsShow, 0);
			
		} else {
		
			//分三部活,判断是装备（碎片），道具
			if((int)item.first == 1){ //装备

				itempre = ResourceManager.CreatePrefabToParent(
					itempath, ItemList.transform, itemStartX + curItem * itemLengthX, itemStartY, PREFAB_ITEM +curItem);
				itempre.GetComponent<BagItem>().setBagItem(item.second.ToString(), 1, BagItem.EQUIP_TYPE, true);
				
				ItemShowAnimation = itempre.AddComponent("TweenScale") as TweenScale;
				ItemShowAnimation.from = new Vector3(AniFromScale, AniFromScale, AniFromScale);
				ItemShowAnimation.to  = new Vector3(AniToScale, AniToScale, AniToScale);
				ItemShowAnimation.duration = AniSpeed;
				ItemShowAnimation.delay = AniDelay;
				ItemShowAnimation.PlayForward();
				ItemShowAnimation.AddOnFinished(ItemAniFinished);

			} else if((int)item.first == 2) { //道具

				itempre = ResourceManager.CreatePrefabToParent(
					itempath, ItemList.transform, itemStartX + curItem * itemLengthX, itemStartY, PREFAB_ITEM +curItem);
				itempre.GetComponent<BagItem>().setBagItem(item.second.ToString(), 1, BagItem.ITEM_TYPE, false);
				
				ItemShowAnimation = itempre.AddComponent("TweenScale") as TweenScale;
				ItemShowAnimation.from = new Vector3(AniFromScale, AniFromScale, AniFromScale);
				ItemShowAnimation.to  = new Vector3(AniToScale, AniToScale, AniToScale);
				ItemShowAnimation.duration = AniSpeed;
				ItemShowAnimation.delay = AniDelay;
				ItemShowAnimation.PlayForward();
				ItemShowAnimation.AddOnFinished(ItemAniFinished);

			} else if((int)item.first == 0) { //碎片

				itempre = ResourceManager.CreatePrefabToParent(
					itempath, ItemList.transform, itemStartX + curItem * itemLengthX, itemStartY, PREFAB_ITEM +curItem);
				itempre.GetComponent<BagItem>().setBagItem(item.second.ToString(), 1, BagItem.SUIPIAN_TYPE, false);
				
				ItemShowAnimation = itempre.AddComponent("TweenScale") as TweenScale;
				ItemShowAnimation.from = new Vector3(AniFromScale, AniFromScale, AniFromScale);
				ItemShowAnimation.to  = new Vector3(AniToScale, AniToScale, AniToScale);
				ItemShowAnimation.duration = AniSpeed;
				ItemShowAnimation.delay = AniDelay;
				ItemShowAnimation.PlayForward();
				ItemShowAnimation.AddOnFinished(ItemAniFinished);
			}

			// Only shown drops advance the slot index used for position and naming.
			curItem ++ ;
			//点击查看详细
			CtrlEventManager.AddPressListen(UtilManager.GetFullName(itempre.transform), MapSaoDangPanel.DetailsShow, 0);
		}
	}
}
