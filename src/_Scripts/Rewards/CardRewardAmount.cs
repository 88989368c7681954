/*
 * Abstract base for card reward amounts: subclasses supply the card's name, rarity, id and clone,
 * while this class holds the card type, a fallback rarity and the locked-cards flag, and marks
 * every card amount as not increasable.
 */
using UnityEngine;
using Nordedor.Framework.MetaCards;
using Nordedor.Framework.MetaRewards.Amounts;
using UnityEngine.Serialization;

namespace _Scripts.Rewards
{
    public abstract class CardRewardAmount : RewardAmount
    {
        public CardRewardType CardType;
        public GameCardRarity Rarity;
        public bool IncludeLockedCards;
        
        public abstract string CardName { get; }
        public abstract GameCardRarity CardRarity { get; }

        public abstract int CardId { get; }

        public abstract CardRewardAmount Clone();

        public override bool IsIncreasable => false;
        
        /// <summary>
        /// Copies the three card fields onto the clone, then lets the base class copy the shared
        /// amount fields.
        /// </summary>
        protected virtual void CopyMe(CardRewardAmount other)
        {
            other.CardType = CardType;
            other.Rarity = Rarity;
            other.IncludeLockedCards = IncludeLockedCards;
            base.CopyMe(other);
        }
        
    }
}
