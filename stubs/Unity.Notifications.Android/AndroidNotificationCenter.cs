// Stand-in for Unity's Android notifications package: the app is never opened from a notification here.
namespace Unity.Notifications.Android
{
    public class AndroidNotificationIntentData
    {
        public int Id { get; }
        public string Channel { get; }

        public AndroidNotificationIntentData(int id, string channel) { Id = id; Channel = channel; }
    }

    public static class AndroidNotificationCenter
    {
        public static AndroidNotificationIntentData GetLastNotificationIntent() { return null; }
    }
}
