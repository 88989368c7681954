/*
 * Shows details for one of three shop offer kinds: card, currency exchange or chest. Each
 * WithParams overload fills its own panel and activates only that panel, hiding the other two.
 * Back raises OnBackClick before the base back handling.
 */
using System;
using _Scripts.Cards;
using _Scripts.Events;
using _Scripts.UI.Shop;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using Nordedor.Framework.Shop;
using Nordedor.Framework.Shop.ScriptableObjects;

namespace _Scripts.Screens.Popups
{
    [View("SchopItemDetailPopup", true, false)]
    public class SchopItemDetailPopup : BasePopupScreen
    {
        public CardOfferDetail CardOfferDetail;
        public CurrencyOfferDetail CurrencyProductDetail;
        public ShopChestOfferDetail ShopChestOfferDetail;

        /// <summary>
        /// Raised from Back with the popup as both sender and argument, before base.Back runs.
        /// </summary>
        public event EventHandler<SchopItemDetailPopup> OnBackClick;

        public override void Back()
        {
            OnBackClick?.Invoke(this, this);
            base.Back();
        }

        /// <summary>
        /// Whichever overload is called, exactly one of the three detail panels is left active.
        /// </summary>
        public SchopItemDetailPopup WithParams(Shop.ShopCardOffer cardOffer)
        {
            CardOfferDetail.SetOffer(cardOffer);
            CurrencyProductDetail.gameObject.Deactivate();
            ShopChestOfferDetail.gameObject.Deactivate();
            CardOfferDetail.gameObject.Activate();
            return this;
        }

        public SchopItemDetailPopup WithParams(InGameExchangeProduct currencyOffer)
        {
            CurrencyProductDetail.SetProduct(currencyOffer);
            CurrencyProductDetail.gameObject.Activate();
            ShopChestOfferDetail.gameObject.Deactivate();
            CardOfferDetail.gameObject.Deactivate();
            return this;
        }

        public SchopItemDetailPopup WithParams(InGameChestProduct chestOffer)
        {
            ShopChestOfferDetail.SetChestOffer(chestOffer);
            CurrencyProductDetail.gameObject.Deactivate();
            ShopChestOfferDetail.gameObject.Activate();
            CardOfferDetail.gameObject.Deactivate();
            return this;
        }
    }
}
