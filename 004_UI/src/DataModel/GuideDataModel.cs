/*
 * Two BsonModel holders for guide state: GuideData keeps guide IDs, in-progress and finished
 * GuideTask maps and reward flags, while GuideTaskData keeps per-task progress counters keyed by
 * task config ID behind small accessors.
 */
using System.Collections.Generic;
using Bson;
using alteria;

namespace DataModel
{
    /// <summary>
    /// [BsonModel]
    /// </summary>
    [BsonModel]
    public sealed class GuideData
    {
        public int RoundGuideID;
        public Dictionary<int, int> finishGuideIDs = new();

        /// <summary>
        /// 正在进行的任务 guid 为key
        /// </summary>
        public Dictionary<int, GuideTask> doingTasks = new();
        /// <summary>
        /// 完成的任务 guid 为key
        /// </summary>
        public Dictionary<int, GuideTask> finishedTasks = new();
        
        public Dictionary<int, bool> guideRewards = new();
        public Dictionary<int, bool> plotRewards = new();
        public bool isReissueRwd399 = false;
    }

    /// <summary>
    /// [BsonModel]
    /// </summary>
    [BsonModel]
    public sealed class GuideTaskData
    {
        public Dictionary<int, long> taskProgresses = new();
        /// <summary>
        /// 新手任务相关事件优化
        /// </summary>
        public int curChapterCfgID = 0;
        /// <summary>
        /// S2CGetAllGuideTasks 断线重连时下发任务是否全部完成的标志
        /// 不是客户端生成的标志
        /// </summary>
        public bool completedAll = false;

        /// <summary>
        /// An unknown task reads as 0 progress.
        /// </summary>
        public long GetTaskProgress(int taskCfgID) 
        {
            return taskProgresses.GetValueOrDefault(taskCfgID);
        }

        /// <summary>
        /// Overwrites any earlier progress rather than adding to it.
        /// </summary>
        public void SetTaskProgress(int taskCfgID, long progress)
        {
            taskProgresses[taskCfgID] = progress;
        }

        /// <summary>
        /// Copies into the caller's dictionary, overwriting matching keys and leaving the caller's
        /// other entries untouched.
        /// </summary>
        public void CopyTaskProgresses(Dictionary<int, long> progresses) 
        {
            foreach (var item in taskProgresses)
            {
                progresses[item.Key] = item.Value;
            }
        }

        public void ClearTaskProgress() 
        {
            taskProgresses.Clear();
        }
    }
}
