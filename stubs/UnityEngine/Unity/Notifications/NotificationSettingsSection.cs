// Stand-in for Unity's Unity.Notifications.NotificationSettingsSection (the engine is the host and is not rebuilt here).
using System;

namespace Unity.Notifications
{
    public enum NotificationSettingsSection { Default = 0 }
}
