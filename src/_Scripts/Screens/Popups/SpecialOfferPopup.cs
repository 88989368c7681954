/*
 * Shows one special offer and starts its purchase when it is clicked. WithParams stores the offer
 * after Start through EnsureAfterStartRun. Clicks on the template and direct OnClick calls both go
 * to the same purchase call.
 */
using System;
using Nordedor.Framework.Core;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using Nordedor.Framework.Shop;
using Nordedor.Framework.Shop.MonoBehviours;
using Nordedor.Framework.Shop.ScriptableObjects;
using UnityEngine;
using Zenject;
using Core = Nordedor.Framework.Core.Core;
using Random = UnityEngine.Random;

namespace _Scripts.Screens.Popups
{
    [View("SpecialOfferPopup", true, true)]
    public class SpecialOfferPopup : BasePopupScreen
    {
        /// <summary>
        /// The template that displays the offer. The lowercase offer field holds the data being
        /// bought.
        /// </summary>
        public SpecialOfferMonoTemplate Offer;

        [Inject] private IPurchaser purchaser;
        private SpecialOffer offer;
        private void Start()
        {
            Offer._OnProductClick += OfferOnOnProductClick;
            base.Start();
        }

        private void OfferOnOnProductClick(object sender, SpecialOffer e)
        {
            OnClick();
        }

        public SpecialOfferPopup WithParams(SpecialOffer offer)
        {
            EnsureAfterStartRun(() =>
            {
                this.offer = offer;
                Offer.SetOffer(offer);
            });
            return this;
        }

        /// <summary>
        /// Needs WithParams to have stored an offer. The explicit cast throws if the product is not
        /// a ShopProduct.
        /// </summary>
        public void OnClick()
        {
            ((ShopProduct)offer.Product).TryToPurchase(purchaser);

        }

    }
}
