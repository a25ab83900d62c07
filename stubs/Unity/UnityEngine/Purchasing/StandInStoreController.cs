// Stand-in-only controller behind UnityPurchasing: holds the configured products and plays the
// billing service's part. A purchase answers unpaid (PaymentDeclined) unless a test's
// UnityPurchasing.TestPaymentHook hands a receipt; Apple's restore finds nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Every product gets the same fixed price. Listener callbacks run synchronously, inside
    /// InitiatePurchase and RestoreTransactions. GetExtension casts the controller itself, so
    /// asking for a type it does not implement throws InvalidCastException.
    /// </summary>
    public class StandInStoreController : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private const decimal kListPrice = 0.99m;
        private const string kListPriceString = "$0.99";
        private const string kCurrencyCode = "USD";

        private readonly IStoreListener m_listener;
        private readonly ProductCollection m_products;

        public StandInStoreController(IStoreListener _listener, IList<ProductDefinition> _definitions)
        {
            m_listener = _listener;
            List<Product> products = new List<Product>();
            foreach (ProductDefinition definition in _definitions)
            {
                products.Add(new Product(definition, new ProductMetadata(kListPrice, kListPriceString, kCurrencyCode)));
            }
            m_products = new ProductCollection(products);
        }

        public ProductCollection products { get { return m_products; } }

        public void InitiatePurchase(Product _product, string _payload)
        {
            Func<Product, string, string> hook = UnityPurchasing.TestPaymentHook;
            string receipt = hook != null ? hook(_product, _payload) : null;
            if (receipt == null)
            {
                Debug.Log("UnityPurchasing (stand-in): purchase of " + _product.definition.id + " answered unpaid");
                m_listener.OnPurchaseFailed(_product, PurchaseFailureReason.PaymentDeclined);
                return;
            }

            _product.receipt = receipt;
            Debug.Log("UnityPurchasing (stand-in): purchase of " + _product.definition.id + " paid");
            m_listener.ProcessPurchase(new PurchaseEventArgs(_product));
        }

        public T GetExtension<T>()
        {
            return (T)(object)this;
        }

        public void RestoreTransactions(Action<bool> _callback)
        {
            Debug.Log("UnityPurchasing (stand-in): restore found no purchases");
            _callback(true);
        }
    }
}
