/*
 * Buy action for products that carry both a reward chest and currency rewards. Products lacking
 * either interface fail.
 */
using Nordedor.Framework.Currencies;
using Nordedor.Framework.MetaRewards;
using UnityEngine;

namespace Nordedor.Framework.Shop.ScriptableObjects.BuyActions
{
    public abstract class ProcessRewardChestAndCurrencyAction : BuyAction
    {
        public override bool ProcessPurchase(GameProduct product)
        {
            if (product is Interfaces.IRewardChestProduct chestProduct && product is Interfaces.IGameRewardsProduct rewardProduct)
            {
                // The && short-circuits: currency rewards are processed only when the chest step
                // succeeded. A chest already granted stays granted if the currency step then
                // fails.
                return ProcessRewards(product, chestProduct.RewardChest) && ProcessRewards(product, rewardProduct.Rewards);
            }

            return false;
        }

        public abstract bool ProcessRewards(GameProduct product, MetaRewards.RewardChest.RewardChestType chest);
        public abstract bool ProcessRewards(GameProduct product, GameCurrencyRewards rewards);
    }
}
