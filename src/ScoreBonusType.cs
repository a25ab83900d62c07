/// <summary>
/// Bonus kinds pinned to 0 through 3: multiple lines, same-color lines, large clusters, cleared
/// board.
/// </summary>
public enum ScoreBonusType
{
    MultipleLinesRemoved = 0,
    SameColorLinesRemoved = 1,
    LargeClustersInRemovedLine = 2,
    BoardCleared = 3
}
