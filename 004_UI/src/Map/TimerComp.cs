/*
 * Gives a unit component direct access to the scene's TimerSystem for delayed, repeating,
 * frame-based, per-frame and fixed-step callbacks. Each method forwards its arguments to that
 * system and returns its timer id or result. The Add methods return a long id, and Del and Has
 * take that id back to remove or check a timer. Per-frame and fixed-step timers have their own
 * removal methods, DelUpdateTimer and DelFixedUpdateTimer.
 */
using System;
using GameCommon;
using JetBrains.Annotations;

namespace Map
{
    [Order(-499)]
    public sealed class TimerComp : UnitComp
    {
        [PublicAPI]
        public long AddTimer(long interval, Action<float> callback)
        {
            return GetSystem<TimerSystem>().AddTimer(interval, callback);
        }

        [PublicAPI]
        public long AddRepeatForeverTimer(long delay, long interval, Action<float> callback)
        {
            return GetSystem<TimerSystem>().AddRepeatForeverTimer(delay, interval, callback);
        }

        [PublicAPI]
        public long AddRepeatTimer(long delay, long interval, int repeatTimes, Action<float> callback, Action endCallback = null)
        {
            return GetSystem<TimerSystem>().AddRepeatTimer(delay, interval, repeatTimes, callback, endCallback);
        }

        [PublicAPI]
        public long AddFrameTimer(int delayFrame, Action<float> callback)
        {
            return GetSystem<TimerSystem>().AddFrameTimer(delayFrame, callback);
        }

        /// <summary>
        /// 不支持使用固定帧的无限循环timer，请使用AddUpdateTimer代替
        /// </summary>
        [PublicAPI, Obsolete("不支持使用固定帧的无限循环timer，请使用AddUpdateTimer代替")]
        public long AddRepeatForeverFrameTimer(int delayFrame, int intervalFrame, Action<float> callback)
        {
            // Throws on every call. Infinite frame-interval timers go through AddUpdateTimer
            // instead.
            throw new NotSupportedException();
        }

        [PublicAPI]
        public long AddRepeatFrameTimer(int delayFrame, int intervalFrame, int repeatTimes, Action<float> callback, Action endCallback = null)
        {
            return GetSystem<TimerSystem>().AddRepeatFrameTimer(delayFrame, intervalFrame, repeatTimes, callback, endCallback);
        }

        [PublicAPI]
        public bool DelTimer(long id)
        {
            return GetSystem<TimerSystem>().DelTimer(id);
        }

        [PublicAPI]
        public bool HasTimer(long id)
        {
            // Only this method tolerates a missing TimerSystem, reporting false. The other methods
            // dereference the system directly.
            return GetSystem<TimerSystem>()?.HasTimer(id) ?? false;
        }

        /// <summary>
        /// 每帧调用callback, 返回的值是delta time
        /// </summary>
        [PublicAPI]
        public long AddUpdateTimer(Action<float> callback)
        {
            return GetSystem<TimerSystem>().AddUpdateTimer(callback);
        }

        [PublicAPI]
        public bool DelUpdateTimer(long id)
        {
            // Takes ids from AddUpdateTimer, which are removed through this method rather than
            // DelTimer.
            return GetSystem<TimerSystem>().DelUpdateTimer(id);
        }
        /// <summary>
        /// 每个Fixed调用callback, 返回的值是delta time
        /// </summary>
        [PublicAPI]
        public long AddFixedUpdateTimer(Action<float> callback)
        {
            return GetSystem<TimerSystem>().AddFixedUpdateTimer(callback);
        }

        [PublicAPI]
        public bool DelFixedUpdateTimer(long id)
        {
            // Pairs with AddFixedUpdateTimer in the same way DelUpdateTimer pairs with
            // AddUpdateTimer.
            return GetSystem<TimerSystem>().DelFixedUpdateTimer(id);
        }

        /// <summary>
        /// Adds nothing to base.Destroy and deletes no timer ids itself.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
        }
    }
}
