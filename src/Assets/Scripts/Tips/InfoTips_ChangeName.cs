/*
 * Runs a popup where the player picks a name, typed or randomly generated, and sends it to the
 * server. Init must be called to wire the buttons. With CanBack true, OK renames the player: it
 * checks the input, asks for confirmation at a gem cost, then sends MODIFY_NAME. With CanBack
 * false, OK sends OPEN_JJC with the name and a hero lineup, and creates the arena panel. The
 * public setPlayerNameRet and OpenJJCRet store the name, refresh the panels and close the popup
 * with a reversed scale tween; other code can reach them through Instance_, which is set in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfoTips_ChangeName : MonoBehaviour
{
	public UIInput input_name;
	public UISprite btn_ok;
	public UISprite btn_cancel;
	public Transform btn_suiji;
	public UISprite btn_close;
	private TweenScale CloseAnimation;

	public static InfoTips_ChangeName Instance_;

	private string PREFAB_ARENAPANEL = "ArenaPanel";
	/// <summary>
	/// Gem cost shown in the confirmation text; it is subtracted locally only when setPlayerNameRet
	/// runs with isRet true.
	/// </summary>
	private int ChangeNameBaoshi = 100;  //100宝石一次

	public void Init (bool CanBack = true)
	{
		CtrlEventManager.AddClickListen (UtilManager.GetFullName (btn_suiji), GetSuijiName, 0);

		if(CanBack)
		{
			CtrlEventManager.AddClickListen (UtilManager.GetFullName (btn_ok.transform), setPlayerName, 0);
			CtrlEventManager.AddClickListen (UtilManager.GetFullName (btn_cancel.transform), Quit, 0);
			CtrlEventManager.AddClickListen (UtilManager.GetFullName (btn_close.transform), Quit, 0);
		}
		else
		{
			// In arena mode OK skips both the unchanged-name check and the gem confirmation; only
			// an empty name is rejected.
			CtrlEventManager.AddClickListen (UtilManager.GetFullName (btn_ok.transform), OpenJJCSen, 0);
			CtrlEventManager.AddClickListen (UtilManager.GetFullName (btn_cancel.transform), Quit, 0);
			CtrlEventManager.AddClickListen (UtilManager.GetFullName (btn_close.transform), Quit, 0);
		}
	}

	void OpenJJCSen(CtrlEventAcceptor acceptor, int flag, System.Object obj)
	{
		if(string.IsNullOrEmpty(input_name.value))
		{
			UtilManager.IsNullTips(null, "名字不能为空");
			return;
		}
		
		string goName = GamePath.S_PATH_UI + PREFAB_ARENAPANEL;
		// The arena panel is created under the same parent as this popup before the request goes
		// out.
		GameObject go = ResourceManager.GetPrefabInstance (goName, transform.parent, 0, 0, " ");
		
		BinaryStream wStream = new BinaryStream((ushort)MSGTYPE_C2LOGIC.OPEN_JJC);
		wStream.WriteString(input_name.value);
		
		// Keeps the heroId of the first MaxTeamCount heroes in heroList order. For example, 7
		// heroes with a limit of 5 give 5 ids. Ids are held as float and cast to uint when
		// written.
		List<float> Lineup = new List<float>();
		HeroManager m_HeroManager = UtilManager.GetHeroManager();
		foreach(HeroInfo mInfo in m_HeroManager.heroList)
		{
			if(Lineup.Count < UtilManager.MaxTeamCount)
			{
				Lineup.Add(mInfo.heroId);
			}
		}
		
		// The count byte comes before the ids so the receiver knows how many uints follow.
		wStream.WriteByte((byte)Lineup.Count);
		foreach(float mValue in Lineup)
		{
			wStream.WriteUint((uint)mValue);
		}
		GameCenter.instance_.network_.StreamToServer(wStream);
	}

	public void OpenJJCRet(jjc_info myself, List<jjc_info> fighterList)
	{
		UtilManager.isOpenJJC = true;
		ArenaPanel.instance_.GetArenaInfoRet(myself, fighterList);
		// Passing false stores the name and closes the popup without deducting gems.
		setPlayerNameRet(false);
	}

	// Use this for initialization
	void Start ()
	{
		Instance_ = this;

		// Prefills the field with a random name so the popup does not open empty.
		GetSuijiName(null, 0, null);
	}

	void GetSuijiName(CtrlEventAcceptor acceptor, int flag, System.Object obj)
	{
		// The int overload of Random.Range excludes its maximum, so this yields 0 or 1 with equal
		// odds.
		if (Random.Range(0, 2) == 1)
		{
			input_name.value = DataManager.GetChinaSuijiName();
		}
		else
		{
			input_name.value = DataManager.GetEnglishSuijiName();
		}
	}

	void setPlayerName(CtrlEventAcceptor acceptor, int flag, System.Object obj)
	{
		if(string.IsNullOrEmpty(input_name.value))
		{
			UtilManager.IsNullTips(null, "名字不能为空");
			return;
		}

		PlayerInfo m_PlayerInfo = UtilManager.GetPlayerInfo ();
		// Rejects a name equal to the current one, so no gems are charged for a non-change.
		if(input_name.value == m_PlayerInfo.name)
		{
			UtilManager.IsNullTips(null, "名字未修改");
			return;
		}

		string strtemp = "修改名字将扣除" + ChangeNameBaoshi + "宝石,您确定要修改吗?";
		// setPlayerNameSen is passed as the confirm callback, so the request is sent only after
		// the player accepts.
		UtilManager.SetTips_Control (string.Empty, strtemp, 2, setPlayerNameSen);
	}

	void setPlayerNameSen(CtrlEventAcceptor acceptor, int flag, System.Object obj)
	{
		BinaryStream bStream = new BinaryStream((ushort)MSGTYPE_C2LOGIC.MODIFY_NAME);
		bStream.WriteString (input_name.value);
		GameCenter.instance_.network_.StreamToServer (bStream);
	}

	public void setPlayerNameRet(bool isRet = true)
	{
		if (isRet)
		{
			// Subtracts the rename cost from the local money display.
			UtilManager.RefreshMoney(-ChangeNameBaoshi);
		}

		PlayerInfo m_PlayerInfo = UtilManager.GetPlayerInfo ();
		if (UtilManager.IsNullTips(m_PlayerInfo, "InfoPanel GetPlayerInfo Fail!"))
		{
			// The stored name is taken from the input field, not from any value returned by the
			// server.
			m_PlayerInfo.name = input_name.value;
			// InfoPanel may not be open, so it is refreshed only when an instance exists.
			if (InfoPanel.instance_ != null)
			{
				InfoPanel.instance_.DataInit();
			}
			MainPanel.instance_.DataInit();
			Quit(null, 0, null);
		}
	}

	void Clear()
	{
		Destroy (this.gameObject);
	}

	void Quit(CtrlEventAcceptor acceptor, int flag, System.Object obj)
	{
		CloseAnimation = gameObject.GetComponent<TweenScale>();
		CloseAnimation.PlayReverse ();
		CloseAnimation.AddOnFinished (QuitAnimationFinished);
	}
	
	private void QuitAnimationFinished()
	{
		// Unregisters the finish callback before the object is destroyed.
		CloseAnimation.RemoveOnFinished (new EventDelegate (QuitAnimationFinished));
		Destroy (this.gameObject);
	}
}
