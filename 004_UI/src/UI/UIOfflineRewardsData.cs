/*
 * Holds nested int-keyed offline reward amounts and int-keyed titles; both start empty.
 */
using System.Collections.Generic;

namespace UI
{
    public class UIOfflineRewardsData : UIData
    {
        public Dictionary<int, Dictionary<int, long>> OfflineRewards = new();
        public Dictionary<int, string> Titles = new();
    }
}
