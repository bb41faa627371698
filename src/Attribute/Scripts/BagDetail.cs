/*
 * Fills the bag detail popup for an item, equipment or fragment and then shows it. SetItemDetail
 * casts its object argument according to the type code from BagItem. The object must be the
 * matching config record, or the cast throws InvalidCastException. A count of 0 hides the popup
 * and returns. Each branch fills the name, icon, quality frame, descriptions, owned count and sell
 * price, and the equipment branch also resizes the content background.
 */
using UnityEngine;

/// <summary>
/// Bag detail.背包详情
/// </summary>
public class BagDetail : MonoBehaviour
{
    public UILabel      lab_name;//物品名
    public UITexture    tex_head;//物品头像
    public UILabel      lab_curcount;//当前拥有的个数
    public UILabel      lab_content;//物品简介
    public UILabel      lab_detail;//物品详细描述
    public UILabel      lab_perprice;//物品出售价格
    public UISprite     item_type;
    public UISprite     item_color;
    public UISprite     btn_sell;
    public UISprite     btn_detail;
    public UILabel      btn_detail_lab;
    /// <summary>
    /// These are the captions of the detail button: UseString for usable items and DetailString
    /// otherwise.
    /// </summary>
    public static string UseString = "使用";
    public static string DetailString = "详情";

    public UISprite bg_content;

    void Start()
    { }

    /// <summary>
    /// Sets the item detail.设置背包内物品详情.
    /// </summary>
    /// <param name="item">Item.</param>物品类型
    /// <param name="curCount">Current count.</param>个数
    /// <param name="type">Type.</param>类型id
    public void SetItemDetail(object item, int curCount, int type)
    {
        if (curCount == 0)
        {
            this.gameObject.SetActive(false);
            return;
        }
        // The caption is reset on every call, so only item type 1 shows UseString.
        btn_detail_lab.text = DetailString;
        //消息来自物品
        if (type == BagItem.ITEM_TYPE)
        {
            CItemInfo cItemInfo = (CItemInfo)item;
            lab_name.text = cItemInfo.name;
            tex_head.mainTexture = ResourceManager.GetItemTexture(cItemInfo.iconId.ToString());
            //更改物品的品质图片
            item_color.spriteName = UtilManager.color_EquipName + cItemInfo.pingzhi;
            lab_content.text = cItemInfo.desc;
            lab_detail.text = cItemInfo.desc2;
            lab_curcount.text = curCount.ToString();
            lab_perprice.text = cItemInfo.sellValue.ToString();
            if (cItemInfo.type == 1)
            {
                btn_detail_lab.text = UseString;
            }
            item_type.gameObject.SetActive(false);
        }
        else if (type == BagItem.EQUIP_TYPE) //消息来自装备道具
        {
            CEquipInfo cEquipInfo = (CEquipInfo)item;
            lab_name.text = cEquipInfo.name;
            tex_head.mainTexture = ResourceManager.GetItemTexture(cEquipInfo.iconId.ToString());
            item_color.spriteName = UtilManager.color_EquipName + cEquipInfo.pingzhi;
            //如果等于500是装备，如果不是500是需要炼成的兵符。
            if (cEquipInfo.useLevel == 500)
            {
                lab_content.text = cEquipInfo.desc;
                lab_detail.text = string.Empty;
            }
            else
            {
                lab_content.text = UtilManager.GetEquipAttributeString(cEquipInfo.addInfos);
                lab_detail.text = cEquipInfo.desc;
            }
            lab_curcount.text = curCount.ToString();
            lab_perprice.text = cEquipInfo.sellValue.ToString();

            // Beyond five attribute lines, the background grows by 20 per extra line and the
            // detail label moves down by the same amount. Seven attributes give a height of 160
            // and a label y of -20.
            if (cEquipInfo.addInfos.Count > 5)
            {
                bg_content.SetDimensions(310, 120 + (cEquipInfo.addInfos.Count - 5) * 20);
                lab_detail.transform.localPosition = new Vector3(-150, 20 - (cEquipInfo.addInfos.Count - 5) * 20);
            }
            else
            {
                bg_content.SetDimensions(310, 120);
                lab_detail.transform.localPosition = new Vector3(-150, 20);
            }
            item_type.gameObject.SetActive(false);
        }
        else if (type == BagItem.SUIPIAN_TYPE) //消息来自碎片道具
        {
            CSuipianInfo cSuipianInfo = (CSuipianInfo)item;
            SuipianType suipType = (SuipianType)cSuipianInfo.type;
            // Scroll and equipment fragments show the target equipment with the fragment suffix.
            // Hero fragments show the hero head and turn the type marker on. Other fragment types
            // keep the previous name, icon and content.
            switch (suipType)
            {
                case SuipianType.Juanzhou:
                case SuipianType.Equip:
                    CEquipInfo cEquipInfo = DataManager.GetEquipInfo(cSuipianInfo.changeId);
                    lab_name.text = cEquipInfo.name + UtilManager.SuipianName;
                    tex_head.mainTexture = ResourceManager.GetItemTexture(cEquipInfo.iconId.ToString());
                    item_color.spriteName = UtilManager.color_EquipName + cEquipInfo.pingzhi;
                    lab_content.text = cSuipianInfo.content;
                    item_type.gameObject.SetActive(false);
                    break;
                case SuipianType.Hero:
                    CHeroInfo cHeroInfo = DataManager.GetHeroInfo(cSuipianInfo.changeId);
                    lab_name.text = UtilManager.SuipianHeroName + cHeroInfo.name;
                    tex_head.mainTexture = ResourceManager.GetHeroHeadTexture(cHeroInfo.id.ToString(), false);
                    item_color.spriteName = UtilManager.color_SuipianName + "2";
                    lab_content.text = cHeroInfo.desc;
                    item_type.gameObject.SetActive(true);
                    break;
            }
            // Fragments have no second description, so the detail label is cleared.
            lab_detail.text = string.Empty;
            lab_curcount.text = curCount.ToString();
            lab_perprice.text = cSuipianInfo.sellValue.ToString();
        }
        // The popup is shown last, after all fields are filled. This also happens for a type code
        // that matches no branch.
        this.gameObject.SetActive(true);
    }
}
