/*
 * Finds the service registered for a reward asset by reference comparison with
 * RewardTypeService.RewardType, and throws when none is registered.
 */
using System;
using System.Linq;
using Nordedor.Framework.MetaRewards.BaseRewards;
using UnityEngine;

namespace Nordedor.Framework.MetaRewards
{
    [CreateAssetMenu(fileName = "RewardType", menuName = "Meta Rewards/Reward Service Factory")]
    public class ScriptableRewardServiceFactory : ScriptableObject, IRewardServiceFactory
    {
        public RewardTypeService[] Services;
        
        public IRewardService GetService(IReward reward)
        {
            if (Services.Any(x => x.RewardType == reward))
            {
                // If several entries match, the first one wins.
                return Services.First(x => x.RewardType == reward).Service;
            }
            throw new Exception("No reward service defined for " + reward.Name);
        }
    }
}
