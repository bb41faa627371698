/*
 * Shows a locked hero's shard progress, as owned count against required count, and one row per map
 * location where its shards drop. The three buttons each destroy the panel. Rows are pooled in
 * tujingList; map ids whose data is not cached locally are requested from the server, and
 * CreateFromList fills the rows, either at once or through GetMapInfoUintRet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroDetail_Null : MonoBehaviour
{
    public UILabel hero_name;
    public UITexture hero_head;
    public UILabel hero_combineCount;
    public UILabel hero_combineMaxCount;

    public UISprite btn_quit1;
    public UISprite btn_quit2;
    public UISprite btn_quit3;

    private int strPosY = 60;
    private int lengthY = 90;
    /// <summary>
    /// Overwritten for each hero with its number of drop locations.
    /// </summary>
    private int curGetHeroPos = 3;

    List<GameObject> tujingList = new List<GameObject>();

    static public HeroDetail_Null instance_ = null;

    private List<uint> getMapPointList = new List<uint>();
    private string PREFAB_FROMITEM = "HeroDetail_From";
    void Start()
    {
        instance_ = this;
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(this.btn_quit1.transform), Quit, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(this.btn_quit2.transform), Quit, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(this.btn_quit3.transform), Quit, 0);
    }

    // Update is called once per frame
    void Update()
    {

    }
    #region 英雄没有解锁的碎片状态
    /// <summary>
    /// Ensures one pooled row per drop location and sorts the map ids. Cached ids are added to
    /// getMapPointList during the loop, and uncached ids are appended afterwards by
    /// GetMapInfoUnitSen, so rows list cached locations first.
    /// </summary>
    public void setHeroDetail_Null(CHeroInfo hero)
    {
        string fileName = GamePath.S_PATH_UI + PREFAB_FROMITEM;
        hero_head.mainTexture = ResourceManager.GetHeroHeadTexture(hero.id.ToString(), false);
        hero_name.text = hero.name;
        hero_combineCount.text = GameCenter.instance_.playerMgr_.GetSuipianHeroCount(hero.id).ToString();
        CSuipianInfo suipianInfo = DataManager.GetSuipianInfoByChangeID(hero.id);
        hero_combineMaxCount.text = suipianInfo.count.ToString();

        curGetHeroPos = suipianInfo.tujing.Count;

        List<uint> maps = new List<uint>();
        for (int i = 0; i < curGetHeroPos; i++)
        {
            GameObject go = null;
            if (i >= tujingList.Count)
            {
                go = ResourceManager.CreatePrefabToParent(fileName, transform, 0, strPosY - i * lengthY, PREFAB_FROMITEM + i);
                tujingList.Add(go);
            }
            else
            {
                go = tujingList[i];
            }

            CMapPoint map = DataManager.GetMapPoint((uint)suipianInfo.tujing[i]);
            if (UtilManager.MapList_Data[(int)map.id - 1] == null)
            {
                maps.Add(map.id);
            }
            else
            {
                getMapPointList.Add(map.id);
            }
        }

        if (maps.Count > 0)
        {
            this.GetMapInfoUnitSen(maps);
        }
        else
        {
            this.CreateFromList();
        }
    }
    #endregion

    #region 获取服务器地图信息
    /// <summary>
    /// Appends to getMapPointList instead of replacing it, so the cached ids gathered earlier are
    /// kept. It then sends the count as a ushort and each id as a uint.
    /// </summary>
    private void GetMapInfoUnitSen(List<uint> mapsList)
    {
        if (mapsList == null)
        {
            return;
        }
        getMapPointList.AddRange(mapsList);

        BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.GET_MAP_UINTS);

        bs.WriteUShort((UInt16)mapsList.Count);
        foreach (uint mapID in mapsList)
        {
            bs.WriteUint(mapID);
        }
        GameCenter.instance_.network_.StreamToServer(bs);
    }
    public void GetMapInfoUintRet()
    {
        CreateFromList();
    }

    /// <summary>
    /// Fills the first getMapPointList.Count rows through GetServerMapPoint, hides the rest and
    /// clears the list for the next hero.
    /// </summary>
    private void CreateFromList()
    {
        for (int i = 0; i < tujingList.Count; i++)
        {
            if (i < getMapPointList.Count)
            {
                tujingList[i].GetComponent<HeroFromItem>().setFromItem(UtilManager.GetServerMapPoint(getMapPointList[i]));
                tujingList[i].SetActive(true);
            }
            else
            {
                tujingList[i].SetActive(false);
            }
        }
        getMapPointList.Clear();
    }
    #endregion

    #region 按钮回调
    void Clear()
    {
        // Destroys the whole panel object, which is what every quit button does.
        Destroy(gameObject);
    }
    void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        Clear();
    }
    #endregion


}
