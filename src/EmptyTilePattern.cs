/// <summary>
/// Visual variants for empty board tiles, with Default as the zero value.
/// </summary>
public enum EmptyTilePattern
{
    Default = 0,
    Variation1 = 1
}
