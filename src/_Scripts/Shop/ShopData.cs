/*
 * Serializable purchase history: purchase count, the last purchase time, and the last purchase
 * amount as a decimal.
 */
using System;
using Nordedor.Framework.Core.Serialization;

namespace _Scripts.Shop
{
    [Serializable]
    public struct ShopData
    {
        public int Purchases;
        public SerializableDateTime LastPurchaseTime;
        public decimal LastPurchase;
    }
}
