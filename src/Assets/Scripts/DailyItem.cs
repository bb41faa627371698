/*
 * Fills one daily sign-in reward cell from a CQiandao record. Init shows a VIP double badge unless
 * doubleVip is 100. It then reads only the first reward entry: first picks the reward kind, second
 * the id and third the quantity. Each kind sets the name, description, icon and frame. Last, it
 * shows the received mark and turns the name yellow when the reward can be claimed.
 */
using UnityEngine;

public class DailyItem : MonoBehaviour {
    public UITexture ItemImg;   //物品贴图
    public UILabel ItemNum;   //物品数量
    public GameObject vipDouble;  //vip双倍图片
    public UILabel vipDoubleLabel;  //vip双倍文字
    public UISprite Pinzhi;  //物品边框
    public GameObject BaoshiImg; //是否是宝石
    public GameObject Received;  //已领取
    public UISprite ItemSelf; //物品名称

    /// <summary>
    /// The three claim states Init accepts. Only Received (shows the mark) and CanReceived (turns
    /// the name yellow) change the display here.
    /// </summary>
    internal const byte receivedType_Received = 1;  //已经领取
    internal const byte receivedType_NotReceived = 2;  //过期不可领取
    internal const byte receivedType_CanReceived = 3;  //可领取
    internal CQiandao item; //物品信息
    private string Equip_pinzhi = "equip_color_"; //装备边框
    private string Color_Blue = "sp_color_2"; //蓝卡边框 
    public string itemName;
    public uint shopType;
    internal string itemDesc;

	void Start () {
	}

    public void Init(CQiandao cq,byte receivedType)
    {
      item = cq;
      // A value of 100 hides the badge. Any other value is shown in the label, so 3 gives
      // "vip3双倍".
      if (cq.doubleVip == 100) {
        NGUITools.SetActive(vipDouble, false);
        vipDoubleLabel.text = string.Empty;
      }
      else {
        NGUITools.SetActive(vipDouble, true);
        vipDoubleLabel.text = "vip" + cq.doubleVip + "双倍";
      }

      // reward must hold at least one entry, because only index 0 is read.
      ItemNum.text = "x" + cq.reward[0].third;
      shopType = (uint)cq.reward[0].first;
      switch ((ShopType)cq.reward[0].first)
      {
        case ShopType.Item:
            CItemInfo baoxiang = DataManager.GetItemInfo((uint)cq.reward[0].second);
            itemName = baoxiang.name;
            ItemImg.mainTexture = ResourceManager.GetItemTexture(baoxiang.iconId.ToString());
            itemDesc = baoxiang.desc;
            Pinzhi.spriteName = Equip_pinzhi + baoxiang.pingzhi;
            break;
        case ShopType.Suipian:
            CSuipianInfo suipian = DataManager.GetSuipianInfo((uint)cq.reward[0].second);
            // Only hero fragments fill the cell. Other fragment types leave the name, icon,
            // description and frame as they were.
            switch ((SuipianType)suipian.type)
            {
                case SuipianType.Hero:
                    CHeroInfo heroSuipian = DataManager.GetHeroInfo(suipian.changeId);
                    itemName = UtilManager.SuipianHeroName + heroSuipian.name;
                    ItemImg.mainTexture = ResourceManager.GetHeroHeadTexture(suipian.changeId.ToString(), false);
                    itemDesc = suipian.content;
                    Pinzhi.spriteName = Color_Blue;
                    break;
            }
            break;
        case ShopType.Hero:
            CHeroInfo hero = DataManager.GetHeroInfo((uint)cq.reward[0].second);
            itemName = hero.name;
            ItemImg.mainTexture = ResourceManager.GetHeroHeadTexture(hero.id.ToString(), false);
            itemDesc = hero.desc;
            // Hero rewards always use the quality-0 equipment frame, "equip_color_0".
            Pinzhi.spriteName = Equip_pinzhi + 0;
            break;
        case ShopType.Player:
            // Diamond rewards hide the item texture and show the gem image instead. The frame is
            // left unchanged.
            NGUITools.SetActive(ItemImg.gameObject, false);
            NGUITools.SetActive(BaoshiImg, true);
            ItemImg.mainTexture = null;
            itemName = "钻石";
            itemDesc = "钻石是刀塔传奇世界里最通用的货币。";
            break;
      }
      NGUITools.SetActive(Received, receivedType == receivedType_Received);
      if (receivedType == receivedType_CanReceived)  //当是可领取的时候，物品名称变为黄色
      {
        ItemSelf.color = Color.yellow;
      }
	}
	
	void Update () {
	}
}
