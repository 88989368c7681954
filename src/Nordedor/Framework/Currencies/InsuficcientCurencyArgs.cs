/*
 * Holds the CurrencyChange that could not be covered and a Source string.
 */
using UnityEngine;

namespace Nordedor.Framework.Currencies
{
    public struct InsuficcientCurencyArgs
    {
        public CurrencyChange Transaction;
        public string Source;
    }
}
