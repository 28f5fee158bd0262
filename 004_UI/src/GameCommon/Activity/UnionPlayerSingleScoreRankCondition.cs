/*
 * Supplies guild score-rank activity data the same way as SingleStageScoreRankCondition, differing
 * only in one table and in the UI type. The activity config id gives a CActvOnline ContentID,
 * which is looked up in CActvScoreGuild rather than CActvScore to get a ScoreGroup. That group
 * keys CActvScoreGroup.Instance.ContentIndexIds, and from there counts, rewards, finish checks, UI
 * entries and descriptions are built from the indexed sub-activity ids, with per-player state read
 * from ActivityMeta. The task-provider members store no progress and only resolve CActvScoreTask
 * configs.
 */
namespace GameCommon.Activity
{
    /// <summary>
    /// 联盟玩家积分排名活动
    /// 这个是个单一赛程的联盟积分，虽然这里不会启用，但还是提供一个同样逻辑的
    /// </summary>
    [ActivityTriggerCondition(12)]
    public class UnionPlayerSingleScoreRankCondition : ActivityTriggerConditionBase, GameCommon.Task.ITaskDataProvider
    {
        #region implements ActivityTriggerConditionBase

        /// <summary>
        /// Lifecycle hooks hold no state and do nothing; OnDestroy only passes on to the base
        /// class.
        /// </summary>
        protected override void OnInit()
        {
        }

        protected override void OnStart(long now)
        {
        }

        public override void OnActivityStart(System.Collections.Generic.IList<long> activityIds, long now)
        {
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Returns 0 when nothing is indexed under the resolved group id, including the 0 that a
        /// broken config chain yields.
        /// </summary>
        public override int GetTotalSubActivityCount(int cfgId)
        {
            var groupId = GetActvScoreSubActivityGroupID(cfgId);
            if (!Cfg.CActvScoreGroup.Instance.ContentIndexIds.TryGetValue(groupId, out var tasks))
                return 0;

            return tasks.Vals.Count;
        }

        /// <summary>
        /// Returns a new one-element list with the sub-activity's Reward, or null when
        /// CActvScoreGroup.I gives null.
        /// </summary>
        public override System.Collections.Generic.IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = Cfg.CActvScoreGroup.I(subActivityId);
            if (cfg == null)
                return null;

            return new System.Collections.Generic.List<int>() { cfg.Reward };
        }

        /// <summary>
        /// A group with no indexed entries counts as all finished; otherwise its entry count and 0
        /// go to the base check.
        /// </summary>
        public override bool CheckAllSubActivityFinished(long activityId)
        {
            var groupId = GetActvScoreSubActivityGroupID(Master.GetActivityCfgID(activityId));
            if (!Cfg.CActvScoreGroup.Instance.ContentIndexIds.TryGetValue(groupId, out var tasks))
                return true;

            var subActivityCount = tasks.Vals.Count;

            return CheckAllSubActivityFinishedBase(activityId, subActivityCount, 0);
        }

        /// <summary>
        /// Resolves in two steps: first the CActvOnline ContentID, then the CActvScoreGuild
        /// ScoreGroup. A null at either step gives 0, which then matches only whatever
        /// ContentIndexIds holds under 0.
        /// </summary>
        public static int GetActvScoreSubActivityGroupID(int cfgID)
        {
            var guildGroupId = Cfg.CActvOnline.I(cfgID)?.ContentID ?? 0;
            return Cfg.CActvScoreGuild.I(guildGroupId)?.ScoreGroup ?? 0;
        }

        #endregion

        #region implements Task.ITaskDataProvider

        /// <summary>
        /// Setting progress is ignored, progress reads as 0 and completion as false, so any updater
        /// driving this provider sees every task as unstarted.
        /// </summary>
        void GameCommon.Task.ITaskDataProvider.SetTaskProgress(int taskCfgID, long progress, bool isCompleted, bool isInit, long uniqueId)
        {

        }

        long GameCommon.Task.ITaskDataProvider.GetTaskProgress(int taskCfgID, long uniqueId)
        {
            return 0;
        }

        /// <summary>
        /// The id is mapped through ActivityUtils.RealActvScoreTaskID before the CActvScoreTask
        /// lookup.
        /// </summary>
        GameCommon.Task.ITaskCfg GameCommon.Task.ITaskDataProvider.GetTaskCfg(int taskCfgID)
        {
            return GameCommon.Cfg.CActvScoreTask.I(ActivityUtils.RealActvScoreTaskID(taskCfgID));
        }

        bool GameCommon.Task.ITaskDataProvider.IsCompleted(int taskCfgID, long uniqueId)
        {
            return false;
        }

        #endregion
        public override System.Type GetActivityUIType()
        {
            return typeof(UI.UIActvGuildScoreTemplate);
        }

        /// <summary>
        /// Fills the cleared list with unreceived entries sorted by AimScore, then received entries
        /// sorted the same way. For example, AimScores 50 (received), 20 (received) and 80 come out
        /// as 80, 20, 50. The list stays empty if the group is not indexed.
        /// </summary>
        public override void GetSubActivityData(long activityId, ref System.Collections.Generic.List<UI.UISubActivityData> allSubActivityDatas)
        {
            allSubActivityDatas.Clear();
            var activityCfgId = Master.GetActivityCfgID(activityId);
            var groupId = GetActvScoreSubActivityGroupID(activityCfgId);
            if (!Cfg.CActvScoreGroup.Instance.ContentIndexIds.TryGetValue(groupId, out var tasks))
                return;

            Logic.ActivityMeta activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();

            // Received entries wait in a pooled list until they are appended after the unreceived
            // ones.
            using (GameCommon.Pool.ListPool<UI.UISubActivityData>.Get(out var finishedTasks))
            {
                foreach (int taskId in tasks.Vals)
                {
                    // An unfinished sub-activity is never checked for receipt and so always
                    // reports Received as false.
                    bool finished = activityMeta.CheckSubActivityFinished(activityId, taskId);
                    var received = false;
                    if (finished)
                    {
                        received = activityMeta.CheckSubActivityReceived(activityId, taskId);
                    }

                    // Every entry shares the activity-wide score as its Progress, measured against
                    // its own AimScore.
                    var cloudActivity = activityMeta.GetActivityProgressScore(activityId);
                    Cfg.CActvScoreGroupCfg taskCfg = Cfg.CActvScoreGroup.I(taskId);
                    var data = new UI.UISubActivityData()
                    {
                        ActivityId = activityId,
                        SubActivityId = taskId,
                        Finished = finished,
                        Received = received,
                        Rewards = new System.Collections.Generic.List<int>() { taskCfg.Reward },
                        Progress = cloudActivity,
                        TotalProgress = taskCfg.AimScore
                    };
                    if (received)
                    {
                        finishedTasks.Add(data);
                    }
                    else
                    {
                        allSubActivityDatas.Add(data);
                    }
                }

                // List.Sort is not stable, so entries with equal AimScore may appear in either
                // order.
                allSubActivityDatas.Sort((a, b) =>
                {
                    return Cfg.CActvScoreGroup.I(a.SubActivityId).AimScore.CompareTo(Cfg.CActvScoreGroup.I(b.SubActivityId).AimScore);
                });
                finishedTasks.Sort((a, b) =>
                {
                    return Cfg.CActvScoreGroup.I(a.SubActivityId).AimScore.CompareTo(Cfg.CActvScoreGroup.I(b.SubActivityId).AimScore);
                });
                allSubActivityDatas.AddRange(finishedTasks);
            }
        }

        public override string GetSubActivityDesc(long activityId, int subActivityId)
        {
            var cfg = Cfg.CActvScoreGroup.I(subActivityId);
            if (cfg == null)
                return string.Empty;

            // The target score goes through UIHelper.ThreeDigitsCommaSeparated before being placed
            // in the localized template.
            return GARBEZO.Localization.LocalizationMgr.Format("Text_Actv_Aim_Scoe", UI.UIHelper.ThreeDigitsCommaSeparated(cfg.AimScore));
        }

        //由于这里只用后台根据活动表的内容id调起，所以没有预览id参数，所以对某些表需要进行二次转换获取
        public override System.Collections.Generic.IReadOnlyList<int> GetPreviewRewardIds(int contentId, out System.Collections.Generic.IReadOnlyList<int> itemIds)
        {
            // Gathers distinct positive rewards of the group's sub-activities in first-seen order;
            // itemIds is always null, and an unindexed group returns null.
            System.Collections.Generic.List<int> rewardIds = new System.Collections.Generic.List<int>();
            // contentId is used directly as a CActvScoreGuild id, with no CActvOnline step.
            var groupId = Cfg.CActvScoreGuild.I(contentId)?.ScoreGroup ?? 0;
            itemIds = null;

            if (!Cfg.CActvScoreGroup.Instance.ContentIndexIds.TryGetValue(groupId, out var tasks))
                return null;

            var cfg = tasks.Vals;
            foreach (var taskId in cfg)
            {
                var reward = Cfg.CActvScoreGroup.I(taskId)?.Reward ?? 0;
                // A zero reward, also produced by a null config, is dropped, and each reward is
                // kept once.
                if (reward > 0 && !rewardIds.Contains(reward))
                    rewardIds.Add(reward);
            }
            return rewardIds;
        }
    }
}
