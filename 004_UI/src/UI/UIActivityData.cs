/*
 * Holds list-entry data for activities and their sub-activities. SetUIActivityState classifies an
 * activity by comparing game time against a start and end time and stores the result in mUIState.
 * CompareTo reads mUIState, so SetUIActivityState must run on every entry before sorting. Entries
 * then sort by state, then by Priority, then by CfgId. Sub-activity entries carry reward, claim
 * and progress values for display.
 */
using System;
using System.Collections.Generic;

namespace UI
{
    public class UIActivityData : UIData, IComparable<UIActivityData>
    {
        public UIActivityState mUIState;

        public long ActivityId { get; set; }
        public Type ActivityUIType { get; set; }
        public int CfgId { get; set; }
        public long MainShowEndTime { get; set; }
        public int Priority { get; set; }
        public bool ShowCloseBtn { get; set; }
        public bool FirstStatus { get; set; }

        /// <summary>
        /// The end time is exclusive. With start 100 and end 200, time 150 gives Running, 99 gives
        /// NotStart, and 200 gives Ended.
        /// </summary>
        public void SetUIActivityState(long startTime, long endTime)
        {
            long serverTime = GameCommon.GameTime.Time;

            if (serverTime >= startTime && serverTime < endTime)
            {
                mUIState = UIActivityState.Running;
            }
            else if (serverTime < startTime)
            {
                mUIState = UIActivityState.NotStart;
            }
            else
            {
                mUIState = UIActivityState.Ended;
            }
        }

        /// <summary>
        /// Entries with the same state and Priority sort by ascending CfgId. With equal state, the
        /// higher Priority sorts first.
        /// </summary>
        public int CompareTo(UIActivityData other)
        {
            if (mUIState == other.mUIState)
            {
                if (Priority == other.Priority)
                {
                    return CfgId - other.CfgId;
                }
                else
                {
                    if (Priority >= other.Priority) return -1;
                    return 1;
                }
            }
            else
            {
                // Across states, the state with the smaller enum value sorts first.
                if (mUIState >= other.mUIState) return 1;
                return -1;
            }
        }

        public long PreviewEndTime { get; set; }
    }

    public class UISubActivityData : UIData
    {
        public long ActivityId { get; set; }
        public int SubActivityId { get; set; }
        public bool Selected { get; set; }
        public bool Finished { get; set; }
        public bool Received { get; set; }
        public bool BattlePassReceived { get; set; }
        public int BattlePassScoreReceived { get; set; }
        public bool Resign { get; set; }
        public List<int> Rewards { get; set; }
        public long Progress { get; set; }
        public long TotalProgress { get; set; }
        public int Stage { get; set; }

        /// <summary>
        /// Formats the counts as "current/total", so Progress 3 and TotalProgress 10 give "3/10".
        /// </summary>
        public string GetProgressDesc(bool check = false)
        {
            return $"{Progress}/{TotalProgress}";
        }
    }
}
