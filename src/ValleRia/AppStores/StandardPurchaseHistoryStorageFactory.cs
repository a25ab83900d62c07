using ValleRia.IO;

namespace ValleRia.AppStores
{
    /// <summary>
    /// Builds the standard purchase history: paid and delivered purchases each kept in a file under
    /// the folder their path provider gives (e.g. one folder per user token).
    /// </summary>
    public static class StandardPurchaseHistoryStorageFactory
    {
        public static IPurchaseHistoryStorage CreateStorage(IPathProvider _successfulPurchasesPath, IPathProvider _deliveredPurchasesPath)
        {
            return new StandardPurchaseHistoryStorage(_successfulPurchasesPath, _deliveredPurchasesPath);
        }
    }
}
