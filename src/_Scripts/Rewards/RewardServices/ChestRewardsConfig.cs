/*
 * Looks up reward chests configured per arena rank and turns a chest's configured rewards into
 * concrete reward amounts and display counters. Chest definitions sit in several rank-keyed lists
 * plus flat lists. Every id lookup searches their combined list and takes the first match.
 * Concrete rewards are cloned from the configuration, random ranges are rolled including the
 * maximum, and random cards or heroes are filled in through the reward service factory. Chest
 * selection reads the arena rank and chest progress from BattleProgress: rank 0 walks the tutorial
 * list, and higher ranks walk a repeating chest cycle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Game.Progress;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.Core.Threading;
using Nordedor.Framework.MetaRewards;
using Nordedor.Framework.MetaRewards.Amounts;
using Nordedor.Framework.MetaRewards.RewardChest;
using UnityEngine;
using Random = UnityEngine.Random;

namespace _Scripts.Rewards.RewardServices
{
    /// <summary>
    /// Asset holding every chest definition; its lists are filled in the inspector and only read by
    /// the methods below.
    /// </summary>
    [CreateAssetMenu(menuName = "Heroes/Rewards/Chest rewards")]
    public class ChestRewardsConfig : ScriptableRewardsConfig, IInspectable
    {
        public ScriptableRewardAmountServiceFactory RewardServiceFactory;
        public RewardTypes RewardTypes;
        /// <summary>
        /// One entry per arena rank; GetRewardChest takes from the matching entry the chest whose
        /// type fits the current cycle slot.
        /// </summary>
        public List<ChestRankRewards> ChestProgressRewards;
        /// <summary>
        /// Repeating order of chest types handed out from arena rank 1 on, indexed by the chest
        /// progress counter modulo its length; e.g. three types and a progress of 7 give slot 1.
        /// </summary>
        [BetterList] public List<RewardChestType> ChestCycle;
        [BetterList("{0}", "Chest.Type.Name")] public List<ChestRankRewards> KillerChest;
        [BetterList("{0}", "Chest.Type.Name")] public List<ChestRankRewards> SlayerChest;
        [BetterList("{0}", "Chest.Type.Name")] public List<ChestRankRewards> DailyChestsRewards;
        [BetterList("{0}", "Chest.Type.Name")] public List<ChestRankRewards> ShopChestsRewards;
        /// <summary>
        /// Indexed directly by battles won while the arena rank is 0, so every battles-won count
        /// reached at rank 0 needs an entry.
        /// </summary>
        [BetterList] public List<HeroesRewardChest> TutorialChests;
        [BetterList] public List<HeroesRewardChest> VideoRewardChests;
        [BetterList("{0}", "Chest.Type.Name")] public HeroesRewardChest[] AditionalChestDefinitions;
        /// <summary>
        /// Chest types that may offer double rewards, honoured only once the arena rank is at least
        /// 1.
        /// </summary>
        public List<RewardChestType> DoubleRewardsChests;

        /// <summary>
        /// Rebuilt on every access by joining progress, additional, killer, slayer, daily, shop,
        /// tutorial and video chests in that order. Distinct drops repeats of the same entry, but
        /// two different entries with the same chest id both stay and id lookups return the earlier
        /// one.
        /// </summary>
        private List<HeroesRewardChest> AllChests => ChestProgressRewards.SelectMany(x => x.Chests).ToList()
            .Joined(AditionalChestDefinitions)
            .Joined(KillerChest.SelectMany(x => x.Chests))
            .Joined(SlayerChest.SelectMany(x => x.Chests))
            .Joined(DailyChestsRewards.SelectMany(x => x.Chests))
            .Joined(ShopChestsRewards.SelectMany(x => x.Chests))
            .Joined(TutorialChests).Joined(VideoRewardChests)
            .Distinct().ToList();

        /// <summary>
        /// Returns an empty list when no configured chest has the given id.
        /// </summary>
        public List<RewardAmount> GetRewards(RewardChest chest)
        {
            var heroesChest = AllChests.FirstOrDefault(x => x.Chest.Id == chest.Id);
            return heroesChest == null ? new List<RewardAmount>() : GetRewards(heroesChest.Rewards);
        }

        public List<RewardAmount> GetRewards(HeroesRewardChest chest) => GetRewards(chest.Rewards);

        /// <summary>
        /// Builds the amounts in a fixed order: currency, unit cards, spell cards, heroes.
        /// </summary>
        public List<RewardAmount> GetRewards(MergedReward rewards)
        {
            var amounts = new List<RewardAmount>();
            amounts.AddRange(ProcessRewards(rewards.CurrencyReward));
            amounts.AddRange(ProcessRewards(rewards.UnitCardReward));
            amounts.AddRange(ProcessRewards(rewards.SpellCardReward));
            amounts.AddRange(ProcessRewards(rewards.HeroReward));
            return amounts;
        }

        public List<RewardTypeCount> GetRewardTypeCount(RewardChest chest)
        {
            var heroesChest = AllChests.FirstOrDefault(x => x.Chest.Id == chest.Id);
            return heroesChest == null
                ? new List<RewardTypeCount>()
                : GetRewardTypeCount(heroesChest.Rewards);
        }

        public List<RewardTypeCount> GetRewardTypeCount(int chestId)
        {
            var chest = AllChests.FirstOrDefault(x => x.Chest.Id == chestId);

            return chest == null
                ? new List<RewardTypeCount>()
                : GetRewardTypeCount(chest.Rewards);
        }

        public List<RewardTypeCount> GetRewardTypeCount(HeroesRewardChest rewards)
        {
            return GetRewardTypeCount(rewards.Rewards);
        }

        /// <summary>
        /// Appends counters into one shared list, one pass per reward group, in the same order as
        /// GetRewards.
        /// </summary>
        public List<RewardTypeCount> GetRewardTypeCount(MergedReward rewards)
        {
            var rewardTypeCounter = new List<RewardTypeCount>();
            GetRewardsCounts(rewards.CurrencyReward, rewardTypeCounter);
            GetRewardsCounts(rewards.UnitCardReward, rewardTypeCounter);
            GetRewardsCounts(rewards.SpellCardReward, rewardTypeCounter);
            GetRewardsCounts(rewards.HeroReward, rewardTypeCounter);
            return rewardTypeCounter;
        }


        /// <summary>
        /// Dispatches on the runtime type to the matching overload; any other RewardAmount subtype
        /// yields null.
        /// </summary>
        protected override RewardAmount ProcessReward(RewardAmount reward)
        {
            if (reward is CurrencyRewardAmount amount)
            {
                return ProcessReward(amount);
            }

            if (reward is SpellCardRewardAmount spellAmount)
            {
                return ProcessReward(spellAmount);
            }

            if (reward is UnitCardRewardAmount unitCardAmount)
            {
                return ProcessReward(unitCardAmount);
            }

            if (reward is HeroRewardAmount heroRewardAmount)
            {
                return ProcessReward(heroRewardAmount);
            }

            return null;
        }

        /// <summary>
        /// Works on a clone so the configured amount stays unchanged. Random.Range with integers
        /// excludes its upper bound, hence the +1: Min 10 and Max 20 can roll any value from 10 to
        /// 20.
        /// </summary>
        private CurrencyRewardAmount ProcessReward(CurrencyRewardAmount reward)
        {
            var result = (CurrencyRewardAmount) reward.Clone();
            if (result.IsRange)
            {
                result.Amount = Random.Range(reward.MinAmount, reward.MaxAmount + 1);
            }

            return result;
        }

        /// <summary>
        /// Rolls the amount the same way as currency, then for Random card types asks the factory's
        /// service for this amount to pick the card.
        /// </summary>
        private CardRewardAmount ProcessReward(CardRewardAmount reward)
        {
            var result = (CardRewardAmount) reward.Clone();
            if (result.IsRange)
            {
                result.Amount = Random.Range(reward.MinAmount, reward.MaxAmount + 1);
            }

            if (result.CardType == CardRewardType.Random)
            {
                // Any exception while picking the card drops the whole reward by returning null.
                try
                {
                    RewardServiceFactory.GetService(result).GenerateIfNecesary(result);
                }
                catch (Exception)
                {
                    return null;
                }
            }

            return result;
        }

        /// <summary>
        /// Same steps as the card overload: inclusive range roll, then a hero picked through the
        /// factory when the card type is Random, with null returned on any exception.
        /// </summary>
        private HeroRewardAmount ProcessReward(HeroRewardAmount reward)
        {
            var result = (HeroRewardAmount) reward.Clone();
            if (result.IsRange)
            {
                result.Amount = Random.Range(reward.MinAmount, reward.MaxAmount + 1);
            }

            if (result.CardType == CardRewardType.Random)
            {
                try
                {
                    RewardServiceFactory.GetService(result)
                        .GenerateIfNecesary(result);
                }
                catch (Exception)
                {
                    return null;
                }
            }

            return result;
        }

        /// <summary>
        /// Builds the key used to group rewards for display. Ids keep the groups apart: currencies
        /// use their type name's hash, spell cards 100 plus rarity value, unit cards 300 plus
        /// rarity value, heroes 5000; e.g. rarity value 2 gives 102 for a spell and 302 for a unit.
        /// Any other subtype throws.
        /// </summary>
        public override RewardTypeCount GetRewardTypeCount(RewardAmount reward)
        {
            if (reward is CurrencyRewardAmount amount)
            {
                return new RewardTypeCount
                {
                    Id = amount.Currency.Type.name.GetHashCode(),
                    Type = amount.Currency.Type,
                    AggregateId = amount.Currency.Type.name.GetHashCode()
                };
            }

            if (reward is SpellCardRewardAmount spellAmount)
            {
                // The explicit Rarity wins; CardRarity is the fallback when it is null.
                var rarity = spellAmount.Rarity == null ? spellAmount.CardRarity : spellAmount.Rarity;
                return new RewardTypeCount
                {
                    Id = 100 + rarity.Value,
                    Type = RewardTypes.SpellCardReward,
                    AggregateId = rarity.Value,
                    Decorations = new List<IRewardTypeDecoration>
                    {
                        new _Scripts.UI.Rewards.CardRarityColorDecorator(rarity)
                    }
                };
            }

            if (reward is UnitCardRewardAmount unitCardAmount)
            {
                var rarity = unitCardAmount.Rarity == null ? unitCardAmount.CardRarity : unitCardAmount.Rarity;
                return new RewardTypeCount
                {
                    Id = 300 + rarity.Value,
                    Type = RewardTypes.UnitCardReward,
                    AggregateId = rarity.Value,
                    Decorations = new List<IRewardTypeDecoration>
                    {
                        new _Scripts.UI.Rewards.CardRarityColorDecorator(rarity)
                    }
                };
            }

            if (reward is HeroRewardAmount heroRewardAmount)
            {
                // All heroes share one Id; the aggregate is the hero's rarity value, or 5000 when
                // no hero is set yet.
                return new RewardTypeCount
                {
                    Id = 5000,
                    Type = RewardTypes.HeroReward,
                    AggregateId = heroRewardAmount.Hero != null ? heroRewardAmount.Hero.Rarity.Value : 5000
                };
            }

            throw new ArgumentException("Wrong reward amount can`t determine RewardType");
        }

        /// <summary>
        /// Get specific chest for controllers for tutorial or progress chests
        /// </summary>
        public RewardChest GetRewardChest(BattleProgress progress, int slotsTaken)
        {
            // Four or more occupied slots means no chest is handed out.
            if (slotsTaken >= 4)
            {
                return null;
            }

            // Arena
            if (progress.Progress.ArenaProgres.ArenaRank > 0)
            {
                progress.LogChest();
                // Picks the chest of the current cycle position (the cycle repeats) from the rank's list; First throws
                // if that rank lacks a chest of the cycle type.
                return RankRewards(ChestProgressRewards, progress).Chests.First(x =>
                        x.Chest.Type == ChestCycle[progress.Progress.ChestProgress.ChestProgress % ChestCycle.Count])
                    .Chest;
            }

            // Rank 0: the tutorial list is indexed by battles won, so a count past its end throws.
            return TutorialChests[progress.Progress.BattlesWon].Chest;
        }

        public RewardChest GetChest(int chestId)
        {
            return AllChests.FirstOrDefault(x => x.Chest.Id == chestId)?.Chest;
        }

        /// <summary>
        /// Requires arena rank 1 or above and the chest's type listed in DoubleRewardsChests.
        /// </summary>
        public bool DoubleRewardsAvaliabe(RewardChest chest, BattleProgress progressProgress)
        {
            return progressProgress.Progress.ArenaProgres.ArenaRank >= 1 && DoubleRewardsChests.Contains(chest.Type);
        }

        public HeroesRewardChest GetHeroesChest(int chestId)
        {
            return AllChests.FirstOrDefault(x => x.Chest.Id == chestId);
        }

        /// <summary>
        /// Recognises killer and slayer chests by the type of the first chest in the first entry of
        /// each list, so both lists must be non-empty. Returns a random chest from the rank-matched
        /// entry, or null for any other type.
        /// </summary>
        public HeroesRewardChest GetFillerChest(BattleProgress progressProgress, RewardChestType chest)
        {
            if (chest == KillerChest.First().Chests.First().Chest.Type)
            {
                return RankRewards(KillerChest, progressProgress).Chests.SelectRandom();
            }

            if (chest == SlayerChest.First().Chests.First().Chest.Type)
            {
                return RankRewards(SlayerChest, progressProgress).Chests.SelectRandom();
            }

            return null;
        }

        /// <summary>
        /// Rank 0 or below takes the first entry; otherwise the entry with exactly that rank,
        /// falling back to the last one, so rank 7 with entries for ranks 1 to 5 gets whichever
        /// entry is last in the list.
        /// </summary>
        private ChestRankRewards RankRewards(List<ChestRankRewards> ranks, BattleProgress progressProgress)
        {
            if (progressProgress.Progress.ArenaProgres.ArenaRank <= 0)
            {
                return ranks.First();
            }

            return ranks.FirstOrDefault(x => x.Rank == progressProgress.Progress.ArenaProgres.ArenaRank) ??
                   ranks.Last();
        }

        /// <summary>
        /// First throws when the rank's entry has no chest of the requested type.
        /// </summary>
        public HeroesRewardChest GetShopChest(RewardChestType type, BattleProgress progressProgress)
        {
            return RankRewards(ShopChestsRewards, progressProgress).Chests.First(x => x.Chest.Type == type);
        }

        public IEnumerable<HeroesRewardChest> GetDailyRewards(BattleProgress progressProgress)
        {
            return RankRewards(DailyChestsRewards, progressProgress).Chests;
        }

        /// <summary>
        /// Returns the same video chests for every rank; the progress argument is not read.
        /// </summary>
        public IEnumerable<HeroesRewardChest> GetVideoRewards(BattleProgress progressProgress)
        {
            return VideoRewardChests;
        }

        /// <summary>
        /// Inspector button: groups all chests by id and logs each member of any group larger than
        /// one. Since Distinct runs first, only different entries sharing an id are reported, not
        /// one entry listed twice.
        /// </summary>
        [ShowAsButton]
        public void CheckDuplicatIds()
        {
            var chests = ChestProgressRewards.SelectMany(x => x.Chests).ToList()
                .Joined(AditionalChestDefinitions)
                .Joined(KillerChest.SelectMany(x => x.Chests))
                .Joined(SlayerChest.SelectMany(x => x.Chests))
                .Joined(DailyChestsRewards.SelectMany(x => x.Chests))
                .Joined(ShopChestsRewards.SelectMany(x => x.Chests))
                .Joined(VideoRewardChests)
                .Joined(TutorialChests).ToList().Distinct().ToList().GroupBy(x => x.Chest.Id);

            foreach (var chest in chests)
            {
                if (chest.Count() > 1)
                {
                    foreach (var heroesRewards in chest)
                    {
                        Log.Debug($"Duplicate Id {heroesRewards.Chest.Id} + {heroesRewards.name}", heroesRewards);
                    }
                }
            }
        }
    }
}
