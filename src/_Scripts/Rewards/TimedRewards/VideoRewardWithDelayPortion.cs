using System;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;

namespace _Scripts.Rewards.TimedRewards
{
    /// <summary>
    /// Represents a single reward portion for reward shop and other rewards in the game with a deley given in between rewards.
    /// </summary>
    public class VideoRewardWithDelayPortion : RewardPortion, ITimedComponent
    {
        /// <summary>
        /// The id is built from the index and used as the timer identity. Its "VideoRewardPortion"
        /// prefix keeps it apart from the daily portions' "RewardPortion" ids.
        /// </summary>
        private string Id;

        /// <summary>
        /// Occurs on update remaining time.
        /// </summary>
        public event EventHandler<TimeSpan> OnUpdateRemaining;
        /// <summary>
        /// Occurs on reward expired.
        /// </summary>
        public event EventHandler<VideoRewardWithDelayPortion> OnPortionExpired;
        /// <summary>
        /// Occurs on time expired.
        /// </summary>
        public event EventHandler<ITimedComponent> OnTimerExpired;

        /// <summary>
        /// Determines whether this instance is avaliable.
        /// </summary>
        public bool Avaliable;
        /// <summary>
        /// When set on true the portion should be activated directly after the time required passes instead of grater random than existing percentage.
        /// </summary>
        public bool SpecificReward;

        /// <summary>
        /// Gets the identification.
        /// </summary>
        /// <value>
        /// The identification.
        /// </value>
        public string Identification => Id;
        /// <summary>
        /// Gets or sets the expire time.
        /// </summary>
        /// <value>
        /// The expire time.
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
        /// Gets or sets the last refreshed time.
        /// </summary>
        /// <value>
        /// The last refreshed time.
        /// </value>
        public SerializableDateTime LastRefreshed { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="VideoRewardWithDelayPortion"/> is paused.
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
        /// Initializes a new instance of the <see cref="VideoRewardWithDelayPortion"/> class.
        /// </summary>
        /// <param name="index">The index.</param>
        public VideoRewardWithDelayPortion(int index)
        {
            // For example, index 1 gives "VideoRewardPortion1".
            Id = $"VideoRewardPortion{index}";
            Index = index;
        }

        /// <summary>
        /// Updates the remaining time.
        /// </summary>
        /// <param name="remaining">The remaining.</param>
        public void UpdateRemainingTime(TimeSpan remaining)
        {
            // This forwards each tick from the timer manager to listeners.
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
            // Expired set to true marks the slot as available again. The event lets the shop
            // manager raise OnVideoRewardAvaliable.
            Expired = true;
            OnPortionExpired?.Invoke(this, this);
        }
    }
}
