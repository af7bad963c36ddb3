// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that knows the products, gives no prices and declines every payment.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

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

    public interface IExtensionProvider { }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id) { this.id = id; }
        public string id { get; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; } = "";
    }

    public class Product
    {
        public Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition; this.metadata = metadata;
        }
        public Product(string id) : this(new ProductDefinition(id), new ProductMetadata()) { }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        /// <summary>
        /// Every product reports that it can be bought, where the real store sets this from the
        /// store's own catalogue.
        /// </summary>
        public bool availableToPurchase { get; } = true;
    }

    public class ProductCollection
    {
        readonly List<Product> list;
        public ProductCollection(IEnumerable<Product> products) { list = products.ToList(); }
        public Product WithID(string id) { return list.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public class ConfigurationBuilder
    {
        readonly List<ProductDefinition> definitions = new List<ProductDefinition>();
        /// <summary>
        /// The modules passed in are ignored; each call gives a new, empty builder.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }
        /// <summary>
        /// The type argument is dropped, so no product here records whether it is consumable, while
        /// Unity IAP keeps the type on the definition.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            if (!definitions.Any(d => d.id == id)) definitions.Add(new ProductDefinition(id));
            return this;
        }
        internal IEnumerable<ProductDefinition> Definitions { get { return definitions; } }
    }

    public static class UnityPurchasing
    {
        // Answers at once: the listener's OnInitialized gets a store holding the builder's products, priced "".
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, new ProductCollection(builder.Definitions.Select(d => new Product(d, new ProductMetadata()))));
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            public Store(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }
            public ProductCollection products { get; }

            // No payment goes through here: every purchase is declined.
            public void InitiatePurchase(Product product)
            {
                Debug.Log("Store: purchase of " + product.definition.id + " declined");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
