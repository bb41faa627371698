/*
 * Turns a ThirdStr reward (kind in first, id in second, count in third) into a display cell. When
 * wantAdd is true, it also credits the reward to the player's bag or hero list. Init dispatches on
 * first cast to ShopType: Suipian and Equip go to SuipianSet and EquipSet, while Item, Hero and
 * Player are handled inline. Besides the visible widgets, it fills the internal ItemName,
 * ItemDetails, SomeNeed, SellMoney and HaveNum strings for other code to read.
 */
using UnityEngine;

public class Sett_Item : MonoBehaviour {
    public UITexture Head;
    public UISprite Head_spr;
    public UISprite Pinzhi;
    public UILabel ItemNum;
    public GameObject addLight;
    public UISprite Suipian;
    /// <summary>
    /// Filled by Init for a details view; any branch that skips one of these strings leaves the
    /// value from an earlier Init.
    /// </summary>
    internal string ItemDetails;
    internal string ItemName;
    internal string SomeNeed;
    internal string SellMoney;
    internal string HaveNum;
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init(ThirdStr item,bool wantAdd = true)
    {
        // SomeNeed is the only text reset up front; the Player and default branches leave the
        // other strings as they were.
        SomeNeed = "";
        switch ((ShopType)(int)item.first)
        {
            case ShopType.Suipian:
                SuipianSet(item, wantAdd);
                break;
            case ShopType.Equip:
                EquipSet(item, wantAdd);
                break;
            case ShopType.Item:
				
                CItemInfo cItem = DataManager.GetItemInfo((uint)item.second);
                SellMoney = cItem.sellValue.ToString();
                // HaveNum is read before AddItemList, so for Item rewards it shows the count owned
                // before this reward.
                HaveNum = "(拥有" + UtilManager.GetPlayerManager().GetItemCount((uint)item.second) + "件)";
                if (wantAdd)
                {
                    UtilManager.GetPlayerManager().AddItemList((uint)item.second, (int)item.third);
                }
                Head.mainTexture = ResourceManager.GetItemTexture(cItem.iconId.ToString());
                ItemDetails = cItem.desc;
                ItemName = cItem.name;
                Pinzhi.spriteName = UtilManager.color_EquipName + cItem.pingzhi;
                break;
            case ShopType.Hero:
                CHeroInfo cHero = DataManager.GetHeroInfo((uint)item.second);
                SellMoney = "";
                if (wantAdd)
                {
                    // With wantAdd, a new HeroInfo is built at level 1, jie 0 and the config's
                    // default star. It gets four skills numbered 1 to 4, where only skill 1 has
                    // second = 1 and the rest 0. It is then passed to the hero manager.
                    HeroInfo nHero = new HeroInfo();   
                    nHero.heroId = (uint)item.second;
                    nHero.playerId = UtilManager.GetPlayerInfo().id;
                    nHero.level = 1;
                    nHero.star = cHero.defaultStar;
                    nHero.jie = 0;
                    nHero.skills = new System.Collections.Generic.List<Save2DBStr>();
                    for (int i = 0; i < 4; ++i)
				    {
                        Save2DBStr stry = new Save2DBStr();
                        stry.first = i + 1;
                        stry.second = i > 0 ? 0 : 1;
                        nHero.skills.Add(stry);
				    }
                    UtilManager.GetHeroManager().AddHero(nHero);
                }
                Head.mainTexture = ResourceManager.GetHeroHeadTexture(cHero.iconID.ToString(), false);
                ItemDetails = cHero.desc;
                ItemName = cHero.name;
                // Hero cells always use the pingzhi 0 frame and show no owned count or sell price.
                Pinzhi.spriteName = UtilManager.color_EquipName+0;
                HaveNum = "";
                break;
            case ShopType.Player:
                // Player-stat rewards swap the texture for a sprite and hide the Pinzhi frame; an
                // unlisted PlayeInfoType leaves the sprite name empty.
                Head.enabled = false;
                Head_spr.enabled = true;
                string sp = string.Empty;
                switch ((PlayeInfoType)(int)item.second)
                {
                    case PlayeInfoType.Tili:
                        sp = "63";
                        break;
                    case PlayeInfoType.Gold:
                        sp = "23";
                        break;
                    case PlayeInfoType.Baoshi:
                        sp = "68";
                        break;
                    case PlayeInfoType.JJC:
                        sp = "24";
                        break;
                    default:
                        break;
                }
                Pinzhi.enabled = false;
                Head_spr.spriteName = sp;
                break;

            default:
                break;
        }
        // The count is third as it stands, with no "x" prefix.
        ItemNum.text = item.third.ToString();
    }
    private void EquipSet(ThirdStr item,bool wantAdd)
    {
        CEquipInfo cEquip = DataManager.GetEquipInfo((uint)item.second);
        if (wantAdd)
        {
            // Here the add comes before GetEquipCount, so HaveNum includes the equipment just
            // credited.
            UtilManager.GetPlayerManager().AddEquipList((uint)item.second, (int)item.third);
        }
        Head.mainTexture = ResourceManager.GetItemTexture(cEquip.iconId.ToString());
        ItemName = cEquip.name;
        SomeNeed = "需要等级:" + cEquip.useLevel;
        Pinzhi.spriteName = UtilManager.color_EquipName + cEquip.pingzhi;
        SellMoney = cEquip.sellValue.ToString();
        HaveNum = "(拥有" + UtilManager.GetPlayerManager().GetEquipCount((uint)item.second) + "件)";
        // useLevel 500 takes a separate path: there is no level line, and the details read "可以合成"
        // plus the name without its last two characters, e.g. a six-character name keeps its first
        // four.
        if (cEquip.useLevel == 500)
        {
            SomeNeed ="";
            ItemDetails = "可以合成" + cEquip.name.Substring(0, cEquip.name.Length - 2); 
        }
        else
        {
            ItemDetails = UtilManager.GetEquipAttributeString(cEquip.addInfos);
            // Uses the NGUI colour tag [ff0000] when useLevel is above the player's level,
            // otherwise [00ff00].
            SomeNeed = (cEquip.useLevel > UtilManager.GetPlayerInfo().level ? "[ff0000]" : "[00ff00]") + "需要等级: " + cEquip.useLevel + "";
        }
        #region
        // addLight shows when any owned hero's current jie list names this equip id more times
        // than that hero already wears it. For example, listed twice and worn once lights it. The
        // loop stops at the first such hero.
        System.Collections.Generic.List<HeroInfo> HeroList = UtilManager.GetHeroManager().heroList;
        bool haslight = false;
        for (int i = 0; i < HeroList.Count; i++)
        {
            CHeroInfo heroCInfo = DataManager.GetHeroInfo(HeroList[i].heroId);
            // HeroList[i].jie is used as an index into the config's jie list, so it must be within
            // that list's range.
            int canWear = heroCInfo.jie[HeroList[i].jie].FindAll(delegate(float a) { return a == item.second;}).Count;
            if (canWear == 0)
                haslight = false;
            else
            {
                int cuurWear = HeroList[i].equips.FindAll(delegate(FourthStr a) { return a.first == item.second;}).Count;
                if (canWear > cuurWear)
                {
                    haslight = true;
                    break;
                }
            }
        }
        NGUITools.SetActive(addLight, haslight);
        #endregion
    }
    private void SuipianSet(ThirdStr item,bool wantAdd)
    {
        CSuipianInfo cSuipian = DataManager.GetSuipianInfo((uint)item.second);
        if (wantAdd)
        {
            // The fragments are credited before any count is read, so the counts in the name
            // include this reward.
            UtilManager.GetPlayerManager().AddSuipianList((uint)item.second, (int)item.third);
        }
        NGUITools.SetActive(Suipian.gameObject,true);
        SellMoney = cSuipian.sellValue.ToString();
        HaveNum = "";
        ItemDetails = cSuipian.content;
        SuipianType cType = (SuipianType)cSuipian.type;
        switch (cType)
        {
            case SuipianType.Hero:
                int heroNum;
                CHeroInfo heroInfo = DataManager.GetHeroInfo(cSuipian.changeId);
                HeroInfo pHeroInfo = UtilManager.GetHeroManager().GetHeroInfo( cSuipian.changeId);
                // For a hero not yet owned, the target is the fragment's own count; for an owned
                // hero below 5 stars, it is GetStarCost for the current star. At 5 stars or more,
                // the name shows "(MAX)" instead.
                if (pHeroInfo == null || pHeroInfo.star < 5)
                {
                    uint num = pHeroInfo == null ? cSuipian.count : DataManager.GetStarCost(pHeroInfo.star).count;
                    heroNum = UtilManager.GetPlayerManager().GetSuipianHeroCount(heroInfo.id);
                    // The owned count is green once it reaches the target and red otherwise, e.g.
                    // 12 of 10 shows a green 12 over 10.
                    ItemName = UtilManager.SuipianHeroName + string.Format("{0}([{1}]{2}[-]/[00ff00]{3}[-])", heroInfo.name, heroNum >= num ? "00ff00" : "ff0000", heroNum, num);
                }
                else
                {
                    ItemName = UtilManager.SuipianHeroName + heroInfo.name + "(MAX)";
                }
				Head.mainTexture = ResourceManager.GetHeroHeadTexture(heroInfo.id.ToString(), false);
                Pinzhi.spriteName = UtilManager.color_SuipianName + 2;
                SomeNeed = "[00ff00]需要等级: " + 1;
                Suipian.spriteName = "soul_sp";
                break;
            // Juanzhou and Equip fragments share this path, and their owned count is measured
            // against the equipment's hechengValue.
            case SuipianType.Juanzhou:
            case SuipianType.Equip:
                CEquipInfo cEquipInfo = DataManager.GetEquipInfo(cSuipian.changeId);
				Head.mainTexture = ResourceManager.GetItemTexture(cEquipInfo.iconId.ToString());
                heroNum = UtilManager.GetPlayerManager().GetSuipianCount(cSuipian.id);
                ItemName = cEquipInfo.name + UtilManager.SuipianName + string.Format("([{0}]{1}[-]/[00ff00]{2}[-])", heroNum >= cEquipInfo.hechengValue ? "00ff00" : "ff0000", heroNum, cEquipInfo.hechengValue);
				Pinzhi.spriteName = UtilManager.color_SuipianName + cEquipInfo.pingzhi;
                Suipian.spriteName = "icon_sp";
                SomeNeed = "";
                break;
        }
    }
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
