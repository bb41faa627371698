/*
 * Lists the player's fragments in a grid of pooled cells and shows details for a chosen one, with
 * combine and sell sub-panels. The three tabs set curShowType, which filters by fragment type:
 * type 2 is never listed, the equip tab keeps only type 1 and the other tab keeps only type 0.
 * CreateBagCombineItem reuses existing cells before creating new ones, and ends by refreshing the
 * detail of the selected fragment. A click on a cell stores its fragment in selectCombine, which
 * the detail, combine and sell views all read.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//--------------------  碎片合成界面  ----------------------//

public class BagCombinePanel : MonoBehaviour
{
	/// <summary>
	/// Tab ids, used both as click-listener flags and as values of curShowType; curShowType starts
	/// at 0, the all tab.
	/// </summary>
	private  static int BAG_ALL = 0;
	private  static int BAG_EQUIP = 1;
	private  static int BAG_OTHER = 2;

	public UISprite btn_all;
	public UISprite btn_equip;
	public UISprite btn_other;
	public UISprite btn_combine;
	public UISprite btn_sell;
	public UILabel lab_price;
	public UILabel lab_count;
    public UILabel item_name;
    public UILabel item_content;
    public UILabel item_detail;
    public UISprite item_color;
    public UITexture item_icon;
    public UISprite btn_quit;
    public UIPanel ItemList;
    public UIPanel DetailPanel;
    public UIPanel SellPanel;
    public UIPanel CombinePanel;

    private string PREFAB_ITEM = "CombineItem";
    /// <summary>
    /// Filled with the owned and the required fragment counts.
    /// </summary>
    private string str_combine_detail = "合成需要碎片：{0:d}/{1:d}";
    private int ItemCount = 0;
    private int curShowType = 0;
    //fields
    private int strPosX = -20;
    /// <summary>
    /// Grid layout: column = index % perRowItem and row = index / perRowItem. Example: index 5
    /// gives x = -20 + 1*100 = 80 and y = 170 + 1*(-100) = 70.
    /// </summary>
    private int strPosY = 170;
    private int lengthX = 100;
    private int lengthY = -100;
    private int perRowItem = 4;
    /// <summary>
    /// The fragment whose details are shown; null means nothing is selected and the detail panel is
    /// hidden.
    /// </summary>
    private Save2DBStr selectCombine = null;

    private List<CombineItem> combineList = null;
    public  static BagCombinePanel instance_;

    void Start()
	{
		// Sub-panels start hidden and the grid is built once with the all filter.
		instance_ = this;
		SellPanel.gameObject.SetActive(false);
		CombinePanel.gameObject.SetActive(false);
		combineList = new List<CombineItem>();
        DragPanelManager.CreateDragPanel(transform);
        UtilManager.SetClipPanelWork(transform);
        CreateBagCombineItem();

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit.transform), Quit, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_all.transform), RefreshBagList,BAG_ALL);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_equip.transform), RefreshBagList,BAG_EQUIP);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_other.transform), RefreshBagList,BAG_OTHER);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_combine.transform), OpenCombineDetail, 0);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_sell.transform), OpenSellDetail, 0);
    }

    //还原滚动列表
    private void ResetScrollPanel()
    {
        // The spring target is moved too, so an active spring does not pull the list back. The
        // clip offset is zeroed to match the zeroed panel y, keeping the visible area aligned with
        // the top.
        SpringPanel springPanel = ItemList.GetComponent<SpringPanel>();
        if (springPanel != null)
        {
            springPanel.target = new Vector3(ItemList.transform.localPosition.x, 0, ItemList.transform.localPosition.z);
        }
        ItemList.transform.localPosition = new Vector3(ItemList.transform.localPosition.x, 0, ItemList.transform.localPosition.z);
        ItemList.clipOffset = new Vector2(ItemList.clipOffset.x, 0);
    }

    //获取背包碎片列表，创建List总表相同的Item
    public void CreateBagCombineItem()
    {
        // The fragment list is sorted first, so cell order follows the sorted order.
        UtilManager.GetPlayerManager().SortSuipianList();
        PlayerInfo player = UtilManager.GetPlayerInfo();
        string PrefabPath = GamePath.S_PATH_UI + PREFAB_ITEM;
        // Every pooled cell is blanked, so cells left over after filtering show as empty instead
        // of stale data.
        for (int i = 0; i < combineList.Count; i++)
        {
            combineList[i].setCombineItem(null);
        }
        int itemNum = 0;

        foreach (Save2DBStr Suipian in player.suipians)
        {
            CSuipianInfo suipian = DataManager.GetSuipianInfo((uint)Suipian.first);
            // Type 2 fragments are skipped on every tab before the tab filter runs.
            if (suipian.type == 2)
            {
                continue;
            }
            if (curShowType == BAG_EQUIP)  //如果是装备检测查看
            {
                if (suipian.type != 1) // 此时不是装备跳过
                {
                    continue;
                }
            }
            else if (curShowType == BAG_OTHER) //不是其它
            {
                if (suipian.type != 0) //如果不是装备
                {
                    continue;
                }
            }
            // A new cell is created only when the pool is exhausted, so the pool never shrinks;
            // reused cells keep their grid position from creation.
            if (itemNum >= combineList.Count)  //生成新的控件
            {
                GameObject v3 = ResourceManager.CreatePrefabToParent(PrefabPath, ItemList.transform, strPosX + itemNum % perRowItem * lengthX, strPosY + itemNum / perRowItem * lengthY, PREFAB_ITEM + itemNum);
                CombineItem combineItem = v3.GetComponent<CombineItem>();
                combineItem.setCombineItem(Suipian);
                combineList.Add(combineItem);
                CtrlEventManager.AddClickListen(UtilManager.GetFullName(v3.transform), OpenItemDetail, 0);
            }
            else  //直接使用
            {
                CombineItem curcombine = combineList[itemNum];
                curcombine.setCombineItem(Suipian);
                CtrlEventManager.AddClickListen(UtilManager.GetFullName(curcombine.transform), OpenItemDetail, 0);
            }
            itemNum++;
        }
        // Re-applies the selection so the detail view reflects counts after the rebuild.
        setSelectCombine();
    }

    //设置最新背包状态
    private void setSelectCombine()
    {
        // A selected fragment whose count reached 0 is dropped and the detail panel is hidden.
        if (selectCombine == null)
        {
            return;
        }
        if (selectCombine.second == 0)
        {
            selectCombine = null;
        }
        SetItemDetail(selectCombine);
    }

    public void Clear()
    {
        Destroy(gameObject);
    }

    //刷新背包物品列表
    private void RefreshBagList(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        selectBagBtn(flag);
        // The tab highlight always updates, but a click on the current tab skips the reset and
        // rebuild, so its scroll position and selection survive.
        if (curShowType != flag)            // 当且仅当不相同的时候，释放再创建
        {
            ResetScrollPanel();
            curShowType = flag;
            selectCombine = null;
            SetItemDetail(selectCombine);
            CreateBagCombineItem();
        }
    }

    //选择顶上的三个按钮样式
    private void selectBagBtn(int btn_type)
    {
        //首先将三个按钮重置
        btn_all.depth = 0;
        btn_all.spriteName = "select_black";
        btn_equip.depth = 0;
        btn_equip.spriteName = "select_black";
        btn_other.depth = 0;
        btn_other.spriteName = "select_black";
        // Every tab is reset to dark at depth 0 first, so only the chosen one ends up light at
        // depth 3; an unknown type leaves all dark.
        if (btn_type == BAG_ALL)
        {
            btn_all.depth = 3;
            btn_all.spriteName = "select_light";
        }
        else if (btn_type == BAG_EQUIP)
        {
            btn_equip.depth = 3;
            btn_equip.spriteName = "select_light";
        }
        else if (btn_type == BAG_OTHER)
        {
            btn_other.depth = 3;
            btn_other.spriteName = "select_light";
        }
    }

    //打开详情界面,并设置详情界面的姿态
    private void OpenItemDetail(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        TweenPosition tween = DetailPanel.GetComponent<TweenPosition>();
        tween.PlayForward();
        // The fragment comes from the clicked cell's CombineItem component.
        CombineItem combine = acceptor.GetComponent<CombineItem>();
        selectCombine = combine.GetSuipian();
        SetItemDetail(selectCombine);
    }

    //设置详情页的相关信息
    private void SetItemDetail(Save2DBStr suipian)
    {
        // The name, icon and quality colour come from the equipment whose id is the fragment's
        // changeId; price, description and required count come from the fragment config.
        if (suipian == null)
        {
            DetailPanel.gameObject.SetActive(false);
            return;
        }
        DetailPanel.gameObject.SetActive(true);
        CSuipianInfo curSuipian = DataManager.GetSuipianInfo((uint)suipian.first);
        CEquipInfo equip = DataManager.GetEquipInfo(curSuipian.changeId);
        lab_price.text = curSuipian.sellValue.ToString();
        lab_count.text = suipian.second.ToString();
        item_name.text = equip.name + UtilManager.SuipianName;
        item_content.text = curSuipian.content;
        item_icon.mainTexture = ResourceManager.GetItemTexture(equip.iconId.ToString());
        item_color.spriteName = UtilManager.color_SuipianName + equip.pingzhi;
        // Example: owning 3 of a fragment that needs 10 shows "合成需要碎片：3/10".
        string detail = string.Format(str_combine_detail, (int)suipian.second, (int)curSuipian.count);
        item_detail.text = detail;
    }

    //打开碎片合成界面
    private void OpenCombineDetail(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        CombinePanel.gameObject.SetActive(true);
        TweenScale tween = CombinePanel.GetComponent<TweenScale>();
        tween.PlayForward();
        CombinePanel combine = CombinePanel.GetComponent<CombinePanel>();
        // Hands the current selection, possibly null, to the combine panel.
        combine.SetCombinePanel(selectCombine);
    }

    //打开碎片出售界面
    private void OpenSellDetail(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        SellPanel.gameObject.SetActive(true);
        TweenScale tween = SellPanel.GetComponent<TweenScale>();
        tween.PlayForward();
        BagSell bagsell = SellPanel.gameObject.GetComponent<BagSell>();
        // Reads selectCombine directly, so a fragment must be selected before the sell button is
        // used.
        CSuipianInfo curSuipian = DataManager.GetSuipianInfo((uint)selectCombine.first);
        bagsell.SetSellDetail(curSuipian, (int)selectCombine.second, BagItem.SUIPIAN_TYPE);
    }

    //退出界面
    private void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // After the panel is destroyed, the map info panel (if present), the map and the main
        // panel are shown again.
        Clear();
        if (MapInfoPanel.instance_ != null)
        {
            MapInfoPanel.instance_.gameObject.SetActive(true);
        }
        MapPanel.setActive(true);
        MainPanel.instance_.gameObject.SetActive(true);
    }
}
