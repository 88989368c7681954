/*
 * A serializable reward value that pairs a CardReward with details holding the chosen card id and
 * a count.
 */
#region

using System;
using Nordedor.Framework.MetaRewards;
using UnityEngine;

#endregion

namespace _Scripts.Rewards
{
    [Serializable]
    public class CardRewardValue : RewardValue<CardRewardValueDetails, CardReward>
    {
    }


    public class CardRewardValueDetails : IRewardValueDetails
    {
        public int CardId;
        public int Count;
    }
}
