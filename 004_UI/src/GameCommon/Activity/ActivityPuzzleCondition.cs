/*
 * Serves the Puzzle activity type from its configs. A content id selects a CActvPuzzle row: its
 * TaskGroup lists CActvPuzzleTask ids, the sub-activities, each with one Reward, and its
 * RewardGroup lists CActvPuzzleReward progress rewards. Counts, finish checks, per-task UI entries
 * and preview rewards are built from those groups plus the player's ActivityMeta state. As an
 * ITaskDataProvider its only real answer is the task config; progress reads give 0, completion
 * gives false and writes are ignored.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameCommon.Task;
using GameEvent;
using Logic;
using UI;
using alteria;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityType.Puzzle)]
    public class ActivityPuzzleCondition : ActivityTriggerConditionBase, ITaskDataProvider
    {
        #region Override Functions

        protected override void OnInit()
        {
          
        }

        protected override void OnStart(long now)
        {
            
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
         
        }

       #endregion

        #region 外部接口

        /// <summary>
        /// 获取进度活动，进度礼包的奖励Id列表
        /// </summary>
        public override IReadOnlyList<int> GetProgressReward(int progressId)
        {
            // Progress rewards are keyed by CActvPuzzleReward id, separate from the per-task
            // rewards below. An unknown id returns null.
            var cfg = CActvPuzzleReward.I(progressId);
            if (cfg == null)
            {
                return null;
            }

            return new List<int> { cfg.RewardID };
        }

        /// <summary>
        /// 获取奖励
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="subActivityId"></param>
        /// <returns></returns>
        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            // Sub-activity ids are CActvPuzzleTask ids, and an unknown id returns null.
            var cfg = CActvPuzzleTask.I(subActivityId);
            if (cfg == null)
            {
                return null;
            }

            return new List<int> { cfg.Reward };
        }
        #endregion

        /// <summary>
        /// 获取总子任务数量
        /// </summary>
        /// <param name="cfgId"></param>
        /// <returns></returns>
        public override int GetTotalSubActivityCount(int cfgId)
        {
            // Resolves online config id to ContentID, then to the CActvPuzzle row, its TaskGroup
            // and the task ids. A gap at any step gives 0.
            var actvCfg = CActvOnline.I(cfgId);
            var contentId = actvCfg?.ContentID ?? 0;
            if (contentId == 0)
            {
                return 0;
            }

            var puzzleCfg = CActvPuzzle.I(contentId);
            if (puzzleCfg == null)
            {
                return 0;
            }

            if (!CActvPuzzleTask.Instance.GroupInfo.TryGetValue(puzzleCfg.TaskGroup, out var taskGroupItemInfo))
            {
                return 0;
            }

            return taskGroupItemInfo.IDs.Count;
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            // A missing puzzle row or task group counts as finished. Otherwise the base check
            // compares progress against the number of tasks.
            var cfg = CActvPuzzle.I(GetContentId(activityId));
            if (cfg == null)
            {
                return true;
            }

            if (!CActvPuzzleTask.Instance.GroupInfo.TryGetValue(cfg.TaskGroup, out var taskGroup))
            {
                return true;
            }

            return CheckAllSubActivityFinishedBase(activityId, taskGroup.IDs.Count);
        }
        /// <summary>
        /// Progress writes are ignored. The progress shown in the UI is read from ActivityMeta
        /// instead.
        /// </summary>
        public void SetTaskProgress(int taskCfgID, long progress, bool isCompleted, bool isInit,
            long activityId)
        {
            
        }

        public long GetTaskProgress(int taskCfgID, long activityId)
        {
            return 0;
        }

        public ITaskCfg GetTaskCfg(int taskCfgID)
        {
            // Task ids double as task config ids.
            return CActvPuzzleTask.I(taskCfgID);
        }

        public bool IsCompleted(int taskCfgID, long activityId)
        {
            return false;
        }
        public override Type GetActivityUIType()
        {
            return typeof(UIActvPuzzle);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
            // The list is cleared first and stays empty when the content's task group is missing.
            allSubActivityDatas.Clear();
            var taskGroupId = CActvPuzzle.I(GetContentId(activityId))?.TaskGroup ?? 0;
            if (!CActvPuzzleTask.Instance.GroupInfo.TryGetValue(taskGroupId, out var taskGroup))
            {
                return;
            }

            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            var activity = activityMeta.GetActivityData(activityId);

            using (ListPool<UISubActivityData>.Get(out var finishedSubActivityDatas))
            {
                foreach (var taskId in taskGroup.IDs)
                {
                    // Entries follow task-group order with no sorting. Unlike the KvkTask entries,
                    // they carry no rewards or total progress. Received is read for every task,
                    // finished or not.
                    var finished = activityMeta.CheckSubActivityFinished(activityId, taskId);
                    var received = activityMeta.CheckSubActivityReceived(activityId, taskId);
                    var data = new UISubActivityData
                    {
                        ActivityId = activityId,
                        SubActivityId = taskId,
                        Finished = finished,
                        Received = received,
                        Progress = activityMeta.GetSubActivityProgress(activityId, taskId)
                    };

                    allSubActivityDatas.Add(data);
                }
            }
        }
        
        #region 唯一接口

        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            //reward group-> progress item ids -> rewards
            var rewardIdList = new List<int>();
            // Builds one combined list: first each task Reward, then each progress-reward
            // RewardID. Ids of 0 or below are skipped and each id is kept once in first-seen
            // order. Example: task rewards 3, 3, 8 and progress rewards 8, 9 give [3, 8, 9].
            var puzzleCfg = CActvPuzzle.I(contentId);
            if (CActvPuzzleTask.Instance.GroupInfo.TryGetValue(puzzleCfg?.TaskGroup ?? 0, out var group))
            {
                foreach (var id in group.IDs)
                {
                    var rewardId = CActvPuzzleTask.I(id)?.Reward ?? 0;
                    if (rewardId <= 0)
                    {
                        continue;
                    }

                    if (!rewardIdList.Contains(rewardId))
                    {
                        rewardIdList.Add(rewardId);
                    }
                }
            }

            // itemIds is always null. A missing puzzle row makes both group lookups use key 0.
            itemIds = null;
            if (CActvPuzzleReward.Instance.GroupInfo.TryGetValue(puzzleCfg?.RewardGroup ?? 0, out var groupInfo))
            {
                foreach (var id in groupInfo.IDs)
                {
                    var rewardId = CActvPuzzleReward.I(id)?.RewardID ?? 0;
                    if (rewardId <= 0)
                    {
                        continue;
                    }

                    if (!rewardIdList.Contains(rewardId))
                    {
                        rewardIdList.Add(rewardId);
                    }
                }
            }
            
            return rewardIdList;
        }

        #endregion
    }
}
