/*
 * Computes troop numbers from soldier config plus NumericValueDictionary bonuses. These cover
 * attack, defense and combat power (mostly summed per soldier Type before that type's bonuses
 * apply), load, reputation, gathering limits, and which soldiers march under a cap. Losses flow in
 * order: CalcSoldierCombatPower prices one soldier, CalcBattleSoldierHurt turns damage into lost
 * soldiers per id by power share, and CalcBattleSoldierHurtDetailInfo splits those into serious,
 * death, minor and healthy counts. AllocateSoldierHurts divides such per-id totals across several
 * troops in march order. Other members map battle and target types to enums and config rates, and
 * the closing routines run CalcBattleSoldierHurt on fixed inputs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using CombatTroops.Enumerate;
using GameCommon.Const;
using GameCommon.Cfg;
using GameCommon.Numeric;
using GameCommon.Random;
using GARBEZO;
using GameCommon.Pool;

namespace GameCommon.Troop
{
    /// <summary>
    /// Every member is static and no instance state exists; the private static keys at the end are
    /// built during type initialization.
    /// </summary>
    public static class TroopUtils
    {
        /// <summary>
        /// 按行军顺序，分配每只部队（troopId）实际消耗掉的兵力数量
        /// </summary>
        /// <param name="totalDetailInfos">总伤亡统计</param>
        /// <param name="tempSoldierDetailInfos">每只部队（troopId）临时总伤亡统计</param>
        /// <param name="troopIds">部队id按行军顺序排序</param>
        /// <param name="rallyTroopSoldiers">每只部队（troopId）出征的兵力</param>
        /// <param name="troopDetails">每只部队（troopId）的真实消耗兵力数量</param>
        public static void AllocateSoldierHurts(
            List<TroopSoldierDetailInfo> totalDetailInfos,
            List<TroopSoldierDetailInfo> tempSoldierDetailInfos,
            IReadOnlyList<long> troopIds,
            IReadOnlyDictionary<long, Dictionary<int, int>> rallyTroopSoldiers,
            ref Dictionary<long, Dictionary<int, TroopSoldierDetailInfo>> troopDetails)
        {
            // troopDetails is emptied first, so nothing from an earlier call survives; afterwards
            // it holds an entry only for troops with a non-empty soldier map, keyed by troop id
            // and then by soldier id.
            troopDetails.Clear();

            // Both passes read totalDetailInfos and tempSoldierDetailInfos at the same index, so
            // tempSoldierDetailInfos needs at least soldierNum entries lined up with the totals by
            // soldier id. Whatever counts a temp entry holds at the start count as already placed
            // and are subtracted before anything is assigned.
            var soldierNum = totalDetailInfos.Count;
            // injureSoldiers lists, per soldier id, the troops still holding healthy soldiers of
            // that id after the proportional pass. Only those troops can absorb leftovers in the
            // second pass, and they are listed in visiting order, which is reverse march order.
            using var _ = DictionaryPool<int, List<long>>.Get(out var injureSoldiers);
            // 分配到每只部队，逆序遍历，以便于在有奇偶数时，让一般的伤亡出现在先出征的部队身上
            foreach (var troopId in troopIds.AsEnumerable().Reverse())
            {
                // 获取部队的兵力列表
                if (!rallyTroopSoldiers.TryGetValue(troopId, out var soldierInfos) ||
                    soldierInfos == null || soldierInfos.Count == 0)
                {
                    // A troop missing from rallyTroopSoldiers, or whose soldier map is null or
                    // empty, gets no troopDetails entry and takes no part of any loss.
                    continue;
                }

                // 部队的id，和对应的伤亡数据
                if (!troopDetails.TryGetValue(troopId, out var troopDetailInfos))
                {
                    troopDetailInfos = new Dictionary<int, TroopSoldierDetailInfo>();
                    troopDetails[troopId] = troopDetailInfos;
                }

                // Every soldier id in the totals is checked against this troop; ids the troop did
                // not send, or sent with a non-positive count, are skipped, so the inner
                // dictionary only holds ids with troopCount above 0.
                for (var index = 0; index < soldierNum; ++index)
                {
                    var totalDetailInfo = totalDetailInfos[index];
                    var troopCount = soldierInfos.GetValueOrDefault(totalDetailInfo.soldierId, 0);
                    if (troopCount <= 0)
                    {
                        continue;
                    }

                    // recordDetailInfo is the running amount of this id already placed by troops
                    // visited earlier in this loop, on top of whatever the entry held at the
                    // start.
                    var recordDetailInfo = tempSoldierDetailInfos[index];
                    var totalCount = totalDetailInfo.totalCount;
                    // hp is this troop's fraction of all soldiers of this id: 6 of a totalCount of
                    // 10 gives 0.6. It scales the id's totals, so a troop's proportional share is
                    // ceil(hp × total) for serious and death and floor(hp × total) for minor.
                    var hp = 1f * troopCount / totalCount;
                    // seriousNum is the id's serious total not yet placed, capped at this troop's
                    // size and floored at 0. Trace: 10 soldiers in total with serious 3, death 2,
                    // minor 4; troop A sent 6 and marches first, B sent 4. B is visited first with
                    // hp 0.4, giving seriousNum 3 and validSeriousNum min(ceil 1.2 = 2, 3) = 2.
                    var seriousNum = Math.Max(0, Math.Min(troopCount, totalDetailInfo.seriousCount - recordDetailInfo.seriousCount));
                    // 重伤按比例向上取整，与剩余数量取更小的那个作为后续的计算
                    // 有可能部分兵力取整后的总数，比原部队的还多；但考虑到一定会有兵力损失
                    // 同种兵力，无所谓损失谁先谁后；且只要部队被击败或兵力为0 都会解散部队， 因此不考虑兵力数量的溢出问题
                    var validSeriousNum = Math.Min((int)Math.Ceiling(hp * totalDetailInfo.seriousCount), seriousNum);
                    // Death may only use soldiers not already marked serious, so serious plus
                    // death never exceeds troopCount. For B: deathNum is min(4 − 2, 2) = 2 and
                    // validDeathNum is min(ceil 0.8 = 1, 2) = 1.
                    var deathNum = Math.Max(0, Math.Min(troopCount - validSeriousNum, totalDetailInfo.deathCount - recordDetailInfo.deathCount));
                    var validDeathNum = Math.Min((int)Math.Ceiling(hp * totalDetailInfo.deathCount), deathNum);
                    // Minor uses what serious and death left. For B that is min(1, 4) = 1, and
                    // floor(1.6) = 1, so B keeps 0 healthy. A then sees only what B left: serious
                    // 1, death 1, and minor min(4, 3) = 3 cut to floor(2.4) = 2. A keeps 2
                    // healthy, with one minor loss still unplaced.
                    var minorNum = Math.Max(0, Math.Min(troopCount - validSeriousNum - validDeathNum, totalDetailInfo.minorCount - recordDetailInfo.minorCount));
                    // 轻伤按比例向下取整，与剩余数量取更小的那个作为后续的计算
                    var validMinorNum = Math.Min((int)Math.Floor(hp * totalDetailInfo.minorCount), minorNum);
                    // 剩余健康兵力，负数则取0
                    var healthNum = Math.Max(0, troopCount - validSeriousNum - validDeathNum - validMinorNum);
                    var soldierId = totalDetailInfo.soldierId;
                    // The stored totalCount is this troop's own count, and for non-negative totals
                    // the four buckets add up to it because healthNum is the remainder.
                    troopDetailInfos[soldierId] = new TroopSoldierDetailInfo {
                        soldierId = soldierId,
                        totalCount = troopCount,
                        seriousCount = validSeriousNum, 
                        deathCount = validDeathNum, 
                        minorCount = validMinorNum,
                        healthCount = healthNum
                    };

                    // The second pass finds leftovers by subtracting tempSoldierDetailInfos from
                    // the totals, and later troops in this loop read the same record, so these
                    // additions must reach the entry stored at tempSoldierDetailInfos[index].
                    // healthCount is not kept in the record.
                    recordDetailInfo.seriousCount += validSeriousNum;
                    recordDetailInfo.deathCount += validDeathNum;
                    recordDetailInfo.minorCount += validMinorNum;

                    // 仍有健康兵力的部队需要记录下来，用于后续补全伤亡数量
                    if (healthNum > 0)
                    {
                        // Troops that end with no healthy soldiers of an id are never listed for
                        // it, and the Contains check keeps a troop listed once per id even if
                        // troopIds repeats it.
                        if (!injureSoldiers.TryGetValue(soldierId, out var injureTroopIds))
                        {
                            injureTroopIds = new List<long>();
                            injureSoldiers[soldierId] = injureTroopIds;
                        }

                        if (!injureTroopIds.Contains(troopId))
                        {
                            injureTroopIds.Add(troopId);
                        }
                    }
                }
            }

            // 未分配完的伤亡，从仍有健康兵力的部队中补扣，确保数量符合总伤亡统计
            for (var index = 0; index < soldierNum; ++index)
            {
                var totalDetailInfo = totalDetailInfos[index];
                var tempDetailInfo = tempSoldierDetailInfos[index];
                // Each leftover is the total minus what was placed, floored at 0, so a record
                // already above its total yields 0 rather than a negative leftover.
                var minorNum = Math.Max(0, totalDetailInfo.minorCount - tempDetailInfo.minorCount);
                var deathNum = Math.Max(0, totalDetailInfo.deathCount - tempDetailInfo.deathCount);
                var seriousNum = Math.Max(0, totalDetailInfo.seriousCount - tempDetailInfo.seriousCount);
                // totalValidNum is the combined leftover across death, serious and minor, and
                // bounds the loop below.
                var totalValidNum = minorNum + deathNum + seriousNum;
                if (totalValidNum > 0)
                {
                    var soldierId = totalDetailInfo.soldierId;
                    // If no troop kept healthy soldiers of this id, the leftover stays unplaced
                    // and the troops' amounts for the id add up to less than the totals.
                    if (injureSoldiers.TryGetValue(soldierId, out var injureTroopIds) && injureTroopIds.Count > 0)
                    {
                        // Troops that run out of healthy soldiers are collected here and removed
                        // after the inner foreach, because removing from injureTroopIds while
                        // foreach enumerates it makes List throw InvalidOperationException.
                        using var __ = HashSetPool<long>.Get(out var removeTroopIds);
                        // Each round visits every listed troop. A visited troop with healthy
                        // soldiers takes at least one soldier while any leftover remains, and
                        // emptied troops leave the list, so the loop ends once leftovers reach 0
                        // or no troop has healthy soldiers.
                        while (totalValidNum > 0 && injureTroopIds.Count > 0)
                        {
                            // troopNum is fixed for the whole round while the leftover shrinks as
                            // troops take their shares, so troops visited later in a round receive
                            // smaller shares.
                            var troopNum = injureTroopIds.Count;
                            removeTroopIds.Clear();
                            foreach(var id in injureTroopIds)
                            {
                                // The entry for soldierId exists because a troop is listed only
                                // after its entry is stored. The updates below must reach the
                                // value held in troopDetails, so that later rounds and the caller
                                // see them.
                                var troopInfo = troopDetails[id].GetValueOrDefault(soldierId);
                                if (troopInfo.healthCount > 0 && totalValidNum > 0)
                                {
                                    if (deathNum > 0)
                                    {
                                        // Each share is the leftover split over the troops listed
                                        // at the round's start, capped by this troop's healthy
                                        // soldiers and raised to at least 1. Finishing the trace,
                                        // A alone takes min(1 / 1, 2) = 1 minor, ending at minor 3
                                        // and healthy 1. With 5 deaths left over two troops, the
                                        // first takes 2 and the second 3 / 2 = 1, leaving 2 for
                                        // the next round.
                                        var share = Math.Max(Math.Min(deathNum / troopNum, troopInfo.healthCount), 1);
                                        troopInfo.deathCount += share;
                                        deathNum -= share;
                                        troopInfo.healthCount -= share;
                                        totalValidNum -= share;
                                    }
                                    // Serious is charged only after death, and minor only after
                                    // serious, each from the healthy soldiers the troop still has.
                                    // With few healthy soldiers left, death leftovers are
                                    // therefore placed before serious and minor ones.
                                    if (troopInfo.healthCount > 0 && seriousNum > 0)
                                    {
                                        var share = Math.Max(Math.Min(seriousNum / troopNum, troopInfo.healthCount), 1);
                                        troopInfo.seriousCount += share;
                                        seriousNum -= share;
                                        troopInfo.healthCount -= share;
                                        totalValidNum -= share;
                                    }
                                    if (troopInfo.healthCount > 0 && minorNum > 0)
                                    {
                                        var share = Math.Max(Math.Min(minorNum / troopNum, troopInfo.healthCount), 1);
                                        troopInfo.minorCount += share;
                                        minorNum -= share;
                                        troopInfo.healthCount -= share;
                                        totalValidNum -= share;
                                    }
                                    // A troop that has just spent its last healthy soldier is
                                    // marked for removal so later rounds skip it.
                                    if (troopInfo.healthCount <= 0)
                                    {
                                        removeTroopIds.Add(id);
                                    }
                                }
                            }
                            foreach(var id in removeTroopIds)
                            {
                                injureTroopIds.Remove(id);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attack of one soldier is config ATK plus the absolute value of the numeric id built from
        /// the literal 2002 and the soldier's Type. A null numericData adds nothing, and the bonus
        /// is cast to int before adding.
        /// </summary>
        public static int GetSoldierAtk(CSoldierCfg soldierCfg, NumericValueDictionary numericData)
        {
            return soldierCfg.ATK + ((numericData == null) ? 0 :
                (int)numericData.GetNumericAbs(NumericUtils.NewNumericTypeID((int)NumericEffectType.NONE, (long)NumericAbsType.NEW_NUMERIC_1, 2002, soldierCfg.Type)));
        }

        /// <summary>
        /// Defense follows the same pattern, with DEF and the literal 2003 in place of ATK and
        /// 2002.
        /// </summary>
        public static int GetSoldierDef(CSoldierCfg soldierCfg, NumericValueDictionary numericData)
        {
            return soldierCfg.DEF + ((numericData == null) ? 0 :
                (int)numericData.GetNumericAbs(NumericUtils.NewNumericTypeID((int)NumericEffectType.NONE, (long)NumericAbsType.NEW_NUMERIC_1, 2003, soldierCfg.Type)));
        }

        /// <summary>
        /// The power cap is attack plus defense, so the bonuses from both ids are included;
        /// numericData may be null here too.
        /// </summary>
        public static int GetSoldierPowerCap(CSoldierCfg soldierCfg, NumericValueDictionary numericData)
        {
            return GetSoldierAtk(soldierCfg, numericData) + GetSoldierDef(soldierCfg, numericData);
        }
        /// <summary>
        /// 通用部队属性加成
        /// </summary>
        public static void GetAtkDefPct(NumericValueDictionary numericData, ref Dictionary<long, long> numerics)
        {
            // Adds each sub-id listed under the SOLDIER_ATK_PCT parent, re-keyed with
            // OLD_PLUS_PERCENT, to whatever numerics already holds for that key, so repeated calls
            // accumulate. numericData and numerics must be non-null, and the parent is read
            // through the indexer rather than a try-get.
            foreach (var numType in CBuffTemplate.Instance.Parent2SubNumericIDs[(int)NumericParentType.SOLDIER_ATK_PCT].Vals)
            {
                var targetNumType = NumericUtils.GetNewNumericType(numType, (long)NumericCalcType.OLD_PLUS_PERCENT);
                numerics[targetNumType] = numerics.GetValueOrDefault(targetNumType) + numericData.GetNumericPct(numType);
            }

            // Defense percent sub-ids go through the same re-keying; if an attack and a defense
            // sub-id produce the same target key, their percents add together.
            foreach (var numType in CBuffTemplate.Instance.Parent2SubNumericIDs[(int)NumericParentType.SOLDIER_DEF_PCT].Vals)
            {
                var targetNumType = NumericUtils.GetNewNumericType(numType, (long)NumericCalcType.OLD_PLUS_PERCENT);
                numerics[targetNumType] = numerics.GetValueOrDefault(targetNumType) + numericData.GetNumericPct(numType);
            }
        }

        /// <summary>
        /// 通用部队属性加成
        /// </summary>
        public static void GetSoldierAtkDefAbs(NumericValueDictionary numericData, ref Dictionary<long, long> numerics)
        {
            // Same accumulation for the SOLDIER_ATK_ABS and SOLDIER_DEF_ABS sub-ids, using
            // absolute values under OLD_PLUS_ABS keys.
            foreach (var numType in CBuffTemplate.Instance.Parent2SubNumericIDs[(int)NumericParentType.SOLDIER_ATK_ABS].Vals)
            {
                var targetNumType = NumericUtils.GetNewNumericType(numType, (long)NumericCalcType.OLD_PLUS_ABS);
                numerics[targetNumType] = numerics.GetValueOrDefault(targetNumType) + numericData.GetNumericAbs(numType);
            }

            foreach (var numType in CBuffTemplate.Instance.Parent2SubNumericIDs[(int)NumericParentType.SOLDIER_DEF_ABS].Vals)
            {
                var targetNumType = NumericUtils.GetNewNumericType(numType, (long)NumericCalcType.OLD_PLUS_ABS);
                numerics[targetNumType] = numerics.GetValueOrDefault(targetNumType) + numericData.GetNumericAbs(numType);
            }
        }

        /// <summary>
        /// 计算兵力总声望值
        /// </summary>
        public static long CalcSoldierReputation(IReadOnlyDictionary<int, int> soldiers)
        {
            // Reputation is summed as per-soldier Reputation times count over every entry, so
            // negative counts lower the total.
            long reputation = 0;
            foreach (var item in soldiers)
            {
                // An id for which CSoldier.I yields null contributes 0 rather than stopping the
                // sum.
                var reputationPerPerson = CSoldier.I(item.Key)?.Reputation ?? 0;
                // The cast to long comes before the multiplication, so a Reputation of 50,000 with
                // 100,000 soldiers gives 5,000,000,000 instead of overflowing int.
                reputation += (long)reputationPerPerson * item.Value;
            }

            return reputation;
        }

        public static int GetTroopSoldierType(TroopInfoData troopInfo)
        {
            // Returns 0 when the troop has no heroes; otherwise it returns the soldierType carried
            // by the most heroes.
            var maxSoldierType = 0;
            Dictionary<int, int> heroNumPerSoldierTypes = new Dictionary<int, int>();
            foreach (var heroData in troopInfo.heroDatas.Values)
            {
                heroNumPerSoldierTypes[heroData.soldierType] = heroNumPerSoldierTypes.GetValueOrDefault(heroData.soldierType) + 1;
            }

            var maxHeroNum = 0;
            // Only a strictly larger count replaces the current best. On a tie, such as two heroes
            // each of types 1 and 2, the type reached first while enumerating the dictionary wins.
            foreach (var item in heroNumPerSoldierTypes)
            {
                if (item.Value > maxHeroNum)
                {
                    maxSoldierType = item.Key;
                    maxHeroNum = item.Value;
                }
            }

            return maxSoldierType;
        }

        /// <summary>
        /// 计算怪物兵力战力
        /// </summary>
        public static long CalcMonsterSoldierCombatPower(IReadOnlyDictionary<int, int> soldiers)
        {
            // Monster power is config PowerCap times count per id, with no numeric bonuses;
            // unknown ids add 0.
            long powerNum = 0;
            foreach (var item in soldiers)
            {
                var pow = CSoldier.I(item.Key)?.PowerCap ?? 0;
                powerNum += (long)pow * item.Value;
            }
            return powerNum;
        }

        public static long CalcSoldierCombatPower(int soldierCfgID, NumericValueDictionary numericData,
            NumericEffectType effectType = NumericEffectType.NONE, IReadOnlyDictionary<long, long> extraAttrs = null)
        {
            // Power of a single soldier of this id with bonuses applied; an unknown id gives 0.
            // Unlike GetSoldierAtk, the numeric reads below are made on numericData directly, so
            // it must be non-null here.
            var soldierCfg = CSoldier.I(soldierCfgID);
            if (soldierCfg == null)
            {
                return 0;
            }

            long totalCombatPower = 0;
            var soldierType = soldierCfg.Type;
            // The attack part passes the soldier's attack from GetSoldierAtk to
            // BaseCalcNumericVal, together with the percent bonus, final percent and final
            // absolute value of the type's attack numeric id.
            var attackNumType = SoldierConst.GetSoldierTypeAtkNumericType(soldierType);
            var attackPctTotal = numericData.GetNumericPct(attackNumType);
            var attackFinalPctTotal = numericData.GetNumericFinalPct(attackNumType);
            var attackFinalAbsTotal = numericData.GetNumericFinalAbs(attackNumType);
            // extraAttrs is keyed by the same numeric id and its value is added to the percent
            // bonus; a null extraAttrs or a missing key adds 0.
            var exAttackAttr = extraAttrs?.GetValueOrDefault(attackNumType) ?? 0;
            attackPctTotal += exAttackAttr;
            var atkCombatPower = NumericFormula.BaseCalcNumericVal(0, GetSoldierAtk(soldierCfg, numericData),
                attackPctTotal, attackFinalPctTotal, attackFinalAbsTotal, 0);
            totalCombatPower += atkCombatPower;

            // The defense part reuses the attack* locals for the type's defense numeric id, with
            // the same percent, extra, final percent and final absolute inputs.
            var defNumType = SoldierConst.GetSoldierTypeDefNumericType(soldierType);
            attackPctTotal = numericData.GetNumericPct(defNumType);
            exAttackAttr = extraAttrs?.GetValueOrDefault(defNumType) ?? 0;
            attackPctTotal += exAttackAttr;
            attackFinalPctTotal = numericData.GetNumericFinalPct(defNumType);
            attackFinalAbsTotal = numericData.GetNumericFinalAbs(defNumType);
            var defCombatPower = NumericFormula.BaseCalcNumericVal(0, GetSoldierDef(soldierCfg, numericData),
                attackPctTotal, attackFinalPctTotal, attackFinalAbsTotal, 0);
            totalCombatPower += defCombatPower;
            // The result is unscaled power for one soldier; CalcBattleSoldierHurt multiplies it by
            // Magnify4 and by counts.
            return totalCombatPower;
        }
        
        /// <summary>
        /// 计算兵力战力
        /// </summary>
        public static long CalcSoldierCombatPower(IReadOnlyDictionary<int, int> soldiers, NumericValueDictionary numericData, 
            NumericEffectType effectType = NumericEffectType.NONE, IReadOnlyDictionary<long, long> extraAttrs = null, bool includeFinalAbs = true)
        {
            // soldierAtks and soldierDefs hold raw attack and defense times count per soldier
            // Type, and both dictionaries always have the same keys.
            using var _0 = DictionaryPool<int, long>.Get(out var soldierAtks);
            using var _1 = DictionaryPool<int, long>.Get(out var soldierDefs);
            
            foreach (var item in soldiers)
            {
                // Ids with a non-positive count or no config add nothing to either total.
                if (item.Value <= 0)
                {
                    continue;
                }
                var soldierCfg = CSoldier.I(item.Key);
                if (soldierCfg == null)
                {
                    continue;
                }

                var soldierType = soldierCfg.Type;

                // The long cast comes before multiplying by the count, so an attack of 2,000 with
                // 2,000,000 soldiers (4,000,000,000) stays in range. Different ids of the same
                // Type share one total, and the bonuses below are applied to that total once.
                soldierAtks[soldierType] = soldierAtks.GetValueOrDefault(soldierType) + (long)GetSoldierAtk(soldierCfg, numericData) * item.Value;
                soldierDefs[soldierType] = soldierDefs.GetValueOrDefault(soldierType) + (long)GetSoldierDef(soldierCfg, numericData) * item.Value;
            }
            var totalCombatPower = 0L;
            // For each type, the percent (plus extra), final percent and final absolute values of
            // the type's attack id are applied to the summed attack. The result is the same
            // whether that sum came from one id or several.
            foreach (var soldierType in soldierAtks.Keys)
            {
                var sumAttr = soldierAtks[soldierType];
                var attackNumType = SoldierConst.GetSoldierTypeAtkNumericType(soldierType);
                var attackPctTotal = numericData.GetNumericPct(attackNumType);
                var attackFinalPctTotal = numericData.GetNumericFinalPct(attackNumType);
                var exAttackAttr = extraAttrs?.GetValueOrDefault(attackNumType) ?? 0;
                attackPctTotal += exAttackAttr;
                var attackFinalAbsTotal = numericData.GetNumericFinalAbs(attackNumType);
                var atkCombatPower = NumericFormula.BaseCalcNumericVal(0, sumAttr,
                    attackPctTotal, attackFinalPctTotal, attackFinalAbsTotal, 0);
                totalCombatPower += atkCombatPower;
            }

            foreach (var soldierType in soldierDefs.Keys)
            {
                var sumAttr = soldierDefs[soldierType];
                var defendNumType = SoldierConst.GetSoldierTypeDefNumericType(soldierType);
                var attackPctTotal = numericData.GetNumericPct(defendNumType);
                
                var exAttackAttr = extraAttrs?.GetValueOrDefault(defendNumType) ?? 0;
                attackPctTotal += exAttackAttr;
                var attackFinalPctTotal = numericData.GetNumericFinalPct(defendNumType);
                var attackFinalAbsTotal = numericData.GetNumericFinalAbs(defendNumType);
                var defCombatPower = NumericFormula.BaseCalcNumericVal(0, sumAttr,
                    attackPctTotal, attackFinalPctTotal, attackFinalAbsTotal, 0);
                totalCombatPower += defCombatPower;
            }

            // When includeFinalAbs is true, the final absolute attack and defense values for every
            // type in AllPlayerSoldierTypes are also added, whether or not the input held soldiers
            // of that type.
            if (includeFinalAbs)
            {
                foreach (var soldierType in SoldierConst.SoldierType.AllPlayerSoldierTypes)
                {
                    var attackNumType = SoldierConst.GetSoldierTypeAtkNumericType(soldierType);
                    var attackFinalAbs = numericData.GetNumericFinalAbs(attackNumType);
                    totalCombatPower += attackFinalAbs;
                    var defNumType = SoldierConst.GetSoldierTypeDefNumericType(soldierType);
                    var defFinalAbs = numericData.GetNumericFinalAbs(defNumType);
                    totalCombatPower += defFinalAbs;
                }
            }

            return totalCombatPower;
        }

        /// <summary>
        /// Base load is config Weight times count, summed over known ids with no numeric bonuses;
        /// unknown ids add nothing.
        /// </summary>
        public static long CalcSoldierBaseLoadCapacity(IReadOnlyDictionary<int, int> soldiers)
        {
            long sum = 0;
            foreach (var c in soldiers)
            {
                var soldierCfg = CSoldier.I(c.Key);
                if (soldierCfg != null)
                {
                    sum += (long)soldierCfg.Weight * c.Value;
                }
            }
            return sum;
        }

        public static long CalcSoldierPowerPercents(IReadOnlyDictionary<int, int> soldiers, NumericValueDictionary numericData,
            NumericEffectType effectType, out Dictionary<int, long> powerPercents)
        {
            // Null or empty input returns 0 with an empty, non-null powerPercents.
            if (soldiers == null || soldiers.Count == 0)
            {
                powerPercents = new Dictionary<int, long>();
                return 0;
            }
            long totalPowers = 0;
            var soldierAtks = new Dictionary<int, long>();
            var soldierDefs = new Dictionary<int, long>();
            powerPercents = new Dictionary<int, long>();
            
            foreach (var c in soldiers)
            {
                var soldierCfg = CSoldier.I(c.Key);
                if (soldierCfg == null)
                {
                    continue;
                }
                if (c.Value <= 0)
                {
                    continue;
                }
                // The count is widened to long, so the int from GetSoldierAtk times the count is
                // computed in long.
                long soldierCount = c.Value;
                var soldierType = soldierCfg.Type;
                soldierAtks[soldierType] = soldierAtks.GetValueOrDefault(soldierType) + GetSoldierAtk(soldierCfg, numericData) * soldierCount;
                soldierDefs[soldierType] = soldierDefs.GetValueOrDefault(soldierType) + GetSoldierDef(soldierCfg, numericData) * soldierCount;
            }

            // Each type's power is its bonused attack total plus its bonused defense total,
            // computed as in CalcSoldierCombatPower but without extraAttrs.
            foreach (var soldierType in soldierAtks.Keys)
            {
                long powerPercent = 0;
                var sumAttr = soldierAtks[soldierType];
                var attackNumType = SoldierConst.GetSoldierTypeAtkNumericType(soldierType);
                var attackPctTotal = numericData.GetNumericPct(attackNumType);
                var attackFinalPctTotal = numericData.GetNumericFinalPct(attackNumType);
                var attackFinalAbsTotal = numericData.GetNumericFinalAbs(attackNumType);
            
                var attackPower = NumericFormula.BaseCalcNumericVal(0, sumAttr,
                    attackPctTotal, attackFinalPctTotal, attackFinalAbsTotal, 0);
                powerPercent += attackPower;

                var defendNumType = SoldierConst.GetSoldierTypeDefNumericType(soldierType);
                attackPctTotal = numericData.GetNumericPct(defendNumType);
                attackFinalPctTotal = numericData.GetNumericFinalPct(defendNumType);
                attackFinalAbsTotal = numericData.GetNumericFinalAbs(defendNumType);
                var defPower = NumericFormula.BaseCalcNumericVal(0, soldierDefs[soldierType],
                    attackPctTotal, attackFinalPctTotal, attackFinalAbsTotal, 0);
                powerPercent += defPower;

                // Only types with positive power are kept, scaled by Magnify4, and only they count
                // toward totalPowers. If none qualify, powerPercents is empty and the loop below
                // divides nothing.
                if (powerPercent > 0)
                {
                    powerPercent *= NumericConst.Magnify4;
                    powerPercents[soldierType] = powerPercent;
                    totalPowers += powerPercent;
                }
            }
            // 转换为万分比
            using var _ = ListPool<int>.Get(out var soldierTypes);
            // Keys are copied to a list first, so the values can be rewritten without enumerating
            // the dictionary being written.
            soldierTypes.AddRange(powerPercents.Keys);
            foreach (var soldierType in soldierTypes)
            {
                // Each share is in parts of 10,000, rounded half away from zero. Powers 1 and 2
                // give 3,333 and 6,667, while three equal powers give 3,333 each, so the shares
                // need not sum to 10,000.
                powerPercents[soldierType] = (long)Math.Round(10000d * powerPercents[soldierType] / totalPowers, MidpointRounding.AwayFromZero);
            }
            // The return value is the sum of the Magnify4-scaled powers, not a percentage.
            return totalPowers;
        }
        
        public static void CalcSoldierPowers(IReadOnlyDictionary<int, int> soldiers, NumericValueDictionary numericData,
            NumericEffectType effectType, out Dictionary<int, long> powers)
        {

            // Same aggregation as CalcSoldierPowerPercents, but the out dictionary keeps the
            // Magnify4-scaled power per type instead of a share; null or empty input gives an
            // empty dictionary.
            if (soldiers == null || soldiers.Count == 0)
            {
                powers = new Dictionary<int, long>();
                return;
            }
            var soldierAtks = new Dictionary<int, long>();
            var soldierDefs = new Dictionary<int, long>();
            powers = new Dictionary<int, long>();
            
            foreach (var c in soldiers)
            {
                var soldierCfg = CSoldier.I(c.Key);
                if (soldierCfg == null)
                {
                    continue;
                }
                if (c.Value <= 0)
                {
                    continue;
                }
                long soldierCount = c.Value;
                var soldierType = soldierCfg.Type;
                soldierAtks[soldierType] = soldierAtks.GetValueOrDefault(soldierType) + GetSoldierAtk(soldierCfg, numericData) * soldierCount;
                soldierDefs[soldierType] = soldierDefs.GetValueOrDefault(soldierType) + GetSoldierDef(soldierCfg, numericData) * soldierCount;
            }

            foreach (var soldierType in soldierAtks.Keys)
            {
                long powerPercent = 0;
                var sumAttr = soldierAtks[soldierType];
                var attackNumType = SoldierConst.GetSoldierTypeAtkNumericType(soldierType);
                var attackPctTotal = numericData.GetNumericPct(attackNumType);
                var attackFinalPctTotal = numericData.GetNumericFinalPct(attackNumType);
                var attackFinalAbsTotal = numericData.GetNumericFinalAbs(attackNumType);
                var attackPower = NumericFormula.BaseCalcNumericVal(0, sumAttr,
                    attackPctTotal, attackFinalPctTotal, attackFinalAbsTotal, 0);
                powerPercent += attackPower;

                var defendNumType = SoldierConst.GetSoldierTypeDefNumericType(soldierType);
                attackPctTotal = numericData.GetNumericPct(defendNumType);
                attackFinalPctTotal = numericData.GetNumericFinalPct(defendNumType);
                attackFinalAbsTotal = numericData.GetNumericFinalAbs(defendNumType);
                var defPower = NumericFormula.BaseCalcNumericVal(0, soldierDefs[soldierType],
                    attackPctTotal, attackFinalPctTotal, attackFinalAbsTotal, 0);
                powerPercent += defPower;
                // Types whose combined power is not positive are left out of powers.
                if (powerPercent > 0)
                {
                    powerPercent *= NumericConst.Magnify4;
                    powers[soldierType] = powerPercent;
                }
            }
        }

        public static void CalcSoldierAtkAndDefPowers(IReadOnlyDictionary<int, int> soldiers, NumericValueDictionary numericData, NumericEffectType effectType,
            out Dictionary<int, long> atkPowers, out Dictionary<int, long> defPowers)
        {
            // Both outputs are created before the empty-input check, so callers always receive
            // non-null dictionaries.
            atkPowers = new Dictionary<int, long>();
            defPowers = new Dictionary<int, long>();
            if(soldiers == null || soldiers.Count == 0)
            {
                return;
            }
            var soldierAtks = new Dictionary<int, long>();
            var soldierDefs = new Dictionary<int, long>();
            foreach(var item in soldiers)
            {
                var cfg = CSoldier.I(item.Key);
                if(cfg == null)
                {
                    continue;
                }
                if(item.Value <= 0)
                {
                    continue;
                }
                long soldierCount = item.Value;
                var soldierType = cfg.Type;
                soldierAtks[soldierType] = soldierAtks.GetValueOrDefault(soldierType) + GetSoldierAtk(cfg, numericData) * soldierCount;
                soldierDefs[soldierType] = soldierDefs.GetValueOrDefault(soldierType) + GetSoldierDef(cfg, numericData) * soldierCount;
            }
            // Only the percent bonus is applied here; final percent and final absolute bonuses are
            // not, so these values differ from CalcSoldierPowers for the same input.
            foreach(var soldierType in soldierAtks.Keys)
            {
                var attackNumType = SoldierConst.GetSoldierTypeAtkNumericType(soldierType);
                // Multiplying before dividing keeps the fraction until the last integer division.
                // A type sum of 1,000 with a percent bonus of half of Denominator gives 1,000 ×
                // 1.5 = 1,500. The product of the sum and (Denominator + percent) must fit in
                // long.
                atkPowers[soldierType] = soldierAtks[soldierType] * (NumericConst.Denominator + numericData.GetNumericPct(attackNumType))/NumericConst.Denominator;
                var defendNumType = SoldierConst.GetSoldierTypeDefNumericType(soldierType);
                defPowers[soldierType] = soldierDefs[soldierType] * (NumericConst.Denominator + numericData.GetNumericPct(defendNumType))/NumericConst.Denominator;
            }
        }

        
        public static void CalcSoldierNumPercents(IReadOnlyDictionary<int, int> soldiers, out Dictionary<int, long> numPercents)
        {
            // Null or empty input yields an empty dictionary.
            if (soldiers == null || soldiers.Count == 0)
            {
                numPercents = new Dictionary<int, long>();
                return;
            }
            long totalNum = 0;
            numPercents = new Dictionary<int, long>();
            
            foreach (var c in soldiers)
            {
                var soldierCfg = CSoldier.I(c.Key);
                if (soldierCfg == null)
                {
                    continue;
                }

                // Counts are summed as given, zero and negative ones included; only ids unknown to
                // CSoldier.I are left out of both the total and the per-type sums.
                totalNum += c.Value;
                var soldierType = soldierCfg.Type;
                numPercents[soldierType] = numPercents.GetValueOrDefault(soldierType) + c.Value;
            }

            // When the total is not positive, the method returns with numPercents still holding
            // the raw summed counts per type, not ratios.
            if (totalNum <= 0)
            {
                return;
            }
            using var _ = ListPool<int>.Get(out var soldierTypes);
            soldierTypes.AddRange(numPercents.Keys);
            foreach (var soldierType in soldierTypes)
            {
                // Each type becomes Denominator × count / total with integer division. Counts 1
                // and 2 give one third and two thirds of Denominator, each truncated, so the
                // shares can sum to less than Denominator.
                numPercents[soldierType] = NumericConst.Denominator * numPercents[soldierType] / totalNum;
            }
        }
        
        public static void CalcSoldierTypeCounts(IReadOnlyDictionary<int, int> soldiers, out Dictionary<int, int> counts)
        {
            if (soldiers == null || soldiers.Count == 0)
            {
                counts = new Dictionary<int, int>();
                return;
            }
            counts = new Dictionary<int, int>();
            foreach (var c in soldiers)
            {
                var soldierCfg = CSoldier.I(c.Key);
                if (soldierCfg == null)
                {
                    continue;
                }

                var soldierType = soldierCfg.Type;
                // Counts are summed per soldier Type as given, zero and negative values included;
                // unknown ids are skipped.
                counts[soldierType] = counts.GetValueOrDefault(soldierType) + c.Value;
            }
        }

        public static void GetSoldierBaseNumericAttrs(Dictionary<int, int> soldiers, NumericValueDictionary numericData, out Dictionary<long, long> attrs)
        {
            // affixInfos sums each config affix id's value times the soldier count across all
            // soldiers, before those sums are turned into attribute keys.
            using var _1 = DictionaryPool<int, long>.Get(out var affixInfos);
            attrs = new Dictionary<long, long>();
            foreach(var item in soldiers)
            {
                var conf = CSoldier.I(item.Key);
                if(conf == null)
                {
                    continue;
                }
                var num = item.Value;
                // The attack and defense keys are built from the literals 2000 and 2001 with the
                // soldier's Type, then re-keyed with OLD_PLUS_ABS, so soldiers of one Type add
                // into the same two keys.
                var atkKey = NumericUtils.NewNumericTypeID((int)NumericEffectType.NONE, (long)NumericAbsType.NEW_NUMERIC_1,
                    2000, conf.Type);
                var defKey = NumericUtils.NewNumericTypeID((int)NumericEffectType.NONE, (long)NumericAbsType.NEW_NUMERIC_1,
                    2001, conf.Type);
                var newAtkKey = NumericUtils.GetNewNumericType(atkKey, (long)NumericCalcType.OLD_PLUS_ABS);
                var newDefKey = NumericUtils.GetNewNumericType(defKey, (long)NumericCalcType.OLD_PLUS_ABS);
                // The amounts added are GetSoldierAtk and GetSoldierDef times the count, so they
                // already include the bonuses from the 2002 and 2003 ids; a null numericData
                // leaves only the config values.
                attrs[newAtkKey] = attrs.GetValueOrDefault(newAtkKey) + (long)GetSoldierAtk(conf, numericData) * num;
                attrs[newDefKey] = attrs.GetValueOrDefault(newDefKey) + (long)GetSoldierDef(conf, numericData) * num;
                foreach(var affixInfo in conf.AffixInfos)
                {
                    affixInfos[affixInfo.Key] = affixInfos.GetValueOrDefault(affixInfo.Key) + (long)affixInfo.Value * num;
                }
            }
            foreach(var affixInfo in affixInfos)
            {
                // Each summed affix id is looked up in CBuffTemplate, and its total is added under
                // the key made from the entry's AttrID and AffixCalcType; the entry is used
                // without a null check.
                var numericCfg = CBuffTemplate.I(affixInfo.Key);
                var newNumType = NumericUtils.GetNewNumericType(numericCfg.AttrID, numericCfg.AffixCalcType);
                attrs[newNumType] = attrs.GetValueOrDefault(newNumType) + affixInfo.Value;
            }
        }


        /// <summary>
        /// 根据数量计算有效兵力
        /// </summary>
        public static Dictionary<int, int> CalculateValidSoldiers(IReadOnlyDictionary<int, int> soldiers, List<int> sortedSoldierTypes, int num)
        {
            // Picks soldiers to fill at most num slots. A zero or negative total returns an empty
            // dictionary, and a total that fits within num returns a copy of the whole input.
            var validSoldiers = new Dictionary<int, int>();
            long totalNum = 0;
            foreach (var kv in soldiers)
            {
                totalNum += kv.Value;
            }
            if (totalNum <= 0)
            {
                return validSoldiers;
            }

            // The copy keeps every input entry, including zero or negative counts, which the
            // greedy path below would skip.
            if (totalNum <= num)
            {
                return new Dictionary<int, int>(soldiers);
            }

            using var _ = ListPool<int>.Get(out var soldierTypes);
            soldierTypes.AddRange(soldiers.Keys);
            // 优先进行高星兵力出征
            soldierTypes.Sort((a, b) => SoldierConst.SoldierIDComparer(a, b, sortedSoldierTypes));
            // Ids are taken in comparer order until num is used up, each capped by what remains.
            // For ids A (50) then B (30) and num 60, A gets 50 and B gets 10.
            foreach (var soldierType in soldierTypes)
            {
                var count = soldiers[soldierType];
                if (count <= 0)
                {
                    continue;
                }
                // If num is 0 or less while the total is positive, the first positive id is still
                // added with min(count, num) before the loop stops.
                var actualCount = Math.Min(count, num);
                validSoldiers.Add(soldierType, actualCount);
                num -= actualCount;
                if (num <= 0)
                {
                    break;
                }
            }
            return validSoldiers;
        }

        /// <summary>
        /// 根据兵种和兵力上限提取兵力
        /// </summary>
        public static Dictionary<int, int> SelectSoldiersByType(IReadOnlyDictionary<int, int> soldiers, int soldierType, int num)
        {
            // Works like CalculateValidSoldiers, but first keeps only ids whose config Type equals
            // soldierType.
            var validSoldiers = new Dictionary<int, int>();
            long totalNum = 0;
            foreach (var kv in soldiers)
            {
                var soldierCfg = CSoldier.I(kv.Key);
                // For an unknown id the null-conditional gives a null Type, which never equals
                // soldierType, so the id is dropped.
                if (soldierCfg?.Type != soldierType)
                {
                    continue;
                }
                totalNum += kv.Value;
                validSoldiers[kv.Key] = kv.Value;
            }
            if (totalNum <= 0)
            {
                return validSoldiers;
            }

            // When the filtered total fits within num, every filtered id is returned at full
            // count.
            if (totalNum <= num)
            {
                return new Dictionary<int, int>(validSoldiers);
            }

            using var _ = ListPool<int>.Get(out var soldierTypes);
            soldierTypes.AddRange(validSoldiers.Keys);
            // 优先进行高星兵力出征
            soldierTypes.Sort(SoldierConst.SoldierIDComparer);
            // validSoldiers is cleared and refilled in comparer order, reading counts from the
            // original soldiers; the two-argument SoldierIDComparer is used, with no
            // sortedSoldierTypes list.
            validSoldiers.Clear();
            foreach (var soldierId in soldierTypes)
            {
                var count = soldiers[soldierId];
                if (count <= 0)
                {
                    continue;
                }
                var actualCount = Math.Min(count, num);
                validSoldiers.Add(soldierId, actualCount);
                num -= actualCount;
                if (num <= 0)
                {
                    break;
                }
            }
            return validSoldiers;
        }
        
        /// <summary>
        /// 计算最大兵力出征数量
        /// </summary>
        /// <param name="soldiers"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public static Dictionary<int, int> CalculateValidSoldiers(IReadOnlyDictionary<int, int> soldiers, int num)
        {
            var validSoldiers = new Dictionary<int, int>();
            // Enumerable.Sum over int values throws OverflowException when the total passes
            // int.MaxValue, unlike the long accumulator in the other overload.
            int totalNum = soldiers.Values.Sum();
            if (totalNum <= 0)
            {
                return validSoldiers;
            }

            if (totalNum <= num)
            {
                return new Dictionary<int, int>(soldiers);
            }

            using var _ = ListPool<int>.Get(out var soldierTypes);
            soldierTypes.AddRange(soldiers.Keys);
            // Same greedy fill as the other overload, ordered by the two-argument
            // SoldierIDComparer. It returns a full copy when everything fits and an empty
            // dictionary when the total is not positive.
            soldierTypes.Sort(SoldierConst.SoldierIDComparer);
            foreach (var soldierType in soldierTypes)
            {
                var count = soldiers[soldierType];
                if (count <= 0)
                {
                    continue;
                }
                var actualCount = Math.Min(count, num);
                validSoldiers.Add(soldierType, actualCount);
                num -= actualCount;
                if (num <= 0)
                {
                    break;
                }
            }
            return validSoldiers;
        }

        /// <summary>
        /// 将后端返回的属性数值转换成当前战争系统可用的属性类型
        /// </summary>
        /// <param name="affixInfos"></param>
        /// <param name="attrs"></param>
        public static void ConvertDefendCityNumeric(IReadOnlyDictionary<string, Dictionary<int, long>> affixInfos, ref Dictionary<long, long> attrs)
        {
            // affixNums merges every group's affix values by id; the string keys of affixInfos
            // play no part.
            Dictionary<int, long> affixNums = new Dictionary<int, long>();
            foreach(var info in affixInfos.Values)
            {
                foreach(var item in info)
                {
                    affixNums[item.Key] = affixNums.GetValueOrDefault(item.Key) + item.Value;
                }
            }
            // ToList takes a snapshot of the keys, so entries can be added and removed inside the
            // loop.
            foreach(var id in affixNums.Keys.ToList())
            {
                if(NumericRelation.DefendCityConvert.TryGetValue(id, out var newId))
                {
                    // A converted id writes its value over the new id instead of adding to it: if
                    // ids a and b are both present and a converts to b, b ends with a's value
                    // alone.
                    affixNums[newId] = affixNums[id];
                    affixNums.Remove(id);
                }
            }
            // The merged affixes go through ConvertAffixToMapNumericData, and each resulting
            // attrVals entry is assigned into attrs, replacing any value attrs already had for
            // that key.
            var data = NumericUtils.ConvertAffixToMapNumericData(NumericChangeSourceType.None, 0, affixNums, true);
            foreach(var attr in data.attrVals)
            {
                attrs[attr.Key] = attr.Value;
            }
        }

        /// <summary>
        /// 计算本场战斗中的兵力损失数量
        /// 思路：按各兵种战力占比分摊伤害
        /// </summary>
        /// <param name="soldierCounts"></param>
        /// <param name="numericData"></param>
        /// <param name="hurt"></param>
        /// <param name="hurtSoldiers"></param>
        public static void CalcBattleSoldierHurt(IReadOnlyDictionary<int, int> soldierCounts, NumericValueDictionary numericData,
            long hurt, ref Dictionary<int, int> hurtSoldiers)
        {
            // A non-positive hurt returns without touching hurtSoldiers, so whatever it held
            // stays.
            if (hurt <= 0)
            {
                return;
            }

            using var _ = DictionaryPool<int, long>.Get(out var soldierPowers);

            long sumPower = 0;
            using var _1 = DictionaryPool<int, int>.Get(out var validSoldierCounts);
            using var _2 = ListPool<int>.Get(out var soldierTypes);
            foreach (var c in soldierCounts)
            {
                var soldierId = c.Key;
                var cfg = CSoldier.I(soldierId);
                if (cfg == null)
                {
                    continue;
                }

                if (c.Value <= 0)
                {
                    continue;
                }

                // Only known ids with a positive count and positive single-soldier power are
                // priced; the others neither share the damage nor reach the correction step.
                var power = CalcSoldierCombatPower(soldierId, numericData);
                if (power <= 0)
                {
                    continue;
                }
                // Per-soldier power and hurt are both multiplied by Magnify4, which keeps the
                // damage-to-power ratio unchanged and all comparisons in one unit; the examples
                // below use that unit.
                power *= NumericConst.Magnify4;
                soldierPowers.Add(soldierId, power);
                // sumPower is the whole side's power. With A at power 3 × 10 soldiers and B at 5 ×
                // 10, it is 80.
                sumPower += power * soldierCounts[soldierId];
                validSoldierCounts.Add(soldierId, soldierCounts[soldierId]);
                soldierTypes.Add(soldierId);
            }
            // soldierTypes is ordered from lowest to highest per-soldier power, with ties broken
            // by ascending Type; the correction step walks it forward to add soldiers and backward
            // to remove them.
            soldierTypes.Sort((a, b) =>
            {
                if (soldierPowers[a] != soldierPowers[b])
                {
                    return soldierPowers[a].CompareTo(soldierPowers[b]);
                }
                var a2 = CSoldier.I(a).Type;
                var b2 = CSoldier.I(b).Type;
                return a2 - b2;
            });
            hurt *= NumericConst.Magnify4;
            // 按剩余兵力集体分摊
            if (hurt >= sumPower || sumPower <= 0)
            {
                // When the damage reaches the side's power, or nothing has positive power, every
                // id with a positive count is lost in full, including ids skipped above.
                // hurtSoldiers is not cleared on this path, so other entries it held remain.
                foreach (var id in soldierCounts)
                {
                    if(id.Value > 0)
                    {
                        hurtSoldiers[id.Key] = id.Value;
                    }
                }
            }
            else // 按战力比例分摊兵力损耗
            {
                // The proportional path starts from an empty hurtSoldiers.
                hurtSoldiers.Clear();
                // rate is the damage as a fraction of total power, and each id loses round(rate ×
                // count), half away from zero, capped at its count. With hurt 20 in the example,
                // rate is 0.25 and both A and B lose round(2.5) = 3.
                var rate = 1.0 * hurt / sumPower;
                long sum = 0;
                foreach (var soldierPower in soldierPowers)
                {
                    var soldierId = soldierPower.Key;
                    // 每种士兵按比例分摊的部分
                    var valid = Math.Min((int)Math.Round(rate * soldierCounts[soldierId], MidpointRounding.AwayFromZero), soldierCounts[soldierId]);
                    if (valid > 0)
                    {
                        hurtSoldiers[soldierId] = valid;
                        // sum is the power actually removed; rounding makes it drift from hurt, to
                        // 24 instead of 20 in the example.
                        sum += soldierPower.Value * valid;
                    }
                }
                // 四舍五入后修正误差
                // 优先低攻低防的兵种（以致于损失低星士兵）
                var minDis = Math.Abs(hurt - sum);
                // When sum is short of hurt, the walk goes from weakest to strongest, adding one
                // more soldier of an id only if that brings sum strictly closer. Each id gets at
                // most one, and the walk stops once sum reaches hurt. For hurt 18, A and B first
                // lose 2 each (sum 16); one more A gives 19, distance 1 instead of 2, so A ends at
                // 3.
                if (sum < hurt)
                {
                    foreach (var soldierId in soldierTypes)
                    {
                        var c = soldierCounts[soldierId];
                        var validCount = hurtSoldiers.GetValueOrDefault(soldierId, 0);
                        if (validCount < c)
                        {
                            var tmpDis = Math.Abs(hurt - sum - soldierPowers[soldierId]);
                            if (tmpDis < minDis)
                            {
                                sum += soldierPowers[soldierId];
                                minDis = tmpDis;
                                hurtSoldiers[soldierId] = validCount + 1;
                                if (sum >= hurt)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (sum > hurt)
                {
                    // When sum is over hurt, the walk goes from strongest to weakest, giving back
                    // one soldier of an id if that brings sum strictly closer. In the hurt 20
                    // example, returning one B turns 24 into 19, distance 1 instead of 4, so A
                    // loses 3 and B loses 2.
                    foreach (var soldierId in soldierTypes.AsEnumerable().Reverse())
                    {
                        var validCount = hurtSoldiers.GetValueOrDefault(soldierId, 0);
                        if (validCount > 0)
                        {
                            var tmpDis = Math.Abs(hurt - sum + soldierPowers[soldierId]);
                            if (tmpDis < minDis)
                            {
                                sum -= soldierPowers[soldierId];
                                minDis = tmpDis;
                                hurtSoldiers[soldierId] = validCount - 1;
                                // An id brought down to 0 is removed, so hurtSoldiers only lists
                                // actual losses.
                                if (validCount == 1)
                                {
                                    hurtSoldiers.Remove(soldierId);
                                }
                                if (sum <= hurt)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns maxSoldierLevel when suppression applies, else 0. The outcome picks which pair
        /// of values in attackNumericData is used: the injury value must be positive, and the ratio
        /// times the defender's max power must not exceed the attacker's.
        /// </summary>
        public static int GetSuppressSoldierLevel(bool success, int maxSoldierLevel,
            NumericValueDictionary attackNumericData, long attackerMaxCombatPower, long defenderMaxCombatPower)
        {
            if (success)
            {
                if (attackNumericData.LowTierInjuryOnVictory <= 0)
                {
                    return 0;
                }

                // With a ratio of 2, defender power 100 and attacker power 250, 200 ≤ 250 holds,
                // so suppression applies; with attacker power 150 it does not.
                return attackNumericData.VictoryTroopSuppressionPowerRatio * defenderMaxCombatPower <=
                    attackerMaxCombatPower
                    ? maxSoldierLevel
                    : 0;
            }

            if (attackNumericData.LowTierInjuryOnDefeat <= 0)
            {
                return 0;
            }

            return attackNumericData.DefeatTroopSuppressionPowerRatio * defenderMaxCombatPower <=
                attackerMaxCombatPower
                ? maxSoldierLevel
                : 0;
        }
        
        /// <summary>
        /// 计算本场战斗中的兵力损失数量(详细信息统计)
        /// </summary>
        /// <returns></returns>
        public static (int seriousCount, int hurtCount, Dictionary<int, int> hurtSoldiers) CalcBattleSoldierHurtDetailInfo(
            TroopBattleType battleType, IReadOnlyDictionary<int, int> soldierCounts, NumericValueDictionary numericData,
            long hurt, bool success, 
            long enemyInjureAdd, long enemyInjurePctAdd, long enemyDeathAdd, long enemyDeathPctAdd,
            ref List<TroopSoldierDetailInfo> soldierDetailInfos, int suppressSoldierLevel = 0, bool isUnionShip = false)
        {
            // hurtSoldiers receives the raw losses per id from CalcBattleSoldierHurt and stays
            // inside this method.
            using var _ = DictionaryPool<int, int>.Get(out var hurtSoldiers);
            CalcBattleSoldierHurt(soldierCounts, numericData, hurt, ref hurtSoldiers);

            // 总重伤数
            int seriousCount = 0;
            // 总受伤害数
            int hurtCount = 0;
            // 总伤亡数
            int validHurtCount = 0;
            // attackHurtSoldiers is a new dictionary, not a pooled one, and is the one returned;
            // it holds serious plus death per id.
            var attackHurtSoldiers = new Dictionary<int, int>();
            soldierDetailInfos.Clear();

            // The config rates for the battle type (union-ship rates when isUnionShip is set) are
            // combined with the player's own injure and death numerics for the battle's effect
            // type and with the enemy values passed in.
            var troopInjureRatio = GetTroopInjureRatio(battleType, isUnionShip);
            var playerInjureAndDeathNumerics = GetPlayerInjureAndDeathNumerics(numericData, GetNumericEffectTypeByBattleType(battleType));
            // 玩家部队受伤和死亡加成的绝对数值
            var playerTroopInjureAdd = playerInjureAndDeathNumerics.injureAbs;
            // 玩家部队受伤和死亡比率加成
            var playerInjureRatio = playerInjureAndDeathNumerics.injurePct;

            // BaseCalcNumericVal combines the absolute inputs (config rate, player value, enemy
            // value) with the percent inputs (player, enemy). The result is divided by Magnify4
            // and clamped to [0, 1], giving the fraction of lost soldiers that count as serious;
            // the rest are minor.
            var injurePctAdd = troopInjureRatio.Item1 + playerTroopInjureAdd + enemyInjureAdd;
            var injureRatioAdd = playerInjureRatio + enemyInjurePctAdd;
            var injureRatio = Math.Min(Math.Max((1f * NumericFormula.BaseCalcNumericVal(0, injurePctAdd, injureRatioAdd, 0)/NumericConst.Magnify4), 0f), 1f);
            
            // 玩家部队的死亡加成的绝对数值，死亡比率加成
            var playerTroopDeathAdd = playerInjureAndDeathNumerics.deathAbs;
            var playerDeathRatio = playerInjureAndDeathNumerics.deathPct;
            // The death side is built the same way from the config death rate and the death
            // numerics; the clamped result is the fraction of serious losses that die.
            var deathPctAdd = troopInjureRatio.Item2 + playerTroopDeathAdd + enemyDeathAdd;
            var deathRatioAdd = playerDeathRatio + enemyDeathPctAdd;
            // 每部队部队死亡的比例
            var soldierSeriousRatio = Math.Min(Math.Max((1f * NumericFormula.BaseCalcNumericVal(0, deathPctAdd, deathRatioAdd, 0)/NumericConst.Magnify4), 0f), 1f);

            if (suppressSoldierLevel > 0)
            {
                GARBEZO.D.I?.InfoFormat("CalcBattleSoldierHurtDetailInfo: suppressSoldierLevel: {0}", suppressSoldierLevel);
            }
            // Every input entry gets a detail entry, including zero or negative counts and unknown
            // ids, which have level 0 and so are suppressed by any positive suppressSoldierLevel.
            foreach (var c in soldierCounts)
            {
                var soldierCfg = CSoldier.I(c.Key);
                var soldierLevel = soldierCfg?.Level ?? 0;
                var count = c.Value;
                var hurtValue = hurtSoldiers.GetValueOrDefault(c.Key);
                // An id with no raw loss is either wholly suppressed, when its level is below
                // suppressSoldierLevel, or left fully healthy.
                if (hurtValue == 0)
                {
                    // 高等级士兵撤退，会对低等级士兵造成压制
                    if (suppressSoldierLevel > soldierLevel)
                    {
                        soldierDetailInfos.Add(new TroopSoldierDetailInfo
                        {
                            soldierId = c.Key,
                            totalCount = count,
                            seriousCount = count,
                            deathCount = 0,
                            minorCount = 0,
                            healthCount = 0
                        });
                        // The suppressed count is added to the returned loss totals and to
                        // seriousCount.
                        validHurtCount += count;
                        seriousCount += count;
                        attackHurtSoldiers[c.Key] = count;
                        hurtCount += count;
                    }
                    else
                    {
                        soldierDetailInfos.Add(new TroopSoldierDetailInfo
                        {
                            soldierId = c.Key,
                            totalCount = count, 
                            seriousCount = 0,
                            deathCount = 0,
                            minorCount = 0, 
                            healthCount = count
                        });
                    }
                    continue;
                }

                // Take an id of 100 soldiers losing 40, with injureRatio 0.25 and
                // soldierSeriousRatio 0.5. Then 60 stay healthy, seriousNum is ceil(10) = 10,
                // minorNum is 30, deathNum is ceil(5) = 5 and seriousNum2 is 5. Because of the
                // ceilings, any positive injureRatio yields at least one serious loss, and a
                // positive death fraction then yields at least one death.
                var count2 = Math.Max(count - hurtValue, 0);
                // 一般伤亡数量
                var seriousNum = (int)Math.Max(Math.Ceiling(hurtValue * injureRatio), 0);
                // 轻伤数量
                var minorNum = hurtValue - seriousNum;

                // 死亡数量
                var deathNum = Math.Max((int)Math.Ceiling(seriousNum * soldierSeriousRatio), 0);
                // 一般伤亡数量
                var seriousNum2 = Math.Max(seriousNum - deathNum, 0);
                // Under suppression the whole id is lost: minor and healthy drop to 0, and
                // seriousNum2 becomes count minus deaths. The example then gives 95 serious and 5
                // dead, and both hurtCount and validHurtCount grow by 100.
                if (suppressSoldierLevel > soldierLevel)
                {
                    minorNum = 0;
                    count2 = 0;
                    seriousNum2 = c.Value - deathNum;
                }

                // seriousNum is rebuilt as serious plus death, which is the amount recorded in
                // attackHurtSoldiers and validHurtCount. In the first example that is 10;
                // hurtCount grows by 40 because minor losses count there, and the returned
                // seriousCount grows by 5.
                seriousNum = seriousNum2 + deathNum;
                if (seriousNum > 0)
                {
                    attackHurtSoldiers[c.Key] = seriousNum;
                    validHurtCount += seriousNum;
                }

                soldierDetailInfos.Add(new TroopSoldierDetailInfo
                {
                    soldierId = c.Key,
                    totalCount = c.Value,
                    seriousCount = seriousNum2,
                    deathCount = deathNum,
                    minorCount = minorNum,
                    healthCount = count2
                });
                hurtCount += c.Value - count2;
                seriousCount += seriousNum2;
            }

            // 对兵力进行排序
            soldierDetailInfos.Sort((a, b) => SoldierConst.SoldierIDComparer(a.soldierId, b.soldierId));
            // 如果全部击败则强行将伤亡数量修正到总兵力数量
            if (success)
            {
                // This applies only on success when every soldier counted as hit, that is,
                // hurtCount equals the summed input counts. One soldier of the last entry in
                // sorted order goes back to healthy, taken from serious first, then death, then
                // minor. With one id of 100 all serious, the entry becomes 99 serious and 1
                // healthy, and the returned counts drop by 1; the local hurtCount is not adjusted.
                var soldierAllCount = soldierCounts.Values.Sum();
                if (hurtCount == soldierAllCount && soldierAllCount > 0)
                {
                    var detailInfo = soldierDetailInfos[^1];
                    var tempSoldierId = detailInfo.soldierId;
                    ++detailInfo.healthCount;
                    if (detailInfo.seriousCount > 0)
                    {
                        --detailInfo.seriousCount;
                        --seriousCount;
                        --validHurtCount;
                        // After this decrement, the id's attackHurtSoldiers entry can be 0 but is
                        // kept.
                        --attackHurtSoldiers[tempSoldierId];
                    }
                    else if (detailInfo.deathCount > 0)
                    {
                        --detailInfo.deathCount;
                        --attackHurtSoldiers[tempSoldierId];
                        --validHurtCount;
                    }
                    else
                    {
                        --detailInfo.minorCount;
                    }
                }
            }

            // The middle element, named hurtCount in the tuple, carries validHurtCount: the
            // serious-plus-death total, including whole suppressed ids. The local hurtCount, which
            // also counts minor losses, only feeds the success check.
            return (seriousCount, validHurtCount, attackHurtSoldiers);
        }

        public static TroopBattleType GetDefendBattleType(TroopBattleType battleType, bool defendIsRally)
        {
            // Rally and solo attacks on the same target map to the same defend type, and only city
            // attacks depend on defendIsRally. AttackPirateShip and KvkTowerAttack map to
            // themselves, and pirate main and trail monster attacks map to Monster. Any unlisted
            // value, a defend type included, yields None.
            return battleType switch
            {
                TroopBattleType.AttackBoss => TroopBattleType.Boss,
                TroopBattleType.RallyAttackBoss => TroopBattleType.Boss,
                TroopBattleType.AttackMonster => TroopBattleType.Monster,
                TroopBattleType.RallyAttackMonster => TroopBattleType.Monster,
                TroopBattleType.AttackCity => defendIsRally ? TroopBattleType.RallyDefendCity : TroopBattleType.DefendCity,
                TroopBattleType.RallyAttackCity => defendIsRally ? TroopBattleType.RallyDefendCity : TroopBattleType.DefendCity,
                TroopBattleType.AttackBuilding => TroopBattleType.DefendBuilding,
                TroopBattleType.RallyAttackBuilding => TroopBattleType.DefendBuilding,
                TroopBattleType.AttackTemple => TroopBattleType.DefendTemple,
                TroopBattleType.RallyAttackTemple => TroopBattleType.DefendTemple,
                TroopBattleType.AttackMonument => TroopBattleType.DefendMonument,
                TroopBattleType.RallyAttackMonument => TroopBattleType.DefendMonument,
                TroopBattleType.AttackThrone => TroopBattleType.DefendThrone,
                TroopBattleType.RallyAttackThrone => TroopBattleType.DefendThrone,
                TroopBattleType.AttackTower => TroopBattleType.DefendTower,
                TroopBattleType.RallyAttackTower => TroopBattleType.DefendTower,
                TroopBattleType.AttackQuest => TroopBattleType.DefendQuest,
                TroopBattleType.AttackUnionShip => TroopBattleType.DefendUnionShip,
                TroopBattleType.AttackPirateShip => TroopBattleType.AttackPirateShip,
                TroopBattleType.KvkTowerAttack => TroopBattleType.KvkTowerAttack,
                TroopBattleType.AttackTransport => TroopBattleType.DefendTransport,
                TroopBattleType.AttackExpdTile => TroopBattleType.RallyDefendExpdTile,
                TroopBattleType.RallyAttackExpdTile => TroopBattleType.RallyDefendExpdTile,
                TroopBattleType.AttackExpdMonster => TroopBattleType.ExpdMonster,
                TroopBattleType.RallyAttackExpdMonster => TroopBattleType.ExpdMonster,
                TroopBattleType.AttackTrapBoss => TroopBattleType.TrapBoss,
                TroopBattleType.AttackPirateMain => TroopBattleType.Monster,
                TroopBattleType.GvGAttack => TroopBattleType.GvGDefend,
                TroopBattleType.RallyAttackTrailMonster => TroopBattleType.Monster,
                TroopBattleType.AttackTrailMonster => TroopBattleType.Monster,
                _ => TroopBattleType.None,
            };
        }

        /// <summary>
        /// 获取部队伤亡比例
        /// </summary>
        /// <param name="battleType"></param>
        /// <param name="isUnionShip"></param>
        /// <returns></returns>
        public static (long, long) GetTroopInjureRatio(TroopBattleType battleType, bool isUnionShip)
        {
            // Rates come from the CBattleValue entry whose id is the battle type's integer value,
            // and isUnionShip switches to the union columns. Item1 is the injure rate and Item2
            // the death rate, read in that order by CalcBattleSoldierHurtDetailInfo; a battle type
            // without config gives (0, 0).
            var cfg = CBattleValue.I((int)battleType);
            if (cfg == null)
            {
                D.I?.Error("GetTroopInjureRatio Not support battleType: " + battleType);
                return (0, 0);
            }
            var (injure, death) = isUnionShip ? (cfg.UnionInjureRate, cfg.UnionDeathRate) : (cfg.InjureRate, cfg.DeathRate);
            return (injure, death);
        }
        
        /// <summary>
        /// 判断是否是集结战斗
        /// </summary>
        /// <param name="battleType"></param>
        /// <returns></returns>
        public static bool IsRallyBattleType(TroopBattleType battleType)
        {
            // Membership is listed case by case rather than read from the name. AttackUnionShip,
            // DefendUnionShip, AttackPirateShip, AttackTrapBoss, DefendMonument and DefendThrone
            // count as rally, and RallyAttackTrailMonster does while AttackTrailMonster does not.
            return battleType switch
            {
                TroopBattleType.RallyAttackCity => true,
                TroopBattleType.RallyDefendCity => true,
                TroopBattleType.RallyAttackBuilding => true,
                TroopBattleType.RallyAttackMonster => true,
                TroopBattleType.RallyAttackBoss => true,
                TroopBattleType.AttackUnionShip => true,
                TroopBattleType.DefendUnionShip => true,
                TroopBattleType.AttackPirateShip => true,
                TroopBattleType.RallyAttackTower => true,
                TroopBattleType.RallyAttackTemple => true,
                TroopBattleType.RallyAttackExpdTile => true,
                TroopBattleType.RallyDefendExpdTile => true,
                TroopBattleType.RallyAttackExpdMonster => true,
                TroopBattleType.RallyAttackMonument => true,
                TroopBattleType.DefendMonument => true,
                TroopBattleType.RallyAttackThrone => true,
                TroopBattleType.DefendThrone => true,
                TroopBattleType.AttackTrapBoss => true,
                TroopBattleType.RallyAttackTrailMonster => true,
                _ => false,
            };
        }

        /// <summary>
        /// 判断战斗类型是否是攻击者
        /// </summary>
        /// <param name="battleType"></param>
        /// <returns></returns>
        public static bool IsAttackerBattleType(TroopBattleType battleType)
        {
            // True for the attack types listed, solo and rally alike; GvGAttack and KvkTowerAttack
            // are not listed and, like every defend type, give false.
            return battleType switch
            {
                TroopBattleType.AttackBoss => true,
                TroopBattleType.RallyAttackBoss => true,
                TroopBattleType.AttackMonster => true,
                TroopBattleType.RallyAttackMonster => true,
                TroopBattleType.AttackCity => true,
                TroopBattleType.RallyAttackCity => true,
                TroopBattleType.AttackBuilding => true,
                TroopBattleType.RallyAttackBuilding => true,
                TroopBattleType.AttackQuest => true,
                TroopBattleType.AttackUnionShip => true,
                TroopBattleType.AttackPirateShip => true,
                TroopBattleType.AttackTemple => true,
                TroopBattleType.RallyAttackTemple => true,
                TroopBattleType.AttackMonument => true,
                TroopBattleType.RallyAttackMonument => true,
                TroopBattleType.AttackThrone => true,
                TroopBattleType.RallyAttackThrone => true,
                TroopBattleType.AttackTower => true,
                TroopBattleType.RallyAttackTower => true,
                TroopBattleType.AttackTransport => true,
                TroopBattleType.AttackExpdTile => true,
                TroopBattleType.RallyAttackExpdTile => true,
                TroopBattleType.AttackExpdMonster => true,
                TroopBattleType.RallyAttackExpdMonster => true,
                TroopBattleType.AttackPirateMain => true,
                TroopBattleType.AttackTrapBoss => true,
                TroopBattleType.RallyAttackTrailMonster => true,
                TroopBattleType.AttackTrailMonster => true,
                _ => false,
            };
        }

        /// <summary>
        /// 获取部队耐力消耗
        /// </summary>
        public static int GetTroopLoseDurability(TroopBattleType battleType, bool isLeader, bool isSuccess)
        {
            var cfg = CBattleValue.I((int)battleType);
            if (cfg == null)
            {
                D.I?.Error("GetTroopLoseDurability Not support battleType: " + battleType);
                return 0;
            }
            // WinDuration or DefeatDuration is chosen by outcome. One value applies to leader and
            // members alike, and two values are read as [leader, member], so [10, 5] gives 10 to
            // the leader and 5 to others. An empty list, three or more values, or a missing config
            // give 0.
            var values = (isSuccess ? cfg.WinDuration : cfg.DefeatDuration);
            switch (values.Count)
            {
                case 0:
                    return 0;
                case 1:
                    return values[0];
                case 2:
                    return isLeader ? values[0] : values[1];
                default:
                    D.I?.Error(string.Format("GetTroopLoseDurability Not support battleType: {0}, {1}, {2}", battleType, isLeader, isSuccess));
                    return 0;
            }
        }

        public static long GetGatherEndTime(TroopExploreInfo infoData, long loadCapacity, float exploreEfficiencyPct)
        {
            // If the target item has already reached the gather cap, the end time is the settle
            // time itself; otherwise the remaining units are added at a fixed time per unit.
            var gatherCfg = CGathering.I(infoData.gatheringCfgID);
            if (gatherCfg == null)
            {
                return 0;
            }
            // A missing entry leaves cur at 0, meaning nothing gathered yet.
            infoData.exploreRewards.TryGetValue(gatherCfg.TargetItem, out var cur);
            var maxGatherNum = GetMaxGatherNum(loadCapacity, infoData.gatheringCfgID);
            if (cur >= maxGatherNum)
            {
                return infoData.exploreSettleTime;
            }
            // sec is Efficiency divided by exploreEfficiencyPct, truncated to whole units. For
            // example, 10 / 1.5 = 6.67 becomes 6, so 20 units left add 120 to exploreSettleTime.
            var sec = (long)((gatherCfg.Efficiency / exploreEfficiencyPct));
            return infoData.exploreSettleTime + (maxGatherNum - cur) * sec;
        }

        public static long GetGatherNeedTime(int gatheringCfgID, long loadCapacity, float exploreEfficiencyPct)
        {
            var gatherCfg = CGathering.I(gatheringCfgID);
            if (gatherCfg == null)
            {
                return 0;
            }
            
            // This is the full-load duration from nothing gathered: the cap from GetMaxGatherNum
            // times the same truncated per-unit time. An unknown gathering config gives 0.
            var maxGatherNum = GetMaxGatherNum(loadCapacity, gatheringCfgID);
            var sec = (long)((gatherCfg.Efficiency / exploreEfficiencyPct));
            return maxGatherNum * sec;
        }

        public static int GetMaxGatherNum(long loadCapacity, int gatherCfgID)
        {
            var gatherCfg = CGathering.I(gatherCfgID);
            if (gatherCfg == null)
            {
                return 0;
            }
            
            var itemWeight = CItem.I(gatherCfg.TargetItem)?.ItemWeight ?? 0;
            if (itemWeight != 0)
            {
                // The cap is the smaller of config GatherMax and how many target items the load
                // carries. Capacity 1,000 with item weight 30 holds 33, so a GatherMax of 25 wins;
                // a zero weight or unknown item gives 0.
                return Math.Min(gatherCfg.GatherMax, (int)(loadCapacity / itemWeight));
            }

            return 0;
        }

        public static int GetMaxGatherNumByItemCfgID(long loadCapacity, int itemCfgID)
        {
            // Same load-to-count division for a given item id, with no GatherMax cap; a zero
            // weight or unknown item gives 0.
            var itemWeight = CItem.I(itemCfgID)?.ItemWeight ?? 0;
            if (itemWeight != 0)
            {
                return (int)loadCapacity / itemWeight;
            }

            return 0;
        }

        /// <summary>
        /// 获取部队所有技能（来源：英雄，飞船，飞船装备）
        /// </summary>
        /// <param name="troopData"></param>
        /// <returns></returns>
        public static IReadOnlyCollection<int> GetTroopOriginSkillCfgIDs(TroopInfoData troopData)
        {
            // The HashSet drops duplicates, so a skill given by two heroes, or by both ship and
            // equipment, appears once; a troop without a ship contributes hero skills only.
            var skillCfgIDs = new HashSet<int>();
            foreach (var heroData in troopData.heroDatas.Values)
            {
                skillCfgIDs.UnionWith(heroData.skillCfgIDs);
            }
            if (troopData.ship != null)
            {
                if (troopData.ship.equips.Count > 0)
                {
                    foreach (var kv in troopData.ship.equips)
                    {
                        var shipEquipData = kv.Value;
                        skillCfgIDs.UnionWith(shipEquipData.skillIds);
                    }
                }

                skillCfgIDs.UnionWith(troopData.ship.skillIds);
            }
            return skillCfgIDs;
        }

        public static bool CheckSkillInCD(IReadOnlyDictionary<int, SkillTriggerData> skillTriggerInfos, int skillId)
        {
            // With null trigger data, or a skill that has no trigger entry, the skill is never in
            // cooldown.
            if (skillTriggerInfos == null)
            {
                return false;
            }
            if (skillTriggerInfos.TryGetValue(skillId, out var skillTriggerData))
            {
                // A skill is in cooldown only while GameTime.Time is before cdEndTime and the
                // skill either allows at most one use or has no uses left; a skill missing from
                // SkillId2MaxUseNum counts as 0. A skill allowing 3 uses with 1 left is usable
                // even before cdEndTime.
                return GameTime.Time < skillTriggerData.cdEndTime && (CHeroSkill.Instance.SkillId2MaxUseNum.GetValueOrDefault(skillId) <= 1 || skillTriggerData.leftUseSkillCount <= 0);
            }

            return false;
        }

        public static (long injureAbs, long injurePct, long deathAbs, long deathPct) GetPlayerInjureAndDeathNumerics(
            NumericValueDictionary numericData, NumericEffectType effectType)
        {
            // With no effect type, the base injure and death ids are read; the absolute and
            // percent parts each come from the same id.
            if (effectType == NumericEffectType.NONE)
            {
                var playerTroopInjureAdd = numericData.GetNumericAbs((long)NumericId.TROOP_INJURE_ABS);
                var playerInjureRatio = numericData.GetNumericPct((long)NumericId.TROOP_INJURE_ABS);
                var playerTroopDeathAdd = numericData.GetNumericAbs((long)NumericId.TROOP_DEATH_ABS);
                var playerDeathRatio = numericData.GetNumericPct((long)NumericId.TROOP_DEATH_ABS);
                return (playerTroopInjureAdd, playerInjureRatio, playerTroopDeathAdd, playerDeathRatio);
            }
            // For an effect type, an id combining the effect type with the base id is used only
            // when Sub2ParentNumeric contains it, else the base id. Effect types without their own
            // entry therefore fall back to the general values.
            var numId = NumericUtils.NewNumericTypeID((int)effectType, 0, (int)NumericId.TROOP_INJURE_ABS, 0);
            numId = CBuffTemplate.Instance.Sub2ParentNumeric.ContainsKey(numId)
                ? numId
                : (long)NumericId.TROOP_INJURE_ABS;
            var playerTroopInjureAdd1 = numericData.GetNumericAbs(numId);
            var playerInjureRatio1 = numericData.GetNumericPct(numId);

            numId = NumericUtils.NewNumericTypeID((int)effectType, 0, (int)NumericId.TROOP_DEATH_ABS, 0);
            numId = CBuffTemplate.Instance.Sub2ParentNumeric.ContainsKey(numId)
                ? numId
                : (long)NumericId.TROOP_DEATH_ABS;
            var playerTroopDeathAdd1 = numericData.GetNumericAbs(numId);
            var playerDeathRatio1 = numericData.GetNumericPct(numId);
            return (playerTroopInjureAdd1, playerInjureRatio1, playerTroopDeathAdd1, playerDeathRatio1);
        }
        
        public static (long injureAbs, long injurePct, long deathAbs, long deathPct) GetEnemyInjureAndDeathNumerics(
            NumericValueDictionary numericData, NumericEffectType effectType)
        {
            // Mirrors GetPlayerInjureAndDeathNumerics with the BACK ids, including the fallback to
            // the base ids when the effect-specific id is absent.
            if (effectType == NumericEffectType.NONE)
            {
                var playerTroopInjureAdd = numericData.GetNumericAbs((long)NumericId.TROOP_INJURE_BACK_ABS);
                var playerInjureRatio = numericData.GetNumericPct((long)NumericId.TROOP_INJURE_BACK_ABS);
                var playerTroopDeathAdd = numericData.GetNumericAbs((long)NumericId.TROOP_DEATH_BACK_ABS);
                var playerDeathRatio = numericData.GetNumericPct((long)NumericId.TROOP_DEATH_BACK_ABS);
                return (playerTroopInjureAdd, playerInjureRatio, playerTroopDeathAdd, playerDeathRatio);
            }
            var numId = NumericUtils.NewNumericTypeID((int)effectType, 0, (int)NumericId.TROOP_INJURE_BACK_ABS, 0);
            numId = CBuffTemplate.Instance.Sub2ParentNumeric.ContainsKey(numId)
                ? numId
                : (long)NumericId.TROOP_INJURE_BACK_ABS;
            var playerTroopInjureAdd1 = numericData.GetNumericAbs(numId);
            var playerInjureRatio1 = numericData.GetNumericPct(numId);

            numId = NumericUtils.NewNumericTypeID((int)effectType, 0, (int)NumericId.TROOP_DEATH_BACK_ABS, 0);
            numId = CBuffTemplate.Instance.Sub2ParentNumeric.ContainsKey(numId)
                ? numId
                : (long)NumericId.TROOP_DEATH_BACK_ABS;
            var playerTroopDeathAdd1 = numericData.GetNumericAbs(numId);
            var playerDeathRatio1 = numericData.GetNumericPct(numId);
            return (playerTroopInjureAdd1, playerInjureRatio1, playerTroopDeathAdd1, playerDeathRatio1);
        }

        public static NumericEffectType GetNumericEffectTypeByBattleType(TroopBattleType battleType)
        {
            // Only city battles map to a specific effect type; every other battle type reads the
            // general numerics.
            return battleType switch
            {
                TroopBattleType.AttackCity => NumericEffectType.ATTACK_CITY,
                TroopBattleType.RallyAttackCity => NumericEffectType.ATTACK_CITY,
                TroopBattleType.DefendCity => NumericEffectType.DEFEND_CITY,
                TroopBattleType.RallyDefendCity => NumericEffectType.DEFEND_CITY,
                _ => NumericEffectType.NONE
            };
        }

        public static bool CheckCanUseSeasonNumeric(HeroRecommendSceneType sceneType, TargetInfoData targetInfoData)
        {
            // Returns false only for scene types listed in NotEffectSeasonRecommendSceneTypes.
            if (NumericRelation.NotEffectSeasonRecommendSceneTypes.Contains((int)sceneType))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获取部队技能触发场景
        /// </summary>
        /// <param name="targetInfoData"></param>
        /// <returns></returns>
        public static int GetTroopSkillTriggerScene(TargetInfoData targetInfoData)
        {
            // A null target gives 0.
            if (targetInfoData == null)
            {
                return 0;
            }
            // 海盗任务打怪
            if (targetInfoData.unitType == 6 && targetInfoData.isPirateTaskMonster)
            {
                // The literal unit type and return value are used as they stand; every other
                // target gives 0.
                return 7;
            }

            return 0;
        }

        public static TroopBattleType GetBattleTypeByTargetInfo(TargetInfoData targetInfo)
        {
            // Maps the target's unitType to the attacker's battle type; an unsupported type yields
            // None.
            switch (targetInfo.unitType)
            {
                case (int)TargetType.TargetTypePlayerCity:
                    return TroopBattleType.AttackCity;
                case (int)TargetType.TargetTypeUnionShip:
                    return TroopBattleType.AttackUnionShip;
                case (int)TargetType.TargetTypePirateShip:
                    return TroopBattleType.AttackPirateShip;
                case (int)TargetType.TargetTypeQuest:
                    return TroopBattleType.AttackQuest;
                // For unitType 9, a monster config whose MonsterType is MonsterSecureSoul gives
                // AttackTrapBoss; any other, including a missing config, gives AttackBoss.
                case 9:
                    return CUnitConfigMonster.I(targetInfo.typeID)?.MonsterType==(int)MonsterType.MonsterSecureSoul ? TroopBattleType.AttackTrapBoss:TroopBattleType.AttackBoss;
                case (int)TargetType.TargetTypeBuilding:
                    return TroopBattleType.AttackBuilding;
                // Monster and Lm targets share one branch, split only by isPirateTaskMonster.
                case (int)TargetType.TargetTypeMonster:
                case (int)TargetType.TargetTypeLm:
                    return targetInfo.isPirateTaskMonster ? TroopBattleType.AttackPirateMain : TroopBattleType.AttackMonster;
                case (int)TargetType.TargetTypeExpdMonster:
                    return TroopBattleType.AttackExpdMonster;
                case (int)TargetType.TargetTypeTower:
                    return TroopBattleType.AttackTower;
                case (int)TargetType.TargetTypeTemple:
                    return TroopBattleType.AttackTemple;
                case (int)TargetType.TargetTypeTrailBuilding:
                    return TroopBattleType.AttackMonument;
                case (int)TargetType.TargetTypeTrailThrone:
                    return TroopBattleType.AttackThrone;
                case (int)TargetType.TargetTypeExpdTile:
                    return TroopBattleType.AttackExpdTile;
                default:
                    D.I?.ErrorFormat("GetBattleTypeByTargetInfo Not support unitType: {0}", targetInfo.unitType);
                    return TroopBattleType.None;
            }
        }

        /// <summary>
        /// 获取部队移动速度类型
        /// 目标是2城市：
        /// 如果目标城市属于自己：返回TargetTypeBack（特殊的一种撤回移速，荣耀战场不适用）
        /// 如果目标城市属于盟友：返回TargetTypeAssiance
        /// 否则返回TargetTypeAttackCity
        /// 
        /// 目标是9（5的子类型） 资源中心和建筑行军速度一样，返回wonder
        /// 
        /// 目标类型是空，返回None
        /// </summary>
        public static TroopTargetType GetTroopMarchSpdTargetType(TargetInfoData targetInfo)
        {
            // Beyond the city cases already described, a temporary player city gives Rally, a
            // quest gives Gather and a monster gives Monster. A place name gives Back only when it
            // is the player's own, and anything else gives None.
            switch (targetInfo.unitType)
            {
                case (int)TargetType.TargetTypePlayerCity:
                    if (targetInfo.relation == TargetRelationType.Self)
                    {
                        return TroopTargetType.Back;
                    }
                    else if (targetInfo.relation == TargetRelationType.Friend)
                    {
                        return TroopTargetType.Assiance;
                    }
                    else
                    {
                        return TroopTargetType.AttackCity;
                    }
                case (int)TargetType.TargetTypePlayerCityTemp:
                {
                    return TroopTargetType.Rally;
                }
                case (int)TargetType.TargetTypeQuest:
                    return TroopTargetType.Gather;
                case 9:
                {
                    // Case 9 gives Wonder only when ownerUnitType is 5; otherwise the break leads
                    // to None.
                    if (targetInfo.ownerUnitType == 5)
                    {
                        return TroopTargetType.Wonder;
                    }

                    break;
                }
                case (int)TargetType.TargetTypeBuilding:
                    return TroopTargetType.Wonder;
                case (int)TargetType.TargetTypeMonster:
                    return TroopTargetType.Monster;
                case (int)TargetType.TargetTypePlaceName:
                    if (targetInfo.relation == TargetRelationType.Self)
                    {
                        return TroopTargetType.Back;
                    }

                    break;
            }

            return TroopTargetType.None;
        }

        /// <summary>
        /// 预测计算匹配的英雄数量
        /// </summary>
        public static bool PredictMatchHeros(IReadOnlyDictionary<long, MapHeroData> heroDatas,
            HashSet<int> heroCfgIds, int count)
        {
            // Fewer heroes than count can never match, so this returns false before any config
            // lookup.
            if (heroDatas.Count < count)
            {
                return false;
            }

            int matchNum = 0;
            foreach (var item in heroDatas.Values)
            {
                // A hero whose config has a positive HeroGroup is matched by that group id instead
                // of its own cfgID; an unknown hero keeps its cfgID.
                var cfgId = item.cfgID;
                var heroCfg = CHero.I(cfgId);
                if (heroCfg != null && heroCfg.HeroGroup > 0)
                {
                    cfgId = heroCfg.HeroGroup;
                }

                if (heroCfgIds.Contains(cfgId))
                {
                    ++matchNum;
                }

                // The loop stops as soon as count matches are found.
                if (matchNum >= count)
                {
                    break;
                }
            }

            // A count of 0 or less always returns true, even with no heroes.
            return matchNum >= count;
        }

        /// <summary>
        /// Each call builds a new ReplayInfos with a freshly requested seed and the scene type
        /// stored as its int value.
        /// </summary>
        public static ReplayInfos GenerateBaseReplayInfo(HeroRecommendSceneType sceneType)
        {
            // 战报版本号
            return new ReplayInfos {
                version = "4",
                // 战报允许回合数
                maxRoundCount = CConstCfg.Instance.BattleRoundMaxNum,
                // 随机种子
                seed = RandomPoolUtils.GetRandomSeed(),
                skillRecommendSceneType = (int)sceneType
            };
        }

        public static BattleResult HandleAttackerBattleResult(bool attackerIsDie, bool defenderIsDie)
        {
            // The defender's death is checked first, so if both sides die the attacker still wins;
            // only the attacker dying is a loss, and neither dying is a draw.
            if (defenderIsDie)
            {
                return BattleResult.Win;
            }

            if (attackerIsDie)
            {
                return BattleResult.Lose;
            }
            

            return BattleResult.Draw;
        }

        public static BattleResult GetHostileBattleResult(BattleResult result)
        {
            if (result == BattleResult.Draw)
            {
                return BattleResult.Draw;
            }

            // Win becomes Lose, and every other non-Draw value becomes Win.
            return result == BattleResult.Win ? BattleResult.Lose : BattleResult.Win;
        }

        public static void TestSoldierHurt()
        {
            // Calls CalcBattleSoldierHurt with fixed soldier counts, damage values and numerics,
            // and keeps no result.
            var soldierCounts = new Dictionary<int, int>
            {
                {1001, 100},
            };
            
            var numericData = new NumericValueDictionary();
            var hurt = 100;
            var hurtSoldiers = new Dictionary<int, int>();
            // 1攻高DPS伤害场景
            hurt = 100000;
            hurtSoldiers.Clear();
            // The first call uses an empty NumericValueDictionary and 100,000 damage against 100
            // soldiers.
            CalcBattleSoldierHurt(soldierCounts, numericData, hurt, ref hurtSoldiers);
            
            // hurtSoldiers is not cleared before this call; the proportional path clears it
            // itself, while the all-lost path overwrites only the positive-count ids.
            hurt = 100;
            numericData.Clear();
            // mNumericSoldier1ATK is set to 1000 through the NumericValueDictionary indexer.
            numericData[mNumericSoldier1ATK] = 1000;
            CalcBattleSoldierHurt(soldierCounts, numericData, hurt, ref hurtSoldiers);
            
            hurt = 100000;
            hurtSoldiers.Clear();
            CalcBattleSoldierHurt(soldierCounts, numericData, hurt, ref hurtSoldiers);
            
            // Four ids at 100 each then run with 210 damage, first with empty numerics and then
            // with the same attack key set again.
            soldierCounts.Clear();
            soldierCounts.Add(1001, 100);
            soldierCounts.Add(1002, 100);
            soldierCounts.Add(1003, 100);
            soldierCounts.Add(1004, 100);
            hurt = 210;
            numericData.Clear();
            hurtSoldiers.Clear();
            CalcBattleSoldierHurt(soldierCounts, numericData, hurt, ref hurtSoldiers);

            numericData[mNumericSoldier1ATK] = 1000;
            hurtSoldiers.Clear();
            CalcBattleSoldierHurt(soldierCounts, numericData, hurt, ref hurtSoldiers);
            
            OneSoldierTypeCase();
            ManySoldierTypeCase();
        }

        public static void OneSoldierTypeCase()
        {
            // Runs BaseCaseExecutor over one id at several damage values, grouped under the case
            // strings passed to D.I?.Info; nothing is returned or checked.
            var soldierCounts = new Dictionary<int, int>
            {
                {1001, 100},
            };
            var troopPowerPctAdd = 0L;
            var hurt = 1L;

            D.I?.Info("OneSoldierTypeCase: Case1: 测试一种兵种 0加成情况下的case，单个士兵伤害的情况");
            hurt = 1;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);

            hurt = 2;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 3;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 4;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            D.I?.Info("OneSoldierTypeCase: Case1: 全部士兵都死亡的情况");
            
            hurt = 298;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 299;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 300;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 301;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            D.I?.Info("OneSoldierTypeCase: Case2: 测试一种兵种 3%加成情况下的case");
            troopPowerPctAdd = 300;
            
            hurt = 307;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 308;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 309;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 310;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            
            D.I?.Info("OneSoldierTypeCase: Case3: 测试一种兵种 33%加成情况下的case");
            troopPowerPctAdd = 3300;
            
            hurt = 397;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 398;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 399;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 400;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            D.I?.Info("OneSoldierTypeCase: Case4: 测试一种兵种 100%加成情况下的case");
            troopPowerPctAdd = 10000;
            
            hurt = 596;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 597;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 598;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 600;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            D.I?.Info("OneSoldierTypeCase: Case5: 测试一种兵种,99999个 0%加成情况下的case");
            troopPowerPctAdd = 0;
            soldierCounts.Clear();
            // The last group swaps in 99,999 soldiers of the same id with small damage values.
            soldierCounts.Add(1001, 99999);
            
            hurt = 596;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 597;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 598;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 600;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
        }

        public static void ManySoldierTypeCase()
        {
            // Runs BaseCaseExecutor over several id mixes and damage values, from one soldier per
            // id up to 999,999,999 per id.
            var soldierCounts = new Dictionary<int, int>();
            long troopPowerPctAdd = 0;
            var hurt = 1L;

            soldierCounts.Add(1001, 1);
            soldierCounts.Add(1002, 1);
            soldierCounts.Add(1003, 1);
            soldierCounts.Add(1004, 1);
            
            D.I?.Info("ManySoldierTypeCase: Case1: 测试4种兵种各一个 0加成情况下的case，单个士兵伤害的情况");
            hurt = 1;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);

            hurt = 2;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 3;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 4;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 5;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 6;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 7;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 9;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 13;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 15;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 17;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 21;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 22;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 23;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            
            soldierCounts.Clear();
            soldierCounts.Add(1001, 100);
            soldierCounts.Add(1002, 100);
            soldierCounts.Add(1003, 100);
            soldierCounts.Add(1004, 100);
            
            D.I?.Info("ManySoldierTypeCase: Case1: 测试4种兵种各100个 0加成情况下的case，单个士兵伤害的情况");
            hurt = 1;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);

            hurt = 2;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 3;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 4;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 5;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 6;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 7;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 9;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            D.I?.Info("ManySoldierTypeCase: Case1: 测试4种兵种各100个 0加成情况下的case，全部士兵都死亡的情况");
            hurt = 2199;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 2200;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 2203;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 2204;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 2205;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 2206;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 2207;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 2210;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            D.I?.Info("ManySoldierTypeCase: Case2: 测试4种兵种各100个 33%加成情况下的case");
            troopPowerPctAdd = 3300;
            
            hurt = 2910;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 2920;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 2921;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 2922;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 2923;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 2924;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 2925;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 2926;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 2927;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            D.I?.Info("ManySoldierTypeCase: Case3: 测试4种兵种各100个 5倍加成情况下的case");
            troopPowerPctAdd = 50000;
            
            hurt = 10994;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 10995;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 10996;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 10997;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 10998;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 10999;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 11000;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 11001;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            
            D.I?.Info("ManySoldierTypeCase: Case4: 测试4种兵种各9999999999个 0加成情况下的case");
            soldierCounts.Clear();
            // 999,999,999 per id still fits in int, and CalcBattleSoldierHurt multiplies power by
            // count in long.
            soldierCounts.Add(1001, 999999999);
            soldierCounts.Add(1002, 999999999);
            soldierCounts.Add(1003, 999999999);
            soldierCounts.Add(1004, 999999999);
            troopPowerPctAdd = 0;
            
            hurt = 1;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);

            hurt = 2;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 3;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 4;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 5;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 6;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 7;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 9;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 13;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            D.I?.Info("ManySoldierTypeCase: Case5: 测试4种兵种各99999个 0%加成情况下的case");
            soldierCounts.Clear();
            soldierCounts.Add(1001, 99999);
            soldierCounts.Add(1002, 99999);
            soldierCounts.Add(1003, 99999);
            soldierCounts.Add(1004, 99999);
            troopPowerPctAdd = 0;
            
            hurt = 1;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);

            hurt = 2;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 3;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 4;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 5;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 6;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 7;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 9;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 13;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            D.I?.Info("ManySoldierTypeCase: Case6: 测试4种兵9各99999个，伤害999999999，0加成情况下的case");
            hurt = 999999999;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            // hurt is a long local, so 9,999,999,999 fits; it is then multiplied by Magnify4
            // inside CalcBattleSoldierHurt.
            hurt = 9999999999;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            D.I?.Info("ManySoldierTypeCase: Case7: 测试2种兵种 战力差异明显情况下的case");
            soldierCounts.Clear();
            soldierCounts.Add(1001, 10);
            // Two ids with very different counts.
            soldierCounts.Add(1010, 999999999);
            troopPowerPctAdd = 0;
            
            hurt = 5;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);

            hurt = 6;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 7;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            hurt = 10;
            
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            hurt = 29;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 36;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 65;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 650;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 99999999;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            D.I?.Info("ManySoldierTypeCase: Case8: 测试2种兵种 战力差异明显情况下的case");
            soldierCounts.Clear();
            soldierCounts.Add(1001, 10);
            soldierCounts.Add(1010, 99999);
            troopPowerPctAdd = 0;
            
            hurt = 5;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);

            hurt = 6;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 7;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            hurt = 10;
            
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            hurt = 29;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 36;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 65;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 650;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            hurt = 99999999;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
            
            
            D.I?.Info("ManySoldierTypeCase: Case9: 测试多种种兵种 数量为负数，0，正数情况下的case");
            soldierCounts.Clear();
            // CalcBattleSoldierHurt skips negative and zero counts when pricing, and on the
            // all-lost path it writes only the positive counts.
            soldierCounts.Add(1001, -10);
            soldierCounts.Add(1002, 0);
            soldierCounts.Add(1003, 10);
            soldierCounts.Add(1010, 999);
            troopPowerPctAdd = 0;
            
            hurt = 5;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);

            hurt = 6;
            BaseCaseExecutor(soldierCounts, troopPowerPctAdd, hurt);
        }

        /// <summary>
        /// Runs CalcBattleSoldierHurt against a new, empty NumericValueDictionary and clears the
        /// result; nothing is returned.
        /// </summary>
        public static void BaseCaseExecutor(IReadOnlyDictionary<int, int> soldierCounts, 
            long troopPowerPctAdd, long hurt)
        {
            var hurtSoldiers = new Dictionary<int, int>();
            var numericData = new NumericValueDictionary();
            CalcBattleSoldierHurt(soldierCounts, numericData, hurt, ref hurtSoldiers);
            hurtSoldiers.Clear();

        }
        /// <summary>
        /// Same as the other overload but with caller-supplied numerics; the result is discarded.
        /// </summary>
        public static void BaseCaseExecutor(IReadOnlyDictionary<int, int> soldierCounts, 
            NumericValueDictionary numericData, long hurt)
        {
            var hurtSoldiers = new Dictionary<int, int>();
            CalcBattleSoldierHurt(soldierCounts, numericData, hurt, ref hurtSoldiers);
            hurtSoldiers.Clear();
        }
        
        
        /// <summary>
        /// This key is built like the Type 1 attack key in GetSoldierBaseNumericAttrs (literal
        /// 2000), but re-keyed with OLD_PLUS_PERCENT; TestSoldierHurt sets it to 1000.
        /// </summary>
        private static long mNumericSoldier1ATK = NumericUtils.GetNewNumericType(
            NumericUtils.NewNumericTypeID((int)NumericEffectType.NONE, (long)NumericAbsType.NEW_NUMERIC_1, 2000, 1),
            (long)NumericCalcType.OLD_PLUS_PERCENT);
        /// <summary>
        /// The remaining keys repeat the pattern for Types 2 and 3, and for defense with the
        /// literal 2001.
        /// </summary>
        private static long mNumericSoldier2ATK = NumericUtils.GetNewNumericType(
            NumericUtils.NewNumericTypeID((int)NumericEffectType.NONE, (long)NumericAbsType.NEW_NUMERIC_1, 2000, 2),
            (long)NumericCalcType.OLD_PLUS_PERCENT);
        private static long mNumericSoldier3ATK = NumericUtils.GetNewNumericType(
            NumericUtils.NewNumericTypeID((int)NumericEffectType.NONE, (long)NumericAbsType.NEW_NUMERIC_1, 2000, 3),
            (long)NumericCalcType.OLD_PLUS_PERCENT);
        private static long mNumericSoldier1Def = NumericUtils.GetNewNumericType(
            NumericUtils.NewNumericTypeID((int)NumericEffectType.NONE, (long)NumericAbsType.NEW_NUMERIC_1, 2001, 1),
            (long)NumericCalcType.OLD_PLUS_PERCENT);
        private static long mNumericSoldier2Def = NumericUtils.GetNewNumericType(
            NumericUtils.NewNumericTypeID((int)NumericEffectType.NONE, (long)NumericAbsType.NEW_NUMERIC_1, 2001, 2),
            (long)NumericCalcType.OLD_PLUS_PERCENT);
        private static long mNumericSoldier3Def = NumericUtils.GetNewNumericType(
            NumericUtils.NewNumericTypeID((int)NumericEffectType.NONE, (long)NumericAbsType.NEW_NUMERIC_1, 2001, 3),
            (long)NumericCalcType.OLD_PLUS_PERCENT);
    }
}
