/*
 * Mini notification service that gets, adds to and clears notifications by MiniNotificationType,
 * raising OnNotificationChange with the affected notification.
 */
using Nordedor.Framework.Components.Panels;
using System;

namespace _Scripts.UI.Notifications.MiniNotifications
{
    public interface IMiniNotificationsService
    {
        MiniNotification GetNotification(MiniNotificationType type);
        /// <summary>
        /// Takes a count, so one call can add several notifications of one type.
        /// </summary>
        void AddNotification(MiniNotificationType type, int count);
        void ClearNotifications(MiniNotificationType type);
        event EventHandler<MiniNotification> OnNotificationChange; 
    }
}
