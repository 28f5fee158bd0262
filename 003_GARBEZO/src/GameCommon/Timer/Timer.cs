/*
 * Pooled timer record holding a period, start time, type, repeat count and two callbacks. Create
 * takes an instance from a static pool and fills it. InvokeCallBack reports the elapsed seconds
 * and then moves StartTime forward, so each call measures one interval. Release clears every field
 * and returns the instance to the pool, which can hand it out again.
 */
using System;
using GameCommon.Pool;
using GARBEZO;

namespace GameCommon.Timer
{
    public sealed class Timer
    {
        public long ID { get; set; }
        public long StartTime { get; set; }
        public long Time { get; set; }
        public TimerType Type { get; set; }
        private int RepeatTimes { get; set; }

        public Action<float> CallBack { get; set; }
        public Action EndCallBack { get; set; }

        private static ObjectPool<Timer> sPool
            = new ObjectPool<Timer>(null, null);

        public static Timer Create(TimerType type, long time, Action<float> callBack, int repeatTimes = 0, Action endCallBack = null,
            long now = 0)
        {
            var timer = sPool.Get();
            timer.Type = type;
            timer.Time = time;
            timer.CallBack = callBack;
            timer.RepeatTimes = repeatTimes;
            timer.EndCallBack = endCallBack;
            // A now of 0 means "use GameTime.Time", so a real timestamp of 0 cannot be passed in.
            timer.StartTime = now != 0 ? now : GameTime.Time;
            return timer;
        }

        public void InvokeCallBack(long now)
        {
            try
            {
                // The difference is divided by 1000: now 2500 with StartTime 1000 passes 1.5.
                CallBack?.Invoke((now - StartTime) / 1000f);
            }
            catch (Exception e)
            {
                D.I?.ErrorFormatWithoutStackTrace(
                    "InvokeCallBack, Exception in timer callback: \n exception: {0}", e);
            }

            // This runs even when the callback threw, so the next call measures from this one.
            StartTime = now;
        }

        public void InvokeEndCallBack()
        {
            try
            {
                EndCallBack?.Invoke();
            }
            catch (Exception e)
            {
                D.I?.ErrorFormatWithoutStackTrace(
                    "InvokeEndCallBack, Exception in end callback: \n exception: {0}", e);
            }
        }

        public void DecRepeatTimes()
        {
            if (RepeatTimes <= 0)
            {
                return;
            }
            --RepeatTimes;
        }

        public bool CanRepeat()
        {
            // Repeated types return true whatever RepeatTimes is. Other types continue only while
            // the count is positive, so a repeatTimes of 2 allows two DecRepeatTimes calls before
            // CanRepeat returns false.
            if (Type == TimerType.RepeatedTimer || Type == TimerType.RepeatedFrameTimer)
            {
                return true;
            }
            return RepeatTimes > 0;
        }

        public void Release()
        {
            ID = 0;
            CallBack = null;
            EndCallBack = null;
            Time = 0;
            Type = TimerType.None;
            RepeatTimes = 0;
            StartTime = 0;
            mCallbackOwnerName = null;
            sPool.Release(this);
        }

        private string mCallbackOwnerName;
        public string OwnerName
        {
            get
            {
                // Built on first read from the callback's target type and method name, then cached
                // until Release clears it. A static or null callback gives "null" as the type
                // part.
                if (string.IsNullOrEmpty(mCallbackOwnerName))
                {
                    var caller = CallBack?.Target;
                    var callerMethodName = CallBack?.Method.Name ?? "null";
                    mCallbackOwnerName = $"{caller?.GetType().FullName ?? "null"}.{callerMethodName}";
                }

                return mCallbackOwnerName;
            }
        }
    }
}
