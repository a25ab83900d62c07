/// <summary>
/// Signature for handlers told the game is lost, given the LoseConditions that ended it.
/// </summary>
public delegate void OnGameLost(LoseConditions _conditions);
