/*
 * Schedules a single analytics event five minutes after the first login on a device, and skips the
 * Windows and macOS editors. The PlayerPrefs flag is written before the timer starts, so later
 * calls return early even if the app closes before the timer fires. The timer handle is kept so
 * ClearTimer can cancel it after it fires or when the singleton is destroyed.
 */
using UnityEngine;

namespace GARBEZO
{

    public sealed class FirebaseEventHelper : Singleton<FirebaseEventHelper>
    {
        /// <summary>首次登录5分钟后上报时用的事件名（Firebase 事件名连字符需换为下划线）</summary>
        public const string EVENT_NAME_FIRST_LOGIN_5_MIN = "first_login_5_min";
        private const string PLAYER_PREFS_KEY_FIRST_LOGIN_CHECKED = "firebase_first_login_checked";

        private long mTimeFirstLogin = 0;

        /// <summary>
        /// 是否需要检查并添加首次登录5分钟事件
        /// </summary>
        public void CheckFirstLogin5MinEvent()
        {
            // 编辑器环境下跳过首次登录时间监控
            RuntimePlatform platform = Application.platform;
            if (platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor)
            {
                return;
            }

            if (GamePlayerPrefs.GetBool(PLAYER_PREFS_KEY_FIRST_LOGIN_CHECKED, false))
                return;
            GamePlayerPrefs.Set(PLAYER_PREFS_KEY_FIRST_LOGIN_CHECKED, true);
            ClearTimer();
            // 300000 ms is 5 minutes. The reported duration is Time.unscaledTime when the timer
            // fires, which counts seconds since the app started, not since this call.
            mTimeFirstLogin = Logic.G.Timer.AddTimer(300000L, (dt) =>
            {
                Singleton<SdkManager>.Instance.TraceAnalyticsEvent(EVENT_NAME_FIRST_LOGIN_5_MIN, "duration", (double)Time.unscaledTime);
                ClearTimer();
            });
        }

        private void ClearTimer()
        {
            // A handle of 0 means no timer is pending, so calling ClearTimer twice is harmless.
            if (mTimeFirstLogin != 0)
            {
                Logic.G.Timer.DelTimer(mTimeFirstLogin);
                mTimeFirstLogin = 0;
            }
        }

        protected override void OnDestroy()
        {
            ClearTimer();
            base.OnDestroy();
        }
    }

}
