using System;
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.Shop;
using Nordedor.Framework.Shop.ScriptableObjects;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
#pragma warning disable 618

namespace _Scripts.Shop
{
    /// <summary>
    /// Bridges Unity IAP and the shop's product list: registers every product with the store,
    /// validates receipts and hands the matching ShopProduct its rewards.
    /// </summary>
    public class Purchaser : MonoBehaviour, IPurchaser, IStoreListener, IInspectable
    {
        public event EventHandler<EventArgs> _OnStoreInitialised;
        public bool _Debug;
        public PurchaserProducts _Products;
        /// <summary>
        /// Static so a second Purchaser instance finds the store already set up and skips
        /// initialising again; both fields must be set before IsInitialized reports true.
        /// </summary>
        private static IStoreController m_StoreController; // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        public GameObject GameObject => gameObject;
     
        public List<ShopProduct> Products => _Products.Products.ToList();

        protected void Awake()
        {
            // Kept across scene loads because Unity IAP can deliver purchase callbacks after the
            // buying screen has been unloaded.
            DontDestroyOnLoad(this);
        }

        protected virtual void Start()
        {
            // Only the first instance starts initialisation; later ones reuse the static
            // controller.
            if (m_StoreController == null)
            {
                InitializePurchasing();
            }
        }

        public  void InitializePurchasing()
        {
            if (IsInitialized())
            {
                return;
            }

            // Every product must be added here before Initialize; products missing from the
            // builder are never returned by WithID, so BuyProduct would log that they are not
            // found.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            foreach (var shopProduct in _Products.Products)
            {
                builder.AddProduct(shopProduct._ProductId, shopProduct._ProductType);
            }
            Log.Debug("Products Added");
            // Asynchronous: the result arrives later in OnInitialized or OnInitializeFailed, so
            // the next log line does not mean the store is ready.
            UnityPurchasing.Initialize(this, builder);
            Log.Debug("Unity Purchasing initialised");
        }
        
        public bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }
        protected virtual void LogPayment(ShopProduct product, string purchaseToken)
        {
        
        }
        protected virtual void LogPurchaseSucesfull(ShopProduct product)
        {

        }
        protected virtual void LogPurchaseFail(ShopProduct product)
        {

        }
        protected virtual void LogPaymentWithoutBuy(string product)
        {
        }



        
        
        public Product GetProductInfo(string productId)
        {
            if (IsInitialized())
            {
               return m_StoreController.products.WithID(productId);             
            }
            // Callers get null until initialisation has completed, as well as for unknown ids.
            return null;
        }

        public void BuyProductID(string productId)
        {
            // GetProduct returns null for an id not in _Products, and BuyProduct then throws on
            // it.
            BuyProduct(GetProduct(productId));
        }

        public void BuyProduct(ShopProduct shopProduct)
        {
            // Debug mode grants the product directly, with no store, receipt or payment logging.
            if (_Debug)
            {
                shopProduct.Purchased();
                return;
            }

            if (IsInitialized())
            {
                var product = m_StoreController.products.WithID(shopProduct._ProductId);

                // If the look up found a product for this device's store and that product is ready to be sold ... 
                if (product != null && product.availableToPurchase)
                {
                    Log.Debug($"Purchasing product asychronously: '{product.definition.id}'");
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Log.Debug(
                        "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Log.Debug("BuyProductID FAIL. Not initialized.");
            }
        }

        // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
        // Apple currently requires explicit purchase restoration for IAP.
        public void RestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                Log.Debug("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                // ... begin restoring purchases
                Log.Debug("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) => {
                                              // The first phase of restoration. If no more responses are received on ProcessPurchase then 
                                              // no purchases are available to be restored.
                                              Log.Debug("RestorePurchases continuing: " + result +
                                                      ". If no further messages, no purchases available to restore.");
                                          });
            }
            // Otherwise ...
            else
            {
                // We are not running on an Apple device. No work is necessary to restore purchases.
                Log.Debug("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        public ShopProduct GetProduct(string productId)
        {
            return _Products.Products.FirstOrDefault(x => x._ProductId == productId);
        }

        //  
        // --- IStoreListener
        //

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            // Purchasing has succeeded initializing. Collect our Purchasing references.
            Log.Debug("OnInitialized: PASS");

            // Overall Purchasing system, configured with products for this application.
            m_StoreController = controller;
            // Store specific subsystem, for accessing device-specific store features.
            m_StoreExtensionProvider = extensions;


            // Products are initialised only after the controller is stored, so their Init can
            // already read store data through this Purchaser.
            foreach (ShopProduct shopProduct in _Products.Products)
            {
                shopProduct.Init(this);
            }
        }


        public void OnInitializeFailed(InitializationFailureReason error)
        {
            // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
            Log.Debug("OnInitializeFailed InitializationFailureReason:" + error);
            foreach (ShopProduct shopProduct in _Products.Products)
            {
                // On failure every product only shows the unavailable label; nothing retries
                // initialisation here.
                shopProduct._ProductName = "Not Avaliable";
            }
        }


        /// <summary>
        /// Called by Unity IAP for new purchases and restored ones alike; returning Complete tells
        /// the store the transaction is finished and will not be delivered again.
        /// </summary>
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            var purchaseToken = string.Empty;
            // Receipt signatures are checked locally against the Google Play and Apple keys and
            // this app's bundle identifier.
            var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),AppleTangle.Data(), Application.identifier);

            try
            {
                var result = validator.Validate(args.purchasedProduct.receipt);

                Log.Debug("Receipt is valid. Contents:");
                foreach (IPurchaseReceipt productReceipt in result)
                {
                    var googleReciept = productReceipt as GooglePlayReceipt;

                    if (googleReciept != null)
                    {
                        // Only Google Play receipts provide a token; for Apple purchases the token
                        // stays empty.
                        purchaseToken = googleReciept.purchaseToken;
                    }
                    var appleReceipt = productReceipt as AppleInAppPurchaseReceipt;

                }


            }
            catch (IAPSecurityException)
            {
                Log.Debug("Invalid receipt, not unlocking content");
                // An invalid receipt is still completed, so the store will not redeliver it, but
                // no reward is granted.
                return PurchaseProcessingResult.Complete;
            }

            
            // Reached only after validation passed.
            ProcessBuy(args.purchasedProduct.definition.id, purchaseToken);
            return PurchaseProcessingResult.Complete;
        }



        private void ProcessBuy(string productId, string purchaseToken)
        {
            ShopProduct sproduct = GetProduct(productId);
            // Unity object truth test: false when no ShopProduct has this id, which ends in
            // LogPaymentWithoutBuy.
            if (sproduct)
            {
                // The payment is logged before rewards, so it is recorded even when Purchased
                // reports failure.
                LogPayment(sproduct, purchaseToken);

                if (sproduct.Purchased())
                {
                    LogPurchaseSucesfull(sproduct);
                }
                else
                {
                    LogPurchaseFail(sproduct);
                }
            }
            else
            {
                LogPaymentWithoutBuy(productId);
            }
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Log.Debug(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",product.definition.storeSpecificId, failureReason));
        }


        private int m_levelUnlockBuy = -1;
        
        [ShowAsButton]
        public void Export()
        {
            // Writes the product CSV to the Unity console from the inspector button.
            Debug.Log(ShopProductsCSVExporter.CreateCsv(Products));
        }

    }
}
