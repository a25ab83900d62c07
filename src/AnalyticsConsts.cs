/// <summary>
/// Collects string names for analytics: event names, parameter keys and fixed parameter values,
/// plus three small counts. Fields whose value holds {0} or {1} are composite format strings, so
/// they go through string.Format before use. Every member is const, so values are compiled into
/// each use and the class holds no state. Field names and values do not always match, and the value
/// is the string that counts: Referrer holds "AppLaunchReferrer", while param_Referrer holds
/// "referrer".
/// </summary>
public static class AnalyticsConsts
{

    /// <summary>
    /// These three counts are const, so their value 5 is copied into calling code at compile time,
    /// and changing one means rebuilding those callers.
    /// </summary>
    public const int TOTAL_FIRST_SESSIONS = 5;

    public const int TOTAL_FIRST_UNLOCKS  = 5;

    public const int TOTAL_FIRST_IAPS     = 5;

    // Upsell IDs
    public const string UpsellID_FBConnect = "FBConnect";
    /// <summary>
    /// These upsell ids share their values with the connect-pressed events below, so anything keyed
    /// only on the string cannot tell them apart.
    /// </summary>
    public const string UpsellID_GoogleConnect = "GoogleConnect";
    public const string UpsellID_AccountConnect = "AccountConnect";
    /// <summary>
    /// With string.Format, the id "FBConnect" gives "UpsellPanel:FBConnect".
    /// </summary>
    public const string UpsellPanelFormat = "UpsellPanel:{0}";

    // Analytics Events
    public const string Event_GameStarted = "GameStarted";
    public const string Event_GameCompleted = "GameCompleted";
    /// <summary>
    /// The formats use different separators, an underscore here and a colon in the scene formats,
    /// so names built from them split differently.
    /// </summary>
    public const string Event_GameCompletedFormat = "GameCompleted_{0}";
    public const string Event_GameResultDetails = "GameResultDetails";
    public const string Event_TutorialSectionStarted = "TutorialSectionStarted";
    public const string Event_TutorialSectionFinished = "TutorialSectionFinished";
    public const string Event_CoreTutorialFinished = "CoreTutorialFinished";

	/// <summary>
	/// The field name and its value differ; the string is "MinigameIconPressedToPlay", so search by
	/// that value.
	/// </summary>
	public const string Event_MinigamePressedToStart = "MinigameIconPressedToPlay";
    public const string Event_PlayMinigame = "PlayMinigame";

    public const string Event_FBConnectPressed = "FBConnect";
    public const string Event_FBDisconnectPressed = "FBDisconnect";

    public const string Event_GoogleConnectPressed = "GoogleConnect";
    public const string Event_GoogleDisconnectPressed = "GoogleDisconnect";

    public const string Event_PlayAgain = "PlayAgain";

    public const string Event_InGameMenu = "InGameMenu";
    public const string Event_ConfirmExitGame = "ConfirmExitGame";
    public const string Event_ExitGame = "ExitGame";
    public const string Event_ResumeGame = "ResumeGame";
    public const string Event_RestartGame = "RestartGame";
	/// <summary>
	/// Manual and automatic pauses are two separate event names, not one event with a parameter.
	/// </summary>
	public const string Event_PauseGame_Manual = "PauseGame_Manual";
	public const string Event_PauseGame_Auto = "PauseGame_Auto";
	public const string Event_UIAction = "UIAction";

    public const string Event_SceneOpened = "SceneOpened";
    /// <summary>
    /// For a scene named "Game", this yields "SceneOpened:Game".
    /// </summary>
    public const string Event_SceneOpenedFormat = "SceneOpened:{0}";
    public const string Event_Highscores = "Highscores";

    public const string Event_ShowLeaderboards = "ShowLeaderboards";
    public const string Event_ShowAchievements = "ShowAchievements";

    /// <summary>
    /// The action fills the placeholder, so "Share" yields "NoConnectionForAction:Share".
    /// </summary>
    public const string Event_NoConnectionForActionFormat = "NoConnectionForAction:{0}";

	public const string Event_GamingNetworkPressedInSettings = "GamingNetworkPressedInSettings";

	public const string Event_HardwareBackKeyPressed = "HardwareBackKeyPressed";
	public const string Event_HardwareMenuKeyPressed = "HardwareMenuKeyPressed";

    public const string Event_FastForward = "FastForward";

	public const string Event_ExitScene = "ExitScene";
	public const string Event_FBConnectSuccess = "FBConnectSuccess";
	public const string Event_FBConnectFailure = "FBConnectFailure";

	public const string Event_GoogleConnectSuccess = "GoogleConnectSuccess";
	public const string Event_GoogleConnectFailure = "GoogleConnectFailure";

    public const string Event_ShowPanel = "ShowPanel";
    public const string Event_HidePanel = "HidePanel";
    /// <summary>
    /// The panel formats pair with the plain ShowPanel and HidePanel names; "Options" gives
    /// "ShowPanel_Options".
    /// </summary>
    public const string Event_ShowPanelFormat = "ShowPanel_{0}";
    public const string Event_HidePanelFormat = "HidePanel_{0}";
    public const string Event_ExitSceneFormat = "ExitScene:{0}";
    public const string Event_ButtonPressed = "ButtonPressed";
    /// <summary>
    /// Takes two arguments, so string.Format with only one throws FormatException for {1}; "Menu"
    /// and "Shop" give "Menu:Shop".
    /// </summary>
    public const string Event_PanelInSceneFormat = "{0}:{1}";
    public const string Event_WatchAdForTokenReward = "WatchAdForTokenReward";
    public const string Event_TokenRewardUsingAdsSuccess = "TokenRewardUsingAdsSuccess";
    public const string Event_TokenRewardUsingAdsFailure = "TokenRewardUsingAdsFailure";
    public const string Event_TokenRewardUsingAdsNotEnoughAds = "TokenRewardUsingAdsNotEnoughAds";
    public const string Event_NotEnoughAdsGeneric = "NotEnoughAds";

	// Shared Event Params
	public const string param_EventType = "type";
    /// <summary>
    /// Parameter keys are lower snake_case, unlike the PascalCase event names above.
    /// </summary>
    public const string param_Context = "context";
    public const string param_ButtonOptions = "button_options";
    public const string param_ButtonID = "button";
    public const string param_UIName = "ui_name";
    public const string param_UIType = "ui_type";
    public const string param_Scene = "scene";
	public const string param_CurrentScene = "current_scene";
	public const string param_CurrentLocation = "current_location";
    public const string param_Referrer = "referrer";
    public const string param_Caller = "caller";
	public const string param_Action = "action";
	public const string param_Tooltip = "tooltip";
	public const string param_Panel = "panel";
	public const string param_ActionType = "action_type";
    public const string param_Feature = "feature";
    public const string param_Language = "language";
    public const string param_DeviceLanguage = "device_language";
    public const string param_NotificationContext = "notification_context";

    // Shared Event Param Values
    public const string paramValue_ActionTypePress = "press";
	/// <summary>
	/// These are values for the action_type key; auto_invalidState mixes cases, so it must be
	/// matched exactly.
	/// </summary>
	public const string paramValue_ActionTypeBackButton = "back_button";
	public const string paramValue_ActionTypeAuto = "auto";
	public const string paramValue_ActionTypeAuto_InvalidState = "auto_invalidState";
	public const string paramValue_ActionTypeGuidedFlow = "guided_flow";
	public const string paramValue_ActionTypeFBShare = "fb_share";
    /// <summary>
    /// ConfirmQuit and CancelQuit are distinct from Confirm and Cancel, so a quit choice and a
    /// generic choice record different strings.
    /// </summary>
    public const string paramValue_ConfirmQuit = "ConfirmQuit";
    public const string paramValue_CancelQuit = "CancelQuit";
    public const string paramValue_Confirm = "Confirm";
    public const string paramValue_Cancel = "Cancel";
    public const string paramValue_Period = "period";
    public const string paramValue_TotalSyncCommands = "total_commands";

    // Shared param Referrer values
    public const string value_Referrer_Tutorial = "Tutorial";
    public const string value_Referrer_Auto = "Auto";
    public const string value_Referrer_MainMenu = "MainMenu";
    public const string value_Referrer_Savegame = "Savegame";
    public const string value_Referrer_AbortAndRestart = "AbortAndRestart";
    public const string value_Referrer_Replay = "Replay";
    public const string value_Referrer_LangDetection = "DeviceLangDetection";
    /// <summary>
    /// A referrer value built per panel; closing "Options" gives "ClosePanel_Options".
    /// </summary>
    public const string value_Referrer_CloseActivePanelFormat = "ClosePanel_{0}";

    // Metrics Event Names
    public const string Event_UnlockItem = "UnlockItem";
    public const string Event_PurchaseIAP = "PurchaseIAP";
    public const string Event_ItemUnlocked = "ItemUnlocked";
    public const string Event_ItemCollected = "ItemCollected";
    /// <summary>
    /// Filling in a number gives names such as "ItemUnlocked_3", and each distinct number makes a
    /// separate event name.
    /// </summary>
    public const string Event_ItemUnlockedNth_Format = "ItemUnlocked_{0}";
    public const string Event_ItemPurchased = "ItemPurchased";
    public const string Event_ItemRestored = "ItemRestored";
    public const string Event_ItemPurchasedNth_Format = "ItemPurchased_{0}";

	public const string Event_AttemptingUndeliveredIAPPurchase = "AttemptingUndeliveredIAPPurchase";
	public const string Event_RestoreIAPS = "RestoreIAPs";
    public const string Event_TransactionFailed = "TransactionFailed";
    public const string Event_TransactionCancelled = "TransactionCancelled";

    // Metrics param names
    public const string Referrer = "AppLaunchReferrer";
    /// <summary>
    /// param_GameDuration holds seconds in its key, while param_DurationMinutes below holds
    /// minutes.
    /// </summary>
    public const string param_Game = "game";
    public const string param_Score = "score";
    public const string param_LinesRemoved = "lines_removed";
    public const string param_TilesRemoved = "tiles_removed";
    public const string param_BlocksPlaced = "blocks_placed";
    /// <summary>
    /// The value reads max_line_removed_at_once, with a singular line, and that value is the key.
    /// </summary>
    public const string param_MaxLinesRemovedAtOnce = "max_line_removed_at_once";
    public const string param_ExtraLivesUsed = "ExtraLife_used";
    public const string param_BlockSwapUsed = "BlockSwap_used";
    public const string param_Coins = "coins";
    public const string param_CoinsAfter = "coins_after";
    public const string param_LoseReason = "lose_reason";
    public const string param_LosingClusterSize = "losing_cluster_size";
    /// <summary>
    /// The field is spelled NontFitting, but the key value is non_fitting_block.
    /// </summary>
    public const string param_NontFittingBlock = "non_fitting_block";
    public const string param_GameDuration = "game_duration_sec";
    public const string param_GamingNetwork = "game_service";
    public const string param_AppDuration = "duration_sec";
    public const string param_DurationMinutes = "duration_minutes";
    public const string param_TutorialSection = "section";
    public const string param_TotalGames = "total_games";
    public const string param_TotalGamesInSession = "total_games_in_session";
    public const string param_TotalSessions = "total_sessions";
    public const string param_DaysSinceLaunch = "day_span";
    public const string param_Day = "day";
    /// <summary>
    /// This and params_Result further down hold the same string, so either field yields the same
    /// key.
    /// </summary>
    public const string param_Result = "result";
    public const string param_ShowInstructions = "show_instructions";
    public const string param_Theme = "theme";

    // App metrics
    public const string Event_AppStarted = "AppStarted";
    public const string Event_AppReady = "AppReady";
    public const string Event_FirstLaunch = "FirstLaunch";
    public const string Event_FreshPlayer = "FreshPlayer";
    public const string Event_PreloadingProgress = "PreloadingProgress";
    public const string Event_PreloadingComplete = "PreloadingComplete";
    public const string Event_GenericFlowEvent = "GenericFlowEvent";
    public const string Event_NotificationReceived = "NotificationReceived";
    public const string Event_AppGainedFocusByNotification = "AppGainedFocusByNotification";
    public const string Event_AppLaunchedByNotification = "AppLaunchedByNotification";
    public const string Event_UserFlagSetTrue = "UserFlagSetTrue";
    public const string LuminusError = "LuminusError";

    // Rate app events
    public const string Event_RateApp_UserAskedIfEnjoying = "RateApp_UserAskedIfEnjoyingGame";
	public const string Event_RateApp_UserEnjoyingYes = "RateApp_UserIsEnjoyingGame";
	public const string Event_RateApp_UserEnjoyingNo = "RateApp_UserIsNotEnjoyingGame";

	/// <summary>
	/// Each rate-app stage has an Asked event followed by a Will and a WillNot event.
	/// </summary>
	public const string Event_RateApp_UserAskedToRate = "RateApp_UserAskedToRateGame";
	public const string Event_RateApp_UserWillRateGame = "RateApp_UserWillRateGame";
	public const string Event_RateApp_UserWillNotRateGame = "RateApp_UserWillNotRateGame";

	public const string Event_RateApp_UserAskedToGiveFeedback = "RateApp_UserAskedToGiveFeedback";
	public const string Event_RateApp_UserWillGiveFeedback = "RateApp_UserWillGiveFeedback";
	public const string Event_RateApp_UserWillNotGiveFeedback = "RateApp_UserWillNotGiveFeedback";

	public const string Event_RateApp_PromptAllowed = "RateApp_PromptAllowed";
	public const string Event_RateApp_PromptBlocked = "RateApp_PromptBlocked";

	// Rate app param names
	public const string param_RateApp_BlockingRule = "blocking_rule";
	public const string param_RateApp_AllowingRule = "allowing_rule";
    public const string param_RateApp_TotalPrompts = "total_prompts";
	public const string param_RateApp_TotalVersionsRated = "total_versions_rated";
	public const string param_RateApp_SignificancePoints = "significance_points";

    // Migration events
    public const string Event_MigrationStepStarted_format = "Migration_{0}_StepStarted";
    /// <summary>
    /// The migration formats take one argument; 2 gives "Migration_2_CompletedWithSuccess".
    /// </summary>
    public const string Event_MigrationCompletedWithSuccess_format = "Migration_{0}_CompletedWithSuccess";
    public const string Event_MigrationError_format = "Migration_{0}_Error";
    public const string Event_MigrationParams_format = "Migration_{0}_Params";
    public const string Param_migrationStep = "step";

    // social
    public const string Event_FacebookShare = "FacebookShare";
    public const string Event_FacebookShareComplete = "FacebookShareComplete";

    // Ad events
    public const string Event_DisplayAd = "DisplayAd";
    public const string Event_AdDisplayAttempt = "AdDisplayAttempt";
    public const string Event_AdDisplayBlocked = "AdDisplayBlocked";
    /// <summary>
    /// The values differ from the field names: Event_AdDisplayed holds "AdDisplaySuccess" and
    /// Event_AdNotDisplayed holds "AdDisplayFailure".
    /// </summary>
    public const string Event_AdDisplayed = "AdDisplaySuccess";
    public const string Event_AdSkipped = "AdSkipped";
    public const string Event_AdNotDisplayed = "AdDisplayFailure";
    public const string Event_AdDisplayAttemptsStopped = "AdDisplayAttemptsStopped";
    public const string Event_AdWillRetry = "AdWillRetry";
    /// <summary>
    /// Holds "RewardedVideoDisplayAttempt", which carries the attempt wording that the field name
    /// leaves out.
    /// </summary>
    public const string Event_RewardedVideoDisplay = "RewardedVideoDisplayAttempt";
    public const string Event_RewardedVideoDisplayed = "RewardedVideoDisplayed";
    public const string Event_RewardedVideoBlocked = "RewardedVideoBlocked";
    public const string Event_RewardedVideoComplete = "RewardedVideoComplete";
    public const string Event_RewardedVideoSkipped = "RewardedVideoSkipped";

    // Achievement events
    public const string Event_AchievementCompleted = "AchievementCompleted";
    public const string Event_SprocketSpeech = "SprocketSpeech";

    // Metrics Parameter names
    public const string ABvalues = "AB_values";
    public const string ResetStoredABModes = "AB_ResetValues";
    public const string params_Item = "item";
    public const string params_Session = "session";
    public const string param_Achievement = "achievement";
    public const string params_Result = "result";
    public const string params_AdPlacement = "placement";
    public const string params_AdNetwork = "network";
    public const string params_Message = "message";
    public const string params_Reward = "reward";
    public const string params_AdsTotal = "ads_total";
    public const string params_AdsShown = "ads_shown";
    public const string params_AnalyticsService = "analytics_service";
    /// <summary>
    /// The key value is flag_id, not flag.
    /// </summary>
    public const string params_Flag = "flag_id";
    public const string params_Addon = "addon";

    // Buttons
    public const string param_Btn_Play = "Play";
    /// <summary>
    /// Button ids are PascalCase values, unlike the snake_case parameter keys.
    /// </summary>
    public const string param_Btn_Leaderboards = "Leaderboards";
    public const string param_Btn_Achievements = "Achievements";
    public const string param_Btn_ThemeShop = "ThemeShop";
    public const string param_Btn_Options = "Options";
    public const string param_Btn_RemoveAds = "RemoveAds";
    public const string param_Btn_Home = "Home";
    public const string param_Btn_Restart = "Restart";
    public const string param_Btn_Share = "ShareResults";
    public const string param_Btn_Close = "Close";
    public const string param_Btn_FacebookLike = "FBLike";
    public const string param_Btn_RateGame = "RateGame";
    public const string param_Btn_TwitterFollow = "TwitterFollow";
    public const string param_Btn_Credits = "Credits";
    public const string param_Btn_MoreGames = "MoreGames";
    public const string param_Btn_ReportIssue = "ReportIssue";
    /// <summary>
    /// Shares its value with UpsellID_FBConnect and Event_FBConnectPressed, so these strings
    /// overlap across groups.
    /// </summary>
    public const string param_Btn_FacebookConnect = "FBConnect";

    public const string param_Btn_RestorePurchases = "RestorePurchases";

    public const string param_Btn_Privacy = "Privacy";

    /// <summary>
    /// The key and its two values are lower case, unlike most button and referrer values.
    /// </summary>
    public const string param_StoragePermission = "storage_permission";
    public const string paramValue_StoragePermissionAllowed = "allowed";
    public const string paramValue_StoragePermissionDenied = "denied";
}
