/// <summary>
/// Why a game ended; GameNotLost is zero, so a default value means the game goes on.
/// </summary>
public enum LoseReason
{
    GameNotLost = 0,
    NoBlockFits = 1,
    MaxClusterSize = 2
}
