/*
 * Serializable list of reward portions plus the index of the active one.
 */
using System;
using System.Collections.Generic;

namespace _Scripts.Rewards.TimedRewards
{
    [Serializable]
    public struct TImedRewardsData
    {
        public List<RewardPortionData> Portions;
        public int ActivePortion;
    }
}
