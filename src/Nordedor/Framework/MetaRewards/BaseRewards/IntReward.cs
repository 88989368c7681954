/*
 * Declares an integer-valued reward: IntValue carries the number, IntReward is the reward asset,
 * and IntRewardValue pairs the two through the generic RewardValue.
 */
using Nordedor.Framework.MetaRewards.Exceptions;
using UnityEngine;

namespace Nordedor.Framework.MetaRewards.BaseRewards
{
    [System.Serializable]
    public class IntRewardValue : RewardValue<IntValue, IntReward>
    {
        
    }
    [System.Serializable]
    public class IntValue : IRewardValueDetails
    {
        public int Value;
    }
    [CreateAssetMenu(fileName = "IntReward", menuName = "Meta Rewards/Int reward")]
    public class IntReward : ScriptableReward
    {   
        public bool IsGenerateed
        {
            get { return false; }
        }
    }
}
