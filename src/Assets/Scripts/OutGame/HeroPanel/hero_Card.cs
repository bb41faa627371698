/*
 * Fills one hero card from a hero table row: the texture, the tier frame, the growth-type icon,
 * the tier-coloured name and the row of stars. The one-argument overload shows tier 0 at the
 * hero's default star count.
 */
using UnityEngine;

//英雄卡牌: 立绘,品阶框,成长类型,名字,星数
public class hero_Card : MonoBehaviour
{
    public UITexture hero_img;
    public UISprite hero_color;
    public UISprite hero_type;
    public UILabel hero_name;
    public UISprite[] hero_star;

    string[] typeSprite = { "card_att_str_big", "card_att_agi_big", "card_att_int_big" };

    public void setHeroCard(CHeroInfo info)
    {
        setHeroCard(info, 0, info.defaultStar);
    }

    public void setHeroCard(CHeroInfo info, byte jie, byte star)
    {
        hero_img.mainTexture = ResourceManager.GetHeroTexture(info.id.ToString());
        hero_color.spriteName = UtilManager.color_HeadName + jie;
        // A czType outside 1 to 3 leaves the type sprite unchanged. Inside that range, 1, 2 and 3
        // pick typeSprite entries 0, 1 and 2.
        if (info.czType >= (byte)ChengzhangType.Liliang && info.czType <= (byte)ChengzhangType.Zhili)
            hero_type.spriteName = typeSprite[info.czType - 1];
        hero_name.text = UtilManager.showHeroName(info.name, jie);
        // Shows the first star sprites and hides the rest. For example, star 3 with five sprites
        // lights sprites 0 to 2.
        for (int i = 0; i < hero_star.Length; i++)
            NGUITools.SetActive(hero_star[i].gameObject, i < star);
    }
}
