/*
 * Store product whose display text and price come from the store through an IPurchaser. Init
 * copies localized metadata in, and TryToPurchase starts a purchase only for products the store
 * reports as available.
 */
using Nordedor.Framework.Core.Helpers;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Nordedor.Framework.Shop.ScriptableObjects
{
    public class ShopProduct : GameProduct
    {
        public ProductType _ProductType;
        
        [HideInInspector]
        public decimal Price;
        
        public string _ProductPrice;
        
        [HideInInspector]
        public string Currency;

        /// <summary>
        /// Subscriptions get a weekly suffix: a price string of 1.99 becomes "1.99/ per week".
        /// </summary>
        public override string _PriceString => _ProductType == ProductType.Subscription ? $"{_ProductPrice}/ per week" : _ProductPrice;

        public void Init(IPurchaser controller)
        {
            var product = controller.GetProductInfo(_ProductId);

            if (product.availableToPurchase)
            {
                _ProductName = StringHelper.TrimParenthesisText(product.metadata.localizedTitle);
                _ProductDescription = product.metadata.localizedDescription;
                _ProductPrice = product.metadata.localizedPriceString;
                Price = product.metadata.localizedPrice;
                Currency = product.metadata.isoCurrencyCode;
            }
            else
            {
                // Unavailable products get placeholder text, while description, Price and Currency
                // keep their previous values.
                _ProductName = "Not avaliable";
                _ProductPrice = "NaN";
            }
            
        }

        public override bool TryToPurchase(IPurchaser controller)
        {
            var product = controller.GetProductInfo(_ProductId);

            if (product?.availableToPurchase == true)
            {
                controller.BuyProduct(this);
                // True means the purchase was started, not that it completed.
                return true;
            }

            return false;
        }
    }
}
