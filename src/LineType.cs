/// <summary>
/// Whether a line is a row, 0, or a column, 1.
/// </summary>
public enum LineType
{
    Row=0,
    Column
}
