/*
 * Base of the app store implementations. It keeps the purchase history (paid purchases are recorded
 * through HandleSuccessfulPurchase, delivered ones through SaveDeliveredPurchase) and runs restores:
 * RestorePurchases marks the store as restoring and calls the subclass's RestorePurchasesCustom. The
 * store listens to its own events: while restoring, each paid purchase it reports becomes an
 * IAPRestored and each failed one an IAPNotRestored, and the final PurchaseResult of kind Restore
 * ends the restore with AllIAPsRestored. Restore progress counts against the non-consumable products
 * of the latest ProductInformation.
 */
using System.Collections.Generic;
using System.Linq;
using ValleRia.AppStores.Events;
using ValleRia.Events;
using Logger = ValleRia.Logging.Logger;

namespace ValleRia.AppStores
{
    /// <summary>
    /// Base class for <see cref="IAppStore"/> implementations.
    /// </summary>
    public abstract class AbstractAppStore : EventDispatcher, IAppStore, IEventReceiver
    {
        private readonly IPurchaseHistoryStorage m_historyStorage;
        private readonly IProductOwnershipProvider m_ownershipProvider;

        private bool m_restoring;
        private int m_restorableProducts;
        private List<Product> m_restoredProducts = new List<Product>();
        private List<Product> m_notRestoredProducts = new List<Product>();

        protected AbstractAppStore(IPurchaseHistoryStorage _historyStorage, IProductOwnershipProvider _ownershipProvider)
        {
            m_historyStorage = _historyStorage;
            m_ownershipProvider = _ownershipProvider;
            AddListener(this);
        }

        #region Abstract

        public abstract void Buy(Product _product, string _developerPayload = "");
        public abstract void RequestProductInformation(IList<Product> _products);
        public abstract void RequestProductInformation(Product _product);
        public abstract Product GetProductInfo(string _productID);

        /// <summary>
        /// Starts the store's own restore. It ends by dispatching a PurchaseResult of kind Restore,
        /// after a PurchaseResult for each restored purchase.
        /// </summary>
        public abstract void RestorePurchasesCustom();

        #endregion

        #region IAppStore

        public void RestorePurchases()
        {
            if (m_restoring)
            {
                Logger.Warning(this + ": a restore is already running");
                return;
            }

            m_restoring = true;
            m_restoredProducts = new List<Product>();
            m_notRestoredProducts = new List<Product>();
            RestorePurchasesCustom();
        }

        public bool IsCurrentlyRestoringPurchases
        {
            get { return m_restoring; }
        }

        public void SaveDeliveredPurchase(Product _product)
        {
            m_historyStorage.AddDeliveredPurchase(new PurchaseInfo(_product, false));
        }

        /// <summary>
        /// Paid purchases that have no delivered record yet, leaving out non-consumables the player
        /// already owns.
        /// </summary>
        public IList<PurchaseInfo> UndeliveredPurchases
        {
            get
            {
                List<PurchaseInfo> delivered = m_historyStorage.DeliveredPurchases.ToList();
                List<PurchaseInfo> undelivered = new List<PurchaseInfo>();
                foreach (PurchaseInfo purchase in m_historyStorage.SuccessfulPurchases)
                {
                    int index = delivered.FindIndex(purchase.IsSamePurchase);
                    if (index >= 0)
                    {
                        delivered.RemoveAt(index);
                    }
                    else if (purchase.ProductObj.IsConsumable || !m_ownershipProvider.IsProductOwned(purchase.ProductObj))
                    {
                        undelivered.Add(purchase);
                    }
                }
                return undelivered;
            }
        }

        #endregion

        #region Protected

        /// <summary>
        /// Records a paid purchase, before the store reports it.
        /// </summary>
        protected void HandleSuccessfulPurchase(Product _product)
        {
            m_historyStorage.AddSuccessfulPurchase(new PurchaseInfo(_product, m_restoring));
        }

        /// <summary>
        /// Notes a failed purchase, before the store reports it. Nothing is recorded.
        /// </summary>
        protected void HandleFailedPurchase(Product _product)
        {
            Logger.Warning(this + ": purchase failed: " + _product);
        }

        #endregion

        #region IEventReceiver

        public void notify(Event _event)
        {
            if (_event.type == ProductInformation.EVENT_ID)
            {
                m_restorableProducts = ((ProductInformation)_event).Products.Count(p => !p.IsConsumable);
            }
            else if (_event.type == PurchaseResult.EVENT_ID && m_restoring)
            {
                HandleResultWhileRestoring((PurchaseResult)_event);
            }
        }

        #endregion

        #region Private Methods

        private void HandleResultWhileRestoring(PurchaseResult _result)
        {
            switch (_result.Result)
            {
                case PurchaseResult.Purchase.Success:
                    m_restoredProducts.Add(_result.Product);
                    DispatchEvent(new IAPRestored(_result.Product, RestoreProgress));
                    break;
                case PurchaseResult.Purchase.Fail:
                case PurchaseResult.Purchase.Cancel:
                    m_notRestoredProducts.Add(_result.Product);
                    DispatchEvent(new IAPNotRestored(_result.Product, RestoreProgress));
                    break;
                case PurchaseResult.Purchase.Restore:
                    m_restoring = false;
                    DispatchEvent(new AllIAPsRestored(m_restoredProducts, m_notRestoredProducts));
                    break;
            }
        }

        private float RestoreProgress
        {
            get
            {
                int handled = m_restoredProducts.Count + m_notRestoredProducts.Count;
                return (float)handled / System.Math.Max(handled, m_restorableProducts);
            }
        }

        #endregion
    }
}
