/*
 * Drives a hero detail screen. It fills labels, sprites, equipment slots, stars and a Spine
 * portrait from a HeroInfo and static data, and Start wires every button through CtrlEventManager.
 * setHeroDetail is the central refresh, and paging, star-up and rank-up all end by calling it
 * again. Star-up and rank-up only send a request to the server; the public UpStarRet and UpJieRet
 * then apply the change locally. The shard labels double as state, because isCanUpStar, TipsUpStar
 * and UpStarRet parse the counts that setHeroDetail wrote into them. setHeroDetail_Union shows
 * another player's hero read-only, with the upgrade buttons hidden and the slot clicks removed.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class HeroDetailPanel : MonoBehaviour {
	
	public hero_Card card;
	public GameObject hero_shead;
	public UITexture hero_bhead;
	
	public UISprite hero_type;
	public UISprite hero_jie;
	public UISprite hero_button;
	public UILabel hero_name;
	public UILabel hero_lv;
	public UILabel hero_power;
	public UILabel hero_exp;
	public UILabel hero_maxexp;
	public UILabel hero_combineCount;
	public UILabel hero_combineMid;
	public UILabel hero_combineMaxCount;
	public UISlider hero_combineBar;
	
	public UIButton btn_detail;
	public UIButton btn_pic;
	public UIButton btn_skillup;
	public UISprite byt_getsoul;
	public UISprite btn_quit;	
	public UISprite btn_upStar;
	public UISprite btn_upJie;
	public TweenPosition btn_right;
	public TweenPosition btn_left;

	/// <summary>
	/// The equipment arrays are indexed by slot, so each must hold at least as many entries as the
	/// hero's current rank lists equipment ids.
	/// </summary>
	public UITexture[] hero_equip;
	public UITexture[] equip_grey;
	public UISprite[] hero_equip_okplus;
	public UISprite[] hero_equip_noplus;
	public UISprite[] hero_equip_color;
	public GameObject[] hero_equip_fumoLVList;
	


	/// <summary>
	/// One sprite per possible star; the first hero.star entries are shown.
	/// </summary>
	public UISprite[] hero_star;
	
	/// <summary>
	/// Flags passed to playOpenAnimation to pick which sub-panel to slide.
	/// </summary>
	int PLAY_OTHER = 0;
	int PLAY_PIC = 1;
	int PLAY_SKILL = 2;
	
	string PREFAB_OTHER = "HeroDetail_Other";
	string PREFAB_SKILL = "HeroDetail_Skill";
	string PREFAB_EQUIP = "HeroDetail_Equip";
	string PREFAB_UPTIPS = "HeroUpPanel";
	string PREFAB_SOUL = "SoulTujingPanel";
	
	 /// <summary>
	 /// Sub-panels created under this panel's parent. Other and Skill are made together on the
	 /// first refresh; Equip and Soul are made on each click.
	 /// </summary>
	 GameObject Instance_Other;
	 GameObject Instance_Skill;
	 GameObject Instance_Equip;
	 GameObject Instance_Soul;


	public GameObject detail_union;
	public UILabel union_name;
	public UILabel union_lv;
	public UITexture union_icon;
	/// <summary>
	/// Spine portrait under hero_shead, replaced whenever setHeroDetail shows a hero.
	/// </summary>
	GameObject head_tmp;
	public HeroInfo heroinfo;
	/// <summary>
	/// Gold cost remembered by TipsUpStar so UpStarRet can deduct it after the server replies.
	/// </summary>
	int UpCost;
	public UISprite bg;
	/// <summary>
	/// Material loaded alongside the Spine portrait; its render queue is lifted above the panel
	/// after each refresh.
	/// </summary>
	Material mtr;

	/// <summary>
	/// Set in Start, so it is only valid once this panel has started.
	/// </summary>
	public static HeroDetailPanel instance_;

	void Start () {


		instance_ = this;
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_quit.transform), Quit, 0);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_detail.transform),playOpenAnimation,PLAY_OTHER);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_pic.transform), playOpenAnimation, PLAY_PIC);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_skillup.transform), playOpenAnimation, PLAY_SKILL);

		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_upStar.transform),TipsUpStar,0);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_upJie.transform),UpJieSen,0);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_left.transform),ChangeHeroDetail,-1);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(btn_right.transform),ChangeHeroDetail,1);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(hero_button.transform),HeroClick,0);
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(byt_getsoul.transform),OpenSoulTujingPanel,0);

		for(int i = 0 ; i < hero_equip.Length ;i ++)
			CtrlEventManager.AddClickListen(UtilManager.GetFullName(hero_equip[i].transform),OpenHeroDetailEquip,i);

		// UpJieTipPlay reads heroinfo.equips, so heroinfo must already be assigned when Start
		// runs.
		UpJieTipPlay();
	}

    /// <summary>
    /// Pages to the previous (flag -1) or next (flag 1) hero in heroMgr_.heroList, wrapping at both
    /// ends. With 5 heroes, index 4 going right gives 0 and index 0 going left gives 4. With a
    /// single hero, either direction stays on 0.
    /// </summary>
    void ChangeHeroDetail(CtrlEventAcceptor acceptor, int flag, object obj)
    {
        int direction = flag;
        int curIdx = GameCenter.instance_.heroMgr_.GetHeroInfoIdx(heroinfo.heroId);
        int nextIdx = 0;
        if (curIdx >= (GameCenter.instance_.heroMgr_.heroList.Count - 1))
        {
            if (direction > 0 || curIdx == 0)
            {
                nextIdx = 0;
            }
            else
            {
                nextIdx = curIdx - 1;
            }
        }
        else
        {
            if (curIdx == 0)
            {
                if (direction > 0)
                {
                    nextIdx = curIdx + 1;
                }
                else
                {
                    nextIdx = GameCenter.instance_.heroMgr_.heroList.Count - 1;
                }
            }
            else
            {
                if (direction > 0)
                {
                    nextIdx = curIdx + 1;
                }
                else
                {
                    nextIdx = curIdx - 1;
                }
            }
        }
        heroinfo = GameCenter.instance_.heroMgr_.heroList[nextIdx];
        setHeroDetail(heroinfo);
    }

	/// <summary>
	/// flag is the clicked slot index registered in Start. It is forwarded to HeroDetail_Equip, and
	/// the portrait is hidden while the equip view is open; ShowHeroAni re-enables it.
	/// </summary>
	void OpenHeroDetailEquip(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		string equipShowPath = GamePath.S_PATH_UI + PREFAB_EQUIP;
		Instance_Equip = ResourceManager.GetPrefabInstance(equipShowPath,transform.parent,0,0,PREFAB_EQUIP);
		
		Instance_Equip.SetActive(true);


		UtilManager.Log("点击打开的装备位置：" + flag);

		Instance_Equip.GetComponentInChildren<HeroDetail_Equip>().setHeroEquip(flag);

		HideHeroAni();
	}

	void OpenSoulTujingPanel(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		string path = GamePath.S_PATH_UI + PREFAB_SOUL;

		Instance_Soul= ResourceManager.GetPrefabInstance(path,transform.parent,0,0,PREFAB_SOUL);

		Instance_Soul.GetComponentInChildren<SoulTujingPanel>().SetSoulTujing(heroinfo.heroId);

	}


	/// <summary>
	/// Rank-up needs a rank below 9 and exactly six equipped items; the same two limits are checked
	/// in UpJieSen.
	/// </summary>
	bool isCanUpJie()
	{
		if(heroinfo.jie >= 9)
			return false;
		
		if(heroinfo.equips.Count != 6)
		   return false;
		else
			return true;
	}
	

	/// <summary>
	/// Works on the label texts, not the data. When the hero is at top star, setHeroDetail leaves
	/// both labels empty, TryParse fails, and the result is false.
	/// </summary>
	bool isCanUpStar()
	{



		int count;
		if(!int.TryParse(hero_combineCount.text,out count))
		   return false;


		int needcount;
		if(!int.TryParse(hero_combineMaxCount.text,out needcount))
		   return false;

		if(count >= needcount)
		{
			CHeroStar upStar = DataManager.GetStarCost(heroinfo.star);
			PlayerInfo playerInfo = UtilManager.GetPlayerInfo();
			// Both the gold cost and the star cap must pass; the shard count alone is not enough.
			if(upStar.cost <= playerInfo.gold && heroinfo.star < DataManager.GetStarLevel())
				return true;
		}

		return false;
	}
	

	/// <summary>
	/// Checks in order: star cap, shard count against requirement, then gold. Only when all pass
	/// does it store UpCost and open a confirm dialog whose accept runs UpStarSen.
	/// </summary>
	void TipsUpStar(CtrlEventAcceptor acceptor, int flag, object obj)
	{

		if(heroinfo.star == DataManager.GetStarLevel())
		{	
			UtilManager.IsNullTips(null,"英雄已经进化到最高级");
			
			return ;
		}
		
		int count = int.Parse(hero_combineCount.text);
		int neecnt = int.Parse(hero_combineMaxCount.text);
		
		if(count >= neecnt)
		{
			CHeroStar upStar = DataManager.GetStarCost(heroinfo.star);
			PlayerInfo playerInfo = UtilManager.GetPlayerInfo();
			if(upStar.cost > playerInfo.gold)
			{
				string cost = string.Format("进化需要{0:d}的金币",upStar.cost);
				UtilManager.IsNullTips(null,cost);
				return ;
			}
			
			UpCost = (int)upStar.cost;
			string goldCost = string.Format("进化需花费{0:d}金币，是否继续？",upStar.cost);
			UtilManager.SetTips_Control(string.Empty,goldCost,2,UpStarSen);
		}
		else
		{
			UtilManager.IsNullTips(null, "灵魂石不足，无法进化");
		}
	}
	/// <summary>
	/// Only sends the request; no local state changes until UpStarRet.
	/// </summary>
	void UpStarSen(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		BinaryStream os = new BinaryStream((ushort)MSGTYPE_C2LOGIC.HERO_JINHUA);
		os.WriteUint(heroinfo.heroId);


		GameCenter.instance_.network_.StreamToServer(os);

	}

	/// <summary>
	/// The shard count removed is read from hero_combineMaxCount, which still shows the requirement
	/// of the old star. This must run before setHeroDetail rewrites that label for the next star.
	/// </summary>
	public void UpStarRet()
	{
		UtilManager.RefreshGold(-UpCost);
		GameCenter.instance_.playerMgr_.RemoveSuipianList_hero(heroinfo.heroId,int.Parse(hero_combineMaxCount.text));
		// Star is raised after the shard removal and before the refresh, so the redraw uses the
		// next star's cost table.
		heroinfo.star ++;
		GameCenter.instance_.heroMgr_.RefreshHeroList(heroinfo);
		
		CreateUpTipsPanel(HeroUpPanel.UP_STAR,null);
		setHeroDetail(heroinfo);
		HeroPanel.instance_.RefreshHeroList(null,HeroPanel.instance_.curShowHero,null);
		string audioPath = GamePath.S_PATH_AUDIO + "Common/Evolution";
		AudioManager.Instance_.AddAudio(audioPath, false, 1, null, 0);
		// setHeroDetail reloaded mtr for the portrait, so its render queue is raised here as well
		// as in the delayed coroutine.
		mtr.renderQueue = this.transform.GetComponent<UIPanel>().startingRenderQueue + 20;
	}
	
	/// <summary>
	/// Sends the rank-up request only at rank below 9 with all six items equipped; UpJieRet applies
	/// the result.
	/// </summary>
	void UpJieSen(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		if(heroinfo.jie == 9)
		{	
			UtilManager.IsNullTips(null,"英雄已经进阶到最顶级");
			
			return ;
		}
		if(heroinfo.equips.Count == 6)
		{
			BinaryStream os = new BinaryStream((ushort)MSGTYPE_C2LOGIC.HERO_JINJIE);
			os.WriteUint(heroinfo.heroId);

			GameCenter.instance_.network_.StreamToServer(os);

		}

		else
		{
			UtilManager.IsNullTips(null,"英雄穿齐了装备才可以进阶");
		}
	}

	public void UpJieRet(System.Collections.Generic.List<Save2DBStr> list)
	{
		// Equipped items are cleared because rank-up consumes them, and the new rank asks for a
		// new set.
		heroinfo.equips.Clear();
		
		heroinfo.jie ++;
		GameCenter.instance_.heroMgr_.RefreshHeroList(heroinfo);
		
		CreateUpTipsPanel(HeroUpPanel.UP_JIE,list);
		setHeroDetail(heroinfo);
		
		HeroPanel.instance_.RefreshHeroList(null,HeroPanel.instance_.curShowHero,null);	
		string audioPath = GamePath.S_PATH_AUDIO + "Common/Evolution";
		AudioManager.Instance_.AddAudio(audioPath, false, 1, null, 0);


		// Counts how many heroes now share this hero's new rank, and finishes each growth task
		// whose condition[0] equals that count and whose condition[1] equals the rank. For
		// example, if two heroes are now at rank 3, a task with condition {2, 3} finishes.
		List<CGrowTask> taskList = DataManager.GetGrowTaskList(GrowTaskType.HeroJinjie);
		HeroManager mgr = UtilManager.GetHeroManager();

		int count = 0;
		foreach(HeroInfo item in mgr.heroList)
		{
			if(item.jie == heroinfo.jie)
				count++;
									 
		}

		foreach(CGrowTask item in taskList)
		{
			if(count == item.condition[0] && heroinfo.jie == item.condition[1])
				GrowTaskMgr.GetInstance().FinishTask(item.id);
		}

		// With equips cleared the six-item condition no longer holds, so the looping hint on the
		// rank-up button is removed.
		UpJieTipStop();

		HeroDetail_Skill.instance_.setSkillDetail(heroinfo);
	}
	/// <summary>
	/// Creates and loops a frame animation named "upjie" on the rank-up button when all six items
	/// are equipped; UpJieTipStop destroys it by that same name.
	/// </summary>
	public void UpJieTipPlay()
	{
		if(heroinfo.equips.Count == 6)
		{
			string path = "other/Jinjie";
			AnimationFrameManager.CreateAnimationSprite("upjie",path,btn_upJie.transform,2f,-1f,1f,15, 0);
			AnimationFrameManager.Play("upjie",AnimationFrameManager.ANITYPE_LOOP,30, null);
		}
	}
	public void UpJieTipStop()
	{
		AnimationFrameManager.DestroyAnimation("upjie");
	}

	/// <summary>
	/// Spawns the result popup under this panel. type selects star or rank display, and list is
	/// passed on to setFumoReturn; UpStarRet passes null.
	/// </summary>
	public void CreateUpTipsPanel(int type, System.Collections.Generic.List<Save2DBStr> list)
	{
		string path = GamePath.S_PATH_UI + PREFAB_UPTIPS;
		GameObject tmp = ResourceManager.GetPrefabInstance(path, this.transform,0,0," ");
		HeroUpPanel panel = tmp.GetComponent<HeroUpPanel>();
		panel.setUpPanel(heroinfo, type);
		panel.setFumoReturn(list);
	}
	
	/// <summary>
	/// Full refresh for the player's own hero. A null hero hides the panel. The Other and Skill
	/// sub-panels are created once, checked through Instance_Other only, and each call rebuilds the
	/// Spine portrait.
	/// </summary>
	public void setHeroDetail(HeroInfo hero)
	{
		if(hero == null)
		{
			this.gameObject.SetActive(false);
			return ;
		}
		
		this.gameObject.SetActive(true);
		detail_union.SetActive(false);
		heroinfo = hero;
		// The skill-point guide is only triggered while its guide state is still HELP_NULL, and
		// only when player and hero are both level 2 or higher and a MapPanel exists.
		byte guideState = UtilManager.GetPlayerManager().GetGuideState((uint)FirstHelpManager.OPENSKILLPOINT);
		if(guideState == FirstHelpManager.HELP_NULL)
		{
			PlayerInfo playerInfo = UtilManager.GetPlayerInfo();
			if(playerInfo.level >= 2 && heroinfo.level >= 2 && MapPanel.instance_ != null)
				FirstHelpManager.setFirstHelp(FirstHelpManager.OPENSKILLPOINT1,MapPanel.instance_.transform,null);
		}
		if(Instance_Other == null)
		{
			string detailShowPath = GamePath.S_PATH_UI + PREFAB_OTHER;
		

			Instance_Other = ResourceManager.GetPrefabInstance(detailShowPath,transform.parent,100,0," ");
			Instance_Other.SetActive(true);
			
			detailShowPath = GamePath.S_PATH_UI + PREFAB_SKILL;
			
			Instance_Skill = ResourceManager.GetPrefabInstance(detailShowPath,transform.parent,100,0," ");
			Instance_Skill.SetActive(true);
		}
		CHeroInfo info = DataManager.GetHeroInfo(hero.heroId);
		card.setHeroCard(info,hero.jie,hero.star);

		if(head_tmp == null)
		{

			string path = "SpineAnimation/" + hero.heroId.ToString() +"/" + hero.heroId.ToString() + "_m";
			
			mtr = Resources.Load<Material>(path);
			
			head_tmp = SpineMgr.AddSpine(hero_shead.transform,hero.heroId,false);
			SpineMgr.ChangeSpineAnimation(head_tmp,SpineStr.idle,true,0); 
				
		}else
		{
			Destroy(head_tmp);
			
			string path = "SpineAnimation/" + hero.heroId.ToString() +"/" + hero.heroId.ToString() + "_m";


			mtr = Resources.Load<Material>(path);

			head_tmp = SpineMgr.AddSpine(hero_shead.transform,hero.heroId,false);
			
			SpineMgr.ChangeSpineAnimation(head_tmp,SpineStr.idle,true,0); 
		}

		hero_jie.spriteName = UtilManager.color_NameColor + hero.jie;
		ChengzhangType czType = (ChengzhangType)(info.czType);

		if(czType == ChengzhangType.Liliang)
			hero_type.spriteName = "card_att_str_big";
		else if(czType == ChengzhangType.Zhili)
			hero_type.spriteName = "card_att_int_big";
		else if(czType == ChengzhangType.Minjie)
			hero_type.spriteName = "card_att_agi_big";

		hero_name.text = UtilManager.showHeroName(info.name,hero.jie);
		
		hero_lv.text = hero.level.ToString();
		hero_exp.text = hero.exp.ToString();
		Save2DBStr exp = DataManager.GetHeroExp(hero.level);
		hero_maxexp.text = exp.second.ToString();
		
		// Owned shard count goes into the label first; the branch below may blank it, and
		// isCanUpStar and UpStarRet parse it later.
		hero_combineCount.text = GameCenter.instance_.playerMgr_.GetSuipianHeroCount((uint)hero.heroId).ToString();
		
		CHeroStar starCost = DataManager.GetStarCost(hero.star);
		// A cost entry with count 0 marks the top star: labels are emptied and the bar is shown
		// full. Otherwise the bar is owned divided by needed, so 15 of 30 gives 0.5.
		if(starCost.count == 0)
		{
			hero_combineCount.text = string.Empty;
			hero_combineMid.text = "已进化至顶级";
			hero_combineMaxCount.text = string.Empty;
			hero_combineBar.value = 1;

		}else
		{
			hero_combineMid.text = "/";
			hero_combineMaxCount.text = starCost.count.ToString();
			
			hero_combineBar.value = (float)(int.Parse(hero_combineCount.text)) / (int)starCost.count;
		}
		
		// All enchant-level markers are hidden first; only slots that turn out to be equipped show
		// theirs again below.
		for(int i = 0 ; i < info.jie[hero.jie].Count; i++)
		{
			hero_equip_fumoLVList[i].SetActive(false);

		}
		for(int i = 0 ; i < info.jie[hero.jie].Count; i++)
		{
			// Each slot starts from a neutral state, grey icon only. HeroDetail_Equip.isLevelOK is
			// read right after GetHeroEquipStatus for this slot to choose the plus sprite and
			// label colour.
			int state = HeroDetail_Equip.GetHeroEquipStatus(hero,i);
			UILabel label = hero_equip[i].gameObject.GetComponentInChildren<UILabel>();
			CEquipInfo equipInfo = DataManager.GetEquipInfo((uint)info.jie[hero.jie][i]);

			hero_equip[i].mainTexture = null;

			equip_grey[i].mainTexture = ResourceManager.GetItemTexture(equipInfo.iconId.ToString());

			hero_equip_okplus[i].gameObject.SetActive(false);
			hero_equip_noplus[i].gameObject.SetActive(false);
			hero_equip_color[i].gameObject.SetActive(false);

			if(HeroDetail_Equip.isLevelOK)
			{
				hero_equip_okplus[i].gameObject.SetActive(true);
				label.color = Color.green;
			}else
			{
				hero_equip_noplus[i].gameObject.SetActive(true);
				label.color = Color.gray;
			}
			if(state == HeroDetail_Equip.EQUIP_HAVE)
			{

				if(HeroDetail_Equip.isLevelOK)
					label.text = "可装备";
				else
				{
					label.text = "未装备";
					label.color = Color.yellow;
				}
				
			}else if(state == HeroDetail_Equip.EQUIP_HAVEHECHENG)
			{
				label.text = "可合成";
				label.color = Color.yellow;
			}
			else if(state == HeroDetail_Equip.EQUIP_EQUIP)
			{
				label.text = string.Empty;
				hero_equip_color[i].gameObject.SetActive(true);
				hero_equip[i].mainTexture = ResourceManager.GetItemTexture(equipInfo.iconId.ToString());
				hero_equip_color[i].spriteName = UtilManager.color_EquipName + equipInfo.pingzhi;



				hero_equip_fumoLVList[i].SetActive(true);

				Transform child = hero_equip_fumoLVList[i].transform;
				// The first levelnum child markers are shown and the rest hidden. With level 2 and
				// five children, children 0 and 1 are on.
				int levelnum = (int)HeroDetail_Equip.GetHeroEquip(hero,i).second;

				int cnt = 0;
				foreach(Transform t in child)
				{	
					if(levelnum > cnt)
						t.gameObject.SetActive(true);
					else
						t.gameObject.SetActive(false);
					
					cnt ++;

				}





			}
			else if(state == HeroDetail_Equip.EQUIP_NO || state == HeroDetail_Equip.EQUIP_NOSOURCE)
			{
				label.text = "无装备";
				label.color = Color.yellow;
				hero_equip_okplus[i].gameObject.SetActive(false);
				hero_equip_noplus[i].gameObject.SetActive(false);
			}
		}
		
		// Star sprites with index below hero.star are shown, so 3 stars lights indices 0 to 2.
		for(int i = hero_star.Length - 1 ; i >= 0; i--)
		{
			if(i < hero.star)
				hero_star[i].gameObject.SetActive(true);
			else
				hero_star[i].gameObject.SetActive(false);
		}
		
		
		HeroDetail_Skill skill = Instance_Skill.GetComponent<HeroDetail_Skill>();
		skill.setSkillDetail(hero);
		
		HeroDetail_Ohter other = Instance_Other.GetComponent<HeroDetail_Ohter>();
		other.setHeroStatus(hero);

		// Power comes from the Other sub-panel after setHeroStatus has run for this hero, so this
		// must follow that call.
		hero_power.text = other.getHeroPanelPower(HeroDetail_Ohter.EquipStatus).ToString();
		
		// The first-time guides for star-up and rank-up fire only when the matching check passes.
		if(this.isCanUpStar())
			FirstHelpManager.setFirstHelp(FirstHelpManager.FIRSTJINHUA,this.transform,null);


		if(this.isCanUpJie())
			FirstHelpManager.setFirstHelp(FirstHelpManager.FIRSTJINJIE,this.transform,null);

		StartCoroutine(ChangeReanderQueue());
	}

	/// <summary>
	/// Waits 0.1 s, then puts the portrait material 20 above the panel's starting render queue so
	/// it draws after the panel's widgets.
	/// </summary>
	IEnumerator ChangeReanderQueue()
	{
		yield return new WaitForSeconds(0.1f);

		mtr.renderQueue = this.transform.GetComponent<UIPanel>().startingRenderQueue + 20;
	}

	public void refreshHeroPower()
	{
		HeroDetail_Ohter other = Instance_Other.GetComponent<HeroDetail_Ohter>();
		hero_power.text = other.getHeroPanelPower(HeroDetail_Ohter.EquipStatus).ToString();
	}
	public void CloseAnimation()
	{
		TweenPosition tp = this.gameObject.GetComponent<TweenPosition>();
		tp.enabled = false;
		
		tp = hero_bhead.GetComponent<TweenPosition>();
		tp.enabled = false;
	}
	
	/// <summary>
	/// Read-only view of another player's hero with their name, level and head. The upgrade buttons
	/// are hidden and the equip slot clicks are removed. Unlike setHeroDetail, an existing portrait
	/// is kept, and a new one gets a fixed local position.
	/// </summary>
	public void setHeroDetail_Union(HeroInfo hero, int playerLV, string playerName,string playerHead)
	{
		if(hero == null)
		{
			this.gameObject.SetActive(false);
			return ;
		}
		btn_upJie.gameObject.SetActive(false);
		btn_upStar.gameObject.SetActive(false);
		
		this.gameObject.SetActive(true);
		union_name.text = playerName;
		union_lv.text = playerLV.ToString();
		union_icon.mainTexture = ResourceManager.GetHeroHeadTexture(playerHead,false);
		
		heroinfo = hero;
		
		if(Instance_Other == null)
		{
			string detailShowPath = GamePath.S_PATH_UI + PREFAB_OTHER;		
			
			Instance_Other = ResourceManager.GetPrefabInstance(detailShowPath,transform.parent,100,0," ");
			Instance_Other.SetActive(true);
			
			detailShowPath = GamePath.S_PATH_UI + PREFAB_SKILL;
			
			Instance_Skill = ResourceManager.GetPrefabInstance(detailShowPath,transform.parent,100,0," ");
			Instance_Skill.SetActive(true);
		}
		CHeroInfo info = DataManager.GetHeroInfo(hero.heroId);
		card.setHeroCard(info,hero.jie,hero.star);
		
		if(head_tmp == null)
		{
			head_tmp = SpineMgr.AddSpine(hero_shead.transform,hero.heroId,false);
			head_tmp.transform.localPosition = new Vector3(65,45,400);
		}
		
		hero_jie.spriteName = UtilManager.color_HeadName + hero.jie;
		ChengzhangType czType = (ChengzhangType)(info.czType);
		
		if(czType == ChengzhangType.Liliang)
			hero_type.spriteName = "card_att_str_big";
		else if(czType == ChengzhangType.Zhili)
			hero_type.spriteName = "card_att_int_big";
		else if(czType == ChengzhangType.Minjie)
			hero_type.spriteName = "card_att_agi_big";
		
		hero_name.text = UtilManager.showHeroName(info.name,hero.jie);
		
		hero_lv.text = hero.level.ToString();
		hero_exp.text = hero.exp.ToString();
		Save2DBStr exp = DataManager.GetHeroExp(hero.level);
		hero_maxexp.text = exp.second.ToString();
		
		// Shard progress does not apply to another player's hero, so the fields show the top-star
		// text and the bar is hidden.
		hero_combineCount.text = string.Empty;
		hero_combineMid.text = "已进化至顶级";
		hero_combineMaxCount.text = string.Empty;
		hero_combineBar.gameObject.SetActive(false);		
		
		for(int i = 0 ; i < info.jie[hero.jie].Count; i++)
		{
			hero_equip_fumoLVList[i].SetActive(false);
			
			// Removes the click listener that Start added to this slot, so slots cannot open the
			// equip view in this mode.
			CtrlEventManager.RemoveCallBack(UtilManager.GetFullName(hero_equip[i].transform), CtrlEventId.ON_CLICK);
		}
		for(int i = 0 ; i < info.jie[hero.jie].Count; i++)
		{
			int state = HeroDetail_Equip.GetHeroEquipStatus(hero,i);
			UILabel label = hero_equip[i].gameObject.GetComponentInChildren<UILabel>();
			
			hero_equip[i].mainTexture = null;
			
			label.text = string.Empty;
			
			hero_equip_okplus[i].gameObject.SetActive(false);
			hero_equip_noplus[i].gameObject.SetActive(false);
			hero_equip_color[i].gameObject.SetActive(false);
			
			if(state == HeroDetail_Equip.EQUIP_EQUIP)
			{
				label.text = string.Empty;
				hero_equip_color[i].gameObject.SetActive(true);
				CEquipInfo equipInfo = DataManager.GetEquipInfo((uint)info.jie[hero.jie][i]);
				hero_equip[i].mainTexture = ResourceManager.GetItemTexture(equipInfo.iconId.ToString());
				hero_equip_color[i].spriteName = UtilManager.color_EquipName + equipInfo.pingzhi;

				hero_equip_fumoLVList[i].SetActive(true);
				
				Transform child = hero_equip_fumoLVList[i].transform;
				int levelnum = (int)HeroDetail_Equip.GetHeroEquip(hero,i).second;
				
				int cnt = 0;
				foreach(Transform t in child)
				{	
					if(levelnum > cnt)
						t.gameObject.SetActive(true);
					else
						t.gameObject.SetActive(false);
					
					cnt ++;
					
				}
				
			}
		}
		
		for(int i = hero_star.Length - 1 ; i >= 0; i--)
		{
			if(i < hero.star)
				hero_star[i].gameObject.SetActive(true);
			else
				hero_star[i].gameObject.SetActive(false);
		}
		
		
		HeroDetail_Skill skill = Instance_Skill.GetComponent<HeroDetail_Skill>();
		skill.setSkillDetail_Union(hero);
		
		HeroDetail_Ohter other = Instance_Other.GetComponent<HeroDetail_Ohter>();
		other.setHeroStatus(hero);
		
		hero_power.text = other.getHeroPanelPower(HeroDetail_Ohter.EquipStatus).ToString();
	}

	/// <summary>
	/// Destroys the Other and Skill sub-panels and then this panel itself.
	/// </summary>
	void Clear()
	{
		if(this.gameObject != null)
			this.gameObject.SetActive(false);
		
		if(Instance_Other != null)
			Destroy(Instance_Other);
		if(Instance_Skill != null)
			Destroy(Instance_Skill);
		Destroy(this.gameObject);
	}
	void Quit(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		// InitSpineShader runs before the panel and its portrait are destroyed.
		UtilManager.InitSpineShader();
		Clear();
	}
	
	/// <summary>
	/// Toggles the chosen sub-panel, or the portrait for PLAY_PIC, and sends the other two back.
	/// The whole panel then slides forward if any of the three ends up forward, and the left
	/// button's tween range moves with it.
	/// </summary>
	void playOpenAnimation(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		TweenPosition tp = this.gameObject.GetComponent<TweenPosition>();
		TweenPosition tp_head = hero_bhead.GetComponent<TweenPosition>();
		TweenPosition tp1 = Instance_Other.GetComponent<TweenPosition>();
		TweenPosition tp2 = Instance_Skill.GetComponent<TweenPosition>();
		
		if(PLAY_OTHER == flag)
		{
			tp1.Toggle();
			tp_head.PlayReverse();
			tp2.PlayReverse();
		}
		else if(PLAY_PIC == flag)
		{
			if(tp_head.direction == AnimationOrTween.Direction.Forward)
			{
				tp_head.PlayReverse();
			}
			else
			{
				tp_head.PlayForward();
			}
			
			tp1.PlayReverse();
			tp2.PlayReverse();
		}
		else if(PLAY_SKILL == flag)
		{
			tp2.Toggle();
			tp1.PlayReverse();
			tp_head.PlayReverse();
		}
		
		if(tp1.direction == AnimationOrTween.Direction.Forward ||
		   tp2.direction == AnimationOrTween.Direction.Forward ||
		   tp_head.direction == AnimationOrTween.Direction.Forward
		)
		
		{
			tp.PlayForward();
			btn_left.from = new Vector3(-600,0,0);
			btn_left.to =new Vector3(-610,0,0);
		}else
		{
			tp.PlayReverse();
			btn_left.from = new Vector3(-260,0,0);
			btn_left.to =new Vector3(-270,0,0);
		}
	}
	
	void HeroClick(CtrlEventAcceptor acceptor, int flag, object obj)
	{
		StartCoroutine(play_heroclick_ani());
	}
	
	/// <summary>
	/// Random.Range with int bounds excludes the upper bound, so only cases 1 to 3 occur. Case 1
	/// loops the go animation with no return to idle; cases 2 and 3 play once and then go back to
	/// idle after their duration.
	/// </summary>
	IEnumerator play_heroclick_ani()
	{
		int random = UnityEngine.Random.Range(1,4);
		
		switch(random)
		{
		case 1:
			SpineMgr.ChangeSpineAnimation(head_tmp,SpineStr.go,true,0);
			
			break;
		case 2:
			SpineMgr.ChangeSpineAnimation(head_tmp,SpineStr.hit,false,0.5f);
			yield return new WaitForSeconds(0.5f);
			SpineMgr.ChangeSpineAnimation(head_tmp,SpineStr.idle,true,0);
			
			break;
		case 3:
			SpineMgr.ChangeSpineAnimation(head_tmp,SpineStr.win,false,1.2f);
			yield return new WaitForSeconds(1.2f);
			SpineMgr.ChangeSpineAnimation(head_tmp,SpineStr.idle,true,0);
			
			break;
		default:
			break;
		}
		
		yield return new WaitForSeconds(0);
	}
	

	public void ShowHeroAni()
	{
	
		hero_shead.SetActive(true);
	}
	public void HideHeroAni()
	{
	
		hero_shead.SetActive(false);
	}
	public void PlayEquipHeroAni()
	{
		StartCoroutine(EquipHeroAni());
	}
	/// <summary>
	/// Plays the win animation once, then restores idle after the same 1.2 s used for its length.
	/// </summary>
	IEnumerator EquipHeroAni()
	{
	
		SpineMgr.ChangeSpineAnimation(head_tmp,SpineStr.win,false,1.2f);
		yield return new WaitForSeconds(1.2f);
		SpineMgr.ChangeSpineAnimation(head_tmp,SpineStr.idle,true,0);
	}
	/// <summary>
	/// position must be a valid index into hero_equip. The animation uses the fixed name
	/// "addequipe" and the no-loop-and-destroy mode, so each run removes itself when it ends.
	/// </summary>
	public void PlayAddEquipAni(int position)
	{

		string AnimationName = "other/AddEquip";


		AnimationFrameManager.CreateAnimationSprite("addequipe", AnimationName, hero_equip[position].transform, 0.0f, 0.0f, 1f, 15, 0);
		AnimationFrameManager.Play("addequipe", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 30,null);
	}

}
