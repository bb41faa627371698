/*
 * Shows the arena rule panel, drawing a fixed rank number as digit sprites. On quit it destroys
 * itself and shows ArenaPanel again if it still exists.
 */
using UnityEngine;

public class ArenaRulePanel : MonoBehaviour {
    public UISprite btn_quit;
    public UISprite[] rank_num;
    public jjc_info myInfo;

	void Start () {
        UtilManager.SetClipPanelWork(transform);      
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit.transform), new StaticCallBack(Quit));

        SetRulePanel();
	}

    private void SetRulePanel()
    {
        // The fixed value 1001 is split into digits on "blue" sprites, which fills four of the six
        // slots and hides the rest.
        int a = 1001;
        char[] rank_array = a.ToString().ToCharArray();

        for (int i = 0; i < rank_array.Length; i++)
        {
            rank_num[i].spriteName = "blue" + rank_array[i].ToString();
        }
        for (int i = rank_array.Length; i < 6; i++)
        {
            rank_num[i].gameObject.SetActive(false);
        }


    }

    /// <summary>
    /// Quit the specified acceptor, flag and obj.退出按钮回调方法
    /// </summary>
    /// <param name="acceptor">Acceptor.</param>
    /// <param name="flag">Flag.</param>
    /// <param name="obj">Object.</param>
    public void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        Destroy(this.gameObject);

        if (ArenaPanel.instance_ != null)
        {
            ArenaPanel.instance_.gameObject.SetActive(true);
        }
    }
}
