/*
 * Closed, non-generic form of RewardValue using the interface types, for serialization.
 */
using Nordedor.Framework.MetaRewards.BaseRewards;
using UnityEngine;

namespace Nordedor.Framework.MetaRewards.RewardChest
{
    [System.Serializable]
    public class RewardValueSerializable : RewardValue<IRewardValueDetails, IReward>
    {
    }
}
