/*
 * Serializable pairing of a currency asset with a signed amount.
 */
using System;

namespace Nordedor.Framework.Currencies
{
    [Serializable]
    public class CurrencyChange
    {
        public ScriptableObjects.GameCurrency Currency;
        public int Value;
    }
}
