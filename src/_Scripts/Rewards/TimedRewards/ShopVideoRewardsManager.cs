using System;
using System.Linq;
using _Scripts.Game.Progress;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using UnityEngine;
using Zenject;

namespace _Scripts.Rewards.TimedRewards
{

    /// <summary>
    /// Manages reward portions in shop which gets received wen watching videos on defaultyy but after a specified time.
    /// </summary>
    /// <seealso cref="RewardPortionDataHolder{VideoRewardWithDelayPortion}" />
    public class ShopVideoRewardsManager:RewardPortionDataHolder<VideoRewardWithDelayPortion>
    {
        /// <summary>
        /// The portion interval
        /// </summary>
        public SerializableTimeSpan PortionInterval;
        /// <summary>
        /// The chest rewards
        /// </summary>
        public RewardServices.ChestRewardsConfig ChestRewards;
        /// <summary>
        /// The coins reward chest
        /// </summary>
        public HeroesRewardChest CoinsRewardChest;
        /// <summary>
        /// The gems reward chest
        /// </summary>
        public HeroesRewardChest GemsRewardChest;

        /// <summary>
        /// The progress
        /// </summary>
        [Inject]
        private BattleProgress progress;
        /// <summary>
        /// Occurs on video reward avaliable.
        /// </summary>
        public event EventHandler<VideoRewardWithDelayPortion> OnVideoRewardAvaliable;

        /// <summary>
        /// Gets the chest reward portion.
        /// </summary>
        /// <value>
        /// The chest reward portion.
        /// </value>
        public VideoRewardWithDelayPortion ChestRewardPortion => Portions[0];

        /// <summary>
        /// Gets the gems reward portion.
        /// </summary>
        /// <value>
        /// The gems reward portion.
        /// </value>
        public VideoRewardWithDelayPortion GemsRewardPortion => Portions[1];

        /// <summary>
        /// Gets the coins reward portion.
        /// </summary>
        /// <value>
        /// The coins reward portion.
        /// </value>
        public VideoRewardWithDelayPortion CoinsRewardPortion => Portions[2];

        /// <summary>
        /// Creates the portions when there are not loaded from storage.
        /// </summary>
        protected override void CreatePortions()
        {
            // Creation order fixes the slots as index 0 chest, 1 gems and 2 coins, and the three
            // accessors above rely on that order. The chest is drawn at random from the video
            // rewards for the current progress, while gems and coins are fixed chests.
            var chestportion = CreatePortion(0);
            chestportion.RewardId = ChestRewards.GetVideoRewards(progress).ToList().SelectRandom().Chest.Id;
            Portions.Add(chestportion);

            var gemsRewardPortion = CreatePortion(1);
            gemsRewardPortion.RewardId = GemsRewardChest.Chest.Id;
            Portions.Add(gemsRewardPortion);

            var coinsRewardPortion = CreatePortion(2);
            coinsRewardPortion.RewardId = CoinsRewardChest.Chest.Id;
            Portions.Add(coinsRewardPortion);
        }

        /// <summary>
        /// Creates and loads an instance of <see cref="RewardPortion"/>.
        /// </summary>
        /// <param name="index">The index of the portion</param>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        protected override VideoRewardWithDelayPortion LoadPortion(int index, RewardPortionData data)
        {
            // CreatePortion marks the portion expired, and the base OnLoaded then overwrites that
            // with the saved flag. Only portions saved as not expired, meaning still cooling down,
            // get their saved timer restored.
            var portion = CreatePortion(index);
            if (!data.Expired)
            {
                TimedComponentsManager.Instance.AddInitializeTimer(portion);
            }
            return portion;
        }

        /// <summary>
        /// Claiming makes the portion unavailable and starts a cooldown of PortionInterval. When
        /// that runs out the portion expires again and is announced through OnVideoRewardAvaliable.
        /// </summary>
        public void ClaimPortion(VideoRewardWithDelayPortion portion)
        {
            // The index is found by reference, so the portion must be the instance held in this
            // list. Any other instance gives -1, and then the chest is not rerolled.
            var index = Portions.IndexOf(portion);
            portion.Expired = false;
            TimedComponentsManager.Instance.AddNewTimer(portion, PortionInterval.TimeSpan);

            // Only the chest slot rerolls its chest, so the next video offers a new random chest.
            if (index == 0)
            {
                portion.RewardId = ChestRewards.GetVideoRewards(progress).ToList().SelectRandom().Chest.Id;
            }
        }

        /// <summary>
        /// Creates and initializes a reward portion.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        private VideoRewardWithDelayPortion CreatePortion(int index)
        {
            // New portions start expired, which here means they are available to watch at once.
            // The handler forwards later expiries as OnVideoRewardAvaliable.
            var portion = new VideoRewardWithDelayPortion(index);
            portion.OnPortionExpired += OnExpired;
            portion.Expired = true;
            return portion;
        }

        private void OnExpired(object sender, VideoRewardWithDelayPortion e)
        {
            OnVideoRewardAvaliable?.Invoke(this, e);
        }
    }

}
