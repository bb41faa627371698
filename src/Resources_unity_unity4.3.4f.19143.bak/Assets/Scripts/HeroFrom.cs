/*
 * Shows one stage where a hero can be obtained. setFromItem looks up the stage and its map, then
 * fills in the chapter, type, name and icon. It decides from gate progress whether the stage is
 * open, and shows the count only for open elite stages. Clicking the entry, registered in Start,
 * closes the hero panel and opens the map panel at that stage, unless the locked marker is
 * visible.
 */
using UnityEngine;

public class HeroFromItem : MonoBehaviour {
	public UILabel getPos;
	public UILabel getType;
	public UILabel getPosName;
	public UILabel noPos;
	public UILabel getPosCount;
	public UILabel getPosMaxCount;
	public UILabel getPosf;
	public UITexture map_icon;
	private uint mapID;
	private string PREFAB_NORMALGATE = "MapPanel";

	void Start () {

		CtrlEventManager.AddClickListen (UtilManager.GetFullName(this.transform), JumpToMap, 0);
	}
	
	public void setFromItem(map_point mappoint)
	{
		// The stage id is kept for JumpToMap.
		mapID=mappoint.point;
		CMapPoint mapPoint = DataManager.GetMapPoint(mappoint.point);
		
		CMapInfo mapInfo = DataManager.GetMapInfo(mappoint);
		getPos.text = "第"+mapInfo.chap.ToString()+"章";
		bool isOpen = false;

		//判断地图是否开启
		if(mapPoint.type == 0)
		{
			getType.text = "普通";
			// A normal stage is open once progress has reached its id; stage 1 is always open.
			if(UtilManager.curNormalGatePoint >= mapPoint.id || mapPoint.id==1)
				isOpen=true;
		}	
		else if(mapPoint.type == 1)
		{
			getType.text = "精英";
			PlayerInfo player=UtilManager.GetPlayerInfo();
			// An elite stage is open once elite progress reaches it. The first elite stage, whose
			// id is the normal stage count + 1 (51 after 50 normal stages), also opens when the
			// player meets its map's level.
			if(UtilManager.curHardGatePoint >= mapPoint.id ||(mapPoint.id == DataManager.GetMapPointCount(0)+1 && player.level>=DataManager.GetMapInfo(mapPoint.map).level))
				isOpen=true;
		}
		
		map_icon.mainTexture = ResourceManager.GetMapIconTexture(mapPoint.icon);
		getPosName.text = mapPoint.name;

		if(!isOpen)
		{
			noPos.gameObject.SetActive(true);
			getPosf.enabled=false;
			getPosCount.text=string.Empty;
			getPosMaxCount.text=string.Empty;
		}else{
			noPos.gameObject.SetActive(false);
			getPosf.enabled=true;
			// Open normal stages hide the count label. Elite stages show mappoint.saodang against
			// a fixed 3.
			if(mapPoint.type == 0)
			{
				getPosCount.gameObject.SetActive(false);
			}else if(mapPoint.type == 1)
			{
				getPosCount.text=mappoint.saodang.ToString();
				getPosMaxCount.text="3";
			}
		}

	
	}

	/// <summary>
	/// 快速到达
	/// </summary>
	/// <param name="acceptor">Acceptor.</param>
	/// <param name="flag">Flag.</param>
	/// <param name="obj">Object.</param>
	void JumpToMap(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		// The lock test reads the noPos marker that setFromItem shows for closed stages.
		if(noPos.isVisible)
		{
			UtilManager.IsNullTips(null,"该地图未通关，无法进入");
			return;
		}

		//关闭英雄界面
		HeroPanel.instance_.gameObject.SetActive (false);

		//打开地图界面
		string prefabFile=GamePath.S_PATH_UI + PREFAB_NORMALGATE;
		GameObject go=ResourceManager.GetPrefabInstance(prefabFile, ResourceManager.GetDefaultParent(), 0, 0," ");
		MapPanel mapPanel = go.GetComponent<MapPanel>();
		//定位到当前地图
		mapPanel.OpenTo(mapID);
		//修改精英地图上的动画shader
		UtilManager.InitSpineShader ();
	}
	
}
