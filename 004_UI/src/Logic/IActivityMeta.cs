/*
 * Queries about activities by ID: whether all sub-activities are finished, open state as an error
 * code, per-task progress, the config row and its ID, and the IDs of every activity of a type,
 * plus a level value.
 */
using alteria;
using GameCommon;
using GameCommon.Cfg;
using System.Collections.Generic;

namespace Logic
{
    /// <summary>
    /// 活动元数据查询 —— 新手引导 e4 使用
    /// </summary>
    public interface IActivityMeta
    {
        /// <summary>指定活动的所有子活动是否都已完成 (任务都已领取)</summary>
        bool CheckAllSubActivityFinished(long activityId);
        ActivityItem GetActivityData(long activityId);
        /// <summary>检查活动是否开放</summary>
        ErrorCode CheckIsActivityOpen(long activityId);
        /// <summary>
        /// Progress of the one sub-activity chosen by its task config ID within the given activity.
        /// </summary>
        long GetSubActivityProgress(long activityId, int taskCfgID);
        int GetLevel();
        CActvOnlineCfg GetActivityCfg(long activityId);
        int GetActivityCfgID(long activityId);
        IEnumerable<long> GetActivityIdsByType(int actvType);
    }
}
