/*
 * Fills one row of the arena ranking list and keeps its player so a later click can use it.
 * Clicking the info button opens the shared detail popup through ArenaRankPanel.
 */
using UnityEngine;

/// <summary>
/// Arena rank item.竞技面板排行界面每个玩家排行预设
/// </summary>
public class ArenaRankItem : MonoBehaviour {
  
    public UITexture player_head;
    public UILabel player_lv;
    public UILabel player_name;
    public UISprite player_rank;
    public UISprite rank_num1;
    public UISprite rank_num2;
    public UISprite btn_info;

    jjc_info jjcinfo;

	void Start () {
	
	}

    /// <summary>
    /// Sets the arena rank item.根据相应信息刷新每个玩家排行预设
    /// </summary>
    /// <param name="ji">Ji.</param>
    public void setArenaRankItem(jjc_info ji)
    {
        jjcinfo = ji;
        player_head.mainTexture = ResourceManager.GetHeroHeadTexture(ji.iconId.ToString(), false);

        player_lv.text = ji.level.ToString();
        player_name.text = ji.name;

        // Ranks 1 to 3 use dedicated "number" sprites and give the info button a sprite named by
        // the rank. All other ranks give the button sprite "4".
        if (1 <= ji.rank && ji.rank <= 3)
        {
            btn_info.spriteName = ji.rank.ToString();

            player_rank.spriteName = "number" + ji.rank.ToString();
            player_rank.gameObject.SetActive(true);
            rank_num1.gameObject.SetActive(false);
            rank_num2.gameObject.SetActive(false);
        }
        else if (4 <= ji.rank && ji.rank <= 9)
        {
            btn_info.spriteName = "4";

            player_rank.spriteName = "blue" + ji.rank.ToString();
            player_rank.gameObject.SetActive(true);
            rank_num1.gameObject.SetActive(false);
            rank_num2.gameObject.SetActive(false);
        }
        else
        {
            // This branch splits the rank into tens and ones digits, so rank 57 shows blue5 and
            // blue7. It covers two-digit ranks.
            btn_info.spriteName = "4";

            rank_num1.spriteName = "blue" + ji.rank / 10;
            rank_num2.spriteName = "blue" + ji.rank % 10;
            player_rank.gameObject.SetActive(false);
            rank_num1.gameObject.SetActive(true);
            rank_num2.gameObject.SetActive(true);
        }

        // The listener is added each time the row is filled.
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_info.transform), new StaticCallBack(OpenMoreDetail));
    }

    private void OpenMoreDetail(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        ArenaRankPanel.instance_.setMoreDetail(jjcinfo);
    }
}
