using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.MetaCards;

namespace _Scripts.UI.Cards
{
    public class UnOwnedCard:IIdentificable
    {
        public IGameCard Card;
        public bool Unlocked;
        public int UnlockRank;
        public int Id
        {
            // Id always comes from the card, and the setter discards any value.
            get => Card.Id;
            set { }
        }
    }
}
