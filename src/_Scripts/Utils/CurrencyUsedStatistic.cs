/*
 * Serializable per-currency totals; GetAnyEventProperies matches Currency to an asset name and
 * reads ValueSpent.
 */
using System;

namespace _Scripts.Utils
{
    [System.Serializable]
    public class CurrencyUsedStatistic {
        public string Currency;
        public int ValueSpent;
        public int ValueRecieved;
    }
}
