/*
 * Wraps Unity's NotificationCenter to schedule, cancel, dismiss and receive local notifications,
 * and saves pending notifications to a binary file. GameNotification exposes the fields of one
 * Notification through read/write properties. GameNotificationsPlatform creates these objects and
 * hands them to NotificationCenter. PendingNotification pairs a notification with its delivery
 * time and a Scheduled flag. DefaultSerializer writes a version byte, a count and then the fields
 * of each notification in a fixed order. Deserialize reads them back in that same order and calls
 * the platform to build fresh GameNotification objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Unity.Notifications;

namespace GARBEZO
{
    public class DefaultSerializer : IPendingNotificationsSerializer
    {
        /// <summary>
        /// Files written at version 1 include Data. The reader reads Data only when the stored
        /// version is above 0, so files written without Data still parse.
        /// </summary>
        private const byte Version = 1;
        private readonly string filename;

        public DefaultSerializer(string filename)
        {
            this.filename = filename;
        }

        public void Serialize(IList<PendingNotification> notifications)
        {
            try
            {
                // FileMode.Create truncates any existing file, so each call replaces the whole
                // list.
                using (FileStream fs = new FileStream(this.filename, FileMode.Create))
                {
                    using (BinaryWriter bw = new BinaryWriter(fs))
                    {
                        bw.Write(Version);
                        bw.Write(notifications.Count);
                        foreach (var p in notifications)
                        {
                            var n = p.Notification;
                            // A presence flag comes before Id because Id is nullable. The reader
                            // uses it to decide whether an Int32 follows.
                            bw.Write(n.Id != null);
                            if (n.Id != null)
                                bw.Write(n.Id.Value);
                            // Null strings are written as empty strings, so after a round trip a
                            // null Title, Body or Data comes back as "".
                            bw.Write(n.Title ?? "");
                            bw.Write(n.Body ?? "");
                            bw.Write(n.Data ?? "");
                            bw.Write(n.BadgeNumber);
                            // Only the ticks are stored. Deserialize always rebuilds the time as
                            // DateTimeKind.Local, whatever kind it had originally.
                            bw.Write(p.DeliveryTime.Ticks);
                        }
                        bw.Flush();
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, and the file may be left partly written.
                D.I?.ErrorFormat("Error Serialize pending notifications: {0}", e);
            }
        }

        public IList<PendingNotification> Deserialize(GameNotificationsPlatform platform)
        {
            // A missing file and a read error both return null.
            if (!File.Exists(this.filename))
                return null;
            try
            {
                using (FileStream fs = new FileStream(this.filename, FileMode.Open))
                {
                    using (BinaryReader br = new BinaryReader(fs))
                    {
                        var version = br.ReadByte();
                        var notificationCount = br.ReadInt32();
                        var pendingNotifications =
                            new List<PendingNotification>(notificationCount);
                        for (int i = 0; i < notificationCount; i++)
                        {
                            var n = platform.CreateNotification();
                            var hasId = br.ReadBoolean();
                            if (hasId)
                                n.Id = br.ReadInt32();
                            n.Title = br.ReadString();
                            n.Body = br.ReadString();
                            if (version > 0)
                                n.Data = br.ReadString();
                            n.BadgeNumber = br.ReadInt32();
                            // The ticks are read after the badge, matching the order in which
                            // Serialize writes them.
                            var deliveryTime = new DateTime(br.ReadInt64(), DateTimeKind.Local);
                            pendingNotifications.Add(new PendingNotification(n, deliveryTime));
                        }
                        return pendingNotifications;
                    }
                }
            }
            catch (Exception e)
            {
                D.I?.ErrorFormat("Error deserializing pending notifications: {0}", e);
                return null;
            }
        }
    }

    public class GameNotification
    {
        /// <summary>
        /// Every property below reads and writes straight through this field.
        /// </summary>
        private Notification mInternalNotification;
        public Notification InternalNotification => mInternalNotification;

        public int? Id
        {
            get { return mInternalNotification.Identifier; }
            set { mInternalNotification.Identifier = value; }
        }

        public string Title
        {
            get { return mInternalNotification.Title; }
            set { mInternalNotification.Title = value; }
        }

        public string Body
        {
            get { return mInternalNotification.Text; }
            set { mInternalNotification.Text = value; }
        }

        public string Data
        {
            get { return mInternalNotification.Data; }
            set { mInternalNotification.Data = value; }
        }

        public int BadgeNumber
        {
            get { return mInternalNotification.Badge; }
            set { mInternalNotification.Badge = value; }
        }

        public GameNotification()
        {
            // Notifications built with this constructor are shown even while the app is in the
            // foreground.
            mInternalNotification = new Notification
            {
                ShowInForeground = true,
            };
        }

        /// <summary>
        /// Wraps a notification that already exists, such as one that was received or last
        /// responded to, instead of building a new one.
        /// </summary>
        internal GameNotification(Notification notification)
        {
            mInternalNotification = notification;
        }
    }

    public class GameNotificationsPlatform : IDisposable
    {
        public event Action<GameNotification> NotificationReceived;

        public GameNotificationsPlatform(NotificationCenterArgs args)
        {
            NotificationCenter.Initialize(args);
            // Dispose removes this handler, so a disposed instance raises no further
            // NotificationReceived events.
            NotificationCenter.OnNotificationReceived += this.OnLocalNotificationReceived;
        }

        public IEnumerator RequestNotificationPermission()
        {
            // Returns the permission enumerator unchanged. Nothing happens until it is iterated,
            // for example as a coroutine.
            return NotificationCenter.RequestPermission();
        }

        public GameNotification CreateNotification()
        {
            return new GameNotification();
        }

        public void ScheduleNotification(GameNotification gameNotification, DateTime deliveryTime)
        {
            if (gameNotification == null)
            {
                throw new ArgumentNullException("gameNotification");
            }
            // The id returned by the scheduler overwrites any Id the notification had. Keep it for
            // CancelNotification.
            var id = NotificationCenter.ScheduleNotification(gameNotification.InternalNotification, new NotificationDateTimeSchedule(deliveryTime));
            gameNotification.Id = id;
        }

        public void CancelNotification(int notificationId)
        {
            // Cancels one notification that is still scheduled. DismissNotification removes one
            // that has already been delivered.
            NotificationCenter.CancelScheduledNotification(notificationId);
        }

        /// <summary>
        /// 关闭通知
        /// </summary>
        /// <param name="notificationId"></param>
        public void DismissNotification(int notificationId)
        {
            NotificationCenter.CancelDeliveredNotification(notificationId);
        }

        public void CancelAllScheduledNotifications()
        {
            NotificationCenter.CancelAllScheduledNotifications();
        }

        /// <summary>
        /// 关闭所有通知
        /// </summary>
        public void DismissAllDisplayedNotifications()
        {
            NotificationCenter.CancelAllDeliveredNotifications();
        }

        /// <summary>
        /// 获取上一个通知的状态，如果上一个通知是在程序运行的时候接受的，则奇怪为空
        /// </summary>
        /// <returns></returns>
        public GameNotification GetLastNotification()
        {
            var lastNotification = NotificationCenter.LastRespondedNotification;
            if (lastNotification != null)
            {
                // A new wrapper is built on every call, so two calls return different
                // GameNotification objects.
                return new GameNotification(lastNotification.Value);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 进入前台时的操作
        /// </summary>
        public void OnForeground()
        {
            NotificationCenter.ClearBadge();
        }

        /// <summary>
        /// 进入后台时的操作
        /// </summary>
        public void OnBackground()
        {
        }

        public void Dispose()
        {
            NotificationCenter.OnNotificationReceived -= this.OnLocalNotificationReceived;
        }

        /// <summary>
        /// 打开通知设置
        /// </summary>
        public void OpenNotificationSettings()
        {
            NotificationCenter.OpenNotificationSettings(NotificationSettingsSection.Default);
        }

        private void OnLocalNotificationReceived(Notification notification)
        {
            // Each received notification is wrapped in a new GameNotification before the event is
            // raised.
            this.NotificationReceived?.Invoke(new GameNotification(notification));
        }
    }

    public class PendingNotification
    {
        public bool Reschedule;

        public readonly GameNotification Notification;

        /// <summary>
        /// Starts as the constructor argument, and Schedule can only set it to true.
        /// </summary>
        public bool Scheduled { get; private set; }

        public readonly DateTime DeliveryTime;

        public PendingNotification(GameNotification notification, DateTime deliveryTime, bool scheduled = false)
        {
            // A null notification throws here, so Notification is never null.
            this.Notification = notification ?? throw new ArgumentNullException("notification");
            this.DeliveryTime = deliveryTime;
            this.Scheduled = scheduled;
        }

        public void Schedule()
        {
            this.Scheduled = true;
        }
    }
}
