using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Logger = ValleRia.Logging.Logger;
using PurchaseResult = ValleRia.AppStores.Events.PurchaseResult;

namespace ValleRia.AppStores
{
    /// <summary>
    /// Unity's in-app purchases implementation for <see cref="IAppStore"/>.
    /// </summary>
    public class UnityIAPStore : AbstractAppStore, IStoreListener
    {
        #region Properties: Private Static

        private static IStoreController m_storeController;
        private static IExtensionProvider m_storeExtensionProvider;

        #endregion

        #region Properties: Private

        private readonly IReceiptManipulator m_receiptManipulator;
        private readonly ProductInfoStorage m_infoStorage;

        private bool m_initialized;

        #endregion

        #region Init

        /// <summary>
        /// Initializes a new instance of the <see cref="UnityIAPStore"/> class.
        /// </summary>
        /// <param name="_receiptManipulator">Receipt manipulator.</param>
        /// <param name="_historyStorage">History storage.</param>
        /// <param name="_ownershipProvider">Ownership provider.</param>
        public UnityIAPStore(IReceiptManipulator _receiptManipulator,
                             IPurchaseHistoryStorage _historyStorage, IProductOwnershipProvider _ownershipProvider)
            : base(_historyStorage, _ownershipProvider)
        {
            m_receiptManipulator = _receiptManipulator;
            m_initialized = false;
            m_infoStorage = new ProductInfoStorage();
        }

        #endregion

        #region Overrides

        private bool IsInitialized()
        {
            return m_storeController != null && m_storeExtensionProvider != null;
        }

        public override void Buy(Product _product, string _developerPayload = "")
        {
            BuyProduct(_product.ProductId, _developerPayload);
        }

        public override void RequestProductInformation(IList<Product> _products)
        {
            if (!IsInitialized())
            {
                // Create a builder, namespace: UnityEngine.Purchasing
                var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

                foreach (Product item in _products)
                {
                    builder.AddProduct(item.ProductId, item.GetProductType());
                }

                UnityPurchasing.Initialize(this, builder);
            }
            else
            {
                List<Product> products = new List<Product>();

                foreach (UnityEngine.Purchasing.Product product in m_storeController.products.all)
                {
                    if (product != null)
                    {
                        products.Add(ToSWProduct(product));
                    }
                }

                DispatchProductInformationEvent(products);
            }
        }

        public override void RequestProductInformation(Product _product)
        {
            RequestProductInformation(new List<Product> { _product });
        }

        public override void RestorePurchasesCustom()
        {
            if (!IsInitialized())
            {
                Logger.Error("UnityIAPStore: RestorePurchases FAIL. Not initialized.");
                return;
            }

            if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer ||
                UnityEngine.Application.platform == RuntimePlatform.OSXPlayer)
            {
                Logger.Debug("UnityIAPStore: RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_storeExtensionProvider.GetExtension<IAppleExtensions>();

                // Begin the asynchronous process of restoring purchases. Expect
                // a confirmation response in the Action<bool> below, and ProcessPurchase if
                // there are previously purchased products to restore.
                apple.RestoreTransactions((result) =>
                {
                    // The first phase of restoration. If no more responses are received on ProcessPurchase then
                    // no purchases are available to be restored.
                    Logger.Debug("UnityIAPStore: RestorePurchases continuing: " + result +
                        ". If no further messages, no purchases available to restore.");

                    DispatchEvent(new PurchaseResult(null, PurchaseResult.Purchase.Restore));
                });
            }
            else
            {
                Logger.Debug("UnityIAPStore: RestorePurchases FAIL. Not supported on this platform: " +
                    UnityEngine.Application.platform);

                // We are not running on an Apple device. No work is necessary to restore purchases.
                DispatchEvent(new PurchaseResult(null, PurchaseResult.Purchase.Restore));
            }
        }

        public override Product GetProductInfo(string _productID)
        {
            return m_infoStorage.GetProductInfo(_productID);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Converts a Unity product to a ValleRia Studios product.
        /// </summary>
        /// <param name="_product">Product.</param>
        /// <returns>Product.</returns>
        private Product ToSWProduct(UnityEngine.Purchasing.Product _product)
        {
            return _product.ToSWProduct(m_receiptManipulator);
        }

        /// <summary>
        /// Buys the product.
        /// </summary>
        /// <param name="_productID">Product Id.</param>
        /// <param name="_developerPayload">Extra data provided by the developer.</param>
        private void BuyProduct(string _productID, string _developerPayload = "")
        {
            if (!IsInitialized())
            {
                return;
            }

            UnityEngine.Purchasing.Product product = m_storeController.products.WithID(_productID);

            if (product != null && product.availableToPurchase)
            {
                Logger.Debug(string.Format("UnityIAPStore: Purchasing product asychronously: '{0}', payload: {1}",
                    product.definition.id, _developerPayload));

                m_storeController.InitiatePurchase(product, _developerPayload);
            }
            else
            {
                Logger.Error("UnityIAPStore: Cannot purchase " + _productID + " --> product: " + product);
            }
        }

        #endregion

        #region IStoreListener (Unity) Implementation

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Logger.Info("UnityIAPStore: OnInitialized success");

            // Set fields
            m_storeController = controller;
            m_storeExtensionProvider = extensions;

            // Convert products to ValleRia products
            List<Product> productList = m_storeController.products.all.ToList().ConvertAll(product =>
            {
                return ToSWProduct(product);
            });

            // Dispatch information event
            DispatchProductInformationEvent(productList);
        }

        public void OnInitializeFailed(InitializationFailureReason _error)
        {
            Logger.Error("UnityIAPStore: OnInitializeFailed reason:" + _error);
            // Dispatch empty event
            DispatchProductInformationEvent(new List<Product>());
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _args)
        {
            Logger.Error("UnityIAPStore: ProcessPurchase reason:" + _args.purchasedProduct);
            HandlePurchaseSuccess(ToSWProduct(_args.purchasedProduct), PurchaseResult.Purchase.Success);
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(UnityEngine.Purchasing.Product _product, PurchaseFailureReason _failureReason)
        {
            // WORKAROUND: It seems that we only get a 'DuplicateTransaction' reason if we
            // try to purchase a product repeatedly after we already own it. For instances in which
            // we repeate a purchase too quickly, the response is different.
            if (_failureReason == PurchaseFailureReason.DuplicateTransaction)
            {
                // We 'treat' this 'DuplicateTransaction' failure as a errant Success response.
                Logger.Debug("UnityIAPStore: We got a failure response but the product seems to " +
                    "have been purchased already. We'll handle it as a successful purchase.");

                HandlePurchaseSuccess(ToSWProduct(_product), PurchaseResult.Purchase.Success);
            }
            else
            {
                // We got a 'Fail' response because something terrible happened.
                Logger.Error(
                    string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                        _product != null ? _product.definition.storeSpecificId : "--", _failureReason)
                );

                HandlePurchaseFailure(ToSWProduct(_product), _failureReason.ToSWPurchaseResult(),
                                      _failureReason.ToSWErrors());
            }
        }

        #endregion

        #region Private Methods

        private void DispatchProductInformationEvent(List<Product> _products)
        {
            // Store current info
            m_infoStorage.StoreProductInfo(_products);

            // Dispatch event
            DispatchEvent(new ValleRia.AppStores.Events.ProductInformation(_products));
        }

        private void HandlePurchaseSuccess(Product _item, PurchaseResult.Purchase _result)
        {
            // Add to history
            HandleSuccessfulPurchase(_item);
            // Dispatch event
            DispatchEvent(new PurchaseResult(_item, _result));
        }

        private void HandlePurchaseFailure(Product _item, PurchaseResult.Purchase _result,
                                           IList<StoreError> _errors)
        {
            // Add to failed history
            HandleFailedPurchase(_item);
            // Dispatch event
            DispatchEvent(new PurchaseResult(_item, _result, _errors));
        }

        #endregion

        #region Overrides

        public override string ToString()
        {
            return "[UnityIAPStore]";
        }

        #endregion

    }
}
