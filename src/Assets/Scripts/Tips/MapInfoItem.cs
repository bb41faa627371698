/*
 * Fills an info card for a hero, item, equipment or fragment. setItemInfo casts info by the type
 * constant, so the caller must pass a matching object: HeroInfo, CItemInfo, CEquipInfo or
 * CSuipianInfo. A mismatch throws InvalidCastException. Each branch sets the name, the level line,
 * the other label, the sell price, the description and the quality frame; most also set the icon.
 * A type matching no constant leaves the card unchanged.
 */
using UnityEngine;

public class MapInfoItem : MonoBehaviour {

	/// <summary>
	/// Type codes used by setItemInfo; hero is 0.
	/// </summary>
	public static int INFO_ITEM = 1;
	public static int INFO_EQUIP = 2;
	public static int INFO_HERO = 0;
	public static int INFO_SUIPIAN = 3;
	
	public UILabel name;
	public UILabel lv;
	public UILabel other;
	public UILabel gold;
	public UILabel content;
	public UISprite color;
	public UITexture icon;
	
	// Use this for initialization
    void Start ()
	{
		
	}

	public void setItemInfo(int type, object info, bool isBoss)
	{
		if(type == INFO_HERO)
		{
			HeroInfo heroInfo = (HeroInfo)info;
			// HeroInfo supplies the runtime level and jie, while the name and description come
			// from the static data for heroId.
			CHeroInfo cHeroInfo = DataManager.GetHeroInfo(heroInfo.heroId);
			name.text = cHeroInfo.name;
			lv.enabled = true;
			lv.text = "LV." + heroInfo.level;

			// The other label is shown only for heroes flagged as a boss.
			if (isBoss)
			{
				other.enabled = true;
			}
			else
			{
				other.enabled = false;
			}
			gold.gameObject.SetActive(false);
			
			content.text = cHeroInfo.desc;
			
			// The hero frame colour comes from the jie (rank) value, not from a quality field.
			color.spriteName = UtilManager.color_HeadName + UtilManager.GetHeroJieColor((byte)heroInfo.jie);
			icon.mainTexture = ResourceManager.GetHeroHeadTexture(heroInfo.heroId.ToString(),false);
		}
		else if(type == INFO_ITEM)
		{
			CItemInfo itemInfo = (CItemInfo)info;
			name.text = itemInfo.name;
			lv.enabled = false;
			other.enabled = false;
			gold.gameObject.SetActive(true);
			
			gold.text = itemInfo.sellValue.ToString();
			content.text = itemInfo.desc;
			
			color.spriteName = UtilManager.color_EquipName + itemInfo.pingzhi;
			icon.mainTexture = ResourceManager.GetItemTexture(itemInfo.iconId.ToString());
		}
		else if(type == INFO_EQUIP)
		{
			CEquipInfo equipInfo = (CEquipInfo)info;
			
			name.text = equipInfo.name;
			lv.enabled = true;
			lv.text = "需求等级：" + equipInfo.useLevel;
			other.enabled = false;
			gold.gameObject.SetActive(true);
			
			gold.text = equipInfo.sellValue.ToString();
			content.text = equipInfo.desc;
			
			color.spriteName = UtilManager.color_EquipName + equipInfo.pingzhi;
			icon.mainTexture = ResourceManager.GetItemTexture(equipInfo.iconId.ToString());
		}
		else if(type == INFO_SUIPIAN)
		{
			CSuipianInfo mSuipianInfo = (CSuipianInfo)info;
			SuipianType type1 = (SuipianType)mSuipianInfo.type;
			// Equipment and scroll fragments show the data of the equipment they convert into.
			if(type1 == SuipianType.Equip || type1 == SuipianType.Juanzhou)
			{
				CEquipInfo equipInfo = DataManager.GetEquipInfo (mSuipianInfo.changeId);
				name.text = equipInfo.name + UtilManager.SuipianName;
				lv.enabled = true;
				lv.text = "需求等级：" + equipInfo.useLevel;
				other.enabled = false;
				gold.gameObject.SetActive(true);
				
				gold.text = equipInfo.sellValue.ToString();
				content.text = equipInfo.desc;
				
				color.spriteName = UtilManager.color_EquipName + equipInfo.pingzhi;
			}
			else if(type1 == SuipianType.Hero)
			{
				CHeroInfo cHeroInfo = DataManager.GetHeroInfo(mSuipianInfo.changeId);
				name.text = UtilManager.SuipianHeroName + cHeroInfo.name;
				lv.enabled = true;
				lv.text = "LV." + cHeroInfo;
				other.enabled = false;
				gold.gameObject.SetActive(true);
	
				// Hero fragments show the fragment's own sell value rather than anything from the
				// hero.
				gold.text = mSuipianInfo.sellValue.ToString();
				content.text = cHeroInfo.desc;
				// Hero fragments always use fragment frame colour 2.
				color.spriteName = UtilManager.color_SuipianName + 2;
				icon.mainTexture = ResourceManager.GetHeroHeadTexture(cHeroInfo.id.ToString(), false);
			}
		}
	}
}
