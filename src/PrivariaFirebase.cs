/*
 * Wraps Firebase analytics, remote config and dynamic links behind static calls. Initialize must
 * run first: on mobile release builds it subscribes to dynamic links and checks dependencies
 * asynchronously. When the check succeeds, it stores the default app, forces a remote-config fetch
 * and sets isReady. Each fetch activates the fetched values and reads the platform's minimum
 * version and update link into static fields, which NeedForceUpdate compares with the running app
 * version. The LogEvent overloads forward to Firebase Analytics once ready, drop events before
 * then, and print them through PrivariaLogger when Firebase is disabled.
 */
using System;
using UnityEngine;
using Firebase;
using Firebase.Analytics;
using Firebase.RemoteConfig;
using Firebase.DynamicLinks;

public class PrivariaFirebase : MonoBehaviour
{
    /// <summary>
    /// Set only after the dependency check succeeds; it gates FetchAsync and every LogEvent
    /// overload on mobile release builds.
    /// </summary>
    private static bool isReady = false;
    private static FirebaseApp app;
    /// <summary>
    /// Firebase runs only in non-debug builds on iOS or Android. Editor and desktop builds print
    /// events through PrivariaLogger instead.
    /// </summary>
    private static bool shouldRunFirebase = !Debug.isDebugBuild && DeviceInfo.isMobile;
    /// <summary>
    /// Stays null until remote config supplies a non-empty minimum version, which keeps
    /// NeedForceUpdate false.
    /// </summary>
    private static Version forceUpdateAppVersion = null;
    private static string _updateUrl = "";
    public static string updateAppUrl
    {
        get
        {
            return _updateUrl;
        }
    }

    public static void Initialize()
    {
        if (shouldRunFirebase)
        {
            DynamicLinks.DynamicLinkReceived += OnDynamicLink;
            Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
                var dependencyStatus = task.Result;
                if (dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    app = FirebaseApp.DefaultInstance;
                    // Passes force because isReady is still false at this point, and FetchAsync
                    // would otherwise skip the fetch.
                    FetchAsync(true);
                    isReady = true;
                    PrivariaLogger.Log("Firebase ready for use");
                }
                else
                {
                    PrivariaLogger.LogError(String.Format(
                    "Could not resolve all Firebase dependencies: {0}", dependencyStatus));
                }
            });
        }
    }

    private static void OnDynamicLink(object sender, EventArgs args)
    {
      var receivedDynamicLinkEventArgs = args as ReceivedDynamicLinkEventArgs;
      Debug.LogFormat("Received dynamic link {0}",
          receivedDynamicLinkEventArgs.ReceivedDynamicLink.Url.OriginalString);
    }

    public static void FetchAsync (bool force = false)
    {
        // Without force, a fetch requested before initialization has succeeded does nothing.
        if (shouldRunFirebase && (isReady || force))
        {
            PrivariaLogger.Log("UPDATE FIREBASE REMOTE CONFIG");
            FirebaseRemoteConfig.FetchAsync().ContinueWith(task => {
                // The continuation does not inspect the fetch task, so activation and the reads
                // below run after every completed fetch attempt.
                FirebaseRemoteConfig.ActivateFetched();
                SetForcedUpdateVersionAndLink();
                PrivariaLogger.Log("UPDATE FIREBASE REMOTE CONFIG SYNC!");
            });
        }
    }

    static void SetForcedUpdateVersionAndLink ()
    {
        string forceVersion = "";
        if (shouldRunFirebase)
        {
            if (DeviceInfo.isIos)
            {
                forceVersion = FirebaseRemoteConfig.GetValue("ios_force_update_min_version").StringValue;
                _updateUrl = FirebaseRemoteConfig.GetValue("ios_app_update_link").StringValue;
            }
            else if (DeviceInfo.isAndroid)
            {
                forceVersion = FirebaseRemoteConfig.GetValue("android_force_update_min_version").StringValue;
                _updateUrl = FirebaseRemoteConfig.GetValue("android_app_update_link").StringValue;
            }
            else
            {
                forceVersion = FirebaseRemoteConfig.GetValue("android_force_update_min_version").StringValue;
                _updateUrl = FirebaseRemoteConfig.GetValue("android_app_update_link").StringValue;
            }

            // An empty minimum version leaves any earlier forceUpdateAppVersion unchanged.
            // System.Version throws on strings it cannot parse, such as a single number like "2".
            if (!forceVersion.Equals(""))
            {
                forceUpdateAppVersion = new Version(forceVersion);
            }
        }
    }

    public static bool NeedForceUpdate ()
    {
        // A forced update needs both a minimum version and an update link; if either is missing,
        // the result is false.
        if (forceUpdateAppVersion == null || _updateUrl.Equals(""))
        {
            return false;
        }
        else
        {
            // Example: app version "1.2.0" against minimum "1.3" compares minor 2 < 3 and returns
            // true. Note that Version treats "1.2" as lower than "1.2.0".
            Version currentVersion = new Version(DeviceInfo.appVersion);
            return currentVersion < forceUpdateAppVersion;
        }
    }

    public static void LogEvent(string name, string parameterName, long parameterValue)
    {
        // Each LogEvent overload follows this pattern: on mobile release builds it forwards only
        // when isReady is true, otherwise it prints through PrivariaLogger.
        if (shouldRunFirebase)
        {
            if (isReady)
            {
                FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
            }
        }
        else
        {
            PrivariaLogger.LogFormat("Log event: {0} -> Parameter: {1} -> Value: {2}", name, parameterName, parameterValue);
        }
    }

    public static void LogEvent(string name, string parameterName, int parameterValue)
    {
        if (shouldRunFirebase)
        {
            if (isReady)
            {
                FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
            }
        }
        else
        {
            PrivariaLogger.LogFormat("Log event: {0} -> Parameter: {1} -> Value: {2}", name, parameterName, parameterValue);
        }
    }

    public static void LogEvent(string name)
    {
        if (shouldRunFirebase)
        {
            if (isReady)
            {
                FirebaseAnalytics.LogEvent(name);
            }
        }
        else
        {
            PrivariaLogger.LogFormat("Log event: {0}", name);
        }
    }

    public static void LogEvent(string name, string parameterName, string parameterValue)
    {
        if (shouldRunFirebase)
        {
            if (isReady)
            {
                FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
            }
        }
        else
        {
            PrivariaLogger.LogFormat("Log event: {0} -> Parameter: {1} -> Value: {2}", name, parameterName, parameterValue);
        }
    }

    public static void LogEvent(string name, string parameterName, double parameterValue)
    {
        if (shouldRunFirebase)
        {
            if (isReady)
            {
                FirebaseAnalytics.LogEvent(name, parameterName, parameterValue);
            }
        }
        else
        {
            PrivariaLogger.LogFormat("Log event: {0} -> Parameter: {1} -> Value: {2}", name, parameterName, parameterValue);
        }
    }

    public static void LogEvent(string name, params Parameter[] parameters)
    {
        if (shouldRunFirebase)
        {
            if (isReady)
            {
                FirebaseAnalytics.LogEvent(name, parameters);
            }
        }
        else
        {
            PrivariaLogger.LogFormat("Log event: {0} -> Parameters: {1}", name, parameters);
        }
    }

    /// <summary>
    /// Buckets a value into interval-wide ranges for analytics. Example: value 23, interval 10, max
    /// 50 passes i = 10 and 20, then stops at 30 and returns "20-30". A value of exactly 20 returns
    /// "10-20", values at or below interval return "0-10", and 60 returns "50+".
    /// </summary>
    public static string LogStringForValue(int value, int interval, int max)
    {
        for (int i = interval; i <= max; i += interval)
        {
            if (value <= i)
            {
                return String.Concat((i - interval), "-", i);
            }
        }

        return String.Concat(max, "+");
    }
}
