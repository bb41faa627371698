/*
 * Fills one slot widget with either an inventory entry (equipment, fragment or item) or a hero
 * portrait. setItem copies the id/count pair into its own Save2DBStr, looks up quality and icon in
 * DataManager by type, and hides every star. setHeroItem swaps the frame to the hero atlas, shows
 * the rank frame and lights stars up to the hero's star count. setItemClear resets the slot to an
 * empty state with type -1, and the getters read back whatever was last set.
 */
using UnityEngine;

public class Fumo_HeroItem : MonoBehaviour {
	public UISprite hero_color;
	public UITexture hero_head;
	public UISprite[] hero_star;
	public UILabel lab_itemcount;
	public UISprite btn_remove;
	public UIAtlas EquipAtlas;
	public UIAtlas HeroAtlas;

	private HeroInfo heroinfo;
	private int itemtype;
	/// <summary>
	/// setItemClear sets this to null and setItem creates a new one, so getItemInfo returns null
	/// only after a clear with no setItem since.
	/// </summary>
	private Save2DBStr iteminfo = new Save2DBStr();

	// Use this for initialization
	void Start () {
	
	}

	public void setBtnRemove(bool active){
		btn_remove.gameObject.SetActive(active);
	}

	public void setItemClear(){
		iteminfo = null;
		itemtype = -1;

		hero_color.spriteName = string.Empty;
		hero_head.mainTexture = null;
		if (lab_itemcount){
			lab_itemcount.text = string.Empty;
		}
	}

	public void setItem(Save2DBStr item,int type){

		// The fields are copied rather than keeping the caller's reference, so later changes to
		// item do not alter the stored pair.
		if (iteminfo == null){
			iteminfo = new Save2DBStr();
		}
		// Items use the equipment atlas and setHeroItem switches to HeroAtlas, so the atlas has to
		// be set before spriteName on every call.
		hero_color.atlas = EquipAtlas;
		iteminfo.first = item.first;
		iteminfo.second = item.second;
		itemtype = type ;

		// For a type other than these three, the type and pair are still stored, but the sprite,
		// texture and count keep their previous values.
		if (type == BagItem.EQUIP_TYPE)
		{
			CEquipInfo csi = DataManager.GetEquipInfo((uint)item.first);
			hero_color.spriteName = UtilManager.color_EquipName + csi.pingzhi;
			hero_head.mainTexture = ResourceManager.GetItemTexture(csi.iconId.ToString());
			lab_itemcount.text =  item.second.ToString();
		}
		else if (type == BagItem.SUIPIAN_TYPE)
		{
			CSuipianInfo csi = DataManager.GetSuipianInfo((uint)item.first);
			// A fragment shows the quality and icon of the equipment it turns into (changeId), not
			// its own.
			CEquipInfo cei = DataManager.GetEquipInfo(csi.changeId);
			hero_color.spriteName = UtilManager.color_EquipName + cei.pingzhi;
			
			hero_head.mainTexture = ResourceManager.GetItemTexture(cei.iconId.ToString());
			lab_itemcount.text =  item.second.ToString();
		}
		else if (type == BagItem.ITEM_TYPE)
		{
			CItemInfo cii = DataManager.GetItemInfo((uint)item.first);
			hero_color.spriteName = UtilManager.color_EquipName + cii.pingzhi;
		
			hero_head.mainTexture = ResourceManager.GetItemTexture(cii.iconId.ToString());
			lab_itemcount.text =  item.second.ToString();
		}

		// Items never show stars.
		for (int i = hero_star.Length - 1;i >= 0 ; i --) {
			hero_star[i].gameObject.SetActive(false);
		}

	}

	public void setHeroItem(HeroInfo hero){

		heroinfo = hero ;

		if (lab_itemcount){
			lab_itemcount.text = string.Empty;
		}

		if (btn_remove){
			btn_remove.gameObject.SetActive(false);
		}
		
		hero_color.atlas = HeroAtlas;
		hero_color.spriteName = UtilManager.color_HeadName + hero.jie;
		hero_head.mainTexture = ResourceManager.GetHeroHeadTexture(hero.heroId.ToString(),false);

		for (int i = hero_star.Length - 1; i >= 0; i --) {
			// Stars light from index 0 upward: with 5 sprites and star 3, indices 0-2 are on and
			// 3-4 are off, and a star value at or above the array length lights them all.
			if (i < hero.star) {
				hero_star[i].gameObject.SetActive(true);
			}else{
				hero_star[i].gameObject.SetActive(false);		
			}
		}
	}

	public GameObject getBtnRemove(){
		return btn_remove.gameObject;
	}

	public HeroInfo getHeroInfo(){
		return heroinfo ;
	}

	public Save2DBStr getItemInfo(){
		return iteminfo;
	}

	public int getItemType(){
		return itemtype;
	}
}
