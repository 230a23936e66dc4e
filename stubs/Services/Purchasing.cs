// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing service with no network that knows the game's products and answers unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        UserCancelled
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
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

    public interface IGooglePlayStoreExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class StandardPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        /// <summary>
        /// The module argument is ignored; each call returns a new, empty builder.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public ProductType type { get; private set; }

        internal ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedTitle { get; private set; }
        public string localizedPriceString { get; private set; }

        internal ProductMetadata(string title, string price)
        {
            localizedTitle = title;
            localizedPriceString = price;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        public bool hasReceipt { get { return UnityPurchasing.bought.Contains(definition.id); } }

        internal Product(ProductDefinition definition, ProductMetadata metadata, bool available)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = available;
        }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    public static class UnityPurchasing
    {
        // The store's catalogue: product id -> { title, price text }.
        private static readonly Dictionary<string, string[]> catalogue = new Dictionary<string, string[]>
        {
            { "heli100_remove_ads", new[] { "Remove Ads (HELI 100)", "0,99 €" } },
            { "heli100_vehicles", new[] { "All Vehicles (HELI 100)", "1,99 €" } },
            { "heli100_powerups", new[] { "All Powerups (HELI 100)", "1,99 €" } },
        };

        // Products the player owns at the store; only a test can add to it (the store account outlives Engine.Reset).
        internal static readonly HashSet<string> bought = new HashSet<string>();

        /// <summary>
        /// Products missing from the catalogue get an empty title and price and cannot be bought;
        /// initialization always succeeds on the next Engine.Step, whereas real Unity IAP can
        /// report OnInitializeFailed.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener);
            foreach (ProductDefinition d in builder.definitions)
            {
                string[] entry;
                bool known = catalogue.TryGetValue(d.id, out entry);
                ProductMetadata metadata = known ? new ProductMetadata(entry[0], entry[1]) : new ProductMetadata(string.Empty, string.Empty);
                store.products.all.Add(new Product(d, metadata, known));
            }
            Engine.RunNextFrame(() => listener.OnInitialized(store, store));
        }

        public static void TestMarkBought(string productId)
        {
            bought.Add(productId);
        }

        // Test-only: undoes TestMarkBought (the store account outlives Engine.Reset, so a test that marks must unmark).
        public static void TestUnmarkBought(string productId)
        {
            bought.Remove(productId);
        }

        private class Store : IStoreController, IExtensionProvider, IGooglePlayStoreExtensions
        {
            private readonly IStoreListener listener;
            private readonly ProductCollection collection = new ProductCollection();

            public Store(IStoreListener listener)
            {
                this.listener = listener;
            }

            public ProductCollection products { get { return collection; } }

            /// <summary>
            /// No payment flow: an owned product goes to ProcessPurchase again, and any other fails
            /// with UserCancelled, or ProductUnavailable when the catalogue lacks it; the result
            /// ProcessPurchase returns is ignored.
            /// </summary>
            public void InitiatePurchase(Product product)
            {
                Engine.RunNextFrame(() =>
                {
                    if (product.hasReceipt)
                    {
                        listener.ProcessPurchase(new PurchaseEventArgs(product));
                    }
                    else
                    {
                        listener.OnPurchaseFailed(product, product.availableToPurchase ? PurchaseFailureReason.UserCancelled : PurchaseFailureReason.ProductUnavailable);
                    }
                });
            }

            public T GetExtension<T>() where T : IStoreExtension
            {
                return (T)(IStoreExtension)this;
            }

            /// <summary>
            /// Never fails: it replays ProcessPurchase for each owned product, then calls back
            /// true.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback)
            {
                Engine.RunNextFrame(() =>
                {
                    foreach (Product p in collection.all)
                    {
                        if (p.hasReceipt)
                        {
                            listener.ProcessPurchase(new PurchaseEventArgs(p));
                        }
                    }
                    callback(true);
                });
            }
        }
    }
}
