/*
 * Tracks the player's newbie task chapters on the client: the current chapter, whether every
 * chapter is done, and progress for each task, all held in Data and overwritten only by server
 * notifications. Queries compare stored progress with the task and chapter configs, and the
 * chapter reward request goes through the same check first.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using DataModel;
using alteria;
using GameEvent;
using Red;

namespace Logic
{
    [Order(-98)]
    [Name("guideTask")]
    public sealed class GuideTaskMeta : PlayerMetaBase<GuideTaskData>
    {
        public int CurChapterCfgID => Data.curChapterCfgID;

        public bool IsCompleteAll => Data.completedAll;

        public long GetTaskProgress(int taskCfgID)
        {
            return Data.GetTaskProgress(taskCfgID);
        }

        /// <summary>
        /// Relies on chapter IDs rising in order. With current chapter 3, chapter 2 is complete,
        /// chapter 4 is not, and chapter 3 is complete only once completedAll is set.
        /// </summary>
        public bool IsCompleteChapter(int chapterCfgID)
        {
            if (Data.curChapterCfgID < chapterCfgID)
                return false;
            if (Data.curChapterCfgID > chapterCfgID)
                return true;

            return IsCompleteAll;
        }

        // 获取当前章节的任务id (允许为 null)
        public IReadOnlyList<int> GetTaskCfgIDsOfCurChapter()
        {
            if (IsCompleteAll)
                return null;
            var chapterCfg = CGuideChapter.I(Data.curChapterCfgID);
            if (chapterCfg == null)
                return null;
            var val = CGuideTask.Instance.TaskGroupIDsLookup.GetValueOrDefault(chapterCfg.TaskGroup);
            return val?.Vals;
        }

        public bool IsTaskCompleted(int taskCfgID)
        {
            var taskCfg = CGuideTask.I(taskCfgID);
            if (taskCfg == null)
                return false;

            // A task counts as done once its progress reaches the configured Count. For example,
            // Count 5 with progress 5 is complete, and a task ID with no config is never complete.
            return Data.GetTaskProgress(taskCfgID) >= taskCfg.Count;
        }

        // 检查是否可以领取当前章节奖励
        public ErrorCode CheckReceiveCurChapterReward()
        {
            if (IsCompleteAll)
                return ErrCode.ErrCodeGuideTaskCompleteAllChapters;
            var chapterCfg = CGuideChapter.I(Data.curChapterCfgID);
            if (chapterCfg == null)
                return ErrCode.ErrCodeGuideTaskCurChapterConfigNotFound;
            var val = CGuideTask.Instance.TaskGroupIDsLookup.GetValueOrDefault(chapterCfg.TaskGroup);
            if (val == null)
                return ErrCode.ErrCodeGuideTaskCurChapterTasksNotFound;

            // The first unfinished task stops the check; a group with no tasks passes.
            foreach (var taskCfgID in val.Vals)
            {
                if (!IsTaskCompleted(taskCfgID))
                    return ErrCode.ErrCodeGuideTaskCurChapterNotCompleted;
            }
            return ErrCode.ErrCodeSuccess;
        }

        public ErrorCode RequestReceiveCurChapterReward()
        {
            var err = CheckReceiveCurChapterReward();
            // Whether the request is sent depends on how the check's ErrorCode converts to bool;
            // the code is returned either way.
            if (err)
            {
                var req = new ReceiveGuideChapterRewardReq();
                SendGameMsg(req);
            }
            return err;
        }

        [MsgHandler]
        private void OnReceiveGuideChapterRewardAck(ReceiveGuideChapterRewardAck ack)
        {
            // Both events fire whatever the result, and listeners get the error code to tell
            // success from failure.
            EventMgr.I.FireEvent(TEventType.GuideTaskReceiveChapterRewardAck, ack.chapterCfgID, (ErrorCode)ack.errCode);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.NewbieTask);
        }

        [MsgHandler]
        private void OnUpdateGuideTaskCurChapterNtf(UpdateGuideTaskCurChapterNtf ntf)
        {
            // The old ID is read before it is overwritten so that listeners receive both the new
            // chapter and the previous one.
            int oldChapterCfgID = Data.curChapterCfgID;
            Data.curChapterCfgID = ntf.curChapterCfgID;
            Data.completedAll = ntf.completedAll;
            EventMgr.I.FireEvent(TEventType.GuideTaskCurChapterChanged, ntf.curChapterCfgID, oldChapterCfgID);
        }

        [MsgHandler]
        private void OnUpdateGuideTaskProgressNtf(UpdateGuideTaskProgressNtf ntf)
        {
            // When set, the message is a full snapshot, so progress for tasks left out of it is
            // dropped. Otherwise only the listed tasks are overwritten.
            if (ntf.isClearThenSet)
            {
                Data.ClearTaskProgress();
            }
            foreach (var(taskCfgID, progress) in ntf.taskProgress)
            {
                Data.SetTaskProgress(taskCfgID, progress);
            }
            EventMgr.I.FireEvent(TEventType.GuideTaskProgressChanged, ntf.taskProgress);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.NewbieTask);
        }
    }
}
