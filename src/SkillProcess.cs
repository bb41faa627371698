/*
 * Advances running battle skills one step per call: DoAction picks a routine by rs.name_, and that
 * routine reads rs.time_, rs.isInit_ and a stage number kept in the float list rs.datas_ to decide
 * which single step, if any, runs now. A routine's first call sets isInit_, starts a Spine
 * animation and seeds datas_; later calls move to the next stage when rs.time_ passes sums of
 * skillInfo_.beforeUseTime_, useTime_ and parms_ entries. Damage steps scale a level-based base
 * value through fight_.CalAttackVal, then call CalXixue and HurtFighter. Routines finish by
 * setting isOver_ together with fight_.UseSkillOver or, in yadianna1 and tanke2,
 * fight_.removeSkills_.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Declares no fields; each routine keeps its progress only in the RunningSkill it receives, so two
/// fighters running the same skill keep separate timelines and separate datas_ slots.
/// </summary>
public class SkillProcess
{
    public SkillProcess()
    {
    }
    /// <summary>
    /// 战斗释放技能
    /// </summary>
    public static void DoAction(RunningSkill rs)
    {
        // Matching is an exact, case-sensitive string comparison on rs.name_; a name with no case
        // falls to default and the call has no effect, so that skill neither advances nor ends
        // here. In most routines one call performs at most one timed step, so the routine has to
        // be called again on later ticks to progress.
        switch (rs.name_)
        {
            // 坦克
            case "tanke2":
                tanke2(rs);
                break;
            // 大锡尔
            case "daxier2":
                daxier2(rs);
                break;
            case "daxier3":
                daxier3(rs);
                break;
            case "daxier1":
                daxier1(rs);
                break;
            // 包子
            case "baozi1":
                baozi1(rs);
                break;
            case "baozi2":
                baozi2(rs);
                break;
            // 陈国汉
            case "chenguohan1":
                chenguohan1(rs);
                break;
            case "chenguohan2":
                chenguohan2(rs);
                break;
            // 大门
            case "damen1":
                damen1(rs);
                break;
            case "damen2":
                damen2(rs);
                break;
            // 阿龙
            case "along1":
                along1(rs);
                break;
            case "along2":
                along2(rs);
                break;
            // 阿可
            case "aken1":
                aken1(rs);
                break;
            case "aken2":
                aken2(rs);
                break;
            case "aken3":
                aken3(rs);
                break;
            // 东掌
            case "dongzhang2":
                dongzhang2(rs);
                break;
            case "dongzhang3":
                dongzhang3(rs);
                break;
            case "dongzhang1":
                dongzhang1(rs);
                break;
            // 雅典娜
            case "yadianna2":
                yadianna2(rs);
                break;
            case "yadianna3":
                yadianna3(rs);
                break;
            case "yadianna1":
                yadianna1(rs);
                break;
            // 霸野
            case "baye1":
                baye1(rs);
                break;
            case "baye2":
                baye2(rs);
                break;
            case "baye3":
                baye3(rs);
                break;
            case "baye4":
                baye4(rs);
                break;
            // 曹提
            case "caoti1":
                caoti1(rs);
                break;
            case "caoti2":
                caoti2(rs);
                break;
            case "caoti3":
                caoti3(rs);
                break;
            case "caoti4":
                caoti4(rs);
                break;
            // 不知火舞
            case "buzhihuowu1":
                buzhihuowu1(rs);
                break;
            case "buzhihuowu2":
                buzhihuowu2(rs);
                break;
            case "buzhihuowu3":
                buzhihuowu3(rs);
                break;
            //库拉
            case "kula1":
                kula1(rs);
                break;
            case "kula2":
                kula2(rs);
                break;
            case "kula3":
                kula3(rs);
                break;
            default:
                break;
        }
    }
    #region 库拉
    // 库拉2 
    static void kula2(RunningSkill rs)
    {
        // Single shot after a wind-up. The useTime_ end check sits first, so once rs.time_ reaches
        // useTime_ the skill closes on that call whatever its stage; if parms_[0] is not below
        // useTime_, the shot never fires at all.
        if (rs.time_ >= rs.skillInfo_.useTime_)
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
        // First call: datas_[0] becomes the fired flag, 0 until the shot happens, and the
        // animation length is the whole useTime_ rather than beforeUseTime_.
        if (!rs.isInit_)
        {
            rs.isInit_ = true;
            rs.datas_.Add(0);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s201, false, rs.skillInfo_.useTime_);
            return;
        }
        // 发射寒光弹
        if (rs.time_ >= (float)rs.skillInfo_.parms_[0] && rs.datas_[0] == 0)
        {
            // The target is chosen when the shot fires, not at start, so it is whoever
            // FindAttackTarget returns at that moment; with no target the skill ends early and the
            // flag stays 0.
            FighterInfo target = rs.fight_.FindAttackTarget(rs.from_);
            if (target == null)
            {
                rs.fight_.UseSkillOver(rs);
                rs.isOver_ = true;
                return;
            }
            // Base amount is baseValues_[0] + level_ × addValueEveryLevels_[0]; with 120, level 7
            // and 4.5 that is 151.5, which Convert.ToUInt32 rounds to the even neighbour 152. A
            // sum below -0.5 would throw OverflowException, so table values have to keep it
            // non-negative.
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
            // 计算输出
            hurtVal = rs.fight_.CalAttackVal(rs.from_, target, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
            // CalXixue is given the amount already returned by CalAttackVal, the same figure
            // HurtFighter then applies, so both see the per-target value rather than the table
            // base.
            rs.fight_.CalXixue(rs.from_, hurtVal, rs.skillInfo_.hurtType_);
            rs.fight_.HurtFighter(rs.from_, target, hurtVal, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
            // 冰冻敌方
            SkillManager.kula3Skill(target, rs.skillInfo_.parms_[1]);
            // S_FAINT lasts parms_[1], the same duration handed to SkillManager.kula3Skill just
            // above, so the effect and the state run together; SkillManager.STATE_ICE goes into
            // infos_ as the state's tag.
            StateInfo si = new StateInfo(0, FighterState.S_FAINT, rs.skillInfo_.parms_[1]);
            si.target_ = target;
            si.infos_.Add(SkillManager.STATE_ICE);
            target.AddState(si);
            // The flag makes the shot run once; later calls only wait for the useTime_ check at
            // the top.
            rs.datas_[0] = 1;
        }
    }
    // 库拉1 
    static void kula1(RunningSkill rs)
    {
        // Area freeze with a delayed hit. Once set up, datas_ holds: [0] stage (0 wind-up, 1
        // frozen, 2 hit done), [1] end flag, [2] a zero placeholder, [3] number of frozen enemies,
        // [4..] their positions from IndexOfFighter. Timeline: wind-up of beforeUseTime_, freeze
        // lasting parms_[0], hit at beforeUseTime_ + parms_[0], end parms_[1] after that.
        if (!rs.isInit_)
        {
            rs.isInit_ = true;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s101, false, rs.skillInfo_.beforeUseTime_);
            rs.datas_.Add(0);
            // S_CANTBREAK spans wind-up, freeze and tail (beforeUseTime_ + parms_[0] + parms_[1]),
            // matching the end threshold below, so the caster holds that state for the whole
            // skill.
            StateInfo si = new StateInfo(0f, FighterState.S_CANTBREAK, rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[0] + rs.skillInfo_.parms_[1]);
            rs.from_.AddState(si);
            // 释放大招技能名字显示
            SkillManager.PreBigSkillEffect(rs.from_, 0f, 0f);

            return;
        }
        // Wind-up over: the fighter leaves needStopFighters_ (Remove has no effect if it is
        // absent) and each enemy not in S_DEATH gets one freeze roll.
        if (rs.datas_[0] == 0 && rs.time_ >= rs.skillInfo_.beforeUseTime_)
        {
            rs.datas_[0] = 1;
            SkillManager.kulaBigSkill(rs.from_);
            FightPanel.instance_.fight_.needStopFighters_.Remove(rs.from_);
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            List<int> freezeIndexs = new List<int>();
            foreach (FighterInfo tEnemy in enemys)
            {
                if (tEnemy.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                // Chance out of 10000: full when the skill level_ is at least the enemy's
                // ubi_.level_, otherwise cut by parms_[2] per level of gap and clamped at 0. With
                // level_ 20, enemy 25 and parms_[2] 1500: 10000 - 5 × 1500 = 2500; with a gap of 8
                // the result -2000 is clamped to 0.
                int radio = 0;
                if (rs.level_ >= tEnemy.ubi_.level_)
                {
                    radio = 10000;
                }
                else
                {
                    radio = (int)(10000f - (float)(tEnemy.ubi_.level_ - rs.level_) * rs.skillInfo_.parms_[2]);
                    if (radio < 0)
                    {
                        radio = 0;
                    }
                }
                // The roll succeeds when radio is at least the draw, so a radio of 2500 accepts
                // draws 0 to 2500, and a clamped radio of 0 still accepts a draw of 0.
                int val = MyRandom.Range(0, 10000);
                if (radio >= val)
                {
                    // Frozen enemies get S_FAINT for parms_[0], the same span the caster's s102
                    // animation plays before the hit step; their positions are kept so the hit
                    // reaches only them.
                    StateInfo si = new StateInfo(0f, FighterState.S_FAINT, rs.skillInfo_.parms_[0]);
                    si.target_ = tEnemy;
                    si.infos_.Add(SkillManager.STATE_ICE);
                    tEnemy.AddState(si);
                    freezeIndexs.Add(rs.fight_.IndexOfFighter(tEnemy));
                }
            }
            // These two zeros fill slots [1] and [2] so the count lands at [3] and the positions
            // start at [4], the offsets the hit step reads back.
            rs.datas_.Add(0);
            rs.datas_.Add(0);
            rs.datas_.Add(freezeIndexs.Count);
            // Positions are stored as floats in datas_ and turned back with Convert.ToInt32 in the
            // hit step; small whole numbers survive that round trip unchanged.
            for (byte i = 0; i < freezeIndexs.Count; i++)
            {
                rs.datas_.Add(freezeIndexs[i]);
            }
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s102, false, rs.skillInfo_.parms_[0]);

            return;
        }
        // Hit step, once: reads the count at [3], rebuilds the position list from slot [4] onward
        // and damages those enemies only.
        if (rs.time_ >= rs.skillInfo_.parms_[0] + rs.skillInfo_.beforeUseTime_ && rs.datas_[0] == 1)
        {
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s103, false, rs.skillInfo_.parms_[0]);
            int num = (int)rs.datas_[3];
            List<int> indexs = new List<int>();
            for (byte i = 4; i < num + 4; i++)
            {
                indexs.Add(Convert.ToInt32(rs.datas_[i]));
            }
            // The stored positions index the list GetEnemies returns now, so they rely on
            // IndexOfFighter numbering fighters in that same list order. There is no S_DEATH check
            // here, so each recorded entry is hit whatever its current state.
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            // One base amount serves all frozen targets; CalAttackVal turns it into a per-target
            // value before CalXixue and HurtFighter see it.
            uint hurtOri = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
            for (byte i = 0; i < num; i++)
            {
                uint hurt = rs.fight_.CalAttackVal(rs.from_, enemys[indexs[i]], rs.skillInfo_.hurtType_, hurtOri, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurt, rs.skillInfo_.hurtType_);
                rs.fight_.HurtFighter(rs.from_, enemys[indexs[i]], hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
            }
            // Stage 2 closes this block; the end is handled separately through the flag in slot
            // [1].
            rs.datas_[0] = 2;
            return;
        }
        // End step, guarded by slot [1] instead of the stage so it fires once; with beforeUseTime_
        // 1.2, parms_[0] 2.0 and parms_[1] 0.5 it runs at 3.7.
        if (rs.time_ >= rs.skillInfo_.parms_[1] + rs.skillInfo_.parms_[0] + rs.skillInfo_.beforeUseTime_ && rs.datas_[1] == 0)
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            rs.datas_[1] = 1;
        }
    }
    // 库拉3 寒冬
    static void kula3(RunningSkill rs)
    {
        // Ranged area shot: closes on the first call at or past useTime_, otherwise fires once at
        // parms_[0]; datas_[0] is the fired flag as in kula2.
        if (rs.time_ >= rs.skillInfo_.useTime_)
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
        if (!rs.isInit_)
        {
            rs.isInit_ = true;
            rs.datas_.Add(0);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s301, false, rs.skillInfo_.useTime_);
            return;
        }
        // 发射寒冬弹
        if (rs.time_ >= (float)rs.skillInfo_.parms_[0] && rs.datas_[0] == 0)
        {
            // The area is built around the FindAttackTarget result with range value parms_[1]
            // converted by Convert.ToUInt32, and only enemies from GetEnemies are candidates.
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            FighterInfo target = rs.fight_.FindAttackTarget(rs.from_);
            List<FighterInfo> targets = rs.fight_.GetRangeTargets(target, enemys, Convert.ToUInt32(rs.skillInfo_.parms_[1]));
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
            // Each candidate not in S_DEATH gets SkillManager.kula2Skill and the shared base
            // amount, scaled per target by CalAttackVal.
            foreach (FighterInfo tTarget in targets)
            {
                if (tTarget.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                // 计算输出
                SkillManager.kula2Skill(rs.from_, tTarget);
                uint hurt = rs.fight_.CalAttackVal(rs.from_, tTarget, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurt, rs.skillInfo_.hurtType_);
                rs.fight_.HurtFighter(rs.from_, tTarget, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);

            }
            // The flag blocks a second shot; the rest of the time until useTime_ is only waiting.
            rs.datas_[0] = 1;
            return;
        }
    }
    #endregion
    #region 不知火舞
    // 不知火舞3 飞吻
    static void buzhihuowu3(RunningSkill rs)
    {
        // Area hit after a wind-up. The end check (stage 1 and beforeUseTime_ + parms_[0] reached)
        // is tested before the fire check, and both depend on datas_[0], so one call never fires
        // and ends together.
        if (!rs.isInit_)
        {
            rs.isInit_ = true;
            rs.datas_.Add(0);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s301, false, rs.skillInfo_.beforeUseTime_);
            return;
        }
        if (rs.datas_[0] == 1 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[0])
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
        // Fire step at beforeUseTime_: the stage moves to 1 before anything else, so the end timer
        // applies even when no target exists.
        if (rs.time_ >= rs.skillInfo_.beforeUseTime_ && rs.datas_[0] == 0)
        {
            rs.datas_[0] = 1;
            SkillManager.buzhihuowu3Skill(rs.from_);
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            FighterInfo target = rs.fight_.FindAttackTarget(rs.from_);
            // With no target or an empty enemy list the follow-through animation still plays for
            // parms_[0] and the skill ends through the check above, dealing no damage.
            if (target == null || enemys.Count == 0)
            {
                SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s302, false, rs.skillInfo_.parms_[0]);
                return;
            }
            // Candidates are enemies within range value parms_[1] of the chosen target; each one
            // not in S_DEATH takes the shared base amount after CalAttackVal.
            List<FighterInfo> targets = rs.fight_.GetRangeTargets(target, enemys, Convert.ToUInt32(rs.skillInfo_.parms_[1]));
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
            foreach (FighterInfo tTarget in targets)
            {
                if (tTarget.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                // 计算输出
                uint hurt = rs.fight_.CalAttackVal(rs.from_, tTarget, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurt, rs.skillInfo_.hurtType_);
                rs.fight_.HurtFighter(rs.from_, tTarget, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
            }
            // The follow-through length parms_[0] equals the gap before the end check, so the
            // animation and the skill finish together.
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s302, false, rs.skillInfo_.parms_[0]);
            return;
        }
    }
    // 不知火舞1
    static void buzhihuowu1(RunningSkill rs)
    {
        // Move-out-and-return big skill, stage in datas_[0] from 0 to 5. After stage 2, datas_
        // holds: [1] travel time to the FindXTarget fighter, [2] travel time to the
        // FindNearestTarget fighter, [3] and [4] the start x and y. Travel times are distance /
        // parms_[0]; 600 units at speed 1200 gives 0.5.
        if (!rs.isInit_)
        {
            SkillManager.PreBigSkillEffect(rs.from_, 0f, 0f);
            rs.isInit_ = true;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s101, false, rs.skillInfo_.beforeUseTime_);
            rs.datas_.Add(0);
            return;
        }
        // Wind-up done: the fighter leaves needStopFighters_ and the effect starts, lasting
        // parms_[2] plus the current travel time to the FindXTarget fighter.
        if (rs.datas_[0] == 0 && rs.time_ >= rs.skillInfo_.beforeUseTime_)
        {
            FightPanel.instance_.fight_.needStopFighters_.Remove(rs.from_);
            Vector3 cur = rs.from_.ctrl_.transform.localPosition;
            FighterInfo target = rs.fight_.FindXTarget(rs.from_);
            // FindXTarget's result is dereferenced directly, so it has to return a fighter
            // whenever this skill runs.
            float yunxintime = UtilManager.Distance(cur, target.ctrl_.transform.localPosition) / rs.skillInfo_.parms_[0];
            SkillManager.buzhihuowuBigSkill(rs.from_, rs.skillInfo_.parms_[2] + yunxintime);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s102, false, rs.skillInfo_.parms_[2]);
            rs.datas_[0] = 1;
            return;
        }
        // After parms_[2], both travel times are recomputed from current positions, so they can
        // differ from the value given to the effect; the caster then moves onto the FindXTarget
        // fighter's own position in slot [1] seconds, with S_MOVING for the same span.
        if (rs.datas_[0] == 1 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[2])
        {
            Vector3 cur = rs.from_.ctrl_.transform.localPosition;
            FighterInfo target = rs.fight_.FindXTarget(rs.from_);
            float yunxintime = UtilManager.Distance(cur, target.ctrl_.transform.localPosition) / rs.skillInfo_.parms_[0];
            rs.datas_.Add(yunxintime);
            FighterInfo nearestTarget = rs.fight_.FindNearestTarget(rs.from_);
            float farYunxinTime = UtilManager.Distance(cur, nearestTarget.ctrl_.transform.localPosition) / rs.skillInfo_.parms_[0];
            rs.datas_.Add(farYunxinTime);
            rs.datas_.Add(cur.x);
            rs.datas_.Add(cur.y);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s103, false, yunxintime);
            StateInfo si = new StateInfo(0, FighterState.S_MOVING, yunxintime);
            rs.from_.AddState(si);
            rs.from_.ctrl_.GetComponent<MoveCtrl>().MoveTo(target.ctrl_.transform.localPosition, yunxintime);
            rs.datas_[0] = 2;
            return;
        }
        // Damage comes once slot [2], the travel time to the nearest target, has passed since the
        // move began, not when the move ends; each enemy not in S_DEATH is hit with the base
        // amount.
        if (rs.datas_[0] == 2 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[2] + rs.datas_[2])
        {
            rs.datas_[0] = 3;
            // The (uint) cast truncates where most routines here round: 150.9 becomes 150 here but
            // 151 through Convert.ToUInt32.
            uint ori = (uint)(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
            List<FighterInfo> enemies = rs.fight_.GetEnemies(rs.from_);
            foreach (FighterInfo tEnemy in enemies)
            {
                if (tEnemy.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                uint hurtVal = rs.fight_.CalAttackVal(rs.from_, tEnemy, rs.skillInfo_.hurtType_, ori, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurtVal, rs.skillInfo_.hurtType_);
                rs.fight_.HurtFighter(rs.from_, tEnemy, hurtVal, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
            }
        }
        // The damage block above does not return, so this stage 3 step can run in the same call;
        // it waits for slot [1], the travel time to the FindXTarget fighter, then turns the Unit
        // child and moves back to the saved start over that same time.
        if (rs.datas_[0] == 3 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[2] + rs.datas_[1])
        {
            rs.datas_[0] = 4;
            // The start point comes from slots [3] and [4]; z is the current z, which no step here
            // changes.
            Vector3 start = new Vector3(rs.datas_[3], rs.datas_[4], rs.from_.ctrl_.transform.localPosition.z);
            // 更换方向变身
            if (rs.from_.type_ == FighterType.S_SELF)
            {
                // Facing depends on side: S_SELF fighters get one rotation value and others the
                // other; stage 4 swaps the two back.
                rs.from_.ctrl_.transform.Find("Unit").localRotation = new Quaternion(0f, 180f, 0f, 0f);
            }
            else
            {
                rs.from_.ctrl_.transform.Find("Unit").localRotation = new Quaternion(0f, 0f, 0f, 0f);
            }
            float transformTime = rs.datas_[1];
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s103, false, transformTime);
            StateInfo si = new StateInfo(0, FighterState.S_MOVING, transformTime);
            rs.from_.AddState(si);
            rs.from_.ctrl_.GetComponent<MoveCtrl>().MoveTo(start, transformTime);
            return;
        }
        // Back at the start after two legs of slot [1]: facing is restored and s104 loops for
        // parms_[1].
        if (rs.datas_[0] == 4 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[2] + 2 * rs.datas_[1])
        {
            // 更换方向
            if (rs.from_.type_ == FighterType.S_SELF)
            {
                rs.from_.ctrl_.transform.Find("Unit").localRotation = new Quaternion(0f, 0f, 0f, 0f);
            }
            else
            {
                rs.from_.ctrl_.transform.Find("Unit").localRotation = new Quaternion(0f, 180f, 0f, 0f);
            }
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s104, true, rs.skillInfo_.parms_[1]);
            rs.datas_[0] = 5;
            return;
        }
        // Ends at beforeUseTime_ + parms_[2] + 2 × slot [1] + parms_[1]; with 1.0, 0.8, a travel
        // time of 0.5 and 0.6 that is 3.4.
        if (rs.datas_[0] == 5 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[2] + 2 * rs.datas_[1] + rs.skillInfo_.parms_[1])
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
    }
    // 不知火舞2
    static void buzhihuowu2(RunningSkill rs)
    {
        // Hits each enemy from GetEnemies not in S_DEATH once at beforeUseTime_, with no range
        // filter; as in buzhihuowu3 the end check precedes the fire check and both read datas_[0].
        if (!rs.isInit_)
        {
            rs.isInit_ = true;
            rs.datas_.Add(0);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s201, false, rs.skillInfo_.beforeUseTime_);
            return;
        }
        if (rs.datas_[0] == 1 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[0])
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
        if (rs.time_ >= rs.skillInfo_.beforeUseTime_ && rs.datas_[0] == 0)
        {
            rs.datas_[0] = 1;
            // The effect starts before the enemy loop, so it plays even when no enemy is left
            // alive.
            SkillManager.buzhihuowu2Skill(rs.from_);
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
            foreach (FighterInfo tTarget in enemys)
            {
                if (tTarget.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                // 计算输出
                uint hurt = rs.fight_.CalAttackVal(rs.from_, tTarget, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurt, rs.skillInfo_.hurtType_);
                rs.fight_.HurtFighter(rs.from_, tTarget, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
            }
            // s202 runs parms_[0], the same gap the end check waits for.
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s202, false, rs.skillInfo_.parms_[0]);
            return;
        }
    }
    #endregion
    #region 曹提
    // 曹提4
    static void caoti4(RunningSkill rs)
    {
        // Jump strike timed only by parms_: s401 for parms_[0], s402 for parms_[1], the strike
        // with s403 for parms_[2], s404 for parms_[3], then the return. With 0.3, 0.5, 0.4 and 0.6
        // the strike lands at 0.8 and the skill ends at 1.8; beforeUseTime_ is not read.
        if (!rs.isInit_)
        {
            rs.isInit_ = true;
            rs.datas_.Add(0);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s401, false, rs.skillInfo_.parms_[0]);
            return;
        }
        // caoti4Skill receives parms_[1], the same length s402 plays, so the effect ends as the
        // strike step begins.
        if (rs.datas_[0] == 0 && rs.time_ >= rs.skillInfo_.parms_[0])
        {
            rs.datas_[0] = 1;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s402, false, rs.skillInfo_.parms_[1]);
            SkillManager.caoti4Skill(rs.from_, rs.skillInfo_.parms_[1]);
            return;
        }
        // Strike: the start x is saved in datas_[1] before the caster is placed at the FindXTarget
        // fighter's x with a move time of 0, keeping its own y and z.
        if (rs.datas_[0] == 1 && rs.time_ >= rs.skillInfo_.parms_[0] + rs.skillInfo_.parms_[1])
        {
            rs.from_.ctrl_.transform.parent.Find("fightBG").GetComponent<ShakeCtrl>().SetTime(FightConst.S_SHAKEBIG);
            rs.datas_[0] = 2;
            rs.datas_.Add(rs.from_.ctrl_.transform.localPosition.x);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s403, false, rs.skillInfo_.parms_[2]);
            FighterInfo target = rs.fight_.FindXTarget(rs.from_);
            Vector3 newPos = new Vector3(target.ctrl_.transform.localPosition.x, rs.from_.ctrl_.transform.localPosition.y, rs.from_.ctrl_.transform.localPosition.z);
            rs.from_.ctrl_.GetComponent<MoveCtrl>().MoveTo(newPos, 0);
            // The damage area is range value parms_[4] around the FindXTarget fighter, not around
            // the caster.
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            List<FighterInfo> ens = rs.fight_.GetRangeTargets(target, enemys, (uint)rs.skillInfo_.parms_[4]);
            // (uint) truncates the base sum rather than rounding it as Convert.ToUInt32 does.
            uint hurtVal = (uint)(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
            foreach (FighterInfo en in ens)
            {
                if (en.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                uint hurt = rs.fight_.CalAttackVal(rs.from_, en, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurt, rs.skillInfo_.hurtType_);
                rs.fight_.HurtFighter(rs.from_, en, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
            }
            return;
        }
        if (rs.datas_[0] == 2 && rs.time_ >= rs.skillInfo_.parms_[0] + rs.skillInfo_.parms_[1] + rs.skillInfo_.parms_[2])
        {
            rs.datas_[0] = 3;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s404, false, rs.skillInfo_.parms_[3]);
            return;
        }
        // Return: back to the saved x with time 0; y is taken from the current position, which the
        // strike step left unchanged.
        if (rs.datas_[0] == 3 && rs.time_ >= rs.skillInfo_.parms_[0] + rs.skillInfo_.parms_[1] + rs.skillInfo_.parms_[2] + rs.skillInfo_.parms_[3])
        {
            Vector3 newPos = new Vector3(rs.datas_[1], rs.from_.ctrl_.transform.localPosition.y, rs.from_.ctrl_.transform.localPosition.z);
            rs.from_.ctrl_.GetComponent<MoveCtrl>().MoveTo(newPos, 0);
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
    }
    // 曹提3
    static void caoti3(RunningSkill rs)
    {
        // Two area pulses around the caster. The first fires only while rs.time_ is in [parms_[0],
        // parms_[1]) with datas_[0] at 0, the second once rs.time_ reaches parms_[1] with
        // datas_[0] at 1, and datas_[0]++ links them. A call landing at or past parms_[1] before
        // the first pulse matches neither branch, so neither pulse runs.
        if (rs.time_ >= rs.skillInfo_.useTime_)
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
        if (!rs.isInit_)
        {
            rs.isInit_ = true;
            rs.datas_.Add(0);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s301, false, rs.skillInfo_.parms_[0]);
            // S_CANTBREAK lasts the full useTime_, matching the end check at the top.
            StateInfo si = new StateInfo(0f, FighterState.S_CANTBREAK, rs.skillInfo_.useTime_);
            rs.from_.AddState(si);
            SkillManager.caoti3Skill(rs.from_);
            return;
        }
        if ((rs.time_ >= rs.skillInfo_.parms_[0] && rs.time_ < rs.skillInfo_.parms_[1] && rs.datas_[0] == 0) ||
            (rs.time_ >= rs.skillInfo_.parms_[1] && rs.datas_[0] == 1))
        {
            if (rs.datas_[0] == 0)
            {
                SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s302, false, rs.skillInfo_.parms_[1]);
            }
            else
            {
                // The second pulse's animation length is useTime_ - parms_[1] - parms_[0]; with
                // 2.0, 0.8 and 0.3 that gives 0.9.
                SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s303, false, rs.skillInfo_.useTime_ - rs.skillInfo_.parms_[1] - rs.skillInfo_.parms_[0]);
            }
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            FighterInfo target = rs.fight_.FindAttackTarget(rs.from_);
            // Range value parms_[2] is centred on the caster itself.
            List<FighterInfo> targets = rs.fight_.GetRangeTargets(rs.from_, enemys, Convert.ToUInt32(rs.skillInfo_.parms_[2]));
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
            foreach (FighterInfo tTarget in targets)
            {
                if (tTarget.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                // 计算输出
                uint hurt = rs.fight_.CalAttackVal(rs.from_, tTarget, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurt, rs.skillInfo_.hurtType_);
                rs.fight_.HurtFighter(rs.from_, tTarget, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
                // 降低敌人防御力
                int temp = (int)(tTarget.ubi_.wulihujia_ * rs.skillInfo_.parms_[3]);
                // The cut is wulihujia_ × parms_[3], truncated to int and passed negated together
                // with parms_[4] and 18; wulihujia_ 200 and parms_[3] 0.25 give -50. A target
                // caught by both pulses receives two such entries.
                TempAddInfo tai = new TempAddInfo(rs.skillInfo_.parms_[4], 18, -temp);
                tTarget.AddTempProperty(tai);
            }
            // Counts pulses: 0 to 1 after the first, 1 to 2 after the second, after which neither
            // branch matches and only the useTime_ end remains.
            rs.datas_[0]++;
        }
    }
    // 曹提1
    static void caoti1(RunningSkill rs)
    {
        // Big skill in four timed phases, all from parms_: s101 for parms_[0], effect and s102 for
        // parms_[1], s103 for parms_[2], then damage with s104 for parms_[3], ending at the sum of
        // the four.
        if (!rs.isInit_)
        {
            rs.isInit_ = true;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s101, false, rs.skillInfo_.parms_[0]);
            // 释放大招技能名字显示
            SkillManager.PreBigSkillEffect(rs.from_, 0f, 0f);
            rs.datas_.Add(0);
            return;
        }
        // PreCaotiBigSkill is given parms_[1], the length of the s102 that starts with it.
        if (rs.datas_[0] == 0 && rs.time_ >= rs.skillInfo_.parms_[0])
        {
            SkillManager.PreCaotiBigSkill(rs.from_, rs.skillInfo_.parms_[1]);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s102, false, rs.skillInfo_.parms_[1]);
            rs.datas_[0] = 1;
            return;
        }
        // The fighter leaves needStopFighters_ only here, after two phases, later than in routines
        // that do it at the end of the wind-up.
        if (rs.datas_[0] == 1 && rs.time_ >= rs.skillInfo_.parms_[0] + rs.skillInfo_.parms_[1])
        {
            FightPanel.instance_.fight_.needStopFighters_.Remove(rs.from_);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s103, false, rs.skillInfo_.parms_[2]);
            rs.datas_[0] = 2;
            return;
        }
        // Damage phase: each enemy not in S_DEATH is hit once with the truncated base amount.
        if (rs.datas_[0] == 2 && rs.time_ >= rs.skillInfo_.parms_[0] + rs.skillInfo_.parms_[1] + rs.skillInfo_.parms_[2])
        {
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s104, false, rs.skillInfo_.parms_[3]);
            rs.datas_[0] = 3;
            uint hurtVal = (uint)(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            foreach (FighterInfo tTarget in enemys)
            {
                if (tTarget.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                // 计算输出
                uint hurt = rs.fight_.CalAttackVal(rs.from_, tTarget, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurt, rs.skillInfo_.hurtType_);
                rs.fight_.HurtFighter(rs.from_, tTarget, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
            }
            return;
        }
        if (rs.datas_[0] == 3 && rs.time_ >= rs.skillInfo_.parms_[0] + rs.skillInfo_.parms_[1] + rs.skillInfo_.parms_[2] + rs.skillInfo_.parms_[3])
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }

    }
    // 曹提2
    static void caoti2(RunningSkill rs)
    {
        // Three-hit combo on one enemy. After the first call datas_ holds: [0] stage, [1] target
        // position from IndexOfFighter, [2] and [3] start x and y, [4] move time. With move 0.6
        // and parms_[1..4] 0.3, 0.2, 0.2, 0.5, the hits land at 0.9, 1.1 and 1.3 and the return at
        // 1.8.
        if (!rs.isInit_)
        {
            // isInit_ and the stage slot are set before the target check, so the early end with no
            // target happens after both exist.
            rs.isInit_ = true;
            rs.datas_.Add(0);
            FighterInfo target = rs.fight_.FindAttackTarget(rs.from_);
            if (target == null)
            {
                rs.fight_.UseSkillOver(rs);
                rs.isOver_ = true;
                return;
            }
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.go, true, 0);
            int index = rs.fight_.IndexOfFighter(target);
            // 移动到目标旁边
            Vector3 tarpos = target.ctrl_.transform.localPosition;
            // The stop point is 100 units off the target: +100 in x when the target is S_SELF,
            // -100 otherwise.
            if (target.type_ == FighterType.S_SELF)
            {
                tarpos.x += 100f;
            }
            else
            {
                tarpos.x -= 100f;
            }
            // Move time is distance / parms_[0]; S_MOVING and MoveTo both use it, and slot [4]
            // keeps it as the base of each later threshold.
            float moveTime = UtilManager.Distance(tarpos, rs.from_.ctrl_.transform.localPosition) / rs.skillInfo_.parms_[0];
            StateInfo si = new StateInfo(0f, FighterState.S_MOVING, moveTime);
            rs.from_.AddState(si);
            rs.from_.ctrl_.GetComponent<MoveCtrl>().MoveTo(tarpos, moveTime);
            rs.datas_.Add(index);
            rs.datas_.Add(rs.from_.ctrl_.transform.localPosition.x);
            rs.datas_.Add(rs.from_.ctrl_.transform.localPosition.y);
            rs.datas_.Add(moveTime);
            // S_CANTBREAK covers move time + parms_[1] + parms_[3] + parms_[4], with the move time
            // read back from slot [4] just written.
            si = new StateInfo(0f, FighterState.S_CANTBREAK, rs.datas_[4] + rs.skillInfo_.parms_[1] + rs.skillInfo_.parms_[3] + rs.skillInfo_.parms_[4]);
            rs.from_.AddState(si);
            return;
        }
        if (rs.datas_[0] == 0 && rs.time_ >= rs.datas_[4])
        {
            rs.datas_[0] = 1;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s201, false, rs.skillInfo_.parms_[1]);
            return;
        }
        // Each hit resolves the target through the stored position in the current GetEnemies list;
        // a target in S_DEATH skips the damage, but the stage and animation have already advanced.
        if (rs.datas_[0] == 1 && rs.time_ >= rs.datas_[4] + rs.skillInfo_.parms_[1])
        {
            SkillManager.caoti2Skill_One(rs.from_);
            rs.datas_[0] = 2;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s202, false, rs.skillInfo_.parms_[2]);
            int index = (int)rs.datas_[1];
            FighterInfo target = rs.fight_.GetEnemies(rs.from_)[index];
            if (target.baseState_.state_ == FighterState.S_DEATH)
            {
                return;
            }
            // 计算输出
            uint hurt = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + (float)rs.skillInfo_.addValueEveryLevels_[0] * rs.level_);
            // Hit one uses index 0 of baseValues_ and addValueEveryLevels_, hits two and three use
            // indexes 1 and 2, so both tables need three entries.
            hurt = rs.fight_.CalAttackVal(rs.from_, target, rs.skillInfo_.hurtType_, hurt, rs.skillInfo_.attackScale_);
            rs.fight_.CalXixue(rs.from_, hurt, rs.skillInfo_.hurtType_);
            rs.fight_.HurtFighter(rs.from_, target, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);

            return;
        }
        if (rs.datas_[0] == 2 && rs.time_ >= rs.datas_[4] + rs.skillInfo_.parms_[1] + rs.skillInfo_.parms_[2])
        {
            SkillManager.caoti2Skill_Two(rs.from_);
            rs.datas_[0] = 3;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s203, false, rs.skillInfo_.parms_[3]);
            int index = (int)rs.datas_[1];
            FighterInfo target = rs.fight_.GetEnemies(rs.from_)[index];
            if (target.baseState_.state_ == FighterState.S_DEATH)
            {
                return;
            }
            // 计算输出
            uint hurt = Convert.ToUInt32(rs.skillInfo_.baseValues_[1] + (float)rs.skillInfo_.addValueEveryLevels_[1] * rs.level_);
            hurt = rs.fight_.CalAttackVal(rs.from_, target, rs.skillInfo_.hurtType_, hurt, rs.skillInfo_.attackScale_);
            rs.fight_.CalXixue(rs.from_, hurt, rs.skillInfo_.hurtType_);
            rs.fight_.HurtFighter(rs.from_, target, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
            return;

        }
        if (rs.datas_[0] == 3 && rs.time_ >= rs.datas_[4] + rs.skillInfo_.parms_[1] + rs.skillInfo_.parms_[2] + rs.skillInfo_.parms_[3])
        {
            SkillManager.caoti2Skill_Three(rs.from_);
            rs.datas_[0] = 4;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s204, false, rs.skillInfo_.parms_[4]);
            int index = (int)rs.datas_[1];
            FighterInfo target = rs.fight_.GetEnemies(rs.from_)[index];
            if (target.baseState_.state_ == FighterState.S_DEATH)
            {
                return;
            }
            // 计算输出
            uint hurt = Convert.ToUInt32(rs.skillInfo_.baseValues_[2] + (float)rs.skillInfo_.addValueEveryLevels_[2] * rs.level_);
            hurt = rs.fight_.CalAttackVal(rs.from_, target, rs.skillInfo_.hurtType_, hurt, rs.skillInfo_.attackScale_);
            rs.fight_.CalXixue(rs.from_, hurt, rs.skillInfo_.hurtType_);
            rs.fight_.HurtFighter(rs.from_, target, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
            return;
        }
        // Return to the saved start with MoveTo time 0, then end in the same call; z comes from
        // the current position.
        if (rs.datas_[0] == 4 && rs.time_ >= rs.datas_[4] + rs.skillInfo_.parms_[1] + rs.skillInfo_.parms_[2] + rs.skillInfo_.parms_[3] + rs.skillInfo_.parms_[4])
        {
            // 移动回来
            Vector3 curpos = new Vector3(rs.datas_[2], rs.datas_[3], rs.from_.ctrl_.transform.localPosition.z);
            rs.from_.ctrl_.GetComponent<MoveCtrl>().MoveTo(curpos, 0);
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
    }
    #endregion

    #region 霸野
    // 霸野4
    static void baye4(RunningSkill rs)
    {
        // Dash strike with a line hit. After stage 1 datas_ holds: [0] stage, [1] target position,
        // [2] and [3] start x and y. The end check comes first and returns the caster to the
        // start; it reads slots [2] and [3], so it relies on the dash step having run before
        // beforeUseTime_ + parms_[0] + parms_[1].
        if (rs.time_ >= rs.skillInfo_.parms_[0] + rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[1])
        {
            Vector3 pos2 = new Vector3(rs.datas_[2], rs.datas_[3], rs.from_.ctrl_.transform.localPosition.z);
            rs.from_.ctrl_.GetComponent<MoveCtrl>().MoveTo(pos2, 0);
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
        if (!rs.isInit_)
        {
            rs.isInit_ = true;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s401, false, rs.skillInfo_.beforeUseTime_);
            rs.datas_.Add(0);
            return;
        }
        // Dash: S_CANTBREAK and s402 last parms_[0], the same time MoveTo takes to reach a point
        // 100 units off the target (+100 in x for an S_SELF target, -100 otherwise).
        if (rs.datas_[0] == 0 && rs.time_ >= rs.skillInfo_.beforeUseTime_)
        {
            rs.datas_[0] = 1;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s402, false, rs.skillInfo_.parms_[0]);
            StateInfo si = new StateInfo(0f, FighterState.S_CANTBREAK, rs.skillInfo_.parms_[0]);
            rs.from_.AddState(si);
            FighterInfo target = rs.fight_.FindAttackTarget(rs.from_);
            // The target is stored by its IndexOfFighter position and looked up again in
            // GetEnemies at each later check, so both need the same ordering.
            rs.datas_.Add(rs.fight_.IndexOfFighter(target));
            rs.datas_.Add(rs.from_.ctrl_.transform.localPosition.x);
            rs.datas_.Add(rs.from_.ctrl_.transform.localPosition.y);
            Vector3 endpos;
            if (target.type_ == FighterType.S_SELF)
            {
                endpos = new Vector3(target.ctrl_.transform.localPosition.x + 100f, target.ctrl_.transform.localPosition.y, target.ctrl_.transform.localPosition.z);
            }
            else
            {
                endpos = new Vector3(target.ctrl_.transform.localPosition.x - 100f, target.ctrl_.transform.localPosition.y, target.ctrl_.transform.localPosition.z);
            }
            rs.from_.ctrl_.GetComponent<MoveCtrl>().MoveTo(endpos, rs.skillInfo_.parms_[0]);
            return;
        }
        // While dashing, each call rechecks the stored target; if it is null or in S_DEATH the
        // caster returns to the start at once and the skill ends.
        if (rs.time_ >= rs.skillInfo_.beforeUseTime_ && rs.datas_[0] == 1)
        {
            int index = (int)rs.datas_[1];
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            FighterInfo target = enemys[index];
            if (target == null || target.baseState_.state_ == FighterState.S_DEATH)
            {
                Vector3 pos2 = new Vector3(rs.datas_[2], rs.datas_[3], rs.from_.ctrl_.transform.localPosition.z);
                rs.from_.ctrl_.GetComponent<MoveCtrl>().MoveTo(pos2, 0);
                rs.fight_.UseSkillOver(rs);
                rs.isOver_ = true;
                return;
            }
        }
        // Impact at beforeUseTime_ + parms_[0]: the main target takes baseValues_[0], then each
        // enemy from it backward takes baseValues_[1], the main target included since its own x
        // passes the test.
        if (rs.time_ >= rs.skillInfo_.parms_[0] + rs.skillInfo_.beforeUseTime_ && rs.datas_[0] == 1)
        {
            int index = (int)rs.datas_[1];
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            FighterInfo target = enemys[index];
            if (target == null || target.baseState_.state_ == FighterState.S_DEATH)
            {
                Vector3 pos2 = new Vector3(rs.datas_[2], rs.datas_[3], rs.from_.ctrl_.transform.localPosition.z);
                rs.from_.ctrl_.GetComponent<MoveCtrl>().MoveTo(pos2, 0);
                rs.fight_.UseSkillOver(rs);
                rs.isOver_ = true;
                return;
            }
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s403, false, rs.skillInfo_.parms_[1]);
            uint hurt1 = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
            uint hurt2 = Convert.ToUInt32(rs.skillInfo_.baseValues_[1] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[1]);
            rs.from_.ctrl_.transform.parent.Find("fightBG").GetComponent<ShakeCtrl>().SetTime(FightConst.S_SHAKEBIG);
            hurt1 = rs.fight_.CalAttackVal(rs.from_, target, rs.skillInfo_.hurtType_, hurt1, rs.skillInfo_.attackScale_);
            rs.fight_.CalXixue(rs.from_, hurt1, rs.skillInfo_.hurtType_);
            rs.fight_.HurtFighter(rs.from_, target, hurt1, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
            foreach (FighterInfo tEnemy in enemys)
            {
                if (tEnemy == null || tEnemy.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                // Backward depends on side: for S_SELF enemies x not greater than the target's,
                // for others x not smaller. With S_SELF enemies at -300, -150 and -50 and the
                // target at -150, -300 and -150 are hit and -50 is skipped.
                if (tEnemy.type_ == FighterType.S_SELF)
                {
                    if (tEnemy.ctrl_.transform.localPosition.x > target.ctrl_.transform.localPosition.x)
                    {
                        continue;
                    }
                }
                else
                {
                    if (tEnemy.ctrl_.transform.localPosition.x < target.ctrl_.transform.localPosition.x)
                    {
                        continue;
                    }
                }
                uint hurt = rs.fight_.CalAttackVal(rs.from_, tEnemy, rs.skillInfo_.hurtType_, hurt2, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurt, rs.skillInfo_.hurtType_);
                rs.fight_.HurtFighter(rs.from_, tEnemy, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
            }
            SkillManager.bashen4Skill(rs.from_);
            // Stage 2 leaves only the end check at the top, which fires parms_[1] later while s403
            // plays.
            rs.datas_[0] = 2;
            return;
        }

    }
    // 霸野3
    static void baye3(RunningSkill rs)
    {
        // Same two-window pulse scheme as caoti3, here with bashen3Skill once per pulse and, per
        // target, the wulihujia_-based TempAddInfo plus PojiaEffect and bashen3Skill_Hurt.
        if (rs.time_ >= rs.skillInfo_.useTime_)
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
        if (!rs.isInit_)
        {
            rs.isInit_ = true;
            rs.datas_.Add(0);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s301, false, rs.skillInfo_.parms_[0]);
            StateInfo si = new StateInfo(0f, FighterState.S_CANTBREAK, rs.skillInfo_.useTime_);
            rs.from_.AddState(si);
            return;
        }
        if ((rs.time_ >= rs.skillInfo_.parms_[0] && rs.time_ < rs.skillInfo_.parms_[1] && rs.datas_[0] == 0) ||
            (rs.time_ >= rs.skillInfo_.parms_[1] && rs.datas_[0] == 1))
        {
            if (rs.datas_[0] == 0)
            {
                SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s302, false, rs.skillInfo_.parms_[1]);
            }
            else
            {
                // The second pulse's animation runs useTime_ - parms_[1] - parms_[0]; 2.4 - 1.0 -
                // 0.4 gives 1.0.
                SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s303, false, rs.skillInfo_.useTime_ - rs.skillInfo_.parms_[1] - rs.skillInfo_.parms_[0]);
            }
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            FighterInfo target = rs.fight_.FindAttackTarget(rs.from_);
            List<FighterInfo> targets = rs.fight_.GetRangeTargets(rs.from_, enemys, Convert.ToUInt32(rs.skillInfo_.parms_[2]));
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
            SkillManager.bashen3Skill(rs.from_);
            foreach (FighterInfo tTarget in targets)
            {
                if (tTarget.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                // 计算输出
                uint hurt = rs.fight_.CalAttackVal(rs.from_, tTarget, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurt, rs.skillInfo_.hurtType_);
                rs.fight_.HurtFighter(rs.from_, tTarget, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
                // 降低敌人防御力
                int temp = (int)(tTarget.ubi_.wulihujia_ * rs.skillInfo_.parms_[3]);
                // Same cut as caoti3 but passed with 7 instead of 18; wulihujia_ 300 and parms_[3]
                // 0.1 give -30.
                TempAddInfo tai = new TempAddInfo(rs.skillInfo_.parms_[4], 7, -temp);
                tTarget.AddTempProperty(tai);
                // 释放破甲技能表示
                SkillManager.PojiaEffect(tTarget.ctrl_.transform);
                SkillManager.bashen3Skill_Hurt(tTarget);
            }
            // Pulse counter; after two pulses neither window matches and the skill waits for
            // useTime_.
            rs.datas_[0]++;
        }
    }
    // 霸野1 
    static void baye1(RunningSkill rs)
    {
        // Big skill ending in a repeated capture check. Stages in datas_[0]: 0 wind-up, 1 s102 for
        // parms_[5], 2 s103 for parms_[6], 3 capture window. Slot [1] is added on entering stage 3
        // and holds a move time; the capture window lasts that long after beforeUseTime_ +
        // parms_[5] + parms_[6].
        if (!rs.isInit_)
        {
            rs.isInit_ = true;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s101, false, rs.skillInfo_.beforeUseTime_);
            rs.datas_.Add(0);
            // 释放大招技能名字显示
            SkillManager.PreBigSkillEffect(rs.from_, 0f, 0f);

            return;
        }
        if (rs.datas_[0] == 0 && rs.time_ >= rs.skillInfo_.beforeUseTime_)
        {
            rs.datas_[0] = 1;
            FightPanel.instance_.fight_.needStopFighters_.Remove(rs.from_);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s102, false, rs.skillInfo_.parms_[5]);
            return;
        }
        if (rs.datas_[0] == 1 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[5])
        {
            rs.datas_[0] = 2;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s103, false, rs.skillInfo_.parms_[6]);
            return;
        }
        // tempTime is assigned only on the call that returns at stage 3 entry, so it is 0 whenever
        // the end check reads it.
        float tempTime = 0f;
        // Stage 3 entry: move time is the distance to a point 50 units off the FindXTarget
        // fighter, divided by parms_[7]; 400 units at 800 gives 0.5. The fighter itself is not
        // moved here; bashenBigSkill receives the target.
        if (rs.datas_[0] == 2 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[5] + rs.skillInfo_.parms_[6])
        {
            rs.datas_[0] = 3;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.idle, true, 0);
            FighterInfo target = rs.fight_.FindXTarget(rs.from_);
            float moveTime = 0;
            Vector3 pos = target.ctrl_.transform.localPosition;
            if (rs.from_.type_ == FighterType.S_SELF)
            {
                pos.x += 50f;
            }
            else
            {
                pos.x -= 50f;
            }
            moveTime = UtilManager.Distance(pos, rs.from_.ctrl_.transform.localPosition) / rs.skillInfo_.parms_[7];
            rs.datas_.Add(moveTime);
            tempTime = moveTime;
            SkillManager.bashenBigSkill(rs.from_, target);
            return;
        }
        // Runs on each later call while the stage is 3, testing each live enemy against the
        // horizontal span of the caster's bashen_ab child.
        if (rs.datas_[0] == 3 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[5] + rs.skillInfo_.parms_[6])
        {
            Transform fightRoot = rs.from_.ctrl_.transform;
            Transform bigRoot = fightRoot.Find("bashen_ab");
            UISprite bigSprite = bigRoot.GetComponent<UISprite>();
            // Half the absolute z component of drawingDimensions, truncated to int.
            int bigWidth = (int)(Mathf.Abs(bigSprite.drawingDimensions.z) / 2f);
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            foreach (FighterInfo tEnemy in enemys)
            {
                if (tEnemy == null || tEnemy.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                Vector3 pos = tEnemy.ctrl_.transform.localPosition;
                Vector2 size = SpineMgr.GetSpineSize(tEnemy.ctrl_);
                // Enemies already holding S_BASHEN1 are skipped, so a capture is not stacked; an
                // enemy that failed the roll is rolled again on the next call while the window
                // stays open.
                if (!tEnemy.HadState(FighterState.S_BASHEN1))
                {
                    // The test is on x only: caster x plus child x must lie within enemy x ±
                    // (bigWidth + half the Spine width + 80). With caster 100, child 200, enemy
                    // 450, bigWidth 60 and width 100 the span is 260 to 640, and 300 falls inside.
                    if (fightRoot.localPosition.x + bigRoot.localPosition.x >= pos.x - bigWidth - size.x / 2f - 80f)
                    {
                        if (fightRoot.localPosition.x + bigRoot.localPosition.x <= pos.x + bigWidth + size.x / 2f + 80f)
                        {
                            int radio = 0;
                            if (rs.level_ >= tEnemy.ubi_.level_)
                            {
                                radio = 10000;
                            }
                            else
                            {
                                // Same chance rule as kula1, with parms_[4] as the per-level cut.
                                radio = (int)(10000f - (float)(tEnemy.ubi_.level_ - rs.level_) * rs.skillInfo_.parms_[4]);
                                if (radio < 0)
                                {
                                    radio = 0;
                                }
                            }
                            int val = MyRandom.Range(0, 10000);
                            if (radio < val)
                            {
                                continue;
                            }
                            UtilManager.Log("baye 1 target ok");
                            UtilManager.Log("baye 1 add state time is " + (rs.skillInfo_.parms_[1] + rs.skillInfo_.parms_[2]));
                            // S_BASHEN1 lasts parms_[1] + parms_[2] and carries in infos_, by
                            // position: parms_[0] to parms_[3], the rounded base damage, hurtType_
                            // and addNengliang_; code reading these infos_ depends on this order.
                            StateInfo si = new StateInfo(0f, FighterState.S_BASHEN1, rs.skillInfo_.parms_[1] + rs.skillInfo_.parms_[2]);
                            si.from_ = rs.from_;
                            si.target_ = tEnemy;
                            si.infos_.Add(rs.skillInfo_.parms_[0]);
                            si.infos_.Add(rs.skillInfo_.parms_[1]);
                            si.infos_.Add(rs.skillInfo_.parms_[2]);
                            si.infos_.Add(rs.skillInfo_.parms_[3]);
                            si.infos_.Add((float)Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + (float)rs.skillInfo_.addValueEveryLevels_[0] * rs.level_));
                            si.infos_.Add((float)rs.skillInfo_.hurtType_);
                            si.infos_.Add(rs.skillInfo_.addNengliang_);
                            tEnemy.AddState(si);
                            UtilManager.Log("state time is " + si.maxTime_);
                        }
                    }
                }
            }
        }
        // End once slot [1] has passed after the stage 3 threshold; with tempTime 0 that is
        // beforeUseTime_ + parms_[5] + parms_[6] + move time.
        if (rs.datas_[0] == 3 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[5] + rs.skillInfo_.parms_[6] + rs.datas_[1] + tempTime)
        {
            UtilManager.Log("baye 1 over ");
            rs.isOver_ = true;
            rs.fight_.UseSkillOver(rs);
            return;
        }

    }

    // 霸野2 
    static void baye2(RunningSkill rs)
    {
        // Combo on one target. The top check is the finisher: at parms_[0] it hits whatever
        // FindAttackTarget returns now with baseValues_[2], moves back to the start in slots [2]
        // and [3] with time 0, and ends. Earlier hits come from the loop below.
        if (rs.time_ >= rs.skillInfo_.parms_[0])
        {
            FighterInfo target = rs.fight_.FindAttackTarget(rs.from_);
            if (target == null)
            {
                rs.fight_.UseSkillOver(rs);
                rs.isOver_ = true;
                return;
            }
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[2] + (float)rs.skillInfo_.addValueEveryLevels_[2] * rs.level_);
            hurtVal = rs.fight_.CalAttackVal(rs.from_, target, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
            rs.fight_.CalXixue(rs.from_, hurtVal, rs.skillInfo_.hurtType_);
            rs.fight_.HurtFighter(rs.from_, target, hurtVal, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
            // 移动回来
            Vector3 curpos = new Vector3(rs.datas_[2], rs.datas_[3], rs.from_.ctrl_.transform.localPosition.z);
            rs.from_.ctrl_.GetComponent<MoveCtrl>().MoveTo(curpos, 0);
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
        if (!rs.isInit_)
        {
            // datas_ holds: [0] last hit number, [1] target position, [2] and [3] start x and y.
            // S_CANTBREAK spans the whole skill up to the finisher.
            rs.isInit_ = true;
            rs.datas_.Add(0);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s201, false, rs.skillInfo_.parms_[1]);
            string strAudio = GamePath.S_PATH_AUDIO + "7/skill_201";
            AudioManager.Instance_.AddAudio(strAudio);
            StateInfo si = new StateInfo(0f, FighterState.S_CANTBREAK, rs.skillInfo_.parms_[0]);
            rs.from_.AddState(si);
            // 移动到目标旁边
            FighterInfo target = rs.fight_.FindAttackTarget(rs.from_);
            int index = rs.fight_.IndexOfFighter(target);
            Vector3 tarpos = target.ctrl_.transform.localPosition;
            if (target.type_ == FighterType.S_SELF)
            {
                tarpos.x += 100f;
            }
            else
            {
                tarpos.x -= 100f;
            }
            // The approach takes 0.5 seconds whatever the distance, with S_MOVING set for the same
            // span.
            si = new StateInfo(0f, FighterState.S_MOVING, 0.5f);
            rs.from_.AddState(si);
            rs.from_.ctrl_.GetComponent<MoveCtrl>().MoveTo(tarpos, 0.5f);
            rs.datas_.Add(index);
            rs.datas_.Add(rs.from_.ctrl_.transform.localPosition.x);
            rs.datas_.Add(rs.from_.ctrl_.transform.localPosition.y);
            return;
        }
        // Hit i fires while rs.time_ is in [i × parms_[1], (i+1) × parms_[1]) and i is above the
        // last hit, for i from 1 up to parms_[2] - 1. With parms_[1] 0.4, parms_[2] 3 and
        // parms_[0] 1.3, hits at 0.4 and 0.8 use baseValues_[0] and [1], and the finisher at 1.3
        // uses [2]. A call that jumps over a window loses that hit.
        for (byte i = 1; i < rs.skillInfo_.parms_[2]; i++)
        {
            if (rs.time_ >= i * rs.skillInfo_.parms_[1] && rs.time_ < (i + 1) * rs.skillInfo_.parms_[1] && i > rs.datas_[0])
            {
                int index = (int)rs.datas_[1];
                // No S_DEATH check on the stored target here; each hit resolves it by position in
                // the current GetEnemies list.
                FighterInfo target = rs.fight_.GetEnemies(rs.from_)[index];
                // 计算输出
                uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[i - 1] + (float)rs.skillInfo_.addValueEveryLevels_[i - 1] * rs.level_);
                hurtVal = rs.fight_.CalAttackVal(rs.from_, target, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurtVal, rs.skillInfo_.hurtType_);
                rs.fight_.HurtFighter(rs.from_, target, hurtVal, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
                // The first hit plays s202 with its sound; later hits play s203, add bashen2Skill
                // and use the other sound path.
                if (i == 1)
                {
                    SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s202, false, rs.skillInfo_.parms_[1]);
                    string strAudio = GamePath.S_PATH_AUDIO + "7/skill_202";
                    AudioManager.Instance_.AddAudio(strAudio);
                }
                else
                {
                    SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s203, false, rs.skillInfo_.parms_[1]);
                    SkillManager.bashen2Skill(rs.from_);
                    string strAudio = GamePath.S_PATH_AUDIO + "7/skill_203";
                    AudioManager.Instance_.AddAudio(strAudio);
                }
                rs.datas_[0] = i;
                // break stops after one hit per call.
                break;
            }
        }
    }
    #endregion
    #region 雅典娜
    // 雅典娜3 
    static void yadianna3(RunningSkill rs)
    {
        // Delayed area effect split by level. Ends at useTime_ + beforeUseTime_; during the
        // wind-up an S_ATTACKED state on the caster cancels it.
        if (rs.time_ >= rs.skillInfo_.useTime_ + rs.skillInfo_.beforeUseTime_)
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
        if (!rs.isInit_)
        {
            rs.isInit_ = true;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s301, false, rs.skillInfo_.beforeUseTime_);
            rs.datas_.Add(0);
            return;
        }
        // While still in the wind-up each call returns here, so nothing below runs before
        // beforeUseTime_.
        if (rs.isInit_ && rs.time_ < rs.skillInfo_.beforeUseTime_)
        {
            // 被打断了
            if (rs.from_.HadState(FighterState.S_ATTACKED))
            {
                rs.fight_.UseSkillOver(rs);
                rs.isOver_ = true;
            }
            return;
        }
        // At beforeUseTime_ the caster switches to idle and the effect starts; the damage or
        // S_SILENCE follows parms_[0] later.
        if (rs.time_ >= rs.skillInfo_.beforeUseTime_ && rs.datas_[0] == 0)
        {
            rs.isInit_ = true;
            rs.datas_[0] = 1;
            // 放完大招之后才切换动画状态，否则会被打断
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.idle, true, 0);
            SkillManager.yadianna3Skill(rs.from_);
            return;
        }
        if (rs.datas_[0] == 1 && rs.time_ >= rs.skillInfo_.parms_[0] + rs.skillInfo_.beforeUseTime_)
        {
            rs.datas_[0] = 2;
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            // 计算
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
            foreach (FighterInfo tEnemy in enemys)
            {
                if (tEnemy.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                // rs.level_ at least the enemy's ubi_.level_ means damage; otherwise S_SILENCE for
                // parms_[1] and no damage. With level_ 30, an enemy at 28 is hit and one at 32
                // gets the state.
                if (rs.level_ >= tEnemy.ubi_.level_)
                {
                    uint hurt = rs.fight_.CalAttackVal(rs.from_, tEnemy, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                    rs.fight_.CalXixue(rs.from_, hurt, rs.skillInfo_.hurtType_);
                    UtilManager.Log("use yadianna3 hurt target " + hurt);
                    rs.fight_.HurtFighter(rs.from_, tEnemy, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
                }
                else
                {
                    // 低于等级的后，目标沉默
                    UtilManager.Log("use yadianna3 S_SILENCE target " + rs.skillInfo_.parms_[1]);
                    StateInfo si = new StateInfo(0f, FighterState.S_SILENCE, rs.skillInfo_.parms_[1]);
                    tEnemy.AddState(si);
                }

            }
        }
    }
    // 雅典娜1
    static void yadianna1(RunningSkill rs)
    {
        // Repeated random hits over a window. Ends at useTime_ + beforeUseTime_ by adding rs to
        // fight_.removeSkills_ instead of calling UseSkillOver.
        if (rs.time_ >= rs.skillInfo_.useTime_ + rs.skillInfo_.beforeUseTime_)
        {
            UtilManager.Log("yadianna 1 use over");
            rs.fight_.removeSkills_.Add(rs);
            rs.isOver_ = true;
            return;
        }
        if (!rs.isInit_)
        {
            rs.isInit_ = true;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s101, false, rs.skillInfo_.beforeUseTime_);
            StateInfo si = new StateInfo(0f, FighterState.S_CANTBREAK, rs.skillInfo_.parms_[2] + rs.skillInfo_.beforeUseTime_);
            rs.from_.AddState(si);
            // datas_[0] starts at -1 so the step below can tell the wind-up apart; after that step
            // the slot holds the last hit number.
            rs.datas_.Add(-1);
            // 释放大招技能名字显示
            SkillManager.PreBigSkillEffect(rs.from_, 0f, 0f);
            SkillManager.yadiannaBigSkill(rs.from_);
            return;
        }

        // End of wind-up: s102 loops and the fighter leaves needStopFighters_.
        if (rs.datas_[0] == -1 && rs.time_ >= rs.skillInfo_.beforeUseTime_)
        {
            UtilManager.Log("yadianna 1 s102");
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s102, true, 1f);
            rs.datas_[0] = 0;
            FightPanel.instance_.fight_.needStopFighters_.Remove(rs.from_);
            return;
        }
        // datas_.Count serves as a second stage marker: Count 1 means s103 has not started; at
        // beforeUseTime_ + parms_[2] it plays for parms_[3] and slot [1] is added as 0.
        if (rs.datas_.Count == 1 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[2])
        {
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s103, false, rs.skillInfo_.parms_[3]);
            rs.datas_.Add(0);
            return;
        }
        // After s103 the caster's baseState_ is reset to S_STANDBY with time 0 and maxTime_ from
        // pgi_.gongjisudu, and slot [1] becomes 1 so this runs once. Both Count steps return, so
        // no hit is dealt on a call where one of them runs.
        if (rs.datas_.Count == 2 && rs.datas_[1] == 0 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[2] + rs.skillInfo_.parms_[3])
        {
            rs.from_.baseState_.time_ = 0;
            rs.from_.baseState_.maxTime_ = rs.from_.pgi_.gongjisudu;
            rs.from_.baseState_.state_ = FighterState.S_STANDBY;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.idle, true, 0);
            rs.datas_[1] = 1;
            return;
        }
        // Hit i fires in [beforeUseTime_ + i × parms_[1], beforeUseTime_ + (i+1) × parms_[1]) for
        // i from 1 to parms_[0] inclusive. With parms_[0] 5, parms_[1] 0.3 and beforeUseTime_ 1.0,
        // hits come at 1.3, 1.6, 1.9, 2.2 and 2.5.
        for (byte i = 1; i <= rs.skillInfo_.parms_[0]; i++)
        {
            if (rs.time_ >= (rs.skillInfo_.parms_[1] * i + rs.skillInfo_.beforeUseTime_) && 
                rs.time_ < (rs.skillInfo_.parms_[1] * (i + 1) + rs.skillInfo_.beforeUseTime_) && i > rs.datas_[0])
            {
                UtilManager.Log("yadianna 1 count is " + i);
                List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
                List<FighterInfo> aliveEnemys = new List<FighterInfo>();
                foreach (FighterInfo tEnemy in enemys)
                {
                    if (tEnemy.baseState_.state_ != FighterState.S_DEATH)
                    {
                        aliveEnemys.Add(tEnemy);
                    }
                }
                // With no live enemy the loop breaks without recording i, so a later call in the
                // same window can still try.
                if (aliveEnemys.Count == 0)
                {
                    break;
                }
                // The draw is used directly as an index, so it relies on MyRandom.Range returning
                // values below aliveEnemys.Count.
                int index = MyRandom.Range(0, aliveEnemys.Count);
                uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
                hurtVal = rs.fight_.CalAttackVal(rs.from_, aliveEnemys[index], rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                // CalXixue here takes the fighter's own ubi_.hurtType_, while CalAttackVal and
                // HurtFighter use the skill's hurtType_.
                rs.fight_.CalXixue(rs.from_, hurtVal, rs.from_.ubi_.hurtType_);
                rs.fight_.HurtFighter(rs.from_, aliveEnemys[index], hurtVal, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
                rs.datas_[0] = i;
                break;
            }
        }
    }
    // 雅典娜2 
    static void yadianna2(RunningSkill rs)
    {
        // Reflect window lasting useTime_ + beforeUseTime_; after beforeUseTime_ each call scans
        // the enemy side's GetFlyUnit list.
        if (rs.time_ >= rs.skillInfo_.useTime_ + rs.skillInfo_.beforeUseTime_)
        {
            UtilManager.Log("yadianna2 use over");
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
        if (!rs.isInit_)
        {
            rs.isInit_ = true;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s201, false, rs.skillInfo_.useTime_ + rs.skillInfo_.beforeUseTime_);
            // S_CANTBREAK and s201 both span the whole skill.
            StateInfo si = new StateInfo(0f, FighterState.S_CANTBREAK, rs.skillInfo_.useTime_ + rs.skillInfo_.beforeUseTime_);
            rs.from_.AddState(si);
            return;
        }
        // No stage flag: this block, including yadianna2Skill, runs on each call from
        // beforeUseTime_ until the end check.
        if (rs.isInit_ && rs.time_  >= rs.skillInfo_.beforeUseTime_)
        {
            SkillManager.yadianna2Skill(rs.from_);
            List<PtGongjiInfo> flys = rs.fight_.GetFlyUnit(rs.fight_.GetEnemyType(rs.from_.type_));
            // percent is baseValues_[1] - addValueEveryLevels_[1] and percent1 is baseValues_[0] +
            // addValueEveryLevels_[0]; 0.8 and 0.1 give a percent of 0.7.
            float percent = rs.skillInfo_.baseValues_[1] - rs.skillInfo_.addValueEveryLevels_[1];
            float percent1 = rs.skillInfo_.baseValues_[0] + rs.skillInfo_.addValueEveryLevels_[0];
            foreach (PtGongjiInfo fly in flys)
            {
                // 反弹
                if (fly == null || fly.ctrl_ == null)
                {
                    continue;
                }
                // Only entries whose x is within 2 units of the caster's x count; nothing marks an
                // entry as handled, so one still inside on the next call is counted again.
                if (fly.ctrl_.transform.localPosition.x < rs.from_.ctrl_.transform.localPosition.x - 2f)
                {
                    continue;
                }
                if (fly.ctrl_.transform.localPosition.x > rs.from_.ctrl_.transform.localPosition.x + 2f)
                {
                    continue;
                }
                UtilManager.Log("yadianna2 hurt target");
                // CalAttackVal recomputes the entry's value from its own from_, target_ and
                // from_.ubi_.hurtType_ with a base of 0; that figure × percent hurts the entry's
                // owner with energy addNengliang_ × parms_[0], and × percent1 hurts the caster,
                // both as S_MAGICATTACK and both truncated by (uint).
                uint hurt = rs.fight_.CalAttackVal(fly.from_, fly.target_, fly.from_.ubi_.hurtType_, 0, rs.skillInfo_.attackScale_);
                rs.fight_.HurtFighter(rs.from_, fly.from_, (uint)((float)hurt * percent), HurtType.S_MAGICATTACK, rs.skillInfo_.addNengliang_ * rs.skillInfo_.parms_[0], rs.name_);
                // 反弹伤害给敌方
                rs.fight_.HurtFighter(fly.from_, rs.from_, (uint)((float)hurt * percent1), HurtType.S_MAGICATTACK, rs.skillInfo_.addNengliang_, string.Empty);
            }
        }
    }
    #endregion
    #region 冬掌
    // 冬掌3
    static void dongzhang3(RunningSkill rs)
    {
        // Run-up and repeated bites on one enemy. datas_ holds: [0] stage, [1] move time, [2]
        // target position, [3] and [4] target x and y at the start, and from arrival [5] the bite
        // count.
        if (!rs.isInit_)
        {
            UtilManager.Log("use dong zhang 3...........");
            rs.isInit_ = true;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.go, true, 1f);
            FighterInfo target = rs.fight_.FindAttackTarget(rs.from_);
            // Move time is the full distance to the target / parms_[0], while the end point is 50
            // units off it (-50 in x for an S_SELF caster, +50 otherwise); 500 units at 1000 gives
            // 0.5.
            float distance = UtilManager.Distance(target.ctrl_.transform.localPosition, rs.from_.ctrl_.transform.localPosition);
            float moveTime = distance / rs.skillInfo_.parms_[0];
            StateInfo si = new StateInfo(0, FighterState.S_MOVING, moveTime);
            rs.from_.AddState(si);
            Vector3 endPos = new Vector3(target.ctrl_.transform.localPosition.x,
                target.ctrl_.transform.localPosition.y, target.ctrl_.transform.localPosition.z);
            if (rs.from_.type_ == FighterType.S_SELF)
            {
                endPos.x -= 50f;
            }
            else
            {
                endPos.x += 50f;
            }
            rs.from_.ctrl_.GetComponent<MoveCtrl>().MoveTo(endPos, moveTime);
            rs.datas_.Add(0);
            rs.datas_.Add(moveTime);
            rs.datas_.Add(rs.fight_.IndexOfFighter(target));
            rs.datas_.Add(target.ctrl_.transform.localPosition.x);
            rs.datas_.Add(target.ctrl_.transform.localPosition.y);
            return;
        }
        // During the run-up each call checks the target; on S_DEATH the skill ends, movement
        // stops, and any S_MOVING state has its time_ set to maxTime_.
        if (rs.datas_[0] == 0 && rs.time_ < rs.datas_[1])
        {
            // 如果目标在移动中被杀死，则这个也停止
            FighterInfo target = rs.fight_.GetEnemies(rs.from_)[(int)rs.datas_[2]];
            if (target.baseState_.state_ == FighterState.S_DEATH)
            {
                // 没有目标了
                rs.fight_.UseSkillOver(rs);
                rs.isOver_ = true;
                StateInfo si = rs.from_.GetState(FighterState.S_MOVING);
                if (si != null)
                {
                    rs.from_.ctrl_.GetComponent<MoveCtrl>().StopMove();
                    si.time_ = si.maxTime_;
                }
            }
            return;
        }
        // Arrival: s301 loops, the stage becomes 1 and slot [5] is added for the bite count.
        if (rs.datas_[0] == 0 && rs.time_ >= rs.datas_[1])
        {
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s301, true, 0f);
            rs.datas_[0] = 1;
            rs.datas_.Add(0);
            return;
        }
        // Bite n, counting from 0, is due at move time + (n+1) × parms_[3]; the Count check keeps
        // this off until slot [5] exists.
        if (rs.datas_.Count > 5 && rs.time_ >= (rs.datas_[5] + 1) * rs.skillInfo_.parms_[3] + rs.datas_[1])
        {
            FighterInfo target = rs.fight_.GetEnemies(rs.from_)[(int)rs.datas_[2]];
            // This death branch does not return, so the damage and roll below still run on this
            // call.
            if (target.baseState_.state_ == FighterState.S_DEATH)
            {
                // 没有目标了
                rs.fight_.UseSkillOver(rs);
                rs.isOver_ = true;
                StateInfo si = rs.from_.GetState(FighterState.S_MOVING);
                if (si != null)
                {
                    rs.from_.ctrl_.GetComponent<MoveCtrl>().StopMove();
                    si.time_ = si.maxTime_;
                }
            }
            // 计算伤害
            uint hurtOrigin = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
            uint hurtVal = rs.fight_.CalAttackVal(rs.from_, target, rs.skillInfo_.hurtType_, hurtOrigin, rs.skillInfo_.attackScale_);
            rs.fight_.CalXixue(rs.from_, hurtVal, rs.skillInfo_.hurtType_);
            rs.fight_.HurtFighter(rs.from_, target, hurtVal, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
            // 是否触发眩晕
            float val1;
            // The stun chance uses the fighters' ubi_.level_ values with parms_[1] per level of
            // gap, clamped at 0; levels 20 and 23 with parms_[1] 2 give 9994.
            if (rs.from_.ubi_.level_ >= target.ubi_.level_)
            {
                val1 = 10000f;
            }
            else
            {
                val1 = 10000f - (target.ubi_.level_ - rs.from_.ubi_.level_) * rs.skillInfo_.parms_[1];
                if (val1 < 0f)
                {
                    val1 = 0f;
                }
            }
            // The draw is an int widened to float and compared as in kula1; success adds S_FAINT
            // for parms_[2] tagged SkillManager.STATE_YUN.
            float val = MyRandom.Range(0, 10000);
            if (val1 >= val)
            {
                StateInfo si = new StateInfo(0f, FighterState.S_FAINT, rs.skillInfo_.parms_[2]);
                si.target_ = target;
                si.infos_.Add(SkillManager.STATE_YUN);
                target.AddState(si);
            }
            // parms_[1] also serves as the bite limit: with 2, bites at counts 0, 1 and 2 run, and
            // the third raises the count to 3, which ends the skill.
            rs.datas_[5]++;
            if (rs.datas_[5] > rs.skillInfo_.parms_[1])
            {
                // 已经啃了两次时间到了
                rs.from_.ctrl_.GetComponent<MoveCtrl>().StopMove();
                // The caster is placed directly at the target's start position from slots [3] and
                // [4], not at its own start.
                rs.from_.ctrl_.transform.localPosition = new Vector3(rs.datas_[3],
                    rs.datas_[4], rs.from_.ctrl_.transform.localPosition.z);
                rs.fight_.UseSkillOver(rs);
                rs.isOver_ = true;
            }
            return;
        }
    }
    // 冬掌1
    static void dongzhang1(RunningSkill rs)
    {
        // One-shot area hit. The end check needs isInit_, so the first call initialises;
        // S_CANTBREAK covers beforeUseTime_ + useTime_, the same span as the end threshold.
        if (rs.isInit_ && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.useTime_)
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
        if (!rs.isInit_)
        {
            rs.isInit_ = true;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s101, false, rs.skillInfo_.beforeUseTime_);
            StateInfo si = new StateInfo(0f, FighterState.S_CANTBREAK, rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.useTime_);
            rs.from_.AddState(si);
            // 释放大招技能名字显示
            SkillManager.PreBigSkillEffect(rs.from_, 0f, 0f);
            rs.datas_.Add(0);
            return;
        }
        // At beforeUseTime_: the fighter leaves needStopFighters_, the effect starts, and each
        // enemy not in S_DEATH is hit once; the logs print hp and amount.
        if (rs.datas_[0] == 0 && rs.time_ >= rs.skillInfo_.beforeUseTime_)
        {
            FightPanel.instance_.fight_.needStopFighters_.Remove(rs.from_);
            rs.datas_[0] = 1;
            SkillManager.dongzhangBigSkill(rs.from_);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s102, false, 0);
            // 计算伤害
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            uint hurtOrigin = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
            foreach (FighterInfo tEmemy in enemys)
            {
                if (tEmemy.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                uint hurt = rs.fight_.CalAttackVal(rs.from_, tEmemy, rs.skillInfo_.hurtType_, hurtOrigin, rs.skillInfo_.attackScale_);
                // CalXixue takes the fighter's ubi_.hurtType_ rather than the skill's.
                rs.fight_.CalXixue(rs.from_, hurt, rs.from_.ubi_.hurtType_);
                UtilManager.Log("target hp is " + tEmemy.curhp_);
                UtilManager.Log("hurt is " + hurt);
                rs.fight_.HurtFighter(rs.from_, tEmemy, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
            }
            return;
        }
    }
    // 冬掌2 
    static void dongzhang2(RunningSkill rs)
    {
        // Two attack records in sequence. Checks run in reverse stage order (2, 1, 0), each
        // guarded by datas_[0], so one call runs at most one of them; thresholds are parms_[0],
        // parms_[0] + parms_[1], and that sum plus parms_[2] for the end.
        if (!rs.isInit_)
        {
            UtilManager.Log("dongzhang2 init .......");
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s201, false, 0f);
            rs.isInit_ = true;
            rs.datas_.Add(0);
            return;
        }

        if (rs.datas_[0] == 2 && rs.time_ >= rs.skillInfo_.parms_[0] + rs.skillInfo_.parms_[1] + rs.skillInfo_.parms_[2])
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
        if (rs.datas_[0] == 1 && rs.time_ >= rs.skillInfo_.parms_[0] + rs.skillInfo_.parms_[1])
        {
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s203, false, 0f);
            FighterInfo target = rs.fight_.FindAttackTarget(rs.from_);
            if (target == null)
            {
                rs.fight_.UseSkillOver(rs);
                rs.isOver_ = true;
                return;
            }
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
            // The second record puts hurtVal in the last constructor argument with 0 before it,
            // the reverse of the first, and is the only one given attackScale_.
            PtGongjiInfo tpgi = new PtGongjiInfo(rs.from_, target, rs.skillInfo_.hurtType_, 0f, hurtVal);
            tpgi.attackScale_ = rs.skillInfo_.attackScale_;
            tpgi.beginFlag_ = true;
            UtilManager.Log("dongzhang2 2 attack target val is " + hurtVal);
            // Each record is added with AddPgi and passed straight to AttackEnemy.
            rs.fight_.AddPgi(tpgi);
            rs.fight_.AttackEnemy(tpgi);
            rs.datas_[0] = 2;
            return;
        }
        if (rs.datas_[0] == 0 && rs.time_ >= rs.skillInfo_.parms_[0])
        {
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s202, false, 0f);
            SkillManager.dongzhang2Skill(rs.from_);
            // No target at either step ends the skill without creating a record.
            FighterInfo target = rs.fight_.FindAttackTarget(rs.from_);
            if (target == null)
            {
                rs.fight_.UseSkillOver(rs);
                rs.isOver_ = true;
                return;
            }
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
            PtGongjiInfo tpgi = new PtGongjiInfo(rs.from_, target, rs.skillInfo_.hurtType_, hurtVal, 0);
            tpgi.beginFlag_ = true;
            UtilManager.Log("dongzhang2 1 attack target val is " + hurtVal);
            rs.fight_.AddPgi(tpgi);
            rs.fight_.AttackEnemy(tpgi);
            rs.datas_[0] = 1;
            return;
        }

    }
    #endregion 
    #region 阿可
    // 阿可1 
    static void aken1(RunningSkill rs)
    {
        // Repeated area pulses. datas_[0] is 0 during the wind-up, then 1 and counting; pulse n is
        // due at beforeUseTime_ + n × parms_[1] until the end at beforeUseTime_ + parms_[0].
        if (!rs.isInit_)
        {
            UtilManager.Log("aken 1 begin.......");
            rs.isInit_ = true;
            SkillManager.PreBigSkillEffect(rs.from_, 0f, 0f);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s101, false, rs.skillInfo_.beforeUseTime_);
            rs.datas_.Add(0);
            return;
        }
        if (rs.datas_[0] == 0 && rs.time_ >= rs.skillInfo_.beforeUseTime_)
        {
            FightPanel.instance_.fight_.needStopFighters_.Remove(rs.from_);
            rs.datas_[0] = 1;
            SkillManager.akenBigSkill(rs.from_, rs.skillInfo_.parms_[0]);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s102, false, rs.skillInfo_.parms_[0]);
            return;
        }
        // The end check precedes the pulse check, so with parms_[0] 3 and parms_[1] 0.5 pulses
        // land at 0.5 through 2.5 after the wind-up, five in all, and none at 3.0.
        if (rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[0])
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;

        }
        // Thresholds have no upper bound, so pulses missed by a long call are caught up one per
        // later call.
        if (rs.datas_[0] > 0 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.datas_[0] * rs.skillInfo_.parms_[1])
        {
            rs.datas_[0]++;
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
            foreach (FighterInfo tEnemy in enemys)
            {
                if (tEnemy.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                // 计算输出
                uint hurt = rs.fight_.CalAttackVal(rs.from_, tEnemy, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurt, rs.skillInfo_.hurtType_);
                rs.fight_.HurtFighter(rs.from_, tEnemy, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
            }
            return;

        }
    }
    // 阿可3
    static void aken3(RunningSkill rs)
    {
        // Four-phase strike on one enemy: s301 for parms_[0], then hits at parms_[0], parms_[0] +
        // parms_[1] and + parms_[2], each with baseValues_[0], and the end after parms_[3] more.
        if (!rs.isInit_)
        {
            UtilManager.Log("aken 3..........");
            rs.isInit_ = true;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s301, false, rs.skillInfo_.parms_[0]);
            rs.datas_.Add(0);
            return;
        }
        if (rs.datas_[0] == 0 && rs.time_ >= rs.skillInfo_.parms_[0])
        {
            // 震一下
            rs.from_.ctrl_.transform.parent.Find("fightBG").GetComponent<ShakeCtrl>().SetTime(FightConst.S_SHAKESMALL);
            rs.datas_[0] = 1;

            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s302, false, rs.skillInfo_.parms_[1]);
            // The target's position is stored as a float in datas_[1] for the two later hits.
            FighterInfo target = rs.fight_.FindAttackTarget(rs.from_);
            float index = rs.fight_.IndexOfFighter(target);
            rs.datas_.Add(index);
            // S_LASTHURT for parms_[4] carries in infos_, by position: 1, parms_[5], the caster's
            // IndexOfFighter, hurtType_, attackScale_ and the baseValues_[1] amount; aken2 uses
            // the same layout.
            StateInfo si = new StateInfo(0, FighterState.S_LASTHURT, rs.skillInfo_.parms_[4]);
            SkillManager.HurtingEffect(target.ctrl_.transform, rs.skillInfo_.parms_[4]);
            si.infos_.Add(1);
            si.infos_.Add(rs.skillInfo_.parms_[5]);
            si.infos_.Add((float)rs.fight_.IndexOfFighter(rs.from_));
            si.infos_.Add((float)rs.skillInfo_.hurtType_);
            si.infos_.Add(rs.skillInfo_.attackScale_);
            uint hurtVal2 = Convert.ToUInt32(rs.skillInfo_.baseValues_[1] + rs.skillInfo_.addValueEveryLevels_[1] * rs.level_);
            si.infos_.Add(hurtVal2);
            target.AddState(si);
            // 计算输出1
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + rs.skillInfo_.addValueEveryLevels_[0] * rs.level_);
            uint hurt = rs.fight_.CalAttackVal(rs.from_, target, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
            rs.fight_.CalXixue(rs.from_, hurt, rs.skillInfo_.hurtType_);
            rs.fight_.HurtFighter(rs.from_, target, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
            return;
        }
        if (rs.datas_[0] == 1 && rs.time_ >= rs.skillInfo_.parms_[0] + rs.skillInfo_.parms_[1])
        {
            rs.datas_[0] = 2;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s303, false, rs.skillInfo_.parms_[2]);
            int index = (int)rs.datas_[1];
            FighterInfo target = rs.fight_.GetEnemies(rs.from_)[index];
            // A dead target skips the damage, but the stage and animation have already advanced.
            if (target.baseState_.state_ == FighterState.S_DEATH)
            {
                return;
            }
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + rs.skillInfo_.addValueEveryLevels_[0] * rs.level_);
            uint hurt = rs.fight_.CalAttackVal(rs.from_, target, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
            rs.fight_.CalXixue(rs.from_, hurt, rs.skillInfo_.hurtType_);
            rs.fight_.HurtFighter(rs.from_, target, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
            return;

        }
        if (rs.datas_[0] == 2 && rs.time_ >= rs.skillInfo_.parms_[0] + rs.skillInfo_.parms_[1] + rs.skillInfo_.parms_[2])
        {
            rs.datas_[0] = 3;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s304, false, rs.skillInfo_.parms_[3]);
            int index = (int)rs.datas_[1];
            FighterInfo target = rs.fight_.GetEnemies(rs.from_)[index];
            if (target.baseState_.state_ == FighterState.S_DEATH)
            {
                return;
            }
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + rs.skillInfo_.addValueEveryLevels_[0] * rs.level_);
            uint hurt = rs.fight_.CalAttackVal(rs.from_, target, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
            rs.fight_.CalXixue(rs.from_, hurt, rs.skillInfo_.hurtType_);
            rs.fight_.HurtFighter(rs.from_, target, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
            return;
        }
        if (rs.datas_[0] == 3 && rs.time_ >= rs.skillInfo_.parms_[0] + rs.skillInfo_.parms_[1] + rs.skillInfo_.parms_[2] + rs.skillInfo_.parms_[3])
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }

    }
    // 阿可2 
    static void aken2(RunningSkill rs)
    {
        // Move out, fire volleys, move back. datas_ holds: [0] stage, [1] start x, [2] move time,
        // [3] volley count from 1. The caster moves to the FindFarthestTarget fighter's x over
        // distance / parms_[0], returns after that time and ends after twice it.
        if (!rs.isInit_)
        {
            rs.isInit_ = true;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s201, false, rs.skillInfo_.beforeUseTime_);
            rs.datas_.Add(0);
            return;
        }

        // 移动到指定的位置上, 然后不停的发射箭，直到结束之前归位
        if (rs.datas_[0] == 0 && rs.time_ >= rs.skillInfo_.beforeUseTime_)
        {
            rs.datas_[0] = 1;
            rs.datas_.Add(rs.from_.ctrl_.transform.localPosition.x);
            FighterInfo target = rs.fight_.FindFarthestTarget(rs.from_);
            Vector3 tarPos = new Vector3(target.ctrl_.transform.localPosition.x, rs.from_.ctrl_.transform.localPosition.y, rs.from_.ctrl_.transform.localPosition.z);
            float dis = UtilManager.Distance(rs.from_.ctrl_.transform.localPosition, tarPos);
            float moveTime = dis / (rs.skillInfo_.parms_[0]);
            SkillManager.aken2Skill(rs.from_, moveTime);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s202, true, 0.1f);
            // S_CANTBREAK covers both legs (2 × move time) while S_MOVING covers the outward leg
            // only.
            StateInfo si = new StateInfo(0, FighterState.S_CANTBREAK, moveTime * 2);
            rs.from_.AddState(si);
            si = new StateInfo(0, FighterState.S_MOVING, moveTime);
            rs.from_.AddState(si);
            rs.from_.ctrl_.GetComponent<MoveCtrl>().MoveTo(tarPos, moveTime);
            rs.datas_.Add(moveTime);
            rs.datas_.Add(1);
            return;
        }
        // Volley block for any stage past 0; it returns only when a volley fires, so the return
        // and end checks below wait for a call without one.
        if (rs.datas_[0] > 0 && rs.time_ >= rs.skillInfo_.beforeUseTime_)
        {
            if (rs.from_.baseState_.state_ == FighterState.S_DEATH)
            {
                // 已经死了
                rs.fight_.UseSkillOver(rs);
                rs.isOver_ = true;
                return;
            }

            float count = rs.datas_[3];


            // Volley n fires in [beforeUseTime_ + n × parms_[1], beforeUseTime_ + (n+1) ×
            // parms_[1]); with parms_[1] 0.4 the first comes 0.4 after the wind-up.
            if (rs.time_ >= rs.skillInfo_.beforeUseTime_ + count * rs.skillInfo_.parms_[1] && rs.time_ < rs.skillInfo_.beforeUseTime_ + (count + 1) * rs.skillInfo_.parms_[1])
            {
                List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
                uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + rs.skillInfo_.addValueEveryLevels_[0] * rs.level_);
                foreach (FighterInfo enemy in enemys)
                {
                    // Skips S_DEATH and the caster itself, then hits each remaining enemy.
                    if (enemy.baseState_.state_ == FighterState.S_DEATH || enemy == rs.from_)
                    {
                        continue;
                    }
                    uint hurt = rs.fight_.CalAttackVal(rs.from_, enemy, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                    rs.fight_.CalXixue(rs.from_, hurt, rs.skillInfo_.hurtType_);
                    rs.fight_.HurtFighter(rs.from_, enemy, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
                    // Only volley 1 adds S_LASTHURT for parms_[2], with parms_[3] and the
                    // baseValues_[1] amount in the aken3 infos_ layout.
                    if (count == 1)
                    {
                        // 第二次的时候有少量灼烧
                        StateInfo si = new StateInfo(0, FighterState.S_LASTHURT, rs.skillInfo_.parms_[2]);
                        SkillManager.HurtingEffect(enemy.ctrl_.transform, rs.skillInfo_.parms_[2]);
                        si.infos_.Add(1f);
                        si.infos_.Add(rs.skillInfo_.parms_[3]);
                        si.infos_.Add((float)rs.fight_.IndexOfFighter(rs.from_));
                        si.infos_.Add((float)rs.skillInfo_.hurtType_);
                        si.infos_.Add(rs.skillInfo_.attackScale_);
                        uint hurtOri = Convert.ToUInt32(rs.skillInfo_.baseValues_[1] + rs.skillInfo_.addValueEveryLevels_[1] * rs.level_);
                        si.infos_.Add((float)hurtOri);
                        enemy.AddState(si);
                    }
                }
                rs.datas_[3] = count + 1;
                return;
            }

        }
        // The return leg starts once the move time has passed and takes the same time, back to the
        // saved x with current y and z.
        if (rs.datas_[0] == 1 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.datas_[2])
        {
            // 移动回来
            float x = rs.datas_[1];
            float moveTime = rs.datas_[2];
            Vector3 endPos = new Vector3(x, rs.from_.ctrl_.transform.localPosition.y, rs.from_.ctrl_.transform.localPosition.z);
            StateInfo si = new StateInfo(0, FighterState.S_MOVING, moveTime);
            rs.from_.AddState(si);
            rs.from_.ctrl_.GetComponent<MoveCtrl>().MoveTo(endPos, moveTime);
            rs.datas_[0] = 2;
            return;
        }
        if (rs.datas_[0] == 2 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + 2 * rs.datas_[2])
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
    }
    #endregion

    #region 阿龙
    // 阿龙1 
    static void along1(RunningSkill rs)
    {
        // Up to three enemies not in S_DEATH get an attack record at beforeUseTime_; the skill
        // then waits for useTime_ + beforeUseTime_.
        if (rs.time_ >= rs.skillInfo_.useTime_ + rs.skillInfo_.beforeUseTime_)
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
        if (!rs.isInit_)
        {
            // 释放大招技能名字显示
            SkillManager.PreBigSkillEffect(rs.from_, 0f, 0f);
            StateInfo si = new StateInfo(0f, FighterState.S_CANTBREAK, rs.skillInfo_.useTime_ + rs.skillInfo_.beforeUseTime_);
            rs.from_.AddState(si);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s101, false, rs.skillInfo_.beforeUseTime_);
            rs.isInit_ = true;
            rs.datas_.Add(0);
            return;
        }
        if (rs.datas_[0] == 0 && rs.time_ >= rs.skillInfo_.beforeUseTime_)
        {
            rs.datas_[0] = 1;
            FightPanel.instance_.fight_.needStopFighters_.Remove(rs.from_);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s102, false, rs.skillInfo_.useTime_);
            SkillManager.alongBigSkill(rs.from_);
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            List<FighterInfo> aliveEnemys = new List<FighterInfo>();
            foreach (FighterInfo tEnemy in enemys)
            {
                if (tEnemy.baseState_.state_ != FighterState.S_DEATH)
                {
                    aliveEnemys.Add(tEnemy);
                }
            }
            List<FighterInfo> targets = new List<FighterInfo>();
            // With three or fewer alive, all are used; otherwise three indexes come from
            // MyRandom.Range(0, aliveEnemys.Count - 1, 3).
            if (aliveEnemys.Count <= 3)
            {
                targets = aliveEnemys;
            }
            else
            {
                List<int> indexs = MyRandom.Range(0, aliveEnemys.Count - 1, 3);
                foreach (int index in indexs)
                {
                    targets.Add(aliveEnemys[index]);
                }
            }
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
            foreach (FighterInfo target in targets)
            {
                // Records are added with AddPgi only; unlike dongzhang2, AttackEnemy is not called
                // here.
                PtGongjiInfo pgi = new PtGongjiInfo(rs.from_, target, rs.skillInfo_.hurtType_, 0, hurtVal);
                pgi.attackScale_ = rs.skillInfo_.attackScale_;
                pgi.beginFlag_ = true;
                rs.fight_.AddPgi(pgi);
            }
        }

    }
    // 阿龙2 
    static void along2(RunningSkill rs)
    {
        // Same out-and-back volley scheme as aken2, without the self check or the S_LASTHURT step;
        // along2Skill receives twice the move time.
        if (!rs.isInit_)
        {
            rs.isInit_ = true;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s201, false, rs.skillInfo_.beforeUseTime_);
            rs.datas_.Add(0);
            return;
        }
        // 移动到指定的位置上, 然后不停的发射箭，直到结束之前归位
        if (rs.datas_[0] == 0 && rs.time_ >= rs.skillInfo_.beforeUseTime_)
        {
            rs.datas_[0] = 1;
            rs.datas_.Add(rs.from_.ctrl_.transform.localPosition.x);
            FighterInfo target = rs.fight_.FindFarthestTarget(rs.from_);
            Vector3 tarPos = new Vector3(target.ctrl_.transform.localPosition.x, rs.from_.ctrl_.transform.localPosition.y, rs.from_.ctrl_.transform.localPosition.z);
            float dis = UtilManager.Distance(rs.from_.ctrl_.transform.localPosition, tarPos);
            float moveTime = dis / (rs.skillInfo_.parms_[0]);
            SkillManager.along2Skill(rs.from_, moveTime * 2);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s202, true, 0.1f);
            StateInfo si = new StateInfo(0, FighterState.S_CANTBREAK, moveTime * 2);
            rs.from_.AddState(si);
            si = new StateInfo(0, FighterState.S_MOVING, moveTime);
            rs.from_.AddState(si);
            rs.from_.ctrl_.GetComponent<MoveCtrl>().MoveTo(tarPos, moveTime);
            rs.datas_.Add(moveTime);
            rs.datas_.Add(1);
            return;
        }
        if (rs.datas_[0] > 0 && rs.time_ >= rs.skillInfo_.beforeUseTime_)
        {
            if (rs.from_.baseState_.state_ == FighterState.S_DEATH)
            {
                // 已经死了
                rs.fight_.UseSkillOver(rs);
                rs.isOver_ = true;
                return;
            }

            float count = rs.datas_[3];


            // Windows as in aken2. A call landing after the current window ends leaves the count
            // unchanged, and since later windows need that count, no further volley fires.
            if (rs.time_ >= rs.skillInfo_.beforeUseTime_ + count * rs.skillInfo_.parms_[1] && rs.time_ < rs.skillInfo_.beforeUseTime_ + (count + 1) * rs.skillInfo_.parms_[1])
            {
                List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
                uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + rs.skillInfo_.addValueEveryLevels_[0] * rs.level_);
                foreach (FighterInfo enemy in enemys)
                {
                    if (enemy.baseState_.state_ == FighterState.S_DEATH)
                    {
                        continue;
                    }
                    uint hurt = rs.fight_.CalAttackVal(rs.from_, enemy, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                    rs.fight_.CalXixue(rs.from_, hurt, rs.skillInfo_.hurtType_);
                    rs.fight_.HurtFighter(rs.from_, enemy, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
                }
                rs.datas_[3] = count + 1;
                return;
            }

        }
        if (rs.datas_[0] == 1 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.datas_[2])
        {
            // 移动回来
            float x = rs.datas_[1];
            float moveTime = rs.datas_[2];
            Vector3 endPos = new Vector3(x, rs.from_.ctrl_.transform.localPosition.y, rs.from_.ctrl_.transform.localPosition.z);
            StateInfo si = new StateInfo(0, FighterState.S_MOVING, moveTime);
            rs.from_.AddState(si);
            rs.from_.ctrl_.GetComponent<MoveCtrl>().MoveTo(endPos, moveTime);
            rs.datas_[0] = 2;
            return;
        }
        if (rs.datas_[0] == 2 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + 2 * rs.datas_[2])
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
    }
    #endregion
    #region 大门
    // 大门1
    static void damen1(RunningSkill rs)
    {
        // Area stun. Ends at useTime_ + beforeUseTime_ + parms_[2]; S_CANTBREAK covers only
        // beforeUseTime_ + useTime_, so the last parms_[2] runs without it.
        if (rs.time_ >= rs.skillInfo_.useTime_ + rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[2])
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
        if (!rs.isInit_)
        {
            SkillManager.PreBigSkillEffect(rs.from_, 0f, 0f);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s101, false, rs.skillInfo_.beforeUseTime_);
            rs.isInit_ = true;
            StateInfo si = new StateInfo(0f, FighterState.S_CANTBREAK, rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.useTime_);
            rs.from_.AddState(si);
            rs.datas_.Add(0);
            return;
        }
        // Wind-up done: s102 plays for parms_[2] before the hit.
        if (rs.datas_[0] == 0 && rs.time_ >= rs.skillInfo_.beforeUseTime_)
        {
            FightPanel.instance_.fight_.needStopFighters_.Remove(rs.from_);
            rs.datas_[0] = 1;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s102, false, rs.skillInfo_.parms_[2]);
            return;
        }
        // Hit: the second needStopFighters_ removal has no effect if the first succeeded. Each
        // enemy not in S_DEATH takes damage, the damenBigSkill effect, S_FAINT for parms_[1]
        // tagged STATE_YUN, and a playJump on its Unit child.
        if (rs.datas_[0] == 1 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[2])
        {
            rs.datas_[0] = 2;
            FightPanel.instance_.fight_.needStopFighters_.Remove(rs.from_);
            rs.from_.ctrl_.transform.parent.Find("fightBG").GetComponent<ShakeCtrl>().SetTime(FightConst.S_SHAKEBIG);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s103, false, rs.skillInfo_.useTime_);
            rs.isInit_ = true;
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            // 计算
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0]);
            foreach (FighterInfo tEnemy in enemys)
            {
                if (tEnemy.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                uint hurt = rs.fight_.CalAttackVal(rs.from_, tEnemy, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurt, rs.from_.ubi_.hurtType_);
                rs.fight_.HurtFighter(rs.from_, tEnemy, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
                // 添加大招名字
                SkillManager.damenBigSkill(tEnemy);
                // 添加眩晕
                StateInfo si = new StateInfo(0, FighterState.S_FAINT, rs.skillInfo_.parms_[1]);
                si.target_ = tEnemy;
                si.infos_.Add(SkillManager.STATE_YUN);
                tEnemy.AddState(si);
                // 跳动效果
                tEnemy.ctrl_.transform.Find("Unit").gameObject.GetComponent<SpineJump>().playJump(0.5f, 200);
            }
            return;
        }
    }
    // 大门2 
    static void damen2(RunningSkill rs)
    {
        // Counter after a wind-up; uses no datas_. An S_ATTACKED state during the wind-up cancels
        // it.
        if (!rs.isInit_)
        {
            UtilManager.Log("use damen2 begin");
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s201, false, rs.skillInfo_.beforeUseTime_);
            rs.isInit_ = true;
            return;
        }
        // 如果在没放技能之前，中断了技能放出,则技能为中断了
        if (rs.time_ < rs.skillInfo_.beforeUseTime_ && rs.from_.HadState(FighterState.S_ATTACKED))
        {
            UtilManager.Log("damen2 break");
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
        // Runs once at beforeUseTime_ and ends in the same call. For each entry from GetFlyUnit on
        // the enemy side, CalAttackVal with base 0 gives its value, and the entry's owner then
        // hurts the caster by percent × that value.
        if (rs.isInit_ && rs.time_ >= rs.skillInfo_.beforeUseTime_)
        {
            List<PtGongjiInfo> flys = rs.fight_.GetFlyUnit(rs.fight_.GetEnemyType(rs.from_.type_));
            foreach (PtGongjiInfo fly in flys)
            {
                // percent = level_ × addValueEveryLevels_[0] + baseValues_[0]; 0.5, 0.01 and level
                // 20 give 0.7, so a value of 300 becomes 210.
                float percent = (float)rs.level_ * rs.skillInfo_.addValueEveryLevels_[0] + rs.skillInfo_.baseValues_[0];
                uint hurtVal = rs.fight_.CalAttackVal(fly.from_, fly.target_, rs.skillInfo_.hurtType_, 0, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(fly.from_, hurtVal, rs.skillInfo_.hurtType_);
                rs.fight_.HurtFighter(fly.from_, rs.from_, Convert.ToUInt32(percent * (float)hurtVal), rs.skillInfo_.hurtType_, 
                    rs.skillInfo_.addNengliang_, rs.name_);
                // The colour effect is started once per entry.
                SkillManager.ChangeColorEffect(rs.from_.ctrl_.transform, new Vector3(1f, 0.9f, 0f), 1f);

            }
            SkillManager.damen2Skill(rs.from_);
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
        }
    }

    // 大门3 
    static void damen3(RunningSkill rs)
    {
        return;
    }
    #endregion
    #region 大锡尔
    // 大锡尔1 
    static void daxier1(RunningSkill rs)
    {
        // Move in, big area hit with multipliers, move back. Here the stage lives in datas_[3],
        // not [0]: [0] move time, [1] and [2] start x and y, [3] stage.
        if (!rs.isInit_)
        {
            rs.isInit_ = true;
            FighterInfo target = rs.fight_.FindAttackTarget(rs.from_);
            if (target == null)
            {
                rs.isOver_ = true;
                rs.fight_.UseSkillOver(rs);
                return;
            }
            float tarX = 0f;
            // The stop x is the target's x offset by parms_[0], minus for an S_SELF caster and
            // plus otherwise, with y set to 0; move time is the distance / parms_[1].
            if (rs.from_.type_ == FighterType.S_SELF)
            {
                tarX = target.ctrl_.transform.localPosition.x - rs.skillInfo_.parms_[0];
            }
            else
            {
                tarX = target.ctrl_.transform.localPosition.x + rs.skillInfo_.parms_[0];
            }
            Vector3 tarPos = new Vector3(tarX, 0, rs.from_.ctrl_.transform.localPosition.z);
            float moveTime = UtilManager.Distance(tarPos, rs.from_.ctrl_.transform.localPosition) / rs.skillInfo_.parms_[1];
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.go, false, moveTime);
            StateInfo si = new StateInfo(0, FighterState.S_MOVING, moveTime);
            rs.from_.AddState(si);
            rs.from_.ctrl_.GetComponent<MoveCtrl>().MoveTo(tarPos, moveTime);
            rs.datas_.Add(moveTime);
            rs.datas_.Add(rs.from_.ctrl_.transform.localPosition.x);
            rs.datas_.Add(rs.from_.ctrl_.transform.localPosition.y);
            rs.datas_.Add(0);
            return;
        }
        // Arrival is judged by time only: once the stored move time passes, the name display and
        // s101 start for parms_[2].
        if (rs.isInit_ && rs.datas_[3] == 0 && rs.time_ >= rs.datas_[0])
        {
            // 放大招
            SkillManager.PreBigSkillEffect(rs.from_, 0f, 0f);
            rs.datas_[3] = 1;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s101, false, rs.skillInfo_.parms_[2]);
            return;
        }
        // Hit: GetRangeTargets is called with the caster and (int) parms_[4]; each hit and its
        // energy are multiplied by CalDaxierBaoji.
        if (rs.isInit_ && rs.datas_[3] == 1 && rs.time_ >= rs.datas_[0] + rs.skillInfo_.parms_[2])
        {
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s102, false, rs.skillInfo_.parms_[3]);
            FightPanel.instance_.fight_.needStopFighters_.Remove(rs.from_);
            SkillManager.daxierBigSkill(rs.from_, rs.skillInfo_.parms_[3]);
            rs.datas_[3] = 2;
            List<FighterInfo> targets = rs.fight_.GetRangeTargets(rs.from_, (int)rs.skillInfo_.parms_[4]);
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + rs.skillInfo_.addValueEveryLevels_[0] * rs.level_);
            foreach (FighterInfo target in targets)
            {
                if (target.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                uint hurt = rs.fight_.CalAttackVal(rs.from_, target, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurt, rs.from_.ubi_.hurtType_);
                bool isTrue = false;
                // The higher multiplier table applies when the target has more than three
                // skillInfos_ and the fourth has level_ above 0.
                if (target.skillInfos_.Count > 3 && target.skillInfos_[3].level_ > 0)
                {
                    isTrue = true;
                }
                uint baoji = CalDaxierBaoji(isTrue);
                rs.fight_.HurtFighter(rs.from_, target, baoji * hurt, rs.skillInfo_.hurtType_, (float)baoji * rs.skillInfo_.addNengliang_, rs.name_);
            }
            return;
        }
        // Return over 0.1 seconds, ending in the same call without waiting for the move.
        if (rs.isInit_ && rs.datas_[3] == 2 && rs.time_ >= rs.datas_[0] + rs.skillInfo_.parms_[2] + rs.skillInfo_.parms_[3])
        {
            // 回到原地
            rs.from_.ctrl_.GetComponent<MoveCtrl>().MoveTo(new Vector3(rs.datas_[1], rs.datas_[2], rs.from_.ctrl_.transform.localPosition.z), 0.1f);
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
    }
    // 探客2 
    static void tanke2(RunningSkill rs)
    {
        // Attack with a timed impact. Stages in datas_[0]: 0 wind-up, 1 firing, 2 waiting for
        // impact; slot [1] holds the travel time. Ends through fight_.removeSkills_.
        if (!rs.isInit_)
        {
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.attack, false, rs.skillInfo_.beforeUseTime_);
            rs.datas_.Add(0);
            rs.isInit_ = true;
            return;
        }
        // 地面射击，检测距离发射子弹，子弹到达位置和目标位置后就失效，然后再检测距离使用技能
        if (rs.isInit_ && rs.datas_[0] == 0 && rs.time_ >= rs.skillInfo_.beforeUseTime_)
        {
            FighterInfo target = rs.fight_.FindAttackTarget(rs.from_);
            if (target == null || target.baseState_.state_ == FighterState.S_DEATH)
            {
                rs.fight_.UseSkillOver(rs);
                rs.isOver_ = true;
                return;

            }
            rs.datas_[0] = 1;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.attack1, false, rs.skillInfo_.parms_[0]);
            // Travel time is distance / pgi_.gongjiyunxingsudu_; 400 units at 1000 gives 0.4,
            // which also goes to takenSkill.
            float tarPosTime = UtilManager.Distance(target.ctrl_.transform.localPosition, rs.from_.ctrl_.transform.localPosition)
                / (rs.from_.pgi_.gongjiyunxingsudu_);
            rs.datas_.Add(tarPosTime);
            SkillManager.takenSkill(rs.from_, target, tarPosTime);
            return;
        }

        // Impact needs stage 2, so it waits for the standby reset at beforeUseTime_ + parms_[0];
        // with parms_[0] 0.5 and travel 0.4, the hit comes on the call after the reset.
        if (rs.isInit_ && rs.datas_[0] == 2 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.datas_[1])
        {
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + rs.skillInfo_.addValueEveryLevels_[0] * rs.level_);
            // Each enemy from GetEnemies not in S_DEATH is hit; there is no range filter.
            foreach (FighterInfo enemy in enemys)
            {
                if (enemy.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                uint hurt = rs.fight_.CalAttackVal(rs.from_, enemy, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurt, rs.from_.ubi_.hurtType_);
                rs.fight_.HurtFighter(rs.from_, enemy, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);

            }
            rs.isOver_ = true;
            rs.fight_.removeSkills_.Add(rs);
            return;
        }
        // The caster's baseState_ is reset to S_STANDBY with time 0 and maxTime_ from
        // pgi_.gongjisudu while the skill keeps running.
        if (rs.isInit_ && rs.datas_[0] == 1 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[0])
        {
            rs.datas_[0] = 2;
            rs.from_.baseState_.time_ = 0;
            rs.from_.baseState_.maxTime_ = rs.from_.pgi_.gongjisudu;
            rs.from_.baseState_.state_ = FighterState.S_STANDBY;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.idle, true, 0);
            return;
        }
    }
    // 大锡尔2 
    static void daxier2(RunningSkill rs)
    {
        // Close-range multiplied hit: at beforeUseTime_ each target from GetRangeTargets(rs.from_,
        // (int) parms_[1]) not in S_DEATH is hit with a CalDaxierBaoji multiplier; ends parms_[0]
        // later.
        if (!rs.isInit_)
        {
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s201, false, rs.skillInfo_.beforeUseTime_);
            rs.datas_.Add(0);
            rs.isInit_ = true;
            return;
        }
        if (rs.isInit_ && rs.datas_[0] == 0 && rs.time_ >= rs.skillInfo_.beforeUseTime_)
        {
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s202, false, rs.skillInfo_.parms_[0]);
            rs.datas_[0] = 1;
            List<FighterInfo> enemys = rs.fight_.GetRangeTargets(rs.from_, (int)rs.skillInfo_.parms_[1]);
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + rs.skillInfo_.addValueEveryLevels_[0] * rs.level_);
            foreach (FighterInfo enemy in enemys)
            {
                if (enemy.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                uint hurt = rs.fight_.CalAttackVal(rs.from_, enemy, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurt, rs.from_.ubi_.hurtType_);
                bool isTrue = false;
                if (enemy.skillInfos_.Count > 3 && enemy.skillInfos_[3].level_ > 0)
                {
                    isTrue = true;
                }
                uint baoji = CalDaxierBaoji(isTrue);
                // Energy is scaled by the same multiplier, so a triple hit also gives three times
                // addNengliang_.
                rs.fight_.HurtFighter(rs.from_, enemy, baoji * hurt, rs.skillInfo_.hurtType_, (float)baoji * rs.skillInfo_.addNengliang_, rs.name_);

            }
            return;
        }
        if (rs.isInit_ && rs.datas_[0] == 1 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[0])
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }

    }
    // 大锡尔3 
    static void daxier3(RunningSkill rs)
    {
        // Same as daxier2 except that each enemy from GetEnemies is a candidate, with no range
        // filter.
        if (!rs.isInit_)
        {
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s301, false, rs.skillInfo_.beforeUseTime_);
            rs.datas_.Add(0);
            rs.isInit_ = true;
            return;
        }
        if (rs.isInit_ && rs.datas_[0] == 0 && rs.time_ >= rs.skillInfo_.beforeUseTime_)
        {
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s302, false, rs.skillInfo_.parms_[0]);
            rs.datas_[0] = 1;
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + rs.skillInfo_.addValueEveryLevels_[0] * rs.level_);
            foreach (FighterInfo enemy in enemys)
            {
                if (enemy.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                uint hurt = rs.fight_.CalAttackVal(rs.from_, enemy, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurt, rs.from_.ubi_.hurtType_);
                bool isTrue = false;
                if (enemy.skillInfos_.Count > 3 && enemy.skillInfos_[3].level_ > 0)
                {
                    isTrue = true;
                }
                uint baoji = CalDaxierBaoji(isTrue);
                rs.fight_.HurtFighter(rs.from_, enemy, baoji * hurt, rs.skillInfo_.hurtType_, (float)baoji * rs.skillInfo_.addNengliang_, rs.name_);
            }
            return;
        }
        if (rs.isInit_ && rs.datas_[0] == 1 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[0])
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }

    }
    /// <summary>
    /// Returns a damage multiplier from one draw of MyRandom.Range(0, 10000). With flag, of the
    /// values 0 to 9999: 4000 give 2, 2000 give 3, 1000 give 4, 500 give 5 and 2500 keep 1. Without
    /// flag: 1500 give 2, 1000 give 3, 500 give 4 and 7000 keep 1.
    /// </summary>
    static uint CalDaxierBaoji(bool flag)
    {
        // 1 is kept for draws outside each listed band.
        uint val = 1;
        int num = MyRandom.Range(0, 10000);
        if (flag)
        {
            if (num < 4000)
            {
                val = 2;
            }
            else if (num >= 4000 && num < 6000)
            {
                val = 3;
            }
            else if (num >= 6000 && num < 7000)
            {
                val = 4;
            }
            else if (num >= 7000 && num < 7500)
            {
                val = 5;
            }
        }
        else
        {
            if (num < 1500)
            {
                val = 2;
            }
            else if (num >= 1500 && num < 2500)
            {
                val = 3;
            }
            else if (num >= 2500 && num < 3000)
            {
                val = 4;
            }
        }

        return val;

    }

    #endregion
    #region 包子
    // 包子1 
    static void baozi1(RunningSkill rs)
    {
        // Repeated pulses on the fighter's own side. datas_[0] counts pulses; the window is keyed
        // on that count, not on the loop index i, and the first i above the count becomes the new
        // count.
        if (!rs.isInit_)
        {
            SkillManager.PreBigSkillEffect(rs.from_, -30, 30);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s101, false, rs.skillInfo_.beforeUseTime_);
            rs.datas_.Add(0);

            rs.isInit_ = true;
            return;
        }
        // Trace with parms_[0] 1 and parms_[1] 5: pulses come on the first calls at or after
        // beforeUseTime_ + 0, 1, 2 and 3, moving the count to 1, 2, 3, 4; at 4 the count reaches
        // parms_[1] - 1 and the skill ends, giving four pulses.
        for (byte i = 0; i < rs.skillInfo_.parms_[1]; i++)
        {
            // 到时候开始吹笛子
            if (rs.isInit_ && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.datas_[0] * rs.skillInfo_.parms_[0] &&
                rs.time_ < rs.skillInfo_.beforeUseTime_ + (rs.datas_[0] + 1) * rs.skillInfo_.parms_[0] && i > rs.datas_[0])
            {
                // First pulse only: s102 loops and the fighter leaves needStopFighters_.
                if (rs.datas_[0] == 0)
                {
                    // 吹笛子
                    SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s102, true, 0f);
                    FightPanel.instance_.fight_.needStopFighters_.Remove(rs.from_);
                }
                // 增加血量(根据大招技能表的值进行相加)
                rs.datas_[0] = i;
                uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + rs.skillInfo_.addValueEveryLevels_[0] * rs.level_);
                List<FighterInfo> friends = rs.fight_.GetFriends(rs.from_.type_);
                foreach (FighterInfo friend in friends)
                {
                    if (friend.baseState_.state_ == FighterState.S_DEATH)
                    {
                        continue;
                    }
                    // Amount = (1 + zhiliaoxiaoguitigao_) × (base + mofaqiangdu_ × attackScale_),
                    // truncated; base 100, mofaqiangdu_ 200, scale 0.5 and 0.1 give 1.1 × 200 =
                    // 220.
                    uint hurt = (uint)((1f + rs.from_.ubi_.zhiliaoxiaoguitigao_) * ((float)hurtVal +
                        rs.from_.ubi_.mofaqiangdu_ * rs.skillInfo_.attackScale_));
                    friend.AddProperty(19, hurt);
                    // The number is shown only for a non-zero amount.
                    if (hurt != 0)
                    {
                        SkillManager.AddNumShow(hurt, friend);
                    }
                }
                if (rs.datas_[0] >= rs.skillInfo_.parms_[1] - 1)
                {
                    rs.fight_.UseSkillOver(rs);
                    rs.isOver_ = true;
                }
                return;
            }
        }
    }
    // 包子2
    static void baozi2(RunningSkill rs)
    {
        // Piercing shot. datas_ holds [0] stage and [1] travel time attackJuli_ / parms_[1]; 600
        // at 1200 gives 0.5. Stage 1 plays s202 for parms_[2], stage 2 idles, and the hit waits
        // for both stage 2 and the travel time.
        if (!rs.isInit_)
        {
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s201, false, rs.skillInfo_.beforeUseTime_);
            rs.datas_.Add(0);
            rs.isInit_ = true;
            return;
        }
        // 大招计时中，开始发射子弹
        if (rs.isInit_ && rs.time_ >= rs.skillInfo_.beforeUseTime_ && rs.datas_[0] == 0)
        {
            rs.datas_[0] = 1;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s202, false, rs.skillInfo_.parms_[2]);
            float tarPosTime = (float)rs.skillInfo_.attackJuli_ / rs.skillInfo_.parms_[1];
            rs.datas_.Add(tarPosTime);
            int num2 = 0;
            // Signed reach: positive attackJuli_ for an S_SELF caster, negative otherwise;
            // GetRangeMaxTarget uses it to pick the point handed to baoSkill2.
            if (rs.from_.type_ == FighterType.S_SELF)
            {
                num2 = (int)rs.skillInfo_.attackJuli_;
            }
            else
            {
                num2 = -(int)rs.skillInfo_.attackJuli_;
            }
            // 获取一个可以穿越最多的目标
            Vector3 tarTransform = rs.fight_.GetRangeMaxTarget(rs.from_, num2);
            SkillManager.baoSkill2(rs.from_, tarTransform, rs.datas_[1]);
            return;
        }
        if (rs.isInit_ && rs.datas_[0] == 1 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.skillInfo_.parms_[2])
        {
            // 进入后续休闲状态
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.idle, true, 0);
            rs.datas_[0] = 2;
            return;

        }
        // Hit: targets come from GetRangeTargets with the same signed reach; dead ones and those
        // of the caster's own type_ are skipped.
        if (rs.isInit_ && rs.datas_[0] == 2 && rs.time_ >= rs.skillInfo_.beforeUseTime_ + rs.datas_[1])
        {
            int num3 = 0;
            if (rs.from_.type_ == FighterType.S_SELF)
            {
                num3 = (int)rs.skillInfo_.attackJuli_;
            }
            else
            {
                num3 = -(int)rs.skillInfo_.attackJuli_;
            }
            List<FighterInfo> targets = rs.fight_.GetRangeTargets(rs.from_, num3);
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + rs.skillInfo_.addValueEveryLevels_[0] * rs.level_);
            foreach (FighterInfo target in targets)
            {
                if (target.baseState_.state_ == FighterState.S_DEATH || target.type_ == rs.from_.type_)
                {
                    continue;
                }
                uint hurt = rs.fight_.CalAttackVal(rs.from_, target, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurt, rs.from_.ubi_.hurtType_);
                rs.fight_.HurtFighter(rs.from_, target, hurt, rs.skillInfo_.hurtType_, rs.skillInfo_.addNengliang_, rs.name_);
            }
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;

        }

    }
    #endregion
    #region 陈国汉
    // 陈国汉1 
    static void chenguohan1(RunningSkill rs)
    {
        // Area blast around the caster. Ends at useTime_ + beforeUseTime_; S_CANTBREAK covers that
        // span.
        if (rs.time_ >= rs.skillInfo_.useTime_ + rs.skillInfo_.beforeUseTime_)
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
        if (!rs.isInit_)
        {
            SkillManager.PreBigSkillEffect(rs.from_, 0f, 0f);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s101, false, rs.skillInfo_.beforeUseTime_);
            rs.isInit_ = true;
            rs.datas_.Add(0);
            StateInfo si = new StateInfo(0f, FighterState.S_CANTBREAK, rs.skillInfo_.useTime_ + rs.skillInfo_.beforeUseTime_);
            rs.from_.AddState(si);
            return;
        }
        if (rs.isInit_ && rs.time_ >= rs.skillInfo_.beforeUseTime_ && rs.datas_[0] == 0)
        {
            FightPanel.instance_.fight_.needStopFighters_.Remove(rs.from_);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s102, false, rs.skillInfo_.parms_[0]);
            rs.datas_[0] = 1;
            return;
        }
        // Hit at beforeUseTime_ + parms_[0], once: enemies farther than attackJuli_ by
        // UtilManager.Distance are skipped; with attackJuli_ 300, one at 250 is hit and one at 320
        // is not.
        if (rs.time_ >= rs.skillInfo_.parms_[0] + rs.skillInfo_.beforeUseTime_ && rs.datas_[0] == 1)
        {
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            rs.from_.ctrl_.transform.parent.Find("fightBG").GetComponent<ShakeCtrl>().SetTime(FightConst.S_SHAKEBIG);
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + rs.skillInfo_.addValueEveryLevels_[0] * rs.level_);
            foreach (FighterInfo enemy in enemys)
            {
                float juli = UtilManager.Distance(enemy.ctrl_.transform.localPosition, rs.from_.ctrl_.transform.localPosition);

                if (enemy.baseState_.state_ == FighterState.S_DEATH
                    || juli > rs.skillInfo_.attackJuli_)
                {
                    continue;
                }
                uint hurt = rs.fight_.CalAttackVal(rs.from_, enemy, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurt, rs.from_.ubi_.hurtType_);
                rs.fight_.HurtFighter(rs.from_, enemy, hurt, rs.skillInfo_.hurtType_,
                    rs.skillInfo_.addNengliang_, rs.name_);
            }
            // Stage 2 leaves only the end check.
            rs.datas_[0] = 2;
        }

    }
    // 陈国汉2 
    static void chenguohan2(RunningSkill rs)
    {
        // Stun blast after a wind-up that S_ATTACKED cancels before beforeUseTime_; after the
        // wind-up, S_CANTBREAK lasts useTime_.
        if (rs.time_ >= rs.skillInfo_.useTime_ + rs.skillInfo_.beforeUseTime_)
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
        if (!rs.isInit_)
        {
            UtilManager.Log("chenguohan2 pre");
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s201, false, rs.skillInfo_.beforeUseTime_);
            rs.isInit_ = true;
            rs.datas_.Add(0);
            return;
        }
        // 如果在没放技能之前，中断了技能放出,则技能为中断了
        if (rs.isInit_ && rs.time_ < rs.skillInfo_.beforeUseTime_ && rs.from_.HadState(FighterState.S_ATTACKED))
        {
            rs.fight_.UseSkillOver(rs);
            rs.isOver_ = true;
            return;
        }
        // Wind-up done: the cancel check above no longer applies since rs.time_ has reached
        // beforeUseTime_; s202 plays for parms_[0].
        if (rs.datas_[0] == 0 && rs.time_ >= rs.skillInfo_.beforeUseTime_)
        {
            StateInfo si = new StateInfo(0f, FighterState.S_CANTBREAK, rs.skillInfo_.useTime_);
            rs.from_.AddState(si);
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s202, false, rs.skillInfo_.parms_[0]);
            rs.isInit_ = true;
            rs.datas_[0] = 1;
            return;
        }
        // Hit at beforeUseTime_ + parms_[0]: each enemy not in S_DEATH is damaged, gets S_FAINT
        // for parms_[2] tagged STATE_YUN and a playJump; chenguohan2Skill is started once per
        // enemy hit.
        if (rs.time_ >= rs.skillInfo_.parms_[0] + rs.skillInfo_.beforeUseTime_ && rs.datas_[0] == 1)
        {
            rs.datas_[0] = 2;
            SpineMgr.ChangeSpineAnimation(rs.from_.ctrl_, SpineStr.s203, false, rs.skillInfo_.parms_[1]);
            rs.from_.ctrl_.transform.parent.Find("fightBG").GetComponent<ShakeCtrl>().SetTime(FightConst.S_SHAKESMALL);
            byte tType = rs.fight_.GetEnemyType(rs.from_.type_);
            List<FighterInfo> enemys = rs.fight_.GetEnemies(rs.from_);
            uint hurtVal = Convert.ToUInt32(rs.skillInfo_.baseValues_[0] + rs.skillInfo_.addValueEveryLevels_[0] * rs.level_);
            foreach (FighterInfo enemy in enemys)
            {
                if (enemy.baseState_.state_ == FighterState.S_DEATH)
                {
                    continue;
                }
                uint hurt = rs.fight_.CalAttackVal(rs.from_, enemy, rs.skillInfo_.hurtType_, hurtVal, rs.skillInfo_.attackScale_);
                rs.fight_.CalXixue(rs.from_, hurt, rs.from_.ubi_.hurtType_);
                rs.fight_.HurtFighter(rs.from_, enemy, hurt, rs.skillInfo_.hurtType_,
                    rs.skillInfo_.addNengliang_, rs.name_);
                SkillManager.chenguohan2Skill(rs.from_);
                // 添加眩晕
                StateInfo si = new StateInfo(0, FighterState.S_FAINT, rs.skillInfo_.parms_[2]);
                si.target_ = enemy;
                si.infos_.Add(SkillManager.STATE_YUN);
                enemy.AddState(si);
                // 跳动效果
                enemy.ctrl_.transform.Find("Unit").gameObject.GetComponent<SpineJump>().playJump(0.5f, 200);
            }
        }
    }
    #endregion


}
