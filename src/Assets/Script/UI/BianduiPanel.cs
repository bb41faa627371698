/*
 * Lets the player build a battle lineup from a grid of candidate hero icons (selectList) and a row
 * of team icons (teamList) placed over the Biandui slot backgrounds. The lineup is a list of float
 * hero ids, where 0 marks an empty slot. It is otherList when setBianduiPanel receives one, and
 * the player info's herosPos otherwise. Clicking a candidate writes its id into the first empty
 * entry, re-sorts the list by posSort, saves it and flies a shared icon to the slot. When the
 * tween ends, the team icons are rebuilt and the power total is recomputed. setBianduiPanel must
 * run before the icons and the OK button work, because it sets the fight type, binds OK and
 * creates the team icons and the flying icon.
 */
using UnityEngine;
using System.Collections.Generic;

public class BianduiPanel : MonoBehaviour {
	
	/// <summary>
	/// Filter values compared against CHeroInfo.position in CreateSelectList. HERO_All (0) turns
	/// the filter off.
	/// </summary>
	private int HERO_All = 0;
	private int HERO_FRONT = 1;
	private int HERO_MIDDLE = 2;
	private int HERO_BACK = 3;
	
	/// <summary>
	/// Passed to setBianduiClick to choose which handler the OK button gets.
	/// </summary>
	public static int FROM_FUBEN = 0;
	public static int FROM_ARENA = 1;
	public static int FROM_TEAM = 2;
	
	
	/// <summary>
	/// Candidate grid: icon i sits in column i % row and grid row i / row. For example, with row =
	/// 5, icon 7 goes to x = -310 + 2*140 = -30 and y = 170 + 1*(-140) = 30.
	/// </summary>
	private int startX = -310;//英雄图标初始位置
	private int startY = 170;//英雄图标初始位置
	private int lengthX = 140;//英雄图标之间的间隔
	/// <summary>
	/// Negative, so each grid row is placed below the previous one.
	/// </summary>
	private int lengthY = -140;
	private int row = UtilManager.MaxTeamCount;
	
	public UISprite btn_all;				//按钮
	public UISprite btn_front;				//按钮
	public UISprite btn_middle;				//按钮
	public UISprite btn_back;				//按钮
	public UISprite btn_ok;					//按钮
	public UISprite btn_ok_sprite;			//按钮
	public UILabel btn_ok_label;			//按钮
	public UISprite btn_quit;				//按钮
	
	public UILabel lab_power;				//战斗力
	
	public UISprite[] Biandui;				//上阵英雄 背景
	public UIPanel ItemList;				//备选英雄列表
	
	private List<HeroHeadItem> selectList = new List<HeroHeadItem>();	//未阵英雄列表
	/// <summary>
	/// Team icons are not removed one by one. An emptied slot keeps its icon with a null heroinfo,
	/// and GetTeamItem_Null later reuses it.
	/// </summary>
	private List<HeroHeadItem> teamList = new List<HeroHeadItem>();		//阵上英雄列表

	private int curShowHero = 0;			//当前选中的英雄类型
	/// <summary>
	/// Only ever increases. It suffixes each created icon's object name so that every name is
	/// distinct; click listeners are registered by full transform name.
	/// </summary>
	private int curAllHero = 0;				//当前存在的所有英雄数量 用于命名
	private float moveSpeed = 0.2f;			//英雄图标移动速度
	private float heroScale = 0.8f;			//英雄图标缩放
	/// <summary>
	/// Raises every team icon this many units above its Biandui background.
	/// </summary>
	private int offsetBianduiY = 6;
	
	private string PREFAB_HERO = "HeroHeadItem";
	
	
	/// <summary>
	/// One extra hero icon used only as the moving icon during add and remove animations. It is
	/// created once in CreateAniPrefab and hidden between moves.
	/// </summary>
	private GameObject GBAnimation;
	private TweenPosition movingAnimation;
	
	/// <summary>
	/// When non-null, every lineup read and write goes to this list instead of the player's
	/// herosPos.
	/// </summary>
	private List<float> otherList;//战斗中对方的阵容
	
	private byte fighttype;

    public static BianduiPanel instance_;
	
	// Use this for initialization
	void Start () {
        MainPanel.instance_.CancelInvoke();
        AudioManager.Instance_.ClearPlayingAudioSlowly();
		instance_ = this;
		UtilManager.SetClipPanelWork(transform);
		HeroManager hm = UtilManager.GetHeroManager();
		// CreateSelectList walks heroList in order, so sorting by level here fixes the order of
		// the candidate grid.
		hm.SortHeroList(HeroManager.SORT_LV);
		// Called directly with flag 0, so the grid starts unfiltered. The acceptor and obj
		// arguments are not used by selectHeroType.
		selectHeroType(null, HERO_All, null);//一开始显示全部英雄
		RefreshTeamPower();
		
		//按钮监听
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_all.transform),new StaticCallBack(selectHeroType),HERO_All);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_front.transform),new StaticCallBack(selectHeroType),HERO_FRONT);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_middle.transform),new StaticCallBack(selectHeroType),HERO_MIDDLE);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_back.transform),new StaticCallBack(selectHeroType),HERO_BACK);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit.transform),new StaticCallBack(Quit),0);
		
		
	}
	
	/// <summary>
	/// An empty lineup is refused with a tip. For dungeon fights, the lineup is sent as message
	/// 524. For arena fights, FightPanel is opened with the team heroes and the chosen opponent's
	/// heroes, and this panel is destroyed. Any other fight type does nothing here.
	/// </summary>
	private void EnterToFight(CtrlEventAcceptor acceptor,int flag,object obj)
	{
		bool isTeamNull = true;
		
		// The lineup counts as non-empty if at least one team icon holds a hero.
		foreach(HeroHeadItem hhi in teamList)
		{
			if(hhi.heroinfo == null) continue;
			isTeamNull = false;
			break;
		}
		
		if(isTeamNull)
		{
			UtilManager.IsNullTips(null,"请选择上阵英雄");
			return;
		}
		
		PlayerInfo info = UtilManager.GetPlayerInfo();
		if(fighttype == FightType.S_FUBEN)
		{
			BinaryStream stream = new BinaryStream((ushort)524);
			//算出能够发送给服务器的阵形
			List<float> countList = new List<float>();
			// Zero entries are dropped, so the count is the number of heroes. For example,
			// herosPos {12,0,7,0,0} sends count 2, then 12 and 7. This branch reads herosPos, not
			// otherList.
			foreach(float f in info.herosPos)
			{
				if(f != 0) countList.Add(f);
			}
            // Wire layout: ushort count, one uint per hero id, a byte fight type, then a uint map
            // point.
            stream.WriteUShort((ushort)countList.Count);
			foreach(float f in countList)
			{
                stream.WriteUint((uint)f);
			}
			stream.WriteByte(fighttype);
            stream.WriteUint((uint)(MapInfoPanel.instance_.mapPointInfo.point));
			GameCenter.instance_.network_.StreamToServer(stream);
		}
		else if(fighttype == FightType.S_ARENA)
		{
			if(ArenaPanel.instance_)
			{
				List<HeroInfo> otherinfo = null;
				List<HeroInfo> tempH = new List<HeroInfo>();
				foreach(HeroHeadItem hhi in teamList)
				{
					if(hhi.heroinfo != null) tempH.Add(hhi.heroinfo);
				}
				//从ArenaPanel获取选择的对手信息
				if(ArenaPanel.instance_.fightItem != null && ArenaPanel.instance_.selectFighterID == ArenaPanel.instance_.fightItem.playerId)
				{
					otherinfo = ArenaPanel.instance_.fightItem.heroes;
				}
				else
				{
					List<jjc_info> jjcList = ArenaPanel.instance_.GetFighterList();
					foreach(jjc_info jinfo in jjcList)
					{
						if(jinfo.playerId != ArenaPanel.instance_.selectFighterID) continue;
						otherinfo = jinfo.heroes;
						break;
					}
				}
				FightPanel.Open(tempH, otherinfo, fighttype);
				// This destroys the panel; MainPanel is then hidden.
				this.EnterToFightRet();
				if(MainPanel.instance_ != null) MainPanel.instance_.gameObject.SetActive(false);
			}
		}
		
	}
	
	public void EnterToFightRet()
	{
		// Empties both icon lists before destroying the panel's GameObject.
		selectList.Clear();
		teamList.Clear();
		Destroy(this.gameObject);
	}
	
	
	/// <summary> 选择英雄类型 1星 Redraw </summary>
	private void selectHeroType(CtrlEventAcceptor acceptor,int flag,object obj)
	{
		// Stores the filter, repaints the four tab buttons, and refills the existing candidate
		// icons in place.
		curShowHero = flag;
		ShowHeroTypeBtn();
		CreateSelectList();
	}
	
	/// <summary> 根据选中显示按钮状态 </summary>
	private void ShowHeroTypeBtn()
	{
		// Every tab is first reset to the dark sprite. Only the branch that matches curShowHero
		// lights one tab and raises its depth to 1 while lowering the others to -1. A flag outside
		// 0–3 leaves all tabs dark with their depths unchanged.
		btn_all.spriteName = "select_black";
		btn_front.spriteName = "select_black";
		btn_middle.spriteName = "select_black";
		btn_back.spriteName = "select_black";
		if(curShowHero == HERO_All)
		{
			btn_all.depth = 1;
			btn_all.spriteName = "select_light";
			btn_front.depth = -1;
			btn_middle.depth = -1;
			btn_back.depth = -1;
		}
		else if(curShowHero == HERO_FRONT)
		{
			btn_all.depth = -1;
			btn_front.depth = 1;
			btn_front.spriteName = "select_light";
			btn_middle.depth = -1;
			btn_back.depth = -1;
		}
		else if(curShowHero == HERO_MIDDLE)
		{
			btn_all.depth = -1;
			btn_front.depth = -1;
			btn_middle.depth = 1;
			btn_middle.spriteName = "select_light";
			btn_back.depth = -1;
		}
		else if(curShowHero == HERO_BACK)
		{
			btn_all.depth = -1;
			btn_front.depth = -1;
			btn_middle.depth = -1;
			btn_back.depth = 1;
			btn_back.spriteName = "select_light";
		}
	}
	
	public byte GetFightType()
	{
		return this.fighttype;
	}
	
	public void setBianduiPanel(byte type,List<float> heros = null)
	{
		// otherList must be set before CreateBianduiList and CreateSelectList, because both read
		// it. CreateAniPrefab must run before any move animation, because those use GBAnimation.
		fighttype = type;
		otherList = heros;
		if(fighttype == FightType.S_FUBEN)
		{
			setBianduiClick(FROM_FUBEN);
			btn_ok_label.text = string.Empty;
		}
		else if(fighttype == FightType.S_ARENA)
		{
			setBianduiClick(FROM_ARENA);
			btn_ok_label.text = string.Empty;
		}
		else
		{
			setBianduiClick(FROM_TEAM);
			// Team-editing mode hides the OK sprite, and OK is bound to Quit.
			btn_ok_sprite.gameObject.SetActive(false);
		}
		
		CreateBianduiList();
		CreateSelectList();
		CreateAniPrefab();
	}
	
	public void setBianduiClick(int from)
	{
		// Dungeon and arena both bind OK to EnterToFight; team mode binds it to Quit.
		if(from == FROM_FUBEN)
		{
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_ok.transform),new StaticCallBack(EnterToFight),0);
		}
		else if(from == FROM_TEAM)
		{
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_ok.transform),new StaticCallBack(Quit),0);
		}
		else if(from == FROM_ARENA)
		{
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_ok.transform),new StaticCallBack(EnterToFight),0);
		}
	}
	
	private void RefreshTeamPower()
	{
		int power = 0;
		foreach(HeroHeadItem hhi in teamList)
		{
			if(hhi.heroinfo == null) continue;
			// Fresh arrays sized to StatusType are filled by CountHeroInfo for each filled slot.
			// getHeroPower then turns them into that hero's power, which is added to the total.
			float[] curattri = new float[UtilManager.StatusType.Length];
			float[] scale = new float[UtilManager.StatusType.Length];
			float[] eq_add = new float[UtilManager.StatusType.Length];
			HeroDetail_Ohter.CountHeroInfo(hhi.heroinfo,ref curattri,ref scale,ref eq_add);
			power += HeroDetail_Ohter.getHeroPower(hhi.heroinfo,eq_add,curattri);
		}
		
		lab_power.text = power.ToString();
	}
	
	
	private void CreateAniPrefab()
	{
		// This guard means repeated calls create the flying icon only once. Its TweenPosition is
		// added by type name and reused for every move.
		if(GBAnimation == null)
		{
			string path = GamePath.S_PATH_UI+PREFAB_HERO;
			GBAnimation = ResourceManager.CreatePrefabToParent(path,transform,0,0," ");
			movingAnimation = GBAnimation.AddComponent("TweenPosition") as TweenPosition;
			GBAnimation.SetActive(false);
		}
	}
	
	/// <summary>
	/// The first call creates one team icon per lineup entry, placed at the matching Biandui slot,
	/// and registers its click to remove the hero.
	/// </summary>
	private void CreateBianduiList()
	{
		List<float> temp = new List<float>();
		if(otherList != null)
		{
			temp = otherList;
		}
		else
		{
			PlayerInfo info = UtilManager.GetPlayerInfo();
			temp = info.herosPos;
		}
		HeroManager hm = UtilManager.GetHeroManager();
		string path = GamePath.S_PATH_UI+PREFAB_HERO;
		int i=0;
		
		foreach(float hero in temp)
		{
			//接近效果情况，替换掉场上空位置图标
			if(teamList.Count == UtilManager.MaxTeamCount)
			{
				HeroHeadItem hhi = GetTeamItem(hero);
				if(hhi == null)
				{
					hhi = GetTeamItem_Null();
					HeroInfo temphi = hm.GetHeroInfo((uint)hero);
					hhi.setHeroHead(temphi,false);
					hhi.transform.localPosition = new Vector3(Biandui[i].transform.localPosition.x,Biandui[i].transform.localPosition.y + offsetBianduiY);
				}
				
				
			}
			else
			{
				GameObject go = ResourceManager.CreatePrefabToParent(path,Biandui[i].transform.parent,Biandui[i].transform.localPosition.x, Biandui[i].transform.localPosition.y + offsetBianduiY,PREFAB_HERO+curAllHero);
				go.transform.localScale = new Vector3(heroScale,heroScale,0);
				HeroHeadItem thhi = go.GetComponent<HeroHeadItem>();
				HeroInfo ttemp = hm.GetHeroInfo((uint)hero);
				thhi.setHeroHead(ttemp,false);
				curAllHero ++;
				teamList.Add(thhi);
				CtrlEventManager.AddClickListen(UtilManager.GetFullName(go.transform),new StaticCallBack(RemoveHeroFromBiandui),0);
			}
			i++;
		}
		
		// temp refers to the same list read above, so this stores the same reference back.
		if(otherList != null)
		{
			otherList = temp;
		}
		else
		{
			GameCenter.instance_.playerMgr_.Info.herosPos = temp;
		}
		
		
	}
	
	private void CreateSelectList()
	{
		//刷新未阵英雄
		HeroManager hm = UtilManager.GetHeroManager();
		UtilManager.Log("英雄数量："+hm.heroList.Count);
		
		string path = GamePath.S_PATH_UI+PREFAB_HERO;
		int i=0;
		// Every existing candidate icon is blanked first. Icons beyond the number of heroes that
		// pass the filter stay blank.
		for(int j=0;j<selectList.Count;j++)
		{
			selectList[j].setHeroHead_Biandui(null,false);
		}
		// idx counts matched heroes from 1. selectList.Count >= idx therefore means an icon
		// already exists at index i, which equals idx - 1, and it is reused instead of creating a
		// new one.
		int idx = 1;
		foreach(HeroInfo HI in hm.heroList)
		{
			bool inteam = this.isInFightTeam(HI.heroId);//该英雄是否已在阵上
			CHeroInfo cfo = DataManager.GetHeroInfo(HI.heroId);
			//英雄类型是否满足
			if(cfo.position != curShowHero && curShowHero != HERO_All) continue;
			
			if(selectList.Count >= idx)
			{
				GameObject go = selectList[i].gameObject;
				HeroHeadItem hhi = selectList[i];
				hhi.setHeroHead_Biandui(HI,inteam);
				i++;

			}
			else
			{
				GameObject go = ResourceManager.CreatePrefabToParent(path,ItemList.transform,startX + i%row * lengthX , startY + i/row * lengthY,PREFAB_HERO+curAllHero);
				go.transform.localScale = new Vector3(heroScale,heroScale,0);
				HeroHeadItem hhi = go.GetComponent<HeroHeadItem>();
				hhi.setHeroHead_Biandui(HI,inteam);
				i++;
				curAllHero ++;
				selectList.Add(hhi);
				CtrlEventManager.AddClickListen(UtilManager.GetFullName(go.transform),new StaticCallBack(AddHeroToBiandui),0);
			}
			idx ++;
		}
	}
	
	/// <summary> 添加到上阵 需要uint heroid->float </summary>
	private void MoveToTeamPos(HeroInfo hi)
	{
		int pos = 0;//整个阵的idx
		int end = 0;//空缺位置pos
		List<float> cmplist;
		if(otherList != null)
		{
			cmplist = otherList;
		}
		else
		{
			PlayerInfo info = UtilManager.GetPlayerInfo();
			cmplist = info.herosPos;
		}
		
		foreach(float hero in cmplist)
		{
			// pos counts only non-zero entries. ComparePos_Up sorts zeros last, so filled entries
			// are contiguous at the front, and pos then equals the list index.
			if(hero == 0) continue;
			if((float)hi.heroId == hero)
			{
				end = pos;//pos对应的值为0 可以进后替位置
				for(int tempi = pos + 1;tempi<UtilManager.MaxTeamCount;tempi++)
				{
					// The list may be shorter than MaxTeamCount.
					if(tempi >= cmplist.Count) break;
					// Empty entries, and heroes that have no team icon yet, have nothing to
					// animate.
					if(cmplist[tempi] == 0 || GetTeamItem(cmplist[tempi]) == null) continue;
					
					GameObject go = GetTeamItem(cmplist[tempi]).gameObject;
					TweenPosition dgo = go.GetComponent<TweenPosition>();
					if(dgo == null)
					{
						dgo = go.AddComponent("TweenPosition") as TweenPosition;
					}
					dgo.from = new Vector3(Biandui[tempi-1].transform.localPosition.x,Biandui[tempi-1].transform.localPosition.y + offsetBianduiY,Biandui[tempi-1].transform.localPosition.z);//tempi 上层i下层
					dgo.to = new Vector3(Biandui[tempi].transform.localPosition.x,Biandui[tempi].transform.localPosition.y + offsetBianduiY,Biandui[tempi].transform.localPosition.z);
					dgo.duration = moveSpeed;
					dgo.ResetToBeginning();
					dgo.PlayForward();
				}
				break;
			}
			pos ++;
			
			
		}

		// If no candidate icon shows this hero, GetSelectListIdx falls back to the last index.
		int selectidx = GetSelectListIdx(hi);
		
		GBAnimation.GetComponent<HeroHeadItem>().setHeroHead(hi,false);
		movingAnimation.from = new Vector3(selectList[selectidx].transform.localPosition.x,selectList[selectidx].transform.localPosition.y,selectList[selectidx].transform.localPosition.z);
		movingAnimation.to = new Vector3(Biandui[end].transform.localPosition.x,Biandui[end].transform.localPosition.y + offsetBianduiY,Biandui[end].transform.localPosition.z);
		movingAnimation.duration = moveSpeed;
		GBAnimation.SetActive(true);
		movingAnimation.ResetToBeginning();
		movingAnimation.PlayForward();
		// The handler removes itself in TeamAniFinished, so it does not fire again on the next
		// move.
		movingAnimation.AddOnFinished(this.TeamAniFinished);
		
	}
	
	/// <summary> 添加到未阵 </summary>
	private void MoveToSelectList(HeroInfo hi)
	{
		int pos = 0;//整个阵的idx
		int end = 0;//空缺位置pos
		List<float> cmplist;
		if(otherList != null)
		{
			cmplist = otherList;
		}
		else
		{
			PlayerInfo info = UtilManager.GetPlayerInfo();
			cmplist = info.herosPos;
		}
		
		foreach(float hero in cmplist)
		{
			if(hero == 0) continue;
			if((float)hi.heroId == hero)
			{
				end = pos;
				for(int tempi = pos + 1;tempi<UtilManager.MaxTeamCount;tempi++)
				{
					if(tempi >= cmplist.Count) break;
					if(cmplist[tempi] == 0) continue;
					
					GameObject go = GetTeamItem(cmplist[tempi]).gameObject;
					TweenPosition dgo = go.GetComponent<TweenPosition>();
					if(dgo == null)
					{
						dgo = go.AddComponent("TweenPosition") as TweenPosition;
					}
					dgo.from = new Vector3(Biandui[tempi].transform.localPosition.x,Biandui[tempi].transform.localPosition.y + offsetBianduiY,Biandui[tempi].transform.localPosition.z);
					dgo.to = new Vector3(Biandui[tempi-1].transform.localPosition.x,Biandui[tempi-1].transform.localPosition.y + offsetBianduiY,Biandui[tempi-1].transform.localPosition.z);
					dgo.duration = moveSpeed;
					dgo.ResetToBeginning();
					dgo.PlayForward();
				}
				break;
			}
			pos ++;
		}
		int selectidx = GetSelectListIdx(hi);

		GBAnimation.GetComponent<HeroHeadItem>().setHeroHead(hi,false);
		// Unlike the tweens above, this start point omits offsetBianduiY.
		movingAnimation.from = new Vector3(Biandui[end].transform.localPosition.x,Biandui[end].transform.localPosition.y,Biandui[end].transform.localPosition.z);
		movingAnimation.to = new Vector3(selectList[selectidx].transform.localPosition.x,selectList[selectidx].transform.localPosition.y,selectList[selectidx].transform.localPosition.z);
		movingAnimation.duration = moveSpeed;
		GBAnimation.SetActive(true);
		movingAnimation.ResetToBeginning();
		movingAnimation.PlayForward();
		movingAnimation.AddOnFinished(this.SelectAniFinished);
	}
	
	private void TeamAniFinished()
	{
		// Removal is done with a newly built EventDelegate for the same method.
		movingAnimation.RemoveOnFinished(new EventDelegate(TeamAniFinished));
		GBAnimation.SetActive(false);
		// Rebuilding places the added hero into an empty-slot icon, now that the flying icon has
		// arrived.
		CreateBianduiList();
		RefreshTeamPower();
	}
	
	private void SelectAniFinished()
	{
		movingAnimation.RemoveOnFinished(new EventDelegate(SelectAniFinished));
		GBAnimation.SetActive(false);
		// Refreshes the candidate grid so the removed hero's in-team mark is cleared.
		CreateSelectList();
		RefreshTeamPower();
	}
	
	/// <summary> 位置依次排序 </summary>
	private int ComparePos_Up(float cur,float next)
	{
		if(cur == 0) return 1;
		if(next == 0) return -1;
		int curSort = DataManager.GetHeroInfo((uint)cur).posSort;
		int nextSort = DataManager.GetHeroInfo((uint)next).posSort;
		if(curSort > nextSort) return 1;
		if(curSort == nextSort) return 0;
		return -1;
	}
	
	/// <summary> 从可选到阵中 </summary>
	private void AddHeroToBiandui(CtrlEventAcceptor acceptor,int flag,object obj)
	{
		// The acceptor is the clicked candidate icon's component.
		HeroHeadItem hhi =((Component) acceptor).GetComponent<HeroHeadItem>();
		//已经满人则不做处理
		int count = this.GetTeamListCount();
		// A lineup with five filled entries counts as full, and the click is ignored.
		if(count == 5) return;
		// Clicking a candidate that is already in the team takes it off instead.
		if(hhi.isInTeam)
		{
			RemoveHeroFromBiandui(acceptor,flag,obj);
			return;
		}
		
		AddToPlayerInfoPos(hhi.heroinfo.heroId);
		if(otherList != null)
		{
			otherList.Sort(ComparePos_Up);
		}
		else
		{
			GameCenter.instance_.playerMgr_.Info.herosPos.Sort(ComparePos_Up);
		}
		// The list is saved before the animation starts, so the saved lineup does not wait for the
		// tween.
		this.SaveTeamList();
		MoveToTeamPos(hhi.heroinfo);
	}
	
	/// <summary> 从阵中下来 </summary>
	private void RemoveHeroFromBiandui(CtrlEventAcceptor acceptor,int flag,object obj)
	{
		// Must run before RemoveInPlayerInfoPos, because it locates the hero's slot in the lineup
		// list. This handler serves both team-icon clicks and in-team candidate clicks, since both
		// icons carry the hero.
		MoveToSelectList(((Component)acceptor).gameObject.GetComponent<HeroHeadItem>().heroinfo);
		
		RemoveInPlayerInfoPos(((Component)acceptor).GetComponent<HeroHeadItem>().heroinfo.heroId);
		if(otherList != null)
		{
			otherList.Sort(ComparePos_Up);
		}
		else
		{
			GameCenter.instance_.playerMgr_.Info.herosPos.Sort(ComparePos_Up);
		}
		this.SaveTeamList();
	}
	
	private void SaveTeamList()
	{
		// With otherList, arena fights save through the JJC saver. Other types hand the list to
		// ArenaPanel if one exists, or save nothing. Without otherList, the player's lineup is
		// saved.
		if(otherList != null)
		{
			//阵容备份
			if(fighttype == FightType.S_ARENA)
			{
				UtilManager.SaveServerTeamPos_JJC(otherList);
			}
			else if(ArenaPanel.instance_ != null)//jjc的确认
			{
				ArenaPanel.instance_.JJCTeamList = otherList;
			}
			
		}
		else
		{
			UtilManager.SaveServerTeamPos();
		}
	}
	
	private int GetTeamListCount()
	{
		// Counts non-zero entries of otherList. For the player's lineup, the size of
		// GetRealTeamHero is used instead.
		if(otherList != null)
		{
			int count = 0;
			for(int i = 0; i < otherList.Count; i++)
			{
				if(otherList[i] != 0) count ++;
			}
			return count;
		}
		else
		{
			return UtilManager.GetRealTeamHero().Count;
		}
	}
	
	/// <summary> 添加到playinfo的英雄信息中.在阵上的中间位置插入英雄图标后续英雄依次后排 </summary>
	private void AddToPlayerInfoPos(float hero)
	{
		//该英雄不在阵上再凭借前补占位
		bool find = this.isInFightTeam((uint)hero);
		// An id already in the lineup is not added twice.
		if(find) return;

		List<float> temp = new List<float>();
		if(otherList != null)
		{
			temp = otherList;
		}
		else
		{
			PlayerInfo info = UtilManager.GetPlayerInfo();
			temp = info.herosPos;
		}
		int i = 0;
		// The id is written into the first zero entry. If no entry is zero, the list stays
		// unchanged, although the candidate grid is still refreshed below.
		foreach(float f in temp)
		{
			if(f == 0)
			{
				temp[i] = hero;
				break;
			}
			i++;
		}
		
		if(otherList == null)
		{
			GameCenter.instance_.playerMgr_.Info.herosPos = temp;
		}
		else
		{
			otherList = temp;
		}
		this.CreateSelectList();
	}
	/// <summary> 从playinfo中减去英雄信息 </summary>
	private void RemoveInPlayerInfoPos(float hero)
	{
		List<float> temp;
		if(otherList != null)
		{
			temp = otherList;
		}
		else
		{
			PlayerInfo info =UtilManager.GetPlayerInfo();
			temp = info.herosPos;
		}
		
		int i = 0;
		// Zeroes only the first matching entry and blanks its team icon. The list keeps its
		// length, and the caller's sort moves the zero to the end.
		foreach(float f in temp)
		{
			if(f == hero)
			{
				GetTeamItem(f).setHeroHead(null,false);
				temp[i] = 0;
				break;
			}
			i++;
		}
		
		if(otherList == null)
		{
			GameCenter.instance_.playerMgr_.Info.herosPos = temp;
		}
		else
		{
			otherList = temp;
		}
	}
	/// <summary> 判断是否在上阵 </summary>
	public bool isInFightTeam(uint id)
	{
		List<float> temp = new List<float>();
		if(otherList != null)
		{
			temp = otherList;
		}
		else
		{
			PlayerInfo info = UtilManager.GetPlayerInfo();
			temp = info.herosPos;
		}
		foreach(float info in temp)
		{
			// Each float entry is cast to uint before comparing, so zero entries match id 0.
			if((uint)info == id) return true;
		}
		return false;
	}
	
	private int GetSelectListIdx(HeroInfo hi)
	{
		int i = 0;
		foreach(HeroHeadItem hhi in selectList)
		{
			// Blank icons still advance the index, so the result matches positions in selectList.
			if(hhi.heroinfo == null)
			{
				i++;
				continue;
			}
			
			if(hhi.heroinfo.heroId == hi.heroId)
			{
				return i;
			}
			i++;
		}
		// When nothing matches, this returns Count - 1, which is -1 for an empty list.
		return (i-1);
	}
	
	private HeroHeadItem GetTeamItem(float heroid)
	{
		foreach(HeroHeadItem hhi in teamList)
		{
			if(hhi.heroinfo == null)
			{
				continue;
			}
			// Compares the uint heroId against the float id numerically.
			if(hhi.heroinfo.heroId == heroid)
			{
				return hhi;
			}
		}
		return null;
	}
	
	private HeroHeadItem GetTeamItem_Null()
	{
		foreach(HeroHeadItem hhi in teamList)
		{
			// Returns the first icon with no hero, or null when every team icon is filled.
			if(hhi.heroinfo == null) return hhi;
		}
		return null;
	}

	
	/// <summary> 退出 </summary>
	private void Quit(CtrlEventAcceptor acceptor,int flag,object obj)
	{
		// Re-shows whichever map or arena panel this panel was opened over before destroying
		// itself. Background audio is restarted after 10 seconds.
		if(MapInfoPanel.instance_ != null)
		{
			MapInfoPanel.instance_.gameObject.SetActive(true);
			if(MapPanel.instance_ != null) {
                MapPanel.setActive(true);
                MapPanel.instance_.SetMapOpen(false);
            }
		}
		if(ArenaPanel.instance_ != null)
		{
			ArenaPanel.instance_.gameObject.SetActive(true);
			ArenaPanel.instance_.ChangeJJCTeamListSen();
		}
		Destroy(this.gameObject);
        AudioManager.Instance_.ClearPlayingAudioAndInvoke();
        MainPanel.instance_.PlayBackAudioWaitSec(10f);
	}
}
