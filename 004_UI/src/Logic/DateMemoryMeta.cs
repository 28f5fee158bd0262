/*
 * Keeps the player's date-memory state on the client and derives everything the UI shows from it,
 * combining the player's stored memory, activity and group data with the config tables.
 * GetMemoryState turns stored level and score into a memory state, and most checks, counts and
 * red-point queries build on that state. Request methods such as TryDate, TryClaimMemory,
 * UpgradeLevel, UpgradeStar and UnlockMemoryGroup check the local data first and then only send a
 * message to the server. The server's replies and notifications arrive in the message handlers at
 * the end, which write back into the data, recompute numerics, fire game events and refresh red
 * points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using Game.Extensions;
using GameCommon;
using GameCommon.Cfg;
using DataModel;
using GameCommon.DateMemory;
using UI;
using Cysharp.Threading.Tasks;
using GameEvent;
using Logic;
using Red;

namespace Logic
{
    /// <summary>
    /// 约会记忆元数据
    /// </summary>
    [Name("dateMemory")]
    public sealed class DateMemoryMeta : PlayerMetaBase<DateMemoryData>
    {
        /// <summary>
        /// Key under which GetNumericData stores the combined memory-group bonuses in its
        /// per-source dictionary, next to the per-memory entries keyed by memory ID.
        /// </summary>
        private const int MEMORY_GROUP_SOURCE_ID = 1;

        /// <summary>
        /// 根据 记忆ID 获取对应记忆
        /// </summary>
        /// <param name="memoryID">记忆ID</param>
        public DateMemory GetMemory(int memoryID)
        {
            return Data.GetMemory(memoryID);
        }

        /// <summary>
        /// 根据 记忆ID 获取对应记忆状态
        /// </summary>
        /// <param name="memoryID">记忆ID</param>
        public DateMemoryState GetMemoryState(int memoryID)
        {
            // A memory the player neither has in the unlocked set nor owns an entry for has no
            // progress yet, so it is Unknown and the score and level lookups below are skipped.
            if (!Data.unlockedMemories.Contains(memoryID) && !Data.memories.ContainsKey(memoryID))
            {
                return DateMemoryState.Unknown;
            }

            // Level 0 means the memory is not yet claimed, and any level above 0 means Claimed.
            // Example: with ShardsCount 5, a score of 5 gives CanClaim and a score of 4 gives
            // Unclaimed. A missing config also gives Unclaimed.
            if (GetMemoryLevel(memoryID) == 0)
            {
                int score = GetMemoryScore(memoryID);
                var cfg = CMemory.I(memoryID);
                if (cfg != null && score >= cfg.ShardsCount)
                {
                    return DateMemoryState.CanClaim;
                }

                return DateMemoryState.Unclaimed;
            }
            else
            {
                return DateMemoryState.Claimed;
            }
        }

        /// <summary>
        /// 根据记忆组 获取对应组状态
        /// </summary>
        /// <param name="groupId">记录组ID</param>
        public DateMemoryGroupState GetMemoryGroupState(int groupId)
        {
            // Groups the server confirmed as unlocked return at once, before any config is read.
            if (Data.unlockedMemoryGroups.Contains(groupId))
            {
                return DateMemoryGroupState.Unlocked;
            }

            var cfg = CMemoryGroup.I(groupId);
            if (cfg != null)
            {
                // The test for all memories Claimed comes before the test for all Unknown. A group
                // whose config lists no memories therefore passes All and reads as CanUnlock. A
                // mix of states, or a missing config, falls through to Locked.
                if (cfg.Memories.All(memoryID => GetMemoryState(memoryID) == DateMemoryState.Claimed))
                {
                    return DateMemoryGroupState.CanUnlock;
                }

                // 如果全部暂不开启
                if (cfg.Memories.All(memoryID => GetMemoryState(memoryID) == DateMemoryState.Unknown))
                {
                    return DateMemoryGroupState.Unknown;
                }
            }

            return DateMemoryGroupState.Locked;
        }

        /// <summary>
        /// 统计当前 对应记忆状态类型 的 记忆数量
        /// </summary>
        /// <param name="state">记忆状态</param>
        /// <returns>符合条件的记忆数量</returns>
        public int GetMemoryCountByState(DateMemoryState state)
        {
            // Only owned entries in memories are counted. GetMemoryState never returns Unknown for
            // these, so counting Unknown always yields 0.
            return Data.memories.Keys.Count(memoryID => GetMemoryState(memoryID) == state);
        }

        /// <summary>
        /// 获取可用的约会活动列表（当前时间在开放时间段内）
        /// </summary>
        public IEnumerable<DateMemoryActivityItem> GetDateMemoryActivities()
        {
            // The method is an iterator, so the time is read and the filtering runs when the
            // caller enumerates, not when the method is called.
            var now = GameTime.Time;
            foreach (var kv in Data.activities)
            {
                var activityItem = kv.Value;
                // 校验当前ID是否存在配置
                var activityCfg = CDateEvent.I(activityItem.cfgId);
                if (activityCfg == null)
                {
                    continue;
                }
                // Both ends of the window are inclusive. An activity whose end time equals the
                // current time is still returned.
                if (activityItem.startTime <= now && now <= activityItem.endTime)
                {
                    yield return kv.Value;
                }
            }
        }

        /// <summary>
        /// 获取当前已解锁的所有记忆ID列表
        /// </summary>
        public IEnumerable<int> EnumerateMemoryIDs()
        {
            // Returns only IDs that have an entry in memories. IDs present only in
            // unlockedMemories are not included.
            return Data.memories.Keys;
        }

        /// <summary>
        /// 获取记忆的进度
        /// </summary>
        public int GetMemoryScore(int memoryID)
        {
            return Data.GetMemoryScore(memoryID);
        }

        /// <summary>
        /// 获取记忆的突破等级
        /// </summary>
        public int GetMemoryLevel(int memoryID)
        {
            return Data.GetMemoryLevel(memoryID);
        }

        /// <summary>
        /// 获取记忆的星级
        /// </summary>
        public int GetMemoryStar(int memoryID)
        {
            return Data.GetMemoryStar(memoryID);
        }

        /// <summary>
        /// 获取当前约会单元中可约会的记忆
        /// </summary>
        public int GetCurrentMemory(int activityID)
        {
            var cfg = CDateEvent.I(activityID);
            if (cfg == null)
            {
                return 0;
            }

            // Returns the first memory in the activity's list that is not Claimed. If every memory
            // is Claimed the loop runs to the end and the last ID is returned, and an empty list
            // returns 0. Example: for list [11, 12, 13] with only 11 claimed, the result is 12.
            int memoryID = 0;
            foreach (var ID in cfg.MemoryList)
            {
                memoryID = ID;
                if (GetMemoryState(ID) != DateMemoryState.Claimed)
                {
                    break;
                }
            }

            return memoryID;
        }

        /// <summary>
        /// 获取活动进度
        /// </summary>
        /// <param name="activityID">活动ID</param>
        public int GetActivityScore(int activityID)
        {
            // An activity with no recorded score reads as 0.
            return Data.activityScores.GetValueOrDefault(activityID);
        }

        /// <summary>
        /// 获取该活动当前剩余免费抽取次数
        /// </summary>
        /// <param name="activityID">活动ID</param>
        /// <returns>剩余次数</returns>
        public int GetFreeDateLeftTimes(int activityID)
        {
            if (Data.activities.TryGetValue(activityID, out var item))
            {
                var activityCfg = CDateEvent.I(item.cfgId);
                if (activityCfg == null)
                {
                    return 0;
                }

                // Example: with DailyFree 3 and 1 free date already used, this returns 2. An
                // unknown activity or a missing config gives 0.
                return activityCfg.DailyFree - item.dailyFreeUsedCount;
            }

            return 0;
        }

        /// <summary>
        /// 获取当前约会单元中可领取的记忆数量
        /// </summary>
        /// <param name="activityID">活动组ID</param>
        public int GetCanClaimMemoryCount(int activityID)
        {
            var activityCfg = CDateEvent.I(activityID);
            if (activityCfg == null)
            {
                return 0;
            }

            int memoryCount = 0;
            foreach (var ID in activityCfg.MemoryList)
            {
                if (GetMemoryState(ID) == DateMemoryState.CanClaim)
                {
                    memoryCount += 1;
                }
            }

            return memoryCount;
        }

        /// <summary>
        /// 获取活动免费约会次数刷新时间
        /// </summary>
        public long GetFreeDateTimeUpdateTime(int activityID)
        {
            if (Data.activities.TryGetValue(activityID, out var item))
            {
                var basicMeta = GetMeta<BasicMeta>();
                var freeDateTimeUpdateTime = basicMeta.NextDayUpdateUtcTs;
                // The next daily reset time is only reported while it falls before the activity
                // ends. Otherwise the result is 0, because no further free-count refresh happens
                // within this activity.
                return freeDateTimeUpdateTime < item.endTime ? freeDateTimeUpdateTime : 0;
            }

            return 0;
        }

        /// <summary>
        /// 获取记忆活动开启结束时间
        /// </summary>
        public long GetActivityEndTime(int activityID)
        {
            // An activity that is not in the list gives 0 through the null-conditional lookup.
            return Data.activities.GetValueOrDefault(activityID)?.endTime ?? 0;
        }

        /// <summary>
        /// 是否有当前活动下的未解锁的前置记忆
        /// </summary>
        /// <param name="memoryID">记忆ID</param>
        public bool HasUnclaimedPreMemory(int memoryID, int activityID)
        {
            var activityCfg = CDateEvent.I(activityID);
            // IndexOf gives -1 for a memory that is not in the list. The loop below then does not
            // run and the result is false, just as for the first memory.
            var index = activityCfg.MemoryList.IndexOf(memoryID);
            if (index == 0)
            {
                // 第一个记忆没有前置记忆
                return false;
            }

            var meta = G.Player.GetMeta<DateMemoryMeta>();

            // Every memory ahead of this one in the activity's order must be Claimed. The first
            // one found that is not Claimed makes the result true.
            for (int i = 0; i < index; i++)
            {
                if (meta.GetMemoryState(activityCfg.MemoryList[i]) != DateMemoryState.Claimed)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 约会尝试
        /// </summary>
        /// <param name="memoryID">记忆ID</param>
        /// <param name="activityID">活动ID</param>
        /// <param name="times">约会次数</param>
        /// <returns>协议发送成功</returns>
        public ErrorCode TryDate(int memoryID, int activityID, int times)
        {
            // 此次约会是否为当前约会进程
            if (GetCurrentMemory(activityID) != memoryID)
            {
                return ErrCode.ErrCodeMemoryStateError;
            }

            // 货币是否足够或能进行免费约会
            var curIntimacy = GetMeta<ResMeta>().GetRes(1022);
            if (curIntimacy < times)
            {
                if (times == 10 || GetFreeDateLeftTimes(activityID) <= 0)
                {
                    return ErrCode.ErrCodeResNotEnough;
                }
            }

            var ntf = new DateMemoryDateReq() { memoryId = memoryID, activityId = activityID, times = times };
            SendGameMsg(ntf);

            // Success here only means the request was sent. The outcome arrives in
            // OnDateMemoryDateAck.
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 检查能否手动领取记忆
        /// </summary>
        /// <param name="memoryID">记忆ID</param>
        /// <param name="activityID">活动ID</param>
        /// <returns></returns>
        public ErrorCode CanClaimMemory(int memoryID, int activityID)
        {
            var cfg = CMemory.I(memoryID);
            if (cfg == null)
            {
                return ErrCode.ErrCodeMemoryNotFound;
            }

            // An activity ID of 0 skips the activity checks. A non-zero ID requires the memory to
            // be listed in that activity's config.
            if (activityID != 0)
            {
                var activityCfg = CDateEvent.I(activityID);
                if (activityCfg == null)
                {
                    return ErrCode.ErrCodeMemoryNotFound;
                }

                if (!activityCfg.MemoryList.Contains(memoryID))
                {
                    return ErrCode.ErrCodeMemoryNotFound;
                }
            }

            // The memory must have an entry in memories. Being in the unlocked set alone is not
            // enough to claim it.
            var memory = Data.memories.GetValueOrDefault(memoryID);
            if (memory == null)
            {
                return ErrCode.ErrCodeMemoryNotFound;
            }

            // A memory can be claimed only while its level is still 0 and its score has reached
            // the config's shard count. This matches the CanClaim case of GetMemoryState.
            if (memory.level != 0 || memory.score < cfg.ShardsCount)
            {
                return ErrCode.ErrCodeMemoryStateError;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 尝试手动领取
        /// </summary>
        /// <param name="memoryID">记忆ID</param>
        /// <param name="activityID">活动ID，0表示是单个记忆，非零表示约会活动记忆</param>
        /// <returns></returns>
        public ErrorCode TryClaimMemory(int memoryID, int activityID = 0)
        {
            var canClaimErr = CanClaimMemory(memoryID, activityID);
            // Any failure from the check is passed back as it is, and no message is sent.
            if (!canClaimErr)
            {
                return canClaimErr;
            }

            var ntf = new ClaimDateMemoryReq() { memoryId = memoryID, activityId = activityID };
            SendGameMsg(ntf);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 获取记忆突破后的最高等级
        /// </summary>
        public int GetMemoryTopLevel(int memoryID)
        {
            var topLevel = 0;

            var cfg = CMemory.I(memoryID);
            if (cfg == null)
            {
                return topLevel;
            }

            if (Data.memories.TryGetValue(memoryID, out var memory))
            {
                // The level cap is read from the break-cost config for the memory's current star.
                // It stays 0 for unclaimed memories, for unowned memories and when that config row
                // is missing.
                if (memory.level > 0)
                {
                    // The row ID is built from the memory's BreakData and its current star, so
                    // raising the star through UpgradeStar can raise the cap.
                    var costCfg = CMemoryBreakCost.I(DateMemoryUtils.GenMemoryBreakID(cfg.BreakData, memory.star));
                    if (costCfg != null)
                    {
                        topLevel = costCfg.LevelCap;
                    }
                }
            }

            return topLevel;
        }

        #region 记忆组相关

        /// <summary>
        /// Collects the groups that contain at least one memory the player has, either owned or
        /// unlocked. GroupInfos is looked up by memory ID and yields group IDs. The HashSet drops
        /// groups reached through more than one memory.
        /// </summary>
        public HashSet<int> GetAllShowMemoryGroupIDs()
        {
            var allShowIDs = new HashSet<int>();
            var allIDs = new HashSet<int>(Data.unlockedMemories);
            allIDs.AddRange(Data.memories.Keys);
            foreach (var ID in allIDs)
            {
                if (CMemoryGroup.Instance.GroupInfos.TryGetValue(ID, out var val))
                {
                    allShowIDs.AddRange(val.Vals);
                }
            }

            return allShowIDs;
        }

        /// <summary>
        /// Despite the name, this returns group IDs: the groups that contain the given memory.
        /// </summary>
        public HashSet<int> GetAllShowMemoryIDsWithMemoryID(int memoryID)
        {
            var allShowIDs = new HashSet<int>();

            // Unlike the group list above, this excludes Unknown groups and keeps Locked,
            // CanUnlock and Unlocked ones.
            if (CMemoryGroup.Instance.GroupInfos.TryGetValue(memoryID, out var val))
            {
                foreach (var ID in val.Vals)
                {
                    var state = GetMemoryGroupState(ID);
                    if (state != DateMemoryGroupState.Unknown)
                    {
                        // 任意可见状态都加入
                        allShowIDs.Add(ID);
                    }
                }
            }

            return allShowIDs;
        }

        /// <summary>
        /// Drives the memory-group red point. It is true when any group reachable from the player's
        /// memories is ready to be unlocked.
        /// </summary>
        public bool CheckCanShowMemoryGroupRedPoint()
        {
            return GetAllShowMemoryGroupIDs().Any(groupID => GetMemoryGroupState(groupID) == DateMemoryGroupState.CanUnlock);
        }

        #endregion

        #region 记忆突破升级红点相关

        /// <summary>
        /// True as soon as any owned memory can raise either its level or its star. The loop stops
        /// at the first match.
        /// </summary>
        public bool CheckHaveUpgrade()
        {
            bool canShow = false;
            foreach (var value in Data.memories.Values)
            {
                if (CheckHaveUpgrade(value.id))
                {
                    canShow = true;
                    break;
                }
            }

            return canShow;
        }

        public bool CheckHaveUpgrade(int memoryID)
        {
            bool canShow = false;

            // The per-role preference upgrade_hint_{memoryID} defaults to true. Once it is set to
            // false, this memory never shows an upgrade hint, even when an upgrade is possible.
            if (!GamePlayerPrefs.GetBoolByRole($"upgrade_hint_{memoryID}", true))
            {
                return false;
            }

            // Both checks return ErrorCode and are used here as conditions. Either a level upgrade
            // or a star upgrade being possible is enough.
            if (CheckCanUpgradeLevel(memoryID) || CheckCanUpgradeStar(memoryID))
            {
                canShow = true;
            }

            return canShow;
        }

        public ErrorCode CheckCanUpgradeLevel(int memoryID, bool showObtain = false)
        {
            var state = GetMemoryState(memoryID);
            // Only claimed memories can level up, which also guarantees that the memory has an
            // entry for the indexer lookups below.
            if (state != DateMemoryState.Claimed)
            {
                return ErrCode.ErrCodeMemoryStateError;
            }

            var cfg = CMemory.I(memoryID);
            if (cfg == null)
            {
                return ErrCode.ErrCodeMemoryNotFound;
            }

            var memoryTopLevel = GetMemoryTopLevel(memoryID);
            var memory = Data.memories[memoryID];

            // A level at or above the cap that GetMemoryTopLevel derives from the current star is
            // rejected. Example: at level 10 with cap 10 this returns ErrCodeMemoryTopLevel.
            if (memory.level >= memoryTopLevel)
            {
                return ErrCode.ErrCodeMemoryTopLevel;
            }

            // The cost is for the next level. Example: at level 3, the row built from LevelData
            // and 4 is checked.
            var costCfg = CMemoryLevelCost.I(DateMemoryUtils.GenMemoryLevelID(cfg.LevelData, memory.level + 1));
            if (costCfg == null)
            {
                return ErrCode.ErrCodeMemoryLevelCfgNotFound;
            }

            // The showObtain value is passed on to the item check so that the caller decides
            // whether a shortage should show where to get the item.
            var err = GetMeta<StorageMeta>().CheckItemEnough(costCfg.CostItem, costCfg.ItemNum, showObtain: showObtain);
            if (!err)
            {
                return err;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode UpgradeLevel(int memoryID, bool showObtain = false)
        {
            var err = CheckCanUpgradeLevel(memoryID, showObtain);
            if (!err)
            {
                return err;
            }

            // The level is not changed locally. The new level arrives in
            // OnDateMemoryLevelChangedNtf, and the ack only reports errors.
            var msg = new DateMemoryUpgradeReq();
            msg.memoryId = memoryID;
            SendGameMsg(msg);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode CheckCanUpgradeStar(int memoryID, bool showObtain = false)
        {
            var state = GetMemoryState(memoryID);
            if (state != DateMemoryState.Claimed)
            {
                return ErrCode.ErrCodeMemoryStateError;
            }

            var cfg = CMemory.I(memoryID);
            if (cfg == null)
            {
                return ErrCode.ErrCodeMemoryNotFound;
            }

            var memory = Data.memories[memoryID];

            // Star 7 is the fixed cap, checked in code rather than read from config.
            if (memory.star >= 7)
            {
                return ErrCode.ErrCodeMemoryMaxStar;
            }

            // The cost is for the next star. The same BreakData-plus-star ID scheme also decides
            // the level cap in GetMemoryTopLevel.
            var costCfg = CMemoryBreakCost.I(DateMemoryUtils.GenMemoryBreakID(cfg.BreakData, memory.star + 1));
            if (costCfg == null)
            {
                return ErrCode.ErrCodeMemoryBreakCfgNotFound;
            }

            var err = GetMeta<StorageMeta>().CheckItemEnough(costCfg.CostItem, costCfg.ItemNum, showObtain: showObtain);
            if (!err)
            {
                return err;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode UpgradeStar(int memoryID, bool showObtain = false)
        {
            var err = CheckCanUpgradeStar(memoryID, showObtain);
            if (!err)
            {
                return err;
            }

            // The star is not changed locally. It arrives in OnDateMemoryStarChangedNtf.
            var msg = new DateMemoryStarUpgradeReq();
            msg.memoryId = memoryID;
            SendGameMsg(msg);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        #endregion

        #region 记忆组相关

        public ErrorCode CheckCanActivateMemoryGroup(int groupId)
        {
            var groupCfg = CMemoryGroup.I(groupId);
            if (groupCfg == null)
            {
                return ErrCode.ErrCodeMemoryGroupIDError;
            }

            // Every memory in the group must be Claimed. An empty memory list passes.
            foreach (var memoryID in groupCfg.Memories)
            {
                if (GetMemoryState(memoryID) != DateMemoryState.Claimed)
                {
                    return ErrCode.ErrCodeMemoryGroupConditionNotMeet;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode UnlockMemoryGroup(int groupId)
        {
            // The membership conditions are checked before the already-unlocked test, so an
            // unlocked group whose memories are no longer all Claimed reports the condition error
            // instead of ErrCodeMemoryGroupAlreadyExist.
            var err = CheckCanActivateMemoryGroup(groupId);
            if (!err)
            {
                return err;
            }

            if (Data.unlockedMemoryGroups.Contains(groupId))
            {
                return ErrCode.ErrCodeMemoryGroupAlreadyExist;
            }

            var msg = new DateMemoryGroupActivateReq();
            msg.groupId = groupId;
            SendGameMsg(msg);

            return ErrCodeCommon.ErrCodeSuccess;
        }

        #endregion

        #region 约会记忆属性相关

        /// <summary>
        /// 每日刷新开放中约会活动的免费次数
        /// </summary>
        public override void OnDayUpdate(long now)
        {
            // Runs at the daily reset. Only activities open at that moment that grant free dates
            // have their used count cleared.
            if (Data.activities.Count == 0)
            {
                return;
            }

            foreach (var activityMsg in Data.activities.Values)
            {
                if (activityMsg.startTime <= now && now <= activityMsg.endTime)
                {
                    var dateEventCfg = CDateEvent.I(activityMsg.cfgId);
                    if (dateEventCfg?.DailyFree > 0)
                    {
                        // Each reset activity fires its own free-count event, and both date red
                        // points are refreshed once for each such activity.
                        activityMsg.dailyFreeUsedCount = 0;
                        // 刷新
                        GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.DateMemoryActivityFreeCountChanged, activityMsg.cfgId, 0);
                        RedPointManager.Instance.Refresh(RedPointType.Date);
                        RedPointManager.Instance.Refresh(RedPointType.DateFreeDraw);
                    }
                }
            }
        }

        private void UpdateDateMemoryNumeric(DateMemory memory)
        {
            // The null guard lets the message handlers pass lookups straight through.
            if (memory == null)
            {
                return;
            }

            memory.UpdateDateMemoryNumeric();
        }

        //记忆属性数据
        public bool GetNumericData(out Dictionary<long, Dictionary<int, long>> affixInfos,
            out Dictionary<long, Dictionary<int, long>> attrInfos)
        {
            // The attrInfos output is always null. Only affixInfos is filled: memories are keyed
            // by memory ID, and the group bonuses are keyed by MEMORY_GROUP_SOURCE_ID.
            affixInfos = new();
            attrInfos = null;

            if (Data.memories.Count == 0)
            {
                return false;
            }

            bool hasData = false;
            foreach (var memory in Data.memories.Values)
            {
                // Unclaimed memories, with level 0, and memories without config add nothing.
                if (memory.level == 0)
                {
                    continue;
                }

                if (CMemory.I(memory.id) == null)
                {
                    continue;
                }

                memory.GetDateMemoryAffixInfos(out var numerics);
                if (numerics.Count > 0)
                {
                    affixInfos[memory.id] = numerics;
                    hasData = true;
                }
            }

            //处理记忆组增加的属性
            var dateMemoryGroupNumeric = GetMemoryGroupNumericData();
            if (dateMemoryGroupNumeric.Count > 0)
            {
                affixInfos[MEMORY_GROUP_SOURCE_ID] = dateMemoryGroupNumeric;
            }
            // The return value reflects only per-memory data. Group bonuses alone still give
            // false.
            return hasData;
        }

        public Dictionary<int, long> GetMemoryGroupNumericData()
        {
            Dictionary<int, long> affixInfos = new();
            // Bonuses from several unlocked groups are summed per buff template, and every group's
            // Power is also summed under key 11007. Example: two groups with the same BuffTemplate
            // and BuffParam 5 and 3 give 8 for that template.
            foreach (var groupId in Data.unlockedMemoryGroups)
            {
                var groupCfg = CMemoryGroup.I(groupId);
                if (groupCfg != null)
                {
                    affixInfos[groupCfg.BuffTemplate] = affixInfos.GetValueOrDefault(groupCfg.BuffTemplate, 0) + groupCfg.BuffParam;
                    affixInfos[11007] = affixInfos.GetValueOrDefault(11007, 0) + groupCfg.Power;
                }
            }

            return affixInfos;
        }

        #endregion

        #region 服务器消息回复

        /// <summary>
        /// 刷新记忆进度
        /// </summary>
        private void UpdateMemoryScore(int memoryId, int score, bool refreshRedPoint = true)
        {
            // An unchanged score fires nothing.
            if (GetMemoryScore(memoryId) == score)
            {
                return;
            }

            var state = GetMemoryState(memoryId);
            // Once a memory has enough shards, or is claimed, later score updates are ignored, so
            // its score no longer changes here.
            if (state == DateMemoryState.Claimed || state == DateMemoryState.CanClaim)
            {
                return;
            }

            Data.SetMemoryScore(memoryId, score);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.DateMemoryScoreChanged, memoryId, score);

            // Red points are refreshed only when this update moves the memory into CanClaim.
            // Example: with ShardsCount 5, a score going from 3 to 5 triggers the refresh, and 3
            // to 4 does not.
            if (refreshRedPoint && GetMemoryState(memoryId) == DateMemoryState.CanClaim)
            {
                RedPointManager.Instance.Refresh(RedPointType.Date);
                RedPointManager.Instance.Refresh(RedPointType.DateMemory);
            }
        }

        /// <summary>
        /// 记忆活动状态刷新
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateDateMemoryActivityStateNtf(UpdateDateMemoryActivityStateNtf ntf)
        {
            // Open activities are added or replaced by config ID before the removals run, so an ID
            // that appears in both lists ends up removed.
            foreach (var item in ntf.openActivities)
            {
                Data.activities[item.cfgId] = item;
            }

            foreach (var id in ntf.removeActivityIds)
            {
                Data.activities.Remove(id);
            }

            // The unlocked-memory set is replaced as a whole by the server's list, not merged.
            Data.unlockedMemories.Clear();
            Data.unlockedMemories = new HashSet<int>(ntf.unlockedMemories);

            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshDateMemoryActivityState);
        }

        /// <summary>
        /// 记忆进度改变
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnDateMemoryScoreChangedNtf(DateMemoryScoreChangedNtf ntf)
        {
            // A zero memory ID or a zero activity ID in the notification means that part carries
            // no update.
            if (ntf.memoryId != 0)
            {
                UpdateMemoryScore(ntf.memoryId, ntf.score);
            }

            // The activity score is stored and its event fired only when the value actually
            // changed.
            if (ntf.activityID != 0 && Data.activityScores.GetValueOrDefault(ntf.activityID) != ntf.activityScore)
            {
                Data.activityScores[ntf.activityID] = ntf.activityScore;
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.DateMemoryActivityScoreChanged, ntf.activityID, ntf.activityScore);
            }
        }

        /// <summary>
        /// 领取记忆的
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnClaimDateMemoryAck(ClaimDateMemoryAck ack)
        {
            bool success = ack.errCode == ErrCodeCommon.ErrCodeSuccess;

            if (!success)
            {
                UIHelper.PopErrCodeTips(ack.errCode);
                return;
            }

            // Setting level 1 is what turns the memory's state into Claimed for every state check.
            Data.SetMemoryLevel(ack.memoryId, 1);
            UpdateDateMemoryNumeric(Data.memories[ack.memoryId]);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.NewDateMemoryClaimed, ack.memoryId, ack.activityId);

            RedPointManager.Instance.Refresh(RedPointType.Date);

            RedPointManager.Instance.Refresh(RedPointType.DateMemory);

            // The new-memory screen opens only after the memory dialogue finishes, through its
            // callback.
            UIHelper.ShowMemoryDialogue(ack.memoryId, true, true, () =>
            {
                UIHelper.ShowNewMemoryUI(ack.memoryId, ack.convertType, ack.convertValue);
            });
        }

        /// <summary>
        /// 记忆约会，骰子结束时机（所有奖励计算完成，即将播放ui表现的时候）
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnDateMemoryDateAck(DateMemoryDateAck ack)
        {
            bool success = ack.errCode == ErrCodeCommon.ErrCodeSuccess;

            if (!success)
            {
                UIHelper.PopErrCodeTips((ErrorCode)ack.errCode);
                return;
            }

            // The free-use count from the server replaces the local one. The event reports the
            // remaining free dates, worked out from the new count.
            var preActivityFreeUsedCount = Data.activities[ack.activityId].dailyFreeUsedCount;
            var activityFreeUsedCount = ack.freeUsedCount;
            if (activityFreeUsedCount != preActivityFreeUsedCount)
            {
                Data.activities[ack.activityId].dailyFreeUsedCount = activityFreeUsedCount;
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.DateMemoryActivityFreeCountChanged,
                    ack.activityId, GetFreeDateLeftTimes(ack.activityId));

                RedPointManager.Instance.Refresh(RedPointType.Date);
                RedPointManager.Instance.Refresh(RedPointType.DateFreeDraw);
            }

            // The reward window opens on every successful ack, whether or not the free count
            // changed.
            WndMgr.Push<UIItemReceive>(new UIItemReceiveData()
            {
                source = UIItemReceiveData.Source.DateMemory,
                chipCount = ack.times,
                items = ack.endowItems,
                hasTransition = ack.hasConversation,
            });
        }

        /// <summary>
        /// 获得新记忆
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnGotNewDateMemoryNtf(GotNewDateMemoryNtf ntf)
        {
            // Memories granted directly skip the claim step. The score is first set to the shard
            // count without red-point refresh, which is skipped when the memory is already
            // CanClaim or Claimed, and level 1 then marks it Claimed.
            foreach (var memoryId in ntf.memoryIds)
            {
                var cfg = CMemory.I(memoryId);
                if (cfg != null)
                {
                    UpdateMemoryScore(memoryId, cfg.ShardsCount, false);
                    Data.SetMemoryLevel(memoryId, 1);
                    UpdateDateMemoryNumeric(Data.memories[memoryId]);
                    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.NewDateMemoryClaimed, memoryId, 0);
                }
            }

            // Red points are refreshed once after the whole batch rather than once for each
            // memory.
            RedPointManager.Instance.Refresh(RedPointType.Date);
            RedPointManager.Instance.Refresh(RedPointType.DateMemory);
            RedPointManager.Instance.Refresh(RedPointType.MemoryGroup);
        }

        /// <summary>
        /// 记忆突破
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnDateMemoryUpgradeAck(DateMemoryUpgradeAck ack)
        {
            bool success = ack.errCode == ErrCodeCommon.ErrCodeSuccess;

            if (!success)
            {
                // On success nothing happens here, because the new level comes through
                // OnDateMemoryLevelChangedNtf.
                UIHelper.PopErrCodeTips(ack.errCode);
            }
        }

        /// <summary>
        /// 记忆升星
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnDateMemoryStarUpgradeAck(DateMemoryStarUpgradeAck ack)
        {
            bool success = ack.errCode == ErrCodeCommon.ErrCodeSuccess;
            if (!success)
            {
                UIHelper.PopErrCodeTips(ack.errCode);
                return;
            }
            // Only the star-up display is shown here. The stored star changes in
            // OnDateMemoryStarChangedNtf.
            UIHelper.ShowMemoryStarUp(ack.memoryId);
        }

        /// <summary>
        /// 记忆组解锁
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnDateMemoryGroupActivateAck(DateMemoryGroupActivateAck ack)
        {
            bool success = ack.errCode == ErrCodeCommon.ErrCodeSuccess;
            if (!success)
            {
                UIHelper.PopErrCodeTips(ack.errCode);
                return;
            }

            // Adding the ID makes GetMemoryGroupState return Unlocked and adds the group's bonuses
            // to GetMemoryGroupNumericData.
            Data.unlockedMemoryGroups.Add(ack.groupId);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.DateMemoryGroupActivate, ack.groupId);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, RedPointType.MemoryGroup);
        }

        /// <summary>
        /// 记忆等级变化ntf
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnDateMemoryLevelChangedNtf(DateMemoryLevelChangedNtf ntf)
        {
            // The memory's numerics are recomputed after the level is stored, so listeners of the
            // event read updated values.
            Data.SetMemoryLevel(ntf.memoryId, ntf.level);
            UpdateDateMemoryNumeric(Data.memories[ntf.memoryId]);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.DateMemoryLevelChanged, ntf.memoryId, ntf.level);
        }

        /// <summary>
        /// 记忆星级变化ntf
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnDateMemoryStarChangedNtf(DateMemoryStarChangedNtf ntf)
        {
            // The memory's numerics are recomputed after the star is stored. The star also changes
            // the level cap that GetMemoryTopLevel derives.
            Data.SetMemoryStar(ntf.memoryId, ntf.star);
            UpdateDateMemoryNumeric(Data.memories[ntf.memoryId]);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.DateMemoryStarChanged, ntf.memoryId, ntf.star);
        }

        #endregion
    }
}
