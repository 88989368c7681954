using System;
using System.Collections.Generic;
using Nordedor.Framework.Shop.ScriptableObjects;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using Zenject;

namespace Nordedor.Framework.Shop
{
    /// <summary>
    /// Wraps Unity IAP; as an IStoreListener it also gets store callbacks.
    /// </summary>
    public interface IPurchaser : IStoreListener
    {
        /// <summary>
        /// The GameObject that hosts the purchaser.
        /// </summary>
        GameObject GameObject { get; }
        
        /// <summary>
        /// Raised once the store has initialised.
        /// </summary>
        event EventHandler<EventArgs> _OnStoreInitialised;

        List<ShopProduct> Products { get; }

        /// <summary>
        /// Starts store setup; purchase calls depend on IsInitialized returning true.
        /// </summary>
        void InitializePurchasing();

        bool IsInitialized();

        /// <summary>
        /// Looks up the store product for an id.
        /// </summary>
        Product GetProductInfo(string productId);

        /// <summary>
        /// Buys a product by store id.
        /// </summary>
        void BuyProductID(string productId);

        /// <summary>
        /// Buys a configured shop product.
        /// </summary>
        void BuyProduct(ShopProduct shopProduct);

        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
        void RestorePurchases();
    }
}
