/*
 * Runs the shop screen. It fills panels for card offers, in-game currency exchange, in-app
 * products, chests and special offers, and turns their clicks into purchases, detail popups or
 * rewarded-ad claims. Successful purchases are announced through static events, and a short
 * balance scrolls the view to the section for that currency. OnCreate builds the video-reward
 * entries and panels once, Init rebuilds the card and special offers each time the screen is
 * shown, and OnEnable and OnDisable keep the card-offer timer hooked up only while the screen is
 * active. Arena rank moves unlock further card-offer slots and add arena offers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Cards.Spells;
using _Scripts.Events;
using _Scripts.Game.Progress;
using _Scripts.Players;
using _Scripts.Rewards.RewardServices;
using _Scripts.Rewards.TimedRewards;
using _Scripts.Screens.Popups;
using _Scripts.Shop;
using _Scripts.UI.Cards;
using _Scripts.UI.FightDetailPopup;
using _Scripts.UI.Shop;
using Assets.Ads;
using DG.Tweening;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Singleton;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.GameEvents.ScriptableObjects;
using Nordedor.Framework.MetaRewards.RewardChest;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using Nordedor.Framework.Shop;
using Nordedor.Framework.Shop.MonoBehviours;
using Nordedor.Framework.Shop.ScriptableObjects;
using Nordedor.Framework.Utils.TimeManazment.TimedComponents;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using GenericPopup = Nordedor.Framework.ScreenManager.GenericPopup;

namespace _Scripts.Screens
{
    [View("ShopScreen")]
    public class ShopScreen : ScreenView
    {
        public ScrollRect Scroller;
        public CardPurchaseSlotPanel CardOffersPanel;
        public InGameExchangeProductPanel InGameProducts;
        public InAppShopProductPanel IappProducts;
        public InGameChestProductPanel ChestProducts;
        public SpecialOffersPanel SpecialOffers;
        /// <summary>
        /// Pairs each currency with a normalized vertical scroll position. ScrollToCurrency needs
        /// an entry for every currency it is asked to show.
        /// </summary>
        public List<CurrencyScrollPosition> CurrnecyPositions;
        public ShopVideoRewardPrefab VideoRewardPrefab;
        public ChestRewardsConfig ChestRewards;
        public PlayerMovedArenaRankEvent ArenaRankMove;

        [Inject] private ShopCardOffersManager CardOfferManager;
        [Inject] private ShopVideoRewardsManager ShopVideoRewards;
        [Inject] private HeroesSpecialOffersManager specialOffersManager;
        [Inject] private BattleProgress playerProgress;
        [Inject] private IPurchaser _purchaser;
        /// <summary>
        /// These are static events, and the screen passes itself as sender.
        /// </summary>
        public static event EventHandler<InGameChestProduct> OnChesProductBought;
        public static event EventHandler<ShopCardOffer> OnCardProductBought;
        public static event EventHandler<InGameExchangeProduct> OnCurrencyProductBought;
        public static event EventHandler<ShopProduct> OnInAppProductBought;
        public static event EventHandler<SpecialOffer> OnSpecialOfferProductBought;

        /// <summary>
        /// base.Back runs first, and then the main menu is shown.
        /// </summary>
        public override void Back()
        {
            base.Back();
            _screenManager.ShowScreen<MainMenuScreen>();
        }

        /// <summary>
        /// Failed buys from the in-game, in-app and chest panels share one handler, while special
        /// offers have no failure handler here.
        /// </summary>
        private void Start()
        {
            base.Start();
            CardOffersPanel.OnClick += CardOffersPanelClick;
            InGameProducts.OnProductClick += InGameProductClick;
            ChestProducts.OnProductClick += ChestProductClick;
            SpecialOffers.OnProductClick += SpecialOfferClick;
            IappProducts.OnProductClick += IAPClick;
            InGameProducts.OnProductBuyFailed += ProductBuyFail;
            IappProducts.OnProductBuyFailed += ProductBuyFail;
            ChestProducts.OnProductBuyFailed += ProductBuyFail;
            InGameProducts.OnProductBought += OnIngameBought;
            ChestProducts.OnProductBought += OnChestBought;
            IappProducts.OnProductBought += OnIInAppBought;
            SpecialOffers.OnProductBought += OnSpecialOfferBought;
        }

        /// <summary>
        /// Tells the manager the offer was bought, then rebuilds the special-offer panel so it
        /// shows only offers that are still active.
        /// </summary>
        private void OnSpecialOfferBought(object sender, SpecialOffer e)
        {
            specialOffersManager.OfferBought(e);
            SetSpecialOffers();
        }

        private void IAPClick(object sender, ShopProduct e)
        {
            e.TryToPurchase(_purchaser);
        }

        private void OnIInAppBought(object sender, ShopProduct e)
        {
            OnInAppProductBought?.Invoke(this, e);
        }

        private void OnChestBought(object sender, InGameChestProduct e)
        {
            OnChesProductBought?.Invoke(this, e);
        }

        private void OnIngameBought(object sender, InGameExchangeProduct e)
        {
            OnCurrencyProductBought?.Invoke(this, e);
        }

        /// <summary>
        /// The static event is raised only when TryToPurchase reports success.
        /// </summary>
        private void SpecialOfferClick(object sender, SpecialOffer e)
        {
            if (e.Product.TryToPurchase(_purchaser))
            {
                OnSpecialOfferProductBought?.Invoke(this, e);
            }
        }

        /// <summary>
        /// Slot unlocks are spaced 5 apart in MaxReached. nextSlot works out to (SlotsUnlocked - 2)
        /// * 5, which is 5 with 3 slots open and 10 with 4. A slot is added once MaxReached reaches
        /// that value, at most one per event, and never beyond the panel's SlotsCount.
        /// </summary>
        private void OnArenaRankMove(ArenaMoveEvent obj)
        {
            int nextSlot = (CardOfferManager.SlotsUnlocked - 3 + 1) * 5;
            if (obj.MaxReached - nextSlot >= 0 &&
                CardOfferManager.SlotsUnlocked < CardOffersPanel.SlotsCount)
            {
                CardOfferManager.UnlockSlot();
            }

            // A new arena adds an offer keyed by the highest rank reached.
            if (obj.IsNewArena)
            {
                specialOffersManager.AddArenaOffer(obj.MaxReached);
            }
        }

        public ShopScreen ScrollTo(GameCurrency currency)
        {
            ScrollToCurrency(currency);
            return this;
        }
        /// <summary>
        /// Only failures on in-game products scroll to the hard currency, and other failures leave
        /// the view where it is.
        /// </summary>
        private void ProductBuyFail(object sender, GameProductEventArgs e)
        {
            if(e.Product is InGameProduct)
            {
                ScrollToCurrency(CardOfferManager.HardCurrency);
            }
        }

        private void ProductBought(object sender, GameProductEventArgs e)
        {
            _screenManager.ShowScreen<GenericHeroesPopup>()
                .WithParams(GenericPopup.GenericPopupType.Ok, "Purchase Ok")
                .SetIcon(e.Product._ProductIcon);
        }

        public override void OnCreate()
        {
            base.OnCreate();
            // Subscribed when the screen is made (the scene preloads its screens), so rank moves
            // are handled before the shop is first shown, and the handler is never removed.
            ArenaRankMove += OnArenaRankMove;
            // Each panel gets its video-reward entry before its Init. The coins and gems entries
            // are specific rewards and the chest entry is not.
            CreateVideoReward(ShopVideoRewards.CoinsRewardPortion, InGameProducts.PanelContent, true);
            InGameProducts.Init();
            CreateVideoReward(ShopVideoRewards.GemsRewardPortion, IappProducts.PanelContent, true);
            IappProducts.Init();
            CreateVideoReward(ShopVideoRewards.ChestRewardPortion, ChestProducts.PanelContent);
            ChestProducts.Init();
        }

        /// <summary>
        /// Builds one "Watch and Get" entry under parent. specRewewrd is stored on the portion,
        /// where OnPortionClaim reads it to pick the reward popup. When it is set, the entry also
        /// shows the chest's first reward type, and otherwise the type is null.
        /// </summary>
        private ShopVideoRewardPrefab CreateVideoReward(VideoRewardWithDelayPortion portion, Transform parent, bool specRewewrd = false)
        {
            ShopVideoRewardPrefab reward = Instantiate(VideoRewardPrefab, parent);
            RewardChest chest = ChestRewards.GetChest(portion.RewardId);
            portion.SpecificReward = specRewewrd;
            var type = specRewewrd ? ChestRewards.GetRewardTypeCount(chest).First() : null;
            reward.SetPortion(portion, ChestRewards.GetChest(portion.RewardId), "Watch and Get", type);
            reward.OnPortionClaim += OnPortionClaim;
            return reward;
        }

        /// <summary>
        /// Nothing is claimed until an ad has been watched. With a rewarded ad ready, the player
        /// confirms and the shop is shown again. The callback passed to ShowRewarded then claims
        /// the portion, refreshes the clicked entry and opens the chest reward popup. With no ad
        /// ready, only an Ok popup appears.
        /// </summary>
        private void OnPortionClaim(object sender, VideoRewardWithDelayPortion portion)
        {
            var reward = ChestRewards.GetHeroesChest(portion.RewardId);

            if (SingletonMono<AdsHelper>.Instance.IsReadyAny(AdType.Rewarded))
            {
                _screenManager.ShowScreen<GenericHeroesPopup>().WithParams(GenericPopup.GenericPopupType.Confirm, "Watch for reward")
                    .SetIcon(reward.Chest.Type.Icon)
                    .SetConfirmAction(() =>
                    {
                        _screenManager.ShowScreen<ShopScreen>();
                        SingletonMono<AdsHelper>.Instance.ShowRewarded(() =>
                        {
                            ShopVideoRewards.ClaimPortion(portion);
                            (sender as ShopVideoRewardPrefab).Refresh();
                            // Specific rewards open the popup with the chest type's name, while
                            // other portions pass the chest type itself.
                            if (portion.SpecificReward)
                            {
                                _screenManager.ShowScreen<ChestRewardPopup>().WithParams(ChestRewards.GetRewards(reward), false, reward.Chest.Type.name);
                            }
                            else
                            {
                                _screenManager.ShowScreen<ChestRewardPopup>().WithParams(ChestRewards.GetRewards(reward), reward.Chest.Type, false);
                            }
                        }, "Shop_Reward_" + reward.Chest.Type.name, "POSITION_DEFAULT", 1f);
                    });
            }
            else
            {
                _screenManager.ShowScreen<GenericHeroesPopup>().WithParams(GenericPopup.GenericPopupType.Ok, "Sorry no video ready")
                    .SetIcon(reward.Chest.Type.Icon)
                    .SetDescription("Wait and come back in a minute");
            }
        }

        /// <summary>
        /// Paired with OnDisable, so timer ticks and expiry only reach the panel while the screen
        /// is enabled. Expiry rebuilds the offers.
        /// </summary>
        private void OnEnable()
        {
            CardOfferManager.GetTimer().OnRemainingTimeUpdate += UpdateCardOfferTime;
            CardOfferManager.GetTimer().OnTimerExpired += RefreshOffers;
        }

        private void OnDisable()
        {
            CardOfferManager.GetTimer().OnRemainingTimeUpdate -= UpdateCardOfferTime;
            CardOfferManager.GetTimer().OnTimerExpired -= RefreshOffers;
        }

        private void RefreshOffers(object sender, ITimedComponent e)
        {
            CardOffersPanel.SetupOffers(CardOfferManager.GetOffers(), CardOfferManager.SlotsUnlocked);
        }

        private void UpdateCardOfferTime(object sender, TimeSpan e)
        {
            CardOffersPanel.UpdateTimer(e);
        }

        /// <summary>
        /// Card offers and special offers are rebuilt on every Init from the manager's current
        /// offers and unlocked slot count.
        /// </summary>
        public override void Init(ScreenInitParams initParams)
        {
            base.Init(initParams);
            EnsureAfterStartRun(() =>
            {
                CardOffersPanel.SetupOffers(CardOfferManager.GetOffers(), CardOfferManager.SlotsUnlocked);
                SetSpecialOffers();
            });
        }

        /// <summary>
        /// Hides the whole special-offer panel when the manager has no active offers instead of
        /// showing it empty.
        /// </summary>
        private void SetSpecialOffers()
        {
            var specials = specialOffersManager.GetActive().ToList();
            if (specials.Any())
            {
                SpecialOffers.gameObject.Activate();
                SpecialOffers.Create(specials);
            }
            else
            {
                SpecialOffers.gameObject.Deactivate();
            }
        }

        private void InGameProductClick(object sender, InGameExchangeProduct e)
        {
            var info = _screenManager.ShowScreen<SchopItemDetailPopup>()
                .WithParams(e);
            HookUpInfoHandlers(info);
        }

        private void ChestProductClick(object sender, InGameChestProduct e)
        {
            var info = _screenManager.ShowScreen<SchopItemDetailPopup>()
                .WithParams(e);
            HookUpInfoHandlers(info);
        }

        /// <summary>
        /// A locked slot is sold for hard currency behind a confirm popup, whose action deducts the
        /// cost, unlocks a slot and rebuilds the panel. Without enough currency, the view scrolls
        /// to that currency instead. An unlocked slot opens its offer's detail popup.
        /// </summary>
        private void CardOffersPanelClick(object sender, CardPurchaseSlot e)
        {
            if (e.Locked)
            {
                if (CardOfferManager.HardCurrency.HasEnought(e.UnlockCost, "Cards_Offer_Slot"))
                {

                    _screenManager.ShowScreen<GenericHeroesPopup>().WithParams(GenericPopup.GenericPopupType.Confirm,
                            "Buy slot")
                        .SetDescription($"Sure you want to buy slot for {e.UnlockCost}")
                        .SetIcon(CardOfferManager.HardCurrency.Icon)
                        .SetConfirmAction(() =>
                        {
                            CardOfferManager.HardCurrency.Value -= e.UnlockCost;
                            CardOfferManager.UnlockSlot();
                            CardOffersPanel.SetupOffers(CardOfferManager.GetOffers(), CardOfferManager.SlotsUnlocked);
                        });
                }
                else
                {
                    ScrollToCurrency(CardOfferManager.HardCurrency);
                }
            }
            else
            {
                var info = _screenManager.ShowScreen<SchopItemDetailPopup>()
                    .WithParams(e.Offer);
                HookUpInfoHandlers(info);
            }
        }

        /// <summary>
        /// An offer that was already bought returns at once. Otherwise the cost is paid from the
        /// offer's own currency and the manager and listeners are told, or the view scrolls to that
        /// currency. In either case the panel refreshes and the detail popup closes.
        /// </summary>
        private void BuyCardClick(object sender, ShopCardOffer offer)
        {
            if (offer.Purchased)
            {
                return;
            }

            if (offer.Cost.Currency.HasEnought(offer.Cost.Value, "Card_Buy"))
            {
                offer.Cost.Currency.Value -= offer.Cost.Value;
                CardOfferManager.OnOfferPurchased(offer);
                OnCardProductBought?.Invoke(this, offer);
            }
            else
            {
                ScrollToCurrency(offer.Cost.Currency);
            }
            CardOffersPanel.Refresh();
            _screenManager.ClosePopup<SchopItemDetailPopup>();
        }

        /// <summary>
        /// Chest and currency buys both close the detail popup whether or not TryToPurchase
        /// succeeded, and they scroll to the buying currency on failure.
        /// </summary>
        private void BuyChestClick(object sender, InGameChestProduct e)
        {
            if (!e.TryToPurchase())
            {
                ScrollToCurrency(e._BuyingCurrency);
            }

            _screenManager.ClosePopup<SchopItemDetailPopup>();
        }

        private void BuyCurrencyClick(object sender, InGameExchangeProduct e)
        {
            if (!e.TryToPurchase())
            {
                ScrollToCurrency(e._BuyingCurrency);
            }

            _screenManager.ClosePopup<SchopItemDetailPopup>();
        }

        /// <summary>
        /// Removes this screen's handlers first, so hooking the same popup again never leaves a
        /// handler subscribed twice. Removing a delegate that isn't subscribed does nothing.
        /// </summary>
        private void HookUpInfoHandlers(SchopItemDetailPopup info)
        {
            CleanupInfoScreen(info, info);
            info.OnBackClick += CleanupInfoScreen;
            info.CardOfferDetail.OnBuyClick += BuyCardClick;
            info.CurrencyProductDetail.OnBuyClick += BuyCurrencyClick;
            info.ShopChestOfferDetail.OnBuyClick += BuyChestClick;
        }

        /// <summary>
        /// Subscribed to the popup's back click, it unhooks itself and the three buy handlers when
        /// the popup is left.
        /// </summary>
        private void CleanupInfoScreen(object sender, SchopItemDetailPopup screen)
        {
            screen.OnBackClick -= CleanupInfoScreen;
            screen.CardOfferDetail.OnBuyClick -= BuyCardClick;
            screen.CurrencyProductDetail.OnBuyClick -= BuyCurrencyClick;
            screen.ShopChestOfferDetail.OnBuyClick -= BuyChestClick;
        }

        /// <summary>
        /// Tweens the scroller to the currency's stored position over 0.5 seconds. First throws if
        /// CurrnecyPositions has no entry for the currency.
        /// </summary>
        private void ScrollToCurrency(GameCurrency costCurrency)
        {
            Scroller.DOVerticalNormalizedPos(CurrnecyPositions.First(x => x.Currency == costCurrency).ScrollValue, 0.5f);
        }
    }
}
