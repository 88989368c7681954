/*
 * Fills a card collection screen. Init hands the owned unit, spell and hero cards to their own
 * panels, and the three lists of not-owned cards to the locked panels. The three click methods
 * only ask the navigation panel to switch view. Nothing is cached here, so each call to Init
 * pushes fresh data to the child panels.
 */
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards;
using _Scripts.Cards.Spells;
using _Scripts.UI.FightDetailPopup;
using UnityEngine;

namespace _Scripts.UI.Cards
{
    public class AllCardsPanel : MonoBehaviour
    {
        public UnitArmyCardPanel UnitCards;
        public PlayerSpellLibraryPanel SpellCards;
        public PlayerHeroesPanel HeroCards;
        public LockedCardsPanel LockedUnits, LockedSpells, LockedHeroes;
        public FightDetailNavigationPanel CardNavigation;
        public float RowSpacing;
        public void Init(List<ArmyStackCard> unitCards, List<HeroesSpellCard> spellCards, List<CardsPlayerHero> heroes, List<UnOwnedCard> remainigUnits, List<UnOwnedCard> remainingSpells, List<UnOwnedCard> unownedHeroes)
        {
            UnitCards.Init(unitCards);
            SpellCards.Init(spellCards);
            HeroCards.Init(heroes);
            // Select(x => x).ToList() gives each locked panel a new list, so later adds or removes
            // in the caller's list don't reach it.
            LockedUnits.Init(remainigUnits.Select(x => x).ToList());
            LockedSpells.Init(remainingSpells.Select(x => x).ToList());
            LockedHeroes.Init(unownedHeroes.Select(x => x).ToList());
        }

        public void ArmyClick()
        {
            CardNavigation.NavigateArmy();
        }
        public void SpellClick()
        {
            CardNavigation.NavigateSpell();
        }
        public void HeroesClick()
        {
            CardNavigation.NavigateHeroes();
        }
    }
}
