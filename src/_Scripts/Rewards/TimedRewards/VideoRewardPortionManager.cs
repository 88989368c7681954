using System.Collections.Generic;
using System.Linq;
using _Scripts.Rewards.RewardServices;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using Zenject;

namespace _Scripts.Rewards.TimedRewards
{

    /// <summary>
    /// Manages video rewards - rewards you receive by watching video ads
    /// </summary>
    /// <seealso cref="RewardPortionManager{RewardPortion}" />
    public class VideoRewardPortionManager:RewardPortionManager<RewardPortion>
    {
        /// <summary>
        /// The chest rewards
        /// </summary>
        public ChestRewardsConfig ChestRewards;
        /// <summary>
        /// The progress
        /// </summary>
        [Inject] public Game.Progress.BattleProgress progress;

        /// <summary>
        /// Called when reward portions expired.
        /// </summary>
        protected override void Expired()
        {
            // When the timer expires, the whole set is rebuilt with new chests.
            Reset();
        }

        /// <summary>
        /// Creates a reward portions when there are not set from persistence layer (usualy this is called first time)
        /// </summary>
        protected override void CreatePortions()
        {
            var avaliableRewards = new List<HeroesRewardChest>(
                ChestRewards.GetDailyRewards(progress)
            );

            for (int i = 0; i < PortionsCount; i++)
            {
                var portion = new RewardPortion()
                {
                    Index = i,
                    RewardId = avaliableRewards.PickRandom().Chest.Id
                };
                Portions.Add(portion);
            }
        }

        /// <summary>
        /// The timer runs only once every portion is claimed. An empty list also counts as all
        /// claimed.
        /// </summary>
        protected override bool ShouldTimerRun()
        {
            return Portions.All(x => x.Claimed);
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            var avaliableRewards = new List<HeroesRewardChest>(
                ChestRewards.GetDailyRewards(progress)
            );
            // Reset replaces the portions with new objects, so references to the old ones no
            // longer point into this list.
            Portions.Clear();
            for (int i = 0; i < PortionsCount; i++)
            {
                var portion = new RewardPortion()
                {
                    Index = i,
                    RewardId = avaliableRewards.PickRandom().Chest.Id
                };

                Portions.Add(portion);
            }
            // Init runs SetupTimer again, but fresh unclaimed portions do not start the timer.
            Init();
        }

        /// <summary>
        /// Creates and loads an instance of <see cref="RewardPortion" /> based on data save from persistent layer.
        /// </summary>
        /// <param name="index">The index of a portion</param>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        protected override RewardPortion LoadPortion(int index, RewardPortionData data)
        {
            // Only the index is set here; the base OnLoaded copies the saved flags and RewardId
            // afterwards.
            return new RewardPortion()
            {
                Index = index
            };
        }

        public override void ClaimPortion(RewardPortion portion)
        {
            base.ClaimPortion(portion);
            // Claiming the last unclaimed portion starts the timer that leads to Reset.
            if (Portions.All(x => x.Claimed))
            {
                SetupTimer();
            }
        }
    }
}
