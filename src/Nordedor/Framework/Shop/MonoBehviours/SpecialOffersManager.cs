/*
 * Keeps the list of running timed special offers and persists it through PersistentMonoBehaviour.
 * Every few seconds, and whenever GetActive is called, expired offers are dropped. Once
 * TimedOfferInterval has passed since LastOfferShow, the subclass is asked for a new offer, which
 * is started now and announced through OnOfferAdded. Saved state holds only product ids and timing
 * flags, which are matched back to offers from AllOffers on load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.Persistence;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Shop.ScriptableObjects;
using UnityEngine;

namespace Nordedor.Framework.Shop.MonoBehviours
{
    /// <summary>
    /// Saved shape of the manager: when an offer was last started, and one entry per active offer.
    /// </summary>
    [Serializable]
    public class SpecialOffersData
    {
        public SerializableDateTime LastOfferShow;
        public List<SpecialOfferData> ActiveOffers =  new List<SpecialOfferData>();
    }
    
    public abstract class SpecialOffersManager : PersistentMonoBehaviour <SpecialOffersData>
    {
        public SerializableDateTime LastOfferShow;
        public SerializableTimeSpan TimedOfferInterval;

        protected abstract List<SpecialOffer> AllOffers();

        protected abstract SpecialOffer GetNewOffer();
        
        public event EventHandler<SpecialOffer> OnOfferAdded;
        
        private List<SpecialOffer> activeOffers = new List<SpecialOffer>();

        private int nextUpdate = 1;
        
        private void Awake()
        {
            // When nothing could be loaded, the clock starts now, so the first offer waits a full
            // TimedOfferInterval.
            if (!Load())
            {
                LastOfferShow = new SerializableDateTime(TimeService.Now);
                
            }
        }
        
        public List<SpecialOffer> GetActive()
        {
            // The returned list is the manager's own, so callers see later removals and additions.
            RefreshActiveOffers();
            return activeOffers;
        }
        
        public virtual void OfferBought(SpecialOffer offer)
        {
            activeOffers.Remove(offer);
        }

        protected virtual void AddOffer(SpecialOffer offer)
        {
            offer.StartedIn = new SerializableDateTime(TimeService.Now);
            offer.Started = true;
            // Resetting LastOfferShow makes the next offer wait a full interval from this one.
            LastOfferShow = new SerializableDateTime(TimeService.Now);
            activeOffers.Add(offer);
            OnOfferAdded?.Invoke(this, offer);
        }

        private bool RefreshActiveOffer(SpecialOffer offer, SpecialOfferData data)
        {
            offer.Started = data.Started;
            offer.StartedIn = data.StartedIn;
            offer.Showed = data.Showed;
            return offer.RemainingTime.TotalSeconds > 0;
        }
        
        private void RefreshActiveOffers()
        {
            activeOffers.RemoveAll(x => x.Expired);
                
            // A null from GetNewOffer leaves LastOfferShow unchanged, so the next refresh asks
            // again. Example: with an interval of 1 hour and a last show at 10:00, the first
            // refresh at or after 11:00 asks for an offer.
            if (TimeService.Now - LastOfferShow >= TimedOfferInterval)
            {
                var offer = GetNewOffer();
                
                if (offer != null)
                {
                    AddOffer(offer);
                }
            }
        }
        
        private void Update()
        {
            if (Time.time >= nextUpdate)
            {
                // Example: at Time.time 6.4 the refresh runs and the next one is set to 11, so
                // refreshes happen about every five seconds, the first at one second.
                nextUpdate = Mathf.FloorToInt(Time.time) + 5;
                UpdateEverySecond();
            }
        }
        
        
        private void UpdateEverySecond()
        {
            RefreshActiveOffers();
        }

        protected override void OnLoaded(SpecialOffersData loadeData)
        {
            var allOffers = AllOffers();
            
            foreach (var offer in loadeData.ActiveOffers)
            {
                // Saved ids with no matching offer are dropped. Otherwise the first offer with
                // that product id is reused, its fields are overwritten with the saved state, and
                // it is kept only if time remains.
                var existingOfferTemplate = allOffers.FirstOrDefault(x => x.Product._ProductId == offer.ProductId);

                if (existingOfferTemplate != null)
                {
                    if (RefreshActiveOffer(existingOfferTemplate, offer))
                    {
                        activeOffers.Add(existingOfferTemplate);
                    }
                }
            }

            LastOfferShow = loadeData.LastOfferShow;
        }

        protected override SpecialOffersData OnSave()
        {
            return new SpecialOffersData
            {
                LastOfferShow = LastOfferShow,
                ActiveOffers = activeOffers.Select(x => new SpecialOfferData
                {
                    ProductId = x.Product._ProductId,
                    Started = x.Started,
                    StartedIn = x.StartedIn,
                    Showed = x.Showed
                }).ToList()
            };
        }
    }
}
