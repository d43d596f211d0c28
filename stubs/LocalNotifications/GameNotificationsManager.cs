// Stand-in for the local notifications wrapper's GameNotificationsManager: keeps the pending list, drops entries whose
// delivery time has passed (delivered), and saves the list to a file after each change.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LocalNotifications
{
    public class GameNotificationsManager : MonoBehaviour
    {
        public IGameNotificationsPlatform Platform { get; private set; }
        public List<PendingNotification> PendingNotifications { get; private set; }
        public bool Initialized { get; private set; }

        IPendingNotificationsSerializer serializer;
        int nextId = 1;

        /// <summary>
        /// The channels argument is ignored here; the real manager registers these channels with
        /// the platform, which Android needs before it can post notifications.
        /// </summary>
        public void Initialize(params GameNotificationChannel[] channels)
        {
            if (Initialized) return;
            Platform = new DesktopNotificationsPlatform();
            PendingNotifications = new List<PendingNotification>();
            serializer = new FilePendingNotificationsSerializer(Path.Combine(Application.persistentDataPath, "notifications.json"));
            foreach (var n in serializer.Deserialize(Platform))
                PendingNotifications.Add(new PendingNotification(n));
            Initialized = true;
            UpdatePendingNotificationsIfNeeded();
        }

        public IGameNotification CreateNotification()
        {
            return Platform.CreateNotification();
        }

        // A notification with the id of a pending one replaces it, as the system schedulers do.
        public PendingNotification ScheduleNotification(IGameNotification notification)
        {
            if (notification.Id == null) notification.Id = nextId++;
            PendingNotifications.RemoveAll(p => p.Notification.Id == notification.Id);
            Platform.ScheduleNotification(notification);
            var pending = new PendingNotification(notification);
            PendingNotifications.Add(pending);
            Save();
            return pending;
        }

        public void CancelNotification(int notificationId)
        {
            Platform.CancelNotification(notificationId);
            PendingNotifications.RemoveAll(p => p.Notification.Id == notificationId);
            Save();
        }

        public void CancelAllNotifications()
        {
            Platform.CancelAllScheduledNotifications();
            PendingNotifications.Clear();
            Save();
        }

        public void UpdatePendingNotificationsIfNeeded()
        {
            int removed = PendingNotifications.RemoveAll(p => p.Notification.DeliveryTime != null && p.Notification.DeliveryTime <= DateTime.Now);
            if (removed > 0) Save();
        }

        void Save() { serializer.Serialize(PendingNotifications); }
    }
}
