// Stand-in for the app store behind Unity IAP: a local fake store that never takes money.
// Product data is made up locally from the product id: the title is the id's last part in words
// ("com.game.gems_100" -> "Gems 100"), the description "Test product <id>", and every product costs
// "$0.99" (0.99 USD). Every product is available. A purchase answers unpaid (OnPurchaseFailed with
// PaymentDeclined) unless a test has called FakeStore.PayNextPurchaseForTest(productId): then the next
// purchase of that product is paid, gets a Unity-IAP-style receipt ({"Store","TransactionID","Payload"})
// that the store records as paid, and goes to ProcessPurchase. CrossPlatformValidator accepts only such
// recorded receipts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public static class FakeStore
    {
        internal const string StoreName = "GooglePlay";

        static IStoreListener listener;
        static Controller controller;
        static readonly HashSet<string> payNext = new HashSet<string>();
        static readonly Dictionary<string, PaidPurchase> paidReceipts = new Dictionary<string, PaidPurchase>();
        static int transactions;
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// Test only: the next purchase of productId is paid (ProcessPurchase with a valid receipt)
        /// instead of declined. Nothing in the game calls this.
        /// </summary>
        public static void PayNextPurchaseForTest(string productId)
        {
            payNext.Add(productId);
        }

        internal static void Initialize(IStoreListener storeListener, ConfigurationBuilder builder)
        {
            listener = storeListener;
            var products = new List<Product>();
            foreach (var definition in builder.definitions)
            {
                products.Add(new Product(definition, MakeMetadata(definition.id)));
            }
            controller = new Controller(new ProductCollection(products));
            Debug.Log("store: initialized with " + products.Count + " products");
            listener.OnInitialized(controller, controller);
        }

        internal static bool TryGetPaid(string receipt, out PaidPurchase purchase)
        {
            purchase = null;
            return receipt != null && paidReceipts.TryGetValue(receipt, out purchase);
        }

        static ProductMetadata MakeMetadata(string id)
        {
            string last = id.Substring(id.LastIndexOf('.') + 1);
            var title = new StringBuilder();
            foreach (string word in last.Split(new[] { '_', '-', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (title.Length > 0)
                {
                    title.Append(' ');
                }
                title.Append(char.ToUpperInvariant(word[0])).Append(word.Substring(1));
            }
            return new ProductMetadata("$0.99", title.ToString(), "Test product " + id, "USD", 0.99m);
        }

        static void Purchase(Product product)
        {
            if (product == null || !product.availableToPurchase)
            {
                Debug.Log("store: purchase failed, product unavailable");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            string id = product.definition.id;
            if (!payNext.Remove(id))
            {
                Debug.Log("store: purchase of " + id + " declined (the stand-in store takes no payment)");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }

            var purchase = new PaidPurchase();
            purchase.ProductId = id;
            purchase.TransactionId = "FAKE." + (++transactions).ToString(CultureInfo.InvariantCulture);
            purchase.PurchaseToken = "fake-token-" + Guid.NewGuid().ToString("N");
            purchase.PurchaseDate = DateTime.UtcNow;
            string payload = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "productId", id },
                { "orderId", purchase.TransactionId },
                { "purchaseToken", purchase.PurchaseToken },
                { "purchaseTime", purchase.PurchaseDate.ToString("o", CultureInfo.InvariantCulture) }
            }, json);
            string receipt = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "Store", StoreName },
                { "TransactionID", purchase.TransactionId },
                { "Payload", payload }
            }, json);
            paidReceipts[receipt] = purchase;
            product.receipt = receipt;
            product.transactionID = purchase.TransactionId;
            Debug.Log("store: purchase of " + id + " paid (test), transaction " + purchase.TransactionId);
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        internal class PaidPurchase
        {
            public string ProductId;
            public string TransactionId;
            public string PurchaseToken;
            public DateTime PurchaseDate;
        }

        class Controller : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly ProductCollection collection;

            public Controller(ProductCollection collection)
            {
                this.collection = collection;
            }

            public ProductCollection products
            {
                get { return collection; }
            }

            public void InitiatePurchase(Product product)
            {
                Purchase(product);
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                if (this is T extension)
                {
                    return extension;
                }
                return default(T);
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                if (callback != null)
                {
                    callback(false);
                }
            }
        }
    }
}
