/*
 * Static shop helpers that sort a resource by how it is bought, find its IAP product and rendered
 * price, and set price and owned labels and ribbon sprites to match ownership. Every lookup goes
 * through the Luminus, U13IAPHelper and U13BrimenexHelper singletons or the registered
 * IExpiringAccessProvider service. The only state is VIDEO_TIER_RESOURCES. It starts empty, so
 * until callers add IDs to it, IsVideoRewardItem is false for every ID and
 * GetPurchaseTypeByResource never returns RewardedVideo.
 */
using System.Collections.Generic;
using System.Linq;
using Brimenex.Content.Core;
using Brimenex.Core;
using Brimenex.State;
using Brimenex.Transactions;
using ValleRia.AppStores;
using ValleRia.ExpiringAccess;
using ValleRia.Application;
using ValleRia.Localization;

/** Common helper methods for Shop module.
 */
public static class ShopUtils
{
    /// <summary>
    /// Public, mutable and empty at start; its contents alone decide which resource IDs count as
    /// rewarded-video items.
    /// </summary>
    public static IList<string> VIDEO_TIER_RESOURCES = new List<string>();

    public static bool IsVideoRewardItem(string _resourceID)
    {
        return VIDEO_TIER_RESOURCES.Contains(_resourceID);
    }

    public static FriendlyGameResource GetResource(string _resourceID)
    {
        return new FriendlyGameResource(Luminus.Instance.GetResource(_resourceID));
    }

    public static Product GetProductFromResource(string _resourceID)
    {
        return U13IAPHelper.Instance.GetProductFromResourceID(_resourceID);
    }

    public static IDictionary<string, Product> GetProductsByResourceID()
    {
        return U13IAPHelper.Instance.GetAllProductsByResourceID();
    }

    public static string GetIAPProductPrice(string _originalResourceID)
    {
        // GetPurchasableItemID returns its argument unchanged, so the product is looked up by the
        // resource ID itself.
        Product product = GetProductFromResource(GetPurchasableItemID(_originalResourceID));
        string price = StoreUtils.GetRenderedPrice(product);

        // if the price is unavailable, this can mean that either the store is down or that the product id is wrong
        if (string.IsNullOrEmpty(price))
        {
            // A missing price is replaced with localized text, so the caller never gets an empty
            // price string.
            price = Localizer.GetText("product_not_available", null);
        }
        return price;
    }

    public static string GetRewardedAdTierDescr(int _totalAds)
    {
        // For 1 ad the singular text is used; for 3 ads the plural template is formatted with {0}
        // = 3.
        if (_totalAds == 1)
        {
            return Localizer.GetText("msgVideoAdPriceLabelSingular", null);
        }
        return string.Format(Localizer.GetText("msgVideoAdPriceLabel", null), _totalAds);
    }

    public static bool RefreshUnlockablePriceLabel(string _resourceID, UILabel _priceLabel, UILabel _ownedLabel, UISprite _ownedRibbonSprite)
    {
        // Non-consumable resources are the only ones handled here; for any other resource it
        // returns false and leaves every label untouched.
        if (!U13BrimenexHelper.Instance.IsResourceNonConsumable(_resourceID))
        {
            return false;
        }

        if (U13BrimenexHelper.Instance.IsFeatureUnlocked(_resourceID))
        {
            // If they're the same label then we're not allowed to hide the element.
            if (_priceLabel != _ownedLabel)
            {
                _priceLabel.gameObject.SetActive(false);
                _ownedLabel.gameObject.SetActive(true);

                if (_ownedRibbonSprite != null)
                {
                    _ownedRibbonSprite.gameObject.SetActive(true);
                }
            }
            else
            {
                // With a single shared label, ownership is shown by swapping its text to the owned
                // string instead of toggling visibility.
                _priceLabel.text = Localizer.GetText("msgOwned", null);
            }
            
            if (_ownedRibbonSprite != null)
            {
                // The ribbon's alpha is set in both the shared-label and separate-label cases, so
                // it shows whenever the item is owned.
                _ownedRibbonSprite.alpha = 1;
            }
        }
        else
        {
            string itemId = ShopUtils.GetPurchasableItemID(_resourceID);
            int unlockCost = U13BrimenexHelper.Instance.GetUnlockCost(itemId);
            // The price is the unlock cost with a leading space; a cost of 250 renders as " 250".
            _priceLabel.text = " " + unlockCost;

            // If they're the same label then we're not allowed to hide the element.
            if (_priceLabel != _ownedLabel)
            {
                _priceLabel.gameObject.SetActive(true);
                _ownedLabel.gameObject.SetActive(false);
            }
            
            if (_ownedRibbonSprite != null)
            {
                // Alpha 0 hides the owned ribbon without deactivating its game object.
                _ownedRibbonSprite.alpha = 0;
            }
        }

        return true;
    }

    public static bool RefreshIAPPriceLabel(string _resourceID, UILabel _priceLabel, UILabel _statusLabel, UISprite _statusRibbon)
    {
        // This overload fills in the rendered store price from GetIAPProductPrice, or the
        // not-available text.
        return RefreshIAPPriceLabel(_resourceID, GetIAPProductPrice(_resourceID), _priceLabel, _statusLabel, _statusRibbon);
    }

    public static bool RefreshIAPPriceLabel(string _resourceID, string _price, UILabel _priceLabel, UILabel _statusLabel,
                                            UISprite _statusRibbon)
    {
        if (!U13BrimenexHelper.Instance.IsResourceIAP(_resourceID))
        {
            // Only IAP resources are handled; others return false with the labels untouched.
            return false;
        }

        _priceLabel.text = _price;

        // Check if the item is unlocked.
        string statusLabelText = null;
        // Active expiring access is checked before permanent ownership, so an item that is both
        // shows "msgActive", not "msgOwned".
        if (ExpiringAccessProvider.IsFeatureActive(_resourceID))
        {
            statusLabelText = Localizer.GetText("msgActive", null);
        }
        else if (U13BrimenexHelper.Instance.IsFeatureUnlocked(_resourceID))
        {
            statusLabelText = Localizer.GetText("msgOwned", null);
        }

        // Show appropriate labels.
        bool isAvailable = statusLabelText != null;
        // The price label is made visible and the ribbon hidden first; the branch below overrides
        // both when a status text was chosen.
        _priceLabel.gameObject.SetActive(true);
        if (_statusRibbon != null)
        {
            _statusRibbon.alpha = 0;
        }
        
        if (isAvailable)
        {
            _priceLabel.gameObject.SetActive(false);
            _statusLabel.gameObject.SetActive(true);
            _statusLabel.text = statusLabelText;
            if (_statusRibbon != null)
            {
                _statusRibbon.alpha = 1;
            }
        }

        return true;
    }

    public static string GetPurchasableItemID(string _resourceID)
    {
        // This and the next two ID mappers return their input unchanged, so purchasable, offer and
        // original IDs are all the same string.
        return _resourceID;
    }

    public static string GetOfferItemID(string _resourceID)
    {
        return _resourceID;
    }

    public static string GetOriginalItemID(string _resourceID)
    {
        return _resourceID;
    }

    /**
     * Determines whether the user is eligible to purchase the given item.
     * 
     * Users who already possess the item are not eligible for this purchase.
     */

    public static bool UserEligibleForPurchase(string _itemID)
    {
        // Eligibility rests only on ownership: any item not yet unlocked is eligible, whatever its
        // price or purchase type.
        return !U13BrimenexHelper.Instance.IsFeatureUnlocked(_itemID);
    }

    public enum TierActionType
    {
        NoPurchase         = 0,
        IAP                = 1,
        VirtualPurchase    = 2,
        RewardedVideo      = 3,
        AccountCreation    = 4
    }

    public static TierActionType GetPurchaseTypeByResource(string _resourceID)
    {
        // The resource is fetched before any check runs, including for the empty ID.
        FriendlyGameResource resource = GetResource(_resourceID);

        // Order matters: a listed video item is RewardedVideo even if it also needs real money,
        // and an empty ID gets AccountCreation only when no earlier check matched.
        if (IsVideoRewardItem(_resourceID))
        {
            return TierActionType.RewardedVideo;
        }
        if (resource.RequiresRealMoney())
        {
            return TierActionType.IAP;
        }
        if (resource.RequiresVirtualCurrency())
        {
            return TierActionType.VirtualPurchase;
        }
        if (_resourceID == string.Empty)
        {
            return TierActionType.AccountCreation;
        }
        return TierActionType.NoPurchase;
    }

    /**
     * Ad placements that are attached to certain resources.
     */
    public static string AdPlacementByResource(string _resourceID)
    {
        // Returns null for every resource.
        return null;
    }

    /**
     * Provides access to registered expiring access providers.
     */
    private static IExpiringAccessProvider ExpiringAccessProvider
    {
        get
        {
            // The provider is looked up from ServicesByType on every access, not cached.
            return ServicesByType.GetService<IExpiringAccessProvider>();
        }
    }
}
