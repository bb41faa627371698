/*
 * Drives an item crafting panel that shows a target item with either its ingredients and crafting
 * cost or the map locations where it drops. Clicking an ingredient pushes it onto a trail of page
 * icons (pageEquipID and pageIcon, indexed by curPage), and IsEquipHecheng picks the view for the
 * current page: an ingredient recipe, a shard recipe, or drop locations. The single button either
 * sends a craft request to the server or steps back one page, and EquipHechengRet updates gold and
 * the local inventory after a successful craft. Drop locations missing from
 * UtilManager.MapList_Data are first requested from the server, and CreateFromList builds the rows
 * once they are available, either at once or through GetMapInfoUintRet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroDetail_Hecheng : MonoBehaviour
{
    /// <summary>
    /// Page type codes passed to AddPage and compared with EquipSourceItem.curType: 0 marks an
    /// equipment page and 1 marks a shard page.
    /// </summary>
    public static int HECHENG_EQUIP = 0;
    public static int HECHENG_SUIPIAN = 1;

    public UILabel equip_name;
    public UITexture equip_icon;
    public UISprite equip_color;
    public UILabel lab_cost;
    public UISprite btn_hecheng;

    public GameObject EquipItem;

    public UILabel title_cost;

    /// <summary>
    /// DealHechengOrBack branches on this label's current text, so the two strings below also act
    /// as the button's mode flag, and changing either text changes what the button does.
    /// </summary>
    public UILabel lab_btn;                // 返回  or  合成
    private string HECHENGBTN_NOSOURCE = "返回";
    private string HECHENGBTN_SOURCE = "合成";

    public GameObject tips_hecheng;     // 合成提示

    public UIPanel FromList;       // 获取路径
    public UILabel title_from;
    
    private string PREFAB_EQUIPSOUR = "EquipSourceItem";
    private string PREFAB_FROM = "HeroDetail_From";

    // X坐标
    int minX = 0;
    /// <summary>
    /// minX is the centre of the ingredient row, and lenghX below is the spacing between ingredient
    /// icons.
    /// </summary>
    int hechengX = 0;
    int fromX = 0;

    int lenghX = 90;

    // Y坐标
    int startY = -50;
    /// <summary>
    /// The source values place EquipItem when the drop-location list is shown, and the hecheng
    /// values place it when a recipe is shown.
    /// </summary>
    float sourceScale = 0.8f;
    int sourceX = -100;
    int sourceY = 80;

    float hechengScale = 1f;
    int hechengY = 60;

    /// <summary>
    /// Trail icons are scaled to 0.6 and placed at pageX + page * 70 along pageY, so page 2 sits at
    /// x = 20.
    /// </summary>
    float pageScale = 0.6f;
    int pageX = -120;
    int pageY = 190;

    /// <summary>
    /// fromY is not assigned in this class, so it stays 0 and drop rows sit at 0, -85, -170 and so
    /// on.
    /// </summary>
    int fromY;
    int lengthFromY = -85;

    public UISprite lujing;

    /// <summary>
    /// Both lists are pools that are created lazily; their items are hidden and reused, never
    /// destroyed here.
    /// </summary>
    List<GameObject> EquipSourceList = null;
    List<GameObject> EquipFromList = null;

    /// <summary>
    /// curPage is -1 when no page is open. Otherwise pageEquipID holds curPage + 1 ids, while
    /// pageIcon can be longer because icons of popped pages stay hidden for reuse.
    /// </summary>
    int curPage = -1;
    private List<uint> pageEquipID = new List<uint>();
    private List<GameObject> pageIcon = new List<GameObject>();

    /// <summary>
    /// Map ids last requested from the server; CreateFromList reads them and then clears the list.
    /// </summary>
    private List<uint> getMapPointList = new List<uint>();

    // Use this for initialization

    public static HeroDetail_Hecheng instance_ = null;
	void Start ()
	{
        // Holds the most recently started instance.
        instance_ = this;
        tips_hecheng.SetActive(false);
        FromList.gameObject.SetActive(false);

        UtilManager.SetClipPanelWork(transform.parent);
        // The craft/back button calls DealHechengOrBack with flag 0.
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_hecheng.transform), DealHechengOrBack, 0);
    }

    /// <summary>
    /// In craft mode, if any ingredient can itself be crafted, it shows a tip over that ingredient
    /// and stops, so lower tiers are crafted first. Otherwise it checks gold and sends
    /// HECHENG_EQUIP with the item id for a recipe, or HECHENG_SUIPIAN with the shard id. In back
    /// mode it steps back one page.
    /// </summary>
    void DealHechengOrBack(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        if (lab_btn.text == HECHENGBTN_SOURCE)
        {
            // Relies on curPage pointing at an open page, which holds whenever the label reads
            // craft, because only the setEquip methods set that text.
            uint itemId = this.pageEquipID[this.curPage];

            int status = HeroDetail_Equip.GetHeroEquipStatus_HeCheng(itemId);
            if (status == HeroDetail_Equip.EQUIP_HAVEHECHENG)
            {
                CEquipInfo info = DataManager.GetEquipInfo(itemId);

                // 查找选中装备里有无可合成装备
                bool isHaveHeCheng = false;
                for (int i = 0; i < info.sourceIds.Count; i++)
                {
                    status = HeroDetail_Equip.GetHeroEquipStatus_Select((uint)info.sourceIds[i].first);
                    if (status == HeroDetail_Equip.EQUIP_HAVEHECHENG)
                    {
						isHaveHeCheng = true;
                        // EquipSourceList[i] matches sourceIds[i] because setEquipHecheng lays the
                        // items out in the same order.
                        Vector3 position = EquipSourceList[i].transform.localPosition;
                        PlayHechengTips(position);
                        break;
                    }
                }

                // 有可合成装备, 返回
                if (isHaveHeCheng)
                {
                    return;
                }

				// 没有可合成装备, 

                PlayerInfo pInfoEquip = UtilManager.GetPlayerInfo();
                // A recipe is checked before a shard, in the same order that IsEquipHecheng uses
                // to choose the view.
                if (info.sourceIds.Count > 0)
                {
                    if (pInfoEquip.gold < info.hechengValue)
                    {
                        UtilManager.IsNullTips(null, "金币不足，无法合成装备");
                        return;
                    }
                    BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.HECHENG_EQUIP);
                    bs.WriteUint(itemId);
                    UtilManager.Log("合成装备名字：" + info.name);
                    GameCenter.instance_.network_.StreamToServer(bs);
                }
                else if (info.suipianId != 0)
                {
                    if (pInfoEquip.gold < info.hechengValue)
                    {
                        UtilManager.IsNullTips(null, "金币不足，无法合成装备");
                        return;
                    }

                    BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.HECHENG_SUIPIAN);
                    bs.WriteUint(info.suipianId);
                    UtilManager.Log("合成装备名字：" + info.name);
                    GameCenter.instance_.network_.StreamToServer(bs);
                }


            }
            else
            {
                UtilManager.IsNullTips(null, "没有合适的材料，去收集一些再来吧");
            }
        }
        else if (lab_btn.text == HECHENGBTN_NOSOURCE)
        {
            // From page 0 this passes -1, which makes setCurPage reset the trail and close the
            // crafting panel.
            setCurPage(curPage - 1, true);
            RefreshPageSelected();
        }
    }

    #region 合成装备成功回调
    /// <summary>
    /// Removes each ingredient by its required count (second), removes the shard's required count,
    /// adds one crafted item, then steps back one page and refreshes the hero's equipment and
    /// detail panels.
    /// </summary>
    public void EquipHechengRet()
    {
        UtilManager.IsNullTips(null, "合成装备成功");
        // The gold deducted is read back from lab_cost, so the label must still show the crafted
        // item's hechengValue. int.Parse throws if the text is not a number.
        UtilManager.RefreshGold(-int.Parse(lab_cost.text));
        // 增加装备
        uint id = pageEquipID[curPage];
        CEquipInfo info = DataManager.GetEquipInfo(id);

        for (int i = 0; i < info.sourceIds.Count; i++)
        {
            GameCenter.instance_.playerMgr_.RemoveEquipList((uint)info.sourceIds[i].first, (int)info.sourceIds[i].second);
        }
        if (info.suipianId != 0)
        {
            CSuipianInfo suipianInfo = DataManager.GetSuipianInfo(info.suipianId);
            GameCenter.instance_.playerMgr_.RemoveSuipianList(info.suipianId, (int)suipianInfo.count);
        }
        GameCenter.instance_.playerMgr_.AddEquipList(info.id, 1);

        // Stepping back shows the parent recipe with updated ingredient counts; from the first
        // page it closes the panel.
        setCurPage(curPage - 1, true);
        UtilManager.Log("合成成功" + info.name + "当前装备位置：" + HeroDetail_Equip.equippos);

        // 保存的 装备index 重新设置
        HeroDetail_Equip.instance_.setHeroEquip(HeroDetail_Equip.equippos);

        HeroDetailPanel.instance_.setHeroDetail(HeroDetailPanel.instance_.heroinfo);
    }
    #endregion
    // 合成提示
    void PlayHechengTips(Vector3 pos)
    {
        // Places the tip 60 units above the ingredient icon.
        tips_hecheng.transform.localPosition = new Vector3(pos.x, pos.y +
            60, pos.z);

        tips_hecheng.SetActive(true);
        TweenAlpha ta = tips_hecheng.GetComponent<TweenAlpha>();
        ta.enabled = true;
        // Resetting before playing restarts the fade on every click, even while a previous fade is
        // still running.
        ta.ResetToBeginning();
        ta.PlayForward();
    }

    #region 页面
    /// <summary>
    /// With isClose and a negative page, it clears the trail and closes the panel. Otherwise it
    /// pops pages above page and re-renders it: for example, curPage 3 and page 1 removes entries 3
    /// and 2, hides their icons and leaves curPage at 1.
    /// </summary>
    void setCurPage(int page, bool isClose)
    {
        if (isClose && page < 0)
        {
            this.curPage = -1;
            this.pageEquipID.Clear();
            this.pageIcon.Clear();
            HeroDetail_Equip.instance_.CloseEquipHecheng();
            return;
        }
        // The id is read before popping; popping only removes higher indices, so page's own entry
        // survives.
        uint id = this.pageEquipID[page];

        for (int i = this.curPage; i > page; i--)
        {
            this.pageEquipID.Remove(this.pageEquipID[i]);

            this.pageIcon[i].SetActive(false);
            this.curPage--;
        }

        // IsEquipHecheng reads pageIcon[curPage], so curPage must already be lowered by the loop
        // above.
        IsEquipHecheng(id);
    }
    /// <summary>
    /// Pushes a page. It reuses the hidden icon at the new index when the pool has one, or else
    /// instantiates the prefab. The icon's click passes its page index to ClickPage, so clicking it
    /// jumps back to that page.
    /// </summary>
    void AddPage(uint id, int type)
    {
        curPage++;
        pageEquipID.Add(id);
        if (pageIcon.Count > curPage)
        {
            pageIcon[curPage].SetActive(true);
            EquipSourceItem item = pageIcon[curPage].GetComponent<EquipSourceItem>();
            if (type == HECHENG_EQUIP)
            {
                item.setPageItem_eq(id);
            }
            else if (type == HECHENG_SUIPIAN)
            {
                item.setPageItem_sp(id);
            }

            CtrlEventManager.AddClickListen(UtilManager.GetFullName(pageIcon[curPage].transform), ClickPage, this.curPage);
        }
        else
        {
            string fileName = GamePath.S_PATH_UI + PREFAB_EQUIPSOUR;
            GameObject go = ResourceManager.CreatePrefabToParent(fileName, transform,
                pageX + curPage * 70, pageY, "page" + curPage);

            go.transform.localScale = new Vector3(pageScale, pageScale, 1f);

            EquipSourceItem item = go.GetComponent<EquipSourceItem>();
            // 0 and 1 are the values of HECHENG_EQUIP and HECHENG_SUIPIAN.
            if (type == 0)
            {
                item.setPageItem_eq(id);
            }
            else if (type == 1)
            {
                item.setPageItem_sp(id);
            }
            CtrlEventManager.AddClickListen(UtilManager.GetFullName(go.transform), ClickPage, curPage);

            pageIcon.Add(go);
        }
        // Highlights the new page, which is now curPage.
        RefreshPageSelected();
    }
    #endregion

    // 设置 装备合成
    public void setEquipHecheng(uint equipID)
    {
        this.FromList.gameObject.SetActive(false);

        CEquipInfo info = DataManager.GetEquipInfo(equipID);
        EquipItem.transform.localPosition = new Vector3(hechengX, hechengY, 0f);
        EquipItem.transform.localScale = new Vector3(hechengScale, hechengScale, hechengScale);

        title_from.gameObject.SetActive(false);
        title_cost.gameObject.SetActive(true);
        this.lab_btn.text = HECHENGBTN_SOURCE;

        equip_name.text = info.name;
        equip_icon.mainTexture = ResourceManager.GetItemTexture(info.iconId.ToString());
        equip_color.spriteName = UtilManager.color_EquipName + info.pingzhi;
        this.lab_cost.text = info.hechengValue.ToString();

        #region EquipSourceItem
        string fileName = GamePath.S_PATH_UI + PREFAB_EQUIPSOUR;
        int count = info.sourceIds.Count;
        int positionX = 0;
        // Centring example with lenghX 90: four items start at minX - 90 - 45 = -135, giving -135,
        // -45, 45 and 135; three items start at minX - 90, giving -90, 0 and 90.
        if (count % 2 == 0)
        {
            positionX = minX - ((int)count / 2 - 1) * lenghX - lenghX / 2;
        }
        else
        {
            positionX = minX - (int)count / 2 * lenghX;
        }

        if (EquipSourceList == null)
        {
            EquipSourceList = new List<GameObject>();
        }
        // Every pooled item is hidden first, so leftovers from a longer previous recipe do not
        // stay visible.
        for (int i = 0; i < EquipSourceList.Count; i++)
        {
            EquipSourceList[i].SetActive(false);
        }

        for (int i = 0; i < count; i++)
        {
            if (EquipSourceList.Count > i)
            {
                EquipSourceItem sourceItem = EquipSourceList[i].GetComponent<EquipSourceItem>();
                sourceItem.gameObject.SetActive(true);
                sourceItem.transform.localPosition = new Vector3(positionX + i * lenghX, startY, 0f);
                sourceItem.setSourceItem((uint)info.sourceIds[i].first, (int)info.sourceIds[i].second);
                // The ingredient id is passed as the int flag; ClickEquipHecheng casts it back to
                // uint.
                CtrlEventManager.AddClickListen(UtilManager.GetFullName(sourceItem.transform), ClickEquipHecheng, (int)info.sourceIds[i].first);
            }
            else
            {
                GameObject go = ResourceManager.CreatePrefabToParent(fileName, transform, positionX + i * lenghX, startY, PREFAB_EQUIPSOUR + i);
                EquipSourceItem sourceItem = go.GetComponent<EquipSourceItem>();
                sourceItem.setSourceItem((uint)info.sourceIds[i].first, (int)info.sourceIds[i].second);
                CtrlEventManager.AddClickListen(UtilManager.GetFullName(go.transform), ClickEquipHecheng, (int)info.sourceIds[i].first);
                EquipSourceList.Add(go);
            }
        }
        #endregion

        // Must run after the items are activated, since it counts the active ones.
        RefreshHechengLujing();
    }
    // 设置 装备碎片合成
    public void setEquipSuipian(uint equipID)
    {
        this.FromList.gameObject.SetActive(false);

        CEquipInfo info = DataManager.GetEquipInfo(equipID);
        EquipItem.transform.localPosition = new Vector3(hechengX, hechengY, 0f);
        EquipItem.transform.localScale = new Vector3(hechengScale, hechengScale, hechengScale);
        title_from.gameObject.SetActive(false);
        title_cost.gameObject.SetActive(true);
        this.lab_btn.text = HECHENGBTN_SOURCE;

        equip_name.text = info.name;
        equip_icon.mainTexture = ResourceManager.GetItemTexture(info.iconId.ToString());
        equip_color.spriteName = UtilManager.color_EquipName + info.pingzhi;
        this.lab_cost.text = info.hechengValue.ToString();

        #region EquipSourceItem
        string fileName = GamePath.S_PATH_UI + PREFAB_EQUIPSOUR;
        int count = 1;
        int positionX = minX - (int)count / 2 * lenghX;

        // Looked up once, because the same shard's required count is shown in the single slot.
        CSuipianInfo suipian = DataManager.GetSuipianInfo(info.suipianId);

        if (EquipSourceList == null)
        {
            EquipSourceList = new List<GameObject>();
        }
        for (int i = 0; i < EquipSourceList.Count; i++)
        {
            EquipSourceList[i].SetActive(false);
        }

        for (int i = 0; i < count; i++)
        {
            if (EquipSourceList.Count > i)
            {
                EquipSourceItem sourceItem = EquipSourceList[i].GetComponent<EquipSourceItem>();
                sourceItem.gameObject.SetActive(true);
                sourceItem.transform.localPosition = new Vector3(positionX + i * lenghX, startY, 0f);
                // Clicking the shard passes its id to ClickSuipianHecheng, which opens its drop
                // locations.
                sourceItem.setSuipianItem(info.suipianId, (int)suipian.count);
                CtrlEventManager.AddClickListen(UtilManager.GetFullName(sourceItem.transform), ClickSuipianHecheng, (int)info.suipianId);
            }
            else
            {
                GameObject go = ResourceManager.CreatePrefabToParent(fileName, transform, positionX + i * lenghX, startY, PREFAB_EQUIPSOUR + i);
                EquipSourceItem sourceItem = go.GetComponent<EquipSourceItem>();
                sourceItem.setSuipianItem(info.suipianId, (int)suipian.count);
                CtrlEventManager.AddClickListen(UtilManager.GetFullName(go.transform), ClickSuipianHecheng, (int)info.suipianId);
                EquipSourceList.Add(go);
            }
        }
        #endregion

        RefreshHechengLujing();
    }

    /// <summary>
    /// Pushes a shard page and shows where the shard drops.
    /// </summary>
    public void ClickSuipianHecheng(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        uint id = (uint)flag;
        AddPage(id, HECHENG_SUIPIAN);

        setSuipianGetPos(id);
    }
    /// <summary>
    /// Ids already on the trail are ignored, so clicking an ingredient that is already an open page
    /// does nothing.
    /// </summary>
    public void ClickEquipHecheng(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        uint id = (uint)flag;
        foreach (uint tempID in pageEquipID)
        {
            if (id == tempID)
            {
                return;
            }
        }
        
        AddPage(id, HECHENG_EQUIP);

        IsEquipHecheng(id);
    }

    /// <summary>
    /// flag is the page index bound in AddPage.
    /// </summary>
    public void ClickPage(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        int index = (int)flag;
        setCurPage(index, false);
        RefreshPageSelected();
    }
    /// <summary>
    /// Chooses the view from the current page icon's type. An equipment page shows its recipe if it
    /// has sourceIds, its shard recipe if it has a suipianId, and otherwise its drop locations. A
    /// shard page always shows drop locations. id must be the current page's id.
    /// </summary>
    public void IsEquipHecheng(uint id)
    {
        #region type
        EquipSourceItem item = pageIcon[curPage].GetComponent<EquipSourceItem>();

        if (item.curType == HECHENG_EQUIP)
        {
            CEquipInfo info = DataManager.GetEquipInfo(id);
            if (info.sourceIds.Count != 0)
            {
                setEquipHecheng(id);
            }
            else if (info.suipianId != 0)
            {
                setEquipSuipian(id);
            }
            else
            {
                setEquipGetPos(id);
            }
        }
        else if (item.curType == HECHENG_SUIPIAN)
        {
            setSuipianGetPos(id);
        }
        #endregion
    }

    /// <summary>
    /// Shows where a shard drops. The displayed item is the equipment the shard turns into
    /// (changeId), with the shard suffix added to its name.
    /// </summary>
    private void setSuipianGetPos(uint suipianID)
    {
        CSuipianInfo suipian = DataManager.GetSuipianInfo(suipianID);
        // 碎片ID
        CEquipInfo info = DataManager.GetEquipInfo(suipian.changeId);

        EquipItem.transform.localPosition = new Vector3(sourceX, sourceY, 0f);
        EquipItem.transform.localScale = new Vector3(sourceScale, sourceScale, sourceScale);
        title_from.gameObject.SetActive(true);
        title_cost.gameObject.SetActive(false);

        this.lab_btn.text = HECHENGBTN_NOSOURCE;
        if (EquipSourceList == null)
        {
            EquipSourceList = new List<GameObject>();
        }
        for (int i = 0; i < EquipSourceList.Count; i++)
        {
            EquipSourceList[i].SetActive(false);
        }

        if (EquipFromList == null)
        {
            EquipFromList = new List<GameObject>();
        }
        FromList.gameObject.SetActive(true);
        int index = 0;

        List<uint> maps = new List<uint>();
        // Drop locations are stored as floats and cast to map ids.
        foreach (float mapID in suipian.tujing)
        {
            CMapPoint map = DataManager.GetMapPoint((uint)mapID);
            // MapList_Data is indexed by id - 1, so map id 1 is slot 0. A null slot means the
            // map's data must be fetched from the server.
            if (UtilManager.MapList_Data[(int)map.id - 1] == null)
            {
                maps.Add(map.id);
            }

            index++;
        }
        // Must be set before the request or CreateFromList, because CreateFromList reads it,
        // possibly later when the server replies.
        this.saveSuipian = suipian;
        if (maps.Count > 0)
        {
            this.GetMapInfoUnitSen(maps);
        }
        else
        {
            this.CreateFromList();
        }

        #region from panel set number and content
        equip_name.text = info.name + UtilManager.SuipianName;
        equip_icon.mainTexture = ResourceManager.GetItemTexture(info.iconId.ToString());
        equip_color.spriteName = UtilManager.color_EquipName + info.pingzhi;
        #endregion
    }
    /// <summary>
    /// Drop-location view for equipment that has neither a recipe nor a shard. The map lookup works
    /// as in setSuipianGetPos.
    /// </summary>
    private void setEquipGetPos(uint equipID)
    {
        CEquipInfo info = DataManager.GetEquipInfo(equipID);

        EquipItem.transform.localPosition = new Vector3(sourceX, sourceY, 0f);
        EquipItem.transform.localScale = new Vector3(sourceScale, sourceScale, sourceScale);
        title_from.gameObject.SetActive(true);
        title_cost.gameObject.SetActive(false);
        this.lab_btn.text = HECHENGBTN_NOSOURCE;

        if (EquipSourceList == null)
        {
            EquipSourceList = new List<GameObject>();
        }
        for (int i = 0; i < EquipSourceList.Count; i++)
        {
            EquipSourceList[i].SetActive(false);
        }

        if (EquipFromList == null)
        {
            EquipFromList = new List<GameObject>();
        }
        FromList.gameObject.SetActive(true);
        int index = 0;

        List<uint> maps = new List<uint>();
        foreach (float mapID in info.tujing)
        {
            CMapPoint map = DataManager.GetMapPoint((uint)mapID);
            if (UtilManager.MapList_Data[(int)map.id - 1] == null)
            {
                maps.Add(map.id);
            }

            index++;
        }
        // CreateFromList checks saveEquip before saveSuipian and clears whichever one it uses.
        this.saveEquip = info;
        if (maps.Count > 0)
        {
            this.GetMapInfoUnitSen(maps);
        }
        else
        {
            this.CreateFromList();
        }

        #region from panel set number and content
        equip_name.text = info.name;
        equip_icon.mainTexture = ResourceManager.GetItemTexture(info.iconId.ToString());
        equip_color.spriteName = UtilManager.color_EquipName + info.pingzhi;
        #endregion
    }

    #region 获取服务器地图信息
    CSuipianInfo saveSuipian;
    CEquipInfo saveEquip;
    /// <summary>
    /// Builds one row per drop location of the saved item. If nothing is saved, the list is empty
    /// and every row is hidden. A row uses cached MapList_Data when getMapPointList has an entry at
    /// that index, and otherwise asks GetServerMapPoint.
    /// </summary>
    private void CreateFromList()
    {
        List<float> tujing = new List<float>();

        if (this.saveEquip != null)
        {
            tujing = this.saveEquip.tujing;
            this.saveEquip = null;
        }
        else if (this.saveSuipian != null)
        {
            tujing = this.saveSuipian.tujing;
            this.saveSuipian = null;
        }

        int index = 0;

        string fileName = GamePath.S_PATH_UI + PREFAB_FROM;
        foreach (float mapID in tujing)
        {
            CMapPoint map = DataManager.GetMapPoint((uint)mapID);

            GameObject go;
            // Pooled rows keep the position they were created at, so index i is always at fromY +
            // lengthFromY * i.
            if (index < EquipFromList.Count)
            {
                EquipFromList[index].SetActive(true);
                go = EquipFromList[index];
            }
            else
            {
                go = ResourceManager.CreatePrefabToParent(fileName, FromList.transform, fromX, fromY + lengthFromY * index, "FromItem" + index);
                EquipFromList.Add(go);
            }

            if (this.getMapPointList.Count > index)
            {
                go.GetComponent<HeroFromItem>().setFromItem(UtilManager.MapList_Data[(int)this.getMapPointList[index] - 1]);
            }
            else
            {
                go.GetComponent<HeroFromItem>().setFromItem(UtilManager.GetServerMapPoint(map.id));
            }

            index++;
        }
        // Hides the pooled rows beyond this item's drop count.
        for (int i = 0; i < EquipFromList.Count; i++)
        {
            if (i >= tujing.Count)
            {
                EquipFromList[i].SetActive(false);
            }
        }
        this.getMapPointList.Clear();
    }
    /// <summary>
    /// Sends GET_MAP_UINTS as a ushort count followed by each map id as a uint, and keeps the same
    /// list object as getMapPointList for CreateFromList. An empty list sends nothing.
    /// </summary>
    private void GetMapInfoUnitSen(List<uint> mapsList)
    {
        if (mapsList.Count == 0)
        {
            return;
        }
        getMapPointList.Clear();
        getMapPointList = mapsList;

        BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.GET_MAP_UINTS);

        bs.WriteUShort((UInt16)mapsList.Count);
        foreach (uint mapID in mapsList)
        {
            bs.WriteUint(mapID);
        }
        GameCenter.instance_.network_.StreamToServer(bs);
    }
    /// <summary>
    /// Rebuilds the drop rows once the requested map data is available.
    /// </summary>
    public void GetMapInfoUintRet()
    {
        CreateFromList();
    }
    #endregion

    /// <summary>
    /// Marks every icon unselected with its next marker shown, then marks the current page selected
    /// without the marker. When curPage is -1, nothing is selected.
    /// </summary>
    void RefreshPageSelected()
    {
        foreach (GameObject go in pageIcon)
        {
            go.GetComponent<EquipSourceItem>().setSelected(false);
            go.GetComponent<EquipSourceItem>().setNext(true);
        }
        if (curPage >= 0)
        {
            pageIcon[curPage].GetComponent<EquipSourceItem>().setSelected(true);
            pageIcon[curPage].GetComponent<EquipSourceItem>().setNext(false);
        }
    }

    /// <summary>
    /// Shows the sprite for the number of active ingredients, for example "hecheng3" for three, and
    /// hides it when there are none.
    /// </summary>
    void RefreshHechengLujing()
    {
        int num = 0;
        foreach (GameObject go in EquipSourceList)
        {
            if (go.activeSelf)
            {
                num++;
            }
        }

        if (num == 0)
        {
            lujing.gameObject.SetActive(false);
        }
        else
        {
            lujing.gameObject.SetActive(true);
            lujing.spriteName = "hecheng" + num.ToString();
        }
    }
}
