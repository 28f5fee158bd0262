/*
 * Holds a hospital timer and two soldier count maps. StartTime, EndTime and SpeedUpTime are
 * combined with GameTime.Time. Speed-up time is subtracted from the remaining time and added to
 * the elapsed time.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using alteria;
using GameCommon;

namespace DataModel
{
    public sealed class SoldierHospitalInfo
    {
        public long StartTime { get; set; }
        public long EndTime { get; set; }
        public long SpeedUpTime { get; set; }

        public Dictionary<int, int> soldiers = new ();
        public Dictionary<int, int> curingSoldiers = new ();

        public long GetLeftTime()
        {
            // End 1000, now 600, speed-up 100 gives 300. The result is floored at 0 once the
            // adjusted end has passed.
            return Math.Max(0, EndTime - GameTime.Time - SpeedUpTime);
        }

        public long GetTotalCuringSoldierCount()
        {
            return curingSoldiers.Values.Sum();
        }

        public long GetEndTimeAfterSpeedUp()
        {
            return EndTime - SpeedUpTime;
        }

        public long GetTotalTime()
        {
            return EndTime - StartTime;
        }

        public float GetPercent()
        {
            // Start 0, end 1000, now 400, speed-up 100 gives 0.5. Clamp keeps the result between 0
            // and 1 before the start and after the end.
            var percent = (float)(GameTime.Time - StartTime + SpeedUpTime) / (EndTime - StartTime);
            return Math.Clamp(percent, 0, 1);
        }

        public bool IsCuring()
        {
            // The property pattern also returns false when curingSoldiers is null.
            return curingSoldiers is { Count: > 0 };
        }
    }
}
