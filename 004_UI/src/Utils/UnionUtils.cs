/*
 * Stateless helpers for alliance features: packing and unpacking research tech ids, checking
 * statue vote hours, and choosing the trap buff for the day. They also classify BI join types, map
 * trap damage to a reward, and price speed-ups and MP donations from constant config. Each method
 * reads the config singletons and the game clock on every call and keeps no state, so the methods
 * can be called in any order. The ship speed-up methods and
 * GetUnionSpeedUpCost/GetUnionSpeedUpFreeMin read the same per-minute cost and per-time constants,
 * so changing those constants changes every one of these pricing paths.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using alteria;
using GameCommon.Cfg;
using GameCommon.Pool;
using Game.Extensions;
using GARBEZO;

namespace Utils {
    public static class UnionUtils {
        /// <summary>
        /// Inverse of GenTechID: the last two decimal digits are the level, so 1205 gives (12, 5).
        /// Round-tripping holds only for levels 0 to 99.
        /// </summary>
        public static (int id, int level) ParseID(int techID) {
            return new ValueTuple<int, int>(techID / 100, techID % 100);
        }

        /// <summary>
        /// Packs the level into the last two decimal digits, so research 12 at level 5 gives 1205.
        /// </summary>
        public static int GenTechID(int researchID, int level) {
            return researchID * 100 + level;
        }

        /// <summary>
        /// Builder units use WonderVoteTimeInterval, and monster and barbarian units share
        /// ActvExpdVoteTimeInterval. Any other type gets 1, which allows every hour.
        /// </summary>
        public static int GetUnitVoteInterval(int unitType) {
            switch (unitType) {
                case (int)OpenServerStatueUnitType.OpenServerStatueUnitBuilder:
                    return CConstCfg.Instance.WonderVoteTimeInterval;
                case (int)OpenServerStatueUnitType.OpenServerStatueUnitMonster:
                case (int)OpenServerStatueUnitType.OpenServerStatueUnitBarbarian:
                    return CConstCfg.Instance.ActvExpdVoteTimeInterval;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// An hour is legal when it lies in 0 to 23 and is a multiple of the unit's interval; with
        /// an interval of 4, the legal hours are 0, 4, 8, 12, 16 and 20.
        /// </summary>
        public static bool CheckUnitVoteHourLegal(int unitType, int hour) {
            int interval = GetUnitVoteInterval(unitType);
            return hour >= 0 && hour < 24 && hour % interval == 0;
        }

        /// <summary>
        /// Chest ids run one above the level, so level 0 maps to chest 1.
        /// </summary>
        public static int GenGiftChestID(int level) {
            return level + 1;
        }

        /// <summary>
        /// GuildTrapBuffID is read as a flat list of (weekday, buff index) pairs, and the method
        /// returns the index for the chosen weekday.
        /// </summary>
        public static int GetTrapBuffID(long battleStartTime) {
            int weekdayIndex = 0;

            long curTime = GameTime.Time;
            DateTime curDate = GameTime.GetUtcDateTime(curTime);
            DateTime startDate = GameTime.GetUtcDateTime(battleStartTime);
            // 如果活动开启了，根据活动开启时间选buff  活动结束后（战斗结束后->战斗冷却时间或者锁定时间）根据buff时间来
            bool battleOn = curTime >= battleStartTime && curTime <= battleStartTime + CConstCfg.Instance.GuildTrapOpenDuration;
            // While the battle window from battleStartTime to battleStartTime +
            // GuildTrapOpenDuration is open, the battle start date decides the weekday; otherwise
            // today's UTC date does. DayOfWeek numbers Sunday as 0 through Saturday as 6.
            DateTime buffDate = battleOn ? startDate : curDate;
            int weekday = (int)buffDate.DayOfWeek;
            Dictionary<int, int> weekBuffDict = new Dictionary<int, int>();
            bool dayWithBuff = false;
            // Builds the weekday-to-index map and records whether the chosen weekday has an entry.
            for (int i = 0; i < CConstCfg.Instance.GuildTrapBuffID.Count; i += 2) {
                weekBuffDict[CConstCfg.Instance.GuildTrapBuffID[i]] = CConstCfg.Instance.GuildTrapBuffID[i+1];
                if (CConstCfg.Instance.GuildTrapBuffID[i] == weekday) {
                    dayWithBuff = true;
                }
            }

            // After a battle that started earlier on the same UTC date has ended, that day's buff
            // counts as used even though it is configured. The search therefore moves on to the
            // next configured day.
            bool buffPassed = !battleOn && curTime > battleStartTime && dayWithBuff && curDate.Date == startDate.Date;
            if (dayWithBuff && !buffPassed) {
                weekdayIndex = weekBuffDict[weekday];
            } else {
                // Walks forward one day at a time, wrapping from 7 back to 1, until a configured
                // weekday is found. A key of 0 is matched only by the direct lookup above, not by
                // this walk. With pairs (1, 10) and (3, 20) on a Tuesday (2), the walk reaches 3
                // and returns 20.
                do {
                    weekday++;
                    if (weekday > 7)
                        weekday = 1;
                    
                } while (!weekBuffDict.TryGetValue(weekday, out weekdayIndex));
            }
           
            return weekdayIndex;
        }
        
        /// <summary>
        /// Pay joins cover both the invite variant and the pop-up variant; CheckBiActiveJoin below
        /// follows the same pattern for active joins.
        /// </summary>
        public static bool CheckBiPayJoin(BIJoinType joinType)
        {
            return  joinType ==  BIJoinType.UnionBiInvitePayJoin || joinType == BIJoinType.UnionBiInvitePayPopJoin;
        }

        public static bool CheckBiActiveJoin(BIJoinType joinType)
        {
            return joinType == BIJoinType.UnionBiInviteActiveJoin || joinType == BIJoinType.UnionBiInviteActivePopJoin;
        }

        public static bool CheckBiActiveJoinOrPayJoin(BIJoinType joinType)
        {
            return CheckBiPayJoin(joinType) ||  CheckBiActiveJoin(joinType);
        }

        /// <summary>
        /// Score-only sorting applies to every BI pay or active join, plus system invite joins and
        /// BI invite joins.
        /// </summary>
        public static bool CheckSortOnlyScore(BIJoinType joinType)
        {
            return CheckBiActiveJoinOrPayJoin(joinType) ||  joinType == BIJoinType.SystemInviteJoin || joinType == BIJoinType.BiInviteJoin;
        }

        // 无限制条件：
        // 活动有条件与其他联盟竞争的时   自己联盟和当前加入联盟都无约束
        public static bool CheckNoLimitingCondition(BIJoinType joinType)
        {
            return joinType == BIJoinType.ApplyJoin;
        }

        /// <summary>
        /// The own-union condition is skipped exactly for the two pay-join types that
        /// CheckBiPayJoin accepts.
        /// </summary>
        public static bool NotCheckSelfUnionCondition(BIJoinType joinType)
        {
            return CheckBiPayJoin(joinType);
        }

        /// <summary>
        /// Scans reward ids MinID through MaxID in order, skipping ids without config. Returns the
        /// first bracket that fits, or 0 when the damage is below every bracket.
        /// </summary>
        public static int GetRewardIDByDamage(long damage) {
            int rewardID = 0;
            int beginID = CTrapReward.Instance.MinID;
            int endID = CTrapReward.Instance.MaxID;
            for (var i = beginID; i <= endID; i++) {
                CTrapRewardCfg cfg = CTrapReward.I(i);
                if (cfg == null) {
                    continue;
                }

                // The last id also takes any damage at or above its DmgSlotEnd, so damage past the
                // top bracket still earns that reward. This check runs before the half-open test
                // below.
                if (i == endID && damage >= cfg.DmgSlotEnd) {
                    rewardID = cfg.RewardID;
                    break;
                }

                // Other brackets are half-open, from DmgSlotBegin up to but not including
                // DmgSlotEnd: with brackets 0-100 and 100-200, damage of 100 falls into the
                // second.
                if (damage >= cfg.DmgSlotBegin && damage < cfg.DmgSlotEnd) {
                    rewardID = cfg.RewardID;
                    break;
                }
            }

            return rewardID;
        }

        /// <summary>
        /// Levels 1 and below need no research and return 0. Level n reads entry n - 2 of the
        /// soldier-attack research list, so level 2 takes the first entry. A level past the end of
        /// the list also gives 0.
        /// </summary>
        public static int GetSoldierLevel2ResearchID(int level) {
            if (level <= 1) {
                return 0;
            }

            // 1级不需要科技加成 2级对应soldierAtkListStr[0]
            int index = level - 2;
            if (CUnionResearchCfg.Instance.EffectType2ResearchIds.
                TryGetValue((int) UnionResearchAffixType.AffixSoldierAtk, out CListInt32InnerMessage researchList)
                && index < researchList.Vals.Count) {
                return researchList.Vals[index];
            }

            return 0;
        }

        // 战舰升级加速
        public static (long cost, long minute) GetUpgradeUnionShipSpeedUpCost(long leftTime, bool finished) {
            // When no time is left, the cost is 0, but the method still reports a full
            // FlagShipUpgradePerTime chunk of minutes.
            if (leftTime <= 0) {
                return (0, CConstCfg.Instance.FlagShipUpgradePerTime);
            }

            // leftTime is in milliseconds and is rounded up to whole minutes through float
            // arithmetic, so 90,001 ms gives 2 minutes.
            long minute = (long)Math.Ceiling(leftTime / 60f / 1000f);
            long cost;
            // Unless finished is set, the speed-up is capped at one FlagShipUpgradePerTime chunk.
            // With a chunk of 60 and a per-minute cost of 0.5, 120 minutes left gives (30, 60),
            // while finished gives (60, 120).
            if (minute >= CConstCfg.Instance.FlagShipUpgradePerTime && !finished) {
                // 大于一小时， 返回1小时
                cost = (long) Math.Ceiling(CConstCfg.Instance.FlagShipUpgradePerTime *
                                           CConstCfg.Instance.FlagShipUpgradePerMinuteCost);
                return (cost, CConstCfg.Instance.FlagShipUpgradePerTime);
            }

            // Time within one chunk, or any time when finished is set, is priced per minute and
            // rounded up.
            cost = (long) Math.Ceiling(minute * CConstCfg.Instance.FlagShipUpgradePerMinuteCost);

            return (cost, minute);
        }

        /// <summary>
        /// Same calculation as GetUpgradeUnionShipSpeedUpCost, but with the FlagShipRecycle chunk
        /// size and per-minute cost.
        /// </summary>
        public static (long cost, long minute) GetRepairUnionShipSpeedUpCost(long leftTime, bool finished) {
            if (leftTime <= 0) {
                return (0, CConstCfg.Instance.FlagShipRecyclePerTime);
            }

            long minute = (long)Math.Ceiling(leftTime / 60f / 1000f);
            long cost;
            if (minute >= CConstCfg.Instance.FlagShipRecyclePerTime && !finished) {
                // 大于一小时， 返回1小时
                cost = (long) Math.Ceiling(CConstCfg.Instance.FlagShipRecyclePerTime *
                                           CConstCfg.Instance.FlagShipRecyclePerMinuteCost);
                return (cost, (long) CConstCfg.Instance.FlagShipRecyclePerTime);
            }

            cost = (long) Math.Ceiling(minute * CConstCfg.Instance.FlagShipRecyclePerMinuteCost);

            return (cost, minute);
        }

        // 联盟加速统一计算价格接口 返回item数量
        public static long GetUnionSpeedUpCost(UnionSpeedUpType type, long timeInMinutes) {
            // Rounds the minutes times the type's per-minute cost up to a whole item count, so 7
            // minutes at 0.3 gives ceil(2.1) = 3. Unsupported types log an error and cost 0.
            switch (type) {
                case UnionSpeedUpType.ShipRepair:
                    return (long)Math.Ceiling(timeInMinutes * CConstCfg.Instance.FlagShipRecyclePerMinuteCost);
                case UnionSpeedUpType.ShipUpgrade:
                    return (long)Math.Ceiling(timeInMinutes * CConstCfg.Instance.FlagShipUpgradePerMinuteCost);
                case UnionSpeedUpType.Tech:
                    return (long)Math.Ceiling(timeInMinutes * CConstCfg.Instance.GuildResearchPerMinuteCost);
                case UnionSpeedUpType.RecruitSoldier:
                    return (long)Math.Ceiling(timeInMinutes * CConstCfg.Instance.FlagShipRecruitPerMinuteCost);
                default:
                    D.I?.ErrorFormat("GetUnionSpeedUpCost: not support type: {0}", type);
                    return 0;
            }
        }

        /// <summary>
        /// Returns each type's per-time minute constant; these are the same chunk sizes that cap
        /// the ship speed-up methods above. Unsupported types log an error and return 0.
        /// </summary>
        public static int GetUnionSpeedUpFreeMin(UnionSpeedUpType type) {
            switch (type) {
                case UnionSpeedUpType.ShipRepair:
                    return CConstCfg.Instance.FlagShipRecyclePerTime;
                case UnionSpeedUpType.ShipUpgrade:
                    return CConstCfg.Instance.FlagShipUpgradePerTime;
                case UnionSpeedUpType.Tech:
                    return CConstCfg.Instance.GuildResearchPerTime;
                case UnionSpeedUpType.RecruitSoldier:
                    return CConstCfg.Instance.FlagShipRecruitPerTime;
                default:
                    D.I?.ErrorFormat("GetUnionSpeedUpFreeMin: not support type: {0}", type);
                    return 0;
            }
        }

        /// <summary>
        /// A positive fixed itemCostNum takes precedence over the rate. Otherwise itemCostRate is
        /// read in ten-thousandths of mpNum and rounded up: 1234 MP at rate 500 is 61.7, which
        /// gives 62. With neither value set, the cost is 0.
        /// </summary>
        public static long CalCostUnionMp(long mpNum, int itemCostRate, int itemCostNum) {
            long costNum = 0;
            if (itemCostNum > 0) {
                costNum = itemCostNum;
            } else if (itemCostRate > 0) {
                // 向上取整
                costNum = (long)Math.Ceiling(mpNum * itemCostRate / 10000d);
            }

            return costNum;
        }
     
        public static int GetSeasonMpDonateItemID(int seasonID) {
            // 赛季对应的MP捐赠物品id
            int itemID = 0;
            // Follows the season template's UnionKVKDonateID to the donate config and returns its
            // ItemID, or 0 if either config is missing.
            var cfg = CKvkTemplate.I(seasonID);
            if (cfg != null) {
                int donateID = cfg.UnionKVKDonateID;
                var monumentDonateCfg = CUnionKVKDonate.I(donateID);
                if (monumentDonateCfg != null) {
                    int mpDonateItemId = monumentDonateCfg.ItemID;
                    itemID = mpDonateItemId;
                }
            }

            return itemID;
        }
    }
}
