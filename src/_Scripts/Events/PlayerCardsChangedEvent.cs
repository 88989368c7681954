/*
 * Event asset for changes to a player's cards. Its payload is built by factory methods from a
 * unit, spell or hero holding. Each Construct overload copies a name, an id and stats from its
 * source and tags the payload with the matching CardType. The hero overload instead builds a
 * CardStats from the hero's level.
 */
using _Scripts.Cards;
using _Scripts.Cards.Spells;
using Nordedor.Framework.GameEvents.ScriptableObjects;
using Nordedor.Framework.MetaCards;
using UnityEngine;
using CardStats = Nordedor.Framework.MetaCards.CardStats;

namespace _Scripts.Events
{
    [CreateAssetMenu(menuName = "Game Events/PlayerCardsChangedEvent")]
    public class PlayerCardsChangedEvent : GameEvent<PlayerCardsChangedEvent, PlayerCardsChangeArgs> {

    }

    public class PlayerCardsChangeArgs
    {
        public string CardName;
        public int CardId;
        public CardType CardType;
        /// <summary>
        /// Stats of the card as held by the player; for heroes this is a CardStats built in
        /// Construct.
        /// </summary>
        public IGameCardDynamicStats Stats;
        /// <summary>
        /// Defaults to false unless the caller passes isNew to Construct.
        /// </summary>
        public bool IsNew;
        
        /// <summary>
        /// The unit and spell overloads take Card.Name, Card.Id and CardStats from the holding in
        /// the same way; only the CardType tag differs.
        /// </summary>
        public static PlayerCardsChangeArgs Construct(HeroesUnitCard unitCard, bool isNew = false)
        {
            return new PlayerCardsChangeArgs()
            {
                CardName =unitCard.Card.Name,
                CardId=unitCard.Card.Id,
                Stats = unitCard.CardStats,
                CardType=Events.CardType.Unit,
                IsNew = isNew
            };
        }
        
        public static PlayerCardsChangeArgs Construct(HeroesSpellCard unitCard, bool isNew = false)
        {
            return new PlayerCardsChangeArgs()
            {
                CardName =unitCard.Card.Name,
                CardId=unitCard.Card.Id,
                Stats = unitCard.CardStats,
                CardType=Events.CardType.Spell,
                IsNew = isNew
            };
        } 
        
        /// <summary>
        /// Both CardId and Stats.Id come from hashing the hero asset's object name, while CardName
        /// uses the display Name, which can differ when localized text is set. Count is fixed at 1
        /// and Level is copied from the holding.
        /// </summary>
        public static PlayerCardsChangeArgs Construct(CardsPlayerHero unitCard, bool isNew = false)
        {
            return new PlayerCardsChangeArgs()
            {
                CardName =unitCard.Hero.Name,
                CardId=unitCard.Hero.name.GetHashCode(),
                Stats = new CardStats()
                {
                    Id = unitCard.Hero.name.GetHashCode(),
                    Count = 1,
                    Level = unitCard.Level
                },
                CardType=Events.CardType.Hero,
                IsNew = isNew
            };
        }   
    }

} 
