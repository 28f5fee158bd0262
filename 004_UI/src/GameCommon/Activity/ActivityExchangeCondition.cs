/*
 * Registers the exchange activity type. It has no sub-activities or rewards. Its only real logic
 * lists the items that can be exchanged, for previews. GetPreviewRewardIds returns null rewards
 * and sends that item list out through itemIds.
 */
using System;
using System.Collections.Generic;
using alteria;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityType.ActvExchange)]
    public class ActivityExchangeCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit()
        {
        }
        
        public override void OnDayUpdate(int dayPassed, long now)
        {
            base.OnDayUpdate(dayPassed, now);
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            return null;
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            return 0;
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            return false;
        }
        
        public override Type GetActivityUIType()
        {
            return typeof(UI.UIActvExchange);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
        }
        
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            itemIds =  GetPreviewItemIds(contentId);
            return null;
        }

        /// <summary>
        /// Looks up the exchange rows indexed under the content ID. Each row's ChangeItem is added
        /// once, in first-seen order, and missing rows are skipped. An unknown content ID returns
        /// null, while a known one with no valid rows returns an empty list. Example: rows
        /// exchanging items 11, 12, 11 yield [11, 12].
        /// </summary>
        public IReadOnlyList<int> GetPreviewItemIds(int contentId)
        {
            if (!Cfg.CActvExchange.Instance.ContentIndexIds.TryGetValue(contentId, out var exchangeIDs))
                return null;

            var result = new List<int>();
            foreach (var exchangeId in exchangeIDs.Vals)
            {
                var cfg = Cfg.CActvExchange.I(exchangeId);
                if (cfg != null)
                {
                    if (!result.Contains(cfg.ChangeItem))
                    {
                        result.Add(cfg.ChangeItem);
                    }
                }
            }

            return result;
        }
    }
}
