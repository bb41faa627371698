/*
 * Fills one reward cell in one of two modes. The Save2DBStr overload shows a fixed sprite picked
 * by first and the count from second. The ThirdStr overload hides that sprite and shows a texture
 * looked up through DataManager and ResourceManager by kind (first) and id (second); it also sets
 * the bg_color frame and shows the count from third. Each overload turns one of ItemSprite and
 * ItemTexture on and the other off, so a reused cell never shows both.
 */
using UnityEngine;

public class RewardItem : MonoBehaviour {

    public UISprite ItemSprite;

    public UISprite bg_color;
    public UITexture ItemTexture;
    public UILabel ItemCount;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetRewardItem(Save2DBStr rewardcoin)
    {
        ItemSprite.gameObject.SetActive(true);
        ItemTexture.gameObject.SetActive(false);
        // first is cast to int, and only 0 to 3 pick a sprite; any other value keeps the previous
        // sprite name, but the count is still written.
        switch ((int)rewardcoin.first)
        {
            case 0:
                ItemSprite.spriteName = "63";
                break;
            case 1:
                ItemSprite.spriteName = "23";
                break;
            case 2:
                ItemSprite.spriteName = "68";
                break;
            case 3:
                ItemSprite.spriteName = "69";
                break;
        }
        // The count is truncated to int and prefixed with "x", e.g. a second of 150 shows "x150".
        ItemCount.text = "x" + (int)rewardcoin.second;
    }
    public void SetRewardItem(ThirdStr rewarditem)
    {
        ItemSprite.gameObject.SetActive(false);
        ItemTexture.gameObject.SetActive(true);
        switch ((int)rewarditem.first)
        {
            case 0:
                // Case 0 treats second as a Suipian id and draws the picture of whatever its
                // changeId points to.
                CSuipianInfo cInfo =  DataManager.GetSuipianInfo((uint)rewarditem.second);
                string sptestr = string.Empty;
                // Types 0 and 1 resolve changeId as an equip id and type 2 as a hero id; any other
                // type leaves both texture and frame unchanged.
                if (cInfo.type == 1 || cInfo.type == 0)
                {
                    sptestr = DataManager.GetEquipInfo(cInfo.changeId).iconId.ToString();
                    ItemTexture.mainTexture = ResourceManager.GetItemTexture(sptestr);
                    bg_color.spriteName = UtilManager.color_SuipianName + DataManager.GetEquipInfo(cInfo.changeId).pingzhi;
                }
                else if (cInfo.type == 2)
                {
                    ItemTexture.mainTexture = ResourceManager.GetHeroHeadTexture(cInfo.changeId.ToString(), false);
                    bg_color.spriteName = UtilManager.color_SuipianName + "2";
                }
                break;
            case 1:
                CEquipInfo ceInfo = DataManager.GetEquipInfo((uint)rewarditem.second);
                ItemTexture.mainTexture = ResourceManager.GetItemTexture(ceInfo.iconId.ToString());
                bg_color.spriteName = UtilManager.color_EquipName + ceInfo.pingzhi;
                break;
            case 2:
                CItemInfo Itemnfo = DataManager.GetItemInfo((uint)rewarditem.second);
                ItemTexture.mainTexture = ResourceManager.GetItemTexture(Itemnfo.iconId.ToString());
                bg_color.spriteName = UtilManager.color_EquipName + Itemnfo.pingzhi;
                break;
            case 3:
                // The hero case sets no bg_color sprite, so the cell keeps whatever frame it
                // showed before.
                CHeroInfo heroInfo = DataManager.GetHeroInfo((uint)rewarditem.second);
                ItemTexture.mainTexture = ResourceManager.GetItemTexture(heroInfo.iconID);
                break;
        }
        ItemCount.text = "x" + (int)rewarditem.third;
    }
}
