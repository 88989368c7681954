/*
 * Chest with a type, plus two separate lists of reward values: static ones and generated ones.
 */
using System;
using System.Collections.Generic;

namespace Nordedor.Framework.MetaRewards.RewardChest
{
    public interface IRewardChest
    {
        RewardChestType Type { get; }
        /// <summary>
        /// Both lists use the same RewardValue type, so readers can't tell an entry's origin from
        /// its type and must pick the right property.
        /// </summary>
        List<RewardValue<IRewardValueDetails, IReward>> StaticValues { get; }
        List<RewardValue<IRewardValueDetails, IReward>> GeneratedValues { get; }
    }
}
