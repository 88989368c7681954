/*
 * Buy action for products carrying a reward chest. It passes the chest to ProcessRewards and
 * returns false for products that do not implement IRewardChestProduct.
 */
using Nordedor.Framework.MetaRewards;
using UnityEngine;

namespace Nordedor.Framework.Shop.ScriptableObjects.BuyActions
{
    public abstract class ProcessRewardChestAction : BuyAction
    {
        public override bool ProcessPurchase(GameProduct product)
        {
            if (product is Interfaces.IRewardChestProduct chestProduct)
            {
                return ProcessRewards(product, chestProduct.RewardChest);
            }

            return false;
        }

        public abstract bool ProcessRewards(GameProduct product, MetaRewards.RewardChest.RewardChestType chest);
    }
}
