/*
 * Reward category asset that carries only an icon for display.
 */
using Nordedor.Framework.MetaRewards.RewardChest;
using UnityEngine;

namespace Nordedor.Framework.MetaRewards
{
    [CreateAssetMenu(fileName = "RewardType", menuName = "Meta Rewards/Reward Type")]
    public class RewardType : ScriptableObject
    {
        public Sprite Icon;
    }
}
