/*
 * Runs a unit's skills across one battle. BattleStart builds Skill objects from skill config IDs
 * and fires battle-start skills at once. Then RoundStart and RoundEnd are called each round: they
 * let every skill add buff affixes, and those are applied as numeric source changes that RoundEnd
 * removes again. RoundEnd also resolves fatal hits, revives and extra damage. BattleEnd applies
 * battle-win affixes that last until the next BattleStart, stores carried-over effect counts on
 * BattleUnitComp, and destroys all skills. ExitScene ends any battle as a destroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Const;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameCommon.Numeric;
using GameCommon.Pool;
using GameCommon.Random;
using GameCommon.Skill;
using GameEvent;

namespace Map
{
    public sealed class SkillComp : UnitComp, ISkillOwner
    {
        /// <summary>
        /// Live skills of the current battle, keyed by generated IDs. Filled only in BattleStart
        /// and emptied in BattleEnd.
        /// </summary>
        [CopyIgnore]
        private readonly Dictionary<long, Skill> mSkills = new Dictionary<long, Skill>();
        /// <summary>
        /// Source key for per-round skill changes. RoundStart and RoundEnd add under it, and the
        /// end of every RoundEnd removes them all, so they last at most one round.
        /// </summary>
        private static readonly string sSkillSourceKey = string.Intern(NumericUtils.GetSourceKey(NumericChangeSourceType.Skill, 1));
        /// <summary>
        /// Source key for affixes granted on battle win in BattleEnd. They stay in effect until the
        /// next BattleStart removes them.
        /// </summary>
        private static readonly string sSkillBattleEndSourceKey = string.Intern(NumericUtils.GetSourceKey(NumericChangeSourceType.Skill, 2));
        private Dictionary<long, string>      mPreloadSkillDatas;    // 技能资源缓存
        /// <summary>
        /// Skill config IDs passed to the latest BattleStart, including battle-start and
        /// power-bigger-win ones that get no Skill object.
        /// </summary>
        private List<int>                     mSkillIDs = new List<int>();
        private int                           mRandomSeed;
        /// <summary>
        /// Per-battle counter, reset in BattleStart and raised once per skill per RoundStart, so
        /// three skills get indexes 1, 2, 3 in round one and 4, 5, 6 in round two.
        /// </summary>
        private int                           mRandomIndex;
        // 技能保底触发
        private bool mTriggerGuaranteed;
        private HeroRecommendSceneType        mRecommendSceneType;
        /// <summary>
        /// Only one such skill is kept; if several IDs have that trigger type, the last one in the
        /// list wins.
        /// </summary>
        private int                           mPowerBiggerWinSkillCfgID;
        public int RandomSeed => mRandomSeed;
        public IReadOnlyList<int> SkillIDs => mSkillIDs;
        /// <summary>
        /// Set in BattleEnd when a won battle reports a triggered skill whose skill ID equals the
        /// configured constant; reset to 0 at BattleStart.
        /// </summary>
        public int UnableToSeekRevengeSkillCfgID { get; private set; }

        public override void ExitScene()
        {
            base.ExitScene();
            // isDestroy is true, so leaving the scene does not record carried-over effect counts.
            BattleEnd(true);
        }
        
        
        #region 技能
        
        /// <summary>
        /// Maps each configured monster skill through GenHeroSkillID with 1. With no config or an
        /// empty list, skillIDs stays unset.
        /// </summary>
        public BattleContext PreBattleStart(PreBattleContext targetContext)
        {
            var battleContext = new BattleContext();
            var monsterCfg = CUnitConfigMonster.I(Master.TypeID);
            // 怪物技能
            if (monsterCfg != null && monsterCfg.Skill.Count > 0)
            {
                battleContext.skillIDs = new List<int>(monsterCfg.Skill.Count);
                foreach (var originSkillID in monsterCfg.Skill)
                {
                    battleContext.skillIDs.Add(HeroUtils.GenHeroSkillID(originSkillID, 1));
                }
            }
            return battleContext;
        }
        
        public void BattleStart(HeroRecommendSceneType sceneType, long targetID, int seed, List<int> ids = null, TroopBattleType battleType = TroopBattleType.None, bool triggerGuaranteed = false)
        {
            mRecommendSceneType = sceneType;
            var skillComp = GetComponent<FormulaAdapterComp>();
            skillComp.ClearCombatStat();
            var numericComp = GetComponent<NumericComp>();
            var numericData = numericComp.NumericData;
            var numericHandler = numericComp.Handler;
            // A battle still running is closed first without a win context, so it grants no win
            // affixes before the new state is set.
            if (numericComp.InBattle)
            {
                Logger.Info($"BattleStart Invalid status");
                BattleEnd();
            }

            var battleComp = GetComponent<BattleUnitComp>();
            
            // Without explicit IDs, the troop's skills are used, skipping hero indexes the formula
            // adapter ignores for this target.
            if (ids == null)
            {
                var ignoreHeroIndexes = skillComp.GetIgnoreHeroIndexes(targetID);
                if (battleComp != null)
                {
                    using var pooledSkillCfgIDs = ListPool<int>.Get(out var troopSkillCfgIDs);
                    battleComp.GetTroopSkillCfgIDs(battleType, ignoreHeroIndexes, troopSkillCfgIDs);
                    // Copied out because the pooled list goes back to the pool when the using
                    // scope ends.
                    ids = new List<int>(troopSkillCfgIDs);
                }
                else
                {
                    ids = new List<int>();
                }
            }
            UnableToSeekRevengeSkillCfgID = 0;
            // Drops the previous battle's win affixes before any new skill starts.
            numericHandler.RemoveSourceChange(sSkillBattleEndSourceKey, true);
            mSkillIDs.Clear();
            mSkillIDs.AddRange(ids);
            
            numericComp.InBattle = true;
            var myID = Master.ID;

            // A seed of 0 means none was given, so a fresh one is drawn; every skill of the battle
            // shares it.
            mRandomSeed = seed != 0 ? seed : RandomPoolUtils.GetRandomSeed();
            mRandomIndex = 0;
            mTriggerGuaranteed = triggerGuaranteed;
            mPowerBiggerWinSkillCfgID = 0;
            foreach (var id in ids)
            {
                // Unknown IDs are skipped, but they stay in mSkillIDs.
                if (!CHeroSkill.ContainsKey(id))
                {
                    continue;
                }
                var skillCfg = CHeroSkill.I(id);
                if (skillCfg == null)
                {
                    continue;
                }
                var skillID = skillCfg.SkillId;
                var skillInfo = CHeroSkillInfo.I(skillID);
                var triggerType = (SkillConst.SkillTriggerType)CHeroSkill.Instance.SkillId2TriggerOppo[skillID];
                // Battle-start skills only fire the trigger notifications and get no Skill object;
                // power-bigger-win skills are only remembered for UpdatePowerBiggerWinSkillCd.
                if (triggerType == SkillConst.SkillTriggerType.BattleStart)
                {
                    OnSKillTrigger(id);
                }
                else if (triggerType == SkillConst.SkillTriggerType.PowerBiggerWin)
                {
                    mPowerBiggerWinSkillCfgID = id;
                }
                else
                {
                    var skillKey = Singleton<IdGenerater>.Instance.GenerateId();
                    var effectiveTimes = skillInfo.EffectiveTimes;
                    var skill = SkillManager.CreateSkill(myID, id, numericHandler, mRecommendSceneType, mRandomSeed, this);
                    // The guarantee applies only to fatal-strike skills, even if the battle
                    // requests it.
                    skill.TriggerGuaranteed = triggerGuaranteed && CHeroSkillInfo.Instance.FatalStrikeSkills.Contains(skillID);
                    skill.ExtraEffectiveTimes = 0;
                    // Restores the effect count that BattleEnd recorded for this skill in an
                    // earlier battle, or 0.
                    var skillEffectCount = battleComp?.GetSkillEffectCount(id) ?? 0;
                    skill.EffectCount = skillEffectCount;
                    // Extra times are added only to skills with a limited effective count, and
                    // only when the numeric data grants a positive bonus for this skill.
                    if(effectiveTimes > 0)
                    {
                        var extraTes = numericData.GetAddEffectiveTimeByTargetType(skillID);
                        if(extraTes > 0)
                        {
                            Logger.InfoFormat($"Adding effective time to skill ID {id} {extraTes}");
                            skill.ExtraEffectiveTimes = (int) extraTes;
                        }
                    }

                    mSkills.Add(skillKey, skill);

                    skill.Start();
                }
            }
            
        }
        
        public void BattleEnd(bool isDestroy = false, BattleEndContext context = null)
        {
            var numericComp = GetComponent<NumericComp>();
            numericComp.InBattle = false;
            var battleComp = GetComponent<BattleUnitComp>();
            using var u = DictionaryPool<int, long>.Get(out var roundEndAffixes);
            var isWin = context?.isWin ?? false;
            foreach (var skill in mSkills.Values)
            {
                // Read before OnBattleWin, so the recorded count is the one from before any win
                // handling.
                var effectTimes = skill.EffectCount;
                if (isWin)
                {
                    if (skill.OnBattleWin(ref roundEndAffixes) &&
                        CHeroSkill.I(skill.SkillCfgID).SkillId == CConstCfg.Instance.HeroSkillUnableToSeekRevenge)
                    {
                        UnableToSeekRevengeSkillCfgID = skill.SkillCfgID;
                    }
                }

                // 玩家并且没有被打败，并且技能有支持战斗间的持续有效次数
                if (effectTimes > 0 && !isDestroy && CHeroSkillInfo.I(CHeroSkill.I(skill.SkillCfgID).SkillId).ContinueUseEffectiveTimes)
                {
                    battleComp?.RecordSkillEffectCount(skill.SkillCfgID, effectTimes);
                }
                
                skill.Destroy(false);
            }
            mSkills.Clear();
            // After the skills are destroyed, win affixes are applied under the battle-end key.
            // The change goes to the attribute ID derived from the affix calc type, while the
            // recalculation set gets the buff's base attribute ID.
            if (roundEndAffixes.Count == 0) return;
            using var t = HashSetPool<long>.Get(out var changedAttrIDs);
            var numericHandler = GetComponent<NumericComp>().Handler;
            foreach (var pair in roundEndAffixes)
            {
                var buffCfg = CBuffTemplate.I(pair.Key);
                // 少数buff可能缺失配置
                if (buffCfg == null)
                {
                    continue;
                }
                changedAttrIDs.Add(buffCfg.AttrID);
                // 按整数部分计算数值
                var finalAttrID = NumericUtils.GetNewNumericType(buffCfg.AttrID, buffCfg.AffixCalcType);
                numericHandler.AddSourceChange(sSkillBattleEndSourceKey, finalAttrID, pair.Value);
            }
            numericHandler.ReCalcNumerics(changedAttrIDs);
        }

        public bool HasPowerBiggerWinSkill()
        {
            return mPowerBiggerWinSkillCfgID != 0;
        }
        
        /// <summary>
        /// Fires the stored skill's trigger notifications, which records its cooldown when SkillCD
        /// is positive; does nothing without such a skill.
        /// </summary>
        public void UpdatePowerBiggerWinSkillCd()
        {
            Logger.InfoFormat($"UpdatePowerBiggerWinSkillCD Trigger skillCfgID {mPowerBiggerWinSkillCfgID}");
            if (mPowerBiggerWinSkillCfgID == 0)
            {
                return;
            }
            OnSKillTrigger(mPowerBiggerWinSkillCfgID); // 战斗结束触发算完整发动算cd
        }
        
        // 技能触发，包含BattleStart - 技能触发通知
        public void OnSKillTrigger(int skillCfgId)
        {
            var skillCfg = CHeroSkill.I(skillCfgId);
            if (skillCfg == null)
            {
                return;
            }
            var skillInfo = CHeroSkillInfo.I(skillCfg.SkillId);
            if (skillInfo == null)
            {
                return;
            }
            // 技能触发计数
            if (!skillInfo.SkipSkillNum)
            {
                GetComponent<FormulaAdapterComp>()
                    .TriggerCombatInfoStatEvent(CombatScoreEvent.SkillTriggerCount, skillCfgId);
            }
            // 暴击技能次数
            if (CHeroSkillInfo.Instance.FatalStrikeSkills.Contains(skillCfg.SkillId))
            {
                GetComponent<FormulaAdapterComp>()
                    .TriggerCombatInfoStatEvent(CombatScoreEvent.SkilFatalStrike);
            }
            if (skillCfg.SkillCD > 0)
            {
                GetComponent<FormulaAdapterComp>().TriggerRecordSkillCDEvent(skillCfgId);
            }
            if (!skillInfo.SkipSkillAnim)
            {
                EventMgr.I.FireEvent(GameEvent.TEventType.OnUnitTriggerSkill, Master.ID, skillCfgId);
            }
        }
        
        /// <summary>
        /// Border-scoped message handler. Shows jump text for fatal-strike or broadcast skills at
        /// the unit's position, and plays the skill effect on the troop if the unit has one.
        /// </summary>
        [MsgHandler(GameCommon.MsgScopeType.Border)]
        private void OnSpecialSkillTriggerNtf(alteria.SpecialSkillTriggerNtf ntf)
        {
            var skillCfg = CHeroSkill.I(ntf.skillCfgId);
            if (skillCfg == null)
            {
                return;
            }
            var skillInfo = CHeroSkillInfo.I(skillCfg.SkillId);
            if (CHeroSkillInfo.Instance.FatalStrikeSkills.Contains(skillCfg.SkillId) || skillInfo.IsNeedBroadCast)
            {
                EventMgr.I.FireEvent(GameEvent.TEventType.OnJumpSkillText, ntf.skillCfgId, Master.Position);
            }
            GetComponent<TroopComp>()?.ShowSkillEffect(ntf.skillCfgId);
        }
        
        public void RoundStart(int roundCount, float lowHpPercent)
        {
            // With no skills it returns early and adds no source changes.
            if (mSkills.Count == 0) return;
            using var t = DictionaryPool<int, long>.Get(out var roundStartAffixes);
            foreach (var skill in mSkills.Values)
            {
                skill.RoundCount = roundCount;
                skill.LowHpPercent = lowHpPercent;
                mRandomIndex++;
                skill.RandomIndex = mRandomIndex;
                // Each skill writes into the shared affix map, keyed by buff template ID. The
                // summed values are applied under the per-round key and stay until the end of
                // RoundEnd.
                skill.Trigger(roundStartAffixes);
            }
            if (roundStartAffixes.Count == 0) return;
            using var u = HashSetPool<long>.Get(out var changedAttrIDs);
            var numericHandler = GetComponent<NumericComp>().Handler;
            foreach (var pair in roundStartAffixes)
            {
                var buffCfg = CBuffTemplate.I(pair.Key);
                // 少数buff可能缺失配置
                if (buffCfg == null)
                {
                    continue;
                }
                changedAttrIDs.Add(buffCfg.AttrID);
                // 按整数部分计算数值
                var finalAttrID = NumericUtils.GetNewNumericType(buffCfg.AttrID, buffCfg.AffixCalcType);
                numericHandler.AddSourceChange(sSkillSourceKey, finalAttrID, pair.Value);
            }
            numericHandler.ReCalcNumerics(changedAttrIDs);
        }

        
        /// <summary>
        /// 回合结束。
        /// </summary>
        /// <param name="hurt"></param>
        /// <param name="selfDamage"></param>
        /// <param name="context"></param>
        public void RoundEnd(ref long hurt, ref long selfDamage, RoundEndBattleContext context)
        {
            if (mSkills.Count == 0) return;
            var roundCount = context.roundCount;
            var numericComp = GetComponent<NumericComp>();
            var numericData = numericComp.NumericData;
            // A hit counts as fatal when it is at least the current HP, e.g. hurt 500 against HP
            // 500.
            bool isFatal = hurt >= numericComp.HP;
            bool canAutoRevive = false; // 立即满血复活技能
            bool hasRoundEndAddDamage = false;
            var hpPercent = 1.00 * numericComp.HP / numericComp.MaxCombatPower;
            // HP share in basis points: HP 2500 of 10000 gives 0.25, which is 2500.
            var hpPercentInBP = (long)(10000d * hpPercent);
            using var t = DictionaryPool<int, long>.Get(out var roundEndAffixes);

            foreach (var skill in mSkills.Values)
            {
                // Once one skill reports an auto revive, no further skills are asked, but every
                // skill still runs End.
                if (isFatal && !canAutoRevive)
                {
                    canAutoRevive = skill.CheckCanAutoReviveMaxCombatPower();
                }
                skill.End(isFatal, hpPercentInBP, roundEndAffixes);
            }
            // Round-end affixes are applied before the checks below, so ReduceFatalDamage,
            // RestoreHP and the damage rates read values that already include them.
            CalcSkillNumerics(roundEndAffixes);

            if (canAutoRevive)
            {
                // HP becomes max plus 1 and hurt becomes 1, so after damage the unit is left at
                // full HP.
                numericComp.SetHp(numericComp.MaxCombatPower + 1);
                hurt = 1;
                foreach (var skill in mSkills.Values)
                {
                    skill.OnRevive();
                }
            }

            // 濒临死亡的处理
            if (isFatal && roundEndAffixes.Count > 0)
            {
                if (numericData.ReduceFatalDamage > 0)
                {
                    hurt = 1;
                    Logger.InfoFormat(
                        $"RoundCount {roundCount} SkillRoundEnd: ReduceFatalDamage fatal damage to 0");
                }
                else
                {
                    // 重伤复活（先必杀减伤后复活）
                    var restoreHPRate = numericComp.NumericData.RestoreHP;
                    if (restoreHPRate > 0f)
                    {
                        // E.g. max 10000 and rate 0.3 give 3002; the cap keeps it at most max plus
                        // 1, and after hurt 1 the unit has 3001.
                        var roundHP = (long) (numericComp.MaxCombatPower * restoreHPRate) + 2; // 加一点避免减伤到0，加一空出1hp防止死亡
                        roundHP = Math.Min(roundHP, numericComp.MaxCombatPower + 1);
                        Logger.InfoFormat(
                            $"RoundCount {roundCount} SkillRoundEnd: RestoreHP fatal damage to {roundHP}");
                        numericComp.SetHp(roundHP);
                        hurt = 1;
                        using var r2 = DictionaryPool<int, long>.Get(out var recoverHpAffixes);
                        foreach (var skill in mSkills.Values)
                        {
                            // Skills may add affixes on HP recovery; these are applied first, and
                            // the add-damage rate is read again because they can change it.
                            skill.OnRecoverHp(recoverHpAffixes);
                        }
                        var roundEndAddDamage = numericComp.NumericData.RoundEndAddDamage;
                        if (recoverHpAffixes.Count > 0 || roundEndAddDamage > 0f)
                        {
                            CalcSkillNumerics(recoverHpAffixes);
                            roundEndAddDamage = numericComp.NumericData.RoundEndAddDamage;
                            Logger.InfoFormat(
                                $"RoundCount {roundCount} SkillRoundEnd: RoundEndAddDamage {roundEndAddDamage}");
                            // The bound skips the addition when selfDamage is already close to
                            // long.MaxValue (about 9.22e18).
                            if (roundEndAddDamage > 0 && selfDamage < 9000000000000000000L)
                            {
                                var roundDamage = GetComponent<FormulaAdapterComp>().CalculateHurt(context);
                                // Extra damage is this round's calculated hurt times the rate,
                                // rounded, e.g. 800 times 0.5 gives 400.
                                var extraDamage = (long) Math.Round((roundDamage * roundEndAddDamage));
                                Logger.InfoFormat(
                                    $"RoundCount {roundCount} SkillRoundEnd: RestoreHP roundDamage:{roundDamage}, roundEndAddDamage: {roundEndAddDamage}, extraDamage {extraDamage}");
                                selfDamage += extraDamage;
                                hasRoundEndAddDamage = true;
                            }
                        }
                    }
                }
            }
            // 最终技能系数伤害
            var finalDamageRate = numericData.FinalDamage;
            if (finalDamageRate != 0f && selfDamage < 9000000000000000000L)
            {
                // A negative rate lowers damage: selfDamage 1000 with rate -1.5 gives -500, which
                // is clamped to 0.
                var extraDamage = (long) Math.Round((finalDamageRate * selfDamage)); 
                Logger.InfoFormat(
                    $"RoundCount {roundCount} SkillRoundEnd: finaDamageRate selfDamage:{selfDamage}, finaDamageRate: {finalDamageRate}, extraDamage {extraDamage}, finalDamage {extraDamage + selfDamage}");
                selfDamage += extraDamage;
                selfDamage = Math.Max(selfDamage, 0); // 可能出现小于0的
            }

            if (hasRoundEndAddDamage) // Thorns二段伤害不能超过目标HP，保留1点
            {
                var targetHP = this.GetSystem<UnitSystem>().GetUnit(context.targetID)?.GetComponent<NumericComp>()?.HP ?? 0;
                // The extra damage may not kill: a target with 800 HP caps selfDamage at 799. Zero
                // or unknown HP leaves it unchanged.
                if (targetHP > 0 && selfDamage >= targetHP)
                {
                    selfDamage = targetHP - 1;
                    Logger.InfoFormat(
                        $"RoundCount {roundCount} SkillRoundEnd: Thorns fatal damage to {selfDamage}");
                }
            }

            // Clears every per-round change from RoundStart and RoundEnd, so none of them carries
            // into the next round.
            GetComponent<NumericComp>().Handler.RemoveSourceChange(sSkillSourceKey, true);
        }

        /// <summary>
        /// Applies affixes under the per-round key and recalculates only the base attributes they
        /// touch. Buffs without a template are skipped, and an empty map changes nothing.
        /// </summary>
        private void CalcSkillNumerics(IReadOnlyDictionary<int, long> affixes)
        {
            var numericHandler = GetComponent<NumericComp>().Handler;
            if (affixes.Count <= 0)
            {
                return;
            }
            using var u = HashSetPool<long>.Get(out var changedAttrIDs);
            foreach (var pair in affixes)
            {
                var buffCfg = CBuffTemplate.I(pair.Key);
                // 少数buff可能缺失配置
                if (buffCfg == null)
                {
                    continue;
                }
                changedAttrIDs.Add(buffCfg.AttrID);
                // 按整数部分计算数值
                var finalAttrID = NumericUtils.GetNewNumericType(buffCfg.AttrID, buffCfg.AffixCalcType);
                numericHandler.AddSourceChange(sSkillSourceKey, finalAttrID, pair.Value);
            }
            numericHandler.ReCalcNumerics(changedAttrIDs);
        }

        #endregion
    }
}
