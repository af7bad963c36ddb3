// Stand-in for Firebase Analytics: each event prints one line, "Analytics: name k=v ...".
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
    public class Parameter
    {
        public string Name { get; }
        public object Value { get; }

        public Parameter(string parameterName, string parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, long parameterValue) { Name = parameterName; Value = parameterValue; }
        public Parameter(string parameterName, int parameterValue) { Name = parameterName; Value = (long)parameterValue; }

        public override string ToString() { return Name + "=" + Convert.ToString(Value, CultureInfo.InvariantCulture); }
    }

    public static class FirebaseAnalytics
    {
        public static void LogEvent(string name) { Debug.Log("Analytics: " + name); }
        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Debug.Log("Analytics: " + name + (parameters == null || parameters.Length == 0 ? "" : " " + string.Join(" ", parameters.Select(p => p.ToString()))));
        }
        /// <summary>
        /// The property is only printed; Firebase would attach it to the user's later events.
        /// </summary>
        public static void SetUserProperty(string name, string property) { Debug.Log("Analytics user property: " + name + "=" + property); }
    }
}
