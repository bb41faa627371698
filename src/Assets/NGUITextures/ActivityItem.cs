/*
 * Fills one entry of the activity list with its name, description, progress counter, icon and
 * reward slots. When the entry is clicked and its reward can be claimed, it sends a reward claim
 * to the server. SetQuestItem stores the activity ID and the claimable flag that the click handler
 * GetRewardSen later reads, so it must run before the player can click. Coin rewards and item
 * rewards share one running slot index across the sprite, texture and count arrays. Start
 * registers the click listener for the whole entry under the transform's full name.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Activity item.活动页面每一个活动对应的预设
/// </summary>
public class ActivityItem : MonoBehaviour {

    public UILabel  activity_name;
    public UILabel  activity_content;
    public UILabel[]  activity_rewardcount;
    public UISprite[] activity_rewardsprite;
    public UITexture[] activity_rewardtexture;
    public UILabel  activity_needcount;
    public UILabel  activity_curcount;
    public UITexture activity_Icon;

    public UISprite reward_Icon ;       

    /// <summary>
    /// This running slot index is shared by the coin and item reward loops, and SetQuestItem does
    /// not reset it.
    /// </summary>
    private int  rewardcount = 0;       //奖励个数
    private uint questid = 0;           //活动ID
    /// <summary>
    /// SetQuestItem sets this flag, and GetRewardSen checks it before any claim is sent.
    /// </summary>
    private bool canGetReward = false;  //是否可领取奖励

	void Start () 
    {
        CtrlEventManager.AddClickListen(UtilManager.GetFullName(this.transform), new StaticCallBack(GetRewardSen));
	}

    /// <summary>
    /// Sets the quest item.根据信息刷新每一个活动
    /// </summary>
    /// <param name="name">Name.</param>活动名字
    /// <param name="content">Content.</param>活动描述
    /// <param name="curCount">Current count.</param>当前指标，如通过次数
    /// <param name="needCount">Need count.</param>需要完成的指标
    /// <param name="activityIcon">Activity icon.</param>活动图标
    /// <param name="rewardCoin">Reward coin.</param>奖励资源类
    /// <param name="rewardItem">Reward item.</param>奖励物品类
    /// <param name="isGetReward">If set to <c>true</c> is get reward.</param>是否可以领取奖励
    /// <param name="ActivityID">Activity I.D.</param>活动ID
    public void SetQuestItem(string name, string content, int curCount, int needCount, 
                             string activityIcon , List<Save2DBStr> rewardCoin , 
                             List<ThirdStr> rewardItem , bool isGetReward , uint ActivityID )
    {
        questid = ActivityID;
        canGetReward = isGetReward;
        activity_name.text = name;
        activity_content.text = content;
        activity_curcount.text = curCount.ToString();
        activity_Icon.mainTexture = ResourceManager.GetQuestIconTexture(activityIcon);

        // A needCount of 0 means the entry has no progress target, so both counter labels are
        // hidden instead of showing "/ 0".
        if(needCount != 0)
        {
            activity_needcount.text = "/  " + needCount.ToString();
        }
        else
        {
            activity_needcount.gameObject.SetActive(false);
            activity_curcount.gameObject.SetActive(false);
        }

        // Each coin reward takes the next slot in the sprite and count arrays. The combined number
        // of coin and item rewards must fit the arrays, or indexing throws
        // IndexOutOfRangeException.
        foreach(Save2DBStr pair in rewardCoin)
        {
            activity_rewardsprite[rewardcount].gameObject.SetActive(true);
            activity_rewardcount[rewardcount].gameObject.SetActive(true);
            // The first field picks the resource sprite. A kind outside 0 to 3 leaves the slot's
            // sprite as it was, while its count label is still shown.
            switch ((int)pair.first)
            {
                case 0:
                    activity_rewardsprite[rewardcount].spriteName = "63";
                    break;
                case 1:
                    activity_rewardsprite[rewardcount].spriteName = "23";
                    break;
                case 2:
                    activity_rewardsprite[rewardcount].spriteName = "68";
                    break;
                case 3:
                    activity_rewardsprite[rewardcount].spriteName = "69";
                    break;
            }
            // The amount is cast to int before display, so any fraction is dropped.
            activity_rewardcount[rewardcount].text = "x" + ((int)pair.second).ToString();
            rewardcount++;
        }

        // Item rewards continue from the slot after the last coin. With two coins, the first item
        // fills slot 2 of the texture and count arrays, while the coin slots use the sprite array.
        foreach(ThirdStr pair in rewardItem)
        {
            activity_rewardtexture[rewardcount].gameObject.SetActive(true);
            activity_rewardcount[rewardcount].gameObject.SetActive(true);
            // Each reward texture needs a child named bg_color that carries the quality frame
            // sprite.
            UISprite pinzhiFrame = activity_rewardtexture[rewardcount].transform.FindChild("bg_color").GetComponent<UISprite>();
            switch ((int)pair.first)
            {
                case 0: //碎片
                    CSuipianInfo cSuipianInfo = DataManager.GetSuipianInfo((uint)pair.second);
                    string suipianIconId = string.Empty;
                    // Fragment types 0 and 1 take the icon and quality of the equipment they turn
                    // into. Type 2 uses the hero head with a fixed frame suffix.
                    if (cSuipianInfo.type == 1 || cSuipianInfo.type == 0)//装备碎片
                    {
                        suipianIconId = DataManager.GetEquipInfo(cSuipianInfo.changeId).iconId.ToString();
                        activity_rewardtexture[rewardcount].mainTexture = ResourceManager.GetItemTexture(suipianIconId);
                        pinzhiFrame.spriteName = UtilManager.color_SuipianName + DataManager.GetEquipInfo(cSuipianInfo.changeId).pingzhi;
                    }
                    else if (cSuipianInfo.type == 2)//武将碎片
                    {
                        activity_rewardtexture[rewardcount].mainTexture = ResourceManager.GetHeroHeadTexture(cSuipianInfo.changeId.ToString(), false);
                        pinzhiFrame.spriteName = UtilManager.color_SuipianName + "2";
                    } 
                    break;
                case 1: //装备
                    CEquipInfo cEquipInfo = DataManager.GetEquipInfo((uint)pair.second);
                    activity_rewardtexture[rewardcount].mainTexture = ResourceManager.GetItemTexture(cEquipInfo.iconId.ToString());
                    pinzhiFrame.spriteName = UtilManager.color_EquipName + cEquipInfo.pingzhi;
                    break;
                case 2: //物品
                    CItemInfo cItemInfo = DataManager.GetItemInfo((uint)pair.second);
                    activity_rewardtexture[rewardcount].mainTexture = ResourceManager.GetItemTexture(cItemInfo.iconId.ToString());
                    pinzhiFrame.spriteName = UtilManager.color_EquipName + cItemInfo.pingzhi;
                    break;
                // Hero rewards set only the texture, so the frame sprite keeps its prefab value.
                case 3: //武将
                    CHeroInfo cHeroInfo = DataManager.GetHeroInfo((uint)pair.second);
                    activity_rewardtexture[rewardcount].mainTexture = ResourceManager.GetItemTexture(cHeroInfo.iconID);
                    break;
            }
            // For items the second field is the ID and the third is the amount.
            activity_rewardcount[rewardcount].text = "x" + ((int)pair.third).ToString();
            rewardcount++;
        }

        // A claimable entry hides the progress counters and shows the reward icon in their place.
        if(isGetReward)
        {
            reward_Icon.gameObject.SetActive(true);
            activity_curcount.gameObject.SetActive(false);
            activity_needcount.gameObject.SetActive(false);
        }

    }

    //领奖请求
    private void GetRewardSen(CtrlEventAcceptor acceptor ,int flag, object obj)
    {
        // Clicking an entry that cannot be claimed sends nothing.
        if(canGetReward)
        {
            // The request carries only the activity ID, written as a uint after the message code.
            BinaryStream stream = new BinaryStream((ushort)567);
            stream.WriteUint(questid);
            GameCenter.instance_.network_.StreamToServer(stream);

            // ActivityPanel.instance_ must exist whenever a claimable entry is clicked.
            ActivityPanel.instance_.GetRewaordID = questid;
        }
    }
}
