/*
 * Static helpers for heroes in four groups: ranking heroes and picking the strongest, adding up
 * affix dictionaries (affix ID to value) from each source of hero growth, looking up level, break,
 * star, favor and season tables, and packing and unpacking equipment and skill IDs and costs. Most
 * Get…AffixInfos methods add into a dictionary the caller owns, and GetHeroAffixInfos chains them
 * in a fixed order. That order matters: soldier-type conversion rewrites keys already present, and
 * the skill step removes earlier keys by effect type, so only sources added before it are
 * filtered. Config access goes through C*.I(id) and group maps, and a missing entry yields null, 0
 * or false.
 */
using alteria;
using DataModel;
using Game;
using Game.Extensions;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Numeric;
using GameCommon.Pool;
using GameCommon.Troop;
using Logic;
using System;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace GameCommon.Hero
{
    /// <summary>
    /// Holds no mutable state. The only static fields are two readonly ID lists, and every method
    /// here only reads them.
    /// </summary>
    public static class HeroUtils
    {
        /// <summary>
        /// Packs two numbers into one int as high * 1000 + low. It is used for star ID (starLevel,
        /// starStep), equipment level ID (LevelData, level), equipment attribute ID (group, level)
        /// and enchantment level ID (group, level). For example, star level 3 with step 4 becomes
        /// 3004. The low part must stay below 1000 or it runs into the high part.
        /// </summary>
        public const int MAGIC_NUM = 1000;

        /// <summary>
        /// Packs skill ID * 10000 + level and season hero group * 10000 + hero config ID. It is
        /// also the 10000 base that GetBuildAffixVal adds to the building multiplier, which is
        /// given in ten-thousandths.
        /// </summary>
        public const int SKILL_MAGIC_NUM = 10000;

        #region strongest hero

        /// <summary>
        /// These affix IDs are moved to ID + soldierType by ConvertHeroAtkAndPctAffixInfos after
        /// the level and star sources are added.
        /// </summary>
        private static readonly List<int> ConvertNumericTypes = new List<int> { 220010, 220000, 9220010, 9220000 };

        /// <summary>
        /// These are the base IDs that the building multiplier scales in GetHeroAffixInfos. Their
        /// soldier-type forms (ID + soldierType) are scaled too, and GetBuildAffixVal accepts only
        /// these IDs or those forms.
        /// </summary>
        private static readonly List<int> AtkDefAffixIDs = new List<int> { 220010, 220000 };

        /// <summary>
        /// 获取战力最强的英雄ID
        /// </summary>
        public static void GetStrongestHeroIds(int seasonNum, HeroesData data, IEnumerable<HeroData> heroDatas, int recommendSoldierType, int num, out List<long> heroIds, out List<int> soldierTypes)
        {
            // Both outputs are new lists assigned before any early return, so callers get empty
            // lists rather than null when num <= 0, heroDatas is null or nothing is available.
            heroIds = new List<long>();
            soldierTypes = new List<int>();

            if (num <= 0 || heroDatas == null)
            {
                return;
            }

            // The heroes are copied into a pooled list, so sorting does not reorder the caller's
            // collection. The using declaration returns the list to the pool when the method
            // exits, on every return path.
            using var heroPool = ListPool<HeroData>.Get(out var heroList);
            heroList.AddRange(heroDatas);

            if (heroList.Count == 0)
            {
                return;
            }

            // With a positive recommended type, heroes of that type sort ahead of all others and
            // power decides only within each side. Otherwise the ordering is by power and the
            // later tie-breaks only.
            if (recommendSoldierType > 0)
            {
                heroList.Sort((hero1, hero2) => CompareHero(seasonNum, data, hero1, hero2, recommendSoldierType));
            }
            else
            {
                heroList.Sort((hero1, hero2) => CompareHero(seasonNum, data, hero1, hero2));
            }

            // The list is non-empty here, so index 0 exists. It holds the best hero under the
            // chosen ordering and is always the first ID returned.
            var firstHero = heroList[0];
            heroIds.Add(firstHero.id);

            var heroCount = heroList.Count;
            var firstSoldierType = firstHero.SoldierType;
            // The recommended type is recorded even when the best hero has a different type. For
            // example, recommended type 2 with a best hero of type 1 gives soldierTypes [2, 1]
            // before any more heroes are added.
            if (recommendSoldierType != 0 && firstSoldierType != recommendSoldierType)
            {
                soldierTypes.Add(recommendSoldierType);
            }
            soldierTypes.Add(firstSoldierType);

            // With one slot requested, or only one hero available, the single best hero is the
            // whole result.
            if (num == 1 || heroCount == 1)
            {
                return;
            }

            // First pass: heroes sharing the best hero's soldier type are taken in ranked order.
            // Heroes of other types are only recorded, each type once, in the order it first
            // appears, for the second pass.
            List<int> otherSoldierTypes = new List<int>();
            for (int i = 1; i < heroCount; i++)
            {
                var heroSoldierType = heroList[i].SoldierType;
                if (heroSoldierType != firstSoldierType)
                {
                    if (!otherSoldierTypes.Contains(heroSoldierType))
                    {
                        otherSoldierTypes.Add(heroSoldierType);
                    }
                    continue;
                }
                var heroId = heroList[i].id;
                // The input collection is not deduplicated, so the same hero ID can appear twice
                // in the sorted list. This check stops it being returned twice.
                if (heroIds.Contains(heroId))
                {
                    continue;
                }
                if (!soldierTypes.Contains(heroSoldierType))
                {
                    soldierTypes.Add(heroSoldierType);
                }
                heroIds.Add(heroId);
                // The loop stops as soon as num IDs are collected. The best hero counts toward
                // num.
                if (heroIds.Count >= num)
                {
                    return;
                }
            }

            // Second pass: each remaining type is handled in first-seen order, and all of its
            // heroes are taken before the next type starts, so results are grouped by type rather
            // than interleaved by power. Example with ranked types A1, B2, C1, D3, E2 and num 4:
            // the first pass gives A, C; type 2 then adds B and E, and the method returns A, C, B,
            // E with soldierTypes [1, 2].
            foreach (var otherSoldierType in otherSoldierTypes)
            {
                for (int i = 1; i < heroCount; i++)
                {
                    var hero = heroList[i];
                    if (hero.SoldierType != otherSoldierType)
                    {
                        continue;
                    }
                    var heroId = hero.id;
                    if (heroIds.Contains(heroId))
                    {
                        continue;
                    }
                    // The type is recorded only when a hero of that type is actually chosen, so
                    // types that fill no slot never appear in soldierTypes.
                    if (!soldierTypes.Contains(otherSoldierType))
                    {
                        soldierTypes.Add(otherSoldierType);
                    }
                    heroIds.Add(heroId);
                    if (heroIds.Count >= num)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 比较英雄战力排序
        /// </summary>
        /// <param name="hero1">英雄1</param>
        /// <param name="hero2">英雄2</param>
        /// <returns></returns>
        public static int CompareHero(int seasonNum, HeroesData data, HeroData hero1, HeroData hero2, int soldierType)
        {
            // This comparer puts heroes of the given soldier type first. When both heroes match
            // the type, or neither does, the result is left to the power-based overload below.
            var type1 = hero1.SoldierType;
            var type2 = hero2.SoldierType;

            if (type1 == soldierType && type2 != soldierType)
            {
                return -1;
            }
            if (type1 != soldierType && type2 == soldierType)
            {
                return 1;
            }

            return CompareHero(seasonNum, data, hero1, hero2);
        }

        /// <summary>
        /// 比较英雄战力排序
        /// </summary>
        /// <param name="hero1">英雄1</param>
        /// <param name="hero2">英雄2</param>
        /// <returns></returns>
        public static int CompareHero(int seasonNum, HeroesData data, HeroData hero1, HeroData hero2)
        {
            // Sort order is higher powerCap first, then higher config Quality, higher level,
            // higher combined star value, and finally ascending config Order. A negative result
            // puts hero1 first.
            var cfgID1 = hero1.cfgID;
            var cfgID2 = hero2.cfgID;
            var p1 = hero1.powerCap;
            var p2 = hero2.powerCap;
            if (p1 != p2)
            {
                // The arguments are reversed so that a larger powerCap sorts earlier, giving a
                // descending order.
                return p2.CompareTo(p1);
            }
            // When hero1 has no config it is placed ahead, and when only hero2 lacks one, hero2 is
            // placed ahead. Either way the remaining tie-breaks are skipped.
            var cfg1 = CHero.I(cfgID1);
            if (cfg1 == null)
            {
                return -1;
            }
            var cfg2 = CHero.I(cfgID2);
            if (cfg2 == null)
            {
                return 1;
            }
            if (cfg1.Quality != cfg2.Quality)
            {
                return cfg2.Quality - cfg1.Quality;
            }
            if (hero1.level != hero2.level)
            {
                return hero2.level - hero1.level;
            }
            // Six steps make up one star level, so star level and step fold into one comparable
            // number. For example, star 3 step 2 gives 20, which outranks star 2 step 6 at 18.
            var star1 = hero1.starLevel * 6 + hero1.starStep;
            var star2 = hero2.starLevel * 6 + hero2.starStep;
            if (star1 != star2)
            {
                return star2 - star1;
            }

            return cfg1.Order - cfg2.Order; // 英雄排序从小到大排
        }

        #endregion strongest hero

        #region affix info

        /// <summary>
        /// 获取英雄总词条
        /// </summary>
        /// <param name="heroData"></param>
        /// <param name="affixInfos"></param>
        /// <param name="effectType"></param>
        /// <returns></returns>
        public static bool GetHeroAffixInfos(int seasonNum, long seasonHeroVal, HeroesData heroesData, HeroData heroData, ref Dictionary<int, long> affixInfos,
            HeroNumericEffectType effectType = HeroNumericEffectType.All, int skillTriggerScene = 0, HeroRecommendSceneType sceneType = HeroRecommendSceneType.None,
            bool useSeasonNumeric = true, TroopCalcNumericExtraData extraData = null)
        {
            // Sources are added into affixInfos in a fixed order. If any step returns false, the
            // method returns false and leaves the entries already added from earlier steps in the
            // dictionary. affixInfos is passed by ref but only mutated, never replaced.
            if (heroData == null)
            {
                return false;
            }
            // 英雄等级词条(基础数值词条)
            if (!GetHeroLevelAffixInfos(heroData, affixInfos))
            {
                return false;
            }
            // 英雄星级词条
            if (!GetHeroStarAffixInfos(seasonNum, heroData, affixInfos, extraData, seasonHeroVal))
            {
                return false;
            }
            // 英雄好感度词条 (播片)
            if (!GetHeroFavorAffixInfos(heroData, affixInfos, effectType))
            {
                return false;
            }
            // 英雄技能词条
            if (!GetHeroSkillAffixInfos(heroesData, heroData, affixInfos, effectType, skillTriggerScene, sceneType, extraData))
            {
                return false;
            }
            // 英雄天赋词条 （暂时不播片）
            if (!GetHeroTalentAffixInfos(heroData, affixInfos, effectType))
            {
                return false;
            }
            // 皮肤词条 (播片)
            if (!GetHeroSkinAffixInfos(heroData, heroesData.GetHeroExtraInfo(heroData.cfgID), affixInfos, effectType))
            {
                return false;
            }
            //装备词条（暂时不播片）
            if (heroData.equips.Count > 0)
            {
                GetHeroEquipAffixInfos(seasonNum, heroesData, heroData, affixInfos, effectType, useSeasonNumeric);
            }

            // This runs after equipment, so it acts on the complete set of source entries. It also
            // runs before the building multiplier, so the multiplier scales only the entries that
            // remain.
            if (!useSeasonNumeric)
            {
                GameCommon.Numeric.NumericUtils.RemoveSeasonAffixInfos(affixInfos);
            }

            // 建筑词条（百分比）
            long seasonMulti = 0;
            // The building multiplier is in ten-thousandths and is looked up only when the hero
            // has a building level.
            if (heroData.buildingLevel > 0)
            {
                seasonMulti = GetHeroBuildAffixInfos(heroData);
            }
            if (seasonMulti > 0)
            {
                // For example, a multiplier of 1500 gives globalAdd 0.15, so an existing value of
                // 2000 grows by 300 to 2300. Each increment is rounded half away from zero and
                // cast to int.
                double globalAdd = 1d * seasonMulti / 10000d;
                var soldierType = heroData.SoldierType;
                foreach (var atkDefAffixID in HeroUtils.AtkDefAffixIDs)
                {
                    var id = atkDefAffixID;
                    if (affixInfos.TryGetValue(id, out var val))
                    {
                        affixInfos[id] += (int)Math.Round(val * globalAdd, MidpointRounding.AwayFromZero); // 原词条不变化
                    }
                    id = atkDefAffixID + soldierType;
                    if (affixInfos.TryGetValue(id, out val))
                    {
                        affixInfos[id] += (int)Math.Round(val * globalAdd, MidpointRounding.AwayFromZero); // 原词条不变化
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 获取英雄等级词条
        /// </summary>
        /// <param name="heroData"></param>
        /// <param name="affixInfos"></param>
        /// <returns></returns>
        public static bool GetHeroLevelAffixInfos(HeroData heroData, Dictionary<int, long> affixInfos)
        {
            // The level value comes from GetHeroLevel, so extraLevel counts but is capped at the
            // hero's max level. A missing attribute row for that level makes the whole level step
            // fail.
            if (heroData == null)
            {
                return false;
            }
            // 等级词条
            var cfgID = heroData.cfgID;
            var level = GetHeroLevel(heroData);
            var attrCfg = GetHeroAttributesCfg(cfgID, level);
            if (attrCfg == null)
            {
                return false;
            }
            // 属性词条
            foreach (var kv in attrCfg.AffixInfos)
            {
                var id = kv.Key;
                // Values are added to whatever the caller's dictionary already holds, so a
                // dictionary that is not empty gets the combined sum.
                affixInfos[id] = affixInfos.GetValueOrDefault(id) + kv.Value;
            }
            // 进阶词条（突破）
            var breakLevel = heroData.breakLevel;
            // breakLevel - 1 selects the break row. Break level 0 passes -1, which GetHeroBreakCfg
            // answers with the group's initial row keyed 0. Break level n reads the row keyed by
            // the level cap at index n - 1. A missing row simply adds nothing.
            var breakCfg = GetHeroBreakCfg(cfgID, breakLevel - 1);
            if (breakCfg != null)
            {
                // 本身突破属性计算
                foreach (var kv in breakCfg.AffixInfos)
                {
                    var id = kv.Key;
                    affixInfos[id] = affixInfos.GetValueOrDefault(id) + kv.Value;
                }
            }
            // 转换
            ConvertHeroAtkAndPctAffixInfos(affixInfos, heroData.SoldierType);

            return true;
        }

        /// <summary>
        /// Builds a new favor affix dictionary. When receivedFavorLevel &gt; 0, only that level's
        /// TotalAffixInfos is used. Otherwise the AffixInfos of every level whose reward flag is
        /// true are summed. Each key is first remapped by convertedSoldierType when that value is
        /// non-zero.
        /// </summary>
        public static Dictionary<int, long> GetHeroFavorAffixInfos(HeroData heroData)
        {
            var affixInfos = new Dictionary<int, long>();
            if (heroData == null)
            {
                return affixInfos;
            }
            var heroCfg = CHero.I(heroData.cfgID);
            if (heroCfg == null)
            {
                return affixInfos;
            }
            // Favor rows are grouped by the hero config's FavorData. A hero without a group gets
            // an empty dictionary.
            if (!CHeroFavorLevel.Instance.GroupInfos.TryGetValue(heroCfg.FavorData, out var groupInfo))
            {
                return affixInfos;
            }
            var convertedType = heroData.convertedSoldierType;
            if (heroData.receivedFavorLevel > 0)
            {
                // A received level with no matching row in the group adds nothing, and the reward
                // flags are not used as a fallback.
                if(groupInfo.Level2ID.TryGetValue(heroData.receivedFavorLevel, out var cfgID))
                {
                    var favorCfg = CHeroFavorLevel.I(cfgID);
                    if (favorCfg != null)
                    {
                        foreach (var kv in favorCfg.TotalAffixInfos)
                        {
                            // Remapping can merge two source keys into one target ID, which is why
                            // the value is added rather than assigned.
                            if (convertedType != 0)
                            {
                                var affixID = GetConvertedAffixIDBySoldierType(kv.Key, convertedType);
                                affixInfos[affixID] = affixInfos.GetValueOrDefault(affixID) + kv.Value;
                            }
                            else
                            {
                                affixInfos[kv.Key] = affixInfos.GetValueOrDefault(kv.Key) + kv.Value;
                            }
                        }
                    }
                }
            }
            else 
            {
                // 解锁奖励属性
                foreach (var kv in heroData.favorLevelRewards)
                {
                    var level = kv.Key;
                    // A reward flag that is false, or a level missing from the group, is skipped
                    // without error.
                    if (kv.Value && groupInfo.Level2ID.TryGetValue(level, out var cfgID))
                    {
                        var favorCfg = CHeroFavorLevel.I(cfgID);
                        if (favorCfg != null)
                        {
                            foreach (var vkv in favorCfg.AffixInfos)
                            {
                                if (convertedType != 0)
                                {
                                    var affixID = GetConvertedAffixIDBySoldierType(vkv.Key, convertedType);
                                    affixInfos[affixID] = affixInfos.GetValueOrDefault(affixID) + vkv.Value;
                                }
                                else
                                {
                                    affixInfos[vkv.Key] = affixInfos.GetValueOrDefault(vkv.Key) + vkv.Value;
                                }
                            }
                        }
                    }
                }
            }

            return affixInfos;
        }

        /// <summary>
        /// 根据兵种类型获得对应转职后的词条ID
        /// </summary>
        public static int GetConvertedAffixIDBySoldierType(int affixId, int soldierType)
        {
            // A soldier type of 0, an unknown buff template, or a template that does not target
            // soldier types returns the ID unchanged.
            if (soldierType == 0)
            {
                return affixId;
            }
            var cfg = CBuffTemplate.I(affixId);
            if (cfg == null)
            {
                return affixId;
            }
            if (cfg.TargetType == (int)EffectTargetType.SoldierType && cfg.TargetPattern > 0)
            {
                // The last decimal digit is replaced by soldierType. For example, ID 123451 with
                // type 3 becomes 123453. A type above 9 would carry into the tens digit.
                return affixId / 10 * 10 + soldierType; // 舍去最后一位，加上对应兵种类型
            }
            return affixId;
        }

        /// <summary>
        /// 获取英雄星级词条
        /// </summary>
        /// <param name="heroData"></param>
        /// <param name="affixInfos"></param>
        /// <returns></returns>
        public static bool GetHeroStarAffixInfos(int seasonNum, HeroData heroData, Dictionary<int, long> affixInfos, TroopCalcNumericExtraData extraData = null, long seasonHeroVal = 0)
        {
            // The star row is looked up from the exact (starLevel, starStep) pair. A missing row
            // adds nothing and still returns true. The method fails only on a null hero.
            if (heroData == null)
            {
                return false;
            }
            var cfgID = heroData.cfgID;
            var starLevel = heroData.starLevel;
            var starStep = heroData.starStep;
            var cfg = GetHeroStarCfg(cfgID, starLevel, starStep);
            var heroID = heroData.id;
            if (cfg != null)
            {
                // hasAdd is false when extraData is null or has no star addition entry for this
                // hero's ID.
                var hasAdd = extraData?.heroStarAdditions.ContainsKey(heroID) ?? false;

                foreach (var kv in cfg.AffixInfos)
                {
                    var id = kv.Key;
                    // When an addition exists it replaces each star value with value * addition /
                    // 10000, rounded half away from zero, instead of adding to it. For example,
                    // 500 with an addition of 12000 becomes 600, and with 5000 it becomes 250.
                    var val = hasAdd ? (int)Math.Round(1d * kv.Value * extraData.heroStarAdditions[heroID] / 10000d, MidpointRounding.AwayFromZero) : kv.Value;
                    affixInfos[id] = affixInfos.GetValueOrDefault(id) + val;
                }
            }

            // seasonHeroVal only gates this step, and its size does not scale the season values.
            if (seasonNum > 0 && seasonHeroVal > 0)
            {
                var seasonCfg = GetKvkSeasonHeroStarCfg(seasonNum, cfgID, starLevel, starStep);
                if (seasonCfg != null)
                {
                    foreach (var kv in seasonCfg.AffixInfos)
                    {
                        var id = kv.Key;
                        affixInfos[id] = affixInfos.GetValueOrDefault(id) + kv.Value;
                    }
                }
            }

            // 转换
            ConvertHeroAtkAndPctAffixInfos(affixInfos, heroData.SoldierType);

            return true;
        }

        /// <summary>
        /// Each listed ID that is present is folded into ID + soldierType and then removed. For
        /// example, {220010: 100, 220012: 50} with soldier type 2 becomes {220012: 150}. IDs that
        /// are absent are left alone.
        /// </summary>
        private static void ConvertHeroAtkAndPctAffixInfos(Dictionary<int, long> affixInfos, int soldierType)
        {
            foreach (var id in ConvertNumericTypes)
            {
                if (affixInfos.ContainsKey(id))
                {
                    // 属性转换
                    var oldId = id;
                    var newId = id + soldierType;
                    affixInfos[newId] = affixInfos[oldId] + affixInfos.GetValueOrDefault(newId);
                    affixInfos.Remove(oldId);
                }
            }
        }

        /// <summary>
        /// 获取英雄技能词条
        /// </summary>
        /// <param name="heroData"></param>
        /// <param name="affixInfos"></param>
        /// <param name="skillTriggerScene">技能触发场景，0无过滤条件</param>
        /// <param name="sceneType"></param>
        /// <returns></returns>
        public static bool GetHeroSkillAffixInfos(HeroesData heroesData, HeroData heroData, Dictionary<int, long> affixInfos, HeroNumericEffectType effectType,
            int skillTriggerScene = 0, HeroRecommendSceneType sceneType = HeroRecommendSceneType.None, TroopCalcNumericExtraData extraData = null)
        {
            // First collects packed IDs (skill ID * 10000 + effective level) for every skill with
            // a stored level above 0. Then it filters the existing affixes by effectType, and then
            // adds each skill's power, its conditional affixes and its main affixes.
            if (heroData == null)
            {
                return false;
            }
            using var heroPool = ListPool<int>.Get(out var skillIDs);
            foreach (var skillID in heroData.skillLevels)
            {
                // Entries with a stored level of 0 or less are skipped. A learned main skill's
                // effective level also counts extraMainSkillLevel, capped at the skill's max
                // level.
                if (skillID.Value <= 0)
                {
                    continue;
                }
                var skillLevel = GetHeroSkillLevelBySkillID(skillID.Key, heroData);
                if (skillLevel > 0)
                {
                    skillIDs.Add(GenHeroSkillID(skillID.Key, skillLevel));
                }
            }

            var targetInfo = extraData?.targetInfo;
            var targetUnitType = targetInfo?.unitType ?? 0;
            var targetTypeID = targetInfo?.typeID ?? 0;
            // A General target owned by a Wonder is treated as the Wonder, so wonder-only skills
            // also apply when the target is such a general. Its type ID is taken from the owner
            // too.
            if (targetUnitType == (int)UnitType.General && targetInfo?.ownerUnitType == (int)UnitType.Wonder)
            {
                targetUnitType = targetInfo.ownerUnitType;
                targetTypeID = targetInfo.ownerTypeID;
            }

            // This switch acts on keys added by earlier steps, not on the skill affixes added
            // below. The key list is copied first because removing from a dictionary while
            // enumerating it throws.
            switch (effectType)
            {
                case HeroNumericEffectType.Home:
                    // 主城调整视野时过滤掉领主属性词条
                    var keys1 = affixInfos.Keys.ToList();
                    foreach (var key in keys1)
                    {
                        // Home mode drops every key whose buff template attribute
                        // IsHeroTroopNumericType reports true.
                        if (CBuffTemplate.I(key).AttrID.IsHeroTroopNumericType())
                        {
                            affixInfos.Remove(key);
                        }
                    }
                    break;
                case HeroNumericEffectType.Troop:
                    // 战斗过滤掉领主主城属性词条
                    var keys2 = affixInfos.Keys.ToList();
                    foreach (var key in keys2)
                    {
                        var attrID = CBuffTemplate.I(key).AttrID;
                        // Troop mode keeps only troop numeric attributes and those listed in
                        // NumericRelation.HeroCommonTroopAttrs, and removes all others.
                        if (!attrID.IsHeroTroopNumericType() && !NumericRelation.HeroCommonTroopAttrs.Contains(attrID))
                        {
                            affixInfos.Remove(key);
                        }
                    }
                    break;
            }

            var time = GameTime.Time;
            foreach (var skillID in skillIDs)
            {
                var skillCfg = CHeroSkill.I(skillID);
                if (skillCfg != null)
                {
                    // Power goes into 11007 before any scene, wonder or cooldown filter below, so
                    // skills that are filtered out still add to 11007.
                    var fightPower = skillCfg.Power;
                    if (fightPower > 0)
                    {
                        affixInfos[11007] = affixInfos.GetValueOrDefault(11007) + fightPower;
                    }
                    // In Troop mode, skills whose other-trigger opposite is ServantTroops or
                    // ApartTroops also add OtherAffixInfos. This also happens before the filters,
                    // so it does not depend on the trigger scene.
                    if (effectType == HeroNumericEffectType.Troop)
                    {
                        var oppoType = CHeroSkill.Instance.SkillId2OtherTriggerOppo.GetValueOrDefault(skillCfg.SkillId);
                        if (oppoType == (int)OtherTriggerOppo.ServantTroops
                            || oppoType == (int)OtherTriggerOppo.ApartTroops)
                        {
                            // 大领主技能和部队属性计算
                            foreach (var kv in skillCfg.OtherAffixInfos)
                            {
                                var id = kv.Key;
                                var val = kv.Value;
                                affixInfos[id] = affixInfos.GetValueOrDefault(id) + val;
                            }
                        }
                    }
                    var triggerScene = CHeroSkill.Instance.SkillId2TriggerScene[skillCfg.SkillId];
                    // When the caller's skillTriggerScene matches the skill's scene, the
                    // effect-type filter is skipped. For example, passing a skill's own scene lets
                    // it through even in Home mode. A value of 0 always applies the filter.
                    if (skillTriggerScene == 0 || triggerScene != skillTriggerScene)
                    {
                        // 无技能触发场景过滤条件，或与输入的技能触发场景不符时，按作用类型过滤
                        switch (effectType)
                        {
                            case HeroNumericEffectType.All:
                                break;
                            case HeroNumericEffectType.Home:
                                if (triggerScene != (int)SkillTriggerScene.Self)
                                {
                                    continue;
                                }
                                break;
                            case HeroNumericEffectType.Troop:
                                // Troop mode keeps BattleOwn skills, and keeps
                                // BattleOwnTriggerOppo skills only when their trigger opposite is
                                // OnAttacked. Every other scene is skipped.
                                if ((triggerScene != (int)SkillTriggerScene.BattleOwn)
                                 && (triggerScene != (int)SkillTriggerScene.BattleOwnTriggerOppo
                                   || CHeroSkill.Instance.SkillId2TriggerOppo.GetValueOrDefault(skillCfg.SkillId) != (int)SkillTriggerOppo.OnAttacked))
                                {
                                    // 技能触发场景没有attacked也包括
                                    continue;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    var skillExtraInfo = CHeroSkillInfo.I(skillCfg.SkillId);
                    if (skillExtraInfo.OriginTriggerScene == 5) // 世界奇观
                    {
                        // These skills apply only when the resolved target is a Wonder. If
                        // TriggerSceneParams is not empty, the wonder config's Lv must be listed.
                        // An unknown wonder counts as level 0.
                        if (targetUnitType != (int)UnitType.Wonder)
                        {
                            continue;
                        }
                        D.I?.InfoFormat("GetHeroSkillAffixInfos triggerScene is wonder, TargetUnitType:{0}, TargetTypeID:{1}", targetUnitType, targetTypeID);
                        // 世界奇观特殊处理等级
                        if (skillExtraInfo.TriggerSceneParams.Count > 0)
                        {
                            var wonderCfg = CUnitConfigWonder.I(targetTypeID);
                            var t = wonderCfg?.Lv ?? 0;
                            if (!skillExtraInfo.TriggerSceneParams.Contains(t))
                            {
                                continue;
                            }
                        }
                    }

                    // Only skills with a positive SkillCD are checked. Ones that TroopUtils
                    // reports in cooldown, based on heroesData.SkillTriggerInfos, add none of the
                    // affixes below, although their power was already added above.
                    if (heroesData != null && skillCfg.SkillCD > 0 && TroopUtils.CheckSkillInCD(heroesData.SkillTriggerInfos, skillCfg.SkillId))
                    {
                        continue; // 仅战斗场景有中断按钮，不需要依赖SkillTriggerCondition字段判定
                    }

                    if (skillCfg.StarAddProp.Count > 0)
                    {
                        // 星级增益
                        var starCount = GetHaveStar(heroData.starLevel, heroData.starStep);
                        // StarAddProp is a flat list read in groups of four, of which the first
                        // three are used: the stars needed, the affix ID and the value. For
                        // example, a group [3, X, 50, …] adds 50 to X once the hero has at least 3
                        // stars.
                        for (int i = 0; i < skillCfg.StarAddProp.Count; i += 4)
                        {
                            var starNum = skillCfg.StarAddProp[i];
                            if (starCount >= starNum)
                            {
                                var id = skillCfg.StarAddProp[i + 1];
                                var val = skillCfg.StarAddProp[i + 2];
                                affixInfos[id] = affixInfos.GetValueOrDefault(id) + val;
                            }
                        }
                    }

                    // 技能额外加成
                    var skillAdd = extraData?.skillAdditions.GetValueOrDefault(skillCfg.SkillId) ?? 0f;

                    foreach (var kv in skillCfg.AffixInfos)
                    {
                        var id = kv.Key;
                        var val = kv.Value;

                        // 广播部分数值转换
                        if (sceneType != HeroRecommendSceneType.None)
                        {
                            var extraCfg = CHeroSkillInfo.I(skillCfg.SkillId);
                            if (extraCfg.PropMultipleScene == (int)sceneType && extraCfg.PropNumMultiple > 0)
                            {
                                // When the broadcast scene matches and a multiple is set, the
                                // value is scaled by multiple / 10000. Math.Round here uses
                                // default banker's rounding, not away-from-zero.
                                val = (int)Math.Round(val * extraCfg.PropNumMultiple / 10000d);
                            }
                        }

                        if (skillAdd != 0)
                        {
                            // The bonus is based on the unscaled config value. For example, config
                            // 1000 with multiple 20000 and bonus 5000 gives 2000 + 500 = 2500.
                            val += (int)Math.Round(kv.Value * skillAdd / 10000d);
                        }

                        affixInfos[id] = affixInfos.GetValueOrDefault(id) + val;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 获取英雄天赋词条
        /// </summary>
        /// <param name="heroData"></param>
        /// <param name="affixInfos"></param>
        /// <returns></returns>
        public static bool GetHeroTalentAffixInfos(HeroData heroData, Dictionary<int, long> affixInfos, HeroNumericEffectType effectType)
        {
            // An empty talent list is a success with nothing added. Talent IDs with no config are
            // skipped.
            if (heroData == null)
            {
                return false;
            }
            var talents = heroData.unlockTalentIDs;
            if (talents.Count == 0)
            {
                return true;
            }
            foreach (var talentId in talents)
            {
                var cfg = CHeroTalent.I(talentId);
                if (cfg == null)
                {
                    continue;
                }
                var attrs = cfg.AffixInfos;

                // 行军天赋仅部队分属性用到，主城属性计算中需要计算架势值
                if (cfg.MarchType != 0 || effectType == HeroNumericEffectType.Home)
                {
                    var fightPower = attrs.GetValueOrDefault(11007);
                    if (fightPower > 0)
                    {
                        affixInfos[11007] = affixInfos.GetValueOrDefault(11007) + fightPower;
                    }
                }
                else
                {
                    foreach (var kv in attrs)
                    {
                        var key = kv.Key;
                        affixInfos[key] = affixInfos.GetValueOrDefault(key) + kv.Value;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Nothing happens unless the hero has favor reward flags or a received favor level. The
        /// favor 11007 value is added in every mode, but the other favor affixes are added only for
        /// All and Troop.
        /// </summary>
        public static bool GetHeroFavorAffixInfos(HeroData heroData, Dictionary<int, long> affixInfos, HeroNumericEffectType effectType)
        {
            if (heroData == null)
            {
                return false;
            }
            if(heroData.favorLevelRewards.Count > 0 || heroData.receivedFavorLevel > 0)
            {
                var infos = GetHeroFavorAffixInfos(heroData);
                var fightPower = infos.GetValueOrDefault(11007);
                if (fightPower > 0)
                {
                    affixInfos[11007] = affixInfos.GetValueOrDefault(11007) + fightPower;
                }
                if (effectType == HeroNumericEffectType.All || effectType == HeroNumericEffectType.Troop)
                {
                    foreach (var kv in infos)
                    {
                        var id = kv.Key;
                        if (id == 11007)
                        {
                            continue;
                        }
                        affixInfos[id] = affixInfos.GetValueOrDefault(id) + kv.Value;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 获取英雄皮肤词条
        /// </summary>
        /// <param name="heroData"></param>
        /// <param name="heroExtraInfo"></param>
        /// <param name="affixInfos"></param>
        /// <returns></returns>
        public static bool GetHeroSkinAffixInfos(HeroData heroData, HeroExtraInfo heroExtraInfo, Dictionary<int, long> affixInfos, HeroNumericEffectType effectType)
        {
            // The hero's group decides the candidate skins. Only skins present in the extra info's
            // unlockSkins count.
            var heroGroupId = GetHeroGroupIDByCfgID(heroData.cfgID);
            if (!CHeroSkin.Instance.GroupInfos.TryGetValue(heroGroupId, out var skinCfgIDs))
            {
                return false;
            }

            if (heroExtraInfo == null)
            {
                return false;
            }

            foreach (var skinCfgID in skinCfgIDs.Vals)
            {
                var cfg = CHeroSkin.I(skinCfgID);
                if (cfg == null)
                {
                    continue;
                }
                if (heroExtraInfo.unlockSkins.Contains(skinCfgID))
                {
                    // All and Home add the skin's full AffixInfos but not its Power field. Troop
                    // adds only Power to 11007 and none of the skin's affixes.
                    if (effectType == HeroNumericEffectType.All || effectType == HeroNumericEffectType.Home)
                    {
                        foreach (var kv in cfg.AffixInfos)
                        {
                            var id = kv.Key;
                            affixInfos[id] = affixInfos.GetValueOrDefault(id) + kv.Value;
                        }
                    }
                    else
                    {
                        var fightPower = cfg.Power;
                        if (fightPower > 0)
                        {
                            affixInfos[11007] = affixInfos.GetValueOrDefault(11007) + fightPower;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 获取英雄装备战力值
        /// </summary>
        /// <param name="data"></param>
        /// <param name="heroData"></param>
        /// <returns></returns>
        public static long GetHeroEquipPower(HeroesData data, HeroData heroData)
        {
            // Sums only the Power of each equipped item's attribute rows, and applies no
            // enchantment or effect values. Unknown equipment or configs are skipped, so the
            // result is 0 for a hero with nothing resolvable.
            if (data == null || heroData == null)
            {
                return 0;
            }
            long power = 0;
            foreach (var unqiueId in heroData.equips.Values)
            {
                var equipData = data.GetHeroEquipData(unqiueId);
                if (equipData == null)
                {
                    continue;
                }
                var cfg = CHeroEquip.I(equipData.cfgId);
                if (cfg == null)
                {
                    continue;
                }

                // An attribute group missing from GroupMaxLevels contributes nothing. The item's
                // level is capped at the group's max. For example, max 20 with item level 25 reads
                // the row group * 1000 + 20.
                var upgradeLevels = CHeroEquipAttribute.Instance.GroupMaxLevels;

                foreach (var attrData in cfg.AttributeData)
                {
                    if (upgradeLevels.TryGetValue(attrData, out var attrMaxLevel))
                    {
                        var calcLevel = Mathf.Min(attrMaxLevel, equipData.normalLevel);
                        //属性经验条词条ID * 1000 + 属性经验条等级
                        var attrCfg = CHeroEquipAttribute.I(GetEquipUpAttributeCfgId(attrData, calcLevel));
                        if (attrCfg == null)
                        {
                            continue;
                        }
                        power += attrCfg.Power;
                    }
                }
            }
            return power;
        }

        /// <summary>
        /// 获取建筑词条
        /// </summary>
        /// <returns></returns>
        public static int GetHeroBuildAffixInfos(HeroData heroData)
        {
            // Returns the building's TotalAttrMultiplier in ten-thousandths, or 0 when the hero
            // has no building level, no config, no mapped building or no building row.
            if ((heroData?.buildingLevel ?? 0) <= 0)
            {
                return 0;
            }

            var heroCfg = CHero.I(heroData.cfgID);
            if (heroCfg == null)
            {
                return 0;
            }

            // The building is found through the hero's HeroGroup. Its ID is rebuilt from the
            // parsed base ID and the hero's buildingLevel, so the row for that level is read.
            var buildID = CBuilding.Instance.HeroId2BuildId.GetValueOrDefault(heroCfg.HeroGroup);
            if(buildID <= 0)
            {
                return 0;
            }

            var buildCfg = CBuilding.I(BuildingConst.GenID(BuildingConst.ParseID(buildID).id, heroData.buildingLevel));
            if(buildCfg == null)
            {
                return 0;
            }

            return buildCfg.TotalAttrMultiplier;
        }

        public static bool GetHeroEquipAffixInfos(int seasonNum, HeroesData data, HeroData heroData, Dictionary<int, long> affixInfos, HeroNumericEffectType effectType
            , bool useSeasonNumeric)
        {
            // Adds power and effect affixes for each equipped item. With useSeasonNumeric and an
            // enchant level above 0, it also adds the enchant row's SeasonRepu to 911007 and
            // scales the item's effect values by BuffNum.
            if (data == null || heroData == null)
            {
                return false;
            }
            foreach (var unquieId in heroData.equips.Values)
            {
                var equipData = data.GetHeroEquipData(unquieId);
                if (equipData == null)
                {
                    continue;
                }
                var cfg = CHeroEquip.I(equipData.cfgId);
                if (cfg == null)
                {
                    continue;
                }

                long enchantBuffNumber = 0;

                if (useSeasonNumeric && equipData.enchantLevel > 0)
                {
                    var enchantCfg = GetEnchantmentUpgradeCfg(seasonNum, equipData.enchantLevel);
                    if (enchantCfg != null)
                    {
                        affixInfos[911007] = affixInfos.GetValueOrDefault(911007) + enchantCfg.SeasonRepu;
                        enchantBuffNumber = enchantCfg.BuffNum;
                    }
                }

                // Attribute rows are read at min(group max level, item normalLevel), the same cap
                // that GetHeroEquipPower uses.
                var upgradeLevels = CHeroEquipAttribute.Instance.GroupMaxLevels;
                foreach (var equipAttrPoolId in cfg.AttributeData)
                {
                    if (upgradeLevels.TryGetValue(equipAttrPoolId, out var attrMaxLevel))
                    {
                        var calcLevel = Mathf.Min(attrMaxLevel, equipData.normalLevel);
                        //属性经验条词条ID * 1000 + 属性经验条等级
                        var attrCfg = CHeroEquipAttribute.I(GetEquipUpAttributeCfgId(equipAttrPoolId, calcLevel));
                        if (attrCfg == null)
                        {
                            continue;
                        }
                        // Power goes into 11007 before the Home filter below, so filtered
                        // attributes still add to 11007.
                        affixInfos[11007] = affixInfos.GetValueOrDefault(11007) + attrCfg.Power;
                        var effectId = attrCfg.EffectTemplate;
                        var effectVal = attrCfg.EffectParam;

                        if (enchantBuffNumber != 0)
                        {
                            // The enchant increment is added on top. For example, param 200 with
                            // BuffNum 2500 becomes 200 + 50 = 250, rounded half away from zero.
                            effectVal += (int)Math.Round(1d * effectVal * enchantBuffNumber / 10000d, MidpointRounding.AwayFromZero);
                        }

                        var attrId = CBuffTemplate.I(effectId)?.AttrID ?? 0;
                        // Home mode drops troop numeric attributes. An unknown buff template gives
                        // attribute 0 and passes through.
                        if (effectType == HeroNumericEffectType.Home && attrId.IsHeroTroopNumericType())
                        {
                            continue;
                        }

                        // EffectType decides the added value: SkillPoint adds nothing, Constant
                        // adds the param, PerHeroLevel adds level * param, PerSkillLevel adds main
                        // skill level * param, and PeerFavorLevel adds favorLevel * param. Other
                        // types are logged and skipped.
                        switch (attrCfg.EffectType)
                        {
                            case (int)BuffAddValueType.SkillPoint:
                                break;
                            case (int)BuffAddValueType.Constant:
                                affixInfos[effectId] = affixInfos.GetValueOrDefault(effectId) + effectVal; ;
                                break;
                            case (int)BuffAddValueType.PerHeroLevel:
                                var heroLevel = GetHeroLevel(heroData);
                                affixInfos[effectId] = affixInfos.GetValueOrDefault(effectId) + heroLevel * effectVal;
                                break;
                            case (int)BuffAddValueType.PerSkillLevel:
                                var skillLevel = heroData == null ? 0 : GetHeroMainSkillLevel(heroData);
                                affixInfos[effectId] = affixInfos.GetValueOrDefault(effectId) + skillLevel * effectVal;
                                break;
                            case (int)BuffAddValueType.PeerFavorLevel:
                                var affectionLevel = heroData?.favorLevel ?? 0;
                                affixInfos[effectId] = affixInfos.GetValueOrDefault(effectId) + affectionLevel * effectVal;
                                break;
                            default:
                                D.I?.ErrorFormatWithoutStackTrace("GetHeroEquipAffixInfos: effect type {0}", attrCfg.EffectType);
                                break;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// This long-keyed form resolves equipment from data.storageEquips and passes it on to the
        /// dictionary-based overload below.
        /// </summary>
        public static void GetHeroEquipAffixInfos(HeroesData data, HeroData heroData, Dictionary<long, long> affixInfos)
        {
            if (data == null || heroData == null || heroData.equips.Count == 0)
            {
                return;
            }

            var equipDatas = data.storageEquips;
            GetHeroEquipAffixInfos(equipDatas, heroData, affixInfos);
        }

        /// <summary>
        /// Unlike the int-keyed form, this one has no enchantment, no effect-type filter and no
        /// level cap. Each item's normalLevel is passed straight through as the attribute level.
        /// </summary>
        public static void GetHeroEquipAffixInfos(Dictionary<long, HeroEquipData> equipDatas, HeroData heroData,
            Dictionary<long, long> affixInfos)
        {
            if (equipDatas == null || heroData == null || heroData.equips.Count == 0)
            {
                return;
            }

            foreach (var unquieId in heroData.equips.Values)
            {
                var equipData = equipDatas.GetValueOrDefault(unquieId);
                if (equipData == null)
                {
                    continue;
                }
                GetHerEquipAffixAndVal(equipData.cfgId, equipData.normalLevel, affixInfos, heroData);
            }
        }

        /// <summary>
        /// 获取英雄装备特殊的
        /// </summary>
        /// <param name="data"></param>
        /// <param name="heroData"></param>
        /// <returns></returns>
        public static Dictionary<int, long> GetHeroEquipSpecialAffixInfos(HeroesData data, HeroData heroData)
        {
            // Collects values only from special equipment, and only from attribute groups whose
            // pool config has a non-zero SpecialBuffId. Levels are capped at the group max, as in
            // the other equipment methods.
            var affixInfos = new Dictionary<int, long>();
            if (heroData == null || heroData.equips.Count == 0)
            {
                return affixInfos;
            }

            var upgradeLevels = CHeroEquipAttribute.Instance.GroupMaxLevels;

            foreach (var unqiueId in heroData.equips.Values)
            {
                var equipData = data.GetHeroEquipData(unqiueId);
                if (equipData == null)
                {
                    continue;
                }
                var equipCfg = CHeroEquip.I(equipData.cfgId);
                if (equipCfg == null || !equipCfg.IsSpecialEquip)
                {
                    continue;
                }

                var level = equipData.normalLevel;

                foreach (var equipAttrPoolId in equipCfg.AttributeData)
                {
                    var poolCfg = CHeroEquipAttributeGroup.I(equipAttrPoolId);
                    if (poolCfg == null || poolCfg.SpecialBuffId == 0)
                    {
                        continue;
                    }
                    if (upgradeLevels.TryGetValue(equipAttrPoolId, out var attrMaxLevel))
                    {
                        var calcLevel = Mathf.Min(attrMaxLevel, level);
                        //属性经验条词条ID * 1000 + 属性经验条等级
                        var attrCfg = CHeroEquipAttribute.I(GetEquipUpAttributeCfgId(equipAttrPoolId, calcLevel));
                        if (attrCfg == null)
                        {
                            continue;
                        }
                        if (attrCfg.EffectType == (int)BuffAddValueType.SkillPoint) // 用于触发主动技能的词条
                        {
                            // The key is assigned rather than added to, so when several SkillPoint
                            // rows exist the last one read is kept under -5.
                            affixInfos[-5] = attrCfg.EffectTemplate; // 特殊id，用于过滤特殊词条
                        }
                        else
                        {
                            var effectId = attrCfg.EffectTemplate;
                            var effectVal = attrCfg.EffectParam;
                            affixInfos[effectId] = affixInfos.GetValueOrDefault(effectId) + effectVal;
                        }
                    }
                }
            }

            return affixInfos;
        }

        /// <summary>
        /// 获取英雄单个词条数值
        /// </summary>
        /// <returns></returns>
        public static long GetHeroAffixVal(int seasonNum, long seasonHeroVal, HeroesData datas, HeroData heroData, int affixId = 11007)
        {
            // Runs the full aggregate with default options into a pooled dictionary and returns
            // one affix, or 0 if it is absent. If the aggregate stops early, the entries added
            // before the stop are still read.
            using var calcPool = DictionaryPool<int, long>.Get(out var calcNumerics);
            GetHeroAffixInfos(seasonNum, seasonHeroVal, datas, heroData, ref calcNumerics);
            return calcNumerics.GetValueOrDefault(affixId);
        }

        /// <summary>
        /// 获取英雄等级词条数值
        /// </summary>
        /// <returns></returns>
        public static long GetLevelAffixVal(HeroData heroData, int affixId = 11007)
        {
            // Reads only the level and break contribution, after soldier-type conversion, so base
            // IDs in ConvertNumericTypes return 0 here.
            using var calcPool = DictionaryPool<int, long>.Get(out var calcNumerics);
            GetHeroLevelAffixInfos(heroData, calcNumerics);
            return calcNumerics.GetValueOrDefault(affixId);
        }

        /// <summary>
        /// 获取英雄星级词条数值
        /// </summary>
        /// <returns></returns>
        public static long GetStarAffixVal(int seasonNum, HeroData heroData, int affixId = 11007, long seasonHeroVal = 0)
        {
            using var calcPool = DictionaryPool<int, long>.Get(out var calcNumerics);
            // extraData is passed as null, so star additions never apply. Season values apply only
            // when both seasonNum and seasonHeroVal are positive.
            GetHeroStarAffixInfos(seasonNum, heroData, calcNumerics, null, seasonHeroVal);
            return calcNumerics.GetValueOrDefault(affixId);
        }

        /// <summary>
        /// 获取英雄技能词条数值
        /// </summary>
        /// <returns></returns>
        public static long GetSkillAffixVal(HeroesData heroesData, HeroData heroData, TroopCalcNumericExtraData extraData, int affixId = 11007)
        {
            using var calcPool = DictionaryPool<int, long>.Get(out var calcNumerics);
            // The skill step runs in All mode with no scene filter. Because the dictionary starts
            // empty, its removal switch has nothing to remove.
            GetHeroSkillAffixInfos(heroesData, heroData, calcNumerics, HeroNumericEffectType.All, 0, HeroRecommendSceneType.None, extraData);

            long talentAdd = 0;
            // Adds only non-march talents' value for affixId. This differs from
            // GetHeroTalentAffixInfos in All mode, where march talents still add their 11007
            // value.
            foreach (var talentId in heroData.unlockTalentIDs)
            {
                var talentCfg = CHeroTalent.I(talentId);
                if(talentCfg != null && talentCfg.MarchType == 0)
                {
                    talentAdd += talentCfg.AffixInfos.GetValueOrDefault(affixId);
                }
            }

            return calcNumerics.GetValueOrDefault(affixId) + talentAdd;
        }

        /// <summary>
        /// 获取英雄好感度词条数值
        /// </summary>
        /// <param name="heroData"></param>
        /// <param name="affixId"></param>
        /// <returns></returns>
        public static long GetFavorAffixVal(HeroData heroData, int affixId = 11007)
        {
            using var calcPool = DictionaryPool<int, long>.Get(out var calcNumerics);
            // All mode includes every favor affix as well as the favor 11007 value.
            GetHeroFavorAffixInfos(heroData, calcNumerics, HeroNumericEffectType.All);
            return calcNumerics.GetValueOrDefault(affixId);
        }

        /// <summary>
        /// 获取皮肤词条数值
        /// </summary>
        /// <returns></returns>
        public static long GetSkinAffixVal(HeroData heroData, HeroExtraInfo heroExtraInfo, int affixId = 11007)
        {
            using var calcPool = DictionaryPool<int, long>.Get(out var calcNumerics);
            // All mode adds the unlocked skins' full AffixInfos. The skins' Power fields are not
            // included here.
            GetHeroSkinAffixInfos(heroData, heroExtraInfo, calcNumerics, HeroNumericEffectType.All);
            return calcNumerics.GetValueOrDefault(affixId);
        }

        /// <summary>
        /// 获取建筑词条数值对英雄词条产出（除去前面的表达式，单纯的那一块突出出来）
        /// </summary>
        /// <returns></returns>
        public static long GetBuildAffixVal(int seasonNum, HeroesData heroesData, HeroData heroData, HeroExtraInfo heroExtraInfo, int affixId = 11007, long seasonHeroVal = 0)
        {
            var soldierType = heroData.SoldierType;
            // Returns 0 for any affix that the building multiplier does not touch, meaning an ID
            // that is neither in AtkDefAffixIDs nor one of those IDs plus the hero's soldier type.
            if (!HeroUtils.AtkDefAffixIDs.Contains(affixId) && !HeroUtils.AtkDefAffixIDs.Contains(affixId - soldierType))
            {
                return 0;
            }

            using var calcPool = DictionaryPool<int, long>.Get(out var calcNumerics);
            GetHeroAffixInfos(seasonNum, seasonHeroVal, heroesData, heroData, ref calcNumerics);
            var multi = GetHeroBuildAffixInfos(heroData);
            var ret = calcNumerics.GetValueOrDefault(affixId);
            // Divides out the multiplier to recover the value before the building step and returns
            // the difference. For example, multiplier 1500 and total 2300 give 2300 * 10000 /
            // 11500 = 2000, so the result is 300. Integer division can make this differ by 1 from
            // the rounded increment.
            return ret - ret * 10000L / (multi + SKILL_MAGIC_NUM);
        }
        #endregion affix info

        #region kvkhero
        /// <summary>
        /// 生成KVK 赛季英雄配置ID
        /// </summary>
        /// <param name="seasonNum"></param>
        /// <param name="heroCfgID"></param>
        /// <returns></returns>
        public static int GenKvkSeasonHeroCfgID(int seasonNum, int heroCfgID)
        {
            // The season hero group is packed above the config ID. For example, group 3 and ID
            // 1205 give 31205. GetKvkSeasonHeroStarCfg passes a hero group ID here, not a hero
            // config ID.
            return HeroUtils.GetSeasonHeroGroupID(seasonNum) * SKILL_MAGIC_NUM + heroCfgID;
        }

        public static int GetHeroCfgIDBySkinID(int skinID)
        {
            // Returns the skin's Group field, or 0 for an unknown skin.
            var cfg = CHeroSkin.I(skinID);
            if (cfg == null)
            {
                return 0;
            }
            return cfg.Group;
        }

        #endregion

        #region hero attr

        /// <summary>
        /// ID表中是否包含英雄的专属武器信息
        /// </summary>
        /// <param name="heroCfgID">英雄ID</param>
        /// <param name="targetHeroCfgID">英雄在ID表中对应得ID</param>
        /// <returns></returns>
        public static bool IsContainsHero(int heroCfgID, int targetHeroCfgID)
        {
            // True only when both configs exist, share a HeroGroup, and the first hero's
            // HeroPromotion is at least the target's.
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return false;
            }
            var targetHeroCfg = CHero.I(targetHeroCfgID);
            if (targetHeroCfg == null)
            {
                return false;
            }

            if (heroCfg.HeroGroup != targetHeroCfg.HeroGroup)
            {
                return false;
            }

            return heroCfg.HeroPromotion >= targetHeroCfg.HeroPromotion;
        }

        /// <summary>
        /// 是否和目标英雄相同（专属武器相同）
        /// </summary>
        /// <param name="heroCfgID"></param>
        /// <param name="targetHeroCfgID"></param>
        /// <returns></returns>
        public static bool IsSameHero(int heroCfgID, int targetHeroCfgID)
        {
            // Compares HeroGroup only, so any two promotions of the same hero match.
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return false;
            }
            var targetHeroCfg = CHero.I(targetHeroCfgID);
            if (targetHeroCfg == null)
            {
                return false;
            }

            return heroCfg.HeroGroup == targetHeroCfg.HeroGroup;
        }

        public static bool IsSameHeroGroupBySkinID(int cfgID, int targetCfgID)
        {
            // Compares skin Group fields. Either skin being unknown gives false.
            var cfg = CHeroSkin.I(cfgID);
            if (cfg == null)
            {
                return false;
            }
            var targetCfg = CHeroSkin.I(targetCfgID);
            if (targetCfg == null)
            {
                return false;
            }

            return cfg.Group == targetCfg.Group;
        }

        public static bool IsHeroMaxPromotion(int heroCfgID)
        {
            // A hero is at max promotion when it is the last ID in its group list, and 0 never
            // counts.
            int id = GetMaxPromotionHeroCfgID(heroCfgID);
            return id > 0 && id == heroCfgID;
        }

        public static int GetMaxPromotionHeroCfgID(int heroCfgID)
        {
            // The last entry of the group's ID list is taken as the highest promotion, so that
            // list's order is treated as promotion order.
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return 0;
            }

            if (!CHero.Instance.HeroGroupIDs.TryGetValue(heroCfg.HeroGroup, out var ids))
            {
                return 0;
            }
            return ids.Vals.LastOrDefault();
        }

        /// <summary>
        /// 获取下一个进阶的英雄配置ID
        /// </summary>
        /// <param name="heroCfgID"></param>
        /// <returns></returns>
        public static int GetNextPromotionHeroCfgID(int heroCfgID)
        {
            // Returns the ID that follows heroCfgID in its group list. It returns 0 for the last
            // entry, for an ID not in the list, or for an unknown hero.
            var currentCfg = CHero.I(heroCfgID);
            if (currentCfg == null)
            {
                return 0;
            }

            if (!CHero.Instance.HeroGroupIDs.TryGetValue(currentCfg.HeroGroup, out var ids))
            {
                return 0;
            }

            var idx = ids.Vals.IndexOf(heroCfgID);
            if (idx >= 0 && idx < ids.Vals.Count - 1)
            {
                return ids.Vals[idx + 1];
            }
            return 0;
        }

        public static int GetHeroIDByCfgIDAndPromotion(int cfgId, int promotion)
        {
            // Scans the group in list order and returns the first config whose HeroPromotion
            // equals promotion, or 0 if none does.
            var heroCfg = CHero.I(cfgId);
            if (heroCfg == null)
            {
                return 0;
            }
            if (!CHero.Instance.HeroGroupIDs.TryGetValue(heroCfg.HeroGroup, out var ids))
            {
                return 0;
            }
            foreach (var heroID in ids.Vals)
            {
                var cfg = CHero.I(heroID);
                if (cfg != null && cfg.HeroPromotion == promotion)
                {
                    return heroID;
                }
            }
            return 0;
        }

        public static void GetHeroGroupIDsByCfgIDs(ICollection<int> cfgIDs, HashSet<int> groupIDs)
        {
            // IDs with no config are skipped. Because groupIDs is a set, several promotions of one
            // hero add one group. A config with HeroGroup 0 adds its own ID.
            foreach (var id in cfgIDs)
            {
                var cfg = CHero.I(id);
                if (cfg == null)
                {
                    continue;
                }
                var groupID = GetHeroGroupIDByCfgID(id);
                groupIDs.Add(groupID);
            }
        }

        /// <summary>
        /// 通过 heroCfg ID 获取英雄组ID
        /// </summary>
        /// <param name="cfgID"></param>
        /// <returns></returns>
        public static int GetHeroGroupIDByCfgID(this int cfgID)
        {
            // This is an extension on int. A HeroGroup of 0 means the hero is its own group, so
            // its ID is returned, and an unknown config returns 0.
            var cfg = CHero.I(cfgID);
            if (cfg == null)
            {
                return 0;
            }
            if (cfg.HeroGroup == 0)
            {
                return cfgID;
            }
            return cfg.HeroGroup;
        }

        /// <summary>
        /// 判断是否满级
        /// </summary>
        /// <param name="heroCfgID">英雄ID</param>
        /// <param name="heroLevel">英雄等级</param>
        /// <returns></returns>
        public static bool IsMaxLevel(int heroCfgID, int heroLevel)
        {
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return false;
            }
            // False when the hero or its level group is unknown, and true once heroLevel reaches
            // the group's max.
            return CHeroLevel.Instance.GroupMaxLevels.TryGetValue(heroCfg.LevelData, out var maxLevel) && heroLevel >= maxLevel;
        }

        /// <summary>
        /// 判断是否满突破阶级
        /// </summary>
        /// <param name="heroCfgID">英雄ID</param>
        /// <param name="heroBreakLevel">英雄突破数</param>
        /// <returns></returns>
        public static bool IsMaxBreakLevel(int heroCfgID, int heroBreakLevel)
        {
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return false;
            }
            // With no upper-limit list the hero counts as max break. Otherwise the count of caps
            // is the number of break stages, so break level 3 with three caps is max.
            return !CHeroBreak.Instance.GroupLevelUpperLimits.TryGetValue(heroCfg.BreakData, out var levelUpperLimits)
                || heroBreakLevel >= levelUpperLimits.Vals.Count;
        }

        /// <summary>
        /// 这个突破数是否可以到下一个等级上限
        /// </summary>
        /// <param name="heroCfgID">英雄ID</param>
        /// <param name="heroBreakLevel">英雄突破数</param>
        /// <param name="heroLevel">英雄等级</param>
        /// <returns></returns>
        public static bool HeroCanBreak(int heroCfgID, int heroBreakLevel, int heroLevel)
        {
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return false;
            }
            if (IsMaxBreakLevel(heroCfgID, heroBreakLevel))
            {
                return false;
            }
            if (!CHeroBreak.Instance.GroupLevelUpperLimits.TryGetValue(heroCfg.BreakData, out var levelUpperLimits))
            {
                return false;
            }
            // A break is allowed only when the level exactly equals the cap for the current stage.
            // For example, caps [20, 30, 40] with break level 1 and level 30 give true, but level
            // 29 gives false. The max check above keeps the index in range.
            return levelUpperLimits.Vals[heroBreakLevel] == heroLevel;
        }

        /// <summary>
        /// 英雄最大突破等级
        /// </summary>
        /// <param name="heroCfgID"></param>
        /// <returns></returns>
        public static int GetMaxBreakLevel(int heroCfgID)
        {
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return 0;
            }
            // The max break level equals the number of level caps in the hero's break group, or 0
            // when none exists.
            return CHeroBreak.Instance.GroupLevelUpperLimits.TryGetValue(heroCfg.BreakData, out var levelUpperLimits) ? levelUpperLimits.Vals.Count : 0;
        }

        /// <summary>
        /// 英雄最大等级
        /// </summary>
        /// <param name="heroCfgID"></param>
        /// <returns></returns>
        public static int GetMaxLevel(int heroCfgID)
        {
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return 0;
            }
            // Returns 0 when the hero or its level group is unknown.
            return CHeroLevel.Instance.GroupMaxLevels.TryGetValue(heroCfg.LevelData, out var maxLevel) ? maxLevel : 0;
        }

        /// <summary>
        /// 获取英雄的突破阶级
        /// </summary>
        /// <param name="heroCfgID"></param>
        /// <param name="heroLevel"></param>
        /// <returns></returns>
        public static int GetHeroBreakLevel(int heroCfgID, int heroLevel)
        {
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return 0;
            }

            if (CHeroBreak.Instance.GroupLevelUpperLimits.TryGetValue(heroCfg.BreakData, out var levelUpperLimits))
            {
                for (int i = 0; i < levelUpperLimits.Vals.Count; i++)
                {
                    // Returns the first stage whose cap is above the level, or the last stage once
                    // every cap is reached. For example, caps [20, 30, 40] give level 19 → 0, 20 →
                    // 1, 35 → 2 and 50 → 2.
                    if (heroLevel < levelUpperLimits.Vals[i] || i == levelUpperLimits.Vals.Count - 1)
                    {
                        return i;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// 英雄当前突破等级的等级上限
        /// </summary>
        /// <param name="heroCfgID">英雄ID</param>
        /// <param name="heroBreakLevel">英雄等级</param>
        /// <returns></returns>
        public static int GetHeroLevelUpperLimit(int heroCfgID, int heroBreakLevel)
        {
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return 0;
            }
            // A break level past the end of the cap list falls back to the hero's max level rather
            // than failing.
            if (CHeroBreak.Instance.GroupLevelUpperLimits.TryGetValue(heroCfg.BreakData, out var levelUpperLimits) && heroBreakLevel < levelUpperLimits.Vals.Count)
            {
                return levelUpperLimits.Vals[heroBreakLevel];
            }
            return GetMaxLevel(heroCfgID);
        }

        /// <summary>
        /// 英雄最高好感度
        /// </summary>
        /// <param name="heroCfgID"></param>
        /// <returns></returns>
        public static int GetMaxFavorLevel(int heroCfgID)
        {
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return 0;
            }
            // Returns the favor group's MaxLevel, or 0 when the hero or group is unknown.
            return CHeroFavorLevel.Instance.GroupInfos.TryGetValue(heroCfg.FavorData, out var groupInfo) ? groupInfo.MaxLevel : 0;
        }

        /// <summary>
        /// 获取好感度id
        /// </summary>
        /// <param name="heroCfgID"></param>
        /// <param name="favorLevel"></param>
        /// <returns></returns>
        public static int GetHeroFavorLevelCfgID(int heroCfgID, int favorLevel)
        {
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return 0;
            }
            // Unknown hero, unknown favor group or missing level all return 0 as the config ID.
            if (!CHeroFavorLevel.Instance.GroupInfos.TryGetValue(heroCfg.FavorData, out var groupInfo))
            {
                return 0;
            }
            if (!groupInfo.Level2ID.TryGetValue(favorLevel, out var cfgID))
            {
                return 0;
            }
            return cfgID;
        }

        #endregion hero attr

        #region unlockItem

        /// <summary>
        /// 是否为英雄提升物品ID
        /// </summary>
        /// <param name="itemCfgID"></param>
        /// <returns></returns>
        public static bool IsHeroImproveMaterialID(int itemCfgID)
        {
            // Break items come from the break table. Level-up material means only the Gold and Exp
            // resources.
            return IsHeroLevelUpMaterialID(itemCfgID) || IsHeroBreakMaterialID(itemCfgID);
        }

        /// <summary>
        /// 是否为英雄突破物品ID
        /// </summary>
        /// <param name="itemCfgID"></param>
        /// <returns></returns>
        public static bool IsHeroBreakMaterialID(int itemCfgID)
        {
            // Any item listed as a break cost in any break row counts.
            return CHeroBreak.Instance.BreakItemIDs.Contains(itemCfgID);
        }

        /// <summary>
        /// 是否为英雄升星物品id
        /// </summary>
        /// <param name="itemCfgID"></param>
        /// <returns></returns>
        public static bool IsHeroStarUpMaterialID(int itemCfgID)
        {
            // Any item listed as a star-up cost counts.
            return CHeroStar.Instance.UpStarItemIDs.Contains(itemCfgID);
        }

        /// <summary>
        /// 英雄突破消耗物品
        /// </summary>
        /// <param name="heroCfgID">英雄ID</param>
        /// <param name="heroBreakLevel">这个英雄已突破阶级</param>
        /// <param name="materials">返回突破消耗物品</param>
        /// <returns></returns>
        public static bool GetHeroBreakMaterials(int heroCfgID, int heroBreakLevel, Dictionary<int, int> materials)
        {
            if (CHero.I(heroCfgID) == null)
            {
                return false;
            }
            // The row is the one for the hero's current break level, so this gives the cost of the
            // next break.
            var breakCfg = GetHeroBreakCfg(heroCfgID, heroBreakLevel);
            if (breakCfg == null)
            {
                return false;
            }

            var layCount = breakCfg.BreakItem.Count;
            for (int i = 0; i < layCount; i++)
            {
                // BreakItem and ItemNum are parallel lists. Assigning means a repeated item, or an
                // entry already in materials, keeps the later count rather than a sum.
                materials[breakCfg.BreakItem[i]] = breakCfg.ItemNum[i];
            }
            return true;
        }

        /// <summary>
        /// 英雄突破消耗物品
        /// </summary>
        /// <param name="heroCfgID"></param>
        /// <param name="heroBreakLevel"></param>
        /// <param name="itemCfgIDs"></param>
        /// <param name="itemNums"></param>
        /// <returns></returns>
        public static bool GetHeroBreakMaterials(int heroCfgID, int heroBreakLevel, List<int> itemCfgIDs, List<int> itemNums)
        {
            if (CHero.I(heroCfgID) == null)
            {
                return false;
            }
            var breakCfg = GetHeroBreakCfg(heroCfgID, heroBreakLevel);
            if (breakCfg == null)
            {
                return false;
            }

            var layCount = breakCfg.BreakItem.Count;
            for (int i = 0; i < layCount; i++)
            {
                // The appended lists stay parallel, and earlier contents are kept, so callers can
                // collect several costs into the same pair.
                itemCfgIDs.Add(breakCfg.BreakItem[i]);
                itemNums.Add(breakCfg.ItemNum[i]);
            }
            return true;
        }

        /// <summary>
        /// 是否为英雄升级物品ID
        /// <para>[1001(金币), 1008(经验)]</para>
        /// </summary>
        /// <param name="resID"></param>
        /// <returns></returns>
        public static bool IsHeroLevelUpMaterialID(int resID)
        {
            // Only the Gold and Exp resource IDs count as level-up materials.
            return resID == (int)ResourceType.Gold || resID == (int)ResourceType.Exp;
        }

        /// <summary>
        /// 获取英雄等级升级材料，金币和经验
        /// </summary>
        /// <param name="heroCfgID"></param>
        /// <param name="heroLevel"></param>
        /// <param name="materials"></param>
        /// <returns></returns>
        public static bool GetHeroLevelUpMaterials(int heroCfgID, int heroLevel, Dictionary<int, int> materials)
        {
            // The cost of reaching the next level is stored on that level's row. For example, a
            // hero at level 9 reads the row for level 10. At max level no row exists and the
            // method returns false.
            var reqLevel = heroLevel + 1;
            var heroLevelCfg = GetHeroLevelCfg(heroCfgID, reqLevel);
            if (heroLevelCfg == null)
            {
                return false;
            }
            // Zero amounts are left out, so materials can end up with only one entry or none at
            // all.
            if (heroLevelCfg.Gold > 0)
            {
                materials[(int)ResourceType.Gold] = heroLevelCfg.Gold;
            }
            if (heroLevelCfg.Exp > 0)
            {
                materials[(int)ResourceType.Exp] = heroLevelCfg.Exp;
            }
            return true;
        }

        /// <summary>
        /// 获取英雄等级升级材料，金币和经验
        /// </summary>
        /// <param name="heroCfgID"></param>
        /// <param name="heroLevel"></param>
        /// <param name="itemCfgIDs"></param>
        /// <param name="itemNums"></param>
        /// <returns></returns>
        public static bool GetHeroLevelUpMaterials(int heroCfgID, int heroLevel, List<int> itemCfgIDs, List<int> itemNums)
        {
            // Same lookup as the dictionary form. Zero amounts are not appended.
            var reqLevel = heroLevel + 1;
            var heroLevelCfg = GetHeroLevelCfg(heroCfgID, reqLevel);
            if (heroLevelCfg == null)
            {
                return false;
            }
            if (heroLevelCfg.Gold > 0)
            {
                itemCfgIDs.Add((int)ResourceType.Gold);
                itemNums.Add(heroLevelCfg.Gold);
            }
            if (heroLevelCfg.Exp > 0)
            {
                itemCfgIDs.Add((int)ResourceType.Exp);
                itemNums.Add(heroLevelCfg.Exp);
            }
            return true;
        }

        /// <summary>
        /// The level group is found through the hero's LevelData, and then the row ID through the
        /// group's level map.
        /// </summary>
        public static CHeroLevelCfg GetHeroLevelCfg(int heroCfgID, int level)
        {
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return null;
            }
            if (!CHeroLevel.Instance.GroupIDs.TryGetValue(heroCfg.LevelData, out var groupIDs))
            {
                return null;
            }
            if (!groupIDs.Vals.TryGetValue(level, out var cfgID))
            {
                return null;
            }
            return CHeroLevel.I(cfgID);
        }

        /// <summary>
        /// 获取英雄的消耗
        /// </summary>
        /// <param name="heroBreakLevel">传负数时获取初始化的</param>
        /// <returns></returns>
        public static CHeroBreakCfg GetHeroBreakCfg(int heroCfgID, int heroBreakLevel)
        {
            // A negative break level returns the group's initial row keyed 0. Otherwise the cap at
            // that index is the row key. For example, caps [20, 30, 40] with break level 1 read
            // the row keyed 30. An index past the caps returns null.
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return null;
            }
            if (heroBreakLevel < 0)
            {
                if (CHeroBreak.Instance.GroupIDs.TryGetValue(heroCfg.BreakData, out var groupIDs) && groupIDs.Vals.TryGetValue(0, out var breakCfgID))
                {
                    return CHeroBreak.I(breakCfgID);
                }
                return null;
            }
            if (!CHeroBreak.Instance.GroupLevelUpperLimits.TryGetValue(heroCfg.BreakData, out var levelUpperLimits))
            {
                return null;
            }
            if (heroBreakLevel < levelUpperLimits.Vals.Count)
            {
                var oldLevelUpperLimit = levelUpperLimits.Vals[heroBreakLevel];
                if (CHeroBreak.Instance.GroupIDs.TryGetValue(heroCfg.BreakData, out var groupIDs) && groupIDs.Vals.TryGetValue(oldLevelUpperLimit, out var breakCfgID))
                {
                    return CHeroBreak.I(breakCfgID);
                }
            }
            return null;
        }

        /// <summary>
        /// 获取英雄的属性
        /// </summary>
        /// <param name="heroCfgID">heroCfg ID</param>
        /// <param name="level">当前level</param>
        /// <returns></returns>
        public static CHeroAttributesCfg GetHeroAttributesCfg(int heroCfgID, int level)
        {
            // The attribute group is found through AttributesData and indexed by the level passed
            // in, which callers already adjust for extraLevel.
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return null;
            }
            if (!CHeroAttributes.Instance.GroupIDs.TryGetValue(heroCfg.AttributesData, out var groupIDs))
            {
                return null;
            }

            if (!groupIDs.Vals.TryGetValue(level, out var cfgID))
            {
                return null;
            }
            return CHeroAttributes.I(cfgID);
        }

        #endregion unlock item

        #region up star

        public static void StarLevelStep2ID(int starLevel, int starStep, out int starLsID)
        {
            // For example, star level 3 with step 4 becomes 3004.
            starLsID = starLevel * MAGIC_NUM + starStep;
        }

        public static void ID2StarLevelStep(int id, out int starLevel, out int starStep)
        {
            // This is the inverse of StarLevelStep2ID. For example, 3004 gives level 3 and step 4.
            starLevel = id / MAGIC_NUM;
            starStep = id % MAGIC_NUM;
        }

        /// <summary>
        /// 星数和星组存在偏移
        /// </summary>
        /// <param name="starLevel"></param>
        /// <param name="starStep"></param>
        /// <param name="showStarLevel"></param>
        /// <param name="showStarStep"></param>
        public static void StarLevelStep2ShowLevelStep(int starLevel, int starStep, out int showStarLevel, out int showStarStep)
        {
            // For display, a full step (6 or more) shows as the same level with step 0. Any other
            // step shows one level lower with the same step. For example, (3, 6) shows as (3, 0)
            // and (3, 2) shows as (2, 2).
            showStarLevel = starLevel;
            showStarStep = starStep;
            if (showStarStep >= 6)
            {
                showStarStep = 0;
                return;
            }
            showStarLevel -= 1;
        }

        /// <summary>
        /// 得到下一个星数级别
        /// </summary>
        /// <param name="starLevel"></param>
        /// <param name="starStep"></param>
        /// <param name="nextStarLevel"></param>
        /// <param name="nextStarStep"></param>
        public static void NextStarLevelStep(int starLevel, int starStep, out int nextStarLevel, out int nextStarStep)
        {
            // Stepping past 6 rolls over to step 1 of the next level while the level is below 10.
            // At level 10 the step is clamped at 6. For example, (2, 6) → (3, 1) and (10, 6) →
            // (10, 6).
            nextStarLevel = starLevel;
            nextStarStep = starStep + 1;
            if (nextStarStep > 6)
            {
                if (nextStarLevel < 10)
                {
                    nextStarLevel += 1;
                    nextStarStep = 1;
                }
                else
                {
                    nextStarStep = 6;
                }
            }
        }

        public static bool IsMaxStar(int starLevel, int starStep)
        {
            // Level 10 with step 6 is the top reached by NextStarLevelStep.
            return starLevel >= 10 && starStep >= 6;
        }

        /// <summary>
        /// 英雄拥有的星数
        /// </summary>
        /// <param name="starLevel">英雄星数</param>
        /// <param name="starStep">英雄步数</param>
        /// <returns></returns>
        public static int GetHaveStar(int starLevel, int starStep)
        {
            // Whole stars are level - 1, plus one more when the step has reached 6, through
            // integer division. For example, (3, 5) gives 2 and (3, 6) gives 3.
            return starLevel - 1 + starStep / 6;
        }

        /// <summary>
        /// 英雄是否拥有足够的星数
        /// </summary>
        /// <param name="needStarLevel">需求的星数</param>
        /// <param name="starLevel">英雄当前星数</param>
        /// <param name="starStep">英雄当前步数</param>
        /// <returns></returns>
        public static bool IsEnoughStar(int needStarLevel, int starLevel, int starStep)
        {
            // For example, a need of 2 is met by (3, 0), which gives 2 stars, but not by (2, 5),
            // which gives 1.
            var haveStar = HeroUtils.GetHaveStar(starLevel, starStep);
            return needStarLevel <= haveStar;
        }

        /// <summary>
        /// 英雄是否拥有足够的星步数
        /// </summary>
        /// <param name="needStarLevel">需求的星数</param>
        /// <param name="needStarStep">需求的步数</param>
        /// <param name="starLevel">英雄当前星数</param>
        /// <param name="starStep">英雄当前步数</param>
        /// <returns></returns>
        public static bool IsEnoughStarAndStep(int needStarLevel, int needStarStep, int starLevel, int starStep)
        {
            // More whole stars than needed is enough. With an equal star count, the current step
            // must also reach the needed step.
            var haveStar = HeroUtils.GetHaveStar(starLevel, starStep);
            return needStarLevel < haveStar || needStarLevel == haveStar && needStarStep <= starStep;
        }

        /// <summary>
        /// 根据赛季ID获取赛季英雄配置组ID
        /// </summary>
        /// <param name="seasonID"></param>
        /// <returns></returns>
        public static int GetSeasonHeroGroupID(int seasonID)
        {
            // Returns the season template's SeasonHero group, or 0 for an unknown season.
            var cfg = CKvkTemplate.I(seasonID);
            if (cfg == null)
            {
                return 0;
            }
            return cfg.SeasonHero;
        }

        /// <summary>
        /// 检查是否是赛季英雄
        /// </summary>
        /// <param name="seasonID"></param>
        /// <param name="heroCfgID"></param>
        /// <returns></returns>
        public static bool CheckIsSeasonHero(int seasonID, int heroCfgID)
        {
            // Membership is checked by hero group ID, so every promotion of a listed hero counts
            // as a season hero.
            var heroGroupID = GetHeroGroupIDByCfgID(heroCfgID);
            var seasonHeroGroupID = GetSeasonHeroGroupID(seasonID);
            if (seasonHeroGroupID == 0)
            {
                return false;
            }
            // 赛季英雄限制（部分英雄对应配置 和普通对应配置 id 一样）
            return CKVKSeasonHero.Instance.SeasonHeroIDs.TryGetValue(seasonHeroGroupID, out var ids) && ids.Vals.Contains(heroGroupID);
        }

        public static IReadOnlyList<int> GetSeasonHeroIDs(int seasonID)
        {
            // Returns null when the season has no hero group or when that group has no entry.
            var seasonHeroGroupID = GetSeasonHeroGroupID(seasonID);
            if (seasonHeroGroupID == 0)
            {
                return null;
            }
            CKVKSeasonHero.Instance.SeasonHeroIDs.TryGetValue(seasonHeroGroupID, out var ids);
            return ids?.Vals;
        }

        /// <summary>
        /// 当前英雄特定星数阶级额外词条获取（赛季英雄专属）
        /// </summary>
        /// <param name="heroCfgID"></param>
        /// <param name="starLevel"></param>
        /// <param name="starStep"></param>
        /// <returns></returns>
        public static CKVKSeasonHeroAttrCfg GetKvkSeasonHeroStarCfg(int seasonNum, int heroCfgID, int starLevel, int starStep)
        {
            // A non-positive season returns null before any lookup. The hero group ID, not the
            // config ID, forms the season hero key.
            if (seasonNum <= 0)
            {
                return null;
            }
            var heroGroupID = GetHeroGroupIDByCfgID(heroCfgID);
            var seasonHeroCfg = CKVKSeasonHero.I(GenKvkSeasonHeroCfgID(seasonNum, heroGroupID));
            if (seasonHeroCfg == null)
            {
                return null;
            }
            if (!CKVKSeasonHeroAttr.Instance.GroupIDs.TryGetValue(seasonHeroCfg.StarData, out var groupIDs))
            {
                return null;
            }
            // Star rows in the season group are keyed by the same packed star ID as the normal
            // star table.
            StarLevelStep2ID(starLevel, starStep, out var starLsID);
            if (!groupIDs.Vals.TryGetValue(starLsID, out var starCfgID))
            {
                return null;
            }
            return CKVKSeasonHeroAttr.I(starCfgID);
        }

        /// <summary>
        /// 当前英雄特定星数阶级额外词条获取
        /// </summary>
        /// <param name="heroCfgID"></param>
        /// <param name="starLevel"></param>
        /// <param name="starStep"></param>
        /// <returns></returns>
        public static CHeroStarCfg GetHeroStarCfg(int heroCfgID, int starLevel, int starStep)
        {
            // Star rows are grouped by the hero config's StarData and keyed by the packed star ID.
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return null;
            }
            if (!CHeroStar.Instance.GroupIDs.TryGetValue(heroCfg.StarData, out var groupIDs))
            {
                return null;
            }
            StarLevelStep2ID(starLevel, starStep, out var starLsID);
            if (!groupIDs.Vals.TryGetValue(starLsID, out var starCfgID))
            {
                return null;
            }
            return CHeroStar.I(starCfgID);
        }

        /// <summary>
        /// 英雄提升到下一个星数需要的物品
        /// <para>key：材料ID；Value：材料数量</para>
        /// </summary>
        /// <param name="heroCfgID"></param>
        /// <param name="starLevel"></param>
        /// <param name="starStep"></param>
        /// <param name="materials"></param>
        /// <returns></returns>
        public static bool GetHeroStarUpMaterials(int heroCfgID, int starLevel, int starStep, Dictionary<int, int> materials)
        {
            // The cost is read from the row of the next star step. At (10, 6) the next step equals
            // the current one, so that row's costs are returned.
            HeroUtils.NextStarLevelStep(starLevel, starStep, out var nextStarLevel, out var nextStarStep);
            var starCfg = HeroUtils.GetHeroStarCfg(heroCfgID, nextStarLevel, nextStarStep);
            if (starCfg == null)
            {
                return false;
            }
            for (var i = 0; i < starCfg.UpItem.Count; i++)
            {
                // UpItem and ItemNum are parallel lists, and assignment overwrites earlier counts
                // for the same item.
                materials[starCfg.UpItem[i]] = starCfg.ItemNum[i];
            }
            return true;
        }

        /// <summary>
        /// HeroData maxHero
        /// </summary>
        /// <param name="heroCfgID"></param>
        /// <returns></returns>
        public static HeroData GetMaxHeroData(int heroCfgID, bool excludeSkinSkill = false)
        {
            // Builds a hero at full growth, with max level, max break, star (10, 6), max favor in
            // both favor fields and skills at max level. No extra levels are set. It returns null
            // for an unknown config.
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return null;
            }
            var extraData = new HeroData
            {
                cfgID = heroCfgID,
                level = GetMaxLevel(heroCfgID),
                starLevel = 10,
                starStep = 6,
                breakLevel = GetMaxBreakLevel(heroCfgID),
                extraLevel = 0,
                extraMainSkillLevel = 0,
                dressCfgID = heroCfgID,
            };

            if (CHeroFavorLevel.Instance.GroupInfos.TryGetValue(heroCfg.FavorData, out var groupInfo))
            {
                extraData.favorLevel = groupInfo.MaxLevel;
                extraData.receivedFavorLevel = groupInfo.MaxLevel;
            }
            if (CHeroSkin.Instance.HeroAllSkills.TryGetValue(heroCfg.HeroGroup, out var skillIDs))
            {
                if (excludeSkinSkill)
                {
                    var heroGroupID = heroCfg.HeroGroup;
                    foreach (var skillID in skillIDs.Vals)
                    {
                        // With excludeSkinSkill, only skills whose skin mapping equals the hero's
                        // group ID are kept, or all skills when the group ID is 0. Without it,
                        // every skill listed for the group is included.
                        if (heroGroupID == 0 || (CHeroSkin.Instance.Skill2HeroSkinID.TryGetValue(skillID, out var heroSkinID) && heroSkinID == heroGroupID))
                        {
                            extraData.skillLevels[skillID] = CHeroSkill.Instance.MaxSkillLevels[skillID];
                        }
                    }
                }
                else
                {
                    foreach (var skillID in skillIDs.Vals)
                    {
                        extraData.skillLevels[skillID] = CHeroSkill.Instance.MaxSkillLevels[skillID];
                    }
                }
            }
            return extraData;
        }
        #endregion up star

        #region favor

        /// <summary>
        /// 获取英雄等级
        /// </summary>
        /// <param name="heroData"></param>
        /// <returns></returns>
        public static int GetHeroLevel(HeroData heroData)
        {
            // extraLevel counts only when positive, and the sum is capped at the max level. For
            // example, level 58 with extraLevel 5 and max 60 gives 60.
            if (heroData.extraLevel > 0)
            {
                return Mathf.Min(heroData.level + heroData.extraLevel, GetMaxLevel(heroData.cfgID));
            }
            return heroData.level;
        }

        /// <summary>
        /// 根据英雄总好感度配置等级获取对应的属性加成
        /// </summary>
        /// <param name="receivedTotalFavorCfgLevel"></param>
        /// <param name="totalFavorLevelRewards"></param>
        /// <returns></returns>
        public static Dictionary<int, long> GetTotalFavorAttrs(Dictionary<int, bool> totalFavorLevelRewards, int receivedTotalFavorCfgLevel) 
        {
            // A received total favor config level uses that config's cumulative TotalAffixInfos.
            // Otherwise the AffixInfos of every level flagged true are summed. Configs that are
            // not found are skipped.
            var affixInfos = new Dictionary<int, long>();
            if (receivedTotalFavorCfgLevel > 0)
            {
                //领取了最后一级的情况
                var favorCfg = CHeroFavorAll.I(receivedTotalFavorCfgLevel);
                if (favorCfg != null)
                {
                    // 解锁奖励属性
                    foreach (var kv in favorCfg.TotalAffixInfos)
                    {
                        affixInfos[kv.Key] = affixInfos.GetValueOrDefault(kv.Key) + kv.Value;
                    }
                }
            }
            else
            {
                foreach (var kv in totalFavorLevelRewards)
                {
                    var level = kv.Key;
                    if (kv.Value)
                    {
                        var favorCfg = CHeroFavorAll.I(level);
                        if (favorCfg != null)
                        {
                            // 解锁奖励属性
                            foreach (var vkv in favorCfg.AffixInfos)
                            {
                                affixInfos[vkv.Key] = affixInfos.GetValueOrDefault(vkv.Key) + vkv.Value;
                            }
                        }
                    }
                }
            }
            return affixInfos;
        }

        /// <summary>
        /// 获取当前英雄总好感度对应的临界配置等级
        /// </summary>
        /// <returns></returns>
        public static int GetTotalCfgFavorLevel(int totalFavorLevel)
        {
            // Walks config IDs from MinID up and returns the last ID whose AllFavorLevel the total
            // reaches, stopping at the first one not reached. For example, thresholds 10, 25 and
            // 50 on IDs 1 to 3 give total 30 → 2, and total 5 → MinID - 1 = 0.
            int ret = CHeroFavorAll.Instance.MinID - 1;
            for (int i = CHeroFavorAll.Instance.MinID; i <= CHeroFavorAll.Instance.MaxID; i++)
            {
                var cfg = CHeroFavorAll.I(i);
                if (cfg != null)
                {
                    if (totalFavorLevel < cfg.AllFavorLevel)
                    {
                        break;
                    }
                    ret = i;
                }
            }
            return ret;
        }

        /// <summary>
        /// 是否达到已经满好感度
        /// </summary>
        /// <param name="totalFavorLevel"></param>
        /// <returns></returns>
        public static bool IsMaxTotalFavorLevel(int totalFavorLevel)
        {
            // True once the total reaches the threshold of the highest config ID.
            return GetTotalCfgFavorLevel(totalFavorLevel) >= CHeroFavorAll.Instance.MaxID;
        }
        #endregion favor

        #region draws
        /// <summary>
        /// 根据物品获取对应英雄的抽卡反馈
        /// </summary>
        /// <param name="itemCfgID"></param>
        /// <returns></returns>
        public static int GetDrawCardFeedbackByItemCfgID(int itemCfgID)
        {
            // The item's HeroCfgID decides the hero. Unknown items, unknown heroes and qualities
            // without an entry in HeroConst.DrawCardFeedback all give 0.
            var itemCfg = CItem.I(itemCfgID);
            if (itemCfg != null)
            {
                return GetDrawCardFeedbackByHeroCfgID(itemCfg.HeroCfgID);
            }
            return 0;
        }

        public static int GetDrawCardFeedbackByHeroCfgID(int heroCfgID)
        {
            var cfg = CHero.I(heroCfgID);
            if (cfg == null)
            {
                return 0;
            }
            return HeroConst.DrawCardFeedback.GetValueOrDefault((ItemQualityType)cfg.Quality);
        }
        #endregion draws

        #region sort

        /// <summary>
        /// 比较英雄战力排序
        /// </summary>
        /// <param name="hero1"></param>
        /// <param name="hero2"></param>
        /// <param name="soldierType"></param>
        public static int CompareHero(HeroData hero1, HeroData hero2, int soldierType)
        {
            // Same type-first rule as the season overload, but ties fall to the overload that
            // reads the PowerCap property.
            var type1 = hero1.SoldierType;
            var type2 = hero2.SoldierType;

            if (type1 == soldierType && type2 != soldierType)
            {
                return -1;
            }
            if (type1 != soldierType && type2 == soldierType)
            {
                return 1;
            }

            return CompareHero(hero1, hero2);
        }

        /// <summary>
        /// 比较英雄战力排序
        /// </summary>
        /// <param name="hero1">英雄1</param>
        /// <param name="hero2">英雄2</param>
        /// <returns></returns>
        public static int CompareHero(HeroData hero1, HeroData hero2)
        {
            // Same order as the season overload: descending PowerCap, then Quality, level and
            // combined star, then ascending Order.
            var cfgID1 = hero1.cfgID;
            var cfgID2 = hero2.cfgID;
            var p1 = hero1.PowerCap;
            var p2 = hero2.PowerCap;
            if (p1 != p2)
            {
                return p2.CompareTo(p1);
            }
            var cfg1 = CHero.I(cfgID1);
            if (cfg1 == null)
            {
                return -1;
            }
            var cfg2 = CHero.I(cfgID2);
            if (cfg2 == null)
            {
                return 1;
            }
            if (cfg1.Quality != cfg2.Quality)
            {
                return cfg2.Quality - cfg1.Quality;
            }
            if (hero1.level != hero2.level)
            {
                return hero2.level - hero1.level;
            }
            var star1 = hero1.starLevel * 6 + hero1.starStep;
            var star2 = hero2.starLevel * 6 + hero2.starStep;
            if (star1 != star2)
            {
                return star2 - star1;
            }
            return cfg1.Order - cfg2.Order; // 英雄排序从小到大排
        }
        /// <summary>
        /// 比较英雄战力排序 （特定英雄UI界面排序）
        /// </summary>
        /// <param name="hero1"></param>
        /// <param name="hero2"></param>
        /// <returns></returns>
        public static int CompareHeroForHeroUI(HeroData hero1, HeroData hero2)
        {
            // The UI order puts Quality first, then level, combined star value and PowerCap, all
            // descending, then ascending Order. The config ID is the final tie-break, so two
            // different heroes with configs never compare equal.
            var cfgID1 = hero1.cfgID;
            var cfgID2 = hero2.cfgID;
            var cfg1 = CHero.I(cfgID1);
            if (cfg1 == null)
            {
                return -1;
            }
            var cfg2 = CHero.I(cfgID2);
            if (cfg2 == null)
            {
                return 1;
            }
            var c1 = cfg2.Quality.CompareTo(cfg1.Quality);
            if (c1 != 0)
            {
                return c1;
            }
            var c2 = hero2.level.CompareTo(hero1.level);
            if (c2 != 0)
            {
                return c2;
            }
            var star1 = hero1.starLevel * 6 + hero1.starStep;
            var star2 = hero2.starLevel * 6 + hero2.starStep;
            var compareStar = star2.CompareTo(star1);
            if (compareStar != 0)
            {
                return compareStar;
            }
            var cc1 = hero2.PowerCap.CompareTo(hero1.PowerCap);
            if (cc1 != 0)
            {
                return cc1;
            }

            var cc2 = cfg1.Order.CompareTo(cfg2.Order);
            if (cc2 != 0)
            {
                return cc2;
            }

            return cfgID1.CompareTo(cfgID2);
        }
        #endregion sort

        #region equip

        #region data
        /// <summary>
        /// 生成hero equip cfg id
        /// </summary>
        /// <param name="cfgId"></param>
        public static HeroEquipData GenerateHeroEquip(int cfgId)
        {
            // An unknown config logs an error and returns null. A new item starts at level 1,
            // takes its lock state from AutoLock, and gets a fresh ID from IdGenerater and the
            // current game time.
            var cfg = CHeroEquip.I(cfgId);
            if (cfg == null)
            {
                D.I?.ErrorFormat("GenerateHeroEquip cfgId {0} is null", cfgId);
                return null;
            }
            var equipData = new HeroEquipData
            {
                equipId = Singleton<IdGenerater>.Instance.GenerateId(),
                cfgId = cfgId,
                locked = cfg.AutoLock,
                normalLevel = 1,
                createTime = GameTime.Time
            };
            return equipData;
        }

        /// <summary>
        /// 获取英雄装备普通属性最大等级
        /// </summary>
        /// <param name="cfgId"></param>
        /// <returns></returns>
        public static int GetEquipNormalMaxLevel(int cfgId)
        {
            var cfg = CHeroEquip.I(cfgId);
            if (cfg.LevelData == 0)
            {
                // 初始的没有升级经验
                return 1;
            }

            // Returns 0 when LevelData has no group in the level table.
            return CHeroEquipLevel.Instance.GroupMaxLevels.GetValueOrDefault(cfg.LevelData);
        }

        /// <summary>
        /// 获取英雄装备的配置id
        /// </summary>
        /// <param name="cfgId"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static int GetEquipUpCfgId(int cfgId, int level)
        {
            // An unknown equipment config uses 1 as its level group. For example, LevelData 12 at
            // level 5 gives 12005.
            return (CHeroEquip.I(cfgId)?.LevelData ?? 1) * MAGIC_NUM + level;
        }

        /// <summary>
        /// 获取英雄装备词条
        /// </summary>
        public static int GetEquipUpAttributeCfgId(int groupId, int level)
        {
            // For example, group 57 at level 12 gives 57012. Callers cap the level at the group
            // max before packing where needed.
            return groupId * MAGIC_NUM + level;
        }

        /// <summary>
        /// 获取英雄装备的分解返还
        /// </summary>
        /// <param name="cfgId">英雄的装备</param>
        /// <param name="level">装备等级</param>
        /// <returns></returns>
        public static IReadOnlyDictionary<int, int> GetEquipDecomposeItems(int cfgId, int level)
        {
            // This is null when the level row is missing, and callers skip such items.
            return CHeroEquipLevel.I(GetEquipUpCfgId(cfgId, level))?.DecomposeItems;
        }

        /// <summary>
        /// 获取英雄装备的分解返还
        /// </summary>
        /// <param name="decomposeItems">分解的装备列表</param>
        /// <param name="items">返回的材料</param>
        public static void GetEquipDecomposeItems(IReadOnlyDictionary<int, int> decomposeItems, Dictionary<int, int> items)
        {
            // The keys are equipment config IDs and the values are counts. The level 1 return,
            // times the count, times DecomposeReturnRate / 10000, is summed as a float and rounded
            // up once per material. For example, 3 items returning 5 at rate 3000 give 4.5, which
            // becomes 5.
            using var floatPool = DictionaryPool<int, float>.Get(out var floatItems); // 用float防止精度丢失
            foreach (var kv in decomposeItems)
            {
                var equipCfg = CHeroEquip.I(kv.Key);
                if (equipCfg == null)
                {
                    continue;
                }
                var decompose = GetEquipDecomposeItems(kv.Key, 1);
                if (decompose == null)
                {
                    continue;
                }
                foreach (var kv2 in decompose)
                {
                    var num = kv2.Value * kv.Value;
                    floatItems[kv2.Key] = floatItems.GetValueOrDefault(kv2.Key) + (num * (equipCfg.DecomposeReturnRate / 10000f));
                }
            }

            foreach (var kv in floatItems)
            {
                // Results are assigned, so any amount already in items for the same material is
                // replaced rather than added to.
                items[kv.Key] = Mathf.CeilToInt(kv.Value);
            }
        }

        /// <summary>
        /// 获取英雄装备的分解返还
        /// </summary>
        /// <param name="decomposeItems">分解的装备</param>
        /// <param name="items">返回的材料</param>
        public static void GetEquipDecomposeItems(IReadOnlyList<HeroEquipData> decomposeItems, Dictionary<int, int> items)
        {
            // Each entry is one item at its actual normalLevel, and the returns are summed before
            // a single round-up per material.
            using var floatPool = DictionaryPool<int, float>.Get(out var floatItems); // 用float防止精度丢失
            foreach (var heroEquip in decomposeItems)
            {
                var equipCfg = CHeroEquip.I(heroEquip.cfgId);
                if (equipCfg == null)
                {
                    continue;
                }
                var decompose = GetEquipDecomposeItems(heroEquip.cfgId, heroEquip.normalLevel);
                if (decompose == null)
                {
                    continue;
                }
                foreach (var kv2 in decompose)
                {
                    var num = kv2.Value;
                    floatItems[kv2.Key] = floatItems.GetValueOrDefault(kv2.Key) + (num * (equipCfg.DecomposeReturnRate / 10000f));
                }
            }

            foreach (var kv in floatItems)
            {
                items[kv.Key] = Mathf.CeilToInt(kv.Value);
            }
        }

        /// <summary>
        /// 装备的词条属性
        /// </summary>
        /// <param name="cfgId"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static IList<int> GetHeroEquipBaseAffixIds(int cfgId, int level)
        {
            // Lists the attribute row IDs that exist at exactly this level, with no cap at the
            // group max, so levels above a group's max leave that group out.
            var ids = new List<int>();
            var cfg = CHeroEquip.I(cfgId);
            if (cfg?.AttributeData == null || cfg.AttributeData.Count == 0)
            {
                return ids;
            }
            foreach (var groupId in cfg.AttributeData)
            {
                int attrCfgId = GetEquipUpAttributeCfgId(groupId, level);
                var attrCfg = CHeroEquipAttribute.I(attrCfgId);
                if (attrCfg != null)
                {
                    ids.Add(attrCfgId);
                }
            }
            return ids;
        }

        /// <summary>
        /// 获取装备基础属性战力
        /// </summary>
        /// <param name="cfgId"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static long GetHeroEquipBasePowerCap(int cfgId, int level)
        {
            // Sums the Power of each attribute row at min(group max level, level). Groups with no
            // max level entry add nothing.
            var cfg = CHeroEquip.I(cfgId);
            if (cfg?.AttributeData == null || cfg.AttributeData.Count == 0)
            {
                return 0;
            }
            var upgradeLevels = CHeroEquipAttribute.Instance.GroupMaxLevels;
            long fight = 0;
            foreach (var groupId in cfg.AttributeData)
            {
                if (upgradeLevels.TryGetValue(groupId, out var attrMaxLevel))
                {
                    var calcLevel = Mathf.Min(attrMaxLevel, level);
                    //属性经验条词条ID * 1000 + 属性经验条等级
                    var attrCfg = CHeroEquipAttribute.I(GetEquipUpAttributeCfgId(groupId, calcLevel));
                    if (attrCfg == null)
                    {
                        continue;
                    }
                    fight += attrCfg.Power;
                }
            }
            return fight;
        }
        #endregion data

        #region condition
        /// <summary>
        /// 装备是否可以普通升级
        /// </summary>
        /// <param name="heroEquipCfgId"></param>
        /// <returns></returns>
        public static bool HeroEquipCanNormalUpgrade(int heroEquipCfgId)
        {
            // Only items whose level group allows more than level 1 can level up. Items with no
            // group get 0 and count as not upgradable.
            var cfg = CHeroEquip.I(heroEquipCfgId);
            if (cfg == null)
            {
                return false;
            }
            return CHeroEquipLevel.Instance.GroupMaxLevels.GetValueOrDefault(cfg.LevelData) > 1;
        }

        /// <summary>
        /// 装备是否可以穿在英雄身上
        /// </summary>
        /// <param name="equipSoldier">装备对应的兵种</param>
        /// <param name="soldier">英雄当前的兵种</param>
        /// <returns></returns>
        public static bool CanPutOnHeroEquip(int equipSoldier, int soldier)
        {
            // An equipment soldier type of 0 fits every hero. Otherwise the types must match
            // exactly.
            if (equipSoldier == 0)
            {
                return true;
            }
            return equipSoldier == soldier;
        }

        /// <summary>
        /// 装备是否可以进行赛季升级
        /// </summary>
        /// <param name="heroEquipCfgId"></param>
        /// <returns></returns>
        public static bool HeroEquipCanEnchantmentUpgrade(int heroEquipCfgId)
        {
            // Unknown configs and quality 0 are excluded, as are qualities listed in
            // HeroConst.HeroEquipCanNotUpgradeQuality.
            var cfg = CHeroEquip.I(heroEquipCfgId);
            if (cfg == null)
            {
                return false;
            }
            var quality = cfg.Quality;
            if (quality == 0)
            {
                return false;
            }
            return !HeroConst.HeroEquipCanNotUpgradeQuality.Contains(quality);
        }

        /// <summary>
        /// 判断是否可以继续升级赛季增强强化
        /// </summary>
        /// <param name="seasonId"></param>
        /// <param name="curLevel"></param>
        /// <returns></returns>
        public static bool IsMaxEnchantmentLevel(int seasonId, int curLevel)
        {
            // A season with no enchantment group has max 0, so every level counts as max.
            var maxLv = GetMaxEnchantmentLevel(seasonId);
            return curLevel >= maxLv;
        }
        #endregion condition

        #region get data

        /// <summary>
        /// 获取赛季增强的最大等级
        /// </summary>
        /// <param name="seasonId"></param>
        /// <returns></returns>
        public static int GetMaxEnchantmentLevel(int seasonId)
        {
            // Returns 0 for a non-positive season, an unknown season or a season without an
            // enchantment group.
            if (seasonId <= 0)
            {
                return 0;
            }
            var seasonCfg = CKvkTemplate.I(seasonId);
            if (seasonCfg == null || seasonCfg.SeasonHeroEquip == 0)
            {
                return 0;
            }
            return CHeroEquipEnchantmentUpgrade.Instance.GroupMaxLevels.GetValueOrDefault(seasonCfg.SeasonHeroEquip);
        }

        /// <summary>
        /// 获取赛季增强等级数据
        /// </summary>
        /// <param name="seasonId"></param>
        /// <returns></returns>
        public static CHeroEquipEnchantmentUpgradeCfg GetEnchantmentUpgradeCfg(int seasonId, int curLevel)
        {
            if (seasonId <= 0)
            {
                return null;
            }
            var seasonCfg = CKvkTemplate.I(seasonId);
            if (seasonCfg == null || seasonCfg.SeasonHeroEquip == 0)
            {
                return null;
            }
            var upgradeGroupId = seasonCfg.SeasonHeroEquip;
            var maxLv = CHeroEquipEnchantmentUpgrade.Instance.GroupMaxLevels.GetValueOrDefault(upgradeGroupId);

            // Levels above the group max return null. Any other level reads the row for that level
            // itself, at group * 1000 + level.
            if (curLevel > maxLv)
            {
                return null;
            }

            var nextLevel = curLevel;
            return CHeroEquipEnchantmentUpgrade.I(upgradeGroupId * MAGIC_NUM + nextLevel);
        }

        #endregion

        /// <summary>
        /// Uses the level as given, with no cap at the group max. Each row's Power goes into 11007
        /// and its effect value is added by EffectType. Unknown types are logged and skipped.
        /// </summary>
        public static void GetHerEquipAffixAndVal(int cfgId, int level, Dictionary<long, long> affixInfo, HeroData heroData = null)
        {
            var cfg = CHeroEquip.I(cfgId);
            if (cfg?.AttributeData == null || cfg.AttributeData.Count == 0)
            {
                return;
            }

            foreach (var groupId in cfg.AttributeData)
            {
                var attrCfg = CHeroEquipAttribute.I(GetEquipUpAttributeCfgId(groupId, level));
                if (attrCfg == null)
                {
                    continue;
                }
                affixInfo[11007L] = affixInfo.GetValueOrDefault(11007L) + attrCfg.Power;
                switch (attrCfg.EffectType)
                {
                    case (int)BuffAddValueType.SkillPoint:
                        break;
                    case (int)BuffAddValueType.Constant:
                        affixInfo[attrCfg.EffectTemplate] = affixInfo.GetValueOrDefault(attrCfg.EffectTemplate) + attrCfg.EffectParam;
                        break;
                    case (int)BuffAddValueType.PeerFavorLevel:
                        var affectionLevel = heroData?.favorLevel ?? 0;
                        affixInfo[attrCfg.EffectTemplate] = affixInfo.GetValueOrDefault(attrCfg.EffectTemplate) + affectionLevel * attrCfg.EffectParam;
                        break;
                    case (int)BuffAddValueType.PerHeroLevel:
                        var heroLevel = GetHeroLevel(heroData);
                        affixInfo[attrCfg.EffectTemplate] = affixInfo.GetValueOrDefault(attrCfg.EffectTemplate) + heroLevel * attrCfg.EffectParam;
                        break;
                    case (int)BuffAddValueType.PerSkillLevel:
                        var skillLevel = heroData == null ? 0 : GetHeroMainSkillLevel(heroData);
                        affixInfo[attrCfg.EffectTemplate] = affixInfo.GetValueOrDefault(attrCfg.EffectTemplate) + skillLevel * attrCfg.EffectParam;
                        break;
                    default:
                        D.I?.ErrorFormatWithoutStackTrace("FillHeroEquipAffixDes: unknown effect type {0}", attrCfg.EffectType);
                        break;
                }
            }
        }
        #endregion equip

        #region skill
        /// <summary>
        /// For example, skill 1203 at level 5 becomes 12030005. The level must stay below 10000.
        /// </summary>
        public static int GenHeroSkillID(int sID, int level)
        {
            return sID * SKILL_MAGIC_NUM + level;
        }

        /// <summary>
        /// 拆分英雄技能
        /// </summary>
        /// <param name="skillID"></param>
        /// <returns>(技能ID, 技能等级)</returns>
        public static (int skillID, int level) ParseHeroSkillID(int skillID)
        {
            // This is the inverse of GenHeroSkillID. For example, 12030005 gives (1203, 5).
            return (skillID / SKILL_MAGIC_NUM, skillID % SKILL_MAGIC_NUM);
        }

        /// <summary>
        /// 判断是否为主动技能
        /// </summary>
        /// <param name="skillID"></param>
        /// <returns></returns>
        public static bool CheckIsActiveSkill(int skillID)
        {
            (int skillCfgId, _) = ParseHeroSkillID(skillID);
            // The level part is dropped, so any packed level of an active skill counts.
            return CheckIsActiveSkillByCfgId(skillCfgId);
        }

        public static bool CheckIsActiveSkillByCfgId(int skillCfgID)
        {
            // Takes the bare skill config ID, not the packed form.
            return CHeroSkill.Instance.ActiveSkillIDs.Contains(skillCfgID);
        }

        /// <summary>
        /// 是否为英雄主动技能物品ID
        /// </summary>
        /// <param name="itemCfgID"></param>
        /// <returns></returns>
        public static bool IsHeroSkillUpMaterialID(int itemCfgID)
        {
            // Membership in the skill table's upgrade item set decides the result.
            return CHeroSkill.Instance.UpgradeItemIDs.Contains(itemCfgID);
        }

        /// <summary>
        /// 根据技能ID获得英雄组ID
        /// </summary>
        /// <param name="skillID"></param>
        public static int GetHeroGroupIDBySkillID(int skillID)
        {
            // The skill maps to a skin, and the skin's Group is returned. An unmapped skill or an
            // unknown skin gives 0.
            if (!CHeroSkin.Instance.Skill2HeroSkinID.TryGetValue(skillID, out var heroSkinID))
            {
                return 0;
            }

            var cfg = CHeroSkin.I(heroSkinID);
            if (cfg == null)
            {
                return 0;
            }
            return cfg.Group;
        }

        /// <summary>
        /// 根据技能ID获得英雄ID
        /// </summary>
        /// <param name="skillID"></param>
        public static int GetHeroCfgIDBySkillID(int skillID)
        {
            // Resolves through the same skin mapping as GetHeroGroupIDBySkillID and returns the
            // skin's Group.
            if (!CHeroSkin.Instance.Skill2HeroSkinID.TryGetValue(skillID, out var heroSkinID))
            {
                return 0;
            }

            var cfg = CHeroSkin.I(heroSkinID);
            if (cfg == null)
            {
                return 0;
            }
            return cfg.Group;
        }

        /// <summary>
        /// 获得英雄主动技能ID
        /// </summary>
        /// <param name="heroCfgID"></param>
        /// <returns></returns>
        public static int GetHeroMainSkillID(int heroCfgID)
        {
            // The main skill is found by hero group, so all promotions of a hero share it. It is 0
            // when none is mapped.
            var heroGroupID = GetHeroGroupIDByCfgID(heroCfgID);
            return CHeroSkin.Instance.HeroGroup2MainSkillID.GetValueOrDefault(heroGroupID);
        }

        public static int GetMaxMainSkillLevel(int heroID)
        {
            // Returns 0 when the hero has no main skill or the skill has no max level entry.
            return GetMaxSkillLevel(GetHeroMainSkillID(heroID));
        }

        public static int GetMaxSkillLevel(int skillID)
        {
            // Skills missing from MaxSkillLevels give 0.
            return CHeroSkill.Instance.MaxSkillLevels.GetValueOrDefault(skillID, 0);
        }

        /// <summary>
        /// 获得英雄主动技能等级
        /// </summary>
        /// <param name="heroData"></param>
        /// <param name="ignoreExtra">忽略额外加级</param>
        /// <returns></returns>
        public static int GetHeroMainSkillLevel(HeroData heroData, bool ignoreExtra = false)
        {
            // Returns 0 when the hero's group has no main skill.
            var heroCfg = CHero.I(heroData.cfgID);
            if (!CHeroSkin.Instance.HeroGroup2MainSkillID.TryGetValue(heroCfg.HeroGroup, out var skillCfgID))
            {
                return 0;
            }

            return GetHeroSkillLevelBySkillID(skillCfgID, heroData, ignoreExtra);
        }

        public static bool CheckIsHeroMainSkill(int skillID, int heroCfgID)
        {
            // False for an unknown hero or a group without a main skill.
            var heroCfg = CHero.I(heroCfgID);
            if (heroCfg == null)
            {
                return false;
            }
            if (!CHeroSkin.Instance.HeroGroup2MainSkillID.TryGetValue(heroCfg.HeroGroup, out var skillCfgID))
            {
                return false;
            }
            return skillID == skillCfgID;
        }

        /// <summary>
        /// 获取当前英雄技能ID等级
        /// </summary>
        /// <param name="skillID"></param>
        /// <returns></returns>
        public static int GetHeroSkillLevelBySkillID(int skillID, HeroData heroData, bool ignoreExtra = false)
        {
            // The stored level comes from skillLevels. Only a learned main skill gets
            // extraMainSkillLevel added, capped at its max. For example, stored 8 plus 3 with max
            // 10 gives 10.
            if (heroData == null)
            {
                return 0;
            }
            var skillLevel = heroData.skillLevels.GetValueOrDefault(skillID);
            if (!ignoreExtra && skillLevel > 0 && HeroUtils.CheckIsHeroMainSkill(skillID, heroData.cfgID))
            {
                return Mathf.Min(skillLevel + heroData.extraMainSkillLevel, GetMaxSkillLevel(skillID));
            }
            return skillLevel;
        }

        /// <summary>
        /// 英雄主动技能是否满级
        /// </summary>
        /// <param name="heroData"></param>
        /// <returns></returns>
        public static bool IsMaxMainSkillLevel(HeroData heroData, bool ignoreExtra = false)
        {
            // ignoreExtra compares only the stored level with the max, leaving out
            // extraMainSkillLevel.
            var mainSkillID = GetHeroMainSkillID(heroData.cfgID);
            return GetHeroMainSkillLevel(heroData, ignoreExtra) >= CHeroSkill.Instance.MaxSkillLevels[mainSkillID];
        }

        /// <summary>
        /// 获取技能CD还剩余时间需要消耗的物品数量
        /// </summary>
        /// <param name="leftTime"></param>
        /// <param name="itemCfgID"></param>
        /// <returns></returns>
        public static long GetSkillCDLeftNeedItemCount(long leftTime, int itemCfgID)
        {
            // 1小时1物品 （不足 一个 1小时 按1小时算）
            long needItemNum = leftTime / GameTime.ONE_HOUR + (leftTime % GameTime.ONE_HOUR > 0 ? 1 : 0);

            // Hours are rounded up and then divided by the item's first UseParameter, also rounded
            // up. For example, 2.5 hours left with a parameter of 2 gives 3 hours and then 2
            // items. A missing item or an empty parameter list logs an error and uses 1.
            int consumeItemSpeedAmplifyingCoefficient = 1;

            CItemCfg itemCfg = CItem.I(itemCfgID);

            if (itemCfg != null)
            {
                if (itemCfg.UseParameter.Any())
                {
                    consumeItemSpeedAmplifyingCoefficient = itemCfg.UseParameter.First();
                }
                else
                {
                    D.I?.ErrorFormat("GetSkillCDLeftNeedItemCount: UseParameter is empty, itemID={0}", itemCfgID);
                }
            }
            else
            {
                D.I?.ErrorFormat("GetSkillCDLeftNeedItemCount: itemCfg not found, itemID={0}", itemCfgID);
            }

            needItemNum = needItemNum / consumeItemSpeedAmplifyingCoefficient + (needItemNum % consumeItemSpeedAmplifyingCoefficient > 0 ? 1 : 0);

            return needItemNum;
        }

        /// <summary>
        /// 获取英雄需要AutoUse的技能
        /// </summary>
        /// <param name="heroCfgID"></param>
        /// <returns></returns>
        public static int GetHeroNeedAutoUse(int heroCfgID)
        {
            // Returns the first skill in the group's list that has info, whose trigger opposite is
            // not OnAttacked, that is not IsSweetheartBoost and that has NeedAutoUse set. It
            // returns 0 if none matches.
            var hero = CHero.I(heroCfgID);
            if (hero == null)
            {
                return 0;
            }
            if (CHeroSkin.Instance.HeroAllSkills.TryGetValue(hero.HeroGroup, out var skillIDs))
            {
                foreach (var id in skillIDs.Vals)
                {
                    var cfg = CHeroSkillInfo.I(id);
                    if (cfg != null && CHeroSkill.Instance.SkillId2TriggerOppo.GetValueOrDefault(id) != (int)SkillTriggerOppo.OnAttacked && !cfg.IsSweetheartBoost)
                    {
                        if (cfg != null && cfg.NeedAutoUse)
                        {
                            return id;
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// 获取技能消耗数量
        /// </summary>
        /// <param name="skillCfgID">技能CfgID</param>
        /// <param name="haveNum">拥有的资源数量</param>
        /// <returns></returns>
        public static long GetHeroSkillCostNeedNum(int skillCfgID, long haveNum)
        {
            // Skills without info or without NeedAutoUse cost 0. A holding below ItemCostMin
            // returns that minimum. A positive fixed ItemCostNum wins next. Otherwise the cost is
            // haveNum * ItemCostRate / 10000, truncated, so holding 5000 at rate 2000 gives 1000.
            var skillCfg = CHeroSkill.I(skillCfgID);
            if (skillCfg == null)
            {
                return 0;
            }

            var skillInfo = CHeroSkillInfo.I(skillCfg.SkillId);
            if (skillInfo == null || !skillInfo.NeedAutoUse)
            {
                return 0;
            }

            var min = skillInfo.ItemCostMin;
            if (haveNum < min)
            {
                return min;
            }

            if (skillCfg.ItemCostNum > 0)
            {
                return skillCfg.ItemCostNum;
            }
            return (long)(haveNum * skillCfg.ItemCostRate / 1e4d);
        }

        public static SortedDictionary<long, long> GetHeroSkillCostExtraNumerics(int skillCfgID, int soldierType, long costNum, out Dictionary<long, int> numeric2affix)
        {
            // Turns each non-zero skill affix into a numeric type ID and value. The three speed
            // cases scale costNum by val / 10000, so cost 1000 with val 500 gives 50. Other
            // positive IDs add their config value under the buff template's numeric type.
            // numeric2affix maps each numeric ID back to an affix ID.
            var skillExtraValues = new SortedDictionary<long, long>();
            numeric2affix = new Dictionary<long, int>();
            var skillCfg = CHeroSkill.I(skillCfgID);
            if (skillCfg == null)
            {
                return skillExtraValues;
            }
            foreach (var kv in skillCfg.AffixInfos)
            {
                var id = kv.Key;
                var val = kv.Value;
                if (id == 0 || val == 0)
                {
                    continue;
                }
                switch (id)
                {
                    case 220330: //兵种ID*1000 + 行军速度 万分比
                        {
                            var skillNumeric = (long)(1d * costNum * val / 1e4d);
                            var numericID = NumericUtils.GetNewNumericType(NumericUtils.NewNumericTypeID(0, 2, 2000, soldierType), (int)CalcType.SkillPctPlus);
                            // The speed cases assign rather than add, so a later affix mapping to
                            // the same numeric ID replaces this value.
                            skillExtraValues[numericID] = skillNumeric;
                            numeric2affix[numericID] = 120000 + soldierType;
                            break;
                        }
                    case 220340: //兵种ID*1000 + 战斗速度 万分比
                        {
                            var skillNumeric = (long)(1d * costNum * val / 1e4d);
                            var numericID = NumericUtils.GetNewNumericType(NumericUtils.NewNumericTypeID(0, 2, 2001, soldierType), (int)CalcType.SkillPctPlus);
                            skillExtraValues[numericID] = skillNumeric;
                            numeric2affix[numericID] = 120010 + soldierType;
                            break;
                        }
                    case 220350: //兵种ID*1000 + 整体速度 将附加2000和2001两个属性
                        {
                            // One value is written to both numeric IDs and mapped back to both
                            // affix IDs, as the two single cases do.
                            var skillNumeric = (long)(1d * costNum * val / 1e4d);
                            var numericID1 = NumericUtils.NewNumericTypeID(0, 2, 2000, soldierType);
                            var numericID2 = NumericUtils.NewNumericTypeID(0, 2, 2001, soldierType);

                            var numeric1 = NumericUtils.GetNewNumericType(numericID1, (int)CalcType.SkillPctPlus);
                            var numeric2 = NumericUtils.GetNewNumericType(numericID2, (int)CalcType.SkillPctPlus);
                            skillExtraValues[numeric1] = skillNumeric;
                            numeric2affix[numeric1] = 120000 + soldierType;

                            skillExtraValues[numeric2] = skillNumeric;
                            numeric2affix[numeric2] = 120010 + soldierType;
                            break;
                        }
                    default: //配置附加数值
                        {
                            if (id > 0)
                            {
                                var buffCfg = CBuffTemplate.I(id);
                                long numericID = NumericUtils.GetNewNumericType(buffCfg.AttrID, buffCfg.AffixCalcType);
                                skillExtraValues[numericID] = skillExtraValues.GetValueOrDefault(numericID) + val;
                                numeric2affix[numericID] = id;
                            }
                            break;
                        }
                }
            }
            return skillExtraValues;
        }

        public static bool CheckTalentIsSameHero(int talentID1, int talentID2)
        {
            // True only when both talents exist with a positive TavernEvent and the two values are
            // equal.
            var heroTalentCfg1 = CHeroTalent.I(talentID1);
            if (heroTalentCfg1 == null || heroTalentCfg1.TavernEvent <= 0)
            {
                return false;
            }
            var heroTalentCfg2 = CHeroTalent.I(talentID2);
            if (heroTalentCfg2 == null || heroTalentCfg2.TavernEvent <= 0)
            {
                return false;
            }
            return heroTalentCfg1.TavernEvent == heroTalentCfg2.TavernEvent;
        }

        /// <summary>
        /// 添加英雄技能消耗额外数据（主城覆盖战力等属性）
        /// </summary>
        /// <param name="req"></param>
        /// <param name="heroSkillCfgIds"></param>
        public static void AddHeroSkillExtraData(CreateTroopReq req, Dictionary<long, int> heroSkillCfgIds)
        {
            // Does nothing for a null or empty map. Otherwise it adds each hero's skill through
            // AddOrRemoveHeroSkillExtraData, creating extraData on first use.
            if (heroSkillCfgIds == null || heroSkillCfgIds.Count == 0)
            {
                return;
            }
            req.extraData ??= new TroopCalcNumericExtraData();
            foreach (var kv in heroSkillCfgIds)
            {
                AddOrRemoveHeroSkillExtraData(req, kv.Key, kv.Value, true);
            }
        }

        public static void AddOrRemoveHeroSkillExtraData(CreateTroopReq req, long heroId, int skillCfgId, bool add)
        {
            // Adding records the hero's skill and stores a cost computed from the player's held
            // count of the skill's UseItem. Removing deletes both entries. Costs are keyed by
            // skill ID, so two heroes using the same skill share one cost entry, and removing
            // either deletes it.
            var skillCfg = CHeroSkill.I(skillCfgId);
            if (skillCfg == null)
            {
                return;
            }
            req.extraData ??= new TroopCalcNumericExtraData();
            if (add)
            {
                req.extraData.autoCostHero2SkillID[heroId] = skillCfgId;
                var itemCfgID = skillCfg.UseItem;

                var haveNum = G.Player.GetMeta<StorageMeta>().GetItemNum(itemCfgID, ItemQualityType.White, true);
                var costNum = HeroUtils.GetHeroSkillCostNeedNum(skillCfgId, haveNum);
                req.extraData.skillCostNums[skillCfgId] = costNum;
            }
            else
            {
                req.extraData.autoCostHero2SkillID.Remove(heroId);
                req.extraData.skillCostNums.Remove(skillCfgId);
            }
        }
        #endregion skill
    }
}
