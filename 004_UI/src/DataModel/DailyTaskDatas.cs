/*
 * Holds daily-task state: an accumulated score, a list of tasks keyed by taskCfgID, and a claimed
 * flag per box cfg id. Reset starts the score and box claims over, and clears the tasks too if
 * asked.
 */
using System.Collections.Generic;
using Bson;
using alteria;

namespace DataModel
{
    [BsonModel]
    public sealed class DailyTaskDatas
    {
        public long score;  // 当前的日任务积分
        public List<DailyTaskData> taskDatas = new();   // 日常任务
        public Dictionary<int, bool> boxRewardClaimStates = new();   // 日常任务的宝箱领取状态 框0默认未领取、1为已领取

        public void AddScore(int addValue)
        {
            score += addValue;
        }

        /// <summary>
        /// A box with no entry counts as unclaimed.
        /// </summary>
        public bool GetBoxRewardClaimState(int boxCfgID)
        {
            return boxRewardClaimStates.TryGetValue(boxCfgID, out var claimed) && claimed;
        }

        public void SetBoxRewardClaimState(int boxCfgID, bool isClaimed)
        {
            boxRewardClaimStates[boxCfgID] = isClaimed;
        }

        public DailyTaskData GetTaskData(int taskCfgID)
        {
            foreach (var taskData in taskDatas)
            {
                if (taskData.taskCfgID == taskCfgID)
                {
                    return taskData;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Replaces the stored object with the given instance at the same list position, or appends
        /// it when no task matches.
        /// </summary>
        public void AddOrReplaceTaskData(DailyTaskData taskData)
        {
            for (var i = 0; i < taskDatas.Count; i++)
            {
                if (taskDatas[i].taskCfgID == taskData.taskCfgID)
                {
                    taskDatas[i] = taskData;
                    return;
                }
            }
            
            taskDatas.Add(taskData);
        }
        
        /// <summary>
        /// Passing false keeps task progress while the score and box claims start over.
        /// </summary>
        public void Reset(bool clearTaskDatas)
        {
            score = 0;
            boxRewardClaimStates.Clear();
            if (clearTaskDatas)
            {
                taskDatas.Clear();
            }
        }
    }
}
