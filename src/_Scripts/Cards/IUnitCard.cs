using Nordedor.Framework.MetaCards;

namespace _Scripts.Cards
{
    /// <summary>
    /// A game card that stands for a unit.
    /// </summary>
    public interface IUnitCard : IGameCard
    {
    }
}
