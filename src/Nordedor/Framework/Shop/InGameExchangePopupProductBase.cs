/*
 * A confirmation popup for swapping one in-game currency for another. Init takes the product from
 * its params, subscribes to the product's bought event and fills icons, description and price.
 * BuyClick tries the purchase and calls the subclass's ShowShop when it fails. A successful
 * purchase raises the product's event, which reaches OnProductPurchased.
 */
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.ScreenManager.Base;
using Nordedor.Framework.Shop.ScriptableObjects;
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Shop
{
    public class InGamePopupProductPopupParams : ScreenInitParams
    {
        public InGameExchangeProduct Product;
    }

    public abstract class InGameExchangePopupProductBase : BasePopupScreen
    {
        /// <summary>
        /// Placeholder 0 takes the reward text and 1 the price text.
        /// </summary>
        public string _DescriptionTemplate = "Want to buy {0} for <b>{1}</b>";
        
        public Image _SourceCurrencyImage;
        
        public Image _DestinationCurrencyImage;
        
        public Text _Caption;
        
        public Text _ProductPrice;
        
        public Text _Description;

        /// <summary>
        /// Set by Init; SetDetails and BuyClick dereference it, so Init must come first.
        /// </summary>
        protected InGameExchangeProduct _Product;
        
        public abstract void ShowShop();

        public abstract void OnProductPurchased(InGameExchangeProduct product);

        public override void Init(ScreenInitParams initParams)
        {
            var popupProductParams = CheckParams<InGamePopupProductPopupParams>(initParams);
            _Product = popupProductParams.Product;
            // Removing before adding keeps one subscription when Init runs again for the same
            // product asset.
            _Product.OnProductBought -= ProductPurchasedHandler;
            _Product.OnProductBought += ProductPurchasedHandler;
            SetDetails();
        }
        
        private void SetDetails()
        {
            _SourceCurrencyImage.sprite = _Product._BuyingCurrency.Icon;

            // Only the first reward is shown; a product with no rewards throws here.
            var reward = _Product.Rewards.Rewards[0];
            _DestinationCurrencyImage.sprite = reward.Currency.Type.Icon;

            var price = _Product._Price + " " + _Product._BuyingCurrency.GetCaption();
            // With a reward value of 100 and a price of 5, the texts are "100 " and "5 " each
            // followed by the currency caption, and fill the template in that order.
            var rewardString = reward.Value + " " + reward.Currency.GetCaption();
            
            _Description.text = string.Format(_DescriptionTemplate, rewardString, price);
            
            if (_ProductPrice)
            {
                // Visibility depends on _PriceString, but the text shown is the bare _Price number
                // without the currency caption.
                if (string.IsNullOrEmpty(_Product._PriceString))
                {
                    _ProductPrice.gameObject.Deactivate();
                }
                else
                {
                    _ProductPrice.gameObject.Activate();
                    _ProductPrice.text = _Product._Price.ToString();
                }
            }
        }
        
        public void BuyClick()
        {
            if (!_Product.TryToPurchase())
            {
                ShowShop();
            }
        }
        
        private void ProductPurchasedHandler(object sender, GameProductEventArgs args)
        {
            // The cast holds because Purchased passes the product itself; the event fires only
            // when the product has a BuyAction that succeeds.
            OnProductPurchased((InGameExchangeProduct)args.Product);
        }
    }
}
