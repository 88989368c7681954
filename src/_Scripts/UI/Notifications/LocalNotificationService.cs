/*
 * Tracks which game timers should become device notifications, keyed by timer with the
 * notification id as the value, and hands them to NotificationsHelper for scheduling. Registering
 * only records a timer; SetNotifications must run afterwards to schedule each one that is still in
 * the future. An entry leaves the map when its timer expires or when its id is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using UTNotifications;

namespace _Scripts.UI.Notifications
{
    public class LocalNotificationService
    {
        public Dictionary<ITimedComponent, int> Notifications = new Dictionary<ITimedComponent, int>();
        public void Init()
        {
            NotificationsHelper.Init();
        }

        public void RegisterNotification(int id, ITimedComponent timer)
        {
            // A timer that is already registered keeps its first id; a second call with another id
            // is ignored.
            if (Notifications.ContainsKey(timer))
                return;

            Notifications.Add(timer, id);
            timer.OnTimerExpired += OnTimerExpired;
        }

        private void OnTimerExpired(object sender, ITimedComponent e)
        {
            e.OnTimerExpired -= OnTimerExpired;
            if (Notifications.ContainsKey(e))
            {
                Notifications.Remove(e);
            }
        }

        public void CancelAll()
        {
            NotificationsHelper.Cancel();
        }



        public void Cancel(int id)
        {
            NotificationsHelper.Cancel(id);
            // ToList materialises the matches so entries can be removed without altering the
            // dictionary during enumeration; several timers may share one id, and all of them are
            // dropped.
            var notsToRemove = Notifications.Where(x => x.Value == id).ToList();
            if (notsToRemove.Any())
            {
                foreach (var nott in notsToRemove)
                {
                    Notifications.Remove(nott.Key);
                }
            }
        }

        public void SetNotifications()
        {
            foreach (var not in Notifications.Where(x => x.Key.ExpireIn > TimeService.Now))
            {
                NotificationsHelper.SetNotification(not.Value, not.Key);
                Log.Debug($"setting notification {not.Key.Identification} to {(not.Key.ExpireIn.DateTime - TimeService.Now)}");

            }
        }

    }
}
