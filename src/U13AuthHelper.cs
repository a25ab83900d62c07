using System.Collections.Generic;

/// <summary>
/// Static container for social network providers names and authentication order
/// </summary>
public static class U13AuthHelper
{
    public const string AUTH_CLOUD = "cloud";
    public const string AUTH_FACEBOOK = "facebook";
    public const string AUTH_GAMECENTER = "game_center";
    public const string AUTH_GOOGLE = "google";

    public static IList<string> GetAuthMethodsByPriority()
    {
        return new List<string>() { AUTH_FACEBOOK, AUTH_GOOGLE, AUTH_GAMECENTER, AUTH_CLOUD };
    }
}
