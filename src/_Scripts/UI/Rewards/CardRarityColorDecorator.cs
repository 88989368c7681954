/*
 * Colours a reward's type image with a card rarity's colour, as an IRewardTypeDecoration. Two
 * decorators are equal when their rarities are equal, and the hash follows the rarity, so equal
 * decorators share one entry in a dictionary or set.
 */
using Nordedor.Framework.MetaCards;
using Nordedor.Framework.MetaRewards;
using UnityEngine.UI;

namespace _Scripts.UI.Rewards
{
    public class CardRarityColorDecorator : IRewardTypeDecoration
    {
        private GameCardRarity rarity;

        public CardRarityColorDecorator(GameCardRarity rarity)
        {
            this.rarity = rarity;
        }

        public void Decorate(Image typeImage)
        {
            typeImage.color = rarity.Color;
        }
        
        protected bool Equals(CardRarityColorDecorator other)
        {
            return Equals(rarity, other.rarity);
        }

        public override bool Equals(object  obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type match is required, so a subclass instance never equals a base
            // instance.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((CardRarityColorDecorator) obj);
        }

        public override int GetHashCode()
        {
            return rarity != null ? rarity.GetHashCode() : 0;
        }
    }
}
