// Stand-in for Unity's Unity.Notifications.NotificationCenter (the engine is the host and is not rebuilt here; the mobile notifications package's centre, in memory: there is no system tray, so a scheduled notification is delivered to OnNotificationReceived in the first frame at or after its time).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace Unity.Notifications
{
    public static class NotificationCenter
    {
        private static readonly Dictionary<int, (Notification notification, DateTime fireTime)> s_Scheduled = new Dictionary<int, (Notification, DateTime)>();
        private static readonly HashSet<int> s_Delivered = new HashSet<int>();
        private static int s_NextId;
        private static bool s_Hooked;

        public static event Action<Notification> OnNotificationReceived;
        // No user taps a notification here.
        public static Notification? LastRespondedNotification => null;

        public static void Initialize(NotificationCenterArgs args)
        {
            if (s_Hooked) return;
            s_Hooked = true;
            Engine.AddPhaseCallback(FramePhase.Update, DeliverDue);
        }

        public static NotificationsPermissionRequest RequestPermission() => new NotificationsPermissionRequest();

        public static int ScheduleNotification(Notification notification, NotificationDateTimeSchedule schedule)
        {
            int id = notification.Identifier ?? ++s_NextId;
            notification.Identifier = id;
            s_Scheduled[id] = (notification, schedule.FireTime);
            return id;
        }

        public static void CancelScheduledNotification(int id) => s_Scheduled.Remove(id);
        public static void CancelDeliveredNotification(int id) => s_Delivered.Remove(id);
        public static void CancelAllScheduledNotifications() => s_Scheduled.Clear();
        public static void CancelAllDeliveredNotifications() => s_Delivered.Clear();
        public static void ClearBadge() { }
        public static void OpenNotificationSettings(NotificationSettingsSection section) => UnityEngine.Debug.Log("NotificationCenter.OpenNotificationSettings: " + section);

        private static void DeliverDue()
        {
            var now = DateTime.Now;
            foreach (var due in s_Scheduled.Where(p => p.Value.fireTime <= now).ToList())
            {
                s_Scheduled.Remove(due.Key);
                s_Delivered.Add(due.Key);
                OnNotificationReceived?.Invoke(due.Value.notification);
            }
        }
    }
}
