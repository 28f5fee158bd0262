/*
 * Sets up the performance manager on init and tears it down on destroy. In between, it reacts to
 * low frame rate alarms by offering the player a choice to lock the frame rate at 30.
 */
using System;
using GameCommon;
using Render;
using GARBEZO.Optimization;
using UI;

namespace Logic
{
    [Order(1)]
    public sealed class PerformanceModule : Module
    {
        public override bool OnInit()
        {
            if (!base.OnInit())
            {
                return false;
            }

            PerformanceManager.Init();
            // Removing the handler before adding it keeps it from being subscribed twice if OnInit
            // runs again.
            FPSAlarm.OnLowFPS -= OnLowFPS;
            FPSAlarm.OnLowFPS += OnLowFPS;
            return true;
        }

        public override void OnDestroy()
        {
            PerformanceManager.DeInit();
            FPSAlarm.OnLowFPS -= OnLowFPS;
            base.OnDestroy();
        }

        private void OnLowFPS()
        {
            // With the rate already locked at 30, the dialog is skipped.
            if (GARBEZO.GameQuality.LockFps == 30)
            {
                return;
            }

            // The alarm stays off while the box is open. Confirming turns it back on, while
            // choosing the 30 fps lock leaves it off; both choices update the last alarm time.
            FPSAlarm.Enable = false;
            string title = "Text_image_quality_adjustment_title";
            string content = "Text_image_quality_adjustment_content";
            Action confirmCB = () =>
            {
                FPSAlarm.Enable = true;
                FPSAlarm.UpdateLastAlarmTime();
            };
            Action secondCB = () =>
            {
                GARBEZO.GameQuality.LockFps = 30;
                UIHelper.PopTips("Text_Setting_Fps_tips1");
                FPSAlarm.Enable = false;
                FPSAlarm.UpdateLastAlarmTime();
            };
            UIHelper.ShowMsgBoxEither(title, content, confirmCB, secondCB);
        }
    }
}
