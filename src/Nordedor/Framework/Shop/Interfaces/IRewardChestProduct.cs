/*
 * Product contract that exposes the RewardChestType it grants.
 */
using Nordedor.Framework.MetaRewards.RewardChest;
using UnityEngine;

namespace Nordedor.Framework.Shop.Interfaces
{
    public interface IRewardChestProduct
    {
        RewardChestType RewardChest { get; }
    }
}
