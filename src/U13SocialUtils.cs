/*
 * Static helpers for signing into game networks and auth methods, tracking login outcomes, and
 * building profile-picture paths, leaderboard IDs and the default game service name. Game-network
 * login registers a listener on SW.GameServices before asking that network's manager to
 * authenticate, then records the outcome in a persistent cancel counter that later gates automatic
 * login on Android. Auth-method login first uses a stored timestamp and a UUID comparison to
 * decide whether the server must be contacted; if so it races a token-applied listener against a
 * 10-second timeout. Both callbacks set the static logged-in flag, and the token callback reads
 * the static timeout receiver to cancel the timeout.
 */
using System;
using Brimenex.Authentication;
using Brimenex.Core;
using Brimenex.Events;
using UnityEngine;
using ValleRia.Actions;
using ValleRia.Application;
using ValleRia.Application.AppStateChange;
using ValleRia.Cache;
using ValleRia.Core;
using ValleRia.Events;
using ValleRia.Games;
using ValleRia.Games.Gamification;
using ValleRia.IO;
using ValleRia.Localization;
using ValleRia.Network.Connectivity;
using ValleRia.PersistentStorage;
using ValleRia.Social;
using ValleRia.Utils.Date;
using ValleRia.Utils.Time;
using ValleRia.Utils.Timeout;
using ValleRia.Vars;
using ValleRia.Logging;
using Logger = ValleRia.Logging.Logger;
using Event = ValleRia.Events.Event;

public static class U13SocialUtils
{
    /// <summary>
    /// Storage key for the Android failure counter: each failed auth adds 1 and a success resets it
    /// to 0.
    /// </summary>
    private const string kNumCancelledLogins          = "game_network_num_cancelled_logins";
    private const string kLuminusServerUnavailable    = "msgLuminusServerUnavailable";
    /// <summary>
    /// Storage key for the UNIX timestamp of the last applied user token; it is read with a default
    /// of 0 when never written.
    /// </summary>
    private const string kLastTalkedWithBrimenexServer     = "account_last_time_talked_with_brimenex_server";
    /// <summary>
    /// Holds the timeout receiver from the latest LoginWithAuthMethod call; each call overwrites
    /// it, and CancelTimeout uses it to detach the timeout once a token arrives.
    /// </summary>
    private static EventReceiver<StopwatchMilestoneReached> s_timeoutReceiver = default(EventReceiver<StopwatchMilestoneReached>);

    /// <summary>
    /// Set true when a user token is applied, and false on the auth timeout or a Facebook sign-out.
    /// </summary>
    private static bool s_isLuminusLoggedIn = false;
    
    static U13SocialUtils()
    {
    }

    #region Game Network

    /// <summary>
    /// Wraps the real login and the failure callback as two actions in a ConnectorBasedDualAction
    /// built on the IBroadcastingDetector service, and executes it at once; _onFailure defaults to
    /// null and is passed through as is.
    /// </summary>
    public static void LoginToGameNetwork(string _gamingNetwork, Action _onSuccess, Action _onFailure = null)
    {
        new ConnectorBasedDualAction(
                ServicesByType.GetService<IBroadcastingDetector>(),
                new DelegateAction<string,Action,Action>(DoLoginToGameNetwork, _gamingNetwork, _onSuccess, _onFailure),
                new DelegateAction(_onFailure)).Execute();
    }
    
    private static void DoLoginToGameNetwork(string _gamingNetwork, Action _onSuccess, Action _onFailure = null)
    {
        Logger.Debug("[##Login##] ACBSocialUtils.DoLoginToGameNetwork(): " + _gamingNetwork);

        // Declared before assignment so the lambda can capture the variable and remove its own
        // receiver from SW.GameServices.
        EventReceiver<Event> eventReceiver = null;

        eventReceiver = new EventReceiver<Event>
        (
            (Event _ev) =>
            {
                Logger.Debug("[##Login##] EventReceiver event=" + _ev);
                // Any other event type is ignored, and the receiver stays registered until an auth
                // result arrives.
                if (_ev.type == "GameServiceAuthResult")
                {
                    GameServiceAuthResult authResult = (_ev as GameServiceAuthResult);
                    Logger.Debug("[##Login##] EventReceiver auth result=" + authResult);

                    // The result is recorded before either callback runs, so the stored counter is
                    // already current inside _onSuccess or _onFailure.
                    if (authResult.Success)
                    {
                        Logger.Debug("[##Login##] login success!");
                        RecordGamingNetworkLoginResult(authResult);
                        if (null != _onSuccess)
                            _onSuccess();
                    }
                    else
                    {
                        Logger.Debug("[##Login##] login failure!");
                        RecordGamingNetworkLoginResult(authResult);

                        string gamingNetworkName = Localizer.GetText("gaming_network_" + _gamingNetwork);
                        Logger.Error("TEMP ERROR - should show alert instead! " + Localizer.GetText("msgGamingNetworkLoginError"));
                        if (null != _onFailure)
                            _onFailure();
                    }
                    // Removal follows either branch, so each login attempt handles exactly one
                    // auth result.
                    SW.GameServices.RemoveListener(eventReceiver);
                }
            });

        // The listener is attached before AuthenticatePlayer so that a result raised during the
        // call still reaches it.
        SW.GameServices.AddListener(eventReceiver);
        SW.GameServices.GetManagerByID(_gamingNetwork).AuthenticatePlayer();
    }

    /// <summary>
    /// Only Android keeps this count. A success writes 0; a failure reads the stored value (0 if
    /// absent) and writes it plus 1, so two failures in a row leave 2 and a later success clears
    /// it.
    /// </summary>
    public static void RecordGamingNetworkLoginResult(GameServiceAuthResult _event)
    {
        if (SW.CurrentPlatform == PlatformConsts.Platform.ANDROID)
        {
            StorageFlagHelper flagHelper = ServicesByType.GetService<StorageFlagHelper>();

            // record the number of times GPGS was cancelled
            if (_event.Success)
            {
                // set counter to 0 on success
                flagHelper.RecordInt(kNumCancelledLogins, 0);
            }
            else
            {
                // increment counter on failure
                int newValue = flagHelper.Get<int>(kNumCancelledLogins, 0) + 1;
                flagHelper.RecordInt(kNumCancelledLogins, newValue);
            }
        }
    }

    /// <summary>
    /// Every non-Android platform gets true. On Android, a stored count of 1 or more gives false,
    /// so a single failure since the last success is enough to stop auto login.
    /// </summary>
    public static bool ShouldAutoLoginOnGamingNetwork()
    {
        // if the user has cancelled GPGS on Android then don't try to login
        if (SW.CurrentPlatform == PlatformConsts.Platform.ANDROID)
        {
            // only signin if this value is < 1
            StorageFlagHelper flagHelper = ServicesByType.GetService<StorageFlagHelper>();
            Logger.Debug("U13SocialUtils.ShouldAutoLoginOnGamingNetwork  --> check flag [" + kNumCancelledLogins + "] --> " + flagHelper.Get<int>(kNumCancelledLogins, 0).ToString());

            if (flagHelper.Get<int>(kNumCancelledLogins, 0) >= 1)
            {
                Logger.Info("The user has already cancelled GPGS login more than once. Won't login.");
                return false;
            }
		}

        // Reached on all non-Android platforms, and on Android only when the count is 0.
        Logger.Info("The user has never cancelled GPGS. Will continue with login."); 
        return true;
    }

    /// <summary>
    /// The Facebook check only logs and leaves retVal false, so the result comes only from
    /// U13GoogleAccountHelper.CheckAutoLogin when the "google" auth method is active; otherwise it
    /// is false.
    /// </summary>
    public static bool CheckAutoLogin()
    {
        bool retVal = false;
        
        var luminusInstance = Luminus.Instance;

        if (luminusInstance.IsAuthMethodActive("facebook"))
        {
            Logger.Error("Autologin: Facebook -- currently disabled");
        }

        if (!retVal && luminusInstance.IsAuthMethodActive("google"))
        {
            retVal = U13GoogleAccountHelper.Instance.CheckAutoLogin();
            Logger.Info("Autologin: Google");
        }

        if (!retVal)
        {
            Logger.Info("Autologin: None");
        }

        return retVal;
    }
    #endregion

    #region SocialNetwork

    #region IsConnected
    /// <summary>
    /// True only when GetSocialConnectionStatus names a network and Luminus also reports that
    /// network's auth method as active; NoConnection and any other value give false.
    /// </summary>
    public static bool IsConnected
    {
        get
        {
            switch (GetSocialConnectionStatus())
            {
                case PrimarySocialConnection.Facebook:
                    return Brimenex.Core.Luminus.Instance.IsAuthMethodActive("facebook");
                case PrimarySocialConnection.Google:
                    return Brimenex.Core.Luminus.Instance.IsAuthMethodActive("google");
                default:
                    return false;
            }
        }
    }
    #endregion

    #region GetSocialConnectionStatus
    /// <summary>
    /// Only the Google helper's authentication is checked, so every state other than a Google
    /// sign-in reports NoConnection.
    /// </summary>
    public static PrimarySocialConnection GetSocialConnectionStatus()
    {
        Logger.Info("ACBGoogleAccountHelper.Instance.IsAuthenticated: " + U13GoogleAccountHelper.Instance.IsAuthenticated);

        
        if (U13GoogleAccountHelper.Instance.IsAuthenticated)
        {
            return PrimarySocialConnection.Google;
        }

        else
            return PrimarySocialConnection.NoConnection;
    }
    #endregion

    #region SignOut
    /// <summary>
    /// Facebook only disconnects analytics and clears the logged-in flag. Google disconnects
    /// analytics and signs out of both the account helper and the game-service manager whose ID the
    /// helper reports. Any other value signs out of nothing. _onLogout runs afterwards in every
    /// case and may be null.
    /// </summary>
    public static void SignOut(PrimarySocialConnection _type, Action _onLogout)
    {
         switch (_type)
        {
            case PrimarySocialConnection.Facebook:
                U13Analytics.Instance.DisconnectFromFacebook(null);
                s_isLuminusLoggedIn = false;
                break;
            case PrimarySocialConnection.Google:
                U13Analytics.Instance.DisconnectFromGoogle(null);
                U13GoogleAccountHelper.Instance.SignOut();
                SW.GameServices.GetManagerByID(U13GoogleAccountHelper.Instance.AvailableGoogleServiceID).SignOut();
                break;
        }
        if (null != _onLogout)
            _onLogout();
    }
    #endregion

    #region DownloadProfilePic
    public static string GetProfilePicDir(string _userID)
    {
        Logger.Info("GetProfilePicDir user=" + _userID);

        // A null ID becomes an empty string before combining, so PathUtils.Combine never receives
        // null here.
        if (_userID == null)
            _userID = string.Empty;
        return PathUtils.Combine(Application.persistentDataPath, "social_data", _userID);
    }

    /// <summary>
    /// Appends a fixed file name with a forward slash, e.g. folder "d" with PicSize.Large gives
    /// "d/pic_large.png"; any PicSize other than Normal or Large throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static string GetProfilePicPath(string _folder, PicSize _size)
    {
        switch (_size)
        {
            case PicSize.Normal:
                return _folder + "/pic.png";
            case PicSize.Large:
                return _folder + "/pic_large.png";
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    #endregion

    #region GoogleSignInSupported
    public static bool IsGoogleSignInSupported()
    {
        return SW.PlatformIsAndroid;
    }
    #endregion

    #region PreferGPGSOverGoogleSignIn
    public static bool PreferGPGSOverGogleSignIn
    {
        get
        {
            return true;
        }
    }
    #endregion

    #region LoginToAuthMethod
    static Action<string, Action, Action> anf;

    /// <summary>
    /// Existing info is always looked up under "facebook", whatever method _newInfo holds. When no
    /// send is needed, _onSuccess runs synchronously and no request is made. Otherwise it listens
    /// once for UserTokenApplied, arms a 10-second timeout on a fresh watcher, and then sends the
    /// request.
    /// </summary>
    public static void LoginWithAuthMethod(AuthMethodInfo _newInfo, Action _onSuccess, Action<FailureReason> _onFail)
    {

        IReadonlyAuthMethodInfo existingInfo = Luminus.Instance.GetActiveAuthMethodInfo("facebook");

        if (!ShouldSendAuthInfoToLuminus(existingInfo, _newInfo))
        {
            _onSuccess();
            return;
        }
                
        Logger.Info("Current auth info in Luminus: " + _newInfo + ", New auth info from Facebook: " + existingInfo + " --> Will send request to the server");

        // A new watcher for each call starts the timeout from this request and gives CancelTimeout
        // something to detach from.
        StopwatchWatcher watcher = ServicesByType.GetService<AppFocusAwareStopwatch>().GetNewWatcher();

        // On a token the time is stamped, so repeat logins with the same UUID within a day can
        // skip the server. The timeout is then cancelled before _onSuccess runs.
        EventReceiver<UserTokenApplied> tokenReceiver = EventReceiver<UserTokenApplied>.ListenOnce(Luminus.Instance, ev =>
                                                                     {
                                                                         s_isLuminusLoggedIn = true;
                                                                         UpdateLastTimeInfoSentToLuminus();
                                                                         CancelTimeout(watcher);
                                                                         _onSuccess();
                                                                     });

        // After 10 seconds the token listener is removed, so a late token cannot call _onSuccess
        // after _onFail has already run.
        s_timeoutReceiver = TimeoutUtils.SetTimeoutInFocus(TimeSpan.FromSeconds(10), ev =>
                                                                     {
                                                                         Luminus.Instance.RemoveListener(tokenReceiver);
                                                                         s_isLuminusLoggedIn = false;
                                                                         Logger.Error("TEMP ERROR - should show alert instead. " + Localizer.GetText(kLuminusServerUnavailable));
                                                                         _onFail(FailureReason.Failed);
                                                                     }, watcher);

        // Sent only after both listeners are in place, so even an immediate reply is caught.
        Luminus.Instance.LoginWithAuthMethod(_newInfo);

        return;
        
    }

    /// <summary>
    /// More than one day since the stored stamp forces a send. Otherwise the send is skipped only
    /// when both infos are non-null and share a UUID. E.g. a stamp 30 hours old means send; 2 hours
    /// old with equal UUIDs means skip; 2 hours old with no existing info means send.
    /// </summary>
    private static bool ShouldSendAuthInfoToLuminus(IReadonlyAuthMethodInfo _existingInfo, IReadonlyAuthMethodInfo _newInfo)
    {
        DateTime lastTime = LastTimeInfoSentToLuminus;
        
        TimeSpan timeSince = DateTime.Now - lastTime;
        Logger.Info("It's been " + timeSince.TotalDays + " days since we last talked with the Luminus server.");

        // if > a day has passed we MUST send the new auth info to the server
        // then we'll get the new token for this UUID
        if (timeSince > TimeSpan.FromDays(1))
        {
            Logger.Info("It's been too long. Will send a new auth request.");
            return true;
        }

        Logger.Info("We have recently talked with the server, so we'll not force an update. Let's see if the authentication info matches the one previously used.");
        
        if (_existingInfo != null && _newInfo != null && _existingInfo.UUID == _newInfo.UUID)
        {
            Logger.Info("Facebook user already authenticated with an identical UUID: " + _existingInfo.UUID + ", no need to send auth request to Luminus.");
            return false;
        }

        Logger.Info("Previous Facebook user was different than the one just received. Previous: " + _existingInfo + " New: "+ _newInfo + ", so we will send this to the server");
        return true;
    }
    #endregion
    /// <summary>
    /// Converts the stored UNIX timestamp, or 0 when none was ever written, into a DateTime.
    /// </summary>
    private static DateTime LastTimeInfoSentToLuminus
    {
        get
        {
            long timestamp = SW.Storage.Get(kLastTalkedWithBrimenexServer, 0L);
            return DateUtils.dateFromUNIXTimestamp(timestamp);
        }
    }

    /// <summary>
    /// Called only from the token callback, so only a successfully applied token resets the one-day
    /// window.
    /// </summary>
    private static void UpdateLastTimeInfoSentToLuminus()
    {
        SW.Storage.Set(kLastTalkedWithBrimenexServer, DateUtils.GetUNIXTimestamp());
    }

    /// <summary>
    /// Uses the static receiver, which holds whatever the latest LoginWithAuthMethod call stored.
    /// Nothing is removed when no timeout has been set yet.
    /// </summary>
    private static void CancelTimeout(StopwatchWatcher _watcher)
    {
        if (s_timeoutReceiver != null)
        {
            _watcher.RemoveListener(s_timeoutReceiver);
        }
    }
    #endregion


    /// <summary>
    /// E.g. "bowling" gives "bowling_score".
    /// </summary>
    public static string GetMinigameScoreLeaderboardID(string _minigame)
    {
        return _minigame + "_score";
    }

    /// <summary>
    /// Looks up a Vars string keyed by the current platform's market name, e.g. a market name M
    /// gives the key "M:game_service_name".
    /// </summary>
    public static string DefaultGameServiceName
    {
        get { return Vars.String(string.Format("{0}:game_service_name", SW.CurrentPlatformMarketName)); }
    }
}
