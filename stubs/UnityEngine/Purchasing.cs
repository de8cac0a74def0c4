// Stand-in for UnityEngine.Purchasing (Unity IAP, the IStoreListener shape): a store of the configured products that answers every purchase unpaid (failed) unless a test has set StoreHost.paid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum PurchaseProcessingResult
    {
        Complete,
        Pending,
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined,
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable,
    }

    public enum FakeStoreUIMode
    {
        Default,
        StandardUser,
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id) { this.id = id; }

        public string id { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }

        public ProductDefinition definition { get; private set; }
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }

        public Product[] all { get; private set; }

        public Product WithID(string id) { return Array.Find(all, p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }

        public Product purchasedProduct { get; private set; }
    }

    public class StandardPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance() { return instance; }

        /// <summary>
        /// Stored but read by nothing in this stub, which answers purchases by StoreHost.paid
        /// alone, unlike Unity's fake store, which in StandardUser mode lets the user approve or
        /// decline each purchase in a dialog.
        /// </summary>
        public FakeStoreUIMode useFakeStoreUIMode { get; set; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        /// <summary>
        /// The module argument is ignored and each call returns an empty builder, whereas Unity
        /// builds the configuration for the module's stores.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProducts(IEnumerable<ProductDefinition> products)
        {
            this.products.AddRange(products);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Answers at once: the store with the products, or NoProductsAvailable when there are none.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            listener.OnInitialized(new StoreController(listener, builder.products.ConvertAll(d => new Product(d)).ToArray()), new ExtensionProvider());
        }
    }

    class ExtensionProvider : IExtensionProvider
    {
    }

    class StoreController : IStoreController
    {
        readonly IStoreListener listener;

        public StoreController(IStoreListener listener, Product[] all)
        {
            this.listener = listener;
            products = new ProductCollection(all);
        }

        public ProductCollection products { get; private set; }

        // Unpaid: the purchase fails. Paid: ProcessPurchase, and the product stays pending until
        // it is confirmed when the listener answers Pending.
        public void InitiatePurchase(Product product)
        {
            if (!StoreHost.paid)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            StoreHost.pending.Add(product);
            if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete)
            {
                StoreHost.pending.Remove(product);
            }
        }

        public void ConfirmPendingPurchase(Product product) { StoreHost.pending.Remove(product); }
    }

    // Stand-in only (no Unity counterpart), for the tests alone: whether the store is paid
    // (never by default) and the paid products not yet confirmed.
    static class StoreHost
    {
        internal static bool paid;
        internal static readonly List<Product> pending = new List<Product>();
    }
}
