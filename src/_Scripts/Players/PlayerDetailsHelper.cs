/*
 * Static converters between a CardsPlayerHero and its HeroDetails record, in which units and
 * spells are referenced by card id. Loading does not recreate units or spells; it picks them from
 * the player's existing army and spell list, so those must already hold every referenced card.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards;
using _Scripts.Cards.Spells;
using _Scripts.Heroes;
using _Scripts.Spells;
using _Scripts.Units;
using _Scripts.Utils;
using antilunchbox;

namespace _Scripts.Players
{
    public static class PlayerDetailsHelper
    {
        public static HeroDetails ConvertHeroToData(CardsPlayerHero hero)
        {
            // Each unit's saved Index comes from StackPositions keyed by card id; a stack whose id
            // is missing there makes the indexer throw.
            return new HeroDetails()
            {
                HeroName = hero.Hero.name,
                Level = hero.Level,
                Experience = hero.Experience,
                Stats = hero.Hero.Stats,
                StatsToDistribute = hero.StatsToDistribute,
                CurrentMana = hero.CurrentMana,
                Spells = hero.Spells.Collection.Select(x => x.Spell.Card.Id).ToList(),
                Units = hero.Units.Army.Select(x => new CardPosition()
                {
                    CardId = x.UnitTemplate.Card.Id,
                    Index = hero.StackPositions[x.UnitTemplate.Card.Id]
                }).ToList()
            };
        }

        public static CardUnitStack ConvertDataToStack(CardStack data, HeroesCardUnitService cardService)
        {
            // Count is the saved amount, while MaxCount is read from the card's dynamic stats.
            return new CardUnitStack()
            {
                UnitTemplate = cardService.GetUnitTemplate(data.CardId),
                Count = data.Count,
                MaxCount = cardService.GetCardDynamicStats(data.CardId).Count
            };
        }

        public static CardsPlayerHero ConvertDataToHero(HeroDetails hero, UnitCardArmy playerArmy, List<DynamicHeroSpell> playerSpells)
        {
            Hero myHero = Singleton<HeroesScriptableObjectsLoader>.Instance.Get<Hero>(hero.HeroName).Clone();
            myHero.Stats = hero.Stats;

            // First throws when a saved card id has no stack in playerArmy.
            var units = new UnitCardArmy(hero.Units.Select(x => playerArmy.Army.First(c => c.UnitTemplate.Card.Id == x.CardId)));
            // ToDictionary throws if the saved units repeat a card id.
            return new CardsPlayerHero()
            {
                Hero = myHero,
                Level = hero.Level,
                Experience = hero.Experience,
                StatsToDistribute = hero.StatsToDistribute,
                Units = units,
                CurrentMana = hero.CurrentMana,
                Spells = new SpellBook(hero.Spells.Select(x => playerSpells.First(c => c.Spell.Card.Id == x))),
                StackPositions = hero.Units.ToDictionary(x => x.CardId, y => y.Index)
            };
        }
    }
}
