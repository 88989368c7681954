/*
 * Serializable copy of a card's Id, count and level that converts field by field to and from
 * CardStats, so Unity can store it.
 */
using System;
using Nordedor.Framework.MetaCards;

namespace _Scripts.Cards
{
    [Serializable]
    public struct CardStatsData
    {
        public int Id;
        public int Count;
        public int Level;
        
        public CardStats ToData() => new CardStats
        {
            Id = this.Id,
            Count = this.Count,
            Level = this.Level
        };

        public static CardStatsData FromData(CardStats data) => new CardStatsData
        {
            Id = data.Id,
            Count = data.Count,
            Level = data.Level
        };
    }
}
