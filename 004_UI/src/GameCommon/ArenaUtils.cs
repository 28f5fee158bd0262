/*
 * Provides static helpers for the arena mode: turning a score into an expected value from the rank
 * table and a win reward, mapping a season number to arena, shop and buff rows by walking fixed
 * lists and then cycling, generating random robot opponents around a player's power and score, and
 * splitting a robot's power into whole soldiers. Every result is read from global config
 * singletons (CRankValue, CArena, CArenaBuff, CConstCfg, CUnitConfigMonster, CSoldier), so those
 * tables must be loaded first. ShowArenaRobotCombatPower and GetArenaRobotSoldiers run the same
 * greedy split, so the power shown for a robot equals the summed ATK+DEF of the soldiers it is
 * given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Random;

namespace GameCommon
{
    /// <summary>
    /// 竞技场的一些工具方法 
    /// 1.竞技场匹配逻辑
    /// 2.竞技场积分计算逻辑
    /// 3.竞技场机器人生成逻辑
    /// </summary>
    public static class ArenaUtils
    {
        #region 竞技场匹配算法

        /// <summary>
        /// 每次最多匹配的机器人数量
        /// </summary>
        public const int MAX_MATCH_NUM = 5;

        /// <summary>
        /// 每次最多匹配的高积分对手数量
        /// </summary>
        public const int MAX_UPPER_MATCH_NUM = 2;

        /// <summary>
        /// 高积分玩家和低积分玩家匹配时的最大积分差(最终会乘以100倍)
        /// </summary>
        public const int MAX_SCORE_DIFF = 100;

        /// <summary>
        /// 根据分数得到期望值
        /// </summary>
        public static float GetArenaFitExceptValue(int score)
        {
            // Negative scores are folded to their absolute value, and the score itself is the row
            // ID, so −5 reads row 5. A score at or above MaxID reads the last row, so 250 with
            // MaxID 100 reads row 100.
            score = Math.Abs(score);
            int targetIndex = score;
            int totalCount = CRankValue.Instance.MaxID;
            if (targetIndex < totalCount)
            {
                return CRankValue.I(targetIndex).Expect;
            }
            else
            {
                return CRankValue.I(totalCount).Expect;
            }
        }

        /// <summary>
        /// 竞技场算分（赢了）
        /// </summary>
        public static int GetArenaWinScore(int score)
        {
            // Math.Round uses its default banker's rounding here, so a product of 2.5 gives 2 and
            // 3.5 gives 4.
            return (int)Math.Round(GetArenaFitExceptValue(score) * CConstCfg.Instance.ArenaRankValueConstWin);
        }

        /// <summary>
        /// 根据赛季获得竞技场商店商品组
        /// </summary>
        public static int GetArenaShopGroupId(int seasonNum)
        {
            CArenaCfg arenaCfg = CArena.I(GetArenaCfgIDBySeason(seasonNum));
            // Returns 0 when the resolved arena row is missing.
            return arenaCfg?.Shop ?? 0;
        }

        /// <summary>
        /// 根据赛季获得竞技场阶段（一期、二期、三期）
        /// </summary>
        public static int GetArenaCfgIDBySeason(int seasonNum)
        {
            // Seasons are 1-based; season 0 is treated as season 1.
            if (seasonNum == 0)
            {
                seasonNum = 1;
            }
            int noLoopCount = CArena.Instance.NoLoopIds.Count;
            // Seasons past the fixed list cycle through LoopIds, which must then be non-empty.
            // With 3 fixed and 2 looping IDs, season 4 gives (4−3)%2=1 → LoopIds[0], season 5
            // gives 0, remapped to 2 → LoopIds[1], and season 6 goes back to LoopIds[0].
            if (seasonNum > noLoopCount)
            {
                int loopCount = CArena.Instance.LoopIds.Count;
                int loopNum = (seasonNum - noLoopCount) % loopCount;
                if (0 == loopNum)
                {
                    loopNum = loopCount;
                }
                
                return CArena.Instance.LoopIds[loopNum - 1];
            }
            else
            {
                return CArena.Instance.NoLoopIds[seasonNum - 1];
            }
        }

        /// <summary>
        /// 根据赛季获得竞技场增益
        /// 按照赛季挨个往下，到表尾后再循环
        /// </summary>
        public static int GetArenaBuffCfgIDBySeason(int seasonNum)
        {
            if (seasonNum == 0)
            {
                seasonNum = 1;
            }
            // The cycle position 1..Count is returned directly as the buff ID. With 4 rows, season
            // 4 gives 4 and season 5 wraps to 1.
            int loopCount = CArenaBuff.Count;
            int loopNum = seasonNum % loopCount;
            if (0 == loopNum)
            {
                loopNum = loopCount;
            }
            return loopNum;
        }

        /// <summary>
        /// 竞技场匹配机器人
        /// </summary>
        public static List<ArenaPlayer> MatchRobots(int robotCount, long power, long score)
        {
            var robotIDs = CUnitConfigMonster.Instance.ArenaRobotIDs;
            int robotCountAll = robotIDs.Count;
            List<ArenaPlayer> results = new List<ArenaPlayer>(robotCount);
            // Upper bounds are passed one above the configured value, the same convention as
            // Range(0, robotCountAll) used as a list index below, so the configured maximum can be
            // drawn.
            int randomBegin = CConstCfg.Instance.ArenaRankRobotRank[0];
            int randomEnd = CConstCfg.Instance.ArenaRankRobotRank[1] + 1;
            int randomPowerBegin = CConstCfg.Instance.ArenaRankRobotPower[0];
            int randomPowerEnd = CConstCfg.Instance.ArenaRankRobotPower[1] + 1;
            for (int i = 0; i < robotCount; i++)
            {
                // Robots are drawn independently, so one result can contain the same robot ID more
                // than once.
                int index = RandomUtils.Range(0, robotCountAll);
                int playerID = robotIDs[index];
                int scoreMax = RandomUtils.Range(randomBegin, randomEnd);//分数浮动范围
                int profitMultiply = RandomUtils.Range(randomPowerBegin, randomPowerEnd);//战力浮动范围
                // The multiplier is in ten-thousandths: power 20000 with multiplier 9000 gives
                // 18000.
                long profit = (long)Math.Round(power * profitMultiply / 10000.0);//战力浮动之后的结果
                var one = new ArenaPlayer(){ playerID = playerID, combatPower = profit, score = score + scoreMax, isRobot = true};
                results.Add(one);
            }
            return results;
        }

        #endregion

        #region 竞技场

        /// <summary>
        /// 每日挑战次数上限
        /// </summary>
        public static int MaxChallengeCount => CConstCfg.Instance.ArenaDailyChallengeNum + CConstCfg.Instance.ArenaDailyAdditionalChallengeNumSpend.Count;

        /// <summary>
        /// 最大刷新次数上限（显示用：次数加钻石刷新）
        /// </summary>
        public static int MaxRefreshCount => CConstCfg.Instance.ArenaMatchRefreshNum + CConstCfg.Instance.ArenaMatchRefreshGemsNum.Count;

        #endregion

        #region 竞技场机器人

        /// <summary>
        /// 为机器人显示做处理
        /// </summary>
        public static long ShowArenaRobotCombatPower(int robotID, long combatPower)
        {
            long result = 0;
            CUnitConfigMonsterCfg robotCfg = CUnitConfigMonster.I(robotID);
            long restPower = combatPower;
            // Greedy pass over the soldier types in reverse key order: each type takes as many
            // whole units of its ATK+DEF as fit in what is left, truncating. With 1000 power and
            // powers 300 then 70, it places 900 and then 70, leaving 30 and returning 970.
            foreach (var item in robotCfg.Soldiers.Keys.Reverse())
            {
                CSoldierCfg soldierCfg = CSoldier.I(item);
                int soldierPower = soldierCfg.ATK + soldierCfg.DEF;
                long useCount = (long)(1.0 * restPower / soldierPower) * soldierPower;
                if (useCount > 0)
                {
                    result += useCount;
                    restPower -= useCount;
                }
            }

            // The forward-order second pass runs only when the leftover minus the amount already
            // placed is still positive.
            long rest = restPower - result;
            if (rest > 0)
            {
                //继续从低等级开始使用依次递减的资源弥补
                foreach (var item in robotCfg.Soldiers.Keys)
                {
                    CSoldierCfg soldierCfg = CSoldier.I(item);
                    int soldierPower = soldierCfg.ATK + soldierCfg.DEF;
                    long useCount = (long)(1.0 * rest / soldierPower) * soldierPower;
                    if (useCount > 0)
                    {
                        result += useCount;
                        rest -= useCount;
                    }
                    if (rest <= 0) { break; }
                }
            }
            return result;
        }

        /// <summary>
        /// 竞技场机器人分配兵种
        /// </summary>
        public static Dictionary<int ,int> GetArenaRobotSoldiers(int robotID, long combatPower)
        {
            // Repeats the arithmetic of ShowArenaRobotCombatPower step for step but records units
            // per soldier ID; the 1000 example gives 3 of the 300-power type and 1 of the 70-power
            // type.
            Dictionary<int, int> soldiers = new Dictionary<int, int>();
            long count = 0;
            CUnitConfigMonsterCfg robotCfg = CUnitConfigMonster.I(robotID);
            long restPower = combatPower;
            foreach (var item in robotCfg.Soldiers.Keys.Reverse())
            {
                CSoldierCfg soldierCfg = CSoldier.I(item);
                int soldierPower = soldierCfg.ATK + soldierCfg.DEF;
                long soldierNum = (long)(1.0 * restPower / soldierPower);
                long useCount = soldierNum * soldierPower;
                if (useCount > 0)
                {
                    count += useCount;
                    restPower -= useCount;
                    soldiers[item] = (int)soldierNum;
                }
            }

            long rest = restPower - count;
            if (rest > 0)
            {
                //继续从低等级开始使用依次递减的资源弥补
                foreach (var item in robotCfg.Soldiers.Keys)
                {
                    CSoldierCfg soldierCfg = CSoldier.I(item);
                    int soldierPower = soldierCfg.ATK + soldierCfg.DEF;
                    long soldierNum = (long)(1.0 * rest / soldierPower);
                    long useCount = soldierNum * soldierPower;
                    if (useCount > 0)
                    {
                        count += useCount;
                        rest -= useCount;
                        // Adds to any count the first pass already stored for this ID.
                        soldiers[item] = soldiers.GetValueOrDefault(item, 0) + (int)soldierNum;
                    }

                    if (rest <= 0) { break; }
                }
            }
            return soldiers;
        }

        #endregion
    }
}
