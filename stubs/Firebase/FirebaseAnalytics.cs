// Stand-in for Firebase Analytics (FirebaseAnalytics.LogEvent, Parameter): events are printed with UnityEngine.Debug.Log.
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public readonly string Name;
        public readonly object Value;
        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, double parameterValue) { Name = parameterName; Value = parameterValue; }
        public override string ToString() { return Name + "=" + Value; }
    }

    public static class FirebaseAnalytics
    {
        /// <summary>
        /// Any name is printed as given; Firebase Analytics checks event names (letters, digits and
        /// underscores, at most 40 characters) and drops an invalid one.
        /// </summary>
        public static void LogEvent(string name) { Debug.Log("Analytics event: " + name); }
        public static void LogEvent(string name, string parameterName, string parameterValue) { LogEvent(name, new Parameter(parameterName, parameterValue)); }
        public static void LogEvent(string name, string parameterName, long parameterValue) { LogEvent(name, new Parameter(parameterName, parameterValue)); }
        public static void LogEvent(string name, string parameterName, double parameterValue) { LogEvent(name, new Parameter(parameterName, parameterValue)); }
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log("Analytics event: " + name + " " + string.Join(", ", parameters.Select(p => p.ToString())));
        }
    }
}
