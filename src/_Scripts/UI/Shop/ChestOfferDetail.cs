/*
 * Shows a chest offer: both overloads set the price and caption, the chest icon and a reward
 * summary. The type overload first asks ChestRewards for the shop chest of that type, using the
 * injected battle progress. The chest overload uses the given chest directly.
 */
using _Scripts.Game.Progress;
using _Scripts.Rewards.RewardServices;
using _Scripts.UI.Rewards;
using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.Currencies;
using Nordedor.Framework.MetaRewards.RewardChest;
using UnityEngine.UI;
using Zenject;

namespace _Scripts.UI.Shop
{
    public class ChestOfferDetail : OfferDetail
    {
        public Image             ChestImage;
        public ChestRewardsConfig ChestRewards;
        public RewardInfoPanel RewardInfo;

        [Inject] private BattleProgress playerProgress;
        
        
        public void SetChestOffer(RewardChestType product, CurrencyChange price, string offerName)
        {
            var heroesChest = ChestRewards.GetShopChest(product, playerProgress);
            SetPrice(price,offerName);
            ChestImage.sprite = product.Icon;
            // The icon comes from the type, while the reward counts come from the resolved chest.
            RewardInfo.Create(ChestRewards.GetRewardTypeCount(heroesChest));
        }
        
        public void SetChestOffer(RewardChest product, CurrencyChange price, string offerName)
        {
            SetPrice(price,offerName); 
            ChestImage.sprite = product.Type.Icon;
            RewardInfo.Create(ChestRewards.GetRewardTypeCount(product));
        }
        
    }
}
