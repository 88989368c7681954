/*
 * Maps reward amounts to UI prefabs by testing each amount against the reward types listed in
 * Prefabs.
 */
using System.Linq;
using System.Reflection;
using Nordedor.Framework.UI.Services;
using UnityEngine;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.MetaRewards.Amounts;

namespace _Scripts.Rewards.RewardServices {
    [CreateAssetMenu(menuName = "Heroes/Rewards/RewardPrefab Service")]
    public class RewardPrefabService : ScriptableObject
    {
        public RewardTypePrefab[] Prefabs;

        /// <summary>
        /// The first entry whose type accepts the reward wins, so list order decides; null when
        /// none match.
        /// </summary>
        public RewardPrefab GetRewardPrefab(RewardAmount reward)
        {
            return Prefabs
                .FirstOrDefault(x => x.RewardType.Type.IsInstanceOfType(reward))?.Prefab;
        }

        public float GetRewardPrefabWidth() {
            return 450;
        }
    }
}
