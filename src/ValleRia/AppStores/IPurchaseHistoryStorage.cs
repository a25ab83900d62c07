using System.Collections.Generic;

namespace ValleRia.AppStores
{
    /// <summary>
    /// Keeps the record of paid purchases and of those delivered to the player.
    /// </summary>
    public interface IPurchaseHistoryStorage
    {
        void AddSuccessfulPurchase(PurchaseInfo _purchase);
        void AddDeliveredPurchase(PurchaseInfo _purchase);
        IList<PurchaseInfo> SuccessfulPurchases { get; }
        IList<PurchaseInfo> DeliveredPurchases { get; }
    }
}
