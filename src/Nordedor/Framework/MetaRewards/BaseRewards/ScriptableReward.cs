/*
 * Reward asset implementing IReward: Name comes from the Unity object name, Type from the
 * serialized field.
 */
using Nordedor.Framework.Core.Serialization;
using UnityEngine;

namespace Nordedor.Framework.MetaRewards.BaseRewards
{
    public class ScriptableReward : ScriptableObject, IReward
    {
        [SerializeField] protected RewardType type;
        
        public string Name => name;
        public RewardType Type => type;
    }
}
