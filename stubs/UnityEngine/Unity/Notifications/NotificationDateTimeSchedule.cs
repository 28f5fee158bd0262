// Stand-in for Unity's Unity.Notifications.NotificationDateTimeSchedule (the engine is the host and is not rebuilt here; when a notification is delivered).
using System;

namespace Unity.Notifications
{
    public struct NotificationDateTimeSchedule
    {
        public NotificationDateTimeSchedule(DateTime dateTime) { FireTime = dateTime; }
        public DateTime FireTime { get; set; }
    }
}
