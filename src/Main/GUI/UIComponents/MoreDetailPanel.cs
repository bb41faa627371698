/*
 * Builds the "more detail" popup for the item selected in the bag, but only when that item is
 * equipment. RefreshInfo gathers up to three groups of entries: owned equipment that lists the
 * selected one as a source, heroes that can equip it, and map points where it can be obtained. It
 * puts every entry's name and icon into two shared flat lists and records a title, type and count
 * for each non-empty group. It then fills one pooled part prefab per group with that group's slice
 * of the flat lists and stacks the parts downward. Quit closes the popup by playing its scale
 * tween in reverse and hiding the object when the tween finishes.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoreDetailPanel : MonoBehaviour
{
    /// <summary>
    /// Parent transform for the part prefabs created in RefreshInfo.
    /// </summary>
    public UIPanel DetailItemList;//part列表

    public UISprite btn_quit1;
    public UISprite btn_quit2;

    /// <summary>
    /// Group titles; RefreshInfo reads index 0, 1 and 2 for the equipment, hero and map point
    /// groups in that order.
    /// </summary>
    private string[] PartPanelTitle = new string[]{
        "可合成装备","可装备英雄","获得途径"
    };

    private string PREFAB_MOREDETAILPARTPANEL = "MoreDetailPartPanel";

    /// <summary>
    /// Y position where the next part is placed; RefreshInfo resets it to strPosY on every call.
    /// </summary>
    private int lastPartPanelY;

    private int strPosY = 100;//item y 轴初值
    private int lengthY = 70;//相邻item 间距

    /// <summary>
    /// Pool of part objects kept across refreshes; element i shows group i, and objects beyond the
    /// current group count stay hidden.
    /// </summary>
    private List<GameObject> panelList;
    /// <summary>
    /// partCountList, partTypeList and partList hold one entry per non-empty group, in the same
    /// order; the counts add up to the length of nameList and texList.
    /// </summary>
    private List<int> partCountList;
    private List<int> partTypeList;
    private List<string> partList;
    private List<string> nameList;
    private List<string> texList;
    private TweenScale CloseAnimation;

    void Start()
    {
        UtilManager.SetClipPanelWork(transform.parent);//让点击商店时背景以外panel不可被操作
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit1.transform), Quit);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit2.transform), Quit);
       
    }

    public void RefreshInfo()
    {
        // The first call allocates the lists; later calls hide every pooled part and clear the
        // data, so a group that is gone leaves no visible part.
        if (panelList == null)
        {
            panelList = new List<GameObject>();
            partCountList = new List<int>();
            partTypeList = new List<int>();
            partList = new List<string>();
            nameList = new List<string>();
            texList = new List<string>();
        }
        else 
        {
            foreach (GameObject go in panelList)
            {
                go.SetActive(false);
            }

            partCountList.Clear();
            partTypeList.Clear();
            partList.Clear();
            nameList.Clear();
            texList.Clear();
        }

        // Only EQUIP_TYPE items are filled in; for any other type every part stays hidden.
        int curItemType = BagPanel.instance_.selectItem.curItemType;
        PlayerInfo playerinfo = UtilManager.GetPlayerInfo();
        string strPath = GamePath.S_PATH_UI + PREFAB_MOREDETAILPARTPANEL;
        lastPartPanelY = strPosY;//item 初始位置

        if (curItemType == BagItem.EQUIP_TYPE)
        {
            CEquipInfo cei = BagPanel.instance_.selectItem.GetBagEquipInfo();
            int num = 0;

            foreach (Save2DBStr es in playerinfo.equips)
            {

                CEquipInfo proviso = DataManager.GetEquipInfo((uint)es.first);
                // An owned equipment adds one entry for each matching source id, so it can appear
                // more than once.
                for (int i = 0; i < proviso.sourceIds.Count; i++)
                {
                    if ((uint)proviso.sourceIds[i].first == cei.id)// 如果是合成必须的装备
                    {
                        num++;//装备计数
                        nameList.Add(proviso.name);
                        texList.Add(proviso.iconId.ToString());
                    }
                }
            }
            //"可合成装备";
            if (num > 0)
            {
                partList.Add(PartPanelTitle[0]);
                partTypeList.Add(BagMoreDetailPart.DETAIL_EQUIP);
                partCountList.Add(num);

                num = 0;//计数清零
            }
            //"可装备英雄";
            for (int i = 0; i < cei.equipHeroids.Count; ++i)
            {
                num++;
                CHeroInfo cheroinfo = DataManager.GetHeroInfo((uint)cei.equipHeroids[i].first);
                nameList.Add(UtilManager.showHeroName(cheroinfo.name, (byte)cei.equipHeroids[i].second));
                // The hero icon key is the hero id, where the other groups use an icon id.
                texList.Add(cheroinfo.id.ToString());
            }
            //加入英雄list
            if (num > 0)
            {
                partList.Add(PartPanelTitle[1]);
                partTypeList.Add(BagMoreDetailPart.DETAIL_HERO);
                partCountList.Add(num);

                num = 0;//计数清零
            }

            //"获得途径";
            for (int i = 0; i < cei.tujing.Count; ++i)
            {
                num++;
                CMapPoint cmappoint = DataManager.GetMapPoint((uint)cei.tujing[i]);
                nameList.Add(cmappoint.name);
                texList.Add(cmappoint.icon.ToString());
            }
            //加入途径list
            if (num > 0)
            {
                partList.Add(PartPanelTitle[2]);
                partTypeList.Add(BagMoreDetailPart.DETAIL_MAPPOINT);
                partCountList.Add(num);

                num = 0;//计数清零
            }

            // Start of the current group in the flat lists; with counts 2, 3 and 1 the slices are
            // [0,2), [2,5) and [5,6).
            int curIndex = 0;
            for (int i = 0; i < partList.Count; ++i)
            {
                // The pool is grown only when it is shorter than the group count; otherwise an
                // existing part is reactivated and refilled.
                if (panelList.Count <= i)
                {
                    GameObject obj = ResourceManager.CreatePrefabToParent(strPath, DetailItemList.transform, 0, 0, " ");//生成预制
                    BagMoreDetailPart part = obj.GetComponent<BagMoreDetailPart>();
                    panelList.Add(obj);
                    List<string> tempStr = nameList.GetRange(curIndex, partCountList[i]); //一个part的每个item的名字列表
                    List<string> tempTex = texList.GetRange(curIndex, partCountList[i]);//一个part的每个item的图标列表
                    part.CreateMoreDetailPartItem(partList[i], tempStr, tempTex, partTypeList[i]);//部件内容生成

                    obj.transform.localPosition = new Vector3(0, lastPartPanelY, 0);//位置更新
                    int panelHeigh = part.GetPanelHeight();//获得本部件高度，生成下一个部件需要
                    // With a part at y 100 and height 200, the next part goes to 100 - (200 + 70)
                    // = -170.
                    lastPartPanelY = (int)obj.transform.localPosition.y - (panelHeigh + lengthY);//下一个Part初始与本Part的Panel距离
                }
                else 
                {
                    GameObject obj = panelList[i];
                    obj.SetActive(true);
                    BagMoreDetailPart part = obj.GetComponent<BagMoreDetailPart>();
                    List<string> tempStr = nameList.GetRange(curIndex, partCountList[i]); //一个part的每个item的名字列表
                    List<string> tempTex = texList.GetRange(curIndex, partCountList[i]);//一个part的每个item的图标列表
                    part.CreateMoreDetailPartItem(partList[i], tempStr, tempTex, partTypeList[i]);//部件内容生成

                    obj.transform.localPosition = new Vector3(0, lastPartPanelY, 0);//位置更新
                    int panelHeigh = part.GetPanelHeight();//获得本部件高度，生成下一个部件需要
                    lastPartPanelY = (int)obj.transform.localPosition.y - (panelHeigh + lengthY);//下一个Part初始与本Part的Panel距离
                    
                }
              
                curIndex += partCountList[i]; //一个part的大小作为索引增量
            }
        }
    }





    private void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        // The TweenScale is read on each quit; PlayReverse runs the opening scale backward to
        // close the popup.
        CloseAnimation = this.gameObject.GetComponent<TweenScale>();
        CloseAnimation.PlayReverse();
        CloseAnimation.AddOnFinished(QuitAnimationFinished);
    }

    void QuitAnimationFinished()
    {
        // Unregisters the finish callback that Quit added before hiding the popup, so the hide
        // step is not left registered for the next close.
        CloseAnimation.RemoveOnFinished(new EventDelegate(QuitAnimationFinished));
        this.gameObject.SetActive(false);
    }
}
