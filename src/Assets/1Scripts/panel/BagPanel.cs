/*
 * Drives an inventory panel. Start hides the sub-panels, builds the grid for the all tab, and
 * registers click handlers on the tab, detail, sell and quit buttons, plus a player-data change
 * callback. ShowOneTypeItem does the main work: BagDataInit sets ItemCount for the selected tab,
 * then either the existing BagItem cells are blanked and refilled, or new cells are instantiated
 * from a prefab and filled with items, then equips, then fragments. Clicking a cell stores it in
 * selectItem and fills the BagDetail panel; the sell handler and the detail refresh then read
 * selectItem, so a cell must be clicked before they are used. Quit destroys the panel, restores
 * the main and map panels and removes the data callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BagPanel : MonoBehaviour {

	/// <summary>
	/// Tab identifiers. Each is passed as the int argument of a tab button's click listener and
	/// compared against selectType.
	/// </summary>
	private static int BAG_ALL = 0;

	public UISprite btn_all;
	public UISprite btn_equip;
	public UISprite btn_other;
	public UISprite btn_soul;
    public UISprite btn_use;
	public UISprite btn_detailother;
	public UISprite btn_sell;
	public UILabel lab_detailother;
	public UILabel lab_price;
	public UILabel lab_count;
	public UILabel item_name;
	public UILabel item_content;
	public UILabel item_detail;
	public UISprite btn_quit;
	
	public UIPanel ItemList;
	public UIPanel DetailPanel;   
    public UIPanel MoreDetailPanel;
    public UIPanel SellPanel;
    public UIPanel SelectHeroPanel;
    
    /// <summary>
    /// Cells are added only in the creation branch of ShowOneTypeItem and removed only by Clear,
    /// which also sets the list to null for RefreshBagAuto to check.
    /// </summary>
    private List<BagItem> bagItemList;
    
    /// <summary>
    /// Set in Start; RefreshBagAuto returns early while it is null.
    /// </summary>
    public static BagPanel instance_;
    /// <summary>
    /// Null until the first cell click assigns it in OpenItemDetail; ShowOneTypeItem redraws the
    /// detail panel only once it is set.
    /// </summary>
    private BagDetail bdScript;

    /// <summary>
    /// Cell last clicked; read by the sell handler and by the detail refresh in ShowOneTypeItem.
    /// </summary>
    public BagItem selectItem;
    public int selectType;

    /// <summary>
    /// Number of cells the current tab needs; BagDataInit overwrites it before each fill.
    /// </summary>
    private int ItemCount = 12;
    private string PREFAB_ITEM = "BagItem";

    /// <summary>
    /// Grid origin: cell i sits at column i % perRowItem and row i / perRowItem, stepped by lengthX
    /// and lengthY. With 4 per row, cell 5 lands at x = -30 + 1*100 = 70 and y = 170 + 1*(-100) =
    /// 70.
    /// </summary>
    private int strPosX = -30;
    private int strPosY = 170;

    private int lengthX = 100;
    private int lengthY = -100;

    private int perRowItem = 4;
   
    private static int BAG_EQUIP = 1;
    private static int BAG_OTHER = 2;
    private static int BAG_SOUL = 3;
    private static int BAG_USE = 4;

	// Use this for initialization
	void Start () {	
        // Assigned first so RefreshBagAuto passes its null check once the callback registered
        // below fires.
        instance_ = this;
        
        // Must exist before ShowOneTypeItem, which reads its Count.
        bagItemList = new List<BagItem>();

		MoreDetailPanel.gameObject.SetActive(false);
		SellPanel.gameObject.SetActive(false);
		SelectHeroPanel.gameObject.SetActive(false);

        DragPanelManager.CreateDragPanel(transform);
        UtilManager.SetClipPanelWork(transform);
	     
        // Unless the player owns nothing, the empty list sends this first fill into the creation
        // branch.
        ShowOneTypeItem(BAG_ALL);

        // Each listener is keyed by the button's full transform name; the int argument comes back
        // as flag, which RefreshBagList uses as the tab type.
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit.transform), Quit, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_all.transform), RefreshBagList, BAG_ALL);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_equip.transform), RefreshBagList, BAG_EQUIP);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_other.transform), RefreshBagList, BAG_OTHER);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_soul.transform), RefreshBagList, BAG_SOUL);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_use.transform), RefreshBagList, BAG_USE);
        
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_detailother.transform), OpenItemMoreDetail, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_sell.transform), OpenSellDetail, 0);
        
        // Registered after the grid exists; Quit removes the same callback.
        PlayerManager pm = UtilManager.GetPlayerManager();
        pm.AddModifyCallBack(RefreshBagAuto);
	}

    /// <summary>
    /// Sets ItemCount from the player's lists for selectType; an unknown type leaves the previous
    /// value, and when IsNullTips returns false the method returns early with ItemCount unchanged.
    /// </summary>
    private void BagDataInit()
    {
        PlayerInfo pi = UtilManager.GetPlayerInfo();

        if (!UtilManager.IsNullTips(pi, "BagPanel GetPlayerInfo Fail!")) return;

        if (selectType == BAG_ALL)
        {
            // The all tab lays out items, then equips, then fragments, so the total is the sum of
            // the three lists, e.g. 3 + 2 + 4 = 9 cells.
            ItemCount = pi.items.Count + pi.equips.Count + pi.suipians.Count;
        }
        else if (selectType == BAG_EQUIP)
        {
            ItemCount = pi.equips.Count;
        }
        else if (selectType == BAG_OTHER)
        {
            // The other tab sizes from the equip list because ShowOneTypeItem draws its entries
            // from the equips, filtered by useLevel.
            ItemCount = pi.equips.Count;           
        }
        else if (selectType == BAG_SOUL)
        {
            ItemCount = pi.suipians.Count;
        }
        else if (selectType == BAG_USE)
        {
            ItemCount = pi.items.Count;
        }
    }
    
    /// <summary>
    /// Refills the grid for a tab, reusing existing cells when there are at least ItemCount of them
    /// and instantiating cells otherwise.
    /// </summary>
    private void ShowOneTypeItem(int type)
    {
        selectType = type;
        BagDataInit();
        PlayerInfo pi = UtilManager.GetPlayerInfo();

        if (bagItemList.Count >= ItemCount)
        {
            // Next free cell for the filtered tabs; only matching entries advance it, so matches
            // are packed from cell 0 while i walks the source list.
            int allocateEquipIndex = 0;
            for (int i = 0; i < bagItemList.Count; i++)
            {
                // Blanks the cell first (id "0", count 0, type 0) so cells beyond the new count,
                // or left over after filtering, show nothing.
                bagItemList[i].setBagItem("0", 0, 0, false);  // 刷新显示
                if (i < ItemCount)
                {
                    // Index mapping for the all tab: with 3 items and 2 equips, cells 0-2 are
                    // items, cells 3-4 are equips at index i - 3, and cell 5 onward are fragments
                    // at index i - 5.
                    if (selectType == BAG_ALL)
                    {
                        // 道具
                        if (i < pi.items.Count)
                        {
                            bagItemList[i].setBagItem(pi.items[i].first.ToString(), pi.items[i].second, BagItem.ITEM_TYPE, false);
                        }
                        else if (i >= pi.items.Count && i < pi.equips.Count + pi.items.Count)
                        {
                            bagItemList[i].setBagItem(pi.equips[i - pi.items.Count].first.ToString(), pi.equips[i - pi.items.Count].second, BagItem.EQUIP_TYPE, false);
                        }
                        else if (i >= pi.equips.Count + pi.items.Count && i < ItemCount)
                        {
                            Save2DBStr temp = pi.suipians[i - pi.items.Count - pi.equips.Count];
                            bagItemList[i].setBagItem(temp.first.ToString(), temp.second, BagItem.SUIPIAN_TYPE, false);
                        }
                    }
                    else if(selectType == BAG_EQUIP)
                    {
                        // 仅装备的物品表
                        CEquipInfo tempEquipInfo = DataManager.GetEquipInfo((uint)pi.equips[i].first);
                        // The equip tab keeps equips whose useLevel is not 500; the other tab
                        // below takes exactly those whose useLevel is 500.
                        if (tempEquipInfo.useLevel != 500)
                        {
                            bagItemList[allocateEquipIndex].setBagItem(pi.equips[i].first.ToString(), pi.equips[i].second, BagItem.EQUIP_TYPE, false);
                            ++allocateEquipIndex;
                        }
                    }
                    else if(selectType == BAG_OTHER)
                    {
                        CEquipInfo tempEquipInfo = DataManager.GetEquipInfo((uint)pi.equips[i].first);
                        if (tempEquipInfo.useLevel == 500)
                        {
                            bagItemList[allocateEquipIndex].setBagItem(pi.equips[i].first.ToString(), pi.equips[i].second, BagItem.EQUIP_TYPE, false);
                            ++allocateEquipIndex;
                        }
                    }
                    else if (selectType == BAG_SOUL)
                    {
                        CSuipianInfo tempSuipianInfo = DataManager.GetSuipianInfo((uint)pi.suipians[i].first);
                        // Only fragments whose info type is 2 appear in the soul tab.
                        if (tempSuipianInfo.type == 2)
                        {
                            bagItemList[allocateEquipIndex].setBagItem(pi.suipians[i].first.ToString(), pi.suipians[i].second, BagItem.SUIPIAN_TYPE, false);
                            ++allocateEquipIndex;
                        }
                    }
                    else if(selectType == BAG_USE)
                    {
                        bagItemList[i].setBagItem(pi.items[i].first.ToString(), pi.items[i].second, BagItem.ITEM_TYPE, false);
                    }

                    // Re-registers the click on the cell with its index as flag; OpenItemDetail
                    // reads the cell from the acceptor rather than from the index.
                    CtrlEventManager.AddClickListen(UtilManager.GetFullName(bagItemList[i].transform), OpenItemDetail, i);
                }                
            }

            // Once a cell has been clicked, the detail panel is redrawn from selectItem, whose
            // contents were just refilled above.
            if (bdScript != null)
            {
                if (selectItem.curItemType == BagItem.ITEM_TYPE)
                {
                    CItemInfo bii = selectItem.GetBagItemInfo();
                    int count = selectItem.GetItemCount();

                    bdScript.SetItemDetail(bii, count, selectItem.curItemType);
                }
                else if (selectItem.curItemType == BagItem.EQUIP_TYPE)
                {
                    CEquipInfo bii = selectItem.GetBagEquipInfo();
                    int count = selectItem.GetItemCount();

                    bdScript.SetItemDetail(bii, count, selectItem.curItemType);
                }
                else if (selectItem.curItemType == BagItem.SUIPIAN_TYPE)
                {
                    CSuipianInfo bii = selectItem.GetBagSuipianInfo();
                    int count = selectItem.GetItemCount();

                    bdScript.SetItemDetail(bii, count, selectItem.curItemType);
                }
            }
            
        }
        else
        {
            // Creation branch: cells are laid out in the same items, equips, fragments order as
            // the all tab, whichever tab is selected.
            string path = GamePath.S_PATH_UI + PREFAB_ITEM;

            for (int i = 0; i < ItemCount; i++)
            {
                // Each object is named PREFAB_ITEM plus its index, e.g. BagItem7, and that name
                // forms part of the full name its click listener is keyed by.
                GameObject obj_item = ResourceManager.CreatePrefabToParent(path, ItemList.transform,
                    strPosX + i % perRowItem * lengthX, strPosY + i / perRowItem * lengthY, PREFAB_ITEM + i);
                BagItem bit = obj_item.GetComponent<BagItem>();

                if (i < pi.items.Count)
                {
                    bit.setBagItem(pi.items[i].first.ToString(), pi.items[i].second, BagItem.ITEM_TYPE, false);
                }
                else if (i >= pi.items.Count && i < pi.items.Count + pi.equips.Count)
                {
                    bit.setBagItem(pi.equips[i - pi.items.Count].first.ToString(), pi.equips[i - pi.items.Count].second, BagItem.EQUIP_TYPE, false);
                }
                else if (i >= pi.items.Count + pi.equips.Count && i < ItemCount)
                {
                    Save2DBStr temp = pi.suipians[i - pi.items.Count - pi.equips.Count];
                    bit.setBagItem(temp.first.ToString(), temp.second, BagItem.SUIPIAN_TYPE, false);
                }               

                CtrlEventManager.AddClickListen(UtilManager.GetFullName(obj_item.transform), OpenItemDetail, i);
                bagItemList.Add(bit);
            }
        }
    }
    
    /// <summary>
    /// Player-data change callback; it repaints the current tab and does nothing before Start or
    /// after Clear.
    /// </summary>
    public void RefreshBagAuto(PlayerInfo pi)
    {
        if (instance_ == null) return;

        if (bagItemList == null) return;
    
        ShowOneTypeItem(selectType);
    }

    /// <summary>
    /// Drops the cell list and destroys the panel object; the null list makes later RefreshBagAuto
    /// calls return early.
    /// </summary>
    public void Clear()
    {
        bagItemList.Clear();
        bagItemList = null;

        Destroy(gameObject);
    }

    /// <summary>
    /// Tab click: highlights the button, scrolls the list back to the top, then refills the grid
    /// for the tab in flag.
    /// </summary>
    private void RefreshBagList(CtrlEventAcceptor acceptor, int flag, System.Object obj)
    {
        selectType = flag;
        selectBagBtn(flag);
        ResetScrollPanel();
        ShowOneTypeItem(flag);
    }
    
    /// <summary>
    /// Resets both the spring target and the position so a running spring animation does not pull
    /// the list back, and zeroes the clip offset y to match the moved panel.
    /// </summary>
    private void ResetScrollPanel()
    {
        SpringPanel sp = ItemList.GetComponent<SpringPanel>();
        if (sp != null)
        {
            sp.target = new Vector3(ItemList.transform.localPosition.x, 0, ItemList.transform.localPosition.z);
        }

        ItemList.transform.localPosition = new Vector3(ItemList.transform.localPosition.x, 0, ItemList.transform.localPosition.z);
        ItemList.clipOffset = new Vector2(ItemList.clipOffset.x, 0);
    }

    /// <summary>
    /// Dims every tab (depth 0, select_black), then raises and lights only the chosen one at depth
    /// 4, so one tab is highlighted for a known type and none otherwise.
    /// </summary>
    private void selectBagBtn(int btn_type)
    {
        btn_all.depth = 0;
        btn_all.spriteName = "select_black";
        btn_equip.depth = 0;
        btn_equip.spriteName = "select_black";
        btn_other.depth = 0;
        btn_other.spriteName = "select_black";
        btn_soul.depth = 0;
        btn_soul.spriteName = "select_black";
        btn_use.depth = 0;
        btn_use.spriteName = "select_black";

        if (btn_type == BAG_ALL)
        {
            btn_all.depth = 4;
            btn_all.spriteName = "select_light";
        }
        else if (btn_type == BAG_EQUIP)
        {
            btn_equip.depth = 4;
            btn_equip.spriteName = "select_light";
        }
        else if (btn_type == BAG_OTHER)
        {
            btn_other.depth = 4;
            btn_other.spriteName = "select_light";
        }
        else if (btn_type == BAG_SOUL)
        {
            btn_soul.depth = 4;
            btn_soul.spriteName = "select_light";
        }
        else if (btn_type == BAG_USE)
        {
            btn_use.depth = 4;
            btn_use.spriteName = "select_light";
        }
    }
    /// <summary>
    /// Cell click: stores the clicked cell and the detail script, fills the detail panel by the
    /// cell's type when its info lookup passes IsNullTips, then plays the panel's TweenPosition
    /// forward.
    /// </summary>
    private void OpenItemDetail(CtrlEventAcceptor acceptor, int flag, System.Object obj)
    {
        selectItem = acceptor.gameObject.GetComponent<BagItem>();
        bdScript = DetailPanel.GetComponent<BagDetail>();
        if (selectItem.curItemType == BagItem.ITEM_TYPE)
        {
            CItemInfo bii = selectItem.GetBagItemInfo();
            int count = selectItem.GetItemCount();

            if (UtilManager.IsNullTips(bii, "BagPanel GetItem Fail!"))
            {
                bdScript.SetItemDetail(bii, count, BagItem.ITEM_TYPE);
            }
        }
        else if (selectItem.curItemType == BagItem.EQUIP_TYPE)
        {
            CEquipInfo bii = selectItem.GetBagEquipInfo();
            int count = selectItem.GetItemCount();

            if (UtilManager.IsNullTips(bii, "BagPanel GetItem Fail!"))
            {
                bdScript.SetItemDetail(bii, count, BagItem.EQUIP_TYPE);
            }
        }
        else if (selectItem.curItemType == BagItem.SUIPIAN_TYPE)
        {
            CSuipianInfo bii = selectItem.GetBagSuipianInfo();
            int count = selectItem.GetItemCount();

            if (UtilManager.IsNullTips(bii, "BagPanel GetItem Fail!"))
            {
                bdScript.SetItemDetail(bii, count, BagItem.SUIPIAN_TYPE);
            }
        }
        TweenPosition tp = DetailPanel.GetComponent<TweenPosition>();
        tp.PlayForward(); 
    }

	/// <summary>
	/// The label text, compared with BagDetail's two strings, decides whether this button opens the
	/// more-detail panel or the hero selection panel; any other text does nothing.
	/// </summary>
	private void OpenItemMoreDetail(CtrlEventAcceptor acceptor, int flag, System.Object obj)
	{
		if (lab_detailother.text == BagDetail.DetailString) 
		{
			MoreDetailPanel.gameObject.SetActive(true);
            MoreDetailPanel.GetComponent<MoreDetailPanel>().RefreshInfo();
			TweenScale ts = MoreDetailPanel.GetComponent<TweenScale>();
			ts.PlayForward();
		}
		else if(lab_detailother.text == BagDetail.UseString)
		{
			SelectHeroPanel.gameObject.SetActive (true);
			TweenScale ts = SelectHeroPanel.GetComponent<TweenScale>();
			ts.PlayForward();
		}
	}
	
	/// <summary>
	/// Fills the sell panel from selectItem according to its type, then shows it and plays its
	/// scale tween; selectItem must already be set by a cell click.
	/// </summary>
	private void OpenSellDetail(CtrlEventAcceptor acceptor, int flag, System.Object obj)
	{
		BagSell bs = SellPanel.gameObject.GetComponent<BagSell>();

		if (selectItem.curItemType == BagItem.ITEM_TYPE)
		{
			CItemInfo bii = selectItem.GetBagItemInfo();
			int count = selectItem.GetItemCount();
			bs.SetSellDetail(bii, count, BagItem.ITEM_TYPE);
		}
		else if (selectItem.curItemType == BagItem.EQUIP_TYPE)
		{
			CEquipInfo bii = selectItem.GetBagEquipInfo();
			int count = selectItem.GetItemCount();
			bs.SetSellDetail(bii, count, BagItem.EQUIP_TYPE);
		}
		else if (selectItem.curItemType == BagItem.SUIPIAN_TYPE)
		{
			CSuipianInfo bii = selectItem.GetBagSuipianInfo();
			int count = selectItem.GetItemCount();
			bs.SetSellDetail(bii, count, BagItem.SUIPIAN_TYPE);
		}
		SellPanel.gameObject.SetActive(true);
		TweenScale ts = SellPanel.GetComponent<TweenScale>();
		ts.PlayForward();
	}
	
	/// <summary>
	/// Tears down this panel first, then reactivates the main panel, the map info panel when it
	/// exists, and the map, and finally unregisters the data callback.
	/// </summary>
	private void Quit(CtrlEventAcceptor acceptor, int flag, System.Object obj)
	{
        // 模拟向基地返回
        Clear();
		MainPanel.instance_.gameObject.SetActive(true);
		if (MapInfoPanel.instance_ != null)
		{
			MapInfoPanel.instance_.gameObject.SetActive(true);
		}
		MapPanel.setActive(true);

        PlayerManager pm = UtilManager.GetPlayerManager();
        pm.RemoveModifyCallBack(RefreshBagAuto);
	}
}
