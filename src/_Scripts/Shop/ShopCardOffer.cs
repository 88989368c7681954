/*
 * Keeps a rotating, persisted set of card offers for the shop. With no saved data it opens three
 * slots, builds one offer per slot and starts a countdown. When the countdown expires, the whole
 * set is rebuilt, the timer restarted and OnOffersRefreshed raised with the slot count. Each offer
 * gets a random card, with bundle size and price set by rarity and by the copies still needed for
 * the next upgrade. Unlocking a slot or buying an offer saves at once, and OnSave and OnLoaded
 * convert offers to and from CardOffersData.
 */
using _Scripts.Cards;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.Core.Persistence;
using Nordedor.Framework.Currencies;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using System;
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core.Serialization;
using _Scripts.Cards.Spells;
using _Scripts.Players;
using _Scripts.UI.FightDetailPopup;
using UnityEngine;
using Zenject;

namespace _Scripts.Shop
{
    /// <summary>
    /// One offered bundle: Count copies of Card for Cost; Purchased is persisted, so a bought offer
    /// stays marked until the set is regenerated.
    /// </summary>
    public class ShopCardOffer
    {
        public IHeroesCard Card;
        public int Count;
        public CurrencyChange Cost;
        public bool Purchased;
    }

    public class ShopCardOffersManager : PersistentMonoBehaviour<CardOffersData>
    {
        /// <summary>
        /// Countdown to the next full refresh; its expiry reaches RefreshOffers through the handler
        /// wired in Awake.
        /// </summary>
        private TimedComponent myTimer = new TimedComponent();
        
        public HeroesSpellCardService Spells;
        public HeroesCardUnitService Units;

        public GameCurrency SoftCurrency;
        public GameCurrency HardCurrency;

        [Inject]
        private PlayerDetails player;
        private List<ShopCardOffer> Offers;

        public event EventHandler<int> OnOffersRefreshed;

        /// <summary>
        /// Number of offers per generation; two slots go to an army card and a spell, so random
        /// extra cards number SlotsUnlocked minus two.
        /// </summary>
        public int SlotsUnlocked;
        public SerializableTimeSpan CardfferInterval;

        private void Awake()
        {
            myTimer.OnTimerExpired += MyTimerExpired;
            // The timer id includes the persistence key, so managers saved under different keys
            // keep separate timers.
            myTimer.SetId("Card_OfferManager_"+_UniqueDataKey);
        }

        private void Start()
        {
            if (!Load())
            {
                SlotsUnlocked = 3;
                Offers = GenerateOffers();
                myTimer.AddTimer(CardfferInterval.TimeSpan);
            }
            else
            {
                // Offers are not regenerated on this branch; only when the timer cannot resume a
                // stored countdown is a fresh full interval started.
                if (!myTimer.Initialize())
                {
                    myTimer.AddTimer(CardfferInterval.TimeSpan);
                }
            }
        }

        private void RefreshOffers()
        {
            Offers = GenerateOffers();
            myTimer.AddTimer(CardfferInterval.TimeSpan);
            OnOffersRefreshed?.Invoke( this , SlotsUnlocked);
        }

        private void MyTimerExpired(object sender, ITimedComponent e)
        {
            RefreshOffers();
        }

        public List<ShopCardOffer> GetOffers()
        {
            return Offers;
        }
        public void UnlockSlot()
        {
            SlotsUnlocked++;

            // One offer is added per unlock, only when the list is shorter than the new slot
            // count, and its card is redrawn until its id is not already on offer.
            if (Offers.Count < SlotsUnlocked)
            {
                var card = SelectRandomCard();
                while (Offers.Select(x=>x.Card.Id).Contains(card.Id))
                {
                    card = SelectRandomCard();
                }
                Offers.Add(CreateOffer(card));
            }
            Save();
        }
        public void OnOfferPurchased(ShopCardOffer offer)
        {
            offer.Purchased = true;

            // Spell cards go to the spell service and every other card type to the unit service;
            // no cost is charged here.
            if (offer.Card is HeroesSpellCard)
            {
                Spells.AddHeroesCard(offer.Card, offer.Count);
            }
            else
            {
                 Units.AddHeroesCard(offer.Card, offer.Count);
            }
            Save();
        }

        public TimedComponent GetTimer()
        {
            return myTimer;
        }

        private List<ShopCardOffer> GenerateOffers()
        {
            var offers = new List<ShopCardOffer>();

            var availableCards = SelectCards();

            foreach (var availableCard in availableCards)
            {
                var offer = CreateOffer(availableCard);
                offers.Add(offer);
            }

            return offers;
        }

        private ShopCardOffer CreateOffer(IHeroesCard card)
        {
            var cardsNeededForUpgrade = NeededForUpgrade(card);
            var offer = new ShopCardOffer();
            offer.Card = card;
            offer.Count = GetCount(cardsNeededForUpgrade, card);
            offer.Cost = GetPrice(offer.Count, card);
            return offer;
        }

        private CurrencyChange GetPrice(int count, IHeroesCard card)
        {
            // Above rarity 4, about 40% of offers cost hard currency at 2 × count × rarity, e.g.
            // rarity 5 and count 2 costs 20; otherwise soft currency at the level-2 upgrade cost
            // times count.
            if (card.Card.Rarity.Value > 4 && UnityEngine.Random.value >= 0.6f)
            {
                return new CurrencyChange() { Currency = HardCurrency, Value = 2*count * card.Card.Rarity.Value};
            }
            return new CurrencyChange() { Currency = SoftCurrency, Value = Units.UpgradeCalculations.GetCardUpgradeCost(card.Card,2) * count };
        }


        /// <summary>
        /// Rarity above 5 always gives one card. A need of up to 5, including zero or negative,
        /// gives 2 or 5, and under 10 gives 5 or 10. Larger needs round to a multiple of ten, up
        /// with about 40% chance, clamped to 1..25. For example, a need of 23 gives 30 clamped to
        /// 25, or 20.
        /// </summary>
        private static int GetCount(int neededForUpgrade, IHeroesCard card)
        {
            if (card.Card.Rarity.Value > 5)
            {
                return 1;
            }

            if (neededForUpgrade <= 5)
            {
                return UnityEngine.Random.value > .5f ? 2 : 5;
            }

            if (neededForUpgrade < 10)
            {
                return UnityEngine.Random.value > .65f ? 5 : 10;
            }

            var mod = neededForUpgrade%10;
            return Mathf.Clamp(UnityEngine.Random.value > .6f ? neededForUpgrade + (10 - mod) : neededForUpgrade - mod, 1, 25);

        }

        private List<IHeroesCard> SelectCards()
        {
            var cards = new List<IHeroesCard>();

            // The first offer is always a card from the player's army, unwrapped from
            // ArmyStackCard; the second is a known spell, or a random unlocked rarity-1 spell when
            // the spell book yields none.
            var knownCard =  ((ArmyStackCard) player.GetCardArmy().SelectRandom()).Card;
            cards.Add(knownCard);

            var knownSpellCard = player.GetCardSpellBook().SelectRandom();
            if (knownSpellCard!=null)
            {
                cards.Add(knownSpellCard);
            }
            else
            {
                cards.Add(Spells.GetHeroesCard(Spells.GetUnlockedCards().Where(x => x.Rarity.Value == 1).ToList().SelectRandom()));
            }

            // On a duplicate id, i is decremented so the slot is retried, and the loop ends only
            // once enough distinct cards are added; the first two picks are not checked against
            // each other.
            for (int i = 0; i < SlotsUnlocked-2; i++)
            {
                var card = SelectRandomCard();
                if (cards.Any(x => x.Card.Id == card.Id))
                {
                    i--;
                }
                else
                {
                    cards.Add(card);
                }
            }

            return cards;
        }

        private IHeroesCard SelectRandomCard()
        {
            if (UnityEngine.Random.value< .7f)
            {
                return Units.GetHeroesCard(Units.GetUnlockedCards().SelectRandom());
            }
            else
            {
                return Spells.GetHeroesCard(Spells.GetUnlockedCards().SelectRandom());
            }
        }

        private static int NeededForUpgrade(IHeroesCard x)
        {
            if (x == null)
            {
                //We do not have a card -> we will always take this offer!
                return 5000000;
            }
            else
            {
                // Copies still missing for the next level; zero or negative when the player
                // already holds enough.
                return x.UpgradeDetails.CardsNeededForNextLevel - x.CardStats.Count;
            }
        }

        protected override void OnLoaded(CardOffersData loadeData)
        {
            SlotsUnlocked = loadeData.SlotsUnlocked;

            // Card type 0 restores a unit card and any other value a spell; a currency name other
            // than HardCurrency's falls back to SoftCurrency.
            this.Offers = loadeData.Offers.Select(x => new ShopCardOffer() { Card = x.CardType == 0 ? Units.GetHeroesCard(Units.GetCard(x.CardId)): Spells.GetHeroesCard(Spells.GetCard(x.CardId)), Purchased = x.Purchased, Count = x.Count, Cost = new CurrencyChange() {Value = x.Price, Currency = x.Currency == HardCurrency.name ? HardCurrency: SoftCurrency} }).ToList();
        }

        protected override CardOffersData OnSave()
        {
            return new CardOffersData() { 
                SlotsUnlocked = SlotsUnlocked,
                Offers = Offers.Select(x => new CardOfferData() { CardId = x.Card.Id, 
                    CardType = x.Card is HeroesSpellCard ? 1 : 0, 
                    Count = x.Count,
                    Currency = x.Cost.Currency.name,
                    Price = x.Cost.Value,
                    Purchased = x.Purchased }
               ).ToList()
            };
        }
    }
}
