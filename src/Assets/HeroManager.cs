/*
 * Holds the player's hero list and keeps one HeroInfo per heroId. Init must run first, since
 * heroList starts null. AddHero replaces any hero with the same id and appends the new one, and
 * both AddHero and RemoveHero then refresh the drag panels' buttons. The two builder methods make
 * level-1 heroes with the star from the hero template and four skill slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroManager
{

    public static int SORT_LV = 1;

    public List<HeroInfo> heroList = null;               //英雄数据

    public void Init()
    {
        heroList = new List<HeroInfo>();
    }

    /// <summary>
    /// The new hero's id comes from the fragment's changeId. Skill 1 starts at level 1 and skills 2
    /// to 4 at 0, and the hero is added to the list.
    /// </summary>
    public HeroInfo AddSuipianHero(CSuipianInfo csi, CHeroInfo chi)
    {
        PlayerInfo player = UtilManager.GetPlayerInfo();
        HeroInfo heroInfo = new HeroInfo();
        heroInfo.heroId = csi.changeId;
        heroInfo.playerId = player.id;
        heroInfo.level = 1;
        heroInfo.star = chi.defaultStar;
        heroInfo.jie = 0;
        heroInfo.skills = new List<Save2DBStr>(); ;     
        for (int i = 0; i < ConstValue.MAX_SKILLS; i++)
        {
            Save2DBStr skill = new Save2DBStr();
            skill.first = i + 1;
            if (i == 0)
            { skill.second = 1; }
            else
            { skill.second = 0; }
            heroInfo.skills.Add(skill);
        }
        AddHero(heroInfo);
        return heroInfo;
    }

    /// <summary>
    /// Builds a hero but does not add it; all four skills start at level 0.
    /// </summary>
    public HeroInfo NewHeroInfo(UInt32 id)
    {
        CHeroInfo chi = DataManager.GetHeroInfo(id);
        PlayerInfo player = UtilManager.GetPlayerInfo();
        HeroInfo heroInfo = new HeroInfo();
        heroInfo.heroId = id;
        heroInfo.playerId = player.id;
        heroInfo.level = 1;
        heroInfo.star = chi.defaultStar;
        heroInfo.jie = 0;
        heroInfo.skills = new List<Save2DBStr>(); ;

        for (int i = 0; i < 4; i++)
        {
            Save2DBStr skill = new Save2DBStr();
            skill.first = i + 1;
            heroInfo.skills.Add(skill);
        }

        return heroInfo;
    }
    public void AddHero(HeroInfo hero)
    {
        if (hero == null)
        {
            UtilManager.Log("AddHero Fail! NULL");
            return;
        }

        foreach(HeroInfo info in heroList)
        {
            if(info.heroId == hero.heroId)
            {
                // Breaking right after the removal is needed because the list cannot change while
                // foreach goes on. The new hero goes to the end, not into the old slot.
                heroList.Remove(info);
                break;
            }
        }

        heroList.Add(hero);

        DragPanelManager.RefreshDragPanelStatus();
    }

    public void RemoveHero(HeroInfo hero)                  //移除英雄
    {
        if (hero == null)
        {
            UtilManager.Log("RemoveHero Fail! NULL");
            return;
        }

        if (!IsHeroExist(hero))
        {
            UtilManager.Log("HeroList not contain hero");
            return;
        }
		
        heroList.Remove(hero);

        DragPanelManager.RefreshDragPanelStatus();
    }

    /// <summary>
    /// Clear empties the list but keeps the same list object; the drag panels are not refreshed
    /// here.
    /// </summary>
    public void RemoveAllHero()                            //删除使用
    {
        if (heroList != null)
        {
            heroList.Clear();
        }
    }

    /// <summary>
    /// Unlike AddHero, this keeps the hero's position and does nothing if no hero has that id.
    /// </summary>
    public void RefreshHeroList(HeroInfo hero)             //刷新英雄列表
    {
        for (int i = 0; i < heroList.Count; i++)
        {
            HeroInfo heroInfo = heroList[i];
            if (heroInfo.heroId == hero.heroId)
            {
                heroList[i] = hero;
                break;
            }
        }
    }

    public void SortHeroList(int sortType)
    { 
         //按等级排序     
        if(sortType==SORT_LV)
        { heroList.Sort(CompareLV_Des); }
       
    }

    /// <summary>
    /// Orders by level, then star, then jie, then exp, higher first in each.
    /// </summary>
    int CompareLV_Des(HeroInfo cur, HeroInfo next)
    {
        if (cur.level < next.level)
        { return 1; }
        else if (cur.level == next.level)
        {
         
            if(cur.star > next.star)
            {
                return -1;
            }
            else if(cur.star == next.star)
            {
                if (cur.jie > next.jie)
                { return -1; }
                else if (cur.jie == next.jie)
                {
                    if(cur.exp>next.exp)
                    { return -1; }
                    else
                    { return 1; }
                }
                else
                { return 1; }
            }
            else
            { return 1; }
            
        }
        else
        { return -1; }
    }

    /// <summary>
    /// Returns the zero-based position; when no hero matches, the loop runs out and the result
    /// equals heroList.Count.
    /// </summary>
    public int GetHeroInfoIdx(UInt32 id)
    {
        int Addnum = 0;
        foreach (HeroInfo info in heroList)
        {
            if (info.heroId == id)
            {
                break;
            }
            Addnum++;
        }
        return Addnum;
    }

    /// <summary>
    /// Returns the first hero with that id, or null.
    /// </summary>
    public HeroInfo GetHeroInfo(UInt32 id)                  //获取英雄
    {
        foreach (HeroInfo info in heroList)
        {
            if (info.heroId == id)
            {
                return info;
            }
        }
        return null;
    }
    
    /// <summary>
    /// Matches by heroId, not by reference.
    /// </summary>
    bool IsHeroExist(HeroInfo hero)
    {
        foreach (HeroInfo info in heroList)
        {
            if (info.heroId == hero.heroId)
            {
                return true;
            }
        }
        return false;
    }
}
