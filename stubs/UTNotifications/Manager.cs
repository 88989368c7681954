// Stand-in for the UTNotifications plug-in (local notifications): Manager.Instance keeps what is
// scheduled (a new notification with the same id replaces the old one) and cancels it; nothing is shown.
// Scheduled is the read-only view of what is pending, for tests and the log.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UTNotifications
{
    public class Button
    {
        public Button(string title, IDictionary<string, string> userData)
        {
            this.title = title;
            this.userData = userData;
        }

        public string title { get; private set; }
        public IDictionary<string, string> userData { get; private set; }
    }

    public class ScheduledNotification
    {
        internal ScheduledNotification(int id, DateTime time, string title, string text)
        {
            Id = id;
            Time = time;
            Title = title;
            Text = text;
        }

        public int Id { get; private set; }
        public DateTime Time { get; private set; }
        public string Title { get; private set; }
        public string Text { get; private set; }
    }

    public class Manager
    {
        static readonly Manager instance = new Manager();

        readonly List<ScheduledNotification> scheduled = new List<ScheduledNotification>();

        // The host's reset starts a new device: nothing scheduled.
        static Manager()
        {
            UnityEngine.Host.Engine.Resetting += () =>
            {
                instance.scheduled.Clear();
                // Initialized is cleared as well, so after a host reset it reads false until
                // Initialize is called again.
                instance.Initialized = false;
            };
        }

        public static Manager Instance
        {
            get { return instance; }
        }

        public bool Initialized { get; private set; }

        public ReadOnlyCollection<ScheduledNotification> Scheduled
        {
            get { return scheduled.AsReadOnly(); }
        }

        public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false)
        {
            Initialized = true;
            return true;
        }

        public void ScheduleNotification(DateTime triggerDateTime, string title, string text, int id,
            IDictionary<string, string> userData = null, string notificationProfile = null, int badgeNumber = -1,
            ICollection<Button> buttons = null)
        {
            scheduled.RemoveAll(n => n.Id == id);
            // Only the id, time, title and text are kept. userData, notificationProfile,
            // badgeNumber and buttons are ignored here, unlike the plug-in, which puts them on the
            // notification it posts.
            scheduled.Add(new ScheduledNotification(id, triggerDateTime, title, text));
            UnityEngine.Debug.Log("notification scheduled: " + id + " at " + triggerDateTime.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + " \"" + title + "\" \"" + text + "\"");
        }

        public void CancelNotification(int id)
        {
            if (scheduled.RemoveAll(n => n.Id == id) > 0)
            {
                UnityEngine.Debug.Log("notification cancelled: " + id);
            }
        }

        public void CancelAllNotifications()
        {
            scheduled.Clear();
        }
    }
}
