/*
 * Registers game services in two registries: ServicesByType, keyed by type, and ServicesByID,
 * keyed by string. SetupCoreUtils, SetupAll, SetupAdPublisher and SetupNotifications are separate
 * entry points, and only SetupAll guards against running twice. Several objects are registered
 * under two keys, so either key resolves to the same instance. Inside SetupLocalNotifications, the
 * notification service must be registered before the next registrations look it up.
 */
using ValleRia.Ads;
using ValleRia.Application;
using ValleRia.Application.AppStateChange;
using ValleRia.Core;
using ValleRia.Events;
using ValleRia.Games.Flags;
using ValleRia.IO;
using ValleRia.LocalNotifications;
using ValleRia.Logging;
using ValleRia.Network.Connectivity;
using ValleRia.Network.Connectivity.Events;
using ValleRia.Notifications;
using ValleRia.PersistentStorage;
using ValleRia.PushNotifications;
using ValleRia.Utils.Time;
using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine;

/// <summary>
/// Initializes all game services.
/// </summary>
public static class ServicesSetup
{
	/// <summary>
	/// Read and set only by SetupAll; the other public entry points have no such guard.
	/// </summary>
	private static bool initialized = false;

	public static void SetupCoreUtils()
	{
		// One shared Random instance, registered by its concrete type.
		ServicesByType.AddService(typeof(System.Random), new System.Random());
		
		// Per-device storage is reachable only by its string ID. It keeps its files under the
		// common_storage folder inside persistentDataPath, wrapped in a broadcasting decorator.
		ServicesByID.AddService("filebased_storage_per_device", new BroadcastingStorageDecorator(new MultiFileBasedPersistentStorage(
			new FixedPathProvider(PathUtils.Combine(Application.persistentDataPath, "common_storage")))));

		// FLAGS
		PersistentStorageBasedFlagMgr flagMgr = new PersistentStorageBasedFlagMgr(SW.Storage);
		// A single flag manager answers both the general and the per-device flag interfaces.
		ServicesByType.AddService(typeof(ValleRia.Games.Flags.IFlagMgr), flagMgr);
		ServicesByType.AddService(typeof(ValleRia.Games.Flags.IPerDeviceFlagMgr), flagMgr);

		// connectivity detection
		DetectorFactory.AlwaysSecureDefaultURLs = false; // always use HTTP by default... use HTTPs for iOS, which previously needed releases in iTC
		// Both flags are reset to false on every call. Only the iOS branch below switches them on
		// again, and it does so before any of its detectors are built.
		DetectorFactory.SecureDefaultURLsOnIOS = false;
		
		IBroadcastingDetector internetDetector;
		if (SW.PlatformIsIOS)
		{
			DetectorFactory.AlwaysSecureDefaultURLs = true; // ALWAYS USE HTTPS NOW!
			DetectorFactory.SecureDefaultURLsOnIOS = true;
			
			// we want to combine highly reliable, but cached Google connectivity checker with an additional Apple detector
			internetDetector = DetectorFactory.CreateCompositeDetector(new List<IConnectivityDetector>
			                                                           {
			                                                           	DetectorFactory.CreateRawGoogle204Detector(),
			                                                           	DetectorFactory.CreateRawApple1Detector()
			                                                           },
			                                                           default(TimeSpan),
			                                                           default(TimeSpan),
			                                                           default(TimeSpan));
		}
		else
		{
			// Outside iOS, the overload without an explicit detector list is used.
			internetDetector = DetectorFactory.CreateCompositeDetector(default(TimeSpan),
			                                                           default(TimeSpan),
			                                                           default(TimeSpan));
		}
		// The same composite is registered again under IBroadcastingDetector further down, so both
		// interfaces resolve to this instance.
		ServicesByType.AddService(typeof(IConnectivityDetector), internetDetector);
		
		ConnectivityInitializer.CreateStatusObserver();
		
		// These static settings are assigned after internetDetector is created and before the
		// backend detector is created.
		DetectorFactory.RedetectionIntervalSec = 30;
		DetectorFactory.TimeoutSec = 5;
		DetectorFactory.UpdateIntervalSec = 1;
		
		ServicesByType.AddService(typeof(IBroadcastingDetector), internetDetector);
		
		//(the check is different for brimenex and internet so HTTPS must be used for brimenex)
		
		IBroadcastingDetector brimenexAPIDetector = DetectorFactory.CreateCustomDetector(U13BrimenexConfig.ServerUrl,
		                                                                            HttpStatusCode.OK,
		                                                                            TimeSpan.FromSeconds(20), //the server sleeps and takes long to respond
		                                                                            default(TimeSpan),
		                                                                            TimeSpan.FromSeconds(9)); //Brimenex request timeout is many times greater...
		
		// The backend detector is registered only by string ID. Resolving IBroadcastingDetector by
		// type therefore returns the internet detector, not this one.
		ServicesByID.AddService("brimenex_connectivity_detector", brimenexAPIDetector);
		
		// The locator keeps the two detectors in separate roles: generic internet and backend.
		DetectorLocator.Instance.AddGenericDetector(internetDetector);
		DetectorLocator.Instance.AddBackendDetector(brimenexAPIDetector);
		
		internetDetector.AddListener(new EventReceiver<ConnectivityResult>(ev =>
		                                                                   {
		                                                                   	// Only the transition to a stable online status is
		                                                                   	// logged; every other connectivity event is ignored.
		                                                                   	if (ev.Status == ConnectionStatus.Online && ev.ConnectionResultType == ConnectionResultType.StableStatusChanged)
		                                                                   	{
		                                                                   		ValleRia.Logging.Logger.Debug("New connectivity event: " + ev, null);
		                                                                   	}
		                                                                   }));
		
		// other utils
		ServicesByType.AddService(typeof(StorageFlagHelper), new StorageFlagHelper(SW.Storage));
		
		ServicesByType.AddService(typeof(VolatileObjectStorage), new VolatileObjectStorage());

		// AppFocusAwareStopwatch
		ServicesByType.AddService(typeof(AppFocusAwareStopwatch), new AppFocusAwareStopwatch(SW.AppStateHelper, SW.TickAgent));

		// Settings
		ServicesByType.AddService(typeof(IPlayerSettings), new StorageBasedSettings(new StandardSettingsExecutor()));

		// Stats
		StorageBasedStats stats = new StorageBasedStats();
		// One stats object backs both read-only interfaces, so game and app statistics share
		// state.
		ServicesByType.AddService(typeof(IReadOnlyGameStats), stats);
		ServicesByType.AddService(typeof(IReadOnlyAppStats), stats);
		
		// powerup state
		ServicesByType.AddService(typeof(IPowerupStateProvider), new MemoizedPowerupStateProvider());
		
		// Tutorial
		ServicesByType.AddService(typeof(TutorialMgr), new TutorialMgr());
		
		// Savegame storage
		bool useBinary = true;
		// The same instance is registered under the interface and the concrete type, so both
		// look-ups return one storage.
		SavegameStorage savegame = new SavegameStorage(useBinary);
		ServicesByType.AddService(typeof(ISavegameStorage), savegame);
		ServicesByType.AddService(typeof(SavegameStorage), savegame);
	}

	public static void SetupAll()
	{
		// The flag is set before any setup step runs, so if a step throws, later calls still
		// return early and nothing is retried.
		if (initialized)
		{
			return;
		}
		initialized = true;
		
		SetupBrimenexBasedUtils();
		SetupGameplayPeripherals();
		SetupAds();
		SetupAuth();
	}

	private static void SetupBrimenexBasedUtils()
	{
		// Both are Brimenex implementations registered under ValleRia interfaces.
		ServicesByType.AddService(typeof(ValleRia.ExpiringAccess.IExpiringAccessProvider), new Brimenex.ExpiringAccess.StandardExpiringAccessProvider());
		ServicesByType.AddService(typeof(ValleRia.Offers.IOfferMgr), new Brimenex.Offers.StandardOfferMgr());
	}

	private static void SetupGameplayPeripherals()
	{
	}

	private static void SetupAds()
	{
	}

	private static void SetupAuth()
	{
		Brimenex.Authentication.LocalUserParserMgr parsers = new Brimenex.Authentication.LocalUserParserMgr();
		// Parsers are keyed by auth method name: Google's key comes from a constant, Facebook's is
		// a literal.
		parsers.Add(U13GoogleAccountHelper.AUTH_GOOGLE_SIGNIN, new Brimenex.Authentication.Parsing.Google.UserParserJSON());
		parsers.Add("facebook", new Brimenex.Authentication.Parsing.FB.UserParserJSON());
		ServicesByType.AddService(typeof(Brimenex.Authentication.LocalUserParserMgr), parsers);
		ServicesByType.AddService(typeof(Brimenex.Authentication.LocalUserRepo), new Brimenex.Authentication.LocalUserRepo());

		Brimenex.Authentication.AuthMetaUpdaterByMethod metaUpdater = new Brimenex.Authentication.AuthMetaUpdaterByMethod();
		// A meta updater is registered only for the Google sign-in method.
		metaUpdater.AddUpdater(U13GoogleAccountHelper.AUTH_GOOGLE_SIGNIN, new Brimenex.Authentication.SimpleAuthMetaUpdater());
		ServicesByType.AddService(typeof(Brimenex.Authentication.IAuthMetaUpdater), metaUpdater);
	}

	/// <summary>
	/// The publisher is chosen by MacroBasedAdPublisherFactory; this method only registers whatever
	/// it returns.
	/// </summary>
	public static void SetupAdPublisher()
	{
		// Set up ads utils
		ServicesByType.AddService(typeof(IAdPublisher), MacroBasedAdPublisherFactory.GetAdPublisher());
	}

	public static void SetupNotifications()
	{
		// Local notifications are set up before push notifications.
		SetupLocalNotifications();
		SetupPushNotifications();
	}

	private static void SetupPushNotifications()
	{
		// token provider
		TokenProviderFactory tokenProviderFactory = new TokenProviderFactory(AppConfig.PushNotificationConfig);
		// What gets registered under the TokenProviderDecorator type is the TokenProvider property
		// of a delayed factory wrapping the base token factory.
		ServicesByType.AddService(typeof(TokenProviderDecorator), new DelayedTokenProviderFactory(tokenProviderFactory).TokenProvider);
		
		ServicesByType.AddService(typeof(NotificationsRegistrationHelper), new NotificationsRegistrationHelper(AppConfig.PushNotificationConfig));
	}

	private static void SetupLocalNotifications()
	{
		// Registered first because the next two registrations fetch it through GetService; moving
		// it later would make those look-ups run before it exists.
		ServicesByType.AddService(typeof(ILocalNotificationService), new LocalNotificationServiceFactory(SW.AppStateHelper).LocalNotificationService);
		
		// game specific notification mgr
		ServicesByType.AddService(typeof(LocalNotificationsManager), new LocalNotificationsManager(
			ServicesByType.GetService<ILocalNotificationService>(),
			new LocalNotificationsFactory(),
			new LocalNotificationIdProvider()));
		
		// Receives the same ILocalNotificationService instance as LocalNotificationsManager.
		ServicesByType.AddService(typeof(NotificationHelper), new NotificationHelper(ServicesByType.GetService<ILocalNotificationService>(), SW.AppStateHelper));
	}
}
