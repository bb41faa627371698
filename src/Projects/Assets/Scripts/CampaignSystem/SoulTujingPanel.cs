/*
 * Shows where a hero's fragment can be obtained. SetSoulTujing reads the fragment's source map
 * points and collects those with no entry in UtilManager.MapList_Data. If any are missing it asks
 * the server for them, and the list is built when GetMapInfoUintRet is called; otherwise the list
 * is built at once. CreateFromList reuses row objects across calls, creates rows only when more
 * are needed and hides the rows left over. Clicking the black background destroys the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoulTujingPanel : MonoBehaviour {

	public UISprite bg_black;
	
	public UILabel item_name;
	public UITexture item_icon;
	public UISprite item_color;
	public UIPanel FromList;
	List<GameObject> EquipFromList=new List<GameObject>();
	string PREFAB_FROM = "HeroDetail_From";
	private int fromX;
	private int fromY;
	int lengthFromY = -85;

	/// <summary>
	/// This keeps the fragment info between the server request and its reply, and CreateFromList
	/// clears it once used.
	/// </summary>
	private CSuipianInfo SaveCSPI;

	private List<uint> getMapPointList = new List<uint>();

	public static SoulTujingPanel instance_;
	void Start(){
		instance_ = this;
		CtrlEventManager.AddClickListen( UtilManager.GetFullName(bg_black.transform), Close, 0);
		
	}
	public void SetSoulTujing(uint heroId){
		CSuipianInfo SPI = DataManager.GetSuipianInfoByChangeID(heroId);
		CHeroInfo heroinfo = DataManager.GetHeroInfo(heroId );
		List<uint> mapspoint = new List<uint>();
		foreach(float f in SPI.tujing){
			CMapPoint mapinfo = DataManager.GetMapPoint((uint)f);
			// Map point ids are used 1-based, so id n reads slot n-1.
			if(UtilManager.MapList_Data[(int)mapinfo.id-1]== null)
			{
				mapspoint.Add(mapinfo.id);
			}
		}
		SaveCSPI = SPI;		
		if(mapspoint.Count>0){
			GetMapInfoUnitSen(mapspoint);
		}else{
			CreateFromList();
		}
		item_name.text = UtilManager.SuipianHeroName+ heroinfo.name;
		item_icon.mainTexture = ResourceManager.GetHeroHeadTexture(heroinfo.id.ToString () ,false);
		item_color.spriteName = UtilManager.color_SuipianName + "2";
		
		


	}
	private void CreateFromList(){
		string path = GamePath.S_PATH_UI+PREFAB_FROM;
		List<float> FromEquipgeFrom=new List<float>();
	
		if(SaveCSPI!=null)
		{
			FromEquipgeFrom =SaveCSPI.tujing;
			SaveCSPI = null;
		}
		int i =0;
		
		foreach(float f in FromEquipgeFrom )
		{
			CMapPoint mapInfo=DataManager.GetMapPoint((uint)f);
			GameObject  FromObj;
			if( i< EquipFromList.Count  )
			{
				EquipFromList[i].SetActive(true);
				FromObj=EquipFromList[i];
			}else{
				// Each row sits 85 units below the one before it, so row 3 is placed at fromY-255.
				FromObj = ResourceManager.CreatePrefabToParent(path, this.FromList.transform , fromX , fromY + lengthFromY*i , "FromItem" + i);
				EquipFromList.Add(FromObj);
			}
			// When server-requested points exist, row i shows the point at that index in the
			// requested list instead of its own source id.
			if(getMapPointList.Count > i)
				FromObj.GetComponent<HeroFromItem>().setFromItem(UtilManager.GetServerMapPoint(getMapPointList[i]));
			else
			{
				FromObj.GetComponent<HeroFromItem>().setFromItem(UtilManager.GetServerMapPoint(mapInfo.id));
			}
			i++;
		}
		for(int j=0; j< EquipFromList.Count;j++)
		{
			if(j>= FromEquipgeFrom.Count){
				EquipFromList[j].SetActive(false);
				
			}
		}
		getMapPointList.Clear();
	}
	private void GetMapInfoUnitSen(List<uint> mapsList){
		if(mapsList.Count == 0)return;
		getMapPointList.Clear();
		// The caller's list is kept as it is, so CreateFromList reads the same points that were
		// sent.
		getMapPointList = mapsList;
		BinaryStream target = new BinaryStream( (ushort)MSGTYPE_C2LOGIC.GET_MAP_UINTS);
		target.WriteUShort((byte)mapsList.Count);
		foreach(uint map in mapsList){
			target.WriteUint(map);
		}
		GameCenter.instance_.network_.StreamToServer(target);
	}
	public void GetMapInfoUintRet(){
		CreateFromList();
	}
	private void Close(CtrlEventAcceptor acceptor, int flag , object obj){
		Destroy(base.gameObject);
	}
}
