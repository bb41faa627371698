/*
 * Displays one bag slot for an item, equipment, fragment or hero, and keeps the texts a detail
 * view reads: name, description, level requirement, sell price and owned count. setBagItem hides
 * the slot and returns early when the count is 0. Otherwise it looks up the config record for the
 * parsed ID by curItemType and fills the icon, quality frame and text fields. Setheroitem fills
 * the same fields from a hero instance instead. The getters return the last record stored for each
 * kind, and the fields of other kinds are not cleared between calls.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 背包条目脚本.
/// </summary>
public class BagItem : MonoBehaviour
{
    public UITexture tex_item;
    public UILabel item_count;
    public UISprite item_color;
    public UISprite item_type;
    public GameObject addLight;//道具按钮上要添加的绿色箭头

    private CItemInfo iteminfo;
    private CEquipInfo euqipinfo;
    private CSuipianInfo suipianinfo;
    private CHeroInfo heroinfo;
    public int curItemType;
    internal string ItemDetails, ItemName, SomeNeed, SellMoney, HaveNum;
    /// <summary>
    /// These type codes are compared against curItemType and against the type argument of
    /// BagDetail.SetItemDetail.
    /// </summary>
    public static int ITEM_TYPE = 1, EQUIP_TYPE = 2, SUIPIAN_TYPE = 3, HERO_TYPE = 4;

    void Start()
    { }
    private float itemCount;
    /// <summary>
    /// Sets the bag item, and mark the type and count of the item.
    /// </summary>
    /// <param name="item_id">Item I.</param>根据Id得到物品在数值表中的ID
    /// <param name="count">Count.</param>设置个数
    /// <param name="itemtype">Itemtype.</param>设置类型
    /// <param name="isSaodang">If set to <c>true</c> is saodang.</param>是否扫荡物品
    public void setBagItem(string item_id, float count, int itemtype, bool isSaodang = false)
    {
        itemCount = count;
        // A count of 0 hides the slot and clears only the item record before returning. The other
        // records and texts keep their earlier values.
        if (count == 0)
        {
            this.gameObject.SetActive(false);
            iteminfo = null;
            return;
        }
        else
        {
            this.gameObject.SetActive(true);
        }
        curItemType = itemtype;
        // The type marker and frame depth are reset for every kind, because the fragment branches
        // change them.
        item_type.gameObject.SetActive(false);
        item_color.depth = 2;
        // uint.Parse throws on an ID that is not a non-negative number.
        uint id = uint.Parse(item_id);
        if (curItemType == ITEM_TYPE)
        {
            iteminfo = DataManager.GetItemInfo(id);
            tex_item.mainTexture = ResourceManager.GetItemTexture(iteminfo.iconId.ToString());
            item_color.spriteName = UtilManager.color_EquipName + iteminfo.pingzhi;
            ItemDetails = iteminfo.desc;
            ItemName = iteminfo.name;            
            SellMoney = iteminfo.sellValue.ToString();
            HaveNum = string.Format("(拥有{0}件)", UtilManager.GetPlayerManager().GetItemCount(id));
        }
        else if (curItemType == EQUIP_TYPE)
        {
             
            euqipinfo = DataManager.GetEquipInfo(id);

            tex_item.mainTexture = ResourceManager.GetItemTexture(euqipinfo.iconId.ToString());
            item_color.spriteName = UtilManager.color_EquipName + euqipinfo.pingzhi;
            ItemDetails = UtilManager.GetEquipAttributeString(euqipinfo.addInfos);
            ItemName = euqipinfo.name;
            SellMoney = euqipinfo.sellValue.ToString();
            HaveNum = string.Format("(拥有{0}件)", UtilManager.GetPlayerManager().GetEquipCount(id));

            // A level requirement of 500 marks equipment with no level text, and its plain
            // description replaces the attribute list set above.
            if (euqipinfo.useLevel == 500)
            {
                SomeNeed = string.Empty;
                ItemDetails = euqipinfo.desc;
            }
            else
            {
                // The requirement is red when the player's level is below it and green otherwise,
                // using NGUI colour tags.
                SomeNeed = euqipinfo.useLevel > UtilManager.GetPlayerInfo().level ?
                "[ff0000]需要等级:" + euqipinfo.useLevel : "[00ff00]需要等级:" + euqipinfo.useLevel;
                ItemDetails = UtilManager.GetEquipAttributeString(euqipinfo.addInfos);
            }

            // For sweep rewards, the green arrow shows when any owned hero's equipment list for
            // its current jie stage contains this ID more times than the hero has it equipped. For
            // example, listed twice and worn once gives 2 > 1, so the arrow is on. The loop stops
            // at the first such hero, and if there is none the arrow is hidden.
            if (isSaodang)
            {
                List<HeroInfo> myHeros = UtilManager.GetHeroManager().heroList;
                bool YouMoney = false;

                for (int i = 0; i < myHeros.Count; i++)
                {                  
                    CHeroInfo chinfo = DataManager.GetHeroInfo(myHeros[i].heroId);
                    int wantequip = chinfo.jie[myHeros[i].jie].FindAll(a => a == id).Count;
                    if (wantequip == 0)
                    {
                        YouMoney = false;
                        continue;
                    }
                    else
                    {
                        int myequip = myHeros[i].equips.FindAll(a => a.first == id).Count;
                        if (wantequip > myequip)
                        {
                            YouMoney = true;
                            break;
                        }
                    }
                }
                NGUITools.SetActive(addLight, YouMoney);
            }
        }
        else if (curItemType == SUIPIAN_TYPE)
        {
            // Fragments take their icon and frame from what they turn into and add a marker
            // sprite.
            suipianinfo = DataManager.GetSuipianInfo(uint.Parse(item_id));
            SuipianType stype = (SuipianType)suipianinfo.type;
            ItemDetails = suipianinfo.content;
            SellMoney = suipianinfo.sellValue.ToString();
            switch (stype)
            {
                case SuipianType.Juanzhou:
                // Scroll and equipment fragments share one branch. Fragment types not listed
                // change neither the icon nor the name.
                case SuipianType.Equip:
                    CEquipInfo cEquipInfo = DataManager.GetEquipInfo(suipianinfo.changeId);
                    tex_item.mainTexture = ResourceManager.GetItemTexture(cEquipInfo.iconId.ToString());
                    item_color.spriteName = UtilManager.color_SuipianName + cEquipInfo.pingzhi;
                    item_type.gameObject.SetActive(true);
                    item_type.spriteName = "icon_sp";
                    var Count1 = UtilManager.GetPlayerManager().GetSuipianCount(suipianinfo.id);

                    // The name ends with owned over required, and the owned number turns green
                    // once it reaches hechengValue. Owning 3 of 10 shows 3 in red and /10 in
                    // green.
                    ItemName = string.Format(
                                        cEquipInfo.name + UtilManager.SuipianName + "([{0}]{1}[-]/[00ff00]{2}[-])",
                                        Count1 >= (long)cEquipInfo.hechengValue ? "00ff00" : "ff0000", Count1, cEquipInfo.hechengValue
                                        );

                    break;
                case SuipianType.Hero:
                    CHeroInfo cHeroInfo = DataManager.GetHeroInfo(suipianinfo.changeId);
                    HeroInfo hi = UtilManager.GetHeroManager().GetHeroInfo(suipianinfo.changeId);
                    tex_item.mainTexture = ResourceManager.GetHeroHeadTexture(cHeroInfo.id.ToString(), false);
                    item_color.spriteName = UtilManager.color_SuipianName + "2";
                    // Hero fragments draw the frame at depth 4, which is reset to 2 at the top of
                    // the next call.
                    item_color.depth = 4;
                    item_type.gameObject.SetActive(true);
                    item_type.spriteName = "icon_soul";

                    // An unowned hero needs the fragment's own count, and an owned hero below 5
                    // stars needs the cost for its current star. At 5 stars or more only (MAX) is
                    // shown.
                    if (hi == null || hi.star < 5)
                    {
                        uint needCount = hi == null ? suipianinfo.count : DataManager.GetStarCost(hi.star).count;
                        var Count2 = UtilManager.GetPlayerManager().GetSuipianHeroCount(cHeroInfo.id);
                        ItemName = string.Format(
                                    UtilManager.SuipianHeroName + "{0}([{1}]{2}[-]/[00ff00]{3}[-])",
                                    cHeroInfo.name, Count2 >= (long)needCount ? "00ff00" : "ff0000", Count2, needCount);
                    }
                    else
                    {
                        ItemName = UtilManager.SuipianHeroName + cHeroInfo.name + "(MAX)";
                    }
                    break;
            }            
        }
        //当数量为1时不用显示数量
        if (count == 1)
        {
            item_count.text = string.Empty;
        }
        else
        {
            item_count.text = count.ToString();
        }
    }
    /// <summary>
    /// Fills the slot from an owned hero, with the frame chosen by jie stage and the level shown in
    /// the count label and in SomeNeed. curItemType and the stored records are left unchanged.
    /// </summary>
    public void Setheroitem(HeroInfo hi)
    {
        tex_item.mainTexture = ResourceManager.GetHeroHeadTexture(hi.heroId.ToString(), false);
        item_color.spriteName = UtilManager.color_EquipName + hi.jie;
        item_color.depth = 4;
        item_type.gameObject.SetActive(false);
        SomeNeed = "Lv." + hi.level;
        CHeroInfo cHeroInfo = DataManager.GetHeroInfo(hi.heroId);
        ItemDetails = cHeroInfo.desc;
        ItemName = cHeroInfo.name;
        item_count.text = hi.level.ToString();
    }

    /// <summary>
    /// Gets the bag item info.
    /// </summary>
    /// <returns>The bag item info.</returns>
    public CItemInfo GetBagItemInfo()
    {
        return iteminfo;
    }

    public CEquipInfo GetBagEquipInfo()
    {
        return euqipinfo;
    }

    public CSuipianInfo GetBagSuipianInfo()
    {
        return suipianinfo;
    }

    /// <summary>
    /// Gets the count of the item.
    /// </summary>
    /// <returns>The item count.</returns>
    public int GetItemCount()
    {
        // Truncates the stored float count, so 2.7 returns 2.
        return (int)itemCount;
    }
}
