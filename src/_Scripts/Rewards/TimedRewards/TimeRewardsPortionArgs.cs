using System;

namespace _Scripts.Rewards.TimedRewards
{
    /// <summary>
    /// Arguments for reward portions
    /// </summary>
    public class TimeRewardsPortionArgs
    {
        /// <summary>
        /// This pairs a portion with its position in the list.
        /// </summary>
        public int Index;
        public TimedRewardPortion Portion;
    }
}
