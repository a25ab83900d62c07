/// <summary>
/// Fluent builder over a single Board: every method edits that board in place and returns the
/// builder. Build hands back the same instance, so later builder calls still change it.
/// </summary>
public class BoardBuilder
{
    private Board m_board;

    public BoardBuilder(int _rows, int _columns)
    {
        m_board = new Board(_rows, _columns);
    }

    public BoardBuilder FillWith(TileBaseType _type)
    {
        m_board.ReplaceAll(_type);
        return this;
    }

    public BoardBuilder FillRow(int _row, Tile _tile)
    {
        for (int x = 0; x < m_board.Columns; x++)
        {
            m_board.ReplaceTile(x, _row, _tile);
        }
        return this;
    }

    public BoardBuilder FillColumn(int _col, Tile _tile)
    {
        for (int y = 0; y < m_board.Rows; y++)
        {
            m_board.ReplaceTile(_col, y, _tile);
        }
        return this;
    }

    public BoardBuilder ReplaceTile(int _x, int _y, Tile _tile)
    {
        m_board.ReplaceTile(_x, _y, _tile);
        return this;
    }

    /// <summary>
    /// Fills the rectangle whose top-left cell is _pos, spanning _rect.width columns and
    /// _rect.height rows.
    /// </summary>
    public BoardBuilder ReplaceRect(Point _pos, GridRect _rect, Tile _tile)
    {
        for (int y = _pos.y; y < _pos.y + _rect.height; y++)
        {
            for (int x = _pos.x; x < _pos.x + _rect.width; x++)
            {
                m_board.ReplaceTile(x, y, _tile);
            }
        }
        return this;
    }

    /// <summary>
    /// Fills the surplus rows alternately from the top and bottom edges, then the columns likewise,
    /// leaving a centred _size area. Example: 10 rows with height 6 fills rows 0, 9, 1 and 8,
    /// leaving rows 2 to 7. An odd surplus puts the extra row at the top, and a size larger than
    /// the board fills nothing.
    /// </summary>
    public BoardBuilder FillOuterTilesUpToSize(GridRect _size)
    {
        GridRect dimens = m_board.Dimensions;
        GridRect sizeDiff = new GridRect(dimens.width - _size.width, dimens.height - _size.height);
        Tile tile = new Tile(TileBaseType.OuterBlock);

        int row;
        for (int i = 0; i < sizeDiff.height; i++)
        {
            if (i % 2 == 0)
                row = (int)(i * 0.5f);
            else
                row = dimens.height - (int)((i + 1) * 0.5f);
            this.FillRow(row, tile);
        }

        int col;
        for (int i = 0; i < sizeDiff.width; i++)
        {
            if (i % 2 == 0)
                col = (int)(i * 0.5f);
            else
                col = dimens.width - (int)((i + 1) * 0.5f);
            this.FillColumn(col, tile);
        }

        return this;
    }

    public Board Build()
    {
        return m_board;
    }
}
