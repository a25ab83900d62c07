/// <summary>
/// Which scoring event produced a score, one for each of IScoreCalculator's three methods.
/// </summary>
public enum ScoreType
{
    PlacedBlock = 0,
    RemovedLines = 1,
    EmptyBoard = 2
}
