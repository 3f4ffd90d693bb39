// Stand-in for Unity IAP (UnityEngine.Purchasing): a local store with no billing; not the real package.
// Initialize answers on a later frame with the products asked for. Every purchase fails as unpaid
// (PaymentDeclined) unless a test has called StandInStore.ApproveNextPurchase(); then that one purchase
// reaches ProcessPurchase with a Google Play receipt signed by this run's GooglePlayKey. A purchase left
// Pending is offered again at the next Initialize, as the real store does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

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

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public class StandardPurchasingModule : IPurchasingModule
    {
        /// <summary>
        /// Each call makes a new module in this stub, while Unity IAP hands back one shared
        /// instance.
        /// </summary>
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) byStore[store] = id;
        }

        internal string For(string store) { return byStore.TryGetValue(store, out string id) ? id : null; }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        /// <summary>
        /// The modules passed in are ignored here, whereas Unity IAP builds the configuration from
        /// them.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            Products.RemoveAll(p => p.id == id);
            Products.Add(new ProductDefinition(id, storeIDs?.For(StandInStore.StoreName) ?? id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }

        public ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get; internal set; }
        public string receipt { get; internal set; }

        internal Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class ProductCollection
    {
        readonly List<Product> all;

        internal ProductCollection(IEnumerable<Product> products) { all = products.ToList(); }

        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var definitions = builder.Products.ToList();
            Engine.Later(() =>
            {
                if (definitions.Count == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                    return;
                }
                new StandInStore(listener, definitions).Open();
            });
        }
    }

    // Google Play's signing key for this run: the store signs each purchase json with it (SHA1withRSA, as
    // Google Play does), and a title that validates receipts checks them against PublicKey, the app's licence key.
    internal static class GooglePlayKey
    {
        static readonly RSA key = RSA.Create(2048);

        internal static string PublicKey { get { return Convert.ToBase64String(key.ExportSubjectPublicKeyInfo()); } }

        internal static string Sign(string json)
        {
            return Convert.ToBase64String(key.SignData(Encoding.UTF8.GetBytes(json), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
        }
    }

    // The store behind the stand-in: one local shop that takes no payment.
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal const string StoreName = GooglePlay.Name;
        static int approvals;
        static readonly List<KeyValuePair<string, string>> pending = new List<KeyValuePair<string, string>>();
        static readonly List<KeyValuePair<string, string>> owned = new List<KeyValuePair<string, string>>();

        // Test hook: the next purchase is paid and succeeds. Nothing in the game calls this.
        public static void ApproveNextPurchase() { approvals++; }

        readonly IStoreListener listener;
        bool purchasing;

        public ProductCollection products { get; private set; }

        internal StandInStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            // Every product is marked available to purchase in this stub; in Unity IAP that flag
            // follows what the store reports for each product.
            products = new ProductCollection(definitions.Select(d => new Product(d) { availableToPurchase = true }));
        }

        internal void Open()
        {
            listener.OnInitialized(this, this);
            foreach (var purchase in pending.ToList())
            {
                Product product = products.WithID(purchase.Key);
                if (product == null) continue;
                pending.Remove(purchase);
                Deliver(product, purchase.Value);
            }
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null) throw new ArgumentNullException(nameof(product));
            if (purchasing) { Engine.Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending)); return; }
            if (!product.availableToPurchase || products.WithID(product.definition.id) != product)
            {
                Engine.Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable));
                return;
            }
            bool paid = approvals > 0;
            if (paid) approvals--;
            purchasing = true;
            Engine.Later(() =>
            {
                purchasing = false;
                if (!paid)
                {
                    Debug.Log("Store: purchase of " + product.definition.storeSpecificId + " declined (no payment here)");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                Deliver(product, Receipt(product));
            });
        }

        void Deliver(Product product, string receipt)
        {
            product.receipt = receipt;
            var purchase = new KeyValuePair<string, string>(product.definition.id, receipt);
            if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending)
                pending.Add(purchase);
            else if (product.definition.type != ProductType.Consumable && !owned.Contains(purchase))
                owned.Add(purchase);
        }

        static string Receipt(Product product)
        {
            string order = "GPA." + Guid.NewGuid().ToString("N").Substring(0, 20);
            string json = JsonConvert.SerializeObject(new Dictionary<string, object> {
                { "orderId", order }, { "packageName", Application.identifier }, { "productId", product.definition.storeSpecificId },
                { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }, { "purchaseState", 0 },
                { "purchaseToken", Guid.NewGuid().ToString("N") } });
            string signature = GooglePlayKey.Sign(json);
            string payload = JsonConvert.SerializeObject(new Dictionary<string, string> { { "json", json }, { "signature", signature } });
            return JsonConvert.SerializeObject(new Dictionary<string, object> {
                { "Store", StoreName }, { "TransactionID", order }, { "Payload", payload } });
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        // Restores what the store still owns for this user: bought products that are not consumed.
        public void RestoreTransactions(Action<bool> callback)
        {
            Engine.Later(() =>
            {
                foreach (var purchase in owned.ToList())
                {
                    Product product = products.WithID(purchase.Key);
                    if (product != null) Deliver(product, purchase.Value);
                }
                callback?.Invoke(true);
            });
        }
    }
}
