/*
 * Serializable pairing of an arena rank with its special offers; HeroesSpecialOffersManager looks
 * up an entry by rank and picks one offer at random.
 */
using System;
using System.Collections.Generic;
using Nordedor.Framework.Shop.ScriptableObjects;
using Nordedor.Framework.Shop.Specific;
using Nordedor.Framework.ThirdPartyAPI;
using UnityEngine;
using UnityEngine.Purchasing;
using PurchaseEventArgs = UnityEngine.Purchasing.PurchaseEventArgs;
using Nordedor.Framework.Core.EditorAtributes;

namespace _Scripts.Shop
{
    [Serializable] public class ArenaSpecialOffer
    {
        public int Rank;
        [BetterList] public List<SpecialOffer> Offers;
    }
}
