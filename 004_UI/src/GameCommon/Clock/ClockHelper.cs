/*
 * Tracks cron schedules from the CTimePoint table and notifies an owner when each fires. On
 * construction every configured ID is parsed with a seconds field, and its previous and next
 * occurrences are cached. The next time is placed in an ExpireQueue driven by the owner's timer.
 * When the queue expires an ID, HandleClock moves the cached next time into the last time,
 * computes a new next time, calls the owner, then reschedules or removes the clock.
 * GetNextFireTime and GetLastFireTime answer from these caches or recompute, IsActivityOpen
 * combines a start and an end clock, and Reload adds IDs not yet in mClockCfgIDs.
 */
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using Cronos;
using GameCommon.Timer;

namespace GameCommon.Clock
{
    public class ClockHelper
    {
        // key: 时间表ID，value：时间表表达式
        private Dictionary<int, CronExpression> mClocks = new Dictionary<int, CronExpression>();

        // key: 时间表ID，value：最后一次触发的时间戳，用于缓存
        private Dictionary<int, long> mLastFireTimes = new Dictionary<int, long>();

        // key: 时间表ID，value：下一次触发的时间戳，用于缓存
        private Dictionary<int, long> mNextFireTimes = new Dictionary<int, long>();
        
        /// <summary>
        /// Orders clock IDs by their next fire timestamp and calls HandleClock with the ID when
        /// that time is reached; CTimePoint.Count is passed as its third argument.
        /// </summary>
        private ExpireQueue<int> mExpireQueue;

        /// <summary>
        /// Reload subtracts this set from the table's IDs to find new ones and then adds them;
        /// InitClocks does not add to it.
        /// </summary>
        private HashSet<int> mClockCfgIDs = new HashSet<int>();

        /// <summary>
        /// Lower bound of every occurrence scan for the most recent past firing; a clock whose
        /// occurrences all lie before it has no last time and yields -1.
        /// </summary>
        private DateTime mServerStartDate;

        /// <summary>
        /// Supplies the timer at construction and receives OnClockTrigger callbacks; Destroy clears
        /// it.
        /// </summary>
        private IClockHelperOwner mOwner;

        public ClockHelper(IClockHelperOwner owner)
        {
            this.mOwner = owner;
            ITimerManager timerManager = owner.GetTimer();
            mExpireQueue = new ExpireQueue<int>(HandleClock, timerManager, CTimePoint.Count);
            // 周期计算的起始时间，那里早当做是1/1 00:00:00 UTC都行
            mServerStartDate = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // InitClocks scans from mServerStartDate, so it must run after that assignment.
            InitClocks();
        }

        public void Destroy()
        {
            mExpireQueue?.Destroy();
            mExpireQueue = null;
            mOwner = null;
        }

        /// <summary>
        /// 获取指定时间表的下一次触发的时间
        /// </summary>
        /// <param name="clockID">时间表ID</param>
        /// <param name="now">当前时间，为空的话则是使用理论标准时间</param>
        /// <param name="useCache">是否使用缓存的结果（针对非now参数为空的情况，如果使用缓存值，则参数now将毫无意义）</param>
        /// <returns> 0：成功获取到下一次触发时间，-1：获取失败</returns>
        public long GetNextFireTime(int clockID, DateTime? now = null, bool useCache = true)
        {
            // The result is a GameTime UTC timestamp, or -1 for an unknown ID or a cron with no
            // later occurrence. The cache is used only when no time is passed and the cached value
            // is not yet in the past; otherwise the method recomputes without writing the cache.
            CronExpression clock = GetClock(clockID);
            if (clock == null)
            {
                return -1;
            }

            // 如果没传now参数且未过期，则直接返回缓存值
            if (useCache && now == null && mNextFireTimes.TryGetValue(clockID, out long cacheFireTime) &&
                cacheFireTime >= GameTime.GetUtcTimestamp())
            {
                return cacheFireTime;
            }

            DateTime nowDate = now ?? GameTime.GetUtcDateTime();
            //不能使用mLastFireTimes[clockID]，mLastFireTimes[clockID]记录的时间是跑下一个cron展开的时间，当cron表每天按5号为结束时间，now < mLastFireTimes[id]不一定是在上个周期内，可能是跨天了
            // 加1ms主要是为了获取下一次触发时间时，能排开当前时间，因为导表间周期是毫秒级的，所以不会影响到正常的逻辑
            nowDate = nowDate.AddMilliseconds(1);
            // A caller-supplied now must have DateTimeKind.Utc, since Cronos rejects other kinds
            // in this call.
            DateTime? nextTime = clock.GetNextOccurrence(nowDate);

            if (!nextTime.HasValue)
            {
                return -1;
            }

            return GameTime.GetUtcTimestamp(nextTime.Value);
        }

        /// <summary>
        /// 获取指定时间表的最后一次触发的时间
        /// </summary>
        /// <param name="clockID"></param>
        /// <param name="now">当前时间，为空的话则是使用理论标准时间</param>
        /// <param name="useCache">是否使用缓存的结果（针对now=null的逻辑不成立，也就是说这个参数可以是true，但实际不会受到影响）</param>
        /// <returns></returns>
        public long GetLastFireTime(int clockID, DateTime? now = null, bool useCache = true)
        {
            // With no time given, any cached last firing is returned without a staleness check;
            // AddClock and HandleClock keep that cache. Otherwise every occurrence from
            // mServerStartDate up to now is scanned and the last one kept, so the cost grows with
            // the number of occurrences in that span.
            CronExpression clock = GetClock(clockID);
            if (clock == null)
            {
                return -1;
            }

            // 如果没传now参数则可以直接返回上一次缓存的值
            if (useCache && now == null && mLastFireTimes.TryGetValue(clockID, out long cacheFireTime))
            {
                return cacheFireTime;
            }

            DateTime nowDate = now ?? GameTime.GetUtcDateTime();
            DateTime? lastTime = null;
            foreach (var occurrence in clock.GetOccurrences(mServerStartDate, nowDate))
            {
                lastTime = occurrence;
            }

            if (!lastTime.HasValue)
            {
                return -1;
            }

            return GameTime.GetUtcTimestamp(lastTime.Value);
        }

        /// <summary>
        /// 是否活动开启，传入活动开始ID和活动结束ID
        /// </summary>
        public bool IsActivityOpen(int startClockID, int endClockID)
        {
            // Equal IDs, or either ID missing from mClocks, always give false.
            if (startClockID == endClockID || !mClocks.ContainsKey(startClockID) || !mClocks.ContainsKey(endClockID))
            {
                return false;
            }

            long startLastFireTime = GetLastFireTime(startClockID);
            if (startLastFireTime == -1)
            {
                return false;
            }

            long nowTime = GameTime.GetUtcTimestamp();
            long endLastFireTime = GetLastFireTime(endClockID);
            // Example: the start last fired at 100, the end last fired at 50 and fires next at
            // 200, so at now 150 the activity is open; if the end had last fired at 120, it would
            // be closed. An end clock with no future occurrence gives -1, so the first branch
            // cannot pass.
            long endNextFireTime = GetNextFireTime(endClockID);

            // 活动开启时间 > 关闭时间：已经开启 或 第2个月开启(多月持续的)，活动还未结束
            if (startLastFireTime > endLastFireTime && nowTime < endNextFireTime)
            {
                return true;
            }
            
            // 只有开始时间 且开始时间 < 当前时间(已经开启 )
            if (endLastFireTime == -1 && startLastFireTime < nowTime)
            {
                // An end clock that has never fired leaves the activity open once the start has
                // fired before now, whatever the end's next time is.
                return true;
            }

            return false;
        }

        /// <summary>
        /// 运行时重新加载所有逻辑时间表
        /// </summary>
        public void Reload()
        {
            // IDs already present in mClockCfgIDs are skipped, so a changed cron string for an
            // existing ID is not re-read here.
            HashSet<int> ids = new HashSet<int>(CTimePoint.Instance.ClockIDs);
            // ids 和 mClockCfgIDs 求差集，得到不存在的 mClockCfgIDs
            ids.ExceptWith(mClockCfgIDs);
            if (ids.Count == 0)
            {
                return;
            }

            DateTime now = GameTime.GetUtcDateTime();
            foreach (var id in ids)
            {
                AddClock(id, now, false);
            }
            // A single rebuild after all Puts, since AddClock was told not to rebuild for each
            // entry.
            mExpireQueue.RebuildTimer();
            mClockCfgIDs.UnionWith(ids);
        }

        private void InitClocks()
        {
            DateTime now = GameTime.GetUtcDateTime();
            foreach (var clockID in CTimePoint.Instance.ClockIDs)
            {
                AddClock(clockID, now, false);
            }
            mExpireQueue.RebuildTimer();
        }

        private void AddClock(int clockID, DateTime now, bool needRebuildTimer = true)
        {
            // Parsing uses the format with a seconds field; an invalid expression throws and stops
            // the caller's loop. Re-adding an ID overwrites its expression and its cached times.
            CronExpression clock = CronExpression.Parse(CTimePoint.I(clockID).CronExpression, CronFormat.IncludeSeconds);
            mClocks[clockID] = clock;

            // 获取下一次触发时间
            DateTime? nextTime = clock.GetNextOccurrence(now);

            // 获取上一次触发时间
            DateTime? lastTime = null;
            // The last occurrence found becomes the cached last fire time; when there is none, any
            // earlier cache entry is left as it is.
            foreach (var occurrence in clock.GetOccurrences(mServerStartDate, now))
            {
                lastTime = occurrence;
            }

            if (lastTime.HasValue)
            {
                long lastFireTime = GameTime.GetUtcTimestamp(lastTime.Value);
                mLastFireTimes[clockID] = lastFireTime;
            }

            if (nextTime.HasValue)
            {
                long nextFireTime = GameTime.GetUtcTimestamp(nextTime.Value);
                mNextFireTimes[clockID] = nextFireTime;
                // Only a clock with a future occurrence is queued, so a schedule that has ended
                // never triggers.
                mExpireQueue.Put(nextFireTime, clockID, needRebuildTimer);
            }
        }

        private void HandleClock(int clockID)
        {
            CronExpression clock = GetClock(clockID);
            if (clock == null)
            {
                return;
            }
            
            // 多个相同秒表达式的倒计时，第一个倒计时的create处理后，第二个倒计时的时间恰好是在当前tick,第一处理完第二个cron变化，修改第二个倒计时的tick点后会残留上个tick点
            // 还留在当前tick队列中，会导致第二个倒计时能触发两次
            // 如cron为"30-59 * * * * *"，验证见GetOccurrences(from:start, to:时间.AddMicroseconds(1)).Count() == 2
            long lastFireTime = mNextFireTimes.GetValueOrDefault(clockID, -1);
            mLastFireTimes[clockID] = lastFireTime;
            // useCache false forces a new computation; the cached value is the moment that just
            // fired and could still pass the not-in-the-past check.
            mNextFireTimes[clockID] = GetNextFireTime(clockID, useCache: false);
            // Both caches are updated before the callback, so an owner that queries this helper
            // during it sees the new values.
            mOwner.OnClockTrigger(clockID, lastFireTime, mNextFireTimes[clockID]);
            ModifyClock(clockID);
        }

        private CronExpression GetClock(int clockID)
        {
            // Null for an unknown or removed ID; every public query and HandleClock check this
            // first.
            return mClocks.GetValueOrDefault(clockID, null);
        }

        private void RemoveClock(int clockID)
        {
            mClocks.Remove(clockID);
            mNextFireTimes.Remove(clockID);
            mLastFireTimes.Remove(clockID);
            mExpireQueue.Pop(clockID);
        }

        private void ModifyClock(int clockID)
        {
            CronExpression clock = GetClock(clockID);
            if (clock == null)
            {
                return;
            }
            
            // This normally hits the cache HandleClock just wrote. A stored -1 fails the freshness
            // check and is recomputed, and -1 again removes the clock from every dictionary and
            // the queue.
            long nextTriggerTime = GetNextFireTime(clockID);
            if (nextTriggerTime >= 0)
            {
                mExpireQueue.Reset(nextTriggerTime, clockID);
            }
            else
            {
                RemoveClock(clockID);
            }
        }
    }
}
