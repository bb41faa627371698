/*
 * Runs a timed auto-battle between player fighters and monsters, advanced one fixed step per
 * FightProcess call. Each tick checks the clock and the win state, re-sorts draw depth, then steps
 * each fighter's state machine: it idles in standby, winds up in pre-attack, and then launches a
 * normal attack (PtGongjiInfo) or a skill (RunningSkill). After that it advances those attacks and
 * skills. All damage goes through CalAttackVal and then HurtFighter, which handles energy, death,
 * rewards and hit interruption. Removals go into companion lists that are flushed outside the
 * loops. Start must set the fight type, callbacks and timer before ticking.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Fight{

	/// <summary>
	/// Supplied through Start and invoked with no arguments after a kill and after each
	/// normal-attack hit lands; a null value means nothing is called.
	/// </summary>
	public delegate void RefreshHeroCB();
    
	public delegate void RefreshhBufferCB(GameObject obj,byte bufType,int val);
    /// <summary>
    /// Player side. GetFriends and GetEnemies hand out this same list object, dead fighters
    /// included, so callers filter by state themselves.
    /// </summary>
    public List<FighterInfo> selfFighters_;
	public List<FighterInfo> monsters_;
    /// <summary>
    /// Normal attacks in wind-up or in flight; entries leave only when removePtGongjiInfos_ is
    /// flushed at the start of the projectile step in FightProcess.
    /// </summary>
    public List<PtGongjiInfo> ptGongjiInfos_;
    public List<PtGongjiInfo> removePtGongjiInfos_;
    /// <summary>
    /// Skills being updated each tick; RemoveUnitSkill and UseSkillOver queue into removeSkills_
    /// instead of removing here, and FightProcess flushes that after its update loop.
    /// </summary>
    public List<RunningSkill> runningSkills_;
    public List<RunningSkill> removeSkills_;
	/// <summary>
	/// While this list holds any fighter, FightProcess freezes other units, shows the black
	/// overlay, skips projectile updates and only updates skills whose index name ends in "1".
	/// HurtFighter drops a dead player hero from it.
	/// </summary>
	public List<FighterInfo> needStopFighters_;
	/// <summary>
	/// Builds the visual projectile flying from one point to another over the given time;
	/// AttackEnemy stores the returned object in the attack's ctrl_.
	/// </summary>
	public delegate GameObject PutongGongjiCB(Vector3 from,Vector3 to,float time,FighterInfo fi);

	/// <summary>
	/// In S_FUBEN fights, player fighters auto-cast their big skill only while this is true;
	/// monsters ignore it.
	/// </summary>
	public bool autoFlag_;
	
	RefreshHeroCB refreshHeroCB_;
	PutongGongjiCB putongGongjiCB_;

	/// <summary>
	/// Set by Start; AutoUseBigSkill and the kill-reward branch of HurtFighter compare it with
	/// FightType.S_FUBEN.
	/// </summary>
	private byte fightType_;

	/// <summary>
	/// 0 after Start, 1 when every monster is dead, 2 when every player fighter is dead, 3 once
	/// curTime_ reaches zero.
	/// </summary>
	public byte whoWin_;
	/// <summary>
	/// Remaining time. Start resets it to S_FIGHTTIME and each FightProcess call subtracts
	/// S_EXCUTEDELTA, even while the battle is paused for a big skill.
	/// </summary>
	public float curTime_;
	/// <summary>
	/// Money and treasure gained from monster kills in S_FUBEN fights; neither Start nor Clear
	/// resets them.
	/// </summary>
	public int curMoney;
	public int curTreature;
	/// <summary>
	/// Hit sound waiting for the playBeAttack callback; HurtFighter empties it when it plays the
	/// sound directly instead.
	/// </summary>
	private string beAttackPath;
	/// <summary>
	/// Callbacks stay null until Start, so AttackEnemy does nothing and no refresh fires before
	/// then.
	/// </summary>
	public Fight()
	{
		selfFighters_=new List<FighterInfo>();
		monsters_=new List<FighterInfo>();
		ptGongjiInfos_=new List<PtGongjiInfo>();
		removePtGongjiInfos_=new List<PtGongjiInfo>();
		runningSkills_=new List<RunningSkill>();
		removeSkills_=new List<RunningSkill>();
		needStopFighters_=new List<FighterInfo>();

		refreshHeroCB_=null;
		putongGongjiCB_=null;
	}

	/// <summary>
	/// Empties every list and drops both callbacks, but leaves whoWin_, curTime_, money, treasure
	/// and any black overlay as they were.
	/// </summary>
	public void Clear()
	{
		selfFighters_.Clear();
		monsters_.Clear();
		ptGongjiInfos_.Clear();
		removePtGongjiInfos_.Clear();
		runningSkills_.Clear();
		removeSkills_.Clear();
		needStopFighters_.Clear();
		refreshHeroCB_=null;
		putongGongjiCB_=null;
	}

	/// <summary>
	/// Call before the first FightProcess: it resets the winner and the clock, but not money or
	/// treasure.
	/// </summary>
	public void Start(byte fightType,RefreshHeroCB refreshCB,PutongGongjiCB putonggongjiCB)
	{
		fightType_=fightType;
        refreshHeroCB_=refreshCB;
		putongGongjiCB_=putonggongjiCB;
		whoWin_=0;
		curTime_=FightConst.S_FIGHTTIME;
	}

    /// <summary>
    /// For each aureole-type skill, adds (or with isAdd false subtracts) baseValues_[0] + level *
    /// addValueEveryLevels_[0] to property parms_[0] on every enemy when parms_[1] is 2, else on
    /// every friend. Example: base 10, per level 2, level 3 gives ±16. A remove undoes an add only
    /// if the level has not changed in between.
    /// </summary>
    private void SetAureoleBuffer(FighterInfo fi,bool isAdd)
    {
        foreach(FighterSkillInfo fsi in fi.skillInfos_)
        {
            SkillInfo si = SkillData.GetSkillInfo(fsi.name_);
            if (si != null && si.skillType_ == SkillType.S_AUREOLE)
            {
                List<FighterInfo> targets;
                if (si.parms_[1] == 2)
                {
                    targets = GetEnemies(fi);
                }
                else
                {
                    targets = GetFriends(fi);
                }
                foreach (FighterInfo target in targets)
                {
                    if (isAdd)
                    {
                        target.AddProperty(Convert.ToByte(si.parms_[0]), si.baseValues_[0] + fsi.level_ * si.addValueEveryLevels_[0]);
                    }
                    else
                    {
                        target.AddProperty(Convert.ToByte(si.parms_[0]), -(si.baseValues_[0] + fsi.level_ * si.addValueEveryLevels_[0]));
                    }
                }
            }
        }
    }

	
	/// <summary>
	/// Gives stars only for a player win, based on dead player fighters: 0 dead gives 3, 1 dead
	/// gives 2, 2 or more give 1; any other outcome gives 0.
	/// </summary>
	public byte CalStar()
	{
		if(whoWin_==1)
		{
			byte ret=0;
			foreach(FighterInfo fi in selfFighters_)
			{
				if(fi.baseState_.state_==FighterState.S_DEATH)
				{
					ret++;
				}
			}
			if(ret==0)
			{
				return 3;
			}
			else if(ret==1)
			{
				return 2;
			}
			else
			{
				return 1;
			}
		}
		return 0;
	}
	/// <summary>
	/// Drops all pending attacks, skills, pause state, effects and the overlay, then returns each
	/// living player fighter to a fresh standby with attackCount_ 0 and no states. Dead fighters
	/// and monsters are left untouched.
	/// </summary>
	public void ResetSelf()
	{
		ptGongjiInfos_.Clear();
		removePtGongjiInfos_.Clear();
		runningSkills_.Clear();
		removeSkills_.Clear();
		needStopFighters_.Clear();
		SkillManager.RemoveAllEffect();
		CancelBlackScreen();
		foreach(FighterInfo fi in selfFighters_)
		{
			if(fi.baseState_.state_==FighterState.S_DEATH)
			{
				continue;
			}
			fi.attackCount_=0;
			fi.baseState_.state_=FighterState.S_STANDBY;
			fi.baseState_.time_=0;
			fi.RemoveAllState();
		}
	}
	/// <summary>
	/// One simulation step; callers invoke it repeatedly and it reads S_EXCUTEDELTA as the step
	/// length everywhere.
	/// </summary>
	public void FightProcess()
	{
		// The timeout is set before WhoWin runs, so a side found fully dead this tick overwrites 3
		// with 1 or 2.
		if(curTime_<=0)
		{
			whoWin_=3;
		}
		// Once decided, nothing else advances; monsters get final animations, with living ones set
		// to idle only when the monsters won.
		if(WhoWin())
		{

            UtilManager.Log("end fight...");
            UtilManager.Log("who win is "+whoWin_);
			if(whoWin_==2)
			{
				foreach(FighterInfo fi in monsters_)
				{
					if(fi.baseState_.state_==FighterState.S_DEATH)
					{
						SpineMgr.PlaySpineAnimation(fi.ctrl_);
					}
					else
					{
                        SpineMgr.ChangeSpineAnimation(fi.ctrl_, SpineStr.idle, true, 0);
					}
				}
			}
			else if(whoWin_==1)
			{
				foreach(FighterInfo fi in monsters_)
				{
					if(fi.baseState_.state_==FighterState.S_DEATH)
					{
						SpineMgr.PlaySpineAnimation(fi.ctrl_);
					}
				}
			}
			return;
		}
		// Depth is re-sorted before any unit moves, so ordering reflects last tick's positions.
		RefreshHeroZ();
		foreach(FighterInfo fi in selfFighters_)
		{
			// The pause check is repeated per fighter because HurtFighter can remove a dead hero
			// from needStopFighters_ partway through this loop.
			if(needStopFighters_.Count==0)     
			{
				ExcuteFighter(fi);
				if(!fi.HadState(FighterState.S_FAINT))//非冰冻状态恢复动画
				{
					SpineMgr.PlaySpineAnimation(fi.ctrl_);
        			fi.ctrl_.GetComponent<MoveCtrl>().ContinueMove();
				}
                // CancelBlackScreen returns at once when no overlay exists, so repeating it per
                // fighter costs nothing.
                CancelBlackScreen();
				SkillManager.ContinueAllEffect();
			}
			else
			{
				//放大招的暂停，其余的单位不给动画效果也不继续,修改为只有我方单位才有动画
				foreach(FighterInfo fi2 in needStopFighters_)
				{
					// For every paused player caster other than fi, fi's animation and effects are
					// paused, and StopMove is called on the caster fi2's mover.
					if(fi2.type_==FighterType.S_SELF&&fi.heroId_!=fi2.heroId_)
					{
						SpineMgr.PauseSpineAnimation(fi.ctrl_);
        				fi2.ctrl_.GetComponent<MoveCtrl>().StopMove();

						SkillManager.StopEffect(fi.heroId_);
					}
				}
				// BlackScreen instantiates the overlay only once, however many fighters reach this
				// branch.
				BlackScreen();
			}
		}
		// Same stepping for monsters, except movement resumes only for monsters that still hold
		// S_MOVING.
		foreach(FighterInfo fi in monsters_)
		{
			//放大招时取消动画播放
			if(needStopFighters_.Count==0)     
			{
				ExcuteFighter(fi);
				if(!fi.HadState(FighterState.S_FAINT))//非冰冻状态恢复动画
				{
					SpineMgr.PlaySpineAnimation(fi.ctrl_);

					if(fi.HadState(FighterState.S_MOVING))
					{
						fi.ctrl_.GetComponent<MoveCtrl>().ContinueMove();
					}
				}
                CancelBlackScreen();
				SkillManager.ContinueAllEffect();
			}
			else
			{
				foreach(FighterInfo fi2 in needStopFighters_)
				{
					
					// Only monster casters in the pause list freeze monsters; player casters
					// affect only the player loop above.
					if(fi2.type_==FighterType.S_MONSTER&&fi.heroId_!=fi2.heroId_)
					{
						SpineMgr.PauseSpineAnimation(fi.ctrl_);
        				if(fi2.HadState(FighterState.S_MOVING))
						{
							fi2.ctrl_.GetComponent<MoveCtrl>().StopMove();
						}
						
        				SkillManager.StopEffect(fi.heroId_);
				    }
				}
				BlackScreen();
			}
			
		}

		// Removals queued on the previous tick are applied before iterating, because
		// ExcutePtgongjiInfos queues removals while ptGongjiInfos_ is being enumerated.
		foreach(PtGongjiInfo pgif in removePtGongjiInfos_)
		{
			ptGongjiInfos_.Remove(pgif);
		}
		removePtGongjiInfos_.Clear();
        // During a pause, wind-up and flight timers of normal attacks do not advance.
        if (needStopFighters_.Count == 0)
        {
            foreach (PtGongjiInfo pgif in ptGongjiInfos_)
            {
                ExcutePtgongjiInfos(pgif);
            }
        }

		// Null entries are skipped rather than removed.
		foreach(RunningSkill rs in runningSkills_)
		{
			if(rs==null)
			{
				continue;
			}
			// During a pause only skills whose indexName_ ends in "1" keep running; for example
			// one ending in "2" waits until the pause ends.
			if(needStopFighters_.Count!=0)//前摇的技能只有放大招的时候暂停
			{
				if(rs.skillInfo_.indexName_.Substring(rs.skillInfo_.indexName_.Length-1,1)!="1")
				{
					continue;//否则不执行update方法
				}
			}
			rs.Update();
		}		
		// Covers removals queued this tick by UseSkillOver or RemoveUnitSkill, so finished skills
		// are gone before the next tick.
		foreach(RunningSkill rs in removeSkills_)
		{
			runningSkills_.Remove(rs);
		}
		removeSkills_.Clear();

        curTime_ -= FightConst.S_EXCUTEDELTA;
	}
	/// <summary>
	/// The overlay instance while shown, null otherwise; it is used as the guard in BlackScreen and
	/// CancelBlackScreen.
	/// </summary>
	GameObject black;
    /// <summary>
    /// Creates the "FightBlack" prefab under FightPanel's transform, once only until it is
    /// cancelled.
    /// </summary>
    public void BlackScreen()
    {
        if (black != null)
        {
            return;
        }
        string path = GamePath.S_PATH_UI + "FightBlack";
        black = ResourceManager.GetPrefabInstance(path, FightPanel.instance_.transform, 0, 0, "FightBlack");
    }

    /// <summary>
    /// Has the overlay's SelfDestroy remove it with zero delay and forgets the reference, so the
    /// next BlackScreen makes a new one.
    /// </summary>
    public void CancelBlackScreen()
    {
        if (black == null)
        {
            return;
        }
        black.GetComponent<SelfDestroy>().SetDestroyTime(0);
        black = null;
    }
	/// <summary>
	/// Sorts every fighter, dead ones included, by local y from high to low and gives the "Unit"
	/// and "Hp" children z values -1, -2, -3 and so on in that order. Example: fighters at y 100,
	/// 50 and 0 get z -1, -2 and -3. Each ctrl_ must have both children.
	/// </summary>
	public void RefreshHeroZ()
	{
		List<FighterInfo> fighters=new List<FighterInfo>();
		foreach(FighterInfo fi in selfFighters_)
		{
			fighters.Add(fi);
		}
		foreach(FighterInfo fi in monsters_)
		{
			fighters.Add(fi);
		}
		fighters.Sort(new Comparison<FighterInfo>(CompareY));

        int val = -1;
		foreach(FighterInfo fi in fighters)
		{
			Transform unitTrans = fi.ctrl_.transform.Find("Unit");
			unitTrans.localPosition=new Vector3(unitTrans.localPosition.x,unitTrans.localPosition.y,val);
			unitTrans=fi.ctrl_.transform.Find("Hp");
			unitTrans.localPosition=new Vector3(unitTrans.localPosition.x,unitTrans.localPosition.y,val);

			val--;
		}
	}

    /// <summary>
    /// Returns 1 when cur is lower, so List.Sort orders by descending y; equal y values return 0,
    /// and List.Sort does not keep their earlier order.
    /// </summary>
    int CompareY(FighterInfo cur, FighterInfo next)
    {
        float cy = cur.ctrl_.transform.localPosition.y;
        float ny = next.ctrl_.transform.localPosition.y;
        if (cy < ny)
        {
            return 1;
        }
        else if (cy == ny)
        {
            return 0;
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// Queues every skill cast by fi instead of removing it, so runningSkills_ is never changed
    /// here; FightProcess applies the removal after its skill loop.
    /// </summary>
    private void RemoveUnitSkill(FighterInfo fi)
    {
        foreach (RunningSkill rs in runningSkills_)
        {
            if (rs.from_ == fi)
            {
                removeSkills_.Add(rs);
            }
        }
    }

    /// <summary>
    /// Applies val damage from one fighter to another and all its side effects. In order: guards,
    /// dodge scaling, attacker energy, HP bar, death or HP loss, target energy, energy caps, damage
    /// number and effect, skill sound, and a possible interruption of the target's wind-up.
    /// </summary>
    public void HurtFighter(FighterInfo from, FighterInfo target, uint val,byte hurtType,float addNengliang,string skillName)
    {
		// Dead or invincible targets take nothing, and neither side gains energy.
		if(from==null||target==null) return;
		
        if (target.baseState_.state_==FighterState.S_DEATH)
        {
            return;
        }
		if(target.HadState(FighterState.S_WUDI))
		{
			return;
		}

		StateInfo tsi=null;
       // 闪避buff，系数*伤害
		if(target.HadState(FighterState.S_SHANBI))
		{
			tsi=target.GetState(FighterState.S_SHANBI);
			val=Convert.ToUInt32(tsi.infos_[0]*val);
		}
		// A dead attacker, for example the source of a lingering damage state, gains no hit
		// energy.
		if(from.baseState_.state_!=FighterState.S_DEATH)
		{
			from.curnengliang_+=addNengliang;
		}
		// Shows the HP bar and queues an S_HPHIDE state of 0.8; ExcuteAddState hides the bar again
		// when that state expires.
		target.ctrl_.transform.Find("Hp").gameObject.SetActive(true);
		tsi=new StateInfo(0,FighterState.S_HPHIDE,0.8f);
		target.willAddStates_.Add(tsi);
		// val is unsigned, so the lethal check uses >= to keep curhp_ from wrapping below zero.
		if (val >= target.curhp_)
		{
			target.curhp_=0;
			target.baseState_.state_=FighterState.S_DEATH;
			target.baseState_.time_=0;
			target.ctrl_.transform.Find("Hp").gameObject.SetActive(false);
			// Greys the hero's portrait and ends its max-energy display, passing the last
			// character of the icon parent's name as a number (a name ending in 3 gives 3).
			if(target.type_==FighterType.S_SELF)
			{
				Transform iconTrans=target.heroIcon_.transform.Find("head");
				
				iconTrans.GetComponent<UITexture>().color=UnityEngine.Color.gray;
				SkillManager.MaxNengliangShow_end(target.heroIcon_.transform,int.Parse(iconTrans.parent.name.Substring(iconTrans.parent.name.Length-1)));
				// Removes a dead caster from the pause list so it cannot keep everyone frozen; the
				// break stops the loop right after the list changes.
				for(int i=0;i<needStopFighters_.Count;i++)
				{
					FighterInfo fsi=needStopFighters_[i];
					if(fsi.heroId_==target.heroId_)
					{
						needStopFighters_.Remove(fsi);
						break;
					}
				}
			}
			else   //计算奖励
			{
				// Rewards apply only to monster kills in S_FUBEN fights with a non-null
				// FightAddItems list.
				if(target.type_==FighterType.S_MONSTER&&fightType_==FightType.S_FUBEN&&UtilManager.FightAddItems!=null)
				{
					CHeroInfo chi=DataManager.GetHeroInfo(target.heroId_);		//动态赠送宝物
					// The target is already marked dead, so monsterCount counts the survivors.
					// With exactly one left, treasure jumps to the full item count. Otherwise a
					// roll of 0–99 above 50 (51–99, 49 values) adds one.
					if(chi.UnitType==1&&curTreature<UtilManager.FightAddItems.Count)
					{
						int monsterCount=0;
						foreach(FighterInfo fi in monsters_)
						{
							if(fi.baseState_.state_==FighterState.S_DEATH)
							{
								continue;
							}
							monsterCount++;
						}
						if(monsterCount==1)
						{
							curTreature=UtilManager.FightAddItems.Count;
						}
						else
						{
							int gailv=UnityEngine.Random.Range(0,100);
							if(gailv>50)
							{
								curTreature++;
							}
						}
						
					}

					//读取配置计算金钱数量
					uint fightMapPoint=MapInfoPanel.instance_.mapPointInfo.point;
					// Money uses unsigned integer division: hp 4000 in chapter 2 gives 4000/2 =
					// 2000, then 2000/8 = 250.
					CMapPoint mp=DataManager.GetMapPoint(fightMapPoint);
					CMapInfo map=DataManager.GetMapInfo(mp.map);
					CMonster monster=DataManager.GetMonster(target.heroInfo_.monsterId);
					curMoney+=(int)(monster.hp/2u/(map.chap*4u));
					
					FightPanel.instance_.UpdateMoney();
					FightPanel.instance_.UpdateTreature();
				}

			}
			// Clearing states and queuing the dead unit's skills stops them from acting on later
			// ticks.
			target.RemoveAllState();

			RemoveUnitSkill(target);

			// The kill bonus comes on top of the per-hit energy added above; the cap further down
			// trims any excess.
			from.curnengliang_+=FightConst.S_KILLADDNENGLIANG;
			//击杀能量提醒
			SkillManager.PowerNumShow(FightConst.S_KILLADDNENGLIANG,from);
			SpineMgr.ChangeSpineAnimation(target.ctrl_, SpineStr.death, false,1f);
			string skillAudioPath=GamePath.S_PATH_AUDIO+target.heroId_+"/dead";
			AudioManager.Instance_.AddAudio(skillAudioPath,false,1f,null,0);
			//英雄死亡重刷英雄显示，
			if(refreshHeroCB_!=null)
			{
				refreshHeroCB_();
			}
		}
		else
		{
			// Non-lethal hit; the check above guarantees val < curhp_ here.
			target.curhp_ -= val;
		}
        
        //被攻击能量增加

        target.curnengliang_ += FightConst.S_ATTACKEDNENGLIANG;

        // Besides the flat bonus, the target gains the damage fraction divided by 0.1, rounded:
        // 300 damage against 1000 max HP gives 0.3/0.1 = 3 extra. This also runs for a target that
        // just died.
        float val1 = val;
        float rate = val1 / target.ubi_.maxhp_;

        target.curnengliang_ += Convert.ToUInt32(rate / 0.1);
        
        // Both energies are clamped after all additions, so kill and hit bonuses can never leave
        // either fighter above S_MAXNENGLIANG.
        if(target.curnengliang_> FightConst.S_MAXNENGLIANG)
        {
            target.curnengliang_= FightConst.S_MAXNENGLIANG;
        }

		if(from.curnengliang_> FightConst.S_MAXNENGLIANG)
        {
            from.curnengliang_= FightConst.S_MAXNENGLIANG;
        }
		
		SkillManager.HurtNumShow(val,hurtType,target);


		SkillManager.HurtEffect(target,from);
		//技能类型
		if(!String.IsNullOrEmpty(skillName))
		{
			string skillAudioPath=GamePath.S_PATH_AUDIO+"Fight/"+GetSkillPath(skillName);
			AudioManager.Instance_.AddAudio(skillAudioPath,false,2f,new AudioManager.AudioStaticFun(playBeAttack),0);
		}


		// Interrupts a living target's wind-up when one hit deals at least 10% of its max HP (100
		// or more on 1000) and it lacks S_CANTBREAK.
		if(target.baseState_.state_!=FighterState.S_DEATH&&val>=(0.1*target.ubi_.maxhp_)&&target.baseState_.state_==FighterState.S_PREATTACK&&!target.HadState(FighterState.S_CANTBREAK))
		{
			// A faint state whose infos_[0] equals STATE_ICE blocks the interruption.
			if(target.HadState(FighterState.S_FAINT))
			{
				StateInfo si=target.GetState(FighterState.S_FAINT);
				if(si.infos_.Count>0&&si.infos_[0]==SkillManager.STATE_ICE)
				{
					return;
				}
			}
			//排除冰冻状态
			SpineMgr.ChangeSpineAnimation(target.ctrl_, SpineStr.hit, false,target.pgi_.shoujishjian_);
			
			// Plays the target's own hit sound immediately and empties beAttackPath, so the
			// playBeAttack callback registered above then finds nothing to play.
			beAttackPath=GamePath.S_PATH_AUDIO+target.heroId_+"/beAttack";
			if(!String.IsNullOrEmpty(skillName))
			{
				AudioManager.Instance_.AddAudio(beAttackPath,false,1f,null,0);
				beAttackPath=String.Empty;
			}
			

			// The interrupted target restarts a full standby wait, and attackCount_ advances so
			// FightData picks the next attack in its pattern.
			StateInfo if_BeAttacked=new StateInfo(0,FighterState.S_ATTACKED,target.pgi_.shoujishjian_);
			target.willAddStates_.Add(if_BeAttacked);
        	target.baseState_.time_=0;
			target.baseState_.maxTime_=target.pgi_.gongjisudu;
			target.baseState_.state_=FighterState.S_STANDBY;
			target.attackCount_++;
		}
    }

	/// <summary>
	/// Plays the hit sound HurtFighter stored, unless it was already played and emptied.
	/// </summary>
	private void playBeAttack()
	{
		if(String.IsNullOrEmpty(beAttackPath))
		{
			return;
		}
		AudioManager.Instance_.AddAudio(beAttackPath,false,1f,null,0);
	}

	/// <summary>
	/// Picks the hit-sound file for a source name: "pt" maps to "beAttack", the listed skills keep
	/// their own name, and anything else maps to "fistAttack". For example "chixu" and "bashen1"
	/// both get "fistAttack".
	/// </summary>
	private string GetSkillPath(string skillName)
	{
		//有特殊受击音效的特殊处理
		switch(skillName)
		{
			case "pt":
				return "beAttack";
			case "buzhihuowu1":
			case "bashen2":
			case "chenguohan1":
			case "chenguohan2":
			case "kula1":
			case "kula2":
			case "kula3":
			case "ken1":
				return skillName;
			default:
				return "fistAttack";
		}
	}
    void UpdatePos(FighterInfo fi)
    {

    }
    /// <summary>
    /// Steps one normal attack: first a wind-up counted in curPreTime_, then a flight counted in
    /// gongjiyunxingTime_ up to maxTime_. If the attacker has died, the attack is queued for
    /// removal and does nothing more.
    /// </summary>
    void ExcutePtgongjiInfos(PtGongjiInfo pgi)
    {
		if(pgi.from_.baseState_.state_==FighterState.S_DEATH)
		{
			removePtGongjiInfos_.Add(pgi);
			return;
		}
        //第一阶段才特殊处理
        if (pgi.beginFlag_==false)
        {
            if (pgi.curPreTime_ >= pgi.preAttackTime_)
            {               
                  //开始攻击
                 pgi.beginFlag_=true;
                 AttackEnemy(pgi);
				 SkillManager.AffterPreShootEffect(pgi.from_);
			}
            pgi.curPreTime_+= FightConst.S_EXCUTEDELTA;
            return;
        }

		// Arrival: damage and lifesteal are computed now, not at launch, so they use the stats the
		// attacker has on the arrival tick.
		if(pgi.gongjiyunxingTime_>=pgi.maxTime_)//宝石到达目的地，直接消失
		{		
			//普通攻击直接使目标掉血，普通攻击的比例由技能作出		
			uint val=CalAttackVal(pgi.from_,pgi.target_,pgi.hurtType_,pgi.val_,pgi.attackScale_);
			//计算吸血
			CalXixue(pgi.from_,val,pgi.hurtType_);

					
			HurtFighter(pgi.from_,pgi.target_,val,pgi.hurtType_,pgi.from_.ubi_.addNengliang_,"pt"); 
			//能量增加时消除英雄上的特效,刷新英雄头像上的能量显示
			//英雄增加能量时刷新英雄显示
			if(refreshHeroCB_!=null)
			{
				refreshHeroCB_();
			}
			
			// An attacker still waiting in pre-attack goes back to standby for a full gongjisudu
			// wait and advances its attack count; an attacker that moved into a skill meanwhile is
			// left alone.
			if(pgi.from_.baseState_.state_==FighterState.S_PREATTACK)
			{  //如果还是在预备攻击阶段，恢复为等待状态，重新进行预备攻击
				pgi.from_.baseState_.time_=0;
				pgi.from_.baseState_.maxTime_=pgi.from_.pgi_.gongjisudu;
				pgi.from_.baseState_.state_=FighterState.S_STANDBY;
				pgi.from_.attackCount_++;
                SpineMgr.ChangeSpineAnimation(pgi.from_.ctrl_, SpineStr.idle, true, 0);
			}

			removePtGongjiInfos_.Add(pgi);
		}
		// Also runs on the arrival tick; the attack is already queued and is gone next tick.
		pgi.gongjiyunxingTime_+= FightConst.S_EXCUTEDELTA;
    }
    /// <summary>
    /// Fires the big skill in slot 0 when all conditions hold: energy of at least 1000, not blocked
    /// by the S_FUBEN auto flag, not moving, fainted or silenced, and the nearest enemy within the
    /// skill's attackJuli_. Energy is reset to 0 before UseBigSkill runs.
    /// </summary>
    private bool AutoUseBigSkill(FighterInfo fi)
    {
		if(fi.heroId_==16)//音乐不放大招
		{
			return false;
		}

        if (fi.curnengliang_ < 1000)
        {
            return false;
        }
		// In S_FUBEN fights player heroes need autoFlag_ set; monsters are never blocked by it.
		if(fightType_==FightType.S_FUBEN&&fi.type_==FighterType.S_SELF&&!autoFlag_)
		{
			return false;
		}
        if (fi.HadState(FighterState.S_MOVING))
        {
            return false;
        }
        if (fi.HadState(FighterState.S_FAINT) || fi.HadState(FighterState.S_SILENCE))
        {
            return false;
        }
        //没有技能
        if (fi.skillInfos_.Count == 0)
        {
            return false;
        }
        FighterSkillInfo fsi = fi.skillInfos_[0];
        if (fsi == null)
        {
            return false;
        }
        
        SkillInfo si=SkillData.GetSkillInfo(fsi.name_);
        //没有攻击目标

        FighterInfo target = FindNearestTarget(fi);
        if (target == null)
        {
            return false;
        }
        //判断范围
        float tmpDelta = UtilManager.Distance(target.ctrl_.transform.localPosition, fi.ctrl_.transform.localPosition);
        if (si.attackJuli_ < tmpDelta)
        {
            return false;
        }
        
        fi.curnengliang_ = 0;
		//先执行大招

        UseBigSkill(fi, fsi);
        return true;
    }
	/// <summary>
	/// Per-tick state machine for one fighter. Temporary stat boosts and states expire first, then
	/// faint blocks all action, then a big skill has priority, and only then do standby and
	/// pre-attack run. A dead fighter only keeps its animation playing.
	/// </summary>
	private void ExcuteFighter(FighterInfo fi)
	{
		if(fi.baseState_.state_==FighterState.S_DEATH)
		{
			SpineMgr.PlaySpineAnimation(fi.ctrl_);
			return;
		}
		ExcuteAddTempInfo(fi);
		ExcuteAddState(fi);
		//有些状态下监测技能和执行技能
		if(fi.HadState(FighterState.S_FAINT))
		{//冰冻状态不移动
			return;
		}

        //大招优先执行
        if (AutoUseBigSkill(fi)){
            return;
        }
		  // Idle animation starts on the first standby tick. After time_ reaches maxTime_ the
		  // fighter enters pre-attack with maxTime_ set to its wind-up: a gongjisudu of 1.0 at a
		  // 0.1 step waits about ten ticks.
		  if(fi.baseState_.state_==FighterState.S_STANDBY)
		  {
			  if(fi.baseState_.time_==0)
			  {			  //播放待机动画				  
				  SpineMgr.ChangeSpineAnimation(fi.ctrl_, SpineStr.idle, true, 0);
			  }
			  fi.baseState_.time_+= FightConst.S_EXCUTEDELTA;
			  if(fi.baseState_.time_<fi.baseState_.maxTime_)
			  {
				  return;
			  }
			  else
			  {//切换到攻击前摇状态
				  fi.baseState_.state_=FighterState.S_PREATTACK;
				  fi.baseState_.time_=0;
				  fi.baseState_.maxTime_=fi.pgi_.gongjiqianyao_;
			  }
		  }
		  else if(fi.baseState_.state_==FighterState.S_PREATTACK)
		  {
			  ExcutePreAttack(fi);

		  }
		  else if(fi.baseState_.state_==FighterState.S_PREBIGSKILL)
		  {//准备大招时等待，还未执行大招动画

		  }
	}


	/// <summary>
	/// Sets S_BIGSKILL, starts the skill as a RunningSkill, and plays the hero's own skill_1 voice
	/// plus the shared one. It does not touch energy; AutoUseBigSkill clears that before calling.
	/// </summary>
	public void UseBigSkill(FighterInfo fi,FighterSkillInfo fsi)
	{
		fi.baseState_.time_=0;
		fi.baseState_.maxTime_=fi.pgi_.gongjiqianyao_;
		fi.baseState_.state_=FighterState.S_BIGSKILL;
        UtilManager.Log("use skill....");
        UtilManager.Log("name is " + fsi.name_);
        UtilManager.Log("level is " + fsi.level_);
        UtilManager.Log("from hero is " + fi.ctrl_.name);
		RunningSkill rskill=new RunningSkill(fsi.name_,fsi.level_,this,fi);
		runningSkills_.Add(rskill);
		//播放技能语音
		string skillAudioPath=GamePath.S_PATH_AUDIO+fi.heroId_+"/skill_1";      //播放英雄播放的语音
		AudioManager.Instance_.AddAudio(skillAudioPath,false,1f,null,0);
		skillAudioPath=GamePath.S_PATH_AUDIO+"/skill_1";   //播放所有英雄都统一播放的语音
		AudioManager.Instance_.AddAudio(skillAudioPath,false,1f,null,0);
	}

	/// <summary>
	/// First removes entries that expired on the previous tick, then subtracts the value of each
	/// entry newly past maxTime_ and queues it. Because it is removed at the next call, each boost
	/// is reverted exactly once.
	/// </summary>
	private void ExcuteAddTempInfo(FighterInfo fi)
	{

		foreach(TempAddInfo adtInfo in fi.removeAddInfos_)
        {
            fi.addInfos_.Remove(adtInfo);
        }
        fi.removeAddInfos_.Clear();
        foreach (TempAddInfo tmpInf in fi.addInfos_)
        {
            if (tmpInf.time_>=tmpInf.maxTime_)
            {
                fi.removeAddInfos_.Add(tmpInf);
                fi.AddProperty(tmpInf.property_, -tmpInf.val_);
            }
            tmpInf.time_ += FightConst.S_EXCUTEDELTA;
         }
    }

    /// <summary>
    /// Compares by reference and also counts skills queued in removeSkills_ that have not been
    /// flushed yet.
    /// </summary>
    public bool HadRunningSkill(FighterInfo fi)
    {
        foreach (RunningSkill rs in runningSkills_)
        {
            if (fi == rs.from_)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Advances timed states. Ones that expired last tick are removed first, and new ones from
    /// willAddStates_ are added only after the loop. States added meanwhile, including by
    /// HurtFighter on this fighter, never join the list being enumerated and start at time 0 next
    /// tick.
    /// </summary>
    private void ExcuteAddState(FighterInfo fi)
    {
		if(fi.baseState_.state_==FighterState.S_DEATH)
		{//死亡不执行了
			fi.addStates_.Clear();
        	fi.removeAddStates_.Clear();
			fi.willAddStates_.Clear();
			return;
		}

        foreach (StateInfo x in fi.removeAddStates_)
        {
            fi.addStates_.Remove(x);

        }
        fi.removeAddStates_.Clear();
        foreach(StateInfo si in fi.addStates_)
        {
			// S_BASHEN1 states carry their own schedule, advanced every tick by
			// ExcuteBashenAddState.
			if(si.state_==FighterState.S_BASHEN1)
			{
				ExcuteBashenAddState(si);
			}
			// Checking time_ == 0 pauses the animation only on the first tick the faint state is
			// seen.
			if(si.time_==0&&si.state_==FighterState.S_FAINT)
			{//冰冻目前为无限时间，在其他地方改变
                UtilManager.Log("target is faint..........");
            	SpineMgr.PauseSpineAnimation(fi.ctrl_);			
			}
			//附加伤害buff			
			if(si.state_==FighterState.S_LASTHURT&&si.time_>=si.infos_[0]*si.infos_[1]&&si.time_<=(si.infos_[0]+1)*si.infos_[1])
			{	//如果是连续epoch次伤害，之间间隔为t，则第n此epoch对应判断是否在时间段n*t到(n+1)*t之内对应判断是否在这段时间内，是就掉血
				FighterInfo target=GetEnemies(fi)[((int)si.infos_[2])];
				uint val=CalAttackVal(target,fi,(byte)si.infos_[3],(uint)si.infos_[5],si.infos_[4]);
				HurtFighter(target,fi,val,(byte)si.infos_[3],0,"chixu");
			}

            // Expiry restores what the state changed (idle animation, hidden HP bar, resumed
            // animation) and queues the state; the next call removes it.
            if (si.time_ >= si.maxTime_)
            {
				if(si.state_==FighterState.S_ATTACKED&&fi.baseState_.state_==FighterState.S_STANDBY)
				{//被击中的恢复
			  		SpineMgr.ChangeSpineAnimation(fi.ctrl_, SpineStr.idle, true, 0);
				}

				if(si.state_==FighterState.S_HPHIDE)
				{
					fi.ctrl_.transform.Find("Hp").gameObject.SetActive(false);
				}
				if(si.state_==FighterState.S_FAINT)
				{//冰冻结束
                    UtilManager.Log("target is end faint..........");
					SpineMgr.PlaySpineAnimation(fi.ctrl_);
					
				}
				if(si.state_==FighterState.S_BASHEN1)
				{//霸神结束，恢复动画
					SpineMgr.PlaySpineAnimation(fi.ctrl_);
				}
                fi.removeAddStates_.Add(si);
            }
            // Time advances after the checks, so each state is first seen with time_ 0.
            si.time_+=FightConst.S_EXCUTEDELTA;
         }
		 foreach(StateInfo si in fi.willAddStates_)
		 {
			 fi.addStates_.Add(si);
		 }
		 fi.willAddStates_.Clear();
    }

	/// <summary>
	/// Runs one phase per tick and returns after each. At time 0 it slows the target; after
	/// infos_[1] it freezes it for infos_[2]; after that it hits repeatedly. infos_[3] is the hit
	/// interval, [4] flat damage, [5] damage type, [6] energy. Slots 7 and 8 are entries this
	/// method appends, which holds when infos_ starts with seven values.
	/// </summary>
	private void ExcuteBashenAddState(StateInfo si)
	{
		if(si.target_==null||si.target_.baseState_.state_==FighterState.S_DEATH)
		{
			return;
		}
		// Lowers property 18 of the target by infos_[0] times its gongjisudu, truncated to int,
		// for infos_[1]; slot 7 is appended as 0.
		if(si.time_==0)
		{//开始攻速受到降低
			float per=si.infos_[0]; //降低百分比
			int val=(int)(per*si.target_.pgi_.gongjisudu);
			
			TempAddInfo taInfo=new TempAddInfo(si.infos_[1],18,-val);
			si.target_.AddTempProperty(taInfo);
			//添加状态增加意义是为了死亡时消除
			si.infos_.Add(0);
			return;
		}
		
		
		//降低后经过predelay时间后
		if(si.infos_[7]==0&&si.time_>=si.infos_[1])
		{  //添加冰冻状态
			si.infos_.Add(1);
			StateInfo tmpsi=new StateInfo(0,FighterState.S_FAINT,si.infos_[2]);
			si.target_.willAddStates_.Add(tmpsi);
			si.infos_[7]=1;
			return;
		}
		//结束后造成随机伤害，每次的时间为predelay+n*bovertime
		if(si.infos_[7]==1&&si.time_>=(si.infos_[1]+si.infos_[8]*si.infos_[3]))
		{//每次的时间间隔计算公式
			si.infos_[8]+=1;
			uint val=CalAttackVal(si.from_,si.target_,(byte)si.infos_[5],(uint)si.infos_[4],1);
			CalXixue(si.from_,val,(byte)si.infos_[5]);
			HurtFighter(si.from_,si.target_,val,(byte)si.infos_[5],si.infos_[6],"bashen1"); 
			return;
		}
	}

	/// <summary>
	/// Living fighters of one side whose positionType_ matches; any fighterType other than S_SELF
	/// selects the monsters.
	/// </summary>
	public List<FighterInfo> GetVerticalFighter(byte positionType,byte fighterType)
	{
		List<FighterInfo> fighters;
		if(fighterType==FighterType.S_SELF)
		{
			fighters=selfFighters_;
		}
		else
		{
			fighters=monsters_;
		}
		List<FighterInfo> tmp=new List<FighterInfo>();
		foreach(FighterInfo fi in fighters)
		{
			if(fi.baseState_.state_==FighterState.S_DEATH)
			{
				continue;
			}
			if(positionType==fi.ubi_.positionType_)
			{
				tmp.Add(fi);
			}
		}
		return tmp;
	}

	//播放大招
	private void ExcuteBigSkill(FighterInfo fi)
	{

	}
	//单位不能重叠
	public bool HadUnitInAround(byte type,Vector3 pos)
	{
		
		// True when a living friend of the given side, other than one exactly at pos, is strictly
		// closer than S_MINDISTANCE; a distance equal to it does not count. Logs every distance it
		// checks.
		float minDelta=1000; //正常活动范围
		List<FighterInfo> friends=GetFriends(type);
		foreach(FighterInfo fi in friends)
		{
			if(fi.ctrl_.transform.localPosition==pos||fi.baseState_.state_==FighterState.S_DEATH)
			{
				continue;
			}
			float delta=UtilManager.Distance(pos,fi.ctrl_.transform.localPosition);
            UtilManager.Log("delta is " + delta);
            if (delta > FightConst.S_MINDISTANCE)
            {
                continue;
            }
			if(delta<minDelta)
			{
				minDelta=delta;
			}
		}
		if(minDelta<FightConst.S_MINDISTANCE) //可能会存在不动的情况
		{
			return true;
		}
		return false;
	}
    /// <summary>
    /// The target argument is overwritten with the nearest enemy. It aims at that enemy's move
    /// destination when the enemy is moving, and stops when it is within juli. Travel time is
    /// distance / S_MOVINGSPEED, e.g. 300 at speed 150 gives 2, which is also the S_MOVING
    /// duration. Returns 0 when there is no enemy or no step.
    /// </summary>
    public float MoveToMinTarget(FighterInfo fi, FighterInfo target, uint juli)
    {
        //找到最近的目标，向最近的目标发起不超过攻击距离的移动
        target = FindNearestTarget(fi);
        if (target == null)
        {
            return 0;
        }
        
        float tmpDelta;
        Vector3 fromPos = fi.ctrl_.transform.localPosition;
        Vector3 tmpPos = new Vector3();
        if (target.HadState(FighterState.S_MOVING))
        {
            tmpPos = GetMoveToPos(target.ctrl_.transform.GetComponent<MoveCtrl>().gb.to, fromPos, juli, fi.type_);
        }
        else
        {
            tmpPos = GetMoveToPos(target.ctrl_.transform.localPosition, fromPos, juli, fi.type_);
        }
        if (tmpPos != fromPos)
        {
            tmpDelta = UtilManager.Distance(fromPos, tmpPos) / FightConst.S_MOVINGSPEED;
            //如果之前不是在运动状态,需要播放spine动画
            if (!fi.HadState(FighterState.S_MOVING))
            {
                SpineMgr.ChangeSpineAnimation(fi.ctrl_, SpineStr.go, true, 0);
            }
            fi.ctrl_.transform.GetComponent<MoveCtrl>().MoveTo(tmpPos, tmpDelta);
            StateInfo si = new StateInfo(0, FighterState.S_MOVING, tmpDelta);
            fi.AddState(si);
            return tmpDelta;
        }
        return 0;
    }


    //只发动远程攻击
    public bool InitPreAttack(FighterInfo fi)
    {
       //找最近的目标
        FighterInfo target = FindAttackTarget(fi);
        // Only enemies within gongjijuli_ qualify. With none, the fighter moves toward the nearest
        // enemy and false is returned, so ExcutePreAttack keeps time_ at 0 and tries again next
        // tick.
        if (target == null)
        {
            MoveToMinTarget(fi, target, fi.pgi_.gongjijuli_);//向最近的敌人靠拢
            return false;
        }
        // The new attack's wind-up equals the fighter's gongjiqianyao_, timed by
        // ExcutePtgongjiInfos, which later calls AttackEnemy.
        PtGongjiInfo pgInfo = new PtGongjiInfo(fi, target, fi.ubi_.hurtType_,fi.pgi_.gongjiqianyao_,0);
        AddPgi(pgInfo);
        SpineMgr.ChangeSpineAnimation(fi.ctrl_, SpineStr.attack,false, fi.pgi_.gongjiqianyao_);
		//发射前摇
		SkillManager.PreShootEffect(fi);
		string skillAudioPath=GamePath.S_PATH_AUDIO+fi.heroId_+"/Attack";
		AudioManager.Instance_.AddAudio(skillAudioPath,false,1f,null,0);
        return true;
    }

    /// <summary>
    /// FightData chooses the next attack from the attack type and attackCount_. A common attack, a
    /// silenced fighter or a level-0 skill starts one normal attack. Raising time_ after a
    /// successful start keeps later ticks from creating a second one while it winds up.
    /// </summary>
    private void ExcutePreAttack(FighterInfo fi)
    {
        byte nextAttack = FightData.GetNextAttack(fi.ubi_.attackType_, fi.attackCount_);
        if (nextAttack == WhatSkill.S_COMMON||fi.HadState(FighterState.S_SILENCE))
        {
			//使用普通攻击时取消大招状态, 前摇取消

			if(fi.baseState_.time_==0&&!fi.HadState(FighterState.S_MOVING))
            {
                if (InitPreAttack(fi))
                {
                    fi.baseState_.time_ += FightConst.S_EXCUTEDELTA;
                }
            }
        }
        
        else
        {
            //找符合条件的目标，最近的目标,没有目标移动到最近的单位，可能有移动的情况发生
			nextAttack=fi.GetRightSkill(nextAttack);

			// GetRightSkill maps the choice to a 1-based skill slot, hence the -1.
			FighterSkillInfo fsi=fi.skillInfos_[nextAttack - 1];
			if(fsi.level_==0)
			{//技能等级为0,就调用普通攻击
				if(fi.baseState_.time_==0&&!fi.HadState(FighterState.S_MOVING))
				{
					if (InitPreAttack(fi))
					{
						fi.baseState_.time_ += FightConst.S_EXCUTEDELTA;
					}
				}
				return;//无论如何，技能等级为0，就不会释放技能

			}
			// Skills are ranged against the nearest enemy: out of range, the fighter walks until
			// it is within attackJuli_; in range, it casts.
			SkillInfo si = SkillData.GetSkillInfo(fsi.name_);
            FighterInfo target = FindNearestTarget(fi);
            if (target == null)
            {
                return;
            }
            float tmpDelta = UtilManager.Distance(target.ctrl_.transform.localPosition, fi.ctrl_.transform.localPosition);
            //释放技能时都需要切换为技能状态,从下次发起加入
            //判断范围是否足够
            if (si.attackJuli_ < tmpDelta)
            {
                MoveToMinTarget(fi, target, (uint)si.attackJuli_);
                return;
            }
            UseSkill(fi, fsi);
        }
    }
	//技能的前摇和后摇时间都是技能自己控制
	public void UseSkill(FighterInfo fi,FighterSkillInfo fsi)
	{			
		// Enters S_SKILLING and sets maxTime_ to gongjisudu for the standby that follows. The
		// voice file uses the skill name's last character, so a name ending in 2 plays skill_2.
		fi.baseState_.state_=FighterState.S_SKILLING;
		fsi.qianyaoTime_=0;
		fi.baseState_.time_=0;
		fi.baseState_.maxTime_=fi.pgi_.gongjisudu;
		fi.attackCount_++;//增加计数，放技能并不意味着要攻击
	

		RunningSkill rskill=new RunningSkill(fsi.name_,fsi.level_,this,fi);
		runningSkills_.Add(rskill);
		

		//播放技能语音
		string skillAudioPath=GamePath.S_PATH_AUDIO+fi.heroId_+"/skill_"+fsi.name_.Substring(fsi.name_.Length-1);      //播放英雄播放的语音
		AudioManager.Instance_.AddAudio(skillAudioPath,false,1f,null,0);

	}
	/// <summary>
	/// Returns the index within the fighter's own side; the two lists' indexes overlap, so 0 can
	/// mean either side. Null or absent gives -1.
	/// </summary>
	public int IndexOfFighter(FighterInfo fi)
	{
		if(fi==null)
		{
			return -1;
		}
		int ret=selfFighters_.IndexOf(fi);
		if(ret==-1)ret=monsters_.IndexOf(fi);
		return ret;
	}

    /// <summary>
    /// Queues the skill for removal and puts its caster into a full standby wait with the idle
    /// animation.
    /// </summary>
    public void UseSkillOver(RunningSkill rs)
    {
		//从运行列表中删除移动到消除列表,并切换状态,恢复动画
        removeSkills_.Add(rs);

        rs.from_.baseState_.time_ = 0;
        rs.from_.baseState_.maxTime_=rs.from_.pgi_.gongjisudu;
        rs.from_.baseState_.state_ = FighterState.S_STANDBY;

        SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.idle, true, 0);
        
    }
    /// <summary>
    /// Normal attacks launched by the given side, including ones queued for removal but not yet
    /// flushed.
    /// </summary>
    public List<PtGongjiInfo> GetFlyUnit(byte type)
    {
        List<PtGongjiInfo> ret = new List<PtGongjiInfo>();
        foreach (PtGongjiInfo pgif in ptGongjiInfos_)
        {
            if (pgif.from_.type_ == type)
            {
                ret.Add(pgif);
            }
        }
        return ret;
    }
    /// <summary>
    /// The position changes when earlier entries are flushed, so it holds only within one tick.
    /// </summary>
    public int IndexOfFlyUint(PtGongjiInfo pgi)
    {
        return ptGongjiInfos_.IndexOf(pgi);
    }

    /// <summary>
    /// Any value other than S_MONSTER counts as the player side and maps to S_MONSTER.
    /// </summary>
    public byte GetEnemyType(byte type)
    {
        if (type == FighterType.S_MONSTER)
        {
            return FighterType.S_SELF;
        }
        else
        {
            return FighterType.S_MONSTER;
        }
    }

    /// <summary>
    /// Fires a wound-up attack. Without the projectile callback it does nothing, although the
    /// caller has already marked the attack begun. Melee (pgi_.type_ 0) damages at once with the
    /// attacker's own hurtType_ and returns it to standby. Otherwise a projectile flies for
    /// distance / gongjiyunxingsudu_, e.g. 400 at 800 gives 0.5, and ExcutePtgongjiInfos applies
    /// damage on arrival.
    /// </summary>
    public void AttackEnemy(PtGongjiInfo pgi)
    {
        if (putongGongjiCB_ == null)
        {
            return;
        }
        FighterInfo target = pgi.target_;
		if(pgi.from_.pgi_.type_==0)
        {//普通攻击直接造成伤害,普通攻击值打了xx%的伤害
			
			uint val=CalAttackVal(pgi.from_,target,pgi.from_.ubi_.hurtType_,pgi.val_,pgi.attackScale_);
			//计算吸血
			CalXixue(pgi.from_,val,pgi.from_.ubi_.hurtType_);

            HurtFighter(pgi.from_, target, val, pgi.from_.ubi_.hurtType_,pgi.from_.ubi_.addNengliang_,"pt"); 
            //能量增加时消除英雄上的特效,刷新英雄头像上的能量显示
            //英雄增加能量时刷新英雄显示
            if (refreshHeroCB_ != null)
            {
                refreshHeroCB_();
            }
            //其他被攻击的单位在HurtFighter中处理，如果存在后摇则不切换状态,檬犸象不切换
			pgi.from_.baseState_.time_=0;
			pgi.from_.baseState_.maxTime_=pgi.from_.pgi_.gongjisudu;
			pgi.from_.baseState_.state_=FighterState.S_STANDBY;
			pgi.from_.attackCount_++;
            SpineMgr.ChangeSpineAnimation(pgi.from_.ctrl_, SpineStr.idle, true, 0);
            removePtGongjiInfos_.Add(pgi);
        }
        else
        {
            //技能配置到npc表
            CHeroInfo hero = DataManager.GetHeroInfo(pgi.from_.heroId_);
            //后期可配置
            float deltaX = 0;
            float deltaY = 0;
            // A launch offset needs at least two zidanPos values; it is mirrored on x for
            // monsters, and the target point reuses only the y offset.
            if (hero.zidanPos.Count > 1)
            {
                deltaX = hero.zidanPos[0];
                deltaY = hero.zidanPos[1];
            }
            if (pgi.from_.type_ == FighterType.S_MONSTER) //怪物X坐标取反
            {
                deltaX = -deltaX;
            }
            Vector3 from = new Vector3(pgi.from_.ctrl_.transform.localPosition.x + deltaX, pgi.from_.ctrl_.transform.localPosition.y + deltaY);
            //X轴的偏移量可以后期加
            Vector3 to = new Vector3(pgi.target_.ctrl_.transform.localPosition.x, pgi.target_.ctrl_.transform.localPosition.y + deltaY);
            float delta = UtilManager.Distance(from, to);
            pgi.pos_ = to;

            pgi.maxTime_ = delta / pgi.from_.pgi_.gongjiyunxingsudu_;
			//实例化child
            pgi.ctrl_ = putongGongjiCB_(from, to, pgi.maxTime_,pgi.from_);
            // The attack animation is skipped while the attacker is casting, so it does not
            // override the skill animation.
            if (pgi.from_.baseState_.state_ != FighterState.S_SKILLING&&pgi.from_.baseState_.state_ != FighterState.S_BIGSKILL)
            {
                SpineMgr.ChangeSpineAnimation(pgi.from_.ctrl_, SpineStr.attack1, false, 0);
            }
        }
    }

    public void AddPgi(PtGongjiInfo pgi)
    {
        ptGongjiInfos_.Add(pgi);
    }


	//根据目前攻击的对象按不同的规则选取目标，类型有和前排攻击同步的，同时插入
	
	public List<FighterInfo> GetEnemies(FighterInfo fi)
	{
        // Any fighter not of type S_SELF is treated as a monster, so its enemies are the player
        // side.
        if (fi.type_ == FighterType.S_SELF)
		{
			return monsters_;
		}
		else
		{
			return selfFighters_;
		}
	}

	//获取随地的友方单位
	public List<FighterInfo> GetFriends(FighterInfo fi)
	{
		if(fi.type_==FighterType.S_SELF)
		{
			return selfFighters_;
		}
		else
		{
			return monsters_;
		}
	}
	//增加按类型来，目的是加神身要提前获取
	public List<FighterInfo> GetFriends(byte type)
	{
		// Looks up a side by its type value alone, for callers that have no FighterInfo.
		if(type==FighterType.S_SELF)
		{
			return selfFighters_;
		}
		else
		{
			return monsters_;
		}
	}

	/// <summary>
	/// Only nonzero physical damage leeches. The rate is L*0.002 / (1 + L*0.002): level 500 gives
	/// 1/2, so 100 damage adds 50 to property 19. The rate stays below 1 at any level, and the
	/// amount is truncated to uint.
	/// </summary>
	public void CalXixue(FighterInfo fi,uint val,byte hurtType)
	{
		if(hurtType!=HurtType.S_WULIATTACK||val==0)
		{
			return;
		}
        //吸血 y=qe^kx  k=0.002, v=(0,3)
        float rate = (float)(fi.ubi_.xixuedengji_ * 0.002 / (1.0 + fi.ubi_.xixuedengji_ * 0.002));
        //吸血量
        val = (uint)(val * rate);
        if (val > 0)
        {
            fi.AddProperty(19, val);
        }
	}
	//能改变伤害的技能，神身，佛身，
	//此方法中可以增加新的技能，例如能改变伤害类型的技能
	public uint CalAttackVal(FighterInfo from, FighterInfo target, byte hurtType, uint val = 0, float s = 1)
	{
		// S_SHENGSHENATTACK returns val untouched, skipping dodge, critical hits and armor.
		if(hurtType==HurtType.S_SHENGSHENATTACK)
		{//神身加伤害
			return val;
		}
		// Dodge chance out of 10000 is d*5 / (1 + d*0.0005): a dodge level of 200 gives 1000/1.1 =
		// 909, about 9%, and a dodge returns 0.
		if(hurtType==HurtType.S_WULIATTACK)
		{
			//物理攻击存在闪避buff
			
			int tmp=(int)(target.ubi_.shanbidengji_*5f/(1.0 + target.ubi_.shanbidengji_ * 0.0005));
			if(tmp!=0&&MyRandom.Range(0,10000)<tmp)
			{
				return 0;
			}
			
		}
        //暴击概率
       int  baojiPro = System.Convert.ToInt32(10000*from.ubi_.wulibaoji_ * 0.001 / (1.0 + 0.001));
        int rand = MyRandom.Range(0, 10000);
        float finalVal = 0;
        float targetHujia = 0;
        //va=(x-n)*m*1.00(伤害=(攻击-护甲)*暴击:1或者2*（1+破甲/100))
        if (hurtType == HurtType.S_WULIATTACK)
        {
            // Base damage is attack × s + val; effective armor is the target's armor minus the
            // attacker's penetration, and it may go negative.
            finalVal = from.ubi_.wuligongji_ *s+ val;
            targetHujia = target.ubi_.wulihujia_ - from.ubi_.chuangtouwulihuajia_;
        }
        else
        {
            finalVal = from.ubi_.mofaqiangdu_*s + val;
            targetHujia = target.ubi_.mofakangxing_ - from.ubi_.wushimofakangxing_;
        }
		


        if (rand < baojiPro)
        {//暴击
            // A critical doubles the base and sets SkillManager.isBaoji, which this method never
            // clears.
            finalVal +=  finalVal;
            SkillManager.isBaoji = true;
        }
       // Positive armor a keeps 1 - 0.006a/(1 + 0.006a): a 100 keeps 62.5%, so 1000 becomes 625.
       // Negative armor multiplies by 1 + 0.03|a|/(1 + 0.03|a|): -10 turns 1000 into 1231. Neither
       // factor reaches 0 or 2.
       if (targetHujia >= 0)
        {
            return System.Convert.ToUInt32(finalVal * (1 - targetHujia * 0.006/ (1.0 + targetHujia * 0.006)));
        }
        else
        {
            targetHujia = Math.Abs(targetHujia);
            return System.Convert.ToUInt32(finalVal * (1 + targetHujia * 0.03 / (1 + targetHujia * 0.03)));
        }
	}

    /// <summary>
    /// Returns where a mover at from should stop to be within gongjijuli of target. Straight up or
    /// down and level cases use direct formulas. Otherwise it steps 5 units in x toward the target,
    /// or 5 in y once x is within 20, until in range. From (0,0) to (100,30) with range 50, it
    /// stops at (60,0), where distance² equals 2500.
    /// </summary>
    public Vector3 GetMoveToPos(Vector3 target, Vector3 from, uint gongjijuli, byte type)
    {	//目标在from的哪个方向
        float x = target.x - from.x;
        float y = target.y - from.y;
        Vector3 ret = new Vector3(from.x, from.y, from.z);
        if (x == 0)
        {
            if (y > 0)
            {
				//默认不超过目标，目标不动的时候和目标重合如图
//				................
//				................
//				................
//				................
//				................
//				....目标........
//				*...............
//				*...............
//				.........攻击....
//				$$$$$$...........
                ret.y = ret.y + y - gongjijuli; //ret为攻击时的位置
            }
            else
            {
                ret.y = ret.y - y - gongjijuli;
            }
            return ret;
        }
        float k = y / x;
        if (k == 0)
        {
            if (x > 0)
            {//目标在人物右侧向左移动,目标不动时与目标重合
                ret.x = target.x - gongjijuli;
            }
            else
            {
                ret.x = target.x + gongjijuli;
            }
            return ret;
        }
        float tmpX = from.x;
        float tmpY = from.y;
        float deltaX = 5;//每次移动的距离，单位长度（note:可以根据具体情况改变相应的点,往人物开始的位置进行检查）
		/*****************优化奔向目标的过程*********************/
        while ((target.x - tmpX) * (target.x - tmpX) + (target.y - tmpY) * (target.y - tmpY) > gongjijuli * gongjijuli)
        {
            if (x > 0)
            {
                deltaX = 5; //默认方向离某个点距离增加
            }
            else
            {
                deltaX = -5;//默认方向离某个点距离减小
            }
            //当x相等时，必然已经满足了limitation
            if (Math.Abs(tmpX - target.x) < 20)
            {//x间距过小，通过修改y坐标来调整
                if (tmpY > target.y)
                {//目标往下，增加y的值
                    tmpY -= 5;
                }
                else
                {
                    tmpY += 5;
                }
            }
            else
            {
                tmpX += deltaX;
            }
        }
        ret.x = tmpX;
        ret.y = tmpY;
        return ret;
    }

    /// <summary>
    /// Picks the living enemy with the largest x gap, the later one on ties. A one-enemy list
    /// returns that enemy even if dead, and null means every enemy is dead.
    /// </summary>
    public FighterInfo FindXTarget(FighterInfo fi)
    {
    	List<FighterInfo> tmp=GetEnemies(fi);
        int count = tmp.Count;
        if (count == 1)
        {
            return tmp[0];
        }
        float val = 0;
        int index = -1;
        for (int i = 0; i < count; i++)
        {
            if (tmp[i].baseState_.state_ == FighterState.S_DEATH)
            {
                continue;
            }
			float delta=Math.Abs(tmp[i].ctrl_.transform.localPosition.x-fi.ctrl_.transform.localPosition.x);
			if(delta>=val)
			{
				index=i;
				val=delta;
			}
		}
		if(index==-1)
		{
			return null;
		}
		return tmp[index];
	}
    /// <summary>
    /// Same as FindXTarget but by straight-line distance, again returning a lone enemy without
    /// checking its state.
    /// </summary>
    public FighterInfo FindFarthestTarget(FighterInfo fi)
    {
        List<FighterInfo> fightInfo = GetEnemies(fi);
        int count = fightInfo.Count;
        if (count == 1)
        {
            return fightInfo[0];
        }
        float val = 0;
        int index = -1;
        for (int i = 0; i < count; i++)
        {
            if (fightInfo[i].baseState_.state_ == FighterState.S_DEATH)
            {
                continue;
			}
			float delta=UtilManager.Distance(fightInfo[i].ctrl_.transform.localPosition, fi.ctrl_.transform.localPosition);
			if(delta>=val)
			{
				index=i;
				val=delta;
			}
		}
		if(index==-1)
		{
			return null;
		}
		return fightInfo[index];

	}
    /// <summary>
    /// Nearest living enemy within 2000, the later one on ties; a lone enemy is returned regardless
    /// of state or distance, and null means none qualified.
    /// </summary>
    public FighterInfo FindNearestTarget(FighterInfo fi)
    {
        List<FighterInfo> fightInfo = GetEnemies(fi);
        int count = fightInfo.Count;
        if (count == 1)
        {
            return fightInfo[0];
        }
        float val = 2000;
        int index = -1;
        for (int i = 0; i < count; i++)
        {
            if (fightInfo[i].baseState_.state_ == FighterState.S_DEATH)
            {
                continue;
			}
			float delta=UtilManager.Distance(fightInfo[i].ctrl_.transform.localPosition, fi.ctrl_.transform.localPosition);
			if(delta<=val)
			{
				index=i;
				val=delta;
			}
		}
		if(index==-1)
		{
			return null;
		}
		return fightInfo[index];
	}
    /// <summary>
    /// Nearest living enemy within gongjijuli_, without the lone-enemy shortcut; null means the
    /// fighter must move first.
    /// </summary>
    public FighterInfo FindAttackTarget(FighterInfo fi)
    {
        //用来找寻进行攻击的最近对象
        List<FighterInfo> tmp = GetEnemies(fi);
        int count = tmp.Count;
        //暂时都距离都定为gongjijuli
        float val = fi.pgi_.gongjijuli_;
        int index = -1;
        for (int i = 0; i < count; i++)
        {
            if (tmp[i].baseState_.state_ == FighterState.S_DEATH)
            {
                continue;
            }
            float delta = UtilManager.Distance(tmp[i].ctrl_.transform.localPosition, fi.ctrl_.transform.localPosition);
            if (delta > fi.pgi_.gongjijuli_)
            {
                continue;
            }
            if (delta <= val)
            {
                index = i;
                val = delta;
            }
        }
        if (index == -1)
        {
            return null;
        }
        return tmp[index];
    }
    /// <summary>
    /// Centers a circle of radius range at the fighter's position shifted +range on x, finds the
    /// nearest living enemy inside it, and returns the offset from the fighter to it. With no
    /// enemy, retPos stays at the origin, so the result is minus the fighter's position.
    /// </summary>
    public Vector3 GetRangeMaxTarget(FighterInfo fi, int range)
    {
        Vector3 fromPos = new Vector3(fi.ctrl_.transform.localPosition.x + range, fi.ctrl_.transform.localPosition.y, fi.ctrl_.transform.localPosition.z);
        Vector3 retPos = new Vector3();
        float minVal = float.MaxValue;
        List<FighterInfo> tmp = GetEnemies(fi);
        foreach (FighterInfo fif in tmp)
        {
			if(fif==null||fif.baseState_.state_==FighterState.S_DEATH)
			{
				continue;
			}
            float delta = UtilManager.Distance(fromPos, fif.ctrl_.transform.localPosition);
            if (delta <= range)
            {
                if (delta < minVal)
                {//找最近的
                    minVal = delta;
                    retPos = fif.ctrl_.transform.localPosition;
                }
            }
        }
        return retPos - fi.ctrl_.transform.localPosition;
    }

    /// <summary>
    /// Uses the same +range x-shifted center as GetRangeMaxTarget and returns every living enemy
    /// within range of it.
    /// </summary>
    public List<FighterInfo> GetRangeTargets(FighterInfo fi, int range)
    {
        Vector3 fromPos = new Vector3(fi.ctrl_.transform.localPosition.x + range, fi.ctrl_.transform.localPosition.y, fi.ctrl_.transform.localPosition.z);
        List<FighterInfo> ret = new List<FighterInfo>();
        List<FighterInfo> tmp = GetEnemies(fi);
        foreach (FighterInfo fif in tmp)
        {
			if(fif==null||fif.baseState_.state_==FighterState.S_DEATH)
			{
				continue;
			}
            float delta = UtilManager.Distance(fromPos, fif.ctrl_.transform.localPosition);
            if (delta <= range)
            {
                ret.Add(fif);
            }
        }
        return ret;
    }
    /// <summary>
    /// Measures from the fighter itself, not a shifted center, over the given list; null and dead
    /// entries are skipped and duplicates are kept.
    /// </summary>
    public List<FighterInfo> GetRangeTargets(FighterInfo fi, List<FighterInfo> targets, uint range)
    {
        //已经存在于targets中的不加入,改在调用这个函数的地方处理
        List<FighterInfo> ret = new List<FighterInfo>();
        foreach (FighterInfo fif in targets)
        {
			if(fif==null||fif.baseState_.state_==FighterState.S_DEATH)
			{
				continue;
			}
            float delta = UtilManager.Distance(fi.ctrl_.transform.localPosition, fif.ctrl_.transform.localPosition);
            if (delta <= range)
            {
                ret.Add(fif);
            }
        }
        return ret;
    }



    
	/// <summary>
	/// The player side is checked first, so if both sides are fully dead the monsters win; an empty
	/// side counts as fully dead because 0 equals Count.
	/// </summary>
	private bool WhoWin()
	{
		byte deathcount=0;
		foreach(FighterInfo fi in selfFighters_)
		{
			if(fi.baseState_.state_==FighterState.S_DEATH)
			{
				deathcount++;
			}
		}
		if(deathcount==selfFighters_.Count)
        {
			whoWin_=2;
           return true;
        }
		deathcount=0;
		foreach(FighterInfo fi in monsters_)
		{
			if(fi.baseState_.state_==FighterState.S_DEATH)
			{
				deathcount++;
			}
		}
		if(deathcount==monsters_.Count)
		{
			whoWin_=1;
			return true;
		}
		return false;
	}
	private class TargetInfo
	{			
		public Vector2 info_;
		public int index_;
		public TargetInfo()
		{}
	}

}
