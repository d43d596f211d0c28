/*
 * Through the generic parameter, CreateNotification returns the concrete notification type that
 * ScheduleNotification takes back.
 */
namespace LocalNotifications
{
    public interface IGameNotificationsPlatform<TNotificationType> : IGameNotificationsPlatform where TNotificationType : IGameNotification
    {
        TNotificationType CreateNotification();
        void ScheduleNotification(TNotificationType notification);
    }
}
