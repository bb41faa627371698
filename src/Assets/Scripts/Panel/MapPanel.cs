/*
 * Shows the campaign map screen for normal or hard mode, one map page at a time, with gate icons,
 * a row of page points, a bouncing arrow over the current gate and left/right paging. Opening or
 * switching mode goes through ChangeMapType, which works out the current map and gate from
 * UtilManager's progress counters. It then either asks the server for that map's gate records
 * (MapInfoSen) and waits for MapInfoRet, or goes straight to RefreshMapInfo to rebuild icons, page
 * points and buttons. Paging by drag or button changes curMap, slides three background textures
 * through the slots -920/0/920 and checks again whether server data is needed. Gate records are
 * kept in the shared UtilManager.MapList_Data, indexed by gate id minus one, and a null entry for
 * a map's first gate means that map has not been fetched yet.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapPanel : MonoBehaviour {
    /// <summary>
    /// Mode flags passed to ChangeMapType and sent as the flag of the mode button clicks. Hard maps
    /// are numbered after all normal maps, so hard curMap values start at
    /// DataManager.GetMapInfoCount(MAP_NORMAL).
    /// </summary>
    public static int MAP_NORMAL = 0;
    public static int MAP_HARD = 1;
    /// <summary>
    /// X position a background texture jumps to when it wraps from one end of the three-slot strip
    /// to the other, instead of tweening across the screen.
    /// </summary>
    private int mapRightOverX = 920;
    private int mapLeftOverX = -920;
    /// <summary>
    /// Slot (0 left, 1 centre, 2 right) held by each entry of tex_map. The texture whose value is 1
    /// shows the current map and carries ItemList.
    /// </summary>
    private int[] mapIdx = {0, 1, 2};
    /// <summary>
    /// Local X of each slot, indexed by the values in mapIdx.
    /// </summary>
    private int[] mapPos = {-920, 0, 920};
    /// <summary>
    /// Tween duration in seconds for one page move.
    /// </summary>
    private float moveSpeed = 0.6f;
    private int curMapType = MAP_NORMAL;
    /// <summary>
    /// Layout of the page points: the point for map i sits at pStartX + i * pLengthX, so the third
    /// point (i = 2) lands at (-120, -265).
    /// </summary>
    private int pStartX = -200;
    private int pLengthX = 40;
    private int pStartY = -265;
    private string PREFAB_MAPITEM = "MapItem";
    private string PREFAB_MAPLISTPOINT = "MapListPoint";
    private string PREFAB_MAPINFOPANEL = "MapInfoPanel";
    /// <summary>
    /// Map index forced by OpenTo; -1 means a normal opening from saved progress. When set,
    /// GetCurServerMapID keeps this map, and setMapArrow shows the looping "TujingArrow" animation
    /// instead of the bouncing arrow.
    /// </summary>
    private int tujingMapID = -1;
    /// <summary>
    /// Window size MapInfoRet uses when picking map indices that count as loaded. With 1, the half
    /// window perSendMap/2 is 0, so the first pass accepts only curMap itself.
    /// </summary>
    private int perSendMap = 1;

    public UILabel map_name;
    public UISprite map_kuang;
    public GameObject Map;
    public UITexture[] tex_map;
    public UIPanel ItemList;
    public UIPanel ItemPointList;
    public UISprite btn_normal;
    public UISprite btn_hard;
    public UISprite btn_left;
    public TweenPosition tween_left;
    public UISprite btn_right;
    public TweenPosition tween_right;
    public UISprite btn_quit;

    /// <summary>
    /// Last drag vector from DragDir, or (flag, 0) from the arrow buttons. Only the sign of X
    /// matters to MoveMap, and it is zeroed after each move.
    /// </summary>
    private Vector2 drapPos;
    /// <summary>
    /// Pending page steps: positive for moves toward lower map indices, negative toward higher
    /// ones. MoveMap resets it when the direction changes, and IsMapMoveOver uses up one step per
    /// animation.
    /// </summary>
    private int curDeltaIdx = 0;
    /// <summary>
    /// Zero-based index of the map on screen; DataManager map ids are this plus one.
    /// </summary>
    public int curMap = 0;
    /// <summary>
    /// Map shown before the latest page move; CreateMapItem compares it with curMap to tell a first
    /// build from a page change.
    /// </summary>
    private int oldMap = 0;
    /// <summary>
    /// Gate icon components, reused across maps and grown as needed; surplus entries are blanked
    /// rather than destroyed.
    /// </summary>
    private List<MapItem> MapList_Item;
    private List<UISprite> MapList_Point;
    private int TotalMapPoint = 0;
    private TweenPosition movingMap;

    public GameObject MapArrow;
    public TweenPosition MapArrowScript;
    /// <summary>
    /// Gate id the arrow points at; isMapGateOpen also uses it as the highest open normal gate.
    /// </summary>
    private uint curMapPoint;//当前闯关进度
    private Vector3 curMapArrowPos;
    public uint mapID;
    /// <summary>
    /// Lowest and highest map index taken as loaded by the last MapInfoRet. Reaching either bound
    /// while paging triggers another data check.
    /// </summary>
    private int minMoveID;
    private int maxMoveID;
    /// <summary>
    /// True while the gate-detail panel is open. Start passes its inverse to SetMapOpen, so the map
    /// controls stay hidden if the panel is already up.
    /// </summary>
    public bool isOpenMapInfo;
    public PowerScript power;

    /// <summary>
    /// Most recently started instance; setActive, Quit_MapInfo and Open check it before acting.
    /// </summary>
    public static MapPanel instance_;

    /// <summary>
    /// Sets up lists and counts before ChangeMapType can build icons. The mode is picked here only
    /// when no target map was set through tujingMapID.
    /// </summary>
    void Start() {
        instance_ = this;
        MapList_Point = new List<UISprite>();
        MapList_Item = new List<MapItem>();
        TotalMapPoint = DataManager.GetAllMapPointCount();
        // Keeps the arrow hidden until setMapArrow decides to show it.
        setMapBtnActive(false);
        SetMapOpen(!isOpenMapInfo);
        if (tujingMapID == -1) {
            ChangeMapType(MAP_NORMAL);
        }

        DragPanelManager.CreateDragPanel(transform);
        UtilManager.SetClipPanelWork(transform);
        for (int i = 0;i < tex_map.Length;i++) {
            // Each background texture gets a drag listener, which records the direction, and a
            // press listener that acts on it. MoveMap returns when obj is true, so only the call
            // carrying false moves the page.
            CtrlEventManager.AddDragListen(UtilManager.GetFullName(tex_map[i].transform), DragDir, 0);
            CtrlEventManager.AddPressListen(UtilManager.GetFullName(tex_map[i].transform), MoveMap, 0);
        }
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit.transform), Quit, 0);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_normal.transform), ChangeMap, MAP_NORMAL);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_hard.transform), ChangeMap, MAP_HARD);
        // The left button passes +1 and the right passes -1, the same sign a drag would have: a
        // positive X pages back.
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_left.transform), ClickToMoveMap, 1);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_right.transform), ClickToMoveMap, -1);
        LeftRightArrowAnimation();
    }

    /******初始化*******/
    //获得当前地图id 
    private void GetCurServerMapID(int type) {
        // Uses the last cleared gate of the chosen mode as the starting point for curMapPoint.
        uint id = 0;
        if (type == MAP_NORMAL) {
            id = UtilManager.curNormalGatePoint;
        } else if (type == MAP_HARD) {
            id = UtilManager.curHardGatePoint;
        }
        UtilManager.Log("初始id:" + id);
        // When progress exists, the cursor usually steps one gate past the last cleared one. It
        // steps when id is below DataManager.GetMapAllPoint(m), or when the next map's level is
        // reached and gate id+1 belongs to another map. For example, with id 7 and
        // GetMapAllPoint(m) returning 10, the cursor becomes 8.
        if (id != 0) {
            int m = (int)DataManager.GetMapPoint(id).map;		 


		
			 bool isNextMapOpen = isGateLVEnough(m+1);  
				
			  // Keeps id+1 below the total gate count, so DataManager.GetMapPoint(id+1) stays
			  // inside the table.
			  if((id+1) < DataManager.GetAllMapPointCount()) {//到达最大值
					if( ( id < DataManager.GetMapAllPoint((uint)m) ) || isNextMapOpen && m != DataManager.GetMapPoint(id+1).map) { //处于第2关及以上，已通关之前关卡,
				      id += 1;  
					}		  
			  }                                        

            CMapPoint curPoint = DataManager.GetMapPoint(id); ;
            // Map ids in the data are one-based, so the gate's map id minus one gives curMap.
            curMap = (int)curPoint.map - 1;
   
        } else {//未玩当前战役
            // With no hard progress, curMap jumps to the first hard map, whose index equals the
            // normal map count, and the cursor goes to the first gate after all normal gates. With
            // 10 normal maps and 60 normal gates, that is curMap 10 and id 61.
            if (type == MAP_HARD) {
                curMap = DataManager.GetMapInfoCount(MAP_NORMAL);
                id = (uint)(DataManager.GetMapPointCount(MAP_NORMAL) + 1);
            } else {
                curMap = 0;
                id = 1;
            }          
        }
        UtilManager.Log("最终id:" + id);
        // A target map from OpenTo overrides the map index and leaves the curMapPoint that OpenTo
        // set untouched.
        if (tujingMapID != -1)
            curMap = tujingMapID;
        else
            curMapPoint = id;
        UtilManager.Log("当前地图：" + curMap);
    }

    //刷新地图按钮
    private void RefreshMapBtn() {
        //第一张地图或最后一张地图
        if (curMap == 0 || curMap == DataManager.GetMapInfoCount(MAP_NORMAL)) {
            btn_left.gameObject.SetActive(false);
            btn_right.gameObject.SetActive(true);
	    }		
	    else if ((curMap == DataManager.GetMapInfoCount(MAP_NORMAL) - 1) || (curMap == DataManager.GetAllMapInfoCount() - 1)) {			
	    	btn_right.gameObject.SetActive(false);
            btn_left.gameObject.SetActive(true);
        } else {
            btn_left.gameObject.SetActive(true);
            btn_right.gameObject.SetActive(true);
        }
		
		// One-based id of the map after the current one, curMap + 2, held at the current map when
		// already at the end. For curMap 3 this is map 5.
		int nextMapID = (curMap + 2) <= (DataManager.GetAllMapInfoCount()) ? (curMap + 2) : (curMap + 1);  //下一张地图的第一点id
		CMapInfo nextMapInfo = DataManager.GetMapInfo((uint)nextMapID);
		map_point rightItem = UtilManager.GetServerMapPoint(
		curMapPoint);
		
		
		// Hides the right button until progress reaches the next map. That happens when the cursor
		// is before the gate just ahead of the next map's first gate, or on that gate while its
		// server state is still 0. If the next map starts at gate 21, cursor 19 hides the button,
		// and cursor 20 hides it only while gate 20 has state 0.
		if( ( nextMapInfo.point[0] - 1 > curMapPoint ) ||	(( nextMapInfo.point[0] - 1 == curMapPoint ) &&  (rightItem.state == 0) ) ) {	    		
		    btn_right.gameObject.SetActive(false);        
		}
        //战役模式
        if (curMapType == MAP_NORMAL) {
            btn_normal.color = Color.yellow;
            btn_hard.color = Color.white;
        } else if (curMapType == MAP_HARD) {
            btn_normal.color = Color.white;
            btn_hard.color = Color.yellow;
        }

        //困难战役开启条件
        if (!isHardGateOpen()) {
             btn_hard.color = Color.gray;
        }
    }

    //地图点位列表
    private void CreateMapList() {
        string mapListPointPath = GamePath.S_PATH_UI+PREFAB_MAPLISTPOINT;
        if (MapList_Point == null) {
			MapList_Point = new List<UISprite>();
		}
        // One point per map of the current mode. Existing sprites are reset to "mp_black" and
        // missing ones created, so switching modes only grows the list. The current map's point is
        // then lit.
        for (int i = 0; i < DataManager.GetMapInfoCount(curMapType); i++) {
            if (i >= MapList_Point.Count) {
                GameObject mapPoint = ResourceManager.CreatePrefabToParent(mapListPointPath, ItemPointList.transform, pStartX + i * (pLengthX), pStartY, " ");
                UISprite mapPointSprite = mapPoint.GetComponent<UISprite>();                               
                MapList_Point.Add(mapPointSprite);
            } else {
                MapList_Point[i].spriteName = "mp_black";
            }
		
            if (curMapType == MAP_NORMAL) {
                if (i == curMap)
                    MapList_Point[i].spriteName = "mp_light";
            } else if (curMapType == MAP_HARD) {
                // Hard maps are numbered after normal ones, so the point index is curMap minus the
                // normal map count.
                if (i == (curMap - DataManager.GetMapInfoCount(MAP_NORMAL)))
                    MapList_Point[i].spriteName = "mp_light";
            }
        }
    }

    /******按钮点击*******/
    //显示地图
    private void ChangeMap(CtrlEventAcceptor acceptor, int flag, System.Object obj) {
        // Runs before flag is read, so while the first hard map's level is unmet, either mode
        // button only shows the level tip.
        if (!isHardGateOpen()) {
            string msg = string.Format("需要战队等级达到{0:d}级方可开启", UtilManager.JYLv);
            UtilManager.IsNullTips(null, msg);
            return;
        }
        ChangeMapType(flag);
    }

    /// <summary>
    /// Both branches do the same work. When a fetch was sent, the redraw waits for MapInfoRet to
    /// handle the reply.
    /// </summary>
    private void ChangeMapType(int type) {
        curMapType = type;
        bool hadNewMapData = false;
        if (curMapType == MAP_NORMAL) {
            GetCurServerMapID(type);
            hadNewMapData = isGetNewMapData();
        } else if (curMapType == MAP_HARD) {
            GetCurServerMapID(type);
            hadNewMapData = isGetNewMapData();
        }
        if (!hadNewMapData) {
            RefreshMapInfo();
        }
    }

    /// <summary>
    /// Shows or hides only the arrow; SetMapOpen covers the other map controls.
    /// </summary>
    private void setMapBtnActive(bool active) {
        MapArrow.gameObject.SetActive(active);
    }
    //生成地图
    private void CreateMapItem() {
        //设置地图
        for (int i = 0; i < mapIdx.Length; i++) {
            if (mapIdx[i] == 1) {
                CMapInfo mapInfo = DataManager.GetMapInfo((uint)(curMap + 1));
                tex_map[i].mainTexture = ResourceManager.GetGateMapTexture(mapInfo.bg);
            }
        }

        //创建关卡图标
        string mapItemPath = GamePath.S_PATH_UI+PREFAB_MAPITEM;
        // The map's gate ids are stored as floats and cast to uint for every lookup.
        List<float> curMapList = DataManager.GetMapInfo((uint)(curMap + 1)).point;
        int oldMapCount = 0;
        if (curMap != oldMap) {//防止刚打开地图界面时，减去下一张地图点数
            oldMapCount = DataManager.GetMapInfo((uint)(oldMap + 1)).point.Count;
        }

        int curMapCount = curMapList.Count;

        if (MapList_Item == null) {
            MapList_Item = new List<MapItem>();
        }
        // Reuse pass over the larger of the existing and needed counts. Missing icons are created,
        // surplus ones get a null record and lose their click, and the rest are moved to their
        // gate's icon position and rebound. With 8 icons and a 6-gate map, icons 6 and 7 are
        // blanked.
        if (MapList_Item.Count > 0) {//地图已存在
            int count = MapList_Item.Count > curMapCount ? MapList_Item.Count : curMapCount;
            for (int i = 0; i < count; i++) {
                if (i >= MapList_Item.Count) {
                    CMapPoint point = DataManager.GetMapPoint((uint)curMapList[i]);
                    GameObject item = ResourceManager.CreatePrefabToParent(mapItemPath, ItemList.transform, point.iconX, point.iconY, PREFAB_MAPITEM + i);
                    MapItem itemsc = item.GetComponent<MapItem>();
                    map_point mapPoint = GetServerMapItemInfo((uint)curMapList[i]);
                    bool isMapPointOpen = isMapGateOpen(i);
                    itemsc.setMapItem(mapPoint, isMapPointOpen);
                    MapList_Item.Add(itemsc);
                    // The click reaches OpenMapInfo with this icon as acceptor; its MapItem
                    // identifies the gate.
                    CtrlEventManager.AddClickListen(UtilManager.GetFullName(item.transform), OpenMapInfo, 0);
                } else if (i >= curMapCount) {
                    MapList_Item[i].setMapItem(null, false);
                    CtrlEventManager.RemoveCallBack(UtilManager.GetFullName(MapList_Item[i].transform), CtrlEventId.ON_CLICK);
                } else {
                    map_point mapPoint = GetServerMapItemInfo((uint)curMapList[i]);
                    CMapPoint point = DataManager.GetMapPoint((uint)curMapList[i]);
                    bool isMapPointOpen = isMapGateOpen(i);
                    MapList_Item[i].setMapItem(mapPoint, isMapPointOpen);
                    MapList_Item[i].transform.localPosition = new Vector3(point.iconX, point.iconY);
                    CtrlEventManager.AddClickListen(UtilManager.GetFullName(MapList_Item[i].transform), OpenMapInfo, 0);
                }
            }
        } else {//地图不存在
            for (int i = 0; i < curMapCount; i++) {
      
                    CMapPoint point = DataManager.GetMapPoint((uint)curMapList[i]);
               
             
                GameObject item = ResourceManager.CreatePrefabToParent(mapItemPath, ItemList.transform, point.iconX, point.iconY, PREFAB_MAPITEM + i);
                MapItem itemsc = item.GetComponent<MapItem>();
                map_point mapPoint = GetServerMapItemInfo((uint)curMapList[i]);
                bool isMapPointOpen = isMapGateOpen(i);
                itemsc.setMapItem(mapPoint, isMapPointOpen);
                MapList_Item.Add(itemsc);
                CtrlEventManager.AddClickListen(UtilManager.GetFullName(item.transform), OpenMapInfo, 0);
            }
        }
        // The arrow is placed by searching MapList_Item, so it has to run after the icons are set.
        setMapArrow();
    }

    private void setMapArrow() {
        //选择关卡
        CMapPoint curPoint = DataManager.GetMapPoint(curMapPoint);
        MapItem curItem = null;
        foreach (MapItem item in MapList_Item) {
			// Blanked icons carry a null record and cannot match.
			if (item.MapPointInfo == null) {
				continue;
			}
            if (curMapPoint == item.MapPointInfo.point) {
                curItem = item;
                break;
            }
        }
        // In a normal opening the arrow shows only over an open gate. It is raised by the icon's
        // drawn height plus 10 and bounces 30 units upward, with PlayMapArrow reversing the tween
        // after each leg.
        if (tujingMapID == -1) {
            if (curItem == null || curItem.isMapPointOpen == false) {
                MapArrow.SetActive(false);
                return;
            }

            MapArrow.SetActive(true);
            float upY = Mathf.Abs(curItem.GetComponent<UITexture>().drawingDimensions.y)+10;
            curMapArrowPos = new Vector3(curPoint.iconX, curPoint.iconY + upY);
            MapArrow.transform.localPosition = curMapArrowPos;
            MapArrowScript.from = MapArrow.transform.localPosition;
            MapArrowScript.to = new Vector3(MapArrow.transform.localPosition.x, MapArrow.transform.localPosition.y + 30f);
            MapArrowScript.duration=0.5f;
            MapArrowScript.PlayForward();
            MapArrowScript.AddOnFinished(new EventDelegate(new EventDelegate.Callback(PlayMapArrow)));
        } else {
            // In a targeted opening the animated TujingArrow takes over, shown only when the
            // target gate lies on the current map. It is created on first use and later switched
            // on again.
            MapArrow.SetActive(false);
            GameObject tujingArrow = AnimationFrameManager.GetAnimationFrame("TujingArrow");
            if (curPoint.map != curMap + 1) {
                AnimationFrameManager.GetAnimationFrame("TujingArrow").SetActive(false);
                return;
            }
            if (tujingArrow != null) {
                AnimationFrameManager.GetAnimationFrame("TujingArrow").SetActive(true);
            }
            if (tujingArrow == null) {
                string path = "other/FirstHelp";
                AnimationFrameManager.CreateAnimationSprite("TujingArrow", path, MapArrow.transform.parent
                    , curPoint.iconX, curPoint.iconY, 1f, 30, 0);
                AnimationFrameManager.Play("TujingArrow", AnimationFrameManager.ANITYPE_LOOP, 25, null);
            }
        }
    }

    /// <summary>
    /// Reversing on each finish keeps the arrow bouncing with no end.
    /// </summary>
    private void PlayMapArrow() {
        MapArrowScript.Toggle();
    }
    //播放箭头
    private void LeftRightArrowAnimation() {
        // Both paging buttons drift 15 units outward and back without end, since each finished
        // tween flips its own direction.
        tween_left.from = btn_left.transform.localPosition;
        tween_left.to = new Vector3(btn_left.transform.localPosition.x - 15, btn_left.transform.localPosition.y);
        tween_left.duration=0.5f;
        tween_left.PlayForward();	
        tween_left.AddOnFinished(new EventDelegate(new EventDelegate.Callback(PlayLeftArrow)));
        
		tween_right.from = btn_right.transform.localPosition;
        tween_right.to = new Vector3(btn_right.transform.localPosition.x + 15, btn_right.transform.localPosition.y);
        tween_right.duration=0.5f;
        tween_right.PlayForward();	
        tween_right.AddOnFinished(new EventDelegate(new EventDelegate.Callback(PlayRightArrow)));	
    }
    private void PlayLeftArrow() {
        tween_left.Toggle();
    }

    private void PlayRightArrow() {
        tween_right.Toggle();
    }

    //判断点位是否开启
    private bool isMapGateOpen(int listIdx) {
        // Looks up the server record for the listIdx-th gate of the current map; unplayed gates
        // get a blank record.
        List<float> curMapList = DataManager.GetMapInfo((uint)(curMap + 1)).point;
        map_point mapPoint = GetServerMapItemInfo((uint)curMapList[listIdx]);
        bool isOpen = false;
        // A gate after gate 1 is open when its id is at or below curMapPoint. The first hard gate
        // (normal gate count plus one) is the exception: it depends only on the current map's
        // level requirement. A starless gate whose state is nonzero is then reported closed. With
        // cursor 12, gate 12 is open and gate 13 closed.
        if (mapPoint.point > 1) {
            if (mapPoint.point != DataManager.GetMapPointCount(MAP_NORMAL) + 1) {
                if (mapPoint.point <= curMapPoint) {
                    isOpen = true;
                }
            } else {
                isOpen = isGateLVEnough(curMap + 1);
            }
            CMapPoint info = DataManager.GetMapPoint(mapPoint.point);
            //不带有星星的关卡
            if (!info.hadStar) {
                if (mapPoint.state != 0) {
                    isOpen = false;
                }
            }
        }
        // Gate 1 is open whatever its record says.
        if (mapPoint.point == 1) {
            isOpen = true;
        }
        return isOpen;
    }
    //判断困难战役是否开启
    private bool isHardGateOpen() {
        bool isOpen = false;
        // Hard mode opens with the level requirement of the first hard map, whose one-based id is
        // the normal map count plus one.
        int mapID = DataManager.GetMapInfoCount(MAP_NORMAL);
        isOpen = isGateLVEnough(mapID + 1);
        return isOpen;
    }
    /// <summary>
    /// mapID is one-based; the map counts as open when the player level is at least its level
    /// requirement, so level 20 opens a map that asks for 20.
    /// </summary>
    private bool isGateLVEnough(int mapID) {
        bool isOpen = false;
        CMapInfo mapInfo = DataManager.GetMapInfo((uint)mapID);
        PlayerInfo playerInfo = UtilManager.GetPlayerInfo();
        if (playerInfo.level >= mapInfo.level) {
            isOpen = true;
        }
        return isOpen;
    }
    //打开关卡信息
    private void OpenMapInfo(CtrlEventAcceptor acceptor, int flag, System.Object obj) {
        MapItem mapItem = acceptor.GetComponent<MapItem>();
        // mapID is stored before the lock check, so it holds the last clicked gate even when that
        // gate stays closed.
        mapID = mapItem.MapPointInfo.point;
        if (mapItem.MapPointInfo.point != 1 && !mapItem.isMapPointOpen) {
            return;
        }

        // In a normal opening, a hard gate (type 1) needs its matching normal gate cleared, except
        // the first hard gate; the tip names that normal gate.
        if (mapItem.MapPointInfo.type == 1 && tujingMapID == -1) {
            uint mapPointID = DataManager.GetSameNormalMap(mapItem.MapPointInfo.point);
            map_point serverItem = UtilManager.GetServerMapPoint(mapPointID);
            CMapPoint mapPoint = DataManager.GetMapPoint(mapPointID);
            if (serverItem.state == 0 && mapItem.MapPointInfo.point != DataManager.GetMapPointCount(MAP_NORMAL) + 1) {//不是挑战missionid
                string msg = string.Format("请先通关普通关卡【{0:s}】", mapPoint.name);
                UtilManager.IsNullTips(null,msg);
                return;
            }
        }
        string mapInfoPath = GamePath.S_PATH_UI+PREFAB_MAPINFOPANEL;
        // Opens the detail panel over the map, then hides the map controls, which also rebinds the
        // quit button.
        GameObject mapInfo = ResourceManager.GetPrefabInstance(mapInfoPath, this.transform.parent, 0f, 0f, " ");
        mapInfo.GetComponent<MapInfoPanel>().setMapInfo(mapItem.MapPointInfo);
        mapInfo.SetActive(true);
        isOpenMapInfo = true;
        SetMapOpen(false);
    }
    /// <summary>
    /// Binds quit to Quit while the map is shown and to Quit_MapInfo while the detail panel covers
    /// it. Hiding also removes the TujingArrow animation.
    /// </summary>
    public void SetMapOpen(bool isOpen) {
        map_name.parent.gameObject.SetActive(isOpen);
        map_kuang.gameObject.SetActive(isOpen);
        btn_hard.gameObject.SetActive(isOpen);
        btn_normal.gameObject.SetActive(isOpen);
        btn_right.gameObject.SetActive(isOpen);
        btn_left.gameObject.SetActive(isOpen);
        MapArrow.SetActive(isOpen);
        if (isOpen) {
            CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit.transform), Quit, 0);
        } else {            
            CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit.transform), Quit_MapInfo, 0);
            AnimationFrameManager.DestroyAnimation("TujingArrow");
        }
    }

    //获得服务器地图点位信息
    private map_point GetServerMapItemInfo(uint mid) {
        // Linear search of the shared records, matched through DataManager's id for each record's
        // gate.
        foreach (map_point item in UtilManager.MapList_Data) {
            if (item == null) {
                continue;
            }
            CMapPoint point = DataManager.GetMapPoint(item.point);
            if (point.id == mid) {
                return item;
            }
        }
        //没有通关
        map_point m = new map_point();
        m.point = mid;
        m.star = 0;
        m.state = 0;
        return m;
    }

    //设置服务器地图点位信息
    public void SetServerMapItemInfo(uint mid, byte stars) {
        // Returns without updating when the current map's data is missing; isGetNewMapData has
        // then already sent a fetch.
        bool hadNewMapData = isGetNewMapData();
        if (hadNewMapData) {
            return;
        }
        foreach (map_point item in UtilManager.MapList_Data) {
			if (item == null) {
				continue;
			}
            if (item.point == mid) {
                // A 3-star record is left unchanged. Three stars set state 2, fewer stars raise
                // state 0 to 1, and the star count keeps its maximum. For state 1 with 2 stars, a
                // 3-star result gives state 2 with 3 stars.
                if (item.star == 3) break;
                if (stars != 0) {
                    if (stars == 3) {
                        item.state = 2;
                    } else if (item.state == 0) {
                        item.state = 1;
                    }

                    if (stars > item.star) {
                        item.star = stars;
                    }
                }
                // In hard mode saodang drops by one on any matching record below 3 stars, even
                // with 0 stars.
                if (curMapType == MAP_HARD) {
                    item.saodang--;
                }
                break;
            }
        }
    }

    //判断获取新地图数据
    private bool isGetNewMapData() {
        // Maps whose level is not reached are never fetched. Otherwise a null record for the map's
        // first gate, at gate id minus one, marks the map as unloaded: a request goes out and true
        // is returned so callers wait for MapInfoRet.
        bool isChange = false;
        if ( ! isGateLVEnough(curMap+1))   
            return isChange;
        CMapInfo myMap = DataManager.GetMapInfo((uint)(curMap + 1));
        int idx = (int)myMap.point[0] - 1;
        if (UtilManager.MapList_Data[idx] == null) {
            isChange = true;
            MapInfoSen();
        }
        return isChange;
    }
    private void MapInfoSen() {
        // Sends the map's position within its mode, then that plus the normal map count, the same
        // position in the hard list. With 10 normal maps and hard curMap 12, this sends 3 and 13.
        BinaryStream bs = new BinaryStream((ushort)MSGTYPE_C2LOGIC.GET_MAP);
        uint begId = 0;
        if (curMapType == MAP_NORMAL) {
            begId = (uint)(curMap + 1);
        } else if (curMapType == MAP_HARD) {
            begId = (uint)(curMap + 1 - DataManager.GetMapInfoCount(MAP_NORMAL));
        }
        bs.WriteUint(begId);
        bs.WriteUint(begId + (uint)DataManager.GetMapInfoCount(MAP_NORMAL));//发送困难模式数据
        GameCenter.instance_.network_.StreamToServer(bs);
    }

    //显示地图
    public void MapInfoRet(List<map_point> mapList) {
        // Finds which map indices now count as loaded, starting at the mode's first map and
        // stopping at the first map whose level is not reached. The first pass takes maps within
        // perSendMap/2 of curMap; the second adds maps up to perSendMap away until the window is
        // full. With perSendMap 1 and curMap 4 reachable, ids is [4] and both bounds are 4.
        List<int> ids=new List<int>();
        PlayerInfo pInfo = UtilManager.GetPlayerInfo();
        for (int i = DataManager.GetMapStartID(curMapType); i < DataManager.GetAllMapInfoCount(); i ++) {
            if (!isGateLVEnough(i + 1)) break;
            if (Mathf.Abs(curMap - i) <= perSendMap/2)
                ids.Add(i);
        } if (ids.Count < perSendMap) {
            for (int i = DataManager.GetMapStartID(curMapType); i < DataManager.GetAllMapInfoCount(); i ++) {
                if (!isGateLVEnough(i + 1)) break;
                if (Mathf.Abs(curMap - i) <= perSendMap && Mathf.Abs(curMap - i) > perSendMap/2) {
                    if (ids.Count == perSendMap)
                        break;
                    ids.Add(i);
                }
            }
        }
        minMoveID = ids[0];maxMoveID =ids[ids.Count-1];
        // Each record is stored at its gate id minus one, the same index isGetNewMapData checks.
        for (int i = 0; i < mapList.Count; i++) {
            int idx = (int)mapList[i].point - 1;
            UtilManager.MapList_Data[idx] = mapList[i];
        }
        RefreshMapInfo();
    }

    /// <summary>
    /// setActive also runs the first-help checks. Icons are built before the points and buttons,
    /// and setMapArrow runs inside CreateMapItem.
    /// </summary>
    private void RefreshMapInfo() {
        setActive(true);
        SetMapOpen(true);
        CMapInfo myMap = DataManager.GetMapInfo((uint)(curMap + 1));
        map_name.text = myMap.name;
        CreateMapItem();
        CreateMapList();
        RefreshMapBtn();
    }

    //地图移动
    private void ClickToMoveMap(CtrlEventAcceptor acceptor, int flag, System.Object obj) {
        // Only the right button (flag -1) checks the next map's level here; at the last map the
        // check falls back to the current map. The click then acts as a drag of (flag, 0) followed
        // by a release.
        if(flag < 0) {		
            int nextMapID = (curMap + 2) <= (DataManager.GetAllMapInfoCount()) ? (curMap + 2) : (curMap + 1);
            if (!isGateLVEnough(nextMapID)) {
                CMapInfo nextMapInfo = DataManager.GetMapInfo((uint)nextMapID);
                string msg = string.Format("{0:d}级开放", nextMapInfo.level);
                UtilManager.IsNullTips(null, msg);
                return;
            }   
        }        
        drapPos = new Vector2(flag, 0);
        MoveMap(null, 0, false);
    }

    private void DragDir(CtrlEventAcceptor acceptor, int flag, System.Object obj) {
        // obj carries the drag delta as a Vector2.
        drapPos = (Vector2)obj;
    }

    //移动地图
    private void MoveMap(CtrlEventAcceptor acceptor, int flag, System.Object obj) {
        // A press-down (obj true) or a release with no recorded direction does nothing.
        if ((bool)obj || drapPos.x == 0) {
            return;
        }
        oldMap = curMap;
        // A positive X pages back unless at the mode's first map, which is 0 for normal and the
        // normal map count for hard.
        if (drapPos.x > 0) {
            int preID = 0;
            if (curMapType == MAP_NORMAL) {
                preID = 0;
            } else if (curMapType == MAP_HARD) {
                preID = DataManager.GetMapInfoCount(MAP_NORMAL);
            }
            if (curMap > preID) {
                curMap--;
                if (curDeltaIdx < 0) {
                    curDeltaIdx = 1;
                } else {
                    curDeltaIdx++;
                }
            }
        } else {
            // A negative X pages forward only when the next index stays inside the mode, the
            // current map's last icon is open and the next map's level is reached.
            int nextID = 0;
            CMapInfo curMapInfo = DataManager.GetMapInfo((uint)(curMap + 1));
            if (curMapType == MAP_NORMAL) {
                nextID = DataManager.GetMapInfoCount(MAP_NORMAL);
            } else if (curMapType == MAP_HARD) {
                nextID = DataManager.GetAllMapInfoCount();
            }
            if (curMap + 1 < nextID && MapList_Item[curMapInfo.point.Count-1].isMapPointOpen && isGateLVEnough(curMap+2)) {
                curMap++;
                if (curDeltaIdx > 0) {
                    curDeltaIdx = -1;
                } else {
                    curDeltaIdx--;
                }
            }
        }
        // Cleared so the next press needs a fresh drag or button click.
        drapPos = new Vector2(0, 0);
        IsMapMoveOver();
    }
    private void IsMapMoveOver() {
        // At an edge of the loaded window the map data is checked first. If a fetch goes out, the
        // step count is left as is and the slide skipped; MapInfoRet later redraws the new map in
        // place.
        if (curDeltaIdx != 0) {
            if (curMap <= minMoveID || curMap >= maxMoveID) {
                bool hadNewMapData = isGetNewMapData();
                if (hadNewMapData) {
                    return;
                }
            }
            // Animates one step, moves the count one toward zero, then redraws the page.
            MoveMapAnimation();
            if (curDeltaIdx > 0) {
                curDeltaIdx--;
            } else if (curDeltaIdx < 0) {
                curDeltaIdx++;
            }
            RefreshMapInfo();
        }
    }
    //移动动画
    private void MoveMapAnimation() {
        // Moves each texture one slot in the step's direction. A texture that falls off an end
        // jumps to the far side without a tween. On a forward step (-1), slot 0 jumps to 920 as
        // slot 2, slot 1 tweens from 0 to -920 and slot 2 from 920 to 0.
        int i = 0;
        foreach (UITexture element in tex_map) {
            int curPos = mapPos[mapIdx[i]];
            // Dividing by the absolute value keeps only the sign; IsMapMoveOver only calls this
            // with a nonzero count.
            mapIdx[i] += curDeltaIdx / Mathf.Abs(curDeltaIdx);
            if (mapIdx[i] < 0) {
                mapIdx[i] = 2;
                element.transform.localPosition = new Vector3(mapRightOverX, element.transform.localPosition.y);
            } else if (mapIdx[i] > 2) {
                mapIdx[i] = 0;
                element.transform.localPosition = new Vector3(mapLeftOverX, element.transform.localPosition.y);
            } else {
                int toPos = mapPos[mapIdx[i]];
                movingMap = element.gameObject.GetComponent<TweenPosition>();
                if (movingMap == null) {
                    movingMap = element.gameObject.AddComponent("TweenPosition") as TweenPosition;
                }
                movingMap.from = new Vector3(curPos, element.transform.localPosition.y, element.transform.localPosition.z);
                movingMap.to = new Vector3(toPos, element.transform.localPosition.y, element.transform.localPosition.z);
                movingMap.duration = moveSpeed;
                movingMap.ResetToBeginning();
                movingMap.PlayForward();
            }
            i++;
        }

        // ItemList is moved under the new centre texture so the icons travel with it.
        for (int j = 0; j < mapIdx.Length; j++) {
            if (mapIdx[j] == 1) {
                ItemList.transform.parent = tex_map[j].transform;
                ItemList.transform.localPosition = new Vector3(0, 0);
                break;
            }
        }
    }

    //退出地图界面
    private void Quit(CtrlEventAcceptor acceptor, int flag, System.Object obj) {
        // Clear destroys this panel; the hero panel is shown if present, otherwise the main panel.
        Clear();
        if (HeroPanel.instance_ != null) {
            HeroPanel.instance_.gameObject.SetActive(true);
            HeroDetailPanel.instance_.setHeroDetail(HeroDetailPanel.instance_.heroinfo);
        } else {
            MainPanel.instance_.gameObject.SetActive(true);
            
        }
    }
    //关闭关卡介绍界面
    public void Quit_MapInfo(CtrlEventAcceptor acceptor, int flag, System.Object obj) {
        // Restores the map controls, arrow and buttons before destroying the detail panel.
        if (instance_ != null) {
            isOpenMapInfo = false;       
            this.gameObject.SetActive(true);
            SetMapOpen(!isOpenMapInfo);
            setMapArrow();
            RefreshMapBtn();
        }
        Destroy(MapInfoPanel.instance_.gameObject);
    }

    public void Clear() {
        // Lists are set to null after clearing; CreateMapList and CreateMapItem recreate them when
        // null.
        MapList_Item.Clear();
        MapList_Item = null;

        MapList_Point.Clear();
        MapList_Point = null;
        Destroy(this.gameObject);
    }

    public static void setActive(bool isActive) {
        // When showing, checks the server records of gates 2, 4, 5 and 7 and starts first-help
        // guides. Gate 2 with a nonzero state and no OPENSKILLPOINT1 guide yet starts
        // OPENSKILLPOINT. Gate 4 starts FIRSTGETQUEST. Gate 5 starts FIRSTEQUIPFULL while hero 1's
        // jie is 0. Gate 7 starts FIRSTHEROSPFULL while hero 3 is absent.
        if (instance_ != null) {
            instance_.gameObject.SetActive(isActive);
            if (isActive) {
				
				map_point mapPoint = UtilManager.GetServerMapPoint(2);
				if(mapPoint != null) {
					 byte state1 = UtilManager.GetPlayerManager().GetGuideState((uint)(FirstHelpManager.OPENSKILLPOINT1));
		             if (mapPoint.state != 0 && state1 == FirstHelpManager.HELP_NULL) {
						 
						   FirstHelpManager.setFirstHelp(FirstHelpManager.OPENSKILLPOINT,instance_.transform, null);
							 
						  }
				}
				
				    mapPoint = UtilManager.GetServerMapPoint(4);
				if(mapPoint != null) {	
				    if (mapPoint.state != 0 ) {
						   FirstHelpManager.setFirstHelp(FirstHelpManager.FIRSTGETQUEST,instance_.transform, null); 
						  }
				}
				
				mapPoint = UtilManager.GetServerMapPoint(5);
				 if(mapPoint != null) {	
						byte state2 =  UtilManager.GetHeroManager().GetHeroInfo(1).jie;
				     if (mapPoint.state != 0 && state2 == 0) { //first hero
						   FirstHelpManager.setFirstHelp(FirstHelpManager.FIRSTEQUIPFULL,instance_.transform,null); 
						  }
				}
				
				mapPoint = UtilManager.GetServerMapPoint(7);
			    if(mapPoint != null) {
     						
						 if (mapPoint.state != 0 && UtilManager.GetHeroManager().GetHeroInfo(3) == null ) {
						   FirstHelpManager.setFirstHelp(FirstHelpManager.FIRSTHEROSPFULL,instance_.transform,null); 
						  }
					}
            }
        }
    }

    public void Open() {
        // Closes any detail panel, works out the cursor again from progress and redraws without a
        // data check.
        if (instance_ == null) {
            return;
        }
        if (MapInfoPanel.instance_ != null) {
            Destroy(MapInfoPanel.instance_.gameObject);
        }
        GetCurServerMapID(curMapType);
        RefreshMapInfo();
    }

    public void OpenTo(uint mappointid) {
        // Gate ids above the normal gate count switch to hard mode; otherwise the current mode is
        // kept. The target map and cursor set here survive GetCurServerMapID inside ChangeMapType.
        CMapPoint mappoint = DataManager.GetMapPoint(mappointid);
        int maxnormalmark = DataManager.GetMapPointCount(MAP_NORMAL);
        if ( mappoint.id > maxnormalmark) {
            curMapType = MAP_HARD;
        }
        tujingMapID = (int)mappoint.map - 1;
        curMapPoint = mappointid;
        ChangeMapType(curMapType);
    }
}
