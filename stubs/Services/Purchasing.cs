// Stands in for Unity IAP (UnityEngine.Purchasing) and its receipt validator (.Security).
// No store exists here: every purchase ends unpaid unless a test approves the next one, and every
// receipt is refused because no public key exists (the tangles are empty and none is made).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
        ProductUnavailable,
        UserCancelled,
        Unknown
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public static class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public interface IGooglePlayConfiguration
    {
        void SetPublicKey(string key);
    }

    /// <summary>
    /// Store ids of one product, keyed by store name.
    /// </summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

        public void Add(string id, string store)
        {
            idByStore[store] = id;
        }

        internal string For(string store)
        {
            string id;
            return idByStore.TryGetValue(store, out id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return idByStore.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ConfigurationBuilder : IGooglePlayConfiguration
    {
        internal readonly List<Product> Products = new List<Product>();
        internal string GooglePublicKey;

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public T Configure<T>()
        {
            return (T)(object)this;
        }

        void IGooglePlayConfiguration.SetPublicKey(string key)
        {
            GooglePublicKey = key;
        }

        /// <summary>
        /// No store prices exist here: the price is a placeholder.
        /// </summary>
        public void AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Only the GooglePlay store id is kept, on any platform, whereas Unity IAP uses the id
            // for the store in use. A product with no GooglePlay id keeps its own id.
            Products.Add(new Product(new ProductDefinition(id, type), new ProductMetadata("--", ""), storeIDs.For(GooglePlay.Name) ?? id));
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(string priceString, string description)
        {
            localizedPriceString = priceString;
            localizedDescription = description;
        }

        public string localizedPriceString { get; private set; }
        public string localizedDescription { get; private set; }
    }

    public class Product
    {
        internal readonly string StoreId;

        internal Product(ProductDefinition definition, ProductMetadata metadata, string storeId)
        {
            this.definition = definition;
            this.metadata = metadata;
            StoreId = storeId;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        private readonly List<Product> all;

        internal ProductCollection(List<Product> all)
        {
            this.all = all;
        }

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public static class UnityPurchasing
    {
        private static bool approveNext;
        private static int transactions;

        /// <summary>
        /// Product ids of every purchase started so far (for tests).
        /// </summary>
        public static List<string> Purchases { get; } = new List<string>();

        /// <summary>
        /// Product ids of every purchase the game confirmed with ConfirmPendingPurchase (for tests).
        /// </summary>
        public static List<string> Confirmed { get; } = new List<string>();

        /// <summary>
        /// Test hook: the next purchase of a known product is paid and reaches ProcessPurchase
        /// with a receipt (an unsigned one: it still fails validation).
        /// </summary>
        public static void ApproveNextPurchase()
        {
            approveNext = true;
        }

        /// <summary>
        /// A frame later the listener gets a controller with a product per added product.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var products = new List<Product>(builder.Products);
            EngineLoop.Schedule(() =>
            {
                if (products.Count == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                }
                else
                {
                    listener.OnInitialized(new StoreController(listener, products), new Extensions());
                }
                return false;
            });
        }

        private class Extensions : IExtensionProvider
        {
        }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener listener;

            public StoreController(IStoreListener listener, List<Product> products)
            {
                this.listener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(string productId)
            {
                Purchases.Add(productId);
                var product = products.WithID(productId);
                if (product == null)
                {
                    product = new Product(new ProductDefinition(productId, ProductType.Consumable), null, productId);
                    EngineLoop.Schedule(() => { listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable); return false; });
                    return;
                }

                bool paid = approveNext;
                approveNext = false;
                Debug.Log("Store page: buy " + productId + (paid ? " (paid)" : " (not paid)"));
                EngineLoop.Schedule(() =>
                {
                    if (paid)
                    {
                        product.receipt = Receipt(product);
                        // The returned result is ignored. In Unity IAP, Complete finishes the
                        // transaction at once and Pending waits for ConfirmPendingPurchase. Here a
                        // purchase answered with Complete never shows in Confirmed.
                        listener.ProcessPurchase(new PurchaseEventArgs(product));
                    }
                    else
                    {
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    }
                    return false;
                });
            }

            public void ConfirmPendingPurchase(Product product)
            {
                // This only records the product, whereas Unity IAP would finish the pending
                // transaction with the store.
                Confirmed.Add(product.definition.id);
            }

            /// <summary>
            /// A unified receipt with the Google Play order; it carries no signature, as no key exists.
            /// </summary>
            private static string Receipt(Product product)
            {
                var transaction = "stand-in." + (++transactions);
                // Unity IAP's Google Play payload is JSON holding the purchase data as a json
                // string beside a signature. This one carries orderId and productId directly and
                // has no signature.
                var payload = JsonSerializer.Serialize(new Dictionary<string, string> { { "orderId", transaction }, { "productId", product.StoreId } });
                return JsonSerializer.Serialize(new Dictionary<string, string> { { "Store", GooglePlay.Name }, { "TransactionID", transaction }, { "Payload", payload } });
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

    /// <summary>
    /// Holds no Google Play public key: none exists here.
    /// </summary>
    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            // Unity's generated tangle returns the store's key bytes. This empty array makes
            // Validate throw for a missing key.
            return new byte[0];
        }
    }

    /// <summary>
    /// Holds no Apple root certificate: none exists here.
    /// </summary>
    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    /// <summary>
    /// Refuses every receipt: a receipt's signature can't be checked without a key, and the
    /// stand-in store signs nothing.
    /// </summary>
    public class CrossPlatformValidator
    {
        private readonly byte[] googlePublicKey;
        private readonly byte[] appleRootCert;
        private readonly string bundleId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string bundleId)
        {
            this.googlePublicKey = googlePublicKey;
            this.appleRootCert = appleRootCert;
            this.bundleId = bundleId;
        }

        /// <summary>
        /// Unity's Validate returns the checked receipts. This one returns nothing and throws on
        /// every path, even for a well-formed receipt with a key, so a caller's success branch
        /// never runs.
        /// </summary>
        public void Validate(string receipt)
        {
            string store = null;
            try
            {
                using (var document = JsonDocument.Parse(receipt))
                {
                    store = document.RootElement.GetProperty("Store").GetString();
                }
            }
            catch (Exception)
            {
            }
            if (store != GooglePlay.Name && store != AppleAppStore.Name)
            {
                throw new IAPSecurityException("Receipt is not a store receipt");
            }
            var key = store == GooglePlay.Name ? googlePublicKey : appleRootCert;
            if (key == null || key.Length == 0)
            {
                throw new IAPSecurityException("No " + store + " key to check the receipt of " + bundleId + " with");
            }
            throw new IAPSecurityException("Receipt signature can't be checked here");
        }
    }
}
