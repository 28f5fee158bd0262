using System.Collections.Generic;

namespace UI
{
    /// <summary>
    /// Parameters for a special reward screen; rewardItems maps item cfgID to amount.
    /// </summary>
    public class UIItemReceiveSpecialEventData : UIData
    {
        /// <summary>
        /// 通用奖励id
        /// </summary>
        public int rewardID;

        /// <summary>
        /// 奖励cfgID -》 奖励数量
        /// </summary>
        public Dictionary<long, long> rewardItems;
    }
}
