// Stand-in for the engine's in-app purchasing products (UnityEngine.Purchasing): the products a
// game asked the store for. There is no store here, so a product has no price data from a store
// and no receipt, unless a test's own call (StandIn.Store) supplies a receipt for a paid purchase.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        Subscription
    }

    /// <summary>A product id and type; two definitions with the same id are equal.</summary>
    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }

        public ProductType type { get; private set; }

        public override bool Equals(object obj)
        {
            ProductDefinition other = obj as ProductDefinition;
            return other != null && string.Equals(id, other.id);
        }

        public override int GetHashCode()
        {
            return id == null ? 0 : id.GetHashCode();
        }
    }

    /// <summary>Price data from the store; empty, as no store answers.</summary>
    public class ProductMetadata
    {
        public ProductMetadata()
        {
            localizedPriceString = string.Empty;
            isoCurrencyCode = string.Empty;
        }

        public decimal localizedPrice { get; internal set; }

        public string localizedPriceString { get; internal set; }

        public string isoCurrencyCode { get; internal set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            metadata = new ProductMetadata();
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }

        public ProductMetadata metadata { get; private set; }

        public bool availableToPurchase { get; private set; }

        /// <summary>Receipt of a paid purchase; null unless a test supplied one.</summary>
        public string receipt { get; internal set; }

        public bool hasReceipt
        {
            get { return !string.IsNullOrEmpty(receipt); }
        }
    }

    public class ProductCollection
    {
        private readonly List<Product> _products = new List<Product>();

        public Product[] all
        {
            get { return _products.ToArray(); }
        }

        /// <summary>The product with this id, or null.</summary>
        public Product WithID(string id)
        {
            foreach (Product product in _products)
            {
                if (product.definition.id == id)
                {
                    return product;
                }
            }
            return null;
        }

        internal void Add(IEnumerable<ProductDefinition> definitions)
        {
            foreach (ProductDefinition definition in definitions)
            {
                if (WithID(definition.id) == null)
                {
                    _products.Add(new Product(definition));
                }
            }
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        SignatureInvalid,
        UserCancelled,
        DuplicateTransaction
    }

    public enum InitializationFailureReason
    {
        NoProductsAvailable
    }
}
