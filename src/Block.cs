/*
 * Holds a set of board tiles with their own coordinates and exposes them as a tile grid. Tiles
 * live in one list that is searched linearly for position lookups. The grid's width and height are
 * derived from the largest coordinates, and rows, columns and array views are built from those.
 * Recoloring methods change each tile's object in place rather than creating new tiles, and
 * cluster queries are handed to the shared grid utilities.
 */
using System.Collections.Generic;
using System.Linq;

public class Block : ITileGrid
{
    private IList<BoardTile> m_tiles;

    public Block()
        : this(new List<BoardTile>())
    {
    }

    public Block(BoardTile _tile)
        : this(new List<BoardTile>() { _tile })
    {
    }

    public Block(params BoardTile[] _tiles) : this(new List<BoardTile>(_tiles))
    {

    }

    public Block(IList<BoardTile> _tiles)
    {
        // Stores the given list itself, so later edits through this block or through the caller's
        // reference are seen by both.
        this.m_tiles = _tiles;
    }

    public void ReplaceTiles(IList<BoardTile> _tiles)
    {
        this.m_tiles = _tiles;
    }

    public Block AddTile(BoardTile _tile)
    {
        // Returns this block so additions can be chained; no check is made for a tile already at
        // the same position.
        this.m_tiles.Add(_tile);
        return this;
    }

    public void ReplaceAll(TileBaseType _type)
    {
        foreach(BoardTile tile in m_tiles)
        {
            ReplaceTile(tile, _type);
        }
    }

    public void RelaceTileAt(int _x, int _y, TileBaseType _type)
    {
        // A position with no tile is ignored silently.
        BoardTile tileAtry = GetTile(_x, _y);
        if (tileAtry != null)
        {
            ReplaceTile(tileAtry, _type);
        }
    }

    public void ReplaceTile(BoardTile _tile, TileBaseType _type)
    {
        // Mutates the tile's object directly, so any other holder of the same tile sees the new
        // type.
        _tile.TileObj.BaseType = _type;
    }

	public bool RemoveTile(Point _pos) {
		return m_tiles.Remove(GetTile (_pos));
	}

    public bool RemoveTile(int _x, int _y)
    {
        return m_tiles.Remove(GetTile(_x, _y));
    }

    #region ITileGrid implementation

    public IList<BoardTile> Tiles
    {
        get
        {
            return this.m_tiles;
        }

    }

    public IList<Point> TilePositions
    {
        get
        {
            return m_tiles.ToList().ConvertAll((item) => item.Pos);
        }
    }

    public BoardTile GetTile(Point _pos)
    {
        return this.GetTile(_pos.x, _pos.y);
    }

    public BoardTile GetTile(int _x, int _y)
    {
        // Linear scan; if several tiles share a position, the first in list order wins.
        foreach(BoardTile tile in this.m_tiles)
        {
            if (tile.X == _x && tile.Y == _y)
            {
                return tile;
            }
        }
        return null;
    }

    public int Size
    {
        get
        {
            return Tiles.Count;
        }

    }

    public GridRect Dimensions
    {
        get
        {
            // Width and height are one past the largest X and Y, so the grid is taken to start at
            // 0: tiles at (0,0) and (2,1) give 3 by 2, and an empty block gives 0 by 0.
            int width = 0;
            int height = 0;
            foreach (BoardTile tile in m_tiles)
            {
                if (tile.X >= width)
                {
                    width = tile.X + 1;
                }
                if (tile.Y >= height)
                {
                    height = tile.Y + 1;
                }
            }

            return new GridRect(width, height);
        }
    }

    public int Rows
    {
        get {
            return this.Dimensions.height;
        }
    }

    public int Columns
    {
        get
        {
            return this.Dimensions.width;
        }
    }

    public IList<BoardTile> GetRow(int _row)
    {
        List<BoardTile> row = new List<BoardTile>();

        // Forgive invalid
        if (_row < 0 || _row >= this.Rows)
        {
            return row;
        }

        // Columns recomputes Dimensions on each check, and gaps in the row come back as null
        // entries from GetTile.
        for (int i = 0; i < this.Columns; ++i)
        {
            row.Add(this.GetTile(i, _row));
        }

        return row;
    }

    public IList<BoardTile> GetColumn(int _col)
    {
        List<BoardTile> column = new List<BoardTile>();

        // Forgive invalid
        if (_col < 0 || _col >= this.Columns)
        {
            return column;
        }

        for (int i = 0; i < this.Rows; ++i)
        {
            column.Add(this.GetTile(_col, i));
        }

        return column;
    }

    public BoardTileCluster GetClusterAt(Point _pos)
    {
        return TileGridUtils.GetClusterAt(this, _pos);
    }

    public BoardTileCluster GetClusterAt(int _x, int _y)
    {
        return TileGridUtils.GetClusterAt(this, _x, _y);
    }

    public IList<BoardTileCluster> GetAllClusters()
    {
        return TileGridUtils.GetAllClusters(this);
    }

    public int[,] ToIntArray()
    {
        GridRect dims = Dimensions;
        // Indexed [row, column]; cells without a tile keep the default 0.
        int[,] array = new int[dims.height, dims.width];

        foreach (BoardTile tile in this.m_tiles)
        {
            array[tile.Y, tile.X] = (int)tile.TileObj.BaseType;
        }


        return array;
    }

    public TileBaseType[,] ToBaseTypeArray()
    {
        GridRect dims = Dimensions;
        TileBaseType[,] array = new TileBaseType[dims.height, dims.width];

        foreach (BoardTile tile in this.m_tiles)
        {
            array[tile.Y, tile.X] = tile.TileObj.BaseType;
        }

        return array;
    }
    #endregion


    public override string ToString()
    {
        return "[Block] \n" + StringPresenter.GetReadableMatrix(this.ToIntArray());   
    }
}
