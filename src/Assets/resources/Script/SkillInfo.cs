/*
 * Holds one skill's definition. The constructor creates empty value lists and defaults to
 * S_INVALID type, zero timings, magic hurt type and FightConst.S_ADDNENTLIANG energy.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillInfo
{
	public string name_;
	public string iconId_;
	public string indexName_;
	public string desc_;
	public string desc_2;
	public List<float> baseValues_;
	public List<float> addValueEveryLevels_;
	public List<float> parms_;
	public byte skillType_;
	
	//v0.3
	public float beforeUseTime_;
	public float useTime_;

	public byte hurtType_;
	
	//v0.5 
	public float addNengliang_;
	//v0.6
	public uint attackJuli_;//攻击距离
	public float attackScale_ ;//移动比例
	
	public SkillInfo ()
	{
		baseValues_ = new List<float>();
		addValueEveryLevels_ = new List<float>();
		parms_ = new List<float>();
		skillType_ = SkillType.S_INVALID;
		
		beforeUseTime_ = 0;
		useTime_ = 0;
		
		hurtType_ = HurtType.S_MAGICATTACK;
		
		addNengliang_ = FightConst.S_ADDNENTLIANG;
	}
}
