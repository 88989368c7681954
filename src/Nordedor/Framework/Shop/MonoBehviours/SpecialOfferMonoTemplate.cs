/*
 * UI card for one timed special offer. SetOffer fills name, icon and price from the offer's
 * product, shows per-currency reward amounts for chest-and-currency products, and subscribes to
 * the product's purchase event. Update rewrites the countdown every frame, and Click raises the
 * click event. A purchase of the product is reported as the stored offer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Helpers;
using Nordedor.Framework.Shop.ScriptableObjects;
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Shop.MonoBehviours
{
    public class SpecialOfferMonoTemplate : MonoBehaviour
    {
        public TextMeshProUGUI ProductName;
        public Image ChestIcon;
        public List<GameCurrencyText> CurenciiesLabels;
        public TextMeshProUGUI ProductPrice;
        public TextMeshProUGUI RemainingTime;

        private SpecialOffer offer;
        
        public event EventHandler<SpecialOffer> _OnProductClick = (a, b) => { };
        
        public event EventHandler<SpecialOffer> _OnProductBought;

        public void SetOffer(SpecialOffer offer)
        {
            if (this.offer != null)
                this.offer.Product.OnProductBought -= OnProductBought;
            this.offer = offer;
            
            ProductName.text = offer.Product._ProductName;
            ChestIcon.sprite = offer.Product._ProductIcon;
            ProductPrice.text = offer.Product._PriceString;
            // Subscribes once; the previous product is unsubscribed above and on destroy.
            offer.Product.OnProductBought += OnProductBought;
            
            if (offer.Product is ChestAndCurrencyShopProduct chestAndCurrencyShopProduct)
            {
                // The chest's icon replaces the product icon set above. Labels are updated only
                // for this product kind, so other products leave them as they were.
                ChestIcon.sprite = chestAndCurrencyShopProduct.Chest.Icon;

                foreach (var currencyLabel in CurenciiesLabels)
                {
                    // Only the first reward with the label's currency counts. For example, with
                    // rewards of 100 gold and 5 gems, a gold label shows 100. A label whose
                    // currency is absent from the rewards, or has value 0, is hidden together with
                    // its extra objects.
                    var currency = chestAndCurrencyShopProduct._GameRewards.Rewards.FirstOrDefault(x =>
                        x.Currency == currencyLabel.Currency);

                    if (currency != null && currency.Value > 0)
                    {
                        currencyLabel.CurrencyText.gameObject.Activate();
                        currencyLabel.AdditionalGameObjects.ForEach(x => x.Activate());
                        currencyLabel.CurrencyText.text = currency.Value.ToString();
                    }
                    else
                    {
                        currencyLabel.CurrencyText.gameObject.Deactivate();
                        currencyLabel.AdditionalGameObjects.ForEach(x => x.Deactivate());
                    }
                }
                
            }
        }

        private void Update()
        {
            if (offer != null)
            {
                RemainingTime.text = DateTimeHelper.FormatTimeIntervalCountdown(offer.RemainingTime);
            }
        }

        public void Click()
        {
            _OnProductClick?.Invoke(this, offer);
        }

        private void OnDestroy()
        {
            if (offer != null)
                offer.Product.OnProductBought -= OnProductBought;
        }

        /// <summary>
        /// The event arguments are ignored; listeners always receive the offer this card holds.
        /// </summary>
        private void OnProductBought(object ssneder, GameProductEventArgs offer)
        {
            _OnProductBought?.Invoke(this, this.offer);
        }
    }
}
