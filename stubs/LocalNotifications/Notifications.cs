// Stand-in for the local notifications wrapper's data types: IGameNotification, GameNotificationChannel, PendingNotification and the non-generic IGameNotificationsPlatform.
using System;

namespace LocalNotifications
{
    /// <summary>
    /// Only five members here; the wrapper's notification interface also carries a title, subtitle,
    /// group and badge number.
    /// </summary>
    public interface IGameNotification
    {
        int? Id { get; set; }
        string Body { get; set; }
        DateTime? DeliveryTime { get; set; }
        string SmallIcon { get; set; }
        string LargeIcon { get; set; }
    }

    public struct GameNotificationChannel
    {
        public readonly string Id;
        public readonly string Name;
        public readonly string Description;

        public GameNotificationChannel(string id, string name, string description)
        {
            Id = id;
            Name = name;
            Description = description;
        }
    }

    public class PendingNotification
    {
        public readonly IGameNotification Notification;

        public PendingNotification(IGameNotification notification) { Notification = notification; }
    }

    public interface IGameNotificationsPlatform
    {
        IGameNotification CreateNotification();
        void ScheduleNotification(IGameNotification notification);
        void CancelNotification(int notificationId);
        void CancelAllScheduledNotifications();
    }
}
