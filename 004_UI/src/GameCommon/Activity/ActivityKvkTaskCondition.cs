/*
 * Supplies the KvkTask activity type's data to the activity framework and its UI from the
 * CActvKvkTask table. A content id selects a group of task ids through GroupIds, and each id's row
 * gives its reward, target count and sort order. Counts, reward lists, preview rewards and the
 * sorted per-task UI list are built from that grouping plus the finish, receive and progress state
 * read from the player's ActivityMeta. The lifecycle hooks are empty. On the ITaskDataProvider
 * side only the task config is real: progress reads give 0, completion gives false and writes are
 * ignored.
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
    [ActivityTriggerCondition(ActivityType.KvkTask)]
    public class ActivityKvkTaskCondition : ActivityTriggerConditionBase, ITaskDataProvider
    {
        #region Override Functions

        protected override void OnInit()
        {
          
        }

        public override void OnDayUpdate(int dayPassed, long now)
        {
        }

        protected override void OnStart(long now)
        {
          
        }

        private void RefreshActivities(bool dailyUpdate = false, long now = 0)
        {
            
        }

        #endregion


        protected override void OnDestroy()
        {
            base.OnDestroy();
          
        }


        public override int GetTotalSubActivityCount(int cfgId)
        {
            // Maps the online-activity config id to its content id. A missing config and a content
            // id of 0 both yield 0 sub-activities.
            var actvCfg = CActvOnline.I(cfgId);
            var contentId = actvCfg?.ContentID ?? 0;
            if (contentId == 0)
            {
                return 0;
            }

            // A content id with no task group in GroupIds also counts as 0. Otherwise the count is
            // the number of task ids in its group.
            if (!CActvKvkTask.Instance.GroupIds.TryGetValue(contentId, out var subActivityIds))
            {
                return 0;
            }

            return subActivityIds.Vals.Count;
        }

        void ITaskDataProvider.SetTaskProgress(int taskCfgID, long progress, bool isCompleted, bool isInit,
            long activityId)
        {
         
        }

        long ITaskDataProvider.GetTaskProgress(int taskCfgID, long activityId)
        {
            return 0;
        }

        ITaskCfg ITaskDataProvider.GetTaskCfg(int taskCfgID)
        {
            // Task definitions are the CActvKvkTask rows, so the same id serves as both
            // sub-activity id and task config id.
            return CActvKvkTask.I(taskCfgID);
        }

        bool ITaskDataProvider.IsCompleted(int taskCfgID, long activityId)
        {
            return false;
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
       
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = CActvKvkTask.I(subActivityId);
            if (cfg == null)
            {
                return null;
            }

            // Each task has exactly one reward id, wrapped in a new list. An unknown id returns
            // null rather than an empty list.
            return new List<int> { cfg.Reward };
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            return false;
        }

        public override Type GetActivityUIType()
        {
            return typeof(UIExpdTask);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
            // The caller's list is cleared first, so it ends up empty when the content has no task
            // group.
            allSubActivityDatas.Clear();
            var contentId = GetContentId(activityId);

            if (!CActvKvkTask.Instance.GroupIds.TryGetValue(contentId, out var subActivityIds))
            {
                return;
            }

            var activityMeta = G.Player.GetMeta<ActivityMeta>();

            using (ListPool<UISubActivityData>.Get(out var signedSubActivityDatas))
            {
                foreach (var subActivityId in subActivityIds.Vals)
                {
                    // Received is looked up only for finished tasks, so an unfinished task is
                    // always reported as not received.
                    var finished = activityMeta.CheckSubActivityFinished(activityId, subActivityId);
                    var received = false;
                    if (finished)
                    {
                        received = activityMeta.CheckSubActivityReceived(activityId, subActivityId);
                    }

                    // The reward and the target count come from the task's own row. Progress is
                    // the value stored in ActivityMeta.
                    var cfg = CActvKvkTask.I(subActivityId);

                    var subActivityData = new UISubActivityData()
                    {
                        ActivityId = activityId,
                        SubActivityId = subActivityId,
                        Finished = finished,
                        Received = received,
                        Rewards = new List<int> { cfg.Reward },
                        Progress = activityMeta.GetSubActivityProgress(activityId, subActivityId),
                        TotalProgress = cfg.Count,
                    };
                    allSubActivityDatas.Add(subActivityData);
                }

                // Received tasks sort after unreceived ones (false sorts before true). Within each
                // of those, finished tasks come before unfinished ones, and ties go by ascending
                // SortId. Example: received+finished, unreceived+unfinished and
                // unreceived+finished end up ordered as unreceived+finished,
                // unreceived+unfinished, received+finished.
                allSubActivityDatas.Sort((a, b) =>
                {
                    if (a.Received != b.Received)
                    {
                        return a.Received.CompareTo(b.Received);
                    }

                    if (a.Finished != b.Finished)
                    {
                        return b.Finished.CompareTo(a.Finished);
                    }

                    return CActvKvkTask.I(a.SubActivityId).SortId.CompareTo(CActvKvkTask.I(b.SubActivityId).SortId);
                });

                allSubActivityDatas.AddRange(signedSubActivityDatas);
            }
        }
        
        #region 唯一接口
        public override string GetSubActivityDesc(long activityId, int subActivityId)
        {
            var cfg = CActvKvkTask.I(subActivityId);
            if (cfg == null)
            {
                return string.Empty;
            }


            // The description text is built by UIHelper from the task row. An unknown id gives an
            // empty string.
            return UIHelper.GetTaskDesc(cfg);
        }

        #endregion

        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            // Returns an empty list, not null, when the content has no task group. itemIds is
            // always null for this type.
            var subActivityIds = new List<int>();
            itemIds = null;
            if (!CActvKvkTask.Instance.GroupIds.TryGetValue(contentId, out var subActivityGroup))
            {
                return subActivityIds;
            }

            foreach (var id in subActivityGroup.Vals)
            {
                // Missing rows and reward ids of 0 or below are skipped, and each reward id is
                // added once in first-seen group order. Example: rewards 5, 5, 7 give [5, 7].
                var rewardId = CActvKvkTask.I(id)?.Reward ?? 0;
                if (rewardId > 0 && !subActivityIds.Contains(rewardId))
                {
                    subActivityIds.Add(rewardId);
                }
            }

            return subActivityIds;
        }
    }
}
