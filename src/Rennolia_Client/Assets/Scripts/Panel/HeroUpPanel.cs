/*
 * Shows a before/after comparison popup after a hero gains a star (UP_STAR) or a tier (UP_JIE).
 * setUpPanel fills the old and new portraits and adds one HeroUp_Text row per compared value under
 * this panel. For a tier-up it can also show a newly unlocked skill. setFumoReturn can store a
 * returned-item list; Close opens FumoReturnPanel with that list, destroys the popup and restores
 * the detail panel's hero animation that setUpPanel hid.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HeroUpPanel : MonoBehaviour
{

    int startX = -170;
    /// <summary>
    /// Never assigned here, so it defaults to 0 and rows sit at y 0, -40 and -80.
    /// </summary>
    int startY;
    int lengthY = -40;
    public UISprite title;
    public UISprite bg;
    public UISprite bg_huawen_2;
    public UISprite jiantou;

    public GameObject skill;
    public UITexture skill_icon;
    public UILabel skill_name;
    public UILabel skill_content;

    public UISprite hero_color_cur;
    public UITexture hero_icon_cur;
    public UISprite[] hero_star_cur;
    public UILabel hero_lv_cur;

    public UISprite hero_color_old;
    public UITexture hero_icon_old;
    public UISprite[] hero_star_old;
    public UILabel hero_lv_old;

    public UISprite btn_quit;


    string PREFAB_UPTEXT = "HeroUp_Text";
    string PREFAB_FUMORETURN = "FumoReturnPanel";
    /// <summary>
    /// Values accepted by setUpPanel's type argument; any other value skips both branches.
    /// </summary>
    public static int UP_STAR = 1;
    public static int UP_JIE = 2;

    // Use this for initialization
    void Start()
    {
        transform.localPosition = new Vector3(-200, 0, 0);

        CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit.transform), Close, 0);
    }

	/// <summary>
	/// Null unless setFumoReturn was called; in that case CreateFumoReturnPanel does nothing.
	/// </summary>
	List<Save2DBStr> fumoReturns;
	public void setFumoReturn(List<Save2DBStr> items) {
		fumoReturns = items;
	}

    /// <summary>
    /// For UP_STAR, the old side shows one star fewer. For UP_JIE, the old frame uses tier jie - 1.
    /// Stars, levels and the arrow are hidden in the tier case.
    /// </summary>
    public void setUpPanel(HeroInfo hero, int type)
    {
        if (type == UP_STAR)
        {
            title.spriteName = "33";
            hero_color_cur.spriteName = UtilManager.color_HeadName + hero.jie;
            hero_color_old.spriteName = UtilManager.color_HeadName + hero.jie;
            hero_lv_cur.text = hero.level.ToString();
            hero_lv_old.text = hero.level.ToString();
            hero_icon_cur.mainTexture = ResourceManager.GetHeroHeadTexture(hero.heroId.ToString(), false);
            hero_icon_old.mainTexture = ResourceManager.GetHeroHeadTexture(hero.heroId.ToString(), false);
            for (int i = hero_star_cur.Length - 1; i >= 0; i--)
            {
                if (i < hero.star)
                    hero_star_cur[i].gameObject.SetActive(true);
                else
                    hero_star_cur[i].gameObject.SetActive(false);

                // The old star row shows star - 1 sprites; with star 4, indices 0 to 2 are shown.
                if (i < hero.star - 1)
                    hero_star_old[i].gameObject.SetActive(true);
                else
                    hero_star_old[i].gameObject.SetActive(false);
            }
            string path = GamePath.S_PATH_UI + PREFAB_UPTEXT;
            CHeroInfo heroInfo = DataManager.GetHeroInfo(hero.heroId);

            for (int i = 0; i < 3; i++)
            {
                // Rows step down by lengthY. Their labels are used by index: 0 holds the old
                // value, 1 the new value, 2 the gain text and 3 the name.
                GameObject go = ResourceManager.CreatePrefabToParent(path, transform, startX, startY + i * lengthY, PREFAB_UPTEXT + i);
                UILabel[] lables = go.GetComponentsInChildren<UILabel>();
                lables[3].text = UtilManager.heroStateCZName[i];
                if (i == 0)
                {
                    // Growth arrays are read at star - 2 (before) and star - 1 (after), so this
                    // branch needs star of at least 2; for star 3 it compares entries 1 and 2.
                    lables[0].text = heroInfo.liliangcz[hero.star - 2].ToString();
                    lables[1].text = heroInfo.liliangcz[hero.star - 1].ToString();
                    // getHeroCZUp takes 1 for strength, 3 for intelligence and 2 for agility,
                    // which differs from the row order.
                    lables[2].text = "(力量+" + HeroDetail_Ohter.instance_.getHeroCZUp(hero.star - 2, hero, 1).ToString() + ")";
                }
                else if (i == 1)
                {
                    lables[0].text = heroInfo.zhilicz[hero.star - 2].ToString();
                    lables[1].text = heroInfo.zhilicz[hero.star - 1].ToString();
                    lables[2].text = "(智力+" + HeroDetail_Ohter.instance_.getHeroCZUp(hero.star - 2, hero, 3).ToString() + ")";
                }
                else if (i == 2)
                {
                    lables[0].text = heroInfo.minjiecz[hero.star - 2].ToString();
                    lables[1].text = heroInfo.minjiecz[hero.star - 1].ToString();
                    lables[2].text = "(敏捷+" + HeroDetail_Ohter.instance_.getHeroCZUp(hero.star - 2, hero, 2).ToString() + ")";
                }
            }

            skill.SetActive(false);
            jiantou.gameObject.SetActive(true);

            // Width is twice bg's current right edge; only the height changes between 325 without
            // a skill and 400 with one.
            bg.SetDimensions((int)bg.drawingDimensions.z * 2, 325);
            bg_huawen_2.SetDimensions((int)bg.drawingDimensions.z * 2 - 10, 50);
        }
        else if (type == UP_JIE)
        {
            title.spriteName = "24";
            hero_color_cur.spriteName = UtilManager.color_HeadName + hero.jie;
            hero_color_old.spriteName = UtilManager.color_HeadName + (hero.jie - 1);
            this.hero_lv_cur.gameObject.SetActive(false);
            this.hero_lv_old.gameObject.SetActive(false);
            this.jiantou.gameObject.SetActive(false);
            hero_icon_cur.mainTexture = ResourceManager.GetHeroHeadTexture(hero.heroId.ToString(), false);
            hero_icon_old.mainTexture = ResourceManager.GetHeroHeadTexture(hero.heroId.ToString(), false);
            for (int i = hero_star_cur.Length - 1; i >= 0; i--)
            {
                hero_star_cur[i].gameObject.SetActive(false);
                hero_star_old[i].gameObject.SetActive(false);
            }
            string path = GamePath.S_PATH_UI + PREFAB_UPTEXT;
            // The old power is captured before setHeroStatus(hero) runs inside the first row, and
            // the new power is read after it. Moving that call changes which numbers appear on
            // either side.
            int powerold = HeroDetail_Ohter.instance_.getHeroPanelPower(HeroDetail_Ohter.EquipStatus_nofumo);
            for (int i = 0; i < 2; i++)
            {
                GameObject go = ResourceManager.CreatePrefabToParent(path, transform, startX, startY + i * lengthY, PREFAB_UPTEXT + i);
                UILabel[] lables = go.GetComponentsInChildren<UILabel>();
                if (i == 0)
                {
                    CHeroInfo heroInfo = DataManager.GetHeroInfo(hero.heroId);
                    // The tier table entry for the new tier names one stat in `first`; the first
                    // StatusType match picks its name and values. If nothing matches, the row
                    // keeps its prefab text.
                    Save2DBStr sa = heroInfo.jinjie[(int)hero.jie];
                    for (int j = 0; j < UtilManager.StatusType.Length; j++) {
                        if ((byte)sa.first == UtilManager.StatusType[j]) {
                            lables[3].text = UtilManager.stateName[j];
							// Old value uses EquipStatus_nofumo before setHeroStatus; the new
							// value uses EquipStatus after it.
							int final = (int)( HeroDetail_Ohter.BaseStatus[ j ] + HeroDetail_Ohter.EquipStatus_nofumo[ j ]); 
							HeroDetail_Ohter.instance_.setHeroStatus(hero);
							int next = (int)( HeroDetail_Ohter.BaseStatus[ j ] + HeroDetail_Ohter.EquipStatus[ j ]); 
                            lables[1].text = next.ToString();

                            lables[0].text = final.ToString();
                            break;
                        }
                    }
                }
                else if (i == 1)
                {
                    lables[3].text = "战斗力:";
                    lables[1].text = HeroDetail_Ohter.instance_.getHeroPanelPower(HeroDetail_Ohter.EquipStatus).ToString();
                    lables[0].text = powerold.ToString();
                }
                // Tier-up rows have no gain text, so label 2 is disabled.
                lables[2].enabled = false;
            }

            // Only tiers 1, 3 and 6 unlock a skill, taken from skills[1], [2] and [3] in that
            // order.
            if (hero.jie == 1 || hero.jie == 3 || hero.jie ==6)
            {
                skill.SetActive(true);
                CHeroInfo heroInfo = DataManager.GetHeroInfo(hero.heroId);
                if (hero.jie == 1)
                {
                    SkillInfo skill0 = SkillData.GetSkillInfo(heroInfo.skills[1]);
                    skill_icon.mainTexture = ResourceManager.GetHeroSkillTexture(skill0.iconId_);
                    skill_name.text = "新技能：" + skill0.name_;
                    skill_content.text = skill0.desc_;
                }
                else if (hero.jie == 3)
                {
                    SkillInfo skill0 = SkillData.GetSkillInfo(heroInfo.skills[2]);
                    skill_icon.mainTexture = ResourceManager.GetHeroSkillTexture(skill0.iconId_);
                    skill_name.text = "新技能：" + skill0.name_;
                    skill_content.text = skill0.desc_;
                }
				else if (hero.jie == 6)
				{
					SkillInfo skill0 = SkillData.GetSkillInfo(heroInfo.skills[3]);
					skill_icon.mainTexture = ResourceManager.GetHeroSkillTexture(skill0.iconId_);
					skill_name.text = "新技能：" + skill0.name_;
					skill_content.text = skill0.desc_;
				}

                bg.SetDimensions((int)bg.drawingDimensions.z * 2, 400);
                bg_huawen_2.SetDimensions((int)bg.drawingDimensions.z * 2 - 10, 125);
            }
            else
            {
                skill.SetActive(false);
                bg.SetDimensions((int)bg.drawingDimensions.z * 2, 325);
                bg_huawen_2.SetDimensions((int)bg.drawingDimensions.z * 2 - 10, 50);
            }
        }

        // Hides the detail panel's hero animation while this popup is shown; Close shows it again.
        HeroDetailPanel.instance_.HideHeroAni();
    }
    public void CreateFumoReturnPanel()
    {
		if (fumoReturns == null) {
			return;
		}
		string path = GamePath.S_PATH_UI + PREFAB_FUMORETURN;
		GameObject cardgo=ResourceManager.GetPrefabInstance(path, transform.parent, 0.0f, 0.0f, " " );
		FumoReturnPanel fumoPanel = cardgo.GetComponent<FumoReturnPanel>();
		fumoPanel.ShowFumoReturn(fumoReturns);
   }

    /// <summary>
    /// Opens the returned-items panel, if one was set, before destroying this popup and restoring
    /// the detail animation.
    /// </summary>
    void Close(CtrlEventAcceptor acceptor, int flag, System.Object obj)
    {
        CreateFumoReturnPanel();
        Destroy(gameObject);
		HeroDetailPanel.instance_.ShowHeroAni();
    }
}
