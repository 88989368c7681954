using System;

namespace Nordedor.Framework.MetaRewards
{
    /// <summary>
    /// Defines a reward object.
    /// </summary>
    public interface IReward
    {
        /// <summary>
        /// Name that identifies the reward.
        /// </summary>
        string Name { get; }
        RewardType Type { get; }
    }
}
