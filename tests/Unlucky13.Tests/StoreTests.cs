// Store jobs (issue 5): prices, purchases, restore, unlocks with coins, block swap. The app runs
// offline here: a StoreClient (as the shops build it) refuses IAP calls without the backend, so the
// IAP jobs go on through the Store it would call once the backend answers.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimenex.Content.Core;
using Brimenex.Core;
using Brimenex.Events;
using UnityEngine;
using UnityEngine.Purchasing;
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

        // a shop's Store: IAPInfoNotReady while the billing service can't answer, then IAPInfoReady
        Store store = new Store();
        List<Event> events = Record(store);
        store.ListenForIAPs();
        ((IStoreListener)SW.AppStore).OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
        store.EnableIAPs();
        Assert.Equal(new[] { "IAPInfoNotReady", "IAPInfoReady" }, events.Select(_e => _e.type));
        Assert.Equal(iaps.Count, ((IAPInfoReady)events[1]).Products.Count(_p => _p.LocalizedPrice == "$0.99"));
        store.Destroy();
    }

    [Fact]
    public void PurchaseAnsweredUnpaidFailsAndGrantsNothing() {
        int asked = 0;
        int undelivered = SW.AppStore.UndeliveredPurchases.Count;
        UnityPurchasing.TestPaymentHook = (_product, _payload) => { asked++; return null; };

        // offline the shop's StoreClient doesn't ask the billing service
        StoreClient client = NewClient(StoreActionProviderFactory.GetDefaultProvider("ThemeShopPanel"));
        client.BuyIAP("RemoveAds");
        client.Destroy();
        Assert.Equal(0, asked);

        Store store = new Store();
        List<Event> events = Record(store);
        store.EnableIAPs();
        events.Clear();
        store.BuyIAP(U13IAPHelper.Instance.GetProductFromResourceID("RemoveAds"));
        Assert.Equal(1, asked);
        IAPFailure failure = Assert.IsType<IAPFailure>(events.Single());
        Assert.Equal("RemoveAds", failure.ResourceID);
        Assert.False(U13BrimenexHelper.Instance.IsFeatureUnlocked("RemoveAds"));
        Assert.Equal(undelivered, SW.AppStore.UndeliveredPurchases.Count);
        store.Destroy();
    }

    [Fact]
    public void PaidPurchaseOfflineIsRefusedAsNotSupportedOfflineOnce() {
        UnityPurchasing.TestPaymentHook = (_product, _payload) => "{\"Store\":\"StandIn\",\"Payload\":\"" + _payload + "\"}";
        int swaps = Luminus.Instance.UserStateMgr.GetResourceCount("SwapBlocks");
        List<string> buyIap = new List<string>();
        EventReceiver<TransactionComplete> onTransaction = new EventReceiver<TransactionComplete>(_e => {
            if (_e.MatchesTransactionRule("buy_iap")) {
                buyIap.Add(_e.Results.Result.status.ToString());
            }
        });
        LuminusDispatchProxy.Instance.AddListener(onTransaction);

        // a Store listening to the app store, as a shop's is once IAPs are enabled
        Store store = new Store();
        List<Event> events = Record(store);
        store.EnableIAPs();
        events.Clear();
        store.BuyIAP(U13IAPHelper.Instance.GetProductFromResourceID("SwapBlocks"));
        Assert.True(AppHarness.RunUntil(() => buyIap.Count > 0));
        AppHarness.RunUntil(() => buyIap.Count > 1, 0.5f); // a second run would follow within frames
        LuminusDispatchProxy.Instance.RemoveListener(onTransaction);
        store.Destroy();

        // U13IAPHelper's Store alone sends the paid purchase to the buy_iap rule, which needs the backend
        Assert.Equal(new[] { "NOT_SUPPORTED_OFFLINE" }, buyIap);
        IAPFailure failure = Assert.IsType<IAPFailure>(events.Single(_e => _e.type == "IAPFailure"));
        Assert.Contains("NOT_SUPPORTED_OFFLINE", failure.Errors);
        Assert.Equal(swaps, Luminus.Instance.UserStateMgr.GetResourceCount("SwapBlocks"));
    }

    [Fact]
    public void RestoreFindsNothing() {
        StoreClient client = NewClient(StoreActionProviderFactory.GetOptionsProvider("OptionsPanel"));
        List<Event> events = Record(client);
        Store store = new Store();
        store.RestoreIAPs();
        client.Destroy();
        store.Destroy();

        AllIAPsRestored restored = Assert.IsType<AllIAPsRestored>(events.Single(_e => _e.type == "AllIAPsRestored"));
        Assert.Empty(restored.RestoredProducts);
        Assert.Empty(restored.FailedProducts);
        Assert.False(SW.AppStore.IsCurrentlyRestoringPurchases);
    }

    [Fact]
    public void UnlockThemeWithCoins() {
        const string theme = "FamousPaintings2Theme";
        StoreClient client = NewClient(new ThemeShopActions());
        List<Event> events = Record(client);
        int cost = U13BrimenexHelper.Instance.GetUnlockCost(theme);
        int coins = U13BrimenexHelper.Instance.GetPlayerCoins();
        Assert.True(coins < cost, "the test needs fewer coins than the theme costs");

        client.UnlockItem(theme);
        UnlockNotEnoughResources notEnough = Assert.IsType<UnlockNotEnoughResources>(events.Single());
        Assert.Equal(cost - coins, notEnough.MissingResources.GetResourceCount("coins"));

        EarnCoins(cost - coins);
        events.Clear();
        client.UnlockItem(theme);
        Assert.True(AppHarness.RunUntil(() => events.Any(_e => _e.type == "UnlockSuccessFullyComplete")));
        Assert.Equal(new[] { "UnlockInProgress", "UnlockSuccessFullyComplete", "UnlockSuccess" }, events.Select(_e => _e.type));
        Assert.True(U13BrimenexHelper.Instance.IsFeatureUnlocked(theme));
        Assert.Equal(coins, U13BrimenexHelper.Instance.GetPlayerCoins());

        // owned: neither coins nor an IAP buy it again
        EarnCoins(cost);
        events.Clear();
        client.UnlockItem(theme);
        Store store = new Store();
        List<Event> storeEvents = Record(store);
        store.BuyIAP(U13IAPHelper.Instance.GetProductFromResourceID(theme));
        Assert.Equal("UnlockNotAllowed", events.Single().type);
        Assert.Equal("UnlockNotAllowed", storeEvents.Single().type);
        Assert.Equal(coins + cost, U13BrimenexHelper.Instance.GetPlayerCoins());
        store.Destroy();
        client.Destroy();
    }

    [Fact]
    public void BlockSwapPaidWithCoins() {
        PanelPrefabs.Add<GenericPanel>("GenericPanel");
        PanelPrefabs.Add<CoinBalancePanel>("CoinBalancePanel");
        int cost = new FriendlyGameResource(Luminus.Instance.GetResource("SwapBlocks")).VirtualCost.GetResourceCount("coins");
        EarnCoins(cost);
        int coins = U13BrimenexHelper.Instance.GetPlayerCoins();
        int swapped = 0;
        BlockSwapPurchaseMgr swaps = new BlockSwapPurchaseMgr(3, () => swapped++);
        // a resumed game that swapped once with an ad: the next swap offers coins and the IAP
        swaps.SetUsedMethods(new[] { BlockSwapPurchaseMgr.Method.Ad });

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
        swaps.Destroy();
        PanelPrefabs.Remove();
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

    /// <summary>Earns coins through the game_results rule: a game placing that many blocks.</summary>
    private static void EarnCoins(int _coins) {
        int expected = U13BrimenexHelper.Instance.GetPlayerCoins() + _coins;
        U13BrimenexHelper.Instance.ExecuteGameResultsRule(new GameResults(new EventAwareGameStats(_coins, 0, 0), 0));
        Assert.True(AppHarness.RunUntil(() => U13BrimenexHelper.Instance.GetPlayerCoins() == expected));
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
