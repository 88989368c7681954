/*
 * Handles owned spell cards the same way the unit card service handles unit cards. Owned stats are
 * cached by id, loaded lazily from the "Spell_Cards" key and resaved in full on each change, while
 * definitions come from CardRepository. Adds and upgrades follow the same count and level rules
 * and raise OnCardChange. Also defines the per-level spell stats, the spell card that picks a
 * stats entry by level, and DynamicHeroSpell, which pairs a spell asset with the player's stats to
 * expose its mana cost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Spells;
using _Scripts.UI.Cards;
using _Scripts.Utils;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Localization;
using Nordedor.Framework.Core.Persistence;
using Nordedor.Framework.Levels.Data.Values;
using Nordedor.Framework.MetaCards;
using UnityEngine;

namespace _Scripts.Cards.Spells
{

    [Serializable]
    public class DynamicHeroSpell
    {
        public HeroSpell Spell;
        public IGameCardDynamicStats Stats;

        /// <summary>
        /// Uses SpellCard.GetCardStats for the current level. For example, with Stats.Level 3 and
        /// entries ordered at levels 1, 2 and 5, this yields the level 5 mana cost.
        /// </summary>
        public int ManaCost => Spell.Card.GetCardStats(Stats.Level).ManaCost;
    }

    public class HeroesSpellCard : HeroesCard<SpellCard>
    {

    }

    [CreateAssetMenu(menuName = "Heroes/Cards/Spell Cards Service")]
    public class HeroesSpellCardService : GameCardScriptableService<SpellCard, SpellCardStats>, IInspectable
    {
        public CardRepository CardRepository;
        public CardsUgradeDetails UpgradeCalculations;

        private Dictionary<int, CardStats> playerCards;

        /// <summary>
        /// Loaded lazily under its own key, so spell ownership is saved separately from unit
        /// ownership.
        /// </summary>
        private new Dictionary<int, CardStats> PlayCards
        {
            get
            {
                if (playerCards == null)
                {
                    playerCards = new Dictionary<int, CardStats>();

                    PersistentPrefs.Load<PlayerCards>("Spell_Cards", SetupCards);
                }

                return playerCards;
            }
        }

        public event EventHandler<SpellCardChange> OnCardChange;

        /// <summary>
        /// Duplicate ids in the saved data make Add throw.
        /// </summary>
        private void SetupCards(PlayerCards cards)
        {
            foreach (var c in cards.CardStats)
                playerCards.Add(c.Id, c.ToData());
        }

        protected override List<SpellCard> GetCards()
        {
            return CardRepository.GetAllSpellCards();
        }

        public virtual List<SpellCard> GetUnlockedCards()
        {
            return CardRepository.GetUnlockedSpellCards();
        }


        public List<UnOwnedCard> GetUnOwnedCards()
        {
            // Unlike unit cards, cards without a rarity are left out, and the rest are ordered by
            // rarity only, with no fraction grouping.
            return CardRepository.GetAllSpellCards().Where(x => !PlayCards.ContainsKey(x.Id) && x.Rarity != null)
                .OrderBy(x => x.Rarity.Value)
                .Select(CardRepository.ConstructUnOwned)
                .ToList();
        }

        public List<HeroesSpellCard> GetAvaliableCards()
        {
            // Inner join on id keeps only the spells that have an owned entry.
            return GetCards().Join(PlayCards.Values, x => x.Id, y => y.Id, (x, y) => new HeroesSpellCard()
            {
                Card = x,
                CardStats = y,
                UpgradeDetails = GetCardUpgradeDetail(x, y)
            }).ToList();
        }

        public IHeroesCard GetHeroesCard(SpellCard card)
        {
            // Default stats for an unowned spell are not stored.
            var dynamicCardStats = GetCardDynamicStats(card.Id);
            return new HeroesSpellCard()
            {
                Card = card,
                CardStats = dynamicCardStats,
                UpgradeDetails = GetCardUpgradeDetail(card, dynamicCardStats)
            };
        }

        /// <summary>
        /// An owned spell's count grows by count. A new spell stores the card's own CardStats with
        /// Count set, and the event reports the difference; for example, 5 owned plus 1 gives
        /// CountChange 1.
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
                // The stats must be a CardStats, or the cast throws.
                var initialStats = (CardStats) card.CardStats;
                initialStats.Count = count;
                PlayCards.Add(card.Id, initialStats);
            }

            SaveCard(PlayCards[card.Id]);
            card.CardStats = PlayCards[card.Id];

            // The card must be a HeroesSpellCard, or the cast throws.
            OnCardChange?.Invoke(this, new SpellCardChange()
            {
                Card = ((HeroesSpellCard) card),
                CountChange = PlayCards[card.Id].Count - previous
            });
        }

        /// <summary>
        /// The cap is checked against the card's existing UpgradeDetails.MaxLevel. An unowned spell
        /// is stored at its current level with previous taken as 1.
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
            // Refreshed from card.CardStats for the next cap check.
            card.UpgradeDetails = GetCardUpgradeDetail((SpellCard)card.Card, card.CardStats);
            OnCardChange?.Invoke(this, new SpellCardChange()
            {
                Card = (HeroesSpellCard) card,
                LevelChange = PlayCards[card.Card.Id].Level - previous
            });
        }

        /// <summary>
        /// The argument is ignored; every owned spell is rewritten under "Spell_Cards".
        /// </summary>
        public override void SaveCard(IGameCardDynamicStats card)
        {
            PersistentPrefs.Save("Spell_Cards", GetPlayerCards());
        }

        private PlayerCards GetPlayerCards()
        {
            return new PlayerCards()
            {
                CardStats = playerCards.Values.Select(CardStatsData.FromData).ToList()
            };
        }

        /// <summary>
        /// Owned spells return the cached instance; other ids get a new default object.
        /// </summary>
        public override IGameCardDynamicStats GetCardDynamicStats(int cardId)
        {
            if (PlayCards.ContainsKey(cardId))
                return PlayCards[cardId];

            return CardStats.ConstructDefault(cardId);
        }

        /// <summary>
        /// Count and cost come from the next level, and the cap from the current level.
        /// </summary>
        private new HeroesCardUpgrade GetCardUpgradeDetail(SpellCard card, IGameCardDynamicStats stats)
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

        public DynamicHeroSpell GetHeroSpell(int cardId)
        {
            // cardId must match the card of a loaded HeroSpell. Otherwise spell is null and
            // reading spell.Card.Id throws NullReferenceException.
            var spell = HeroesScriptableObjectsLoader.Instance.GetAll<HeroSpell>().FirstOrDefault(x => x.Card.Id == cardId);
            // Stats may be the cached owned entry, so ManaCost follows later level-ups of that
            // same object.
            return new DynamicHeroSpell()
            {
                Spell = spell,
                Stats = GetCardDynamicStats(spell.Card.Id)
            };
        }

        /// <summary>
        /// Editor button that gives the entry at index i level i + 1 for every spell card.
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

    [Serializable]
    public class SpellCardStats : GameCardsStats
    {
        public int Duration;
        public int ManaCost;
        /// <summary>
        /// Starts at 1 for newly created entries.
        /// </summary>
        public float Value = 1;
    }

    [Serializable]
    public class SpellCard : GameCard<SpellCardStats>
    {
        /// <summary>
        /// Serialized for the inspector but private; it is read only through Description.
        /// </summary>
        [SerializeField] private TextReference description;
        
        public SpellCardType Type;

        public override string Description => description.Value;

        public override Sprite TypeIcon => Type.Icon;

        /// <summary>
        /// Returns the first entry, in list order, whose level is at least the one requested, and
        /// falls back to the first entry when none reaches it. For example, entries at levels 1 to
        /// 3 return level 2 when asked for 2 and level 1 when asked for 5. An empty list makes
        /// First throw.
        /// </summary>
        public override SpellCardStats GetCardStats(int level)
        {
            if (GetStats().Any(x => x.Level >= level))
                return GetStats().First(x => x.Level >= level);

            return GetStats().First();
        }
    }

    /// <summary>
    /// Asset naming a spell category; its Icon is what SpellCard.TypeIcon shows.
    /// </summary>
    [CreateAssetMenu(menuName = "Heroes/Spells/Type")]
    public class SpellCardType : ScriptableObject
    {
        public Sprite Icon;
    }
}
