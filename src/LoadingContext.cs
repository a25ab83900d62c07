/// <summary>
/// Names for stages of app loading: dictionary, vars, resources, the game service with its timeout,
/// no-authentication and completion outcomes, and Dradatia readiness.
/// </summary>
public static class LoadingContext
{
    public const string kDictionary = "Dictionary";
    public const string kVars = "Vars";
    public const string kResources = "Resources";
    public const string kGameService = "GameService";
    public const string kGameServiceTimeout = "GameServiceTimeout";
    public const string kGameServiceWontAuthenticate = "GameServiceWontAuthenticate";
    public const string kGameServiceComplete = "GameServiceComplete";
    public const string kDradatiaReady = "DradatiaReady";
}
