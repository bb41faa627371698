/*
 * Shows one icon cell that stands for an equipment piece or a fragment. Four setters fill the cell
 * and record curType. setSourceItem and setSuipianItem show owned/needed counts taken from player
 * data, while setPageItem_eq and setPageItem_sp clear the count labels. A fragment always shows
 * the icon and quality of the equipment it converts into, with the SP badge turned on. setSelected
 * and setNext switch the selection and next markers.
 */
using UnityEngine;

public class EquipSourceItem : MonoBehaviour {
  public UISprite source_color;   //物品边框
  public UITexture source_icon;   //物品图片
  public UILabel source_cur;      //当前拥有数
  public UILabel source_need;     //需要数
  public UILabel source_mid;      // "/"
  public UISprite source_sp;      // "SP" 碎片标志
  public UISprite source_selected;  //选中标志
  public UISprite source_next;      //下一界面物品

  
  /// <summary>
  /// Holds HECHENG_EQUIP or HECHENG_SUIPIAN once a setter has run, and 0 before that.
  /// </summary>
  public int curType = 0;        //当前属性

	// Use this for initialization
	void Start () {
	
	}



  public void setSourceItem(uint equipID, int count) {
    curType = HeroDetail_Hecheng.HECHENG_EQUIP;
    CEquipInfo equip = DataManager.GetEquipInfo(equipID);
    source_color.spriteName = UtilManager.color_EquipName + equip.pingzhi;
    source_icon.mainTexture = ResourceManager.GetItemTexture(equip.iconId.ToString());
    source_mid.text = "/";
    // The owned count comes from the player manager and the needed count from the caller, so the
    // cell reads like "3/5".
    source_cur.text = GameCenter.instance_.playerMgr_.GetEquipCount(equipID).ToString();
    source_need.text = count.ToString();
    source_sp.gameObject.SetActive(false);
    
  }
  public void setSuipianItem(uint suipianID, int count) {
    curType = HeroDetail_Hecheng.HECHENG_SUIPIAN;
    CSuipianInfo suipian = DataManager.GetSuipianInfo(suipianID);
    CEquipInfo equip = DataManager.GetEquipInfo(suipian.changeId);
    // This setter uses the fragment colour prefix, while setPageItem_sp below uses the equipment
    // prefix for the same quality.
    source_color.spriteName = UtilManager.color_SuipianName + equip.pingzhi;
    source_icon.mainTexture = ResourceManager.GetItemTexture(equip.iconId.ToString());
    source_mid.text = "/";
    source_cur.text = GameCenter.instance_.playerMgr_.GetSuipianCount(suipianID).ToString();
    source_need.text = count.ToString();
    source_sp.gameObject.SetActive(true);
  }

  public void setPageItem_sp(uint id){
    curType = HeroDetail_Hecheng.HECHENG_SUIPIAN;
    CSuipianInfo suipian = DataManager.GetSuipianInfo(id);
    CEquipInfo equip = DataManager.GetEquipInfo(suipian.changeId);
    source_color.spriteName = UtilManager.color_EquipName + equip.pingzhi;
    source_icon.mainTexture = ResourceManager.GetItemTexture(equip.iconId.ToString());
    // Page cells clear all three count labels, so only the icon, frame and badge stay visible.
    source_cur.text = string.Empty;
    source_need.text = string.Empty;
    source_mid.text = string.Empty;
    source_sp.gameObject.SetActive(true);
  }

  public void setPageItem_eq(uint id){
    curType = HeroDetail_Hecheng.HECHENG_EQUIP;
    CEquipInfo equip = DataManager.GetEquipInfo(id);
    source_color.spriteName = UtilManager.color_EquipName + equip.pingzhi;
    source_icon.mainTexture = ResourceManager.GetItemTexture(equip.iconId.ToString());
    source_cur.text = string.Empty;
    source_need.text = string.Empty;
    source_mid.text = string.Empty;
    source_sp.gameObject.SetActive(false);
  }

  public void setSelected(bool isSelected) {
    source_selected.gameObject.SetActive(isSelected);
  }

  public void setNext(bool isShow) {
    source_next.gameObject.SetActive(isShow);
  }

	
	// Update is called once per frame
	void Update () {
	
	}
}
