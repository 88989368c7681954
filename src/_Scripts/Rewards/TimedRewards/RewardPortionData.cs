/*
 * Serializable state of one timed reward portion: index, reward id, and claimed, expired and
 * active flags.
 */
using Nordedor.Framework.Core.Serialization;
using System;


namespace _Scripts.Rewards.TimedRewards
{
    [Serializable]
    public struct RewardPortionData
    {
        public int Index;
        public int RewardId;
        /// <summary>
        /// Claimed, Expired and Active are independent bools, so any combination can be stored.
        /// </summary>
        public bool Claimed;
        public bool Expired;
        public bool Active;
    }

}
