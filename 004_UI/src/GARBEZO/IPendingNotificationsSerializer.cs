/*
 * Writes a list of pending notifications out and reads one back for a given platform.
 */
using System.Collections.Generic;

namespace GARBEZO
{
    public interface IPendingNotificationsSerializer
    {
        void Serialize(IList<PendingNotification> notifications);
        IList<PendingNotification> Deserialize(GameNotificationsPlatform platform);
    }
}
