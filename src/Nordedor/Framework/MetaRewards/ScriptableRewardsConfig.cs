/*
 * Base for reward config assets that roll reward amounts from conditional lists and estimate
 * minimum and maximum counts per reward type. ProcessRewards either rolls each entry on its own
 * probability or picks one entry by weighted selection. Results pass through the subclass's
 * ProcessReward, where null drops them, and card rewards are merged by card id. GetRewardsCounts
 * builds ranges for the same lists, summing entries that share a RewardTypeCount Id.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Rewards;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Randomization;
using Nordedor.Framework.MetaRewards.Amounts;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Nordedor.Framework.MetaRewards
{
    public abstract class ScriptableRewardsConfig : ScriptableObject
    {
        protected abstract RewardAmount ProcessReward(RewardAmount reward);

        public abstract RewardTypeCount GetRewardTypeCount(RewardAmount reward);
        
        protected List<RewardAmount> ProcessRewards<T>(ConditionalReward<T> rewardCollection) where T : RewardAmount
        {
            var result = new List<RewardAmount>();
            if (rewardCollection.ConditionType == ConditionType.Independent)
            {
                foreach (var reward in rewardCollection.Rewards)
                {
                    // Only probabilities strictly between 0 and 100 percent are rolled.
                    if (reward.Probability > 0 && reward.Probability < 100)
                    {
                        // The roll has two-decimal resolution: 12.5 percent becomes 1250, and
                        // Random.Range(0, 10001) returns 0 to 10000, so the entry passes on 1251
                        // of 10001 outcomes.
                        if (Random.Range(0, 10001) <= (int)(reward.Probability * 100))
                        {
                            var processedReward = ProcessReward(reward);
                            if (processedReward != null)
                            {
                                result.Add(processedReward);
                            }
                        }
                    }
                    else
                    {
                        var processedReward = ProcessReward(reward);
                        if (processedReward != null)
                        {
                            result.Add(processedReward);
                        }
                    }
                }
            }
            else
            {
                // Weights are percentages divided by 100, so 30 becomes 0.3; the chosen entry is
                // read from the selector's Value.
                var selectedItem = ProbabilityItemSelector.Select(rewardCollection.Rewards
                    .Select(x => new ProbabilityItem<T>(x, x.Probability / 100f)).ToArray()).Value;
                var processedReward = ProcessReward(selectedItem);
                if (processedReward != null)
                {
                    result.Add(processedReward);
                }
            }

            // Merging applies when T is CardRewardAmount or derives from it.
            if (typeof(CardRewardAmount).IsAssignableFrom(typeof(T)))
            {
                var cards = new List<CardRewardAmount>();
                // Non-card results become null and are skipped. The first result for each CardId
                // absorbs the Amount of later ones, so cards 5 x2 and 5 x3 become card 5 x5.
                foreach (var cardReward in result.Select(x => x as CardRewardAmount))
                {
                    if (cardReward != null)
                    {
                        if (cards.Any(c => c.CardId == cardReward.CardId))
                        {
                            cards.First(x => x.CardId == cardReward.CardId).Amount += cardReward.Amount;
                        }
                        else
                        {
                            cards.Add(cardReward);
                        }
                    }
                }

                return cards.Select(x => x as RewardAmount).ToList();
            }

            return result;
        }
        
        protected void GetRewardsCounts<T>(ConditionalReward<T> rewardCollection,
            List<RewardTypeCount> counts) where T : RewardAmount
        {
            // An empty list adds nothing; Aggregate without a seed would throw on an empty
            // sequence.
            if (!rewardCollection.Rewards.Any())
                return;
            
            if (rewardCollection.ConditionType == ConditionType.Independent)
            {
                foreach (var reward in rewardCollection.Rewards)
                {
                    if (reward.Probability > 0 && reward.Probability < 100)
                    {
                        // A chance-based entry may not drop, so its minimum is set to 0.
                        AddCount(counts, reward, 0);
                    }
                    else
                    {
                        AddCount(counts, reward, -1);
                    }
                }
            }
            else
            {
                // For single-pick lists, only the entry with the highest range maximum counts,
                // with its full range; on ties the earlier entry stays.
                var reward = rewardCollection.Rewards.Aggregate((max, x) =>
                    max == null || x.Range.Y() > max.Range.Y() ? x : max);
                AddCount(counts, reward, -1);
            }
        }

        private void AddCount<T>(List<RewardTypeCount> counts, T reward, int minRangeOvveride = -1) where T : RewardAmount
        {
            RewardTypeCount count = GetRewardTypeCount(reward);
            // -1 means the entry's own range minimum is used; any other value replaces it.
            count.MinAmount = minRangeOvveride != -1 ? minRangeOvveride : reward.Range.X();
            count.MaxAmount = reward.Range.Y();
            
            // Entries with the same Id are summed, so ranges 1..3 and 0..2 give 1..5.
            if (counts.Any(x => x.Id == count.Id))
            {
                RewardTypeCount typeCount = counts.First(x => x.Id == count.Id);
                typeCount.MaxAmount += count.MaxAmount;
                typeCount.MinAmount += count.MinAmount;
            }
            else
            {
                counts.Add(count);
            }
        }
    }
}
