/*
 * Holds one static, mutable set of integer score event IDs, initially empty.
 */
using System.Collections.Generic;
using alteria;
using GameCommon.Const;

namespace Map
{
    public static class CombatScoreConst
    {
        #region 战力

        public static HashSet<int> SetScoreEventIDs = new HashSet<int>();

        #endregion
    }
}
