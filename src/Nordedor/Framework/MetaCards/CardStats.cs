/*
 * Serializable per-card record that adds an id and an owned count to the inherited stats.
 * ConstructDefault creates one for a card id with the inherited Level set to 1 and Count left at
 * 0.
 */
using UnityEngine;

namespace Nordedor.Framework.MetaCards
{
    [System.Serializable]
    public class CardStats : GameCardsStats, IGameCardDynamicStats
    {
        [SerializeField]
        private int id;
        public int Id { get { return id; } set { id = value; } }

        [SerializeField]
        private int count;
        public int Count { get { return count; } set { count = value; } }

        public static CardStats ConstructDefault(int cardId)
        {
            return new CardStats { id = cardId, Level = 1 };
        }
    }
}
