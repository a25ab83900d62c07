/// <summary>
/// Start-up stages from 0 to 11 with explicit numbers, so casts to and from int stay fixed.
/// </summary>
public enum AppLoadingState
{
    NotStarted = 0,
    InitializingCore = 1,
    LoadingContent = 2,
    Authenticating = 3,
    Authenticated = 4,
    NewLuminusConnectionModeApplied = 5,
    RetrievingResources = 6,
    RetrievingMetrics = 7,
    RetrievingUserState = 8,
    UserStateRetrieved = 9,
    GamingNetworkSignIn = 10,
    Complete = 11
}
