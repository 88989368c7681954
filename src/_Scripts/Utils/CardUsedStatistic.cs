/*
 * Serializable record pairing a card id with a usage count.
 */
using System;

namespace _Scripts.Utils
{
    [System.Serializable]
    public class CardUsedStatistic {
        public int CardId;
        public int Count;
    }
}
