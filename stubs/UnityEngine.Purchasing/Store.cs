// Stand-in for the engine's in-app purchasing (UnityEngine.Purchasing): the app store is not
// rebuilt. Initialization offers the products the game configured; every purchase fails as not
// paid (UserCancelled), on the next frame. Only a test's own call to StandIn.Store.PayNextPurchase
// may make one purchase go through as paid; no game or host code calls it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IExtensionProvider
    {
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

        void OnPurchaseFailed(Product i, PurchaseFailureReason p);

        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);

        void ConfirmPendingPurchase(Product product);

        void FetchAdditionalProducts(HashSet<ProductDefinition> products, Action successCallback, Action<InitializationFailureReason> failCallback);
    }

    public class StandardPurchasingModule
    {
        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly HashSet<ProductDefinition> Products = new HashSet<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProducts(IEnumerable<ProductDefinition> products)
        {
            foreach (ProductDefinition product in products)
            {
                Products.Add(product);
            }
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Answers on the next frame: OnInitialized with the configured products, or
        /// OnInitializeFailed(NoProductsAvailable) when there are none.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandIn.StoreController controller = new StandIn.StoreController(listener);
            controller.products.Add(builder.Products);
            global::UnityEngine.StandIn.Player.Post(() =>
            {
                if (controller.products.all.Length == 0)
                {
                    listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                }
                else
                {
                    listener.OnInitialized(controller, new StandIn.ExtensionProvider());
                }
            });
        }
    }
}

namespace UnityEngine.Purchasing.StandIn
{
    /// <summary>
    /// Test hook of the store stand-in. Only tests call it: it is the test's statement that the
    /// player has paid.
    /// </summary>
    public static class Store
    {
        private static readonly Dictionary<string, string> PaidReceipts = new Dictionary<string, string>();

        /// <summary>
        /// Makes the next purchase of <paramref name="productId"/> succeed: the game's
        /// ProcessPurchase gets the product, with <paramref name="receipt"/> (null: no receipt).
        /// </summary>
        public static void PayNextPurchase(string productId, string receipt = null)
        {
            lock (PaidReceipts)
            {
                PaidReceipts[productId] = receipt;
            }
        }

        /// <summary>Forgets purchases set as paid and not yet made.</summary>
        public static void Reset()
        {
            lock (PaidReceipts)
            {
                PaidReceipts.Clear();
            }
        }

        internal static bool TakePaid(string productId, out string receipt)
        {
            lock (PaidReceipts)
            {
                if (PaidReceipts.TryGetValue(productId, out receipt))
                {
                    PaidReceipts.Remove(productId);
                    return true;
                }
                return false;
            }
        }
    }

    internal sealed class ExtensionProvider : IExtensionProvider
    {
    }

    internal sealed class StoreController : IStoreController
    {
        private readonly IStoreListener _listener;
        private readonly ProductCollection _products = new ProductCollection();

        internal StoreController(IStoreListener listener)
        {
            _listener = listener;
        }

        public ProductCollection products
        {
            get { return _products; }
        }

        /// <summary>Not paid (UserCancelled) on the next frame, unless a test set it as paid.</summary>
        public void InitiatePurchase(Product product)
        {
            global::UnityEngine.StandIn.Player.Post(() =>
            {
                string receipt;
                if (product != null && Store.TakePaid(product.definition.id, out receipt))
                {
                    product.receipt = receipt;
                    _listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
                else
                {
                    _listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
                }
            });
        }

        /// <summary>Ends the pending transaction: the product's receipt goes.</summary>
        public void ConfirmPendingPurchase(Product product)
        {
            if (product != null)
            {
                product.receipt = null;
            }
        }

        public void FetchAdditionalProducts(HashSet<ProductDefinition> products, Action successCallback, Action<InitializationFailureReason> failCallback)
        {
            _products.Add(products);
            global::UnityEngine.StandIn.Player.Post(() => successCallback());
        }
    }
}
