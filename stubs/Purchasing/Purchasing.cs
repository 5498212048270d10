// Stand-in for Unity IAP (UnityEngine.Purchasing): a store priced from store-catalog.json where nothing is paid unless a test approves it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        /// <summary>
        /// Only Complete exists here, whereas Unity IAP also has Pending; this stub ignores
        /// whatever ProcessPurchase returns.
        /// </summary>
        Complete
    }

    public enum InitializationFailureReason
    {
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is dropped here, while Unity IAP keeps it in the definition's type
            // property.
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; }
        public string storeSpecificId { get; }
        internal ProductDefinition(string id)
        {
            this.id = id;
            storeSpecificId = id;
        }
    }

    public class ProductMetadata
    {
        public decimal localizedPrice { get; }
        public string localizedPriceString { get; }

        internal ProductMetadata(decimal price, string priceString)
        {
            localizedPrice = price;
            localizedPriceString = priceString;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get; }

        internal Product(ProductDefinition definition, ProductMetadata metadata, bool available)
        {
            this.definition = definition;
            this.metadata = metadata;
            availableToPurchase = available;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; }

        internal ProductCollection(Product[] products)
        {
            all = products;
        }

        public Product WithID(string id)
        {
            return all.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var prices = FakeStore.Catalog();
            var products = builder.products.Select(d =>
            {
                bool known = prices.TryGetValue(FakeStore.Key(d.id), out decimal price);
                // Prices are always shown as a dollar sign with two decimals, e.g. 1.5 gives
                // $1.50, while Unity IAP uses the store's localized string. Products missing from
                // the catalog get no text and price 0, and are not purchasable.
                string text = known ? "$" + price.ToString("0.00", CultureInfo.InvariantCulture) : "";
                return new Product(d, new ProductMetadata(known ? price : 0m, text), known);
            }).ToArray();
            var store = new FakeStore.Store(listener, new ProductCollection(products));
            // Initialization always succeeds here, even with no catalog file and no purchasable
            // product, where Unity IAP would call OnInitializeFailed.
            FakeStore.NextFrame(() => listener.OnInitialized(store, store));
        }
    }

    // Test side: nothing is ever paid unless a test approves the next purchase of a product.
    public static class FakeStore
    {
        private static readonly List<string> approvals = new List<string>();
        private static readonly List<(int frame, Action action)> pending = new List<(int frame, Action action)>();

        // productId: the full id or its last dot-separated part.
        public static void Approve(string productId)
        {
            Hook();
            approvals.Add(productId);
        }

        internal static string Key(string id)
        {
            return id.Substring(id.LastIndexOf('.') + 1);
        }

        internal static Dictionary<string, decimal> Catalog()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "store-catalog.json");
            return File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, decimal>>(File.ReadAllText(path))
                : new Dictionary<string, decimal>();
        }

        // Answers come on the first engine frame after the call.
        internal static void NextFrame(Action action)
        {
            Hook();
            if (pending.Count == 0)
            {
                Engine.OnFrame += Flush;
            }
            pending.Add((Engine.FrameCount, action));
        }

        private static void Flush(float dt)
        {
            var due = pending.Where(p => p.frame < Engine.FrameCount).ToList();
            pending.RemoveAll(p => p.frame < Engine.FrameCount);
            if (pending.Count == 0)
            {
                Engine.OnFrame -= Flush;
            }
            foreach (var p in due)
            {
                p.action();
            }
        }

        private static void Hook()
        {
            Engine.OnReset -= Clear;
            Engine.OnReset += Clear;
        }

        private static void Clear()
        {
            Engine.OnFrame -= Flush;
            pending.Clear();
            approvals.Clear();
        }

        private static bool TakeApproval(string id)
        {
            int i = approvals.FindIndex(a => a == id || a == Key(id));
            if (i < 0)
            {
                return false;
            }
            approvals.RemoveAt(i);
            return true;
        }

        internal class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            private readonly IStoreListener listener;

            public ProductCollection products { get; }

            public Store(IStoreListener listener, ProductCollection products)
            {
                this.listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(Product product)
            {
                // The approval is looked up when the store answers, on the next frame.
                NextFrame(() =>
                {
                    if (TakeApproval(product.definition.id))
                    {
                        listener.ProcessPurchase(new PurchaseEventArgs(product));
                    }
                    else
                    {
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    }
                });
            }

            public T GetExtension<T>()
            {
                return this is T extension ? extension : default;
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                // Restoring always reports failure and replays no purchase, unlike Unity IAP on
                // Apple stores, which can succeed and call ProcessPurchase again for owned
                // products.
                NextFrame(() => callback(false));
            }
        }
    }
}
