/*
 * Reads an offer context from data with no validation beyond the discount type. A missing or
 * non-string item id becomes null.
 */
using System;
using System.Collections.Generic;
using ValleRia.Offers;
using Brimenex.Content.Core;
using Brimenex.Content.Core.Parser;

namespace Brimenex.Offers
{
	/// <summary>
	/// "offer": {"original_item": id, "associated_item": id, "discount_type": name}.
	/// </summary>
	public class ContextParserOffer : IContextParser
	{
		private string m_trait;

		public ContextParserOffer() : this("offer")
		{
		}

		/// <summary>
		/// Lets a subclass reuse this parsing under a different trait.
		/// </summary>
		protected ContextParserOffer(string _trait)
		{
			m_trait = _trait;
		}

		public string Trait { get { return m_trait; } }

		public AbstractResourceContextInfo Parse(IDictionary<string, object> _data)
		{
			// A missing or non-string "discount_type" falls back to RELATIVE. Names match ignoring
			// case, and an unknown name makes Enum.Parse throw.
			string discountType = ContextParserUtils.Get(_data, "discount_type") as string;
			return new OfferContext(m_trait,
				ContextParserUtils.Get(_data, "original_item") as string,
				ContextParserUtils.Get(_data, "associated_item") as string,
				(DiscountType)Enum.Parse(typeof(DiscountType), discountType ?? DiscountType.RELATIVE.ToString(), true));
		}
	}
}
