// Stand-in for Unity IAP (not available here): a local store that never charges anyone. Initialize
// hands the listener a controller holding the builder's products with placeholder prices; every
// purchase is declined (OnPurchaseFailed, PaymentDeclined). Each call prints a "[store] ..." line.
// Only a test may approve a purchase: UnityPurchasing.controller.ApprovePurchase(productId).
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PaymentDeclined }

    // Never raised here: initialization always succeeds.
    public enum InitializationFailureReason { PurchasingUnavailable }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<(string id, ProductType type)> products = new List<(string, ProductType)>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add((id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; internal set; }
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; internal set; }
        public bool availableToPurchase { get; internal set; }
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
        internal PurchaseEventArgs(Product product)
        {
            purchasedProduct = product;
        }

        public Product purchasedProduct { get; }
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
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public static class UnityPurchasing
    {
        /// <summary>The controller of the last Initialize, so that a test can call ApprovePurchase on it.</summary>
        public static LocalStoreController controller { get; private set; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            controller = new LocalStoreController(listener, builder);
            Console.WriteLine("[store] initialized with " + builder.products.Count + " products");
            listener.OnInitialized(controller, controller);
        }
    }

    /// <summary>The local store: controller and extension provider (with the Apple restore extension) in one.</summary>
    public class LocalStoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;

        internal LocalStoreController(IStoreListener listener, ConfigurationBuilder builder)
        {
            this.listener = listener;
            products = new ProductCollection();
            foreach (var (id, type) in builder.products)
            {
                products.all.Add(new Product
                {
                    definition = new ProductDefinition { id = id, storeSpecificId = id },
                    metadata = new ProductMetadata { localizedPriceString = "0.99 USD" },
                    availableToPurchase = true
                });
            }
        }

        public ProductCollection products { get; }

        /// <summary>Always declined: the listener's OnPurchaseFailed gets PaymentDeclined.</summary>
        public void InitiatePurchase(Product product)
        {
            Console.WriteLine("[store] purchase of " + product.definition.id + " declined (no payment here)");
            listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>()
        {
            return this is T extension ? extension : default;
        }

        /// <summary>Nothing was ever bought, so nothing is restored; the callback gets true.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            Console.WriteLine("[store] restore: no purchases to restore");
            callback?.Invoke(true);
        }

        /// <summary>
        /// For tests only (nothing in the game or its start calls it): approves a purchase of the
        /// product by calling the listener's ProcessPurchase, as a paid store would.
        /// </summary>
        public PurchaseProcessingResult ApprovePurchase(string productId)
        {
            Product product = products.WithID(productId);
            if (product == null)
                throw new ArgumentException("no product '" + productId + "' in the store", nameof(productId));
            Console.WriteLine("[store] purchase of " + productId + " approved by a test");
            return listener.ProcessPurchase(new PurchaseEventArgs(product));
        }
    }
}
