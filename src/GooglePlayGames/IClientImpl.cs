/*
 * Internal contracts for the Play Games client: IClientImpl makes calls that take a native API
 * client pointer and builds the platform configuration and the token client, while TokenClient
 * gathers what to request (email, auth code, ID token, scopes, account) before tokens are fetched.
 */
namespace GooglePlayGames
{
    using System;
    using GooglePlayGames.BasicApi;
    using IntPtr = System.IntPtr;
    using GooglePlayGames.Native.PInvoke;

    internal interface IClientImpl
    {
        void GetPlayerStats(IntPtr apiClientPtr, System.Action<CommonStatusCodes, PlayerStats> callback);
        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);

        GooglePlayGames.Native.PInvoke.PlatformConfiguration
            CreatePlatformConfiguration(GooglePlayGames.BasicApi.PlayGamesClientConfiguration clientConfig);

        TokenClient CreateTokenClient(bool reset);

    }

    delegate void ReportProgress(string id, double progress,System.Action<bool> callback);

    internal interface TokenClient
    {
        string GetEmail();

        string GetAuthCode();

        string GetIdToken();

        void Signout();

        void SetRequestAuthCode(bool flag, bool forceRefresh);

        void SetRequestEmail(bool flag);

        void SetRequestIdToken(bool flag);

        void SetWebClientId(string webClientId);

        void SetAccountName(string accountName);

        void AddOauthScopes(string[] scopes);

        void SetHidePopups(bool flag);

        bool NeedsToRun();

        /// <summary>
        /// The outcome arrives in the callback as a plain int rather than as CommonStatusCodes.
        /// </summary>
        void FetchTokens(System.Action<int> callback);
    }
}
