namespace ValleRia.AppStores
{
    /// <summary>
    /// A recorded paid purchase: the product (with its receipt) and whether a restore brought it.
    /// </summary>
    public class PurchaseInfo
    {
        private readonly Product m_product;
        private readonly bool m_isRestoredPurchase;

        public PurchaseInfo(Product _product, bool _isRestoredPurchase)
        {
            m_product = _product;
            m_isRestoredPurchase = _isRestoredPurchase;
        }

        public Product ProductObj { get { return m_product; } }
        public bool IsRestoredPurchase { get { return m_isRestoredPurchase; } }

        /// <summary>
        /// Whether both record the same purchase: same product and same receipt.
        /// </summary>
        public bool IsSamePurchase(PurchaseInfo _other)
        {
            return _other != null && m_product.ProductId == _other.m_product.ProductId
                && (m_product.Receipt ?? string.Empty) == (_other.m_product.Receipt ?? string.Empty);
        }

        public override string ToString()
        {
            return string.Format("[PurchaseInfo: Product={0}, IsRestoredPurchase={1}]", m_product, m_isRestoredPurchase);
        }
    }
}
