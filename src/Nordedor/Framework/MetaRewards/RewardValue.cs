/*
 * Pairs a reward with its value details and converts between the typed form and the
 * interface-typed form used by reward services.
 */
using System;
using Nordedor.Framework.MetaRewards.BaseRewards;
using UnityEngine;

namespace Nordedor.Framework.MetaRewards
{
    [System.Serializable]
    public class RewardValue<T,R> : RewardValueBase where T : IRewardValueDetails where R : IReward
    {
        public R Reward;
        public T Value;

        public virtual RewardValue<IRewardValueDetails,IReward> GetBase()
        {
            return new RewardValue<IRewardValueDetails, IReward>()
            {
                Reward = Reward as IReward,
                Value = Value as IRewardValueDetails
            };
        }

        public virtual void ToConcrete(RewardValue<IRewardValueDetails, IReward> value)
        {
            // These casts throw InvalidCastException when the base value holds types other than R
            // and T.
            Reward = (R) value.Reward;
            Value = (T) value.Value;
        }
    }

    [System.Serializable]
    public class RewardValueBase
    {
        public RewardValueType ValueType;
    }
}
