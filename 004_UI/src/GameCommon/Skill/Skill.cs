/*
 * Skill pairs a trigger, which decides when a skill fires, with an effector, which applies it.
 * SkillManager builds both from the skill's configuration in Init, and Init links the trigger back
 * to the skill through Master so some triggers can call Trigger themselves. Callers drive the
 * skill through Start, the round and battle hooks (End, OnRecoverHp, BattleEnd, OnBattleWin) and
 * Trigger. Trigger checks the effective-times cap, a seeded random roll, the cooldown and the
 * trigger's own test, then either runs the effector or adds configured affix values into a
 * caller's numerics dictionary. Destroy tears both parts down and pools the skill unless isReload
 * is set.
 */
#region

using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Numeric;
using GameCommon.Random;
using GameEvent;

#endregion

namespace GameCommon.Skill
{
    public sealed class Skill : ISkill
    {
        public long OwnerID { get; private set; }
        public int SkillCfgID { get; private set; }
        /// <summary>
        /// Handed to the effector in Init so the effector shares this skill's numeric handler.
        /// </summary>
        public NumericHandler NumericMgr { get; private set; }
        public ISkillOwner SkillOwner { get; private set; }
        /// <summary>
        /// Round number read by the RoundInterval, StartRound and XRound triggers; set by the
        /// caller and reset to 0 by Init.
        /// </summary>
        public int RoundCount { get; set; }
        /// <summary>
        /// Fraction compared by LowHpTrigger against its OppoValue / 10000 threshold; Init resets
        /// it to 1.
        /// </summary>
        public float LowHpPercent { get; set; }
        /// <summary>
        /// Skips only the random roll in Trigger; the effective-times cap, cooldown and trigger
        /// test still apply.
        /// </summary>
        public bool TriggerGuaranteed { get; set; } //技能被百分百触发
        /// <summary>
        /// Added to the configured cap in CheckCanTrigger and Trigger; it has no effect when the
        /// cap is 0, which means unlimited.
        /// </summary>
        public int ExtraEffectiveTimes { get; set; } //额外生效次数
        /// <summary>
        /// Added to SkillCfgID to pick the draw index in the seeded pool, so changing it selects
        /// another draw from the same seed.
        /// </summary>
        public int RandomIndex { get; set; } //生成随机数

        private ISkillTrigger mTrigger;
        private ISkillEffector mEffector;
        /// <summary>
        /// Set once by OnRevive for ReviveBeforeAndAfter skills; it chooses between AffixInfos and
        /// OtherAffixInfos when values are summed.
        /// </summary>
        public bool IsRevive { get; private set; }

        /// <summary>
        /// Seed for RandomPoolUtils, fixed for the life of one Init.
        /// </summary>
        private int mRandomSeed = 0;

        /// <summary>
        /// Scale in ten-thousandths applied to affix values; it stays 0, meaning unscaled, unless
        /// the scene matches PropMultipleScene.
        /// </summary>
        private int mMultiple;
        /// <summary>
        /// 0 means the skill may fire any number of times.
        /// </summary>
        private int mMaxEffectiveTimes;
        /// <summary>
        /// Set after a fire once SkillCD &gt; 0 and the cap is used up; while set, Trigger refuses
        /// to fire.
        /// </summary>
        private bool mInCD;
        /// <summary>
        /// When true, Trigger and GetStackNumerics add no affix values to the numerics dictionary.
        /// </summary>
        private bool mNeedAutoUse;
        private bool mNeedCheckReviveBeforeAndAfter;

        public ISkillEffector Effector
        {
            get { return mEffector; }
        }

        /// <summary>
        /// Used by SkillManager.CreateSkill only when its pool is empty; pooled instances are
        /// reused through Init instead.
        /// </summary>
        public Skill(long ownerID, int skillCfgID, NumericHandler handler, HeroRecommendSceneType recommendSceneType,
                     int seed, ISkillOwner skillOwner)
        {
            Init(ownerID, skillCfgID, handler, recommendSceneType, seed, skillOwner);
        }

        /// <summary>
        /// Resets all per-use state so a pooled instance behaves like a new one. The CHeroSkill
        /// entry for skillCfgID must exist, because its SkillId is read without a null check.
        /// </summary>
        public void Init(long ownerID, int skillCfgID, NumericHandler handler,
                         HeroRecommendSceneType recommendSceneType, int seed, ISkillOwner skillOwner)
        {
            OwnerID = ownerID;
            SkillCfgID = skillCfgID;
            NumericMgr = handler;
            mRandomSeed = seed;
            mMultiple = 0;
            SkillOwner = skillOwner;
            mInCD = false;
            ExtraEffectiveTimes = 0;
            TriggerGuaranteed = false;

            IsRevive = false;

            // The cap and auto-use flag come from the CHeroSkillInfo entry reached through
            // SkillId, while later checks read the CHeroSkill entry for SkillCfgID.
            var config = CHeroSkillInfo.I(CHeroSkill.I(skillCfgID).SkillId);
            mMaxEffectiveTimes = config.EffectiveTimes;
            mNeedAutoUse = config.NeedAutoUse;

            // The multiple applies only when a scene is given, it matches PropMultipleScene, and
            // PropNumMultiple is positive.
            if (recommendSceneType != HeroRecommendSceneType.None)
            {
                if (config.PropMultipleScene == (int)recommendSceneType && config.PropNumMultiple > 0)
                {
                    mMultiple = config.PropNumMultiple;
                }
            }

            RoundCount = 0;
            LowHpPercent = 1f;

            // The effector may be null, for example when the config has no parseable trigger
            // effects, so every later use goes through a null check.
            mEffector = SkillManager.CreatSkillEffector(skillCfgID);
            if (mEffector != null)
            {
                mEffector.NumericMgr = NumericMgr;
            }

            // A null trigger makes Trigger return false and turns the round and battle hooks into
            // no-ops.
            mTrigger = SkillManager.CreatSkillTrigger(skillCfgID);
            mNeedCheckReviveBeforeAndAfter = false;
            if (mTrigger != null)
            {
                // Only a ReviveBeforeAndAfter trigger turns on the revive split that OnRevive,
                // CheckCanAutoReviveMaxCombatPower and the affix loops depend on.
                mNeedCheckReviveBeforeAndAfter = mTrigger.TriggerType == SkillConst.SkillTriggerType.ReviveBeforeAndAfter;
                mTrigger.Master = this;
                // A pooled trigger still carries counts from its last owner, so both counts are
                // zeroed here.
                mTrigger.EffectCount = 0;
                mTrigger.StackCount = 0;
            }
        }

        /// <summary>
        /// Call after Init. Triggers read their thresholds from config here, for example
        /// LowHpTrigger's percent and RoundIntervalTrigger's interval.
        /// </summary>
        public void Start()
        {
            mTrigger?.Start();
            mEffector?.Start();
        }

        public void BattleEnd(Dictionary<int, long> numerics = null)
        {
            mTrigger?.BattleEnd(numerics);
        }

        /// <summary>
        /// Returns true only for a ReviveBeforeAndAfter skill that has not yet revived.
        /// </summary>
        public bool CheckCanAutoReviveMaxCombatPower()
        {
            if (mNeedCheckReviveBeforeAndAfter)
            {
                return !IsRevive;
            }
            return false;
        }

        /// <summary>
        /// Example: EffectiveTimes 2, ExtraEffectiveTimes 1 and EffectCount 2 give 2 &lt; 3, so the
        /// check passes. A cap of 0 always passes.
        /// </summary>
        public bool CheckCanTrigger()
        {
            if (mMaxEffectiveTimes == 0)
            {
                return true;
            }
            return mTrigger.EffectCount < (mMaxEffectiveTimes + ExtraEffectiveTimes);
        }

        /// <summary>
        /// One-way switch: after it is set it stays true until Init, Clone or Destroy, so the
        /// revive event fires at most once per use.
        /// </summary>
        public void OnRevive()
        {
            if (IsRevive)
            {
                return;
            }
            if (!mNeedCheckReviveBeforeAndAfter)
            {
                IsRevive = false;
                return;
            }

            IsRevive = true;
            EventMgr.I.FireEvent(TEventType.OnUnitTriggerSkillRevive, OwnerID, SkillCfgID);
        }

        /// <summary>
        /// Applies only to BattleWinTrigger skills. It notifies the owner and adds the raw
        /// AffixInfos into affixInfos, with no cap, random roll or multiple applied. It returns
        /// true even when there are no affixes.
        /// </summary>
        public bool OnBattleWin(ref Dictionary<int, long> affixInfos)
        {
            CHeroSkillCfg config = CHeroSkill.I(SkillCfgID);
            if (!(mTrigger is SkillTrigger.BattleWinTrigger))
            {
                return false;
            }
            SkillOwner?.OnSKillTrigger(SkillCfgID);
            if (config.AffixInfos.Count == 0)
            {
                return true;
            }
            foreach (var affix in config.AffixInfos)
            {
                affixInfos[affix.Key] = affixInfos.GetValueOrDefault(affix.Key, 0L) + affix.Value;
            }
            return true;
        }

        /// <summary>
        /// Returns true when the skill fired. Every refusal before the trigger test still calls
        /// GetStackNumerics, so a stacked skill keeps contributing its current stack value on
        /// rounds when it does not fire.
        /// </summary>
        public bool Trigger(Dictionary<int, long> numerics = null)
        {
            if (mTrigger == null)
            {
                return false;
            }

            if (mMaxEffectiveTimes > 0 && mTrigger.EffectCount >= (mMaxEffectiveTimes + ExtraEffectiveTimes))
            {
                GetStackNumerics(numerics);
                return false;
            }

            CHeroSkillCfg config = CHeroSkill.I(SkillCfgID);

            // A roll above Ratio fails. With Ratio 2500, rolls up to 2500 pass.
            if (!TriggerGuaranteed && config.NeedRandom &&
                RandomPoolUtils.GetRandomIntRangeByIndex(mRandomSeed, SkillCfgID + RandomIndex, 0, 10000) > config.Ratio)
            {
                GetStackNumerics(numerics);
                return false;
            }

            if (config.SkillCD > 0 && mInCD)
            {
                GetStackNumerics(numerics);
                return false;
            }

            // The trigger test may change state; StackTrigger raises StackCount here.
            if (!mTrigger.Trigger())
            {
                GetStackNumerics(numerics);
                return false;
            }

            // EffectCount is tracked only when a cap exists.
            if (mMaxEffectiveTimes > 0)
            {
                mTrigger.EffectCount++;
            }

            // Without a dictionary, the effector runs and the method returns true. The owner
            // notification and cooldown update below happen only when numerics is passed.
            if (numerics == null)
            {
                mEffector?.Trigger();
            }
            else
            {
                //生效类型为数值的技能不直接作用于单位，而是将技能的数值附加给数值计算器
                if (mEffector?.SkillEffectType == SkillConst.SkillEffectType.Numeric)
                {
                    // Auto-use skills contribute no values here.
                    if (!mNeedAutoUse)
                    {
                        CHeroSkillCfg skillCfg = CHeroSkill.I(SkillCfgID);

                        if (skillCfg.AffixInfos.Count == 0)
                        {
                            return false;
                        }

                        //数值计算
                        int countNum = IsStack ? mTrigger.StackCount : 1;

                        // Revive skills add AffixInfos before revive and OtherAffixInfos after it.
                        // Other skills add both lists.
                        if (!mNeedCheckReviveBeforeAndAfter || !IsRevive)
                        {
                            foreach (var affix in skillCfg.AffixInfos)
                            {
                                long value = affix.Value * countNum;
                                int affixID = affix.Key;
                                if (mMultiple > 0)
                                {
                                    // Example: value 300 with mMultiple 15000 gives 300 × 15000 /
                                    // 10000 = 450.
                                    value = (int) System.Math.Round(value * mMultiple / 10000.0);
                                }

                                // Adds to any value already in the dictionary, so several skills
                                // can accumulate into the same affix ID.
                                numerics[affixID] = numerics.GetValueOrDefault(affixID, 0L) + value;
                            }
                        }

                        if (!mNeedCheckReviveBeforeAndAfter || IsRevive)
                        {
                            foreach (var affix in skillCfg.OtherAffixInfos)
                            {
                                long value = affix.Value * countNum;
                                int affixID = affix.Key;
                                if (mMultiple > 0)
                                {
                                    value = (int) System.Math.Round(value * mMultiple / 10000.0);
                                }
                                numerics[affixID] = numerics.GetValueOrDefault(affixID, 0L) + value;
                            }
                        }
                    }
                }
                else
                {
                    mEffector?.Trigger();
                }

                SkillOwner?.OnSKillTrigger(SkillCfgID);

                if (config.SkillCD > 0)
                {
                    // Example: cap 1, ExtraEffectiveTimes 0 and EffectCount 1 give 1 < 1 false, so
                    // mInCD becomes true.
                    mInCD = mMaxEffectiveTimes > 0 && !(mTrigger.EffectCount < mMaxEffectiveTimes + ExtraEffectiveTimes);
                }
            }

            return true;
        }

        /// <summary>
        /// Performs the same affix summation as Trigger's numeric branch, for a skill that did not
        /// fire this time. It adds values only when a dictionary is passed, the skill has stacks,
        /// it is not auto-use and it has affixes.
        /// </summary>
        private void GetStackNumerics(Dictionary<int, long> numerics = null)
        {
            if (numerics == null)
            {
                return;
            }
            if (!IsStack)
            {
                return;
            }
            if (mNeedAutoUse)
            {
                return;
            }
            CHeroSkillCfg skillCfg = CHeroSkill.I(SkillCfgID);

            if (skillCfg.AffixInfos.Count == 0)
            {
                return;
            }

            //数值计算
            int countNum = IsStack ? mTrigger.StackCount : 1;

            if (!mNeedCheckReviveBeforeAndAfter || !IsRevive)
            {
                foreach (var affix in skillCfg.AffixInfos)
                {
                    long value = affix.Value * countNum;
                    int affixID = affix.Key;
                    if (mMultiple > 0)
                    {
                        value = (int) System.Math.Round(value * mMultiple / 10000.0);
                    }

                    numerics[affixID] = numerics.GetValueOrDefault(affixID, 0L) + value;
                }
            }

            if (!mNeedCheckReviveBeforeAndAfter || IsRevive)
            {
                foreach (var affix in skillCfg.OtherAffixInfos)
                {
                    long value = affix.Value * countNum;
                    int affixID = affix.Key;
                    if (mMultiple > 0)
                    {
                        value = (int) System.Math.Round(value * mMultiple / 10000.0);
                    }
                    numerics[affixID] = numerics.GetValueOrDefault(affixID, 0L) + value;
                }
            }
        }

        /// <summary>
        /// Forwards round end to the trigger; DamageRateAndDeadTrigger may call back into Trigger
        /// from here.
        /// </summary>
        public void End(bool isDead, long damageRate, Dictionary<int, long> numerics = null)
        {
            mTrigger?.RoundEnd(isDead, damageRate, numerics);
        }

        /// <summary>
        /// Only a RoundEndRecoverHpTrigger reacts; other trigger types ignore the call.
        /// </summary>
        public void OnRecoverHp(Dictionary<int, long> numerics = null)
        {
            if (mTrigger is SkillTrigger.RoundEndRecoverHpTrigger roundEndRecoverHpTrigger)
            {
                roundEndRecoverHpTrigger.OnRecoverHp(numerics);
            }
        }

        /// <summary>
        /// Snapshot of the counters and flags. RandomIndex, RoundCount and LowHpPercent are not
        /// included.
        /// </summary>
        public SkillCloneData GetCloneData()
        {
            var cloneData = new SkillCloneData();
            cloneData.SkillCfgID = SkillCfgID;
            cloneData.StackCount = mTrigger?.StackCount ?? 0;
            cloneData.EffectCount = mTrigger?.EffectCount ?? 0;
            cloneData.TriggerGuaranteed = TriggerGuaranteed;
            cloneData.InCD = mInCD;
            cloneData.ExtraEffectiveTimes = ExtraEffectiveTimes;
            cloneData.IsRevive = IsRevive;
            return cloneData;
        }

        /// <summary>
        /// Restores a snapshot from GetCloneData; the trigger counts are copied only when a trigger
        /// exists.
        /// </summary>
        public void Clone(SkillCloneData cloneData)
        {
            if (mTrigger != null)
            {
                mTrigger.StackCount = cloneData.StackCount;
                mTrigger.EffectCount = cloneData.EffectCount;
            }
            TriggerGuaranteed = cloneData.TriggerGuaranteed;
            mInCD = cloneData.InCD;
            ExtraEffectiveTimes = cloneData.ExtraEffectiveTimes;
            IsRevive = cloneData.IsRevive;
        }

        /// <summary>
        /// True once the trigger has stacked at least once.
        /// </summary>
        public bool IsStack
        {
            get { return mTrigger.StackCount > 0; }
        }

        public int EffectCount
        {
            get { return mTrigger?.EffectCount ?? 0; }
            set
            {
                if (mTrigger != null)
                {
                    mTrigger.EffectCount = value;
                }
            }
        }

        /// <summary>
        /// The trigger is torn down first. The effector is destroyed with triggerEnd true so its
        /// End runs. The skill returns to the pool only when isReload is false.
        /// </summary>
        public void Destroy(bool isReload = false)
        {
            mTrigger?.Destroy(isReload);
            mTrigger = null;
            mEffector?.Destroy(true, isReload);
            EffectCount = 0;
            NumericMgr = null;
            SkillOwner = null;
            IsRevive = false;
            mInCD = false;
            if (!isReload)
            {
                SkillManager.RecycleSkill(this);
            }
        }
    }
}
