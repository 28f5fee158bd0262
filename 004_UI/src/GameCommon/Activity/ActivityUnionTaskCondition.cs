/*
 * Runs the guild quest trigger type, whose sub-activities are CActvTask entries indexed by content
 * id. Totals, completion and previews all resolve that index. GetSubActivityData joins each entry
 * with the player's ActivityMeta state to build rows for the guild task UI, with unclaimed tasks
 * placed before claimed ones. Descriptions use a config's custom text when it is present and
 * otherwise fall back to a description generated from the task config.
 */
using alteria;
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using Logic;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerConditionAttribute((int)EActivityTriggerType.GuildQuest)]
    public class ActivityUnionTaskCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit()
        {

        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            int contentId = CActvOnline.I(cfgId)?.ContentID ?? 0;
            if (contentId == 0) return 0;

            // No index entry means no tasks, so the total is 0.
            if (!CActvTask.Instance.ContentIndexIds.TryGetValue(contentId, out var matchIds)) return 0;
            return matchIds.Vals.Count;
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = CActvTask.I(subActivityId);
            if (cfg == null) return null;
            return new List<int>() { cfg.Reward };
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            int contentId = GetContentId(activityId);
            if (!CActvTask.Instance.ContentIndexIds.TryGetValue(contentId, out var matchIds))
            {
                // An activity whose content has no tasks is treated as already complete.
                return true;
            }

            return CheckAllSubActivityFinishedBase(activityId, matchIds.Vals.Count);
        }

        public override Type GetActivityUIType()
        {
            return typeof(UI.UIActvTaskGuildMain);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
            // The caller's list is reused, so it is emptied first; when the index entry is missing
            // it is returned empty.
            allSubActivityDatas.Clear();
            int contentId = GetContentId(activityId);
            if (!CActvTask.Instance.ContentIndexIds.TryGetValue(contentId, out var matchIds))
            {
                return;
            }

            var meta = G.Player.GetMeta<ActivityMeta>();
            // Claimed rows are held in a pooled list, which goes back to the pool when the using
            // scope ends. Keeping them apart lets them be sorted separately and appended last.
            using var pooledObject = ListPool<UISubActivityData>.Get(out var receivedSubActivityDatas);
            foreach (var subActivityId in matchIds.Vals)
            {
                bool isFinished = meta.CheckSubActivityFinished(activityId, subActivityId);
                bool isReceived = false;
                // Received is queried only for finished tasks, so unfinished ones are never shown
                // as received.
                if (isFinished)
                {
                    isReceived = meta.CheckSubActivityReceived(activityId, subActivityId);
                }

                var cfg = CActvTask.I(subActivityId);
                var subData = new UISubActivityData()
                {
                    ActivityId = activityId,
                    SubActivityId = subActivityId,
                    Finished = isFinished,
                    Received = isReceived,
                    Rewards = new List<int>() { cfg.Reward },
                    Progress = meta.GetSubActivityProgress(activityId, subActivityId),
                    TotalProgress = cfg.Count,
                };

                if (isReceived)
                {
                    receivedSubActivityDatas.Add(subData);
                }
                else
                {
                    allSubActivityDatas.Add(subData);
                }
            }

            // The negated comparison sorts by Order in descending order, so orders 1, 3, 2 become
            // 3, 2, 1.
            allSubActivityDatas.Sort((a, b) =>
                -CActvTask.I(a.SubActivityId).Order.CompareTo(CActvTask.I(b.SubActivityId).Order));

            receivedSubActivityDatas.Sort((a, b) =>
                -CActvTask.I(a.SubActivityId).Order.CompareTo(CActvTask.I(b.SubActivityId).Order));

            // Claimed rows go after all unclaimed ones, and each part keeps its own descending
            // Order.
            allSubActivityDatas.AddRange(receivedSubActivityDatas);
        }

        public override string GetSubActivityDesc(long activityId, int subActivityId)
        {
            var cfg = CActvTask.I(subActivityId);
            if (cfg == null) return string.Empty;
            // A non-empty custom text overrides the generated description.
            if (!string.IsNullOrEmpty(cfg.CustomTaskText))
            {
                return cfg.CustomTaskText;
            }
            return UIHelper.GetTaskDesc(cfg);
        }

        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            List<int> rewardIds = new List<int>();
            itemIds = null;
            if (!CActvTask.Instance.ContentIndexIds.TryGetValue(contentId, out var matchIds))
            {
                return rewardIds;
            }
            // Zero rewards are skipped and duplicates are kept once in task order, so rewards 8,
            // 8, 0, 3 give [8, 3].
            foreach (var subActivityId in matchIds.Vals)
            {
                var rewardId = CActvTask.I(subActivityId)?.Reward ?? 0;
                if (rewardId > 0 && !rewardIds.Contains(rewardId))
                {
                    rewardIds.Add(rewardId);
                }
            }
            return rewardIds;
        }
    }
}
