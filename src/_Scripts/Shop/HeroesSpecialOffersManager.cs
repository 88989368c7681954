/*
 * Feeds the base SpecialOffersManager from two inspector-configured pools: offers keyed by arena
 * rank, and offers keyed by ranges of the player's last purchase amount. AddArenaOffer adds one
 * random offer for a matching rank. AllOffers merges both pools without duplicates. GetNewOffer
 * picks from the first range that contains the LastPurchase value recorded by the injected
 * HeroesPurchaser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.ObjectPooling;
using Nordedor.Framework.Shop;
using Nordedor.Framework.Shop.MonoBehviours;
using Nordedor.Framework.Shop.ScriptableObjects;
using UnityEngine;
using Nordedor.Framework.Core.EditorAtributes;
using Zenject;

namespace _Scripts.Shop
{
    public class HeroesSpecialOffersManager : SpecialOffersManager
    {
        [BetterList] public List<ArenaSpecialOffer> ArenaSpecialOffers;
        [BetterList] public List<PaymentRangeSpecialOffer> PaymentRangedOffers;
        /// <summary>
        /// Its Data.LastPurchase decides which payment range supplies new offers.
        /// </summary>
        [Inject]
        private HeroesPurchaser HeroesPurchaser;

        public void AddArenaOffer(int arena)
        {
            // Only the first entry with that rank is used; an unknown rank adds nothing.
            var arrReward = ArenaSpecialOffers.FirstOrDefault(x => x.Rank == arena);
            if (arrReward != null)
            {
                AddOffer(arrReward.Offers.SelectRandom());
            }
        }

        protected override List<SpecialOffer> AllOffers()
        {
            var list = new List<SpecialOffer>();
            list.AddRange(ArenaSpecialOffers.SelectMany(x => x.Offers));
            list.AddRange(PaymentRangedOffers.SelectMany(x => x.TimedSpecialOffers));
            // Distinct drops an offer that appears in several entries or in both pools.
            return list.Distinct().ToList();
        }

        protected override SpecialOffer GetNewOffer()
        {
            // Ranges are tried in list order, so with overlapping ranges the earlier entry wins;
            // the result is null when no range matches or the matching range has no offers.
            return PaymentRangedOffers.FirstOrDefault(x => x.InRange(HeroesPurchaser.Data.LastPurchase))?.GetOffer();
        }
    }

    [Serializable]
    public class PaymentRangeSpecialOffer
    {
        public float From;
        public float To;
        [BetterList] public List<SpecialOffer> TimedSpecialOffers;
        
        public bool InRange(decimal score)
        {
            // Both bounds are inclusive, e.g. From 0 and To 10 accept 0, 10 and 5.5, but not
            // 10.01.
            return (decimal)From <= score && score <= (decimal)To;
        }

        public SpecialOffer GetOffer()
        {
            if (!TimedSpecialOffers.Any())
            {
                return null;
            }
            return TimedSpecialOffers.SelectRandom();
        }
    }
}
