/// <summary>
/// Whether the max cluster size is measured before or after full lines are cleared.
/// </summary>
public enum MaxClusterSizeCalculationPolicy
{
    CalculateBeforeLinesAreRemoved,
    CalculateAfterLinesAreRemoved
}
