/// <summary>
/// Leaderboard ID for high scores on Google Play Games.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_high_score = "YOUR_LEADERBOARD_ID";
}
