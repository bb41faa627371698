/*
 * Builds and holds one hero's combat numbers for a fight. The constructor combines a HeroInfo, its
 * config row from DataManager and equipment bonuses into main attributes (umi_), normal-attack
 * timing (pgi_) and derived stats (ubi_), then applies passive skill bonuses through AddProperty.
 * During a fight, AddProperty and AddTempProperty change these stats, AddState tracks status
 * effects, and GetRightSkill with ResetAttackCount choose a skill and rewind attackCount_.
 * FightData loads screen positions from an XML resource, and its GetNextAttack turns an attack
 * type and a running count into the next skill; ResetAttackCount sets counts that GetNextAttack
 * maps back to each skill it lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
public class FighterInfo
{
    

    /// <summary>
    /// Main attributes liliang_, zhili_ and minjie_ with their per-level growth; changes to them in
    /// AddProperty also move the stats in ubi_ that are derived from them.
    /// </summary>
    public UnitMainInfo umi_;
    /// <summary>
    /// Normal-attack timing copied from config; AddProperty can later raise gongjisudu and
    /// gongjiqianyao_.
    /// </summary>
    public PutongGongjiInfo pgi_;
    public UnitBaseInfo ubi_;  //角色身上实际的属性?
    /// <summary>
    /// Starts at ubi_.maxhp_ once passive bonuses are in; AddProperty with S_HP never lets it go
    /// above maxhp_.
    /// </summary>
    public float curhp_;
    /// <summary>
    /// Starts at 0; AddProperty with S_ENERGY caps it at FightConst.S_MAXNENGLIANG (1000).
    /// </summary>
    public float curnengliang_;   //当前能量
    /// <summary>
    /// Active states in insertion order; after AddState replaces a state, both the old and new
    /// entries for that code sit here until something drains removeAddStates_.
    /// </summary>
    public List<StateInfo> addStates_;
    /// <summary>
    /// Entries that AddState has superseded; they are queued here and are not taken out of
    /// addStates_ by the shown code.
    /// </summary>
    public List<StateInfo> removeAddStates_;
    /// <summary>
    /// Created with pgi_.gongjisudu as both time arguments in standby; ResetAttack sets it back to
    /// standby with time 0.
    /// </summary>
    public StateInfo baseState_;
    public List<StateInfo> willAddStates_;
    /// <summary>
    /// Every TempAddInfo passed to AddTempProperty, kept after its value is already applied to the
    /// stats.
    /// </summary>
    public List<TempAddInfo> addInfos_;
    public List<TempAddInfo> removeAddInfos_;

    /// <summary>
    /// One entry per config skill name in config order, so position i holds skill number i+1 and
    /// GetRightSkill reads skillInfos_[whatSkill-1].
    /// </summary>
    public List<FighterSkillInfo> skillInfos_;

    public FightPos fightPos_;
    public byte type_;
    public int index_;
    public UInt32 zhanweiId_;
    /// <summary>
    /// Copied from config czType; AddProperty compares it with BaseCzType to decide which main
    /// attribute also raises wuligongji_.
    /// </summary>
    public byte czType_;
    /// <summary>
    /// Starts at 0; ResetAttackCount and ResetAttack overwrite it with values chosen to line up
    /// with FightData.GetNextAttack.
    /// </summary>
    public UInt32 attackCount_;
    /// <summary>
    /// Starts as WhatSkill.S_COMMON, which is 0.
    /// </summary>
    public byte whatSkill_;

    public UInt32 heroId_;
    public HeroInfo heroInfo_;
    public GameObject ctrl_;
    public GameObject heroIcon_;

    public FighterInfo( HeroInfo info, GameObject obj, FightPos pos, byte type )
    {
        heroInfo_ = info;
        // Config row for this hero; every base value, growth table and skill name below comes from
        // it.
        CHeroInfo jsonInfo = DataManager.GetHeroInfo( info.heroId );
        // Scratch holder for equipment bonuses; only its umi_ and ubi_ fields are filled and read,
        // and it is not kept after construction.
        EquipAddInfo ata = new EquipAddInfo();
        
        // Main-attribute bonuses are cast to UInt32, so any fractional part of the equipment sum
        // is dropped.
        ata.umi_.liliang_ = (UInt32)info.CalEquipAdd( EquipAddType.S_LILIANG );
        ata.umi_.zhili_ = (UInt32)info.CalEquipAdd( EquipAddType.S_ZHILI );
        ata.umi_.minjie_ = (UInt32)info.CalEquipAdd( EquipAddType.S_MINJIE );
        ata.ubi_.wuligongji_ = info.CalEquipAdd( EquipAddType.S_GONGJIPOWER );
        ata.ubi_.maxhp_ = info.CalEquipAdd( EquipAddType.S_MAXHP );
        ata.ubi_.mofaqiangdu_ = info.CalEquipAdd( EquipAddType.S_MOGONGPOWER );
        ata.ubi_.wulihujia_ = info.CalEquipAdd( EquipAddType.S_FANGYUPOWER );
        ata.ubi_.mofakangxing_ = info.CalEquipAdd( EquipAddType.S_MOFANGPOWER );
        ata.ubi_.wulibaoji_ = info.CalEquipAdd( EquipAddType.S_BAOJIPOWER );
        ata.ubi_.mofabaoji_ = info.CalEquipAdd( EquipAddType.S_MOBAOPOWER );
        ata.ubi_.hphuifu_ = info.CalEquipAdd( EquipAddType.S_HPHUIFU );
        ata.ubi_.nenglianghuifu_ = info.CalEquipAdd( EquipAddType.S_NENGLIANGHUIFU );
        ata.ubi_.chuangtouwulihuajia_ = info.CalEquipAdd( EquipAddType.S_CHUANGTOUDIKANG );
        ata.ubi_.wushimofakangxing_ = info.CalEquipAdd( EquipAddType.S_CHUANGTOUMOFANG );
        ata.ubi_.xixuedengji_ = info.CalEquipAdd( EquipAddType.S_XIXUE );
        ata.ubi_.shanbidengji_ = info.CalEquipAdd( EquipAddType.S_SHANBI );
        ata.ubi_.zhiliaoxiaoguitigao_ = info.CalEquipAdd( EquipAddType.S_LIAOZHIENHANCE );

        umi_ = new UnitMainInfo();
        // Growth tables are indexed by star minus one, so a 1-star hero reads entry 0.
        umi_.liliangcz_ = jsonInfo.liliangcz[info.star-1];
        umi_.zhilicz_ = jsonInfo.zhilicz[info.star - 1];
        umi_.minjiecz_ = jsonInfo.minjiecz[info.star - 1];
        // Base plus equipment plus growth times level, truncated to a whole number; for example
        // base 20, equipment 5 and growth 2.5 at level 10 give 20 + 5 + 25 = 50.
        umi_.liliang_ = (UInt32)( jsonInfo.liliang + (float)ata.umi_.liliang_ + umi_.liliangcz_ * info.level );
        umi_.zhili_ = (UInt32)( jsonInfo.zhili + (float)ata.umi_.zhili_ + umi_.zhilicz_ * info.level );
        umi_.minjie_ = (UInt32)( jsonInfo.minjie + (float)ata.umi_.minjie_ + umi_.minjiecz_ * info.level );

        pgi_ = new PutongGongjiInfo();
        pgi_.shoujishjian_ = jsonInfo.shoujishijian;
        pgi_.gongjiqianyao_ = jsonInfo.atkqianyao;
        pgi_.gongjijuli_ = (UInt32)jsonInfo.gongjijuli;
        pgi_.gongjiyunxingsudu_ = jsonInfo.gongjiyunxingsudu;
        pgi_.gongjisudu =jsonInfo.gongjisudu;
        pgi_.type_ = jsonInfo.juliType;

        ubi_ = new UnitBaseInfo();
        // czType 1 makes liliang_ feed attack and 2 makes minjie_ feed it; any other value uses
        // zhili_. With liliang_ 50 and czType 1 attack is 110 plus config wugong plus equipment.
        if ( jsonInfo.czType == 1 )
        {
            ubi_.wuligongji_ = Convert.ToSingle( umi_.liliang_ * 2.2 + jsonInfo.wugong + ata.ubi_.wuligongji_ );
        }
        else if ( jsonInfo.czType == 2 )
        {
            ubi_.wuligongji_ = Convert.ToSingle( umi_.minjie_ * 2.2 + jsonInfo.wugong + ata.ubi_.wuligongji_ );
        }
        else
        {
            ubi_.wuligongji_ = Convert.ToSingle( umi_.zhili_ * 2.2 + jsonInfo.wugong + ata.ubi_.wuligongji_ );
        }
        // Each point of liliang_ adds 25 max HP, so liliang_ 50 gives 1250 plus config hp,
        // equipment and info.baseHp.
        ubi_.maxhp_ = umi_.liliang_ * 25 + jsonInfo.hp + ata.ubi_.maxhp_+info.baseHp;
        ubi_.mofaqiangdu_ = Convert.ToSingle( umi_.zhili_ * 2.2 + ubi_.mofaqiangdu_ + ata.ubi_.mofaqiangdu_ );
        // The factors here (minjie_ 0.2 armour, 0.1 crit, 0.25 dodge; zhili_ 2.2 magic power, 0.2
        // resist, 0.1 magic crit) match the ones AddProperty uses, so later attribute gains scale
        // the same way.
        ubi_.wulihujia_ = Convert.ToSingle( umi_.minjie_ * 0.2 + jsonInfo.wufang + ata.ubi_.wulihujia_ );
        ubi_.mofakangxing_ = Convert.ToSingle( umi_.zhili_ * 0.2 + jsonInfo.mofang + ata.ubi_.mofakangxing_ );
        ubi_.wulibaoji_ = Convert.ToSingle( umi_.minjie_ * 0.1 + jsonInfo.wubao + ata.ubi_.wulibaoji_ );
        ubi_.mofabaoji_ = Convert.ToSingle( umi_.zhili_ * 0.1 + jsonInfo.mobao + ata.ubi_.mofabaoji_ );
        // These stats take no share from main attributes and are just config plus equipment.
        ubi_.hphuifu_ = Convert.ToSingle( jsonInfo.hphuifu + ata.ubi_.hphuifu_ );
        ubi_.nenglianghuifu_ = Convert.ToSingle( jsonInfo.nlhuifu + ata.ubi_.nenglianghuifu_ );
        ubi_.chuangtouwulihuajia_ = Convert.ToSingle( jsonInfo.wuchuan + ata.ubi_.chuangtouwulihuajia_ );
        ubi_.wushimofakangxing_ = Convert.ToSingle( jsonInfo.mochuan + ata.ubi_.wushimofakangxing_ );
        ubi_.xixuedengji_ = Convert.ToSingle( jsonInfo.xixue + ata.ubi_.xixuedengji_ );
        ubi_.shanbidengji_ = Convert.ToSingle( umi_.minjie_ * 0.25 + jsonInfo.shanbi + ata.ubi_.shanbidengji_ );
        // This stat comes only from equipment; the config row gives no base for it.
        ubi_.zhiliaoxiaoguitigao_ =  ata.ubi_.zhiliaoxiaoguitigao_;
        ubi_.attackType_ = jsonInfo.attackType;
        ubi_.level_ = info.level;
        ubi_.positionType_ = jsonInfo.position;
       
        UtilManager.Log( "hero name is " + jsonInfo.name );
             heroId_ = info.heroId;
        skillInfos_ = new List<FighterSkillInfo>();
        // indeX walks info.skills in step with the config skill list, so the n-th config skill
        // takes its level from the second value of the n-th hero skill entry.
        byte indeX = 0;
        foreach ( string name in jsonInfo.skills )
        {
            UtilManager.Log( "hero skill name is " + name );
          UtilManager.Log( "info.skills.count ist " + info.skills.Count );
            // A hero with no skill entries stops at the first name, leaving skillInfos_ empty.
            if ( info.skills.Count == 0 )
            {
                break;
            }
            // A name SkillData does not know still gets an entry typed S_INVALID, so later entries
            // keep their positions.
            SkillInfo skillInfoO = SkillData.GetSkillInfo( name );
            FighterSkillInfo newInfo;
            if ( skillInfoO != null )
            {
                newInfo = new FighterSkillInfo( name, (UInt32)info.skills[indeX].second, skillInfoO.skillType_ );
            }
            else {
                newInfo = new FighterSkillInfo( name, (UInt32)info.skills[indeX].second, SkillType.S_INVALID );
            }
            if ( skillInfoO != null )
            {
                // Passive S_ADDVALUE skills with a level above 0 apply their bonus once here: base
                // plus per-level times level, so base 10, per-level 2 and level 5 add 20 to the
                // property in parms_[0].
                if ( skillInfoO.skillType_ == SkillType.S_ADDVALUE && info.skills[indeX].second > 0 )
                {
                    float addV = skillInfoO.baseValues_[0] + skillInfoO.addValueEveryLevels_[0] * (float)(UInt32)info.skills[indeX].second;
                    AddProperty( ( byte )skillInfoO.parms_[0], addV );
                }
            }
            skillInfos_.Add( newInfo );
            indeX++;
        }
        

        fightPos_ = pos;
        type_ = type;
        // Set after the skill loop, so passive max HP and liliang_ bonuses are included and the
        // fighter starts at full HP.
        curhp_ = ubi_.maxhp_;
        curnengliang_ = 0;
        zhanweiId_ = jsonInfo.zhanweiId;
        czType_ = jsonInfo.czType;
        ctrl_ = obj;
        
        attackCount_ = 0;
        whatSkill_ = WhatSkill.S_COMMON;
        addStates_ = new List<StateInfo>();
        removeAddStates_ = new List<StateInfo>();
        baseState_ = new StateInfo( pgi_.gongjisudu, FighterState.S_STANDBY, pgi_.gongjisudu );
        willAddStates_ = new List<StateInfo>();
        addInfos_ = new List<TempAddInfo>();
        removeAddInfos_ = new List<TempAddInfo>();
    }

    /// <summary>
    /// Starting from whatSkill, steps 2→3→4→2 until it finds an S_TRIGGER skill and returns it
    /// after ResetAttackCount. If none triggers it gives up after seven steps; from 2 that path is
    /// 3,4,2,3,4,2,3 and returns 3. whatSkill must be 1 to 4 and skillInfos_ must reach every index
    /// visited.
    /// </summary>
    public byte GetRightSkill(byte whatSkill)
    {
        
        byte tempWhatSkill = whatSkill;
        int index = 0;
        FighterSkillInfo fsi = skillInfos_[tempWhatSkill-1];
        // The starting skill is tested before any step, so a trigger skill at whatSkill is
        // returned at once; skill 1 is never revisited once left.
        while ( fsi.skillType_ != SkillType.S_TRIGGER )
        {
            index++;
            if( tempWhatSkill == 4 )
            {
                tempWhatSkill = 2;
            }
            else
            {
                tempWhatSkill++;
               
            }
            fsi = skillInfos_[tempWhatSkill - 1];
            if ( index > 6 )
            {
                ResetAttackCount( tempWhatSkill );
                return tempWhatSkill;
            }
        }
        ResetAttackCount( tempWhatSkill );
        return tempWhatSkill;
        
    }

    /// <summary>
    /// Sets attackCount_ so that GetNextAttack(ubi_.attackType_, attackCount_) names whatSkill
    /// next. For S_THIRD and skill 4 it sets 6, and 6 % 9 = 6 gives S_FOURTH. Skills a type does
    /// not list leave the count unchanged.
    /// </summary>
    public void ResetAttackCount( byte whatSkill )
    {
        // S_ZERO has no initializer and is 0; GetNextAttack always returns S_COMMON for it, so
        // there is nothing to rewind.
        if ( ubi_.attackType_ == AttackType.S_ZERO )
        {
            return;
        }
        if ( ubi_.attackType_ == AttackType.S_FIRST )
        {
            if ( whatSkill == WhatSkill.S_SECOND )
            {
                attackCount_ = 1;
            }
            if ( whatSkill == WhatSkill.S_THIRD )
            {
                attackCount_ = 3;
            }
            if ( whatSkill == WhatSkill.S_FOURTH )
            {
                attackCount_ = 5;
            }
            return;
        }
        if ( ubi_.attackType_ == AttackType.S_SECOND )
        {
            if ( whatSkill == WhatSkill.S_SECOND )
            {
                attackCount_ = 0;
            }
            if ( whatSkill == WhatSkill.S_THIRD )
            {
                attackCount_ = 1;
            }
            return;
        }
        if ( ubi_.attackType_ == AttackType.S_THIRD )
        {
            if ( whatSkill == WhatSkill.S_SECOND )
            {
                attackCount_ = 0;
            }
            if ( whatSkill == WhatSkill.S_THIRD )
            {
                attackCount_ = 3;
            }
            if ( whatSkill == WhatSkill.S_FOURTH )
            {
                attackCount_ = 6;
            }
            return;
        }
        if ( ubi_.attackType_ == AttackType.S_FOURTH )
        {
            if ( whatSkill == WhatSkill.S_SECOND )
            {
                attackCount_ = 0;
            }
            if ( whatSkill == WhatSkill.S_THIRD )
            {
                attackCount_ = 2;
            }
            if ( whatSkill == WhatSkill.S_FOURTH )
            {
                attackCount_ = 4;
            }
            return;
        }
        if ( ubi_.attackType_ == AttackType.S_FIFTH )
        {
            if ( whatSkill == WhatSkill.S_SECOND )
            {
                attackCount_ = 2;
            }
            if ( whatSkill == WhatSkill.S_THIRD )
            {
                attackCount_ = 5;
            }
            if ( whatSkill == WhatSkill.S_FOURTH )
            {
                attackCount_ = 8;
            }
            return;
        }
        if ( ubi_.attackType_ == AttackType.S_SIXST )
        {
            if ( whatSkill == WhatSkill.S_SECOND )
            {
                attackCount_ = 0;
            }
            if ( whatSkill == WhatSkill.S_THIRD )
            {
                attackCount_ = 1;
            }
            return;
        }
        if ( ubi_.attackType_ == AttackType.S_SEVEN )
        {
            if ( whatSkill == WhatSkill.S_SECOND )
            {
                attackCount_ = 1;
            }
            if ( whatSkill == WhatSkill.S_THIRD )
            {
                attackCount_ = 2;
            }
            return;
        }
        if (ubi_.attackType_ == AttackType.S_EIGHT)
        {
            if (whatSkill == WhatSkill.S_FOURTH)
            {
                attackCount_ = 0;
            }
            if (whatSkill == WhatSkill.S_SECOND)
            {
                attackCount_ = 2;
            }
            if (whatSkill == WhatSkill.S_THIRD)
            {
                attackCount_ = 3;
            }
            return;
        }
        if (ubi_.attackType_ == AttackType.S_NINTH)
        {
            // GetNextAttack returns S_SECOND for S_NINTH whatever the count, so any reset goes to
            // 0.
            attackCount_ = 0;
            return ;
        }
    }

    /// <summary>
    /// Keeps the TempAddInfo in addInfos_ and applies its value at once; AddProperty itself records
    /// nothing, so this list is the only trace of the change.
    /// </summary>
    public void AddTempProperty( TempAddInfo tai )
    {
        addInfos_.Add( tai );
        AddProperty( tai.property_, tai.val_ );
    }

    /// <summary>
    /// Adds value to one stat picked by a HeroProperty code. Main attributes also raise their
    /// derived stats with the constructor's factors: zhili +10 adds 22 magic power, 2 magic resist
    /// and 1 magic crit, plus 22 attack when czType_ is S_ZHILI. Unknown codes are ignored.
    /// </summary>
    public void AddProperty( byte type, float value )
    {
        switch ( type )
        {
            case HeroProperty.S_LILIANG:
                // Main attributes are UInt32, so a fractional value is truncated here while the
                // derived stats below use the full float.
                umi_.liliang_ += (UInt32)value;
                // Raises max HP only; curhp_ stays where it is.
                ubi_.maxhp_ += value * 25;
                if ( czType_ == BaseCzType.S_LILIANG )
                {
                    ubi_.wuligongji_ += System.Convert.ToSingle( value * 2.2 );
                }
                break;
            case HeroProperty.S_ZHILI:
                umi_.zhili_ += (UInt32)value;
                if ( czType_ == BaseCzType.S_ZHILI )
                {
                    ubi_.wuligongji_ += System.Convert.ToSingle( value * 2.2 );
                }
                ubi_.mofaqiangdu_ += Convert.ToSingle( value * 2.2 );
                ubi_.mofakangxing_ += Convert.ToSingle( value * 0.2 );
                ubi_.mofabaoji_ += Convert.ToSingle( value * 0.1 );
                break;
            case HeroProperty.S_MINJIE:
                umi_.minjie_ += (UInt32)value;
                if ( czType_ == BaseCzType.S_MINJIE )
                {
                    ubi_.wuligongji_ += System.Convert.ToSingle( value * 2.2 );
                }
                ubi_.wulihujia_ += System.Convert.ToSingle( value * 0.2 );
                ubi_.wulibaoji_ += System.Convert.ToSingle( value * 0.1 );
                ubi_.shanbidengji_ += System.Convert.ToSingle( value * 0.25 );
                break;
            case HeroProperty.S_GONGJILI:
                ubi_.wuligongji_ += value;
                break;
            case HeroProperty.S_MAXHP:
                ubi_.maxhp_ += value;
                break;
            case HeroProperty.S_MOGONGLI:
                ubi_.mofaqiangdu_ += value;
                break;
            case HeroProperty.S_WUFANGLI:
                ubi_.wulihujia_ += value;
                break;
            case HeroProperty.S_MOFANGLI:
                ubi_.mofakangxing_ += value;
                break;
            case HeroProperty.S_MOBAOLI:
                ubi_.mofabaoji_ += value;
                break;
            case HeroProperty.S_HPHUIFU:
                ubi_.hphuifu_ += value;
                break;
            case HeroProperty.S_NENGLIANGHUIFU:
                ubi_.nenglianghuifu_ += value;
                break;
            case HeroProperty.S_CHUANTOUWUKANG:
                ubi_.chuangtouwulihuajia_ += value;
                break;
            case HeroProperty.S_ANTIMOFANGLI:
                ubi_.wushimofakangxing_ += value;
                break;
            case HeroProperty.S_XIXUEDENG:
                ubi_.xixuedengji_ += value;
                break;
            case HeroProperty.S_SHANBIDENGJI:
                ubi_.shanbidengji_ += value;
                break;
            case HeroProperty.S_ZHILIAOXIAOGUOTIGAO:
                ubi_.zhiliaoxiaoguitigao_ += value;
                break;
            case HeroProperty.S_GONGJISUDU:
                pgi_.gongjisudu += value;
                break;
            case HeroProperty.S_GONGJIQIANYAO:
                pgi_.gongjiqianyao_ += value;
                break;
            case HeroProperty.S_HP:
                // Current HP is clamped to maxhp_ after adding.
                curhp_ += value;
                if ( curhp_ > ubi_.maxhp_ )
                {
                    curhp_ = ubi_.maxhp_;
                }
                break;
            case HeroProperty.S_ENERGY:
                curnengliang_ += value;
                curnengliang_ = curnengliang_ > FightConst.S_MAXNENGLIANG ? FightConst.S_MAXNENGLIANG : curnengliang_;
                break;
            default:
                break;
        }
    }

    public void ResetProperty( byte type )
    {
        switch ( type )
        {
            case HeroProperty.S_LILIANG:
                

                break;
            case HeroProperty.S_ZHILI:
              
                break;
            case HeroProperty.S_MINJIE:
                
                break;
            case HeroProperty.S_GONGJILI:
                break;
            case HeroProperty.S_MAXHP:
                break;
            case HeroProperty.S_MOGONGLI:
                break;
            case HeroProperty.S_WUFANGLI:
                break;
            case HeroProperty.S_MOFANGLI:
                break;
            case HeroProperty.S_MOBAOLI:
                break;
            case HeroProperty.S_HPHUIFU:
                break;
            case HeroProperty.S_NENGLIANGHUIFU:
                break;
            case HeroProperty.S_CHUANTOUWUKANG:
                break;
            case HeroProperty.S_ANTIMOFANGLI:
                break;
            case HeroProperty.S_XIXUEDENG:
                break;
            case HeroProperty.S_SHANBIDENGJI:
                break;
            case HeroProperty.S_ZHILIAOXIAOGUOTIGAO:
                break;
            case HeroProperty.S_GONGJISUDU:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Standby with time 0 and count 0 restarts the GetNextAttack cycle from its first position.
    /// </summary>
    public void ResetAttack()
    {
        baseState_.state_ = FighterState.S_STANDBY ;
        baseState_.time_ = 0.0f;
        attackCount_ = 0;
    }

    //--------state---------
    public bool HadState( byte state )
    {
        foreach ( var info in addStates_ )
        {
            if ( info.state_ == state )
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// Returns the first match in insertion order, or null if no entry has that code; after a
    /// replacement in AddState that is the older entry.
    /// </summary>
    public StateInfo GetState( byte state )
    {
        foreach ( var info in addStates_ )
        {
            if ( info.state_ == state )
            {
                return info;
            }
        }

        return null;
    }
    public void RemoveAllState()
    {
        // Clearing is handed to SkillManager, which receives this fighter.
        SkillManager.RemoveHeroEffect( this );
    }
    /// <summary>
    /// For a state code already present, the first existing entry is queued in removeAddStates_ and
    /// the new one is appended and its effect started; otherwise it is just appended and started.
    /// </summary>
    public void AddState( StateInfo si )
    {
        if ( HadState( si.state_ ) )
        {
            foreach ( var info in addStates_ )
            {
                if ( si.state_ == info.state_ )
                {                
                        removeAddStates_.Add( info );
                        addStates_.Add( si );
                        AddStatesEffect( si );
                    return;
                }
            }
        }
        else
        {
            addStates_.Add( si );
            AddStatesEffect( si );
        }
    }

    /// <summary>
    /// Starts only the visual effect for si, on si.target_'s object rather than this fighter's,
    /// lasting si.maxTime_. Faint picks ice or dizzy by infos_[0], and S_BASHEN1 tints with a fixed
    /// colour; other states play nothing here.
    /// </summary>
    private void AddStatesEffect( StateInfo si )
    {
        if ( si.state_ == FighterState.S_FAINT )
        {
            if ( si.infos_[0] == SkillManager.STATE_ICE )
            {
                SkillManager.IceEffect( si.target_.ctrl_.transform, si.maxTime_ );
            }
            else if ( si.infos_[0] == SkillManager.STATE_YUN )
            {
                SkillManager.YunEffect( si.target_.ctrl_.transform, si.maxTime_ );
            }
        }
        else if ( si.state_ == FighterState.S_SILENCE )
        {
            SkillManager.SilenceEffect( si.target_.ctrl_.transform, si.maxTime_ );
        }
        else if ( si.state_ == FighterState.S_BASHEN1 )
        {
            SkillManager.ChangeColorEffect( si.target_.ctrl_.transform, new Vector3( 0.42f, 0.0f, 0.78f ), si.maxTime_ );
        }
    }

}

#region base class

public class PositionType
{
    public static byte S_FRONT = 1;
    public static byte S_MIDDLE = 2;
    public static byte S_LAST = 3;
}

public class FightType
{
    public static byte S_FUBEN = 1;
    public static byte S_YUANZHENG = 2;
    public static byte S_ARENA = 3;
}

public class HurtType
{
    public static byte S_WULIATTACK = 1;
    public static byte S_MAGICATTACK = 2;
    public static byte S_SHENGSHENATTACK = 3;
}

/// <summary>
/// State codes stored in StateInfo.state_ and compared by HadState, GetState, AddState and
/// AddStatesEffect.
/// </summary>
public class FighterState
{
    public static byte S_STANDBY = 1;
    public static byte S_PREATTACK = 2;
    public static byte S_DEATH = 3;
    public static byte S_ATTACKED = 4;
    public static byte S_PREUSESKILL = 5;
    public static byte S_FAINT = 6;
    public static byte S_SILENCE = 7;
    public static byte S_WUDI = 8;
    public static byte S_SHANBI = 9;
    public static byte S_PREBIGSKILL = 10;
    public static byte S_BIGSKILL = 11;
    public static byte S_PRESKILL = 12;
    public static byte S_SKILLING = 13;  //技能中，不受任何打断的
    public static byte S_CANTBREAK = 14;  //肩膀弓箭手后跳
    public static byte S_MOVING = 15;  //move to position ..
    public static byte S_BASHEN1 = 16;
    public static byte S_HPHIDE = 17;
    public static byte S_LASTHURT = 18;
}

public class FighterType
{
    public static byte S_SELF = 1;
    public static byte S_MONSTER = 2;
}

public class FightConst
{
    public static float S_EXCUTEDELTA = 0.05f;
    public static UInt32 S_ADDNENTLIANG  = 75;
    public static UInt32 S_KILLADDNENGLIANG = 300;
    public static UInt32 S_ATTACKEDNENGLIANG = 50;
    /// <summary>
    /// Upper bound for curnengliang_ enforced in AddProperty.
    /// </summary>
    public static UInt32 S_MAXNENGLIANG = 1000;
    public static float S_ENTERSIZE = 600.0f;
    public static float S_FRONTSIZE = 80.0f;
    public static float S_FIGHTTIME = 90.0f;
    public static float S_MOVINGSPEED = 200.0f;
    public static float S_SHAKEBIG = 1.0f;
    public static float S_SHAKESMALL = 0.5f;
    public static float S_MINDISTANCE = 100.0f;
}

public class FightBufferType
{
    public static byte S_NENGLIANG = 1;
    /// <summary>
    /// No initializer, so S_HP is 0.
    /// </summary>
    public static byte S_HP;
}

/// <summary>
/// Attack pattern codes read from config into ubi_.attackType_ and used by ResetAttackCount and
/// GetNextAttack; S_ZERO has no initializer and is 0.
/// </summary>
public class AttackType
{
    public static byte S_ZERO;
    public static byte S_FIRST = 1;
    public static byte S_SECOND = 2;
    public static byte S_THIRD = 3;
    public static byte S_FOURTH = 4;
    public static byte S_FIFTH = 5;
    public static byte S_SIXST = 6;
    public static byte S_SEVEN = 7;
    public static byte S_EIGHT = 8;
    public static byte S_NINTH = 9;

}

   

/// <summary>
/// S_COMMON is 0 and the four skills are 1 to 4; skill n lives at skillInfos_[n-1].
/// </summary>
public class WhatSkill
{
    public static byte S_COMMON;
    public static byte S_FIRST = 1;
    public static byte S_SECOND = 2;
    public static byte S_THIRD = 3;
    public static byte S_FOURTH = 4;
}

public class FightPos
{
    /// <summary>
    /// Vector2 is a struct held in this field, so LoadFightPosData can set x and y on it directly.
    /// </summary>
    public Vector2 screen_;
    /// <summary>
    /// Together with pos_ and sort_ this forms the key GetFightPos searches on.
    /// </summary>
    public byte lr_;
    public byte pos_;
    public byte sort_;
}


public class TempFighterInfo
{
    public UInt32 level_;
    public UInt32 zhanweiId_;
    public UnitMainInfo umi_;
    public PutongGongjiInfo pgi_;
    public UnitBaseInfo ubi_;

    public List<FighterSkillInfo> fsi_;
}


#endregion


public class FightData
{
    private static List<FightPos> fightPosData_;
    private static List<TempFighterInfo> fighterInfoData_;

    /// <summary>
    /// Must run before either GetFightPos overload, since fightPosData_ is null until
    /// LoadFightPosData fills it.
    /// </summary>
    public static void Load()
    {
        LoadFightPosData();
    }

    /// <summary>
    /// Returns the first position whose lr_, pos_ and sort_ all match, or null when none does.
    /// </summary>
    public static FightPos GetFightPos( byte lr, byte pos, byte sort )
    {
        foreach ( var fp in fightPosData_ )
        {
            if ( fp.lr_ == lr && fp.pos_ == pos && fp.sort_ == sort )
            {
                return fp;
            }
        }

        return null;
    }

    public static FightPos GetFightPos( UInt32 index )
    {
        // The index is 1-based and follows the order of the XML file: index 1 gives the first
        // entry. Index 0 wraps to UInt32.MaxValue and Convert.ToInt32 throws OverflowException.
        return fightPosData_[Convert.ToInt32( index-1 )];
    }

    /// <summary>
    /// Maps a running attack count to the next skill by taking it modulo the pattern's cycle
    /// length. For S_FIRST the cycle is 6: remainders 1, 3 and 5 give skills 2, 3 and 4 and even
    /// remainders give S_COMMON, so count 7 gives S_SECOND.
    /// </summary>
    public static byte GetNextAttack( byte attackType, uint count )
    {
        if ( attackType == AttackType.S_ZERO )
        {
            return WhatSkill.S_COMMON;
        }
        if ( attackType == AttackType.S_FIRST )
        {
            // The remainder is below the cycle length (at most 8), so the byte conversion cannot
            // overflow.
            byte leaveC = Convert.ToByte( count % 6 );
            if ( leaveC == 1 )
            {
                return WhatSkill.S_SECOND;
            }
            if ( leaveC == 3 )
            {
                return WhatSkill.S_THIRD;
            }
            if ( leaveC == 5 )
            {
                return WhatSkill.S_FOURTH;
            }
            return WhatSkill.S_COMMON;
        }

        if ( attackType == AttackType.S_SECOND )
        {
            byte leaveC = Convert.ToByte( count % 3 );
            if ( leaveC == 0 )
            {
                return WhatSkill.S_SECOND;
            }
            if ( leaveC == 1 )
            {
                return WhatSkill.S_THIRD;
            }
            return WhatSkill.S_COMMON;
        }

        if ( attackType == AttackType.S_THIRD )
        {
            // Cycle of 9 with the special skills at 0, 3 and 6; count 12 leaves 3 and gives
            // S_THIRD.
            byte leaveC = Convert.ToByte( count % 9 );
            if ( leaveC == 0 )
            {
                return WhatSkill.S_SECOND;
            }
            if ( leaveC == 3 )
            {
                return WhatSkill.S_THIRD;
            }
            if ( leaveC == 6 )
            {
                return WhatSkill.S_FOURTH;
            }
            return WhatSkill.S_COMMON;
        }
        if ( attackType == AttackType.S_FOURTH )
        {
            byte leaveC = Convert.ToByte( count % 6 );
            if ( leaveC == 0 )
            {
                return WhatSkill.S_SECOND;
            }
            if ( leaveC == 2 )
            {
                return WhatSkill.S_THIRD;
            }
            if ( leaveC == 4 )
            {
                return WhatSkill.S_FOURTH;
            }
            return WhatSkill.S_COMMON;
        }
        if ( attackType == AttackType.S_FIFTH )
        {
            // Same cycle of 9 shifted by two: remainders 2, 5 and 8 give skills 2, 3 and 4.
            byte leaveC = Convert.ToByte( count % 9 );
            if ( leaveC == 2 )
            {
                return WhatSkill.S_SECOND;
            }
            if ( leaveC == 5 )
            {
                return WhatSkill.S_THIRD;
            }
            if ( leaveC == 8 )
            {
                return WhatSkill.S_FOURTH;
            }
            return WhatSkill.S_COMMON;
        }
        if ( attackType == AttackType.S_SIXST )
        {
            byte leaveC = Convert.ToByte( count % 3 );
            if ( leaveC == 0 )
            {
                return WhatSkill.S_SECOND;
            }
            if ( leaveC == 1 )
            {
                return WhatSkill.S_THIRD;
            }
            
            return WhatSkill.S_COMMON;
        }
        if ( attackType == AttackType.S_SEVEN )
        {
            // Every remainder of 3 is handled, so this branch always returns before the checks
            // below.
            byte leaveC = Convert.ToByte( count % 3 );
            if ( leaveC == 0 )
            {
                return WhatSkill.S_COMMON;
            }
            if ( leaveC == 1 )
            {
                return WhatSkill.S_SECOND;
            }
            if (leaveC == 2)
            {
                return WhatSkill.S_THIRD;
            }


        }
        if (attackType == AttackType.S_EIGHT)
        {
            // Every remainder of 6 is handled: 0 gives skill 4, 2 gives skill 2, 3 gives skill 3
            // and the rest give S_COMMON.
            byte leaveC = Convert.ToByte(count % 6);
            if (leaveC == 1 || leaveC == 5 || leaveC==4)
            {
                return WhatSkill.S_COMMON;
            }
            if (leaveC == 0)
            {
                return WhatSkill.S_FOURTH;
            }
            if (leaveC == 2)
            {
                return WhatSkill.S_SECOND;
            }
            if (leaveC == 3)
            {
                return WhatSkill.S_THIRD;
            }

        }
        // Ignores the count and always picks the second skill.
        if (attackType == AttackType.S_NINTH)
        {
            return WhatSkill.S_SECOND;
        }

        return WhatSkill.S_COMMON;
    }

    private static void LoadFighterData()
    {
     

    }

    private static void LoadFightPosData()
    {

        fightPosData_ = new List<FightPos>();
        // Loads the XmlData/fight_pos resource and parses its string form as XML.
        string textFile = Resources.Load( "XmlData/fight_pos" ).ToString();
        XmlDocument docs = new XmlDocument();
        // With no resolver, external entities and DTDs referenced by the file are not fetched.
        docs.XmlResolver = null;
        docs.LoadXml( textFile );
        XmlElement root = docs.DocumentElement;
        // Each child of the root is cast to XmlElement, so a non-element child such as a comment
        // throws InvalidCastException; each element must have screenX, screenY, lr, pos and sort
        // children, or the indexer returns null and reading InnerText throws.
        for ( XmlElement element = (XmlElement)root.FirstChild; element != null; element = (XmlElement)element.NextSibling )
        {
            FightPos newTemp = new FightPos();
            newTemp.screen_.x = XmlConvert.ToSingle( element["screenX"].InnerText );
            newTemp.screen_.y = XmlConvert.ToSingle( element["screenY"].InnerText );
            newTemp.lr_ = XmlConvert.ToByte( element["lr"].InnerText );
            newTemp.pos_ = XmlConvert.ToByte( element["pos"].InnerText );
            newTemp.sort_ = XmlConvert.ToByte( element["sort"].InnerText );
            // Entries are kept in file order, which the index overload of GetFightPos depends on.
            fightPosData_.Add( newTemp );
        }
    }
}
