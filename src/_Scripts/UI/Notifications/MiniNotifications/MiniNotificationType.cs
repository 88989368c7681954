/*
 * Badge type asset holding an Id and the colour its counter badge is drawn in.
 */
using UnityEngine;

namespace _Scripts.UI.Notifications.MiniNotifications
{
    [CreateAssetMenu(menuName = "Notifications/MiniNotifications/Type", fileName = "MiniNotificationType")]
    public class MiniNotificationType:ScriptableObject
    {
        public int Id;
        public Color Color;
    }
}
