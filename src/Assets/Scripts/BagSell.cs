/*
 * Runs a sell dialog for one bag entry, which may be an item, an equipment piece or a fragment.
 * SetSellDetail fills the labels and stores the entry and its type in static fields. The add,
 * reduce and max buttons keep the chosen quantity between 1 and the owned count, and recompute the
 * total from the unit-price label. The sell button sends a type-specific request. SellItemRet, run
 * on the reply, uses the stored entry and the sent count to remove stock, credit gold, refresh
 * open bag panels and close the dialog by reversing its scale tween.
 */
using UnityEngine;

public class BagSell : MonoBehaviour {

  public UILabel lab_name;    //物品名字
  public UITexture tex_head;
  public UILabel lab_perprice;    //单价
  public UILabel lab_selectcount; //出售数量
  public UILabel lab_maxcount;   //最大数量
  public UILabel lab_curcount;   //当前数量
  public UILabel lab_totalprice;  //总价
  public UISprite btn_max;      //最大
  public UISprite btn_add;     //出售数量加1
  public UISprite btn_reduce;   //出售数量减1
  public UISprite btn_quit1;   //退出
  public UISprite btn_quit2;   //退出
  public UISprite btn_sell;  //出售


  /// <summary>
  /// Static, so these fields are shared by every instance. Only the field that matches sellType is
  /// read; the other two keep whatever an earlier sale left in them.
  /// </summary>
  static CItemInfo sellItem_I = null;
  static CEquipInfo sellItem_E = null;
  static CSuipianInfo sellItem_S = null;
  static int sellType = 0;
  /// <summary>
  /// Captured when the request is sent, so SellItemRet uses the quantity that was actually
  /// submitted even if the label changes afterwards.
  /// </summary>
  static int sellCount = 0;//提交之前点击的数量

  public static BagSell instance_ = null;
  private TweenScale CloseAnimation = null;//关闭时的动画组件

  private int maxCount = 5;
  private int perPrice = 500;  //每个的价格

  /// <summary>
  /// Handlers are keyed by each button's full transform path. Both quit buttons share the same
  /// handler.
  /// </summary>
  void Start(){
    instance_ = this;
    CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_add.transform), AddSellCount);
    CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_reduce.transform), ReduceSellCount);
    CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_max.transform), MaxSellCount);
    CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_sell.transform), SellItemSen);
    CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit1.transform), Quit);
    CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit2.transform), Quit);
  }

  /// <summary>
  /// The type code decides which cast is applied, so passing an object of another class for that
  /// code throws an InvalidCastException. The total starts equal to the unit price because the
  /// quantity label is reset to "1".
  /// </summary>
  public void SetSellDetail(object item, int count, int type) {
    if (type == BagItem.ITEM_TYPE) {
      CItemInfo itemInfo = (CItemInfo)item;
      lab_name.text = itemInfo.name.ToString();
      tex_head.mainTexture = ResourceManager.GetItemTexture(itemInfo.iconId.ToString());
      lab_perprice.text = itemInfo.sellValue.ToString();
      lab_totalprice.text = itemInfo.sellValue.ToString();
    }
    else if (type == BagItem.EQUIP_TYPE) {
      CEquipInfo itemInfo = (CEquipInfo)item;
      lab_name.text = itemInfo.name.ToString();
      tex_head.mainTexture = ResourceManager.GetItemTexture(itemInfo.iconId.ToString());
      lab_perprice.text = itemInfo.sellValue.ToString();
      lab_totalprice.text = itemInfo.sellValue.ToString();
    }
    else if (type == BagItem.SUIPIAN_TYPE) {
      CSuipianInfo suipianInfo = (CSuipianInfo)item;
      // Scroll and equipment fragments show the name and icon of the equipment they convert into,
      // plus a fragment suffix. Hero fragments show the hero head. Fragment types not listed here
      // leave the labels as they were. In every case the price comes from the fragment itself.
      SuipianType dd = (SuipianType)suipianInfo.type;
      switch (dd) {
        case SuipianType.Juanzhou:
        case SuipianType.Equip:
          CEquipInfo equipInfo = DataManager.GetEquipInfo(suipianInfo.changeId);
          lab_name.text = equipInfo.name + UtilManager.SuipianName;
          tex_head.mainTexture = ResourceManager.GetItemTexture(equipInfo.iconId.ToString());
          lab_totalprice.text = suipianInfo.sellValue.ToString();
          lab_perprice.text = suipianInfo.sellValue.ToString();
          break;
        case SuipianType.Hero:
          CHeroInfo heroInfo = DataManager.GetHeroInfo(suipianInfo.changeId);
          lab_name.text = UtilManager.SuipianHeroName + heroInfo.name;
          tex_head.mainTexture = ResourceManager.GetHeroHeadTexture(heroInfo.id.ToString(), false);
          lab_totalprice.text = suipianInfo.sellValue.ToString();
          lab_perprice.text = suipianInfo.sellValue.ToString();
          break;
      }
    }

    lab_curcount.text = count.ToString();
    // The owned count serves as both the current and the maximum label, and the quantity buttons
    // clamp against it.
    lab_maxcount.text = count.ToString();
    lab_selectcount.text = "1";
    if (type == BagItem.ITEM_TYPE) {
      sellItem_I = (CItemInfo)item;
      sellType = BagItem.ITEM_TYPE;
    }
    else if (type == BagItem.EQUIP_TYPE) {
      sellItem_E = (CEquipInfo)item;
      sellType = BagItem.EQUIP_TYPE;
    }
    else if (type == BagItem.SUIPIAN_TYPE) {
      sellItem_S = (CSuipianInfo)item;
      sellType = BagItem.SUIPIAN_TYPE;
    }
  }
  /// <summary>
  /// Puts the quantity at the maximum and multiplies it by the unit price: 5 owned at 500 each
  /// gives 2500. The labels must hold integer text, or int.Parse throws.
  /// </summary>
  private void MaxSellCount(CtrlEventAcceptor acceptor, int flag, object obj) {
    lab_selectcount.text = lab_maxcount.text;
    int totalprice = int.Parse(lab_maxcount.text.ToString()) * int.Parse(lab_perprice.text);
    lab_totalprice.text = totalprice.ToString();
  }

  private void SellItemSen(CtrlEventAcceptor acceptor, int flag, object obj) {
    // The quantity is read from the label text and not from a field, so the label is the single
    // source of the chosen count.
    sellCount = int.Parse(lab_selectcount.text);
    if (sellType == BagItem.ITEM_TYPE) {

      BinaryStream stream = new BinaryStream((ushort)MSGTYPE_C2LOGIC.SELL_ITEM);
      // Only the item packet writes this ushort 1 ahead of the id; the equipment and fragment
      // packets start directly with the id.
      stream.WriteUShort(1);
      stream.WriteUint(sellItem_I.id);
      UtilManager.Log("出售物品：" + sellItem_I.id);
      stream.WriteUint(uint.Parse(lab_selectcount.text));
      GameCenter.instance_.network_.StreamToServer(stream);
    }
    else if (sellType == BagItem.EQUIP_TYPE) {
      BinaryStream packet = new BinaryStream((ushort)MSGTYPE_C2LOGIC.SELL_EQUIP);
      packet.WriteUint(sellItem_E.id);
      UtilManager.Log("出售装备：" + sellItem_E.id);
      packet.WriteUint(uint.Parse(lab_selectcount.text));
      GameCenter.instance_.network_.StreamToServer(packet);

    }
    else if (sellType == BagItem.SUIPIAN_TYPE) {
      BinaryStream packet = new BinaryStream((ushort)MSGTYPE_C2LOGIC.SELL_SUIPIAN);
      packet.WriteUint(sellItem_S.id);
      UtilManager.Log("出售碎片ID：" + sellItem_S.id);
      packet.WriteUint(uint.Parse(lab_selectcount.text));
      GameCenter.instance_.network_.StreamToServer(packet);

    }
    
       
  }
  /// <summary>
  /// Depends on SetSellDetail and SellItemSen having set the static entry, type and count. Gold
  /// credited is count times sell value: selling 3 at 500 adds 1500.
  /// </summary>
  public void SellItemRet() {
    PlayerManager playerMgr = UtilManager.GetPlayerManager();
    PlayerInfo playerInfo = UtilManager.GetPlayerInfo();
    if (sellType == BagItem.ITEM_TYPE) {
      playerMgr.RemoveItemList(sellItem_I.id, sellCount);
      UtilManager.RefreshGold(sellCount * (int)sellItem_I.sellValue);
      GameCenter.instance_.playerMgr_.UpdateCallBack();
    }
    else if (sellType == BagItem.EQUIP_TYPE) {
      playerMgr.RemoveEquipList(sellItem_E.id, sellCount);
      UtilManager.RefreshGold(sellCount * (int)sellItem_E.sellValue);
      GameCenter.instance_.playerMgr_.UpdateCallBack();
    }
    else if (sellType == BagItem.SUIPIAN_TYPE) {
      playerMgr.RemoveSuipianList(sellItem_S.id, sellCount);
      UtilManager.RefreshGold(sellCount * (int)sellItem_S.sellValue);
      GameCenter.instance_.playerMgr_.UpdateCallBack();
    }

    // The Unity object test is false when the panel was never opened or has been destroyed, so
    // only the panels that are currently alive get refreshed.
    if (BagPanel.instance_) {
      BagPanel.instance_.RefreshBagAuto(playerInfo);//刷新背包界面      
    }
    if (BagCombinePanel.instance_) {
      BagCombinePanel.instance_.CreateBagCombineItem();
    }
     
    UtilManager.IsNullTips(null, "出售成功");
    // Called with null arguments because Quit ignores its parameters.
    Quit(null,0,null);

    
  }
  /// <summary>
  /// Adds one and caps the result at the maximum label, so with 5 of 5 selected the count stays at
  /// 5 and the total is 5 times the unit price.
  /// </summary>
  private void AddSellCount(CtrlEventAcceptor acceptor, int flag, object obj) {
    float value = float.Parse(lab_selectcount.text) + 1;
    float maxCount = float.Parse(lab_maxcount.text);
    int temp = (int)Mathf.Min(value, maxCount);
    lab_selectcount.text =  temp.ToString();
    temp = temp * int.Parse(lab_perprice.text);
    lab_totalprice.text = temp.ToString();

  }

  /// <summary>
  /// Subtracts one with a floor of 1, so the quantity can never reach zero. At 1 it stays 1 and the
  /// total equals the unit price.
  /// </summary>
  private void ReduceSellCount(CtrlEventAcceptor acceptor, int flag, object obj) {
    float value = float.Parse(lab_selectcount.text) - 1;
    int temp = (int)Mathf.Max(value, 1);
    lab_selectcount.text = temp.ToString();
    temp = temp * int.Parse(lab_perprice.text);
    lab_totalprice.text = temp.ToString();
  }

  private void Quit(CtrlEventAcceptor acceptor, int flag, object obj) {
    // Fetches the tween on each close and adds the finish handler again. The handler takes itself
    // off when it runs.
    CloseAnimation = this.gameObject.GetComponent<TweenScale>();
    CloseAnimation.PlayReverse();
    CloseAnimation.AddOnFinished(QuitAnimationFinished);
  }
  //动态添加完成动作函数,只能使用一次，需要调用后移除
  private void QuitAnimationFinished() {
    CloseAnimation.RemoveOnFinished(new EventDelegate(QuitAnimationFinished));
    // The dialog is hidden rather than destroyed, so the same object can be filled again by
    // SetSellDetail.
    this.gameObject.SetActive(false);
  }
}
