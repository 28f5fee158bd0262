/*
 * Window data carrying a single rank type for a UI.
 */
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO.UI;

namespace UI
{
    public class UIRankRewardVariousData : UIData
    {
        public int RankType;
    }
}
