/*
 * Static helpers that turn activity configuration IDs, activity start and end times and a player's
 * ActivityItem records into derived values for many event types. Composite IDs are packed with
 * decimal multipliers (×100, ×1000, ×10000) and unpacked with division and remainder, so the lower
 * part must stay below its multiplier. Most lookups start from an online activity ID, take the
 * ContentID from CActvOnline and use it against a type-specific table. The invasion and
 * cross-server phase methods compare GameTime.Time with the start time plus configured offsets,
 * and they also report when the current phase ends. The cross-server battle pass methods build on
 * GetKvkBattlePassScoreLevel, whose level and extra level feed the gem cost and extra reward
 * calculations. The class keeps no fields, and a few methods read player data through
 * G.Player.GetMeta.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using Game;
using Game.Extensions;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Endow;
using GameCommon.Hero;
using GameCommon.Random;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using UI;

namespace GameCommon.Activity
{
    /// <summary>
    /// 活动工具
    /// </summary>
    public static class ActivityUtils
    {
        /// <summary>
        /// 创建新的活动成就ID
        /// </summary>
        /// <param name="contentID">活动contentID</param>
        /// <param name="taskID">活动任务ID</param>
        /// <returns>新的任务ID</returns>
        public static int NewActvScoreTaskID(int contentID, int taskID)
        {
            // Packs two IDs into one: contentID 12 and taskID 345 give 120345. taskID must stay
            // below 10000. Otherwise it spills into the content digits, and ActvScoreContentID and
            // RealActvScoreTaskID no longer recover the parts.
            return contentID * 10000 + taskID;
        }
        
        /// <summary>
        /// 新任务ID对应的CActvScoreContentID
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        public static int ActvScoreContentID(int taskID) 
        {
            // Integer division drops the task part: 120345 / 10000 gives 12, which undoes the
            // contentID step of NewActvScoreTaskID.
            return taskID / 10000;
        }
        
        /// <summary>
        /// True when the online activity entry has its CrossServerRank flag set or its ActvType is
        /// listed in ActivityConst.CrossServerActivityTypes. An unknown cfgId gives false rather
        /// than an error.
        /// </summary>
        public static bool IsCrossActivity(int cfgId)
        {
            var cfgActivity = CActvOnline.I(cfgId);
            if (cfgActivity == null)
            {
                return false;
            }

            return cfgActivity.CrossServerRank || ActivityConst.CrossServerActivityTypes.Contains(cfgActivity.ActvType);
        }

        /// <summary>
        /// 旧任务ID对应的CActvScoreContentID
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        public static int RealActvScoreTaskID(int taskID) 
        {
            // The remainder keeps the low four digits: 120345 % 10000 gives 345, the taskID that
            // was passed to NewActvScoreTaskID.
            return taskID % 10000;
        }
        
        /// <summary>
        /// 获取成长礼当前等级的剩余购买时间
        /// </summary>
        /// <param name="cfgId"></param>
        /// <param name="startTime"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static long GetActvLevelGrowthLimitEndTime(int cfgId, long startTime, int level)
        {
            // There is no null check here, so cfgId must name an existing online activity entry.
            int contentId = CActvOnline.I(cfgId).ContentID;

            if (!CActvGrowth.Instance.ContentIndexIds.TryGetValue(contentId, out var listInt32InnerMessage))
            {
                return 0;
            }

            // Walks the growth entries in stored order and stops at the first whose Level is above
            // the current level. With levels 5, 10 and 15 and a current level of 7, the deadline
            // comes from the level-10 entry, so the order of Vals decides which entry wins.
            foreach (int id in listInt32InnerMessage.Vals)
            {
                var cfg = CActvGrowth.I(id);
                if (level < cfg.Level)
                {
                    // The deadline is the activity start plus the LimitedTime of that entry, in
                    // the same units as startTime.
                    return startTime + cfg.LimitedTime;
                }
            }

            // Also reached when level is at or above the Level of every entry, so 0 stands for
            // both "no config" and "no further limit".
            return 0;
        }

        /// <summary>
        /// 获取活动计分活动阶段结束时间
        /// </summary>
        /// <param name="cfgId"></param>
        /// <param name="startTime"></param>
        /// <param name="stageId"></param>
        /// <returns></returns>
        public static long GetActvScoreStageEndTime(int cfgId, long startTime, int stageId)
        {
            int contentId = CActvOnline.I(cfgId).ContentID;

            // GetValueOrDefault gives null for a content with no stage info, and that becomes a 0
            // end time.
            var cfg = CActvScoreMulti.Instance.MultiActvScoreStageInfos.GetValueOrDefault(contentId);
            if (cfg == null)
            {
                return 0;
            }

            // stageId is used directly as an index into StageEndDays, so it must be a valid index
            // for that list.
            int stageDay = cfg.StageEndDays[stageId];
            // Days are turned into milliseconds with a long factor so the product is computed in
            // long, not int. A stageDay of 3 adds 259,200,000 to startTime.
            return startTime + stageDay * 24L * 3600 * 1000;
        }

        /// <summary>
        /// 获取试炼冲分的ID
        /// </summary>
        /// <param name="cfgId"></param>
        /// <returns></returns>
        public static int GetActvExerciseID(int cfgId)
        {
            var cfg = CActvOnline.I(cfgId);
            return cfg.ContentID;
        }
        
        /// <summary>
        /// 获取试炼活动的Boss名称
        /// </summary>
        /// <param name="cfgId"></param>
        /// <returns></returns>
        public static string GetActvExerciseBossName(int cfgId)
        {
            var cfgActivity = CActvOnline.I(cfgId);
            int exerciseID = cfgActivity.ContentID;
            // None of the three lookups is checked for null, so the activity, its exercise entry
            // and the boss monster entry must all exist.
            var cfg = CActvExercise.I(exerciseID);

            int bossCfgID = cfg.MonsterID;
            var bossCfg = CUnitConfigMonster.I(bossCfgID);
            return bossCfg.Name;
        }

        /// <summary>
        /// 获取活动复活次数
        /// </summary>
        /// <param name="cfgId"></param>
        /// <returns></returns>
        public static int GetActivityReviveCount(int cfgId)
        {
            var cfgActivity = CActvOnline.I(cfgId);
            var cfg = CActvRevive.I(cfgActivity.ContentID);
            if (cfg == null)
            {
                // Falls back to a fixed count of 50 when the activity's content has no revive
                // entry. The online activity entry itself must exist, because its ContentID is
                // read without a check.
                return 50;
            }

            return cfg.AssistanceCount;
        }

        /// <summary>
        /// 通过试炼活动的分数获取战后的奖励
        /// </summary>
        /// <returns>奖励ID，战后奖</returns>
        public static (int, int) GetActvExerciseRewardID(int cfgId, long score)
        {
            var cfg = CActvExercise.I(GetActvExerciseID(cfgId));
            int defaultReward = 0;

            // cfg.Group must be a key in GroupIndexIds, and its entries are checked in stored
            // order.
            var rewards = CActvExerciseReward.Instance.GroupIndexIds[cfg.Group].Vals;
            var max = rewards.Count;

            // A score inside any [DamageMin, DamageMax] range takes that entry. A score above the
            // DamageMax of the last entry also takes the last entry, so the top tier has no upper
            // limit. Example: with ranges 0–999 and 1000–4999, a score of 7000 gives the second
            // entry.
            for (var i = 0; i < rewards.Count; i++)
            {
                var rankingCfg = CActvExerciseReward.I(rewards[i]);
                if (score >= rankingCfg.DamageMin && score <= rankingCfg.DamageMax)
                {
                    return (rankingCfg.ID, rankingCfg.Reward);
                }

                if (i == max - 1 && score > rankingCfg.DamageMax)
                {
                    return (rankingCfg.ID, rankingCfg.Reward);
                }
            }

            // Reached for a score below the first range, a score that falls in a gap between
            // ranges, or an empty group; all of these give (0, 0).
            return (0, defaultReward);
        }
        
        /// <summary>
        /// 获取船装任务卖出活动的道具配置
        /// </summary>
        /// <param name="activityCfgId"></param>
        /// <returns></returns>
        public static Dictionary<int, long> GetShipEquipSellItemIds(int activityCfgId)
        {
            // Returns null when the activity or its sell config is missing, so callers must tell
            // that apart from an empty map.
            var cfg = GetShipEquipSellCfg(activityCfgId);
            if (cfg == null)
            {
                return null;
            }
            
            int itemGroup = cfg.ItemGroup;
            var listItems = CActvShipEquipSellItem.Instance.ContentIndexIds[itemGroup].Vals;
            Dictionary<int, long> dict = new Dictionary<int, long>();
            // Keys are item IDs and values are their Integral. If two entries share an ItemId, the
            // later one overwrites the earlier.
            foreach (var itemId in listItems)
            {
                var itemCfg = CActvShipEquipSellItem.I(itemId);
                dict[itemCfg.ItemId] = itemCfg.Integral;
            }

            return dict;
        }

        /// <summary>
        /// Returns the ShipTerm of the sell config, or 0 when GetShipEquipSellCfg gives null.
        /// </summary>
        public static int GetShipEquipSellTermId(int activityCfgId)
        {
            var cfg = GetShipEquipSellCfg(activityCfgId);
            return cfg?.ShipTerm ?? 0;
        }
        
        /// <summary>
        /// 船装任务卖出活动的怪物配置
        /// </summary>
        /// <param name="activityCfgId"></param>
        /// <returns></returns>
        public static IReadOnlyList<int> GetShipEquipSellMonsterIds(int activityCfgId)
        {
            var cfg = GetShipEquipSellCfg(activityCfgId);
            if (cfg == null)
            {
                return null;
            }
            
            int monsterGroup = cfg.MonsterGroup;
            
            // Returns the Vals of the monster group as stored; MonsterGroup must be present in
            // ContentIndexIds.
            return  CActvShipEquipSellMonster.Instance.ContentIndexIds[monsterGroup].Vals;
        }

        /// <summary>
        /// 船装任务卖出活动的下一个怪物对应的奖励次数
        /// </summary>
        /// <param name="activityCfgId"></param>
        /// <param name="sellMonsterCfgId"></param>
        /// <returns></returns>
        public static int GetNextShipEquipSellAddCount(int activityCfgId, int sellMonsterCfgId)
        {
            var cfg = GetShipEquipSellCfg(activityCfgId);
            if (cfg == null)
            {
                return 0;
            }
            
            int monsterGroup = cfg.MonsterGroup;

            var listMonster = CActvShipEquipSellMonster.Instance.ContentIndexIds[monsterGroup].Vals;
            // Finds the given monster in group order; the result is the GiveNum of the monster
            // right after it. With the list 501, 502, 503 and id 502, the result is the GiveNum of
            // 503.
            int index = listMonster.IndexOf(sellMonsterCfgId);
            // An ID that is not in the list has no successor, and neither does the last monster,
            // so both give 0.
            if (index == -1 || index == listMonster.Count - 1)
            {
                return 0;
            }

            var monsterCfg = CActvShipEquipSellMonster.I(listMonster[index + 1]);
            return monsterCfg.GiveNum;
        }

        /// <summary>
        /// Shared lookup for the ship-equip sell methods: it maps the activity ID to its online
        /// entry, then maps that entry's ContentID to the sell config. Returns null when the online
        /// entry is missing; otherwise it returns whatever CActvShipEquipSell.I gives, which
        /// callers also null-check.
        /// </summary>
        public static CActvShipEquipSellCfg GetShipEquipSellCfg(int activityCfgId)
        {
            var cfgActivity = CActvOnline.I(activityCfgId);
            if (cfgActivity == null)
            {
                return null;
            }

            return CActvShipEquipSell.I(cfgActivity.ContentID);
        }
        
        public static (int attackServer, int defendServer) GetInvadeAttackAndDefendServer(int cfgId, long startTime, int invasionServer, int defendServer)
        {
            var cfgActivity = CActvOnline.I(cfgId);
            // A missing activity entry uses content ID 0, and a missing invasion entry makes the
            // method return (0, 0).
            var cfgInvade = CActvInvasion.I(cfgActivity?.ContentID ?? 0);
            if (cfgInvade == null)
            {
                return (0, 0);
            }
            
            int totalStage = 0;// 活动阶段
            long duration = cfgInvade.InvasionDuration;
            long now = GameTime.Time;

            // Counts stages that have fully ended, meaning now is at or after start plus offset
            // plus duration. It stops at the first stage still pending or running, so totalStage
            // is the number of consecutive finished stages counted from the first.
            for (int i = 0; i < cfgInvade.InvasionTime.Count; i++)
            {
                long endTime = startTime + cfgInvade.InvasionTime[i] + duration;
                if (now >= endTime)
                {
                    totalStage++;
                    continue;
                }

                break;
            }
            
            // Once now passes start plus ReviveStartTime, the roles are returned as passed in,
            // whatever the stage count.
            long prepareTime = startTime + cfgInvade.ReviveStartTime;
            if (now > prepareTime)
            {
                return (invasionServer, defendServer);
            }
            
            // 血腥之夜开始之前， 攻防模式是按轮换的
            if (totalStage % 2 != 0)
            {
                // After an odd number of finished stages the two servers swap roles. Example:
                // stages at offsets 0 and 1 hour with a 30-minute duration; at 45 minutes one
                // stage has ended, so the defender is returned as the attacker.
                return (defendServer, invasionServer);
            }

            // Even counts, including zero, keep the roles as passed in.
            return (invasionServer, defendServer);
        }

        /// <summary>
        /// 血腥之夜根据PVP击杀数来获取debuffLevel
        /// </summary>
        /// <param name="pvpKilledNums"></param>
        /// <returns></returns>
        public static int GetInvadeDebuffLevel(long pvpKilledNums)
        {
            // Returns the first ID, in Ids order, whose DefeatNum is at or below the kill count,
            // so the result depends on that order. Returns 0 when no entry matches or the table is
            // empty.
            foreach (var id in CActvInvasionDebuff.Instance.Ids)
            {
                var cfg = CActvInvasionDebuff.I(id);
                if (pvpKilledNums >= cfg.DefeatNum)
                {
                    return id;
                }
            }

            return 0;
        }

        /// <summary>
        /// 血腥之夜活动已创建阶段数量（用于活动列表）
        /// </summary>
        /// <param name="activityData"></param>
        /// <returns></returns>
        public static int GetInvadeActivityStageCount(ActivityItem activityData)
        {
            if (activityData == null)
            {
                return 0;
            }

            long startTime = activityData.startTime;
            // Both lookups run without a null check, so the activity and its invasion entry must
            // exist.
            var cfgInvade = CActvInvasion.I(CActvOnline.I(activityData.cfgID).ContentID);
            long now = GameTime.Time;
            if (now >= activityData.endTime)
            {
                // After the activity end, every configured stage counts as created.
                return cfgInvade.InvasionTime.Count;
            }
            
            long duration = cfgInvade.InvasionDuration;
            // i is the 1-based number of the stage being checked. The count is the number of the
            // first stage whose end (start plus offset plus duration) has not passed. Example:
            // offsets 0 and 2 hours with a 1-hour duration, and now at 1.5 hours, give 2.
            int i = 1;
            foreach (var invasionTime in cfgInvade.InvasionTime)
            {
                long endTime = startTime + invasionTime + duration;
                if (now <= endTime)
                {
                    return i;
                }

                i++;
            }

            // Reached when all stages have ended but the activity has not. Here i is one past the
            // count, so Math.Min clamps it back, and an empty stage list gives 0.
            return Math.Min(i, cfgInvade.InvasionTime.Count);
        }

        public static ActvInvasionState GetInvadeActivityState(ActivityItem activityData, out long stateEndTime)
        {
            // Walks the stages in order and reports on the first one not yet over. Before its
            // start the state is Prepare; during its window the state is Invading or Opening;
            // after the last stage the state is End, with the activity end time. stateEndTime is
            // the moment the returned state ends.
            stateEndTime = 0;
            if (activityData == null)
            {
                return ActvInvasionState.End;
            }
            
            // Time the player's own invasion started, or 0 when there is no invasion data.
            long clientStartTime = activityData.invadeData?.invadeTime ?? 0;
            var cfg = CActvInvasion.I(CActvOnline.I(activityData.cfgID).ContentID);
            long now = GameTime.Time;
            long startTime = activityData.startTime;
            long duration = cfg.InvasionDuration;
            foreach (var invasionTime in cfg.InvasionTime)
            {
                long clientStageStartTime = startTime + invasionTime; 
                if (now < clientStageStartTime)
                {
                    stateEndTime = clientStageStartTime;
                    return ActvInvasionState.Prepare;
                }

                long clientStageEndTime = clientStageStartTime + duration;
                // The stage window includes its end point, so now equal to start plus offset plus
                // duration still counts as inside.
                if (now <= clientStageEndTime)
                {
                    stateEndTime = clientStageEndTime;
                    // The state is Invading only when the recorded invasion time falls inside this
                    // stage's window. An invasion from an earlier stage, or no invasion at all,
                    // leaves the stage as Opening.
                    if (clientStartTime >= clientStageStartTime && clientStartTime <= clientStageEndTime)
                    {
                        return ActvInvasionState.Invading;
                    }
                    else
                    {
                        return ActvInvasionState.Opening;
                    }
                }
            }

            stateEndTime = activityData.endTime;
            return ActvInvasionState.End;
        }

        /// <summary>
        /// 计算服务器积分等级cfgID
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static int NewBattlePassScoreRewardCfgID(int groupId, int level)
        {
            // level must stay below 100 to keep the parts apart. Group 7 and level 25 give 725,
            // which BattlePassScoreRewardGroupId and BattlePassScoreRewardLevel turn back into 7
            // and 25.
            return groupId * 100 + level;
        }
        
        /// <summary>
        /// 计算跨服bp等级cfgID
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static int NewKvkBattlePassRewardCfgID(int groupId, int level)
        {
            // Same packing with room for four level digits: group 3 and level 42 give 30042.
            return groupId * 10000 + level;
        }

        /// <summary>
        /// 解析跨服bp等级cfgID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static (int groupId, int level) ParseKvkBattlePassRewardID(int id)
        {
            // Inverse of NewKvkBattlePassRewardCfgID: 30042 gives group 3 and level 42.
            var groupId = id / 10000;
            var level = id % 10000;
            return (groupId, level);
        }

        /// <summary>
        /// 从配置ID反解活动ID
        /// </summary>
        /// <param name="cfgID"></param>
        /// <returns></returns>
        public static int BattlePassScoreRewardGroupId(int cfgID)
        {
            // 725 / 100 gives 7.
            return cfgID / 100;
        }
        
        /// <summary>
        /// 从配置ID反解等级
        /// </summary>
        /// <param name="cfgID"></param>
        /// <returns></returns>
        public static int BattlePassScoreRewardLevel(int cfgID)
        {
            // 725 % 100 gives 25.
            return cfgID % 100;
        }

        /// <summary>
        /// Level part of a cross-server battle pass ID: 30042 % 10000 gives 42.
        /// </summary>
        public static int KvkBattlePassRewardLevel(int cfgID)
        {
            return cfgID % 10000;
        }

        /// <summary>
        /// 计算Bp领奖礼包ID
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="rewardType"></param>
        /// <returns></returns>
        public static long NewBattlePassScoreGiftID(long activityId, ActivityBattlePassScoreRewardType rewardType)
        {
            // The enum value of the reward type fills the two low digits, so it must be below 100.
            // Activity 88 with a type whose value is 2 gives 8802.
            return activityId * 100 + (int)rewardType;
        }

        /// <summary>
        /// 从bp领奖礼包ID反解活动ID
        /// </summary>
        /// <param name="giftID"></param>
        /// <returns></returns>
        public static long BattlePassScoreGiftActivityId(long giftID)
        {
            // 8802 / 100 gives activity 88.
            return giftID / 100;
        }

        /// <summary>
        /// 从bp领奖礼包ID反解奖励等级类型
        /// </summary>
        /// <param name="giftID"></param>
        /// <returns></returns>
        public static int BattlePassScoreGiftRewardType(long giftID)
        {
            // 8802 % 100 gives type 2.
            return (int)(giftID % 100);
        }

        /// <summary>
        /// 从成就ID反解当前等级计算Bp分数等级
        /// 因为需要兼容跨服Bp，所以需要遍历所有成就ID
        /// </summary>
        /// <param name="activityData"></param>
        /// <returns></returns>
        public static int GetBattlePassScoreLevel(ActivityItem activityData)
        {
            if (activityData == null)
            {
                return 1;
            }

            const int mod = 100;
            var finishSubItems = activityData.finishSubItems;
            // Starts at 1, so a record with no finished items reports level 1.
            int level = 1;
            foreach (var (taskId, subItem) in finishSubItems)
            {
                if (!subItem.finished)
                {
                    continue;
                }
                // The finished keys are compared as whole IDs and the largest is kept. The group
                // part sits above the level digits, so within one group the largest ID also has
                // the highest level.
                var raw = taskId;
                if (level < raw)
                {
                    level = raw;
                }
            }

            // Strips the group part in the same way as BattlePassScoreRewardLevel: finished keys
            // 1203 and 1207 give 1207 % 100 = 7.
            return level % mod;
        }
        
        /// <summary>
        /// 跨服bp下的进度计分领奖事件， 需要跨服bp独特的反解进度的方式
        /// </summary>
        /// <param name="activityData"></param>
        /// <returns></returns>
        public static int GetKvkBattlePassScoreLevel(this ActivityItem activityData, out int extraLevel)
        {
            extraLevel = 0;
            if (activityData == null)
            {
                return 0;
            }

            // Uses finishProgressItems rather than finishSubItems, and takes each entry's level
            // from its reward config rather than from the ID digits.
            var finishSubItems = activityData.finishProgressItems;
            int level = 0;
            foreach (var (taskId, subItem) in finishSubItems)
            {
                // Keys with no reward entry are skipped, so only configured levels count.
                CActvKVKBPRewardCfg cfg = CActvKVKBPReward.I(taskId);
                if (cfg == null)
                {
                    continue;
                }
                
                if (!subItem.finished)
                {
                    continue;
                }
                if (level < cfg.Level)
                {
                    level = cfg.Level;
                }
            }

            // extraLevel stays 0 unless the activity, its KVKBP entry and its group's max level
            // are all found and the finished level has reached that max.
            CActvOnlineCfg actvCfg = CActvOnline.I(activityData.cfgID);
            if (actvCfg != null)
            {
                CActvKVKBPCfg kvkBPCfg = CActvKVKBP.I(actvCfg.ContentID);
                if (kvkBPCfg != null)
                {
                    if (CActvKVKBPReward.Instance.MaxLevels.TryGetValue(kvkBPCfg.Reward,
                            out var maxLevel) && level >= maxLevel)
                    {
                        // 上面已经达到满级，需要重新计算出额外奖励等级和现在等级
                        CActvKVKBPRewardCfg maxLevelCfg =
                            CActvKVKBPReward.I(NewKvkBattlePassRewardCfgID(kvkBPCfg.Reward, maxLevel));
                        // 已经领取的追加等级数
                        long progressScore = activityData.progressScore - maxLevelCfg.UpgradeTotalCount - maxLevelCfg.LvIntegral;
                        // The surplus is the progress score minus the max level's
                        // UpgradeTotalCount plus one LvIntegral, the same threshold
                        // GetKvkBattlePassScoreLevelByScore uses. A surplus at or below zero
                        // leaves extraLevel at 0.
                        if (progressScore > 0)
                        {
                            // Each further LvIntegral of score adds one extra level, rounded down.
                            // Example: UpgradeTotalCount 9000, LvIntegral 1000 and progressScore
                            // 12500 leave a surplus of 2500, which gives 2 extra levels.
                            extraLevel = (int)Math.Floor(progressScore / (float)maxLevelCfg.LvIntegral);
                        }
                    }
                }
            }

            return level;
        }
        
        /// <summary>
        /// cfgID here is a KVKBP content ID, not an online activity ID. Level i is reached when
        /// score is at least that level's UpgradeTotalCount plus LvIntegral. The loop stops at the
        /// first missing entry or unmet threshold. Example: thresholds of 100 for level 1 and 300
        /// for level 2 give level 1 for a score of 250, and level 0 for a score below 100.
        /// </summary>
        public static int GetKvkBattlePassScoreLevelByScore(int cfgID, int score)
        {
            int level = 0;
            var cfg = CActvKVKBP.I(cfgID);
            if (cfg == null)
            {
                return level;
            }
            if (!CActvKVKBPReward.Instance.MaxLevels.TryGetValue(cfg.Reward,
                    out var maxLevel))
            {
                return level;
            }

            for (int i = 1; i <= maxLevel; i++)
            {
                var listenerCfg = CActvKVKBPReward.I(NewKvkBattlePassRewardCfgID(cfg.Reward, i));
                if (listenerCfg == null)
                {
                    break;
                }

                if (score < listenerCfg.UpgradeTotalCount + listenerCfg.LvIntegral)
                {
                    break;
                }

                level = i;
            }

            return level;
        }

        /// <summary>
        /// 计算跨服战令提升一级的价格
        /// </summary>
        /// <param name="activityData"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static int GetAddKvkBattlePassLevelCostGem(ActivityItem activityData, int level)
        {
            int costGem = 0;
            
            // activityData must be non-null, because kvkBpData is read before any other check. No
            // pass data, or a non-positive level count, costs nothing.
            if (activityData.kvkBpData == null)
            {
                return 0;
            }

            if (level <= 0)
            {
                return 0;
            }

            var actvCfg = CActvOnline.I(activityData.cfgID);
            if (actvCfg == null)
            {
                return 0;
            }
            
            var kvkBpCfg = CActvKVKBP.I(actvCfg.ContentID);
            int groupId = kvkBpCfg?.Reward ?? 0;

            // A group with no max-level entry is treated as having max level 1.
            int maxLevel = CActvKVKBPReward.Instance.MaxLevels.GetValueOrDefault(groupId, 1);
            // The current level and extra levels come from GetKvkBattlePassScoreLevel, so the same
            // finished items and progress score drive both.
            int curLevel = GetKvkBattlePassScoreLevel(activityData, out int extraLevel);

            var curLevelCfg = CActvKVKBPReward.I(NewKvkBattlePassRewardCfgID(groupId, curLevel));
            // The current level's UpgradeTotalPrice plus UpgradePrice is subtracted from the
            // matching sum at the target, so the cost is the difference of the two sums. A missing
            // entry for the current level, such as level 0, counts as 0.
            int lvTotalPrice = curLevelCfg?.UpgradeTotalPrice ?? 0;

            int lvPrice = curLevelCfg == null ? 0 : curLevelCfg.UpgradePrice;


            // 已领取的额外奖励
            int receivedExtraLevel = activityData.kvkBpData.receivedExtraLevel;

            // The target adds the extra levels already earned to the regular level, then adds the
            // requested levels.
            int targetLevel = curLevel + extraLevel + level;
            if (targetLevel <= maxLevel)
            {
                CActvKVKBPRewardCfg levelCfg = CActvKVKBPReward.I(NewKvkBattlePassRewardCfgID(groupId, targetLevel));
                if (levelCfg == null)
                {
                    return 0;
                }
                
                // Within the regular levels, the cost is the difference of the two sums, floored
                // at 0. Example: a current sum of 500 and a target sum of 800 cost 300 gems.
                costGem = levelCfg.UpgradeTotalPrice + levelCfg.UpgradePrice - lvTotalPrice - lvPrice;
                if (costGem < 0)
                {
                    costGem = 0;
                }
            }
            else
            {
                CActvKVKBPRewardCfg maxLevelCfg = CActvKVKBPReward.I(NewKvkBattlePassRewardCfgID(groupId, maxLevel));
                // Past the max level, the cost first covers moving from the current level to the
                // max, which is skipped when the player is already there. It then charges the max
                // level's UpgradePrice for each level beyond the max that was not already received
                // as an extra.
                if (maxLevel > curLevel)
                {
                    costGem += maxLevelCfg.UpgradeTotalPrice + maxLevelCfg.UpgradePrice - lvTotalPrice - lvPrice;
                }

                // Example: current level 8, max 10, no extra or received levels, adding 3. The
                // target is 11, so the cost is the gap from level 8 to 10 plus 1 × the
                // UpgradePrice of level 10.
                costGem += (targetLevel - maxLevel - receivedExtraLevel) * maxLevelCfg.UpgradePrice;
                if (costGem < 0)
                {
                    costGem = 0;
                }
            }

            return costGem;
        }

        /// <summary>
        /// 获取跨服战令alpha， beta服至尊战令额外领取的道具
        /// </summary>
        /// <param name="activityData"></param>
        /// <param name="freeRewardIDs"></param>
        /// <param name="packRewardIDs"></param>
        public static void GetKvkBattlePassExtraLevelRewards(ActivityItem activityData, out List<int> freeRewardIDs, out List<int> packRewardIDs)
        {
            // Called only for extraLevel. The out lists are created right after, so they are
            // non-null on every return path.
            GetKvkBattlePassScoreLevel(activityData, out int extraLevel);
            
            freeRewardIDs = new List<int>();
            packRewardIDs = new List<int>();
            
            var actvCfg = CActvOnline.I(activityData.cfgID);
            if (actvCfg == null)
            {
                return;
            }
            
            var kvkBpCfg = CActvKVKBP.I(actvCfg.ContentID);
            if (kvkBpCfg == null || !CActvKVKBPReward.Instance.MaxLevels.TryGetValue(kvkBpCfg.Reward, out int maxLevel))
            {
                return;
            }

            var levelCfg = CActvKVKBPReward.I(NewKvkBattlePassRewardCfgID(kvkBpCfg.Reward, maxLevel));
            if (levelCfg == null)
            {
                return;
            }

            // Pending free rewards are the extra levels earned minus those already claimed;
            // activityData.kvkBpData must be non-null here. Example: 5 extra levels with 2 claimed
            // give 3 copies of the max level's RewardFree.
            var freeCnt = extraLevel - activityData.kvkBpData.receivedExtraLevel;
            if (freeCnt > 0)
            {
                freeRewardIDs.AddRange(Enumerable.Repeat(levelCfg.RewardFree, freeCnt));
            }
            
            // The paid track keeps its own claimed count, so the free and pack lists can differ in
            // length.
            var packCnt = extraLevel - activityData.kvkBpData.receivedExtraPackLevel;
            if (packCnt > 0)
            {
                packRewardIDs.AddRange(Enumerable.Repeat(levelCfg.RewardPack, packCnt));
            }
        }

        /// <summary>
        /// 获取跨服战令alpha， beta服至尊战令提升等级的奖励
        /// </summary>
        /// <param name="activityData"></param>
        /// <param name="freeRewardIDs"></param>
        /// <param name="packRewardIDs"></param>
        public static void GetKvkBattlePassExtraLevelRewardsWithDiffLevel(ActivityItem activityData, int diffLevel, out List<int> freeRewardIDs, out List<int> packRewardIDs)
        {
            // Both lists are created first, and they stay empty when diffLevel is not positive or
            // any config is missing.
            freeRewardIDs = new List<int>();
            packRewardIDs = new List<int>();

            if (diffLevel > 0)
            {
                var actvCfg = CActvOnline.I(activityData.cfgID);
                if (actvCfg != null)
                {
                    var kvkBpCfg = CActvKVKBP.I(actvCfg.ContentID);
                    if (kvkBpCfg != null &&
                        CActvKVKBPReward.Instance.MaxLevels.TryGetValue(kvkBpCfg.Reward, out int maxLevel))
                    {
                        var levelCfg = CActvKVKBPReward.I(
                            NewKvkBattlePassRewardCfgID(kvkBpCfg.Reward, maxLevel));
                        if (levelCfg != null)
                        {
                            // Every level above the max repeats the max level's rewards, so
                            // diffLevel copies are added to each list.
                            freeRewardIDs.AddRange(Enumerable.Repeat(levelCfg.RewardFree, diffLevel));
                            packRewardIDs.AddRange(Enumerable.Repeat(levelCfg.RewardPack, diffLevel));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取跨服战令alpha， beta服至上战令 一级定量提升，领取的点卷奖励
        /// </summary>
        /// <param name="cfgId"></param>
        /// <param name="fromLevel"></param>
        /// <param name="toLevel"></param>
        /// <param name="freeRewardIDs"></param>
        /// <param name="packRewardIDs"></param>
        public static void GetKvkBattlePassDiffLevelRewards(int cfgId, int fromLevel, int toLevel, out List<int> freeRewardIDs, out List<int> packRewardIDs)
        {
            freeRewardIDs = new List<int>();
            packRewardIDs = new List<int>();
            // cfgId is a KVKBP content ID here.
            var kvkBpCfg = CActvKVKBP.I(cfgId);
            if (kvkBpCfg == null)
            {
                return;
            }
            // A group without a max level is treated as max 1.
            int maxLevel = CActvKVKBPReward.Instance.MaxLevels.GetValueOrDefault(kvkBpCfg.Reward, 1);
            
            // Covers levels fromLevel+1 through toLevel, and levels past the max reuse the max
            // level's rewards. Example: from 8 to 12 with max 10 reads levels 9, 10, 10, 10. A
            // missing entry is skipped, so the lists can be shorter than toLevel - fromLevel. A
            // fromLevel at or above toLevel gives empty lists.
            for (int i = fromLevel + 1; i <= toLevel; ++i)
            {
                var levelCfg = CActvKVKBPReward.I(
                    NewKvkBattlePassRewardCfgID(kvkBpCfg.Reward, Math.Min(maxLevel, i)));
                if (levelCfg != null)
                {
                    freeRewardIDs.Add(levelCfg.RewardFree);
                    packRewardIDs.Add(levelCfg.RewardPack);
                }
            }
        }
        
        /// <summary>
        /// 根据二进制判断是否需要双倍客户端展示
        /// </summary>
        /// <param name="purchased"></param>
        /// <param name="rewardType"></param>
        /// <returns></returns>
        public static bool CheckNeedDouble(int purchased, ActivityBattlePassScoreRewardType rewardType)
        {
            // Only the Free track can show as doubled, and only when the bit with value 4 is set
            // in purchased. purchased 5 (bits 1 and 4) gives true; purchased 3 gives false.
            return rewardType == ActivityBattlePassScoreRewardType.Free && (purchased & 4) > 0;
        }

        /// <summary>
        /// 获取奖励ID
        /// </summary>
        /// <param name="subActivityId"></param>
        /// <param name="rewardType"></param>
        /// <returns></returns>
        public static int GetBattlePassScoreRewardId(int subActivityId, ActivityBattlePassScoreRewardType rewardType)
        {
            // The entry must exist. Any type other than AdvancePack or SuperPack, including Free,
            // takes the FreeReward.
            var cfg = CBattlePassScoreReward.I(subActivityId);
            switch (rewardType)
            {
                case ActivityBattlePassScoreRewardType.AdvancePack:
                    return cfg.AdvanceReward;
                case ActivityBattlePassScoreRewardType.SuperPack:
                    return cfg.SuperReward;
                default:
                    return cfg.FreeReward;
            }
        }

        /// <summary>
        /// 获取BP购买类型和具体档位数值的关系（可能为空）
        /// </summary>
        /// <param name="contentId"></param>
        /// <returns></returns>
        public static Dictionary<ActivityBattlePassScoreRewardType, int> GetBattlePassScoreRewardDict(int contentId)
        {
            // The result is never null: a missing entry or an empty Pack list gives an empty map.
            var listPack = CBattlePassScore.I(contentId)?.Pack;
            Dictionary<ActivityBattlePassScoreRewardType, int> dictPack = new Dictionary<ActivityBattlePassScoreRewardType, int>();

            if ((listPack?.Count ?? 0) <= 0)
            {
                return dictPack;
            }

            // A single pack is the SuperPack. With two or more packs, the first is the AdvancePack
            // and the second the SuperPack, and later entries are ignored.
            if (listPack.Count == 1)
            {
                dictPack.Add(ActivityBattlePassScoreRewardType.SuperPack, listPack[0]);
            }
            else
            {
                dictPack.Add(ActivityBattlePassScoreRewardType.AdvancePack, listPack[0]);
                dictPack.Add(ActivityBattlePassScoreRewardType.SuperPack, listPack[1]);
            }

            return dictPack;
        }

        public static List<ActivityBattlePassScoreRewardType> GetAllBattlePassScoreRewardType(int contentId)
        {
            var listPack = CBattlePassScore.I(contentId)?.Pack;
            List<ActivityBattlePassScoreRewardType> list = new List<ActivityBattlePassScoreRewardType>();
            // Free always comes first. SuperPack follows when any pack exists, and AdvancePack is
            // added only when there are two or more, matching the pack mapping in
            // GetBattlePassScoreRewardDict.
            list.Add(ActivityBattlePassScoreRewardType.Free);

            if ((listPack?.Count ?? 0) <= 0)
            {
                return list;
            }

            list.Add(ActivityBattlePassScoreRewardType.SuperPack);

            if (listPack.Count > 1)
            {
                list.Add(ActivityBattlePassScoreRewardType.AdvancePack);
            }

            return list;
        }

        public static bool CheckBattlePassScoreHasAdvance(int activityCfgId)
        {
            var cfgActivity = CActvOnline.I(activityCfgId);

            // A missing activity or entry leaves listPack null, and the lifted comparison null > 1
            // is false.
            var listPack = CBattlePassScore.I(cfgActivity?.ContentID ?? 0)?.Pack;
            // BP分数目前只有一个付费的包，没有二阶包，只要长度是2就表示有二阶包
            return listPack?.Count > 1;
        }

        /// <summary>
        /// 通过活动配置ID获取跨服活动配置
        /// </summary>
        /// <param name="activityCfgId"></param>
        /// <returns></returns>
        public static CActvKvkCfg GetActvKvkCfgByActivityCfgId(int activityCfgId)
        {
            // A missing activity entry falls back to content ID 0.
            int contentId = CActvOnline.I(activityCfgId)?.ContentID ?? 0;
            return CActvKvk.I(contentId);
        }
        
        public static KvkBattleState GetKvkActivityState(ActivityItem activityItem, out long stateEndTime)
        {
            // A record with no kvk data uses vote hour 0, and a missing activity entry uses
            // content ID 0; the state itself comes from the overload below.
            int voteOpenHour = activityItem.kvkData?.basicData.voteOpenHour ?? 0;
            int kvkCfgId = CActvOnline.I(activityItem.cfgID)?.ContentID ?? 0;
            return GetKvkActivityState(kvkCfgId, activityItem.startTime, activityItem.endTime,
                voteOpenHour, out stateEndTime);
        }

        /// <summary>
        /// 根据传入参数得到当前活动状态
        /// </summary>
        /// <param name="cfgID"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <param name="voteOpenHour"></param>
        /// <param name="stateEndTime"></param>
        /// <returns></returns>
        public static KvkBattleState GetKvkActivityState(int cfgID, long startTime, long endTime,
            int voteOpenHour, out long stateEndTime)
        {
            stateEndTime = 0;

            var cfg = CActvKvk.I(cfgID);
            long now = GameTime.Time;
            // The phases follow one another: each boundary is the previous one plus a configured
            // duration, and the first is shifted by voteOpenHour hours. Example: a
            // PrepareStartTime of 2 hours and a voteOpenHour of 1 put the first boundary 3 hours
            // after startTime. cfg must be non-null.
            long previewStartTime = startTime + cfg.PrepareStartTime + voteOpenHour * GameTime.ONE_HOUR;
            long prepareStartTime = previewStartTime + cfg.PrepareDuration;
            long battleStartTime = prepareStartTime + cfg.BattleDuration;
            long finishStartTime = battleStartTime + cfg.ReviewDuration;
            // Each check includes its boundary, so a time equal to a boundary still reports the
            // earlier state, and stateEndTime is the boundary that ends that state.
            if (now <= previewStartTime)
            {
                stateEndTime = previewStartTime;
                return KvkBattleState.Preview;
            }

            if (now <= prepareStartTime)
            {
                stateEndTime = prepareStartTime;
                return KvkBattleState.Prepare;
            }

            if (now <= battleStartTime)
            {
                stateEndTime = battleStartTime;
                return KvkBattleState.Battle;
            }

            if (now <= finishStartTime)
            {
                stateEndTime = finishStartTime;
                return KvkBattleState.Finish;
            }

            if (now <= endTime)
            {
                stateEndTime = endTime;
                return KvkBattleState.Destroyed;
            }

            // After endTime the state is ActivityEnd, and stateEndTime stays 0.
            return KvkBattleState.ActivityEnd;
        }
        
        /// <summary>
        /// 创建Voyage 可变区域ID
        /// </summary>
        /// <param name="eventGroup"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static int NewActvVoyageEventGroup(int eventGroup, int level)
        {
            // Level fills the hundreds digit, leaving two low digits for event indexes: group 12
            // and level 3 give 12300. Level must stay within 0–9 and indexes below 100 to keep the
            // IDs distinct.
            return eventGroup * 1000 + level * 100;
        }

        /// <summary>
        /// 创建Voyage 可变区域事件ID
        /// </summary>
        /// <param name="newEventGroup"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static int NewActvVoyageEventId(int newEventGroup, int index)
        {
            // Group 12300 with index 5 gives 12305.
            return newEventGroup + index;
        }

        /// <summary>
        /// 通过可变区域RANDOM
        /// </summary>
        /// <param name="eventGroupId"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static int GetActvVoyageEventId(int eventGroupId, int level)
        {
            int newEventGroup = NewActvVoyageEventGroup(eventGroupId, level);
            if (CActvVoyageEvent.Instance.Group2Weights
                    .TryGetValue(newEventGroup, out CListInt64InnerMessage weightList))
            {
                if (weightList.Vals.Count > 0)
                {
                    // The last weight is the top of the draw range, which treats the list as
                    // running totals. Example: weights 10, 30, 60 and a draw of 25 stop the scan
                    // at index 0, which gives event index 1 and ID group + 1. A draw of 5 gives
                    // index 0.
                    float random = RandomUtils.Next(0f, weightList.Vals[weightList.Vals.Count - 1]);
                    int i = weightList.Vals.Count - 1;
                    // Scans down while entries are above the point. i + 1 is then the first
                    // entry above it, which becomes the event index added to the group ID.
                    for (; i >= 0 && weightList.Vals[i] > random; i--)
                    {
                    }

                    return NewActvVoyageEventId(newEventGroup, i + 1);
                }
            }

            // Returns 0 when the group has no weights or an empty weight list.
            return 0;
        }

        /// <summary>
        /// 策划保证可变配置第一个一定是空格（有几率只有一个）
        /// </summary>
        /// <param name="eventGroupId"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static int GetActvVoyageEventGroupFirstId(int eventGroupId, int level)
        {
            int newEventGroup = NewActvVoyageEventGroup(eventGroupId, level);
            if (CActvVoyageEvent.Instance.Group2Ids
                    .TryGetValue(newEventGroup, out CListInt32InnerMessage idList))
            {
                if (idList.Vals.Count > 0)
                {
                    // Returns the first ID in stored order; a missing or empty group gives 0.
                    return idList.Vals[0];
                }
            }

            return 0;
        }

        /// <summary>
        /// 通过教案ID和一个岛屿进度得到岛屿的CCfgId
        /// </summary>
        /// <param name="contentId"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static int GetActvVoyageIsLandCfgId(int contentId, int index)
        {
            var cfg = CActvVoyage.I(contentId);
            if (cfg == null)
            {
                return 0;
            }

            // index is 1-based, so index 1 returns the first island. An index above the group's
            // count, a missing group or a missing voyage entry gives 0, and index must be at least
            // 1.
            if (!CActvVoyageIsland.Instance.Group2Ids.TryGetValue(cfg.IslandGroup, out var info) ||
                info.Vals.Count < index)
            {
                return 0;
            }

            return info.Vals[index - 1];
        }

        /// <summary>
        /// 通过岛屿可变区域得到区域列表
        /// </summary>
        /// <param name="eventGroupId"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static IReadOnlyList<int> GetActvVoyageIsLandEventList(int eventGroupId, int level)
        {
            int eventGroup = NewActvVoyageEventGroup(eventGroupId, level);
            // Returns the group's stored list, or null when the group is absent, so callers must
            // check for null and not only for an empty list.
            if (CActvVoyageEvent.Instance.Group2Ids.TryGetValue(eventGroup, out var info))
            {
                return info.Vals;
            }

            return null;
        }
        
        /// <summary>
        /// 得到活动的捐赠
        /// </summary>
        /// <param name="group"></param>
        /// <param name="day"></param>
        /// <returns></returns>
        public static int GenActivityDonateGroupDayInfo(int group, int day)
        {
            // day must stay below 100: group 4 and day 3 give 403.
            return group * 100 + day;
        }
        
        /// <summary>
        /// 检查捐赠活动是否需要buf
        /// </summary>
        /// <param name="group"></param>
        /// <param name="startTime"></param>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public static bool CheckActivityDonateNeedDay(int group, long startTime, int itemId)
        {
            var utcDateTime = GameTime.GetUtcDateTime();
            var utcStartTime = GameTime.GetUtcDateTime(startTime);

            // Days counts whole elapsed 24-hour spans, and 1 is added, so the first 24 hours after
            // start are day 1. A start at 10:00 with now at 09:00 the next day is still day 1.
            int day = (utcDateTime - utcStartTime).Days + 1;
            if (!CActvDonateItem.Instance.GroupNeedDay2ItemIDs
                    .TryGetValue(GenActivityDonateGroupDayInfo(group, day), out CDictInt32Int32InnerMessage info))
            {
                return false;
            }

            // True only when the item is listed for this group and day.
            return info.Vals.ContainsKey(itemId);
        }
        
        /// <summary>
        /// 计算活动的实际捐赠分数
        /// </summary>
        /// <param name="startTime"></param>
        /// <param name="donateItemCfgId"></param>
        /// <param name="actvDonateScoreAdd"></param>
        /// <param name="contentId"></param>
        /// <returns></returns>
        public static long GetActivityDonateItemScore(long startTime, int donateItemCfgId, long actvDonateScoreAdd, int contentId)
        {
            var itemCfg = CActvDonateItem.I(donateItemCfgId);
            var cfg = CActvDonate.I(contentId);
            if (itemCfg == null || cfg == null)
            {
                return 0;
            }

            // A non-positive bonus means no scaling. Otherwise the bonus is in ten-thousandths, so
            // 12000 means ×1.2, and values under 10000 lower the score.
            double addScale = actvDonateScoreAdd <= 0 ? 1 :actvDonateScoreAdd / 10000.0;
            bool isNeedDay = CheckActivityDonateNeedDay(itemCfg.ItemGroup, startTime, itemCfg.ItemID);
            // The base of 10000 means ×1. On a day that lists this item, the content's
            // AdditionBuff is added in the same units.
            long buffScale = 10000;
            if (isNeedDay)
            {
                buffScale += cfg.AdditionBuff;
            }

            // Example: DonateScore 50, a bonus of 12000 and an AdditionBuff of 5000 on a listed
            // day give 50 × 1.2 × 15000 / 10000 = 90. Math.Round uses its default midpoint rule,
            // which rounds to even.
            return (long)Math.Round(itemCfg.DonateScore * addScale * buffScale / 10000.0);
        }
        
        /// <summary>
        /// 挖矿跟随海姆三个
        /// </summary>
        /// <param name="activityID"></param>
        /// <param name="dwarfParamID"></param>
        /// <returns></returns>
        public static List<int> GetDwarfFollowIDs(int activityID, int dwarfParamID)
        {
            // activityID is an online activity ID. The list returned on a missing entry or group
            // is empty, never null.
            var followIDs = new List<int>();
            CActvOnlineCfg exerciseCfg = CActvOnline.I(activityID);
            if (exerciseCfg == null)
            {
                return followIDs;
            }

            if (!CActvSaveDwarves.Instance.GroupInfos.TryGetValue(exerciseCfg.ContentID,
                    out CListInt32InnerMessage info))
            {
                return followIDs;
            }

            // Collects the FallowShip of entries in group order, up to but not including the first
            // entry whose Parameter1 equals dwarfParamID. With no match, every entry is included;
            // null entries are skipped.
            foreach (int id in info.Vals)
            {
                var cfg = CActvSaveDwarves.I(id);
                if (cfg != null)
                {
                    if (cfg.Parameter1 == dwarfParamID)
                    {
                        break;
                    }

                    followIDs.Add(cfg.FallowShip);
                }
            }

            return followIDs;
        }

        /// <summary>
        /// 盲盒跳抽一个10连抽的价格（10抽*个10钻石 + 剩余 * 每次1个钻石）
        /// </summary>
        /// <param name="count"></param>
        /// <param name="oneNeedNum"></param>
        /// <param name="tenNeedNum"></param>
        /// <returns></returns>
        public static int LuckyNeedItemNum(this int count, int oneNeedNum, int tenNeedNum)
        {
            // Non-positive counts cost nothing.
            if (count <= 0)
            {
                return 0;
            }

            // Full sets of ten are charged at the ten-pull price and the remainder at the single
            // price: 23 pulls with prices 1 and 9 cost 2 × 9 + 3 × 1 = 21.
            return count / 10 * tenNeedNum + count % 10 * oneNeedNum;
        }
        
        public static string  GetActivityKvkTempleName(int kvkCfgId)
        {
            // kvkCfgId must exist; its KVKTempleName is passed to LocalizationMgr.Get.
            var cfg = CActvKvk.I(kvkCfgId);
            return LocalizationMgr.Get(cfg.KVKTempleName);
        }
        
        /// <summary>
        /// 活动中的配置
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="cfgId"></param>
        /// <returns></returns>
        public static IUnitConfigBase GetActivityUnitConfig(long activityId, int cfgId)
        {
            // actvCfg must exist, because ActvType is read without a check.
            var actvCfg = CActvOnline.I(cfgId);
            switch (actvCfg.ActvType)
            {

                case ActivityConst.Exercise:
                {
                    // Exercise activities resolve to the monster named by their exercise entry.
                    CActvExerciseCfg exerciseCfg = CActvExercise.I(GetActvExerciseID(cfgId));
                    return CUnitConfigMonster.I(exerciseCfg.MonsterID);
                }
                case ActivityConst.ShipEquipSell:
                {
                    // Ship-equip sell activities ask the player's ActivityMeta for the monster ID
                    // tied to this activity instance, which is why activityId is needed in
                    // addition to cfgId.
                    var activityMeta = G.Player.GetMeta<ActivityMeta>();
                    int maxShipCfgId = activityMeta.GetShipEquipMonsterId(activityId, out _);
                    return CUnitConfigMonster.I(maxShipCfgId);
                }
                // These two type values return null without the error report below.
                case 32:
                case 53:
                {
                    return null;
                }
            }

            // Any other type reaches this report and returns null.
            D.I?.ErrorFormat("GetActivityUnitConfig: activityId={0}, cfgId={1}, actvType={2}",
                activityId, cfgId, actvCfg.ActvType);
            return null;
        }

        public static int GetShipEquipExerciseSkillID(int activityCfgId, int curStage, out int nextSkillId)
        {
            nextSkillId = 0;
            
            var cfg = GetShipEquipSellCfg(activityCfgId);
            if (cfg == null)
            {
                return 0;
            }
            
            var termCfg = CShipTerm.I(cfg.ShipTerm);
            // The current stage's skill uses curStage + 1 as the second argument and the next
            // skill uses curStage + 2, so curStage 0 asks for 1 and 2. termCfg must exist.
            int skillCfgID = HeroUtils.GenHeroSkillID(termCfg.Skill, curStage + 1);
            nextSkillId = HeroUtils.GenHeroSkillID(termCfg.Skill, curStage + 2);
            // nextSkillId becomes 0 when CHeroSkill has no entry for it. The current skill ID is
            // returned without such a check.
            if (!CHeroSkill.ContainsKey(nextSkillId))
            {
                nextSkillId = 0;
            }

            return skillCfgID;
        }
        
        public static int GetShipEquipIdInPack(long packId)
        {
            var giftMeta = G.Player.GetMeta<GiftMeta>();
            // Resolves the pack instance to its gift config ID and then to the CPack entry. A
            // missing entry previews content 0.
            int giftCfgId = giftMeta.GetGiftCfgID(packId);
            var giftCfg = CPack.I(giftCfgId);
            
            var items = EndowHelper.GetPreviewEndowItems(giftCfg?.Content ?? 0, false);
            // Returns the ShipEquipCfgID of the first previewed item with itemType 1 whose item
            // config has Type 17, or 0 when none matches.
            foreach (var item in items)
            {
                if (item.itemType == 1)
                {
                    var cfg = UIHelper.GetItemCfgByID(item.ID);
                    if (cfg != null && cfg.Type == 17) // shipEquip
                    {
                        return cfg.ShipEquipCfgID;
                    }
                }
            }

            return 0;
        }
        
        public static List<int> GetRankReward(int rankID)
        {
            var rewards = new List<int>();

            // Non-positive rank IDs, ranks whose MailID is not positive and ranks with no reward
            // slots all give an empty list. CRankCfg must have an entry for rankID.
            if (rankID <= 0)
            {
                return rewards;
            }

            if (CRankCfg.I(rankID).MailID <= 0)
            {
                return rewards;
            }

            var rankTypeRewardIds = CRankRewardSlotCfg.Instance.RankTypeRewardIds.GetValueOrDefault(rankID);
            if (rankTypeRewardIds == null)
            {
                return rewards;
            }

            // Keeps each positive RewardID once, in slot order. Missing slot entries count as 0
            // and are dropped.
            foreach (var id in rankTypeRewardIds.Vals)
            {
                int reward = CRankRewardSlotCfg.I(id)?.RewardID ?? 0;
                if (reward > 0 && !rewards.Contains(reward))
                {
                    rewards.Add(reward);
                }
            }

            return rewards;
            
        }
        /// <summary>
        /// 获取活动当前的额外奖励ID
        /// </summary>
        /// <returns></returns>
        public static int GetActivityExtraRewardCfgId()
        {
            var cfg = CExtraReward.Instance;
            if (cfg.OpenIds.Count == 0) return 0;
            long now = GameTime.Time;
            // Returns the first ID, in OpenIds order, whose StartTs..EndTs window contains now,
            // with both ends included. Returns 0 when no window is open or the list is empty.
            foreach (int key in cfg.OpenIds)
            {
                var single = CExtraReward.I(key);
                // 如果是开启时间
                if (single.StartTs <= now && single.EndTs >= now)
                {
                    return key;
                }
            }

            return 0;
        }

        /// <summary>
        /// 雷达怪和特殊怪的额外奖励
        /// </summary>
        /// <param name="monsterType"></param>
        /// <returns></returns>
        public static int GetActivityMonsterExtraRewardCfg(int monsterType)
        {
            int cfg = GetActivityExtraRewardCfgId();
            if (cfg == 0) return cfg;

            // The active extra-reward ID is returned only if it defines a reward for this monster
            // type; otherwise the result is 0.
            if (!CExtraReward.I(cfg).MonsterTypeExtraRewards.ContainsKey(monsterType))
            {
                return 0;
            }

            return cfg;
        }
        
        /// <summary>
        /// 获取驻军拜访活动额外奖励
        /// </summary>
        /// <returns></returns>
        public static int GetActivityVisitExtraRewardId()
        {
            int cfgId = GetActivityExtraRewardCfgId();
            if (cfgId != 0)
            {
                // Returns the VisitReward of the entry open now, or 0 when no entry is open.
                return CExtraReward.I(cfgId).VisitReward;
            }

            return 0;
        }
        
        /// <summary>
        /// 获取集结打额外奖励
        /// </summary>
        /// <returns></returns>
        public static int GetActivityRallyMonsterExtraRewardId()
        {
            // Uses the Holy monster type.
            int monsterType = (int) CombatTroops.Enumerate.MonsterType.Holy;
            var cfgId = GetActivityMonsterExtraRewardCfg(monsterType);
            
            if (cfgId == 0)
            {
                return 0;
            }

            // The indexer is reached only after GetActivityMonsterExtraRewardCfg found this key,
            // so the lookup has an entry.
            return CExtraReward.I(cfgId).MonsterTypeExtraRewards[monsterType];
        }
    }
}
