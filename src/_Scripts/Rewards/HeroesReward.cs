/*
 * A plain ScriptableReward asset with no extra members, created from the Heroes/Rewards asset
 * menu.
 */
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.MetaCards;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.MetaRewards.BaseRewards;
using Nordedor.Framework.MetaRewards.RewardChest;
using UnityEngine;

namespace _Scripts.Rewards
{
    [CreateAssetMenu(menuName = "Heroes/Rewards/Heroes Reward")]
    public class HeroesReward : ScriptableReward
    {
    }
}
