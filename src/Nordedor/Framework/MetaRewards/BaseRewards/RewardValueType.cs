/*
 * Abstract asset base whose subclasses tag reward values through RewardValueBase.ValueType.
 */
using UnityEngine;

namespace Nordedor.Framework.MetaRewards.BaseRewards
{
    [CreateAssetMenu(fileName = "RewardValueType", menuName = "Meta Rewards/Reward Value Type")]
    public abstract class RewardValueType : ScriptableObject
    {
        
    }
}
