/*
 * Schedules callbacks either by elapsed time, with long delays and intervals, or by frame count,
 * with int values. Each method returns a long id that DelTimer and HasTimer take, and each
 * callback receives a float.
 */
using System;

namespace GameCommon.Timer
{
    public interface ITimerManager
    {
        #region [Timer]

        long AddTimer(long delay, Action<float> callback);

        long AddRepeatForeverTimer(long delay, long interval, Action<float> callback);

        /// <summary>
        /// Counted variants also take repeatTimes and an optional endCallback that defaults to
        /// null.
        /// </summary>
        long AddRepeatTimer(long delay, long interval, int repeatTimes, Action<float> callback, Action endCallback = null);

        #endregion
        #region [FrameTimer]

        long AddFrameTimer(int delay, Action<float> callback);
        long AddRepeatForeverFrameTimer(int delay, int interval, Action<float> callback);

        long AddRepeatFrameTimer(int delayFrame, int intervalFrames, int repeatTimes, Action<float> callback, Action endCallback = null);

        #endregion

        bool DelTimer(long id);

        bool HasTimer(long id);
    }
}
