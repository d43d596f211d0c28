/*
 * Serialize stores pending notifications, and Deserialize rebuilds them as IGameNotification
 * objects through the given platform.
 */
using System.Collections.Generic;

namespace LocalNotifications
{
    public interface IPendingNotificationsSerializer
    {
        void Serialize(IList<PendingNotification> notifications);

        IList<IGameNotification> Deserialize(IGameNotificationsPlatform platform);
    }	
}
