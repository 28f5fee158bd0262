/*
 * Works out the end time and length of time-cycle configs read from CTimeCycle, and packs a sea
 * area into a cycle config ID. Times and durations are in milliseconds. GetActivityEndTime turns a
 * config and a start time into an end time, GetTimeCycleDuration gives the length alone, and
 * NewSeaAreaTimeCfgID builds a negative ID that GetOriginCfgID and GetSeaArea split back. A
 * missing config gives 0 from the time methods and the unchanged ID from the packing method.
 */
using System;
using System.Globalization;
using GameCommon.Cfg;
using GameCommon.Numeric;

namespace GameCommon.Const
{
    public static class TimeCycleConst
    {
        // inner
        // 开启时间，取其身后版本角色建城时间
        public const int TRIGGER_TIME_TYPE_ABSOLUTE = 1;
        // 服务器开启时间
        public const int TRIGGER_TIME_TYPE_SERVER_OPEN = 2;
        // 角色注册时间
        public const int TRIGGER_TIME_TYPE_REGISTER = 3;
        // 海域开启时间
        public const int TRIGGER_TIME_TYPE_SEA_AREA_OPEN = 4;
        // 功能开启时间
        public const int TRIGGER_TIME_TYPE_OPEN = 5;
        // 固定时间点
        public const int TRIGGER_TIME_TYPE_DAY_OF_WEEK = 6;
        
        // 持续时长
        // 永久持续
        public const int DURATION_TYPE_FOREVER = 0; 
        // 时间间隔
        public const int DURATION_TYPE_INTERVAL = 1;
        // 固定截至时间
        public const int DURATION_TYPE_FIXED = 2;

        // 循环时间点
        // 时间间隔
        public const int CYCLE_TYPE_INTERVAL = 1;
        // 固定时间点
        public const int CYCLE_TYPE_TIME_POINT = 2;
        
        // 结束时间
        // 时间间隔
        public const int END_TIME_TYPE_INTERVAL = 1;
        // 固定时间点
        public const int END_TIME_TYPE_FIXED = 2;

        /// <summary>
        /// Returns 0 for every ID; no start time is worked out here.
        /// </summary>
        public static long GetActivityStartTime(int cfgID)
        {
            // 后端配的
            return 0;
        }

        public static long GetActivityEndTime(int cfgID, long startTime)
        {
            var config = CTimeCycle.I(cfgID);
            if (config == null)
            {
                return 0;
            }

            if (config.DurationType == DURATION_TYPE_FIXED)
            {
                // For a fixed type, Duration holds an end date-time. Z is appended so the text
                // matches one of the two patterns, and AdjustToUniversal yields a UTC DateTime
                // before it is converted to a timestamp. Text that matches neither pattern makes
                // ParseExact throw.
                var dateString = config.Duration + "Z";
                const string format = "yyyy-MM-dd HH:mm:ssZ";
                var dateTimeOffset = DateTimeOffset.ParseExact(dateString, new[] { format, "yyyy-MM-dd HH:mm:sszz'Z'" }, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
                return GameTime.GetUtcTimestamp(dateTimeOffset.DateTime);
            }

            if (config.DurationType == DURATION_TYPE_FOREVER)
            {
                // Forever becomes the largest DateTimeOffset in Unix milliseconds, which is later
                // than any real time.
                return DateTimeOffset.MaxValue.ToUnixTimeMilliseconds();
            }

            var duration = 0L;
            // Interval and any other duration type end up here. Unparsable text leaves duration at
            // 0, so the end equals the start. Example: start 1000 with Duration "5000" gives 6000.
            long.TryParse(config.Duration, out duration);
            return startTime + duration;
        }

        // 获取某个时间循环规则的持续时间
        public static long GetTimeCycleDuration(int cfgId)
        {
            var timeCycleCfg = CTimeCycle.I(cfgId);
            if (timeCycleCfg == null)
            {
                return 0;
            }

            
            switch (timeCycleCfg.DurationType)
            {
                // 统一都是毫秒
                case DURATION_TYPE_INTERVAL:
                {
                    // Unparsable text gives 0, the same as a missing config.
                    if (!long.TryParse(timeCycleCfg.Duration, out var duration))
                    {
                        return 0;
                    }
                    return duration;
                }
                case DURATION_TYPE_FOREVER:
                    // -1 marks a cycle that never ends, distinct from the 0 returned for missing
                    // or unparsable configs.
                    return -1;
                // A fixed duration has a length only when the trigger is absolute: the end minus
                // the configured start. A fixed duration with any other trigger falls to default
                // and returns 0.
                case DURATION_TYPE_FIXED when timeCycleCfg.TriggerType == TRIGGER_TIME_TYPE_ABSOLUTE:
                {
                    return GameTime.GetDateTimeOffsetTimestamp(timeCycleCfg.Duration, "yyyy-MM-dd HH:mm:ssZ") - GameTime.GetDateTimeOffsetTimestamp(timeCycleCfg.StartTime, "yyyy-MM-dd HH:mm:ssZ");
                }
                default:
                    return 0;
            }
        }
        
        // 时间循环用，不需要，直接哭掉
        public static long GetNextFireTime(int cfgID, long lastFireTime)
        {
            // Returns 0 for any input.
            return 0;
        }

        // 获取某个海域的原始触发时间配置id
        // 负数表示海域时点的循环
        // 正数表示普通时间循环
        public const int MAGIC_NUM = 1000000;
        public static int NewSeaAreaTimeCfgID(int seaArea, int cfgID)
        {
            // Zero and negative IDs come back unchanged, so an already packed ID is never packed
            // twice.
            if (cfgID <= 0)
            {
                return cfgID;
            }

            var config = CTimeCycle.I(cfgID);
            if (config == null)
            {
                return cfgID;
            }
            
            if (config.TriggerType != TRIGGER_TIME_TYPE_SEA_AREA_OPEN)
            {
                return cfgID;
            }
            // 海域开启时间CfgID = -(当前（自己）的海域ID乘100万+游戏时间循环的ID)
            if (CMapMerge.Instance.Gap2OriginSeaAreaID.TryGetValue(seaArea, out var originSeaAreaId))
            {
                // A merged sea area is replaced by its origin area before packing, so all areas
                // that map to the same origin give the same ID.
                seaArea = originSeaAreaId;
            }
            // Example: sea area 3 and config 42 give -(3 × 1000000 + 42) = -3000042. The config ID
            // must be below MAGIC_NUM to split back, and seaArea × MAGIC_NUM must fit in an int.
            return -(seaArea * MAGIC_NUM + cfgID);
        }

        public static int GetOriginCfgID(int cfgID)
        {
            if (cfgID > 0)
            {
                return cfgID;
            }

            // Example: -3000042 gives 3000042 % 1000000 = 42. Zero gives 0.
            return -cfgID % MAGIC_NUM;
        }

        public static int GetSeaArea(int cfgID)
        {
            if (cfgID > 0)
            {
                return 0;
            }

            // Example: -3000042 gives 3. Positive IDs carry no sea area and give 0, and 0 also
            // gives 0 through 0 / MAGIC_NUM.
            return -cfgID / MAGIC_NUM;
        }
    }
}
