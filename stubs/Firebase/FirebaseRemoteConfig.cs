// Stand-in for Firebase Remote Config: no server, so fetches complete at once and every value is empty.
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        public string StringValue { get; internal set; }
    }

    public static class FirebaseRemoteConfig
    {
        public static Task FetchAsync() { return Task.CompletedTask; }

        public static bool ActivateFetched() { return true; }

        public static ConfigValue GetValue(string key) { return new ConfigValue { StringValue = "" }; }
    }
}
