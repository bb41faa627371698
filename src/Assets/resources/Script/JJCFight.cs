/*
 * Replays an arena fight from a server-sent BinaryStream. The constructor reads the result, a
 * round count and two hero rosters (own side first, then the opponent), and spawns each hero on
 * the JJCFightPanel at the position it read. Begin then reads one destination per hero in the same
 * roster order, slides each hero in, and schedules FightProcess every 0.05 s. Each tick reads one
 * event, dispatches it by type, purges queued projectiles and counts down the displayed time. All
 * reads share the single msg_ cursor, so each method's read order must match the stream layout
 * exactly.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class JJCFight : MonoBehaviour
{
	/// <summary>
	/// Kept after construction because Begin and every FightProcess tick continue reading from
	/// where the constructor stopped.
	/// </summary>
	public BinaryStream msg_;
	public byte fightResult_;
	public ushort round_;
	public List<FighterInfo> selfs_;
	public List<FighterInfo> monsters_;
	/// <summary>
	/// Projectiles in flight; type 7 and 8 events address entries by their list index.
	/// </summary>
	public List<PtGongjiInfo> ptGongjiInfos_;
	/// <summary>
	/// Filled by type 8 events; UpdatePtGongjiInfos removes these from ptGongjiInfos_ after the
	/// tick's event has run.
	/// </summary>
	public List<PtGongjiInfo> removePtGongjiInfos_;
	public JJCFightPanel panel_;
	/// <summary>
	/// Starts at FightConst.S_FIGHTTIME and drops by S_EXCUTEDELTA on each tick.
	/// </summary>
	public float curTime_;
	
	public JJCFight(BinaryStream msg)
	{
		msg_ = msg;
		curTime_ = FightConst.S_FIGHTTIME;
		
		fightResult_ = msg.ReadByte();
		round_ = msg.ReadUInt16();
		//自己的英雄
		byte num = msg.ReadByte();
		// Open returns the existing panel if there is one, and AddHero parents every spawned hero
		// under it, so it must be obtained before the loops.
		panel_ = JJCFightPanel.Open();
		for(byte i=0;i<num;i++)
		{
			// Each hero record reads, in order: position as three floats, hero id and player id
			// (uint32 each), level (uint16), star and jie bytes, then an equip string and a skill
			// string.
			Vector3 pos;
			pos = new Vector3();
			pos.x = msg.ReadFloat();
			pos.y = msg.ReadFloat();
			pos.z = msg.ReadFloat();
			
			HeroInfo hi = new HeroInfo();
			hi.heroId = msg.ReadUInt32();
			hi.playerId = msg.ReadUInt32();
			hi.level = msg.ReadUInt16();
			hi.star = msg.ReadByte();
			hi.jie = msg.ReadByte();
			
			string equipStr = msg.ReadString();
			UtilManager.UnFourStr(equipStr,hi.equips);
			string skillStr = msg.ReadString();
			UtilManager.UnPairStr(skillStr,hi.skills);
			
			GameObject go = panel_.AddHero(hi.heroId);
			go.transform.localPosition = pos;
			FighterInfo fi = new FighterInfo(hi,go,null,FighterType.S_SELF);
			selfs_.Add(fi);
		}
		
		//对方的英雄
		num = msg.ReadByte();
		// The opponent roster follows directly with the same record layout; its heroes go into
		// monsters_.
		for(byte i=0;i<num;i++)
		{
			Vector3 pos;
			pos = new Vector3();
			pos.x = msg.ReadFloat();
			pos.y = msg.ReadFloat();
			pos.z = msg.ReadFloat();
			
			HeroInfo hi = new HeroInfo();
			hi.heroId = msg.ReadUInt32();
			hi.playerId = msg.ReadUInt32();
			hi.level = msg.ReadUInt16();
			hi.star = msg.ReadByte();
			hi.jie = msg.ReadByte();
			
			string equipStr = msg.ReadString();
			UtilManager.UnFourStr(equipStr,hi.equips);
			string skillStr = msg.ReadString();
			UtilManager.UnPairStr(skillStr,hi.skills);
			
			GameObject go = panel_.AddHero(hi.heroId);
			go.transform.localPosition = pos;
			FighterInfo fi = new FighterInfo(hi,go,null,FighterType.S_SELF);
			monsters_.Add(fi);
		}
	}
	
	//开战
	public void Begin()
	{
		//先进场
		float maxTimer = 100;
		// Destinations are read in roster-build order, three floats per hero: every own hero
		// first, then every opponent.
		foreach(FighterInfo fi in selfs_)
		{
			Vector3 pos1 = fi.ctrl_.transform.localPosition;
			float x = msg_.ReadFloat();
			float y = msg_.ReadFloat();
			float z = msg_.ReadFloat();
			
			Vector3 pos = new Vector3(x,y,z);
			
			// Travel time is distance / S_MOVINGSPEED; for example, a distance of 300 at speed 150
			// gives 2 s.
			float timer = UtilManager.Distance(pos1,pos) / FightConst.S_MOVINGSPEED;
			if(timer < maxTimer)
				maxTimer = timer;
			
			// MoveTo uses the current local position as the tween origin, so shifting left by
			// S_ENTERSIZE first makes the hero enter from that offset.
			fi.ctrl_.transform.localPosition = new Vector3(pos1.x-FightConst.S_ENTERSIZE,pos1.y,pos1.z);
			fi.ctrl_.transform.GetComponent<MoveCtrl>().MoveTo(pos,timer);
		}
		
		foreach(FighterInfo fi in monsters_)
		{
			Vector3 pos1 = fi.ctrl_.transform.localPosition;
			float x = msg_.ReadFloat();
			float y = msg_.ReadFloat();
			float z = msg_.ReadFloat();
			
			Vector3 pos = new Vector3(x,y,z);
			
			float timer = UtilManager.Distance(pos1,pos) / FightConst.S_MOVINGSPEED;
			if(timer < maxTimer)
				maxTimer = timer;
			
			fi.ctrl_.transform.localPosition = new Vector3(pos1.x-FightConst.S_ENTERSIZE,pos1.y,pos1.z);
			fi.ctrl_.transform.GetComponent<MoveCtrl>().MoveTo(pos,timer);
		}
		
		InvokeRepeating("FightProcess",0,0.05f);
	}
	
	//战斗过程
	public void FightProcess()
	{
		// Each tick's record starts with a 16-bit length, read here so the cursor sits at the
		// event header.
		ushort len = msg_.ReadUInt16();
		
		//先读进来
		FightEvent fe = ReadFightEvent();
		// Exactly one event runs per tick, and queued projectile removals are applied only after
		// it.
		ExcuteFightEvent(fe);
		UpdatePtGongjiInfos();
		
		curTime_ -= FightConst.S_EXCUTEDELTA;
		round_--;
		panel_.UpdateTime(curTime_);
	}
	
	/// <summary>
	/// Removes each queued projectile by reference, then empties the queue so nothing is removed
	/// twice.
	/// </summary>
	void UpdatePtGongjiInfos()
	{
		foreach(PtGongjiInfo pgi in removePtGongjiInfos_)
		{
			ptGongjiInfos_.Remove(pgi);
		}
		removePtGongjiInfos_.Clear();
	}
	
	/// <summary>
	/// Dispatches on fightMsgType: 0 standby, 1 pre-attack, 3 single-target damage, 4 add state, 5
	/// launch projectile, 7 move projectile, 8 queue projectile removal. Any other code does
	/// nothing.
	/// </summary>
	void ExcuteFightEvent(FightEvent e)
	{
		if(e == null)
			return;
		
		//进入待机的状态
		if(e.fightMsgType == 0)
		{
			FighterInfo from = GetIndexFighter(e.fromIndex);
			from.baseState_.state_ = FighterState.S_STANDBY;
			from.baseState_.time_ = 0;
			// Standby restarts the state timer, and it lasts gongjisudu.
			from.baseState_.maxTime_ = from.pgi_.gongjisudu;
			SpineMgr.ChangeSpineAnimation(from.ctrl_,SpineStr.idle,true,0);
		} else if(e.fightMsgType == 1) 	//普通攻击
		{
			FighterInfo from = GetIndexFighter(e.fromIndex);
			from.baseState_.state_ = FighterState.S_PREATTACK;
			from.baseState_.time_ = 0;
			// Pre-attack lasts gongjiqianyao_, and the same value is passed to the attack
			// animation.
			from.baseState_.maxTime_ = from.pgi_.gongjiqianyao_;
			SpineMgr.ChangeSpineAnimation(from.ctrl_,SpineStr.attack,false,from.pgi_.gongjiqianyao_);
		} else if(e.fightMsgType == 3) 	//伤害一个人
		{
			FighterInfo from = GetIndexFighter(e.fromIndex);
			FighterInfo target = GetIndexFighter(e.targetIndex);
			// Damage payload: [0] hurt type, [1] hurt state, [2] fatal flag, [3] amount, [4]
			// attacker energy. The casts truncate the floats.
			byte hurtType = (byte)e.datas[0];
			byte hurtState = (byte)e.datas[1];
			byte isfatal = (byte)e.datas[2];
			uint addValue = (uint)e.datas[3];
			float addNengliang = e.datas[4];
		
			// CalXixue uses the amount before HurtFighter applies any dodge scaling.
			CalXixue(from,addValue,hurtType);
			HurtFighter(from,target,addValue,hurtType,addNengliang);
		} else if(e.fightMsgType == 4) 	//添加状态
		{
			
			ExcuteAddStateEvent(e);
		} else if(e.fightMsgType == 5) 	//发射一个炮弹
		{
			FighterInfo from = GetIndexFighter(e.fromIndex);
			FighterInfo target = GetIndexFighter(e.targetIndex);
			
			// The projectile is appended, so its index for later type 7/8 events is the list count
			// before this Add.
			PtGongjiInfo pgi = new PtGongjiInfo(from,target,from.ubi_.hurtType_,from.pgi_.gongjiqianyao_,0);
			ptGongjiInfos_.Add(pgi);
			
			SpineMgr.ChangeSpineAnimation(from.ctrl_,SpineStr.attack,false,from.pgi_.gongjiqianyao_);
			
			SkillManager.PreShootEffect(from);
		}else if(e.fightMsgType == 7)
		{
			ushort pgiId = (ushort)e.datas[0];
			
			// datas[0] is a list index into ptGongjiInfos_; an index past the end throws.
			ExcutePtGongjiMove(ptGongjiInfos_[pgiId]);
		} else if(e.fightMsgType == 8)
		{
			ushort pgiId = (ushort)e.datas[0];
			// The projectile is only queued here; UpdatePtGongjiInfos removes it after the event.
			removePtGongjiInfos_.Add(ptGongjiInfos_[pgiId]);
		}
	}
	
	
	/// <summary>
	/// Re-aims a projectile: it offsets the start by the hero's zidanPos, sets pos_ to the target,
	/// and sets maxTime_ to distance / gongjiyunxingsudu_. For example, 300 / 600 = 0.5.
	/// </summary>
	public void ExcutePtGongjiMove(PtGongjiInfo pgi)
	{
		//现在需要继续移动子弹
		
		//给子弹添加一个偏移值
		CHeroInfo heroTemp = DataManager.GetHeroInfo(pgi.from_.heroId_);
		float zidanPosX = 0;
		float zidanPosY = 0;
		// The offset applies only when zidanPos has at least two entries; otherwise both offsets
		// stay 0.
		if(heroTemp.zidanPos.Count > 1)
		{
			zidanPosX = heroTemp.zidanPos[0];
			zidanPosY = heroTemp.zidanPos[1];
		}
		
		// For S_MONSTER shooters the x offset is negated; for example, 40 becomes -40.
		if(pgi.from_.type_ == FighterType.S_MONSTER)
			zidanPosX = -zidanPosX;
		
		Vector3 fromPos = new Vector3(pgi.from_.ctrl_.transform.localPosition.x + zidanPosX,pgi.from_.ctrl_.transform.localPosition.y + zidanPosY,0);
		// The target point also gets the y offset. Both points use z = 0, so the distance is
		// measured in the plane.
		Vector3 targetPos = new Vector3(pgi.target_.ctrl_.transform.localPosition.x,pgi.target_.ctrl_.transform.localPosition.y + zidanPosY,0);
		
		float timer = UtilManager.Distance(fromPos,targetPos);
		pgi.pos_ = targetPos;
			
		pgi.maxTime_ = timer / pgi.from_.pgi_.gongjiyunxingsudu_;
			
		// In S_SKILLING or S_BIGSKILL the current animation is left alone; otherwise attack1 plays
		// once.
		if(
			pgi.from_.baseState_.state_ == FighterState.S_SKILLING ||
			pgi.from_.baseState_.state_ == FighterState.S_BIGSKILL			
		  )
		{
		} else {
			SpineMgr.ChangeSpineAnimation(pgi.from_.ctrl_,SpineStr.attack1,false,0);
		}
	}
	
	/// <summary>
	/// Acts on fromIndex, with datas[0] as the state code. S_MOVING reads a destination from
	/// datas[1..3], and S_ATTACKED lasts shoujishjian_. Other states are ignored.
	/// </summary>
	void ExcuteAddStateEvent(FightEvent e)
	{
		FighterInfo target = GetIndexFighter(e.fromIndex);
		
		byte state = (byte)e.datas[0];
		if(state == FighterState.S_MOVING)
		{
			float x = e.datas[1];
			float y = e.datas[2];
			float z = e.datas[3];
			
			Vector3 pos = new Vector3(x,y,z);
			
			// The move time uses the same distance / S_MOVINGSPEED rule as the entry, and the
			// added state lasts exactly that long.
			float timer = UtilManager.Distance(target.ctrl_.transform.localPosition,pos) / FightConst.S_MOVINGSPEED;
			
			target.ctrl_.transform.GetComponent<MoveCtrl>().MoveTo(pos,timer);
			SpineMgr.ChangeSpineAnimation(target.ctrl_,SpineStr.go,true,0);
			
			StateInfo si = new StateInfo(0,state,timer);
			target.AddState(si);
		} else if(state == FighterState.S_ATTACKED)
		{
			SpineMgr.ChangeSpineAnimation(target.ctrl_,SpineStr.hit,false,target.pgi_.shoujishjian_);
			
			StateInfo si = new StateInfo(0,state,target.pgi_.shoujishjian_);
			target.AddState(si);
		}
	}
	
	/// <summary>
	/// Only nonzero S_WULIATTACK damage counts. The share is L*0.002/(1+L*0.002), where L is
	/// xixuedengji_. For example, L=100 gives about 0.167, so 1000 damage adds 166 to property 19,
	/// and a result truncated to 0 adds nothing.
	/// </summary>
	public void CalXixue(FighterInfo fi,uint val,byte hurtType)
	{
		
		if(hurtType != HurtType.S_WULIATTACK || val == 0)
			return;
		
		float per1 = (float)((fi.ubi_.xixuedengji_ * 0.002) / (1 + fi.ubi_.xixuedengji_ * 0.002));
		val = (uint)((float)val * per1);
		if(val > 0)
			fi.AddProperty(19,(float)val);
	}
	
	/// <summary>
	/// Returns without effect if either fighter is null or the target is dead or has S_WUDI.
	/// </summary>
	public void HurtFighter(FighterInfo from,FighterInfo target,uint val,byte hurtType,float addNengliang)
	{
		if(from == null || target == null)
			return;
		
		if(target.baseState_.state_ == FighterState.S_DEATH)
		{
			return;
		}
		
		//判断是否无敌
		if(target.HadState(FighterState.S_WUDI))
		{
			return;
		}
		
		//判断是否闪避
		if(target.HadState(FighterState.S_SHANBI))
		{
			StateInfo si = target.GetState(FighterState.S_SHANBI);
			// With S_SHANBI, damage is scaled by infos_[0] and Convert.ToUInt32 rounds the result;
			// for example, 0.5 on 300 gives 150.
			val = Convert.ToUInt32(si.infos_[0] * val);
		}
		
		
		// A dead attacker gains no energy for the hit, but still receives the kill bonus below.
		if(from.baseState_.state_ != FighterState.S_DEATH)
		{
			from.curnengliang_ += addNengliang;
		}
		
		// The HP bar is shown on every hit, paired with an S_HPHIDE state lasting 0.8 s.
		target.ctrl_.transform.Find("Hp").gameObject.SetActive(true);
		StateInfo wudi = new StateInfo(0,FighterState.S_HPHIDE,0.8f);
		target.AddState(wudi);
		
		// The hit is lethal when damage is at least the current HP. Then HP becomes 0, all states
		// are cleared, the killer gains S_KILLADDNENGLIANG, and the death animation and the audio
		// at S_PATH_AUDIO + heroId + "/dead" play.
		if(val >= target.curhp_)
		{
			target.curhp_ = 0;
			target.baseState_.state_ = FighterState.S_DEATH;
			target.baseState_.time_ = 0;
			target.ctrl_.transform.Find("Hp").gameObject.SetActive(false);
			target.RemoveAllState();
			from.curnengliang_ += FightConst.S_KILLADDNENGLIANG;
			UtilManager.Log("target is death .......");
			SpineMgr.ChangeSpineAnimation(target.ctrl_,SpineStr.death,false,1);
			
			string path = GamePath.S_PATH_AUDIO + target.heroId_ + "/dead";
			AudioManager.Instance_.AddAudio(path,false,1,null,0);
		}
		else
		{
			target.curhp_ -= val;
		}
		
		// The target gains flat S_ATTACKEDNENGLIANG plus one point per 10% of max HP lost,
		// rounded; for example, 300 damage on 1000 max HP adds 3.
		target.curnengliang_ += FightConst.S_ATTACKEDNENGLIANG;
		float per = (float)val / (float)target.ubi_.maxhp_;
		target.curnengliang_ += Convert.ToUInt32(per / 0.1);
		
		//不能超过最大值
		if(target.curnengliang_ > FightConst.S_MAXNENGLIANG)
		{
			target.curnengliang_ = FightConst.S_MAXNENGLIANG;
		}
		if(from.curnengliang_ > FightConst.S_MAXNENGLIANG)
		{
			from.curnengliang_ = FightConst.S_MAXNENGLIANG;
		}
		
		
		//显示伤害值
		SkillManager.HurtNumShow(val,hurtType,target);
		SkillManager.PowerNumShow(addNengliang,target);
		
		//添加效果受击特效
		SkillManager.HurtEffect(target,from);
	}
	
	/// <summary>
	/// Decodes an index as side*10 + slot. The tens digit picks the roster by FighterType and the
	/// units digit the position, so 13 is slot 3 of type 1. Any other tens value returns null, and
	/// each roster is addressable only up to slot 9.
	/// </summary>
	FighterInfo GetIndexFighter(byte val)
	{
		List<FighterInfo> fis;
		byte type = (byte)(val / 10);
		if(type == FighterType.S_SELF)
		{
			fis = selfs_;
		} else if(type == FighterType.S_MONSTER)
		{
			fis = monsters_;
		} else {
			return null;
		}
		
		byte index = (byte)(val % 10);
		return fis[index];
	}
	
	/// <summary>
	/// Event layout: from index, target index, message type and payload count (bytes each),
	/// followed by that many floats appended to datas.
	/// </summary>
	FightEvent ReadFightEvent()
	{
		FightEvent fe = new FightEvent();
		
		fe.fromIndex = msg_.ReadByte();
		fe.targetIndex = msg_.ReadByte();
		fe.fightMsgType = msg_.ReadByte();
		byte num = msg_.ReadByte();
		
		for(byte i = 0;i < num;i++)
		{
			float val = msg_.ReadFloat();
			fe.datas.Add(val);
		}
		
		return fe;
	}
	
}
