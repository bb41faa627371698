/*
 * Singleton fight panel. Open reuses the cached instance or instantiates the prefab and caches its
 * component. AddHero parents a Spine hero under the panel, and UpdateTime writes the remaining
 * time to TimeLabel.
 */
using UnityEngine;
using System.Collections.Generic;

public class JJCFightPanel : MonoBehaviour
{
	public List<GameObject> heroInfos_ ;
	public static JJCFightPanel instance_;
	public UITexture bgPic_;
	
	public static JJCFightPanel Open()
	{
		if(instance_ != null)
			 return instance_;
		GameObject obj = ResourceManager.CreatePrefabToParent(  
			GamePath.S_PATH_UI + "JJCFightPanel",  
			ResourceManager.GetDefaultParent(),
			0,
			0,
			" "
		);  
		
		obj.name = "JJCFightPanel";
		instance_ = obj.GetComponent<JJCFightPanel>();
		
		return instance_;
	}
	
	public GameObject AddHero(uint heroId)
	{
		GameObject obj = SpineMgr.AddSpine(transform,heroId,false);
		SpineMgr.ChangeSpineAnimation(obj,SpineStr.go,true,1);
		// For example, heroId 1001 gives the name hero_1001.
		obj.name = "hero_" + heroId;
		return obj;
	}
	
	public void UpdateTime(float curTime)
	{
		string timerStr = string.Empty; 
		
		// Fractions are truncated before formatting; for example, 75.9 becomes "01:15" and 7
		// becomes "00:07".
		int time = (int)(curTime);
		
		int sec = time % 60;
		if(time < 60)
		{
			timerStr = "00:" + time.ToString();
			if(sec >= 10)
			{
				timerStr = "00:" + time.ToString();
			}
			else
			{
				timerStr = "00:0" + time.ToString();
			}
		}
		else
		{
			int minute_1 = time / 60;
			if(sec >= 10)
			{
				timerStr = "0" + minute_1.ToString() + ":" + sec.ToString();
			}
			else
			{
				timerStr = "0" + minute_1.ToString() + ":0" + sec.ToString();
			}
		}
		
		transform.Find("TimeLabel").GetComponent<UILabel>().text = timerStr;
	}
}
