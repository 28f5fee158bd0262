/*
 * Formats durations and timestamps into display strings and drives countdown text on UI objects.
 * StartTiming and StopTiming add or reuse a TimeUpdateText component on a text object and pass the
 * settings to it. The duration formatters first split a millisecond value into units, then join
 * the units with TimeDesc localization keys or fixed suffixes. The split is done either by
 * TimeTranslate and TimeTranslateLong, which write into the shared static Times and LongTimes
 * arrays, or by ConvertTimestamp2DHMS, which rounds up to whole seconds. Number strings are
 * memoized in two caches that gain an entry for each new value.
 */
using System;
using System.Globalization;
using System.Linq;
using GameCommon;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public static partial class UIHelper
    {
        #region UI Timing

        public static void StartTiming<T>(this T text, long endTime, string format = null, string endText = null, bool useFormatTime = true,
            Action onEnd = null, Func<long, string> onUpdateFormat = null, bool useRegisterUpdate = false,
            float perInterval = 1f, Slider slider = null, long sliderDuration = 1) where T : MonoBehaviour, ITFWText
        {
            // A second call on the same text finds the component added by the first, so timers
            // restart on it rather than stack.
            var timeUpdateText = text.GetComponent<TimeUpdateText>();
            if (timeUpdateText == null)
            {
                timeUpdateText = text.gameObject.AddComponent<TimeUpdateText>();
            }

            // Both callbacks are overwritten on every call, with null when the arguments are left
            // out.
            timeUpdateText.onTimingEnd = onEnd;
            timeUpdateText.onUpdate = onUpdateFormat;
            if (slider != null)
            {
                // A non-positive duration would divide by zero below, so the slider is just shown
                // full.
                if (sliderDuration <= 0)
                {
                    slider.value = 1;
                }
                else
                {
                    // The fill is the share of sliderDuration used up by the value p that the
                    // component passes: a duration of 100 and a p of 25 show 0.75.
                    timeUpdateText.onUpdateOtherUI = p =>
                    {
                        // The slider may be destroyed before the timer ends; Unity's overloaded
                        // null check is false for destroyed objects, so the callback then leaves
                        // it alone.
                        if (slider != null)
                        {
                            slider.value = (float)(sliderDuration - p) / sliderDuration;
                        }
                    };
                }
            }

            timeUpdateText.StartTiming(endTime, format, endText, useFormatTime, useRegisterUpdate, perInterval);
        }

        public static void StopTiming<T>(this T text) where T : MonoBehaviour, ITFWText
        {
            // A null text is logged and ignored rather than thrown on; a text without a
            // TimeUpdateText is left untouched.
            if (text == null)
            {
                D.I?.Error("text is null");
                return;
            }

            if (text.TryGetComponent(out TimeUpdateText timeUpdateText))
            {
                timeUpdateText.StopTiming();
            }
        }

        #endregion

        #region Time Helper Functions

        /// <summary>
        /// Built on first access and then shared. Indices 0 to 3 are the second, minute, hour and
        /// day labels, matching the Times layout that FormatTimeDDHHMMSS walks. Indices 4 to 6 are
        /// the day, month and year labels that FormatTimestamp uses for dates.
        /// </summary>
        public static string[] TimeDesc => _timeDesc ??= new string[]
        {
            "Text_Time_Second_Tips",
            "Text_Time_Minute_Tips",
            "Text_Time_Hour_Tips",
            "Text_Time_Day_Tips",
            "Text_Time_Day_Tips_01",
            "Text_Time_Month_Tips",
            "Text_Time_Year_Tips"
        };

        #region Format2Text

        /// <summary>
        /// 将对应时格式化成 00:00:00
        /// </summary>
        /// <param name="secs">需要格式化的秒数</param>
        public static string SecondsToFormatTime(int secs, bool isHideHour = false, bool isHideMin = false)
        {
            // Hours come from the hour-of-day part of the TimeSpan, so whole days never appear.
            // 3700 seconds gives 01:01:40, or 01:40 with isHideHour. isHideHour wins when both
            // flags are set.
            TimeSpan t = new TimeSpan(0, 0, secs);
            if (isHideHour)
            {
                return string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
            }
            else if (isHideMin)
            {
                return string.Format("{0:00}", t.Seconds);
            }

            return string.Format("{0:00}:{1:00}:{2:00}", t.Hours, t.Minutes, t.Seconds);
        }

        /// <summary>
        /// Writes days, hours, minutes and seconds to indices 3, 2, 1 and 0 of times, which must
        /// hold at least four elements. Days are not capped, so 90061 seconds gives 1, 1, 1, 1.
        /// </summary>
        public static void TimeTranslate(long sec, long[] times)
        {
            const long mday = 86400L;
            const long mhour = 3600L;
            const long mmin = 60L;
            times[3] = sec / mday; // day
            times[2] = sec % mday / mhour; // hour
            long m = sec % mhour;
            times[1] = m / mmin; // min
            times[0] = m % mmin; // sec
        }

        /// <summary>
        /// Fills indices 0 to 3 as TimeTranslate does, then adds whole 30-day months at index 4 and
        /// whole 365-day years at index 5. Indices 3 to 5 are each a separate total, not a
        /// remainder: 40 days gives 40 days, 1 month and 0 years. times needs at least six
        /// elements.
        /// </summary>
        public static void TimeTranslateLong(long sec, long[] times)
        {
            const long mday = 86400L;
            const long mhour = 3600L;
            const long mmin = 60L;
            times[5] = sec / (mday * 365); // year  365
            times[4] = sec / (mday * 30); // month 30
            times[3] = sec / mday; // day
            times[2] = sec % mday / mhour; // hour
            long m = sec % mhour;
            times[1] = m / mmin; // min
            times[0] = m % mmin; // sec
        }

        /// <summary>
        /// Below one hour only minutes and seconds are shown. Above it, TotalHours is floored so
        /// that days fold into the hour field: 90,000,000 ms gives 25:00:00.
        /// </summary>
        public static string FormatTimeHHMMSS(long ms)
        {
            TimeSpan t = new TimeSpan(0, 0, (int)(ms / 1000));
            if (t.TotalHours < 1)
            {
                return string.Format("{0:00}:{1:00}", t.Minutes, t.Seconds);
            }

            double ceilHour = Math.Floor(t.TotalHours);
            return string.Format("{0:00}:{1:00}:{2:00}", ceilHour, t.Minutes, t.Seconds);
        }

        /// <summary>
        /// 将传入的ms转换成对应的时间显示 00:00:00
        /// </summary>
        /// <param name="ms">需要转换的毫秒数</param>
        public static string MSToFormatTime(long ms, bool isHideHour = false, bool isHideMin = false)
        {
            // Integer division drops the sub-second part, so 1999 ms shows as one second.
            return SecondsToFormatTime((int)(ms / 1000), isHideHour, isHideMin);
        }

        /// <summary>
        /// Returns only the first non-zero unit found when scanning LongTimes from its last index
        /// down, formatted with the TimeAgoDesc key at the same index. For 90,000,000 ms the year
        /// and month entries are zero, so the day entry is used with 1. Below one second the result
        /// is an empty string.
        /// </summary>
        public static string FormatTimeOutLine(long ts)
        {
            TimeTranslateLong(ts / 1000, LongTimes);

            for (int i = LongTimes.Length - 1; i >= 0; i--)
            {
                if (LongTimes[i] > 0)
                {
                    return LocalizationMgr.Format(TimeAgoDesc[i], LongTimes[i]);
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// 格式化时间为 “x天xx时xx分xx秒"
        /// </summary>
        /// <param name="ts">时间单位ms精度</param>
        /// <param name="isShort">是否省略无数据部分</param>
        public static string FormatTimeDDHHMMSS(long ts, int precisionHigh = 3, int precisionLow = 0, bool isShort = true, int showMaxCount = 4)
        {
            // Refills the shared Times buffer with the day, hour, minute and second of the whole
            // seconds in ts.
            TimeTranslate(ts / 1000, Times);

            // A non-zero unit above precisionHigh, up to days, raises precisionHigh so that unit
            // is shown.
            for (int i = precisionLow; i <= 3; i++)
            {
                // For example, with precisionHigh 1 and a value of two hours, index 2 is non-zero
                // and above 1, so precisionHigh becomes 2 and the hours are shown.
                if (Times[i] != 0 && i > precisionHigh)
                {
                    precisionHigh = i;
                }
            }

            using (GARBEZO.StringBuilderCache.Acquire(out var sb, 256))
            {
                bool isPrefix = true;

                int showCount = 0;
                // Walks the units from largest to smallest, and showMaxCount caps how many appear.
                // With isShort, leading zero units are skipped until the first non-zero one, and
                // zeros after it are still printed. 3,605,000 ms fills Times with 5, 0, 1, 0, so
                // the default call prints 1 hour, 0 minutes, 5 seconds. A zero duration with
                // isShort yields an empty string.
                for (int i = precisionHigh; i >= precisionLow; --i)
                {
                    if (isShort)
                    {
                        isPrefix = isPrefix && Times[i] == 0;
                        if (!isPrefix && showCount < showMaxCount)
                        {
                            ++showCount;
                            sb.Append(GetTimeNumberString(Times[i])).Append(LocalizationMgr.Get(TimeDesc[i]));
                        } 
                    }
                    else
                    {
                        if (showCount < showMaxCount)
                        {
                            ++showCount;
                            sb.Append(GetTimeNumberString(Times[i])).Append(LocalizationMgr.Get(TimeDesc[i]));
                        }
                    }
                }

                return sb.ToString();
            }
        }

        #endregion

        #region Timestamp 转字符串时和utc有关

        /// <summary>
        /// "yyyy-MM-dd HH:mm:ss"
        /// </summary>
        public static string FormatTimestamp(long timeStamp, string dateDev = "-", int detail = 0, bool usedCN = false, bool notShowYear = false, string dateTimeDev = " ")
        {
            using (GARBEZO.StringBuilderCache.Acquire(out var sb, 256))
            {
                // The timestamp is read as milliseconds after the Unix epoch, with no time-zone
                // conversion applied.
                var dateTime = new DateTime(1970, 1, 1).AddMilliseconds(timeStamp);
                // A null or empty separator switches to localized labels after each number, using
                // TimeDesc entries 6, 5 and 4. D2 leaves a four-digit year whole.
                if (string.IsNullOrEmpty(dateDev))
                {
                    if (notShowYear)
                    {
                        sb.Append(GetTimeNumberStringD2(dateTime.Month)).Append(LocalizationMgr.Get(TimeDesc[5])).Append(GetTimeNumberStringD2(dateTime.Day)).Append(LocalizationMgr.Get(TimeDesc[4]));
                    }
                    else
                    {
                        sb.Append(GetTimeNumberStringD2(dateTime.Year)).Append(LocalizationMgr.Get(TimeDesc[6]))
                            .Append(GetTimeNumberStringD2(dateTime.Month)).Append(LocalizationMgr.Get(TimeDesc[5]))
                            .Append(GetTimeNumberStringD2(dateTime.Day)).Append(LocalizationMgr.Get(TimeDesc[4]));
                    }
                }
                else
                {
                    if (notShowYear)
                    {
                        sb.Append(GetTimeNumberStringD2(dateTime.Month)).Append(dateDev).Append(GetTimeNumberStringD2(dateTime.Day));
                    }
                    else
                    {
                        sb.Append(GetTimeNumberStringD2(dateTime.Year)).Append(dateDev)
                            .Append(GetTimeNumberStringD2(dateTime.Month)).Append(dateDev)
                            .Append(GetTimeNumberStringD2(dateTime.Day));
                    }
                }

                // detail sets how many time parts follow the date: 1 adds the hour, 2 the minute
                // and 3 the second. Larger values add nothing more, and negative values add only
                // dateTimeDev.
                if (detail != 0)
                {
                    sb.Append(dateTimeDev);
                    for (int i = 0; i < detail; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                // With usedCN, each part's label comes before its two-digit number
                                // and no colons are written.
                                if (usedCN)
                                {
                                    sb.Append(LocalizationMgr.Get(TimeDesc[2])).Append(GetTimeNumberStringD2(dateTime.Hour));
                                }
                                else
                                {
                                    sb.Append(GetTimeNumberStringD2(dateTime.Hour));
                                }

                                break;
                            case 1:
                                if (usedCN)
                                {
                                    sb.Append(LocalizationMgr.Get(TimeDesc[1])).Append(GetTimeNumberStringD2(dateTime.Minute));
                                }
                                else
                                {
                                    sb.Append(":").Append(GetTimeNumberStringD2(dateTime.Minute));
                                }

                                break;
                            case 2:
                                if (usedCN)
                                {
                                    sb.Append(LocalizationMgr.Get(TimeDesc[0])).Append(GetTimeNumberStringD2(dateTime.Second));
                                }
                                else
                                {
                                    sb.Append(":").Append(GetTimeNumberStringD2(dateTime.Second));
                                }

                                break;
                        }
                    }
                }

                return sb.ToString();
            }
        }
        
        public static void ConvertTimestamp2DHMS(long timestamp, out long day, out long hour, out long min, out long second)
        {
            // Rounds up to whole seconds through float division, so 1001 ms counts as 2 s and 1000
            // ms as 1 s. The rest peels off by 60, 60 and 24: 90,061,000 ms gives 1 day, 1 hour, 1
            // minute and 1 second, with days uncapped.
            long second2 = (long)Math.Ceiling(timestamp / 1000f);

            second = second2 % 60;
            second2 /= 60;

            min = second2 % 60;
            second2 /= 60;

            hour = second2 % 24;
            second2 /= 24;

            day = second2;
        }

        public static string GetFormatTime(long timestamp, bool useDay = true, bool useDaySpace = true, bool useHour = true)
        {
            ConvertTimestamp2DHMS(timestamp, out long days, out long hours, out long mins, out long seconds);

            // With useDay, the day field appears only when positive, followed by zero-padded
            // hours, minutes and seconds: 90,061,000 ms gives 1D 01:01:01, or 1D:01:01:01 without
            // the space.
            if (useDay)
            {
                string ans;
                using (GARBEZO.StringBuilderCache.Acquire(out var sb, 256))
                {
                    if (days > 0)
                    {
                        sb.Append(days).Append(useDaySpace ? "D " : "D:");
                    }

                    sb.Append(GetTimeNumberStringD2(hours)).Append(":")
                        .Append(GetTimeNumberStringD2(mins)).Append(":")
                        .Append(GetTimeNumberStringD2(seconds));

                    ans = sb.ToString();
                }

                return ans;
            }

            string temp = GetTimeNumberStringD2(mins);
            string secs = GetTimeNumberStringD2(seconds);

            // Without the day field, days fold into the larger unit shown. The same 90,061,000 ms
            // passes 25 hours to Common_time_show_2, or 1501 minutes to Common_time_show_3 when
            // useHour is false.
            if (useHour)
            {
                string h = string.Format("{0:D2}", hours + days * 24);
                return LocalizationMgr.Format("Common_time_show_2", h, temp, secs);
            }

            temp = string.Format("{0:D2}", (hours + days * 24) * 60 + mins);
            return LocalizationMgr.Format("Common_time_show_3", temp, secs);
        }

        /// <summary>
        /// Picks the largest non-zero unit and the unit below it, each layout with its own key. A
        /// value that rounds to zero seconds uses the seconds key with 0.
        /// </summary>
        public static string FormatTimeStr(long ms)
        {
            ConvertTimestamp2DHMS(ms, out long days, out long hours, out long min, out long second);

            if (days > 0)
            {
                return LocalizationMgr.Format("Text_CountDown_D", GetTimeNumberString(days), GetTimeNumberString(hours % 24));
            }

            if (hours > 0)
            {
                return LocalizationMgr.Format("Text_CountDown_H", GetTimeNumberString(hours), GetTimeNumberString(min % 60));
            }

            if (min > 0)
            {
                return LocalizationMgr.Format("Text_CountDown_M", GetTimeNumberString(min), GetTimeNumberString(second % 60));
            }

            return LocalizationMgr.Format("Text_CountDown_S", GetTimeNumberString(second));
        }

        /// <summary>
        /// 格式化时间为 “x天xx时xx分xx秒”
        /// </summary>
        public static string FormatShortTimeStr(long ms)
        {
            ConvertTimestamp2DHMS(ms, out long days, out long hours, out long min, out long second);

            string ans;
            using (GARBEZO.StringBuilderCache.Acquire(out var sb, 256))
            {
                // Appends each non-zero unit with its label and skips zero units even in the
                // middle, so 86,401,000 ms gives one day followed directly by one second. Zero
                // gives an empty string.
                if (days > 0)
                {
                    sb.Append(days).Append(LocalizationMgr.Get("Text_Time_Day_Tips"));
                }

                if (hours > 0)
                {
                    sb.Append(hours).Append(LocalizationMgr.Get("Text_Time_Hour_Tips"));
                }

                if (min > 0)
                {
                    sb.Append(min).Append(LocalizationMgr.Get("Text_Time_Minute_Tips"));
                }

                if (second > 0)
                {
                    sb.Append(second).Append(LocalizationMgr.Get("Text_Time_Second_Tips"));
                }

                ans = sb.ToString();
            }

            return ans;
        }

        /// <summary>
        /// Keeps only the largest non-zero unit with a letter suffix: 90,061,000 ms becomes 1d and
        /// 0 ms becomes 0s.
        /// </summary>
        public static string FormatOnePostfixTimeStr(long ms)
        {
            ConvertTimestamp2DHMS(ms, out long days, out long hours, out long min, out long second);
            if (days > 0)
            {
                return GetTimeNumberString(days) + "d";
            }

            if (hours > 0)
            {
                return GetTimeNumberString(hours) + "h";
            }

            if (min > 0)
            {
                return GetTimeNumberString(min) + "m";
            }

            return GetTimeNumberString(second) + "s";
        }

        #endregion

        #region DateTime format

        /// <summary>
        /// 返回时区换算后的时间
        /// 请使用FormatDateTime(long timestamp, string format = null, CultureInfo cultureInfo = null)
        /// 或 FormatDateTime(DateTime dateTime, string format = null, CultureInfo cultureInfo = null)
        /// </summary>
        public static string FormatDateTime(long timestamp, string format = null, CultureInfo cultureInfo = null)
        {
            // Without a culture argument, one is built from the current language on each call;
            // CustomDateTimeFormatter does the formatting.
            cultureInfo ??= new CultureInfo(GetCultureName(LocalizationMgr.CurrentLanguage));
            CustomDateTimeFormatter dateTimeFormatter = new CustomDateTimeFormatter(timestamp, cultureInfo);
            return dateTimeFormatter.ToString(format);
        }

        public static string FormatDateTime(DateTime dateTime, string format = null, CultureInfo cultureInfo = null)
        {
            cultureInfo ??= new CultureInfo(GetCultureName(LocalizationMgr.CurrentLanguage));
            CustomDateTimeFormatter dateTimeFormatter = new CustomDateTimeFormatter(dateTime, cultureInfo);
            return dateTimeFormatter.ToString(format);
        }

        /// <summary>
        /// 获取服务器和本地时间回溯
        /// </summary>
        /// <param name="isUtc">是否是utc0的时间</param>
        public static string GetFormatDateTime(long timestamp, bool isUtc = false, string format = "CustomFormatLongDateShortTime")
        {
            // Both the UTC and the local value are derived, and isUtc picks which one is
            // formatted. Only the UTC choice is wrapped with the Text_Time_UTC key.
            DateTime dt_utc = GameTime.GetUtcDateTime(timestamp);
            DateTime dt_local = dt_utc.ToLocalTime();
            string dataTime = FormatDateTime(isUtc ? dt_utc : dt_local, format);
            if (isUtc)
            {
                dataTime = LocalizationMgr.Format("Text_Time_UTC", dataTime);
            }

            return dataTime;
        }

        public static string GetTimeShortText(long timestamp)
        {
            // Measures elapsed time against GameTime.Time. For each consecutive pair in
            // TimeShortTextPerTs, the first upper bound above the elapsed time picks the key at
            // the lower index, and the count is elapsed divided by the lower bound. Elapsed time
            // at or beyond the last bound returns an empty string.
            long passT = GameTime.Time - timestamp;
            for (int i = 1; i < TimeShortTextPerTs.Count; i++)
            {
                long basicTime = TimeShortTextPerTs[i - 1];
                long limitTime = TimeShortTextPerTs[i];
                if (passT < limitTime)
                {
                    return LocalizationMgr.Format(TimeShortTextDk[i - 1], passT / basicTime);
                }
            }

            return string.Empty;
        }

        #endregion

        /// <summary>
        /// Pads to at least two digits, so 5 becomes 05 while 123 stays 123; each new value stays
        /// cached.
        /// </summary>
        private static string GetTimeNumberStringD2(long num)
        {
            if (NumberStringD2Cache.TryGetValue(num, out string str))
            {
                return str;
            }

            str = num.ToString("D2");
            NumberStringD2Cache.Add(num, str);
            return str;
        }

        private static string GetTimeNumberString(long num)
        {
            if (NumberStringCache.TryGetValue(num, out string str))
            {
                return str;
            }

            str = num.ToString();
            NumberStringCache.Add(num, str);
            return str;
        }

        public static string GetWeekDay(long time)
        {
            // DayOfWeek counts Sunday as 0. Remapping it to 7 makes the key suffix run from 1 for
            // Monday to 7 for Sunday.
            int endDay = (int)sUtcTimeStart.AddMilliseconds(time).DayOfWeek;
            endDay = endDay == 0 ? 7 : endDay;
            return $"Text_Actv_Calendar_date{endDay}";
        }

        public static int GetDaysOffsetTime(long time)
        {
            // TimeSpan.Days truncates, so this is time divided by 86,400,000 ms, rounded toward
            // zero.
            return (sUtcTimeStart.AddMilliseconds(time) - sUtcTimeStart).Days;
        }

        public static string GetDaysTime(long time, bool needYear = false)
        {
            DateTime dateTime = sUtcTimeStart.AddMilliseconds(time);
            if (needYear)
            {
                // Month and day are not zero-padded here.
                return $"{dateTime.Year}/{dateTime.Month}/{dateTime.Day}";
            }

            return $"{dateTime.Month}/{dateTime.Day}";
        }

        /// <summary>
        /// 从今天起 X天开始到Y天结束
        /// </summary>
        public static (long, long) GetStartAndEndTimeWithDuration(int startDay, int durationDay)
        {
            // The current game time is cut to midnight. Start and end are that midnight shifted by
            // startDay, and by startDay plus durationDay, as milliseconds from sUtcTimeStart. With
            // startDay 1 and durationDay 3, start is the next midnight and end is the midnight
            // four days ahead.
            DateTime Time = sUtcTimeStart.AddMilliseconds(GameTime.Time);
            Time = new DateTime(Time.Year, Time.Month, Time.Day, 0, 0, 0);

            long startTime = (long)(Time.Date.AddDays(startDay) - sUtcTimeStart).TotalMilliseconds;
            long endTime = (long)(Time.Date.AddDays(durationDay + startDay) - sUtcTimeStart).TotalMilliseconds;
            return (startTime, endTime);
        }

        #endregion
    }
}
