/*
 * A Unity panel where the player picks a hero, then one of that hero's equipped items, then spends
 * bag materials to raise the item's level, paying either gold or baoshi. Clicking materials
 * changes fumoTotalEXP and FumoList and advances the bar one exp point at a time. The bar labels
 * are working state: GetFumoLV reads the current level back from bar_curfumoname's text, and the
 * exp labels are parsed as integers. EquipFumoSen sends the request, and EquipFumoRet later
 * applies the result locally. fumo_curState chooses the prompt in lab_speak, and the FUMO_EXPMAX
 * state blocks further material clicks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FumoPanel : MonoBehaviour
{
    /// <summary>
    /// Result states. Like codes 0 to 9 below, they index speak in ChangeFumoStep, so 10, 11 and 12
    /// select its last three entries.
    /// </summary>
    public static int FUMO_SUCCESS = 10;
    public static int FUMO_NOGOLD = 11;
    public static int FUMO_NOBAOSHI = 12;

    /// <summary>
    /// Payment modes rather than states: they are the click flags that Start gives to EquipFumoSen
    /// and the values stored in curFumoType. No shown call passes them to ChangeFumoStep.
    /// </summary>
    public static int FUMO_BYGOLD = 21;
    public static int FUMO_BYBAOSHI = 22;

    /// <summary>
    /// Step codes 0 to 9. Each is also an index into speak.
    /// </summary>
    public static int FUMO_SELECTHERO = 0;
    public static int FUMO_SELECTEQUIP = 1;
    public static int FUMO_NOEQUIP = 2;
    public static int FUMO_NOFUMO = 3;

    public static int FUMO_EQUIPWHITE = 4;
    public static int FUMO_ADDITEM = 5;
    public static int FUMO_MAXFUMOLV = 6;
    public static int FUMO_ITEMOUT = 7;
    public static int FUMO_EXPMAX = 8;
    public static int FUMO_NOITEM = 9;

    /// <summary>
    /// These labels hold state as well as showing it: bar_curfumoname's text is mapped back to a
    /// level by GetFumoLV, and RefreshFumoBar parses bar_curfumoexp and bar_needfumoexp with
    /// Int32.Parse on every step.
    /// </summary>
    public UISlider bar_fumo;
    public UILabel bar_curfumoname;
    public UILabel bar_nextfumoname;
    public UILabel bar_curfumoexp;
    public UILabel bar_midfumo;
    public UILabel bar_needfumoexp;

    public UISprite bg_herohead;
    public GameObject gb_herohead;
    public UILabel heroname;

    public GameObject equipList;
    /// <summary>
    /// Parallel arrays indexed by equipment slot, which is the fourth field of a hero's equips
    /// entry. SetSelectHero walks equipIconList.Length and also indexes equipColorList with it, so
    /// the arrays must be at least that long.
    /// </summary>
    public UITexture[] equipIconList;
    public UISprite[] equipColorList;
    public GameObject[] equipFumoLVList;
    public UILabel equipName;
    public UILabel fumoLV;

    public UILabel lab_speak;

    public UILabel fumo_cost_gold;
    public UILabel fumo_cost_baoshi;
    
    public UISprite btn_fumo;
    public UISprite btn_onefumo;
    public UIPanel ItemList;

    public GameObject btn_openBag;
    public GameObject btn_openHero1;
    public UISprite btn_openHero2;
    public UISprite btn_quit;

    public GameObject SelectHeroPanel;

    /// <summary>
    /// Stat-row layout: row n is placed at x = -40, y = 160 + n * -20, so the third row (n = 2)
    /// sits at y = 120.
    /// </summary>
    private string PREFAB_FUMOTEXT = "HeroDetail_Text";
    private int EquipStrPosX = -40;
    private int EquipStrPosY = 160;
    private int EquipLengthY = -20;

    private string PREFAB_FUMOITEM = "Fumo_HeroItem";

    /// <summary>
    /// Bag grid: slot k goes to column k % 6 and row k / 6. For k = 7 that gives x = -300 + 1 * 90
    /// = -210 and y = -100 + 1 * -90 = -190.
    /// </summary>
    private int ItemStrPosX = -300;
    private int ItemStrPosY = -100;
    private int ItemLengthX = 90;
    private int ItemLengthY = -90;

    private float ItemScale = 0.6f;
    private int ItemCol = 6;

    private Int32 fumo_curState = FUMO_SELECTHERO;
    public HeroInfo selectHero = null;
    private HeroInfo heroinfo;
    /// <summary>
    /// Slot of the selected equipment, taken from the last character of the clicked icon's name
    /// minus one. It stays -1 until an icon has been clicked.
    /// </summary>
    private int equippos = -1;
    private CEquipInfo selectEquip = null;

    /// <summary>
    /// Indexed by fumo_curState, so the order of these thirteen entries must match state codes 0 to
    /// 12.
    /// </summary>
    private String[] speak = { "请选择英雄","请选择装备","这个英雄没有穿装备，请重新选择英雄",
    "这个英雄身上没有可强化的装备，请重新选择英雄","只有绿色或以上品质的装备才可以附魔",
    "请添加材料","已附魔至顶级","此材料已用完","经验值已满","未添加材料","恭喜你，附魔成功","金币不足，无法附魔",
    "宝石不足，无法附魔"  };
    private string[] btn_lab = { "选择英雄", "切换英雄" };

    /// <summary>
    /// Stat-row objects are created on demand and then reused; they are blanked rather than
    /// destroyed.
    /// </summary>
    private List<GameObject> EquipStatusList = null;
    /// <summary>
    /// Pool of bag slots. A slot is instantiated only when the material list outgrows the pool.
    /// </summary>
    private List<GameObject> FumoItemList = null;
    /// <summary>
    /// Chosen materials: first is the ShopType as an integer, second is the id, third is the count.
    /// Each type/id pair has at most one entry.
    /// </summary>
    private List<ThirdStr> FumoList = null;
    /// <summary>
    /// Running sum of the exp of the added materials. It sets the gold cost and is reset after a
    /// success.
    /// </summary>
    private Int32 fumoTotalEXP = 0;
    private int curFumoType = FUMO_BYGOLD;
    public static FumoPanel instance_;
	// Use this for initialization
	void Start () {
        // Start creates the three lists before anything else runs, because SetSelectHero(null)
        // goes through CloseSelectEquipInfo, which iterates EquipStatusList.
        UtilManager.SetClipPanelWork(this.transform);
        instance_ = this;
        EquipStatusList = new List<GameObject>();
        FumoItemList = new List<GameObject>();
        FumoList = new List<ThirdStr>();

        SetSelectHero(null);
        
        // Both pay buttons call EquipFumoSen, and the flag tells the two apart.
        CtrlEventManager.AddClickListen(
            UtilManager.GetFullName(btn_fumo.transform),
            new StaticCallBack(this.EquipFumoSen),
            FUMO_BYGOLD);

        CtrlEventManager.AddClickListen(
            UtilManager.GetFullName(btn_onefumo.transform),
            new StaticCallBack(this.EquipFumoSen),
            FUMO_BYBAOSHI);

        CtrlEventManager.AddClickListen(
            UtilManager.GetFullName(btn_openHero1.transform),
            new StaticCallBack(this.OpenSelectHero),
            0);

        CtrlEventManager.AddClickListen(
            UtilManager.GetFullName(btn_openHero2.transform),
            new StaticCallBack(this.OpenSelectHero),
            0);

        // CreateFumoItem returns at once while the button label is empty, which is how an already
        // open bag is recognised.
        CtrlEventManager.AddClickListen(
            UtilManager.GetFullName(btn_openBag.transform),
            new StaticCallBack(this.CreateFumoItem),
            0);

        CtrlEventManager.AddClickListen(
           UtilManager.GetFullName(btn_quit.transform),
           new StaticCallBack(this.Quit),
           0);
	}

    /// <summary>
    /// Checks the chosen payment and sends the request. The payload is heroId (uint), equipment id
    /// (uint), slot (byte), mode (ushort: 1 for gold, 2 for baoshi), and for gold also FumoList
    /// serialised by ThreeStr. Nothing changes locally here; that waits for EquipFumoRet.
    /// </summary>
    private void EquipFumoSen(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        PlayerInfo playerinfo = UtilManager.GetPlayerInfo();
        if (flag == FUMO_BYGOLD)
        {
            // The empty check comes before the gold check, so the cost label is parsed only once
            // materials have been chosen.
            if (FumoList.Count == 0)
            {
                this.ChangeFumoStep(FUMO_NOITEM);
                return;
            }
            // The cost is read back from the label that RefreshFumoCost wrote, not recomputed.
            if (playerinfo.gold < int.Parse(fumo_cost_gold.text))
            {
                UtilManager.IsNullTips(null, "金币不够，无法附魔");
                this.ChangeFumoStep(FUMO_NOGOLD);
                return;
            }
            // Recorded so that EquipFumoRet knows which branch to apply when the reply arrives.
            this.curFumoType = FUMO_BYGOLD;
        }
        else if (flag == FUMO_BYBAOSHI)
        {
            if (playerinfo.baoshi < int.Parse(fumo_cost_baoshi.text))
            {
                UtilManager.IsNullTips(null, "宝石不够，无法附魔");
                this.ChangeFumoStep(FUMO_NOBAOSHI);
                return;
            }
            this.curFumoType = FUMO_BYBAOSHI;
        }
        
        BinaryStream stream = new BinaryStream(500 + 20);
        stream.WriteUint(heroinfo.heroId);
        stream.WriteUint(selectEquip.id);
        // equippos must already be set by an icon click, because it is narrowed to a single byte.
        stream.WriteByte((byte)equippos);
        UtilManager.Log("附魔的装备" + selectEquip.name + "附魔位置：" + equippos+"附魔的英雄：" + heroinfo.heroId);
        if (flag == FUMO_BYGOLD)
        {
            stream.WriteUShort(1);
            foreach (ThirdStr ss in FumoList)
            {
                UtilManager.Log("类型：" + ss.first.ToString() + "物品ID：" + ss.second.ToString() + "物品数量：" + ss.third.ToString());
            }
            string info = UtilManager.ThreeStr(FumoList);
            stream.WriteString(info);
        }
        else if (flag == FUMO_BYBAOSHI)
        {
            stream.WriteUShort(2);
        }
        
        GameCenter.instance_.network_.StreamToServer(stream);
    }

    /// <summary>
    /// Applies a successful result to local data. For gold it removes every chosen material from
    /// the matching inventory, clears FumoList, deducts the gold shown and writes the level and exp
    /// shown on the bar into the matching equips entry. For baoshi it deducts the gems shown and
    /// sets the entry to the maximum level for the item's quality, with that level's exp. It then
    /// rebuilds the panel through SetSelectHero.
    /// </summary>
    public void EquipFumoRet()
    {
        this.bar_fumo.foregroundWidget.color = Color.blue;
        if (this.curFumoType == FUMO_BYGOLD)
        {
            foreach (ThirdStr info in FumoList)
            {
                if (info.first == (Int32)ShopType.Equip)
                {
                    GameCenter.instance_.playerMgr_.RemoveEquipList((UInt32)info.second, (Int32)info.third);
                }
                else if (info.first == (Int32)ShopType.Suipian)
                {
                    GameCenter.instance_.playerMgr_.RemoveSuipianList((UInt32)info.second, (Int32)info.third);
                }
                else if (info.first == (Int32)ShopType.Item)
                {
                    GameCenter.instance_.playerMgr_.RemoveItemList((UInt32)info.second, (Int32)info.third);
                }
            }
            FumoList.RemoveRange(0, FumoList.Count);
            // This must run before anything calls RefreshFumoCost again, since the label still
            // holds the cost of this attempt.
            UtilManager.RefreshGold(-int.Parse(fumo_cost_gold.text));

            foreach (FourthStr equip in heroinfo.equips)
            {
                // Matching on both id and slot keeps two copies of the same equipment on one hero
                // apart.
                if (equip.first == selectEquip.id && equip.fourth == equippos)
                {
                    UtilManager.Log("当前附魔状态："+fumo_curState);
                    // In FUMO_EXPMAX the bar stops full at the last level below the maximum, so
                    // the saved level is one more than the label shows. For example, a label at
                    // level 4 with maximum 5 saves level 5.
                    if (fumo_curState == FUMO_EXPMAX)
                    {
                        equip.second = this.GetFumoLV() + 1;
                        // Reaching the top level also reports progress to EveryTaskMgr.
                        EveryTaskMgr.GetInstance().FinishTask(4,1);
                    }
                    else
                    {
                        equip.second = this.GetFumoLV();
                    }
                    // The exp comes from the bar label, so it already includes every material
                    // added in this round.
                    equip.third = float.Parse(bar_curfumoexp.text);
                    UtilManager.Log("提升附魔等级至:"+UtilManager.FumoLV_Name[(int)equip.second]+" 当前附魔经验："+equip.third);
                }
            }
        }
        else if (this.curFumoType == FUMO_BYBAOSHI)
        {
            UtilManager.RefreshMoney(-int.Parse(fumo_cost_baoshi.text));
            foreach (FourthStr equip in heroinfo.equips)
            {
                if (equip.first == selectEquip.id && equip.fourth == equippos)
                {
                    CEquipInfo cei = DataManager.GetEquipInfo((UInt32)equip.first);
                    equip.second = DataManager.GetFumoMaxLV(cei.pingzhi);
                    CFumoInfo cfi = DataManager.GetFumoInfo(cei.pingzhi,(UInt16)equip.second);
                    equip.third = cfi.exp;
                }
            }
        }

        GameCenter.instance_.heroMgr_.RefreshHeroList(heroinfo);
        // Rebuilding with the same hero clears the equipment selection and hides the bag, so the
        // player has to pick the item again.
        SetSelectHero(heroinfo);
        this.fumoTotalEXP = 0;

        this.ChangeFumoStep(FUMO_SUCCESS);
        UtilManager.IsNullTips(null, "附魔成功");
    }
    /// <summary>
    /// Shows the hero picker and plays its scale tween forward.
    /// </summary>
    private void OpenSelectHero(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        this.SelectHeroPanel.SetActive(true);
        TweenScale tw = this.SelectHeroPanel.GetComponent<TweenScale>();
        tw.PlayForward();
    }

    /// <summary>
    /// Uses an empty label on btn_openBag as the "bag open" flag. Opening blanks the label. Closing
    /// restores the prompt and hides every pooled slot. It does nothing while the button is
    /// inactive.
    /// </summary>
    private void setFumoItemBagOpen(Boolean open) {
        if (!this.btn_openBag.activeSelf)
        {
            return;
        }
        UILabel labCmp = btn_openBag.GetComponentInChildren<UILabel>();
        if (open) {
            labCmp.text = string.Empty;
        } else {
            labCmp.text = "点击此处打背包\r\n你可以使用任何装备来附魔";
            for (int i = 0; i < this.FumoItemList.Count; i++) {
                GameObject item = this.FumoItemList[i];
                item.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 请求打开符魔背包
    /// </summary>
    private void CreateFumoItem(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        UILabel labCmp = btn_openBag.GetComponentInChildren<UILabel>();
        if (labCmp.text.Length == 0) {
            return;
        }

        // OpenFumoItemBag must come first, because it activates btn_openBag and setFumoItemBagOpen
        // returns early while that button is inactive.
        this.OpenFumoItemBag();
        this.setFumoItemBagOpen(true);


        PlayerInfo playerinfo = UtilManager.GetPlayerInfo();
        List<Save2DBStr> list = new List<Save2DBStr>();
        List<Int32> typeList = new List<Int32>();
        foreach (Save2DBStr item in playerinfo.items)
        {
            CItemInfo cii = DataManager.GetItemInfo((UInt32)item.first);
            if (cii.type == 3) {
                list.Add(item);
                typeList.Add(BagItem.ITEM_TYPE);
            }
            
        }
        foreach (Save2DBStr info in playerinfo.suipians)
        {
            CSuipianInfo csi = DataManager.GetSuipianInfo((UInt32)info.first);
            if (csi.type == 1 || csi.type == 0)
            {
                list.Add(info);
                typeList.Add(BagItem.SUIPIAN_TYPE);
            }
        }
        foreach (Save2DBStr info in playerinfo.equips)
        {
            list.Add(info);
            typeList.Add(BagItem.EQUIP_TYPE);
        }

        string path = GamePath.S_PATH_UI + PREFAB_FUMOITEM;
        // Every pooled slot is cleared first, so slots beyond the new list's length stay empty.
        for (Int32 i = 0; i < this.FumoItemList.Count; i++)
        {
            GameObject item = this.FumoItemList[i];
            Fumo_HeroItem cmp = item.GetComponent<Fumo_HeroItem>();
            cmp.setItemClear();
        }
        for (Int32 k = 0; k < list.Count; k++)
        {
            if (k < this.FumoItemList.Count)
            {
                GameObject item = this.FumoItemList[k];
                item.SetActive(true);
                Fumo_HeroItem cmp = item.GetComponent<Fumo_HeroItem>();
                cmp.setItem(list[k], typeList[k]);
                cmp.setBtnRemove(false);
                // Reused slots get their click listener registered again on each opening.
                CtrlEventManager.AddClickListen(
                UtilManager.GetFullName(item.transform),
                new StaticCallBack(this.AddFumoItem),
                0);
            }
            else
            {
                // The slot is named PREFAB_FUMOITEM plus k, which gives each slot a distinct full
                // name for CtrlEventManager.
                GameObject item = ResourceManager.CreatePrefabToParent(path,
                ItemList.transform,
                this.ItemStrPosX + k % this.ItemCol * this.ItemLengthX,
                this.ItemStrPosY + k / this.ItemCol * this.ItemLengthY,
                PREFAB_FUMOITEM + k);
                // Only x and y are scaled; z is set to 0.
                item.transform.localScale = new Vector3(this.ItemScale,this.ItemScale,0);
                Fumo_HeroItem cmp = item.GetComponent<Fumo_HeroItem>();
                cmp.setItem(list[k], typeList[k]);
                cmp.setBtnRemove(false);
                    
                this.FumoItemList.Add(item);
                CtrlEventManager.AddClickListen(
                UtilManager.GetFullName(item.transform),
                new StaticCallBack(this.AddFumoItem),
                0);

                // The remove button's listener is registered only when the slot is created, since
                // the slot and its button persist in the pool.
                GameObject btnRemove = cmp.getBtnRemove();
                CtrlEventManager.AddClickListen(
                UtilManager.GetFullName(btnRemove.transform),
                new StaticCallBack(this.RemoveFumoItem),
                0);
            }
            
        }
    }
    /// <summary>
    /// Adds one unit of an item. If a type/id entry already exists its count goes up; otherwise a
    /// new entry with count 1 is appended. Despite its name, found stays true only when no entry
    /// matched.
    /// </summary>
    private void AddFumoList(Save2DBStr item,ShopType type) {
        Boolean found = true;
        foreach (ThirdStr ss in FumoList) {
            if (ss.second == item.first && ss.first == (Int32)type) {
                ss.third++;
                found = false;
                break;
            }
        }
        if (found) {
            ThirdStr newItem = new ThirdStr();
            newItem.first = (Int32)type;
            newItem.second = item.first;
            newItem.third = 1;
            FumoList.Add(newItem);
        }
    }
    /// <summary>
    /// Takes back one unit and drops the entry when its count reaches zero.
    /// </summary>
    private void RemoveFumoList(Save2DBStr item, ShopType type)
    {

        foreach (ThirdStr ss in FumoList)
        {
            if (item.first == ss.second && (Int32)type == ss.first)
            {
                ss.third--;
                if (ss.third == 0) {
                    FumoList.Remove(ss);
                }
                // The break right after Remove stops the foreach from advancing over a list it has
                // just changed, which would throw.
                break;
            }
        }
    }

    /// <summary>
    /// Runs from a slot's remove button, whose parent holds the Fumo_HeroItem. It returns one unit
    /// to the shown remaining count, up to the owned count, and subtracts that unit's exp from the
    /// cost and the bar. Equipment uses cei.exp, fragments use csi.exp and items use cii.addValue.
    /// </summary>
    private void RemoveFumoItem(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        Fumo_HeroItem mCp = acceptor.transform.parent.GetComponent<Fumo_HeroItem>();
        Save2DBStr itemInfo = mCp.getItemInfo();
        Int32 type = mCp.getItemType();

        if (type == BagItem.EQUIP_TYPE)
        {
            CEquipInfo cei = DataManager.GetEquipInfo((UInt32)itemInfo.first);
            UtilManager.Log("点击的是装备：" + cei.name);
            Int32 count = GameCenter.instance_.playerMgr_.GetEquipCount((UInt32)itemInfo.first);
            if (itemInfo.second < count)
            {
                itemInfo.second++;
                mCp.setItem(itemInfo,BagItem.EQUIP_TYPE);
                // For example, with 3 owned and 2 shown, the count becomes 3 and the remove button
                // hides because nothing more is in use.
                if (itemInfo.second >= count) {
                    mCp.setBtnRemove(false);
                } else {
                    mCp.setBtnRemove(true);
                }
                this.RefreshFumoCost(-(int)cei.exp);
                this.RefreshFumoBar(-(int)cei.exp);
                this.RemoveFumoList(itemInfo, ShopType.Equip);
            }
        }
        else if (type == BagItem.SUIPIAN_TYPE)
        {
            CSuipianInfo csi = DataManager.GetSuipianInfo((UInt32)itemInfo.first);
            CEquipInfo cei = DataManager.GetEquipInfo(csi.changeId);
            UtilManager.Log("点击的是碎片：" + cei.name + UtilManager.SuipianName);
            Int32 count = GameCenter.instance_.playerMgr_.GetSuipianCount((UInt32)itemInfo.first);
            if (itemInfo.second < count)
            {
                itemInfo.second++;
                mCp.setItem(itemInfo, BagItem.SUIPIAN_TYPE);
                if (itemInfo.second >= count)
                {
                    mCp.setBtnRemove(false);
                }
                else
                {
                    mCp.setBtnRemove(true);
                }
                this.RefreshFumoCost(-(int)csi.exp);
                this.RefreshFumoBar(-(int)csi.exp);
                this.RemoveFumoList(itemInfo, ShopType.Suipian);
            }
        }
        else if (type == BagItem.ITEM_TYPE)
        {
            CItemInfo cii = DataManager.GetItemInfo((UInt32)itemInfo.first);
            UtilManager.Log("点击的是附魔材料：" + cii.name);
            Int32 count = GameCenter.instance_.playerMgr_.GetItemCount((UInt32)itemInfo.first);
            if (itemInfo.second < count)
            {
                itemInfo.second++;
                mCp.setItem(itemInfo, BagItem.ITEM_TYPE);
                if (itemInfo.second >= count)
                {
                    mCp.setBtnRemove(false);
                }
                else
                {
                    mCp.setBtnRemove(true);
                }
                this.RefreshFumoCost(-(int)cii.addValue);
                this.RefreshFumoBar(-(int)cii.addValue);
                this.RemoveFumoList(itemInfo, ShopType.Item);
            }
            
        }
    }
    /// <summary>
    /// Takes one unit from a clicked slot, as long as any remain, and adds its exp to the cost and
    /// the bar. Clicks are ignored in FUMO_EXPMAX. A removal moves the state to FUMO_ADDITEM, which
    /// allows adding again.
    /// </summary>
    private void AddFumoItem(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        if (fumo_curState == FUMO_EXPMAX) {
            return;
        }
        
        Fumo_HeroItem mCp = acceptor.GetComponent<Fumo_HeroItem>();
        Save2DBStr itemInfo = mCp.getItemInfo();
        Int32 type = mCp.getItemType();
        
        if (type == BagItem.EQUIP_TYPE)
        {
            CEquipInfo cei = DataManager.GetEquipInfo((UInt32)itemInfo.first);
            UtilManager.Log("点击的是装备：" + cei.name);
            if (itemInfo.second > 0)
            {
                itemInfo.second--;
                mCp.setItem(itemInfo, BagItem.EQUIP_TYPE);
                mCp.setBtnRemove(true);
                this.RefreshFumoCost((int)cei.exp);
                this.RefreshFumoBar((int)cei.exp);
                this.AddFumoList(itemInfo, ShopType.Equip);
            }
        }
        else if (type == BagItem.SUIPIAN_TYPE)
        {
            CSuipianInfo csi = DataManager.GetSuipianInfo((UInt32)itemInfo.first);
            CEquipInfo cei = DataManager.GetEquipInfo(csi.changeId);
            UtilManager.Log("点击的是碎片：" + cei.name + UtilManager.SuipianName);
            if (itemInfo.second > 0)
            {
                itemInfo.second--;
                mCp.setItem(itemInfo, BagItem.SUIPIAN_TYPE);
                mCp.setBtnRemove(true);
                this.RefreshFumoCost((int)csi.exp);
                this.RefreshFumoBar((int)csi.exp);
                this.AddFumoList(itemInfo, ShopType.Suipian);
            }
        }
        else if (type == BagItem.ITEM_TYPE)
        {
            CItemInfo cii = DataManager.GetItemInfo((UInt32)itemInfo.first);
            UtilManager.Log("点击的是附魔材料：" + cii.name);
            if (itemInfo.second > 0)
            {
                itemInfo.second--;
                mCp.setItem(itemInfo, BagItem.ITEM_TYPE);
                mCp.setBtnRemove(true);
                this.RefreshFumoCost((int)cii.addValue);
                this.RefreshFumoBar((int)cii.addValue);
                this.AddFumoList(itemInfo, ShopType.Item);
            }
        }
    }
    /// <summary>
    /// Recomputes both costs. The baoshi cost is half, truncated, of the full exp of every level
    /// from the current one up to the maximum minus one. It ignores exp already held inside the
    /// current level. Then exp is added to fumoTotalEXP, and the gold cost is that total times 184.
    /// ChangeFumoStep passes 0 to refresh the costs without changing the total.
    /// </summary>
    private void RefreshFumoCost(Int32 exp)
    {
        int fumolv = 0;
        foreach (string name in UtilManager.FumoLV_Name)
        {
            if (name == bar_curfumoname.text)
            {
                break;
            }
            fumolv++;
        }
        int maxFumolv = DataManager.GetFumoMaxLV(selectEquip.pingzhi);
        int exp4Max = 0;
        // Example: at level 3 with maximum 5, the exp entries for levels 3 and 4 are summed. If
        // they are 100 and 200, the baoshi cost is 150.
        for(int i=fumolv;i<maxFumolv;i++){
            CFumoInfo cfi = DataManager.GetFumoInfo(selectEquip.pingzhi, (UInt16)fumolv);
            exp4Max += (int)cfi.exp;
            fumolv++;
        }
        Int32 baoshiCost = (Int32)(exp4Max * 0.5f);
        fumo_cost_baoshi.text = baoshiCost.ToString();

        fumoTotalEXP += exp;
        // With no exp added, the gold label shows a text instead of a number, which EquipFumoSen
        // must not parse. Its FumoList check comes first.
        if (fumoTotalEXP == 0)
        {
            fumo_cost_gold.text = "未添加材料";
            return;
        }
        // Example: 25 total exp gives a gold cost of 4600.
        Int32 cost = fumoTotalEXP * 184;
        fumo_cost_gold.text = cost.ToString();
    }

    //MARK:刷新进度条
    private void RefreshFumoBar(Int32 addExp)
    {
        Boolean isUp = false;
        if (addExp > 0)
        {
            isUp = true;
        }
        else
        {
            addExp *= -1;
        }
        for (Int32 i = 0; i < addExp; i++)
        {
            Int32 curexp = Int32.Parse(this.bar_curfumoexp.text);
            Int32 needexp = Int32.Parse(this.bar_needfumoexp.text);
            if (isUp)
            {
                curexp++;
                if (curexp >= needexp)
                {
                    Int32 maxFumoLV = DataManager.GetFumoMaxLV(this.selectEquip.pingzhi);
                    Int32 lv = this.GetFumoLV() + 1;
                    // The last level below the maximum is not rolled over. The state switches to
                    // FUMO_EXPMAX and the shown exp stays clamped at the need, so the bar stays
                    // full.
                    if (lv >= maxFumoLV)
                    {
                        this.ChangeFumoStep(FUMO_EXPMAX);
                    }
                    else
                    {
                        CFumoInfo cfi = DataManager.GetFumoInfo(this.selectEquip.pingzhi, (UInt16)lv);
                        curexp -= needexp;
                        needexp = (Int32)cfi.exp;
                        this.bar_curfumoname.text = UtilManager.FumoLV_Name[lv];
                        this.bar_nextfumoname.text = UtilManager.FumoLV_Name[lv + 1];
                    }
                }
            }
            else
            {
                curexp--;
                // Any decrease leaves FUMO_EXPMAX and, through ChangeFumoStep, refreshes the
                // costs.
                this.ChangeFumoStep(FUMO_ADDITEM);
                if (curexp <= 0)
                {
                    Int32 lv = this.GetFumoLV() - 1;
                    // At level 0 the bar clamps to 0 and stops going down.
                    if (lv < 0)
                    {
                        lv = 0;
                        curexp = 0;
                    }
                    else
                    {
                        CFumoInfo cfi = DataManager.GetFumoInfo(this.selectEquip.pingzhi, (UInt16)lv);
                        needexp = (Int32)cfi.exp;
                        // curexp is 0 or below here, so stepping down starts at the lower level's
                        // full need plus that remainder.
                        curexp = needexp + curexp;
                        this.bar_curfumoname.text = UtilManager.FumoLV_Name[lv];
                        this.bar_nextfumoname.text = UtilManager.FumoLV_Name[lv + 1];
                    }
                    
                }
            }
            // Clamping the shown value keeps the next parse at or below the need.
            if (curexp > needexp)
            {
                this.bar_curfumoexp.text = needexp.ToString();
            }
            else
            {
                this.bar_curfumoexp.text = curexp.ToString();
            }
            
            this.bar_needfumoexp.text = needexp.ToString();
            this.bar_fumo.value = (curexp * 1.0f) / needexp;
        }
    }
    /// <summary>
    /// Sets the state and its prompt. The material states also recompute the costs, and the
    /// top-level state hides the bag widgets.
    /// </summary>
    private void ChangeFumoStep(int step)
    {
        this.fumo_curState = step;
        this.lab_speak.text = this.speak[this.fumo_curState];
        if (step == FUMO_NOITEM || step == FUMO_ADDITEM)
        {
            this.RefreshFumoCost(0);
        }
        if (step == FUMO_MAXFUMOLV)
        {
            this.CloseFumoItemBag();
        }
    }
    /// <summary>
    /// Null resets the panel to the empty hero-picking view. Otherwise it stores the hero, sets the
    /// prompt from its equipment count, clears the equipment selection, resets every slot icon and
    /// its click handler, then fills the occupied slots. If no equipped item has a quality above 0,
    /// FUMO_NOFUMO replaces the prompt set earlier.
    /// </summary>
    public void SetSelectHero(HeroInfo hero)
    {
        if (hero == null)
        {
            bg_herohead.gameObject.SetActive(true);
            gb_herohead.SetActive(false);
            equipList.SetActive(false);
            this.CloseFumoItemBag();
            this.CloseSelectEquipInfo();
            this.ChangeFumoStep(FUMO_SELECTHERO);
            return;
        }
        heroinfo = hero;
        if (hero.equips.Count == 0)
        {
            this.ChangeFumoStep(FUMO_NOEQUIP);
        }
        else
        {
            this.ChangeFumoStep(FUMO_SELECTEQUIP);
        }
        this.CloseFumoItemBag();

        bg_herohead.gameObject.SetActive(false);
        gb_herohead.SetActive(true);
        equipList.SetActive(true);
        Fumo_HeroItem mCp = gb_herohead.GetComponent<Fumo_HeroItem>();
        // A flag of 0 takes the branch of setSelectEquipInfo that only blanks the stat rows and
        // hides the bag.
        this.setSelectEquipInfo(null, 0,null);

        this.selectHero = hero;
        CHeroInfo chi = DataManager.GetHeroInfo(selectHero.heroId);
        
        this.heroname.text = chi.name;
        mCp.setHeroItem(hero);
        Boolean noFumoItem = true;
        for (int i = 0; i < this.equipIconList.Length; i++)
        {
            this.equipIconList[i].enabled = false;
            this.equipColorList[i].spriteName = UtilManager.color_EquipName+"null";
            
            // Removing old handlers stops empty slots from keeping the previous hero's click
            // callbacks.
            CtrlEventManager.RemoveCallBack(UtilManager.GetFullName(equipIconList[i].transform), CtrlEventId.ON_CLICK);
        }

        // Only the level markers of slots at the hero's current jie are hidden; there are
        // chi.jie[hero.jie].Count of them.
        for (int i = 0; i < chi.jie[hero.jie].Count; i++)
        {
            this.equipFumoLVList[i].SetActive(false);
        }

        for (int i = 0; i < hero.equips.Count; i++)
        {
            for (int j = 0; j < chi.jie[hero.jie].Count; j++)
            {
                if (j == hero.equips[i].fourth)
                {
                    CEquipInfo cei = DataManager.GetEquipInfo((UInt32)hero.equips[i].first);
                    if (cei.pingzhi > 0)
                    {
                        noFumoItem = false;
                    }
                    this.equipIconList[j].enabled = true;
                    this.equipIconList[j].mainTexture = ResourceManager.GetItemTexture(cei.iconId.ToString());
                    this.equipColorList[j].spriteName = UtilManager.color_EquipName + cei.pingzhi;

                    // Items of quality 1 are registered as a FirstHelpManager target.
                    if (cei.pingzhi == 1)
                        FirstHelpManager.SetDynamicTarget(equipIconList[j].gameObject);
                        

                    this.equipFumoLVList[j].SetActive(true);
                    Transform tf = this.equipFumoLVList[j].transform;
                    Int32 fumolv = (Int32)hero.equips[i].second;
                    Int32 count = 0;
                    // The first fumolv children of the marker are shown. For example, level 2 with
                    // five children shows two and hides three.
                    foreach (Transform item in tf)
                    {
                        if (fumolv > count)
                        {
                            item.gameObject.SetActive(true);
                        }
                        else
                        {
                            item.gameObject.SetActive(false);
                        }
                        count++;
                    }
                    // The flag carries the equipment id. setSelectEquipInfo works out the slot
                    // from the icon's name.
                    CtrlEventManager.AddClickListen(
                    UtilManager.GetFullName(equipIconList[j].transform),
                    new StaticCallBack(this.setSelectEquipInfo),
                    (Int32)cei.id);
                }
            }
        }

        if (noFumoItem)
        {
            this.ChangeFumoStep(FUMO_NOFUMO);
        }
        
    }

    /// <summary>
    /// OpenFumoItemBag below mirrors this, toggling the same seven widgets.
    /// </summary>
    private void CloseFumoItemBag()
    {
        
        this.bar_fumo.gameObject.SetActive(false);
        this.btn_openBag.gameObject.SetActive(false);
        this.ItemList.gameObject.SetActive(false);
        this.fumo_cost_gold.gameObject.SetActive(false);
        this.fumo_cost_baoshi.gameObject.SetActive(false);
        this.btn_fumo.gameObject.SetActive(false);
        this.btn_onefumo.gameObject.SetActive(false);
    }
    private void OpenFumoItemBag()
    {
        this.bar_fumo.gameObject.SetActive(true);
        this.btn_openBag.gameObject.SetActive(true);
        this.ItemList.gameObject.SetActive(true);
        this.fumo_cost_gold.gameObject.SetActive(true);
        this.fumo_cost_baoshi.gameObject.SetActive(true);
        this.btn_fumo.gameObject.SetActive(true);
        this.btn_onefumo.gameObject.SetActive(true);
    }

    /// <summary>
    /// Blanks the name, the level and the three labels of every stat row. Rows are kept, and each
    /// needs at least three UILabels.
    /// </summary>
    private void CloseSelectEquipInfo()
    {
        equipName.text = string.Empty;
        fumoLV.text = string.Empty;
        for (int i = 0; i < this.EquipStatusList.Count; i++)
        {
            GameObject go = EquipStatusList[i];
            UILabel[] labs = go.GetComponentsInChildren<UILabel>();
            labs[0].text = string.Empty;
            labs[1].text = string.Empty;
            labs[2].text = string.Empty;
        }
    }
    
    /// <summary>
    /// Selects a clicked item. Quality 0 is rejected with FUMO_EQUIPWHITE. Otherwise it shows the
    /// bag widgets with the bag still closed, fills the bar from the hero's entry for this id and
    /// slot, and rebuilds the stat rows with the bonus for the current level.
    /// </summary>
    private void setSelectEquipInfo(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        if (flag == 0)    //Mark:flag =  0 由SetSelectHero调用的  要关闭所有框
        {
            this.CloseSelectEquipInfo();
            this.CloseFumoItemBag();
            return;
        }
        CEquipInfo cei = DataManager.GetEquipInfo((UInt32)flag);
        if (cei.pingzhi == 0) {
            this.ChangeFumoStep(FUMO_EQUIPWHITE);
            this.CloseSelectEquipInfo();
            this.CloseFumoItemBag();
            return;
        }

        this.selectEquip = cei;
        this.OpenFumoItemBag();
        this.setFumoItemBagOpen(false);
        equipName.text = cei.name;
        // Only a click carries a name. A null acceptor keeps the previous equippos.
        if (acceptor != null) {
            string fullName = acceptor.GetFullName();
            string str = fullName.Substring(fullName.Length - 1, 1);
            // Only one trailing digit is read. For example, a name ending in "3" gives slot 2.
            equippos = int.Parse(str) - 1;
        }

        Boolean found = false;
        for (int i = 0; i < heroinfo.equips.Count; i++)
        {
            for (int j=0;j<this.equipIconList.Length;j++)
            {
                // The inner loop only matters when j equals equippos, so each equips entry is
                // tested once.
                if ((Int32)heroinfo.equips[i].first == (Int32)flag && j == this.equippos)
                {
                    Int32 curfumolv = (Int32)heroinfo.equips[i].second;
                    Int32 curfumoexp = (Int32)heroinfo.equips[i].third;
                    UtilManager.Log("刷新当前装备" + cei.name + "的经验值：" + curfumoexp);
                    fumoLV.text = UtilManager.FumoLV_Name[curfumolv];
                    CFumoInfo cfi = DataManager.GetFumoInfo(cei.pingzhi, (UInt16)curfumolv);
                    Int32 maxFumoLV = DataManager.GetFumoMaxLV(cei.pingzhi);
                    // At the top level the exp labels are emptied and the bar is forced full.
                    // FUMO_MAXFUMOLV then hides the bag widgets again.
                    if (curfumolv == maxFumoLV)//已经最大等级
                    {
                        
                        bar_curfumoname.text = UtilManager.FumoLV_Name[curfumolv];
                        bar_nextfumoname.text = String.Empty;
                        bar_curfumoexp.text = string.Empty;
                        bar_needfumoexp.text = string.Empty;
                        bar_midfumo.text = "已附魔至顶级";
                        this.bar_fumo.value = 1.0f;
                        this.ChangeFumoStep(FUMO_MAXFUMOLV);
                    }
                    else
                    {
                        bar_curfumoname.text = UtilManager.FumoLV_Name[curfumolv];
                        bar_nextfumoname.text = UtilManager.FumoLV_Name[curfumolv + 1];
                        bar_curfumoexp.text = curfumoexp.ToString();
                        bar_needfumoexp.text = cfi.exp.ToString();
                        bar_fumo.value = curfumoexp / (float)cfi.exp; 
                        bar_midfumo.text = "/";
                        this.ChangeFumoStep(FUMO_ADDITEM);
                    }
                    found = true;
                    break;
                }
            }
            if (found)
            {
                break;
            }
        }
        
        string path = GamePath.S_PATH_UI + this.PREFAB_FUMOTEXT;
        Int32 counter = 0;

        // Stat names are indexed by stat type minus one.
        string[] nameList = UtilManager.stateName;
        for (int i = 0; i < this.EquipStatusList.Count; i++)
        {
            GameObject go = EquipStatusList[i];
            UILabel[] labs = go.GetComponentsInChildren<UILabel>();
            labs[0].text = string.Empty;
            labs[1].text = string.Empty;
            labs[2].text = string.Empty;
        }

        for (int i = 0; i < cei.addInfos.Count; i++)
        {
            
            // The level comes from the bar label set just above, so the bonus column matches the
            // shown level.
            string[] equipFumoList = FumoPanel.GetEquipFumo(cei, (UInt16)this.GetFumoLV());
            if (i >= EquipStatusList.Count)
            {
                // A new row is parented to the panel and named with a single space.
                GameObject go = ResourceManager.CreatePrefabToParent(path, this.transform,
                this.EquipStrPosX, this.EquipStrPosY + counter * this.EquipLengthY, " ");

                UILabel[] labs = go.GetComponentsInChildren<UILabel>();
                Int32 color_n = (Int32)cei.addInfos[i].first - 1;
                labs[0].text = nameList[color_n];
                labs[1].text = cei.addInfos[i].second.ToString();
                // The value label is placed by the name length. For example, a 4-character name
                // gives x = 3 * 20 + 10 = 70, and a value "150" then puts the bonus at 70 + 2 * 20
                // + 10 = 120.
                labs[1].transform.localPosition = new Vector3((nameList[color_n].Length - 1) * 20 + 10, labs[1].transform.localPosition.y, 0);

                if (equipFumoList[i] != String.Empty)
                {
                    labs[2].text = "+" + equipFumoList[i];
                }
                else {
                    labs[2].text = String.Empty;
                    }

                
                labs[2].transform.localPosition = new Vector3(labs[1].transform.localPosition.x + (labs[1].text.Length - 1) * 20 + 10, labs[2].transform.localPosition.y, 0);
                EquipStatusList.Add(go);
            }
            else
            {
                GameObject go = EquipStatusList[i];
                UILabel[] labs = go.GetComponentsInChildren<UILabel>();
                Int32 color_n = (Int32)cei.addInfos[i].first - 1;
                labs[0].text = nameList[color_n];
                labs[1].text = cei.addInfos[i].second.ToString();
                labs[1].transform.localPosition = new Vector3((nameList[color_n].Length - 1) * 20 + 10, labs[1].transform.localPosition.y, 0);

                if (equipFumoList[i] != String.Empty)
                {
                    labs[2].text = "+" + equipFumoList[i];
                }
                else
                {
                    labs[2].text = String.Empty;
                }
                labs[2].transform.localPosition = new Vector3(labs[1].transform.localPosition.x + (labs[1].text.Length - 1) * 20 + 10, labs[2].transform.localPosition.y, 0);

            }
            counter++;
        }
        
    }

    //Mark:根据给出的装备和附魔等级 给出实际的属性值  返回String[] 如果是空字符串说明没有附魔加成
    public static string[] GetEquipFumo(CEquipInfo cei, UInt16 fumolv)
    {
        String[] ret = new String[cei.addInfos.Count];
        for (int i = 0; i < ret.Length; i++)
        {
            ret[i] = string.Empty;
        }
        if (fumolv == 0)
        {
            return ret;
        }
        UtilManager.Log("装备品质：" + cei.pingzhi + "附魔等级：" + fumolv);
        CFumoInfo cfi = DataManager.GetFumoInfo(cei.pingzhi,fumolv);
        if (cfi.datas == null)
        {

            return ret;
        }
        for (int i = 0; i < cei.addInfos.Count; i++)
        {
            Single type = cei.addInfos[i].first;
            for (int j = 0; j < cfi.datas.Count; j++)
            {
                // The stat type is stored as a Single and compared as a byte. Matching is by
                // position j, so cfi.datas must follow the order of StatusType.
                if ((Byte)type == UtilManager.StatusType[j])
                {
                    Single value = cei.addInfos[i].second * cfi.datas[j].second;
                    Int32 retValue = 0;
                    if (value - (Int32)value > 0)
                    {
                        retValue = (Int32)value+1;
                    }
                    else
                    {
                        retValue = (Int32)value;
                    }
                    if (retValue != 0)
                    {
                        ret[i] = (retValue).ToString();
                    }
                    break;
                }
            }
            
        }

        return ret;
    }
        

    /// <summary>
    /// Returns the index of the current bar name in FumoLV_Name. If the text is not found, for
    /// example when it is empty, the result is the array's length.
    /// </summary>
    private int GetFumoLV()
    {
        int ret = 0;
        foreach (string name in UtilManager.FumoLV_Name)
        {
            if (name == bar_curfumoname.text)
            {
                break;
            }
            ret++;
        }
        return ret;
    }

    /// <summary>
    /// Destroys this panel object and shows MainPanel again.
    /// </summary>
    private void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        GameObject.Destroy(this.gameObject);
        MainPanel.instance_.gameObject.SetActive(true);
    }
}
