/*
 * Claims a RewardAmount, and can produce a generated amount from one.
 */
using UnityEngine;

namespace Nordedor.Framework.MetaRewards.Amounts
{
    public interface IRewardAmountService
    {
        void Claim(RewardAmount reward);
        RewardAmount GenerateIfNecesary(RewardAmount amount);
    }
}
