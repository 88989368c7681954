/*
 * Serializable list of card offers plus the number of unlocked slots.
 */
using System;
using System.Collections.Generic;


namespace _Scripts.Shop
{
    [Serializable]
    public struct CardOffersData
    {
        public List<CardOfferData> Offers;
        public int SlotsUnlocked;
    }
}
