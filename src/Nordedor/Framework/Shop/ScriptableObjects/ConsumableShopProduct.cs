/*
 * A store product asset that grants currency rewards; the constructor marks it consumable, and
 * Rewards exposes the serialized list for code that works through IGameRewardsProduct.
 */
using Nordedor.Framework.Shop.Interfaces;
using UnityEngine;
using UnityEngine.Purchasing;
using Nordedor.Framework.Shop.ScriptableObjects.BuyActions;
using Nordedor.Framework.Currencies;


namespace Nordedor.Framework.Shop.ScriptableObjects
{
    
    [CreateAssetMenu(fileName = "ConsumableShopProduct", menuName = "Shop/Consumable Product", order = 2)]
    public class ConsumableShopProduct : ShopProduct, IGameRewardsProduct
    {
        public GameCurrencyRewards _GameRewards = new GameCurrencyRewards();

        public GameCurrencyRewards Rewards
        {
            get { return _GameRewards; }
        }
        
        public ConsumableShopProduct()
        {
            _ProductType = ProductType.Consumable;
        }
    }
}
