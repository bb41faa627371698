/*
 * Fills the purchase tips dialog for a CShopItem. SetBuyTips(CShopItem) looks up the target by
 * ShopType and counts how many the bag holds. It passes name, icon, text, bundle size, price and
 * currency to one of three fillers, then sets the frame and the fragment badge. The item and hero
 * fillers differ only in how the icon texture is loaded. The equipment filler instead builds one
 * HeroDetail_Text row per attribute under EquipList and resizes the background to fit; those rows
 * stay until ClearShuxingList destroys them.
 */
using UnityEngine;

public class ShopBuyTips : MonoBehaviour {
    /// <summary>
    /// Row layout: the first attribute row sits at (-130, 90) and each next row is 20 units lower.
    /// </summary>
    int strPosX = -130;
    int strPosY=90;
    int lengthY = -20;
    public UILabel lab_name;
    public UILabel lab_count;
    public UITexture tex_icon;
    public UILabel lab_content;
    public UILabel lab_tip;
    public UILabel lab_buycount;
    public UILabel lab_buycost;
    public UISprite spi_costtype;
    public UISprite item_color;
    public UISprite item_sp;
    public UISprite bg_content;
    public  GameObject EquipList;
    private string PREFAB_HEROTEXT = "HeroDetail_Text";
	// Use this for initialization
	void Start () {
	
	}

    public void SetBuyTips(CShopItem item)
    {
        // Only Item, Equip and Suipian types are handled; any other type leaves the dialog as it
        // was.
        ShopType type = (ShopType)item.type;
        int count = 0;
        switch (type)
        {
            case ShopType.Item:
                CItemInfo item1 = DataManager.GetItemInfo(item.targetId);
                count = GameCenter.instance_.playerMgr_.GetBagItemCount(item.targetId, ShopType.Item);
                SetBuyTips(item1.name, count, item1.iconId.ToString(), item1.desc, (int)item.count, (int)item.value, item.valueType);
                item_color.spriteName = UtilManager.color_EquipName + item1.pingzhi;
                item_sp.gameObject.SetActive(false);
                break;
            case ShopType.Equip:
                CEquipInfo item2 = DataManager.GetEquipInfo(item.targetId);
                count = GameCenter.instance_.playerMgr_.GetBagItemCount(item.targetId, ShopType.Equip);
                // Equipment passes its whole CEquipInfo so the filler can list its addInfos.
                SetBuyTips_Equip(item2.name, count, item2.iconId.ToString(), item2, (int)item.count, (int)item.value, item.valueType);
                item_color.spriteName = UtilManager.color_EquipName + item2.pingzhi;
                item_sp.gameObject.SetActive(false);
                break;
            case ShopType.Suipian:
                CSuipianInfo item3 = DataManager.GetSuipianInfo(item.targetId);
                SuipianType suiptype = (SuipianType)item3.type;
                count = GameCenter.instance_.playerMgr_.GetBagItemCount(item.targetId, ShopType.Suipian);
                switch (suiptype)
                {
                    case SuipianType.Juanzhou:
                    case SuipianType.Equip:
                        CEquipInfo item4 = DataManager.GetEquipInfo(item3.changeId);
                        SetBuyTips(item4.name + UtilManager.SuipianName, count, item4.iconId.ToString(), item3.content, (int)item.count, (int)item.value, item.valueType);
                        item_color.spriteName = UtilManager.color_SuipianName + item4.pingzhi;
                        break;
                    case SuipianType.Hero:
                        CHeroInfo item5 = DataManager.GetHeroInfo(item3.changeId);
                        // Hero fragments pass the hero id as the icon, which SetBuyTips_Hero loads
                        // as a hero head texture.
                        SetBuyTips_Hero(UtilManager.SuipianHeroName + item5.name, count, item5.id.ToString(), item5.desc, (int)item.count, (int)item.value, item.valueType);
                        item_color.spriteName = UtilManager.color_SuipianName + "2";
                        break;
                }
                // The badge is shown for every fragment, including a type matched by neither case.
                item_sp.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// 设置可购买物品Tips 道具版
    /// </summary>
    public void SetBuyTips(string name, int count, string icon, string content, int buycount, int cost, byte costtype)
    {
        lab_name.text = name;
        lab_count.text = count.ToString();
        tex_icon.mainTexture = ResourceManager.GetItemTexture(icon);
        lab_content.text = content;
        lab_buycount.text = buycount.ToString();
        lab_buycost.text = cost.ToString();
        // costtype picks the currency sprite; values other than 1, 2 and 8 keep the previous
        // sprite, and the other two fillers follow the same rule.
        if(costtype==1)
            spi_costtype.spriteName = "23";
        else if (costtype==2)
            spi_costtype.spriteName = "68";
        else if (costtype==8)
            spi_costtype.spriteName = "24";
    }

    /// <summary>
    /// 设置可购买物品Tips 英雄版
    /// </summary>
    public void SetBuyTips_Hero(string name, int count, string icon, string content, int buycount, int cost, byte costtype)
    {
        lab_name.text = name;
        lab_count.text = count.ToString();
        tex_icon.mainTexture = ResourceManager.GetHeroHeadTexture(icon, false);
        lab_content.text = content;
        lab_buycount.text = buycount.ToString();
        lab_buycost.text = cost.ToString();
        if (costtype == 1)
            spi_costtype.spriteName = "23";
        else if (costtype == 2)
            spi_costtype.spriteName = "68";
        else if (costtype == 8)
            spi_costtype.spriteName = "24";
    }

    /// <summary>
    /// 设置可购买物品Tips 装备版
    /// </summary>
    public void SetBuyTips_Equip(string name, int count, string icon, CEquipInfo cei, int buycount, int cost, byte costtype)
    {
        lab_name.text = name;
        lab_count.text = count.ToString();
        tex_icon.mainTexture = ResourceManager.GetItemTexture(icon);

        // useLevel 500 shows the plain desc in lab_content and builds no attribute rows.
        if (cei.useLevel == 500)
        {
            lab_content.text = cei.desc;
        }
        else
        {
            string PrefabName = GamePath.S_PATH_UI + PREFAB_HEROTEXT;
            int heigth = 0;
            string[] PrName = UtilManager.stateName;
            for (int i = 0; i < cei.addInfos.Count; i++)
            {
                // Row i sits at y = 90 - 20*i and is named "shuxing" + i, the name
                // ClearShuxingList looks up.
                GameObject shuxing = ResourceManager.CreatePrefabToParent(PrefabName, EquipList.transform, strPosX, strPosY + heigth * lengthY, "shuxing" + i);
                UILabel perty_l = shuxing.GetComponent<UILabel>();
                UILabel perty_lCount = shuxing.transform.FindChild("lab").GetComponent<UILabel>();
                UILabel perty_add = shuxing.transform.FindChild("lab+").GetComponent<UILabel>();
                // addInfos first is a 1-based index into UtilManager.stateName, so a first of 1
                // picks stateName[0].
                int sn = (int)cei.addInfos[i].first - 1;
                perty_l.text =  PrName[sn];
                perty_lCount.text = cei.addInfos[i].second.ToString();
                // The value label moves right with the name's length, 20 units per character after
                // the first plus 10, e.g. a 4-character name puts it at x = 70.
                perty_lCount.transform.localPosition = new Vector3((PrName[sn].Length - 1) * 20 + 10, perty_lCount.transform.localPosition.y, 0);
                perty_add.text = "";
                lab_content.text = "";
                heigth++;
            }
            // The background is 120 high for up to five rows and grows 20 per extra row, with the
            // tip label moved down by the same amount. For example, 7 rows give height 160 and a
            // tip at y = -65.
            if (cei.addInfos.Count > 5)
            {
                bg_content.SetDimensions(300, 120 + (cei.addInfos.Count - 5) * 20);
                lab_tip.transform.localPosition = new Vector3(-145, -25 -(cei.addInfos.Count-5)*20);
            }
            else
            {
                bg_content.SetDimensions(300, 120);
                lab_tip.transform.localPosition = new Vector3(-145, -25);
            }
            lab_tip.text = cei.desc;
        }
        lab_buycount.text = buycount.ToString();
        lab_buycost.text = cost.ToString();
        if (costtype == 1)
            spi_costtype.spriteName = "23";
        else if (costtype == 2)
            spi_costtype.spriteName = "68";
        else if (costtype == 8)
            spi_costtype.spriteName = "24";
    }

    /// <summary>
    /// 清除Tips中的属性
    /// </summary>
    public void ClearShuxingList()
    {
        // Rows are found by name from "shuxing0" upward, once per child of EquipList. Unity defers
        // Destroy to the end of the frame, so childCount stays the same while this loop runs.
        for (int i = 0; i < EquipList.transform.childCount; i++)
        {
            Destroy(EquipList.transform.FindChild("shuxing" + i.ToString()).gameObject);
        }
        lab_tip.text = "";
    }
	// Update is called once per frame
	void Update () {
	
	}
}
