using System.Collections.Generic;
using ValleRia.Offers;
using ValleRia.Serialization;
using Brimenex.Content.Core;

namespace Brimenex.Offers
{
	/// <summary>
	/// The context of an offer resource: the item it discounts, the item bought in its place and
	/// how the discount is shown.
	/// </summary>
	public class OfferContext : AbstractResourceContextInfo
	{
		private string m_originalItemID;
		private string m_associatedItemID;
		private DiscountType m_discountType;

		public OfferContext(string _trait, string _originalItemID, string _associatedItemID, DiscountType _discountType) : base(_trait)
		{
			m_originalItemID = _originalItemID;
			m_associatedItemID = _associatedItemID;
			m_discountType = _discountType;
		}

		public string OriginalItemID { get { return m_originalItemID; } }
		public string AssociatedItemID { get { return m_associatedItemID; } }
		public DiscountType DiscountType { get { return m_discountType; } }

		public override SerializationData GetSerializationData()
		{
			return new SerializationData(new Dictionary<string, object>
			{
				{"original_item", m_originalItemID},
				{"associated_item", m_associatedItemID},
				{"discount_type", m_discountType.ToString()}
			});
		}
	}
}
