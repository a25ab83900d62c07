/*
 * Signs the player in through the Google Play games client and then into the game's own account
 * system, keeping the Google profile as a small JSON string. Login either fetches the profile
 * straight away when the client is already authenticated or first signs in through U13SocialUtils.
 * RequestEmail registers a local user, downloads the profile picture and calls back, after which
 * DoLogin passes an AuthMethodInfo to U13SocialUtils.LoginWithAuthMethod. Results reach listeners
 * as dispatched events and are reported to U13Analytics. The string saved under the last-user key
 * is what GetLastUserInfo parses later and what SignOut deletes.
 */
using System;
using Brimenex.Core;
using Brimenex.Authentication;
using Brimenex.Content.Core;
using ValleRia.Application;
using ValleRia.Core;
using ValleRia.IO;
using ValleRia.StlAbstraction;
using ValleRia.Social;
using ValleRia.Unity.Games.Gamification;
using ValleRia.Logging;

public class U13GoogleAccountHelper : ValleRia.Events.EventDispatcher
{
    /// <summary>
    /// Created on the first read of Instance and reused afterwards.
    /// </summary>
    private static U13GoogleAccountHelper _instance;

    public const string AUTH_GOOGLE_SIGNIN = "google";
    private const string kLastGoogleUserInfo = "last_google_user_info";

    private ValleRia.Unity.Games.Gamification.GooglePlayClient m_manager;

    private U13GoogleAccountHelper()
    {
        // The as cast leaves m_manager null when the service registered under this ID is not a
        // GooglePlayClient.
        m_manager = SW.GameServices.GetManagerByID(AvailableGoogleServiceID) as GooglePlayClient;
    }

    public static U13GoogleAccountHelper Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new U13GoogleAccountHelper();
            }
            return _instance;
        }
    }

    public string AvailableGoogleServiceID
    {
        get { return "GooglePlayServices"; }
    }

    public void Login(Action _onSuccess, Action<string> _onFailure)
    {
        bool isAuthenticated = m_manager.IsAuthenticated();
        Logger.Debug("[##GoogleSignIn##] Login, isAuthenticated=" + isAuthenticated);

        // Runs after the Google sign-in. It saves the JSON user info as the last Google user and
        // registers it before the game login starts.
        Action onEmailRequestSucceeded = delegate()
        {
            string userInfo = GetGoogleUserInfo();
            AuthMethodInfo authMethodInfo = new AuthMethodInfo(AUTH_GOOGLE_SIGNIN, m_manager.UserID, userInfo);
                
            Logger.Debug("[##GoogleSignIn##] onEmailRequestSucceeded, userInfo=" + userInfo);
            HandleUserDataSuccess(authMethodInfo, userInfo);

            DoLogin(_onSuccess, _onFailure, authMethodInfo);
        };

        // Skips HandleUserDataSuccess, so nothing is written to storage. It still tries the game
        // login with freshly built user info.
        Action<string> onEmailRequestFailed = delegate(string error)
        {
            string userInfo = GetGoogleUserInfo();
            AuthMethodInfo authMethodInfo = new AuthMethodInfo(AUTH_GOOGLE_SIGNIN, m_manager.UserID, userInfo);

            Logger.Debug("[##GoogleSignIn##] onEmailRequestFailed, userInfo=" + userInfo);
            DoLogin(_onSuccess, _onFailure, authMethodInfo);
        };

        // Logging the user in
        if (isAuthenticated)
        {
            // Already signed in to Google, so go straight to collecting the profile.
            RequestEmail(onEmailRequestSucceeded, onEmailRequestFailed);
        }
        else
        {
            Logger.Debug("[##GoogleSignIn##] Will now call U13SocialUtils.LoginToGameNetwork()"); 
            // The Google sign-in has to finish first. If it fails, DoLogin is never reached: the
            // caller gets "LoginFailed" and listeners get AccountLoginFailure.
            U13SocialUtils.LoginToGameNetwork(
                "GooglePlayServices", 
                delegate()
                {
                    RequestEmail(onEmailRequestSucceeded, onEmailRequestFailed);
                },
                delegate()
                {
                    _onFailure.Invoke("LoginFailed");
                    DispatchEvent(new AccountLoginFailure(PrimarySocialConnection.Google, "Signing in failed."));
                });
        }
    }

    public void SignOut()
    {
        Logger.Debug("[##GoogleSignIn##] Will now call SignOut()");

        // The Google client signs out first, then the game logs out the google method. Removing
        // the cached info afterwards makes GetLastUserInfo return null.
        m_manager.SignOut();
        Luminus.Instance.Logout(AUTH_GOOGLE_SIGNIN);
        SW.Storage.Remove(kLastGoogleUserInfo);
        DispatchEvent(new AccountLogout(PrimarySocialConnection.Google));
    }

    public bool IsAuthenticated
    {
        get { return m_manager.IsAuthenticated(); }
    }

    public LocalUser GetLastUserInfo() 
    {
        // A missing key yields the null default, which is returned as no saved user.
        string str = SW.Storage.Get<string>(kLastGoogleUserInfo, null);
        Logger.Info("GetLastUserInfo serialized=" + str);
        if (str == null) 
        {
            return null;
        }
        
        ILocalUserParser parser = 
            ServicesByType.GetService<LocalUserParserMgr>().GetItem(AUTH_GOOGLE_SIGNIN);
        Logger.Info("   -- will parse the serialized string");
        // If the cached string is malformed and CreateUser throws, the result is null, the same as
        // having no saved user.
        try
        {
            return parser.CreateUser(str);
        }
        catch (Exception)
        {
            return null;
        }
    }

    private void RequestEmail(Action _onSuccess, Action<string> _onFailure)
    {
        string email = m_manager.GetUserEmail();
        Logger.Debug("[##GoogleSignIn##] RequestEmail -->" + email);

        // Registers the local user from a freshly built GetGoogleUserInfo string before the
        // callback runs. The email read above is only logged.
        ServicesByType.GetService<LocalUserRepo>().Add(
            AUTH_GOOGLE_SIGNIN, 
            ServicesByType.GetService<LocalUserParserMgr>().GetItem(AUTH_GOOGLE_SIGNIN).CreateUser(GetGoogleUserInfo()));
        // Errors while downloading are caught and logged inside DownloadProfilePic, so they never
        // stop the login continuation below.
        DownloadProfilePic();
        _onSuccess();
        DispatchEvent(new AccountLoginSuccess(PrimarySocialConnection.Google));
    }

    private void DownloadProfilePic()
    {
        Logger.Debug("[##GoogleSignIn##] Will now call DownloadProfilePic()");

        // Ensure that the directory where profile pics are stored exists
        Directory.CreateDirectory(ProfilePicDir);

        // Get the URL where the profile picture is stored
        string pictureURL = GetPictureURL();
        if (pictureURL == null)
        {
            Logger.Error("[##GoogleSignIn##] The URL of the Google profile picture is null, we cannot download.");
            return;
        }
        try
        {
            // The Large picture is downloaded and then copied over the Normal path, overwriting
            // it. Both ProfilePicReady events are dispatched even when no file was written.
            string path = U13SocialUtils.GetProfilePicPath(ProfilePicDir, PicSize.Large);
            Logger.Debug("[##GoogleSignIn##] Will now download the Google profile picture from " + pictureURL + " to " + path);

            FileDownload.Download(new Uri(pictureURL), path, 
                    (ValleRia.StlAbstraction.Net.IWebRequest req) =>
                    {
                        // The timeout is in milliseconds: 10 * 1000 gives 10 seconds.
                        req.Timeout = 10 * 1000;
                    });
 
            if (File.Exists(path))
            {
                File.Copy(path, U13SocialUtils.GetProfilePicPath(ProfilePicDir, PicSize.Normal), true);
            }
            DispatchEvent(new ProfilePicReady(PicSize.Large));
            DispatchEvent(new ProfilePicReady(PicSize.Normal));
        }
        catch (Exception ex)
        {
            Logger.Error("[##GoogleSignIn##] Error while downloading Google profile picture: " + ex);
        }
    }

    private void DoLogin(Action _onSuccess, Action<string> _onFailure, AuthMethodInfo _info)
    {
        Logger.Debug("[##GoogleSignIn##] Will now call U13GoogleAccountHelper.DoLogin()");
        // On success, analytics is recorded before the caller's callback. On failure, the reason
        // goes to analytics and then to the caller as its ToString text.
        U13SocialUtils.LoginWithAuthMethod(_info,
            delegate()
            {
                HandleLoginSuccess();
                _onSuccess();
            },
            (_failReason) =>
            {
                Fail(_failReason);
                _onFailure(_failReason.ToString());
            });
    }

    private void HandleLoginSuccess()
    {
        Logger.Debug("[##GoogleSignIn##] Will now call U13GoogleAccountHelper.HandleLoginSuccess()");
        U13Analytics.Instance.GoogleConnectSuccess();
    }

    private void HandleUserDataSuccess(AuthMethodInfo _info, string _serializedData)
    {
        Logger.Debug("[##GoogleSignIn##] Will now call U13GoogleAccountHelper.HandleUserDataSuccess(), _serializedData=" + _serializedData);
        ServicesByType.GetService<IAuthMetaUpdater>().UpdateMeta(_info, _serializedData);
        LocalUserParserMgr parserMgr = ServicesByType.GetService<LocalUserParserMgr>();
        ILocalUserParser parser = parserMgr.GetItem(AUTH_GOOGLE_SIGNIN);
        ServicesByType.GetService<LocalUserRepo>().Add(AUTH_GOOGLE_SIGNIN, parser.CreateUser(_serializedData));
        SW.Storage.Set(kLastGoogleUserInfo, _serializedData);
    }

    private void Fail(FailureReason _failReason)
    {
        U13Analytics.Instance.GoogleConnectFailure(_failReason.ToString());
    }

    private string GetGoogleUserInfo()
    {
        string email = m_manager.GetUserEmail();
        if (email == null)
        {
            email = string.Empty;
        }
        // Builds, for example, {"id": "42", "name": "Player \"One\"", "email": ""}. The name and
        // email are escaped, a null email becomes empty, and the id is inserted unescaped.
        return 
            "{" +
            string.Format("\"id\": \"{0}\", \"name\": \"{1}\", \"email\": \"{2}\"", m_manager.UserID, EscapeJson(m_manager.GetDisplayName()), EscapeJson(email)) +
            "}";
    }

    private static string EscapeJson(string _value)
    {
        if (_value == null)
        {
            return string.Empty;
        }
        // Backslashes are doubled before quotes are escaped. The other order would double the
        // backslash added for each quote, turning a"b into a\\"b.
        return _value.Replace("\\", "\\\\").Replace("\"", "\\\"");
    }

    public string ProfilePicDir
    {
        get
        {
            // The directory depends on the Google user ID, so it changes with the signed-in
            // account.
            return U13SocialUtils.GetProfilePicDir(m_manager.UserID);
        }
    }
    
    public bool CheckAutoLogin()
    {
        if (ShouldAutoLogin)
        {
            // The callbacks are empty, so an automatic login's outcome is only visible through
            // dispatched events and analytics.
            U13Analytics.Instance.ConnectToGoogle("auto");            
            Login(
                () => { },
                (string error) => { } );
            // True only means a login was started, not that it succeeded.
            return true;
        }
        return false;
    }
    
    private bool ShouldAutoLogin
    {
        get
        {
            Logger.Info("U13GoogleAccountHelper.ShouldAutoLogin() --> IsAuthenticated=" + IsAuthenticated);
            
            if (SW.PlatformIsAndroid)
            {
                // On android we only need to do this when the user request it
                return false;
            }
            else
            {
                // Auto login needs both conditions: the Google client is not signed in, and the
                // game still has the google auth method active.
                return (!IsAuthenticated)
                    && Luminus.Instance.IsAuthMethodActive(AUTH_GOOGLE_SIGNIN);
            }
        }
    }

    private string GetPictureURL()
    {
        return m_manager.GetUserImageURL();
    }
}
