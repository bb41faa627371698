/*
 * Shows a titled panel of detail entries in a grid of two per row, and keeps the entry objects it
 * creates so later calls can reuse them. CreateMoreDetailPartItem sizes the background from the
 * entry count, sets the title and hides every cached entry. It then either instantiates a prefab
 * at a computed grid slot or refills the cached object at that index. GetPanelHeight reports the
 * background height that results.
 */
using System.Collections.Generic;
using UnityEngine;

public class BagMoreDetailPart : MonoBehaviour {
  public static int DETAIL_EQUIP = 0;   //指物品详情
  public static int DETAIL_HERO = 1;   //指武将详情
  public static int DETAIL_MAPPOINT = 2; //指是否打开大地图任务
  public UISprite bg;
  public UILabel title;  //标题
  private List<GameObject> detailItemList;   // 来源列表
  private string PREFAB_MOREDETAILITEM = "MoreDetailPartItem";  // 来源预设
  private int strPosX = -210;  // 起始位置X
  private int strPosY = 40;   // 起始位置Y
  private int lengthX = 170;   // 间距X
  private int lengthY = -70;   // 间距Y
  private int perRowItem = 2;  // 每行物品个数
  private int perItemHeight = 90;  //没个物品的高度
  private int perItemHeightCollider = 40;  // 每个物品高度 （为了方便控制点特定数字才跳转而特设的！）

  void Start(){
   
  }

  //品质详情
  public void CreateMoreDetailPartItem(string titlename, List<string> itemname, List<string> texname, int type) {
    if (detailItemList == null) {
      detailItemList = new List<GameObject>();
    }

    // Integer division adds one row per two entries: 3 entries give (1 + 1) * 90 = 180, while 4
    // give (1 + 2) * 90 = 270.
    bg.height = (1 + itemname.Count / perRowItem) * perItemHeight;
    title.text = titlename;

    //先关闭之前打开的
    for (int i = 0; i < detailItemList.Count; i++)
    {
      detailItemList[i].SetActive(false);
    }

    //再创建需要的面板
    string path = GamePath.S_PATH_UI + PREFAB_MOREDETAILITEM;
    for (int i = 0; i < itemname.Count; i++) {
      // A new object is made only when the cache has nothing at index i, so the cache grows to the
      // largest count ever requested. texname must have at least as many entries as itemname.
      if (detailItemList.Count <= i)
      {
        // Grid slot from the index: i = 3 gives x = -210 + 1 * 170 = -40 and y = 40 + 1 * -70 =
        // -30. The object name is the prefab name plus the index.
        GameObject obj = ResourceManager.CreatePrefabToParent(path, this.transform, strPosX + (i % perRowItem) * lengthX, strPosY + (i / perRowItem) * lengthY ,PREFAB_MOREDETAILITEM + i);
        MoreDetailPartItem script = obj.GetComponent<MoreDetailPartItem>();
        script.setMoreDetailPartItem(itemname[i], texname[i], type);
        detailItemList.Add(obj);
      }
      else
      {
        detailItemList[i].GetComponent<MoreDetailPartItem>().setMoreDetailPartItem(itemname[i], texname[i], type);
      }
    }
  }

  public int GetPanelHeight() {
    return bg.height;
  }
}
