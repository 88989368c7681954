/*
 * Shows an in-game currency exchange offer and declares a serializable record pairing a currency
 * with a scroll value. SetProduct stores the product, builds a price from its buying currency and
 * price, and shows its first reward amount. BuyClick passes the stored product to OnBuyClick.
 */
using System;
using System.Linq;
using Nordedor.Framework.Currencies;
using Nordedor.Framework.Currencies.ScriptableObjects;
using Nordedor.Framework.Shop.ScriptableObjects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Shop
{
    [Serializable]
    public class CurrencyScrollPosition
    {
        public GameCurrency Currency;
        public float        ScrollValue;
    }
    
    public class CurrencyOfferDetail : OfferDetail
    {
        public Image           CurrencyImage;
        public TextMeshProUGUI CurrencyCountText;

        public EventHandler<InGameExchangeProduct> OnBuyClick;

        private InGameExchangeProduct product;   
        
        public void SetProduct(InGameExchangeProduct currencyProduct)
        {
            product = currencyProduct;
            SetPrice(new CurrencyChange {Currency = currencyProduct._BuyingCurrency , Value = currencyProduct._Price} , currencyProduct._ProductName);
            CurrencyImage.sprite = currencyProduct._ProductIcon;
            // Only the first reward is shown, for example "x 100". First throws if the product has
            // no rewards.
            CurrencyCountText.text = $"x {currencyProduct.Rewards.Rewards.First().Value}";
        }

        public override void BuyClick()
        {
                    OnBuyClick?.Invoke(this, product);
            }

        
    }
}
