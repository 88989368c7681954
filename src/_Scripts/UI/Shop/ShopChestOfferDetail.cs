/*
 * Binds a shop chest product to the chest tile. SetChestOffer keeps the product and passes its
 * chest, price and name to the base, and BuyClick hands the kept product to OnBuyClick.
 */
using System;
using Nordedor.Framework.Shop.ScriptableObjects;

namespace _Scripts.UI.Shop
{
    public class ShopChestOfferDetail : ChestOfferDetail
    {
        public EventHandler<InGameChestProduct> OnBuyClick;
        
        private InGameChestProduct chestproduct;

        public void SetChestOffer(InGameChestProduct product)
        {
            chestproduct = product;
            base.SetChestOffer(product.Chest
                , new Nordedor.Framework.Currencies.CurrencyChange
                    {Currency = product._BuyingCurrency, Value = product._Price}, product._ProductName);
        }
        
        public override void BuyClick()
        {
            OnBuyClick?.Invoke(this, chestproduct);
        }
    }
}
