/*
 * Fills the arena ranking detail popup with a player's head, level, name, rank, win count, team
 * power, heroes and guild. Tapping the dark background hides the popup again.
 */
using UnityEngine;

/// <summary>
/// Arena more detail.竞技面板排行界面详情预设
/// </summary>
public class ArenaMoreDetail : MonoBehaviour {

    public UITexture player_head;
    public UILabel player_lv;
    public UILabel player_name;
    public UISprite[] rank_num;
    public UILabel player_win;
    public UILabel player_power;
    public UILabel player_guild;
    public HeroHeadItem[] player_heros;
    public UISprite bg_black;
     
    void Start () {
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(bg_black.transform),new StaticCallBack(Quit));
    }

    /// <summary>
    /// Sets the more detail.根据信息刷新更多详细信息面板
    /// </summary>
    /// <param name="ji">Ji.</param>
    public void setMoreDetail(jjc_info ji)
    {
        player_head.mainTexture = ResourceManager.GetHeroHeadTexture(ji.iconId.ToString(), false);

        player_lv.text = ji.level.ToString();
        player_name.text = ji.name;

        // The rank is drawn digit by digit with "blue" digit sprites across six slots. Rank 1001
        // sets blue1, blue0, blue0 and blue1, then hides slots 4 and 5. A rank with more than six
        // digits indexes past the slots.
        char[] rank_array = ji.rank.ToString().ToCharArray();

        for (int i = 0; i < rank_array.Length; i++)
        {
            rank_num[i].spriteName = "blue" + rank_array[i].ToString();
        }
        for (int i = rank_array.Length; i < 6; i++)
        {
            rank_num[i].gameObject.SetActive(false);
        }

        player_win.text = ji.winCount.ToString();

        player_power.text = ArenaPanel.instance_.RefreshTeamPower(ji.heroes).ToString();
        int heroindex = 0;
        // Each hero slot gets the hero at its index, or null once the list runs out, so any extra
        // slots are cleared.
        foreach (HeroHeadItem hi in player_heros)
        {
            if (ji.heroes.Count <= heroindex)
            {
                hi.setHeroHead_Arena(null);
            }
            else
            {
                hi.setHeroHead_Arena(ji.heroes[heroindex]);
            }
            heroindex++;
        }

        player_guild.text = ji.gonghuiName;
    }

    private void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        this.gameObject.SetActive(false);
    }
}
