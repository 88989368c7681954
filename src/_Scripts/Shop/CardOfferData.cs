/*
 * Serializable card offer: card id, card type as int, count, price, currency name and purchase
 * flag.
 */
using System;


namespace _Scripts.Shop
{
    [Serializable]
    public struct CardOfferData
    {
        public int CardId;
        public int CardType;
        public int Count;
        public int Price;
        public string Currency;
        public bool Purchased;
    }    
}
