// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that initializes at once and answers
// every purchase as unpaid, unless a test has set UnityPurchasing.nextPurchasePaid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
    }

    public enum InitializationFailureReason
    {
    }

    public class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    public class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static StandardPurchasingModule _instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }
    }

    // Store-specific ids of a product: id -> store name.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        Dictionary<string, string> _ids = new Dictionary<string, string>();

        public void Add(string id, string store)
        {
            _ids[store] = id;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return _ids.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }

        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }

        public ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        /// <summary>
        /// Always true here, whereas Unity IAP reflects what the store returned for the product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            // The price is fixed here, whereas Unity IAP takes it from the store's product
            // listing.
            metadata = new ProductMetadata("$0.99");
        }
    }

    public class ProductCollection
    {
        Product[] _products;

        internal ProductCollection(IEnumerable<Product> products)
        {
            _products = products.ToArray();
        }

        public Product WithID(string id)
        {
            return _products.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class ConfigurationBuilder
    {
        internal List<ProductDefinition> _products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            return AddProduct(id, type, null);
        }

        /// <summary>
        /// The type and the store ids are dropped here, whereas Unity IAP keeps the ids for each
        /// store.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            _products.RemoveAll(p => p.id == id);
            _products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public static class UnityPurchasing
    {
        // Stand-in only: a test sets it to make the next purchase paid (it is reset by that purchase).
        public static bool nextPurchasePaid;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder._products);
            // Unity IAP initializes asynchronously and may call OnInitializeFailed. This stub
            // calls OnInitialized before returning and never fails.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider
        {
            IStoreListener _listener;
            int _transactions;

            public Store(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
            {
                _listener = listener;
                products = new ProductCollection(definitions.Select(d => new Product(d)));
            }

            public ProductCollection products { get; private set; }

            // Unpaid unless a test asked for a paid purchase; there is never a real payment.
            public void InitiatePurchase(Product product)
            {
                if (!nextPurchasePaid)
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                nextPurchasePaid = false;
                string transaction = "stand-in." + (++_transactions);
                product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + transaction + "\",\"Payload\":\"\"}";
                // The result of ProcessPurchase is ignored here, and Payload stays empty where a
                // store receipt carries the store's own data.
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                // Gives null for every extension, unlike Unity IAP, which returns the store's
                // extension, such as IAppleExtensions on Apple.
                return default(T);
            }
        }
    }
}
