/*
 * Builds the arena ranking list from a list of players and hosts the detail popup that the rows
 * open. Start sets the static instance_ that the rows call back into, so no row may be clicked
 * before it runs. Quit destroys the panel and shows ArenaPanel again if it still exists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Arena rank panel.排行面板
/// </summary>
public class ArenaRankPanel : MonoBehaviour {
    public static ArenaRankPanel instance_;

    public UISprite btn_quit;
    public ArenaMoreDetail MoreDetail;
    public UIPanel ItemList;

    string PREFAB_RANKITEM = "ArenaRankItem";

    int startX = 0;
    int startY = 160;
    int lengthY = -140;

	void Start () 
    {
        instance_ = this;
        MoreDetail.gameObject.SetActive(false);
        UtilManager.SetClipPanelWork(transform);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit.transform), new StaticCallBack(Quit));
	}

    /// <summary>
    /// Sets the rank panel.根据排名信息加载排名列表
    /// </summary>
    /// <param name="rank">Rank.</param>
    public void setRankPanel(List<jjc_info> rank)
    {
        string path = GamePath.S_PATH_UI + PREFAB_RANKITEM;
        // Rows are stacked from y 160 downward in steps of 140, so row 2 sits at y -120. Each row
        // is named ArenaRankItem plus its index.
        for (int i = 0; i < rank.Count; i++)
        {
            GameObject go = ResourceManager.CreatePrefabToParent(path, ItemList.transform, startX, startY + i * lengthY, (PREFAB_RANKITEM + i).ToString());
            ArenaRankItem rankitem = go.GetComponent<ArenaRankItem>();
            rankitem.setArenaRankItem(rank[i]);
        }
    }
    
    /// <summary>
    /// Sets the more detail.更多排名信息详情信息
    /// </summary>
    /// <param name="ji">Ji.</param>
    public void setMoreDetail(jjc_info ji)
    {
        // The popup is activated before it is filled.
        MoreDetail.gameObject.SetActive(true);
        MoreDetail.setMoreDetail(ji); 
    }

    public void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        Destroy(this.gameObject);

        if (ArenaPanel.instance_ != null)
        {
            ArenaPanel.instance_.gameObject.SetActive(true);
        }
    }
}
