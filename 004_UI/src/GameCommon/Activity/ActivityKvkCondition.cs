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
    /// Task-list event: each task in the ActvTask group of CActvKvk is one sub-activity with a
    /// single reward.
    /// </summary>
    [ActivityTriggerCondition(ActivityType.KvkActivity)]
    public class ActivityKvkCondition : ActivityTriggerConditionBase, ITaskDataProvider
    {
        protected override void OnInit()
        {
        }

        protected override void OnStart(long now)
        {
        }

        /// <summary>
        /// Returns 0 when either the online config or the CActvKvk config is missing.
        /// </summary>
        public static int GetActivityTaskGroupID(int activityCfgId)
        {
            return CActvKvk.I(CActvOnline.I(activityCfgId)?.ContentID ?? 0)?.ActvTask ?? 0;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            var activityCfgId = GetActivityTaskGroupID(cfgId);
            if (!CActvInvasionTask.Instance.ContentIndexIds.TryGetValue(activityCfgId, out var tasks))
                return 0;
            return tasks.Vals.Count;
        }

        #region 王城等级相关

        void ITaskDataProvider.SetTaskProgress(int taskCfgID, long progress, bool isCompleted, bool isInit, long activityId)
        {
        }

        long ITaskDataProvider.GetTaskProgress(int taskCfgID, long activityId)
        {
            return 0;
        }

        ITaskCfg ITaskDataProvider.GetTaskCfg(int taskCfgID)
        {
            return CActvInvasionTask.I(taskCfgID);
        }

        bool ITaskDataProvider.IsCompleted(int taskCfgID, long activityId)
        {
            return false;
        }

        #endregion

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

        /// <summary>
        /// A missing task group counts as finished.
        /// </summary>
        public override bool CheckAllSubActivityFinished(long activityId)
        {
            var gropuId = CActvKvk.I(GetContentId(activityId))?.ActvTask ?? 0;
            if (!CActvInvasionTask.Instance.ContentIndexIds.TryGetValue(gropuId, out var _groupIds))
                return true;
            return CheckAllSubActivityFinishedBase(activityId, _groupIds.Vals.Count);
        }

        public override System.Type GetActivityUIType()
        {
            return typeof(UIActvKvkMain);
        }

        /// <summary>
        /// Unclaimed tasks are listed first and claimed tasks are moved to the end. Each group
        /// keeps its config order.
        /// </summary>
        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
            allSubActivityDatas.Clear();
            var gropuId = CActvKvk.I(GetContentId(activityId))?.ActvTask ?? 0;

            if (!CActvInvasionTask.Instance.ContentIndexIds.TryGetValue(gropuId, out var _groupIds))
                return;

            var meta = G.Player.GetMeta<ActivityMeta>();

            using var finishData = ListPool<UISubActivityData>.Get(out var finish);
            foreach (var id in _groupIds.Vals)
            {
                // cfg is dereferenced without a null check, so every id in the group must exist in
                // CActvInvasionTask.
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
        
        /// <summary>
        /// The preview puts rank-reward entry 2 first, when Rank has more than two entries, then
        /// the unique positive task rewards.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var result = new List<int>();
            itemIds = null;
            
            var invasion = CActvKvk.I(contentId);
            var groupId = invasion?.ActvTask ?? 0;
            if (invasion != null && invasion.Rank.Count > 2)
            {
                result.AddRange(ActivityUtils.GetRankReward(invasion.Rank[2]));
            }
            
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
        /// SwitchIndex defaults to 2. The first argument, if given, must be an int or the cast
        /// throws.
        /// </summary>
        public override (System.Type, UI.UIData) GetActivityRank(long activityId, params object[] args)
        {
            var cfg = Master.GetActivityCfg(activityId);
            if (cfg == null)
                return (null, null);

            var data = new UIActvKvkRankData
            {
                ActivityID = activityId
            };
            var cfgId = cfg.ContentID;
            data.RankIds = CActvKvk.I(cfgId).Rank;

            data.SwitchIndex = 2;
            if (args.Length > 0)
            {
                data.SwitchIndex = (int)args[0];
            }

            return (typeof(UIActvKvkRank), data);
        }

    }
}
