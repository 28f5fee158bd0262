/*
 * Input for the report window: the battle ID used to fetch reports, both unions' IDs and scores,
 * and per-direction results keyed by tab index.
 */
using System.Collections.Generic;
using alteria;

namespace UI
{
    public class UIActvGuildContestReportData: UIData
    {
        public long BattleUniqueID;

        public long LeftUnionID;
        public long RightUnionID;
        public long LeftScore;
        public long RightScore;
        public long ActivityID;
        public Dictionary<int, GvGDirBattleResult> LeftDirBattleResults;
        public Dictionary<int, GvGDirBattleResult> RightDirBattleResults;
    }
}
