 /*
  * Builds and filters a scrolling grid of hero cards, with owned or combinable heroes in one block
  * and the rest in a second block below a background bar. RefreshHeroInfo sorts the heroes into
  * two lists, and setHeroList lays them out. The first layout instantiates one HeroItem prefab per
  * hero, and later filter clicks reuse those objects by slot key. Start wires the four filter
  * buttons to RefreshHeroList and the quit button to Quit, then builds the full list. Clear tears
  * down every card and the panel itself.
  */
 using UnityEngine;

public class HeroPanel : MonoBehaviour 
{ 
	/// <summary>
	/// Filter ids passed as the click flag; RefreshHeroList maps the three position ids to
	/// PositionType values before filtering.
	/// </summary>
	public static int HERO_All = 0;
	public static int HERO_FRONT = 1;
	public static int HERO_MIDDLE = 2;
	public static int HERO_BACK = 3;
	
	public int curShowHero = HERO_All;
	public int totalHeroItem = 0;	
	/// <summary>
	/// Static, so the count is shared by every HeroPanel; RefreshHeroInfo overwrites it with the
	/// final size of getHeroInfos.
	/// </summary>
	public static int curHeroItem = 0;
	public int nullHeroItem = 0;
	public UIPanel HeroList;
	public UISprite herolist_bg;
	public UISprite btn_all;
	public UISprite btn_front;
	public UISprite btn_middle;
	public UISprite btn_back;
	public UISprite btn_quit;

	internal GameObject EnterPanel;
	
	private string PREFAB_HEROITEM = "HeroItem";
	/// <summary>
	/// Grid origin and cell pitch: card n sits at (strPosX + (n % perRowHero) * lengthX, strPosY -
	/// (n / perRowHero) * lengthY), so n = 3 lands at (105, 30).
	/// </summary>
	private int strPosX =-225;
	private int strPosY = 150;
	private int lengthX = 330;
	private int lengthY  =120;
	private int perRowHero = 2;
	private string PREFAB_MAINDRAGPANEL = "MainDragPanel";
	
	private HeroManager heroMgr;
	/// <summary>
	/// Card objects keyed by slot; the first build fills keys 0..curHeroItem+nullHeroItem-1 in
	/// order, which the reuse path and HechengHeroRet index directly.
	/// </summary>
	System.Collections.Generic.Dictionary<int, GameObject> list_HeroItem = new System.Collections.Generic.Dictionary<int, GameObject>();

	System.Collections.Generic.List<CHeroInfo> getHeroInfos ;
	System.Collections.Generic.List<CHeroInfo> nullHeroInfos;
	
	// Use this for initialization
	void Start () 
	{
		// Published for HechengHeroRet callers and others that need this panel.
		instance_ = this;
		
		nullHeroInfos = new System.Collections.Generic.List<CHeroInfo>();
		getHeroInfos = new System.Collections.Generic.List<CHeroInfo>();
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_all.transform),new StaticCallBack(RefreshHeroList),HERO_All);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_front.transform),new StaticCallBack(RefreshHeroList),HERO_FRONT);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_middle.transform),new StaticCallBack(RefreshHeroList),HERO_MIDDLE);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_back.transform),new StaticCallBack(RefreshHeroList),HERO_BACK);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit.transform),new StaticCallBack(Quit),0);
		
		DragPanelManager.CreateDragPanel(this.transform);
		UtilManager.SetClipPanelWork(this.transform);
		setHeroList((byte)HERO_All);
	}
	public void RefreshHeroInfo()
	{
		// Drops the entries added by the previous refresh, using the counts saved at the end of
		// that call.
		if (nullHeroInfos.Count != 0)
		{
			nullHeroInfos.RemoveRange(0, nullHeroItem);	
		}
		
		if (getHeroInfos.Count != 0)
		{
			getHeroInfos.RemoveRange(0, curHeroItem);	
		}
			
		heroMgr = UtilManager.GetHeroManager();
		heroMgr.SortHeroList(HeroManager.SORT_LV);
		System.Collections.Generic.List<CHeroInfo> getAllHeroInfos = DataManager.GetHeroInfoList();
		totalHeroItem = getAllHeroInfos.Count;
		// Heroes the player does not own go to getHeroInfos when the fragment count reaches the
		// required count; otherwise they go to nullHeroInfos.
		for (int cnt = 0; cnt < totalHeroItem; cnt++)
		{
			bool getHero = false;
			for (int i = 0; i < heroMgr.heroList.Count; i++)
			{
				if (heroMgr.heroList[i].heroId == getAllHeroInfos[cnt].id)
				{
					getHero = true;
					break;	
				}
			}
			if (getHero){ continue;}
			else 
			{
				int heronum = (int)DataManager.GetSuipianInfoByChangeID(getAllHeroInfos[cnt].id).count;
				int spCount = GameCenter.instance_.playerMgr_.GetSuipianHeroCount(getAllHeroInfos[cnt].id);
				if (spCount >= heronum)
				{
					curHeroItem++;
					getHeroInfos.Add(getAllHeroInfos[cnt]);
				}
				else
				{
					nullHeroInfos.Add(getAllHeroInfos[cnt]);	
				}	
			}
		}
		// Owned heroes are appended after the combinable ones, in the level order SortHeroList
		// just produced.
		for (int i = 0; i < this.heroMgr.heroList.Count; i++)
		{
			CHeroInfo cheroInfo1 = DataManager.GetHeroInfo(this.heroMgr.heroList[i].heroId);
			getHeroInfos.Add(cheroInfo1);
		}
		curHeroItem = getHeroInfos.Count;
		nullHeroItem = nullHeroInfos.Count;
		// Unowned heroes are shown with the most fragments first.
		nullHeroInfos.Sort(CompareSPCount_Des);
	}
	/// <summary>
	/// Returns 1 when cur has fewer fragments, which makes List.Sort order by fragment count
	/// descending; for 5 vs 3 it returns -1, so the 5 comes first.
	/// </summary>
	private int CompareSPCount_Des(CHeroInfo cur, CHeroInfo next)
	{
		int cur_sp = GameCenter.instance_.playerMgr_.GetSuipianHeroCount(cur.id);
		int next_sp= GameCenter.instance_.playerMgr_.GetSuipianHeroCount(next.id);
		
		if (cur_sp < next_sp)
		{   
			return 1;
		}                    
		else if (cur_sp == next_sp)
		{
			return 0;                
		}                         
		else                          
		{
			return -1;               
		}  	
	}
	/// <summary>
	/// Reuses existing cards when any exist, else creates them; both paths skip heroes whose
	/// position differs from posType unless posType is HERO_All.
	/// </summary>
	private void setHeroList(byte posType)
	{
		RefreshHeroInfo();
		if (list_HeroItem.Count > 0)
		{
			for (int cnt = 0; cnt < list_HeroItem.Count;cnt++ )
			{
				// Blanks every card first so slots left over after filtering show nothing.
				list_HeroItem[cnt].GetComponent<HeroItem>().setHeroItem(null);	
			}
			int source = 0;
			for (int i = 0; i < curHeroItem; i++)
			{
				if (posType != HERO_All)
				{
					CHeroInfo getHeroinfo = getHeroInfos[i];
					if (getHeroinfo.position != posType)
					{
						continue;	
					}	
				}
				// source counts only shown heroes, so filtered cards pack into consecutive grid
				// slots.
				GameObject g_go = list_HeroItem[source];
				g_go.transform.localPosition = new Vector3(strPosX+(source%perRowHero)*lengthX,strPosY-(source/perRowHero)*lengthY,0);
				HeroItem heroscript = g_go.GetComponent<HeroItem >();
				heroscript.setHeroItem(getHeroInfos[i]);
				source++;	
			}
			int nullSource = 0;
			// Rounds the row count up: 3 cards give 1.5, then 2.5, then 2 rows, so the bar goes to
			// 150 - 240 + 30 = -60 and the second block starts at -140.
			float nullSouce = (float)source/(float)perRowHero;
			if (nullSouce > (int)nullSouce)
			{
				nullSouce += 1;	
			}
			int nullsneedYPos = strPosY - (int)nullSouce * lengthY ;
			herolist_bg.transform.localPosition = new Vector3(herolist_bg.transform.localPosition.x,
													  nullsneedYPos+30,
													  herolist_bg.transform.localPosition.z);
			nullsneedYPos -= 50;
			for (int i = 0; i < nullHeroItem; i++)
			{
				if (posType != HERO_All)
				{
					if (nullHeroInfos[i].position != posType)
					{
						continue;	
					}	
				}
				// Second-block cards take slots after the shown first-block cards.
				GameObject g_go = list_HeroItem[source+nullSource];
				g_go.transform.localPosition = new Vector3(strPosX+(nullSource%perRowHero)*lengthX,nullsneedYPos-(nullSource/perRowHero)*lengthY,0);
				HeroItem heroscript = g_go.GetComponent<HeroItem >();
				heroscript.setHeroNullItem(nullHeroInfos[i]);
				nullSource++;	
			}	
		}
		else 
		{
			string path = GamePath.S_PATH_UI + PREFAB_HEROITEM;
			for (int i = 0; i < curHeroItem; i++)
			{
				if (posType != HERO_All)
				{
					CHeroInfo getHeroinfo = getHeroInfos[i];
					if (getHeroinfo.position != posType)
					{
						continue;	
					}	
				}
				GameObject g_go = ResourceManager.CreatePrefabToParent(path,HeroList.transform,
														  strPosX+(i%perRowHero)*lengthX,
														  strPosY-(i/perRowHero)*lengthY,PREFAB_HEROITEM+i);
				HeroItem heroscript = g_go.GetComponent<HeroItem >();
				heroscript.setHeroItem(getHeroInfos[i]);
				list_HeroItem.Add(i,g_go);
				// The hero with id 1 becomes the dynamic target for FirstHelpManager.
				if (getHeroInfos[i].id == 1)
				{
					FirstHelpManager.SetDynamicTarget(g_go);	
				}
			}
			int nullSource = 0;
			// Same row rounding as the reuse path, but based on curHeroItem, because this path
			// runs first with HERO_All.
			float nullSouce = (float)curHeroItem/(float)perRowHero;
			if (nullSouce > (int)nullSouce)
			{
				nullSouce += 1;	
			}
			int nullsneedYPos = strPosY - (int)nullSouce * lengthY ;
			herolist_bg.transform.localPosition = new Vector3(herolist_bg.transform.localPosition.x,
													  nullsneedYPos+30,
													  herolist_bg.transform.localPosition.z);
			nullsneedYPos -= 50;
			path = GamePath.S_PATH_UI + PREFAB_HEROITEM;
			for (int i = 0; i < nullHeroItem; i++)
			{
				if (posType != HERO_All)
				{
					if (nullHeroInfos[i].position != posType)
					{
						continue;	
					}	
				}
				GameObject g_go = ResourceManager.CreatePrefabToParent(path,HeroList.transform,
														  strPosX+(nullSource%perRowHero)*lengthX,
														  nullsneedYPos-(nullSource/perRowHero)*lengthY,PREFAB_HEROITEM+curHeroItem+nullSource);
				HeroItem heroscript = g_go.GetComponent<HeroItem >();
				heroscript.setHeroNullItem(nullHeroInfos[i]);
				// Keys continue after the first block, keeping them contiguous for later reuse by
				// slot.
				list_HeroItem.Add(curHeroItem+nullSource , g_go);
				nullSource++;
			}
		}
	}
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void Clear()
	{
		if (this.gameObject != null)
		{
			this.gameObject.SetActive(false);
		}
			// Skips entries whose objects Unity has already destroyed.
			foreach (System.Collections.Generic.KeyValuePair<int, GameObject> item in list_HeroItem) 
        	{
				if (item.Value == null) { continue; }
				Destroy (item.Value);
      		}	
		list_HeroItem.Clear();
		nullHeroInfos.Clear();
		Destroy (gameObject);
	}
	
	/// <summary>
	/// Restores the map info panel when one exists, the optional EnterPanel, and MainPanel.
	/// </summary>
	private void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		CancelInvoke();
		Clear();
		if (MapInfoPanel.instance_ != null)
		{
			MapInfoPanel.instance_.gameObject.SetActive(true);
		}
		if (EnterPanel != null)
		{
			EnterPanel.SetActive(true);
		}
		MainPanel.instance_.gameObject.SetActive(true);
	}


	/// <summary>
	/// Moves the list back to y = 0. The SpringPanel target gets the same value, so an active
	/// spring does not pull the list back to its old offset. clipOffset follows the position so the
	/// clip stays aligned.
	/// </summary>
	void ResetScrollPanel()
	{
		SpringPanel panel = HeroList.GetComponent<SpringPanel>();
		if (panel != null)
		{
			panel.target = new Vector3(
				HeroList.transform.localPosition.x,
				0f,
				HeroList.transform.localPosition.z);
		}
		HeroList.transform.localPosition = new Vector3(
			HeroList.transform.localPosition.x,
			0f,
			HeroList.transform.localPosition.z);
		HeroList.clipOffset = new Vector2(
			HeroList.clipOffset.x,
			0);
	}
	
	/// <summary>
	/// flag is one of the HERO_* ids; curShowHero keeps it so HechengHeroRet can redraw the same
	/// filter.
	/// </summary>
	public void RefreshHeroList(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		ResetScrollPanel();
		selectHeroBtn(flag);
		if (flag == HERO_All)
		{
			setHeroList((byte)HERO_All);
			curShowHero = HERO_All;
		}
		if (flag == HERO_FRONT)
		{
			setHeroList(PositionType.S_FRONT);
			curShowHero = HERO_FRONT;
		}
		if (flag == HERO_MIDDLE)
		{
			setHeroList(PositionType.S_MIDDLE);
			curShowHero = HERO_MIDDLE;
		}
		if (flag == HERO_BACK)
		{
			setHeroList(PositionType.S_LAST);
			curShowHero = HERO_BACK;
		}	
	}

	/// <summary>
	/// Resets all four buttons to depth 1 and sprite "121", then raises only the chosen one to
	/// depth 3 with "131".
	/// </summary>
	void selectHeroBtn(int btn_type)
	{
		btn_all.depth = 1;
		btn_all.spriteName = "121";
		btn_front.depth = 1;
		btn_front.spriteName = "121";
		btn_middle.depth = 1;
		btn_middle.spriteName = "121";
		btn_back.depth = 1;
		btn_back.spriteName = "121";
		if (btn_type == HERO_All)
		{
			btn_all.depth = 3;
			btn_all.spriteName = "131";
		}
		else if (btn_type == HERO_FRONT)
		{
			btn_front.depth = 3;
			btn_front.spriteName = "131";
		}
		else if (btn_type == HERO_MIDDLE)
		{
			btn_middle.depth = 3;
			btn_middle.spriteName = "131";
		}
		else if (btn_type == HERO_BACK)
		{
			btn_back.depth = 3;
			btn_back.spriteName = "131";
		}	
	}
	
	/// <summary>
	/// Handles only the first card with isHecheng set, then redraws the current filter so the lists
	/// reflect the change.
	/// </summary>
	public void HechengHeroRet()
	{
		for (int i = 0; i < list_HeroItem.Count; i++)
		{
			HeroItem script = list_HeroItem[i].GetComponent<HeroItem >();
			if (script.isHecheng)
			{
				script.HechengHeroRet();
				RefreshHeroList(null,curShowHero,null);
				break;
			}
		}
	}
	public static HeroPanel instance_;
}
