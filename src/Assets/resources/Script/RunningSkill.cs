/*
 * Tracks one executing skill: the constructor looks up SkillInfo by name and builds skillDesc_ as
 * [caster type, caster index in fight_, useTime_]. Each Update runs one SkillProcess.DoAction step
 * and advances time_ by S_EXCUTEDELTA until isOver_ is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class RunningSkill
{
	public string name_;
	public uint level_;
	public float time_;
	public SkillInfo skillInfo_;
	public bool isOver_;
	public bool isInit_;
	public Fight fight_;
	public FighterInfo from_;
	public List<float> skillDesc_;
	public List<float> datas_;  //用来保存数据
	
	public RunningSkill (string name,uint level,Fight f,FighterInfo fi)
	{
		name_ = name;
		level_ = level;
		time_ = 0;
		fight_ = f;
		from_ = fi;
		skillInfo_ = SkillData.GetSkillInfo(name_);
		
		skillDesc_ = new List<float>();
		skillDesc_.Add((float)from_.type_);
		skillDesc_.Add((float)fight_.IndexOfFighter(from_));
		skillDesc_.Add(skillInfo_.useTime_);
		
		isOver_ = false;
		isInit_ = false;
		
		datas_ = new List<float>();
	}
	
	
	public void Update()
	{
		if(fight_ == null)
			return;
		
		if(from_ == null)
			return;
		
		// The death check precedes isOver_, so a dead caster's skill is queued in removeSkills_ on
		// every Update call, even if finished.
		if(from_.baseState_.state_ == FighterState.S_DEATH)
		{
			fight_.removeSkills_.Add(this);
			return;
		}
		
		if(isOver_)
			return;
		
		SkillProcess.DoAction(this);
		
		time_ += FightConst.S_EXCUTEDELTA;
	}
}
