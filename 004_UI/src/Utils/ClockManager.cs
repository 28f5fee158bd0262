/*
 * A singleton that wraps a ClockHelper. Clock queries go straight to the helper, and the helper is
 * given G.Timer as its timer. Each clock firing it reports comes back through OnClockTrigger and
 * is broadcast as a ClockTrigger event with the clock id and the last and next fire times.
 */
using GameCommon;
using GameCommon.Clock;
using GameCommon.Timer;
using Logic;
using System;
using UnityEngine;
using GameEvent;
using Utils;

namespace Utils
{
    public class ClockManager : Singleton<ClockManager>, IClockHelperOwner
    {
        private ClockHelper mClockHelper;

        protected override void Awake()
        {
            this.mClockHelper = new ClockHelper(this);
        }

        protected override void OnDestroy()
        {
            this.mClockHelper?.Destroy();
            this.mClockHelper = null;
        }

        /// <summary>
        /// Destroys the old helper before making a new one, so none of its state carries over.
        /// </summary>
        public void Reset()
        {
            this.mClockHelper?.Destroy();
            this.mClockHelper = new ClockHelper(this);
        }

        public long GetNextFireTime(int clockID, DateTime? now = null,bool useCache = true)
        {
            // Needs a live helper; once OnDestroy has set the field to null, this throws.
            return this.mClockHelper.GetNextFireTime(clockID, now,useCache);
        }

        public long GetLastFireTime(int clockID, DateTime? now = null, bool useCache = true)
        {
            return this.mClockHelper.GetLastFireTime(clockID, now, useCache);
        }

        public bool IsActivityOpen(int startClockID, int endClockID)
        {
            return this.mClockHelper.IsActivityOpen(startClockID, endClockID);
        }

        public ITimerManager GetTimer()
        {
            return G.Timer;
        }

        public void OnClockTrigger(int clockID, long lastFireTime, long nextFireTime)
        {
            EventMgr.I.FireEvent(TEventType.ClockTrigger, clockID, lastFireTime, nextFireTime);
        }
    }
}
