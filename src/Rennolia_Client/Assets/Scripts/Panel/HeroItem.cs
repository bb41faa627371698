/*
 * Fills one hero card in three modes: an experience card, a card for a hero the player lacks, and
 * a card for an owned hero. setHeroExpItem, setHeroNullItem and setHeroItem each set curType and
 * register a listener, and showHeroDetail reads curType to decide what a click does. For a lacking
 * hero whose fragment bar is full, showHeroDetail checks gold and asks for confirmation, and
 * HechengHeroSen then sends the summon request. HechengHeroRet applies the result locally using
 * suipianTarget and HechengNeedCount, both set earlier by setHeroNullItem. On the experience card,
 * EXPUpRound and EXPUpPercent hand the level-ups worked out in setHeroExpItem to the repeating
 * EXPUpAnimation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using LitJson;

public class HeroItem : MonoBehaviour {
	//通用
	public UISprite hero_tips;
	public UITexture hero_head;
	public UITexture hero_head_null;
	public UISprite hero_color;
	public UISprite hero_type;
	public UILabel hero_name;
	public UILabel hero_lv;
	public UISprite[] hero_star;
	//英雄碎片
	public UISlider hero_combineBar;
	public UILabel hero_combineMid;
	public UILabel hero_combineCount;
	public UILabel hero_combineMaxCount;
	//英雄
	public UITexture[] hero_equipList;
	public UISprite[] hero_equipPlus;
	//EXP
	public UISlider hero_expBar;
	public UILabel lab_useEXPCount;
	public UISprite LevelUpTips;

	public HeroInfo heroinfo;
	public CHeroInfo cheroinfo;
	public bool updateHeroInfo = false;
	
	public CSuipianInfo suipianTarget = null;

	public bool isHecheng = false;
	/// <summary>
	/// Fragment count removed after a summon: the full requirement when the bar is full, otherwise
	/// 0.
	/// </summary>
	int HechengNeedCount = 0;

	//EXPItem相关
	int UseEXPCount = 0;
	/// <summary>
	/// Final bar fill after all level-ups, as a fraction of the experience needed for the last
	/// level reached.
	/// </summary>
	public float EXPUpPercent = 0.0f;
	/// <summary>
	/// Number of times the bar still has to fill and wrap, one per level gained.
	/// </summary>
	public int EXPUpRound = 0;

	const int HERO_GET = 1;
	const int HERO_NULL = 2;
	const int HERO_EXP = 3;

	int curType = HERO_GET;

	string PREFAB_GETHEROPANEL = "GetHeroPanel";
	string PREFAB_HERODETAIL = "HeroDetail";
	string PREFAB_HEROFROM = "HeroDetail_Null";
	// Use this for initialization
	void Start ()
	{

	}

	//经验Item
    public void setHeroExpItem(HeroInfo hero)
    {
        heroinfo = hero;

        hero_head.mainTexture = ResourceManager.GetHeroHeadTexture(hero.heroId.ToString(), false);
        CHeroInfo heroData = DataManager.GetHeroInfo(hero.heroId);
        ChengzhangType type = (ChengzhangType)heroData.czType;
        if (type == ChengzhangType.Liliang) hero_type.spriteName = "card_att_str_big";
        else if (type == ChengzhangType.Zhili) hero_type.spriteName = "card_att_int_big";
        else if (type == ChengzhangType.Minjie) hero_type.spriteName = "card_att_agi_big";

        hero_name.text = UtilManager.showHeroName(heroData.name, hero.jie);
        //经验处理
        if (hero_expBar != null)
        {
            PlayerInfo player = UtilManager.GetPlayerInfo();

            Save2DBStr hero_next_exp = DataManager.GetHeroExp(hero.level);
            UtilManager.Log("当前经验：" + hero.exp + "需要经验：" + hero_next_exp.second);
            float percentage = (float)hero.exp / hero_next_exp.second;
            // Spends whole levels while the ratio is at least 1.005, so a ratio between 1.0 and
            // 1.005 stays at the same level with a full bar. Example: 250 exp against 100 gives
            // 2.5, so the level rises, 100 is subtracted, and 150 is divided by the next level's
            // requirement; if that is 200, the result is 0.75 with EXPUpRound 1.
            while (percentage >= 1.005f)
            {
                // A level-up happens while the hero is below the player's level or below 15;
                // otherwise the ratio stays above 1.
                if (heroinfo.level < player.level || heroinfo.level < 15)
                {
                    heroinfo.level++;
                    percentage -= 1.0f;
                    EXPUpRound++;
                    hero.exp -= (uint)hero_next_exp.second;
                    hero_next_exp = DataManager.GetHeroExp(hero.level);
                    UtilManager.Log("当前经验：" + hero.exp + "需要经验：" + hero_next_exp.second);
                    percentage = (float)hero.exp / hero_next_exp.second;
                }
                else
                    break;
            }
            EXPUpPercent = percentage;
            // Runs EXPUpAnimation every 0.05 s until StopExpUpAnimation cancels it.
            InvokeRepeating("EXPUpAnimation", 0f, 0.05f);

			string path = GamePath.S_PATH_AUDIO + "Common/EatExp";
			AudioManager.Instance_.AddAudio(path,false,1.0f,null,0.0f);
        }

        hero_lv.text = hero.level.ToString();
        // Shows the first `star` sprites and hides the rest; with star 3 and five sprites, indices
        // 0 to 2 are shown.
        for (int i = hero_star.Length - 1; i >= 0; i--)
        {
            if (i < hero.star)
                hero_star[i].gameObject.SetActive(true);
            else
                hero_star[i].gameObject.SetActive(false);
        }
        hero_color.spriteName = UtilManager.color_HeadName + hero.jie;
        if (updateHeroInfo)
        {
            UtilManager.GetHeroManager().RefreshHeroList(heroinfo);
            updateHeroInfo = false;
        }

        curType = HERO_EXP;
        // Experience cards register a press listener, whereas the other modes register a click
        // listener, and showHeroDetail does nothing for HERO_EXP.
        CtrlEventManager.AddPressListen(UtilManager.GetFullName(this.transform), showHeroDetail, 0);
    }

    void EXPUpAnimation()
    {
        // Each tick adds 0.03, so filling from 0 to 1 takes about 34 ticks (about 1.7 s); each
        // wrap to 0 uses up one round and plays the level-up effect.
        if (EXPUpRound > 0)
        {
            if (hero_expBar.value < 1.0f)
                hero_expBar.value += 0.03f;
            else
            {
                hero_expBar.value = 0.0f;
                EXPUpRound--;
                //升级动画
                string path = "other/LevelUp_a";
                AnimationFrameManager.CreateAnimationSprite("levelup", path, this.transform, -90f, 0f, 1.0f, 16, 0);
                AnimationFrameManager.Play("levelup", AnimationFrameManager.ANITYPE_NOLOOPANDDESTROY, 30, null);
                // When the tip is already visible, both tweens restart from their beginning, so
                // every further level-up replays them.
                if (LevelUpTips.gameObject.activeSelf)
                {
                    TweenPosition moveT = LevelUpTips.GetComponent<TweenPosition>();
                    TweenScale scaleT = LevelUpTips.GetComponent<TweenScale>();
                    moveT.ResetToBeginning();
                    scaleT.ResetToBeginning();
                    moveT.PlayForward();
                    scaleT.PlayForward();
                }
                else
                    LevelUpTips.gameObject.SetActive(true);
            }
        }
        else if (hero_expBar.value < EXPUpPercent)
        {
            hero_expBar.value += 0.03f;
        }
        else
        {
            StopExpUpAnimation();
        }
    }

    public void StopExpUpAnimation()
    {
        hero_expBar.value = EXPUpPercent;
        // CancelInvoke stops all Invoke calls on this behaviour, so it must come before
        // CancelExpCountShow; in the other order it would also cancel the ClearExpCount just
        // scheduled.
        CancelInvoke();
        CancelExpCountShow();
        LevelUpTips.gameObject.SetActive(false);
    }

    //缺少的英雄
    public void setHeroNullItem(CHeroInfo hero) {
		// cheroinfo is stored before the null check, so a null hero also clears the previous
		// value.
		cheroinfo = hero;
		if(hero == null)
		{
			gameObject.SetActive(false);
			return;
		}
		hero_combineBar.gameObject.SetActive(true);
		hero_head_null.gameObject.SetActive(true);
		hero_head.gameObject.SetActive(false);
		hero_tips.gameObject.SetActive(false);
		gameObject.SetActive(true);
		for (int i = 0; i< hero_equipList.Length; i++)
			hero_equipList[i].gameObject.SetActive(false);

        hero_head_null.mainTexture = ResourceManager.GetHeroHeadTexture(hero.id.ToString(), false);

		ChengzhangType type = (ChengzhangType)hero.czType;
		if (type == ChengzhangType.Liliang) hero_type.spriteName = "card_att_str_big";
		else if (type == ChengzhangType.Zhili) hero_type.spriteName = "card_att_int_big";
		else if (type == ChengzhangType.Minjie) hero_type.spriteName = "card_att_agi_big";
		
		hero_name.text = hero.name;
		
		CSuipianInfo suiinfo = DataManager.GetSuipianInfoByChangeID(hero.id);
		int suipiancount = (int)suiinfo.count;
		int curcount = GameCenter.instance_.playerMgr_.GetSuipianHeroCount(hero.id);

		suipianTarget = suiinfo;
		
		// Fraction of fragments owned, for example 30 of 60 gives 0.5; a value of 1 or more makes
		// the card summonable.
		hero_combineBar.value = (float)curcount / (float)suipiancount;
		if (hero_combineBar.value >= 1.0f)
		{
			hero_combineMid.text = "点击召唤";
			hero_combineCount.text = string.Empty;
			hero_combineMaxCount.text = string.Empty;
			// Keeps the full requirement so HechengHeroRet removes exactly that many fragments.
			HechengNeedCount = suipiancount;
		}
		else
		{
			hero_combineMid.text = "/";
			hero_combineCount.text = curcount.ToString();
			hero_combineMaxCount.text = suipiancount.ToString();
			HechengNeedCount = 0;
		}

		curType = HERO_NULL;
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(this.transform), showHeroDetail, 0);
	}
	//有的英雄
	public void setHeroItem(CHeroInfo hero)
	{
		if(hero == null)
		{
			gameObject.SetActive(false);
			return;
		}
		heroinfo = GameCenter.instance_.heroMgr_.GetHeroInfo(hero.id);
		// A hero listed in the data but not owned by the player is shown as a lacking hero
		// instead.
		if (heroinfo == null)
		{
			setHeroNullItem(hero);
			return;
		}
		hero_combineBar.gameObject.SetActive(false);
		hero_head_null.gameObject.SetActive(false);
		hero_head.gameObject.SetActive(true);
		gameObject.SetActive(true);
		for (int i = 0; i< hero_equipList.Length; i++)
			hero_equipList[i].gameObject.SetActive(true);
		hero_head.mainTexture = ResourceManager.GetHeroHeadTexture(heroinfo.heroId.ToString(), false);

		CHeroInfo heroData = DataManager.GetHeroInfo(heroinfo.heroId);
		ChengzhangType type = (ChengzhangType)heroData.czType;
		if (type == ChengzhangType.Liliang) hero_type.spriteName = "card_att_str_big";
		else if (type == ChengzhangType.Zhili) hero_type.spriteName = "card_att_int_big";
		else if (type == ChengzhangType.Minjie) hero_type.spriteName = "card_att_agi_big";
		
		hero_name.text = UtilManager.showHeroName(heroData.name, heroinfo.jie);
		hero_color.spriteName = UtilManager.color_HeadName + heroinfo.jie;
		hero_lv.text = heroinfo.level.ToString();
		bool tips = false;
		for (int i = 0; i < hero_equipList.Length; i++) {
            hero_equipList[i].mainTexture = null;
            hero_equipPlus[i].spriteName = string.Empty;

            // Every slot is reset first, then filled by its status: collectable equipment gets a
            // plus sprite and real equipment gets its icon.
            int equipstatus = HeroDetail_Equip.GetHeroEquipStatus(this.heroinfo, i);
            //显示加号的有还没招唤的和已经招唤了的,其余隐藏
            if (equipstatus == HeroDetail_Equip.EQUIP_HAVE || equipstatus == HeroDetail_Equip.EQUIP_HAVEHECHENG)
            {
                // Read right after GetHeroEquipStatus for this slot; only the "19" case turns on
                // the card's tip marker.
                if (HeroDetail_Equip.isLevelOK)
                {
                    hero_equipPlus[i].spriteName = "19";
                    tips = true;
                }
                else
                    hero_equipPlus[i].spriteName = "18";
            }
            else if (equipstatus == HeroDetail_Equip.EQUIP_EQUIP)
            {
				// The equipment id comes from the hero's table for its current tier, at slot i.
				int equipID = (int)heroData.jie[this.heroinfo.jie][i];
    			CEquipInfo equipinfo = DataManager.GetEquipInfo((uint)equipID);
                hero_equipList[i].mainTexture = ResourceManager.GetItemTexture(equipinfo.iconId.ToString());
             }
        }
        if (tips)
            hero_tips.gameObject.SetActive(true);
        else
            hero_tips.gameObject.SetActive(false);
		for (int t = hero_star.Length - 1; t >= 0; t--){
            if (t < heroinfo.star)
                hero_star[t].gameObject.SetActive(true);
            else
                hero_star[t].gameObject.SetActive(false);
        }

		curType = HERO_GET;
		CtrlEventManager.AddClickListen(UtilManager.GetFullName(this.transform), showHeroDetail, 0);
	}

	/// <summary>
	/// The parent's parent receives the opened detail panels. In HERO_NULL mode, a full fragment
	/// bar leads to the gold check and summon confirmation; otherwise the panel showing where the
	/// hero is obtained opens.
	/// </summary>
	public void showHeroDetail(CtrlEventAcceptor acceptor, int flag, System.Object obj)
	{
		if (curType == HERO_GET) {
			string path = GamePath.S_PATH_UI + PREFAB_HERODETAIL;
			GameObject cardgo=ResourceManager.GetPrefabInstance(path, transform.parent.parent, 0.0f, 0.0f, " " );
			HeroDetailPanel cardcom = cardgo.GetComponent<HeroDetailPanel>();
			cardgo.SetActive (true);
			cardcom.setHeroDetail(heroinfo);
		} else if (curType == HERO_NULL) {
			if (hero_combineBar.value >= 1.0f) {
				//召唤
				PlayerInfo playerinfo = UtilManager.GetPlayerInfo();

				int spGold = UtilManager.GetHechengSPGold(suipianTarget);

				if(playerinfo.gold < spGold) {
					UtilManager.IsNullTips(null, "需要的金币不足，无法召唤英雄");
				} else {
					String desc = string.Format( "是否消耗{0:d}金币召唤英雄？" ,spGold);
					// The confirm callback HechengHeroSen sends the request; nothing local changes
					// until HechengHeroRet runs.
					UtilManager.SetTips_Control(string.Empty, desc, 2, HechengHeroSen);
				}
			
			} else {
				string path = GamePath.S_PATH_UI + PREFAB_HEROFROM;
				GameObject null_go = ResourceManager.GetPrefabInstance(path, transform.parent.parent, 0.0f, 0.0f, " ");
				HeroDetail_Null null_com = null_go.GetComponent<HeroDetail_Null>();
				null_go.SetActive(true);
				null_com.setHeroDetail_Null(cheroinfo);
			}

		} else if (curType==HERO_EXP) { 
			
		}

	}

	public void ExpCountShow()
	{
		UseEXPCount++;
		// Shows the running use count, for example "X3" after three calls; ClearExpCount blanks
		// it.
		lab_useEXPCount.text = "X" + UseEXPCount.ToString();
	}

	void CancelExpCountShow()
	{
		Invoke("ClearExpCount", 0.8f);
	}

	void ClearExpCount()
	{
		lab_useEXPCount.text = string.Empty;
		CancelInvoke();
	}

	/// <summary>
	/// isHecheng stays true from the request until HechengHeroRet finishes.
	/// </summary>
	public void HechengHeroSen(CtrlEventAcceptor acceptor, int flag, System.Object obj)
	{
		isHecheng = true;

		BinaryStream bs=new BinaryStream((ushort)MSGTYPE_C2LOGIC.HECHENG_SUIPIAN);
		bs.WriteUint( suipianTarget.id );
		GameCenter.instance_.network_.StreamToServer(bs);	
	}

	/// <summary>
	/// Deducts the summon gold locally, adds the hero and removes HechengNeedCount fragments. It
	/// then opens the reward panel under the great-grandparent, hides the hero panel and completes
	/// matching grow tasks.
	/// </summary>
	public void HechengHeroRet()
	{
		UtilManager.IsNullTips(null, "召唤成功");
		HeroManager heromgr=UtilManager.GetHeroManager();
		CHeroInfo heroInfo = DataManager.GetHeroInfo(suipianTarget.changeId);
		int spGold = UtilManager.GetHechengSPGold(suipianTarget);
		UtilManager.RefreshGold( -spGold );
		HeroInfo hero = heromgr.AddSuipianHero(suipianTarget,heroInfo );
		GameCenter.instance_.playerMgr_.RemoveSuipianList(suipianTarget.id, HechengNeedCount);
		// Must be set before FinishGrowTask_GetHero, which compares against heroinfo.heroId.
		heroinfo = hero;

		string path = GamePath.S_PATH_UI + PREFAB_GETHEROPANEL;
		GameObject outgo = ResourceManager.CreatePrefabToParent( path , transform.parent.parent.parent, 0.0f, 0.0f,  " " );
		GetHeroPanel cardcom = outgo.GetComponent<GetHeroPanel>();
		cardcom.Init(heroInfo, 1);
		HeroPanel.instance_.gameObject.SetActive(false);

		FinishGrowTask_GetHero(GrowTaskType.CallHero);
		FinishGrowTask_GetHero(GrowTaskType.CallHero1);

		// Clears the summon state, so the next summon needs setHeroNullItem to set suipianTarget
		// again.
		suipianTarget = null;
		isHecheng = false;
	}
	
	/// <summary>
	/// Finishes every grow task of the given type whose first condition equals the current hero's
	/// id.
	/// </summary>
	private void FinishGrowTask_GetHero(GrowTaskType gtt) {
        List<CGrowTask> growtaslist = DataManager.GetGrowTaskList(gtt);
        foreach (CGrowTask item in growtaslist)
        {
			if(heroinfo.heroId == (uint)item.condition[0]) GrowTaskMgr.GetInstance().FinishTask(item.id);
        }
    }
}
