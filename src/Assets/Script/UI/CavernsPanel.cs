/*
 * Shows two activity entries whose availability depends on the weekday, and sets their sprites on
 * start. Clicking an entry opens AttackPanel when it is open today. Otherwise it plays a details
 * popup with opening times, a title and three reward icons. Pressing a reward toggles a goods
 * tooltip whose height is built from its text. IsHoliday returns false, so only the weekday
 * decides.
 */
using UnityEngine;
using System;

public class CavernsPanel : MonoBehaviour
{

	public UISprite Jiujinshan;
	public UISprite Yinzuo;
	public TweenScale Details;
	public UISprite Reward1;
	public UISprite Reward2;
	public UISprite Reward3;
	public UISprite DetailsTitle;
	public UILabel DetailsLabel;

	public GameObject GoodsDetails;
	public UISprite Msg_Bg;
	public UILabel Msg_Label;
	public UISprite Goods;
	public Transform Sell;
	public UILabel SellNum;
	public UILabel GoodsName;
	/// <summary>
	/// Remembers the last clicked entry for OpenAttackPanel.
	/// </summary>
	private int SelectingFlag = new int();//点击的那一关
	public Transform Btn_Quit;

	string JiujinshanName = "8";
	string YinzuoName = "9";
	/// <summary>
	/// Sprite shown for an entry that is closed today.
	/// </summary>
	string None = "10";

	const int ClickNum_ARJGC = 1;
	const int ClickNum_CXSM = 2;
	/// <summary>
	/// Reward values overlap the entry values (1 and 2), but they are bound to a different handler,
	/// so the two sets do not collide.
	/// </summary>
	const int ClickNum_Reward1 = 1;
	const int ClickNum_Reward2 = 2;
	const int ClickNum_Reward3 = 3;
	const int Spacing = 10;

	private string PREFAB_ATTACKPANEL = "AttackPanel";

	// Use this for initialization
	void Start ()
	{
	
		CtrlEventManager.AddClickListen (UtilManager.GetFullName (Btn_Quit), new StaticCallBack (Quit), 0);
		CtrlEventManager.AddClickListen (UtilManager.GetFullName (Jiujinshan.transform), new StaticCallBack (AttackClick), ClickNum_ARJGC);
		CtrlEventManager.AddClickListen (UtilManager.GetFullName (Yinzuo.transform), new StaticCallBack (AttackClick), ClickNum_CXSM);

		CtrlEventManager.AddPressListen (UtilManager.GetFullName (Reward1.transform), new StaticCallBack (RewardPress), ClickNum_Reward1);
		CtrlEventManager.AddPressListen (UtilManager.GetFullName (Reward2.transform), new StaticCallBack (RewardPress), ClickNum_Reward2);
		CtrlEventManager.AddPressListen (UtilManager.GetFullName (Reward3.transform), new StaticCallBack (RewardPress), ClickNum_Reward3);
		// On Sunday both entries show their open sprites. Yinzuo shows its sprite on every day;
		// Jiujinshan uses None on Monday, Wednesday and Friday.
		if (IsHoliday () || DateTime.Now.DayOfWeek == DayOfWeek.Sunday) {
			Jiujinshan.spriteName = JiujinshanName;
			Yinzuo.spriteName = YinzuoName;
		} else {
			switch (DateTime.Now.DayOfWeek) {  
			case DayOfWeek.Monday:  
			case DayOfWeek.Wednesday:  
			case DayOfWeek.Friday:  
				Jiujinshan.spriteName = None;
				Yinzuo.spriteName = YinzuoName;
				break;  
			case DayOfWeek.Tuesday:  
			case DayOfWeek.Thursday:  
			case DayOfWeek.Saturday:
				Jiujinshan.spriteName = JiujinshanName;    
				Yinzuo.spriteName = YinzuoName;    
				break;    
			}
		}
	}
	private void Quit(CtrlEventAcceptor acceptor,int flag,object obj)
	{
		Destroy(this.gameObject);
	}

	private int GetFreeTime(){
		// Constant 1, passed to AttackPanel.Init.
		return 1;
	}
	/// <summary>
	/// 对应奖励tu
	/// </summary>
	/// <returns>The name of the reward.</returns>
	private string[] GetRewardName(int flag){
		// Returns the same sprite name three times, whatever the flag.
		return new string[3]{"act_select_bg_chosen","act_select_bg_chosen","act_select_bg_chosen"};
	}
	/// <summary>
	/// 遗失神殿和金山开启时间
	/// </summary>
	/// <returns>The details label.</returns>
	private string GetDetailsLabel(int flag){
		return flag == ClickNum_ARJGC ? "每周二,四,六,日 05:00 开启" : "每周一,三,五,日 05:00 开启";
	}
	/// <summary>
	/// 遗失神殿和金山的标题名 底框坐标
	/// </summary>
	/// <returns>The details title.</returns>
	private string GetDetailsTitle(int flag){
		if (flag == ClickNum_ARJGC) {
			// Besides returning the sprite name, this resizes the title background for the chosen
			// entry.
			DetailsTitle.width = 125;
			return "act_popup_title_1_1";
		} else {
			DetailsTitle.width = 100;
			return "act_popup_title_4_1";
		}
	}
	private bool IsHoliday()
	{
		return false;
	}

	/// <summary>
	/// 遗失神殿和金山的点击事件
	/// </summary>
	/// <param name="acceptor">Acceptor.</param>
	/// <param name="flag">Flag.</param>
	/// <param name="obj">Object.</param>
	private void AttackClick(CtrlEventAcceptor acceptor, int flag, object obj){
		SelectingFlag = flag;

		// Same weekday split as Start, with IsHoliday forcing the entry open.
		if (IsOpening (flag) || IsHoliday ()) {
			OpenAttackPanel();
		} else {
			Details.PlayForward();
			DetailsTitle.spriteName = GetDetailsTitle (flag);
			DetailsLabel.text = GetDetailsLabel (flag);
			string[] rewardName = GetRewardName(flag);
			Reward1.spriteName = rewardName[0];
			Reward2.spriteName = rewardName[1];
			Reward3.spriteName = rewardName[2];
		}

	}

	private void RewardPress(CtrlEventAcceptor acceptor, int flag, object obj){
		bool state = NGUITools.GetActive (GoodsDetails);
		// Each call flips the tooltip. Text and layout are filled only when it is being shown.
		NGUITools.SetActive (GoodsDetails, !state);
		if (!state) {
			switch(flag){
			case ClickNum_Reward1:
				Msg_Label.text = "第一个";
				SellNum.text = "20000";
				Goods.spriteName = Reward1.spriteName;
				// The tooltip is anchored half the reward's height above the reward's position.
				GoodsDetails.transform.localPosition = Reward1.transform.localPosition + Vector3.up * Reward1.height / 2;
				GoodsName.text = "Reward1";
				break;
			case ClickNum_Reward2:
				Msg_Label.text = "第二个,可以试试更长一点然后看效果";
				SellNum.text = "5000";
				Goods.spriteName = Reward2.spriteName;
				GoodsDetails.transform.localPosition = Reward2.transform.localPosition + Vector3.up * Reward2.height / 2;
				GoodsName.text = "Reward2";
				break;
			case ClickNum_Reward3:
				Msg_Label.text = "第三个,可以试试更长一点然后看效果,再长一点试试三行效果长长长长长长长长长长长长长长长";
				SellNum.text = "2000";
				Goods.spriteName = Reward3.spriteName;
				GoodsDetails.transform.localPosition = Reward3.transform.localPosition + Vector3.up * Reward3.height / 2;
				GoodsName.text = "Reward3";
				break;
			}
			// Layout is built from the label height. For example, a 40-unit label gives a 50-unit
			// background and puts Goods 55 units above the label. The tooltip height is then 10 +
			// 50 + 10 + Goods.height + 10.
			Msg_Bg.height = Msg_Label.height + Spacing;
			Goods.transform.localPosition = Msg_Label.transform.localPosition + Vector3.up * (Msg_Bg.height + 5);
			GoodsDetails.GetComponent<UISprite>().height = Spacing + Msg_Bg.height + Spacing + Goods.height + Spacing;
			// Places the Sell icon SellNum.width to the left of the number's x position.
			Sell.localPosition = new Vector3(SellNum.transform.localPosition.x - SellNum.width,Sell.localPosition.y,Sell.localPosition.z);
		}
	}

	private bool IsOpening(int flag){
		// ClickNum_ARJGC is open Tuesday, Thursday, Saturday and Sunday. Any other flag is open
		// Monday, Wednesday, Friday and Sunday.
		if (flag == ClickNum_ARJGC) {
			switch (DateTime.Now.DayOfWeek) {  
			case DayOfWeek.Tuesday:  
			case DayOfWeek.Thursday:  
			case DayOfWeek.Saturday:
			case DayOfWeek.Sunday:
				return true;    
			default:    
				return false;    
			}
		} else {
			switch (DateTime.Now.DayOfWeek) {  
			case DayOfWeek.Monday:  
			case DayOfWeek.Wednesday:  
			case DayOfWeek.Friday:  
			case DayOfWeek.Sunday:
				return true;    
			default:    
				return false;    
			}
		}
	}

	private void OpenAttackPanel(){
		// The title is chosen from the stored flag. The panel is created under this panel's
		// parent, so it sits beside this panel rather than inside it.
		string title = SelectingFlag == ClickNum_ARJGC ? "矮人军工厂" : "潮汐神庙";
		string path = GamePath.S_PATH_UI + PREFAB_ATTACKPANEL;

		GameObject obj = ResourceManager.CreatePrefabToParent (path, transform.parent, 0, 0, " ");
		obj.GetComponent<AttackPanel>().Init (title,GetFreeTime(),ClickNum_ARJGC);
	}

	// Update is called once per frame
	void Update ()
	{
	
	}
}
