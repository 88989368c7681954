/*
 * Shop buy-action asset that handles both reward kinds a product can grant. Currency rewards are
 * credited straight to their currencies. Chest rewards are resolved from the chest config at the
 * player's current battle progress and shown in a chest reward popup. Both overloads return true
 * without checking the outcome of their calls.
 */
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.MetaRewards.RewardChest;
using Nordedor.Framework.Shop.ScriptableObjects;
using Nordedor.Framework.Shop.ScriptableObjects.BuyActions;
using Nordedor.Framework.Currencies;
using _Scripts.Boothstrap;
using _Scripts.Rewards.RewardServices;
using _Scripts.Screens.Popups;
using UnityEngine;

namespace _Scripts.Shop.BuyActions
{ 
    [CreateAssetMenu(fileName = "ProcessCurrencyAndChestBuyAction", menuName = "Shop/Buy Actions/ProcessCurrencyAndChestBuyAction")]    
    public class ProcessCurrencyAndChestBuyAction : ProcessRewardChestAndCurrencyAction
    {
        /// <summary>
        /// Config asset that picks the shop chest for a chest type and progress, then yields that
        /// chest's rewards; the chest overload dereferences it directly.
        /// </summary>
        public ChestRewardsConfig ChestRewards;

        public override bool ProcessRewards(GameProduct product,GameCurrencyRewards rewards)
        {
            foreach (var reward in rewards.Rewards)
            {
                reward.Currency.Value += reward.Value;
            }
            return true;
        }
        
        public override bool ProcessRewards(GameProduct product, RewardChestType chest)
        {
            var reward = ChestRewards.GetRewards(ChestRewards.GetShopChest(chest, SingletonMono<GameContext>.Instance.BattleProgress));
            SingletonMono<GameContext>.Instance._screenManager.ShowScreen<ChestRewardPopup>().WithParams(reward, chest);
            return true;
        }
        
    }
    
}
