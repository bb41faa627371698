/*
 * One shop grid cell. SetShopItem records id and slot and shows price, currency, count and the
 * target's name, icon and frame from DataManager. It then shows the cell as available or bought
 * according to ShopBuyFlag, and SetSoldOut switches an already filled cell to the bought look.
 * isCanBuy is the flag other code can read to tell whether the cell may still be bought.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {

    public UILabel item_name;
    public UILabel item_count;
    public UITexture item_head;
    public UILabel item_cost;
    public UISprite item_cost_type;
    public UISprite item_soldout_icon;
    public UISprite item_black;
    public UISprite item_color;
    public UISprite item_sp;

    /// <summary>
    /// Shop item id and slot as passed to the last SetShopItem call.
    /// </summary>
    public uint id;
    public int pos;
    public bool isCanBuy;
	// Use this for initialization
	void Start () {
	
	}

    public void SetSoldOut()
    {
        UISprite bgicon = gameObject.GetComponent<UISprite>();
        bgicon.spriteName = "104";
        item_soldout_icon.gameObject.SetActive(true);
        item_black.gameObject.SetActive(true);
        isCanBuy = false;
    }

    public void SetShopItem(uint itemID, ShopBuyFlag isbuy, int buyPos)
    {
        id = itemID;
        pos = buyPos;
        // isCanBuy starts true and is cleared only when isbuy is not NOBUY or when SetSoldOut
        // runs.
        isCanBuy = true;
        CShopItem shopitem = DataManager.GetShopItem(itemID);
        item_count.text = shopitem.count.ToString();
        item_cost.text = shopitem.value.ToString();
        // valueType picks the currency sprite; values other than 1, 2 and 8 keep the sprite
        // already on the cell.
        if (shopitem.valueType == 1)
            item_cost_type.spriteName = "23";
        else if (shopitem.valueType == 2)
            item_cost_type.spriteName = "68";
        else if (shopitem.valueType == 8)
            item_cost_type.spriteName = "24";
        ShopType shoptype = (ShopType)shopitem.type;
        // Only Equip, Item and Suipian set name, icon and frame; other types show just price and
        // count.
        switch (shoptype)
        {
            case ShopType.Equip:
                CEquipInfo cequipInfo = DataManager.GetEquipInfo(shopitem.targetId);
                item_name.text = cequipInfo.name;
                item_head.mainTexture = ResourceManager.GetItemTexture(cequipInfo.iconId.ToString());
                item_color.spriteName = UtilManager.color_EquipName + cequipInfo.pingzhi;
                item_sp.gameObject.SetActive(false);
                break;
            case ShopType.Item:
                CItemInfo citemInfo = DataManager.GetItemInfo(shopitem.targetId);
                item_name.text = citemInfo.name;
                item_head.mainTexture = ResourceManager.GetItemTexture(citemInfo.iconId.ToString());
                item_color.spriteName = UtilManager.color_EquipName + citemInfo.pingzhi;
                item_sp.gameObject.SetActive(false);
                break;
            case ShopType.Suipian:
                CSuipianInfo csuipianInfo = DataManager.GetSuipianInfo(shopitem.targetId);
                SuipianType suiptype = (SuipianType)csuipianInfo.type;
                switch (suiptype)
                {
                     case SuipianType.Juanzhou:
                     case SuipianType.Equip:
                         CEquipInfo item1 = DataManager.GetEquipInfo(csuipianInfo.changeId);
                         item_name.text = item1.name + UtilManager.SuipianName;
                         item_head.mainTexture = ResourceManager.GetItemTexture(item1.iconId.ToString());
                         item_color.spriteName = UtilManager.color_SuipianName + item1.pingzhi;
                         item_sp.spriteName = "icon_sp";
                         break;
                     // Hero fragments use the "icon_soul" badge and equipment or Juanzhou
                     // fragments use "icon_sp"; the badge is turned on for every fragment.
                     case SuipianType.Hero:
                         CHeroInfo item2 = DataManager.GetHeroInfo(csuipianInfo.changeId);
                         item_name.text = UtilManager.SuipianHeroName + item2.name;
                         item_head.mainTexture = ResourceManager.GetHeroHeadTexture(item2.id.ToString(), false);
                         item_color.spriteName = UtilManager.color_SuipianName + "2";
                         item_sp.spriteName = "icon_soul";
                         break;
                }
                item_sp.gameObject.SetActive(true);
            break;
        }

        // Both branches set the background sprite to "104". NOBUY hides the sold-out icon and dark
        // overlay, while any other flag shows them and blocks buying.
        if (isbuy == ShopBuyFlag.NOBUY)
        {
            UISprite bgicon = gameObject.GetComponent<UISprite>();
            bgicon.spriteName = "104";
            item_soldout_icon.gameObject.SetActive(false);
            item_black.gameObject.SetActive(false);
        }
        else
        {
            UISprite bgicon = gameObject.GetComponent<UISprite>();
            bgicon.spriteName = "104";
            isCanBuy = false;
            item_soldout_icon.gameObject.SetActive(true);
            item_black.gameObject.SetActive(true);
        }
    }
	// Update is called once per frame
	void Update () {
	
	}
}
