/// <summary>
/// What a score amount is based on, each reason pinned to a fixed value.
/// </summary>
public enum ScoreReason
{
    TotalTiles = 0,
    TotalLines = 1,
	ClustersInLines = 2,
	LinesOfSingleType = 3,
	BoardSize = 4
}
