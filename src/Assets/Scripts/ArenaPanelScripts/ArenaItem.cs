/*
 * Fills one opponent row in the arena challenge list and routes its two clicks back to ArenaPanel.
 * A null opponent turns the row into an empty placeholder with no click listeners. Otherwise the
 * row shows the head, name, level, rank and team power. The fight button passes the opponent's
 * player ID as the click flag, and the head opens the detail view for the stored opponent.
 */
using UnityEngine;

/// <summary>
/// Arena item.竞技面板我的挑战者列表中每项的预设
/// </summary>
public class ArenaItem : MonoBehaviour {

    public UITexture player_head;
    public UILabel player_name;
    public UILabel player_lv;
    public UILabel player_rank;
    public UILabel player_power;
    public UISprite btn_fight;

    jjc_info   jjcFighter;
    
	void Start () {
	
	}

    /// <summary>
    /// Sets the arena item.根据挑战者列表中每项
    /// 的信息刷新本身。
    /// </summary>
    /// <param name="jjcfighter">Jjcfighter.</param>
    public void setArenaItem(jjc_info jjcfighter)
    {
        jjcFighter = jjcfighter;
        if (jjcfighter == null)
        {
            player_head.enabled = false;
            player_name.text = "未有挑战者";
            player_lv.text = string.Empty;
            player_rank.text = string.Empty;
            player_power.text = string.Empty;
        }
        else
        {
            player_head.enabled = true;
            //切换对战信息面版上的头像
            player_head.mainTexture = ResourceManager.GetHeroHeadTexture(jjcfighter.iconId.ToString(), true);

            player_name.text = jjcfighter.name;
            player_lv.text = jjcfighter.level.ToString();
            player_rank.text = jjcfighter.rank.ToString();
            player_power.text = ArenaPanel.instance_.RefreshTeamPower(jjcfighter.heroes).ToString();
            // The player ID is cast to int so it can travel as the listener flag, and
            // OpenBianduiPanel receives it back as flag.
            CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_fight.transform), new StaticCallBack(OpenBianduiPanel), (int)jjcfighter.playerId);
            CtrlEventManager.AddClickListen(UtilManager.GetFullName(player_head.transform), new StaticCallBack(OpenDetailPanel));
        }
    }

    private void OpenDetailPanel(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        ArenaPanel.instance_.ShowFighterInfo(jjcFighter);
    }

    private void OpenBianduiPanel(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        ArenaPanel.instance_.GotoBiandui_Fight(flag);
    }
}
