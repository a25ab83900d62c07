using Brimenex.Resources;

namespace Brimenex.Offers
{
	/// <summary>
	/// How much an offer saves in virtual currency compared with the original item's cost.
	/// </summary>
	public class VirtualDiscountInfo
	{
		private ResourceCollection m_originalCost;
		private ResourceCollection m_offerCost;

		public VirtualDiscountInfo(ResourceCollection _originalCost, ResourceCollection _offerCost)
		{
			m_originalCost = _originalCost;
			m_offerCost = _offerCost;
		}

		public int GetAbsoluteDiscount(string _currency)
		{
			return m_originalCost.GetResourceCount(_currency) - m_offerCost.GetResourceCount(_currency);
		}

		/// <summary>
		/// The saved share of the original cost, 0 when the original costs none of the currency.
		/// </summary>
		public float GetRelativeDiscount(string _currency)
		{
			int original = m_originalCost.GetResourceCount(_currency);
			return original > 0 ? (float)GetAbsoluteDiscount(_currency) / original : 0f;
		}
	}
}
