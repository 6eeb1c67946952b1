// Stand-in for Unity Analytics (not available here): events are not sent, only printed as
// "[analytics] ..." lines.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string text = eventData == null ? "" : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
            Console.WriteLine("[analytics] event " + customEventName + " {" + text + "}");
            return AnalyticsResult.Ok;
        }
    }
}
