using System;
using System.Collections.Generic;
using PurchaseResult = ValleRia.AppStores.Events.PurchaseResult;

namespace ValleRia.AppStores
{
    public static class UnityIAPUtils
    {

        /// <summary>
        /// Converts this Unity <see cref="UnityEngine.Purchasing.Product"/> into
        /// a ValleRia Studios <see cref="Product"/>.
        /// </summary>
        /// <param name="_product">This <see cref="UnityEngine.Purchasing.Product"/>.</param>
        /// <param name="_receiptManipulator"> Receipt manipulator.</param>
        /// <returns>ValleRia Studios <see cref="Product"/>.</returns>
        public static Product ToSWProduct(this UnityEngine.Purchasing.Product _product,
                                          IReceiptManipulator _receiptManipulator)
        {
            return new Product(
                (_product.definition.type == UnityEngine.Purchasing.ProductType.Consumable),
                _product.definition.storeSpecificId,
                Convert.ToSingle(_product.metadata.localizedPrice),
                _product.metadata.localizedPriceString,
                _product.metadata.isoCurrencyCode,
                _receiptManipulator.ManipulateReceipt(_product.receipt)
            );
        }

        /// <summary>
        /// Converts the a Unity's failure reason to a <see cref="PurchaseResult.Purchase"/>.
        /// </summary>
        /// <param name="_reason">Failure reason.</param>
        public static PurchaseResult.Purchase ToSWPurchaseResult(
            this UnityEngine.Purchasing.PurchaseFailureReason _reason)
        {
            switch (_reason)
            {
                case UnityEngine.Purchasing.PurchaseFailureReason.UserCancelled:
                    return PurchaseResult.Purchase.Cancel;
                default:
                    return PurchaseResult.Purchase.Fail;
            }
        }

        /// <summary>
        /// Converts this Unity <see cref="UnityEngine.Purchasing.PurchaseFailureReason"/>
        /// reason into a ValleRia Studios list of <see cref="StoreError"/>.
        /// </summary>
        /// <param name="_reason">Reason.</param>
        /// <returns>List of store error.</returns>
        public static IList<StoreError> ToSWErrors(this UnityEngine.Purchasing.PurchaseFailureReason _reason)
        {
            switch (_reason)
            {
                case UnityEngine.Purchasing.PurchaseFailureReason.PurchasingUnavailable:
                    // Indicates that purchasing is not allowed on the device
                    return ErrorAsList(StoreError.PurchasesNotAvailable);

                case UnityEngine.Purchasing.PurchaseFailureReason.ExistingPurchasePending:
                    // The transaction has already happened. This result can happen, for example,
                    // when you interrupt a purchase and then retry.
                    // This is not necessarily a failure, and can be resolved with app-side logic
                    return ErrorAsList(StoreError.ExistingPurchasePending);

                case UnityEngine.Purchasing.PurchaseFailureReason.ProductUnavailable:
                    // Unity IAP's connection to the app store knows about this product,
                    // but the store reports that it is not currently available for sale.
                    return ErrorAsList(StoreError.InvalidProductID);

                case UnityEngine.Purchasing.PurchaseFailureReason.SignatureInvalid:
                    // Validating this purchase attempt with the game's android public key 
                    // indicates that it might be faudulent.
                    return ErrorAsList(StoreError.InvalidSignature);

                case UnityEngine.Purchasing.PurchaseFailureReason.UserCancelled:
                    // The user elected to cancel the purchase.
                    return ErrorAsList(StoreError.UnknownError);

                case UnityEngine.Purchasing.PurchaseFailureReason.PaymentDeclined:
                    // The payment was declined.
                    return ErrorAsList(StoreError.UnknownError);

                case UnityEngine.Purchasing.PurchaseFailureReason.DuplicateTransaction:
                    // The transaction has already happened and cannot be transacted again.
                    // This typically happens when trying to purchase again an owned non-consumable.
                    return ErrorAsList(StoreError.NonConsumableCannotBePurchasedAgain);

                case UnityEngine.Purchasing.PurchaseFailureReason.Unknown:
                    return ErrorAsList(StoreError.UnknownError);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public static UnityEngine.Purchasing.ProductType GetProductType(this Product _product)
        {
            if (_product.IsConsumable)
            {
                return UnityEngine.Purchasing.ProductType.Consumable;
            }
            else
            {
                return UnityEngine.Purchasing.ProductType.NonConsumable;
            }
        }

        private static IList<StoreError> ErrorAsList(StoreError _error)
        {
            return new List<StoreError> { _error };
        }

    }
}
