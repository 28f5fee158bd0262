/*
 * Keeps a game clock in Unix milliseconds that follows a server. UpdateTime records the gap
 * between a server timestamp and the local UTC clock, and it feeds half of each reported delay
 * into a ten-sample window that UpdateDelayTime turns into Delay. Time adds both corrections to
 * the local clock, and DayOfWeek, Today, InSameDay and GetDaysBetween all read that corrected time
 * in UTC. Init must run before the first UpdateTime because it creates the sample lists; until an
 * update arrives, Time equals the local UTC clock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using GARBEZO;

namespace GameCommon
{
    public static class GameTime
    {
        public const long MaxTimestamp = 253402300799999l;
        public const long ONE_SEC = 1000L;
        public const long ONE_MINS = 60000L;
        public const long ONE_HOUR = 3600000L;
        public const long ONE_DAY = 86400000L;
        /// <summary>
        /// 服务器时间
        /// </summary>
        private static long mServerTimestamp = 0;

        /// <summary>
        /// 与服务器时间的偏移
        /// </summary>
        private static long mTimeDiff = 0;
        /// <summary>
        /// 当前游戏时间
        /// </summary>
        public static long Time => (long)(GetUtcTimestamp() + mTimeDiff + Delay);

        /// <summary>
        /// Subtracts the epoch tick count from local wall-clock ticks. Unlike GetUtcTimestamp, the
        /// result includes the machine's time-zone offset and ignores the server correction.
        /// </summary>
        public static long LocalTime => 
            (System.DateTime.Now.Ticks - UTC_1970_TICK) / 10000;

        /// <summary>
        /// 当前时间 周几
        /// </summary>
        public static int DayOfWeek
        {
            get
            {
                return (int)GetUtcDateTime().DayOfWeek;
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long GetUtcTimestamp()
        {
            return (long)(DateTime.UtcNow - UTC_1970).TotalMilliseconds;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long GetUtcTimestamp(DateTime dateTime)
        {
            // DateTime subtraction ignores Kind, so a Local or Unspecified value is read as if it
            // were already UTC.
            return (long)(dateTime - UTC_1970).TotalMilliseconds;
        }

        /// <summary>
        /// 判断时间是否今天
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static bool InSameDay(long time)
        {
            if (time <= 0)
                return false;
            DateTime dt1 = GetUtcDateTime(Time);
            DateTime dt2 = GetUtcDateTime(time);

            // Compares UTC calendar dates, not 24-hour spans: 86399999 and 86400000 are one
            // millisecond apart but fall on different days.
            return dt1.Day == dt2.Day && dt1.Month == dt2.Month && dt1.Year == dt2.Year;
        }

        public static DateTime GetTimeByServerMillisecondsTime(long time)
        {
            return UTC_1970.AddMilliseconds((double)time).ToLocalTime();
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DateTime GetUtcDateTime()
        {
            return GetUtcDateTime(Time);
        }

        public static DateTime Today
        {
            get
            {
                var now = GetUtcDateTime();
                return new DateTime(now.Year, now.Month, now.Day, 0, 0, 0, System.DateTimeKind.Utc);
            }
        }

        public static long UtcTodayStartTimestamp
        {
            get { return GetUtcTimestamp(Today); }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static DateTime GetUtcDateTime(long timestamp)
        {
            // Negatives clamp to 0 and values above MaxTimestamp clamp to it, so -5 returns the
            // epoch itself rather than a time before it.
            if (timestamp < 0)
            {
                timestamp = 0;
            }

            if(timestamp>MaxTimestamp)
            {
                timestamp = MaxTimestamp;
            }

            return DateTime.UnixEpoch.AddMilliseconds(timestamp);
        }
        
        /// <summary>
        ///　转换为本地时间戳
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static long GetLocalTimestamp(DateTime dateTime)
        {
            // Uses raw ticks regardless of Kind, so a local DateTime yields a value shifted by its
            // zone offset, matching LocalTime.
            return (dateTime.Ticks - UTC_1970_TICK) / 10000;
        }
        
        /// <summary>
        /// 解析 dataTimeStr 转换到时间戳
        /// dataTimeStr:2025-07-07 17:26:54+08
        /// format:yyyy-MM-dd HH:mm:ssZ
        /// </summary>
        public static long GetDateTimeOffsetTimestamp(string dataTimeStr, string format = "yyyy-MM-dd HH:mm:ssZ")
        {
            // A trailing Z is forced so the text can fit one of two patterns. Text without an
            // offset fits the first, and AssumeUniversal reads it as UTC. Text ending in an offset
            // such as +08 becomes +08Z and fits the second, where zz reads the offset. Null input
            // throws, and text fitting neither pattern makes ParseExact throw FormatException.
            if (!dataTimeStr.EndsWith("Z"))
            {
                dataTimeStr += "Z";
            }
            DateTimeOffset dto = DateTimeOffset.ParseExact(dataTimeStr, new[] { format, format.TrimEnd('Z') + "zz'Z'" }, CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
            return dto.ToUnixTimeMilliseconds();
        }


        /* 跨服务器时间同步 -> 求同步的时间差*/
        public static double Delay { get; private set; }
        private const long UTC_1970_TICK = 621355968000000000; // 1970.1.1 00:00:00 UTC
        private static List<double> mDelaySamples = null;
        private static List<double> mSortedDelaySamples = null;

        private const long mDelaySampleCount = 10;

        /// <summary>
        /// Becomes true after the first UpdateTime with a non-zero server timestamp; Init resets it
        /// to false.
        /// </summary>
        public static bool Synchronized { get { return mServerTimestamp != 0; } }

        public static void Init()
        {
            mDelaySamples = new List<double>();
            mSortedDelaySamples = new List<double>();
            mServerTimestamp = 0;
            mTimeDiff = 0;
            Delay = 0.0;
        }

        public static void DeInit()
        {
            mDelaySamples = null;
        }

        public static void UpdateTime(long serverTimestamp, long delay)
        {
            long prevTimestamp = GetUtcTimestamp();
            long prevServerTimestamp = mServerTimestamp;

            mServerTimestamp = serverTimestamp;
            // The offset is replaced on every update rather than smoothed: a local clock of 1000
            // and a server value of 1200 give a diff of 200.
            mTimeDiff = mServerTimestamp - prevTimestamp;

            // Half the reported delay becomes the sample. With delay 40 and the diff above, a
            // first sample sets Delay to 20, and Time runs 220 ms ahead of the local clock.
            double curDelay = delay * 0.5;

            if (mDelaySamples.Count < mDelaySampleCount)
            {
                mDelaySamples.Add(curDelay);
            }
            else
            {
                // Once ten samples are held, the oldest is dropped, keeping a sliding window of
                // the latest ten.
                mDelaySamples.RemoveAt(0);
                mDelaySamples.Add(curDelay);
            }

            UpdateDelayTime();
        }

        // 服务器Tick到C#Tick, serverTime单位毫秒, 返回值是C#单位(DateTime.Ticks/TimeSpan.Ticks)
        private static long mStartTime = -1;
        public static DateTime UTC_1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private static long mTimeOffset = 0;

        public static long ServerTimeToCSharpTick(long serverTime)
        {
            if (mStartTime == -1)
            {
                mStartTime = new System.DateTime(1970, 1, 1).Ticks;
            }
            // Adds 10000 ticks per millisecond, so 1500 ms maps to the epoch's ticks plus
            // 15000000.
            return mStartTime + serverTime * 10000;
        }

        private static void UpdateDelayTime()
        {
            if (mDelaySamples.Count == 0)
            {
                Delay = 0;
                return;
            }

            // With one or two samples, the first one is used as is, not an average.
            if (mDelaySamples.Count <= 2)
            {
                Delay = mDelaySamples[0];
                return;
            }

            // The sorted copy reuses one buffer, so each update avoids allocating, while the
            // unsorted window keeps arrival order for the sliding removal.
            mSortedDelaySamples.Clear();
            if (mSortedDelaySamples.Capacity < mDelaySamples.Capacity)
            {
                mSortedDelaySamples.Capacity = mDelaySamples.Capacity;
            }

            mSortedDelaySamples.AddRange(mDelaySamples);
            mSortedDelaySamples.Sort();

            double sum = 0;
            int count = 0;
            double median = mSortedDelaySamples[mSortedDelaySamples.Count / 2];

            foreach (double sample in mSortedDelaySamples)
            {
                // Keeps samples up to 2.5 times the median, which is the upper middle for even
                // counts, so only high outliers are dropped. For samples 10, 11, 12, 50 the median
                // is 12; 50 exceeds 30 and is left out, and Delay becomes 11.
                if ((sample - median) <= 1.5 * median)
                {
                    sum += sample;
                    count++;
                }
            }

            Delay = sum / count;
        }

        public static int GetDaysBetween(long timestamp)
        {
            DateTime dt1 = GetUtcDateTime(timestamp);
            // TimeSpan.Days truncates, so 36 hours apart counts as 1 day, and Abs treats past and
            // future timestamps alike.
            return Math.Abs((GetUtcDateTime() - dt1).Days);
        }
    }
}
