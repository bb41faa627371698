/*
 * Fills one reward slot in a lottery result. Init resolves the id by shop type through
 * DataManager, sets the name, icon and quality frame, and keeps the resolved info for the getters.
 * It then hooks the slot's TweenPosition finish to play a light animation. Quality 2 or higher
 * gets a yellow light followed by a lasting highlight; lower quality gets a white light that
 * removes itself.
 */
using UnityEngine;

public class LotteryGoods : MonoBehaviour
{
	public UITexture tex_LotteryGoods;
	public UILabel lab_GoodsNum;
	public UILabel lab_Name;
	public UISprite Pinzhi;
	public UISprite spr_SuipianType;
	public GameObject HightPinzhi;
	public uint id;

	private string Color_Blue = "sp_color_2";
	private string Equip_Blue = "equip_color_2";
	/// <summary>
	/// Sprite names are built by appending the quality number, so quality 3 gives "equip_color_3".
	/// </summary>
	private string Equip_pinzhi = "equip_color_";//装备品质颜色
	private string sp_pinzhi = "sp_color_";//碎片品质颜色
	private string sp_name = "icon_sp";
	private string soul_name = "icon_soul";
	


	private CEquipInfo equipInfo;
	private CItemInfo itemInfo;
	private CSuipianInfo suipianInfo;
	private CHeroInfo heroInfo;

	internal uint Count;
	internal ShopType infoType;
	internal bool IsHero;

	/// <summary>
	/// A hero-fragment reward with at least this many pieces marks the slot as a hero.
	/// </summary>
	private uint OneStarSoul = 7;//1星碎片数量

	public CEquipInfo GetEquitInfo()
	{
		return this.equipInfo;
	}

	public CItemInfo GetItemInfo()
	{
		return this.itemInfo;
	}

	public CSuipianInfo GetSuipianInfo()
	{
		return this.suipianInfo;
	}

	public CHeroInfo GetHeroInfo()
	{
		return this.heroInfo;
	}

	public void Init(uint shopType, uint itemID, uint count)
	{
		Count = count;
		id = itemID;
		// pinzhi stays 0 unless a branch sets it; the Item branch does not, so item rewards get
		// the white light.
		byte pinzhi = 0;
		infoType = (ShopType)shopType;
		switch (infoType)
		{
		case ShopType.Equip:
			equipInfo = DataManager.GetEquipInfo(itemID);
			lab_Name.text = equipInfo.name;
			tex_LotteryGoods.mainTexture = ResourceManager.GetItemTexture(equipInfo.iconId.ToString());
			Pinzhi.spriteName = Equip_pinzhi + equipInfo.pingzhi;
			pinzhi = equipInfo.pingzhi;
			break;
		case ShopType.Item:
			itemInfo = DataManager.GetItemInfo(itemID);
			lab_Name.text =  itemInfo.name ;
			tex_LotteryGoods.mainTexture = ResourceManager.GetItemTexture(itemInfo.iconId.ToString());
			Pinzhi.spriteName = Equip_pinzhi + itemInfo.pingzhi;
			break;
		case ShopType.Suipian:
			NGUITools.SetActive(spr_SuipianType.gameObject, true);
			suipianInfo = DataManager.GetSuipianInfo(itemID);
			SuipianType type = (SuipianType)suipianInfo.type;
			switch (type)
			{
			// Scroll and equipment fragments show the equipment they convert to (changeId), with
			// the fragment suffix added to the name.
			case SuipianType.Juanzhou:
			case SuipianType.Equip:
				CEquipInfo mEquipInfo = DataManager.GetEquipInfo(suipianInfo.changeId);
				lab_Name.text = mEquipInfo.name + UtilManager.SuipianName;
				tex_LotteryGoods.mainTexture = ResourceManager.GetItemTexture(mEquipInfo.iconId.ToString());
				Pinzhi.spriteName = sp_pinzhi + mEquipInfo.pingzhi;
				spr_SuipianType.spriteName = sp_name;
				pinzhi = mEquipInfo.pingzhi;
				break;
			// Hero fragments always use the blue fragment frame and are treated as quality 2.
			case SuipianType.Hero:
				CHeroInfo mHeroInfo = DataManager.GetHeroInfo(suipianInfo.changeId);
				heroInfo = mHeroInfo;
				lab_Name.text = UtilManager.SuipianHeroName + mHeroInfo.name ;
				tex_LotteryGoods.mainTexture = ResourceManager.GetHeroHeadTexture(suipianInfo.changeId.ToString(), false);
				Pinzhi.spriteName = Color_Blue;
				spr_SuipianType.spriteName = soul_name;
				pinzhi = 2;
				// For example, a count of 7 sets IsHero, while 6 leaves it unchanged.
				if(count >= OneStarSoul)
				{
					IsHero = true;
				}
				break;
			}
			break;
		case ShopType.Hero:
			heroInfo = DataManager.GetHeroInfo(itemID);
			lab_Name.text = heroInfo.name;
			tex_LotteryGoods.mainTexture = ResourceManager.GetHeroHeadTexture(heroInfo.id.ToString(), false);
			Pinzhi.spriteName = Equip_Blue;
			pinzhi = 2;
			IsHero = true;
			break;
		default:
			break;
		}


		// A new callback is added on each Init call, and it runs when the slide-in tween finishes.
		GetComponent<TweenPosition>().AddOnFinished(() =>
		    {
				string name = pinzhi >= 2 ? "Baoxiang/Open_YellowLight" : "Baoxiang/Open_WriteLight";
				// A random suffix gives each slot its own animation id.
				string guid = "ItemLight" + Random.Range(0, int.MaxValue);
				AnimationFrameManager.CreateAnimationSprite(guid, name, transform, 0, 0, 1f, 30);
				if(pinzhi >= 2) 
				{
					// CreateAutoLight is passed as the callback, and it turns on HightPinzhi.
					AnimationFrameManager.Play(guid, AnimationFrameManager.ANITYPE_NOLOOPCALL, 20, CreateAutoLight);
				}
				else 
				{
					AnimationFrameManager.Play(guid, AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 20, null);
				}

			});
		// A count of 0 shows an empty label instead of "0".
		lab_GoodsNum.text = count == 0 ? string.Empty : count.ToString();
	}

	private void CreateAutoLight(Transform cur)
	{
		NGUITools.SetActive(HightPinzhi, true);
	}
}
