/*
 * Runs the slide-out main menu: one drag button animates the hero, bag, combine, quest and
 * activity buttons in and out and shows badge sprites for pending work. Each menu button loads its
 * panel prefab under the default parent. DestoryOldPanel then destroys the panel that hosts this
 * menu unless that panel or the next one is on the keep list. isDragAniFinish blocks new toggles
 * while the tween runs. The activity entry is locked below player level 4, which greys its button,
 * hides its badge and blocks opening it.
 */
using System.Xml.Serialization;
using UnityEngine;

	public class MainDragPanel : MonoBehaviour
	{
		/// <summary>
		/// Indexed by the open handlers: 0 hero, 1 bag, 2 combine, 3 quest, 4 activity.
		/// </summary>
		private string[] PREFAB_PANEL = new string[5] { "HeroPanel", "BagPanel", "BagCombinePanel", "QuestPanel", "ActivityPanel" };

		public UISprite btn_main;

		public UISprite bg_black;

		public UISprite btn_hero;

		public UISprite btn_bag;

		public UISprite btn_combine;

		public UISprite btn_quest;

		public UISprite btn_activity;

		public UISprite drag_add;

		public UISprite hero_add;

		public UISprite quest_add;

		public UISprite activity_add;

		public GameObject Main_bg;

		private bool isHaveBlackBg = false;

		private bool isClick = false;

		/// <summary>
		/// Names of hosting panels that are kept when navigating away. The "(Clone)" suffix matches
		/// Unity's naming of instantiated prefabs.
		/// </summary>
		private string[] NotDestroyPanel = new string[7] { "MainPanel", "TavernPanel(Clone)", "ShopPanel(Clone)", "QuestPanel(Clone)", "ActivityPanel(Clone)", "MapPanel(Clone)", "MapInfoPanel(Clone)" };

		public static string curInstanceName = string.Empty;

		private string nextPrefabName = string.Empty;

		/// <summary>
		/// Cleared when the toggle starts and set again by the activity tween's finish callback, so
		/// ClickDragBtn ignores clicks mid-animation.
		/// </summary>
		private bool isDragAniFinish = true;

		private void Start()
		{
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_hero.transform), new StaticCallBack(OpenHeroMenu), 0);
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_bag.transform), new StaticCallBack(OpenBagMenu), 0);
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_combine.transform), new StaticCallBack(OpenCombineMenu), 0);
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quest.transform), new StaticCallBack(OpenQuestMenu), 0);
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_activity.transform), new StaticCallBack(OpenActivityMenu), 0);
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_main.transform), new StaticCallBack(ClickDragBtn), 0);
		}

		public void RefreshMainDragPanel()
		{
			// Uses the same level-4 threshold as OpenActivityMenu and SetDragBtnStatus.
			if (UtilManager.GetPlayerManager().Info.level < 4)
			{
				btn_activity.color = Color.grey;
				btn_activity.transform.FindChild("Label").GetComponent<UISprite>().color = Color.grey;
			}
			else
			{
				btn_activity.color = Color.white;
				btn_activity.transform.FindChild("Label").GetComponent<UISprite>().color = Color.white;
			}
		}

		public void isHaveBlackBG(bool isHave)
		{
			isHaveBlackBg = isHave;
			if (isHaveBlackBg)
			{
				// The listener is only added when true. Passing false later leaves an earlier
				// listener in place.
				CtrlEventManager.AddClickListen(UtilManager.GetFullName(bg_black.transform), new StaticCallBack(Close), 0);
			}
		}

		private void SetMainBg()
		{
			isDragAniFinish = false;
			btn_hero.GetComponent<TweenPosition>().Toggle();
			btn_bag.GetComponent<TweenPosition>().Toggle();
			btn_combine.GetComponent<TweenPosition>().Toggle();
			btn_quest.GetComponent<TweenPosition>().Toggle();
			btn_activity.GetComponent<TweenPosition>().Toggle();
			// Only the activity button's tween reports completion, and that is taken as the end of
			// the whole slide.
			btn_activity.GetComponent<TweenPosition>().AddOnFinished(new EventDelegate.Callback(DragAniFinish));
			// Main_bg being active is what the other methods treat as the menu being open.
			Main_bg.SetActive(!Main_bg.activeSelf);
			if (isHaveBlackBg)
			{
				bg_black.gameObject.SetActive(Main_bg.activeSelf);
			}
		}

		private void DragAniFinish()
		{
			isDragAniFinish = true;
		}

		public void ClickDragBtn(CtrlEventAcceptor acceptor, int flag, object obj)
		{
			if (isDragAniFinish)
			{
				// Opening goes through RefreshDragBtnStatus so the badges are updated before the
				// buttons slide in. Closing toggles directly.
				if (!Main_bg.activeSelf)
				{
					isClick = true;
					RefreshDragBtnStatus();
				}
				else
				{
					SetMainBg();
				}
			}
		}

		public void RefreshDragBtnStatus()
		{
			bool isAcitvityFinish = EveryTaskMgr.GetInstance().isTaskFinish();
			bool isQuestFinisht = GrowTaskMgr.GetInstance().isTaskFinish();
			SetDragBtnStatus(isQuestFinisht, isAcitvityFinish);
			if (isClick)
			{
				SetMainBg();
				isClick = false;
			}
			RefreshMainDragPanel();
		}

		public void SetDragBtnStatus(bool isQuestFinisht, bool isAcitvityFinish)
		{
			hero_add.gameObject.SetActive(IsHeroAddActive());
			quest_add.gameObject.SetActive(isQuestFinisht);
			activity_add.gameObject.SetActive(isAcitvityFinish);
			PlayerInfo info = UtilManager.GetPlayerInfo();
			// Below level 4 the activity badge is forced off even when daily tasks report
			// finished.
			if (info.level < 4)
			{
				activity_add.gameObject.SetActive(false);
			}
			// The drag button's own badge is shown if any of the three child badges is shown.
			if (hero_add.gameObject.activeSelf || activity_add.gameObject.activeSelf || quest_add.gameObject.activeSelf)
			{
				drag_add.gameObject.SetActive(true);
			}
			else
			{
				drag_add.gameObject.SetActive(false);
			}
		}

		private bool IsHeroAddActive()
		{
			bool result = false;
			HeroManager mgr = UtilManager.GetHeroManager();
			foreach (HeroInfo h in mgr.heroList)
			{
				// Checks six equipment slots per hero and stops both loops at the first slot that
				// qualifies.
				for (int i = 0; i < 6; i++)
				{
					int equipStatus = HeroDetail_Equip.GetHeroEquipStatus(h, i);
					if (HeroDetail_Equip.isLevelOK && (equipStatus == HeroDetail_Equip.EQUIP_HAVEHECHENG || equipStatus == HeroDetail_Equip.EQUIP_HAVE))
					{
						result = true;
						break;
					}
				}
				if (result)
				{
					break;
				}
			}
			return result;
		}

		private void OpenHeroMenu(CtrlEventAcceptor acceptor, int flag, object obj)
		{
			MainPanel.instance_.gameObject.SetActive(false);
			if (MapInfoPanel.instance_ != null)
			{
				NGUITools.SetActive(MapInfoPanel.instance_.gameObject, false);
			}
			GameObject enter = null;
			string[] notDestroyPanel = NotDestroyPanel;
			// Finds the hosting panel (parent or grandparent) among the keep list so HeroPanel can
			// restore it later.
			foreach (string str in notDestroyPanel)
			{
				if (base.transform.parent.name == str)
				{
					enter = base.transform.parent.gameObject;
					break;
				}
				if (base.transform.parent.parent.name == str)
				{
					enter = base.transform.parent.parent.gameObject;
					break;
				}
			}
			// Compares against the instance name, so clicking the entry for the panel already
			// hosting this menu does nothing.
			nextPrefabName = PREFAB_PANEL[0] + "(Clone)";
			if (base.transform.parent.name != nextPrefabName)
			{
				string path = GamePath.S_PATH_UI + PREFAB_PANEL[0];
				GameObject panel = ResourceManager.GetPrefabInstance(path, ResourceManager.GetDefaultParent(), 0f, 0f, " ");
				panel.GetComponent<HeroPanel>().EnterPanel = enter;
				// The hosting panel is hidden rather than destroyed here, and HeroPanel holds a
				// reference to it.
				NGUITools.SetActive(enter, false);
				DestoryOldPanel();
			}
		}

		private void OpenBagMenu(CtrlEventAcceptor acceptor, int flag, object obj)
		{
			MainPanel.instance_.gameObject.SetActive(false);
			nextPrefabName = PREFAB_PANEL[1] + "(Clone)";
			if (base.transform.parent.name != nextPrefabName)
			{
				string path = GamePath.S_PATH_UI + PREFAB_PANEL[1];
				ResourceManager.GetPrefabInstance(path, ResourceManager.GetDefaultParent(), 0f, 0f, " ");
				DestoryOldPanel();
			}
		}

		private void OpenCombineMenu(CtrlEventAcceptor acceptor, int flag, object obj)
		{
			MainPanel.instance_.gameObject.SetActive(false);
			nextPrefabName = PREFAB_PANEL[2] + "(Clone)";
			if (base.transform.parent.name != nextPrefabName)
			{
				string path = GamePath.S_PATH_UI + PREFAB_PANEL[2];
				ResourceManager.GetPrefabInstance(path, ResourceManager.GetDefaultParent(), 0f, 0f, " ");
				DestoryOldPanel();
			}
		}

		private void OpenQuestMenu(CtrlEventAcceptor acceptor, int flag, object obj)
		{
			// Unlike the hero, bag and combine entries, quest and activity leave MainPanel active.
			nextPrefabName = PREFAB_PANEL[3] + "(Clone)";
			if (base.transform.parent.name != nextPrefabName)
			{
				string path = GamePath.S_PATH_UI + PREFAB_PANEL[3];
				ResourceManager.GetPrefabInstance(path, ResourceManager.GetDefaultParent(), 0f, 0f, " ");
				DestoryOldPanel();
			}
		}

		private void OpenActivityMenu(CtrlEventAcceptor acceptor, int flag, object obj)
		{
			if (UtilManager.GetPlayerManager().Info.level >= 4)
			{
				nextPrefabName = PREFAB_PANEL[4] + "(Clone)";
				if (base.transform.parent.name != nextPrefabName)
				{
					string path = GamePath.S_PATH_UI + PREFAB_PANEL[4];
					ResourceManager.GetPrefabInstance(path, ResourceManager.GetDefaultParent(), 0f, 0f, " ");
					DestoryOldPanel();
				}
			}
			else
			{
				// Below level 4 no panel opens. IsNullTips is called with null and a message built
				// from the level-4 threshold.
				UtilManager.IsNullTips(null, string.Format("战队等级达到{0}级解锁", 4u));
			}
		}

		private void DestoryOldPanel()
		{
			// Example: parent "BagPanel(Clone)" opening "HeroPanel(Clone)" matches nothing, so the
			// parent is destroyed. Opening "QuestPanel(Clone)" matches the list, so the menu is
			// closed instead.
			bool isDestorySelf = true;
			string[] notDestroyPanel = NotDestroyPanel;
			foreach (string a in notDestroyPanel)
			{
				if (base.transform.parent.name == a || base.transform.parent.parent.name == a)
				{
					isDestorySelf = false;
					break;
				}
				if (nextPrefabName == a)
				{
					isDestorySelf = false;
					break;
				}
			}
			if (isDestorySelf)
			{
				Destroy(base.transform.parent.gameObject);
			}
			else
			{
				// A kept host stays in the scene, and only the menu is closed.
				Close(null, 0, null);
			}
		}

		private void Close(CtrlEventAcceptor acceptor, int flag, object obj)
		{
			if (isHaveBlackBg)
			{
				bg_black.gameObject.SetActive(false);
				// Reuses the drag-button handler to slide the menu, which still waits for any
				// running animation to finish.
				ClickDragBtn(null, 0, null);
			}
		}
	}
