using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameCommon.Task;
using Logic;
using UI;
using alteria;

namespace GameCommon.Activity
{
    /// <summary>
    /// Monument event: it uses the same task table as the KvK event, with its group taken from
    /// CActvKvKWonder.
    /// </summary>
    [ActivityTriggerCondition(ActivityType.KvkExpedWonderActivity)]
    public class ActivityKvkMonumentCondition : ActivityTriggerConditionBase, ITaskDataProvider
    {
        protected override void OnInit()
        {
        }

        protected override void OnStart(long now)
        {
        }

        public override void OnDayUpdate(int dayPassed, long now)
        {
        }

        public static int GetActivityTaskGroupID(int activityCfgId)
        {
            return CActvKvKWonder.I(CActvOnline.I(activityCfgId)?.ContentID ?? 0)?.ActvTask ?? 0;
        }

        /// <summary>
        /// This does not call base.OnDestroy, unlike the other conditions.
        /// </summary>
        protected override void OnDestroy()
        {
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            var activityCfgId = GetActivityTaskGroupID(cfgId);
            if (!CActvInvasionTask.Instance.ContentIndexIds.TryGetValue(activityCfgId, out var tasks))
                return 0;
            return tasks.Vals.Count;
        }

        /// <summary>
        /// Never reports finished, whatever the task state is.
        /// </summary>
        public override bool CheckAllSubActivityFinished(long activityId)
        {
            return false;
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var taskCfg = CActvInvasionTask.I(subActivityId);
            if (taskCfg == null)
                return null;

            return new List<int>() { taskCfg.Reward };
        }

        public void SetTaskProgress(int taskCfgID, long progress, bool isCompleted, bool isInit, long activityId)
        {
        }

        public long GetTaskProgress(int taskCfgID, long activityId)
        {
            return 0;
        }

        public ITaskCfg GetTaskCfg(int taskCfgID)
        {
            return CActvInvasionTask.I(taskCfgID);
        }

        public bool IsCompleted(int taskCfgID, long activityId)
        {
            return false;
        }

        public override System.Type GetActivityUIType()
        {
            return typeof(UIActvExpdWonder);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
            allSubActivityDatas.Clear();
            var gropuId = CActvKvKWonder.I(GetContentId(activityId))?.ActvTask ?? 0;

            if (!CActvInvasionTask.Instance.ContentIndexIds.TryGetValue(gropuId, out var _groupIds))
                return;

            var meta = G.Player.GetMeta<ActivityMeta>();

            // Same ordering as the KvK task list: unclaimed tasks first, claimed tasks last.
            using var finishData = ListPool<UISubActivityData>.Get(out var finish);
            foreach (var id in _groupIds.Vals)
            {
                // Every id in the group must exist in CActvInvasionTask, because cfg is not
                // null-checked.
                var cfg = CActvInvasionTask.I(id);
                var finished = meta.CheckSubActivityFinished(activityId, id);
                var received = false;
                if (finished)
                {
                    received = meta.CheckSubActivityReceived(activityId, id);
                }

                var data = new UISubActivityData
                {
                    ActivityId = activityId,
                    SubActivityId = id,
                    Finished = finished,
                    Received = received,
                    Rewards = new List<int>() { cfg.Reward },
                    Progress = meta.GetSubActivityProgress(activityId, id),
                    TotalProgress = cfg.Count,
                };
                if (received)
                {
                    finish.Add(data);
                }
                else
                {
                    allSubActivityDatas.Add(data);
                }
            }

            allSubActivityDatas.AddRange(finish);
        }
        
        public override string GetSubActivityDesc(long activityId, int subActivityId)
        {
            var taskCfg = CActvInvasionTask.I(subActivityId);
            if (taskCfg == null)
                return string.Empty;
            
            return UIHelper.GetTaskDesc(taskCfg);
        }
        
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var result = new List<int>();
            itemIds = null;
            var groupId = CActvKvKWonder.I(contentId)?.ActvTask ?? 0;
            if (!CActvInvasionTask.Instance.ContentIndexIds.TryGetValue(groupId, out var _groupIds))
                return result;

            foreach (var id in _groupIds.Vals)
            {
                var rewardId = CActvInvasionTask.I(id)?.Reward ?? 0;
                if (rewardId > 0 && !result.Contains(rewardId))
                    result.Add(rewardId);
            }
            return result;
        }

        /// <summary>
        /// Opens the monument reward screen instead of a ranking. args is ignored.
        /// </summary>
        public override (System.Type, UI.UIData) GetActivityRank(long activityId, params object[] args)
        {
            var data = new UI.UIActvExpdWonderRewardData
            {
                ActivityID = activityId
            };

            return (typeof(UI.UIActvExpdWonderReward), data);
        }
    }
}
