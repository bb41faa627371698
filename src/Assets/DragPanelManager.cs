/*
 * Creates and tracks one MainDragPanel for each known parent panel. The three static arrays are
 * parallel: the index that FindHaveDragPanelIdx returns for a parent name picks that panel's
 * UIPanel depth and whether it shows a black background. Panels are stored by parent name in
 * instance_. RefreshDragPanelStatus asks each stored panel to update its buttons, as HeroManager
 * does after the hero list changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class DragPanelManager : MonoBehaviour
{
    public static string curInstanceName = string.Empty;

    public static Dictionary<string, MainDragPanel> instance_ = new Dictionary<string, MainDragPanel>();

    static private string[] dragPanelName =
    {
        "MainPanel",
	    "TavernPanel(Clone)",
        "ShopPanel(Clone)",
        "MapPanel(Clone)",
        "HeroPanel(Clone)",
        "BagPanel(Clone)",
        "BagCombinePanel(Clone)"
    };

    static private int[] dragPanelDepth =
    {
        2,
	    5,
        7,
        9,
        12,
        12,
        12
    };

    static private bool[] dragPanelBlackOpen =
    {
        false,
	    true,
        true,
        true,
        true,
        true,
        true
    };
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    static public void CreateDragPanel(Transform parent)
    {
        // An unlisted parent name yields -1, so nothing is created and a tip is shown instead.
        int idx = FindHaveDragPanelIdx(parent.name);
        if (idx == -1)
        {
            UtilManager.IsNullTips(null, "没有找到在DragPanelManager的记录，请设置好再创建");
            return;
        }
        string path = GamePath.S_PATH_UI + "MainDragPanel";
        GameObject go = ResourceManager.CreatePrefabToParent(path, parent, 0.0f, 0.0f, " ");
        go.GetComponent<UIPanel>().depth = dragPanelDepth[idx];
        MainDragPanel mainDragPanel = go.GetComponent<MainDragPanel>();

        mainDragPanel.isHaveBlackBG(dragPanelBlackOpen[idx]);
        // A second panel for the same parent replaces the earlier entry, keeping one panel per
        // name.
        if (!instance_.ContainsKey(parent.name))
        {
            instance_.Add(parent.name, mainDragPanel);
        }
        else
        {
            instance_.Remove(parent.name);
            instance_.Add(parent.name, mainDragPanel);
        }
        RefreshDragPanelStatus();
    }

    static public int FindHaveDragPanelIdx(string name)
    {
        int nameIdx = -1;
        int idx = 0;
        foreach (string str in dragPanelName)
        {
            if (str == name)
            {
                nameIdx = idx;
                break;
            }
            idx++;
        }
        return nameIdx;
    }

    static public void RefreshDragPanelStatus()
    {
        foreach (MainDragPanel mdp in instance_.Values)
        {
            // Destroyed Unity objects compare equal to null, so entries whose panel is gone are
            // skipped.
            if (mdp == null)
                continue;
            mdp.RefreshDragBtnStatus();
        }
    }
}
