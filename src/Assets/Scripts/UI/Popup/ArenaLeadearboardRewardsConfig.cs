/*
 * Asset that maps an arena rank to its leaderboard reward table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;

namespace Assets.Scripts.UI.Popup
{
    [CreateAssetMenu(fileName = "ArenaLeadearboardRewardsConfig", menuName = "Heroes/Arena/League/ArenaLeadearboardRewardsConfig")]
    public class ArenaLeadearboardRewardsConfig : ScriptableObject
    {
        public List<ArenaRankLeaderboardRewards> RankRewardRanges;

        public RangeBasedRewards GetRewards(int arenaRanak)
        {
            // Takes the first entry whose Rank matches, or else the last entry in list order,
            // which is not necessarily the highest rank. For example, entries 1, 2, 3 and rank 7
            // give entry 3's rewards. An empty list makes Last throw.
            return (RankRewardRanges.FirstOrDefault(x => x.Rank == arenaRanak) ?? RankRewardRanges.Last()).LeaderboardRankRewards;
        }
    }

    [Serializable]
    public class ArenaRankLeaderboardRewards
    {
        public int Rank;
        public RangeBasedRewards LeaderboardRankRewards;
    }
}
