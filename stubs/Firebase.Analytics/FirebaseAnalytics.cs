// Stand-in for Firebase Analytics (FirebaseAnalytics): records each logged event and prints it.
using System;
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventAppOpen = "app_open";

        /// <summary>Every event logged so far, oldest first (tests read it).</summary>
        public static readonly List<(string Name, Parameter[] Parameters)> Events = new List<(string, Parameter[])>();

        public static void LogEvent(string name, params Parameter[] parameters)
        {
            Events.Add((name, parameters));
            Console.WriteLine("analytics: " + name + (parameters.Length > 0 ? " " : "") + string.Join<Parameter>(" ", parameters));
        }
    }
}
