/*
 * One-shot gate: on Start it opens the caverns panel under this object's parent if the player's
 * level is at least 10, otherwise it shows a tip, then destroys itself.
 */
using UnityEngine;

public class CavernsTransitPanel : MonoBehaviour {

	private const int CavernsIntoLv =10;//进入时光洞穴的等级限制
	private string PREFAB_CAVERNSPANEL = "CavernsPanel";
	
	void Start () {
	
		if (UtilManager.GetPlayerInfo().level >= CavernsIntoLv)//人物等级小于10级，则不进入穿越，否则可以穿越
		{
			string path = GamePath.S_PATH_UI + PREFAB_CAVERNSPANEL;
			ResourceManager.GetPrefabInstance(path, transform.parent, 0, 0, " ");
		}
		else
		{
			UtilManager.IsNullTips(null,"需要达到"+CavernsIntoLv+"级后才可进入时光洞穴。");
		}		
		
		Destroy(gameObject);
	}
	
	void Update () {
	
	}
}
