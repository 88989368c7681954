/*
 * Typed reward service base. ScriptableRewardServiceBase exposes interface-typed claim and
 * generate calls. ScriptableRewardService casts these to its R and T before calling the subclass's
 * Claim and Generate.
 */
using Nordedor.Framework.MetaRewards.BaseRewards;
using UnityEngine;

namespace Nordedor.Framework.MetaRewards
{
    public abstract class ScriptableRewardService<T,R> : ScriptableRewardServiceBase
        where T : IRewardValueDetails 
        where R : IReward
    {
        protected abstract void Claim(R reward, T details);
        protected abstract RewardValue<T,R> Generate(R reward);
        

        public override void ClaimReward(RewardValue<IRewardValueDetails, IReward> reward)
        {
            Claim((R) reward.Reward, (T)reward.Value);
        }

        public override RewardValue<IRewardValueDetails, IReward> GenerateValue(IReward reward)
        {
            // The generated typed value is converted back with GetBase, so callers see only
            // interface types.
            return Generate((R)reward).GetBase();
        }
    }

    public abstract class ScriptableRewardServiceBase : ScriptableObject, IRewardService
    {
        public abstract void ClaimReward(RewardValue<IRewardValueDetails, IReward> reward);
        public abstract RewardValue<IRewardValueDetails, IReward> GenerateValue(IReward reward);
    }
}
