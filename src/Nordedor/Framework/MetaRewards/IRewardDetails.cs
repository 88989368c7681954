/*
 * Read-only reward name and RewardType.
 */
using System;

namespace Nordedor.Framework.MetaRewards
{
    public interface IRewardDetails
    {
        string Name { get; }
        RewardType Type { get; }
    }
}
