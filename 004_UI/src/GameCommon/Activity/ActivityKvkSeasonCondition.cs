using System.Collections.Generic;
using GameCommon.Cfg;
using Logic;
using UI;
using alteria;

namespace GameCommon.Activity
{
    /// <summary>
    /// Season event: it has no sub-activities of its own, and only supplies its UI and ranking
    /// screen.
    /// </summary>
    [ActivityTriggerCondition(ActivityType.KvkSeasonActivity)]
    public class ActivityKvkSeasonCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit()
        {
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            return 0;
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            return null;
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            return false;
        }
        public override System.Type GetActivityUIType()
        {
            return typeof(UIActvExpd);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
        }
        
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            itemIds = null;
            return null;
        }

        /// <summary>
        /// The first argument, if present, must be a bool. When true, season rank ids come before
        /// the activity's own RankID.
        /// </summary>
        public override (System.Type, UIData) GetActivityRank(long activityId, params object[] args)
        {
            var showSeasonReward = false;
            if (args.Length > 0)
            {
                showSeasonReward = (bool)args[0];
            }

            var cfg = Master.GetActivityCfg(activityId);
            if (cfg == null)
                return (null, null);

            var rankIds = new List<int>();

            if (showSeasonReward)
            {
                // Indexes the result of CKvkTemplate.I without a null check, so a template must
                // exist for ContentID when season rewards are shown.
                var seasonRank = CKvkTemplate.I(cfg.ContentID).SeasonRank;
                rankIds.AddRange(seasonRank);
            }

            rankIds.Add(cfg.RankID);
            
            var data = new UIRankDataEx
            {
                ActivityID = activityId,
                RankID = activityId,
                RankTypes = rankIds,
                ActivityType = cfg.ActvType,
            };

            return (typeof(UIRank), data);
        }

    }
}
