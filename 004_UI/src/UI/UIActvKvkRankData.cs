/*
 * Data object holding an activity id, a rank id list and a switch index.
 */
using System.Collections.Generic;

namespace UI
{
    public class UIActvKvkRankData : UIData
    {
        public long ActivityID;
        public IReadOnlyList<int> RankIds;
        public int SwitchIndex;
    }
}
