/*
 * Static wrapper over the UTNotifications Manager singleton that initialises, cancels and
 * schedules device notifications. Each notification id the game uses maps to a fixed text, shown
 * as both title and body. Scheduling fires at the timer's expiry time and attaches extra user data
 * and a single button.
 */
using System;
using System.Collections.Generic;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using UTNotifications;
using Zenject;

namespace _Scripts.UI.Notifications
{
    public class NotificationsHelper
    {
        public const int ChestReadyNotificationId = 1859;
        public const int ArmyHealedNotificationId = 1860;
        public const int DailyRewardNotificationId = 1861;
        public const int KillerChestReadyNotificationId = 1862;
        public const int ManaFillNotificationId = 1863;
        public const int LeaderboardEnded = 1864;

        /// <summary>
        /// Every id passed to SetNotification must be a key here; an unknown id makes the
        /// dictionary lookup throw KeyNotFoundException.
        /// </summary>
        private static Dictionary<int, string> NotificationsText = new Dictionary<int, string>()
        {
            {ChestReadyNotificationId,"Chest ready to open" },
            {ArmyHealedNotificationId,"Army Fully Healed" },
            {ManaFillNotificationId,"Manna Full" },
            {DailyRewardNotificationId,"Daily reward ready" },
            {KillerChestReadyNotificationId,"Killer chest ready" },
            {LeaderboardEnded,"League ended" },
           
        };

        /// <summary>
        /// Cancels every notification through the manager, not only the ids listed here.
        /// </summary>
        public static void Cancel()
        {
            Manager.Instance.CancelAllNotifications();
        }

        public static void Cancel(int id)
        {

            Manager.Instance.CancelNotification(id);
        }
        public static bool Init()
        {


            bool success = Manager.Instance.Initialize(true, 0, false);
            
            // Returns the manager's result so callers can tell whether setup succeeded;
            // LocalNotificationService.Init does not use it.
            return success;
        }
        public static void SetNotification(int id, ITimedComponent timer)
        {

            var time = (int)(timer.ExpireIn.DateTime - TimeService.Now).TotalSeconds;

            // Schedules at the timer's absolute expiry time;
            // LocalNotificationService.SetNotifications only passes timers that expire after now.
            Manager.Instance.ScheduleNotification(
                timer.ExpireIn.DateTime,
                NotificationsText[id],
                NotificationsText[id],
                id,
                UserData(true),
                string.Empty,
                -1,
                Buttons(true)
            );
        }
        protected static Dictionary<string, string> UserData(bool hasImage)
        {
            var userData = new Dictionary<string, string>();
            userData.Add("user", "data");

            // With hasImage, the user data also carries an image address for the notification.
            if (hasImage)
            {
                userData.Add("image_url", "http://thecatapi.com/api/images/get?format=src&type=png&size=med");
            }

            return userData;
        }

        protected static List<Button> Buttons(bool hasButtons)
        {
            // Returns null rather than an empty list when no buttons are wanted.
            if (!hasButtons) return null;
            var listOfButtons = new List<Button>()
            {
                new Button(
                    "Open App",
                    new Dictionary<string, string>()
                    {
                        { "button", "first" },
                    }
                )
            };
            return listOfButtons;
        }
    }
}
