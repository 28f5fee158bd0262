using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameCommon.Task;
using Logic;
using UI;

namespace GameCommon.Activity
{
    /// <summary>
    /// Battle pass condition: progress entries are unlocked by score, and claiming pays the free
    /// reward once per entry plus the paid reward once per entry after purchase.
    /// </summary>
    [ActivityTriggerCondition(ActivityType.KvkBattlePass)]
    public class ActivityKvkBattlePassCondition : ActivityTriggerConditionBase, ITaskDataProvider
    {
        protected override void OnInit()
        {
        }

        protected override void OnStart(long now)
        {
        }

        public override int GetFinishSubActivityProgressScore(int subActivityId)
        {
            return CActvKVKBPTask.I(subActivityId)?.Integral ?? 0;
        }

        /// <summary>
        /// Marks every finished entry as received before returning its rewards, so a second call
        /// returns nothing for the same entries. A null kvkBpData yields an empty list.
        /// </summary>
        public IReadOnlyList<int> GetProgressUnclaimedRewards(ActivityItem item)
        {
            var rewards = new List<int>();
            var kvkBpData = item.kvkBpData;
            if (kvkBpData == null)
                return rewards;

            var cfgId = item.cfgID;
            var contentId = GetContentId(cfgId);
            var rewardId = CActvKVKBP.I(contentId).Reward;

            // An entry pays its free and paid rewards independently. Buying later and calling
            // again pays only the paid rewards of entries already finished.
            foreach (var pair in item.finishProgressItems)
            {
                var rewardCfg = CActvKVKBPReward.I(pair.Key);
                if (rewardCfg != null && pair.Value.finished)
                {
                    //免费奖励
                    if (!kvkBpData.receivedIds.Contains(pair.Key))
                    {
                        // Recording the id before adding the reward is what stops a duplicate
                        // payout on the next call.
                        kvkBpData.receivedIds.Add(pair.Key);
                        rewards.Add(rewardCfg.RewardFree);
                    }
                    //购买之后获得的进度需要发放付费奖励
                    if (kvkBpData.purchased && !kvkBpData.receivedPackIds.Contains(pair.Key))
                    {
                        kvkBpData.receivedPackIds.Add(pair.Key);
                        rewards.Add(rewardCfg.RewardPack);
                    }
                }
            }

            // Score beyond the last configured level still earns levels. These are paid from the
            // highest-level reward entry, once per level not yet paid.
            ActivityUtils.GetKvkBattlePassScoreLevel(item, out var lvNum);
            // For example, lvNum 12 and receivedExtraLevel 9 pay three extra copies, then
            // receivedExtraLevel becomes 12.
            var extraLevel = lvNum - kvkBpData.receivedExtraLevel;
            if (extraLevel > 0)
            {
                //发放超过等级的奖励 获取全部奖励Id中等级最大值
                var maxLv = CActvKVKBPReward.Instance.MaxLevels.GetValueOrDefault(rewardId, 1);
                var maxRewardId = ActivityUtils.NewKvkBattlePassRewardCfgID(rewardId, maxLv);
                var rewardCfg = CActvKVKBPReward.I(maxRewardId);
                if (rewardCfg != null)
                {
                    // If the max-level entry is missing, receivedExtraLevel is left unchanged and
                    // those levels stay owed.
                    rewards.AddRange(Enumerable.Repeat(rewardCfg.RewardFree, extraLevel).ToList());
                    // Paid copies are given only when purchased is set at the time of the call.
                    if (kvkBpData.purchased)
                        rewards.AddRange(Enumerable.Repeat(rewardCfg.RewardPack, extraLevel).ToList());
                    kvkBpData.receivedExtraLevel = lvNum;
                }
            }

            return rewards;
        }

        /// <summary>
        /// Walks the group's entries in list order and stops at the first one whose threshold the
        /// score has not reached. This relies on thresholds rising along the list.
        /// </summary>
        protected override void OnUpdateUnclaimedRewardProgressScore(ActivityItem item, long progressScore)
        {
            var cfgId = item.cfgID;
            var contentId = GetContentId(cfgId);
            var rewardId = CActvKVKBP.I(contentId).Reward;

            if (!CActvKVKBPReward.Instance.ContentIndexIds.TryGetValue(rewardId, out var list))
                return;

            var finishProgressItems = item.finishProgressItems;

            foreach (var pId in list.Vals)
            {
                var rewardCfg = CActvKVKBPReward.I(pId);
                // An entry's threshold is its LvIntegral plus its UpgradeTotalCount.
                if (progressScore < rewardCfg.LvIntegral + rewardCfg.UpgradeTotalCount)
                    return;

                // Already finished entries are left untouched so that their received flag is kept.
                if (!finishProgressItems.TryGetValue(pId, out var progressItem) || !progressItem.finished)
                {
                    finishProgressItems[pId] = new ActivityProgressItem()
                        { progressId = pId, finished = true, received = false };
                }
            }
        }

        public override void OnDayUpdate(int dayPassed, long now)
        {
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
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
            return CActvKVKBPTask.I(taskCfgID);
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
            return null;
        }

        /// <summary>
        /// Counts as finished only when every entry is finished, the pass is purchased, and both
        /// the free and paid received lists cover every entry. It returns true when there is no
        /// reward group or no activity data.
        /// </summary>
        public override bool CheckAllSubActivityFinished(long activityId)
        {
            var taskId = CActvKVKBP.I(GetContentId(activityId))?.Reward ?? 0;
            if (!CActvKVKBPReward.Instance.ContentIndexIds.TryGetValue(taskId, out var _groupIds))
                return true;

            var taskCount = _groupIds.Vals.Count;
            var item = Master.GetActivityData(activityId);
            if (item == null)
                return true;

            if (item.allSubActivityFinished)
                return true;

            //是否购买
            var purchased = item.kvkBpData?.purchased ?? false;
            // Without a purchase, paid rewards stay unclaimed, so the activity never counts as
            // finished.
            if (item.finishProgressItems.Count != taskCount || !purchased)
                return false;

            if (taskCount != (item.kvkBpData?.receivedIds?.Count ?? 0))
                return false;

            return taskCount == (item.kvkBpData?.receivedPackIds?.Count ?? 0);
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            var contentId = CActvOnline.I(cfgId)?.ContentID ?? 0;
            if (contentId == 0)
                return 0;

            var taskId = CActvKVKBP.I(contentId)?.Reward ?? 0;
            if (!CActvKVKBPReward.Instance.ContentIndexIds.TryGetValue(taskId, out var _groupIds))
                return 0;

            return _groupIds.Vals.Count;
        }
        
        public override System.Type GetActivityUIType()
        {
            return typeof(UIExpdBattlePass);
        }

        /// <summary>
        /// The finish list taken from the pool is not used here. Entries keep config order and are
        /// not regrouped.
        /// </summary>
        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
            allSubActivityDatas.Clear();
            var groupId = CActvKVKBP.I(GetContentId(activityId))?.Reward ?? 0;
                
            if (!CActvKVKBPReward.Instance.ContentIndexIds.TryGetValue(groupId, out var _groupIds))
                return;

            var meta = G.Player.GetMeta<ActivityMeta>();
            var data = meta.GetActivityData(activityId);
            var purchased = data?.kvkBpData?.purchased ?? false;

            using var finishData = ListPool<UISubActivityData>.Get(out var finish);
            foreach (var id in _groupIds.Vals)
            {
                var finished = meta.CheckActivityProgressFinished(activityId, id);
                var received = false;
                var receivedPack = false;
                if (finished)
                {
                    received = meta.CheckActivityProgressReceived(activityId, id);
                    // data is non-null whenever purchased is true, because purchased defaults to
                    // false through the null checks.
                    receivedPack = purchased && data.kvkBpData.receivedPackIds.Contains(id);
                }

                var uiData = new UISubActivityData
                {
                    ActivityId = activityId,
                    SubActivityId = id,
                    Finished = finished,
                    Received = received,
                    BattlePassReceived = receivedPack
                };
                allSubActivityDatas.Add(uiData);
            }
        }
        
        /// <summary>
        /// Only item ids are returned for the preview. The reward id list is always null.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            itemIds = GetPreviewItemIds(contentId);
            return null;
        }

        public IReadOnlyList<int> GetPreviewItemIds(int contentId)
        {
            var groupId = CActvKVKBP.I(contentId)?.Reward ?? 0;
            // The group is looked up in CActvKVKBPReward, and each entry is read from
            // CActvKVKBPReward.
            if (!CActvKVKBPReward.Instance.ContentIndexIds.TryGetValue(groupId, out var ids))
                return null;
            
            var list = new List<int>(ids.Vals.Count);
            foreach (var id in ids.Vals)
            {
                var cfg = CActvKVKBPReward.I(id);
                if (cfg != null)
                {
                    var freeReward = cfg.RewardFree;
                    // Free and paid rewards are deduplicated across all levels, keeping first-seen
                    // order.
                    if (!list.Contains(freeReward))
                        list.Add(freeReward);

                    var packReward = cfg.RewardPack;
                    if (!list.Contains(packReward))
                        list.Add(packReward);
                }
            }
            
            return list;
        }
    }
}
