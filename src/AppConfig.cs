/*
 * Holds the identifiers, service keys and content paths read during start-up; APP_ID and APP_NAME
 * go to the core init call. The backend switches are read-only properties that all return false,
 * so start-up uses the normal online login with no substitute token. BrimenexInitHelper.LuminusReady
 * therefore waits for sync to end instead of skipping that wait.
 */
using UnityEngine;

public static class AppConfig {

    public const string APP_ID = "com.fendenor.unlucky13";
    public const string APP_NAME = "Unlucky 13";

    public const string BRIMENEX_GAME_ID = "YOUR_BRIMENEX_GAME_ID";
    public const string FACEBOOK_APP_ID = "000";    // these are necessary if you plan to use any Facebook features with the ValleRia Framework

    public const string VARS_PATH = "Assets/Resources/Common/dat/";
    public const string VARS_FILE = "vars.xml";

    public const string GOOGLE_URL = "https://www.google.com";
    public const string LUMINUS_SERVER_URL = "https://rallanor.example/";

    public const string GOOGLE_PUSH_API_KEY = "YOUR_GOOGLE_PUSH_API_KEY";
    public const string GOOGLE_LICENSING_KEY = "YOUR_GOOGLE_LICENSING_KEY";
    public const string GOOGLE_PROJECT_NUMBER = "YOUR_GOOGLE_PROJECT_NUMBER";
    public const string FLURRY_KEY = "YOUR_FLURRY_KEY";
    public const string POLLFISH_KEY = "YOUR_POLLFISH_KEY";
    public const string FYBER_APP_ID = "YOUR_FYBER_APP_ID";
    public const string FYBER_SEC_TOKEN = "YOUR_FYBER_SEC_TOKEN";

    // Luminus

    // -------------- TESTING / RANDOM TOKEN ---------
    public static bool LuminusOfflineOnly { get { return false; } }

    public static bool UseRandomLuminusToken {
        get {
            return false;
        }
    }

    public static bool UseFixedLuminusToken {
        get {
            return false;
        }
    }

    public static bool UseLuminusTokenFromList {
        get {
            return false;
        }
    }
    // ------------ END TESTING / RANDOM TOKEN -------

    public static object PushNotificationConfig {
        get {
            return GOOGLE_PROJECT_NUMBER;
        }
    }

}
