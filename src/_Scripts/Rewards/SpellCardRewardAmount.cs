/*
 * A card reward amount backed by a HeroSpell: name, rarity and id come from the assigned spell's
 * card and fall back to "None", the configured Rarity and -1 when no spell is set.
 */
#region

using System;
using _Scripts.Cards.Spells;
using _Scripts.Spells;
using Nordedor.Framework.MetaCards;
using UnityEngine;
using UnityEngine.Serialization;

#endregion

namespace _Scripts.Rewards
{
    [Serializable]
    public class SpellCardRewardAmount : CardRewardAmount
    {
        public HeroSpell Card;

        public override string CardName => Card != null ? Card.Card.Name : "None";
        public override GameCardRarity CardRarity => Card != null ? Card.Card.Rarity : Rarity;
        public override int CardId => Card != null ? Card.Card.Id : -1;

        /// <summary>
        /// With no card assigned, it falls back to no graphic (null).
        /// </summary>
        public override Sprite RewardGraphic => Card != null ? Card.Icon : null;

        /// <summary>
        /// The initializer sets Card and CardType; CopyMe then copies CardType, Rarity,
        /// IncludeLockedCards and the base amount fields.
        /// </summary>
        public override CardRewardAmount Clone()
        {
            var copy = new SpellCardRewardAmount
            {
                CardType = CardType,
                Card = Card
            };

            CopyMe(copy);

            return copy;
        }
    }
}
