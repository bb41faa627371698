/*
 * Shows the player's mail list and handles reading mails and claiming their rewards. Start
 * registers the back buttons and sends a list request. InitRet then builds one row per mail and
 * records which mail_info each row shows. Clicking a row sets Selecting, and RemoveSelecting,
 * ReadMailRet and RewardMailRet all act on that selected row. The row-to-mail map holds the same
 * mail_info objects as the mail manager's list, so a change made through one is seen through the
 * other.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using System.Runtime.CompilerServices;

	public class MailPanel : MonoBehaviour
	{
		/// <summary>
		/// Assigned in Awake to the most recently awakened panel.
		/// </summary>
		public static MailPanel m_Instance;

		public UIGrid m_MailGrid;

		public GameObject MailDetail;

		public Transform bg_black;

		public Transform btn_quit;

		public GameObject Selecting;

		/// <summary>
		/// When true, the next claim-labelled call to RemoveSelecting sends nothing and clears the
		/// flag, so it suppresses one claim request.
		/// </summary>
		public bool JustBack = false;

		private string PREFAB_MAILITEM = "MailItem";

		private int MailNum = 5;

		/// <summary>
		/// Keys are the spawned row objects. Values are the mail_info references taken from the
		/// mail manager's list.
		/// </summary>
		private Dictionary<GameObject, mail_info> m_MailList = new Dictionary<GameObject, mail_info>();

		public void InitSen()
		{
			// Sends message id 573 with no payload.
			BinaryStream stream = new BinaryStream((ushort)573);
			GameCenter.instance_.network_.StreamToServer(stream);
		}

		public void InitRet(List<mail_info> infos)
		{
			GameCenter.instance_.mailMgr_.MailList = infos;
			string path = GamePath.S_PATH_UI + PREFAB_MAILITEM;
			for (int k = 0; k < GameCenter.instance_.mailMgr_.MailList.Count; k++)
			{
				// Breaks once k passes 30, so at most 31 rows are built (k = 0..30).
				if (k > 30)
				{
					break;
				}
				GameObject mailitem = ResourceManager.CreatePrefabToParent(path, m_MailGrid.transform, 0f, 0f, " ");
				mailitem.name = PREFAB_MAILITEM + k;
				mail_info info2 = GameCenter.instance_.mailMgr_.MailList[k];
				DateTime mailTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
				// Appending seven zeros turns seconds into 100 ns ticks. For example, time "86400"
				// gives 864000000000 ticks, which is one day, so the row shows 1970-01-02 counted
				// from the local-time epoch.
				long lTime = long.Parse(info2.time + "0000000");
				TimeSpan toNow = new TimeSpan(lTime);
				mailTime = mailTime.Add(toNow);
				mailitem.GetComponent<MailItem>().Init(mailTime.ToString("yyyy-MM-dd"), info2.title, info2.state);
				// Every row shares one handler, and ShowMailDetail tells rows apart by the clicked
				// object.
				CtrlEventManager.AddClickListen(UtilManager.GetFullName(mailitem.transform), new StaticCallBack(ShowMailDetail), 0);
				m_MailList.Add(mailitem, info2);
			}
			m_MailGrid.repositionNow = true;
		}

		private void Awake()
		{
			m_Instance = this;
		}

		private void Start()
		{
			NGUITools.SetActive(MailDetail, false);
			UtilManager.SetClipPanelWork(base.transform);
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(bg_black), new StaticCallBack(MailBack), 0);
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit), new StaticCallBack(MailBack), 0);
			InitSen();
		}

		private void MailBack(CtrlEventAcceptor acceptor, int flag, object obj)
		{
			Destroy(base.gameObject);
		}

		public void RemoveSelecting(string Back_MsgText)
		{
			// The button text decides the request: the claim label sends 575, and any other text
			// sends 574. Both requests carry the selected mail's index.
			if (Back_MsgText == "领取")
			{
				if (!JustBack)
				{
					BinaryStream stream = new BinaryStream((ushort)575);
					stream.WriteUShort(m_MailList[Selecting].index);
					GameCenter.instance_.network_.StreamToServer(stream);
				}
				JustBack = false;
			}
			else
			{
				// ReadMailRet sets state to 1, so only mails not yet marked read send the 574
				// request.
				if (m_MailList[Selecting].state != 1)
				{
					BinaryStream stream2 = new BinaryStream((ushort)574);
					stream2.WriteUShort(m_MailList[Selecting].index);
					GameCenter.instance_.network_.StreamToServer(stream2);
				}
			}
		}

		public void ReadMailRet()
		{
			if (Selecting == null)
			{
				UtilManager.Log("非法操作");
			}
			else
			{
				m_MailList[Selecting].state = 1;
				// Find compares references, so it locates the very object stored for the selected
				// row.
				GameCenter.instance_.mailMgr_.MailList.Find((mail_info a) => (object)a == (object)m_MailList[Selecting]).state = 1;
				Selecting.GetComponent<MailItem>().State = 1;
			}
		}

		public void RewardMailRet()
		{
			if (Selecting == null)
			{
				UtilManager.Log("非法操作");
			}
			else
			{
				AddItem(m_MailList[Selecting].rewards);
				GameCenter.instance_.mailMgr_.RemoveMail(m_MailList[Selecting]);
				// Unity defers Destroy to the end of the frame, so the next line can still use
				// Selecting as the dictionary key.
				Destroy(Selecting);
				m_MailList.Remove(Selecting);
				m_MailGrid.repositionNow = true;
			}
		}

		private void AddItem(List<ThirdStr> list)
		{
			PlayerManager playerMgr = UtilManager.GetPlayerManager();
			foreach (ThirdStr item in list)
			{
				// For each reward, first picks the category, second is the id (or the stat type
				// for Player), and third is the amount.
				ShopType shopType = (ShopType)(int)item.first;
				if (UtilManager.IsNullTips(playerMgr, "GetplayerMgr Fail!"))
				{
					switch (shopType)
					{
					case ShopType.Item:
						playerMgr.AddItemList((uint)item.second, (int)item.third);
						break;
					case ShopType.Equip:
						playerMgr.AddEquipList((uint)item.second, (int)item.third);
						break;
					case ShopType.Suipian:
						playerMgr.AddSuipianList((uint)item.second, (int)item.third);
						break;
					case ShopType.Hero:
					{
						CHeroInfo info = DataManager.GetHeroInfo((uint)item.second);
						HeroInfo heroInfo = new HeroInfo();
						heroInfo.heroId = (uint)item.second;
						heroInfo.playerId = UtilManager.GetPlayerInfo().id;
						heroInfo.level = 1;
						heroInfo.star = info.defaultStar;
						heroInfo.jie = 0;
						heroInfo.skills = new List<Save2DBStr>();
						// A mailed hero starts at level 1 with default stars and four skills
						// numbered 1 to 4, each at level 1.
						for (int i = 0; i < 4; i++)
						{
							Save2DBStr skillData = new Save2DBStr();
							skillData.first = i + 1;
							skillData.second = 1f;
							heroInfo.skills.Add(skillData);
						}
						UtilManager.GetHeroManager().AddHero(heroInfo);
						break;
					}
					case ShopType.Player:
						// For Player rewards, second selects which stat to change and third is the
						// amount. Other stat types are ignored.
						switch ((PlayeInfoType)(int)item.second)
						{
						case PlayeInfoType.Tili:
							UtilManager.RefreshTili((int)item.third);
							break;
						case PlayeInfoType.Gold:
							UtilManager.RefreshGold((int)item.third);
							break;
						case PlayeInfoType.Baoshi:
							UtilManager.RefreshMoney((int)item.third);
							break;
						}
						break;
					}
				}
			}
		}

		public void InitMailPanel()
		{
			// Moves the scroll view back to its origin and clears its clip offset, so the list
			// shows from the top.
			m_MailGrid.transform.parent.localPosition = Vector3.zero;
			m_MailGrid.transform.parent.GetComponent<UIPanel>().clipOffset = Vector2.zero;
		}

		private void ShowMailDetail(CtrlEventAcceptor acceptor, int flag, object obj)
		{
			// The row set here is the one that later calls to RemoveSelecting, ReadMailRet and
			// RewardMailRet act on.
			Selecting = acceptor.gameObject;
			MailDetail.GetComponent<MailDetailPanel>().Init(m_MailList[Selecting]);
		}

		private void Update()
		{
		}
	}
