/*
 * Fills a reward card for a currency reward with no name, the amount written as "+ 50" for an
 * amount of 50, and the currency's icon. Any other RewardAmount type fails the cast.
 */
using _Scripts.Rewards;
using _Scripts.Players;
using UnityEngine;
using Nordedor.Framework.MetaRewards.Amounts;

namespace _Scripts.UI.Rewards
{
    public class CurrencyRewardPrefab : RewardPrefab
    {
        public override void SetupDetails(RewardAmount value, PlayerDetails player)
        {
            var currencyRewardAmount = (CurrencyRewardAmount) value;
                    RewardDetail.SetDetails(string.Empty,
                        $"+ {currencyRewardAmount.Amount}",
                        currencyRewardAmount.Currency.Icon);
        }
    }
}
