/*
 * Schedules callbacks against two clocks: GameTime.Time for time timers and the count of Update
 * calls for frame timers. Add gives each timer a fresh id and puts its first due point in mDueAt;
 * Update collects the due ids, sorts them, fires each, then reschedules it or calls its end
 * callback and drops it through DelTimer. mTimers and mDueAt must hold the same keys, since Update
 * looks up mTimers for every key of mDueAt.
 */
using System;
using System.Collections.Generic;
using GARBEZO;

namespace GameCommon.Timer
{
    /// <summary>
    /// Runs timers for its owner: time timers on GameTime.Time (milliseconds), frame timers on the
    /// number of Update calls. Update fires each timer that is due, in the order they fall due; a
    /// repeating timer is due again an interval after it fired, a timer that is done calls its end
    /// callback and is released.
    /// </summary>
    public class TimerManager : ITimerManager
    {
        private readonly Dictionary<long, Timer> mTimers = new Dictionary<long, Timer>();
        // When each timer is due: a GameTime.Time for time timers, an Update count for frame timers.
        private readonly Dictionary<long, long> mDueAt = new Dictionary<long, long>();
        /// <summary>
        /// Reused each Update; due ids are gathered before any callback runs, because callbacks may
        /// add or delete timers and changing mDueAt while it is being enumerated would throw.
        /// </summary>
        private readonly List<long> mDue = new List<long>();
        /// <summary>
        /// Pre-incremented, so the first id is 1; Destroy does not reset it, so ids stay unique
        /// afterwards.
        /// </summary>
        private long mIDGen;
        private long mFrame;

        public long AddTimer(long delay, Action<float> callback)
        {
            // A once timer passes its delay as the interval as well.
            return Add(TimerType.OnceTimer, delay, delay, 0, callback, null);
        }

        public long AddRepeatForeverTimer(long delay, long interval, Action<float> callback)
        {
            return Add(TimerType.RepeatedTimer, delay, interval, 0, callback, null);
        }

        public long AddRepeatTimer(long delay, long interval, int repeatTimes, Action<float> callback, Action endCallback = null)
        {
            return Add(TimerType.RepeatedTimesTimer, delay, interval, repeatTimes, callback, endCallback);
        }

        public long AddFrameTimer(int delay, Action<float> callback)
        {
            // Delays count Update calls: added at mFrame 0 with delay 2, the timer is due at 2, so
            // it fires on the second Update after being added.
            return Add(TimerType.OnceFrameTimer, delay, delay, 0, callback, null);
        }

        public long AddRepeatForeverFrameTimer(int delay, int interval, Action<float> callback)
        {
            return Add(TimerType.RepeatedFrameTimer, delay, interval, 0, callback, null);
        }

        public long AddRepeatFrameTimer(int delayFrame, int intervalFrames, int repeatTimes, Action<float> callback, Action endCallback = null)
        {
            return Add(TimerType.RepeatedFrameTimesTimer, delayFrame, intervalFrames, repeatTimes, callback, endCallback);
        }

        public bool DelTimer(long id)
        {
            // Returns false for an unknown or already deleted id, so deleting twice does nothing.
            if (!mTimers.Remove(id, out var timer))
            {
                return false;
            }
            mDueAt.Remove(id);
            timer.Release();
            return true;
        }

        public bool HasTimer(long id)
        {
            return mTimers.ContainsKey(id);
        }

        public void Update(float deltaTime)
        {
            // The frame count advances before the due check, so a frame timer with delay 0 fires
            // on the next Update, not the current one.
            ++mFrame;
            var now = GameTime.Time;
            mDue.Clear();
            foreach (var kv in mDueAt)
            {
                if (kv.Value <= (IsFrameTimer(mTimers[kv.Key].Type) ? mFrame : now))
                {
                    mDue.Add(kv.Key);
                }
            }
            // Earliest due point first, ties by id so the earlier-added timer goes first: ids 3
            // (due 100), 5 (due 90) and 4 (due 100) fire as 5, 3, 4.
            mDue.Sort((a, b) => mDueAt[a] != mDueAt[b] ? mDueAt[a].CompareTo(mDueAt[b]) : a.CompareTo(b));

            foreach (var id in mDue)
            {
                // A callback may have deleted a timer that was due after it.
                if (!mTimers.TryGetValue(id, out var timer))
                {
                    continue;
                }
                timer.InvokeCallBack(now);
                // The callback may have deleted its own timer; skipping it stops a second release.
                if (!mTimers.ContainsKey(id))
                {
                    continue;
                }
                timer.DecRepeatTimes();
                if (timer.CanRepeat())
                {
                    // The next due point counts from the current clock, not the old due point:
                    // with interval 100, due at 1000 but updated at 1030, it is next due at 1130,
                    // so a late Update never fires a timer more than once.
                    mDueAt[id] = (IsFrameTimer(timer.Type) ? mFrame : now) + timer.Time;
                    continue;
                }
                timer.InvokeEndCallBack();
                DelTimer(id);
            }
        }

        public void PrintDebugTimerInfos(IEnumerable<long> timerIDs)
        {
            foreach (var id in timerIDs)
            {
                if (mTimers.TryGetValue(id, out var timer))
                {
                    // The indexer here depends on mDueAt holding every id that mTimers holds.
                    D.I?.InfoFormat("Timer {0}: {1} due at {2}, owner {3}", id, timer.Type, mDueAt[id], timer.OwnerName);
                }
                else
                {
                    D.I?.InfoFormat("Timer {0}: none", id);
                }
            }
        }

        public void Destroy()
        {
            foreach (var timer in mTimers.Values)
            {
                timer.Release();
            }
            mTimers.Clear();
            mDueAt.Clear();
        }

        private long Add(TimerType type, long delay, long interval, int repeatTimes, Action<float> callback, Action endCallback)
        {
            var now = GameTime.Time;
            var timer = Timer.Create(type, interval, callback, repeatTimes, endCallback, now);
            timer.ID = ++mIDGen;
            mTimers[timer.ID] = timer;
            mDueAt[timer.ID] = (IsFrameTimer(type) ? mFrame : now) + delay;
            return timer.ID;
        }

        private static bool IsFrameTimer(TimerType type)
        {
            return type == TimerType.OnceFrameTimer || type == TimerType.RepeatedFrameTimer ||
                   type == TimerType.RepeatedFrameTimesTimer;
        }
    }
}
