/*
 * Cheap time sources. TimeUtility caches DateTime.UtcNow and refreshes it only when
 * Environment.TickCount changes. From that cache it returns Unix-epoch milliseconds, plus a local
 * variant shifted by an offset captured once. TimeRecorder stores named durations measured from a
 * single start mark and logs them on Reset, and a static switch turns recording off for every
 * instance. ValueStopwatch is a struct timer over Stopwatch timestamps that freezes its elapsed
 * value when stopped.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Collections.Generic;

using GameCommon.Pool;
using GARBEZO;

namespace GameCommon
{
    public static class TimeUtility
    {
        /// <summary>
        /// This is the tick count of the Unix epoch. Subtracting it and dividing by 10,000 ticks
        /// per millisecond turns DateTime ticks into epoch milliseconds.
        /// </summary>
        private const long UTC_1970_TICK = 621355968000000000L;

        private static int sLastUtcTickCount = -1;
        private static DateTime sLastDateTime = DateTime.MinValue;
        /// <summary>
        /// The offset is computed once when the type initialises, so a later time-zone or
        /// daylight-saving change does not reach FastLocalTime.
        /// </summary>
        private static long sTimeZoneOffsetInMS =
            System.TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow).Ticks / 10000;

        /// <summary>
        /// 获取现在的时间戳（毫秒)
        /// </summary>
        public static long FastTime
        {
            get
            {
                CheckAndRefresh();
                return (sLastDateTime.Ticks - UTC_1970_TICK) / 10000;
            }
        }

        /// <summary>
        /// 获取现在的本地时间戳（毫秒)
        /// </summary>
        public static long FastLocalTime
        {
            get { return FastTime + sTimeZoneOffsetInMS; }
        }

        private static void CheckAndRefresh()
        {
            var tickCount = Environment.TickCount;
            // TickCount advances at most once per millisecond, so reads within the same tick reuse
            // the cached DateTime and skip calling UtcNow.
            if (tickCount != sLastUtcTickCount)
            {
                sLastUtcTickCount = tickCount;
                sLastDateTime = DateTime.UtcNow;
            }
        }

        public class TimeRecorder
        {
            public static void StopTimeRecord()
            {
                // The flag is static, so this stops recording in every recorder, and nothing shown
                // sets it back.
                sStopRecord = true;
            }

            public string Tag { get; set; }
            private Dictionary<string, long> mTimeRecords = new Dictionary<string, long>();
            private long mStartTime;
            private static bool sStopRecord = false;

            public void StartRecord(string key)
            {
                if (sStopRecord) return;
                // Each recorder keeps one start mark whatever the key, so StopRecord measures from
                // the most recent StartRecord.
                mStartTime = GetNow();
            }

            public void StopRecord(string key)
            {
                if (sStopRecord) return;
                // Stopping the same key again overwrites its earlier duration.
                mTimeRecords[key] = GetNow() - mStartTime;
            }

            public void Reset()
            {
                if (sStopRecord)
                {
                    Tag = string.Empty;
                    mTimeRecords.Clear();
                    return;
                }
                // Entries under 1 ms are dropped, and if none remain nothing is logged. The tag
                // and the entries are then cleared so the recorder can be reused.
                string str = Format();
                if (!string.IsNullOrEmpty(str))
                {
                    D.I?.InfoFormat("{0} timeRecord : {1}", Tag, str);
                }
                Tag = string.Empty;
                mTimeRecords.Clear();
            }

            private string Format(long ignoreThreshold = 1)
            {
                if (sStopRecord) return "RECORD_STOPPED";
                using (StringBuilderCache.Acquire(out var sb)) 
                {
                    foreach (var record in mTimeRecords.Where(record => record.Value >= ignoreThreshold))
                    {
                        sb.Append($"{record.Key}:{record.Value}ms ");
                    }
                    return sb.ToString();
                }
            }

            private long GetNow()
            {
                return FastTime;
            }
        }

        public static class TimeRecorderPool
        {
            private static readonly ObjectPool<TimeRecorder> Pool = 
                Singleton<ObjectPoolStats>.Instance.Acquire<TimeRecorder>(null, timeRecorder => {
                timeRecorder.Reset();
                return true;
            });

            public static ObjectPool<TimeRecorder>.PooledObject Get(string tag, out TimeRecorder timeRecorder)
            {
                var ret = Pool.Get(out timeRecorder);
                // The tag is set on each checkout because Reset empties it.
                timeRecorder.Tag = tag;
                return ret;
            }
        }
    }

    /// <summary>
    /// 使用变量存储的用来代替Stopwatch功能的计时器
    /// 单次开销小于Stopwatch，用以减少new Stopwatch带来的GC Alloc
    /// </summary>
    public struct ValueStopwatch
    {
        /// <summary>
        /// Converts Stopwatch timestamp units into 100 ns TimeSpan ticks. With a Frequency of
        /// 10,000,000 the factor is 1.0.
        /// </summary>
        private static readonly double TimestampToTicks = 10_000_000.0 / System.Diagnostics.Stopwatch.Frequency;

        private readonly long StartTimestamp;

        /// <summary>
        /// -1 while the stopwatch is running; set to the elapsed ticks once <see cref="Stop"/> is called.
        /// </summary>
        private long mElapsedTicks;

        private ValueStopwatch(long startTimestamp)
        {
            this.StartTimestamp = startTimestamp;
            this.mElapsedTicks = -1;
        }

        public static ValueStopwatch StartNew() => new ValueStopwatch(System.Diagnostics.Stopwatch.GetTimestamp());
        public readonly TimeSpan Elapsed => TimeSpan.FromTicks(this.ElapsedTicks);

        /// <summary>
        /// 停止计时
        /// </summary>
        public void Stop()
        {
            // Only the first Stop freezes the value. Because this is a struct, Stop affects only
            // the variable it is called on, and copies keep running.
            if (this.mElapsedTicks == -1) 
            {
                this.mElapsedTicks = this.CalcElapsedTicks();
            }
        }

        /// <summary>
        /// 总历时
        /// </summary>
        public readonly long ElapsedTicks
        {
            get 
            {
                if (this.mElapsedTicks != -1)
                {
                    return this.mElapsedTicks;
                }

                // A running stopwatch computes a fresh value on every read.
                return this.CalcElapsedTicks();
            }
        }

        readonly long CalcElapsedTicks()
        {
            // The timestamp difference is scaled by the factor and truncated to whole ticks.
            return (long)((System.Diagnostics.Stopwatch.GetTimestamp() - this.StartTimestamp) * TimestampToTicks);
        }
    }

}
