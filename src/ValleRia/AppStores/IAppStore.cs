/*
 * An app store (billing service) as the app sees it: product information, purchases and restores,
 * each answered through events (ProductInformation, PurchaseResult, IAPRestored, IAPNotRestored,
 * AllIAPsRestored), and the record of paid purchases not yet delivered to the player.
 */
using System.Collections.Generic;
using ValleRia.Events;

namespace ValleRia.AppStores
{
    /// <summary>
    /// An app store: request product information, buy, restore, and track delivery of purchases.
    /// </summary>
    public interface IAppStore : IEventDispatcher
    {
        void Buy(Product _product, string _developerPayload = "");
        void RequestProductInformation(IList<Product> _products);
        void RequestProductInformation(Product _product);
        void RestorePurchases();
        bool IsCurrentlyRestoringPurchases { get; }
        Product GetProductInfo(string _productID);
        void SaveDeliveredPurchase(Product _product);
        IList<PurchaseInfo> UndeliveredPurchases { get; }
    }
}
