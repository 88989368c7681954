/*
 * Asset holding the badge types NotificationsHandler uses: a general card badge, per-tab badges
 * for spell, unit and hero cards, and badges for the leaderboard, shop, daily rewards and quests.
 */
using _Scripts.UI.Notifications.MiniNotifications;
using UnityEngine;

namespace _Scripts.UI.Notifications
{
    [CreateAssetMenu(menuName = "Heroes/Notifications/Mini notif types", fileName = "MiniNotificationTypes")]
    public class MiniNotificationTypes : ScriptableObject
    {
        public MiniNotificationType CardMiniNotification;
        public MiniNotificationType SpellCardMiniNotification;
        public MiniNotificationType UnitCardMiniNotification;
        public MiniNotificationType HeroCardMiniNotification;
        public MiniNotificationType LeaderboardNotification;
        public MiniNotificationType ShopMiniNotification;
        public MiniNotificationType DailyRewardMiniNotification;
        public MiniNotificationType QuestMiniNotification;
    }
}
