/*
 * Buy-action asset for chest-only products. It asks ChestRewardsConfig for the shop chest matching
 * the bought chest type and the player's battle progress from GameContext, then takes that chest's
 * rewards. It opens ChestRewardPopup with those rewards and the chest type, and returns true
 * without checking either step.
 */
using Nordedor.Framework.Rewards;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.MetaRewards.RewardChest;
using Nordedor.Framework.Shop.ScriptableObjects;
using Nordedor.Framework.Shop.ScriptableObjects.BuyActions;
using _Scripts.Boothstrap;
using _Scripts.Rewards.RewardServices;
using _Scripts.Screens.Popups;
using UnityEngine;

namespace _Scripts.Shop.BuyActions
{ 
    [CreateAssetMenu(fileName = "RewardChestBuyAction", menuName = "In Game Shop/RewardChestBuyAction")]    
    public class RewardChestBuyAction : ProcessRewardChestAction
    {
        public ChestRewardsConfig ChestRewards;

        public override bool ProcessRewards(GameProduct product, RewardChestType chest)
        {
            var reward = ChestRewards.GetRewards(ChestRewards.GetShopChest(chest, SingletonMono<GameContext>.Instance.BattleProgress));
            SingletonMono<GameContext>.Instance._screenManager.ShowScreen<ChestRewardPopup>().WithParams(reward, chest);
            return true;
        }
        
    }
    
}
