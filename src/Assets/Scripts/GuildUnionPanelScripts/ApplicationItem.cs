/*
 * Shows one guild join request from a party_join_t, keeping the request and the applicant's player
 * ID. The head sprite is named by the icon number.
 */
using UnityEngine;



/// <summary>
/// Application item.单个申请物品
/// </summary>
public class ApplicationItem : MonoBehaviour {

    private uint PlayerID;
    public Transform Agree,Refuse;
    public UILabel Name,Level;
    public UISprite Head;
    public party_join_t Info_;
    public static ApplicationItem Instance_;
    /// <summary>
    /// Init the specified joinInfo.
    /// </summary>
    /// <param name="joinInfo">Join info.</param>
    public void Init(party_join_t joinInfo)
    {
        Info_ = joinInfo;
        PlayerID = joinInfo.playerId;
        Name.text = joinInfo.name;
        Level.text =joinInfo.level.ToString();
        Head.spriteName =  joinInfo.icon.ToString();

    }

    void Start()
    {
        // Each row overwrites Instance_ when it starts, so it points to the last one started.
        Instance_ = this;
    }

    void Update(){

    }

}
