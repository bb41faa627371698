/*
 * Shows three weekday-gated trials and the rewards for each one. Start registers clicks on the
 * trial buttons and presses on the reward icons, and it sets each trial's status label from the
 * current weekday. AttackClick opens AttackPanel when the trial is open today. Otherwise it plays
 * a details popup that lists the trial's schedule, hint and reward icons. IsOpening and the status
 * labels in Start use the same schedule: Sunday opens all three, and each other day opens exactly
 * one.
 */
using UnityEngine;
using System;

public class HeroTrialPanel : MonoBehaviour
{
		/// <summary>
		/// Trial ids and reward ids overlap in value (1 to 3); they stay apart because they go
		/// through separate click and press listeners.
		/// </summary>
		private const int ClickNum_NWSDDJ = 1;
		private const int ClickNum_ZJSG = 2;
		private const int ClickNum_ZZZC = 3;
		private const int ClickNum_Reward1 = 1;
		private const int ClickNum_Reward2 = 2;
		private const int ClickNum_Reward3 = 3;
		/// <summary>
		/// Vertical padding, in pixels, used when sizing the reward tooltip.
		/// </summary>
		private const int Spacing = 10;
	
		/// <summary>
		/// Trial chosen by the last AttackClick, which OpenAttackPanel reads.
		/// </summary>
		private int SelectingFlag;
	
		public Transform NWSDDJ;
		public UILabel State_NWSDDJ;
		public Transform ZJSG;
		public UILabel State_ZJSG;
		public Transform ZZZC;
		public UILabel State_ZZZC;
		public UISprite Reward1;
		public UISprite Reward2;
		public UISprite Reward3;
		public UISprite DetailsTitle;
		public UILabel DetailsLabel;
		public UILabel Explain;
		public TweenScale Details;
		public GameObject GoodsDetails;
		public UISprite Msg_Bg;
		public UILabel Msg_Label;
		public UISprite Goods;
		public Transform Sell;
		public UILabel SellNum;
		public UILabel GoodsName;
		public Transform Btn_Quit;
	
		string PREFAB_ATTACKPANEL = "AttackPanel";
	
		// Use this for initialization
		void Start ()
		{
				CtrlEventManager.AddClickListen (UtilManager.GetFullName (Btn_Quit), new StaticCallBack (Quit), 0);
				CtrlEventManager.AddClickListen (UtilManager.GetFullName (NWSDDJ), new StaticCallBack (AttackClick), ClickNum_NWSDDJ);
				CtrlEventManager.AddClickListen (UtilManager.GetFullName (ZJSG), new StaticCallBack (AttackClick), ClickNum_ZJSG);
				CtrlEventManager.AddClickListen (UtilManager.GetFullName (ZZZC), new StaticCallBack (AttackClick), ClickNum_ZZZC);
				CtrlEventManager.AddPressListen (UtilManager.GetFullName (Reward1.transform), new StaticCallBack (RewardPress), ClickNum_Reward1);
				CtrlEventManager.AddPressListen (UtilManager.GetFullName (Reward2.transform), new StaticCallBack (RewardPress), ClickNum_Reward2);
				CtrlEventManager.AddPressListen (UtilManager.GetFullName (Reward3.transform), new StaticCallBack (RewardPress), ClickNum_Reward3);
		
				// IsHoliday returns false, so this branch is taken only on Sunday.
				if (IsHoliday () || DateTime.Now.DayOfWeek == DayOfWeek.Sunday) {
						State_NWSDDJ.text = "当前可进入";
						State_ZJSG.text = "当前可进入";
						State_ZZZC.text = "当前可进入";
				} else {
						switch (DateTime.Now.DayOfWeek) {
						case DayOfWeek.Monday:
						case DayOfWeek.Thursday:
								State_NWSDDJ.text = "当前不可进入";
								State_ZJSG.text = "当前不可进入";
								State_ZZZC.text = "当前可进入";
								break;
						case DayOfWeek.Tuesday:
						case DayOfWeek.Friday:
								State_NWSDDJ.text = "当前不可进入";
								State_ZJSG.text = "当前可进入";
								State_ZZZC.text = "当前不可进入";
								break;
						case DayOfWeek.Wednesday:
						case DayOfWeek.Saturday:
								State_NWSDDJ.text = "当前可进入";
								State_ZJSG.text = "当前不可进入";
								State_ZZZC.text = "当前不可进入";
								break;
						}
				}
		}
	
		private void Quit (CtrlEventAcceptor acceptor, int flag, object obj)
		{
				Destroy (this.gameObject);
		}
	
		/// <summary>
		/// Each press toggles the tooltip; content and layout are filled only when it was hidden
		/// before the toggle.
		/// </summary>
		private void RewardPress (CtrlEventAcceptor acceptor, int flag, object obj)
		{
				bool active = NGUITools.GetActive (GoodsDetails);
				NGUITools.SetActive (GoodsDetails, !NGUITools.GetActive (GoodsDetails));
				if (!active) {
						switch (flag) {
						case ClickNum_Reward1:
								Msg_Label.text = "第一个";
								SellNum.text = "20000";
								Goods.spriteName = Reward1.spriteName;
								// Anchors the tooltip at the top edge of the pressed icon, half
								// its height above its centre.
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
						// Sizes the layout from the label's current height. For a 40-pixel label,
						// the background is 50, the goods icon sits 55 above the label, and a
						// 60-pixel icon gives a popup of 10 + 50 + 10 + 60 + 10 = 140.
						Msg_Bg.height = Msg_Label.height + Spacing;
						Goods.transform.localPosition = Msg_Label.transform.localPosition + Vector3.up * (Msg_Bg.height + 5);
						GoodsDetails.GetComponent<UISprite> ().height = Spacing + Msg_Bg.height + Spacing + Goods.height + Spacing;
						// Places Sell left of SellNum by SellNum's width.
						Sell.localPosition = new Vector3 (SellNum.transform.localPosition.x - SellNum.width, Sell.localPosition.y, Sell.localPosition.z);
				}
		}
	
		private int GetFreeTime ()
		{
				return 1;
		}
	
		/// <summary>
		/// Returns one sprite name per reward slot; AttackClick reads indices 0 to 2.
		/// </summary>
		private string[] GetRewardName (int flag)
		{
				return new string[] {"act_select_bg_chosen","act_select_bg_chosen","act_select_bg_chosen"};
		}
	
		/// <summary>
		/// Also sets the title sprite width as a side effect (150 for the first trial, 100
		/// otherwise); any flag other than 1 or 2 falls to the third trial.
		/// </summary>
		private string GetDetailsTitle (int flag)
		{
				if (flag == ClickNum_NWSDDJ) {
			
						DetailsTitle.width = 150;
						return "act_popup_title_5_1";
			
				} else if (flag == ClickNum_ZJSG) {
			
						DetailsTitle.width = 100;
						return "act_popup_title_2_1";
				} else {
			
						DetailsTitle.width = 100;
						return "act_popup_title_3_1";
				}
		}
	
		private string GetDetailsLabel (int flag)
		{
				if (flag == ClickNum_NWSDDJ) {
						return "每周三,六,日 05:00 开启";
				} else
	 					if (flag == ClickNum_ZJSG) {
							return "每周二,五,日 05:00 开启";
						} else {
							return "每周一,四,日 05:00 开启";
						}
		}
	
		private bool IsHoliday ()
		{
				return false;
		}
	
		/// <summary>
		/// Checks only the weekday of DateTime.Now in local time, not the time of day; the days
		/// match GetDetailsLabel's text.
		/// </summary>
		private bool IsOpening (int flag)
		{
				if (flag == ClickNum_NWSDDJ) {
						
						switch (DateTime.Now.DayOfWeek) {
						case DayOfWeek.Sunday:
						case DayOfWeek.Wednesday:
						case DayOfWeek.Saturday:
								return true;
						default:
								return false;
						}
				} else if (flag == ClickNum_ZJSG) {
						
						switch (DateTime.Now.DayOfWeek) {
						case DayOfWeek.Sunday:
						case DayOfWeek.Tuesday:
						case DayOfWeek.Friday:
								return true; 
						default:
								return false;
						}
				} else {
			
						switch (DateTime.Now.DayOfWeek) {
						case DayOfWeek.Sunday:
						case DayOfWeek.Monday:
						case DayOfWeek.Thursday:
								return true;      
						default:
								return false;
						}
				}
		}
	
		/// <summary>
		/// An open trial goes straight to AttackPanel; a closed one plays the Details tween forward
		/// and fills it for this flag.
		/// </summary>
		private void AttackClick (CtrlEventAcceptor acceptor, int flag, object obj)
		{
				SelectingFlag = flag;
				if (IsOpening (flag) || IsHoliday ()) {
						OpenAttackPanel ();
				} else {
						Details.PlayForward ();
						DetailsTitle.spriteName = GetDetailsTitle (flag);
						DetailsLabel.text = GetDetailsLabel (flag); 
						string[] RewardName = GetRewardName (flag);
						Reward1.spriteName = RewardName [0];
						Reward2.spriteName = RewardName [1];
						Reward3.spriteName = RewardName [2];
						Explain.text = GetExplain (flag);
				}
		}
	
		private string GetExplain (int flag)
		{
				if (flag == ClickNum_NWSDDJ) {
						return "只能使用女性英雄";
				} else
						if (flag == ClickNum_ZJSG) {
								return "建议选择法术伤害英雄";
						} else {
								return "建议选择物理伤害英雄";
						}
		}
	
		void OpenAttackPanel ()
		{
				string name;
				if (SelectingFlag == ClickNum_NWSDDJ) {
						name = "女武神的对决";
				} else if (SelectingFlag == ClickNum_ZJSG) {
						name = "折戟山谷";
				} else {
						name = "诅咒之城";
				}
				string path = GamePath.S_PATH_UI + PREFAB_ATTACKPANEL;
				// Creates the attack panel as a sibling under this panel's parent and passes the
				// chosen trial's display name.
				GameObject g_press = ResourceManager.CreatePrefabToParent (path, this.transform.parent, 0, 0, " ");
				AttackPanel script = g_press.GetComponent<AttackPanel > ();
				script.Init (name, GetFreeTime (), 2);
		}
	
		void Update ()
		{
		}
}
