/*
 * Gathers game-content operations behind one shared helper. Purchases, collections, game results
 * and rewarded videos run as named rules that take a resource list and string parameters, while
 * queries read resources, traits and user state from the Luminus singleton. The constructor
 * subscribes the helper to its own dispatcher and to the Luminus dispatch proxy, and it builds the
 * device info provider, so configuration and services must be ready before the type is first used.
 * Completed transactions come back through notify, which forwards collections to analytics and
 * successful IAP transactions to the IAP helper. Device IDs seen on this install are saved as one
 * joined string.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using ValleRia.Logging;
using ValleRia.Core;
using ValleRia.Application;
using ValleRia.Collections;
using ValleRia.DeviceInfo;
using ValleRia.Unity.DeviceInfo;
using ValleRia.PersistentStorage;
using ValleRia.PushNotifications;
using ValleRia.Events;
using ValleRia.IO;
using ValleRia.Utils.String;
using ValleRia.StlAbstraction;

using Brimenex.Core;
using Brimenex.Events;
using Brimenex.Resources;
using Brimenex.State;
using Brimenex.Offline;
using Brimenex.Offline.Transactions;
using Brimenex.Content.Core;
using Brimenex.Content.Core.Rules;
using Brimenex.Transactions;
using Brimenex.GameMetrics;
using Brimenex.ConnectionMode;
using Brimenex.DeviceInfo;

using Logger = ValleRia.Logging.Logger;


public class U13BrimenexHelper : EventDispatcher, IEventReceiver
{
	const string kCachedUserToken = "last_user_token";
	const string kContextSelectUserToken = "select_user_token";
	const string kStoredDeviceIDs = "all_device_ids";

	/// <summary>
	/// These are the resource IDs that IsTokenGiftEvent looks for when notify handles a completed
	/// collect transaction.
	/// </summary>
	public readonly string[] GIFT_RESOURCES = new string[]{};

	private ILuminusDeviceInfoProvider m_deviceInfoProvider;

	/// <summary>
	/// Sets the display order for GetThemeShopItems, matched against theme IDs taken from resource
	/// names. A theme that is not in this list sorts ahead of every listed one.
	/// </summary>
	public readonly IList<string> THEME_SHOP_ORDER = new List<string>
	{
		"Plain",
		"Patterned1",
		"Embossed",
		"Chocolate1",
		"Chocolate2",
		"1950s",
		"1960s",
		"Stripes",
		"FamousPaintings1",
		"FamousPaintings2",
	};

	public static U13BrimenexHelper Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// Subscribes notify both to this instance's own dispatcher and to the Luminus dispatch proxy.
	/// The device info provider is created once here and returned by DeviceInfoProvider afterwards.
	/// </summary>
	private U13BrimenexHelper()
	{
		AddListener(this);
		LuminusDispatchProxy.Instance.AddListener(this);

		m_deviceInfoProvider = CreateDeviceInfoProvider();
	}

	public void UnlockResource(string _resource)
	{
		// Runs the "buy" rule on just this resource, with an empty parameter map.
		RuleHelper.ExecuteRule("buy", new List<string>{_resource}, new Dictionary<string, string>());
	}

	public void CollectResource(string _resource)
	{
		Logger.Debug("Will now collect resource: " + _resource);

		RuleHelper.ExecuteRule("collect", new List<string>{_resource}, new Dictionary<string, string>());
	}

	public void ExecuteGameResultsRule(GameResults _results)
	{
		// Converts the results into string rule parameters. The rule gets a null resource list
		// because all of its input travels in these parameters.
		Dictionary<string, string> results = RuleParamFactory.GetGameResultsParams(_results);

		Logger.Debug("ExecuteGameResultsRule() params: " + results.Dump());

		RuleHelper.ExecuteRule("game_results", null, results);
	}

	public void ExecuteWatchRewardedVideoRule(string _rewardResourceID)
	{
		RuleHelper.ExecuteRule("rewarded_ad", new List<string>{_rewardResourceID}, new Dictionary<string, string>());
	}

	public void ExecuteBuyIAPRule(string _iapProductID, string _receipt, float _price, string _locale, string _currencyCode)
	{
		// If no IAP resource matches the product ID, the rule still runs, with an empty resource
		// name.
		GameResource resource = GetResourceByIapProductID(_iapProductID);

		string resourceName = string.Empty;
		if (resource != null) {
			resourceName = resource.Name;
		}

		// GetStoreID throws NotImplementedException for any platform market other than the four it
		// maps, so on such a platform no rule is executed.
		Dictionary<string, string> extraParams = new Dictionary<string, string>
		{
			{"receipt-data", _receipt},
			{"store", GetStoreID()},
			{"price", _price.ToString()},
			{"locale", _locale},
			{"currency", _currencyCode},
		};

		RuleHelper.ExecuteRule("buy_iap", new List<string>{resourceName}, extraParams);
	}

	public void UpdateMetric(MetricModifyAction _action, string _key, string _value)
	{
		RuleHelper.UpdateMetric(_action, _key, _value);
	}

	public int GetPlayerCoins()
	{
		return Luminus.Instance.GetResourceCount("coins");
	}

	public int GetBestScore()
	{
		// Reads best_score from the game metrics, and returns 0 when it is unset.
		return Luminus.Instance.GameMetricsMgr.GetMetric<int>("best_score", 0);
	}

	/// <summary>
	/// Returns only the coin part of the resource's virtual cost, or 0 when the resource ID is
	/// unknown. Other currencies in the cost are ignored.
	/// </summary>
	public int GetUnlockCost(string _resourceID)
	{
		var resource = Luminus.Instance.GetResource(_resourceID);
		if (resource != null)
		{
			var friendly = new FriendlyGameResource(resource);
			return friendly.VirtualCost.GetResourceCount("coins");
		}

		return 0;
	}

	/// <summary>
	/// A feature counts as unlocked only if it is treated as non-consumable and the user owns it. A
	/// null ID returns false before any lookup.
	/// </summary>
	public bool IsFeatureUnlocked(string _featureResourceID)
	{
		if (_featureResourceID == null)
			return false;

		return IsResourceNonConsumable(_featureResourceID) && Luminus.Instance.UserHasResource(_featureResourceID);
	}

	public string GetUsersFirstVersion()
	{
		return "0.0.0";
	}

	public string GetThemeTranslation(string _themeID)
	{
		// Looks up a key built as "item_" plus the theme ID plus "Theme". GetResourceTranslation
		// uses the same prefix without the suffix.
		return ValleRia.Localization.Localizer.GetText("item_" + _themeID + "Theme");
	}

	public string GetResourceTranslation(string _resourceID)
	{
		return ValleRia.Localization.Localizer.GetText("item_" + _resourceID);
	}

	public bool IsResourceNonConsumable(string _resourceID)
	{
		// Returns true when the resource has the non-consumable trait or lacks the consumable one,
		// so a resource with neither trait counts as non-consumable. Only a resource marked
		// consumable and not non-consumable gives false.
		var friendly = new FriendlyGameResource(Luminus.Instance.ResourceMgr.GetResource(_resourceID));
		return friendly.HasTrait(ContextConsts.kTraitNonConsumable) || !friendly.HasTrait(ContextConsts.kTraitConsumable);
	}

	public bool IsResourceIAP(string _resourceID)
	{
		var friendly = new FriendlyGameResource(Luminus.Instance.ResourceMgr.GetResource(_resourceID));
		return friendly.HasTrait(ContextConsts.kTraitIAP);
	}

	public IList<string> GetCurrentlyUnlockableResources()
	{
		// Starts from resources that are both buyable and non-consumable and drops those the user
		// already owns. The rest are kept only if the user state meets the buyable context's
		// requirements and then its cost. A resource whose buyable context is missing, or of
		// another type, is kept without any checks.
		List<string> unlockable = new List<string>();

		List<GameResource> nonConsum = Luminus.Instance.ResourceMgr.GetResourcesByAllTraits(new List<string>{ContextConsts.kTraitBuyable, ContextConsts.kTraitNonConsumable});
		foreach (GameResource resource in nonConsum)
		{
			if (Luminus.Instance.UserHasResource(resource.Name))
			{
				continue;
			}

			BuyableContext buyableContext = resource.GetContext(ContextConsts.kTraitBuyable) as BuyableContext;
			if (buyableContext != null)
			{
				var requirements = buyableContext.Requirements;
				var hasEnoughRequirements = RuleUtils.HasEnoughResources(Luminus.Instance.UserStateMgr.GetUserState(), requirements);
				if (!hasEnoughRequirements.success)
					continue;

				var cost = buyableContext.Cost;
				var hasEnoughResources = RuleUtils.HasEnoughResources(Luminus.Instance.UserStateMgr.GetUserState(), cost);
				if (!hasEnoughResources.success)
					continue;
			}

			unlockable.Add(resource.Name);
		}

		return unlockable;
	}

	public GameResource GetResourceByIapProductID(string _productID)
	{
		// Returns the first IAP-trait resource whose IAP ID equals the product ID, or null when
		// none does.
		List<GameResource> iapResources = Luminus.Instance.ResourceMgr.GetResourcesByTrait(ContextConsts.kTraitIAP);

		foreach (GameResource resource in iapResources) {
			var friendly = new FriendlyGameResource(resource);

			if (friendly.IAPID == _productID) {
				return resource;
			}
		}

		return null;
	}

	public FriendlyGameResource GetFriendlyResource(string _resourceID)
	{
		return new FriendlyGameResource(Luminus.Instance.GetResource(_resourceID));
	}

	public bool UserHasPurchasedIAPs()
	{
		// Returns true once the user state holds any resource with the IAP trait.
		var resources = Luminus.Instance.UserStateMgr.GetResourcesByTraitName(ContextConsts.kTraitIAP);
		return resources.Count > 0;
	}

	public IList<FriendlyGameResource> GetThemeShopItems()
	{
		// Sorts by each theme's index in THEME_SHOP_ORDER. IndexOf gives -1 for an unlisted theme,
		// so such a theme sorts before "Plain" at index 0. OrderBy keeps ties in their original
		// order.
		return Luminus.Instance.ResourceMgr.GetResourcesByTrait("theme-shop").ConvertAll(resource => new FriendlyGameResource(resource)).OrderBy(resource => THEME_SHOP_ORDER.IndexOf(U13AppConsts.GetThemeIDByResourceName(resource.Name))).ToList();
	}

	public IList<GameResource> GetNonConsumables()
	{
		return Luminus.Instance.ResourceMgr.GetResourcesByTrait(ContextConsts.kTraitNonConsumable);
	}

	public string UserTokenOrLastUsed { get { return Luminus.Instance.UserTokenOrLastUsed; } }

	public AbstractConnectionMode.Mode InitialConnectionMode
	{
		get
		{
			// Returns offline only when the configuration forces offline-only mode. The live mode
			// is read from ConnectionMode.
			return AppConfig.LuminusOfflineOnly
				? AbstractConnectionMode.Mode.Offline
				: AbstractConnectionMode.Mode.Online;
		}
	}

	public AbstractConnectionMode.Mode ConnectionMode { get { return Luminus.Instance.ConnectionMode; } }

	/// <summary>
	/// Maps the current platform market to the store identifier sent with the buy_iap rule. Any
	/// other market throws.
	/// </summary>
	string GetStoreID()
	{
		switch(SW.CurrentPlatformMarket)
		{
			case PlatformConsts.PlatformMarket.APPLE:
				return "apple_appstore";
			case PlatformConsts.PlatformMarket.GOOGLE_PLAY:
				return "google_play";
			case PlatformConsts.PlatformMarket.AMAZON:
				return "amazon_appstore";
			case PlatformConsts.PlatformMarket.WINDOWS_STORE:
				return "windows_store";
			default:
				throw new NotImplementedException("Missing store ID for platform " + SW.CurrentPlatformMarket);
		}
	}

	public ILuminusDeviceInfoProvider DeviceInfoProvider { get { return m_deviceInfoProvider; } }

	private ILuminusDeviceInfoProvider CreateDeviceInfoProvider()
	{
		// The developer-mode options are checked in order, and the first enabled one wins. Outside
		// developer mode, or with none enabled, the storage-backed provider is used.
		IDeviceIDProvider baseProvider = null;

		if(SW.AppHelper.DeveloperMode && AppConfig.UseRandomLuminusToken)
		{
			// The random ID is drawn once and then held constant for the life of this provider.
			baseProvider = new ConstDeviceIDProvider(new RandomDeviceIDProvider().DeviceId);
		}
		else if(SW.AppHelper.DeveloperMode && AppConfig.UseFixedLuminusToken)
		{
			baseProvider = new ConstDeviceIDProvider("~~DEVICE-TOKEN-GOES-HERE~~");
		}
		else if(SW.AppHelper.DeveloperMode && AppConfig.UseLuminusTokenFromList)
		{
			baseProvider = new ConstDeviceIDProvider(new ByIndexDeviceIDProvider(GetBaseDeviceIDProvider(), 10100, SW.Storage.Get<int>("forced_device_id_index", 0)).DeviceId);
		}
		else
		{
			baseProvider = GetBaseDeviceIDProvider();
		}

		Logger.Info("Using base device ID provider: " + baseProvider);
		// The chosen ID provider is wrapped first by the Unity device info provider, then by the
		// push notifications decorator using the token provider service, and last by the Luminus
		// provider.
		return new LuminusDeviceInfoProvider(
			new PushNotificationsDecorator(
				new UnityDeviceInfoProvider(baseProvider),
				ServicesByType.GetService<TokenProviderDecorator>()
			),
			"1.0.0"
		);
	}

	private IDeviceIDProvider GetBaseDeviceIDProvider()
	{
		return new StorageBasedDeviceIDProvider(StorageForDeviceID);
	}

	public static bool SystemDeviceIDIsAllowed { get { return false; } }

	/// <summary>
	/// Looks up the per-device file storage by service ID on every access. The stored device ID
	/// methods use the same ID.
	/// </summary>
	IBroadcastingPersistentStorage StorageForDeviceID { get { return ServicesByID.GetService<IBroadcastingPersistentStorage>("filebased_storage_per_device"); } }

	#region Events
	/// <summary>
	/// Tells events apart by their type string. For TransactionComplete, the gift check runs first,
	/// then at most one of the collect and buy_iap branches runs.
	/// </summary>
	public void notify(ValleRia.Events.Event _event)
	{
		if (_event.type == "UserTokenApplied")
		{
		}
		else if (_event.type == "TransactionComplete")
		{
			TransactionComplete tEvent = _event as TransactionComplete;

			if (IsTokenGiftEvent(tEvent, GIFT_RESOURCES))
			{
				// The gifted token count is the coin difference that the transaction made to the
				// user state.
				int numTokens = tEvent.Results.DiffState.GetResourceCount("coins");
				ShowGiftedTokens(numTokens, tEvent.MainResourceID);
			}

			if(tEvent.MatchesTransactionRule("collect"))
			{
				// Analytics records a collection only when it actually added the main resource.
				if(tEvent.MainResourceWasAdded())
				{
					U13Analytics.Instance.ItemCollected(tEvent.MainResourceID);
				}
			}
			else if (tEvent.MatchesTransactionRule("buy_iap"))
			{
				HandleIAPCompleted(tEvent);
			}
		}
	}

	private void HandleIAPCompleted(TransactionComplete _event)
	{
		// Failed IAP transactions are ignored here.
		if (_event.Success) {
			U13IAPHelper.Instance.HandleSuccessfulIAPTransaction(_event);
		}
	}

	public bool IsTokenGiftEvent(TransactionComplete _event, string[] _resourceIDs)
	{
		bool result = false;

		// Only collect transactions qualify. The result turns true as soon as any given ID appears
		// in the transaction's resource list, and an empty ID array gives false.
		if (_event.MatchesTransactionRule("collect"))
		{
			List<string> addedResources = _event.Results.TransactionParams.resourceList;

			foreach (string resourceID in _resourceIDs)
			{
				if (addedResources.Contains(resourceID))
				{
					result = true;
					break;
				}
			}
		}

		return result;
	}

	private void ShowGiftedTokens(int _tokens, string _resourceID)
	{
		if (_tokens <= 0)
			return;
	}

	private string GetAlertMsgForGift(string _resourceID)
	{
		// Maps a gift resource ID to an alert message key, or returns null for any other ID.
		switch(_resourceID)
		{
			case "FacebookLike":
				return "alertMsg_FB_LIKE";
			case "TwitterFollow":
				return "alertMsg_TWITTER_FOLLOW";
			case "RateGame":
				return "alertMsg_RATE_GAME";
			default:
				return null;
		}
	}
	#endregion

	#region device tokens
	public IList<string> GetAllUserTokensUsedOnDevice()
	{
		// Lists the names of the subdirectories under the profile's cache/cache folder, and treats
		// each name as a user token.
		string cachePath = PathUtils.Combine(Paths.GetProfilePath(UnityEngine.Application.persistentDataPath), "cache", "cache");

		IDirectory dir = DirectoryFactoryMethod.GetDirectoryFactory().GetDirectoryInstance(cachePath);

		return dir.GetDirectories().ToList().ConvertAll(System.IO.Path.GetFileName);
	}

	public void UpdateStoredDeviceIDs()
	{
		var storage = ServicesByID.GetService<IBroadcastingPersistentStorage>("filebased_storage_per_device");
		// AllStoredDevices returns a fresh list, so the added ID is kept only through the Set call
		// below.
		var deviceIDs = AllStoredDevices;

		var currentDeviceID = DeviceInfoProvider.DeviceId;

		// Adds the current ID only if it is absent, so repeated calls leave the stored list
		// unchanged.
		if(!deviceIDs.Contains(currentDeviceID))
			deviceIDs.Add(currentDeviceID);

		// Joins the IDs with the same separator that AllStoredDevices splits on.
		storage.Set(kStoredDeviceIDs, StringUtils.Join(deviceIDs, "‡‡"));
	}

	public IList<string> AllStoredDevices
	{
		get
		{
			var storage = ServicesByID.GetService<IBroadcastingPersistentStorage>("filebased_storage_per_device");
			var ids = storage.Get(kStoredDeviceIDs, string.Empty);
			// A missing key yields an empty string, and RemoveEmptyEntries turns that into an
			// empty list rather than one blank ID.
			return StringUtils.Split(ids, "‡‡", StringSplitOptions.RemoveEmptyEntries).ToList();
		}
	}
	#endregion

	#region remove ads logic
	public bool ShouldDisplayRemoveAdsProduct()
	{
		// The remove-ads product is shown until the user owns the RemoveAds resource.
		if (Luminus.Instance.UserHasResource("RemoveAds"))
		{
			return false;
		}

		return true;
	}
	#endregion

	/// <summary>
	/// Holds the only instance, created by the type's static initializer through the private
	/// constructor.
	/// </summary>
	private static U13BrimenexHelper instance = new U13BrimenexHelper();
}
