/*
 * Untyped base so service assets can be stored and called without knowing their amount type.
 */
using UnityEngine;

namespace Nordedor.Framework.MetaRewards.Amounts
{
    public abstract class ScriptableRewardAmountServiceBase : ScriptableObject, IRewardAmountService
    {
        public abstract void Claim(RewardAmount reward);
        public abstract RewardAmount GenerateIfNecesary(RewardAmount amount);
    }
}
