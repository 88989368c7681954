/*
 * Buy action for products with currency rewards. It hands the rewards to ProcessRewards and
 * returns false for products that do not implement IGameRewardsProduct.
 */
using Nordedor.Framework.Currencies;

namespace Nordedor.Framework.Shop.ScriptableObjects.BuyActions
{
    public abstract class ProcessRewardsBuyAction : BuyAction
    {
        public override bool ProcessPurchase(GameProduct product)
        {
            if (product is Interfaces.IGameRewardsProduct rewardsProduct)
            {
                return ProcessRewards(product, rewardsProduct.Rewards);
            }

            return false;
        }

        public abstract bool ProcessRewards(GameProduct product, GameCurrencyRewards rewards);
    }
}
