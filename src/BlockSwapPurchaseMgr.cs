/*
 * Runs the flow that gives a player another block swap in exchange for a rewarded ad, coins or an
 * in-app purchase, up to a fixed number of swaps. HandlePurchaseRequest picks the methods to offer
 * from how many swaps were already bought, subscribes to store and panel events, and opens a
 * prompt panel. The chosen button starts an ad display, a coin unlock or an IAP; results come back
 * as events, in notify or in the ad listener, and succeed through SwapBlocks. SwapBlocks closes
 * the panel, records the method and invokes the success callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ValleRia.Ads;
using ValleRia.Ads.Events;
using ValleRia.Actions;
using ValleRia.Application;
using ValleRia.Core;
using ValleRia.Events;
using ValleRia.Localization;
using ValleRia.Network.Connectivity;
using ValleRia.AppStores.Events;

using Brimenex.Core;
using Brimenex.Content.Core;
using Brimenex.Resources;

/**  Handles prompting a player to choose how they obtain a block swap. May perform the actual swap
  *  once user agrees.
  */
public class BlockSwapPurchaseMgr : IEventReceiver
{
    /// <summary>
    /// None is what GetNextMethods returns once three or more swaps are recorded and what
    /// LastUsedMethod returns with an empty history; the other three are both offerable choices and
    /// the values stored in m_usedMethods.
    /// </summary>
    public enum Method
    {
        None,
        Ad,
        Coins,
        IAP
    }

    //  Keeps track of what the user has already used to avoid suggesting the same method 
    //  over and over.
    private List<Method> m_usedMethods;
    /// <summary>
    /// Cap on recorded swaps: AreAllSwapsUsed compares the count of m_usedMethods against it, so
    /// with a cap of 3, three recorded methods of any kind exhaust the swaps.
    /// </summary>
    private int m_maxSwaps;

    private StoreClient m_storeClient;

    /// <summary>
    /// Invoked by SwapBlocks after every successful swap, whichever method paid for it; a null
    /// callback is skipped.
    /// </summary>
    private Action m_onSwapSuccess;

    //  The prompt screen from which the player has chosen their method to obtain swap blocks...
    private GenericPanel m_panel;

    /// <summary>
    /// Starts with an empty history; the store client is built here but only receives this manager
    /// as a listener once StartListening runs.
    /// </summary>
    public BlockSwapPurchaseMgr( int _maxSwaps, Action _onSwapSuccess )
    {
        m_usedMethods   = new List<Method>();
        m_maxSwaps      = _maxSwaps;
        m_onSwapSuccess = _onSwapSuccess;

        // The second flag of the IAP policy is the inverse of AppConfig.LuminusOfflineOnly, so
        // offline-only configurations pass false.
        m_storeClient = new StoreClient( StoreActionProviderFactory.GetInGameStoreProvider( "BlockSwapPurchaseMgr" ), 
                                         new SimpleStoreIAPPolicy( true, !AppConfig.LuminusOfflineOnly ),
                                         ServicesByID.GetService<IBroadcastingDetector>( "brimenex_connectivity_detector" ) );
    }

    /// <summary>
    /// Restores a history, such as one taken from GetUsedMethods. A null list is ignored and the
    /// current history kept; otherwise the list is copied, so later edits to the caller's list
    /// don't change this manager.
    /// </summary>
    public void    SetUsedMethods( IList<Method> _methods )
    {
        if( _methods == null )
            return;

        m_usedMethods = _methods.ToList();
    }

    /// <summary>
    /// Returns a copy so callers can't alter the recorded history.
    /// </summary>
    public IList<Method>    GetUsedMethods()
    {
        return new List<Method>( m_usedMethods );
    }

    /// <summary>
    /// Unsubscribes from the store client and the panel manager before destroying the store client.
    /// </summary>
    public void Destroy()
    {
        StopListening();
        m_storeClient.Destroy();
    }

    /// <summary>
    /// When the cap is reached, only the exhausted message is shown, with _referrer passed along,
    /// and nothing is subscribed. Otherwise listeners are added before the prompt opens, so store
    /// events triggered by EnableIAPs in RequestConfirmation are caught.
    /// </summary>
    public void HandlePurchaseRequest( string _referrer = "Auto" )
    {
        if( AreAllSwapsUsed() ) {
            PanelFactory.CreateSwapBlocksPanel(PanelButtonType.Yes, 
                                               "msgSwapBlocksExhausted".Translated(), 
                                               "BlockSwap:msgSwapBlocksExhausted",
                                               null, 
                                               _referrer);
            return;
        }

        U13Connection.Instance.EnteringStore();

        StartListening();

        RequestConfirmation( GetNextMethods() );
    }


    /*****************************
     *  Listening Operations
     *****************************/

    private void   StartListening()
    {
        m_storeClient.AddListener( this );
        PanelMgr.Instance.AddListener( this );
    }

    private void   StopListening()
    {
        m_storeClient.RemoveListener( this );
        PanelMgr.Instance.RemoveListener( this );
    }


    /*****************************
     *  Panel Creation
     *****************************/

    //  _methods are the methods that should be offered to the user fro obtaining a new swap block...
    private void   RequestConfirmation( IList<Method> _methods )
    {
        // default(PanelButtonType) is zero, so assigning Video instead of OR-ing it is equivalent;
        // the later flags are OR-ed onto whatever is already set.
        PanelButtonType btns = default( PanelButtonType );

        if( _methods.Contains( Method.Ad ) )
            btns = PanelButtonType.Video;

        if( _methods.Contains( Method.Coins ) )
            btns |= PanelButtonType.BuyWithCoins;

        if( _methods.Contains( Method.IAP ) )
            btns |= PanelButtonType.BuyWithIAP;

        // Each check acts only when its button is present. Enabling IAPs shows a loading indicator
        // that notify hides on IAPInfoReady or IAPInfoNotReady.
        CheckEnableIAPs( btns );
        CheckCacheAd( btns );

        // The create callback fills in the coin cost and the IAP price, which IAPInfoReady later
        // refreshes, and turns off closing on selection, so a successful purchase closes the panel
        // through SwapBlocks instead.
        CreatePanel( btns, 
                     "msgGetBlockRefresh", 
                     OnUserAccept, 
                     panel => { panel.SetCoinCost( GetCoinCost() )
                                     .SetIAPPrice( GetIAPPrice() )
                                     .ShowCloseButton().SetCloseOnSelection( false ); }
        );

        // The coin balance panel only opens when coins are offered; HandlePanelClosed closes it
        // again when the BlockSwap panel closes.
        if( _methods.Contains( Method.Coins ) )
            PanelFactory.CreateCoinBalancePanel( U13BrimenexHelper.Instance.GetPlayerCoins() );
    }

    private void   CheckEnableIAPs( PanelButtonType _types )
    {
        if( ( _types & PanelButtonType.BuyWithIAP ) == PanelButtonType.BuyWithIAP )
        {
            ActionFactory.GetShowLoadingIndicator().Execute();
            m_storeClient.EnableIAPs();
        }
    }

    private void   CheckCacheAd( PanelButtonType _types )
    {
        if( ( _types & PanelButtonType.Video ) == PanelButtonType.Video )
            ServicesByType.GetService<IAdPublisher>().CacheAdAtPlacement( "BlockSwapReward", null );
    }


    /// <summary>
    /// Receives the single pressed button and compares it by equality, so a value combining several
    /// flags would match no branch and nothing would happen.
    /// </summary>
    private void   OnUserAccept( PanelButtonType _type )
    {
        if( _type == PanelButtonType.Video )
            WatchVideo();
        else if( _type == PanelButtonType.BuyWithCoins )
            MakeVirtualPurchase();
        else if( _type == PanelButtonType.BuyWithIAP )
            MakeRealPurchase();
    }

    /// <summary>
    /// If no ad is available yet, DoWatchVideo runs once after 5 seconds whether or not an ad got
    /// cached meanwhile; the loading indicator stays shown until DoWatchVideo hides it.
    /// </summary>
    private void   WatchVideo()
    {
        ActionFactory.GetShowLoadingIndicator().Execute();

        // Even if we've already cached ad, it might have expired.
        int count = ServicesByType.GetService<IAdPublisher>().GetAvailableAdsAtPlacement( "BlockSwapReward", null );

        if( count > 0 )
            DoWatchVideo();
        else      // We'll give some time for an ad to be cached still.
            DelayedActions.Execute( DoWatchVideo, TimeSpan.FromSeconds(5.0) );
    }

    private void DoWatchVideo()
    {
        ActionFactory.GetHideLoadingIndicator().Execute();

        var publisher = ServicesByType.GetService<IAdPublisher>();

        // Declared as null first so the lambda can refer to its own receiver and unsubscribe it.
        EventReceiver receiver = null;
        // Only events for the BlockSwapReward placement are acted on. Each final outcome removes
        // the listener before reporting, so it reports at most once per display.
        receiver = new EventReceiver( (Event ev) => {
            SWLogger.Debug( " At WatchVideo. received event: " + ev );
            if( ev.type == "AdShowAttemptStopped" )
            {
                var attempt = ev as AdShowAttemptStopped;
                if( attempt.Placement == "BlockSwapReward" )
                {
                    publisher.RemoveListener( receiver );
                    // This result means the player never started watching the video, 
                    // so all we need to do is act as if they just closed the Swap prompt.
                    HandleSwapBlocksResult( false, false );
                }
            }
            else if( ev.type == "AdShowResult" )
            {
                var adResult = ev as AdShowResult;

                SWLogger.Debug( "  Received AdShowResult: " + adResult );
                if( adResult.Placement == "BlockSwapReward" )
                {
                    // A successful result carrying a different reward ID leaves the listener
                    // attached and waits for a later event.
                    if( adResult.Success && adResult.RewardID == "SwapBlocks" )
                    {

                        publisher.RemoveListener( receiver );
                        HandleSwapBlocksResult( true, false );
                    }
                    else if( !adResult.Success )
                    {
                        publisher.RemoveListener( receiver );
                        HandleSwapBlocksResult( false, false );
                    }
                    else
                        SWLogger.Debug( "Examined AdShowResult but required conditions weren't met. Waiting for more events." );
                }
            }
            else if( ev.type == "AdSkip" )
            {
                var adSkip = ev as AdSkip;
                if( adSkip.Placement == "BlockSwapReward" )
                {
                    publisher.RemoveListener( receiver );
                    // A skip reports userSkipped, so HandleSwapBlocksResult shows no failure
                    // message and the prompt stays as it was.
                    HandleSwapBlocksResult( false, true );
                }
            }
        } );

        publisher.AddListener( receiver );

        AdDisplayDetails details = publisher.DisplayRewardedVideoAtPlacement( "BlockSwapReward", 
                                                                              "SwapBlocks",
                                                                              null );
        // When the publisher says nothing will display, no ad events will follow, so the listener
        // is removed here and the attempt is treated as a failure.
        if( !details.WillDisplay )
        {
            ValleRia.Logging.Logger.Debug( " At PrepareForResults. Ad will NOT display, details= " + details );
            publisher.RemoveListener( receiver );
            HandleSwapBlocksResult( false, false );
        }
    }

    /// <summary>
    /// Success swaps with Method.Ad. Failure without a skip shows the no-videos message. A skip
    /// does nothing at all.
    /// </summary>
    private void HandleSwapBlocksResult( bool _success, bool _userSkipped = false )
    {
        if( _success )
            SwapBlocks( Method.Ad );
        else if( !_userSkipped )
        {
            PanelFactory.CreateSwapBlocksPanel( PanelButtonType.Yes,
                                                "msgNoVideosToWatch".Translated(),
                                                "BlockSwap:msgNoVideosToWatch",
                                                null, null );
        }
    }

    /// <summary>
    /// Coin spending succeeds through UnlockSuccessFullyComplete in notify, which calls SwapBlocks
    /// with Method.Coins; the Unlock result events hide the loading indicator.
    /// </summary>
    private void   MakeVirtualPurchase()
    {
        ActionFactory.GetShowLoadingIndicator().Execute();
        m_storeClient.UnlockItem( "SwapBlocks" );
    }

    /// <summary>
    /// The product is looked up by the Name of the SwapBlocks resource; success arrives as
    /// IAPSuccessFullyComplete, which calls SwapBlocks with Method.IAP.
    /// </summary>
    private void   MakeRealPurchase()
    {
        ActionFactory.GetShowLoadingIndicator().Execute();
        m_storeClient.BuyIAP( GetIAPResource().Name );
    }


    /*****************************
     *  Determine Methods
     *****************************/

    private bool AreAllSwapsUsed()        { return TotalPurchases >= m_maxSwaps; }
    
    /// <summary>
    /// The number of recorded swaps, which drives both the cap check and GetNextMethods.
    /// </summary>
    private int TotalPurchases              { get { return m_usedMethods.Count; } }

    /// <summary>
    /// Only the count matters, not which methods were used. Zero purchases offers Ad and Coins, one
    /// offers Coins and IAP, two offers IAP only, and three or more gives just None, which adds no
    /// button in RequestConfirmation.
    /// </summary>
    private IList<Method> GetNextMethods()
    {
        int purchases = TotalPurchases;

        if( purchases == 0 )
            return new List<Method>{ Method.Ad, Method.Coins };
        else if( purchases == 1 )
            return new List<Method>{ Method.Coins, Method.IAP };
        else if( purchases == 2 )
            return new List<Method>{ Method.IAP };

        return new List<Method>{ Method.None };
    }

    /// <summary>
    /// The most recent entry of the history, or None when it is empty.
    /// </summary>
    private Method    LastUsedMethod    
    {
        get
        {
            if( TotalPurchases > 0 )
                return m_usedMethods[ m_usedMethods.Count - 1 ];

            return Method.None;
        }
    }

    /// <summary>
    /// Falls back without checking whether _fallback is itself available.
    /// </summary>
    private Method   SelectAvailable( Method _preferred, Method _fallback )
    {
        if( IsMethodAvailable( _preferred ) )
            return _preferred;

        return _fallback;
    }

    /// <summary>
    /// Ads and IAP always count as available. Coins count only when the balance covers the cost,
    /// for example 50 coins against a cost of 60 gives false. None and any other value give false.
    /// </summary>
    private bool IsMethodAvailable( Method _method )
    {
        switch( _method )
        {
        case Method.Ad:
            return true;

        case Method.Coins:
            return U13BrimenexHelper.Instance.GetPlayerCoins() >= GetCoinCost();

        case Method.IAP:
            return true;
        }

        return false;
    }


    // ---------------------------------------------------------------------------------------------  GetCoinCost
    private int    GetCoinCost()
    {
        // Reads the coin amount from the virtual cost of the SwapBlocks resource, the same
        // resource GetIAPResource returns.
        GameResource gameResource               = Luminus.Instance.ResourceMgr.GetResource( "SwapBlocks" );
        FriendlyGameResource friendlyProduct    = new FriendlyGameResource( gameResource );
        return friendlyProduct.VirtualCost.GetResourceCount( "coins" );
    }

    // ---------------------------------------------------------------------------------------------  GetIAPPrice
    private string GetIAPPrice()
    {
        // Looks up the store product through the IAPID of the SwapBlocks resource and returns it
        // as a rendered price string for the panel.
        return StoreUtils.GetRenderedPrice( SW.AppStore.GetProductInfo( GetIAPResource().IAPID ) );
    }

    // ------------------------------------------------------------------------------------------  GetIAPResource
    private FriendlyGameResource GetIAPResource()
    {
        GameResource gameResource = Luminus.Instance.ResourceMgr.GetResource( "SwapBlocks" );
        return new FriendlyGameResource( gameResource );
    }


    /*************************
     *  Panel Operations
     *************************/

    private void   HideLoading()
    {
        ActionFactory.GetHideLoadingIndicator().Execute();
    }

    /// <summary>
    /// The single success path for all three methods. m_panel must already have been created by
    /// RequestConfirmation. Recording the method advances GetNextMethods and moves the history
    /// toward m_maxSwaps.
    /// </summary>
    private void   SwapBlocks( Method _method )
    {
        m_panel.Close( "auto" );
        m_usedMethods.Add( _method );

        m_onSwapSuccess?.Invoke();
    }

    /// <summary>
    /// Only accepted choices reach _onAccept; other choice events are dropped. The "BlockSwap"
    /// context set here is the exact string HandlePanelClosed matches.
    /// </summary>
    private void   CreatePanel( PanelButtonType _type, 
                                  string _lemmaID,
                                  Action<PanelButtonType> _onAccept,
                                  Action<GenericPanel> _onCreate = null )
    {
        m_panel = PanelFactory.CreateSwapBlocksPanel( _type, 
                                                      _lemmaID.Translated(),
                                                      "BlockSwap",
                                                      ( GenericPanelChoiceEvent ev ) => {
                                                          if( ev.UserDidAccept )
                                                            _onAccept( ev.ButtonPressed );
                                                      } );

        // Runs after m_panel is assigned, so the callback and later code see the new panel.
        _onCreate?.Invoke( m_panel );
    }


    /// <summary>
    /// Records the unlock for analytics and then completes the swap as a coin purchase.
    /// </summary>
    private void    ExecuteOnUnlockSuccessComplete( UnlockSuccessfullyComplete _event )
    {
        U13Analytics.Instance.ItemUnlocked( _event.ResourceID );
        SwapBlocks( Method.Coins );
    }

    /// <summary>
    /// Only logs; the loading indicator is hidden separately by the Unlock events handled in
    /// notify.
    /// </summary>
    private void    ExecuteOnUnlockFailedToComplete( UnlockFailedToComplete _event )
    {
        SWLogger.Error( "Failed to unlock item: " + _event.ResourceID );
    }

    /// <summary>
    /// Records the purchase for analytics and then completes the swap as an IAP.
    /// </summary>
    private void    ExecuteOnIAPSuccessComplete( IAPSuccessfullyComplete _event )
    {
        U13Analytics.Instance.IAPPurchased( _event.ResourceID, _event.ProductInfo, string.Empty, false );
        SwapBlocks( Method.IAP );
    }

    private void    ExecuteOnIAPFailureComplete( IAPFailedToComplete _event )
    {
        SWLogger.Error( "Failed to purchase item: " + _event.ResourceID );
    }

    /// <summary>
    /// Receives closings of every panel; only a panel whose context is exactly "BlockSwap" closes
    /// the coin balance panel, so the exhausted and no-videos panels, with other contexts, don't.
    /// </summary>
    private void    HandlePanelClosed( PanelClosed _event )
    {
        var panel = _event.Panel as GenericPanel;
        if( panel != null && panel.Context == "BlockSwap" )
            new CloseCoinBalancePanel().Execute();
    }


    /*************************
     *  IEventReceiver
     *************************/

    public void notify( Event _event )
    {
        // Dispatches on the event type string. Most store events only hide the loading indicator;
        // IAPInfoReady also refreshes the shown price. The FullyComplete events and
        // RewardedAdsShownCompletely are the ones that perform a swap. A PurchaseResult hides
        // loading only when its result is neither Success nor Fail.
        if( _event.type == "IAPInfoReady" )
        {
            // m_panel must exist here; IAPs are only enabled from RequestConfirmation, after which
            // the panel is created.
            m_panel.SetIAPPrice( GetIAPPrice() );
            HideLoading();
        }
        else if( _event.type == "IAPInfoNotReady" )
            HideLoading();
        else if( _event.type == "UnlockSuccess" )
            HideLoading();
        else if( _event.type == "UnlockFailure" )
            HideLoading();
        else if( _event.type == "UnlockNotEnoughResources" )
            HideLoading();
        else if( _event.type == "UnlockNotAllowed" )
            HideLoading();
        else if( _event.type == "PointlessPurchase" )
            HideLoading();
        else if( _event.type == "IAPSuccess" )
        {
            HideLoading();
            var iap = _event as IAPSuccess;
            U13Analytics.Instance.IAPPurchased( Luminus.Instance.GetResource( iap.ResourceID ).Name, iap.ProductInfo, string.Empty, false );
        }
        else if( _event.type == "IAPFailure" )
            HideLoading();
        else if( _event.type == "PurchaseResult" )
        {
            PurchaseResult ev = _event as PurchaseResult;
            if( ev.Result != PurchaseResult.Purchase.Success &&
                ev.Result != PurchaseResult.Purchase.Fail )
            {
                HideLoading();
            }
        }
        else if( _event.type == "UnlockSuccessFullyComplete" )
            ExecuteOnUnlockSuccessComplete( _event as UnlockSuccessfullyComplete );
        else if( _event.type == "UnlockFailedToComplete" )
            ExecuteOnUnlockFailedToComplete( _event as UnlockFailedToComplete );
        else if( _event.type == "IAPSuccessFullyComplete" )
            ExecuteOnIAPSuccessComplete( _event as IAPSuccessfullyComplete );
        else if( _event.type == "IAPFailedToComplete" )
            ExecuteOnIAPFailureComplete( _event as IAPFailedToComplete );
        else if( _event.type == "RewardedAdsShownCompletely" )
            SwapBlocks( Method.Ad );
        else if( _event.type == "PanelClosed" )
            HandlePanelClosed( _event as PanelClosed );
    }
}
