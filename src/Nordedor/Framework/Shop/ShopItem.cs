/*
 * Display and purchase data for one GenericShopItem entry.
 */
using Nordedor.Framework.Shop.ScriptableObjects;
using UnityEngine;
using UnityEngine.Events;

namespace Nordedor.Framework.Shop
{
    
    /// <summary>
    /// Used to setup GenericShopItem from popup 
    /// </summary>
    public class ShopItem
    {
        public string ProductId;

        public string ProductName;
        
        public string ProductDescription;

        /// <summary>
        /// Shown as is; an empty value hides the price label.
        /// </summary>
        public string ProductPrice;

        public Sprite ProductIcon;
        
        
        public ShopProduct _Product;

        /// <summary>
        /// When set, a click runs this instead of a purchase through _Product.
        /// </summary>
        public UnityAction OwerideShopBuyAction;

        /// <summary>
        /// Copies the product's display fields and keeps a reference for purchasing; with setIcon
        /// false any icon already set stays.
        /// </summary>
        public void Setup(ShopProduct product, bool setIcon = true)
        {
            ProductId = product._ProductId;
            ProductName = product._ProductName;
            ProductDescription = product._ProductDescription;
            ProductPrice = product._ProductPrice;
            if (setIcon)
            {
                ProductIcon = product._ProductIcon;
            }

            _Product = product;
        }
        
        
        
    }
}
