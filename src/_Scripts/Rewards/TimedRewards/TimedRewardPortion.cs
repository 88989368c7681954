using System;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;

namespace _Scripts.Rewards.TimedRewards
{
    /// <summary>
    /// A single Daily reward portion
    /// </summary>
    public class TimedRewardPortion : RewardPortion,ITimedComponent
    {
        private string Id;
        /// <summary>
        /// This is the chest granted for the portion. Its Chest.Id is what gets saved as RewardId.
        /// </summary>
        public HeroesRewardChest Reward;
        /// <summary>
        /// This is set by InitTimer and cleared on claim and on reset.
        /// </summary>
        public bool Active;

        /// <summary>
        /// Gets the identification.
        /// </summary>
        /// <value>
        /// The identification.
        /// </value>
        public string Identification => Id;
        /// <summary>
        /// Gets or sets the expire in.
        /// </summary>
        /// <value>
        /// The expire in.
        /// </value>
        public SerializableDateTime ExpireIn { get; set; }
        /// <summary>
        /// Gets or sets the started time.
        /// </summary>
        /// <value>
        /// The started time.
        /// </value>
        public SerializableDateTime StartedTime { get; set; }
        /// <summary>
        /// Gets or sets the last refreshed.
        /// </summary>
        /// <value>
        /// The last refreshed.
        /// </value>
        public SerializableDateTime LastRefreshed { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TimedRewardPortion"/> is paused.
        /// </summary>
        /// <value>
        ///   <c>true</c> if paused; otherwise, <c>false</c>.
        /// </value>
        public bool Paused { get; set; }
        /// <summary>
        /// Gets or sets the pause time.
        /// </summary>
        /// <value>
        /// The pause time.
        /// </value>
        public SerializableDateTime PauseTime { get; set; }

        /// <summary>
        /// Occurs on timer update, when remaining timer changes
        /// </summary>
        public event EventHandler<TimeSpan> OnUpdateRemaining;
        /// <summary>
        /// Occurs on reward expired
        /// </summary>
        public event EventHandler<TimedRewardPortion> OnRewardExpired;
        /// <summary>
        /// Occurs when application closes during timer runtime - created for interface purpose wont be called by timer manager.
        /// </summary>
        public event EventHandler<ITimedComponent> OnTimerExpired;

        /// <summary>
        /// Gets a value indicating whether this <see cref="TimedRewardPortion"/> is running.
        /// </summary>
        /// <value>
        ///   <c>true</c> if running; otherwise, <c>false</c>.
        /// </value>
        public bool Running => TimedComponentsManager.Instance.IsRunning(this);

        /// <summary>
        /// Initializes a new instance of the <see cref="TimedRewardPortion" /> class.
        /// </summary>
        /// <param name="index">The index.</param>
        public TimedRewardPortion(int index)
        {
            // The id is derived from the index and serves as the timer identification, so index 2
            // gives "RewardPortion2". Two portions with the same index would share one saved
            // timer.
            Id = $"RewardPortion{index}";
            Index = index;
        }

        /// <summary>
        /// Sets the reward.
        /// </summary>
        /// <param name="reward">The reward.</param>
        public void SetReward(HeroesRewardChest reward)
        {
            Reward = reward;
        }

        /// <summary>
        /// Initializes the timer for this reward.
        /// </summary>
        public void InitTimer(TimeSpan interval)
        {
            // A saved timer for this id is restored when the timer manager has one; otherwise a
            // fresh timer starts for the given interval. In both cases the portion is marked
            // Active.
            if (!TimedComponentsManager.Instance.AddInitializeTimer(this))
            {
                TimedComponentsManager.Instance.AddNewTimer(this, interval);
            }

            Active = true;
        }

        /// <summary>
        /// Cancels the timer.
        /// </summary>
        public void Cancel()
        {
            // Cancelling removes this portion's timer from the shared timer manager.
            TimedComponentsManager.Instance.CancelComponent(this);
        }

        /// <summary>
        /// Updates the remaining time.
        /// </summary>
        /// <param name="remaining">The remaining.</param>
        public void UpdateRemainingTime(TimeSpan remaining)
        {
            // This relays each tick from the timer manager to listeners such as the UI.
            OnUpdateRemaining?.Invoke(this, remaining);
        }

        /// <summary>
        /// Resumes the timer.
        /// </summary>
        public void ResumeTimer()
        {
            // Pause and resume are delegated to the shared timer manager under this portion's id.
            TimedComponentsManager.Instance.ResumeComponent(this);
        }

        /// <summary>
        /// Pauses the timer.
        /// </summary>
        public void PauseTimer()
        {
            TimedComponentsManager.Instance.PauseComponent(this);
        }

        /// <summary>
        /// Called when timer expired.
        /// </summary>
        public void OnExpired()
        {
            // Expired is set before the event is raised, so handlers already see the portion as
            // ready.
            Expired = true;
            OnRewardExpired?.Invoke(this, this);
        }
    }
}
