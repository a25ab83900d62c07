using System.Collections.Generic;
using ValleRia.AppStores;
using ValleRia.Core;
using ValleRia.Offers;
using Brimenex.Content.Core;
using Brimenex.Core;
using Brimenex.Resources;

namespace Brimenex.Offers
{
	/// <summary>
	/// Discount arithmetic of offers: virtual discounts compare the catalogue costs of the
	/// original and the offered item, real-money discounts compare their store prices.
	/// </summary>
	public static class OfferUtils
	{
		/// <summary>
		/// The offer for the item that saves the largest share, or null when none is for it.
		/// </summary>
		public static Offer GetBestDeal(string _originalItemID, IList<Offer> _offers)
		{
			Offer best = null;
			float bestDiscount = float.MinValue;
			foreach (Offer offer in _offers)
			{
				if (offer.OriginalItemID != _originalItemID)
				{
					continue;
				}
				float discount = GetRelativeDiscount(offer);
				if (best == null || discount > bestDiscount)
				{
					best = offer;
					bestDiscount = discount;
				}
			}
			return best;
		}

		public static FriendlyGameResource GetOriginalResource(Offer _offer)
		{
			return new FriendlyGameResource(Luminus.Instance.GetResource(_offer.OriginalItemID));
		}

		public static FriendlyGameResource GetOfferPurchasableResource(Offer _offer)
		{
			return new FriendlyGameResource(Luminus.Instance.GetResource(_offer.AssociatedItemID));
		}

		public static VirtualDiscountInfo GetVirtualDiscountInfo(Offer _offer)
		{
			return new VirtualDiscountInfo(GetOriginalResource(_offer).VirtualCost, GetOfferPurchasableResource(_offer).VirtualCost);
		}

		/// <summary>
		/// The currency with the largest amount in the original cost (else in the offer cost),
		/// or null when both are empty.
		/// </summary>
		public static string GetMostSignificantResource(ResourceCollection _originalCost, ResourceCollection _offerCost)
		{
			string result = null;
			int largest = 0;
			foreach (ResourceCollection cost in new ResourceCollection[] { _originalCost, _offerCost })
			{
				foreach (string currency in cost.GetAllResourceNames())
				{
					if (cost.GetResourceCount(currency) > largest)
					{
						largest = cost.GetResourceCount(currency);
						result = currency;
					}
				}
				if (result != null)
				{
					return result;
				}
			}
			return result;
		}

		/// <summary>
		/// Original price minus offer price in the store's currency, 0 when a price is unknown.
		/// </summary>
		public static float GetAbsoluteDiscountIAP(Offer _offer)
		{
			Product original = GetProduct(GetOriginalResource(_offer));
			Product offered = GetProduct(GetOfferPurchasableResource(_offer));
			if (original == null || offered == null)
			{
				return 0f;
			}
			return original.Price - offered.Price;
		}

		public static float GetRelativeDiscountIAP(Offer _offer)
		{
			Product original = GetProduct(GetOriginalResource(_offer));
			if (original == null || original.Price <= 0f)
			{
				return 0f;
			}
			Product offered = GetProduct(GetOfferPurchasableResource(_offer));
			return offered == null ? 0f : (original.Price - offered.Price) / original.Price;
		}

		private static float GetRelativeDiscount(Offer _offer)
		{
			FriendlyGameResource original = GetOriginalResource(_offer);
			if (original.IsIAP())
			{
				return GetRelativeDiscountIAP(_offer);
			}
			ResourceCollection offerCost = GetOfferPurchasableResource(_offer).VirtualCost;
			string currency = GetMostSignificantResource(original.VirtualCost, offerCost);
			return currency != null ? new VirtualDiscountInfo(original.VirtualCost, offerCost).GetRelativeDiscount(currency) : 0f;
		}

		private static Product GetProduct(FriendlyGameResource _resource)
		{
			return _resource.IAPID != null ? SW.AppStore.GetProductInfo(_resource.IAPID) : null;
		}
	}
}
