// A plain stand-in for the billing service: it takes the products a store listener configures and
// initialises, and answers unpaid; no purchase is ever paid.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum InitializationFailureReason { NoProductsAvailable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }

    public class Product { }
    public class PurchaseEventArgs { }

    public interface IStoreController { }
    public interface IExtensionProvider { }
    public interface IPurchasingModule { }
    public interface IStoreConfiguration { }

    public interface IGooglePlayConfiguration : IStoreConfiguration
    {
        void SetPublicKey(string key);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public static class GooglePlay { public const string Name = "GooglePlay"; }
    public static class MacAppStore { public const string Name = "MacAppStore"; }

    /// <summary>A product's id in each store.</summary>
    public class IDs : IEnumerable
    {
        readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
                idByStore[store] = id;
        }

        public IEnumerator GetEnumerator()
        {
            return idByStore.GetEnumerator();
        }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        class GooglePlayConfiguration : IGooglePlayConfiguration
        {
            /// <summary>
            /// The key is ignored in this stub; Unity IAP hands it to its Google Play store.
            /// </summary>
            public void SetPublicKey(string key) { }
        }

        internal readonly Dictionary<string, ProductType> products = new Dictionary<string, ProductType>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public T Configure<T>() where T : IStoreConfiguration
        {
            return (T)(IStoreConfiguration)new GooglePlayConfiguration();
        }

        /// <summary>
        /// The store IDs are ignored here, whereas Unity IAP uses them as the product's ID in each
        /// named store.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            products[id] = type;
            return this;
        }
    }

    public static class UnityPurchasing
    {
        class StoreController : IStoreController, IExtensionProvider { }

        /// <summary>
        /// Calls the listener at once, inside this call; Unity IAP answers later, once the store
        /// has responded.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            if (builder.products.Count == 0)
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            else
            {
                StoreController store = new StoreController();
                listener.OnInitialized(store, store);
            }
        }
    }
}
