/*
 * Supplies score-rank activity data to the activity framework and its UI by following a chain of
 * config tables. The activity config id gives a CActvOnline ContentID, that id gives a CActvScore
 * ScoreGroup, and the group id keys CActvScoreGroup.Instance.ContentIndexIds, whose Vals are the
 * sub-activity ids. Each sub-activity id then gives a CActvScoreGroup entry with a Reward and an
 * AimScore. Per-player state (the finished flag, the received flag and the activity score) comes
 * from the player's ActivityMeta, so GetSubActivityData needs a loaded player. The task-provider
 * members keep no progress and only resolve task configs.
 */
namespace GameCommon.Activity
{
    /// <summary>
    /// 单一赛程积分排名活动
    /// </summary>
    [ActivityTriggerCondition(6)]
    public class SingleStageScoreRankCondition : ActivityTriggerConditionBase, GameCommon.Task.ITaskDataProvider
    {
        #region implements ActivityTriggerConditionBase

        /// <summary>
        /// The lifecycle and event hooks here hold no state and do nothing. Only OnDestroy passes
        /// on to the base class.
        /// </summary>
        protected override void OnInit()
        {
        }

        protected override void OnStart(long now)
        {
        }

        public override void OnPlayerLevelChanged(int last, int now)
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
        /// Counts the entries indexed under the activity's score group. A missing link in the
        /// config chain turns the group id into 0, and if nothing is indexed under that id the
        /// count is 0.
        /// </summary>
        public override int GetTotalSubActivityCount(int cfgId)
        {
            var groupId = GetActvScoreSubActivityGroupID(cfgId);
            if (!Cfg.CActvScoreGroup.Instance.ContentIndexIds.TryGetValue(groupId, out var tasks))
                return 0;

            return tasks.Vals.Count;
        }

        /// <summary>
        /// Returns a new one-element list holding the sub-activity's Reward, or null when
        /// CActvScoreGroup.I gives null for that id.
        /// </summary>
        public override System.Collections.Generic.IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = Cfg.CActvScoreGroup.I(subActivityId);
            if (cfg == null)
                return null;

            return new System.Collections.Generic.List<int>() { cfg.Reward };
        }

        /// <summary>
        /// An activity whose score group has no indexed entries counts as all finished. Otherwise
        /// the entry count, together with 0, is handed to the base check.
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
        /// First step of the chain: returns the ContentID of CActvOnline.I(cfgID), or 0 when that
        /// gives null.
        /// </summary>
        public static int GetActvScoreSingleGroupID(int cfgID)
        {
            return Cfg.CActvOnline.I(cfgID)?.ContentID ?? 0;
        }

        /// <summary>
        /// Second step: the ContentID is used as a CActvScore id and its ScoreGroup is returned. A
        /// null at either step gives 0.
        /// </summary>
        public static int GetActvScoreSubActivityGroupID(int activityCfgID)
        {
            return Cfg.CActvScore.I(GetActvScoreSingleGroupID(activityCfgID))?.ScoreGroup ?? 0;
        }

        #endregion

        #region implements Task.ITaskDataProvider

        /// <summary>
        /// Progress is not stored here: setting is ignored, progress reads as 0 and IsCompleted as
        /// false. A CommonTaskUpdater driving this provider therefore sees every task as unstarted.
        /// </summary>
        void GameCommon.Task.ITaskDataProvider.SetTaskProgress(int taskCfgID, long progress, bool isCompleted, bool isInit, long uniqueId)
        {

        }

        long GameCommon.Task.ITaskDataProvider.GetTaskProgress(int taskCfgID, long uniqueId)
        {
            return 0;
        }

        /// <summary>
        /// The incoming id is first passed through ActivityUtils.RealActvScoreTaskID, and only the
        /// result is used for the CActvScoreTask lookup.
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
            return typeof(UI.UIActvScoreTemplate);
        }

        /// <summary>
        /// Rebuilds the caller's list with one entry per sub-activity. Unreceived entries come
        /// first, sorted by AimScore ascending, followed by received entries, also sorted by
        /// AimScore. For example, AimScores 100 (received), 300 and 200 come out as 200, 300, 100.
        /// </summary>
        public override void GetSubActivityData(long activityId, ref System.Collections.Generic.List<UI.UISubActivityData> allSubActivityDatas)
        {
            // Cleared first so a reused list never keeps earlier entries, including on the early
            // return when the group is not indexed.
            allSubActivityDatas.Clear();
            var activityCfgId = Master.GetActivityCfgID(activityId);
            var groupId = GetActvScoreSubActivityGroupID(activityCfgId);
            if (!Cfg.CActvScoreGroup.Instance.ContentIndexIds.TryGetValue(groupId, out var tasks))
                return;

            Logic.ActivityMeta activityMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();

            // The pooled list holds received entries only until they are appended at the end. It
            // goes back to the pool when the using block ends.
            using (GameCommon.Pool.ListPool<UI.UISubActivityData>.Get(out var finishedTasks))
            {
                foreach (int taskId in tasks.Vals)
                {
                    // Received is queried only for finished sub-activities, so an unfinished one
                    // always reports Received as false.
                    bool finished = activityMeta.CheckSubActivityFinished(activityId, taskId);
                    var received = false;
                    if (finished)
                    {
                        received = activityMeta.CheckSubActivityReceived(activityId, taskId);
                    }

                    // Progress is the activity-wide score and is the same for every entry. Each
                    // entry's own target is its AimScore.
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

                // Both sorts look AimScore up again by SubActivityId. List.Sort is not stable, so
                // entries with equal AimScore may come out in either order.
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

            // AimScore is passed through UIHelper.ThreeDigitsCommaSeparated and then into the
            // localized template under the key Text_Actv_Aim_Scoe.
            return GARBEZO.Localization.LocalizationMgr.Format("Text_Actv_Aim_Scoe", UI.UIHelper.ThreeDigitsCommaSeparated(cfg.AimScore));
        }

        //由于这里只用后台根据活动表的内容id调起，所以没有预览id参数，所以对某些表需要进行二次转换获取
        public override System.Collections.Generic.IReadOnlyList<int> GetPreviewRewardIds(int contentId, out System.Collections.Generic.IReadOnlyList<int> itemIds)
        {
            // Collects the distinct positive rewards of every sub-activity in the group, in
            // first-seen order; itemIds is always null. For example, rewards 5, 0, 5 and 7 give
            // [5, 7]. A group that is not indexed returns null rather than an empty list.
            System.Collections.Generic.List<int> rewardIds = new System.Collections.Generic.List<int>();
            itemIds = null;
            // Here contentId is the score config id, so it is translated through the score table
            // to its group id.
            var groupId = Cfg.CActvScore.I(contentId)?.ScoreGroup ?? 0;
            if (!Cfg.CActvScoreGroup.Instance.ContentIndexIds.TryGetValue(groupId, out var tasks))
                return null;

            var cfg = tasks.Vals;
            foreach (var taskId in cfg)
            {
                var reward = Cfg.CActvScoreGroup.I(taskId)?.Reward ?? 0;
                // A reward of 0, which is also what a null config yields, is skipped, and Contains
                // keeps each reward only once.
                if (reward > 0 && !rewardIds.Contains(reward))
                    rewardIds.Add(reward);
            }
            return rewardIds;
        }
    }
}
