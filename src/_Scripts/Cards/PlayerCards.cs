/*
 * Serializable wrapper for a list of card stats records.
 */
using System.Collections.Generic;

namespace _Scripts.Cards
{
    [System.Serializable]
    public struct PlayerCards
    {
        public List<CardStatsData> CardStats;
    }
}
