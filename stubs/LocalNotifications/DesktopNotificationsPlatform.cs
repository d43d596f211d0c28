// Stand-in for a notifications platform on desktop: there is no system scheduler, so scheduling and cancelling are only logged;
// the GameNotificationsManager keeps (and persists) the pending list.
using System;
using UnityEngine;

namespace LocalNotifications
{
    public class DesktopGameNotification : IGameNotification
    {
        public int? Id { get; set; }
        public string Body { get; set; }
        public DateTime? DeliveryTime { get; set; }
        public string SmallIcon { get; set; }
        public string LargeIcon { get; set; }
    }

    public class DesktopNotificationsPlatform : IGameNotificationsPlatform<DesktopGameNotification>
    {
        public DesktopGameNotification CreateNotification() { return new DesktopGameNotification(); }

        IGameNotification IGameNotificationsPlatform.CreateNotification() { return CreateNotification(); }

        public void ScheduleNotification(DesktopGameNotification notification)
        {
            Debug.Log($"Notification {notification.Id} scheduled for {notification.DeliveryTime}: {notification.Body}");
        }

        void IGameNotificationsPlatform.ScheduleNotification(IGameNotification notification)
        {
            ScheduleNotification((DesktopGameNotification)notification);
        }

        public void CancelNotification(int notificationId) { Debug.Log($"Notification {notificationId} cancelled"); }

        public void CancelAllScheduledNotifications() { Debug.Log("All notifications cancelled"); }
    }
}
