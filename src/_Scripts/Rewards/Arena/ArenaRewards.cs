/*
 * A config asset that maps arena ranks to merged rewards and expands them through a chest rewards
 * config.
 */
using System;
using System.Linq;
using _Scripts.Rewards.RewardServices;
using System.Collections.Generic;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.MetaRewards.Amounts;
using UnityEngine;

namespace _Scripts.Rewards.Arena
{
    [Serializable]
    public class ArenaRankRewards
    {
        public int Rank;

        public MergedReward Rewards;
    }

    [CreateAssetMenu(menuName = "Heroes/Arena/Rewards", fileName = "ArenaRankRewardsConfig")]
    public class ArenaRankRewardsConfig:ScriptableObject
    { 
        public ChestRewardsConfig RawardsConfig;
        [BetterList("Rank {0}", "Rank")]
        public List<ArenaRankRewards> RankRewards;


        public List<RewardAmount> GetRewards(int rank)
        {
            // A rank with no entry falls back to the last list entry; if entries for ranks 1 to 10
            // are listed in order, rank 12 gets rank 10's rewards. An empty list makes Last throw.
            var rankReward = RankRewards.FirstOrDefault(x => x.Rank == rank) ?? RankRewards.Last();
            return RawardsConfig.GetRewards(rankReward.Rewards);
            
        }

        public List<RewardTypeCount> GetRewardTypeCount(int rank)
        {
            // Uses the same rank fallback as GetRewards, so the counts match the rewards given.
            var rankReward = RankRewards.FirstOrDefault(x => x.Rank == rank) ?? RankRewards.Last();
            return RawardsConfig.GetRewardTypeCount(rankReward.Rewards);
        }
    }
}
