/*
 * Schedules config-driven time cycles. Each config gets an origin start from an absolute date, a
 * weekday offset, the server open day, the player creation day or a sea area's open day. From that
 * origin the code computes the current period's start and end, stores them, and puts the next
 * start and the period end into two expire queues. When a queued time arrives, the handlers
 * recompute stale bounds, raise the start or end event with the base config ID and sea area, and
 * queue the following start. Init must run first because it creates the queues that every
 * scheduling step writes to.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Pool;
using GARBEZO;
using Logic;

namespace Utils
{
    public class TimeCycleManager : Singleton<TimeCycleManager>
    {
        /// <summary>
        /// Format for the date strings in StartTime, Duration and EndTime when they hold absolute
        /// dates rather than numeric offsets.
        /// </summary>
        private static readonly string TIME_FORMAT = "yyyy-MM-dd HH:mm:ssZ";
        /// <summary>
        /// Trigger types choose how InitTimeCycleInfos derives the origin start. DayOfWeek shares
        /// the absolute path, and sea-area configs are expanded once per opened sea area instead of
        /// being handled once.
        /// </summary>
        private const int TriggerType_AbsoluteTime = 1;
        private const int TriggerType_ServerOpenDate = 2;
        private const int TriggerType_PlayerCreateDate = 3;
        private const int TriggerType_SeaAreaOpenDate = 4;
        private const int TriggerType_DayOfWeek = 6;
        /// <summary>
        /// EndTimeType values read by GetFinalEndTime: a numeric offset from the origin start, or
        /// an absolute date string.
        /// </summary>
        private const int EndTimeType_TimeSpan = 1;
        private const int EndTimeType_Date = 2;
        /// <summary>
        /// Start handlers receive the base config ID, sea area, period start and period end; end
        /// handlers receive the base config ID, sea area and period end.
        /// </summary>
        public Action<int, int, long, long> OnTimeStartEvent;
        public Action<int, int, long> OnTimeEndEvent;
        /// <summary>
        /// Keys in these tables are either a config ID or a derived sea-area ID from
        /// NewSeaAreaTimeCfgID; lookups treat a missing key as -1, meaning no time.
        /// </summary>
        private Dictionary<int, long> mOriginStartTimes = new Dictionary<int, long>(); // 原始开启时间（不是当下时间，有可能是未来时间）
        private Dictionary<int, long> mFinalEndTimes = new Dictionary<int, long>(); // 最终结束时间
        private Dictionary<int, long> mStartTimes = new Dictionary<int, long>(); // 当期开始时间
        private Dictionary<int, long> mEndTimes = new Dictionary<int, long>(); // 当期结束时间
        private Dictionary<int, long> mSeaAreaOpenTimes = new Dictionary<int, long>(); // 海域开启时间

        /// <summary>
        /// Each queue is built with the handler that runs for an entry's ID when its time expires.
        /// </summary>
        private ExpireQueue<int> mTimeStartQueue; // 每个时间循环组开始队列
        private ExpireQueue<int> mTimeEndQueue; // 每个时间循环组结束队列

        private long mServerOpenTime; // 服务器开服时间
        private long mCreateTime; // 创角时间
        /// <summary>
        /// Init computes this as the UTC midnight of the Sunday on or before the server open date,
        /// not the current week; DayOfWeek offsets are added to it.
        /// </summary>
        private long mServerDataSunDayTimestamp; // 本周日时间戳

        public void Init(long playerCreateTime, long serverOpenTime, Dictionary<int, long> seaAreaOpenTimes)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            stopwatch.Start();
            mCreateTime = playerCreateTime;
            mServerOpenTime = serverOpenTime;
            // Example: a server opened on a Wednesday gives dayOfWeek 3, so that day's midnight
            // minus three days is the preceding Sunday; a Sunday open date (0) is used as is.
            DateTime utcDateTime = GameTime.GetUtcDateTime(serverOpenTime);
            int dayOfWeek = (int)utcDateTime.DayOfWeek;
            DateTime nowSunDayTime = new DateTime(utcDateTime.Year, utcDateTime.Month, utcDateTime.Day, 0, 0, 0, DateTimeKind.Utc);
            if (dayOfWeek > 0)
            {
                nowSunDayTime = nowSunDayTime.AddDays(-dayOfWeek);
            }
            mServerDataSunDayTimestamp = GameTime.GetUtcTimestamp(nowSunDayTime);
            // The caller's dictionary is copied into the manager's own table, which
            // OnSeaAreaOpened later extends.
            mSeaAreaOpenTimes.Clear();
            foreach (KeyValuePair<int, long> kv in seaAreaOpenTimes)
            {
                mSeaAreaOpenTimes[kv.Key] = kv.Value;
            }

            // The queues must exist before InitTimeCycleInfos, since scheduling puts entries into
            // them.
            mTimeStartQueue = new ExpireQueue<int>(OnHandlerStartExpireTime, G.Timer, CTimeCycle.Count);
            mTimeEndQueue = new ExpireQueue<int>(OnHandlerEndExpireTime, G.Timer, CTimeCycle.Count);

            InitTimeCycleInfos();
            stopwatch.Stop();
            D.I?.Info($"TimeCycleManager Init Time {stopwatch.ElapsedMilliseconds}ms");
        }

        protected override void OnDestroy()
        {
            mSeaAreaOpenTimes.Clear();
            mOriginStartTimes.Clear();
            mFinalEndTimes.Clear();
            mStartTimes.Clear();
            mEndTimes.Clear();

            if (mTimeStartQueue != null)
            {
                mTimeStartQueue.Destroy();
                mTimeStartQueue = null;
            }

            if (mTimeEndQueue != null)
            {
                mTimeEndQueue.Destroy();
                mTimeEndQueue = null;
            }

            OnTimeStartEvent = null;
            OnTimeEndEvent = null;
        }

        /// <summary>
        /// Records a newly opened sea area and schedules its sea-area configs at once, rebuilding
        /// the queue timers; Init must already have created the queues.
        /// </summary>
        public void OnSeaAreaOpened(int seaArea, long time)
        {
            mSeaAreaOpenTimes[seaArea] = time;
            OnSeaAreaOpenedImp(seaArea, time, true);
        }

        /// <summary>
        /// The check is inclusive on both ends against the stored current period; -1 for either
        /// bound, as left by a cycle with no further period, reads as closed.
        /// </summary>
        public bool IsOpen(int cfgID)
        {
            long now = GameTime.Time;
            long startTime = mStartTimes.GetValueOrDefault(cfgID, -1);
            if (startTime == -1)
                return false;

            long endTime = mEndTimes.GetValueOrDefault(cfgID, -1);
            if (endTime == -1)
                return false;

            return startTime <= now && now <= endTime;
        }

        /// <summary>
        /// Returns the start of the period containing now, or -1 when the config is missing, not
        /// yet started, non-cycling or malformed. A stored origin start overrides the
        /// originStartTime argument, which only serves IDs with no stored entry.
        /// </summary>
        public long GetLastFireStartTime(int cfgID, long now = -1, long originStartTime = -1)
        {
            var dic = CTimeCycle.I(TimeCycleConst.GetOriginCfgID(cfgID));
            if (dic == null)
            {
                return -1;
            }

            originStartTime = mOriginStartTimes.GetValueOrDefault(cfgID, originStartTime);
            if (originStartTime == -1)
            {
                return -1;
            }

            now = now == -1 ? GameTime.Time : now;
            if (now < originStartTime)
            {
                return -1;
            }

            string reOpenTime = dic.ReOpenTime;
            switch (dic.CycleType)
            {
                case 2: // Cron
                    int mode;
                    if (!int.TryParse(reOpenTime, out mode))
                    {
                        D.I?.Error($"{cfgID} {reOpenTime} reopenTime is invalid", true);
                        return -1;
                    }

                    // The clock's last fire time is raised to the origin start, so the first
                    // period never begins before it.
                    return Math.Max(Singleton<ClockManager>.Instance.GetLastFireTime(mode, GameTime.GetUtcDateTime(now), true), originStartTime);
                case 1: // TimeSpan
                    long interval;
                    if (!long.TryParse(reOpenTime, out interval))
                    {
                        D.I?.Error($"{cfgID} {reOpenTime} reopenTime is invalid", true);
                        return -1;
                    }

                    if (interval == 0)
                    {

                        D.I?.Error($"{cfgID} reopenInterval is 0", true);
                        return -1;
                    }

                    // Example: origin 1000, interval 300, now 1750 gives diff 750; 750 / 300 = 2
                    // whole intervals, so the last start is 1600.
                    long diff = now - originStartTime;
                    return originStartTime + (diff / interval) * interval;
                case 0:
                    return -1;
                default:
                    D.I?.Error($"unknown cycle type {dic.CycleType}", true);
                    break;
            }

            return -1;
        }

        /// <summary>
        /// Ends the period found by GetLastFireStartTime, with the same fallback rules for the
        /// origin and final end arguments.
        /// </summary>
        public long GetLastFireEndTime(int cfgID, long now, long originStartTime = -1, long finalEndTime = -1)
        {
            long lastStartTime = GetLastFireStartTime(cfgID, now, originStartTime);
            if (lastStartTime == -1)
            {
                return -1;
            }

            return GetEndTimeImp(cfgID, lastStartTime, originStartTime, finalEndTime);
        }

        /// <summary>
        /// Returns the first start after now. That is the origin start itself while it lies in the
        /// future, even for non-cycling configs; otherwise it is the next cycle boundary, or -1
        /// when there is none or it falls past the final end.
        /// </summary>
        public long GetNextFireStartTime(int cfgID, long now, long originStartTime = -1, long finalEndTime = -1)
        {
            var dic = CTimeCycle.I(TimeCycleConst.GetOriginCfgID(cfgID));
            if (dic == null)
            {
                return -1;
            }

            now = now == -1 ? GameTime.Time : now;
            originStartTime = mOriginStartTimes.GetValueOrDefault(cfgID, originStartTime);
            if (originStartTime == -1)
            {
                return -1;
            }

            if (now < originStartTime)
            {
                return originStartTime;
            }

            if (!dic.NeedCycle)
            {
                return -1;
            }

            string reOpenTime = dic.ReOpenTime;
            long nexFireTime = 0;
            switch (dic.CycleType)
            {
                case 2: // Cron
                    int mode;
                    if (!int.TryParse(reOpenTime, out mode))
                    {
                        return -1;
                    }

                    nexFireTime = Singleton<ClockManager>.Instance.GetNextFireTime(mode, GameTime.GetUtcDateTime(now), true);
                    break;
                case 1: // TimeSpan
                    long interval;
                    if (!long.TryParse(reOpenTime, out interval))
                    {
                        return -1;
                    }

                    if (interval == 0)
                    {
                        D.I?.Error($"{cfgID} reopenInterval is 0", true);
                        return -1;
                    }

                    long diff = now - originStartTime;
                    // Example: origin 1000, interval 300, now 1750 gives 750 / 300 = 2, plus one
                    // is 3 intervals, so the next start is 1900; at now 1600 exactly the result is
                    // also 1900, not 1600.
                    nexFireTime = originStartTime + (diff / interval + 1) * interval;
                    break;
                default:
                    return -1;
            }

            // A next start past the final end means the cycle is over; the stored final end again
            // outranks the argument.
            finalEndTime = mFinalEndTimes.GetValueOrDefault(cfgID, finalEndTime);
            if (finalEndTime != -1 && nexFireTime > finalEndTime)
            {
                return -1;
            }
            return nexFireTime;
        }

        // 下一次开始到结束
        public long GetNextFireEndTime(int cfgID, long now = -1, long originStartTime = -1, long finalEndTime = -1)
        {
            now = now == -1 ? GameTime.Time : now;
            long nextStartTime = GetNextFireStartTime(cfgID, now, originStartTime, finalEndTime);
            if (nextStartTime == -1)
            {
                return -1;
            }

            return GetEndTimeImp(cfgID, nextStartTime, originStartTime, finalEndTime);
        }

        /// <summary>
        /// Stored current-period bounds, -1 when none is scheduled.
        /// </summary>
        public long GetStartTime(int cfgID)
        {
            return mStartTimes.GetValueOrDefault(cfgID, -1);
        }

        public long GetEndTime(int cfgID)
        {
            return mEndTimes.GetValueOrDefault(cfgID, -1);
        }

        /// <summary>
        /// The end is computed from DurationType: 2 parses Duration as a date, 0 means no end (the
        /// largest DateTimeOffset as Unix milliseconds), and any other value adds Duration as a
        /// numeric offset to startTime. The result is then clamped to the final end and, for
        /// cycling configs, to the next start, so a period ends no later than the next one begins.
        /// </summary>
        public long GetEndTimeImp(int cfgID, long startTime, long originStartTime = -1, long finalEndTime = -1)
        {
            var dic = CTimeCycle.I(TimeCycleConst.GetOriginCfgID(cfgID));
            if (dic == null)
            {
                return -1;
            }

            if (startTime == -1)
            {
                return -1;
            }

            long endTime = -1;
            if (dic.DurationType == 2)
            {
                endTime = GameTime.GetDateTimeOffsetTimestamp(dic.Duration, TIME_FORMAT);
            }
            else if (dic.DurationType == 0)
            {
                var dto = DateTimeOffset.MaxValue;
                endTime = dto.ToUnixTimeMilliseconds();
            }
            else
            {
                if (long.TryParse(dic.Duration, out long timeSpan))
                {
                    endTime = startTime + timeSpan;
                }
                else
                {
                    endTime = timeSpan;
                }
            }

            finalEndTime = mFinalEndTimes.GetValueOrDefault(cfgID, finalEndTime);
            if (finalEndTime != -1)
            {
                endTime = Math.Min(endTime, finalEndTime);
            }

            // Example: origin 1000, interval 300, startTime 1300 and numeric duration 500 give
            // 1800; the next start after 1301 is 1600, so the end becomes 1600.
            if (dic.NeedCycle)
            {
                long nextStartTime = GetNextFireStartTime(cfgID, startTime + 1, originStartTime, finalEndTime);
                if (nextStartTime != -1)
                {
                    endTime = Math.Min(endTime, nextStartTime);
                }
            }

            return endTime;
        }

        /// <summary>
        /// Derives origin starts and final ends per trigger type, then sets each collected config's
        /// current period and queues its times, rebuilding the queue timers once at the end.
        /// Sea-area configs are not collected here because OnSeaAreaOpenedImp schedules them itself
        /// for each opened area.
        /// </summary>
        private void InitTimeCycleInfos()
        {
            using ObjectPool<List<int>>.PooledObject _ = ListPool<int>.Get(out var cfgIDList);
            foreach (var kv in CTimeCycle.Instance.TriggerInfoIDs)
            {
                switch (kv.Key)
                {
                    case TriggerType_AbsoluteTime:
                    case TriggerType_DayOfWeek:
                        InitAbsoluteTimes(kv.Value.Vals);
                        cfgIDList.AddRange(kv.Value.Vals);
                        break;
                    case TriggerType_ServerOpenDate:
                        InitServerOpenTimes(kv.Value.Vals);
                        cfgIDList.AddRange(kv.Value.Vals);
                        break;
                    case TriggerType_SeaAreaOpenDate:
                        InitSeaAreaOpenTimes();
                        break;
                    case TriggerType_PlayerCreateDate:
                        InitPlayerCreateTimes(kv.Value.Vals);
                        cfgIDList.AddRange(kv.Value.Vals);
                        break;
                    default:
                        D.I?.Error($"unknown trigger type {kv.Key}", true);
                        break;
                }
            }

            // One shared now keeps every config scheduled against the same moment.
            long now = GameTime.Time;
            foreach (int cfgID in cfgIDList)
            {
                HandleCfgStartEndTime(cfgID, now);
            }

            // Entries were put with false during the batch, so the timers are rebuilt once here.
            mTimeStartQueue.RebuildTimer();
            mTimeEndQueue.RebuildTimer();
        }

        /// <summary>
        /// Absolute configs parse StartTime as a date. DayOfWeek configs add a numeric StartTime
        /// offset to the Sunday midnight from Init, so an offset of one day lands on the following
        /// Monday midnight.
        /// </summary>
        private void InitAbsoluteTimes(IReadOnlyList<int> cfgIDs)
        {
            foreach (var cfgID in cfgIDs)
            {
                var dic = CTimeCycle.I(cfgID);
                long originStartTime = 0;
                if (dic.TriggerType == TriggerType_AbsoluteTime)
                {
                    originStartTime = GameTime.GetDateTimeOffsetTimestamp(dic.StartTime, TIME_FORMAT);
                }
                else if (dic.TriggerType == TriggerType_DayOfWeek)
                {
                    if (!long.TryParse(dic.StartTime, out long dayOfWeekAddMs))
                    {
                        D.I?.Error($"InitAbsoluteTimes: parse dayOfWeekAddMs failed!, cfgID:{cfgID}", true);
                    }

                    originStartTime = mServerDataSunDayTimestamp + dayOfWeekAddMs;
                }
                else
                {
                    D.I?.Error($"InitAbsoluteTimes: unknown trigger type {dic.TriggerType}", true);
                }

                mOriginStartTimes[cfgID] = originStartTime;
                mFinalEndTimes[cfgID] = GetFinalEndTime(cfgID, originStartTime);
            }
        }

        private void InitServerOpenTimes(IReadOnlyList<int> cfgIDs)
        {
            // Start offsets count from UTC midnight of the server open day, not the exact open
            // moment; an offset of zero starts at that midnight.
            DateTime originServerOpenTime = GameTime.GetUtcDateTime(mServerOpenTime);
            originServerOpenTime = new DateTime(originServerOpenTime.Year, originServerOpenTime.Month,
                originServerOpenTime.Day, 0, 0, 0, DateTimeKind.Utc);
            long originServerOpenTimestamp = GameTime.GetUtcTimestamp(originServerOpenTime);
            foreach (var cfgID in cfgIDs)
            {
                if (!long.TryParse(CTimeCycle.I(cfgID).StartTime, out long serverDateAddMs))
                {
                    D.I?.Error($"{nameof(InitServerOpenTimes)}: parse serverDateAddMs failed!, cfgID:{cfgID}", true);
                }

                long startTime = originServerOpenTimestamp + serverDateAddMs;
                mOriginStartTimes[cfgID] = startTime;
                mFinalEndTimes[cfgID] = GetFinalEndTime(cfgID, startTime);
            }
        }

        private void InitSeaAreaOpenTimes()
        {
            foreach (var kv in mSeaAreaOpenTimes)
            {
                OnSeaAreaOpenedImp(kv.Key, kv.Value, false);
            }
        }

        /// <summary>
        /// Same scheme as server-open configs, counted from UTC midnight of the player's creation
        /// day.
        /// </summary>
        private void InitPlayerCreateTimes(IReadOnlyList<int> cfgIDs)
        {
            DateTime playerCreateDateTime = GameTime.GetUtcDateTime(mCreateTime);
            playerCreateDateTime = new DateTime(playerCreateDateTime.Year, playerCreateDateTime.Month,
                playerCreateDateTime.Day, 0, 0, 0, DateTimeKind.Utc);
            long playerCreateTimestamp = GameTime.GetUtcTimestamp(playerCreateDateTime);
            foreach (var cfgID in cfgIDs)
            {
                if (!long.TryParse(CTimeCycle.I(cfgID).StartTime, out long serverDateAddMs))
                {
                    D.I?.Error($"{nameof(InitPlayerCreateTimes)}: parse serverDateAddMs failed!, cfgID:{cfgID}", true);
                }

                long startTime = playerCreateTimestamp + serverDateAddMs;
                mOriginStartTimes[cfgID] = startTime;
                mFinalEndTimes[cfgID] = GetFinalEndTime(cfgID, startTime);
            }
        }

        /// <summary>
        /// Gives every sea-area config a derived ID for this sea area, with its origin start
        /// counted from UTC midnight of the area's open day, then schedules it. It returns early
        /// when no config uses the sea-area trigger or the area has no recorded open time. Init
        /// passes false and rebuilds the timers itself; OnSeaAreaOpened passes true.
        /// </summary>
        private void OnSeaAreaOpenedImp(int seaArea, long time, bool rebuildTimer)
        {
            if (!CTimeCycle.Instance.TriggerInfoIDs.ContainsKey(TriggerType_SeaAreaOpenDate))
            {
                return;
            }

            if (!mSeaAreaOpenTimes.TryGetValue(seaArea, out long originOpenTime))
            {
                return;
            }

            DateTime playerCreateDateTime = GameTime.GetUtcDateTime(originOpenTime);
            playerCreateDateTime = new DateTime(playerCreateDateTime.Year, playerCreateDateTime.Month,
                playerCreateDateTime.Day, 0, 0, 0, DateTimeKind.Utc);
            var cfgIDs = CTimeCycle.Instance.TriggerInfoIDs[TriggerType_SeaAreaOpenDate].Vals;
            long playerCreateTimestamp = GameTime.GetUtcTimestamp(playerCreateDateTime);
            long now = GameTime.Time;
            foreach (var originCfgID in cfgIDs)
            {
                var dic = CTimeCycle.I(originCfgID);
                // The derived ID keys all tables and queues, so the same config runs separately
                // per sea area; the handlers split it back into base ID and sea area.
                int cfgID = TimeCycleConst.NewSeaAreaTimeCfgID(seaArea, originCfgID);
                if (!long.TryParse(dic.StartTime, out long serverDateAddMs))
                {
                    D.I?.Error(
                        $"{nameof(OnSeaAreaOpenedImp)}: parse serverDateAddMs failed!, originCfgID:{originCfgID}, cfgID:{cfgID}",
                        true);
                }

                long startTime = playerCreateTimestamp + serverDateAddMs;
                mOriginStartTimes[cfgID] = startTime;
                mFinalEndTimes[cfgID] = GetFinalEndTime(cfgID, startTime);
                HandleCfgStartEndTime(cfgID, now);
            }

            if (rebuildTimer)
            {
                mTimeStartQueue.RebuildTimer();
                mTimeEndQueue.RebuildTimer();
            }
        }

        /// <summary>
        /// Sets the stored current period and queues upcoming times. Non-cycling configs take the
        /// origin start and its end. Cycling configs keep the last period while it has not ended;
        /// otherwise they move to the next start, which is -1 when the cycle is over and leaves
        /// both bounds -1 with nothing queued.
        /// </summary>
        private void HandleCfgStartEndTime(int cfgID, long now)
        {
            var dic = CTimeCycle.I(TimeCycleConst.GetOriginCfgID(cfgID));
            if (!dic.NeedCycle)
            {
                mStartTimes[cfgID] = mOriginStartTimes[cfgID];
                mEndTimes[cfgID] = GetEndTimeImp(cfgID, mStartTimes[cfgID]);
            }
            else
            {
                long lastStartTime = GetLastFireStartTime(cfgID, now);
                long lastEndTime = GetEndTimeImp(cfgID, lastStartTime);
                // Before the origin start, GetLastFireStartTime returns -1 and GetEndTimeImp
                // passes -1 through, so the next start resolves to the origin start itself.
                if (lastEndTime == -1 || now > lastEndTime)
                {
                    mStartTimes[cfgID] = GetNextFireStartTime(cfgID, now);
                    mEndTimes[cfgID] = GetEndTimeImp(cfgID, mStartTimes[cfgID]);
                }
                else
                {
                    mStartTimes[cfgID] = lastStartTime;
                    mEndTimes[cfgID] = lastEndTime;
                    // A period already underway needs no start entry for itself, so the following
                    // start is queued instead; its end entry is added below.
                    if (now > lastStartTime)
                    {
                        long nextStartTime = GetNextFireStartTime(cfgID, now);
                        if (nextStartTime != -1)
                        {
                            mTimeStartQueue.Put(nextStartTime, cfgID, false);
                        }
                    }
                }
            }

            // Only future times are queued; a start or end that has already passed is not replayed
            // as an event.
            if (now < mStartTimes[cfgID])
            {
                mTimeStartQueue.Put(mStartTimes[cfgID], cfgID, false);
            }

            if (now < mEndTimes[cfgID])
            {
                mTimeEndQueue.Put(mEndTimes[cfgID], cfgID, false);
            }
        }

        /// <summary>
        /// Runs when a queued start arrives. A cycling period's end is clamped to the next start,
        /// so the stored bounds are stale at that moment and are recomputed from the current time.
        /// If the recomputed period has also ended, only the following start is queued and no event
        /// fires. Otherwise the start event fires, the end is queued unless already present, and
        /// the next start is queued.
        /// </summary>
        private void OnHandlerStartExpireTime(int cfgID)
        {
            int originCfgID = TimeCycleConst.GetOriginCfgID(cfgID);
            int seaArea = TimeCycleConst.GetSeaArea(cfgID);
            var dic = CTimeCycle.I(originCfgID);
            if (dic == null)
            {
                return;
            }

            long startTime = mStartTimes.GetValueOrDefault(cfgID, -1);
            long endTime = mEndTimes.GetValueOrDefault(cfgID, -1);
            if (startTime == -1 || endTime == -1)
                return;

            long now = GameTime.Time;
            if (now >= endTime && dic.NeedCycle)
            {
                startTime = GetLastFireStartTime(cfgID, now + 1);
                endTime = GetEndTimeImp(cfgID, startTime);
                if (now == -1 || endTime == -1)
                {
                    return;
                }

                D.I?.Info(
                    $"{nameof(OnHandlerStartExpireTime)}: {cfgID}, StartDate: {GameTime.GetUtcDateTime(startTime)}, seaArea: {seaArea}, cfgID: {originCfgID}, now: {GameTime.GetUtcDateTime(now)}");
                D.I?.Info(
                    $"{nameof(OnHandlerStartExpireTime)}: {cfgID}, EndDate: {GameTime.GetUtcDateTime(endTime)}, seaArea: {seaArea}, cfgID: {originCfgID}");
                if (now >= endTime)
                {
                    long nextStartTime = GetNextFireStartTime(cfgID, now);
                    if (nextStartTime != -1)
                    {
                        mTimeStartQueue.Put(nextStartTime, cfgID, true);
                        D.I?.Info(
                            $"{nameof(OnHandlerStartExpireTime)}: {cfgID}, nextStartDate: {GameTime.GetUtcDateTime(nextStartTime)}, seaArea: {seaArea}, cfgID: {originCfgID}");
                    }
                    return;
                }

                mStartTimes[cfgID] = startTime;
                mEndTimes[cfgID] = endTime;
            }

            OnTimeStartEvent?.Invoke(originCfgID, seaArea, startTime, endTime);
            // The first period's end may already be queued by HandleCfgStartEndTime, so a second
            // entry is avoided.
            if (!mTimeEndQueue.CheckIsIn(cfgID))
            {
                mTimeEndQueue.Put(endTime, cfgID, true);
            }

            if (dic.NeedCycle)
            {
                long nextStartTime = GetNextFireStartTime(cfgID, now);
                if (nextStartTime != -1)
                {
                    D.I?.Info(
                        $"{nameof(OnHandlerStartExpireTime)}: {cfgID}, nextStartDate: {GameTime.GetUtcDateTime(nextStartTime)}, seaArea: {seaArea}, cfgID: {originCfgID}");
                    mTimeStartQueue.Put(nextStartTime, cfgID, true);
                }
            }
        }

        /// <summary>
        /// Raises the end event for the stored end; the next period's end is queued by the start
        /// handler, not here.
        /// </summary>
        private void OnHandlerEndExpireTime(int cfgID)
        {
            long endTime = mEndTimes.GetValueOrDefault(cfgID, -1);
            if (endTime == -1)
            {
                D.I?.Error($"{nameof(OnHandlerEndExpireTime)}: {cfgID} endTime is invalid", true);
                return;
            }

            int originCfgID = TimeCycleConst.GetOriginCfgID(cfgID);
            int seaArea = TimeCycleConst.GetSeaArea(cfgID);
            D.I?.Info(
                $"{nameof(OnHandlerEndExpireTime)}: {cfgID}, EndDate: {GameTime.GetUtcDateTime(endTime)}, seaArea: {seaArea}, cfgID: {originCfgID}");
            OnTimeEndEvent?.Invoke(originCfgID, seaArea, endTime);
        }

        /// <summary>
        /// The final end comes from the base config: EndTimeType 1 adds a numeric EndTime to the
        /// origin start, 2 parses EndTime as a date, and empty, unparsable or other types give -1,
        /// meaning no limit. Example: origin 1000 and EndTime "5000" give 6000.
        /// </summary>
        private long GetFinalEndTime(int cfgID, long originStartTime)
        {
            cfgID = TimeCycleConst.GetOriginCfgID(cfgID);
            var dic = CTimeCycle.I(cfgID);
            if (dic == null)
            {
                return -1;
            }

            if (string.IsNullOrEmpty(dic.EndTime))
            {
                return -1;
            }

            if (dic.EndTimeType == EndTimeType_TimeSpan)
            {
                if (!long.TryParse(dic.EndTime, out long endTimeTimestamp))
                {
                    return -1;
                }

                return originStartTime + endTimeTimestamp;
            }

            if (dic.EndTimeType == EndTimeType_Date)
            {
                return GameTime.GetDateTimeOffsetTimestamp(dic.EndTime, TIME_FORMAT);
            }

            return -1;
        }
    }
}
