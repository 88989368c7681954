/*
 * Answers which spell, unit and hero cards exist and which of them the player has unlocked, using
 * ranked unlock lists held on this asset. The all-card queries read assets from the
 * HeroesScriptableObjectsLoader singleton. The unlock queries take every ArenaRankCards entry
 * whose Rank is at or below the player's highest arena reached, and flatten its cards. The
 * ConstructUnOwned overloads wrap a card in an UnOwnedCard and, when some rank lists it, record
 * that rank and whether it has been reached. The highest arena comes from BattleProgress, which is
 * injected or else resolved from the game container on first use.
 */
using System.Collections.Generic;
using System.Linq;
using antilunchbox;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.EditorAtributes;
using UnityEngine;
using Zenject;
using _Scripts.Boothstrap;
using _Scripts.Cards.Spells;
using _Scripts.Game.Progress;
using _Scripts.Heroes;
using _Scripts.Spells;
using _Scripts.UI.Cards;
using _Scripts.Units;
using _Scripts.Utils;

namespace _Scripts.Cards
{
    [CreateAssetMenu(menuName = "Heroes/Card/Reository", fileName = "CardRepository")]
    public class CardRepository : ScriptableObject
    {
        /// <summary>
        /// Each entry lists the units, spells and heroes granted at one arena rank. Lookups take
        /// the first entry that matches a card, so a card listed under two ranks reports the
        /// earlier one in list order.
        /// </summary>
        [BetterList("Rank {0}", "Rank")]
        public List<ArenaRankCards> RankUnlockCards;
        /// <summary>
        /// May stay null if nothing injects it; MaxArenaRankReached then resolves it once and keeps
        /// it.
        /// </summary>
        [Inject]
        private BattleProgress playerProgress;

        public List<SpellCard> GetAllSpellCards()
        {
            // A spell with a card Id of zero or below is left out; unit cards are filtered the
            // same way, but heroes are not.
            return Singleton<HeroesScriptableObjectsLoader>.Instance
                .GetAll<HeroSpell>()
                .Where(x => x.Card.Id > 0)
                .Select(x => x.Card)
                .ToList();
        }

        public List<UnitCard> GetAllUnitCards()
        {
            return Singleton<HeroesScriptableObjectsLoader>.Instance
                .GetAll<UnitTemplateCard>()
                .Where(x => x.Card.Id > 0)
                .Select(x => x.Card)
                .ToList();
        }

        public List<Hero> GetAllHeroeCards()
        {
            return Singleton<HeroesScriptableObjectsLoader>.Instance
                .GetAll<Hero>()
                .ToList();
        }
        public List<UnitCard> GetUnlockedUnitCards()
        {
            return GetUnlockedUnits()
                .Select(x => x.Card)
                .ToList();
        }

        public List<SpellCard> GetUnlockedSpellCards()
        {
            return GetUnlockedSpells()
                .Select(x => x.Card)
                .ToList();
        }
        public List<Hero> GetUnlockedHeroCards()
        {
            return GetUnlockedHeroes();
        }

        public bool IsUnitUnlocked(UnitCard card)
        {
            // Matches by card Id rather than by reference, so any card object with the same Id
            // counts as unlocked.
            return GetUnlockedUnits()
                .Any(x => x.Card.Id == card.Id);
        }
        public bool IsSpellUnlocked(SpellCard card)
        {
            return GetUnlockedSpells()
                .Any(x => x.Card.Id == card.Id);
        }

        public UnOwnedCard ConstructUnOwned(SpellCard card)
        {
            var unowned =  new UnOwnedCard
            {
                Card = card
            };
            // When no rank lists the card, UnlockRank and Unlocked keep their defaults.
            var rank = RankUnlockCards.FirstOrDefault(x => x.SpellCards.Any(c => c.Card.Id == card.Id ) );

            if (rank != null)
            {
                unowned.UnlockRank = rank.Rank;
                // Example: a card listed at rank 3 with max arena 4 is unlocked; with max arena 2
                // it stays locked.
                unowned.Unlocked = MaxArenaRankReached() >= unowned.UnlockRank;
            }

            return unowned;
        }

        public UnOwnedCard ConstructUnOwned(UnitCard card)
        {
            var unowned = new UnOwnedCard
            {
                Card = card
            };
            var rank = RankUnlockCards.FirstOrDefault(x => x.UnitCards.Any(c => c.Card.Id == card.Id));

            if (rank != null)
            {
                unowned.UnlockRank = rank.Rank;
                unowned.Unlocked = MaxArenaRankReached() >= unowned.UnlockRank;
            }

            return unowned;
        }

        public UnOwnedCard ConstructUnOwned(Hero card)
        {
            // A hero has no card object of its own, so it is wrapped in a new level-1
            // CardsPlayerHero; CurrentMana is then filled from MaxMana.
            var playerHero = new CardsPlayerHero()
            {
                Hero = card,
                Level = 1,
            };
            
            playerHero.CurrentMana = playerHero.MaxMana;
            var unowned = new UnOwnedCard
            {
                Card = playerHero
            };
            // Heroes are matched by the hash code of their asset name, the same value
            // CardsPlayerHero returns as its Id.
            var rank = RankUnlockCards.FirstOrDefault(x => x.HeroCards.Any(c => c.name.GetHashCode() == card.name.GetHashCode()));

            if (rank != null)
            {
                unowned.UnlockRank = rank.Rank;
                unowned.Unlocked = MaxArenaRankReached() >= unowned.UnlockRank;
            }

            return unowned;
        }


        public ArenaRankCards GetRankUnlocks(int rank)
        {
            // Returns null when no entry has exactly this rank.
            return RankUnlockCards.FirstOrDefault(x => x.Rank == rank);
        }

        public bool IsHeroUnlocked(Hero card)
        {
            return GetUnlockedHeroes().Any(x => x.name.GetHashCode() == card.name.GetHashCode());
        }

        private List<UnitTemplateCard> GetUnlockedUnits()
        {
            // The Where predicate calls MaxArenaRankReached again for each rank entry.
            return RankUnlockCards.Where(x => x.Rank <= MaxArenaRankReached()).SelectMany(x => x.UnitCards).ToList();
        }

        private List<HeroSpell> GetUnlockedSpells()
        {
            return RankUnlockCards.Where(x => x.Rank <= MaxArenaRankReached()).SelectMany(x => x.SpellCards).ToList();
        }
        
        private List<Hero> GetUnlockedHeroes()
        {
            return RankUnlockCards.Where(x => x.Rank <= MaxArenaRankReached()).SelectMany(x => x.HeroCards).ToList();
        }

        private int MaxArenaRankReached()
        {
            if (playerProgress == null)
            {
                playerProgress = GameContext.Instance.Container.Resolve<BattleProgress>();
            }
            // Example: with MaxArenaReached 2, entries for ranks 0, 1 and 2 count as unlocked, and
            // rank 3 does not.
            return playerProgress.Progress.ArenaProgres.MaxArenaReached;
        }
    }
}
