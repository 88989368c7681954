// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security) and for the generated
// GooglePlayTangle / AppleTangle key classes. The tangles hold no key (empty arrays). The validator
// accepts only a receipt that the stand-in store (FakeStore) recorded as paid and answers it with a
// GooglePlayReceipt; any other receipt throws IAPSecurityException.
using System;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        internal GooglePlayReceipt(string productID, string transactionID, string purchaseToken, DateTime purchaseDate)
        {
            this.productID = productID;
            this.transactionID = transactionID;
            this.purchaseToken = purchaseToken;
            this.purchaseDate = purchaseDate;
        }

        public string productID { get; private set; }
        public string transactionID { get; private set; }
        public string purchaseToken { get; private set; }
        public DateTime purchaseDate { get; private set; }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            FakeStore.PaidPurchase purchase;
            if (!FakeStore.TryGetPaid(unityIAPReceipt, out purchase))
            {
                throw new IAPSecurityException("receipt not issued by the store");
            }
            return new IPurchaseReceipt[]
            {
                new GooglePlayReceipt(purchase.ProductId, purchase.TransactionId, purchase.PurchaseToken, purchase.PurchaseDate)
            };
        }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }
}
