/*
 * Lists the daily tasks from EveryTaskMgr progress and DataManager definitions, one ActivityItem
 * prefab per task, with finished tasks above unfinished ones. OpenActivityDetail, which uses
 * GetRewaordID as set on the instance, asks EveryTaskMgr for that task's reward, rebuilds the
 * list, fills a popup with one RewardItem per reward and applies the rewards to the local player.
 * The position and reward_position counters set each child's layout slot and name, and the clear
 * methods find children by those names. A TweenScale drives opening and closing: the list appears
 * only after the open tween ends, and the panel is destroyed after the reverse tween.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivityPanel : MonoBehaviour {
	//UILable
	public UILabel panel_name;

	public UISprite btn_quit1;

	public UISprite btn_quit2;

	public UIPanel AcivityList;

	public GameObject ActivityDetail;
	public GameObject ActivityDetail_bg;
	public GameObject btn_ok;

	public static ActivityPanel instance_;

	/// <summary>
	/// These prefab names are also child name prefixes; the clear methods find children by
	/// "ActivityItem" and "RewardItem" and must stay in step with them.
	/// </summary>
	private string PREFAB_ACTIVITY = "ActivityItem";
	private string PREFAB_REWARD = "RewardItem";
	/// <summary>
	/// The task list reads data entries 0 to 14, so EveryTaskMgr data needs at least 15 entries;
	/// entry i describes task id i+1.
	/// </summary>
	private int ActivityCount = 15;
	/// <summary>
	/// Item y is strPosY + position * lengthY, so the third item (position 2) sits at 140 - 280 =
	/// -140.
	/// </summary>
	private int strPosY = 140;
	private int lengthY = - 140;
	public uint GetRewaordID;

	private int position = 0;
	private int reward_position = 0;
	//有动画得要播放的
	private TweenScale CloseAnimation;
	// Use this for initialization
	void Start () {
		instance_ = this;

		panel_name.text = "每日活动";
		// Kept hidden until StartAnimationFinished runs after the open tween.
		AcivityList.gameObject.SetActive(false);
		CloseAnimation = gameObject.GetComponent<TweenScale>();
		CloseAnimation.AddOnFinished(this.StartAnimationFinished);
		
		
		CtrlEventManager.AddClickListen( UtilManager.GetFullName(btn_quit1.transform), this.Quit, 0);
		CtrlEventManager.AddClickListen( UtilManager.GetFullName(btn_quit2.transform), this.Quit, 0);
		CtrlEventManager.AddClickListen( UtilManager.GetFullName(btn_ok.transform), this.CloseActivityDetai, 0);
		SetEveryTaskList();
	}

	/// <summary>
	/// Sends a stream built only from code 566 through GameCenter's network.
	/// </summary>
	public static void Init() {
		BinaryStream stream = new BinaryStream((ushort)566);
		GameCenter.instance_.network_.StreamToServer(stream);
	} 

	public void SetEveryTaskList() {
		// Two passes put Finish tasks before Not tasks; a status matching neither is not listed.
		SetTaskItem (TaskState.Finish);
		SetTaskItem (TaskState.Not);
		AcivityList.gameObject.GetComponent<UIScrollView>().ResetPosition();
	}

	private void SetTaskItem(TaskState ts) {
		string prefabPath = GamePath.S_PATH_UI + PREFAB_ACTIVITY;
		for(int i = 0; i < ActivityCount; i ++) {
			// In each data entry, second is the status and first is the current progress.
			byte everytaskstaus = (byte)(EveryTaskMgr.GetInstance().GetData()[i].second);
			if(everytaskstaus == (int)ts) {
				GameObject go = ResourceManager.CreatePrefabToParent(prefabPath, AcivityList.transform, 0 , strPosY + position * lengthY, PREFAB_ACTIVITY + position);
				CEveryTask everytask = DataManager.GetEveryTask((uint)(i+1));
				int cur = (int)(EveryTaskMgr.GetInstance().GetData()[i].first);
				bool isState = false;
				// Only status 1 yields true.
				if(everytaskstaus == 0) {
					isState = false;
				} else if (everytaskstaus == 1) {
					isState = true;
				}
				go.GetComponent<ActivityItem>().SetQuestItem(everytask.name, everytask.desc, cur, (int)everytask.condition, everytask.icon, everytask.rewardCoin, everytask.rewardItem, isState, everytask.id);
				position ++;
			}
		}
	}

	private void GetEveryTaskSen() {
		BinaryStream stream = new BinaryStream((ushort)566);
		GameCenter.instance_.network_.StreamToServer(stream);
	}

	public void OpenActivityDetail() {
		EveryTaskMgr.GetInstance().GetReward (GetRewaordID);
		// Destroys the old items and resets position, so the SetEveryTaskList call at the end lays
		// out from the top again.
		ClearActivityTaskList();
		ActivityDetail.SetActive (true);
		string prefabPath = GamePath.S_PATH_UI + PREFAB_REWARD;
		CEveryTask everytask = DataManager.GetEveryTask(GetRewaordID);
		foreach(Save2DBStr t in everytask.rewardCoin) {
			// Rewards stack 55 apart from -90, so the third one (index 2) sits at -200.
			GameObject go = ResourceManager.CreatePrefabToParent(prefabPath, ActivityDetail.transform, 0 , -90 - 55 * reward_position, PREFAB_REWARD + reward_position);
			go.GetComponent<RewardItem>().SetRewardItem(t);
			reward_position ++;
		}

		foreach(ThirdStr t in everytask.rewardItem) {
			GameObject go = ResourceManager.CreatePrefabToParent(prefabPath, ActivityDetail.transform, 0 , -90 - 55 * reward_position, PREFAB_REWARD + reward_position);
			go.GetComponent<RewardItem>().SetRewardItem(t);
			reward_position ++;
		}

		// The popup, its background and the OK button follow the reward count; with 3 rewards they
		// are 330 tall, 220 tall and at y -275.
		ActivityDetail.GetComponent<UISprite> ().SetDimensions (470, 165 + 55 * reward_position);
		ActivityDetail_bg.GetComponent<UISprite> ().SetDimensions (420, 55 + 55 * reward_position);
		btn_ok.transform.localPosition = new Vector3 (0, -110 - 55 * reward_position);
		RefreshCoinAndItem ();
		DragPanelManager.RefreshDragPanelStatus ();
		SetEveryTaskList ();
	}

	void StartAnimationFinished()
	{
		UtilManager.SetClipPanelWork(transform);
		// Detaches this handler so the reverse tween in Quit does not run it again.
		CloseAnimation.RemoveOnFinished (new EventDelegate (new EventDelegate.Callback (this.StartAnimationFinished)));
		AcivityList.gameObject.SetActive(true);
	}
	
	private void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
	{		
		// Hidden before the reverse tween.
		AcivityList.gameObject.SetActive(false);
		CloseAnimation = gameObject.GetComponent<TweenScale>();
		CloseAnimation.PlayReverse();
		CloseAnimation.AddOnFinished(this.QuitAnimationFinished);
	}
	private void QuitAnimationFinished()
	{
		PlayerInfo info = UtilManager.GetPlayerInfo ();
		// Only the first matching branch runs, so at most one help prompt is set.
		if(info.level >= 3) {
			FirstHelpManager.setFirstHelp(FirstHelpManager.OPENSHOP,transform, null);
		} else if(info.level >= UtilManager.JYLv) {
			FirstHelpManager.setFirstHelp(FirstHelpManager.OPENHADRGATE,transform, null);
		} else if(info.level >= 10) {
			FirstHelpManager.setFirstHelp(FirstHelpManager.OPENARENA,transform, null);
		} else if(info.level >= 13) {
			FirstHelpManager.setFirstHelp(FirstHelpManager.OPENFUMO,transform, null);
		}
		CloseAnimation.RemoveOnFinished (new EventDelegate (new EventDelegate.Callback (this.QuitAnimationFinished)));
		gameObject.SetActive(false);
		Destroy(gameObject);
	}

	private void CloseActivityDetai(CtrlEventAcceptor acceptor, int flag, object obj) {
		// Finds each reward child by the index name given in OpenActivityDetail, so this must run
		// before reward_position is reset.
		for(int i = 0; i < reward_position; i++) {
			Destroy(ActivityDetail.transform.FindChild("RewardItem" + i.ToString()).gameObject);
		}
		reward_position = 0;
		ActivityDetail.SetActive (false);
	}

	private void ClearActivityTaskList() {
		for(int i = 0; i < position; i ++ ) {
			Destroy(AcivityList.transform.FindChild("ActivityItem" + i.ToString()).gameObject);
		}
		position = 0;
	}

	private void RefreshCoinAndItem() {
		CEveryTask everytask = DataManager.GetEveryTask(GetRewaordID);
		List<Save2DBStr> rewardCoin = everytask.rewardCoin;
		List<ThirdStr> rewardItem = everytask.rewardItem;
		foreach(Save2DBStr t in rewardCoin) {
			// For coin rewards, first is the kind and second the amount; kinds not listed are
			// ignored.
			switch((PlayeInfoType)t.first) {
			case PlayeInfoType.Tili:
				UtilManager.RefreshTili((int)t.second);
				break;
			case PlayeInfoType.Gold:
				UtilManager.RefreshGold((int)t.second);
				break;
			case PlayeInfoType.Baoshi:
				UtilManager.RefreshMoney((int)t.second);
				break;	
			case PlayeInfoType.Exp:
				UtilManager.GetPlayerManager().AddPlayerExp((uint)t.second);
				break;
			}
		}

		foreach(ThirdStr t in rewardItem) {
			// For item rewards, first is the kind, second the id and third the count.
			switch((ShopType)t.first) {
			case ShopType.Suipian:
				UtilManager.GetPlayerManager().AddSuipianList((uint)t.second, (int)t.third);
				break;
			case ShopType.Equip:
				UtilManager.GetPlayerManager().AddEquipList((uint)t.second, (int)t.third);
				break;
			case ShopType.Item:
				UtilManager.GetPlayerManager().AddItemList((uint)t.second, (int)t.third);
				break;
			}
		}
	}
}
