/*
 * Fills one detail row with a name, an icon and a quality-color frame. The texture source and the
 * color sprite are chosen by the type constant from BagMoreDetailPart.
 */
using UnityEngine;

public class MoreDetailPartItem : MonoBehaviour {

	public UILabel name;
	//消耗物属于装备时，需要质量颜色
	public UISprite color;
	public UITexture icon;

	//质量 、 名字 、 图标
	// Use this for initialization
	void Start () {
	
	}
	
	public void setMoreDetailPartItem(string itemname, string texname, int type){
		gameObject.SetActive(true);

		//首先设置name
		name.text = itemname;

		if(type == BagMoreDetailPart.DETAIL_EQUIP){
			icon.mainTexture = ResourceManager.GetItemTexture( texname );
			//颜色:
			color.gameObject.SetActive(true);
			color.atlas = ResourceManager.GetPngAltas("Atlas_Color");
			CEquipInfo info = DataManager.GetEquipInfo(itemname);
			// The equip quality (info.pingzhi) is appended to the color prefix to pick the sprite.
			// The displayed name is then rebuilt by showEquipName from the same quality.
			color.spriteName = UtilManager.color_EquipName + info.pingzhi;

			name.text = UtilManager.showEquipName(itemname, info.pingzhi);

		} else if( type == BagMoreDetailPart.DETAIL_HERO){
			icon.mainTexture = ResourceManager.GetHeroHeadTexture( texname, false);
			color.gameObject.SetActive(true);
			//Atlas_Card, 后面2为
			color.atlas = ResourceManager.GetPngAltas("Altas_Card");
			// The color sprite suffix is the last character of itemname, so itemname must be
			// non-empty.
			color.spriteName = UtilManager.color_HeadName + itemname.Substring(itemname.Length-1); //2
		} else if( type == BagMoreDetailPart.DETAIL_MAPPOINT){
			icon.mainTexture = ResourceManager.GetMapIconTexture (texname);
			// This branch does not reactivate the color object, so it keeps whatever active state
			// an earlier call left it in.
			color.spriteName = "null";
		}
	}

}
