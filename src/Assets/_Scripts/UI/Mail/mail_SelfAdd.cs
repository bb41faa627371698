/*
 * Shows one player-currency reward as an icon picked by its PlayeInfoType code and the amount
 * written as "x" plus the number.
 */
using UnityEngine;

//邮件奖励中的玩家属性: 体力,金币,宝石,经验,竞技币
public class mail_SelfAdd : MonoBehaviour
{
    public UISprite Icon;
    public UILabel Num;

    public void Init(float type, float num)
    {
        // Both arguments arrive as floats. A code outside the five cases keeps the current icon,
        // and (int)num drops the fraction, so 2.9 shows x2.
        switch ((PlayeInfoType)(int)type)
        {
            case PlayeInfoType.Tili:
                Icon.spriteName = "63";
                break;
            case PlayeInfoType.Gold:
                Icon.spriteName = "23";
                break;
            case PlayeInfoType.Baoshi:
                Icon.spriteName = "68";
                break;
            case PlayeInfoType.Exp:
                Icon.spriteName = "69";
                break;
            case PlayeInfoType.JJC:
                Icon.spriteName = "24";
                break;
        }
        Num.text = "x" + (int)num;
    }
}
