//Spine动画名
public class SpineStr
{
    /// <summary>
    /// Each value must equal an animation name in the hero's Spine data, because
    /// ChangeSpineAnimation looks clips up by the exact string.
    /// </summary>
    public const string idle = "idle";          //待机
    public const string go = "go";              //行走
    public const string attack = "attack";      //普通攻击
    public const string attack1 = "attack1";
    public const string hit = "hit";            //受击
    public const string death = "death";        //死亡
    public const string win = "win";            //胜利

    //技能：s技能序号+阶段
    public const string s101 = "s101";
    /// <summary>
    /// Skill clip names are s, then the skill number, then the stage: s203 is skill 2, stage 3.
    /// </summary>
    public const string s102 = "s102";
    public const string s103 = "s103";
    public const string s104 = "s104";
    public const string s201 = "s201";
    public const string s202 = "s202";
    public const string s203 = "s203";
    public const string s204 = "s204";
    public const string s301 = "s301";
    public const string s302 = "s302";
    public const string s303 = "s303";
    public const string s304 = "s304";
    public const string s401 = "s401";
    public const string s402 = "s402";
    public const string s403 = "s403";
    /// <summary>
    /// Four skills with four stages each.
    /// </summary>
    public const string s404 = "s404";
}
