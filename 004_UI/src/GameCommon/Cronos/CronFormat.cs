/*
 * Cron formats as flags: Standard is 0, and IncludeSeconds sets the lowest bit.
 */
using System;

namespace GameCommon.Cronos
{
    [Flags]
    public enum CronFormat
    {
        Standard = 0,
        IncludeSeconds = 1
    }
}
