/*
 * Concrete chest slot panel for heroes chests. It resolves chests and their reward lists through
 * the ChestRewardsConfig asset, and registers local notification 1859 for a slot whenever its
 * opening timer starts or is restored from save. Tapping a locked chest shows ChestUnlockPopup
 * with the slot's speed-up cost in the panel's unlock currency. When that popup raises its static
 * unlock event, the panel republishes it as its own OnChestUnlocked, collects the chest and
 * refreshes the slots. Claiming shows ChestRewardPopup with the rewards, the chest type and
 * whether double rewards are available for the current battle progress.
 */
using System.Collections.Generic;
using _Scripts.Game.Progress;
using _Scripts.Rewards;
using _Scripts.Rewards.RewardServices;
using _Scripts.Screens.Popups;
using _Scripts.UI.Notifications;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Currencies;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.MetaRewards.Amounts;
using Nordedor.Framework.MetaRewards.RewardChest;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using UnityEngine;
using Zenject;

namespace Nordedor.Framework.MetaRewards
{
    public class HeroesChestSlotPanel : ChestSlotPanel<HeroesChestSlot, HeroesChest>
    {
        public static event System.EventHandler<ChestArgs> OnChestUnlocked;
        public ChestRewardsConfig ChestRewards;
        [Inject]
        public IScreenManager screenManager;
        [Inject]
        private LocalNotificationService localNotifications;
        [Inject] 
        private BattleProgress playerProgress;

        public override void Start()
        {
            // Subscribes to a static popup event; the handler is removed in OnDestroy.
            ChestUnlockPopup.OnChestUnlocked += ChestUnlocked;
            base.Start();
        }

        private void OnDestroy()
        {
            ChestUnlockPopup.OnChestUnlocked -= ChestUnlocked;
        }

        protected override void OpenChest(HeroesChestSlot slot)
        {
            base.OpenChest(slot);
            localNotifications.RegisterNotification(1859, slot);
        }

        protected override void OnSlotTimerSet(HeroesChestSlot slot)
        {
            base.OnSlotTimerSet(slot);
            localNotifications.RegisterNotification(1859, slot);
        }

        protected override List<RewardAmount> GetChestRewards(RewardChest.RewardChest chest)
        {
            return ChestRewards.GetRewards(chest);
        }

        protected override RewardChest.RewardChest GetChestFromId(int chestId)
        {
            return ChestRewards.GetChest(chestId);
        }

        protected override void ClaimRewards(HeroesChest chest)
        {
            base.ClaimRewards(chest);
            // Rewards are looked up from the config at claim time, after base.ClaimRewards has
            // marked the chest opened and decremented ChestState.SlotsTaken.
            var rewards = GetChestRewards(chest.Chest);
            screenManager.ShowScreen<ChestRewardPopup>().WithParams(rewards,
                chest.Chest.Type, ChestRewards.DoubleRewardsAvaliabe(chest.Chest, playerProgress));
        }

        private void ChestUnlocked(object sender, HeroesChestSlot slot)
        {
            OnChestUnlocked?.Invoke(this, new ChestArgs(){Chest = slot.Chest.Chest, SlotIndex = slot.Index});
            // CollectChest clears the slot, calls ClaimRewards, which shows the reward popup, and
            // then saves.
            CollectChest(slot.Chest, slot);
            RefreshSlots();
        }

        protected override void PromtForUnlock(HeroesChestSlot slot)
        {
            screenManager.ShowScreen<ChestUnlockPopup>()
                .WithParams(slot, new CurrencyChange() {Currency = ChestUnlockCurrency, Value = slot.SpeedUpCost});
        }
    }
}
