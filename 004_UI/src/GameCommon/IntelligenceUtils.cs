/*
 * Gathers static helpers for intelligence tasks: resolving a task config through its type to the
 * monster, box or name it points at, reading level-based limits such as spawn radii and
 * stored-task regeneration, pricing extra stored tasks, splitting power into soldiers, and
 * checking troop and position state in the live scene. Task rows point at monsters indirectly, so
 * most lookups switch on IntelligenceTaskType and chain CIntelligenceTask → CMainMonster or
 * CTimeMonster → CUnitConfigMonster, falling back to a default when a link is missing. The range
 * helpers build on each other: GetIntelligenceUnitCreateRange can defer to
 * GetNormalUnitCreateRange, and IsPosInValidRange picks among them by task type, using the current
 * player's intelligence level and city position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using alteria;
using CombatTroops.Enumerate;
using GameCommon.Cfg;
using UnityEngine;
using Random = UnityEngine.Random;
using Map;
using GameCommon.Const;
using Logic;
using UnityEngine.AI;
using UnityEngine.Pool;

namespace GameCommon
{
    public static class IntelligenceUtils
    {
        /// <summary>
        /// 单位占用半径（米）
        /// </summary>
        public const float UNIT_OCCUPY_RADIUS = 0.5f;

        /// <summary>
        /// 5代矮人魔法数字
        /// </summary>
        public const int DWARF_MAGIC_NUM = 100000;

        /// <summary>
        /// 获取5代矮人合成后的ID
        /// </summary>
        public static int NewUniteDwarfID(int actvContentID, int taskCfgID) => actvContentID * DWARF_MAGIC_NUM + taskCfgID;

        /// <summary>
        /// 获取情报任务的怪物类型
        /// </summary>
        public static int GetTaskMonsterType(int taskCfgID)
        {
            var taskCfg = CIntelligenceTask.I(taskCfgID);
            // A missing task row, or any missing link in the chains below, yields MonsterType.All.
            if(taskCfg == null) return (int)MonsterType.All;

            // Pirate and timed-monster tasks reach the monster row through one extra table.
            // KillActvDwarfMonster and CollectResource reach the default case and give All.
            switch((IntelligenceTaskType)taskCfg.Type)
            {
                case IntelligenceTaskType.KillPirate:
                    return CUnitConfigMonster.I(CMainMonster.I(taskCfg.Value)?.Monster ?? 0)?.MonsterType ?? (int)MonsterType.All;

                case IntelligenceTaskType.KillActvMonster:
                    return CUnitConfigMonster.I(CTimeMonster.I(taskCfg.Value)?.Monster ?? 0)?.MonsterType ?? (int)MonsterType.All;

                case IntelligenceTaskType.KillMonster:
                case IntelligenceTaskType.HeroTalentTrail:
                case IntelligenceTaskType.HeroVerifyMonster:
                    return CUnitConfigMonster.I(taskCfg.Value)?.MonsterType ?? (int)MonsterType.All;

                default:
                    return (int)MonsterType.All;
            }
        }

        /// <summary>
        /// 解析怪物信息
        /// </summary>
        public static (bool isValid, CUnitConfigMonsterCfg monsterCfg) ParseMonsterInfo(int taskCfgID)
        {
            // Looks up the task row and delegates; an unknown ID yields (false, null).
            return ParseMonsterInfo(CIntelligenceTask.I(taskCfgID));
        }

        /// <summary>
        /// 解析怪物信息
        /// </summary>
        public static (bool isValid, CUnitConfigMonsterCfg monsterCfg) ParseMonsterInfo(CIntelligenceTaskCfg taskCfg)
        {
            // isValid is true only together with a non-null monster config. CollectResource and
            // any unlisted type give (false, null).
            if (taskCfg != null)
            {
                var taskType = (IntelligenceTaskType)taskCfg.Type;
                switch (taskType)
                {
                    case IntelligenceTaskType.KillMonster:
                        {
                            var monsterCfg = CUnitConfigMonster.I(taskCfg.Value);
                            if (monsterCfg != null)
                            {
                                return (true, monsterCfg);
                            }
                            break;
                        }
                    case IntelligenceTaskType.KillPirate:
                    // Dwarf tasks are resolved through the same CMainMonster table as pirates.
                    case IntelligenceTaskType.KillActvDwarfMonster:
                        {
                            var pirateCfg = CMainMonster.I(taskCfg.Value);
                            if (pirateCfg != null)
                            {
                                var monsterCfg = CUnitConfigMonster.I(pirateCfg.Monster);
                                if (monsterCfg != null)
                                {
                                    return (true, monsterCfg);
                                }
                            }
                            break;
                        }
                    case IntelligenceTaskType.KillActvMonster:
                        {
                            var actvCfg = CTimeMonster.I(taskCfg.Value);
                            if (actvCfg != null)
                            {
                                var monsterCfg = CUnitConfigMonster.I(actvCfg.Monster);
                                if (monsterCfg != null)
                                {
                                    return (true, monsterCfg);
                                }
                            }
                            break;
                        }
                    case IntelligenceTaskType.HeroTalentTrail:
                    case IntelligenceTaskType.HeroVerifyMonster:
                        {
                            var monsterCfg = CUnitConfigMonster.I(taskCfg.Value);
                            if (monsterCfg != null)
                            {
                                return (true, monsterCfg);
                            }
                            break;
                        }
                }
            }
            return (false, null);
        }

        /// <summary>
        /// 获取情报等级配置
        /// </summary>
        public static CIntelligenceCfg GetIntelligenceCfg(int level)
        {
            // Levels missing from the lookup return null, which the helpers below turn into zero
            // ranges or unchanged values.
            if (!CIntelligence.Instance.LevelToIDLookup.TryGetValue(level, out var cfgID))
            {
                return null;
            }
            return CIntelligence.I(cfgID);
        }

        /// <summary>
        /// 获取情报任务模型的DisplayKey
        /// </summary>
        public static string GetTaskUnitModelDisplayKey(CIntelligenceTaskCfg taskCfg)
        {
            if (taskCfg == null) return string.Empty;
            // A null config or an unlisted type gives string.Empty. A handled branch whose final
            // box or monster lookup is missing returns null through ?., so callers may see either
            // value.
            switch ((IntelligenceTaskType)taskCfg.Type)
            {
                case IntelligenceTaskType.CollectResource:
                    return CIntelligenceBox.I(taskCfg.Value)?.DKPerfab;
                case IntelligenceTaskType.KillMonster:
                case IntelligenceTaskType.HeroTalentTrail:
                case IntelligenceTaskType.HeroVerifyMonster:
                    return CUnitConfigMonster.I(taskCfg.Value)?.DKPrefab;
                case IntelligenceTaskType.KillPirate:
                    {
                        var pirateCfg = CMainMonster.I(taskCfg.Value);
                        if (pirateCfg != null)
                        {
                            return CUnitConfigMonster.I(pirateCfg.Monster)?.DKPrefab;
                        }
                        break;
                    }
                case IntelligenceTaskType.KillActvMonster:
                    {
                        var actvCfg = CTimeMonster.I(taskCfg.Value);
                        if (actvCfg != null)
                        {
                            return CUnitConfigMonster.I(actvCfg.Monster)?.DKPrefab;
                        }
                        break;
                    }
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取情报任务单位的占用半径（米）
        /// </summary>
        public static int GetTaskUnitOccupyRadius(CIntelligenceTaskCfg taskCfg)
        {
            // The radius defaults to 1 for a null config, an unhandled type (the hero and dwarf
            // types included) or any missing lookup.
            if (taskCfg == null) return 1;
            switch ((IntelligenceTaskType)taskCfg.Type)
            {
                case IntelligenceTaskType.CollectResource:
                    return CIntelligenceBox.I(taskCfg.Value)?.collideRadius ?? 1;
                case IntelligenceTaskType.KillMonster:
                    return CUnitConfigMonster.I(taskCfg.Value)?.OccupyRadius ?? 1;
                case IntelligenceTaskType.KillPirate:
                    {
                        var pirateCfg = CMainMonster.I(taskCfg.Value);
                        if (pirateCfg != null)
                        {
                            return CUnitConfigMonster.I(pirateCfg.Monster)?.OccupyRadius ?? 1;
                        }
                        break;
                    }
                case IntelligenceTaskType.KillActvMonster:
                    {
                        var actvCfg = CTimeMonster.I(taskCfg.Value);
                        if (actvCfg != null)
                        {
                            return CUnitConfigMonster.I(actvCfg.Monster)?.OccupyRadius ?? 1;
                        }
                        break;
                    }
            }
            return 1;
        }

        /// <summary>
        /// 获取情报任务生成单位的范围半径（米）
        /// </summary>
        public static (int min,int max) GetTaskCreateUnitScope(int intelligenceLevel)
        {
            var intelligence = GetIntelligenceCfg(intelligenceLevel);
            if (intelligence != null)
            {
                // The configured radii are cast to int and integer-divided by 1000, so 2500
                // becomes 2. An unknown level gives (0, 0).
                return ((int)intelligence.ScopeRadiusMin / 1000, (int)intelligence.ScopeRadius / 1000);
            }
            return (0, 0);
        }

        /// <summary>
        /// 格式化时间
        /// </summary>
        public static string FormatChargeTime(long milliseconds)
        {
            // Uses TimeSpan's default format: 90061000 ms renders as 1.01:01:01. The day part
            // appears only from 24 hours on, and nonzero milliseconds add a seven-digit fraction.
            TimeSpan timeSpan = TimeSpan.FromMilliseconds(milliseconds);
            return timeSpan.ToString();
        }

        /// <summary>
        /// 计算储备任务数量：当前数+完成数
        /// </summary>
        /// <param name="intelligenceLevel">情报等级</param>
        /// <param name="nowNum">当前储备数量</param>
        /// <param name="lastCalcTime">上次计算时间</param>
        /// <param name="lastRemainingTime">上次剩余下的时间</param>
        public static (int num,long updateTime,long remainingTime) CalcStoreTaskInfo(int intelligenceLevel, int nowNum, long lastCalcTime, long lastRemainingTime)
        {
            //获取情报等级配置
            var intelligence = GetIntelligenceCfg(intelligenceLevel);
            // Without a level config the stored values pass through unchanged.
            if (intelligence == null)
            {
                return (nowNum, lastCalcTime, lastRemainingTime);
            }

            if (nowNum < intelligence.TaskNumMax)
            {
                //计算时间差并更新储存情报任务数
                long nowTime = GameTime.Time;
                // With no previous timestamp, the regeneration clock starts now, with nothing
                // carried and no tasks added.
                if (lastCalcTime <= 0)
                {
                    return (nowNum, nowTime, 0);
                }
                // Elapsed time plus the carried remainder becomes whole tasks, in the units of
                // GameTime.Time and TaskNumAddTime, which must be non-zero. With TaskNumAddTime
                // 600000, 1500000 elapsed and 100000 carried, 2 tasks are added and 400000 is
                // carried, so nowNum 3 under a cap of 10 returns (5, now, 400000).
                long offlineTimeDiff = nowTime - lastCalcTime + lastRemainingTime;
                int plusNum = (int)(offlineTimeDiff / intelligence.TaskNumAddTime);
                int newTaskNum = Math.Min(nowNum + plusNum, intelligence.TaskNumMax);
                // Reaching the cap returns 0 for both time and remainder, which stops the clock. A
                // later call below the cap restarts it through the lastCalcTime <= 0 branch.
                long updateTime = newTaskNum < intelligence.TaskNumMax ? nowTime : 0;
                long remainingTime = newTaskNum < intelligence.TaskNumMax ? offlineTimeDiff % intelligence.TaskNumAddTime : 0;

                return (newTaskNum, updateTime, remainingTime);
            }
            else
            {
                //存储任务数量已经超出范围，直接返回当前储备数量
                return (nowNum, 0, 0);
            }
        }

        /// <summary>
        /// 获取拥有兵力中的最高兵种等级
        /// </summary>
        public static int GetSoldierMaxLevel(IReadOnlyDictionary<int, int> soldiers)
        {
            // Starting at int.MinValue means an empty dictionary, or one with no known soldier
            // IDs, returns int.MinValue. FillMonsterSoldiers rejects that as a level below 1 and
            // returns 0.
            var level = int.MinValue;
            foreach (var (id, _) in soldiers)
            {
                var soldierCfg = CSoldier.I(id);
                if (soldierCfg != null && soldierCfg.Level > level)
                {
                    level = soldierCfg.Level;
                }
            }
            return level;
        }

        /// <summary>
        /// 根据拥有兵力的最高等级补全剩余的战力
        /// </summary>
        public static long FillMonsterSoldiers(long power, IReadOnlyDictionary<int, int> strongestSoldiers, Dictionary<int, int> soldiers)
        {
            int level = GetSoldierMaxLevel(strongestSoldiers);
            return FillMonsterSoldiers(power, level, soldiers);
        }

        /// <summary>
        /// 补全剩余的战力
        /// </summary>
        public static long FillMonsterSoldiers(long power, int soldierMaxLevel, Dictionary<int, int> soldiers)
        {
            // Non-positive power or a level below 1 places nothing.
            if (power <= 0 || soldierMaxLevel < 1)
            {
                return 0;
            }

            long rest = power;

            //从等级最高的兵种开始布置
            if (soldiers == null)
            {
                // With no dictionary, the same greedy walk runs only to work out how much power
                // can be placed.
                for (int i = soldierMaxLevel; i > 0; --i)
                {
                    var cfg = CSoldier.I(SoldierConst.GetSoldierID(99, i));
                    // Levels whose config is missing, whose PowerCap is zero or whose cap exceeds
                    // what remains are skipped.
                    if (cfg != null && cfg.PowerCap > 0 && cfg.PowerCap <= rest)
                    {
                        rest %= cfg.PowerCap;
                        if (rest <= 0)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                // Walks down from soldierMaxLevel, taking as many whole units of each level's
                // PowerCap as fit and adding them to any count already present. With power 1050
                // and caps 500, 200 and 30 for levels 3 to 1, level 3 takes 2 (rest 50), level 2
                // is skipped because 200 > 50, and level 1 takes 1 (rest 20).
                for (int i = soldierMaxLevel; i > 0; --i)
                {
                    int soldierID = SoldierConst.GetSoldierID(99, i);
                    var cfg = CSoldier.I(soldierID);
                    if (cfg != null && cfg.PowerCap > 0 && cfg.PowerCap <= rest)
                    {
                        int num = (int)(rest / cfg.PowerCap);
                        soldiers[soldierID] = soldiers.GetValueOrDefault(soldierID) + num;
                        rest %= cfg.PowerCap;
                        if (rest <= 0)
                        {
                            break;
                        }
                    }
                }
            }

            // Returns the power actually placed. A leftover smaller than every usable cap is
            // dropped, so the example returns 1030.
            return power - rest;
        }

        /// <summary>
        /// 计算购买情报任务储备数量的花费
        /// </summary>
        /// <param name="boughtNum">已购买的数量</param>
        /// <param name="buyNum">要购买的数量</param>
        public static long CalcBuyStoreTaskNumCost(int boughtNum, int buyNum)
        {
            long cost = 0;
            var priceCfg = CConstCfg.Instance.IntelligenceTaskNumPriceS;
            // The last price applies to every purchase past the end of the list, which needs at
            // least one entry. With prices [10, 20, 50], 1 bought and 3 more, indices 1, 2 and 3
            // cost 20 + 50 + 50 = 120. A buyNum of 0 or less costs 0.
            int maxIndex = priceCfg.Count - 1;
            for (int i = 0; i < buyNum; ++i)
            {
                int listIndex = boughtNum + i;
                int price = listIndex < maxIndex ? priceCfg[listIndex] : priceCfg[maxIndex];
                cost += price;
            }
            return cost;
        }

        /// <summary>
        /// 获取任务默认名称
        /// </summary>
        public static string GetTaskName(int taskCfgID)
        {
            var taskCfg = CIntelligenceTask.I(taskCfgID);
            if (taskCfg != null)
            {
                var taskType = (IntelligenceTaskType)taskCfg.Type;
                switch (taskType)
                {
                    case IntelligenceTaskType.CollectResource:
                        {
                            var boxCfg = CIntelligenceBox.I(taskCfg.Value);
                            // A missing target row gives a placeholder built from the task and
                            // target IDs instead of an empty name.
                            return boxCfg?.Name ?? $"intelligence_task_{taskCfgID}_box_{taskCfg.Value}";
                        }
                    case IntelligenceTaskType.KillMonster:
                        {
                            var monsterCfg = CUnitConfigMonster.I(taskCfg.Value);
                            return monsterCfg?.Name ?? $"intelligence_task_{taskCfgID}_monster_{taskCfg.Value}";
                        }
                    case IntelligenceTaskType.KillPirate:
                    case IntelligenceTaskType.KillActvDwarfMonster:
                        {
                            var pirateCfg = CMainMonster.I(taskCfg.Value);
                            if (pirateCfg != null)
                            {
                                var monsterCfg = CUnitConfigMonster.I(pirateCfg.Monster);
                                if (monsterCfg != null)
                                {
                                    return monsterCfg.Name;
                                }
                            }
                            return $"intelligence_task_{taskCfgID}_pirate_{taskCfg.Value}";
                        }
                    case IntelligenceTaskType.KillActvMonster:
                        {
                            var actvCfg = CTimeMonster.I(taskCfg.Value);
                            if (actvCfg != null)
                            {
                                var monsterCfg = CUnitConfigMonster.I(actvCfg.Monster);
                                if (monsterCfg != null)
                                {
                                    return monsterCfg.Name;
                                }
                            }
                            return $"intelligence_task_{taskCfgID}_actv_{taskCfg.Value}";
                        }
                    case IntelligenceTaskType.HeroTalentTrail:
                    case IntelligenceTaskType.HeroVerifyMonster:
                        {
                            var monsterCfg = CUnitConfigMonster.I(taskCfg.Value);
                            return monsterCfg?.Name ?? $"intelligence_task_{taskCfgID}_monster_{taskCfg.Value}";
                        }
                }
            }
            // A null task row or an unlisted type returns string.Empty.
            return string.Empty;
        }

        /// <summary>
        /// 怪物是否属于玩家
        /// </summary>
        public static bool IsIntelligenceMonsterOwnPlayer(Map.Unit unit, long playerID)
        {
            // The unit's OwnerID names another unit in the same scene, and ownership is that
            // unit's PlayerID. A null unit or a missing owner unit gives false.
            var monster = unit?.BelongScene.GetSystem<UnitSystem>()?.GetUnit(unit.OwnerID);
            return monster != null && monster.PlayerID == playerID;
        }

        /// <summary>
        /// 判断是否正在向情报怪物行军或战斗中
        /// </summary>
        public static bool IsTroopMarchingOrFightingIntelligenceMonster(long monsterUnitID, ClientPlayer player)
        {
            var troopMeta = player?.GetMeta<TroopMeta>();
            if (troopMeta != null)
            {
                // The list is rented from Unity's ListPool and goes back to it when the using
                // block ends, early return included.
                using (ListPool<TroopInfoData>.Get(out var troopInfoList))
                {
                    troopMeta.GetTroopInfosByType(CUnitType.INTELLIGENCE, troopInfoList);
                    foreach (var otherTroopInfo in troopInfoList)
                    {
                        // A troop counts only when it targets this monster and its live unit in
                        // the current scene is Marching or Fighting. A troop whose unit is gone is
                        // ignored.
                        if (otherTroopInfo.target.unitID == monsterUnitID)
                        {
                            var unitTroop = Logic.G.CurScene?.GetSystem<UnitSystem>().GetUnit(otherTroopInfo.ID);
                            if (unitTroop != null)
                            {
                                var troopComp = unitTroop.GetComponent<TroopComp>();
                                if (troopComp != null && (troopComp.TroopState == TroopState.Marching || troopComp.TroopState == TroopState.Fighting))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 获取普通单位生成范围（米）
        /// </summary>
        public static (int min, int max, int scope) GetNormalUnitCreateRange()
        {
            // Reads the current player's intelligence level. The outer bound is 1.5× the scope
            // rounded up, never below 200, so scope 100 gives 200 and scope 300 gives 450; min and
            // scope stay as configured.
            var (min, max) = GetTaskCreateUnitScope(Logic.G.Player.GetMeta<IntelligenceMeta>().Level);
            var max2 = Mathf.Max(Mathf.CeilToInt(max * 1.5f), 200);
            return (min, max2, max);
        }

        /// <summary>
        /// 获取流寇生成范围（米）
        /// </summary>
        public static (float min, float max, float scope) GetPirateUnitCreateRange()
        {
            var intelligence = GetIntelligenceCfg(Logic.G.Player.GetMeta<IntelligenceMeta>().Level);
            if (intelligence != null)
            {
                // Main radii are divided by 1000 as floats, and the outer bound is 1.5× the scope
                // with a floor of 100, so MainRadius 80000 gives scope 80 and max 120.
                var min = intelligence.MainRadiusMin / 1000.0f;
                var scope = intelligence.MainRadius / 1000.0f;
                var max = Mathf.Max(scope * 1.5f, 100);
                return (min, max, scope);
            }
            return (0, 0, 0);
        }

        /// <summary>
        /// 获取情报任务生成范围（米）
        /// </summary>
        public static (float min, float max, float scope) GetIntelligenceUnitCreateRange(int intelligenceTaskID)
        {
            var taskCfg = CIntelligenceTask.I(intelligenceTaskID);
            if (taskCfg != null)
            {
                // A task with both radii zero uses the normal range for the player's level.
                // Otherwise its own radii follow the same 1.5× and floor-of-100 rule as pirates.
                // An unknown task ID gives (0, 0, 0).
                if (taskCfg.ScopeRadiusMin == 0 && taskCfg.ScopeRadius == 0)
                {
                    var (min, max, scope) = GetNormalUnitCreateRange();
                    return (min, max, scope);
                }
                else
                {
                    var min = taskCfg.ScopeRadiusMin / 1000f;
                    var scope = taskCfg.ScopeRadius / 1000f;
                    var max = Mathf.Max(scope * 1.5f, 100);
                    return (min, max, scope);
                }
            }
            return (0, 0, 0);
        }

        /// <summary>
        /// 检查任务点在主基地的合法生成范围内
        /// </summary>
        public static bool IsPosInValidRange(IntelligenceTaskData taskData)
        {
            var taskCfg = CIntelligenceTask.I(taskData.cfgID);
            if (taskCfg == null)
            {
                return false;
            }
            Vector3 basePos = Logic.G.CityPosition;
            // Squared distance is compared with squared bounds, both inclusive, so no square root
            // is needed. The bounds are the widened max, not the configured scope.
            float sqrDist = (taskData.pos.Pos3 - basePos).sqrMagnitude;
            float min, max;
            // Only HeroVerifyMonster reads per-task radii. Dwarf, hero-talent and unlisted types
            // share the normal range.
            switch ((IntelligenceTaskType)taskCfg.Type)
            {
                case IntelligenceTaskType.KillPirate:
                case IntelligenceTaskType.KillActvMonster:
                    {
                        var (pmin, pmax, _) = GetPirateUnitCreateRange();
                        min = pmin;
                        max = pmax;
                        break;
                    }
                case IntelligenceTaskType.HeroVerifyMonster:
                    {
                        var (imin, imax, _) = GetIntelligenceUnitCreateRange(taskData.cfgID);
                        min = imin;
                        max = imax;
                        break;
                    }
                case IntelligenceTaskType.KillMonster:
                case IntelligenceTaskType.CollectResource:
                case IntelligenceTaskType.KillActvDwarfMonster:
                case IntelligenceTaskType.HeroTalentTrail:
                default:
                    {
                        var (nmin, nmax, _) = GetNormalUnitCreateRange();
                        min = nmin;
                        max = nmax;
                        break;
                    }
            }
            return sqrDist >= min * min && sqrDist <= max * max;
        }

        /// <summary>
        /// 获取自动完成情报任务有效时间（ms）
        /// </summary>
        public static long GetAutoCompleteEffectivePeriod()
        {
            // Returns the Duration of the first privilege in this pack whose type is the
            // auto-intelligence privilege, or 0 when the pack, its privilege list or such a
            // privilege is missing.
            var packCfg = CPack.I(19001);
            if (packCfg != null)
            {
                var privileges = packCfg.Privilege;
                if (privileges != null && privileges.Count > 0)
                {
                    foreach (var privilege in packCfg.Privilege)
                    {
                        var privilegeCfg = CPrivilege.I(privilege);
                        if (privilegeCfg != null && privilegeCfg.PrivilegeType == PrivilegeConst.PRIVILEGE_TYPE_AUTO_INTELLIGENCE)
                        {
                            return privilegeCfg.Duration;
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// 情报追击中排除的任务类型
        /// </summary>
        public static IReadOnlyList<IntelligenceTaskType> ExcludeFilterTaskTypes = new List<IntelligenceTaskType>()
        {
            IntelligenceTaskType.KillActvDwarfMonster,
            IntelligenceTaskType.HeroTalentTrail,
        };
    }
}
