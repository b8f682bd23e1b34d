// Stand-in for the UnityEngine.Purchasing store (with its Security namespace and the generated
// GooglePlayTangle and AppleTangle classes) and for UnityEngine.Analytics. No store can be had
// here: this one lists the configured products and answers every purchase unpaid. Only a test's
// own call of UnityPurchasing.CompletePurchaseForTest hands the listener a receipt, signed with a
// key that each process draws at random and that the tangle classes hold.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    /// <summary>
    /// A product's id in each store.
    /// </summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                byStore[store] = id;
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() => byStore.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// The price stays 0 and the currency USD for every product here, whereas Unity IAP fills
        /// both from the store's product data.
        /// </summary>
        public decimal localizedPrice { get; internal set; }
        public string isoCurrencyCode { get; internal set; } = "USD";
    }

    public class Product
    {
        public ProductDefinition definition { get; } = new ProductDefinition();
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();

        public Product WithID(string id) => list.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; internal set; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        /// <summary>
        /// storeIDs is ignored, so each product keeps one id in every store; Unity IAP uses the
        /// per-store ids given in IDs.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static Store store;

        /// <summary>
        /// Lists the builder's products as available and reports the store ready.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            store = new Store { listener = listener };
            foreach (ProductDefinition definition in builder.products)
            {
                Product product = new Product { availableToPurchase = true };
                product.definition.id = definition.id;
                product.definition.type = definition.type;
                store.products.list.Add(product);
            }
            listener.OnInitialized(store, store);
        }

        /// <summary>
        /// For tests only: completes a purchase of productId with a Google Play receipt for
        /// bundleId (default: this app), signed with key (default: the tangle's).
        /// </summary>
        public static PurchaseProcessingResult CompletePurchaseForTest(string productId, string bundleId = null, byte[] key = null)
        {
            Product product = store.products.WithID(productId);
            string transaction = Guid.NewGuid().ToString("N");
            string payload = productId + "|" + (bundleId ?? Application.identifier) + "|" + transaction;
            byte[] signature = HMACSHA256.HashData(key ?? GooglePlayTangle.Data(), Encoding.UTF8.GetBytes(payload));
            product.receipt = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                ["Store"] = GooglePlay.Name,
                ["TransactionID"] = transaction,
                ["Payload"] = payload,
                ["Signature"] = Convert.ToBase64String(signature)
            });
            return store.listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener listener;

            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

            /// <summary>
            /// Reports success at once without asking any store; in Unity IAP a restore contacts
            /// the App Store and replays restored purchases through ProcessPurchase.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                callback(true);
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        string transactionID { get; }
    }

    class Receipt : IPurchaseReceipt
    {
        public string productID { get; set; }
        public string transactionID { get; set; }
    }

    /// <summary>
    /// Accepts a receipt only when its signature matches the store's key and it names this
    /// bundle.
    /// </summary>
    public class CrossPlatformValidator
    {
        readonly byte[] googleKey;
        readonly byte[] appleKey;
        readonly string bundleId;

        /// <summary>
        /// Both byte arrays serve here as HMAC-SHA256 keys; Unity IAP's validator checks Google
        /// receipts against an RSA public key and Apple receipts against the root certificate.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            googleKey = googlePublicKey;
            appleKey = appleRootCert;
            bundleId = appBundleId;
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            Dictionary<string, string> receipt;
            try
            {
                receipt = JsonSerializer.Deserialize<Dictionary<string, string>>(unityIAPReceipt);
            }
            catch (Exception e) when (e is JsonException || e is ArgumentNullException)
            {
                throw new IAPSecurityException("Unreadable receipt");
            }
            if (receipt == null || !receipt.TryGetValue("Payload", out string payload) || !receipt.TryGetValue("Signature", out string signature))
            {
                throw new IAPSecurityException("Receipt without payload or signature");
            }
            byte[] key = receipt.GetValueOrDefault("Store") == AppleAppStore.Name ? appleKey : googleKey;
            byte[] expected = HMACSHA256.HashData(key, Encoding.UTF8.GetBytes(payload));
            string[] fields = payload.Split('|');
            if (Convert.ToBase64String(expected) != signature || fields.Length != 3)
            {
                throw new IAPSecurityException("Invalid signature");
            }
            if (fields[1] != bundleId)
            {
                throw new IAPSecurityException("Receipt for another bundle: " + fields[1]);
            }
            return new IPurchaseReceipt[] { new Receipt { productID = fields[0], transactionID = fields[2] } };
        }
    }

    public static class GooglePlayTangle
    {
        static readonly byte[] key = RandomNumberGenerator.GetBytes(32);

        public static byte[] Data() => (byte[])key.Clone();
    }

    public static class AppleTangle
    {
        static readonly byte[] key = RandomNumberGenerator.GetBytes(32);

        public static byte[] Data() => (byte[])key.Clone();
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        /// <summary>
        /// Only logs and returns Ok, while Unity Analytics sends the transaction event to its
        /// service.
        /// </summary>
        public static AnalyticsResult Transaction(string productId, decimal amount, string currency, string receiptPurchaseData, string signature)
        {
            Debug.Log("Analytics transaction: " + productId + " " + amount + " " + currency + " " + receiptPurchaseData);
            return AnalyticsResult.Ok;
        }
    }
}
