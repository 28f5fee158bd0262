/*
 * Wraps a GameNotificationsPlatform and mirrors what it has scheduled in an in-memory list of
 * PendingNotification. The file notifications.bin under persistentDataPath is rewritten through
 * the serializer after each change to that list. Initialize must run first: every other method
 * returns without effect while mPlatform is null. Initialize restores the saved entries, and
 * Update drops the entries whose delivery time has passed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Unity.Notifications;
using UnityEngine;

namespace GARBEZO
{
    /// <summary>
    /// The game's local notifications: a GameNotificationsPlatform and the notifications still to
    /// be delivered, saved with DefaultSerializer so that a later run knows them.
    /// </summary>
    public class GameNotificationsManager : Singleton<GameNotificationsManager>
    {
        private const string PENDING_NOTIFICATIONS_FILE = "notifications.bin";

        private GameNotificationsPlatform mPlatform;
        private IPendingNotificationsSerializer mSerializer;
        private readonly List<PendingNotification> mPendingNotifications = new List<PendingNotification>();

        public IReadOnlyList<PendingNotification> PendingNotifications => mPendingNotifications;

        /// <summary>
        /// Starts the platform once and takes back the saved notifications that are still to come.
        /// </summary>
        public void Initialize()
        {
            // A second call returns here, so the saved entries are not restored twice into the
            // list.
            if (mPlatform != null)
            {
                return;
            }
            mPlatform = new GameNotificationsPlatform(new NotificationCenterArgs());
            mSerializer = new DefaultSerializer(Path.Combine(Application.persistentDataPath, PENDING_NOTIFICATIONS_FILE));
            // The serializer reads the file, and is handed the platform it was given to
            // Deserialize.
            var saved = mSerializer.Deserialize(mPlatform);
            if (saved != null)
            {
                var now = DateTime.Now;
                foreach (var pending in saved)
                {
                    // Only entries still ahead of the local clock are restored. For example, one
                    // saved for 12:00 and read back at 13:00 is dropped, and one for 14:00 is
                    // kept.
                    if (pending.DeliveryTime > now)
                    {
                        mPendingNotifications.Add(new PendingNotification(pending.Notification, pending.DeliveryTime, true));
                    }
                }
            }
            mPlatform.OnForeground();
        }

        /// <summary>
        /// Drops the notifications whose time has passed.
        /// </summary>
        public void Update()
        {
            if (mPlatform == null)
            {
                return;
            }
            var now = DateTime.Now;
            // RemoveAll returns how many entries it removed, so the file is rewritten only when
            // something actually expired, not on every Update.
            if (mPendingNotifications.RemoveAll(p => p.DeliveryTime <= now) > 0)
            {
                mSerializer.Serialize(mPendingNotifications);
            }
        }

        public void ScheduleNotification(GameNotification notification, DateTime deliveryTime)
        {
            if (mPlatform == null)
            {
                return;
            }
            // The platform schedules first; the list and the file are updated afterwards.
            mPlatform.ScheduleNotification(notification, deliveryTime);
            var pending = new PendingNotification(notification, deliveryTime);
            pending.Schedule();
            mPendingNotifications.Add(pending);
            mSerializer.Serialize(mPendingNotifications);
        }

        public void CancelNotification(int id)
        {
            if (mPlatform == null)
            {
                return;
            }
            mPlatform.CancelNotification(id);
            // The platform cancel runs whatever the list holds. Every list entry with that id is
            // removed, and the file is written only if at least one matched.
            if (mPendingNotifications.RemoveAll(p => p.Notification.Id == id) > 0)
            {
                mSerializer.Serialize(mPendingNotifications);
            }
        }

        public void CancelAllNotifications()
        {
            if (mPlatform == null)
            {
                return;
            }
            mPlatform.CancelAllScheduledNotifications();
            mPendingNotifications.Clear();
            // Writing the empty list means the next Initialize restores nothing.
            mSerializer.Serialize(mPendingNotifications);
        }

        public void OpenNotificationSettings()
        {
            mPlatform?.OpenNotificationSettings();
        }
    }
}
