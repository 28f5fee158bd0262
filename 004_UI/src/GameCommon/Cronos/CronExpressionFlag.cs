/*
 * Byte-sized bit flags for cron expression features; each flag has its own bit, so flags combine
 * with OR.
 */
using System;

namespace GameCommon.Cronos
{
    [Flags]
    internal enum CronExpressionFlag : byte
    {
        DayOfMonthLast = 0b_0000_0001,
        DayOfWeekLast = 0b_0000_0010,
        Interval = 0b_0000_0100,
        NearestWeekday = 0b_0000_1000,
        NthDayOfWeek = 0b_0001_0000,
    }
}
