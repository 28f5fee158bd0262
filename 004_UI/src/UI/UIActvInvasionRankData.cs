/*
 * Plain UI data carrying an activity id, config id, invasion state and rank end time.
 */
using GameCommon.Activity;

namespace UI
{
    public class UIActvInvasionRankData : UIData
    {
        public long ActivityID;
        public int ActivityCfgID;
        public ActvInvasionState State;
        public long RankEndTime;
    }
}
