/// <summary>
/// Summary metrics: items unlocked, IAPs bought, games played, and total duration as an int.
/// </summary>
public interface IBasicMetrics
{
    int GetTotalItemsUnlocked();
    int GetTotalIAPsBought();
    int GetGamesPlayed();
    int GetTotalDuration();
}
