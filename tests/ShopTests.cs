// The shop: card offers and their slots, exchange, chests, in-app products, special offers and rewarded
// videos, reached through the currency "+".
using System;
using System.Linq;
using System.Threading;
using _Scripts.Cards;
using _Scripts.Cards.Spells;
using _Scripts.Screens;
using _Scripts.Shop;
using Nordedor.Framework.Core.Serialization;
using Nordedor.Framework.Currencies.ScriptableObjects;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests
{
    public class ShopTests
    {
        private static GameCurrency Gold => Resources.Load<GameCurrency>("Currencies/Gold");
        private static GameCurrency Gems => Resources.Load<GameCurrency>("Currencies/Gems");

        private static ShopCardOffersManager Offers(Session game) =>
            game.Host.Scene.GameContext.Container.Resolve<ShopCardOffersManager>();

        /// <summary>
        /// Counts owned copies of the offer's card, read from the spell-card service for spell
        /// cards and from the unit-card service otherwise, so a bought offer shows up as a higher
        /// count.
        /// </summary>
        private static int Owned(ShopCardOffer offer)
        {
            if (offer.Card is HeroesSpellCard)
                return Resources.Load<HeroesSpellCardService>("Services/SpellCards").GetCardDynamicStats(offer.Card.Id).Count;
            return Resources.Load<HeroesCardUnitService>("Services/UnitCards").GetCardDynamicStats(offer.Card.Id).Count;
        }

        /// <summary>
        /// The shop scroller's vertical normalized position; tests compare it to a currency
        /// section's ScrollValue to tell where the shop scrolled.
        /// </summary>
        private static float Scroll => UnityEngine.Object.FindObjectOfType<ShopScreen>().Scroller.verticalNormalizedPosition;

        // Opens the shop with a currency's "+" on the main menu: 1 for gold, 2 for gems.
        private static void OpenShop(Session game, int plus = 1)
        {
            // The number after '#' picks which "+" button on the main menu is clicked; the wait
            // lets the shop screen open.
            game.Do("click Plus#" + plus);
            game.Host.Wait(1);
        }

        /// <summary>
        /// Gives the component on the Resources prefab a two-second interval, so timers under test
        /// expire within the tests' 2.1 s sleeps.
        /// </summary>
        private static void SetInterval<T>(string prefab, Action<T, SerializableTimeSpan> set) where T : Component
        {
            set(Resources.Load<GameObject>(prefab).GetComponent<T>(), new SerializableTimeSpan(TimeSpan.FromSeconds(2)));
        }

        // Taps the reward chest of ChestRewardPopup until it shows its summary.
        private static void OpenChest(Session game)
        {
            // Taps at most ten times, two seconds apart, stopping once Continue appears; the
            // assertion after the loop fails a chest that never reaches its summary.
            for (var i = 0; i < 10 && !game.Screen.Contains("[Continue]"); i++)
            {
                game.Do("click RewardChest");
                game.Host.Wait(2);
            }
            Assert.Contains("[Continue]", game.Screen);
        }

        [Fact]
        public void ACardOfferIsBoughtWithItsCurrencyAndStaysBoughtOverARestart()
        {
            using (var game = new Session())
            {
                OpenShop(game);
                Assert.Contains("Caption: Card offers", game.Screen);
                var offer = Offers(game).GetOffers()[0];
                var owned = Owned(offer);
                // A balance of cost plus 7 means exactly 7 must remain after buying, which proves
                // the full cost and nothing more was taken.
                offer.Cost.Currency.Value = offer.Cost.Value + 7;

                game.Do("click CardOfferSlot(Clone)");
                game.Host.Wait(1);
                Assert.Contains("Cost: " + offer.Cost.Value, game.Screen);
                game.Do("click Buy");
                game.Host.Wait(1);

                Assert.Contains("Price: Purchased", game.Screen);
                Assert.Equal(7, offer.Cost.Currency.Value);
                Assert.Equal(owned + offer.Count, Owned(offer));

                // After a restart the slot still reads Purchased and the owned count is unchanged,
                // so both were saved.
                game.Restart();
                OpenShop(game);
                Assert.Contains("Price: Purchased", game.Screen);
                Assert.Equal(owned + offer.Count, Owned(Offers(game).GetOffers()[0]));
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void WithTooLittleCurrencyNothingIsBoughtAndTheShopScrollsToThatCurrency()
        {
            using (var game = new Session())
            {
                var offer = Offers(game).GetOffers()[0];
                var owned = Owned(offer);
                // One short of the price, so the purchase must be refused.
                offer.Cost.Currency.Value = offer.Cost.Value - 1;
                // Opens the shop from the other currency's "+", so the scroll starts away from the
                // offer currency; the NotEqual check makes the later Equal prove the shop actually
                // scrolled.
                OpenShop(game, offer.Cost.Currency == Gold ? 2 : 1);
                var target = UnityEngine.Object.FindObjectOfType<ShopScreen>().CurrnecyPositions
                    .First(x => x.Currency == offer.Cost.Currency).ScrollValue;
                Assert.NotEqual(target, Scroll, 3);

                game.Do("click CardOfferSlot(Clone)");
                game.Host.Wait(1);
                game.Do("click Buy");
                game.Host.Wait(1);

                Assert.Equal(target, Scroll, 3);
                Assert.DoesNotContain("Price: Purchased", game.Screen);
                // No Buy button left on screen: the refused purchase closes the offer popup.
                Assert.DoesNotContain("[Buy]", game.Screen);
                Assert.Equal(offer.Cost.Value - 1, offer.Cost.Currency.Value);
                Assert.Equal(owned, Owned(offer));
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void OffersRefreshOnTheirTimer()
        {
            using (var game = new Session(() => SetInterval<ShopCardOffersManager>("Installers/ShopOffers",
                       (m, t) => m.CardfferInterval = t)))
            {
                var offer = Offers(game).GetOffers()[0];
                // Exactly the price, so buying succeeds and the slot reads Purchased.
                offer.Cost.Currency.Value = offer.Cost.Value;
                OpenShop(game);
                game.Do("click CardOfferSlot(Clone)");
                game.Host.Wait(1);
                game.Do("click Buy");
                game.Host.Wait(1);
                Assert.Contains("Price: Purchased", game.Screen);

                // Sleeps past the two-second interval, then runs frames: the bought offer is
                // replaced and the refresh timer restarts, showing 1 or 2 seconds.
                Thread.Sleep(2100);
                game.Host.Wait(0.5f);
                Assert.DoesNotContain(offer, Offers(game).GetOffers());
                Assert.DoesNotContain("Price: Purchased", game.Screen);
                Assert.Matches("RefreshTimer: [12]s", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void ALockedOfferSlotIsBoughtWithGems()
        {
            using (var game = new Session())
            {
                OpenShop(game);
                // The fourth offer slot is locked behind 500 gems; 520 gems leaves 20 once the
                // slot is paid for.
                Assert.Contains("UnlockCost: 500", game.Screen);
                Gems.Value = 520;
                game.Do("click CardOfferSlot(Clone)#4");
                game.Host.Wait(1);
                Assert.Contains("Sure you want to buy slot for 500", game.Screen);
                game.Do("click Yes");
                game.Host.Wait(1);

                Assert.Equal(20, Gems.Value);
                // The unlocked slot count goes from 3 to 4 with a new offer filling it, and the
                // lock label moves on to the next slot's arena.
                Assert.Equal(4, Offers(game).SlotsUnlocked);
                Assert.Equal(4, Offers(game).GetOffers().Count);
                Assert.DoesNotContain("Unlock at arena 5", game.Screen);
                Assert.Contains("Unlock at arena 10", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void ALockedSlotWithoutEnoughGemsStaysLockedAndTheShopScrollsToGems()
        {
            using (var game = new Session())
            {
                OpenShop(game);
                // One gem short of the 500 unlock cost: no confirmation appears, the shop scrolls
                // to 0 where the gems section is, and the count stays at 3.
                Gems.Value = 499;
                game.Do("click CardOfferSlot(Clone)#4");
                game.Host.Wait(1);

                Assert.DoesNotContain("Sure you want to buy slot", game.Screen);
                Assert.Equal(0f, Scroll, 3);
                Assert.Equal(499, Gems.Value);
                Assert.Equal(3, Offers(game).SlotsUnlocked);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void AnExchangeProductTurnsGemsIntoGold()
        {
            using (var game = new Session())
            {
                OpenShop(game);
                // From the starting 20 gems and 500 gold, this product costs 10 gems and adds 500
                // gold, leaving 10 gems and 1000 gold, also shown on the currency label.
                game.Do("click Pouch of Gold");
                game.Host.Wait(1);
                Assert.Contains("Amount: x 500", game.Screen);
                game.Do("click Buy");
                game.Host.Wait(1);

                Assert.Equal(10, Gems.Value);
                Assert.Equal(1000, Gold.Value);
                Assert.Contains("CountLabel: 1000", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void AnExchangeThatCostsMoreThanTheGemsChangesNothingAndScrollsToGems()
        {
            using (var game = new Session())
            {
                OpenShop(game);
                // This product costs more than the 20 starting gems, so both balances stay as they
                // were and the shop scrolls to the gems section.
                game.Do("click Sack of Gold");
                game.Host.Wait(1);
                game.Do("click Buy");
                game.Host.Wait(1);

                Assert.Equal(20, Gems.Value);
                Assert.Equal(500, Gold.Value);
                Assert.Equal(0f, Scroll, 3);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void AChestIsBoughtWithGemsAndItsRewardsGranted()
        {
            using (var game = new Session())
            {
                OpenShop(game);
                // The Silver Chest costs 30 of these 100 gems; once opened it must add gold above
                // the starting 500, and Continue returns to the shop.
                Gems.Value = 100;
                game.Do("click Silver Chest");
                game.Host.Wait(1);
                game.Do("click Buy");
                game.Host.Wait(2);

                Assert.Equal(70, Gems.Value);
                OpenChest(game);
                Assert.True(Gold.Value > 500);
                game.Do("click Continue");
                game.Host.Wait(1);
                Assert.DoesNotContain("[RewardChest]", game.Screen);
                Assert.Contains("Caption: Card offers", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void AnInAppProductIsGrantedOnlyWhenTheStorePays()
        {
            using (var game = new Session())
            {
                var purchaser = game.Host.Scene.GameContext.Container.Resolve<HeroesPurchaser>();
                OpenShop(game, 2);
                // Without a payment from the store the tap grants nothing: gems stay at 20 and no
                // purchase is counted.
                game.Do("click InAppProduct(Clone)");
                game.Host.Wait(1);
                Assert.Equal(20, Gems.Value);
                Assert.Equal(0, purchaser.Data.Purchases);

                // Once the store pays the next purchase of this product, the same tap adds 100
                // gems and one purchase, and the count survives a restart.
                FakeStore.PayNextPurchaseForTest("com.nordedor.heroes.gems_small");
                game.Do("click InAppProduct(Clone)");
                game.Host.Wait(1);
                Assert.Equal(120, Gems.Value);
                Assert.Equal(1, purchaser.Data.Purchases);

                game.Restart();
                Assert.Equal(1, game.Host.Scene.GameContext.Container.Resolve<HeroesPurchaser>().Data.Purchases);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void ASpecialOfferPopsUpOnTheCardScreenAndIsBoughtThroughTheStore()
        {
            using (var game = new Session(() => SetInterval<HeroesSpecialOffersManager>("Installers/ShopOffers",
                       (m, t) => m.TimedOfferInterval = t)))
            {
                // Sleeps past the two-second offer interval, so opening the card screen brings up
                // the special offer.
                Thread.Sleep(2100);
                game.Do("click Cards");
                game.Host.Wait(2);
                Assert.Contains("Caption: Special offer", game.Screen);
                Assert.Contains("Name: Starter Pack", game.Screen);
                game.Do("click Buy");
                game.Host.Wait(1);
                // The first Buy is not paid by the store, so gold stays at 500; the paid one
                // grants gold, gems and a chest to open.
                Assert.Equal(500, Gold.Value);

                FakeStore.PayNextPurchaseForTest("com.nordedor.heroes.starter_pack");
                game.Do("click Buy");
                game.Host.Wait(2);
                Assert.True(Gold.Value >= 1500);
                Assert.True(Gems.Value >= 120);
                OpenChest(game);
                Assert.Equal(0, game.Exceptions);
            }
        }

        [Fact]
        public void ARewardedVideoGivesGemsThenWaitsItsCooldown()
        {
            using (var game = new Session(() => SetInterval<_Scripts.Rewards.TimedRewards.ShopVideoRewardsManager>(
                       "Installers/TimedRewards", (m, t) => m.PortionInterval = t)))
            {
                OpenShop(game, 2);
                // The third video reward button; confirming shows and grants a reward of 5 gems,
                // raising the balance from 20 to 25.
                game.Do("click VideoReward(Clone)#3");
                game.Host.Wait(1);
                game.Do("click Yes");
                game.Host.Wait(2);
                Assert.Contains("RewardValue: + 5", game.Screen);
                game.Do("click Continue");
                game.Host.Wait(2);
                Assert.Equal(25, Gems.Value);
                Assert.Contains("Watched: Watched, next in", game.Screen);

                // During the cooldown, tapping again shows no watch prompt.
                game.Do("click VideoReward(Clone)#3");
                game.Host.Wait(1);
                Assert.DoesNotContain("Watch for reward", game.Screen);

                // After the two-second interval runs out the Watched caption is gone and the video
                // can be watched again.
                Thread.Sleep(2100);
                game.Host.Wait(0.5f);
                Assert.DoesNotContain("Watched: Watched, next in", game.Screen);
                Assert.Equal(0, game.Exceptions);
            }
        }
    }
}
