/*
 * Stand-in for Unity IAP (UnityEngine.Purchasing): a store that lists the products it is given,
 * holds no receipts and answers every purchase unpaid (OnPurchaseFailed). Only the tests can make a
 * paid purchase event (the internal PurchaseEventArgs constructor).
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription,
    }

    public enum FakeStoreUIMode
    {
        Default,
        StandardUser,
        DeveloperUser,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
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
        Unknown,
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown,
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
        void RegisterPurchaseDeferredListener(Action<Product> callback);
        Dictionary<string, string> GetIntroductoryPriceDictionary();
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IGooglePlayStoreExtensions : IStoreExtension
    {
        Dictionary<string, string> GetProductJSONDictionary();
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    // No prices or descriptions are known to the stand-in store.
    public class ProductMetadata
    {
        public string localizedPriceString { get { return string.Empty; } }
        public decimal localizedPrice { get { return 0m; } }
        public string localizedDescription { get { return string.Empty; } }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Every product reports itself purchasable in this stub, whereas Unity reports true only
        /// for products the store actually offers.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public string receipt { get { return null; } }
    }

    public class ProductCollection
    {
        internal ProductCollection(List<Product> products)
        {
            all = products.ToArray();
        }

        public Product[] all { get; private set; }

        public Product WithID(string id)
        {
            return Array.Find(all, p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public class StandardPurchasingModule
    {
        public FakeStoreUIMode useFakeStoreUIMode { get; set; }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> m_Products = new List<ProductDefinition>();

        /// <summary>
        /// The module argument is ignored in this stub, while Unity builds the configuration from
        /// the given purchasing module.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            m_Products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Initialize calls the listener's OnInitialized synchronously, before it returns,
            // whereas Unity IAP reports initialization later and asynchronously.
            Store store = new Store(listener, builder.m_Products.ConvertAll(d => new Product(d)));
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayStoreExtensions
        {
            readonly IStoreListener m_Listener;

            public Store(IStoreListener listener, List<Product> products)
            {
                m_Listener = listener;
                this.products = new ProductCollection(products);
            }

            public ProductCollection products { get; private set; }

            public void InitiatePurchase(Product product)
            {
                Debug.Log("Store: purchase of " + product.definition.id + " declined");
                m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return (T)(object)this;
            }

            /// <summary>
            /// The empty body means the callback is never invoked here, while Unity calls it when
            /// an Apple purchase is deferred, for example by Ask to Buy.
            /// </summary>
            public void RegisterPurchaseDeferredListener(Action<Product> callback)
            {
            }

            public Dictionary<string, string> GetIntroductoryPriceDictionary()
            {
                return new Dictionary<string, string>();
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                callback(false);
            }

            public Dictionary<string, string> GetProductJSONDictionary()
            {
                return new Dictionary<string, string>();
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class CrossPlatformValidator
    {
    }
}
