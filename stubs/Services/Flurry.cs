// Stand-in for the Flurry analytics plugin (not available here): nothing is sent anywhere; each call
// prints a "[flurry] ..." line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace KHD
{
    public class FlurryAnalytics
    {
        public static FlurryAnalytics Instance { get; } = new FlurryAnalytics();

        public void StartSession(string iosKey, string androidKey, bool installTracker)
        {
            Console.WriteLine("[flurry] session started (ios key '" + iosKey + "', android key '" + androidKey + "', install tracker " + installTracker + ")");
        }

        public void SetDebugLogEnabled(bool enabled)
        {
            Console.WriteLine("[flurry] debug log " + (enabled ? "on" : "off"));
        }

        public void SetAppVersion(string version)
        {
            Console.WriteLine("[flurry] app version " + version);
        }

        public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
        {
            string text = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            Console.WriteLine("[flurry] event " + eventName + " {" + text + "}");
        }
    }
}
