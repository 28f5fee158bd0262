/*
 * Holds the resource ids 1002 then 1001 that make up DailyBISnapshotResList.
 */
using System.Collections.Generic;

namespace GameCommon.Const
{
    public static class ResConst
    {
        public static readonly List<int> DailyBISnapshotResList = new List<int>()
        {
            1002, 1001,
        };
    }
}
