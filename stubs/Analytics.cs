// Stand-in for the engine's analytics service (UnityEngine.Analytics): it logs each event and keeps it.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>The names of the events reported so far.</summary>
        public static readonly List<string> events = new List<string>();

        public static void CustomEvent(string name) => CustomEvent(name, null);

        public static void CustomEvent(string name, IDictionary<string, object> data)
        {
            string details = "";
            if (data != null)
            {
                foreach (var pair in data) details += " " + pair.Key + "=" + pair.Value;
            }
            Debug.Log("Analytics: " + name + details);
            events.Add(name);
        }
    }
}
