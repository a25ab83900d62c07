// Store jobs: prices, purchases, restore, remove ads, unlocks with coins, block swap. The
// IAP jobs need the backend (a shop's StoreClient refuses them offline): they run against the
// backend stand-in; unlocks and the block swap run offline on the local rules.
extern alias backend;
using System;
using System.Collections.Generic;
using System.Linq;
using backend::BackendStandIn;
using Brimenex.Content.Core;
using Brimenex.Core;
using Brimenex.Events;
using UnityEngine;
using UnityEngine.Purchasing;
using ValleRia.Ads;
using ValleRia.Application;
using ValleRia.AppStores.Events;
using ValleRia.Core;
using ValleRia.Events;
using ValleRia.Network.Connectivity;
using Xunit;
using Product = ValleRia.AppStores.Product;

public class StoreTests : IDisposable
{
    public StoreTests() {
        AppHarness.StartUp();
        TestScene.Open();
    }

    public void Dispose() {
        UnityPurchasing.TestPaymentHook = null;
        TestScene.Close();
    }

    [Fact]
    public void PricesFromTheBillingStandInReachTheShops() {
        // start-up asked the billing stand-in about every "iap" resource of the catalogue
        var iaps = U13IAPHelper.Instance.GetIAPResources();
        Assert.Contains(iaps, _r => _r.Name == "RemoveAds");
        foreach (var resource in iaps) {
            Product product = U13IAPHelper.Instance.GetProductFromResourceID(resource.Name);
            Assert.Equal(resource.IAPID, product.ProductId);
            Assert.Equal("$0.99", product.LocalizedPrice);
            Assert.Equal("$0.99", SW.AppStore.GetProductInfo(resource.IAPID).LocalizedPrice);
        }

        // the main menu's store: IAPInfoReady; IAPInfoNotReady while the billing service can't answer
        Online(OnlineBackend.Server, () => {
            StoreClient client = NewClient(StoreActionProviderFactory.GetMainMenuProvider("MainMenu"));
            List<Event> events = Record(client);
            IAPInfoReady ready = (IAPInfoReady)EnableIAPs(client, events);
            Assert.Equal(iaps.Count, ready.Products.Count(_p => _p.LocalizedPrice == "$0.99"));
            events.Clear();
            ((IStoreListener)SW.AppStore).OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
            Assert.Contains(events, _e => _e.type == "IAPInfoNotReady");
            EnableIAPs(client, events);
            client.Destroy();
        });
    }

    [Fact]
    public void PurchaseAnsweredUnpaidFailsAndGrantsNothing() {
        int asked = 0;
        UnityPurchasing.TestPaymentHook = (_product, _payload) => { asked++; return null; };
        Online(OnlineBackend.Server, () => {
            List<Event> events = BuyIAP(StoreActionProviderFactory.GetDefaultProvider("ThemeShopPanel"), "RemoveAds", "IAPFailure");
            Assert.Equal(1, asked);
            Assert.Equal("RemoveAds", ((IAPFailure)events.First(_e => _e.type == "IAPFailure")).ResourceID);
            Assert.False(U13BrimenexHelper.Instance.IsFeatureUnlocked("RemoveAds"));
            Assert.Equal(0, OnlineBackend.Server.GetUser(Luminus.Instance.UserToken).Count("RemoveAds"));
        });
    }

    [Fact]
    public void PaidPurchaseIsRefusedOfflineAndGrantedOnceThroughBuyIap() {
        const string theme = "StripesTheme";
        BackendServer server = OnlineBackend.Server;
        List<string> buyIap = new List<string>();
        EventReceiver<TransactionComplete> onTransaction = new EventReceiver<TransactionComplete>(_e => {
            if (_e.MatchesTransactionRule("buy_iap")) {
                buyIap.Add(_e.Results.TransactionParams.resourceList[0] + ":" + _e.Results.Result.status);
            }
        });
        LuminusDispatchProxy.Instance.AddListener(onTransaction);
        Online(server, () => {
            StoreClient client = NewClient(StoreActionProviderFactory.GetDefaultProvider("ThemeShopPanel"));
            List<Event> events = Record(client);
            EnableIAPs(client, events);
            Assert.False(U13BrimenexHelper.Instance.IsFeatureUnlocked(theme));

            // paid, but the backend is gone meanwhile: buy_iap is refused offline, nothing is granted
            UnityPurchasing.TestPaymentHook = (_product, _payload) => { server.Stop(); return Paid(_product, _payload); };
            client.BuyIAP(theme);
            Assert.True(AppHarness.RunUntil(() => events.Any(_e => _e.type == "IAPFailure")));
            Assert.Contains("NOT_SUPPORTED_OFFLINE", ((IAPFailure)events.First(_e => _e.type == "IAPFailure")).Errors);
            Assert.False(U13BrimenexHelper.Instance.IsFeatureUnlocked(theme));

            // back online, a paid swap is granted once, and then the theme paid before is delivered
            UnityPurchasing.TestPaymentHook = Paid;
            OnlineBackend.Start();
            int swaps = Luminus.Instance.GetResourceCount("SwapBlocks");
            client.BuyIAP("SwapBlocks");
            Assert.True(AppHarness.RunUntil(() => U13BrimenexHelper.Instance.IsFeatureUnlocked(theme)));
            AppHarness.RunUntil(() => buyIap.Count > 3, 0.5f); // a second grant would follow within frames
            client.Destroy();
            Assert.Equal(new[] { theme + ":NOT_SUPPORTED_OFFLINE", "SwapBlocks:OK", theme + ":OK" }, buyIap);
            Assert.Contains(events, _e => _e.type == "IAPSuccess");
            Assert.Equal(swaps + 1, Luminus.Instance.GetResourceCount("SwapBlocks"));
            BackendUser user = server.GetUser(Luminus.Instance.UserToken);
            Assert.Equal(swaps + 1, user.Count("SwapBlocks"));
            Assert.Equal(1, user.Count(theme));
        });
        LuminusDispatchProxy.Instance.RemoveListener(onTransaction);
    }

    [Fact]
    public void RestoreFindsNothing() {
        Online(OnlineBackend.Server, () => {
            StoreClient client = NewClient(StoreActionProviderFactory.GetOptionsProvider("OptionsPanel"));
            List<Event> events = Record(client);
            client.RestoreIAPs();
            Assert.True(AppHarness.RunUntil(() => events.Any(_e => _e.type == "AllIAPsRestored")));
            client.Destroy();
            AllIAPsRestored restored = (AllIAPsRestored)events.First(_e => _e.type == "AllIAPsRestored");
            Assert.Empty(restored.RestoredProducts);
            Assert.Empty(restored.FailedProducts);
            Assert.False(client.IsCurrentlyRestoringPurchases);
        });
    }

    [Fact]
    public void RemoveAdsOwnedRefusesEveryNonRewardedAd() {
        // the app caches its first ads Fyber's delay after start-up, which RemoveAds would block: let it
        float delay = (float)ValleRia.Unity.Ads.Networks.FyberConsts.DelayBeforeRequests.TotalSeconds;
        AppHarness.RunUntil(() => Time.time > delay + 5f, delay + 5f);
        List<AdPlacement> placements = new StandardAdSetup().AllPlacements.ToList();
        StandardGlobalAdFilter filter = new StandardGlobalAdFilter();
        Assert.All(placements, _p => Assert.True(filter.AllowAds(_p)));

        // a backend of its own, so that the purchase stays with a user there
        BackendServer own = new BackendServer(AppHarness.BackendPort);
        Online(own, () => {
            UnityPurchasing.TestPaymentHook = Paid;
            // the results panel's "remove ads" button
            BuyIAP(StoreActionProviderFactory.GetResultsProvider("ResultsPanel"), "RemoveAds", "IAPSuccess");
            Assert.True(U13BrimenexHelper.Instance.IsFeatureUnlocked("RemoveAds"));
            Assert.All(placements, _p => Assert.Equal(_p.AdType == AdType.AdTypeRewardedVideo, filter.AllowAds(_p)));
            Assert.False(ServicesByType.GetService<IAdPublisher>().DisplayAdAtPlacement("ResultsInterstitial").WillDisplay);
        });
        // back to the device's user of the shared backend, who owns no RemoveAds
        Online(OnlineBackend.Server, () => { });
        Assert.False(U13BrimenexHelper.Instance.IsFeatureUnlocked("RemoveAds"));
    }

    // The coin tests run on a fresh profile: other tests' games still syncing would change the count.
    [Fact]
    public void UnlockThemeWithCoins() {
        BackendOfflineTests.OnAFreshProfile(() => {
            const string theme = "FamousPaintings2Theme";
            StoreClient client = NewClient(new ThemeShopActions());
            List<Event> events = Record(client);
            int cost = U13BrimenexHelper.Instance.GetUnlockCost(theme);
            int coins = U13BrimenexHelper.Instance.GetPlayerCoins();
            Assert.True(coins < cost, "the test needs fewer coins than the theme costs");

            client.UnlockItem(theme);
            UnlockNotEnoughResources notEnough = Assert.IsType<UnlockNotEnoughResources>(events.Single());
            Assert.Equal(cost - coins, notEnough.MissingResources.GetResourceCount("coins"));

            Assert.True(BackendOfflineTests.SendResults(cost - coins, 0));
            Assert.Equal(cost, U13BrimenexHelper.Instance.GetPlayerCoins());
            events.Clear();
            client.UnlockItem(theme);
            Assert.True(AppHarness.RunUntil(() => events.Any(_e => _e.type == "UnlockSuccessFullyComplete")));
            Assert.Equal(new[] { "UnlockInProgress", "UnlockSuccessFullyComplete", "UnlockSuccess" }, events.Select(_e => _e.type));
            Assert.True(U13BrimenexHelper.Instance.IsFeatureUnlocked(theme));
            Assert.Equal(0, U13BrimenexHelper.Instance.GetPlayerCoins());

            // owned: neither coins nor an IAP buy it again
            events.Clear();
            client.UnlockItem(theme);
            Store store = new Store();
            List<Event> storeEvents = Record(store);
            store.BuyIAP(U13IAPHelper.Instance.GetProductFromResourceID(theme));
            Assert.Equal("UnlockNotAllowed", events.Single().type);
            Assert.Equal("UnlockNotAllowed", storeEvents.Single().type);
            Assert.Equal(0, U13BrimenexHelper.Instance.GetPlayerCoins());
            store.Destroy();
            client.Destroy();
        });
    }

    [Fact]
    public void BlockSwapPaidWithCoins() {
        BackendOfflineTests.OnAFreshProfile(() => {
            GenericPanel prefab = PanelPrefabs.Add<GenericPanel>("GenericPanel");
            foreach (UIButton buy in new[] { prefab.m_buyWithCoinsButton, prefab.m_buyWithIAPButton }) {
                new GameObject("Price").AddComponent<TMPro.TextMeshPro>().transform.parent = buy.transform;
            }
            PanelPrefabs.Add<CoinBalancePanel>("CoinBalancePanel");
            int cost = new FriendlyGameResource(Luminus.Instance.GetResource("SwapBlocks")).VirtualCost.GetResourceCount("coins");
            Assert.True(BackendOfflineTests.SendResults(cost, 0));
            int coins = U13BrimenexHelper.Instance.GetPlayerCoins();
            int swapped = 0;
            BlockSwapPurchaseMgr swaps = new BlockSwapPurchaseMgr(3, () => swapped++);
            // a resumed game that swapped once with an ad: the next swap offers coins and the IAP
            swaps.SetUsedMethods(new[] { BlockSwapPurchaseMgr.Method.Ad });

            try {
                // the player asks for a swap, then picks "buy with coins" on the panel it opens
                swaps.HandlePurchaseRequest("SwapButton");
                GenericPanel panel = GameObject.Find("GenericPanel").GetComponent<GenericPanel>();
                Assert.Equal("BlockSwap", panel.Context);
                panel.OnButtonClicked(panel.m_buyWithCoinsButton);
                Assert.True(AppHarness.RunUntil(() => swapped > 0));
                Assert.Equal(1, swapped);
                Assert.Equal(coins - cost, U13BrimenexHelper.Instance.GetPlayerCoins());
                Assert.Equal(new[] { BlockSwapPurchaseMgr.Method.Ad, BlockSwapPurchaseMgr.Method.Coins }, swaps.GetUsedMethods());
                Assert.Null(GameObject.Find("CoinBalancePanel"));
            } finally {
                swaps.Destroy();
                PanelPrefabs.Remove();
            }
        });
    }

    /// <summary>
    /// Runs _job with the app logged in at _server and holding its user's state, and takes the server
    /// down after. A server that doesn't know the app's token has the app log in again, as a user there.
    /// </summary>
    private static void Online(BackendServer _server, Action _job) {
        List<string> seen = new List<string>();
        EventReceiver receiver = new EventReceiver(_e => seen.Add(_e.type == "Sync" ? "Sync" + ((Sync)_e).SyncType : _e.type));
        LuminusDispatchProxy.Instance.AddListener(receiver);
        try {
            OnlineBackend.Connect(_server);
            Luminus.Instance.RequestUserState();
            // logged in there, and what the app did offline is synced
            Assert.True(AppHarness.RunUntil(() => _server.GetUser(Luminus.Instance.UserToken) != null && seen.Contains("SyncEnd"), 10f), "not logged in");
            seen.Clear();
            Luminus.Instance.RequestUserState();
            Assert.True(AppHarness.RunUntil(() => seen.Contains("UserStateChange"), 10f), "no game state");
            _job();
        } finally {
            LuminusDispatchProxy.Instance.RemoveListener(receiver);
            OnlineBackend.Stop(_server);
        }
    }

    /// <summary>Enables the client's IAPs and returns the IAPInfoReady it gets.</summary>
    private static Event EnableIAPs(StoreClient _client, List<Event> _events) {
        _events.Clear();
        _client.EnableIAPs();
        Assert.True(AppHarness.RunUntil(() => _events.Any(_e => _e.type == "IAPInfoReady")), "no IAPInfoReady");
        return _events.First(_e => _e.type == "IAPInfoReady");
    }

    /// <summary>Buys through a shop's StoreClient, IAPs enabled, and gives its events once _outcome came.</summary>
    private static List<Event> BuyIAP(IStoreActionProvider _provider, string _resourceID, string _outcome) {
        StoreClient client = NewClient(_provider);
        List<Event> events = Record(client);
        EnableIAPs(client, events);
        client.BuyIAP(_resourceID);
        Assert.True(AppHarness.RunUntil(() => events.Any(_e => _e.type == _outcome)), "no " + _outcome);
        client.Destroy();
        return events;
    }

    /// <summary>The billing service's answer to a paid purchase: a receipt carrying the payload.</summary>
    private static string Paid(UnityEngine.Purchasing.Product _product, string _payload) {
        return "{\"Store\":\"StandIn\",\"Payload\":\"" + _payload + "\"}";
    }

    private static StoreClient NewClient(IStoreActionProvider _provider) {
        return new StoreClient(_provider, new SimpleStoreIAPPolicy(true, !AppConfig.LuminusOfflineOnly),
                               ServicesByID.GetService<IBroadcastingDetector>("brimenex_connectivity_detector"));
    }

    private static List<Event> Record(IEventDispatcher _dispatcher) {
        List<Event> events = new List<Event>();
        _dispatcher.AddListener(new EventReceiver(_e => {
            if (_e.type != "UserStateChange") {
                events.Add(_e);
            }
        }));
        return events;
    }

    /// <summary>
    /// The theme shop's actions, but for the panel its unlock success opens through PanelFactory,
    /// which needs a prefab.
    /// </summary>
    private class ThemeShopActions : FullStoreActionProvider
    {
        public override ValleRia.Actions.IAction GetUnlockSuccess(UnlockSuccess _event, ValleRia.Actions.IAction _onConfirmationClosed = null) {
            return _onConfirmationClosed;
        }
    }
}
