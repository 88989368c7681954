/*
 * Card service generic over a card type T and its stats type U. Static data is reached through
 * GetCard, GetCardStaticStats and GetNextLevelCardStaticStats. Mutable state is fetched by id and
 * written back through SaveCard. Level math is available as an IGameCardCalculations or per card.
 */
namespace Nordedor.Framework.MetaCards
{
    public interface IGameCardsService<T, U>
        where T : IGameCardWithStats<U>
        where U : GameCardsStats
    {
        T GetCard(int cardId);
        IGameCardCalculations GetLevelCalculations();
        IGameCardDynamicStats GetCardDynamicStats(int cardId);
        /// <summary>
        /// Takes the dynamic-stats object, not the card, so state read by GetCardDynamicStats is
        /// saved back through here.
        /// </summary>
        void SaveCard(IGameCardDynamicStats card);
        int GetCardsNeededForLevel(T card, int level);
        int GetCardUpgradeCost(T card, int level);
        U GetCardStaticStats(T card);
        U GetNextLevelCardStaticStats(T card);
        void Upgrade(T card);
    }
}
