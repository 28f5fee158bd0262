/*
 * Truncates a DateTimeOffset to whole seconds, or tests whether it already is whole, using the
 * tick remainder modulo one second (10,000,000 ticks). For example, 12:00:05.300 floors to
 * 12:00:05.
 */
using System;

namespace GameCommon.Cronos
{
    internal static class DateTimeHelper
    {
        public static DateTimeOffset FloorToSeconds(DateTimeOffset dateTimeOffset)
        {
            return dateTimeOffset.AddTicks(-GetExtraTicks(dateTimeOffset.Ticks));
        }

        public static bool IsRound(DateTimeOffset dateTimeOffset)
        {
            return GetExtraTicks(dateTimeOffset.Ticks) == 0;
        }

        static long GetExtraTicks(long ticks)
        {
            return ticks % OneSecond.Ticks;
        }

        static readonly TimeSpan OneSecond = TimeSpan.FromSeconds(1);
    }
}
