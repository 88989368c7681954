/*
 * Defines a timed special offer, whose remaining time is counted from when it was started, and an
 * asset holding a configured array of such offers.
 */
using System;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Serialization;
using UnityEngine;

namespace Nordedor.Framework.Shop.ScriptableObjects
{
    [Serializable]
    public class SpecialOffer
    {
        public GameProduct Product;
        public SerializableTimeSpan OfferTime;

        public bool Started;
        public bool Showed;
        
        /// <summary>
        /// An offer that was never started has zero time left, so it counts as expired.
        /// </summary>
        public bool Expired => RemainingTime.TotalSeconds <= 0;
        
        public SerializableDateTime StartedIn;
        
        public TimeSpan RemainingTime
        {
            get
            {
                if (Started)
                {
                    // Example: with OfferTime of 2 hours, a start at 10:00 and now at 11:30, 30
                    // minutes remain. At 12:00 or later the result is zero or negative, and the
                    // offer is expired.
                    var remaining = StartedIn.Add(OfferTime) - TimeService.Now;

                    // Remaining time above the full offer length means the start time lies
                    // after now; the offer is stopped and reported as over.
                    if (remaining.TotalSeconds > OfferTime.TotalSeconds)
                    {
                        Started = false;
                        return TimeSpan.Zero;
                    }

                    return remaining;
                }

                return TimeSpan.Zero;
            }
        }
    }

   
   
    [CreateAssetMenu(fileName = "SpecialOfferConfig", menuName = "Shop/Special Offer Config", order = 1)]
    public class SpecialOfferConfig : ScriptableObject
    {
        public SpecialOffer[] _Offers;
        
        public SpecialOffer GetActive()
        {
            return null;
        }
    }
}
