/*
 * Keeps one counter per badge type, keyed by the hash of the type asset's name rather than by its
 * Id. It raises OnNotificationChange after every add or clear so badge views can refresh.
 */
using System;
using System.Collections.Generic;
using Nordedor.Framework.Core.Extensions;

namespace _Scripts.UI.Notifications.MiniNotifications
{
    public class MiniNotificationService: IMiniNotificationsService
    {
        public Dictionary<int,MiniNotification> Notifications = new Dictionary<int, MiniNotification>();

        public event EventHandler<MiniNotification> OnNotificationChange;

        /// <summary>
        /// Returns null when the type has no entry, including after the type was cleared.
        /// </summary>
        public MiniNotification GetNotification(MiniNotificationType type)
        {
            if (Notifications.ContainsKey(type.name.GetHashCode()))
            {
                return Notifications[type.name.GetHashCode()];
            }

            return null;

        }
        public void AddNotification(MiniNotificationType type, int count)
        {
            if (Notifications.ContainsKey(type.name.GetHashCode()))
            {
                Notifications[type.name.GetHashCode()].Count += count;
            }
            else
            {
                Notifications.Add(type.name.GetHashCode(),new MiniNotification
                {
                    Type = type,
                    Count = count,

                });
            }

            // Passes the stored entry itself, so listeners see the running total; for example, a
            // stored 2 plus an added 3 sends Count 5.
            OnNotificationChange?.Invoke(this, Notifications[type.name.GetHashCode()]);
        }

        public void ClearNotifications(MiniNotificationType type)
        {
            if (Notifications.ContainsKey(type.name.GetHashCode()))
            {
                Notifications.Remove(type.name.GetHashCode());
            }

            // The event carries a fresh zero-count object that is not stored; afterwards the
            // dictionary simply lacks the key.
            OnNotificationChange?.Invoke(this, new MiniNotification()
            {
                Type = type,
                Count = 0
            });
        }
    }
}
