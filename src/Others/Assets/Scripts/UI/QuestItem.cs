/*
 * Fills one quest row with name, content, progress, icon and rewards, and sends a claim request
 * when the row is clicked while claimable. Coin rewards and item rewards share one running slot
 * index. Coins fill the sprite slots first, then items continue in the texture slots at the
 * following indices, with each slot's count label at the same index. The reward arrays must be
 * long enough for all coins plus all items.
 */
using UnityEngine;
using System.Collections.Generic;
public class QuestItem : MonoBehaviour {

	public UILabel quest_name;
	public UILabel quest_content;
	public UILabel[] quest_rewardcount;
	public UISprite[] quest_rewardsprite;
	public UITexture[] quest_rewardtexture;
	public UILabel quest_needcount;
	public UILabel quest_curcount;
	public UITexture quest_Icon;

	public UISprite reward_Icon;

	/// <summary>
	/// Running slot index. It starts at zero on a new component, and each SetQuestItem call
	/// continues from where the previous one stopped.
	/// </summary>
	private int rewardcount;
	private uint questid;

	private bool canGetReward;

	// Use this for initialization
	void Start () {
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(transform), GetRewardSen,0);
	}

	public void SetQuestItem(string name, string content, int curCount, int needCount, string questIcon,List<Save2DBStr> rewardCoin, List<ThirdStr> rewardItem,bool isGetReward,uint QuestID)
	{
		questid = QuestID;
		canGetReward = isGetReward;
		quest_name.text = name;
		quest_content.text = content;
		quest_needcount.text = "/  "+needCount.ToString();
		quest_curcount.text = curCount.ToString();
		quest_Icon.mainTexture = ResourceManager.GetQuestIconTexture(questIcon);

		// Each coin reward is (kind, amount). Kinds 0 to 3 pick a sprite, and any other kind keeps
		// the slot's current sprite.
		foreach(Save2DBStr reward in rewardCoin)
		{
			quest_rewardsprite[rewardcount].gameObject.SetActive(true);
			quest_rewardcount[rewardcount].gameObject.SetActive(true);
			switch((int)reward.first)
			{
			case 0:
				quest_rewardsprite[rewardcount].spriteName = "63";
				break;
			case 1:
				quest_rewardsprite[rewardcount].spriteName = "23";
				break;
			case 2:
				quest_rewardsprite[rewardcount].spriteName = "68";
				break;
			case 3:
				quest_rewardsprite[rewardcount].spriteName = "69";
				break;
			default:
				break;
			}
			quest_rewardcount[rewardcount].text = "x"+((int)reward.second).ToString();
			
			rewardcount ++;
		}

		// Item rewards are (type, id, count) triples. Each slot's texture needs a child named
		// bg_color holding the quality frame.
		foreach(ThirdStr itemReward in rewardItem)
		{
			quest_rewardtexture[rewardcount].gameObject.SetActive(true);
			quest_rewardcount[rewardcount].gameObject.SetActive(true);
			UISprite itemRewardColor = quest_rewardtexture[rewardcount].transform.FindChild("bg_color").GetComponent<UISprite>();
			switch((int)itemReward.first)
			{
			case 0:	//suipian
				CSuipianInfo suipian = DataManager.GetSuipianInfo((uint)itemReward.second);
				string iconID = string.Empty;
				// Fragment types 0 and 1 show the icon of the equipment they convert into, framed
				// by that equipment's quality. Type 2 shows the hero head with a fixed frame
				// suffix.
				if(suipian.type == 1 || suipian.type == 0){
					iconID = DataManager.GetEquipInfo(suipian.changeId).iconId.ToString();
					quest_rewardtexture[rewardcount].mainTexture = ResourceManager.GetItemTexture(iconID);
					itemRewardColor.spriteName = UtilManager.color_SuipianName+DataManager.GetEquipInfo(suipian.changeId).pingzhi;
				} else if(suipian.type == 2){
					quest_rewardtexture[rewardcount].mainTexture = ResourceManager.GetHeroHeadTexture(suipian.changeId.ToString(), false);
					itemRewardColor.spriteName = UtilManager.color_SuipianName+"2";
				}

				break;
			case 1:	//zb
				CEquipInfo equip = DataManager.GetEquipInfo((uint)itemReward.second);
				quest_rewardtexture[rewardcount].mainTexture = ResourceManager.GetItemTexture(equip.iconId.ToString());	
				itemRewardColor.spriteName = UtilManager.color_EquipName+equip.pingzhi;
				break;
			case 2:
				CItemInfo item = DataManager.GetItemInfo((uint)itemReward.second);
				quest_rewardtexture[rewardcount].mainTexture = ResourceManager.GetItemTexture(item.iconId.ToString());	
				itemRewardColor.spriteName = UtilManager.color_EquipName+item.pingzhi;
				break;
			case 3:
				// Hero rewards set only the texture and leave the frame sprite as it was.
				CHeroInfo hero = DataManager.GetHeroInfo((uint)itemReward.second);
				quest_rewardtexture[rewardcount].mainTexture = ResourceManager.GetItemTexture(hero.iconID);	
				break;
			default:
				break;
			}
			quest_rewardcount[rewardcount].text = "x"+((int)itemReward.third).ToString();
			rewardcount ++;
		}

		// When claimable, the progress counters are replaced by the reward icon.
		if(isGetReward)
		{
			reward_Icon.gameObject.SetActive(true);
			quest_curcount.gameObject.SetActive(false);
			quest_needcount.gameObject.SetActive(false);
		}
	}



	void GetRewardSen(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		// Sends request 565 with the quest id and records that id on QuestPanel.instance_.
		if(canGetReward)
		{
			BinaryStream os = new BinaryStream((ushort)565);
			os.WriteUint(questid);
			GameCenter.instance_.network_.StreamToServer(os);
			QuestPanel.instance_.GetRewaordID = questid;
		}
	}
}
