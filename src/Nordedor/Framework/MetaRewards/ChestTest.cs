/*
 * Scene test component that feeds chests into a HeroesChestSlotPanel. When enabled it listens on
 * the chest-acquired event and adds each announced chest to the panel. Click adds the
 * inspector-assigned chest directly. NotificationClick sets notification id 1859 with an expiry
 * five seconds after the current TimeService time.
 */
using Nordedor.Framework.BananaSoft;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Randomization;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Currencies;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.MetaRewards.Amounts;
using Nordedor.Framework.MetaRewards.RewardChest;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using Nordedor.Framework.Utils.TimeManazment.TimeLock;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Nordedor.Framework.MetaRewards
{
    public class ChestTest : MonoBehaviour
    {
        public _Scripts.Rewards.HeroesRewardChest Chest;
        public _Scripts.Rewards.MergedReward Reward;
        public HeroesChestSlotPanel ChestSlots;
        public _Scripts.Events.RewardChestAccuiredEvent ChesAccuiredEvent;

        private void OnEnable()
        {
            ChesAccuiredEvent.Listen(RewardChestAccuired);
        }

        private void RewardChestAccuired(RewardChest.RewardChest obj)
        {
            // When every slot is filled, AddChest places nothing and only refreshes and saves.
            ChestSlots.AddChest(obj);
        }

        public void Click()
        {
            ChestSlots.AddChest(Chest.Chest);
        }

        public void NotificationClick()
        {
            _Scripts.UI.Notifications.NotificationsHelper.SetNotification(1859, new TimedComponent(){ExpireIn = new SerializableDateTime(TimeService.Now.AddSeconds(5))});
        }
    }
}
