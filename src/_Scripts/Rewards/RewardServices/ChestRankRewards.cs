/*
 * Inspector-editable entry that pairs a rank number with a list of reward chests.
 */
using System.Collections.Generic;
using Nordedor.Framework.Core.EditorAtributes;

namespace _Scripts.Rewards.RewardServices
{
    [System.Serializable]
    public class ChestRankRewards
    {
        public int Rank;
        [BetterList]
        public List<HeroesRewardChest> Chests;
    }
}
