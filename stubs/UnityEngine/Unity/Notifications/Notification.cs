// Stand-in for Unity's Unity.Notifications.Notification (the engine is the host and is not rebuilt here; the mobile notifications package's notification).
using System;

namespace Unity.Notifications
{
    public struct Notification
    {
        public int? Identifier { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public string Data { get; set; }
        public int Badge { get; set; }
        public bool ShowInForeground { get; set; }
    }
}
