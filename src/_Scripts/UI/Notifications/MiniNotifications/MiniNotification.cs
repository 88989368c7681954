/*
 * A badge type paired with its pending count, as stored by MiniNotificationService.
 */
using System;

namespace _Scripts.UI.Notifications.MiniNotifications
{
    [Serializable]
    public class MiniNotification
    {
        public MiniNotificationType Type;
        public int Count;

    }
}
