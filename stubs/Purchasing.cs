// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service that is not rebuilt: a plain
// stand-in with only the members that Purchaser.cs calls. Its store answers every purchase unpaid;
// only a test's own call to StandInStore.PayNextPurchase() makes the next one pay.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum PurchaseProcessingResult { Complete, Pending }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ProductDefinition
    {
        public string id;
        public string storeSpecificId;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.Find(p => p.definition.id == id);
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id }, availableToPurchase = true });
            return this;
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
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

    public static class UnityPurchasing
    {
        /// <summary>
        /// Initialization ends at once and always succeeds here, so OnInitializeFailed is never
        /// called, unlike Unity IAP, which answers asynchronously and can fail.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandInStore store = new StandInStore(listener, builder.products);
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>Not Unity's API: the store behind the stand-in, with every extension in one.</summary>
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        static bool paysNextPurchase;
        readonly IStoreListener listener;
        readonly List<Product> paid = new List<Product>();
        public ProductCollection products { get; }

        internal StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        /// <summary>For a test only: the next purchase is paid.</summary>
        public static void PayNextPurchase() => paysNextPurchase = true;

        internal static void reset() => paysNextPurchase = false;

        public void InitiatePurchase(Product product)
        {
            if (!paysNextPurchase)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            paysNextPurchase = false;
            paid.Add(product);
            // The returned PurchaseProcessingResult is ignored, so Pending leaves nothing waiting,
            // unlike Unity IAP, which delivers a pending purchase again until it is confirmed.
            listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;

        /// <summary>Restores only what was paid here, then calls back.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            foreach (Product product in paid)
                listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            callback(true);
        }
    }
}
