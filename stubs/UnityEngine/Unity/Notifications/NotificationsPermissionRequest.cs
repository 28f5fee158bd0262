// Stand-in for Unity's Unity.Notifications.NotificationsPermissionRequest (the engine is the host and is not rebuilt here; the stand-in player has no device to ask, so the request finishes at once).
using System;

namespace Unity.Notifications
{
    public class NotificationsPermissionRequest : UnityEngine.CustomYieldInstruction
    {
        public override bool keepWaiting => false;
    }
}
