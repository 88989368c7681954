using System.Collections.Generic;

namespace _Scripts.Utils
{
    /// <summary>
    /// One analytics event as AnalyticsWrapper hands it to the Infinario client: its name and properties.
    /// </summary>
    public class AnalyticsEvent
    {
        public string EventName;
        public Dictionary<string, object> Params;
    }
}
