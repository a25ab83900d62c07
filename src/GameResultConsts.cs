/// <summary>
/// Key for the best score among game results.
/// </summary>
public static class GameResultConsts
{
    public const string kBestScore = "best_score";
}
