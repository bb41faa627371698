using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Arena record panel.竞技面板战斗回放按钮预设
/// </summary>
public class ArenaRecordPanel : MonoBehaviour {
    
    const int startY = 190;
    const int ItemHeight = 95;
    const int spacing = 5;

    public UISprite btn_quit;
    public Transform itemList;

    string PREFAB_ARENARECORDITEM = "ArenaRecordItem";

    public static ArenaRecordPanel instance;
    
	// Use this for initialization
	void Start () {
        UtilManager.SetClipPanelWork(transform);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit.transform), new StaticCallBack(Quit));
        instance = this;
    }

    /// <summary>
    /// Init the specified jjcinfos.初始化复仇列表
    /// </summary>
    /// <param name="jjcinfos">Jjcinfos.</param>
    public void Init(List<jjc_info> jjcinfos)
    {
        string path = GamePath.S_PATH_UI + PREFAB_ARENARECORDITEM;
        for (int i = 0; i < jjcinfos.Count; i++)
        {
            GameObject go = ResourceManager.CreatePrefabToParent(path, itemList, 0, startY - (ItemHeight + spacing) * i, " ");
            ArenaRecordItem ari = go.GetComponent<ArenaRecordItem>();
            ari.SetFuChou(jjcinfos[i]);
        }
    }

    /// <summary>
    /// Quit the specified acceptor, flag and obj.点击退出按钮回调方法
    /// </summary>
    /// <param name="acceptor">Acceptor.</param>
    /// <param name="flag">Flag.</param>
    /// <param name="obj">Object.</param>
    private void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        Destroy(this.gameObject);
        
        if (ArenaPanel.instance_ != null)
        {
            ArenaPanel.instance_.gameObject.SetActive(true);
        }
    }
}
