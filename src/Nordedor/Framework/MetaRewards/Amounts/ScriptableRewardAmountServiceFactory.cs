/*
 * Finds a reward's service by scanning the entries in array order and taking the first one whose
 * type the reward is an instance of.
 */
using System.Linq;
using UnityEngine;

namespace Nordedor.Framework.MetaRewards.Amounts
{
    [CreateAssetMenu(fileName = "RewardType", menuName = "Meta Rewards/Reward Amount Service Factory")]
    public class ScriptableRewardAmountServiceFactory : ScriptableObject
    {
        public RewardAmountTypeService[] Services;

        /// <summary>
        /// Subclasses match base-type entries, and no match returns null.
        /// </summary>
        public IRewardAmountService GetService(RewardAmount reward) =>
            Services.FirstOrDefault(x => x.RewardType.Type.IsInstanceOfType(reward))?.Service;
    }
}
