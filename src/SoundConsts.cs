/*
 * Sound effect names as string constants, each equal to its own identifier, grouped into line
 * fills, block handling, power-ups, bonuses, results panels, board changes and interface sounds,
 * so every caller shares one spelling of each name.
 */
#region using

#endregion

public static class SoundConsts
{
    /// <summary>
    /// Five numbered line-fill sounds, LinesFilled1 through LinesFilled5, with no higher number
    /// defined.
    /// </summary>
    public const string LinesFilled1 = "LinesFilled1";
    public const string LinesFilled2 = "LinesFilled2";
    public const string LinesFilled3 = "LinesFilled3";
    public const string LinesFilled4 = "LinesFilled4";
    public const string LinesFilled5 = "LinesFilled5";
    public const string BlockLifted = "BlockLifted";
    public const string BlockPlaced = "BlockPlaced";
    public const string BlockReturned = "BlockReturned";
    public const string BlockRotated = "BlockRotated";
    public const string OhNo = "OhNo";
    public const string PowerUpExtraLife = "PowerUpExtraLife";
    public const string PowerUpBlockRefresh = "PowerUpBlockRefresh";
    public const string BonusSameColor = "BonusSameColor";
    public const string BonusBigCluster = "BonusBigCluster";
    public const string BonusEmptyBoard = "BonusEmptyBoard";
    /// <summary>
    /// Paired sounds for the results panels coming in and going out.
    /// </summary>
    public const string ResultsPanelsIn = "ResultsPanelsIn";
    public const string ResultsPanelsOut = "ResultsPanelsOut";
    public const string NewBestScore = "NewBestScore";
    public const string BoardExpanded = "BoardExpanded";
    public const string BoardGenerated = "BoardGenerated";
    public const string GameLost = "GameLost";
    public const string ButtonClicked = "ButtonClicked";
    public const string Notice = "Notice";
}
