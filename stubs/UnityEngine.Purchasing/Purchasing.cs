// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that sells the products the host priced and answers every purchase unpaid, unless a test pays the next one.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Game.Tests")]

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum InitializationFailureReason { NoProductsAvailable }

    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider
    {
    }

    public interface IAppleExtensions
    {
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<string> ids = new List<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public void AddProduct(string id, ProductType type) { ids.Add(id); }
    }

    public class ProductDefinition
    {
        public readonly string id;
        public readonly string storeSpecificId;

        internal ProductDefinition(string id) { this.id = storeSpecificId = id; }
    }

    public class ProductMetadata
    {
        public readonly string localizedPriceString;

        internal ProductMetadata(string price) { localizedPriceString = price; }
    }

    public class Product
    {
        public readonly ProductDefinition definition;
        public readonly ProductMetadata metadata;

        internal Product(string id, string price)
        {
            definition = new ProductDefinition(id);
            metadata = new ProductMetadata(price);
        }

        public bool availableToPurchase { get { return metadata.localizedPriceString != null; } }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public readonly Product purchasedProduct;

        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public static class UnityPurchasing
    {
        // The price the store shows for each product id; a product without one is not for sale.
        public static readonly Dictionary<string, string> Prices = new Dictionary<string, string>();

        static bool payNext;

        // For tests alone: the next purchase is answered paid, once.
        internal static void PayNextPurchase() { payNext = true; }

        /// <summary>
        /// The listener is called back before Initialize returns, while Unity IAP answers it later;
        /// the module passed to ConfigurationBuilder.Instance and each product's ProductType are
        /// ignored in this stub.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener);
            foreach (string id in builder.ids)
            {
                string price;
                Prices.TryGetValue(id, out price);
                store.products.all.Add(new Product(id, price));
            }
            if (store.products.all.Exists(p => p.availableToPurchase))
                listener.OnInitialized(store, store);
            else
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;

            public Store(IStoreListener listener)
            {
                this.listener = listener;
                products = new ProductCollection();
            }

            public ProductCollection products { get; private set; }

            /// <summary>
            /// The listener is answered within this call, while Unity IAP answers after the store
            /// responds; every purchase is declined unless a test has called PayNextPurchase.
            /// </summary>
            public void InitiatePurchase(string productId)
            {
                Product product = products.WithID(productId);
                if (product == null || !product.availableToPurchase)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                }
                else if (payNext)
                {
                    payNext = false;
                    // The PurchaseProcessingResult returned here is ignored, so a Pending answer
                    // is never delivered again, while Unity IAP keeps it pending until it is
                    // confirmed.
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
            }
        }
    }
}
