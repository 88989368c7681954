/*
 * Buy-action asset for currency-only products: each reward entry's value is added to its
 * currency's Value, and the method returns true even when the reward list is empty.
 */
using Nordedor.Framework.Shop.ScriptableObjects.BuyActions;
using Nordedor.Framework.Currencies;
using UnityEngine;
using Nordedor.Framework.Shop.ScriptableObjects;

namespace _Scripts.Shop.BuyActions
{ 
    [CreateAssetMenu(fileName = "ProcessCurrencyBuyAction", menuName = "In Game Shop/ProcessCurrencyBuyAction")]    
    public class ProcessCurrencyBuyAction : ProcessRewardsBuyAction
    {
        public override bool ProcessRewards(GameProduct product,GameCurrencyRewards rewards)
        {
            foreach (var reward in rewards.Rewards)
            {
                reward.Currency.Value += reward.Value;
            }
            return true;
        }
        
    }
    
}
