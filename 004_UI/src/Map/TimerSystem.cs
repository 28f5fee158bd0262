/*
 * Schedules callbacks for a scene in two ways. Interval, repeat and frame timers are forwarded to
 * a TimerManager that InitFromData creates and Update advances. Per-frame and per-fixed-step
 * callbacks are kept in this class's own dictionaries, keyed by ids from one shared counter.
 * Deleting one of these callbacks only queues its id, and the next Update or FixedUpdate drops the
 * queued ids before invoking the rest, each inside its own try/catch. Initialize must run before
 * any Update or Add call, and InitFromData must run before the forwarding methods.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Timer;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Map
{
    [Order(-980)]
    public class TimerSystem: SceneSystem, ITimerManager
    {
        /// <summary>
        /// Created in InitFromData and set back to null in Destroy; the forwarding ITimerManager
        /// methods use it without a null check, so they need InitFromData to have run.
        /// </summary>
        TimerManager mTimer = null;
        /// <summary>
        /// Keyed by ids from mIDGen, which mUpdateCallbacks shares, so an id is unique across both
        /// tables.
        /// </summary>
        Dictionary<long, Action<float>> mFixedUpdateCallbacks;
        /// <summary>
        /// A set, so deleting the same id twice queues it only once; it is emptied at the start of
        /// each FixedUpdate.
        /// </summary>
        HashSet<long> mFixedTimerToDelete;
        Dictionary<long, Action<float>> mUpdateCallbacks;
        HashSet<long> mUpdateTimerToDelete = null;
        /// <summary>
        /// Pre-incremented before each use, so the first id handed out is 1 and 0 is never
        /// returned.
        /// </summary>
        long mIDGen = 0;

        public override void Initialize()
        {
            base.Initialize();

            mFixedUpdateCallbacks = new Dictionary<long, Action<float>>();
            mFixedTimerToDelete = new HashSet<long>();
            mUpdateCallbacks = new Dictionary<long, Action<float>>();
            mUpdateTimerToDelete = new HashSet<long>();
        }

        protected override async Task<bool> InitFromData()
        {
            if (await base.InitFromData() == false)
                return false;

            // The null check keeps an existing TimerManager, and its timers, if InitFromData runs
            // again.
            if (mTimer == null)
                mTimer = new TimerManager();
            return true;
        }

        public override void Update(float deltaTime)
        {
            base.Update(deltaTime);

            // The null-conditional skips the timer manager until InitFromData has created it and
            // after Destroy has cleared it.
            mTimer?.Update(deltaTime);

            // Deletions queued before this frame take effect now. A callback deleted by an earlier
            // callback in this frame's loop still runs later in the same loop, because the loop
            // uses a snapshot. It stops from the next frame on.
            foreach (var id in mUpdateTimerToDelete)
            {
                mUpdateCallbacks.Remove(id);
            }
            mUpdateTimerToDelete.Clear();

            // The loop runs over a copy, so a callback added during it leaves the enumeration
            // intact and is first called in the next frame.
            foreach (var kvp in new List<KeyValuePair<long, Action<float>>>(mUpdateCallbacks))
            {
                try
                {
                    // A null callback stored by AddUpdateTimer is skipped rather than throwing.
                    kvp.Value?.Invoke(deltaTime);
                }
                catch (Exception e)
                {
                    Logger.ErrorFormat("TimerSystem.Update Invoke FixedUpdate Timer Exception: {0}\n{1}", e.Message, e.StackTrace);
                }
            }
        }

        public override void FixedUpdate(float fixedDeltaTime)
        {
            base.FixedUpdate(fixedDeltaTime);
            // Same deferred deletion as in Update: ids queued since the last fixed step are
            // dropped before any fixed callback runs.
            foreach (var id in mFixedTimerToDelete)
            {
                mFixedUpdateCallbacks.Remove(id);
            }
            mFixedTimerToDelete.Clear();

            // Iterates a snapshot, as Update does, so callbacks can add fixed timers without
            // breaking the enumeration.
            foreach (var kvp in new List<KeyValuePair<long, Action<float>>>(mFixedUpdateCallbacks))
            {
                try
                {
                    kvp.Value?.Invoke(fixedDeltaTime);
                }
                catch (Exception e)
                {
                    Logger.ErrorFormat("TimerSystem.FixedUpdate Invoke FixedUpdate Timer Exception: {0}\n{1}", e.Message, e.StackTrace);
                }
            }
        }
        
        #region ITimerManager
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long AddTimer(long interval, Action<float> callback)
        {
            return mTimer.AddTimer(interval, callback);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long AddRepeatForeverTimer(long delay, long interval, Action<float> callback)
        {
            return mTimer.AddRepeatForeverTimer(delay, interval, callback);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long AddRepeatTimer(long delay, long interval, int repeatTimes, Action<float> callback, Action endCallback = null)
        {
            return mTimer.AddRepeatTimer(delay, interval, repeatTimes, callback, endCallback);
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long AddFrameTimer(int delayFrame, Action<float> callback)
        {
            return mTimer.AddFrameTimer(delayFrame, callback);
        }

        [Obsolete("不支持使用固定帧的无限循环timer，请使用AddUpdateTimer代替")]
        public long AddRepeatForeverFrameTimer(int delayFrame, int intervalFrame, Action<float> callback)
        {
            // Always throws; callers wanting an endless per-frame callback use AddUpdateTimer.
            throw new System.NotSupportedException();
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public long AddRepeatFrameTimer(int delayFrame, int intervalFrame, int repeatTimes, Action<float> callback, Action endCallback = null)
        {
            return mTimer.AddRepeatFrameTimer(delayFrame, intervalFrame, repeatTimes, callback, endCallback);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool DelTimer(long id)
        {
            return mTimer.DelTimer(id);
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool HasTimer(long id)
        {
            return mTimer.HasTimer(id);
        }

        public long AddUpdateTimer(Action<float> callback)
        {
            // Example: a fresh system returns 1 here, and a following AddFixedUpdateTimer call
            // returns 2.
            var id = ++mIDGen;
            mUpdateCallbacks[id] = callback;
            return id;
        }

        public bool DelUpdateTimer(long id)
        {
            // Only queues the id, so the callback keeps running until the next Update. The result
            // is true even for an id that was never registered.
            mUpdateTimerToDelete.Add(id);
            return true;
        }
        
        public long AddFixedUpdateTimer(Action<float> callback)
        {
            var id = ++mIDGen;
            mFixedUpdateCallbacks[id] = callback;
            return id;
        }
        
        public void PrintDebugTimerInfos(IEnumerable<long> timerIDs)
        {
            mTimer.PrintDebugTimerInfos(timerIDs);
        }

        public bool DelFixedUpdateTimer(long id)
        {
            // As with DelUpdateTimer, the callback keeps firing until the next FixedUpdate, and
            // the result is always true.
            mFixedTimerToDelete.Add(id);
            return true;
        }
        #endregion

        public override Task Destroy(bool removeFromDB)
        {
            // Once mTimer is null, Update skips the timer manager through its null-conditional
            // call.
            mTimer?.Destroy();
            mTimer = null;
            mFixedUpdateCallbacks = null;
            mFixedTimerToDelete = null;
            return base.Destroy(removeFromDB);
        }
    }
}
