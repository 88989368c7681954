/*
 * Generic wrapper that pairs a game card of type T with its dynamic stats and upgrade data, and
 * takes its Id from the card.
 */
using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.MetaCards;

namespace _Scripts.Cards
{
    public class HeroesCard<T>: IHeroesCard, IIdentificable
        where T : IGameCard
    {
        public T card;
        public int Id { get => Card.Id; set { } }
        public IGameCardDynamicStats CardStats{get; set;}
        public IGameCardUpgrade UpgradeDetails {get; set; }

        /// <summary>
        /// Example: Count 10, CardsNeededForNextLevel 8, Level 2 and MaxLevel 5 give true; at Level
        /// 5 this is false and IsFullyUpgraded is true.
        /// </summary>
        public bool IsUpgradable => CardStats.Count >= UpgradeDetails.CardsNeededForNextLevel && UpgradeDetails.MaxLevel > CardStats.Level;
        public bool IsFullyUpgraded => UpgradeDetails.MaxLevel <= CardStats.Level;
        /// <summary>
        /// The setter casts, so assigning a card that is not a T throws InvalidCastException.
        /// </summary>
        public IGameCard Card { get => card; set => card = (T)value;  }
    }
}
