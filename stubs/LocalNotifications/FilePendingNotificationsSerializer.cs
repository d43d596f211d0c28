// Stand-in for the wrapper's pending-notifications file: a JSON list kept under Application.persistentDataPath, so the
// pending list survives a restart as the system's scheduler would keep it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace LocalNotifications
{
    public class FilePendingNotificationsSerializer : IPendingNotificationsSerializer
    {
        readonly string path;

        public FilePendingNotificationsSerializer(string path) { this.path = path; }

        public void Serialize(IList<PendingNotification> notifications)
        {
            var list = notifications.Select(p => new DesktopGameNotification
            {
                Id = p.Notification.Id, Body = p.Notification.Body, DeliveryTime = p.Notification.DeliveryTime,
                SmallIcon = p.Notification.SmallIcon, LargeIcon = p.Notification.LargeIcon
            }).ToList();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(list));
        }

        public IList<IGameNotification> Deserialize(IGameNotificationsPlatform platform)
        {
            var result = new List<IGameNotification>();
            if (!File.Exists(path)) return result;
            foreach (var saved in JsonSerializer.Deserialize<List<DesktopGameNotification>>(File.ReadAllText(path)))
            {
                var n = platform.CreateNotification();
                n.Id = saved.Id;
                n.Body = saved.Body;
                n.DeliveryTime = saved.DeliveryTime;
                n.SmallIcon = saved.SmallIcon;
                n.LargeIcon = saved.LargeIcon;
                result.Add(n);
            }
            return result;
        }
    }
}
