using UnityEngine;

/// <summary>
/// Shows one fragment slot in the combine list. setCombineItem hides the slot when given null.
/// Otherwise it looks up the fragment and the equipment it converts into, and sets the quality
/// frame, the owned count and the icon. It shows a ready mark when the owned count reaches the
/// required count. GetSuipian returns the entry that was last set.
/// </summary>
public class CombineItem : MonoBehaviour {
  public UISprite combine_type;
  public UISprite combine_color;
  public UISprite combine_ok;
  public UILabel combine_num;
  public UITexture combine_icon;
  Save2DBStr suipianItem = null;
	void Start () {
	}
  public void setCombineItem(Save2DBStr suipian) {
    if (suipian == null) {
      gameObject.SetActive(false);
      return;
    }
    gameObject.SetActive(true);
    suipianItem = suipian;

    CSuipianInfo suipianInfo = DataManager.GetSuipianInfo((uint)suipian.first);   //碎片信息
    CEquipInfo equipInfo = DataManager.GetEquipInfo(suipianInfo.changeId);  //装备信息

    combine_color.spriteName = UtilManager.color_SuipianName + equipInfo.pingzhi;
    combine_type.spriteName = "icon_sp";
    // second holds the owned count: 10 owned against 10 required shows the ready mark, while 9
    // hides it.
    if (suipian.second >= suipianInfo.count) {
      combine_ok.enabled = true;
    }
    else {
      combine_ok.enabled = false;
    }

    combine_num.text = suipian.second.ToString();
    combine_icon.mainTexture = ResourceManager.GetItemTexture(equipInfo.iconId.ToString());
  }
  public Save2DBStr GetSuipian() {
    return suipianItem;
  }
}
