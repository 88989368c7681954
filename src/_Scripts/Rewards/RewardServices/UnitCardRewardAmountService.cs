/*
 * A reward service for unit cards. GenerateIfNecesary picks a random unlocked card, filtered first
 * by the reward's rarity and then by fraction, and Claim adds the chosen card in the reward's
 * amount. Init must supply PlayerDetails before a reward without fractions is generated, because
 * the fallback fraction filter reads the player's highest arena reached.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards;
using _Scripts.Fractions;
using _Scripts.Players;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.MetaRewards.Amounts;
using UnityEngine;

namespace _Scripts.Rewards.RewardServices
{


    [CreateAssetMenu(menuName = "Heroes/Rewards/Unit Reward Amount Service", fileName = "UnitCardRewardAmountService")]
    public class UnitCardRewardAmountService : ScriptableRewardAmountService<UnitCardRewardAmount>, IPlayerDetailsInjector
    {
        public HeroesCardUnitService CardService;
        [BetterList("Rank {0}", "Rank")]
        public List<RankCardFractions> RankUnlockFractions;
        private PlayerDetails playerDetails;
        public void Init(PlayerDetails details)
        {
            playerDetails = details;
        }
        

        public override void Claim(UnitCardRewardAmount reward)
        {
            var chosenCard = reward.Card.Card;
            var card =CardService.GetHeroesCard(chosenCard);
            CardService.AddHeroesCard(card,reward.Amount);
        }
        public override UnitCardRewardAmount GenerateIfNecesary(UnitCardRewardAmount amount)
        {

            var filteredByRarity = CardService.GetUnlockedCards().Where(x => x.Rarity == amount.Rarity).ToList();

            // If no unlocked card has the requested rarity, the rarity filter is dropped and every
            // unlocked card becomes eligible.
            if (!filteredByRarity.Any())
            {
                filteredByRarity = CardService.GetUnlockedCards();
            }

            // Fractions set on the reward take priority; otherwise they come from the highest
            // arena rank the player has reached.
            var chosenCard = amount.Fractions != null && amount.Fractions.Any()
                ? filteredByRarity.Where(x=>amount.Fractions.Contains(x.Fraction)).ToList().SelectRandom()
                : filteredByRarity.Where(x=>GetArenaRankFractions(playerDetails.BattleProgress.Progress.ArenaProgres.MaxArenaReached).Contains(x.Fraction)).ToList().SelectRandom();
            amount.Card =CardService.GetUnitTemplate(chosenCard.Id);
            return amount;
        }

        public List<Fraction> GetArenaRankFractions(int maxRankReached)
        {
            // Ranks without an entry fall back to the last configured entry.
            return (RankUnlockFractions.FirstOrDefault(x => x.Rank == maxRankReached) ?? RankUnlockFractions.Last()).UnlockFractions;
        }
    }

    

}
