// Stand-in for Unity Analytics (UnityEngine.Analytics): sends nothing; not the real service.
// Each custom event is logged.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (string.IsNullOrEmpty(customEventName)) throw new ArgumentException("Custom event name cannot be empty");
            var data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            Debug.Log("Analytics: " + customEventName + " {" + string.Join(", ", data.Select(d => d.Key + "=" + d.Value)) + "}");
        }
    }
}
