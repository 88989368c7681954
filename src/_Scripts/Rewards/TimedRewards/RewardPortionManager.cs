/*
 * Adds a shared countdown to the portion holder. Awake hooks the timer's expiry before loading,
 * gives the timer an id, and calls Init, which by default calls SetupTimer. When ShouldTimerRun
 * allows it, SetupTimer resumes a stored timer or starts one of RewardInterval. On expiry, the
 * overshoot is kept in ExpiredDelta before the subclass's Expired runs, and ClaimPortion clears
 * it.
 */
using System;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using UnityEngine;
using Zenject;

namespace _Scripts.Rewards.TimedRewards
{
    public abstract class RewardPortionManager<T>:RewardPortionDataHolder<T> where T:RewardPortion
    {
        private TimedComponent myTimer = new TimedComponent();
        public int PortionsCount = 1;
        public SerializableTimeSpan RewardInterval;
        private TimeSpan ExpiredDelta;


        /// <summary>
        /// Called when reward portions expired.
        /// </summary>
        protected abstract void Expired();

        protected void Awake()
        {
            myTimer.OnTimerExpired += MyTimerExpired;
            // Portions are loaded or created before Init, so ShouldTimerRun sees them.
            base.Awake();
            // The id includes _UniqueDataKey, so each persisted instance gets its own timer id.
            myTimer.SetId("Reward_portion_manager" + _UniqueDataKey);
            Init();
        }

        protected override void CreatePortions()
        {
            for (int i = 0; i < PortionsCount; i++)
            {
                // This yields indexes 0 to PortionsCount-1, matching the indexing in ClaimPortion.
                var portion = LoadPortion(i, default);
                Portions.Add(portion);
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected virtual void Init()
        {
            SetupTimer();
        }

        private void MyTimerExpired(object sender, ITimedComponent e)
        {
            // This records how late the expiry is handled. For example, a timer that expired five
            // minutes ago gives five minutes.
            ExpiredDelta = TimeService.Now - e.ExpireIn;
            Expired();
        }

        protected virtual void SetupTimer()
        {
            if (!ShouldTimerRun())
            {
                return;
            }

            // When Initialize returns false, no stored timer was resumed, so a fresh one is
            // started.
            if (!myTimer.Initialize())
            {
                myTimer.AddTimer(RewardInterval.TimeSpan);
            }
        }


        protected virtual bool ShouldTimerRun()
        {
            return true;
        }

        public virtual void ClaimPortion(T portion)
        {
            ExpiredDelta = TimeSpan.Zero;
            // Indexed by portion.Index, so that index must lie within Portions.
            Portions[portion.Index].Claimed = true;
        }

        public virtual TimedComponent GetTimer()
        {
            return myTimer;
        }
    }
}
