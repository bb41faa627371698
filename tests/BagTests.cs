/*
 * Exercises the bag and combine screens by clicking through the player, then checks the client's
 * PlayerInfo and, after a second login, what the server kept. Click waits for a path, clicks it,
 * runs 0.35 seconds of frames and can then wait for a second object. Count sums the amounts held
 * for one id over all bag entries, so split stacks add up. Refused sends a hand-built request
 * straight to the network for cases the panels would not send, and waits for the client's exact
 * failure tip.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// 背包：列表、详情、使用经验药水、出售道具 / 装备 / 碎片、碎片合成装备（第 2 项）
public class BagTests
{
    const string Drag = "UI Root/Camera/MainPanel/MainDragPanel(Clone)/", Bag = "UI Root/Camera/BagPanel(Clone)/",
        Comb = "UI Root/Camera/BagCombinePanel(Clone)/";

    static PlayerInfo Me { get { return UtilManager.GetPlayerInfo(); } }
    static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }
    /// <summary>
    /// Sums second over every entry whose first equals id, e.g. entries (4, 2) and (4, 3) give 5;
    /// no matching entry gives 0.
    /// </summary>
    static int Count(System.Collections.Generic.List<Save2DBStr> bag, uint id) { return (int)bag.Where(x => x.first == id).Sum(x => x.second); }

    public static void Click(string path, string waitFor = null)
    {
        Assert.True(Scene.WaitFor(() => GameObject.Find(path) != null), path);
        Player.Run("click " + path);
        Scene.Frames(0.35f);                                // 按钮 0.3 秒内不重复响应
        if (waitFor != null) Assert.True(Scene.WaitFor(() => GameObject.Find(waitFor) != null), waitFor);
    }

    // 直接发一个请求（面板的写法），等客户端显示失败提示
    public static void Refused(BinaryStream req, string tip)
    {
        // Clears the tip, so the same tip from an earlier request cannot pass the wait.
        if (TipsPanel.instance != null) TipsPanel.instance.lab_tips.text = "";
        GameCenter.instance_.network_.StreamToServer(req);
        Assert.True(Scene.WaitFor(() => TipsPanel.instance != null && TipsPanel.instance.lab_tips.text == tip), tip);
    }

    [Fact]
    public void BagListsTheGoodsAndAnExpPotionLevelsAHero()
    {
        Scene.Login("bag_use");
        Click(Drag + "btn_bag", Bag + "ItemList/BagItem0");
        // One row per item, equipment and fragment entry, so the row count equals the three list
        // lengths added together.
        Assert.Equal(Me.items.Count + Me.equips.Count + Me.suipians.Count, GameObject.Find(Bag + "ItemList").transform.childCount);
        Click(Bag + "ItemList/BagItem1", Bag + "DetailPanel/lab_name");
        Assert.Equal("中经验药水", Text(Bag + "DetailPanel/lab_name"));
        Assert.Equal("10", Text(Bag + "DetailPanel/lab_curcount"));
        Click(Bag + "btn_detailother", Bag + "SelectHeroPanel/HeroList/HeroItem_Exp0");
        Click(Bag + "SelectHeroPanel/HeroList/HeroItem_Exp0");
        Assert.True(Scene.WaitFor(() => Text(Bag + "DetailPanel/lab_curcount") == "9"));
        Assert.Equal("3", Text(Bag + "SelectHeroPanel/HeroList/HeroItem_Exp0/hero_lv"));   // 500 经验：1 -> 3 级
        Assert.True(Scene.WaitFor(() => EveryTaskMgr.GetInstance().GetData()[7].second == 1), "daily task 8 pushed");

        // A second login reads the server's record: level 3 with 240 exp left over and 9 potions
        // of id 2 show that the use was kept.
        Scene.Login("bag_use");
        HeroInfo h = UtilManager.GetHeroManager().GetHeroInfo(1);
        Assert.Equal(3, h.level);
        Assert.Equal(240u, h.exp);
        Assert.Equal(9, Count(Me.items, 2));
    }

    [Fact]
    public void SellingAFragmentAnEquipmentAndAnItemPaysTheirPrices()
    {
        Scene.Login("bag_sell");
        uint gold = Me.gold;
        Click(Drag + "btn_bag", Bag + "ItemList/BagItem12");
        Click(Bag + "ItemList/BagItem12");                  // 勇者头盔碎片 ×5：卖 2
        Click(Bag + "btn_sell", Bag + "SellPanel/btn_sell");
        // The amount starts at one, as the potion sale at the end shows without btn_add, so one
        // btn_add makes two.
        Click(Bag + "SellPanel/btn_add");
        Click(Bag + "SellPanel/btn_sell");
        Assert.True(Scene.WaitFor(() => Count(Me.suipians, 4) == 3 && GameObject.Find(Bag + "SellPanel") == null));   // 出售框关上
        Click(Bag + "ItemList/BagItem3");                   // 铁剑 ×3：全卖
        Click(Bag + "btn_sell", Bag + "SellPanel/btn_sell");
        Click(Bag + "SellPanel/btn_max");
        Click(Bag + "SellPanel/btn_sell");
        Assert.True(Scene.WaitFor(() => Count(Me.equips, 1) == 0 && GameObject.Find(Bag + "SellPanel") == null));
        Click(Bag + "ItemList/BagItem0");                   // 小经验药水：卖 1
        Click(Bag + "btn_sell", Bag + "SellPanel/btn_sell");
        Click(Bag + "SellPanel/btn_sell");
        Assert.True(Scene.WaitFor(() => Count(Me.items, 1) == 9));
        // Expected gain: 2 of fragment 4, 3 of equipment 1 and 1 of item 1, each at its sellValue
        // from the data tables.
        uint sold = 2 * DataManager.GetSuipianInfo(4).sellValue + 3 * DataManager.GetEquipInfo(1).sellValue + DataManager.GetItemInfo(1).sellValue;
        Assert.Equal(gold + sold, Me.gold);

        // After a second login the server's gold and counts must match what the client showed.
        Scene.Login("bag_sell");
        Assert.Equal(gold + sold, Me.gold);
        Assert.Equal(new[] { 3, 0, 9 }, new[] { Count(Me.suipians, 4), Count(Me.equips, 1), Count(Me.items, 1) });
    }

    [Fact]
    public void FragmentsCombineIntoEquipment()
    {
        Scene.Login("bag_comb");
        // cost comes from the data tables (hechengValue of equipment 9), and exactly that much
        // gold must be taken.
        uint gold = Me.gold, cost = DataManager.GetEquipInfo(9).hechengValue;
        Click(Drag + "btn_combine", Comb + "ItemList/CombineItem0");
        Click(Comb + "ItemList/CombineItem0");
        Assert.Equal("合成需要碎片：5/5", Text(Comb + "item_detail"));
        Click(Comb + "btn_combine", Comb + "CombinePanel/btn_combine");
        Assert.Equal("勇者头盔", Text(Comb + "CombinePanel/combine_name"));
        Click(Comb + "CombinePanel/btn_combine");
        Assert.True(Scene.WaitFor(() => Count(Me.equips, 9) == 1));
        Assert.Equal(gold - cost, Me.gold);
        // The fragments are used up, so no combine row remains.
        Assert.Null(GameObject.Find(Comb + "ItemList/CombineItem0"));

        Scene.Login("bag_comb");
        Assert.Equal(new[] { 1, 0 }, new[] { Count(Me.equips, 9), Count(Me.suipians, 4) });
        Assert.Equal(gold - cost, Me.gold);
    }

    [Fact]
    public void TheServerRefusesSalesAndCombinesTheAccountCannotMake()
    {
        Scene.Login("bag_err");
        Account a = Scene.Server.Accounts["bag_err"];
        // 100 gold, set under the server lock, is too little for the combines below.
        lock (Scene.Server.Sync) a.Gold = 100;
        BinaryStream r = new BinaryStream((ushort)MSGTYPE_C2LOGIC.SELL_ITEM);
        // The request holds a count of 2, then id and amount pairs: item 1 × 1 and item 5 × 1.
        r.WriteUShort(2); r.WriteUint(1); r.WriteUint(1); r.WriteUint(5); r.WriteUint(1);   // 附魔石没有：整单不卖
        Refused(r, "出售物品失败，请稍后再试");
        r = new BinaryStream((ushort)MSGTYPE_C2LOGIC.SELL_EQUIP);
        r.WriteUint(1); r.WriteUint(4);                     // 只有 3 把铁剑
        Refused(r, "出售装备失败，请稍后再试");
        r = new BinaryStream((ushort)MSGTYPE_C2LOGIC.SELL_SUIPIAN);
        r.WriteUint(4); r.WriteUint(6);
        Refused(r, "出售碎片失败，请稍后再试");
        r = new BinaryStream((ushort)MSGTYPE_C2LOGIC.HECHENG_SUIPIAN);
        r.WriteUint(4);                                     // 碎片够，金币 100 < 300
        Refused(r, "合成碎片失败");
        r = new BinaryStream((ushort)MSGTYPE_C2LOGIC.HECHENG_SUIPIAN);
        r.WriteUint(1);                                     // 大锡尔已有，灵魂石不能再召唤
        Refused(r, "合成碎片失败");
        r = new BinaryStream((ushort)MSGTYPE_C2LOGIC.HECHENG_EQUIP);
        r.WriteUint(1);                                     // 铁剑不是合成出来的
        Refused(r, "合成装备失败，请稍后再试");
        r = new BinaryStream((ushort)MSGTYPE_C2LOGIC.HECHENG_EQUIP);
        r.WriteUint(7);                                     // 材料够，金币不够
        Refused(r, "合成装备失败，请稍后再试");
        // Nothing changed on the server: 100 gold, 10 of item 1, 3 of equipment 1, 5 of fragment
        // 4, 20 of fragment 1 and no equipment 7.
        Assert.Equal(new uint[] { 100, 10, 3, 5, 20, 0 },
            new[] { a.Gold, a.Count(a.Items, 1), a.Count(a.Equips, 1), a.Count(a.Suipians, 4), a.Count(a.Suipians, 1), a.Count(a.Equips, 7) });
    }
}
