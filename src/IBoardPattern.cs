/// <summary>
/// Chooses which empty-tile pattern to show at a given board position.
/// </summary>
public interface IBoardPattern
{
    EmptyTilePattern GetEmptyTilePattern(Point _pos);
}
