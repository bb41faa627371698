/*
 * Loads Unity assets from Resources and caches them in static dictionaries keyed by full resource
 * path: prefabs, atlases, textures, and one shared live instance per prefab path. Each getter
 * builds a path from a GamePath prefix and the name, returns the cached entry when present, and
 * otherwise loads, caches and returns it. Failed loads return null and are not cached, so they are
 * retried on the next call. ClearAll destroys everything cached and empties the tables, then Clear
 * unloads unused assets and forces a garbage collection.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourceManager : MonoBehaviour
{
    public static Dictionary<string, Object> s_Prefabs = new Dictionary<string, Object>();
    public static Dictionary<string, UIAtlas> s_Atlas = new Dictionary<string, UIAtlas>();
    public static Dictionary<string, Texture> s_Tex = new Dictionary<string, Texture>();
    public static Dictionary<string, GameObject> s_Instance = new Dictionary<string, GameObject>();

    public static void Clear()
    {
        // ClearAll calls this after emptying the tables, so the static dictionaries no longer hold
        // references to the assets being unloaded.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public static void ClearAll()
    {
        foreach (KeyValuePair<string, Object> kvp in s_Prefabs)
        {
            // Unity's bool check skips entries already destroyed elsewhere.
            if (!kvp.Value)
                continue;
            Object.Destroy(kvp.Value);
        }
        foreach (KeyValuePair<string, UIAtlas> kvp in s_Atlas)
        {
            if (!kvp.Value)
                continue;
            Object.Destroy(kvp.Value);
        }
        foreach (KeyValuePair<string, Texture> kvp in s_Tex)
        {
            if (!kvp.Value)
                continue;
            Object.Destroy(kvp.Value);
        }
        foreach (KeyValuePair<string, GameObject> kvp in s_Instance)
        {
            if (!kvp.Value)
                continue;
            Object.Destroy(kvp.Value);
        }
        s_Prefabs.Clear();
        s_Atlas.Clear();
        s_Instance.Clear();
        s_Tex.Clear();
        Clear();
    }

    //获取默认parent
    public static Transform GetDefaultParent()
    {
        // Expects an object at UI Root/Camera in the scene; GameObject.Find returns null
        // otherwise, and reading transform then fails.
        return GameObject.Find(@"UI Root/Camera").transform;       
    }

    public static bool isHavePrefabInstance ( string path )
    {
        // Unity's == null is also true for a destroyed object, so a stale cached instance counts
        // as absent.
        if( s_Instance.ContainsKey( path ) && s_Instance[path] != null )
        {
            return true;
        }
        return false;
    }

    public static GameObject GetPrefabInstance ( string path, Transform parent, float x = 0, float y = 0, string prefabName = " " )
    {
        // Keeps at most one instance per path: a cached one is reused and moved, and a destroyed
        // one is recreated in the same slot.
        if (s_Instance.ContainsKey(path))
        {
            if( s_Instance[path] == null )
            {
                s_Instance[path] = (GameObject)Instantiate( GetPrefab( path ) );

                if (s_Instance[path] == null)
                {
                    Debug.Log( "CreateInstancePrefab Fail!" );
                    return null;
                }
            }
            
            GameObject prefabInstance;
            prefabInstance = s_Instance[path];

            // Setting parent keeps the world scale and so changes localScale; saving and restoring
            // it keeps the prefab's own scale under the new parent.
            UnityEngine.Vector3 tmpScale = prefabInstance.transform.localScale;

            prefabInstance.transform.parent = parent;

            // The default single space means the clone keeps the name Unity gave it.
            if( prefabName != " " )
            {
                prefabInstance.transform.name = prefabName;
            }

            prefabInstance.transform.localScale = tmpScale;

            // Position is set in the parent's space, with z always 0.
            prefabInstance.transform.localPosition = new Vector3(x, y, 0);

            // Reactivates an instance that may have been hidden since its last use.
            prefabInstance.SetActive(true);

            return prefabInstance;
        }
        GameObject instance;
        instance = (GameObject)Instantiate( GetPrefab( path ) );
        if (instance == null)
        {
            Debug.Log( "CreateInstancePrefab Fail!" );
            return null;
        }
        
        UnityEngine.Vector3 curScale_ = instance.transform.localScale;

        instance.transform.parent = parent;

        if( prefabName != " " )
        {
            instance.transform.name = prefabName;
        }

        instance.transform.localScale = curScale_;

        instance.transform.localPosition = new Vector3(x, y, 0);

        // Only a path not yet in the table reaches this point, so Add cannot hit a duplicate key.
        s_Instance.Add(path, instance);

        instance.SetActive(true);
        return instance;
    }

    public static GameObject CreatePrefabToParent ( string path, Transform parent, float x = 0, float y = 0, string prefabName = " " )
    {
        // Unlike GetPrefabInstance, this makes a fresh, uncached instance on each call and leaves
        // its active state as the prefab had it.
        GameObject instance;

        instance = (GameObject)Instantiate( GetPrefab( path ) );

        if (instance == null)
        {
            Debug.Log( "CreatePrefabToParent Fail!" );
            return null;
        }
        
        UnityEngine.Vector3 curScale_ = instance.transform.localScale;

        instance.transform.parent = parent;

        if( prefabName != " " )
        {
            instance.transform.name = prefabName;
        }

        instance.transform.localScale = curScale_;

        instance.transform.localPosition = new Vector3(x, y, 0);


        return instance;
    }

    public static Object GetPrefab(string path)
    {
        // Entries are keyed by the full path, so the same asset reached through different helpers
        // shares one entry.
        if (s_Prefabs.ContainsKey(path))
        {
            return s_Prefabs[path];
        }

        Object obj;

        // Asks Resources for a GameObject at the path; a missing asset gives a falsy result and is
        // not cached.
        obj = Resources.Load(path, typeof(GameObject));

        if (!obj)
        {
            return null;
        }

        s_Prefabs.Add(path, obj);

        return obj;
    }

    public static UIAtlas GetFrameAnimationAltas ( string name )
    {
        string path = GamePath.S_PATH_FRAME + name;

        // The frame and png atlas getters share s_Atlas, keyed by the prefixed path.
        if (s_Atlas.ContainsKey(path))
        {
            return s_Atlas[path];
        }

        UIAtlas obj;

        obj = Resources.Load(path, typeof(UIAtlas)) as UIAtlas;

        if (!obj)
        {
            return null;
        }

        s_Atlas.Add(path, obj);

        return obj;
    }

    public static UIAtlas GetPngAltas ( string name )
    {
        string path = GamePath.S_PATH_PNG + name;

        if (s_Atlas.ContainsKey(path))
        {
            return s_Atlas[path];
        }

        UIAtlas obj;

        obj = Resources.Load(path, typeof(UIAtlas)) as UIAtlas;

        if (!obj)
        {
            return null;
        }

        s_Atlas.Add(path, obj);

        return obj;
    }

    public static object GetAnimationPrefab(string name)
    {
        // The path repeats the name as both folder and file, and the result shares s_Atlas with
        // the other atlas getters.
        string path = GamePath.S_PATH_ANIMATION + name + "/" + name;

        if (s_Atlas.ContainsKey(path))
        {
            return s_Atlas[path];
        }

        UIAtlas obj;

        obj = Resources.Load(path, typeof(UIAtlas)) as UIAtlas;

        if (!obj)
        {
            return null;
        }

        s_Atlas.Add(path, obj);

        return obj;
    }

    public static Object GetUIPrefab(string name)
    {
        // The UI, audio and effect lookups are GetPrefab with a GamePath prefix and share its
        // cache.
        string path = GamePath.S_PATH_UI + name;

        return GetPrefab(path);
    }

    public static Object GetAudioPrefab(string name)
    {
        string path = GamePath.S_PATH_AUDIO + name;

        return GetPrefab(path);
    }

    public static Object GetEffectPrefab(string name)
    {
        string path = GamePath.S_PATH_EFFECT + name;

        return GetPrefab(path);
    }

    public static Object GetSpinePrefab ( string name )
    {
        // Spine prefabs sit in a folder named after the unit, in a file with the _unit suffix.
        string path = GamePath.S_PATH_SPINE + name + @"/" + name + @"_unit";
        UtilManager.Log( "GetSpinePrefab name is " + path );
        return GetPrefab( path );
    }

    public static Texture GetQuestIconTexture( string name )
    {
        // Each texture getter caches in s_Tex under the prefixed path; a miss that fails to load
        // returns null.
        string path = GamePath.S_PATH_QUESTICON + name;

        if (s_Tex.ContainsKey(path))
        {
            return s_Tex[path];
        }

        Texture tex;

        tex = Resources.Load(path, typeof(Texture)) as Texture;

        if (!tex)
        {
            return null;
        }

        s_Tex.Add(path, tex);

        return tex;
    }

    public static Texture GetItemTexture ( string name )
    {
        string path = GamePath.S_PATH_ITEM + name;

        if (s_Tex.ContainsKey(path))
        {
            return s_Tex[path];
        }

        Texture tex;

        tex = Resources.Load(path, typeof(Texture)) as Texture;

        if (!tex)
        {
            return null;
        }

        s_Tex.Add(path, tex);

        return tex;
    }

    public static Texture GetHeroTexture ( string name )
    {
        string path = GamePath.S_PATH_HERO + name;

        if (s_Tex.ContainsKey(path))
        {
            return s_Tex[path];
        }

        Texture tex;

        tex = Resources.Load(path, typeof(Texture)) as Texture;

        if (!tex)
        {
            return null;
        }

        s_Tex.Add(path, tex);

        return tex;
    }

    public static Texture GetGateMapTexture( string name )
    {
        string path = GamePath.S_PATH_GATEMAPPIC + name;

        if (s_Tex.ContainsKey(path))
        {
            return s_Tex[path];
        }

        Texture tex;

        tex = Resources.Load(path, typeof(Texture)) as Texture;

        if (!tex)
        {
            return null;
        }

        s_Tex.Add(path, tex);

        return tex;
    }

    public static Texture GetFightMapTexture ( string name )
    {
        string path =  GamePath.S_PATH_FIGHTMAPPIC + name;

        if (s_Tex.ContainsKey(path))
        {
            return s_Tex[path];
        }

        Texture tex;

        tex = Resources.Load(path, typeof(Texture)) as Texture;

        if (!tex)
        {
            return null;
        }

        s_Tex.Add(path, tex);

        return tex;
    }

    public static Texture GetHeroHeadTexture ( string id, bool isRound = false )
    {
	    // Id 0 is treated as hero 1.
	    if(id == "0") {
	       id = "1";
	    }
        string headEnd = "_square";
        if( isRound )
        {
            headEnd = "_round";
        }

        // id must be numeric because uint.Parse throws otherwise; the file name comes from the
        // hero's iconID, not from the id itself.
        CHeroInfo heroInfo = DataManager.GetHeroInfo( uint.Parse(id) );
        // For example, id 0 with isRound true loads hero 1's iconID followed by _round.
        string path =  GamePath.S_PATH_HEROHEAD + heroInfo.iconID + headEnd;

         if (s_Tex.ContainsKey(path))
        {
            return s_Tex[path];
        }
        Texture tex;

        tex = Resources.Load(path, typeof(Texture)) as Texture;

        if (!tex)
        {
            return null;
        }

        s_Tex.Add(path, tex);

        return tex;
    }

    public static Texture GetHeroSkillTexture ( string name )
    {
        string path = GamePath.S_PATH_HEROSKILL + name;

        if (s_Tex.ContainsKey(path))
        {
            return s_Tex[path];
        }

        Texture tex;

        tex = Resources.Load(path, typeof(Texture)) as Texture;

        if (!tex)
        {
            return null;
        }

        s_Tex.Add(path, tex);


        return tex;
    }

    public static Texture GetMapIconTexture ( string iconid )
    {
        string path = GamePath.S_PATH_MAPICON + iconid;

        if (s_Tex.ContainsKey(path))
        {
            return s_Tex[path];
        }

        Texture tex;

        tex = Resources.Load(path, typeof(Texture)) as Texture;

        if (!tex)
        {
            return null;
        }

        s_Tex.Add(path, tex);

        return tex;
    }

    public static bool SetSpriteImage(UISprite image, string imageName, UIAtlas atlas = null )
    {
        // Rejects a missing sprite or name before changing anything.
        if( image == null || imageName == null )
        {
            return false;
        }

        if (atlas == null)
        {
            // Without an atlas, only the object's name is set to imageName, and true is returned.
            image.name = imageName;
            return true;
        }

        // The atlas is assigned before the lookup, so it stays on the sprite even when the name is
        // not found and false is returned.
        image.atlas = atlas;
        
        UISpriteData sprite = atlas.GetSprite(imageName);
        if (sprite == null)
        {
            return false;
        }

        image.spriteName = sprite.name;

        return true;
    }
}
