/*
 * An in-game product, priced in a game currency, that grants a reward chest, exposed to code that
 * works through IRewardChestProduct.
 */
using Nordedor.Framework.MetaRewards.RewardChest;
using Nordedor.Framework.Shop.Interfaces;
using UnityEngine;

namespace Nordedor.Framework.Shop.ScriptableObjects
{
    [CreateAssetMenu(fileName = "InGameChestProduct", menuName = "Ingame Shop/InGameChestProduct")]
    public class InGameChestProduct : InGameProduct, IRewardChestProduct
    {
        public RewardChestType Chest;
        
        public RewardChestType RewardChest
        {
            get { return Chest; }
        }
    }
}
