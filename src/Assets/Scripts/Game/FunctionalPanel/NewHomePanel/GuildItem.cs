using UnityEngine;

public class GuildItem : MonoBehaviour
{
    /// <summary>
    /// 战队名称颜色：黑色
    /// </summary>
    const string Color_Black = "[000000]";
    /// <summary>
    /// 战队成员数量颜色： 橙色
    /// </summary>
    const string Color_Orange = "[ff8f38]";
    /// <summary>
    /// 加入按钮
    /// </summary>
    public Transform Btn_Join;
    /// <summary>
    /// 战队宣言  
    /// </summary>
    public UILabel GuildNote;
    /// <summary>
    /// 战队名称
    /// </summary>
    public UILabel Name;
    /// <summary>
    /// 战队头像
    /// </summary>
    public UITexture Head;
    /// <summary>
    /// 需求战队等级
    /// </summary>
    public UILabel NeedLevel;


    public void Init(JoinPartyInfo info)
    {
        Name.text = Color_Black + info.name + Color_Orange + "(" + info.count + "人)";
        if(info.tips.Length>20)
        {
            info.tips = info.tips.Substring(0, 20);
        }
        GuildNote.text = info.tips;
        NeedLevel.text = "需要战队等级" + info.needLevel;
        Head.mainTexture = ResourceManager.GetHeroHeadTexture(info.icon.ToString(),false);
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
