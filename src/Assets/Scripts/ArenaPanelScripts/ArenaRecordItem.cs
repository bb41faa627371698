/*
 * Shows one arena record row in one of two modes. setArenaRankItem fills the level, name, offset,
 * a relative time and the head from a player. SetFuChou instead stores a jjc_info, hides the time,
 * offset and rank widgets, and binds the fight button. Clicking that button hands the stored
 * opponent to ArenaPanel, opens the lineup with the opponent's player ID and destroys the open
 * ArenaRecordPanel.
 */
using UnityEngine;

/// <summary>
/// Arena record item.竞技面板战斗回放记录项
/// </summary>
public class ArenaRecordItem : MonoBehaviour {
    public UILabel player_lv;
    public UILabel player_name;
    public UILabel player_offset;
    public UILabel player_time;
    public UISprite player_rank;
    public UITexture player_head;
    public UISprite btn_share;
    public UISprite btn_record;
    public UISprite btn_fight;

    jjc_info info_;
    
    void Start () {
	
	}

    /// <summary>
    /// Sets the arena rank item.根据战斗记录内的数据刷新列表项
    /// </summary>
    /// <param name="pi">竞技场信息</param>
    /// <param name="offset">竞技场战斗回放数据偏移量</param>
    /// <param name="time">Time.时间</param>
    public void setArenaRankItem(PlayerInfo pi, int offset, uint time)
    {
        player_lv.text = pi.level.ToString();
        player_name.text = pi.name;
        player_offset.text = offset.ToString();
        player_time.text = GetTimeString(time);
        player_head.mainTexture = ResourceManager.GetHeroHeadTexture(pi.iconId.ToString(), true);
    }

    /// <summary>
    /// Sets the fu chou.让此预设成为复仇预设
    /// </summary>
    /// <param name="info">信息.</param>
    public void SetFuChou(jjc_info info)
    {
        info_ = info;
        NGUITools.SetActive(player_time.gameObject, false);
        NGUITools.SetActive(player_offset.gameObject, false);
        NGUITools.SetActive(player_rank.gameObject, false);
        player_lv.text = info.level.ToString();
        player_name.text = info.name.ToString();
        player_head.mainTexture = ResourceManager.GetHeroHeadTexture(info.iconId.ToString(), true);
        // These labels are still filled even though they were hidden above.
        player_offset.text = info.rank.ToString();
        player_time.text = GetTimeString(info.time);
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_fight.transform), new StaticCallBack(IntoFight));
    }

    private void IntoFight(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        ArenaPanel.instance_.fightItem = info_;
        ArenaPanel.instance_.GotoBiandui_Fight((int)info_.playerId);
        // The record panel is reached through its static instance, which is set in its Start.
        Destroy(ArenaRecordPanel.instance.gameObject);
    }


    public jjc_info GetInfo()
    {
        return info_;
    }

    //获取时间数据
    private string GetTimeString(uint time)
    {
        // Time is in seconds and each unit is truncated. 45 gives 45秒前, 125 gives 2分钟前, 7200 gives
        // 2小时前 and 200000 gives 2天前.
        if (time / 60 < 1)
        {
            return time + "秒前";
        }
        else if (time / 3600 < 1)
        {
            return time / 60 + "分钟前";
        }
        else if (time / 86400 < 1)
        {
            return time / 3600 + "小时前";
        }
        else
        {
            return time / 86400 + "天前";
        }
    }
}
