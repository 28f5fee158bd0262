/*
 * Counts consecutive low-FPS samples and raises OnLowFPS once a run reaches CheckTimes.
 * PerformanceManager feeds it one sample per measuring window of just over a second through
 * CheckFPS. Samples only count while IsRunning holds, which requires that checking is enabled,
 * quality is not lowest, frame rate is not locked at 30 and no alarm cooldown is active. The
 * cooldown starts only from UpdateLastAlarmTime, which stores the time in PlayerPrefs so it
 * outlasts a restart. CheckFPS does not call it, so after the event fires, counting goes on until
 * a caller records the alarm.
 */
using System;
using UnityEngine;

namespace GARBEZO.Optimization
{
    public static class FPSAlarm
    {

        /// <summary>
        /// PlayerPrefs key under which the last alarm time is saved as decimal text.
        /// </summary>
        public const string PLAYER_PREFS_FPS_LAST_ALARM_TIME = "FPS_LAST_ALARM_TIME";
        private static int sWarningFPS = 20;
        private static int sCheckTimes = 5;
        private static int sAlarmCd = 600; //10分钟
        private static int sCheckedTimes = 0;
        /// <summary>
        /// -1 means the value has not yet been loaded from PlayerPrefs, 0 means no alarm is
        /// recorded, and any other value is a time in seconds from Common.TotalSeconds.
        /// </summary>
        private static long sLastAlarmTime = -1;

        public static bool Enable
        {
            get => sEnable;
            set
            {
                sEnable = value;
                // Disabling drops any partial low-FPS run, so re-enabling starts counting from
                // zero.
                if (!sEnable)
                {
                    sCheckedTimes = 0;
                }
            }
        }

        /// <summary>
        /// 报警cd(s)
        /// </summary>
        public static int AlarmCD
        {
            get => sAlarmCd;
            // A negative cooldown is clamped to 0, which ends any cooldown at once.
            set => sAlarmCd = Mathf.Max(0, value);
        }

        /// <summary>
        /// 警报fps阈值
        /// </summary>
        public static int WarningFPS
        {
            get => sWarningFPS;
            set
            {
                sWarningFPS = value;
                if (sWarningFPS < 0)
                {
                    D.I?.Warn("FPS警报值小于0,强制改为20");
                    sWarningFPS = 20;
                }
            }
        }
        /// <summary>
        /// 检查秒数
        /// </summary>
        public static int CheckTimes
        {
            get => sCheckTimes;
            set
            {
                sCheckTimes = value;
                if (sCheckTimes < 1)
                {
                    D.I?.Warn("检查数量小于1,强制改为1");
                    sCheckTimes = 1;
                }
                    
            }
        }

        /// <summary>
        /// 是否正在检查
        /// </summary>
        public static bool IsRunning
        {
            get
            {
                if (!Enable)
                {
                    return false;
                }

                // At lowest quality or with a 30 fps lock, no sample is counted and no alarm can
                // fire.
                if (GameQuality.IsLowestQuality() || GameQuality.LockFps == 30)
                {
                    return false;
                }

                if (IsInAlarmCD())
                {
                    return false;
                }
                
                return true;
            }
        }

        private static bool sEnable = false;
        
        
        public static event Action OnLowFPS;
        public static void CheckFPS(float fps)
        {
            if (!IsRunning) 
                return;
        
            // With WarningFPS 20 and CheckTimes 5, samples 18, 19, 15, 17 and 12 fire the event on
            // the fifth and reset the count. A sample of 20 or more in between resets the count to
            // 0, because the test is strictly less than.
            if (fps < WarningFPS)
            {
                sCheckedTimes++;
                if (sCheckedTimes >= CheckTimes)
                {
                    sCheckedTimes = 0;
                    D.I?.Warn($"FPS drops below {WarningFPS} for {CheckTimes} consecutive seconds");
                    OnLowFPS?.Invoke();
                }
            }
            else
            {
                sCheckedTimes = 0;
            }
        }
        
        
        public static void UpdateLastAlarmTime()
        {
            sLastAlarmTime = Common.TotalSeconds(DateTime.Now);
            PlayerPrefs.SetString(PLAYER_PREFS_FPS_LAST_ALARM_TIME, sLastAlarmTime.ToString());
            PlayerPrefs.Save();
        }
    
        /// <summary>
        /// 是否处于报警冷却
        /// </summary>
        public static bool IsInAlarmCD()
        {
            // The stored time is loaded lazily on the first check; once it is known to be 0, there
            // is never a cooldown.
            if (sLastAlarmTime == 0) return false;

            if (sLastAlarmTime == -1)
            {
                LoadLastAlarmTime();
            }
            // For example, a last alarm at 1000 with a 600-second cooldown stays in cooldown while
            // the current seconds are below 1600.
            return sLastAlarmTime + AlarmCD > Common.TotalSeconds(DateTime.Now);
        }

        /// <summary>
        /// 获取剩余的报警冷却时间
        /// </summary>
        public static int GetRemainAlarmCD()
        {
            if (sLastAlarmTime == 0) return 0;
            if (sLastAlarmTime == -1)
            {
                LoadLastAlarmTime();
            }

            // The difference is cast to int, and anything at or below zero is reported as 0.
            var remain = (int) (sLastAlarmTime + AlarmCD - Common.TotalSeconds(DateTime.Now));
            if (remain <= 0) return 0;
            return remain;
        }
    
        private static void LoadLastAlarmTime()
        {
            var lastAlarmTimeStr = PlayerPrefs.GetString(PLAYER_PREFS_FPS_LAST_ALARM_TIME, "");
            // Missing or empty text becomes 0; long.Parse throws if the saved text is not a
            // number.
            sLastAlarmTime = string.IsNullOrEmpty(lastAlarmTimeStr) ? 0 : long.Parse(lastAlarmTimeStr);
        }
    }
}
