/*
 * Supporting reward types: a prefab mapping by reward class, conditional lists whose ConditionType
 * selects independent or single-pick rolls in ScriptableRewardsConfig, a base MonoBehaviour that
 * stores a reward and forwards it to its subclass, and a list wrapper.
 */
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core.ClassTypeReference;
using Nordedor.Framework.MetaRewards.Amounts;
using Nordedor.Framework.MetaRewards.RewardChest;
using UnityEngine;

namespace Nordedor.Framework.MetaRewards
{
    [System.Serializable]
    public class RewardTypePrefab
    {
        /// <summary>
        /// The attribute restricts the inspector choice to RewardAmount subclasses.
        /// </summary>
        [ClassExtends(typeof(RewardAmount))]
        public ClassTypeReference RewardType;
        public _Scripts.Rewards.RewardPrefab Prefab;
    }

    [System.Serializable]
    public class ConditionalReward<T> where T : RewardAmount
    {
        public ConditionType ConditionType;
        public List<T> Rewards;
    }
    
    public abstract class MonoReward<T> : MonoBehaviour where T : IRewardDetails
    {
        private IReward reward;
        public abstract void SetMonoDetails(IReward reward);
        public abstract void ClaimReward(IReward reward, bool silent);

        public void SetReward(IReward reward)
        {
            this.reward = reward;
            SetMonoDetails(this.reward);
        }
    }

    [System.Serializable]
    public class RewardsCollection
    {
        public List<IReward> Rewards;
        
        public RewardsCollection()
        {
            Rewards = new List<IReward>();
        }
        
        public RewardsCollection(params IReward[] rewards)
        {
            // The arguments are copied into a new list, so later changes to the array do not
            // affect Rewards.
            Rewards = rewards.ToList();
        }
        
        public RewardsCollection(IEnumerable<IReward> collection)
        {
            Rewards = collection.ToList();
        }
    }
}
