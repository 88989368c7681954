/*
 * Claims currency rewards by adding the amount to the reward's currency value. Generation
 * overwrites the amount with a random draw from its minimum and maximum, changing and returning
 * the same instance.
 */
using System;
using Nordedor.Framework.Audio;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.MetaRewards.Amounts;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _Scripts.Rewards.RewardServices {
    [CreateAssetMenu(menuName = "Heroes/Rewards/Currency Reward Amount Service", fileName = "CurrencyAmountRewardService")]
    public class CurrencyAmountRewardService : ScriptableRewardAmountService<CurrencyRewardAmount>
    {
        public override void Claim(CurrencyRewardAmount reward)
        {
            reward.Currency.Value += reward.Amount;
        }

        public override CurrencyRewardAmount GenerateIfNecesary(CurrencyRewardAmount amount)
        {
            amount.Amount = Random.Range(amount.MinAmount, amount.MaxAmount);
            return amount;
        }
    }
}
