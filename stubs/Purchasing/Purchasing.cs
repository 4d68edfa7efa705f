// Stand-in for Unity's billing service (UnityEngine.Purchasing), only what IAPManager calls: a
// plain store that answers unpaid. A purchase fails, a restore restores nothing; only a test's own
// call to StandaloneStore.PayNextPurchase makes one purchase pay.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum InitializationFailureReason { }

    public interface IPurchasingModule
    {
    }

    public sealed class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public sealed class ConfigurationBuilder
    {
        internal readonly List<string> productIds = new List<string>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            productIds.Add(id);
            return this;
        }
    }

    public sealed class ProductDefinition
    {
        public string id { get; }

        internal ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public sealed class ProductMetadata
    {
        public string localizedPriceString { get; }

        internal ProductMetadata(string localizedPriceString)
        {
            this.localizedPriceString = localizedPriceString;
        }
    }

    public sealed class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }

        internal Product(string id, string price)
        {
            definition = new ProductDefinition(id);
            metadata = new ProductMetadata(price);
        }
    }

    public sealed class ProductCollection
    {
        private readonly List<Product> all = new List<Product>();

        internal ProductCollection(List<string> ids, string price)
        {
            foreach (string id in ids)
            {
                all.Add(new Product(id, price));
            }
        }

        /// <summary>
        /// The product with this id, or null.
        /// </summary>
        public Product WithID(string id)
        {
            return all.Find(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }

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
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// Sets up the store with the builder's products and answers the listener at once.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandaloneStore store = new StandaloneStore(listener, builder.productIds);
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>
    /// The store behind UnityPurchasing here. Every product has the price Price. It takes no
    /// payment: each purchase is declined unless a test called PayNextPurchase.
    /// </summary>
    public sealed class StandaloneStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        public const string Price = "$0.99";

        private static bool payNextPurchase;
        private readonly IStoreListener listener;

        public ProductCollection products { get; }

        internal StandaloneStore(IStoreListener listener, List<string> productIds)
        {
            this.listener = listener;
            products = new ProductCollection(productIds, Price);
        }

        /// <summary>
        /// For tests only: the next purchase, and only that one, is paid. Nothing in the game or
        /// the example calls this.
        /// </summary>
        public static void PayNextPurchase()
        {
            payNextPurchase = true;
        }

        public void InitiatePurchase(Product product)
        {
            if (payNextPurchase)
            {
                payNextPurchase = false;
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
            else
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return (T)(IStoreExtension)this;
        }

        /// <summary>
        /// The restore completes and gives nothing back: no ProcessPurchase call follows.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            callback(true);
        }
    }
}
