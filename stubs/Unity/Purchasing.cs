// Stand-in for Unity IAP and Unity Services. There is no store here: initialisation of the
// purchasing module fails as unavailable, receipts are never validated, and the receipt key
// decoder refuses, so no purchase is ever granted by this stand-in.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Unity.Services.Core
{
    public class InitializationOptions
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
    }

    public static class UnityServices
    {
        /// <summary>
        /// Completes at once and ignores the options, whereas Unity's InitializeAsync starts the
        /// services and can fail; here nothing is started.
        /// </summary>
        public static Task InitializeAsync(InitializationOptions options = null) => Task.CompletedTask;
    }
}

namespace Unity.Services.Core.Environments
{
    public static class EnvironmentsOptionsExtensions
    {
        public static Unity.Services.Core.InitializationOptions SetEnvironmentName(this Unity.Services.Core.InitializationOptions options, string name)
        {
            options.values["environment"] = name;
            return options;
        }
    }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum PurchaseProcessingResult { Complete, Pending }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductType type { get; }
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
    }

    public class ProductMetadata { public string localizedPriceString { get; set; } = ""; }

    public class ProductCollection
    {
        /// <summary>
        /// Nothing ever adds to this list, so WithID always returns null and all gives an empty
        /// array; in Unity IAP the collection holds the configured products.
        /// </summary>
        readonly List<Product> _all = new List<Product>();
        public Product WithID(string id) => _all.Find(p => p.definition.id == id);
        public Product[] all => _all.ToArray();
    }

    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        public string receipt { get; set; }
        public string transactionID { get; set; }
        public bool hasReceipt => !string.IsNullOrEmpty(receipt);
        public Product(ProductDefinition definition) { this.definition = definition; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public class PurchaseFailureDescription
    {
        public string productId { get; }
        public PurchaseFailureReason reason { get; }
        public string message { get; }
        public PurchaseFailureDescription(string productId, PurchaseFailureReason reason, string message) { this.productId = productId; this.reason = reason; this.message = message; }
    }

    public interface IStoreController { ProductCollection products { get; } void ConfirmPendingPurchase(Product product); }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension
    {
        void SetApplicationUsername(string applicationUsername);
        void RestoreTransactions(Action<bool, string> callback);
    }
    public interface IAppleConfiguration { string appReceipt { get; } bool canMakePayments { get; } }
    public interface IGooglePlayStoreExtensions : IStoreExtension { }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        void OnInitializeFailed(InitializationFailureReason error, string message);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs purchaseEvent);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IDetailedStoreListener : IStoreListener
    {
        void OnPurchaseFailed(Product product, PurchaseFailureDescription failureDescription);
    }

    public class StandardPurchasingModule
    {
        public bool useFakeStoreAlways { get; set; }
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        public readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type) { products.Add(new ProductDefinition(id, type)); return this; }
        public T Configure<T>() where T : IAppleConfiguration => (T)(IAppleConfiguration)new NoStoreConfiguration();
        // No store: no app receipt, and payments can't be made.
        class NoStoreConfiguration : IAppleConfiguration { public string appReceipt => ""; public bool canMakePayments => false; }
    }

    /// <summary>
    /// Initialize calls the listener's failure method before it returns, while Unity IAP reports
    /// its result later; code placed after an Initialize call therefore runs after the failure
    /// handler.
    /// </summary>
    public static class UnityPurchasing
    {
        // No store is reachable: initialisation always fails.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) =>
            listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable, "no store in this build");
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception { public IAPSecurityException(string message) : base(message) { } }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string productID { get; set; }
        public DateTime purchaseDate { get; set; }
        public string transactionID { get; set; }
        public string originalTransactionIdentifier { get; set; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; set; }
        public DateTime purchaseDate { get; set; }
        public string transactionID { get; set; }
        public int purchaseState { get; set; }
        public string purchaseToken { get; set; }
    }

    public class CrossPlatformValidator
    {
        /// <summary>
        /// The keys and bundle id are dropped, unlike in Unity's validator, which keeps them to
        /// check receipts; here Validate throws whatever was passed.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }
        // No receipt is ever valid here.
        public IPurchaseReceipt[] Validate(string unityIAPReceipt) => throw new IAPSecurityException("receipt validation is not available");
    }

    public static class Obfuscator
    {
        // The receipt keys stay hidden: this stand-in does not decode them.
        public static byte[] DeObfuscate(byte[] data, int[] order, int key) => throw new IAPSecurityException("receipt keys are not available");
    }
}
