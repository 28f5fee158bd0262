/*
 * Static helpers for several activities, all reading config tables and the game clock. The
 * daily-rank methods share one rule: ranking starts one day after the activity start time, and
 * stages of ActvDailyRankStageDuration are counted from there. The stage number then picks a rank
 * type from the content's list, repeating through that list. The transport methods keep a master
 * troop dictionary, a per-player index and a per-quality-layer index of plunderable troops in
 * step: InitTransportShipInfo builds the two indexes, UpdateTransportShipInfo and
 * TransportEscortEnd keep them current, and MatchTransportShip draws targets from the quality
 * layers and adds robots when there are too few. The escort-troop methods record which heroes,
 * soldiers and ships are already committed to escorts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameCommon.Random;

namespace GameCommon.Activity
{
    public static class ActivityHotfixUtils
    {
        public static bool CheckGuildRewardLegal(int activityCfgId, int guildRewardId)
        {
            // A missing activity config falls back to group key 0, so the reward only passes if
            // that group exists and lists the id.
            var cfg = CActvOnline.I(activityCfgId);
            if (!CGuideScroll.Instance.Group2IdDict.TryGetValue(cfg?.GuideScroll ?? 0, out CDictInt32BoolInnerMessage rewardIds))
                return false;
            return rewardIds.Vals.ContainsKey(guildRewardId);
        }

        /// <summary> 幸运转盘 </summary>
        public static int GetLuckWheelFreeCount(ActivityLuckyWheelData data, int contentId)
        {
            // A player gets one free spin a day unless the content disables it. A null data object
            // compares as not greater than zero, so it still yields 1.
            var cfg = CActvLuckyWheel.I(contentId);
            if (cfg == null)
                return 0;
            if (cfg.CloseDailyFree)
                return 0;
            return data?.dailyUsedFreeCount > 0 ? 0 : 1;
        }

        /// <summary> 排行榜排序 </summary>
        public static int CompareDailyRankPlayerInfo(ActivityDailyRankPlayerInfo a, ActivityDailyRankPlayerInfo b)
        {
            // 分数高→低，先得分先排 → 玩家ID小→大
            if (a.score != b.score)
                return b.score.CompareTo(a.score);
            // Equal scores are ordered by the earlier score update first. The player id is the
            // last tie-breaker, so no two distinct players compare as equal.
            if (a.updateScoreTime != b.updateScoreTime)
                return a.updateScoreTime.CompareTo(b.updateScoreTime);
            return a.playerId.CompareTo(b.playerId);
        }

        /// <summary> 获取每日英雄赛季排名 step代表几阶段 type代表分组 </summary>
        public static (int step, int type) GetDailyRankTypeAndStep(
            long startTime,
            int activityCfgId)
        {
            // 活动开始后才可查看,第一天为开服服务器排行榜的第一天
            var actvStartTime = startTime + GameTime.ONE_DAY;
            // Example with stage length L: at actvStartTime + 2.5L the division gives 2, so step
            // is 3. Stages are numbered from 1.
            var time = GameTime.Time;
            if (time < actvStartTime)
                return (0, 0);
            var step = (int)((time - actvStartTime) / CConstCfg.Instance.ActvDailyRankStageDuration) + 1;
            var type = GetDailyRankType(step, activityCfgId);
            // A step with no configured rank type is reported as (0, 0), the same as a rank that
            // has not started.
            return type > 0 ? (step, type) : (0, 0);
        }

        /// <summary> 获取排行榜阶段 1为第一天 根据不同周几获取 </summary>
        public static int GetDailyRankType(int step, int activityCfgId)
        {
            // Steps are numbered from 1, so zero or negative steps have no type.
            if (step <= 0)
                return 0;
            var cfg = CActvOnline.I(activityCfgId);
            var contentId = cfg?.ContentID ?? 0;
            if (!CActvDailyRank.Instance.ContentId2IDs.TryGetValue(contentId, out var cActvDailyRank))
                return 0;
            var types = cActvDailyRank.Vals;
            if (types.Count <= 0)
                return 0;
            // The type list repeats. With types [4, 7], step 1 gives 4, step 2 gives 7 and step 3
            // gives 4 again.
            var typeIndex = (step - 1) % types.Count;
            return cActvDailyRank.Vals[typeIndex];
        }

        /// <summary> 获取一个下次刷新下次刷新时间 </summary>
        public static long GetNextRefreshRankTime(long startTime)
        {
            // 活动开始后才可查看,第一天为开服服务器排行榜的第一天
            var actvStartTime = startTime + GameTime.ONE_DAY;
            // Before ranking begins, the first refresh is the moment ranking opens.
            var time = GameTime.Time;
            if (time < actvStartTime) // 未开始
                return actvStartTime;
            var step = (int)((time - actvStartTime) / CConstCfg.Instance.ActvDailyRankStageDuration) + 1;
            // This returns the end of the current stage. With stage length L and time at
            // actvStartTime + 2.5L, step is 3 and the result is actvStartTime + 3L.
            return step * CConstCfg.Instance.ActvDailyRankStageDuration + actvStartTime;
        }

        /// <summary> 获取今天开始的是第几阶段 </summary>
        public static int GetTodayFirstDailyStep(
            long startTime,
            int activityCfgId)
        {
            // Returns 0 when the activity has no configured rank types, matching GetDailyRankType.
            var cfg = CActvOnline.I(activityCfgId);
            var contentId = cfg?.ContentID ?? 0;
            if (!CActvDailyRank.Instance.ContentId2IDs.TryGetValue(contentId, out var cActvDailyRank))
                return 0;
            var types = cActvDailyRank.Vals;
            if (types.Count <= 0)
                return 0;
            // 活动开始后才可查看,第一天为开服服务器排行榜的第一天
            var actvStartTime = startTime + GameTime.ONE_DAY;
            // This uses the start of today rather than the current time, so it gives the stage
            // that was running when the day began.
            return (int)((GameTime.GetUtcTimestamp(GameTime.Today) - actvStartTime) / CConstCfg.Instance.ActvDailyRankStageDuration) + 1;
        }

        /// <summary> 获取玩家今日排行榜id </summary>
        public static int GetRankId(
            ActivityDailyRankPlayerInfo playerInfo,
            long activityStartTime,
            int activityCfgId)
        {
            // The player's group id counts as a rank id only while a rank type is active.
            // Otherwise, or when the player has no positive group, the result is 0.
            var dailyRankInfo = GetDailyRankTypeAndStep(activityStartTime, activityCfgId);
            if (dailyRankInfo.type <= 0)
                return 0;
            if (playerInfo.groupId <= 0)
                return 0;
            return playerInfo.groupId;
        }

        // 英雄成长之路活动任务进度
        public static long GetHeroChampionRoadScore(ActivityHeroChampionRoadData heroChampionRoadData, int contentId)
        {
            // An unknown content id scores 0.
            var cfg = CActvHeroChampionRoad.I(contentId);
            if (cfg == null)
                return 0;
            // The score is a weighted sum plus a flat bonus. With atkNum 3 × 10, defNum 2 × 5,
            // actionTotalNum 4 × 1 and addScore 6, the result is 30 + 10 + 4 + 6 = 50.
            return heroChampionRoadData.atkNum * cfg.AtkCoefficient +
                   heroChampionRoadData.defNum * cfg.DefCoefficient +
                   heroChampionRoadData.actionTotalNum * cfg.ActCoefficient +
                   heroChampionRoadData.addScore;
        }

        /// <summary>
        /// Packs a group id and a level into one id, and GetChapterInfoLevel reverses it. Group 12,
        /// level 7 gives 120007. The round trip only holds for levels below 10000.
        /// </summary>
        public static int GetChapterInfoId(int contentGroupId, int level)
        {
            return contentGroupId * 10000 + level;
        }

        public static int GetChapterInfoLevel(int ChapterInfoId)
        {
            // Recovers the level part of an id built by GetChapterInfoId: 120007 % 10000 gives 7.
            return ChapterInfoId % 10000;
        }

        /// <summary>
        /// Returns 0 when the route config or its chapter group is missing.
        /// </summary>
        public static int GetMaxRouteLevel(int contentId)
        {
            var cfg = CActvHeroUpRoute.I(contentId);
            if (cfg == null)
                return 0;
            if (!CChapterInfo.Instance.Group2Ids.TryGetValue(cfg.ChapterContent, out CListInt32InnerMessage chapterInfoIds))
                return 0;
            // Takes the last id in the chapter group as the highest one, and uses its level part
            // as the key into Group2MaxLevel.
            var maxChapterInfoId = chapterInfoIds.Vals[chapterInfoIds.Vals.Count - 1];
            var maxLevel = maxChapterInfoId % 10000;
            return CRouteLevels.Instance.Group2MaxLevel[maxLevel];
        }

        /// <summary> 标准 获取可提升强化id </summary>
        public static int GetActivityHeroUpRouteStrengthen(int groupId, int starLevel)
        {
            // Returns 0 for an unknown or empty group.
            var dict = CHeroStrengthen.Instance.GroupIDs.GetValueOrDefault(groupId); // ID从小到大
            if (dict == null || dict.Vals.Count == 0)
                return 0;
            // The first config in list order whose UnlockLevel the star level has reached is
            // returned, so list order decides which of several eligible ids wins.
            foreach (var id in dict.Vals)
            {
                var cfg = CHeroStrengthen.I(id);
                if (starLevel >= cfg.UnlockLevel)
                    return cfg.ID;
            }
            return 0;
        }

        // 是否是最后一关
        public static bool CheckIsFinalLevel(int level)
        {
            // A level counts as final when it is a multiple of 10, for example 10, 20 or 30.
            return level % 10 == 0;
        }

        // ID=1	免费护船次数	5 修改为 免费护送的次数
        public static int GetTransportEscortLimit(long escortLimit, int contentId)
        {
            // The configured free escort count plus the granted bonus. An unknown content id gives
            // a base of 0.
            return (CActvTransport.I(contentId)?.EscortFree ?? 0) + (int)escortLimit; // 免费次数
        }

        // ID=2	护送护送时间消耗减少	20	每增加1护送免费次数后，护送时间减少X分钟
        public static long GetTransportEscortTimesConSume(long escortTimesConSume, int contentId)
        {
            // Each bonus point takes one minute off the configured escort time: 2 points subtract
            // 2 × 60 × 1000 = 120000 from EscortTime.
            return (CActvTransport.I(contentId)?.EscortTime ?? 0) - escortTimesConSume * 60 * 1000;
        }

        // ID=3	拦截舰船限制increase	1	每增加X点免费护送次数之后，可主动拦截舰船的次数默认3是之外的次数。（4++）
        public static int GetTransportShipPlundered(long transportShipPlundered, int contentId)
        {
            // The configured plunder count plus the bonus count.
            return (CActvTransport.I(contentId)?.PlunderFrequency ?? 0) + (int)transportShipPlundered;
        }

        // ID=4	派遣舰船次数increase	1	每增加X点免费护送次数后，派遣舰船的次数从2变为
        public static int GetTransportConcurrentEscortTimes(long concurrentEscortTimes, int contentId)
        {
            // The configured number of escorts that can run at once, plus the bonus count.
            return (CActvTransport.I(contentId)?.EscortFrequency ?? 0) + (int)concurrentEscortTimes;
        }

        // 判断是否要分层匹配
        private const int PlayerMatchQuality = 3;
        /// <summary>
        /// Splits ships into layer 0 (quality below 3) and layer 1 (quality 3 and above). Unknown
        /// ship ids give -1, which callers skip.
        /// </summary>
        public static int GetTransportQualityLayering(int shipId)
        {
            var cfg = CActvTransportShip.I(shipId);
            if (cfg == null)
                return -1;
            return cfg.Quality < PlayerMatchQuality ? 0 : 1;
        }

        /// <summary>
        /// Rebuilds the plunderable index from scratch. Troops already plundered twice or with an
        /// unknown ship are left out. This version does not check end times.
        /// </summary>
        public static void UpdateTransportShipInfo(Dictionary<long, ServerActivityTransportPlayerTroopInfo> troopInfos, ref Dictionary<int, Dictionary<long, ServerActivityTransportPlayerTroopInfo>> canPlunderTroopInfos)
        {
            canPlunderTroopInfos.Clear();
            foreach (var (key, info) in troopInfos)
            {
                if (info.plunderInfo.Count >= 2)
                    continue;
                var qualityLayering = GetTransportQualityLayering(info.transportShipId);
                if (qualityLayering < 0)
                    continue;
                if (!canPlunderTroopInfos.TryGetValue(qualityLayering, out var tempTroopInfos))
                {
                    tempTroopInfos = new Dictionary<long, ServerActivityTransportPlayerTroopInfo>();
                    canPlunderTroopInfos[qualityLayering] = tempTroopInfos;
                }
                tempTroopInfos[key] = info;
            }
        }

        // 匹配护送船只
        // 1先匹配前3品质，如果不够，再匹配成精英及其以上品质
        public static List<ServerActivityTransportPlayerTroopInfo> MatchTransportShip(long playerId, long power, long unionId, Dictionary<int, Dictionary<long, ServerActivityTransportPlayerTroopInfo>> canPlunderTroopInfos, int contentId)
        {
            // Up to 2 targets come from the higher-quality layer first, then the lower layer fills
            // up to 5 in total, with robots making up any shortfall. If layer 1 yields 1 troop,
            // layer 0 is asked for 4. A missing layer is read as an empty dictionary.
            var resTroops = MatchTransportShipByQuality(playerId, 2, power, unionId, canPlunderTroopInfos.GetValueOrDefault(1, new Dictionary<long, ServerActivityTransportPlayerTroopInfo>()), contentId);
            resTroops.AddRange(MatchTransportShipByQuality(playerId, 5 - resTroops.Count, power, unionId, canPlunderTroopInfos.GetValueOrDefault(0, new Dictionary<long, ServerActivityTransportPlayerTroopInfo>()), contentId, true));
            return resTroops;
        }

        /// <summary>
        /// The passed layer dictionary is changed: finished or twice-plundered troops are removed
        /// from it for good.
        /// </summary>
        private static List<ServerActivityTransportPlayerTroopInfo> MatchTransportShipByQuality(long playerId, int needNum, long power, long unionId, Dictionary<long, ServerActivityTransportPlayerTroopInfo> plunderTroopInfos, int contentId, bool addRobot = false)
        {
            var resTroops = new List<ServerActivityTransportPlayerTroopInfo>();
            var time = GameTime.Time;
            // 先从已经结束或者已被劫两次的删掉
            foreach (var key in plunderTroopInfos.Where(kvp => kvp.Value.endTime <= time || !(kvp.Value.plunderInfo.Count < 2)).Select(kvp => kvp.Key).ToList())
            {
                plunderTroopInfos.Remove(key);
            }
            // Excluded from the pick are the player's own troops, troops this player has already
            // plundered, and troops from the player's union when the player has one.
            var resKeys = plunderTroopInfos.Where(kvp => kvp.Value.playerId != playerId && !kvp.Value.plunderInfo.ContainsKey(playerId) &&
                                                         !(unionId > 0 && kvp.Value.unionId == unionId)).Select(kvp => kvp.Key).ToList();
            var hashSet = new HashSet<long>();
            // With more candidates than needed, random indexes are drawn until needNum distinct
            // keys are collected. Otherwise every candidate is taken.
            if (resKeys.Count > needNum)
            {
                do
                {
                    var index = RandomUtils.Next(0, resKeys.Count);
                    if (!hashSet.Contains(resKeys[index]))
                    {
                        hashSet.Add(resKeys[index]);
                    }
                } while (hashSet.Count < needNum);
            }
            else
            {
                hashSet.UnionWith(resKeys);
            }
            foreach (var l in hashSet)
            {
                resTroops.Add(plunderTroopInfos[l]);
            }
            // Robots are only added in the lower-layer pass, so a short higher layer is made up by
            // the lower layer, not by robots.
            if (addRobot && resTroops.Count < needNum)
            {
                resTroops.AddRange(TransportMatchRobots(needNum - resTroops.Count, power, contentId));
            }
            return resTroops;
        }

        /// <summary>
        /// Picks a ship id for an escort. Returns 0 when the config or group is missing.
        /// </summary>
        public static int RandomTransportEscortShip(int refreshTransportShipCount, int transportCfgId)
        {
            var cfg = CActvTransport.I(transportCfgId);
            if (cfg == null)
                return 0;

            int ShipId;
            // Once the refresh count plus one reaches ShipQualityRefreshFrequency, the pick is
            // uniform from the legendary group. With a frequency of 5, the call with
            // refreshTransportShipCount 4 forces a legend.
            if (refreshTransportShipCount + 1 >= cfg.ShipQualityRefreshFrequency)
            {
                // 刷出传说
                if (!CActvTransportShip.Instance.GroupLegends.TryGetValue(cfg.TransportShip, out CListInt32InnerMessage shipIdGroup))
                    return 0;
                ShipId = shipIdGroup.Vals[RandomUtils.Next(0, shipIdGroup.Vals.Count)];
            }
            else
            {
                if (!CActvTransportShip.Instance.GroupInfos.TryGetValue(cfg.TransportShip, out CGroupInfo shipIdGroup))
                    return 0;
                var start = 0;
                // Weights hold running totals, so the last entry is the total weight. With weights
                // [30, 70, 100], a draw of 45 first exceeds 70 at index 1, so IDs[1] is chosen.
                var end = shipIdGroup.Weights[shipIdGroup.Weights.Count - 1];
                var random = RandomUtils.Next(start, end);
                ShipId = 0;
                for (var i = 0; i < shipIdGroup.IDs.Count; i++)
                {
                    // An IDs list longer than Weights ends the pick with 0.
                    if (i >= shipIdGroup.Weights.Count)
                        return 0;
                    if (shipIdGroup.Weights[i] > random)
                    {
                        ShipId = shipIdGroup.IDs[i];
                        break;
                    }
                }
            }
            return ShipId;
        }

        /// <summary>
        /// Finishes an escort and removes the troop from the master dictionary and both indexes.
        /// Returns the error codes for an unknown troop or one still under way.
        /// </summary>
        public static ErrorCode TransportEscortEnd(long troopId, IDictionary<long, ServerActivityTransportPlayerTroopInfo> troopInfos, ref Dictionary<int, Dictionary<long, ServerActivityTransportPlayerTroopInfo>> canPlunderTroopInfos, ref Dictionary<long, Dictionary<long, ServerActivityTransportPlayerTroopInfo>> playerTroopInfos)
        {
            if (!troopInfos.ContainsKey(troopId))
                return ErrCode.ActivityTransportShipNoTroopId;
            var info = troopInfos[troopId];
            // The troop is removed from troopInfos only after the end-time check, so a call that
            // returns NotEnd leaves it in troopInfos and in the player and plunder indexes.
            if (info.endTime > GameTime.Time)
                return ErrCode.ActivityTransportEscortShipNotEnd;
            troopInfos.Remove(troopId);
            if (playerTroopInfos.TryGetValue(info.playerId, out var tempTroops))
            {
                tempTroops.Remove(troopId);
            }
            // 劫持removes
            var quality = GetTransportQualityLayering(info.transportShipId);
            if (canPlunderTroopInfos.TryGetValue(quality, out var tempTroops1))
            {
                tempTroops1.Remove(troopId);
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Writes one troop update into the master dictionary and both indexes. Infos with no
        /// positive troop id are ignored.
        /// </summary>
        public static void UpdateTransportShipInfo(ServerActivityTransportPlayerTroopInfo info, IDictionary<long, ServerActivityTransportPlayerTroopInfo> troopInfos, ref Dictionary<int, Dictionary<long, ServerActivityTransportPlayerTroopInfo>> canPlunderTroopInfos, ref Dictionary<long, Dictionary<long, ServerActivityTransportPlayerTroopInfo>> playerTroopInfos)
        {
            if ((info?.troopId ?? 0) <= 0)
                return;
            if (!playerTroopInfos.TryGetValue(info.playerId, out var tempTroopInfos))
            {
                tempTroopInfos = new Dictionary<long, ServerActivityTransportPlayerTroopInfo>();
                playerTroopInfos[info.playerId] = tempTroopInfos;
            }
            // 删掉可以护送的
            if (info.startTime <= 0 || info.plunderInfo.Count >= 2 || info.endTime <= GameTime.Time)
            {
                // The indexes are cleaned up only if the troop was already known, and the stored
                // ship id decides which layer to clear.
                if (troopInfos.TryGetValue(info.troopId, out ServerActivityTransportPlayerTroopInfo lastInfo))
                {
                    tempTroopInfos.Remove(info.troopId);

                    var qualityLayering = GetTransportQualityLayering(lastInfo.transportShipId);
                    if (canPlunderTroopInfos.TryGetValue(qualityLayering, out var toremoveTroopInfos))
                    {
                        toremoveTroopInfos.Remove(info.troopId);
                    }
                }
                // A troop that never started is dropped entirely. A finished or fully plundered
                // one stays in the master dictionary with its new data, but is no longer in the
                // indexes.
                if (info.startTime <= 0)
                {
                    troopInfos.Remove(info.troopId);
                }
                else
                {
                    troopInfos[info.troopId] = info;
                }
                return;
            }

            // An active, plunderable troop is inserted or replaced in all three collections under
            // the same troop id.
            troopInfos[info.troopId] = info;
            tempTroopInfos[info.troopId] = info;

            var newqualityLayering = GetTransportQualityLayering(info.transportShipId);
            if (!canPlunderTroopInfos.TryGetValue(newqualityLayering, out Dictionary<long, ServerActivityTransportPlayerTroopInfo> newtempTroopInfos))
            {
                newtempTroopInfos = new Dictionary<long, ServerActivityTransportPlayerTroopInfo>();
                canPlunderTroopInfos[newqualityLayering] = newtempTroopInfos;
            }
            newtempTroopInfos[info.troopId] = info;
        }

        /// <summary>
        /// Every troop goes into its player's index. Only started, unfinished troops plundered
        /// fewer than twice go into the layer index. The others are removed from it in case they
        /// were already there.
        /// </summary>
        public static void InitTransportShipInfo(IDictionary<long, ServerActivityTransportPlayerTroopInfo> troopInfos, ref Dictionary<int, Dictionary<long, ServerActivityTransportPlayerTroopInfo>> canPlunderTroopInfos, ref Dictionary<long, Dictionary<long, ServerActivityTransportPlayerTroopInfo>> playerTroopInfos)
        {
            foreach (var info in troopInfos.Values)
            {
                if (!playerTroopInfos.TryGetValue(info.playerId, out var tempTroopInfos))
                {
                    tempTroopInfos = new Dictionary<long, ServerActivityTransportPlayerTroopInfo>();
                    playerTroopInfos[info.playerId] = tempTroopInfos;
                }
                tempTroopInfos[info.troopId] = info;
                if (info.startTime <= 0 || info.plunderInfo.Count >= 2 || info.endTime <= GameTime.Time)
                {
                    var qualityLayering = GetTransportQualityLayering(info.transportShipId);
                    if (canPlunderTroopInfos.TryGetValue(qualityLayering, out var toremoveTroopInfos))
                    {
                        toremoveTroopInfos.Remove(info.troopId);
                    }
                    continue;
                }

                var qualityLayering1 = GetTransportQualityLayering(info.transportShipId);
                if (!canPlunderTroopInfos.TryGetValue(qualityLayering1, out var tempTroopInfos1))
                {
                    tempTroopInfos1 = new Dictionary<long, ServerActivityTransportPlayerTroopInfo>();
                    canPlunderTroopInfos[qualityLayering1] = tempTroopInfos1;
                }
                tempTroopInfos1[info.troopId] = info;
            }
        }

        /// <summary>
        /// The checks run in a fixed order: an unknown troop, a finished escort, the two-plunder
        /// limit, already plundered by this player, then same union. The first failure decides the
        /// error code.
        /// </summary>
        public static ErrorCode CheckTransportPlunderShip(IDictionary<long, ServerActivityTransportPlayerTroopInfo> troopInfos, long troopId, long playerId, long unionId)
        {
            if (!troopInfos.ContainsKey(troopId))
                return ErrCode.ActivityTransportShipNoTroopId;

            var info = troopInfos[troopId];

            if (info.endTime <= GameTime.Time)
                return ErrCode.ActivityTransportShipIsCompleted;
            if (info.plunderInfo.Count >= 2)
                return ErrCode.ActivityTransportShipPlunderLimit;
            if (info.plunderInfo.ContainsKey(playerId))
                return ErrCode.ActivityTransportShipPlundered;
            if (info.unionId != 0 && info.unionId == unionId)
                return ErrCode.ActivityTransportRevengePlayerIsSameUnion;
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// The escort reward minus each plunder's loss. Only items that also appear in the escort
        /// reward are reduced.
        /// </summary>
        public static List<EndowItemData> GetEscortReward(int transportShipId, int plunderNum)
        {
            var emptyRes = new List<EndowItemData>();
            var cfg = CActvTransportShip.I(transportShipId);
            if (cfg == null)
                return emptyRes;
            var rewards = new List<EndowItemData>();
            var rewards2 = new List<EndowItemData>();
            rewards.AddRange(EndowHelper.GetPreviewEndowItems(new List<int>() { cfg.EscortReward }));
            rewards2.AddRange(EndowHelper.GetPreviewEndowItems(new List<int> { cfg.PlunderReward }));
            var dicitems = new Dictionary<int, int>();
            var resitems = new List<EndowItemData>();
            foreach (var EndowItemData in rewards)
            {
                // Maps each item id to its position in resitems so plunder losses can find the
                // matching entry. A repeated item id keeps only its last position.
                dicitems[EndowItemData.itemID] = resitems.Count; // 转成Add后是几号位
                resitems.Add(EndowItemData.clone());
            }
            if (plunderNum > 0)
            {
                var toRemove = new List<EndowItemData>();
                foreach (var itemData in rewards2)
                {
                    // 是否存在护送
                    if (dicitems.TryGetValue(itemData.itemID, out var toremoveIndex))
                    {
                        var item = resitems[toremoveIndex];
                        // Items already at zero or below are skipped. Example: 100 of an item with
                        // a plunder reward of 30 and plunderNum 2 leaves 40. With plunderNum 4 it
                        // reaches -20 and the item is removed.
                        if (item.num > 0)
                        {
                            item.num -= (int)itemData.num * plunderNum;
                            if (item.num <= 0)
                            {
                                toRemove.Add(item);
                            }
                        }
                    }
                }
                // Removal happens after the loop so resitems is not changed while the indexes in
                // dicitems are still in use.
                foreach (var item in toRemove)
                {
                    resitems.Remove(item);
                }
            }
            return resitems;
        }

        public static List<EndowItemData> GetPlunderReward(int transportShipId)
        {
            var emptyRes = new List<EndowItemData>();
            var cfg = CActvTransportShip.I(transportShipId);
            if (cfg == null)
                return emptyRes;
            var rewards = new List<EndowItemData>();
            // The plunderer receives the system reward plus the plunder reward.
            rewards.AddRange(EndowHelper.GetPreviewEndowItems(new List<int>() { cfg.SystemReward, cfg.PlunderReward }));
            return rewards;
        }

        public static List<EndowItemData> GetRevengeReward(int transportShipId)
        {
            var emptyRes = new List<EndowItemData>();
            var cfg = CActvTransportShip.I(transportShipId);
            if (cfg == null)
                return emptyRes;
            var rewards = new List<EndowItemData>();
            // Revenge pays the system reward plus the second plunder reward.
            rewards.AddRange(EndowHelper.GetPreviewEndowItems(new List<int>() { cfg.SystemReward, cfg.PlunderReward2 }));
            return rewards;
        }

        public static List<ServerActivityTransportPlayerTroopInfo> TransportMatchRobots(int robotCount, long power, int contentId)
        {
            var robotIds = CUnitConfigMonster.Instance.ArenaRobotIDs;
            var monsterCount = robotIds.Count;
            var result = new List<ServerActivityTransportPlayerTroopInfo>(robotCount);

            // Power rates are read per ten-thousand. One is added to the configured upper value so
            // it can be drawn if Range excludes its end.
            var powerRange = new[]
            {
                CConstCfg.Instance.ArenaRankRobotPower[0],
                CConstCfg.Instance.ArenaRankRobotPower[1] + 1
            };

            var time = GameTime.Time;
            // All robots in one call share the same start time and the base escort duration, since
            // the bonus passed in is 0.
            var endTime = time + GetTransportEscortTimesConSume(0, contentId);
            for (var i = 0; i < robotCount; i++)
            {
                var robotIndex = RandomUtils.Range(0, monsterCount);
                var robotId = robotIds[robotIndex];
                var powerRate = RandomUtils.Range(powerRange[0], powerRange[1]);
                // Example: power 50000 at rate 9000 gives 50000 × 9000 / 10000 = 45000.
                var robotPower = (long)Math.Round(power * powerRate / 10000d);
                var resInfo = new ServerActivityTransportPlayerTroopInfo
                {
                    troopId = IdGenerater.Instance.GenerateId(),
                    playerId = robotId,
                    combatPower = robotPower,
                    isRobot = true,
                    transportShipId = RandomTransportEscortShip(0, contentId), // 野外舰船随机
                    startTime = time,
                    endTime = endTime
                };
                result.Add(resInfo);
            }
            return result;
        }

        /// <summary> 更新护送航船信息 </summary>
        public static void UpdateEscortTroopInfo(ActivityItem activityItem)
        {
            // A null item or an empty transport list leaves the existing hero, soldier and ship
            // records untouched.
            if ((activityItem?.transportData?.transportInfos?.Count ?? 0) <= 0)
                return;
            // The hero and ship sets and soldierUsed are cleared and rebuilt each time this runs.
            activityItem.transportData.heroId2TransportIndex.Clear();
            activityItem.transportData.soldierUsed.Clear();
            activityItem.transportData.shipId2TransportIndex.Clear();
            foreach (var trasportInfo in activityItem.transportData.transportInfos.Values)
            {
                // Only escorts that have started and carry fight data count toward the committed
                // heroes, soldiers and ships.
                if (trasportInfo.startTime <= 0)
                    continue;
                if (trasportInfo.fightInfo == null)
                    continue;
                foreach (var heroData in trasportInfo.fightInfo.heroDatas)
                {
                    activityItem.transportData.heroId2TransportIndex.Add(heroData.id);
                }

                foreach (var soldier in trasportInfo.fightInfo.soldiers)
                {
                    // Soldier counts add up across escorts, so 10 of one soldier type in two
                    // escorts records 20.
                    activityItem.transportData.soldierUsed[soldier.Key] = activityItem.transportData.soldierUsed.GetValueOrDefault(soldier.Key) + soldier.Value;
                }
                activityItem.transportData.shipId2TransportIndex.Add(trasportInfo.fightInfo.shipData.ID);
            }
        }

        /// <summary> 航船增加 </summary>
        public static void AddEscortTroopInfo(ActivityItem activityItem, ReplayFightInfo fightInfo)
        {
            // Adds one escort's heroes, soldiers and ship to the running totals, creating
            // transport data if it is missing. This avoids a full rebuild by
            // UpdateEscortTroopInfo.
            if (activityItem == null)
                return;
            if (fightInfo == null)
                return;
            activityItem.transportData ??= new ActivityTransportData();
            foreach (var heroData in fightInfo.heroDatas)
            {
                activityItem.transportData.heroId2TransportIndex.Add(heroData.id);
            }

            foreach (var soldier in fightInfo.soldiers)
            {
                activityItem.transportData.soldierUsed[soldier.Key] = activityItem.transportData.soldierUsed.GetValueOrDefault(soldier.Key) + soldier.Value;
            }
            activityItem.transportData.shipId2TransportIndex.Add(fightInfo.shipData.ID);
        }

        /// <summary> 航船移除 </summary>
        public static void RemoveEscortTroopInfo(ActivityItem activityItem, ReplayFightInfo fightInfo)
        {
            // Takes one escort's heroes, soldiers and ship out of the running totals, reversing
            // AddEscortTroopInfo.
            if (activityItem == null)
                return;
            if (fightInfo == null)
                return;
            activityItem.transportData ??= new ActivityTransportData();
            foreach (var heroData in fightInfo.heroDatas)
            {
                activityItem.transportData.heroId2TransportIndex.Remove(heroData.id);
            }

            foreach (var soldier in fightInfo.soldiers)
            {
                activityItem.transportData.soldierUsed[soldier.Key] = activityItem.transportData.soldierUsed.GetValueOrDefault(soldier.Key) - soldier.Value;
                // Soldier counts are floored at 0, so removing more than was recorded leaves 0 and
                // never a negative count.
                activityItem.transportData.soldierUsed[soldier.Key] = Math.Max(0, activityItem.transportData.soldierUsed[soldier.Key]);
            }
            activityItem.transportData.shipId2TransportIndex.Remove(fightInfo.shipData.ID);
        }
    }
}
