/*
 * Static helpers that turn store products, game resources and offers into display text. Products
 * map to game resources by IAP product ID, names are localized under the key "item_" plus the
 * resource name, and prices get a fixed formatting pass. Offer discounts are shown as a percentage
 * or an absolute amount depending on the discount type. The text is built from IAP prices or from
 * virtual costs depending on whether the original resource carries the IAP trait.
 */
using ValleRia.Utils;
using ValleRia.Localization;
using ValleRia.Core;
using ValleRia.AppStores;
using Brimenex;
using Brimenex.Events;
using Brimenex.Resources;
using Brimenex.Core;
using Brimenex.Content.Core;
using Brimenex.Offers;
using ValleRia.Offers;
using ValleRia.Application;

public static class StoreUtils {

	public static GameResource GetProductResource(Product _product) {
        if (_product == null)
        {
			// A null product gives a null resource instead of failing.
			return null;
		}

        return U13BrimenexHelper.Instance.GetResourceByIapProductID(_product.ProductId);
	}

	public static string GetProductName (string _resourceID)
	{
        // A resource named "gold_pack" is looked up under the key "item_gold_pack".
        return Localizer.GetText("item_" + _resourceID);
	}

	public static string GetProductName (GameResource _resource)
	{
        return GetProductName(_resource.Name);
	}

	/// <summary>
	/// Goes from product to resource, then to the original resource, so a purchasable variant shows
	/// the name of the item it stands for. It returns an empty string when there is no product or
	/// no resource.
	/// </summary>
	public static string GetProductName(Product _product) {
		GameResource resource = GetProductResource(_product);

		if (resource == null) {
			return string.Empty;
		}
		
		// Lookup the original resource for the IAP. We use the original naming
		// convention as a base.
		resource = GetOriginalResource(resource.Name);

		return GetProductName(resource);
	}

    public static GameResource GetPurchasableResource(string _resourceID)
    {
        // Translates the ID with ShopUtils before the lookup, so both virtual and purchasable IDs
        // resolve to the purchasable resource.
        return Luminus.Instance.GetResource(ShopUtils.GetPurchasableItemID(_resourceID));
    }

    public static GameResource GetOriginalResource(string _resourceID)
    {
        return Luminus.Instance.GetResource(ShopUtils.GetOriginalItemID(_resourceID));
    }

    public static string GetRenderedPrice(Product _product)
    {
        if (_product == null)
        {
            // A null product or a null localized price is shown as "--".
            return "--";
        }

		string label = _product.LocalizedPrice;
		
		if (label == null) return "--";
		
		// Colons become dots, so "1:99" is shown as "1.99".
		label = label.Replace(":", ".");
		
		return label;
	}

    public static string GetRenderedOfferDiscount(Offer _offer)
    {
        if (_offer == null)
        {
            return string.Empty;
        }

        // RELATIVE discounts are shown as percentages; any other discount type falls through to
        // the absolute text.
        if (_offer.DiscountType == DiscountType.RELATIVE)
        {
            return GetRelativeDiscountStr(_offer);
        }

        return GetAbsoluteDiscountStr(_offer);
    }

    public static string GetRenderedOfferDiscount(string _purchasableResourceID)
    {
        // Looks up the offer by purchasable ID through the offer manager service, then applies the
        // same type rule as the Offer overload.
        Offer offer = ServicesByType.GetService<IOfferMgr>().GetOffer(_purchasableResourceID);

        if (offer == null)
        {
            // Fallback to no offer discount
            return string.Empty;
        }

        if (offer.DiscountType == DiscountType.RELATIVE)
        {
            return GetRelativeDiscountStr(offer);
        }

        return GetAbsoluteDiscountStr(offer);
    }

    public static string GetItemPurchased(TransactionComplete _event)
    {
        System.Collections.Generic.List<string> resourceList = _event.Results.TransactionParams.resourceList;
        // Takes only the first resource in the transaction; a null or empty list yields an empty
        // string.
        string itemPurchased = resourceList != null && resourceList.Count > 0 ? resourceList[0] : string.Empty;
        return itemPurchased;
    }

    public static bool ItemPurchasedInTransaction(TransactionComplete _event, string _itemID) {
		string purchased = GetItemPurchased(_event);
		// With an empty resource list this is true only for an empty item ID.
		return purchased == _itemID;
	}

    public static string GetAbsoluteDiscountStr(Offer _offer)
    {
        FriendlyGameResource resource = OfferUtils.GetOriginalResource(_offer);

        // The IAP trait on the original resource decides between real-money and virtual-currency
        // discount text.
        if (resource.HasTrait(ContextConsts.kTraitIAP))
        {
            return GetAbsoluteDiscountIAPStr(_offer);
        }

        return GetAbsoluteDiscountVirtualStr(_offer);
    }

    public static string GetRelativeDiscountStr(Offer _offer)
    {
        FriendlyGameResource resource = OfferUtils.GetOriginalResource(_offer);

        if (resource.HasTrait(ContextConsts.kTraitIAP))
        {
            return GetRelativeDiscountIAPStr(_offer);
        }

        return GetRelativeDiscountVirtualStr(_offer);
    }

    public static string GetAbsoluteDiscountIAPStr(Offer _offer)
    {
        float discount = OfferUtils.GetAbsoluteDiscountIAP(_offer);

        // A zero discount is shown with the "unknown" text rather than as "0".
        if (discount == 0)
        {
            return Localizer.GetText("offer_discount_unknown");
        }

        FriendlyGameResource originalResource = OfferUtils.GetOriginalResource(_offer);
        Product product = SW.AppStore.GetProductInfo(originalResource.IAPID);

        // The discount is formatted to whole units, so 2.6 with currency code USD fills the
        // template with "USD" and "3".
        return string.Format(Localizer.GetText("offer_discount_absolute"), product.CurrencyCode, discount.ToString("0"));
    }

    public static string GetAbsoluteDiscountVirtualStr(Offer _offer)
    {
        FriendlyGameResource originalResource = OfferUtils.GetOriginalResource(_offer);
        FriendlyGameResource offerResource = OfferUtils.GetOfferPurchasableResource(_offer);
        VirtualDiscountInfo discountInfo = OfferUtils.GetVirtualDiscountInfo(_offer);

        // Of the two virtual costs, the currency chosen here is the one whose discount is shown,
        // and it is upper-cased for display.
        string mostRelevantCurrency = OfferUtils.GetMostSignificantResource(originalResource.VirtualCost, offerResource.VirtualCost);

        return string.Format(Localizer.GetText("offer_discount_absolute"), discountInfo.GetAbsoluteDiscount(mostRelevantCurrency), mostRelevantCurrency.ToUpperInvariant());
    }

    public static string GetRelativeDiscountVirtualStr(Offer _offer)
    {
        FriendlyGameResource originalResource = OfferUtils.GetOriginalResource(_offer);
        FriendlyGameResource offerResource = OfferUtils.GetOfferPurchasableResource(_offer);
        VirtualDiscountInfo discountInfo = OfferUtils.GetVirtualDiscountInfo(_offer);
        
        string mostRelevantCurrency = OfferUtils.GetMostSignificantResource(originalResource.VirtualCost, offerResource.VirtualCost);

        // The relative discount is a fraction, so 0.25 is shown as "25".
        return string.Format(Localizer.GetText("offer_discount_relative"), (discountInfo.GetRelativeDiscount(mostRelevantCurrency) * 100f).ToString("0"));
    }

    public static string GetRelativeDiscountIAPStr(Offer _offer)
    {
        float discount = OfferUtils.GetRelativeDiscountIAP(_offer);

        if (discount == 0)
        {
            return Localizer.GetText("offer_discount_unknown");
        }

        // Same scaling as the virtual case: 0.4 becomes "40", and zero gives the "unknown" text
        // above.
        return string.Format(Localizer.GetText("offer_discount_relative"), (discount * 100f).ToString("0"));
    }
}
