// Stand-in for the Unity IAP billing service: answers unpaid unless a test accepts payments.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

namespace UnityEngine.Purchasing {
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public interface IStoreListener {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IExtensionProvider {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IAppleExtensions : IStoreExtension {
        void RestoreTransactions(Action<bool> callback);
    }

    public static class AppleAppStore {
        public const string Name = "AppleAppStore";
    }

    public static class GooglePlay {
        public const string Name = "GooglePlay";
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>> {
        private readonly Dictionary<string, string> _idsByStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores) {
            foreach (var store in stores) {
                _idsByStore[store] = id;
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() {
            return _idsByStore.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
    }

    public class ProductDefinition {
        public ProductDefinition(string id, ProductType type) {
            this.id = id;
            this.type = type;
        }

        public string id { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata {
        /// <summary>
        /// Every product gets the same fixed price and currency, whereas the real store fills these
        /// in per product and locale.
        /// </summary>
        public string localizedPriceString { get; } = "$0.99";
        public decimal localizedPrice { get; } = 0.99m;
        public string isoCurrencyCode { get; } = "USD";
    }

    public class Product {
        /// <summary>A product as the store hands it over; tests pass a receipt and transaction id.</summary>
        public Product(ProductDefinition definition, string receipt = null, string transactionID = null) {
            this.definition = definition;
            this.receipt = receipt;
            this.transactionID = transactionID;
        }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public bool availableToPurchase { get; } = true;
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
        public bool hasReceipt { get { return receipt != null; } }
    }

    public class ProductCollection {
        internal ProductCollection(Product[] products) {
            all = products;
        }

        public Product[] all { get; }

        public Product WithID(string id) {
            return Array.Find(all, p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs {
        public PurchaseEventArgs(Product purchasedProduct) {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule {
        static StandardPurchasingModule() {
            Engine.Resetting += () => {
                AcceptPayments = false;
            };
        }

        /// <summary>For tests only: when true, purchases are paid and reach the listener's ProcessPurchase.</summary>
        public static bool AcceptPayments { get; set; }

        public static StandardPurchasingModule Instance() {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder {
        internal List<ProductDefinition> Products { get; } = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// storeIDs is ignored, so products keep their shared id on every store, unlike Unity IAP,
        /// which maps them to each store's own id.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) {
            if (!Products.Exists(p => p.id == id)) {
                Products.Add(new ProductDefinition(id, type));
            }
            return this;
        }
    }

    public static class UnityPurchasing {
        /// <summary>
        /// Calls OnInitialized synchronously, before Initialize returns, while Unity IAP reports
        /// back later, once the store has answered.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            var store = new StoreController(listener, builder.Products.ConvertAll(d => new Product(d)).ToArray());
            listener.OnInitialized(store, store);
        }
    }

    internal class StoreController : IStoreController, IExtensionProvider, IAppleExtensions {
        private readonly IStoreListener _listener;

        public StoreController(IStoreListener listener, Product[] products) {
            _listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(string productId) {
            var product = products.WithID(productId);
            if (!StandardPurchasingModule.AcceptPayments) {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.transactionID = Guid.NewGuid().ToString("N");
            var payload = Convert.ToBase64String(Encoding.UTF8.GetBytes(productId + ":" + product.transactionID));
            // Always names the Apple store and builds its own Payload, whereas a real receipt
            // names the store that sold the product and carries that store's data.
            product.receipt = JsonSerializer.Serialize(new { Store = AppleAppStore.Name, TransactionID = product.transactionID, Payload = payload });
            if (_listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete) {
                ConfirmPendingPurchase(product);
            }
        }

        /// <summary>
        /// Does nothing, whereas Unity IAP finishes the transaction with the store here.
        /// </summary>
        public void ConfirmPendingPurchase(Product product) { }

        public T GetExtension<T>() where T : IStoreExtension {
            return (T)(object)this;
        }

        /// <summary>
        /// Reports success at once without any store, whereas the App Store restore runs
        /// asynchronously and may fail.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) {
            callback(true);
        }
    }
}
