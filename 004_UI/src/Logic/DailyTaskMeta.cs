/*
 * Keeps the client's daily task state: a score, a list of task records and a claimed flag for each
 * reward box. Server notifications update that state, re-sort the task list and fire events for
 * the UI and the red-point system. The request methods check the local state first and send a
 * claim message only when every check passes; otherwise they return the error code. Each server
 * acknowledgement is passed on as an event that carries its error code.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameEvent;
using GameCommon.Cfg;
using Red;
using GARBEZO;

namespace Logic
{
    [Name("dailyTask")]
    public sealed class DailyTaskMeta : PlayerMetaBase<DataModel.DailyTaskDatas>
    {
        public override void OnPostInit()
        {
            base.OnPostInit();
            // Sort right after the base init so the first list has the same order that later
            // notifications keep.
            Data.taskDatas.Sort(TaskDataComparer);
        }

        public IReadOnlyList<alteria.DailyTaskData> TaskDatas => Data.taskDatas;

        public long Score => Data.score;

        public bool IsBoxRewardClaimed(int boxCfgID)
        {
            return Data.GetBoxRewardClaimState(boxCfgID);
        }

        /// <summary>
        /// Returns true when a box whose required score has been reached is still unclaimed. The
        /// loop stops at the first box in SortedIDs order whose requirement is above the score, and
        /// boxes after it are not checked. Tasks are checked only when such a box was hit: with
        /// every box reached and claimed the result is false, even if a task is in CanClaim.
        /// Example: boxes needing 20 and 40, score 45, both claimed, gives false.
        /// </summary>
        public bool CanClaimScoreOrReward()
        {
            bool existFinished = true;
            long score = Data.score;
            foreach (var boxCfg in CDailyTaskReward.Instance.SortedIDs)
            {
                var boxITable = CDailyTaskReward.I(boxCfg);
                if (boxITable.RequiredScore > score)
                {
                    existFinished = false;
                    break;
                }

                if (!Data.GetBoxRewardClaimState(boxCfg))
                    return true;
            }

            if (existFinished)
                return false;

            foreach (var taskData in Data.taskDatas)
            {
                if (taskData.state == alteria.DailyTaskState.CanClaim)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The already-claimed check comes before the config lookup, so a claimed ID reports
        /// AlreadyClaimed even if its config is missing.
        /// </summary>
        public ErrorCode CheckClaimBoxReward(int boxCfgID)
        {
            if (Data.GetBoxRewardClaimState(boxCfgID))
            {
                return ErrCode.ErrCodeDailyTaskBoxAlreadyClaimed;
            }

            var cfg = CDailyTaskReward.I(boxCfgID);
            if (cfg == null)
            {
                return ErrCode.ErrCodeDailyTaskBoxCfgNotFound;
            }

            if (Data.score < cfg.RequiredScore)
            {
                return ErrCode.ErrCodeDailyTaskBoxScoreNotEnough;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Success means the request was sent, not that it was granted. The server's verdict
        /// arrives later through OnDailyTaskClaimScoreAck.
        /// </summary>
        public ErrorCode RequestClaimScore(int taskCfgID)
        {
            var taskData = Data.GetTaskData(taskCfgID);
            if (null == taskData)
            {
                return ErrCode.ErrCodeDailyTaskTaskDataNotFound;
            }

            if (alteria.DailyTaskState.Claimed == taskData.state)
            {
                return ErrCode.ErrCodeDailyTaskTaskAlreadyClaimed;
            }

            if (alteria.DailyTaskState.InProgress == taskData.state)
            {
                return ErrCode.ErrCodeDailyTaskTaskInProgress;
            }

            var cfg = CDailyTask.I(taskCfgID);
            if (null == cfg)
            {
                return ErrCode.ErrCodeDailyTaskTaskCfgNotFound;
            }

            alteria.DailyTaskClaimScoreReq req = new alteria.DailyTaskClaimScoreReq()
            {
                taskCfgID = taskCfgID,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode RequestClaimBoxReward(int boxCfgID)
        {
            var req = CheckClaimBoxReward(boxCfgID);
            // The check result is used as a bool here, and a failing code is returned unchanged.
            if (!req)
            {
                return req;
            }

            alteria.DailyTaskClaimBoxRewardReq boxReq = new alteria.DailyTaskClaimBoxRewardReq();
            SendGameMsg(boxReq);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Logic)]
        void OnDailyTaskUpdateDataNtf(alteria.DailyTaskUpdateDataNtf ntf)
        {
            if (ntf.isRefresh)
            {
                // On refresh the stored data is reset before any part of the notification is
                // applied.
                Data.Reset(true);
            }

            if ((ntf.flag & alteria.DailyTaskUpdateDataFlag.Score) != 0)
            {
                Data.score = ntf.score;
            }

            if ((ntf.flag & alteria.DailyTaskUpdateDataFlag.TaskData) != 0)
            {
                if (ntf.isRefresh)
                {
                    // Refresh appends the incoming records as a batch, while partial updates go
                    // through AddOrReplaceTaskData one record at a time.
                    Data.taskDatas.AddRange(ntf.taskDatas);
                }
                else
                {
                    foreach (var taskData in ntf.taskDatas)
                    {
                        Data.AddOrReplaceTaskData(taskData);
                    }
                }

                Data.taskDatas.Sort(TaskDataComparer);
                // A partial update fires its own task event. A refresh instead relies on the
                // single DailyTaskRefresh event fired below.
                if (!ntf.isRefresh)
                {
                    EventMgr.I.FireEvent(TEventType.DailyTaskUpdateTasks);
                }
            }

            if ((ntf.flag & alteria.DailyTaskUpdateDataFlag.BoxRewardClaimState) != 0)
            {
                foreach (var (cfg, claimed) in ntf.boxRewardClaimStates)
                {
                    Data.SetBoxRewardClaimState(cfg, claimed);
                }

                // 客户端刷新直接用到了 DailyTask 的组合事件，这儿就不发全量update的事件了
                if (!ntf.isRefresh)
                {
                    EventMgr.I.FireEvent(TEventType.DailyTaskUpdateBoxRewardClaimStates);
                }
            }
            
            if (ntf.isRefresh)
            {
                EventMgr.I.FireEvent(TEventType.DailyTaskRefresh);
            }

            // Fires on every notification, even when no flag bit is set.
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.DailyTask);
        }

        [MsgHandler(MsgScopeType.Logic)]
        void OnDailyTaskClaimScoreAck(alteria.DailyTaskClaimScoreAck ack)
        {
            EventMgr.I.FireEvent(TEventType.DailyTaskClaimScoreAck, ack.taskCfgID, (ErrorCode)ack.errCode);
        }

        [MsgHandler(MsgScopeType.Logic)]
        void OnDailyTaskClaimBoxRewardAck(alteria.DailyTaskClaimBoxRewardAck ack)
        {
            EventMgr.I.FireEvent(TEventType.DailyTaskClaimBoxRewardAck, (IReadOnlyList<int>)ack.boxCfgIDs, (ErrorCode)ack.errCode);
        }

        /// <summary>
        /// Orders tasks by state enum value, then by the config's PlayerLv, then by config ID. If
        /// t1's config is missing it returns 1, placing t1 after t2; if only t2's is missing it
        /// returns -1. Example: with equal states and PlayerLv 5 against 3, the result is positive,
        /// so t2 comes first.
        /// </summary>
        static int TaskDataComparer(alteria.DailyTaskData t1, alteria.DailyTaskData t2)
        {
            var compareState = t1.state.CompareTo(t2.state);
            if (compareState != 0)
                return compareState;

            var cfg1 = CDailyTask.I(t1.taskCfgID);
            if (cfg1 == null)
            {
                D.I?.ErrorFormat("DailyTask taskCfgID {0} not found", t1.taskCfgID);
                return 1;
            }

            var cfg2 = CDailyTask.I(t2.taskCfgID);
            if (cfg2 == null)
            {
                D.I?.ErrorFormat("DailyTask taskCfgID {0} not found", t2.taskCfgID);
                return -1;
            }

            var compareLevel = cfg1.PlayerLv.CompareTo(cfg2.PlayerLv);
            if (compareLevel != 0)
                return compareLevel;

            return cfg1.ID.CompareTo(cfg2.ID);
        }
    }
}
