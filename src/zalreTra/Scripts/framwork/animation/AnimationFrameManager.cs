/*
 * Creates and tracks frame-by-frame sprite animations built from one shared prefab, keyed by a
 * caller-chosen name in a static dictionary. CreateAnimationSprite either reconfigures a live
 * entry or instantiates the prefab under a parent, assigns the atlas, starts on its first sprite,
 * and sets depth, scale and pivot. Play then sets looping, callbacks and activation according to a
 * loop-type constant. Play, Stop and Clear need the dictionary that CreateAnimationSprite or
 * GetAnimationFrame creates, so one of those must run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationFrameManager : MonoBehaviour
{

	/// <summary>
	/// ANITYPE values select the behaviour in Play's LoopType; ANIWAY values are for
	/// CreateAnimationSprite's upWay.
	/// </summary>
	public static int ANITYPE_LOOP = 0;
	public static int ANITYPE_NOLOOP = 1;
	public static int ANITYPE_NOLOOPANDDESTROY = 2;
	public static int ANITYPE_NOLOOPCALL = 3;
	public static int ANITYPE_LOOPCALL = 4;
	public static int ANITYPE_NOLOOPSHOW = 5;
	public static int ANITYPE_NOLOOPSHOWCALL = 6;
	public static int ANIWAY_DEFAULT = 0;
	public static int ANIWAY_DOWN = 1;

	private static string Path = GamePath.S_PATH_UI + "AnimationFramePrefab";
	private static Dictionary<string, GameObject> AnimationList;

	public static GameObject CreateAnimationSprite( string prefabname, 
												    string altaspath, 
													Transform parent, 
												    float x = 0, float y = 0,
												    float scale = 1.0f,
												    int depth = 30,
                                                    int upWay = 0)
	{
		if(AnimationList == null)
			AnimationList = new Dictionary<string, GameObject>();

		// A name already registered with a live object is reused instead of instantiating again:
		// atlas, first frame, depth, scale, position and bottom pivot are applied again, while
		// parent and dimensions stay as they were. A destroyed entry counts as null, so it falls
		// through to a fresh instantiation.
		if(AnimationList.ContainsKey(prefabname))
		{
			Debug.Log("you have created a animation as this name!");
			if(AnimationList[prefabname] != null)
			{
				UIAtlas currentAltas = ResourceManager.GetFrameAnimationAltas(altaspath);

				UISprite aniSprite = AnimationList[prefabname].GetComponent<UISprite>();
				UIPanel aniPanl = AnimationList[prefabname].GetComponent<UIPanel>();
				aniSprite.atlas = currentAltas;
				aniSprite.spriteName = currentAltas.spriteList[0].name.ToString();
				// A depth of 30 means automatic depth from the parent's local y: y 40 gives 60, y
				// -50 gives 150, and y of 100 or more gives 1; any other depth is used as given.
				if(depth == 30) {
					if(aniSprite.transform.parent.localPosition.y >= 100 )
						depth = 1;
					else 
						depth = 100 - (int)aniSprite.transform.parent.localPosition.y;
				}
				aniSprite.depth = depth;
				aniPanl.depth = depth;
				AnimationList[prefabname].GetComponent<UISpriteAnimation>().framesPerScale = scale;
				AnimationList[prefabname].transform.localPosition = new Vector3(x, y);
                if (upWay == ANIWAY_DOWN)
                {
                    AnimationList[prefabname].GetComponent<UISprite>().pivot = UIWidget.Pivot.Bottom;
                }
				return AnimationList[prefabname];

			}


		}


		GameObject currentGameObject = ResourceManager.CreatePrefabToParent(Path, parent, x, y, prefabname);
		if(currentGameObject == null)
		{
			Debug.Log("AnimationFrame Create Fail!");
			return null;
		}
		UIAtlas currentAtlas = ResourceManager.GetFrameAnimationAltas(altaspath);

		UISprite currentSprite = currentGameObject.GetComponent<UISprite>();
		UIPanel currentPanl = currentGameObject.GetComponent<UIPanel>();
		currentSprite.atlas = currentAtlas;
		currentSprite.spriteName = currentAtlas.spriteList[0].name.ToString();
		if(depth == 30) 
		{
			if(currentSprite.transform.parent.localPosition.y >= 100 )
				depth = 1;
			else 
				depth = 100 - (int)currentSprite.transform.parent.localPosition.y;
		}
		currentSprite.depth = depth;
		currentPanl.depth = depth;
		// Sizes the sprite to the pixel size of the first frame.
		UISpriteData tempSpriteData = currentAtlas.GetSprite(currentAtlas.spriteList[0].name.ToString ());
		currentSprite.SetDimensions (tempSpriteData.width, tempSpriteData.height);
		currentGameObject.GetComponent<UISpriteAnimation>().framesPerScale = scale;
        if (upWay == ANIWAY_DOWN)
        {
            currentGameObject.GetComponent<UISprite>().pivot = UIWidget.Pivot.Bottom;
        }
		// The key can exist here only for a destroyed entry, which is then overwritten.
		if(AnimationList.ContainsKey(prefabname))
		{
			AnimationList[prefabname] = currentGameObject;
		}
		else
		{
			AnimationList.Add(prefabname, currentGameObject);

		}
		return currentGameObject;


	}
	public static GameObject GetAnimationFrame(string name)
	{
		if(null == AnimationList)
			AnimationList = new Dictionary<string, GameObject>();
		if(AnimationList.ContainsKey(name))
			return AnimationList[name];

		return null;
		
	}
	public static void Play(string prefabname, 
	                        int LoopType = 0,
	                        int framerate = 30, 
							UISpriteAnimation.CompleteDelegate cb = null)
	{
		// Unknown names are ignored. ANITYPE_NOLOOPANDDESTROY and ANITYPE_NOLOOPCALL remove the
		// name from the registry at once, so later lookups by that name find nothing.
		if(AnimationList.ContainsKey(prefabname))
		{
			UISpriteAnimation SpriteAnimation = AnimationList[prefabname].GetComponent<UISpriteAnimation>();
			SpriteAnimation.enabled = true;
			SpriteAnimation.framesPerSecond = framerate;
			if (LoopType == ANITYPE_LOOP)
			{
				SpriteAnimation.loop = true;
				SpriteAnimation.gameObject.SetActive(true);
			}
			else  if (LoopType == ANITYPE_NOLOOP)
			{
				SpriteAnimation.loop = false;
				SpriteAnimation.PlayOnceActive = true;
				SpriteAnimation.gameObject.SetActive(true);
			}
			else if (LoopType == ANITYPE_NOLOOPANDDESTROY)
			{
			    SpriteAnimation.loop = false;
				SpriteAnimation.PlayOnce = true;
				AnimationList.Remove(prefabname);
				SpriteAnimation.gameObject.SetActive(true);
			}
			else if (LoopType == ANITYPE_NOLOOPCALL)
			{
                SpriteAnimation.loop = false;
                SpriteAnimation.PlayOnce = true;
                AnimationList.Remove(prefabname);
                SpriteAnimation.gameObject.SetActive(true);
				// Callbacks are attached with +=, so each Play call with a callback adds one more
				// subscription.
				SpriteAnimation.Complete += cb;
			}
		    else if (LoopType == ANITYPE_LOOPCALL)
			{
				SpriteAnimation.loop = true;
				SpriteAnimation.LoopComplete = true;
				SpriteAnimation.gameObject.SetActive(true);
				SpriteAnimation.Complete += cb;
			}
			else if (LoopType == ANITYPE_NOLOOPSHOW)
			{

				SpriteAnimation.loop = false;
				SpriteAnimation.gameObject.SetActive(true);
			}
			else if (LoopType == ANITYPE_NOLOOPSHOWCALL)
			{
				SpriteAnimation.loop = false;
				SpriteAnimation.gameObject.SetActive(true);
				SpriteAnimation.Complete += cb;
			}
		}
	}
	public static void Stop(string prefabname)
	{
		if(AnimationList.ContainsKey(prefabname))
		{
			// Only the animation component is destroyed; the GameObject and its registry entry
			// remain.
			Destroy(AnimationList[prefabname].GetComponent<UISpriteAnimation>());
		}
	}
	
	public static void DestroyAnimation(string prefabname)
	{
		if(null == AnimationList)
			return;
		if(AnimationList.ContainsKey(prefabname))
		{
			// An entry whose object is already destroyed is just dropped.
			if(AnimationList[prefabname]==null)
			{
				AnimationList.Remove(prefabname);
				return;
			}
			
			UISpriteAnimation anim = AnimationList[prefabname].GetComponent<UISpriteAnimation>();

			anim.LoopComplete = false;
			anim.loop = false;
			Destroy(AnimationList[prefabname]);
			AnimationList.Remove(prefabname);
		}
	}
	
	public static void Clear()
	{
		    // Skips destroyed entries and destroys the live ones, then empties the registry and
		    // unloads unused assets.
		    foreach(KeyValuePair<string,GameObject> child in AnimationList){
            if(!child.Value){
                continue;
            }
			Destroy(child.Value);
		    }
			AnimationList.Clear();
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
	}
}
