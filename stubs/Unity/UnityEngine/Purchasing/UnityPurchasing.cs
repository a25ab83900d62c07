// Stand-in for Unity IAP's UnityPurchasing: initialises a billing service that lists every configured
// product (at the stand-in's one list price) and answers every purchase unpaid, and restore finds
// nothing. There is no billing here: TestPaymentHook is the only way to a paid purchase, and only
// tests set it.
using System;

namespace UnityEngine.Purchasing
{
    public static class UnityPurchasing
    {
        /// <summary>
        /// Set by tests only. Given the product and the developer payload of a purchase, it returns
        /// the receipt of a paid purchase, or null for an unpaid one. While it is null (always, outside
        /// tests) every purchase answers unpaid.
        /// </summary>
        public static Func<Product, string, string> TestPaymentHook;

        public static void Initialize(IStoreListener _listener, ConfigurationBuilder _builder)
        {
            if (_builder.products.Count == 0)
            {
                Debug.LogWarning("UnityPurchasing (stand-in): no products configured");
                _listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }

            StandInStoreController controller = new StandInStoreController(_listener, _builder.products);
            Debug.Log("UnityPurchasing (stand-in): initialised with " + _builder.products.Count + " products");
            _listener.OnInitialized(controller, controller);
        }
    }
}
