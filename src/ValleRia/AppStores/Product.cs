/*
 * A product of the app store: its ID and kind, and, once the store has answered, its price and
 * the receipt of a paid purchase. Immutable.
 */
using System.Globalization;

namespace ValleRia.AppStores
{
    /// <summary>
    /// An app store product with its price information and purchase receipt.
    /// </summary>
    public class Product
    {
        private readonly bool m_isConsumable;
        private readonly string m_productId;
        private readonly float m_price;
        private readonly string m_localizedPrice;
        private readonly string m_currencyCode;
        private readonly string m_receipt;

        /// <summary>
        /// A product known only by ID, e.g. to ask the store for its information.
        /// </summary>
        public Product(bool _isConsumable, string _productId)
            : this(_isConsumable, _productId, 0f, null, null, null)
        {
        }

        public Product(bool _isConsumable, string _productId, float _price, string _localizedPrice,
                       string _currencyCode, string _receipt)
        {
            m_isConsumable = _isConsumable;
            m_productId = _productId;
            m_price = _price;
            m_localizedPrice = _localizedPrice;
            m_currencyCode = _currencyCode;
            m_receipt = _receipt;
        }

        public bool IsConsumable { get { return m_isConsumable; } }
        public string ProductId { get { return m_productId; } }
        public float Price { get { return m_price; } }
        /// <summary>The price as the store renders it, or null before the store answered.</summary>
        public string LocalizedPrice { get { return m_localizedPrice; } }
        public string CurrencyCode { get { return m_currencyCode; } }
        /// <summary>The receipt of a paid purchase, or null.</summary>
        public string Receipt { get { return m_receipt; } }

        public override string ToString()
        {
            return string.Format("[Product: ProductId={0}, IsConsumable={1}, Price={2}, LocalizedPrice={3}, CurrencyCode={4}, HasReceipt={5}]",
                m_productId, m_isConsumable, m_price.ToString(CultureInfo.InvariantCulture), m_localizedPrice, m_currencyCode, m_receipt != null);
        }
    }
}
