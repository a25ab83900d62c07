/*
 * Carries one app store answer to a purchase: the product, the outcome and any store errors, with
 * Success folding these into pass or fail. The two-argument constructor passes an empty error
 * list, and the three-argument one swaps a null list for an empty one, so Errors is never null and
 * Success and ToString can read its Count and items without a check.
 */
using System.Collections.Generic;
using System.Linq;
using ValleRia.Events;

namespace ValleRia.AppStores.Events
{
    /// <summary>
    /// The app store's answer to a purchase (or the end of a restore, with a null product).
    /// </summary>
    public class PurchaseResult : Event
    {
        public const string EVENT_ID = "PurchaseResult";

        public enum Purchase
        {
            Success,
            Fail,
            Cancel,
            Defer,
            Restore
        }

        public enum SuccessType
        {
            Success,
            Fail
        }

        private readonly Product m_product;
        private readonly Purchase m_result;
        private readonly IList<StoreError> m_errors;

        public PurchaseResult(Product _product, Purchase _result)
            : this(_product, _result, new List<StoreError>())
        {
        }

        public PurchaseResult(Product _product, Purchase _result, IList<StoreError> _errors)
            : base(EVENT_ID)
        {
            m_product = _product;
            m_result = _result;
            m_errors = _errors ?? new List<StoreError>();
        }

        public Product Product { get { return m_product; } }
        public Purchase Result { get { return m_result; } }
        public IList<StoreError> Errors { get { return m_errors; } }

        /// <summary>
        /// Fail for a failed or cancelled purchase or one with errors; Success otherwise.
        /// </summary>
        public SuccessType Success
        {
            get
            {
                // Only Fail and Cancel fail on their own; Success, Defer and Restore pass unless
                // errors came with them, e.g. Restore with one InvalidSignature error gives Fail.
                bool failed = m_result == Purchase.Fail || m_result == Purchase.Cancel || m_errors.Count > 0;
                return failed ? SuccessType.Fail : SuccessType.Success;
            }
        }

        public override string ToString()
        {
            return string.Format("[PurchaseResult: Result={0}, Product={1}, Errors={2}]",
                m_result, m_product, string.Join(",", m_errors.Select(e => e.ToString()).ToArray()));
        }
    }
}
