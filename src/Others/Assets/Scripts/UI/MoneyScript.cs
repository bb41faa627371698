/*
 * Shows the player's baoshi in a label that stays current through the player manager's modify
 * callback. Pressing the label shows a tip that recharge is not open yet. The recharge panel
 * closes by playing its tween backwards and then deactivating.
 */
using UnityEngine;

public class MoneyScript : MonoBehaviour {

	//充值界面
	public UIPanel RechargePanel;
	public UISprite recharge_close1;
	public UISprite recharge_close2;
	public UILabel money;

	private TweenScale CloseAnimation;

	// Use this for initialization
	void Start () {

		PlayerInfo pi = UtilManager.GetPlayerInfo();
		RefreshMoney(pi);
		RechargePanel.gameObject.SetActive(false);
		CtrlEventManager.AddPressListen(UtilManager.GetFullName(transform), OpenRechargePanel,0);
		CtrlEventManager.AddPressListen(UtilManager.GetFullName(recharge_close1.transform), CloseRechargePanel,0);
		CtrlEventManager.AddPressListen(UtilManager.GetFullName(recharge_close2.transform), CloseRechargePanel,0);

		PlayerManager pm = UtilManager.GetPlayerManager();
		pm.AddModifyCallBack(RefreshMoney);
		
	}

	void RefreshMoney(PlayerInfo pi){
		// The label is only written when IsNullTips accepts pi.
		if(UtilManager.IsNullTips(pi, "Money GetPlayerInfo Fail!")){
			money.text = pi.baoshi.ToString();
		}
	}

	void QuitAnimationFinished(){
		// Unhooked before hiding, so the next close does not add a second callback on top of this
		// one.
		CloseAnimation.RemoveOnFinished(QuitAnimationFinished);
		RechargePanel.gameObject.SetActive(false);
	}

	void OpenRechargePanel(CtrlEventAcceptor acceptor,int flag,object obj)
	{
		UtilManager.IsNullTips(null, "暂未开放充值");
	}

	void CloseRechargePanel(CtrlEventAcceptor acceptor,int flag,object obj)
	{
		CloseAnimation = RechargePanel.gameObject.GetComponent<TweenScale>();
		CloseAnimation.PlayReverse();
		CloseAnimation.AddOnFinished(QuitAnimationFinished);
		
	}
}
