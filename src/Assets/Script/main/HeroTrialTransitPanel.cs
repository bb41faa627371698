/*
 * Gates entry to the hero trial on player level 25, creating HeroTrialPanel under the same parent
 * or showing a tip, then destroying itself in either case.
 */
using UnityEngine;

public class HeroTrialTransitPanel : MonoBehaviour
{
		string PREFAB_HEROTRIALPANEL = "HeroTrialPanel";
		private const int HeroTrialIntoLv = 25;
	
		// Use this for initialization
		void Start ()
		{
				if (UtilManager.GetPlayerInfo ().level >= HeroTrialIntoLv) {
						string path = GamePath.S_PATH_UI + PREFAB_HEROTRIALPANEL;
						ResourceManager.GetPrefabInstance (path, this.transform.parent, 0, 0, " ");
				} else {	
						UtilManager.IsNullTips (null, "需要达到" + HeroTrialIntoLv + "级后才可进入英雄试炼。");
				}
				Destroy (gameObject);
		}
		
		// Update is called once per frame
		void Update ()
		{
		}
}
