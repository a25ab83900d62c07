/// <summary>
/// Pattern to be applied to the empty tiles on the board. In this pattern, this determines the 
/// positions that will have emptyness, based on the modulus of it's row and column. 
/// </summary>
public class CheckerBoardPattern : IBoardPattern
{
    public EmptyTilePattern GetEmptyTilePattern(Point _pos)
    {
        return (_pos.x + _pos.y) % 2 == 0 ? EmptyTilePattern.Default : EmptyTilePattern.Variation1;
    }
}
