/*
 * Grants spell card rewards through the spell card service and fills in a random unlocked spell
 * card when a reward needs one.
 */
using System.Linq;
using _Scripts.Cards.Spells;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.MetaCards;
using Nordedor.Framework.MetaRewards.Amounts;
using UnityEngine;

namespace _Scripts.Rewards.RewardServices {
    [CreateAssetMenu(menuName = "Heroes/Rewards/Spell Reward Amount Service", fileName = "SpellCardAmountRewardService")]
    public class SpellCardAmountRewardService : ScriptableRewardAmountService<SpellCardRewardAmount>
    {
        public HeroesSpellCardService SpellCardService;
        public override void Claim(SpellCardRewardAmount reward)
        {
            // Resolves the card by id, converts it to its heroes card and adds the reward's Amount
            // of it.
            var card = SpellCardService.GetCard(reward.Card.Card.Id);
            var heroesCard = SpellCardService.GetHeroesCard(card);
            SpellCardService.AddHeroesCard(heroesCard, reward.Amount);
        }

        public override SpellCardRewardAmount GenerateIfNecesary(SpellCardRewardAmount amount)
        {
            // Prefers unlocked cards of the reward's rarity and falls back to all unlocked cards
            // when none match; the chosen card replaces Card on the same amount instance.
            var cards = SpellCardService.GetUnlockedCards().Where(x => x.Rarity == amount.Rarity).ToList();
            if (!cards.Any())
            {
                cards = SpellCardService.GetUnlockedCards();
            }
            amount.Card = SpellCardService.GetHeroSpell(cards.SelectRandom().Id).Spell;
            return amount;
        }
    }
}
