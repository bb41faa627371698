/*
 * Shows the player's gold and a popup for trading gems for gold, 20 gems for 25000 gold per trade.
 * Start hides the popup, registers press handlers and subscribes RefreshGold to player data
 * changes. Pressing the gold display opens the popup. Confirm checks the gem balance, asks the
 * player to agree and then sends the request. ChangeCoinRet, run on the reply, updates money and
 * gold locally, counts the use, plays the "+" tip and refreshes the popup texts. Closing reverses
 * the popup's scale tween and hides the popup at the end.
 */
using UnityEngine;

public class CoinScript : MonoBehaviour {
  /*-----------------------金币兑换提示--------------------*/
  public UISprite CoinTips;
  public UISprite cointips_close1;
  public UISprite cointips_close2;
  public UILabel cointips_gold;
  public UILabel cointips_money;
  public UILabel cointips_maxuse;
  public UILabel cointips_curuse;
  public UISprite cointips_btnok;
  public UISprite cointips_manyuse;
  public UILabel gold;
  public TweenColor tc_addNum_tips;
  public TweenPosition tp_addNum_tips;
  private TweenScale CloseAnimation = null;//关闭时的动画组件

  public static CoinScript instance_ = null;

  private int changeGold = 25000;
  private int changeMoney = 20;
  private int maxuse = 300;

  void Start() {
    instance_ = this;
    NGUITools.SetActive(cointips_manyuse.gameObject, false);
    PlayerInfo playerInfo = UtilManager.GetPlayerInfo();
    RefreshGold(playerInfo);

    CoinTips.gameObject.SetActive(false);
    CtrlEventManager.AddPressListen(UtilManager.GetFullName(this.transform), OpenCoinTips);
    CtrlEventManager.AddPressListen(UtilManager.GetFullName(cointips_close1.transform), CloseCoinTips);
    CtrlEventManager.AddPressListen(UtilManager.GetFullName(cointips_close2.transform), CloseCoinTips);
    CtrlEventManager.AddPressListen(UtilManager.GetFullName(cointips_btnok.transform), isChangeCoin);
    // The added-amount tip hides itself when its move tween finishes, so it shows only briefly
    // after each trade.
    tp_addNum_tips.AddOnFinished(delegate() {
      NGUITools.SetActive(tp_addNum_tips.gameObject, false);
    });

    PlayerManager myData = UtilManager.GetPlayerManager();
    // RefreshGold runs on every player data change, so the gold label follows changes made
    // elsewhere as well.
    myData.AddModifyCallBack(RefreshGold);
	}

  //设置兑换提示
  private void setGoldTips() {
    PlayerInfo playerInfo = UtilManager.GetPlayerInfo();
    cointips_gold.text = changeGold.ToString();
    cointips_money.text = changeMoney.ToString();
    // The remaining count is 300 minus the trades made so far: after 5 trades the label shows 295.
    cointips_curuse.text = (maxuse - playerInfo.baoshiToGoldCount).ToString();
    cointips_maxuse.text = maxuse.ToString();
  }

  //提示是否兑换
  private void isChangeCoin(CtrlEventAcceptor acceptor, int flag, object obj) {
    PlayerInfo playerInfo = UtilManager.GetPlayerInfo();
    // Only the gem balance is checked before the prompt; with fewer than 20 gems a tip appears and
    // nothing is sent.
    if ((uint)playerInfo.baoshi < changeMoney) {
      UtilManager.IsNullTips(null, "宝石不足，无法兑换");
      return;
    }

    string strTips = string.Format("确定花费{0:d}宝石兑换{1:d}金币？", changeMoney, changeGold);
    // ChangeCoinSen is passed as the confirm callback, so the request is sent only after the
    // player agrees.
    UtilManager.SetTips_Control(string.Empty, strTips, 2, ChangeCoinSen);
  }

  //宝石兑换发送
  private void ChangeCoinSen(CtrlEventAcceptor acceptor, int flag, object obj) {
    CoinScript.instance_ = this;
    BinaryStream packet = new BinaryStream((ushort)MSGTYPE_C2LOGIC.BAOSHITOGOLD);
    GameCenter.instance_.network_.StreamToServer(packet);    
  }
  //宝石兑换返回
  public void ChangeCoinRet() {
    // Balances change only when the reply arrives: 20 gems are taken and 25000 gold is added.
    UtilManager.RefreshMoney(-changeMoney);
    UtilManager.RefreshGold(changeGold);
    PlayerInfo playerInfo = UtilManager.GetPlayerInfo();
    playerInfo.baoshiToGoldCount++;
    ShowAddTips();
    setGoldTips();
    //每日任务完成数量加1
    EveryTaskMgr.GetInstance().FinishTask(5, 1);
  }

 

  
  private void ShowAddTips() {
    NGUITools.SetActive(tp_addNum_tips.gameObject, true); 
    tp_addNum_tips.ResetToBeginning();
    tc_addNum_tips.ResetToBeginning();
    tp_addNum_tips.PlayForward();
    tc_addNum_tips.PlayForward();
  }

  //刷新
  private void RefreshGold(PlayerInfo pi) {
    // The label updates only when IsNullTips returns true for the given info.
    if (UtilManager.IsNullTips(pi, "Gold GetPlayerInfo Fail!")) {
      gold.text = pi.gold.ToString();
    }
  }

  //点击Coin，显示兑换详情
  private void OpenCoinTips(CtrlEventAcceptor acceptor, int flag, object obj) {
    CoinTips.gameObject.SetActive(true);

    TweenScale tws = CoinTips.GetComponent<TweenScale>();
    tws.PlayForward();

    setGoldTips();
  }

  //关闭兑换详情
  private void CloseCoinTips(CtrlEventAcceptor acceptor, int flag, object obj) {
    CloseAnimation = CoinTips.gameObject.GetComponent<TweenScale>();
    CloseAnimation.PlayReverse();
    CloseAnimation.AddOnFinished(QuitAnimationFinished);
  }
  //动态添加完成动作函数,只能使用一次，需要调用后移除
  private void QuitAnimationFinished() {
    CloseAnimation.RemoveOnFinished(new EventDelegate(QuitAnimationFinished));
    CoinTips.gameObject.SetActive(false);
  }
}
