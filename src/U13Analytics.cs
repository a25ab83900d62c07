using System;
using System.Collections.Generic;

using ValleRia.Ads;
using ValleRia.AppStores;
using ValleRia.Core;
using ValleRia.RateApp;

public class U13Analytics {
	static U13Analytics s_instance;

	ExternalAnalyticsBroadcaster m_analyticsListener = new ExternalAnalyticsBroadcaster();

	public static U13Analytics Instance
	{
		get
		{
			if( s_instance == null ) { s_instance = new U13Analytics(); }
			return s_instance;
		}
	}

	public void SceneOpened( string _scenePrettyName ) {
		LogSceneOpened(_scenePrettyName);
	}

	public void HardwareBackKeyPressed( System.Action _action = null )
	{
		string actionString = _action != null ? (_action.Target != null ? _action.Target.ToString() : _action.Method.Name) : string.Empty;
		LogEvent("HardwareBackKeyPressed", new Dictionary<string, object>
		                         {
			{"current_scene", AnalyticsHelper.CurrentLocationName},
			{"action", actionString},
		});
	}

	public void HardwareMenuKeyPressed( System.Action _action = null )
	{
		string actionString = _action != null ? (_action.Target != null ? _action.Target.ToString() : _action.Method.Name) : string.Empty;
		LogEvent("HardwareMenuKeyPressed", new Dictionary<string, object>
		         {
			{"current_scene", AnalyticsHelper.CurrentLocationName},
			{"action", actionString}
		});
	}

	public void ExitScene( object _caller ) {
		string callerString = _caller.ToString();
		LogEvent("ExitScene", new Dictionary<string, object>
		         {
			{"current_scene", AnalyticsHelper.CurrentLocationName},
			{"caller", callerString},
		});
	}

	public void ExitScene( string _callerID ) {
		ExitScene( _callerID, null, null );
	}

	public void ExitScene( string _callerID, string _customParamID, string _customParamValue ) {
		IDictionary<string, object> parameters = new Dictionary<string, object>
		         {
			{"current_scene", AnalyticsHelper.CurrentLocationName},
			{"caller", _callerID},
		};
		if( _customParamID != null && _customParamValue != null )
		{
			parameters[_customParamID] = _customParamValue;
		}
		LogEvent("ExitScene", parameters);
	}

	// Called when the app is started.
	// This must be the first analytics event that is called, after SW.Analytics.Init
	public void AppStarted() {
        LogEvent("AppStarted", AnalyticsHelper.GetStandardRetentionParams( AnalyticsHelper.GetLanguageParams() ));
	}

	public void PreloadingCompleted() {
		LogEvent("PreloadingComplete", AnalyticsHelper.GetStandardRetentionParams(AnalyticsHelper.GetLanguageParams()));
	}

	public void FlowEvent( string _event, string _customParamID = null, string _customParamValue = null ) {
		IDictionary<string, object> parameters = new Dictionary<string, object>{ { "type", _event} };
		if( _customParamID != null && _customParamValue != null )
		{
			parameters[_customParamID] = _customParamValue;
		}
		LogEvent("GenericFlowEvent", AnalyticsHelper.GetStandardRetentionParams(parameters));
	}

	// Called when all loading is done
	// *and* the scene is ready for the player to start the game
	public void AppReady() {
        LogEvent("AppReady", AnalyticsHelper.GetStandardRetentionParams(AnalyticsHelper.GetLanguageParams()));
		if (SW.AppHelper.SessionID == 1 ) {
			if( AnalyticsHelper.TotalGamesPlayed == 0) {
                IDictionary<string, object> parameters = null;
                if (SW.PlatformIsAndroid) {
                    var storagePermissionStr = GooglePlayPermissionResults.StorageResult;
                    if (storagePermissionStr != null) {
                        parameters = AnalyticsHelper.GetParamPair("storage_permission", storagePermissionStr);
                    }
                }
				LogEvent("FirstLaunch", AnalyticsHelper.GetStandardRetentionParams(parameters));
			}
		}
		if( AnalyticsHelper.TotalGamesPlayed == 0 ) {
			LogEvent("FreshPlayer", AnalyticsHelper.GetStandardRetentionParams(null));
		}
	}

	public void ResumeGame( bool _showingInstructions ) {
		LogEvent("ResumeGame");
	}

	// Called when attempting to leave a level
	public void ConfirmExitGame( string game, bool _showingInstructions ) {
		LogEvent("ConfirmExitGame", "game", game);
	}

	// Called only after having clicked YES in ConfirmExitLevel
	public void ExitGame( string game, bool _showingInstructions ) {
		LogEvent("ExitGame", "game", game);
	}

	// Restart a level
	public void RestartGame( string game, bool _showingInstructions ) {
		LogEvent("RestartGame", "game", game);
	}

	// Game paused
	public void InGameMenu( bool _showingInstructions ) {
		LogEvent("InGameMenu");
	}

	// Called when the main menu is first opened - including when going to themes
	public void GameStarted( int _totalGamesInSession, string _referrer ) {
		LogEvent("GameStarted", AnalyticsHelper.GetStandardRetentionParams(new Dictionary<string, object>
		         {
			{ "theme", ThemeSelector.Instance.ActiveThemeName},
			{ "referrer", _referrer},
			{ "total_games_in_session", _totalGamesInSession},
		}));
	}

	// Called to stat game ending
	public void GameCompleted(GameResults _results, TimeSpan _gameDur)
	{
		LoseReason losingReason = _results.LoseConditions.Reason;
		var resultParams = new Dictionary<string, object>()
		{
		    {"score", _results.Score},
		    {"lines_removed", _results.Stats.LinesRemoved},
		    {"blocks_placed", _results.Stats.BlocksPlaced},
		    {"coins", _results.EarnedCoins},
		    {"lose_reason", losingReason},
		    {"game_duration_sec", (int)_gameDur.TotalSeconds}
		};
		var analyticsParameters = AnalyticsHelper.GetStandardRetentionParams(resultParams);
		LogEvent("GameCompleted", analyticsParameters);
		if( AnalyticsHelper.TotalGamesPlayed <= 4 )
		{
			LogEvent($"GameCompleted_{AnalyticsHelper.TotalGamesPlayed}", analyticsParameters);
		}
		if (losingReason == LoseReason.MaxClusterSize) {
			resultParams["losing_cluster_size"] = _results.LoseConditions.ClusterConditions.Cluster.Count;
		} else {
			Block nonFittingBlock = _results.LoseConditions.BlockConditions.Blocks[0];
			resultParams["non_fitting_block"] = BlockUtils.DeduceShape(nonFittingBlock).ToString();
		}

		resultParams["ExtraLife_used"] = _results.PowerUpUse.GetTotalUses(PowerUpType.ExtraLife);
		resultParams["BlockSwap_used"] = _results.PowerUpUse.GetTotalUses(PowerUpType.BlockSwap);
		resultParams["total_games"] = AnalyticsHelper.TotalGamesPlayed;
		LogEvent("GameResultDetails", resultParams);
	}

	public void TutorialSectionStarted( string _sectionID, IReadOnlyGameStats _stats ) {
		LogEvent("TutorialSectionStarted", AnalyticsHelper.GetStandardRetentionParams(AnalyticsHelper.GetTutorialParams(_stats, _sectionID)));
	}

	public void TutorialSectionFinished( string _sectionID, IReadOnlyGameStats _stats ) {
		LogEvent("TutorialSectionFinished", AnalyticsHelper.GetStandardRetentionParams(AnalyticsHelper.GetTutorialParams(_stats, _sectionID)));
	}

	public void CoreTutorialFinished( IReadOnlyGameStats _stats ) {
		LogEvent("CoreTutorialFinished", AnalyticsHelper.GetStandardRetentionParams(AnalyticsHelper.GetStandardRetentionParams(AnalyticsHelper.GetTutorialParams(_stats, null))));
	}

	// Called when a panel is shown to user
	public void ShowPanel( string _panelID, string _referrer, string _uiType, IDictionary<string, object> _extraParams=null, string _customParamID=null, string _customParamValue=null ) {
		IDictionary<string, object> paramsDict = AnalyticsHelper.MergeDictionaries(new Dictionary<string, object>
		                                                                           {
			{"current_location", AnalyticsHelper.CurrentLocationName},
			{"current_scene", AnalyticsHelper.CurrentSceneName},
			{"panel", PanelName.GetShortName( _panelID)}
		}, _extraParams);

		LogEvent("ShowPanel", AnalyticsHelper.GetStandardRetentionParams(paramsDict));
	}
	public void ShowPanel(string _panelID, string _referrer, IDictionary<string, object> _extraParams = null)
	{
		ShowPanel(_panelID, _referrer, null, _extraParams);
	}

	// Called when a panel is closed by the user
	public void ClosePanel(string _panelID, string _referrer = null, string _uiType=null, IDictionary<string, object> _extraParams=null) {
		if(_referrer == null) {
			_referrer = "press";
		}
		
		IDictionary<string, object> paramsDict = AnalyticsHelper.MergeDictionaries(new Dictionary<string, object>
		{
			{"current_location", AnalyticsHelper.CurrentLocationName},
			{"current_scene", AnalyticsHelper.CurrentSceneName},
			{"panel", PanelName.GetShortName( _panelID ) },
			{"referrer", _referrer == null ? string.Empty : _referrer},
		}, _extraParams);
		
		LogEvent("HidePanel", AnalyticsHelper.GetStandardRetentionParams(paramsDict));
	}

	// To be called when any button in game is pressed which doesn't fit in the more specific categories
	public void ButtonPressed( string _buttonID, IDictionary<string, object> _extraParams=null ) {
		IDictionary<string, object> paramsDict = AnalyticsHelper.MergeDictionaries(new Dictionary<string, object>
		{
			{"current_location", AnalyticsHelper.CurrentLocationName},
			{"current_scene", AnalyticsHelper.CurrentSceneName},
			{"button", _buttonID},
		}, _extraParams);

		LogEvent("ButtonPressed", AnalyticsHelper.GetStandardRetentionParams(paramsDict));
	}

	// Called when user received notification - this is called even when no ui is shown
	public void NotificationReceived( ValleRia.Notifications.NotificationReceivedEvent _event ) {
		LogEvent("NotificationReceived", AnalyticsHelper.GetStandardRetentionParams(new Dictionary<string, object>
						 {
				{"notification_context", _event.Context}
		}));
	}
	
	// Called when notification resulted in app gaining focus
	public void AppOpenedByNotification( ValleRia.Notifications.NotificationOpenedAppEvent _event ) {
		LogEvent("AppGainedFocusByNotification", AnalyticsHelper.GetStandardRetentionParams(new Dictionary<string, object>
						 {
				{"notification_context", _event.Context}				 
		}));
	}

	// Called first time app gained focus after being launched by notification
	public void AppLaunchedByNotification( ValleRia.Notifications.NotificationOpenedAppEvent _event ) {
		LogEvent("AppLaunchedByNotification", AnalyticsHelper.GetStandardRetentionParams(new Dictionary<string, object>
						 {
				{"notification_context", _event.Context}
		}));
	}

	// Called to start a facbook login process
	public void ConnectToFacebook( string _referrer = null ) {
	}
	
	// Called to initiate a facebook logout process
	public void DisconnectFromFacebook( string _referrer = null ) {
	}

	// Called when facebook connection is successful - regardless of whether it is due to a login process
	public void FacebookConnectSuccess() {
	}
	
	// Called when user attempted to log in to facebook but was unsuccessful
	public void FacebookConnectFailure( string _referrer) {
	}

	// Called to start a google login process
	public void ConnectToGoogle( string _referrer = null ) {
	}
	
	// Called to initiate a google logout process
	public void DisconnectFromGoogle( string _referrer = null ) {
	}
	
	// Called when google connection is successful - regardless of whether it is due to a login process
	public void GoogleConnectSuccess() {
	}
	
	// Called when user attempted to log in to google but was unsuccessful
	public void GoogleConnectFailure( string _referrer) {
	}

	public void WatchAdForTokenReward(string _rewardID)
	{
		LogEvent("WatchAdForTokenReward", AnalyticsHelper.GetTokenRewardParams(_rewardID, -1, -1));
	}

	void TokenRewardUsingAdsSuccess(string _rewardID, int _shownAds)
	{
		LogEvent("TokenRewardUsingAdsSuccess", AnalyticsHelper.GetTokenRewardParams(_rewardID, _shownAds, -1));
	}

	void TokenRewardUsingAdsFailed(string _rewardID, int _shownAds, int _totalAds)
	{
		LogEvent("TokenRewardUsingAdsFailure", AnalyticsHelper.GetTokenRewardParams(_rewardID, _shownAds, _totalAds));
	}

	// Called when user initiates game network sign-in from the ui (eg. settings panel)
	public void GamingNetworkPressedInSettings( string _network ) {
        LogEvent("GamingNetworkPressedInSettings", "game_service", _network);
	}

	public void ShowLeaderboards( string _network ) {
		LogEvent("ShowLeaderboards", new Dictionary<string, object>
		         {
			{"current_scene", AnalyticsHelper.CurrentLocationName},
			{"game_service", _network},
		});
	}

	public void ShowAchievements() {
		LogEvent("ShowAchievements", "current_scene", AnalyticsHelper.CurrentLocationName);
	}
	

	// Called when some game content requires connection (eg. showing achievements, but a connection is not available)
	public void NoConnectionForAction( string _actionID ) {
        string eventID = $"NoConnectionForAction:{_actionID}";
        LogEvent(eventID, new Dictionary<string, object>
        {
            { "current_scene", AnalyticsHelper.CurrentLocationName },
        });
	}

	// IAP functions

	public void TransactionFailure( string _itemID, string _status, string _reason ) {
		LogEvent("TransactionFailed", AnalyticsHelper.GetUnlockItemError(_itemID, _status, _reason));
	}

	public void TransactionCancelled( string _itemID, string _status, string _reason ) {
		LogEvent("TransactionCancelled", AnalyticsHelper.GetUnlockItemError(_itemID, _status, _reason));
	}

    //Called when the game unlocks an item without him spending coins/getting item through other means
	public void UnlockItem( string _itemID) {
		LogEvent("UnlockItem", AnalyticsHelper.GetUnlockItem( _itemID));
	}
	
	// Called when user successfully unlocks an item either through coins or in-app purchase
	public void ItemUnlocked( string _itemID ) {
        LogEvent("ItemUnlocked", AnalyticsHelper.GetItemUnlocked(_itemID));
		int totalItemsUnlocked = U13Metrics.Instance.GetTotalItemsUnlocked();
		if (totalItemsUnlocked > AnalyticsConsts.TOTAL_FIRST_UNLOCKS) {
		    return;
		}
		string eventID = AnalyticsHelper.GetEventIDForNthUnlockedItem(totalItemsUnlocked);
		LogEvent(eventID, AnalyticsHelper.GetItemUnlocked(_itemID));
    }

	// Called when user successfully collects an item for free, via either facebook or meetups.
	public void ItemCollected( string _itemID ) {
		LogEvent("ItemCollected", AnalyticsHelper.GetItemUnlocked( _itemID));
	}
	
	// Called when app starts an in-app purchase
	public void PurchaseIAP( string _itemID ) {
		LogEvent("PurchaseIAP", AnalyticsHelper.GetPurchaseItem(_itemID));
	}

	public void IAPPurchased( string _itemID, Product _product, string _offerID = "", bool _isRestoredPurchase = false ) {
		//Apple store sometimes do not follow the appropriate restore voucher protocol - causing the restored receipt
		//to be marked as purchased. Since we don't want to log iap - we're trying to cope with that issue
		//by checking if we're in a restoration phase (only happens after restore has been requested from Apple/Store)
		if (SW.AppStore.IsCurrentlyRestoringPurchases) {
			_isRestoredPurchase = true;
		}
		
		if (_isRestoredPurchase) {
			IAPWasRestored(_itemID, _product);
			return;
		}
		
		LogEvent("ItemPurchased", AnalyticsHelper.GetItemPurchased(_itemID));
		int totalIAPBought = U13Metrics.Instance.GetTotalIAPsBought();
		if (totalIAPBought > AnalyticsConsts.TOTAL_FIRST_IAPS) {
			return;
		}
		string eventID = AnalyticsHelper.GetEventIDForNthPurchasedItem(totalIAPBought);
		LogEvent(eventID, AnalyticsHelper.GetItemPurchased(_itemID));
	}

	public void IAPWasRestored( string _itemID, Product _product ) {
		LogEvent("ItemRestored", AnalyticsHelper.GetItemPurchased(_itemID));
	}

	// Called when some item is attempted to be bought, but i wasn't delivered -
	// Might, for ex. be due to the user trying to restore his iap's from the store
	public void AttemptingUndeliveredIAPPurchased( string _itemID, Product _product ) {
		LogEvent("AttemptingUndeliveredIAPPurchase", new Dictionary<string, object>
		         {
			{"item", _itemID}
		});
	}

	public void RestoreIAPS() {
		LogEvent("RestoreIAPs", "current_scene", AnalyticsHelper.CurrentLocationName);
	}

	public void RateAppAllowed( string _allowingRule, ICommonValueProvider _provider ) {
		var ratingParams = AnalyticsHelper.GetRateAppParams(_provider);
		ratingParams["allowing_rule"] = _allowingRule;
		LogEvent("RateApp_PromptAllowed", ratingParams);
	}

	public void RateAppBlocked( string _blockingRule, ICommonValueProvider _provider ) {
		var ratingParams = AnalyticsHelper.GetRateAppParams(_provider);
		ratingParams["blocking_rule"] = _blockingRule;
		LogEvent("RateApp_PromptBlocked", ratingParams);
	}

	public void RateAppAskIfEnjoying( ICommonValueProvider _provider ) {
		SendRateAppEvent ("RateApp_UserAskedIfEnjoyingGame", _provider);
	}

	public void RateAppEnjoyingResult( bool _yes, ICommonValueProvider _provider ) {
		var eventID = _yes ? "RateApp_UserIsEnjoyingGame" : "RateApp_UserIsNotEnjoyingGame";
		SendRateAppEvent (eventID, _provider);
	}

	public void RateAppAskToRate( ICommonValueProvider _provider ) {
		SendRateAppEvent ("RateApp_UserAskedToRateGame", _provider);
	}

	public void RateAppWillUserRateResult( bool _yes, ICommonValueProvider _provider ) {
		var eventID = _yes ? "RateApp_UserWillRateGame" : "RateApp_UserWillNotRateGame";
		SendRateAppEvent (eventID, _provider);
	}

	public void RateAppAskForFeedback( ICommonValueProvider _provider ) {
		SendRateAppEvent ("RateApp_UserAskedToGiveFeedback", _provider);
	}

	public void RateAppWillUserGiveFeedback( bool _yes, ICommonValueProvider _provider ) {
		var eventID = _yes ? "RateApp_UserWillGiveFeedback"  : "RateApp_UserWillNotGiveFeedback";
		SendRateAppEvent (eventID, _provider);
	}

	void SendRateAppEvent( string _eventID, ICommonValueProvider _provider ) {
		LogEvent (_eventID, AnalyticsHelper.GetRateAppParams (_provider) );
	}

	void LogUIAction( string _sceneName, string _referrer=null ) {
		LogEvent("UIAction", AnalyticsHelper.GetStandardRetentionParams(new Dictionary<string, object>
		{
				{"ui_name", _sceneName},
				{"current_location", AnalyticsHelper.CurrentLocationName},
				{"current_scene", AnalyticsHelper.CurrentSceneName},
				{"referrer", _referrer == null? string.Empty : _referrer},
		}));
	}

	void LogSceneOpened( string _sceneName, string _referrer=null ) {
		LogEvent("SceneOpened", AnalyticsHelper.GetStandardRetentionParams(new Dictionary<string, object>
		{
			{"scene", _sceneName},
			{"referrer", _referrer == null? string.Empty : _referrer},
		}));
	}

    void LogEvent( string _id ) {
        SW.Analytics.LogEvent( _id );
    }

    void LogEvent( string _id, object _params ) {
        SW.Analytics.LogEvent( _id, _params );
    }

    void LogEvent( string _id, string _key, string _value ) {
        SW.Analytics.LogEvent( _id, _key, _value );
    }

	// MIGRATION HELPERS
	//------------------

	public void MigrationStepStarted( string _migrationID, string _stepID ) {
		try {
			LogEvent($"Migration_{_migrationID}_StepStarted", "step", _stepID);
		}
		catch (Exception _ex) {
			SW.Logger.Error("MigrationException: " + _ex);
		}
	}

	public void MigrationCompletedSuccessfully( string _migrationID ) {
		try {
			LogEvent($"Migration_{_migrationID}_CompletedWithSuccess");
		}
		catch (Exception _ex) {
			SW.Logger.Error("MigrationException: " + _ex);
		}
	}

	public void MigrationError( string _migrationID, string _errorID ) {
		try {
			LogEvent ($"Migration_{_migrationID}_Error");
		} catch (Exception _ex) {
			SW.Logger.Error ("MigrationException: " + _ex);
		}
	}

	public void MigrationData( string _migrationID, bool _success, Dictionary<string, object > _data ) {
		try {
			_data.Add("success", _success ? "Yes" : "No");
			LogEvent($"Migration_{_migrationID}_Params", _data );
		} catch (Exception _ex) {
			SW.Logger.Error("MigrationException: " + _ex);
		}
	}

	public void AchievementCompleted(string achievementID)
	{
		LogEvent("AchievementCompleted", "achievement", achievementID);
	}
	#region Ads

	public void DisplayAd(string _placementID, string _rewardID = null, int _totalAdsForReward = 0, int _adIndex = 0)
	{
		LogEvent("DisplayAd", AnalyticsHelper.GetAdParams(_placementID, String.Empty, _rewardID));
	}

	public void AdDisplayAttempt(AdDisplayDetails _adDetails, int _totalAds=0, int _adIndex=0, int _maxRetryCycles = 0)
	{
	}

	public void DisplayAdBlocked( AdDisplayDetails _adDetails, int _totalAds=0, int _adIndex=0, int _maxRetryCycles = 0)
	{
		string network = _adDetails.Config != null ? _adDetails.Config.NetworkID : "-"; 
		LogEvent( "AdDisplayBlocked", new Dictionary<string, object>
		          {
			{"placement", _adDetails.PlacementID},
			{"network", network},
			{"message", _adDetails.Message}                          
		});
	}

    public void AdDisplaySuccess(string _placementID, string _networkID, string _rewardID = null, int _totalAdsForReward = 0, int _adIndex = 0)
    {
		LogEvent("AdDisplaySuccess",AnalyticsHelper.GetAdParams(_placementID,_networkID,_rewardID));
	}

	public void AdDisplayFailure(string _placementID, string _networkID, string _rewardID = null, int _totalAdsForReward = 0, int _adIndex = 0) {
	}

	public void AdSkipped( string _placementID, string _networkID, string _rewardID = null, int _totalAdsForReward = 0, int _adIndex = 0)
	{
	}

	public void AdDisplayAttemptsStopped( string _placementID, string _networkID, string _rewardID = null, int _totalAdsForReward = 0, int _adIndex = 0)
	{
	}

	//Called when one of the networks forced us to wait a little bit more (happens a lot with chartboost that have started new rule on their panel)
	public void AdWillRetry( string _placementID, string _networkID, string _rewardID = null, int _totalAdsForReward = 0, int _adIndex = 0)
	{
	}

	#endregion
}
