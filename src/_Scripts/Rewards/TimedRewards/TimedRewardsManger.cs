using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Game.Progress;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Persistence;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using UnityEngine;
using Zenject;

namespace _Scripts.Rewards.TimedRewards
{
    /// <summary>
    /// Daily chests unlock one at a time in order. After the last one is claimed, a RewardInterval
    /// timer runs; when it expires every portion is rerolled and the chain restarts at portion 0.
    /// </summary>
    public class TimedRewardsManger:PersistentMonoBehaviour<TImedRewardsData>
    {
        /// <summary>
        /// The chest rewards
        /// </summary>
        public RewardServices.ChestRewardsConfig ChestRewards;
        /// <summary>
        /// The portions count
        /// </summary>
        public int PortionsCount = 1;
        /// <summary>
        /// The reward interval
        /// </summary>
        public SerializableTimeSpan RewardInterval;
        /// <summary>
        /// The portion interval
        /// </summary>
        public SerializableTimeSpan PortionInterval;
        /// <summary>
        /// The active portion
        /// </summary>
        private int activePortion = 0;
        /// <summary>
        /// The portions
        /// </summary>
        public List<TimedRewardPortion> Portions = new List<TimedRewardPortion>();
        /// <summary>
        /// The progress
        /// </summary>
        [Inject] public BattleProgress progress;
        /// <summary>
        /// My timer
        /// </summary>
        private TimedComponent myTimer = new TimedComponent();

        /// <summary>
        /// Occurs on reward expired.
        /// </summary>
        public event EventHandler<TimedRewardPortion> OnDailyRewardExpired;
        /// <summary>
        /// Occurs on reward started.
        /// </summary>
        public event EventHandler<TimedRewardPortion> OnDailyRewardStarted;
        /// <summary>
        /// Occurs on reward portion update.
        /// </summary>
        public event EventHandler<TimedRewardPortion> OnRewardPortionUpdate;
        /// <summary>
        /// Occurs when the rewards restart.
        /// </summary>
        public event EventHandler<TimedRewardsManger> OnRewardsRestart;
        /// <summary>
        /// The expired delta
        /// </summary>
        private TimeSpan ExpiredDelta;

        /// <summary>
        /// Awake
        /// </summary>
        private void Awake()
        {
            myTimer.OnTimerExpired += MyTimerExpired;
            if (!Load() || !Portions.Any())
            {
                // Rewards are picked from a copy of the daily list for the current progress.
                var availableRewards = new List<HeroesRewardChest>(ChestRewards.GetDailyRewards(progress));

                for (int i = 0; i < PortionsCount; i++)
                {
                    TimedRewardPortion rewardpPortion = new TimedRewardPortion(i);
                    rewardpPortion.SetReward(availableRewards.PickRandom());
                    rewardpPortion.OnRewardExpired += OnExpired;
                    Portions.Add(rewardpPortion);
                }
            }
            myTimer.SetId("Timed_Rewards" + _UniqueDataKey);
            // The chain is started only when no saved restart timer was restored. While the
            // restart timer runs, no portion is activated.
            if (!myTimer.Initialize())
                Init();
        }

        private void MyTimerExpired(object sender, ITimedComponent e)
        {
            // The overrun is stored before Reset so that lateness is taken off the first timed
            // portion.
            ExpiredDelta = TimeService.Now - e.ExpireIn;
            Reset();
        }

        /// <summary>
        /// Inits this instance.
        /// </summary>
        private void Init()
        {
            // An activePortion of -1 means the chain has finished. That value, or a saved index
            // past the list, restarts the chain at portion 0.
            if (activePortion != -1 && activePortion < Portions.Count)
            {
                ActivatePortion(activePortion);
                return;
            }

            ActivatePortion(0);
            activePortion = 0;
        }

        /// <summary>
        /// Gets the time unitl next reward delta relative to the rewards expire delta.
        /// </summary>
        /// <returns></returns>
        private TimeSpan GetTimeToNextReward()
        {
            if (myTimer.Running)
            {
                // While the restart timer runs, the next reward comes after it plus one portion
                // interval. For example, 2 h left plus a 30 min interval gives 2 h 30 min.
                return (myTimer.ExpireIn - TimeService.Now).Add(PortionInterval.TimeSpan);
            }

            return Portions[activePortion].ExpireIn - TimeService.Now;
        }

        /// <summary>
        /// Activates the portion.
        /// </summary>
        /// <param name="index">The index.</param>
        private void ActivatePortion(int index)
        {
            // The first portion is always ready at once and never gets a timer.
            if (index == 0)
            {
                Portions[index].OnExpired();
                return;
            }

            // A portion that expired but was not claimed is announced as ready again after a load.
            if (Portions[index].Expired && Portions[index].Claimed == false)
            {
                Portions[index].OnExpired();
                return;
            }

            // A portion that expired and was claimed is passed back through ClaimPortion, which
            // moves on to the next portion.
            if (Portions[index].Expired && Portions[index].Claimed)
            {
                ClaimPortion(Portions[index]);
                return;
            }

            // The restart overrun is subtracted from the interval, so a 60 min interval with a 20
            // min overrun starts a 40 min timer.
            if (ExpiredDelta.TotalSeconds > 0)
            {
                Portions[index].InitTimer(TimeSpan.FromSeconds(PortionInterval.TimeSpan.TotalSeconds - ExpiredDelta.TotalSeconds));
            }
            else
            {
                Portions[index].InitTimer(PortionInterval.TimeSpan);
            }
            OnDailyRewardStarted?.Invoke(this, Portions[index]);
        }
        /// <summary>
        /// Called on reward expired.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="TimedRewardPortion"/> instance containing the event data.</param>
        private void OnExpired(object sender, TimedRewardPortion e)
        {
            OnDailyRewardExpired?.Invoke(this, e);
        }

        /// <summary>
        /// Event handlers are not saved, so they are subscribed again on every rebuilt portion.
        /// </summary>
        protected override void OnLoaded(TImedRewardsData loadeData)
        {
            activePortion = loadeData.ActivePortion;
            foreach (var portion in loadeData.Portions)
            {
                var f = new TimedRewardPortion(portion.Index);
                f.SetReward(ChestRewards.GetHeroesChest(portion.RewardId));
                f.Claimed = portion.Claimed;
                f.Active = portion.Active;
                f.OnRewardExpired += OnExpired;
                f.Expired = portion.Expired;
                Portions.Add(f);
            }
        }

        protected override TImedRewardsData OnSave()
        {
            return new TImedRewardsData()
            {
                ActivePortion = activePortion,
                Portions = Portions.Select(x =>
                    new RewardPortionData()
                    {
                        RewardId = x.Reward.Chest.Id,
                        Claimed = x.Claimed,
                        Index = x.Index,
                        Expired = x.Expired,
                        Active = x.Active,
                    }).ToList()
            };
        }

        /// <summary>
        /// Claiming marks the portion and moves to the next one. After the last portion, the
        /// restart timer starts and activePortion becomes -1.
        /// </summary>
        public void ClaimPortion(TimedRewardPortion portion)
        {
            Portions[portion.Index].Claimed = true;
            Portions[portion.Index].Active = false;


            if (activePortion + 1 < Portions.Count)
                ActivatePortion(++activePortion);
            else
            {
                myTimer.AddTimer(RewardInterval.TimeSpan);
                activePortion = -1;
            }
            ExpiredDelta = TimeSpan.Zero;
            // Saved at once: the popup that holds this manager is inactive when closed, and pause
            // and quit reach active objects only.
            Save();
        }


        public TimedComponent GetTimer()
        {
            return myTimer;
        }

        public TimedRewardPortion GetActive()
        {
            // This returns null while the chain is finished, when activePortion is -1.
            if (activePortion < 0 || activePortion >= Portions.Count)
                return null;
            return Portions[activePortion];
        }
        /// <summary>
        /// Resets this instance.
        /// </summary>
        private void Reset()
        {
            // Reset cancels every timer, clears all flags and rerolls each chest, and then Init
            // reactivates portion 0.
            var availableRewards = new List<HeroesRewardChest>(ChestRewards.GetDailyRewards(progress));
            Portions.ForEach(x => x.Cancel());
            activePortion = -1;
            for (int i = 0; i < Portions.Count; i++)
            {
                // This indexes every entry that Portions holds.
                var p = Portions[i];
                p.Expired = p.Active = p.Claimed = false;
                p.SetReward(availableRewards.PickRandom());
            }
            Init();
            OnRewardsRestart?.Invoke(this, this);
        }
    }
}
