/*
 * A store product asset that grants both a reward chest and currency rewards, exposing each
 * through its interface property. The constructor marks it consumable, so it can be bought
 * repeatedly.
 */
using Nordedor.Framework.Currencies;
using Nordedor.Framework.MetaRewards.RewardChest;
using Nordedor.Framework.Shop.Interfaces;
using Nordedor.Framework.Shop.ScriptableObjects.BuyActions;
using UnityEngine;
using UnityEngine.Purchasing;


namespace Nordedor.Framework.Shop.ScriptableObjects
{
    [CreateAssetMenu(fileName = "ConsumableShopProduct", menuName = "Shop/Products/ChestAndCurrencyShopProduct", order = 2)]
    public class ChestAndCurrencyShopProduct : ShopProduct, IGameRewardsProduct, IRewardChestProduct
    {
        public RewardChestType Chest;
        
        /// <summary>
        /// Initialized inline so a new asset never has null rewards.
        /// </summary>
        public GameCurrencyRewards _GameRewards = new GameCurrencyRewards();

        /// <summary>
        /// Exposes the serialized field for code that works through IGameRewardsProduct.
        /// </summary>
        public GameCurrencyRewards Rewards
        {
            get { return _GameRewards; }
        }
        
        public RewardChestType RewardChest
        {
            get { return Chest; }
        }

        public ChestAndCurrencyShopProduct()
        {
            _ProductType = ProductType.Consumable;
        }
    }
}
