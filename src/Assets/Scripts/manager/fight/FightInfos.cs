/*
 * Shared combat data types. They cover byte codes for hero properties and equipment bonuses, plain
 * holders for a unit's main and derived stats, and per-fight records. The records cover timed
 * states, temporary bonuses, skills and single basic attacks, and they link attacker and target
 * through FighterInfo references. Property codes are shared with the equipment, enchant and skill
 * tables, so EquipAddType reuses the HeroProperty values and fills their one gap, code 9.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//英雄属性类型,与装备/附魔/技能表里的属性编号一致 (UtilManager.StatusType: 1..17)
public class HeroProperty
{
    /// <summary>
    /// Codes 1 to 17 index UtilManager.stateName at code minus 1. For example, 4 reads
    /// stateName[3].
    /// </summary>
    public const byte S_LILIANG = 1;            //力量
    public const byte S_ZHILI = 2;              //智力
    public const byte S_MINJIE = 3;             //敏捷
    public const byte S_GONGJILI = 4;           //物理攻击
    public const byte S_MAXHP = 5;              //生命
    public const byte S_MOGONGLI = 6;           //魔法强度
    public const byte S_WUFANGLI = 7;           //物理护甲
    public const byte S_MOFANGLI = 8;           //魔法抗性
    public const byte S_MOBAOLI = 10;           //魔法暴击
    public const byte S_HPHUIFU = 11;           //生命回复
    public const byte S_NENGLIANGHUIFU = 12;    //能量回复
    public const byte S_CHUANTOUWUKANG = 13;    //穿透物理护甲
    public const byte S_ANTIMOFANGLI = 14;      //无视魔法抗性
    public const byte S_XIXUEDENG = 15;         //吸血等级
    public const byte S_SHANBIDENGJI = 16;      //闪避等级
    public const byte S_ZHILIAOXIAOGUOTIGAO = 17;//治疗效果提高
    /// <summary>
    /// Codes 18 to 21 lie past the 17 entries of stateName, so ToAttributeStr returns an empty
    /// string for them.
    /// </summary>
    public const byte S_GONGJISUDU = 18;        //攻击速度
    public const byte S_HP = 19;                //当前生命
    public const byte S_ENERGY = 20;            //当前能量
    public const byte S_GONGJIQIANYAO = 21;     //攻击前摇
}

//装备加成类型,编号同HeroProperty
public class EquipAddType
{
    public const byte S_LILIANG = HeroProperty.S_LILIANG;
    public const byte S_ZHILI = HeroProperty.S_ZHILI;
    public const byte S_MINJIE = HeroProperty.S_MINJIE;
    public const byte S_GONGJIPOWER = HeroProperty.S_GONGJILI;
    public const byte S_MAXHP = HeroProperty.S_MAXHP;
    public const byte S_MOGONGPOWER = HeroProperty.S_MOGONGLI;
    public const byte S_FANGYUPOWER = HeroProperty.S_WUFANGLI;
    public const byte S_MOFANGPOWER = HeroProperty.S_MOFANGLI;
    /// <summary>
    /// The only code not taken from HeroProperty. ToAttributeStr(9) reads stateName[8], 物理暴击.
    /// </summary>
    public const byte S_BAOJIPOWER = 9;
    public const byte S_MOBAOPOWER = HeroProperty.S_MOBAOLI;
    public const byte S_HPHUIFU = HeroProperty.S_HPHUIFU;
    public const byte S_NENGLIANGHUIFU = HeroProperty.S_NENGLIANGHUIFU;
    public const byte S_CHUANGTOUDIKANG = HeroProperty.S_CHUANTOUWUKANG;
    public const byte S_CHUANGTOUMOFANG = HeroProperty.S_ANTIMOFANGLI;
    public const byte S_XIXUE = HeroProperty.S_XIXUEDENG;
    public const byte S_SHANBI = HeroProperty.S_SHANBIDENGJI;
    public const byte S_LIAOZHIENHANCE = HeroProperty.S_ZHILIAOXIAOGUOTIGAO;
}

//英雄成长类型 (CHeroInfo.czType)
public class BaseCzType
{
    /// <summary>
    /// Here agility is 2 and intelligence is 3, the reverse of HeroProperty's S_ZHILI 2 and
    /// S_MINJIE 3. A growth type therefore can't be used directly as a property code.
    /// </summary>
    public const byte S_LILIANG = 1;
    public const byte S_MINJIE = 2;
    public const byte S_ZHILI = 3;
}

public enum UnitProperty
{
    /// <summary>
    /// These values reuse property codes 19 and 20, current HP and current energy.
    /// </summary>
    hp = HeroProperty.S_HP,
    nengliang = HeroProperty.S_ENERGY,
}

//主属性
public class UnitMainInfo
{
    public UInt32 liliang_;
    public UInt32 zhili_;
    public UInt32 minjie_;
    /// <summary>
    /// Growth values paired with the three main stats above, in the same order as heroStateCZName.
    /// </summary>
    public float liliangcz_;
    public float zhilicz_;
    public float minjiecz_;
}

//普通攻击属性
public class PutongGongjiInfo
{
    public float shoujishjian_;      //受击时间
    public float gongjiqianyao_;     //攻击前摇
    public UInt32 gongjijuli_;       //攻击距离
    public float gongjiyunxingsudu_; //子弹速度
    public float gongjisudu;         //攻击间隔
    public byte type_;               //0近战 其他远程
}

//战斗属性
public class UnitBaseInfo
{
    public float wuligongji_;
    public float maxhp_;
    public float mofaqiangdu_;
    public float wulihujia_;
    public float mofakangxing_;
    public float wulibaoji_;
    public float mofabaoji_;
    public float hphuifu_;
    public float nenglianghuifu_;
    public float chuangtouwulihuajia_;
    public float wushimofakangxing_;
    public float xixuedengji_;
    public float shanbidengji_;
    public float zhiliaoxiaoguitigao_;
    public byte attackType_;
    public byte positionType_;
    public UInt32 level_;
    /// <summary>
    /// Defaults come from HurtType and FightConst, so a new instance already carries these values
    /// rather than 0.
    /// </summary>
    public byte hurtType_ = HurtType.S_WULIATTACK;
    public float addNengliang_ = FightConst.S_ADDNENTLIANG;
}

//装备及附魔的加成
public class EquipAddInfo
{
    /// <summary>
    /// Both parts are created up front, so bonus code can add into them without null checks.
    /// </summary>
    public UnitMainInfo umi_ = new UnitMainInfo();
    public UnitBaseInfo ubi_ = new UnitBaseInfo();
}

public class StateInfo
{
    public float time_;
    public byte state_;
    public float maxTime_;
    public FighterInfo target_;
    public FighterInfo from_;
    public List<float> infos_ = new List<float>();

    /// <summary>
    /// target_, from_ and infos_ are not set here and are filled by the caller after construction.
    /// </summary>
    public StateInfo(float time, byte state, float maxTime)
    {
        time_ = time;
        state_ = state;
        maxTime_ = maxTime;
    }
}

//限时属性加成,到时减回
public class TempAddInfo
{
    /// <summary>
    /// Not set by the constructor, so it starts at 0.
    /// </summary>
    public float time_;
    public float maxTime_;
    public byte property_;
    public float val_;

    public TempAddInfo(float maxTime, byte property, float val)
    {
        maxTime_ = maxTime;
        property_ = property;
        val_ = val;
    }
}

public class FighterSkillInfo
{
    public string name_;
    public UInt32 level_;
    public byte skillType_;
    /// <summary>
    /// Not set by the constructor; it stays 0 until assigned.
    /// </summary>
    public float qianyaoTime_;

    public FighterSkillInfo(string name, UInt32 level, byte skillType)
    {
        name_ = name;
        level_ = level;
        skillType_ = skillType;
    }
}

//一次普通攻击(远程为飞行的子弹)
public class PtGongjiInfo
{
    public FighterInfo from_;
    public FighterInfo target_;
    public byte hurtType_;
    public float preAttackTime_;
    public float curPreTime_;
    public bool beginFlag_;
    public uint val_;
    /// <summary>
    /// Starts at 1, unlike the other numeric fields, which start at 0.
    /// </summary>
    public float attackScale_ = 1;
    public float gongjiyunxingTime_;
    public float maxTime_;
    public Vector3 pos_;
    public GameObject ctrl_;

    /// <summary>
    /// Timing fields, pos_ and ctrl_ keep their defaults here and are set after construction.
    /// </summary>
    public PtGongjiInfo(FighterInfo from, FighterInfo target, byte hurtType, float preAttackTime, uint val)
    {
        from_ = from;
        target_ = target;
        hurtType_ = hurtType;
        preAttackTime_ = preAttackTime;
        val_ = val;
    }
}
