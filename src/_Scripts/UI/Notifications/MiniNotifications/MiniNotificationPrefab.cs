/*
 * Badge view that tints its background with the notification type's colour and prints the count as
 * text.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Notifications.MiniNotifications
{
    public class MiniNotificationPrefab : MonoBehaviour
    {
        public Image ColorBackground;
        public TextMeshProUGUI CountTest;

        public void SetNotification(MiniNotification notif)
        {
            ColorBackground.color = notif.Type.Color;
            CountTest.text = notif.Count.ToString();
        }
    }
}
