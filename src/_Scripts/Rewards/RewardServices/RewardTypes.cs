/*
 * Serializable bundle of the reward type assets for unit cards, spell cards, gems, gold and
 * heroes.
 */
using Nordedor.Framework.MetaRewards;

namespace _Scripts.Rewards.RewardServices
{
    [System.Serializable]
    public class RewardTypes
    {
        public RewardType UnitCardReward;
        public RewardType SpellCardReward;
        public RewardType GemsReward;
        public RewardType GoldReward;
        public RewardType HeroReward;
    }
}
