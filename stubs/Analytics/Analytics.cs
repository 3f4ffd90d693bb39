// Stand-in for Unity Analytics (UnityEngine.Analytics): sends nothing; not the real service.
// Each custom event is logged and kept in Analytics.Events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static readonly List<KeyValuePair<string, Dictionary<string, object>>> Events = new List<KeyValuePair<string, Dictionary<string, object>>>();

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            if (string.IsNullOrEmpty(customEventName)) throw new ArgumentException("Custom event name cannot be empty");
            var data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            Events.Add(new KeyValuePair<string, Dictionary<string, object>>(customEventName, data));
            Debug.Log("Analytics: " + customEventName + " {" + string.Join(", ", data.Select(d => d.Key + "=" + d.Value)) + "}");
        }
    }
}
