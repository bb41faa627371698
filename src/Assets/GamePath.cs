/// <summary>
/// Folder prefixes for loading resources; callers append an asset name, as in S_PATH_UI +
/// "LoginPanel". Every prefix except S_PATH_ANCHOR ends in a slash, so plain concatenation forms
/// the path, while S_PATH_ANCHOR is a full scene object path.
/// </summary>
public class GamePath
{
    public static string S_PATH_ANCHOR = "Camera/Anchor";
    public static string S_PATH_UI = "UI/";

    public static string S_PATH_EFFECT = "Effect/";
    public static string S_PATH_AUDIO = "Audio/";
    public static string S_PATH_ANIMATION = "Animation/";
    public static string S_PATH_SPINE = "SpineAnimation/";
    public static string S_PATH_FRAME = "FrameAnimation/";

    public static string S_PATH_ITEM = "Item/";
    public static string S_PATH_HERO = "Hero/";
    public static string S_PATH_QUESTICON = "QuestIcon/";
    public static string S_PATH_HEROHEAD = "HeroHead/";
    public static string S_PATH_HEROSKILL = "HeroSkill/";
    public static string S_PATH_MAPICON = "Map/bigicon/";           //关卡选择大图
    public static string S_PATH_GATEMAPPIC = "Map/bg/";             //关卡选择图片
    public static string S_PATH_FIGHTMAPPIC = "Png/map/";           //战斗图片

    public static string S_PATH_PNG = "Png/";

}
