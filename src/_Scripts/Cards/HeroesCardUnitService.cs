/*
 * Tracks the player's owned unit cards with their count and level, and joins them with the static
 * card definitions from CardRepository. The owned-card dictionary is loaded lazily on the first
 * access to PlayCards. Every add or upgrade rewrites the whole collection under the "Cards" key
 * and raises OnCardChange with the change. Upgrade requirements are computed on demand from the
 * UpgradeCalculations asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Fractions;
using _Scripts.UI.Cards;
using _Scripts.Units;
using _Scripts.Utils;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Localization;
using Nordedor.Framework.Core.Persistence;
using Nordedor.Framework.Levels.Data.Values;
using Nordedor.Framework.MetaCards;
using UnityEngine;
using _Scripts.Game.Units;

namespace _Scripts.Cards
{
    [CreateAssetMenu(menuName = "Heroes/Cards/Unit Cards Service", fileName = "HeroesCardUnitService")]
    public class HeroesCardUnitService : GameCardScriptableService<UnitCard, UnitStats>, IInspectable
    {
        public CardRepository CardRepository;
        /// <summary>
        /// Supplies the card count, cost and level cap for each level.
        /// </summary>
        public CardsUgradeDetails UpgradeCalculations;
    
        /// <summary>
        /// Cache of owned cards keyed by card id; null means it has not been loaded yet.
        /// </summary>
        private Dictionary<int, CardStats> playerCards;

        /// <summary>
        /// The `new` keyword hides a base member with the same name. The first get creates the
        /// dictionary before calling Load so that SetupCards has somewhere to add entries, and
        /// later gets return that same instance.
        /// </summary>
        private new Dictionary<int, CardStats> PlayCards
        {
            get
            {
                if (playerCards == null)
                {
                    playerCards = new Dictionary<int, CardStats>();

                    PersistentPrefs.Load<PlayerCards>("Cards", SetupCards);
                }

                return playerCards;
            }
        }

        /// <summary>
        /// Raised after a change is saved. It carries either CountChange or LevelChange, depending
        /// on which method ran.
        /// </summary>
        public event EventHandler<UnitCardChange> OnCardChange;

        /// <summary>
        /// Load callback. Dictionary.Add throws if the saved data holds two entries with the same
        /// id.
        /// </summary>
        private void SetupCards(PlayerCards cards)
        {
            foreach (var c in cards.CardStats)
                playerCards.Add(c.Id, c.ToData());
        }

        protected override List<UnitCard> GetCards()
        {
            return CardRepository.GetAllUnitCards();
        }

        public virtual  List<UnitCard> GetUnlockedCards()
        {
            return CardRepository.GetUnlockedUnitCards();
        }

        public List<UnOwnedCard> GetUnOwnedCards()
        {
            // Returns cards with no owned entry, ordered by fraction id and then by rarity value.
            // For example, two unowned cards of fraction 1 with rarity 3 and rarity 1 come out
            // with the rarity 1 card first.
            return CardRepository.GetAllUnitCards().Where(x => !PlayCards.ContainsKey(x.Id))
                .OrderBy(x => x.Fraction.Id)
                .ThenBy(x => x.Rarity.Value)
                .Select(CardRepository.ConstructUnOwned)
                .ToList();
        }

        public List<HeroesUnitCard> GetAvaliableCards()
        {
            // Inner join on id: only definitions with an owned entry appear, and the output
            // follows the order of GetCards.
            return GetCards().Join(PlayCards.Values, x => x.Id, y => y.Id, (x, y) => new HeroesUnitCard()
            {
                Card = x,
                CardStats = y,
                UpgradeDetails = GetCardUpgradeDetail(x, y)
            }).ToList();
        }

        public IHeroesCard GetHeroesCard(UnitCard card)
        {
            // An unowned card gets stats from CardStats.ConstructDefault, which are not put into
            // PlayCards. Nothing is stored until an add or an upgrade.
            var dynamicCardStats = GetCardDynamicStats(card.Id);
            return new HeroesUnitCard()
            {
                Card = card,
                CardStats = dynamicCardStats,
                UpgradeDetails = GetCardUpgradeDetail(card, dynamicCardStats)
            };
        }

        /// <summary>
        /// For an owned card, adds count to the stored count. For a new card, the card's own stats
        /// object becomes the stored entry with Count set to count. Example: 3 owned plus 2 gives
        /// previous 3 and CountChange 2; a new card with 2 gives previous 0 and CountChange 2.
        /// </summary>
        public void AddHeroesCard(IHeroesCard card, int count)
        {
            var previous = 0;
            if (PlayCards.ContainsKey(card.Id))
            {
                previous = PlayCards[card.Id].Count;
                PlayCards[card.Id].Count += count;
            }
            else
            {
                // The card's stats must be a CardStats, or the cast throws InvalidCastException.
                var initialStats = (CardStats) card.CardStats;
                initialStats.Count = count;
                PlayCards.Add(card.Id, initialStats);
            }

            SaveCard(PlayCards[card.Id]);
            // Points the caller's card at the cached entry so later reads see the updated count.
            card.CardStats = PlayCards[card.Id];

            // The card must be a HeroesUnitCard, or the cast throws.
            OnCardChange?.Invoke(this, new UnitCardChange()
            {
                Card = ((HeroesUnitCard) card),
                CountChange = PlayCards[card.Id].Count - previous
            });
        }

        public void AddHeroesCard(UnitCard card, int count)
        {
            AddHeroesCard(GetHeroesCard(card), count);

        }

        /// <summary>
        /// Raises the level by one unless the stored level is already at or above
        /// UpgradeDetails.MaxLevel, in which case nothing is saved or raised. An unowned card is
        /// stored at its current level with previous taken as 1, so a card whose stats say level 1
        /// reports LevelChange 0. No cost or cards are deducted here.
        /// </summary>
        public void UpgradeHeroesCard(IHeroesCard card)
        {
            var previous = 1;
            if (PlayCards.ContainsKey(card.Card.Id))
            {
                previous = PlayCards[card.Card.Id].Level;
                if (previous >= card.UpgradeDetails.MaxLevel)
                    return;
                PlayCards[card.Card.Id].Level += 1;
            }
            else
            {
                PlayCards.Add(card.Card.Id, (CardStats)card.CardStats);
            }

            SaveCard(PlayCards[card.Card.Id]);
            // Refreshes, from card.CardStats, the details that the next call's MaxLevel check
            // reads.
            card.UpgradeDetails = GetCardUpgradeDetail((UnitCard)card.Card, card.CardStats);
            OnCardChange?.Invoke(this, new UnitCardChange()
            {
                Card = (HeroesUnitCard) card,
                LevelChange = PlayCards[card.Card.Id].Level - previous
            });
        }

        /// <summary>
        /// The argument is ignored; every save writes all owned cards under "Cards".
        /// </summary>
        public override void SaveCard(IGameCardDynamicStats card)
        {
            PersistentPrefs.Save("Cards", GetPlayerCards());
        }

        private PlayerCards GetPlayerCards()
        {
            // Each cached entry is converted to its saved form through CardStatsData.FromData.
            return new PlayerCards()
            {
                CardStats = playerCards.Values.Select(CardStatsData.FromData).ToList()
            };
        }

        /// <summary>
        /// For an owned card this returns the cached object itself, so changing it changes the
        /// cache. Unowned ids get a new default object on each call.
        /// </summary>
        public override IGameCardDynamicStats GetCardDynamicStats(int cardId)
        {
            if (PlayCards.ContainsKey(cardId))
                return PlayCards[cardId];

            return CardStats.ConstructDefault(cardId);
        }

        /// <summary>
        /// Count and cost are asked for the next level (Level + 1), while the cap is asked with the
        /// current level. For example, at level 4 the count and cost are those for level 5.
        /// </summary>
        private new HeroesCardUpgrade GetCardUpgradeDetail(UnitCard card, IGameCardDynamicStats stats)
        {
            var levelCalculations = GetLevelCalculations();
            return new HeroesCardUpgrade()
            {
                CardsNeededForNextLevel = levelCalculations.GetCardsNeededForLevel(card,  stats.Level + 1),
                UpgradeCost = levelCalculations.GetCardUpgradeCost(card,  stats.Level + 1),
                MaxLevel = levelCalculations.GetCardMaxLevel(card,  stats.Level),
            };
        }

        public override IGameCardCalculations GetLevelCalculations()
        {
            return UpgradeCalculations;
        }

        /// <summary>
        /// Linear search over all loaded templates; returns null when no template's card has this
        /// id.
        /// </summary>
        public UnitTemplateCard GetUnitTemplate(int cardId)
        {
            return HeroesScriptableObjectsLoader.Instance.GetAll<UnitTemplateCard>().FirstOrDefault(x => x.Card.Id == cardId);
        }

        /// <summary>
        /// Editor button that renumbers each card's stat entries so the entry at index i gets level
        /// i + 1. For example, three entries become levels 1, 2 and 3.
        /// </summary>
        [ShowAsButton]
        public void FixLevelsInStats()
        {
            foreach (var card in Cards)
            {
                for (int i = 0; i < card.Value.GetStats().Count; i++)
                {
                    card.Value.GetStats()[i].Level = i + 1;
                }
            }
        }
    }

    public class HeroesUnitCard : HeroesCard<UnitCard>
    {
    }

    /// <summary>
    /// Filled by GetCardUpgradeDetail; MaxLevel is the value UpgradeHeroesCard compares against.
    /// </summary>
    public class HeroesCardUpgrade : IGameCardUpgrade
    {
        public int CardsNeededForNextLevel { get; set; }
        public int UpgradeCost { get; set; }
        public int MaxLevel { get; set; }
    }

    [Serializable]
    public class UnitCard : GameCard<UnitStats>, IUnitCard
    {
        public Fraction Fraction;
        public UnitType Type;
        public TextReference description;
        
        public override string Description => description.Value;

        /// <summary>
        /// The icon comes from the assigned UnitType, so Type must be set.
        /// </summary>
        public override Sprite TypeIcon => Type.Icon;
    }
}
