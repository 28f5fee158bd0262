/*
 * Keeps the client-side state of a staged world-trend event: per-stage server items, the player's
 * own task progress, stage-reward flags, and which stages this role has already looked at. Server
 * acks and notifications write into Data, then re-sort mSortedWorldTrendStageItems and fire
 * progress and red-point events so the UI can refresh. HandleWorldStageData, run from OnPostInit
 * and from the info ack, fills the derived fields of every stage item before rebuilding the sorted
 * list. OnInit has to run first so mStageBeSeen already holds the seen flags kept in role prefs.
 * Each Req method runs its matching Check and sends a message only when that check passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cfg = GameCommon.Cfg;

namespace Logic
{
    [GameCommon.Name("worldtrend")]
    public sealed class WorldTrendMeta : PlayerMetaBase<DataModel.WorldTrendData>
    {
        //世界动向玩家等级限制
        public int PlayerLvLimit
        {
            get
            {
                return Cfg.CWorldTrend.I(CurStageID).PlayerLvLimit;
            }
        }

        /// <summary>当前进行中的阶段ID</summary>
        public int CurStageID
        {
            get
            {
                // Picks the stage whose time window holds the current game time. Start is
                // inclusive and end is exclusive. Stage IDs are tried from highest to lowest, so
                // when windows overlap the highest ID wins. For example, with stage 2 over 50..150
                // and stage 3 over 100..200, time 120 gives 3 and time 200 gives neither. If no
                // window matches, the configured max stage ID is returned.
                long curTime = GameCommon.GameTime.Time;
                // The pooled list goes back to the pool when the using scope ends, so it must not
                // be kept past this getter.
                using var so = UnityEngine.Pool.CollectionPool<List<int>, int>.Get(out var stageIDs);
                stageIDs.AddRange(Data.worldTrendStageItems.Keys);
                stageIDs.Sort((a, b) => b - a);
                foreach (var stageID in stageIDs)
                {
                    var item = Data.worldTrendStageItems[stageID];
                    var start = item.startTime;
                    var end = item.endTime;
                    if (start <= curTime && curTime < end)
                    {
                        return stageID;
                    }
                }
                return Cfg.CWorldTrend.Instance.MaxStageID;
            }
        }

        /// <summary>
        /// Restores seen flags from role-scoped prefs unless the server has marked the whole event
        /// finished. Stages already past their end are forced to seen and saved. Running stages are
        /// seen only if a pref was stored earlier. Stages that have not started are left alone.
        /// </summary>
        public override void OnInit()
        {
            base.OnInit();

            if (Data.isAllFinished)
            {
                return;
            }

            long now = GameCommon.GameTime.Time;
            foreach (var one in Data.worldTrendStageItems)
            {
                int stageID = one.Key;
                var item = one.Value;
                if (item.endTime < now)
                {
                    mStageBeSeen[stageID] = true;
                    GamePlayerPrefs.SetByRole("SeeWorldTrendStage_" + stageID, 1);
                }
                else if (item.startTime <= now)
                {
                    if (GamePlayerPrefs.GetIntByRole("SeeWorldTrendStage_" + stageID, 0) != 0)
                    {
                        mStageBeSeen[stageID] = true;
                    }
                }
            }
        }

        /// <summary>
        /// Runs after OnInit has filled mStageBeSeen, so the isNew values computed here reflect
        /// what this role has already looked at.
        /// </summary>
        public override void OnPostInit()
        {
            base.OnPostInit();

            HandleWorldStageData();
        }

        /// <summary>
        /// 获取下一个等级限制的开启时间
        /// </summary>
        /// <param name="curLevel">当前等级</param>
        /// <returns></returns>
        public long GetNextPlayerLevelLimitTime(int curLevel)
        {
            // Finds the smallest configured level limit above curLevel and returns the start time
            // of the stage mapped to it. With limits {10, 20, 30}, level 15 gives the start of the
            // stage for 20. Level 30 or higher has no larger limit, so it falls through and gets
            // the stage for the last, highest limit.
            using var so = UnityEngine.Pool.CollectionPool<List<int>, int>.Get(out var levels);
            levels.AddRange(Cfg.CWorldTrend.Instance.PlayerLevelLimit2Stage.Keys);
            levels.Sort();
            foreach (var level in levels)
            {
                if (curLevel < level)
                {
                    //解锁时间就是阶段的开始时间
                    int stage = Cfg.CWorldTrend.Instance.PlayerLevelLimit2Stage[level];
                    return Data.worldTrendStageItems[stage].startTime;
                }
            }

            return Data.worldTrendStageItems[Cfg.CWorldTrend.Instance.PlayerLevelLimit2Stage[levels[^1]]].startTime;
        }

        /// <summary>
        /// 获取世界动向玩家自己的任务数据
        /// </summary>
        /// <param name="stageID"></param>
        /// <param name="taskID"></param>
        /// <returns></returns>
        public alteria.WorldTrendSelfProgressItem GetWorldTrendSelfProgressItem(int stageID, int taskID)
        {
            // Returns null for an unknown stage or a preview stage. Otherwise the task is looked
            // up by task ID alone, so the stage only gates access and does not scope the lookup.
            if (!Data.worldTrendStageItems.TryGetValue(stageID, out var stageItem))
            {
                return null;
            }

            if (stageItem.isPreview)
            {
                return null;
            }

            return Data.worldTrendSelfProgressData.GetValueOrDefault(taskID);
        }

        /// <summary>
        /// 获取世界动向玩家是否领取了阶段奖励
        /// </summary>
        public bool GetWorldTrendStageRewardReceived(int stageID)
        {
            // Reads the stored received map directly, so it does not depend on
            // HandleWorldStageData having copied the flag onto a stage item. A missing stage
            // counts as not received.
            return Data.worldTrendStageRewardReceived.GetValueOrDefault(stageID, false);
        }

        /// <summary>
        /// 获取最需要点开的阶段
        /// 规则：排序首位的阶段，需未被查看过、阶段奖励可领取或已开启
        /// </summary>
        public int GetBestWorldTrendStageID()
        {
            // Returns 0 when the sorted list is empty, when its first item is still a preview, or
            // when that item is not new, not receivable and not opened. Only index 0 is ever
            // checked, so the choice relies on WorldTrendStageSortCmp placing receivable stages
            // first, then new ones, then opened ones.
            if (mSortedWorldTrendStageItems.Count == 0)
            {
                return 0;
            }

            var firstStageItem = mSortedWorldTrendStageItems[0];
            if (firstStageItem.isPreview)
            {
                return 0;
            }

            if (firstStageItem.isNew)
            {
                return firstStageItem.stageID;
            }

            if (CheckCanReceiveWorldTrendReward(firstStageItem.stageID))
            {
                return firstStageItem.stageID;
            }

            if (firstStageItem.IsOpened())
            {
                return firstStageItem.stageID;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取数据
        /// </summary>
        /// <param name="stageID"></param>
        /// <returns></returns>
        public alteria.WorldTrendStageItem GetWorldTrendStageItem(int stageID)
        {
            // Returns null when the stage ID is unknown. Several callers check for null before
            // using the result.
            return Data.worldTrendStageItems.GetValueOrDefault(stageID);
        }

        /// <summary>
        /// 获取世界动向阶段预告的阶段ID
        /// </summary>
        public IEnumerable<int> GetPreviewWorldTrendStageIDs()
        {
            // Shifts the current time forward by the configured preview lead time, so preview
            // stages that start within that window are returned too. The list is sorted by start
            // time, with stage ID breaking ties. Because the method is an iterator, nothing runs
            // until the caller enumerates it.
            long now = GameCommon.GameTime.Time + Cfg.CConstCfg.Instance.WorldTrendPreviewTime;
            var previewItems = new List<alteria.WorldTrendStageItem>();
            foreach (var (_, item) in Data.worldTrendStageItems)
            {
                long start = item.startTime;
                if (item.isPreview && start <= now)
                {
                    previewItems.Add(item);
                }
            }
            previewItems.Sort((a, b) =>
            {
                if (a.startTime == b.startTime)
                {
                    return a.stageID.CompareTo(b.stageID);
                }
                else
                {
                    return a.startTime.CompareTo(b.startTime);
                }
            });

            foreach (var item in previewItems)
            {
                yield return item.stageID;
            }
        }

        /// <summary>
        /// 获取世界动向阶段数据
        /// </summary>
        public void GetWorldTrendStageItems(ref List<alteria.WorldTrendStageItem> items)
        {
            // Appends rather than replaces: the caller must clear the list first, as
            // HandleWorldStageData does. This includes every stage, preview or not, that starts on
            // or before now plus the preview lead time. The time sort here is later overridden by
            // WorldTrendStageSortCmp for the cached list.
            long now = GameCommon.GameTime.Time + Cfg.CConstCfg.Instance.WorldTrendPreviewTime;
            foreach (var (_, item) in Data.worldTrendStageItems)
            {
                long start = item.startTime;
                if (start <= now)
                {
                    items.Add(item);
                }
            }

            items.Sort((a, b) =>
            {
                if (a.startTime == b.startTime)
                {
                    return a.endTime.CompareTo(b.endTime);
                }
                else
                {
                    return a.startTime.CompareTo(b.startTime);
                }
            });
        }

        /// <summary>
        /// 更新世界动向联合任务数据
        /// </summary>
        public void UpdateUnionWorldTrendStageData(Dictionary<int, alteria.WorldTrendStageItem> stageDatas)
        {
            // With no union data, each configured union stage that has player data and is neither
            // ended nor finished gets its progress reset to 0. With union data, stages missing
            // from the message are skipped, and stages without player data get a new entry through
            // the notifying overload. Both events fire at the end whichever branch runs.
            if (stageDatas == null || stageDatas.Count == 0)
            {
                //在白板期间如果将进度重置为0，这个阶段数据可能不会下发，这里需要手动重置
                foreach (var unionStageId in Cfg.CWorldTrend.Instance.UnionStageProgressIds)
                {
                    if (Data.worldTrendStagePlayerSpecialData.TryGetValue(unionStageId, out var coopItem))
                    {
                        if (!coopItem.end && !coopItem.finished)
                        {
                            UpdateWorldTrendUnionProgress(unionStageId, 0, false);
                        }
                    }
                }
            }
            else
            {
                foreach (var unionID in Cfg.CWorldTrend.Instance.UnionStageProgressIds)
                {
                    if (stageDatas.TryGetValue(unionID, out var stageData))
                    {
                        if (Data.worldTrendStagePlayerSpecialData.TryGetValue(unionID, out var item))
                        {
                            if (!item.end && !item.finished)
                            {
                                UpdateWorldTrendUnionProgress(unionID, stageData.progress, false);
                            }
                        }
                        else
                        {
                            // This call uses the default notify flag, so it fires the progress and
                            // red-point events itself as well as the ones fired after the loop.
                            UpdateWorldTrendUnionProgress(unionID, stageData.progress);
                        }
                    }
                }
            }

            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnWorldTrendStageProgressChanged);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, Red.RedPointType.WorldTrend);
        }

        /// <summary>设置世界动向阶段已被看到</summary>
        /// <returns>是否设置了被看到</returns>
        public bool SetWorldTrendStageBeSeen(int stageID)
        {
            // Returns false and changes nothing for ID 0, a stage already seen, an unknown stage,
            // or a preview stage. The return value tells the caller whether anything changed.
            if (stageID == 0)
            {
                return false;
            }

            if (mStageBeSeen.ContainsKey(stageID))
            {
                return false;
            }

            if (!Data.worldTrendStageItems.TryGetValue(stageID, out var item))
            {
                return false;
            }

            if (item.isPreview)
            {
                return false;
            }

            // isNew feeds the sort comparator, so the list must be re-sorted after clearing it.
            // The pref write keeps the flag across sessions, and OnInit reads it back.
            item.isNew = false;
            mSortedWorldTrendStageItems.Sort(WorldTrendStageSortCmp);

            GamePlayerPrefs.SetByRole("SeeWorldTrendStage_" + stageID, 1);
            mStageBeSeen[stageID] = true;

            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, Red.RedPointType.WorldTrend);

            return true;
        }

        /// <summary>
        /// 请求拉取世界动向活动数据
        /// </summary>
        public GameCommon.ErrorCode ReqGetWorldTrendInfo()
        {
            // When everything is finished, no request goes out. Listeners are still notified so a
            // waiting UI refreshes from the data it already has, and success is returned.
            if (Data.isAllFinished)
            {
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnWorldTrendStageProgressChanged);
                return GameCommon.ErrCodeCommon.ErrCodeSuccess;
            }

            SendGameMsg(new alteria.GetWorldTrendInfoReq());

            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>请求领取世界动向个人任务奖励</summary>
        public GameCommon.ErrorCode ReqReceiveWorldTrendSelfReward(int stageID, int taskID)
        {
            // The check result is used as a condition, so only a result that converts to true lets
            // the request go out. Otherwise the failing code goes back to the caller.
            var ret = CheckCanReceiveWorldTrendSelfReward(stageID, taskID);
            if (!ret) return ret;

            SendGameMsg(new alteria.ReceiveWorldTrendSelfRewardReq { stageId = stageID, taskId = taskID });

            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>请求领取世界动向阶段奖励</summary>
        public GameCommon.ErrorCode ReqReceiveWorldTrendReward(int stageID)
        {
            var ret = CheckCanReceiveWorldTrendReward(stageID);
            if (!ret) return ret;

            SendGameMsg(new alteria.ReceiveWorldTrendRewardReq { stageID = stageID });

            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Sends the request only if CheckCanGetWorldTrendStageSpecialData passes. The reply
        /// arrives in OnGetWorldTrendStageSpecialDataAck, which only forwards it as an event.
        /// </summary>
        public GameCommon.ErrorCode ReqGetWorldTrendStageSpecialData(int stageID)
        {
            var ret = CheckCanGetWorldTrendStageSpecialData(stageID);
            if (!ret)
            {
                return ret;
            }

            SendGameMsg(new alteria.GetWorldTrendStageSpecialDataReq { stageID = stageID });

            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Special data is only available for a known stage that has ended and whose config has a
        /// nonzero RankID. A zero RankID is reported as an invalid stage ID.
        /// </summary>
        public GameCommon.ErrorCode CheckCanGetWorldTrendStageSpecialData(int stageID)
        {
            if (!Data.worldTrendStageItems.TryGetValue(stageID, out var item))
            {
                return GameCommon.ErrCode.ErrCodeWorldTrendInvalidStageID;
            }

            if (!item.isEnd)
            {
                return GameCommon.ErrCode.ErrCodeWorldTrendStageNotFinished;
            }

            if (Cfg.CWorldTrend.I(stageID).RankID == 0)
            {
                return GameCommon.ErrCode.ErrCodeWorldTrendInvalidStageID;
            }

            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 检测是否需要显示红点
        /// </summary>
        public bool CheckCanShowRedPoint()
        {
            // Looks only at the first sorted stage. Because of the sort order, any receivable or
            // new stage in the cached list lands at index 0. Personal-task rewards are checked
            // only for that one stage, through the per-stage overload.
            if (mSortedWorldTrendStageItems.Count == 0)
            {
                return false;
            }

            var firstStageItem = mSortedWorldTrendStageItems[0];

            if (firstStageItem.isNew)
            {
                return true;
            }

            if (CheckCanShowRedPoint(firstStageItem.stageID))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 检测是否需要显示红点
        /// </summary>
        public bool CheckCanShowRedPoint(int stageID)
        {
            // A stage shows a red point if it is new, if its stage reward can be claimed, or if
            // any personal task listed in its config has a claimable reward. ID 0 and unknown
            // stages never show one.
            if (stageID == 0)
            {
                return false;
            }

            if (!Data.worldTrendStageItems.TryGetValue(stageID, out var stageItem))
            {
                return false;
            }

            if (stageItem.isNew)
            {
                return true;
            }

            if (CheckCanReceiveWorldTrendReward(stageItem.stageID))
            {
                return true;
            }

            foreach (var taskID in Cfg.CWorldTrend.I(stageID).PersonalTask)
            {
                if (CheckCanReceiveWorldTrendSelfReward(stageID, taskID))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 检查是否可以领取世界动向个人任务奖励
        /// </summary>
        public GameCommon.ErrorCode CheckCanReceiveWorldTrendSelfReward(int stageID, int taskID)
        {
            // Checks in order: the stage exists, it is not a preview, the task has progress data,
            // the task is finished, and the reward has not been claimed. The first failing check
            // decides the error code.
            if (!Data.worldTrendStageItems.TryGetValue(stageID, out var stageItem))
            {
                return GameCommon.ErrCode.ErrCodeWorldTrendInvalidStageID;
            }

            if (stageItem.isPreview)
            {
                return GameCommon.ErrCode.ErrCodeWorldTrendIsNotOpened;
            }

            if (!Data.worldTrendSelfProgressData.TryGetValue(taskID, out var taskItem))
            {
                return GameCommon.ErrCode.ErrCodeWorldTrendInvalidTaskID;
            }

            if (!taskItem.finished)
            {
                return GameCommon.ErrCode.ErrCodeWorldTrendSelfProgressNotFinished;
            }

            if (taskItem.received)
            {
                return GameCommon.ErrCode.ErrCodeWorldTrendSelfProgressAlreadyGetReward;
            }

            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 检查是否可以领取世界动向阶段奖励
        /// </summary>
        public GameCommon.ErrorCode CheckCanReceiveWorldTrendReward(int stageID)
        {
            // ID 0 is reported as not finished rather than as invalid. For stages whose config has
            // a positive RankID, a finished stage still cannot be claimed until the player's rank
            // is above 0.
            if (stageID == 0)
            {
                return GameCommon.ErrCode.ErrCodeWorldTrendStageNotFinished;
            }

            if (!Data.worldTrendStageItems.TryGetValue(stageID, out var stageItem))
            {
                return GameCommon.ErrCode.ErrCodeWorldTrendInvalidStageID;
            }

            if (stageItem.isPreview)
            {
                return GameCommon.ErrCode.ErrCodeWorldTrendIsNotOpened;
            }

            if (!stageItem.finished)
            {
                return GameCommon.ErrCode.ErrCodeWorldTrendStageNotFinished;
            }

            if (stageItem.received)
            {
                return GameCommon.ErrCode.ErrCodeWorldTrendStageProgressAlreadyGetReward;
            }

            if (Cfg.CWorldTrend.I(stageID).RankID > 0)
            {
                if (stageItem.rank <= 0)
                {
                    return GameCommon.ErrCode.ErrCodeWorldTrendStageNotFinished;
                }
            }

            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }

        [GameCommon.MsgHandler(GameCommon.MsgScopeType.Character, clientCall: false)]
        private void OnGetWorldTrendInfoAck(alteria.GetWorldTrendInfoAck ack)
        {
            // A failed ack leaves all data unchanged. On success the stage map is cleared and
            // refilled from the ack, so stages missing from it disappear. HandleWorldStageData
            // then rebuilds the derived fields and the sorted list.
            if (ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            Data.isAllFinished = ack.isAllFinished;

            Data.worldTrendStageItems.Clear();
            foreach (var one in ack.infos)
            {
                Data.worldTrendStageItems[one.Key] = one.Value;
            }

            HandleWorldStageData();
        }

        [GameCommon.MsgHandler(GameCommon.MsgScopeType.Character, clientCall: false)]
        private void OnReceiveWorldTrendSelfRewardAck(alteria.ReceiveWorldTrendSelfRewardAck ack)
        {
            if (ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // Updates only the local task entry. An unknown task ID is ignored with no events
            // fired.
            if (!Data.worldTrendSelfProgressData.TryGetValue(ack.taskId, out var taskItem))
            {
                return;
            }

            taskItem.received = true;

            //排序修改
            mSortedWorldTrendStageItems.Sort(WorldTrendStageSortCmp);

            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnWorldTrendSelfProgressChanged, ack.taskId);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, Red.RedPointType.WorldTrend);
        }

        [GameCommon.MsgHandler(GameCommon.MsgScopeType.Character, clientCall: false)]
        private void OnReceiveWorldTrendRewardAck(alteria.ReceiveWorldTrendRewardAck ack)
        {
            if (ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The received flag is stored before the stage lookup, so it is kept even if the stage
            // item is missing. HandleWorldStageData copies it back onto the stage later.
            Data.worldTrendStageRewardReceived[ack.stageID] = true;

            if (!Data.worldTrendStageItems.TryGetValue(ack.stageID, out var stageItem))
            {
                return;
            }

            // A received stage no longer passes CheckCanReceiveWorldTrendReward, so the re-sort
            // moves it out of the top slot.
            stageItem.received = true;

            //排序修改
            mSortedWorldTrendStageItems.Sort(WorldTrendStageSortCmp);

            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnReceiveWorldTrendStageReward, ack.stageID);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, Red.RedPointType.WorldTrend);
        }

        [GameCommon.MsgHandler(GameCommon.MsgScopeType.Character, clientCall: false)]
        private void OnUpdateWorldTrendSelfProgressNtf(alteria.UpdateWorldTrendSelfProgressNtf ntf)
        {
            // Creates a task entry the first time a task ID appears, then overwrites all three
            // fields from the notification. Every update fires a progress event. The red point is
            // refreshed only when the finished flag changes, which is the change that affects
            // whether a reward can be claimed.
            var taskID = ntf.updateItem.taskId;
            if (!Data.worldTrendSelfProgressData.TryGetValue(taskID, out var item))
            {
                item = new();
                Data.worldTrendSelfProgressData[taskID] = item;
            }

            var oldFinished = item.finished;

            item.progress = ntf.updateItem.progress;
            item.finished = ntf.updateItem.finished;
            item.received = ntf.updateItem.received;

            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnWorldTrendSelfProgressChanged, taskID);
            if (oldFinished != item.finished)
            {
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, Red.RedPointType.WorldTrend);
            }
        }

        [GameCommon.MsgHandler(GameCommon.MsgScopeType.Character, clientCall: false)]
        private void OnUpdateWorldTrendPlayerStageRewardNtf(alteria.UpdateWorldTrendPlayerStageRewardNtf ntf)
        {
            // Marks the player's special data finished, and keeps a rank only when the server
            // sends one above 0. The stage item, however, always takes the notified rank. Since
            // finished and rank feed the reward check, the list is re-sorted before the events
            // fire.
            var stageID = ntf.stageID;
            if (!Data.worldTrendStagePlayerSpecialData.TryGetValue(stageID, out var item))
            {
                item = new();
                Data.worldTrendStagePlayerSpecialData[stageID] = item;
            }

            item.finished = true;
            if (ntf.rank > 0)
            {
                item.rank = ntf.rank;
            }

            //更新活动数据
            var stageItem = GetWorldTrendStageItem(ntf.stageID);
            stageItem.finished = true;
            stageItem.rank = ntf.rank;
            mSortedWorldTrendStageItems.Sort(WorldTrendStageSortCmp);

            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnWorldTrendStageProgressChanged);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, Red.RedPointType.WorldTrend);
        }

        [GameCommon.MsgHandler(GameCommon.MsgScopeType.Character, clientCall: false)]
        private void OnUpdateWorldTrendUnionProgressNtf(alteria.UpdateWorldTrendUnionProgressNtf ntf)
        {
            // Goes through the shared update path with notification on, so a stage whose entry is
            // already ended keeps its progress unchanged.
            UpdateWorldTrendUnionProgress(ntf.stageID, ntf.progress);
        }

        [GameCommon.MsgHandler(GameCommon.MsgScopeType.Character, clientCall: false)]
        private void OnGetWorldTrendStageSpecialDataAck(alteria.GetWorldTrendStageSpecialDataAck ack)
        {
            // Holds no state; the ack is passed on to listeners together with its stage ID.
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnGetWorldTrendStageSpecialData, ack.stageID, ack);
        }

        /// <summary>
        /// Rebuilds every stage item's derived fields from the raw maps: its ID from the map key,
        /// its received flag, its seen-based isNew, and its finished, rank and progress values from
        /// player special data. A stage past its end is marked seen and saved, so it never counts
        /// as new. Without special data only rank is reset, to 0. The sorted list is then rebuilt
        /// and both events fire.
        /// </summary>
        void HandleWorldStageData()
        {
            long now = GameCommon.GameTime.Time;
            foreach (var one in Data.worldTrendStageItems)
            {
                var item = one.Value;
                item.stageID = one.Key;
                //读取数据库的阶段奖励领取状态
                item.received = Data.worldTrendStageRewardReceived.GetValueOrDefault(one.Key, false);
                //已经结束且未被看到的阶段也被认为已被看到
                if (now > item.endTime)
                {
                    mStageBeSeen[one.Key] = true;
                    GamePlayerPrefs.SetByRole("SeeWorldTrendStage_" + one.Key, 1);
                }
                if (item.IsOpened())
                {
                    item.isNew = !mStageBeSeen.ContainsKey(one.Key);
                }
                else
                {
                    item.isNew = false;
                }
                //玩家特有的数据
                var special = Data.worldTrendStagePlayerSpecialData.GetValueOrDefault(one.Key);
                if (special != null)
                {
                    item.finished = special.finished;
                    item.rank = special.rank;
                    item.progress = special.progress;
                }
                else
                {
                    item.rank = 0;
                }
            }

            //刷新排序
            mSortedWorldTrendStageItems.Clear();
            GetWorldTrendStageItems(ref mSortedWorldTrendStageItems);
            mSortedWorldTrendStageItems.Sort(WorldTrendStageSortCmp);

            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnWorldTrendStageProgressChanged);
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, Red.RedPointType.WorldTrend);
        }

        /// <summary>
        /// Orders stages by a chain of keys: claimable stage reward first, then new, then opened,
        /// then earlier start time, with earlier end time breaking ties. For example, a claimable
        /// stage sorts ahead of a new one, and two stages that are neither claimable, new nor open
        /// are ordered by time. Each comparison calls the reward check, so sorting cost grows with
        /// that check.
        /// </summary>
        int WorldTrendStageSortCmp(alteria.WorldTrendStageItem a, alteria.WorldTrendStageItem b)
        {
            //阶段奖励可领取的>未被查看过的>进行中的>其它

            bool aCanReceiveReward = CheckCanReceiveWorldTrendReward(a.stageID);
            bool bCanReceiveReward = CheckCanReceiveWorldTrendReward(b.stageID);
            if (aCanReceiveReward && !bCanReceiveReward)
            {
                return -1;
            }
            else if (!aCanReceiveReward && bCanReceiveReward)
            {
                return 1;
            }

            if (a.isNew && !b.isNew)
            {
                return -1;
            }
            else if (!a.isNew && b.isNew)
            {
                return 1;
            }

            bool aIsOpen = a.IsOpened();
            bool bIsOpen = b.IsOpened();
            if (aIsOpen && !bIsOpen)
            {
                return -1;
            }
            else if (!aIsOpen && bIsOpen)
            {
                return 1;
            }

            if (a.startTime == b.startTime)
            {
                return a.endTime.CompareTo(b.endTime);
            }
            else
            {
                return a.startTime.CompareTo(b.startTime);
            }
        }

        /// <summary>
        /// Creates the player entry if it is missing. Progress is written to both the entry and the
        /// stage item only while the entry's end flag, from the previous call, is false. The end
        /// flag is then refreshed from the stage's isEnd, and is false when the stage is missing. A
        /// brand-new entry therefore always takes the first progress value, while an entry whose
        /// end flag is already set keeps its stored progress.
        /// </summary>
        void UpdateWorldTrendUnionProgress(int stageID, long progress, bool notify = true)
        {
            if (!Data.worldTrendStagePlayerSpecialData.TryGetValue(stageID, out var item))
            {
                item = new();
                Data.worldTrendStagePlayerSpecialData[stageID] = item;
            }

            var stageItem = GetWorldTrendStageItem(stageID);
            if (!item.end)
            {
                item.progress = progress;
                if (stageItem != null)
                {
                    stageItem.progress = progress;
                }
            }
            item.end = stageItem?.isEnd ?? false;

            if (notify)
            {
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnWorldTrendStageProgressChanged);
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRedPoint, Red.RedPointType.WorldTrend);
            }
        }

        /// <summary>
        /// 判断集结怪等级当前是否开启
        /// </summary>
        /// <param name="rallyMonsterLevel">集结怪等级</param>
        /// <param name="tips">是否提示文本</param>
        /// <returns></returns>
        public bool CheckRallyMonsterUnlock(int rallyMonsterLevel, bool tips = false)
        {
            // A monster level counts as unlocked when its mapped stage is opened or has ended. A
            // level with no mapping returns false with no tip. When tips is set and the stage is
            // locked, a message is shown only if both config rows are found.
            if (Cfg.CWorldTrend.Instance.RallyMonsterLevel2StageId.TryGetValue(rallyMonsterLevel, out var stageID))
            {
                var stageItem = GetWorldTrendStageItem(stageID);
                if (stageItem != null)
                {
                    if (stageItem.IsOpened() || stageItem.isEnd)
                    {
                        return true;
                    }
                }

                if (tips)
                {
                    var funLock = Cfg.CFunctionUnlock.I(1054);
                    var wtConf = Cfg.CWorldTrend.I(stageID);
                    if (funLock != null && wtConf != null)
                    {
                        UI.UIHelper.PopTips(GARBEZO.Localization.LocalizationMgr.Format("Text_Rally_Monster_Lock",
                            GARBEZO.Localization.LocalizationMgr.Get(funLock.ShowName),
                            GARBEZO.Localization.LocalizationMgr.Get(wtConf.StageName)));
                    }
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Scans downward from the highest configured level and returns the first level whose stage
        /// is open or ended. Levels with no mapping are skipped because they report locked. With
        /// mapped levels {1, 3, 5}, where 5 is locked and 3 is open, the result is 3. It returns 0
        /// when nothing is unlocked.
        /// </summary>
        public int GetRallyMonsterMaxUnlockLevel()
        {
            var keys = Cfg.CWorldTrend.Instance.RallyMonsterLevel2StageId.Keys;
            var maxLevel = keys.Max();

            for (var i = maxLevel; i >= 1; i--)
            {
                if (CheckRallyMonsterUnlock(i))
                {
                    return i;
                }
            }

            return 0;
        }

        //本地当前阶段已被查看
        Dictionary<int, bool> mStageBeSeen = new();
        /// <summary>
        /// Cache of the stage items visible now (started, or within the preview lead time), kept in
        /// WorldTrendStageSortCmp order. Index 0 drives GetBestWorldTrendStageID and the red point,
        /// so every change to isNew, finished, rank or received is followed by a re-sort.
        /// </summary>
        List<alteria.WorldTrendStageItem> mSortedWorldTrendStageItems = new();
    }
}
