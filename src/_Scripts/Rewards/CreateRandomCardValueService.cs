/*
 * A reward service for card rewards that chooses between the unit card service and the spell card
 * service by comparing the reward's type with the two configured RewardType fields. Generate picks
 * a random unlocked card of the reward's rarity and stores its id in the value details. Claim
 * later looks that id up in the same service and adds one copy of the card. Generate returns null
 * when no unlocked card matches, or when the type is neither of the two.
 */
#region

using System.Linq;
using _Scripts.Cards;
using _Scripts.Cards.Spells;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.MetaRewards;
using UnityEngine;

#endregion

namespace _Scripts.Rewards
{
    [CreateAssetMenu(menuName = "Heroes/Cards/RandomCardReward Service")]
    public class CreateRandomCardValueService : ScriptableRewardService<CardRewardValueDetails, CardReward>
    {
        public HeroesCardUnitService CardService;
        public HeroesSpellCardService SpellCardService;
        
        public RewardType UnitCard;
        public RewardType SpellCard;

        /// <summary>
        /// The two checks are separate ifs, so a reward whose type matches neither configured type
        /// is ignored, and each matching claim adds exactly one copy.
        /// </summary>
        protected override void Claim(CardReward reward, CardRewardValueDetails details)
        {
            if (reward.Type==UnitCard)
            {
                var card = CardService.GetCard(details.CardId);
                CardService.AddHeroesCard(CardService.GetHeroesCard(card),1);
            }
            if (reward.Type==SpellCard)
            {
                var card = SpellCardService.GetCard(details.CardId);
                SpellCardService.AddHeroesCard(SpellCardService.GetHeroesCard(card),1);
            }
            
        }

        protected override RewardValue<CardRewardValueDetails, CardReward> Generate(CardReward reward)
        {
            if (reward.Type==UnitCard)
            {
                // Example: a Rare unit reward with three unlocked Rare units yields one of those
                // three ids at random; with none, control falls through to the null return.
                var allAvailable = CardService.GetUnlockedCards().Where(x => x.Rarity == reward.Rarity).ToList();
                if(allAvailable.Any())
                    return new CardRewardValue
                    {
                        Reward = reward,
                        Value = new CardRewardValueDetails
                        {
                            CardId = allAvailable.SelectRandom().Id
                        }
                    };
            }

            if (reward.Type == SpellCard)
            {
                var allAvailable = SpellCardService.GetUnlockedCards().Where(x => x.Rarity == reward.Rarity).ToList();
                if(allAvailable.Any())
                return new CardRewardValue
                {
                    Reward = reward,
                    Value = new CardRewardValueDetails
                    {
                        CardId = allAvailable.SelectRandom().Id
                    }
                };
            }

            return null;
        }
    }
}
