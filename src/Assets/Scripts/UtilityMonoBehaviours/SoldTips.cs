/*
 * Sell confirmation dialog. setSoldTips lays out one SoldItem prefab per (item id, count) pair in
 * two columns, sums the sell gold and grows the panels for extra rows. The OK button sends
 * SELL_ITEM with the list to the server. SoldItemRet removes the items, credits the gold shown in
 * lab_gold and closes. soldlist is the caller's own List reference, so Quit's Clear also empties
 * the caller's list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoldTips : MonoBehaviour {
    public UILabel lab_gold;
    public UISprite btn_ok;
    public UISprite btn_quit;
    public UISprite bg;
    public GameObject title_gold;
    public UISprite wupin_bg;
    private string PREFAB_SOLDITEM = "SoldItem";
    int itemX = -170;
    int itemY = 30;
    int lengthX = 200;
    int lengthY = -60;
    int row = 2;
    List<Save2DBStr> soldlist;
    public static SoldTips instance_ = null;
	void Start () {
        instance_ = this;
        // Start shifts the dialog 45 units up from its placed position.
        this.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + 45);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_ok.transform), SoldItemSen);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit.transform), Quit);
	}

    public void setSoldTips(List<Save2DBStr> solditems)
    {
        soldlist = solditems;
        int gold = 0;
        string PrefabName = GamePath.S_PATH_UI + PREFAB_SOLDITEM;
        int index = 0;
        foreach (Save2DBStr item in soldlist)
        {
            CItemInfo citem = DataManager.GetItemInfo((uint)item.first);
            // Entry i goes to column i % 2 and row i / 2, at x = -170 + 200*col and y = 30 -
            // 60*row, e.g. index 3 lands at (30, -30).
            GameObject solditem = ResourceManager.CreatePrefabToParent(PrefabName, transform, itemX + index % row * lengthX, itemY + index / row * lengthY, PREFAB_SOLDITEM + index);
            UILabel itemname = solditem.GetComponentInChildren<UILabel>();
            itemname.text = citem.name + "X" + item.second;
            UITexture itemicon = solditem.GetComponentInChildren<UITexture>();
            itemicon.mainTexture = ResourceManager.GetItemTexture(citem.iconId.ToString());
            // Each entry adds sellValue times its count, truncated to int per entry.
            gold += (int)((float)citem.sellValue*item.second);
            ++index;
        }
        lab_gold.text = gold.ToString();
        // count is the number of items over 2, minus 2, plus 1 if that has a fraction. When
        // positive, it doubles the bg width and lowers title and button by count rows. For
        // example, 6 items give 1, which adds 60 to the height and moves both down 60.
        float count = (float)index / (float)row;
        count -= 2;
        if (count > 0)
        {
            if (count > (int)count)
            {
                count += 1;
            }
            bg.SetDimensions((int)bg.drawingDimensions.z * 2, (int)(Mathf.Abs(bg.drawingDimensions.y) + count * Mathf.Abs(lengthY)));
            title_gold.transform.localPosition = new Vector3(title_gold.transform.localPosition.x, title_gold.transform.localPosition.y + count * lengthY, title_gold.transform.localPosition.z);
            btn_ok.transform.localPosition = new Vector3(btn_ok.transform.localPosition.x, btn_ok.transform.localPosition.y + count * lengthY, btn_ok.transform.localPosition.z);
        }

        // A second resize adds 60 units per full pair after the first item, (n - 1) / 2 in integer
        // math, to both backgrounds and moves title and button down by the same, e.g. 5 items add
        // 120.
        wupin_bg.SetDimensions(wupin_bg.width, wupin_bg.height + ((solditems.Count -1)/ 2) * 60);
        bg.SetDimensions(bg.width, bg.height + ((solditems.Count - 1) / 2) * 60);
        title_gold.transform.localPosition = new Vector3( title_gold.transform.localPosition.x, title_gold.transform.localPosition.y - ((solditems.Count - 1) / 2) * 60);
        btn_ok.transform.localPosition = new Vector3(btn_ok.transform.localPosition.x, btn_ok.transform.localPosition.y - ((solditems.Count - 1) / 2) * 60);
    }
    public void SoldItemSen(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        BinaryStream outData = new BinaryStream((ushort)MSGTYPE_C2LOGIC.SELL_ITEM);
        UtilManager.Log("出售数量：" + soldlist.Count);
        // Packet layout: a ushort entry count, then each entry's item id and count as uints, in
        // list order.
        outData.WriteUShort((ushort)soldlist.Count);
        foreach (Save2DBStr it in soldlist)
        {
            outData.WriteUint((uint)it.first);
            outData.WriteUint((uint)it.second);
            UtilManager.Log("出售物品ID：" + it.first + "出售数量：" + it.second);
        }
        GameCenter.instance_.network_.StreamToServer(outData);
    }

    public void SoldItemRet()
    {
        foreach (Save2DBStr it in soldlist)
        {
            // Each sold entry is removed from the bag, then the gold total is parsed back from
            // lab_gold and credited.
            GameCenter.instance_.playerMgr_.RemoveItemList((uint)it.first, (int)it.second);
        }
        UtilManager.RefreshGold(int.Parse(lab_gold.text));
        UtilManager.IsNullTips(null, "出售成功");
        Quit(null, 0, null);
    }
    private void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // The list is cleared before the dialog is destroyed.
        soldlist.Clear();
        Object.Destroy(gameObject);
    }
}
