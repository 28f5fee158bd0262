/*
 * Registers the exercise activity type with its main UI and with UIRank as its rank UI. No
 * sub-activities are tracked. Only the reward preview carries logic: it resolves the content's
 * reward group to distinct reward IDs.
 */
using System;
using System.Collections.Generic;
using alteria;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityType.ActvExercise)]
    public class ActivityExerciseCondition : ActivityTriggerConditionBase
    {
        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            return null;
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            return false;
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            return 0;
        }

        public override Type GetActivityUIType()
        {
            return typeof(UI.UIActvExercise);
        }

        public override Type GetActivityRankUIType()
        {
            return typeof(UI.UIRank);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
        }

        /// <summary>
        /// A missing exercise config falls back to group 0, and if that group is not in the index
        /// the result is null. Otherwise each existing reward row adds its Reward once, in index
        /// order. itemIds stays null.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var group = Cfg.CActvExercise.I(contentId)?.Group??0;
            itemIds = null;
            if (!Cfg.CActvExerciseReward.Instance.GroupIndexIds.TryGetValue(group, out var actvExerciseIDs))
                return null;
            var result = new List<int>();
            foreach (var actvExerciseID in actvExerciseIDs.Vals)
            {
                var cfg = Cfg.CActvExerciseReward.I(actvExerciseID);
                if (cfg != null)
                {
                    if (!result.Contains(cfg.Reward))
                    {
                        result.Add(cfg.Reward);
                    }
                }
            }
            return result;
        }
    }
}
