// Stand-in for Unity's Unity.Notifications.NotificationCenterArgs (the engine is the host and is not rebuilt here; the mobile notifications package's settings; the callers set none).
using System;

namespace Unity.Notifications
{
    public struct NotificationCenterArgs
    {
    }
}
