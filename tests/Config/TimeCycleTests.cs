using System;
using GameCommon.Cfg;
using GameCommon.Const;
using Xunit;

namespace Tests.Config
{
    /// <summary>
    /// The activity schedules: TimeCycleConst on rows of the shipped TimeCycle table (1: one day
    /// from server open; 2: forever; 3: fixed week from an absolute start; 4: one hour from a sea
    /// area's opening; 5: an interval that is no number) and MapMerge (sea area 5 merged into 3).
    /// </summary>
    public class TimeCycleTests
    {
        [Fact]
        public void EndTimeAndLength_FollowTheRowsDurationType()
        {
            CTimeCycle.Reload();
            const long start = 1_000_000;
            const long day = 86_400_000;

            Assert.Equal(start + day, TimeCycleConst.GetActivityEndTime(1, start));
            Assert.Equal(day, TimeCycleConst.GetTimeCycleDuration(1));

            Assert.Equal(DateTimeOffset.MaxValue.ToUnixTimeMilliseconds(), TimeCycleConst.GetActivityEndTime(2, start));
            Assert.Equal(-1, TimeCycleConst.GetTimeCycleDuration(2));

            // A fixed end is a UTC date whatever the start; with an absolute start it gives the length.
            Assert.Equal(new DateTimeOffset(2025, 1, 8, 0, 0, 0, TimeSpan.Zero).ToUnixTimeMilliseconds(),
                TimeCycleConst.GetActivityEndTime(3, start));
            Assert.Equal(7 * day, TimeCycleConst.GetTimeCycleDuration(3));

            Assert.Equal(start, TimeCycleConst.GetActivityEndTime(5, start));
            Assert.Equal(0, TimeCycleConst.GetTimeCycleDuration(5));

            Assert.Equal(0, TimeCycleConst.GetActivityEndTime(99, start));
            Assert.Equal(0, TimeCycleConst.GetTimeCycleDuration(99));
        }

        [Fact]
        public void SeaAreaCycles_CarryTheirOriginSeaAreaInANegativeId()
        {
            CTimeCycle.Reload();
            CMapMerge.Reload();

            Assert.Equal(-2000004, TimeCycleConst.NewSeaAreaTimeCfgID(2, 4));
            // A merged sea area counts from the area it was merged into.
            int id = TimeCycleConst.NewSeaAreaTimeCfgID(5, 4);
            Assert.Equal(-3000004, id);
            Assert.Equal(4, TimeCycleConst.GetOriginCfgID(id));
            Assert.Equal(3, TimeCycleConst.GetSeaArea(id));

            // Cycles that start otherwise keep their id.
            Assert.Equal(1, TimeCycleConst.NewSeaAreaTimeCfgID(2, 1));
            Assert.Equal(1, TimeCycleConst.GetOriginCfgID(1));
            Assert.Equal(0, TimeCycleConst.GetSeaArea(1));
        }
    }
}
