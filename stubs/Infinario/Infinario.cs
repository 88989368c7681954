// Stand-in for the Infinario analytics client (Infinario.Infinario, Infinario.Utils): nothing is sent;
// the client keeps every event it is given (Events, in order) and logs it. Identify and Update are kept
// as events named "identify" / "update" so everything the game reported can be read back.
using System;
using System.Collections.Generic;

namespace Infinario
{
    public class TrackedEvent
    {
        internal TrackedEvent(string type, Dictionary<string, object> properties)
        {
            Type = type;
            Properties = properties;
        }

        public string Type { get; private set; }
        public Dictionary<string, object> Properties { get; private set; }
    }

    public class Infinario
    {
        static readonly Infinario instance = new Infinario();

        public readonly List<TrackedEvent> Events = new List<TrackedEvent>();

        public static Infinario GetInstance()
        {
            return instance;
        }

        public void Initialize(string projectToken, string appVersion = null, string target = null)
        {
            Log("initialized " + projectToken);
        }

        public void Identify(string customerId)
        {
            Keep("identify", new Dictionary<string, object> { { "customer", customerId } });
        }

        public void Update(Dictionary<string, object> properties)
        {
            Keep("update", properties);
        }

        public void Track(string eventType, Dictionary<string, object> properties = null)
        {
            Keep(eventType, properties);
        }

        public void TrackSessionStart()
        {
            Keep("session_start", null);
        }

        void Keep(string type, Dictionary<string, object> properties)
        {
            Events.Add(new TrackedEvent(type, properties ?? new Dictionary<string, object>()));
            Log("event " + type);
        }

        static void Log(string message)
        {
            UnityEngine.Debug.Log("analytics: " + message);
        }
    }

    public static class Utils
    {
        public static string GenerateCookieId()
        {
            return Guid.NewGuid().ToString();
        }
    }
}
