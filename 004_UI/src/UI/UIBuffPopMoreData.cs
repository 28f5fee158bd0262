/*
 * Carries rows for the buff comparison popup, each a buff id with left and right values.
 */
using System.Collections.Generic;

namespace UI
{
    public class BuffCompareData
    {
        public int buffId;
        public long buffValLeft;
        public long buffValRight;
    }

    public class UIBuffPopMoreData : UIData
    {
        public List<BuffCompareData> buffCompareDatas;
    }
}
