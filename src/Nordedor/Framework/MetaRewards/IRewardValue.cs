using System;
using Nordedor.Framework.MetaRewards.BaseRewards;

namespace Nordedor.Framework.MetaRewards
{
    /// <summary>
    /// Represents a concereted reward value.
    /// </summary>
    public interface IRewardValue
    {
        /// <summary>
        /// The reward definition that this value belongs to.
        /// </summary>
        IReward Reward { get; }
        /// <summary>
        /// The concrete details generated for the reward.
        /// </summary>
        IRewardValueDetails Value { get; }
        /// <summary>
        /// Tells how Value should be read.
        /// </summary>
        RewardValueType ValueType { get; }
    }
}
