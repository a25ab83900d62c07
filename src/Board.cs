/*
 * Holds a rectangular grid of tiles stored as [row, column], while every public method takes (x,
 * y), and offers the edits a tile game needs: placing blocks where they fit, emptying clusters,
 * rows, columns or the whole board, and finding full lines. Each edit goes through ReplaceTile or
 * ReplaceTiles, or calls InvalidateClusters itself, so the cluster list cached by GetAllClusters
 * is rebuilt after changes made through this class. Line queries build fresh lists of the board's
 * own BoardTile objects, and the Replace methods change those objects in place, which is how lists
 * from GetRow, GetColumn or Tiles turn into edits to the board.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class Board : IReadOnlyBoard, ITileGrid {

	/// <summary>
	/// Indexed [row, column], that is [y, x]; its size, fixed at construction, is what Rows and
	/// Columns report.
	/// </summary>
	BoardTile[,] m_tiles;
	/// <summary>
	/// Null means not built or stale; GetAllClusters fills it and InvalidateClusters clears it.
	/// </summary>
	IList<BoardTileCluster> m_cachedClusters;

	#region Constructors

	/// <summary>
	/// Sizes the grid from the largest coordinates seen, so tiles at (2, 0) and (0, 3) give 4 rows
	/// and 3 columns; positions no tile names stay Empty, and a negative coordinate makes GetTile
	/// throw.
	/// </summary>
	public Board (IList<BoardTile> _tiles) {
		int maxRow = 0;
		int maxColumn = 0;
		foreach (BoardTile item in _tiles) {
			if (item.Y > maxRow) {
				maxRow = item.Y;
			}
			if (item.X > maxColumn) {
				maxColumn = item.X;
			}
		}

		InitWithDimensions (maxRow + 1, maxColumn + 1);
		foreach (BoardTile item in _tiles) {
			ReplaceTile (item.X, item.Y, item.TileObj);
		}
		m_cachedClusters = null;
	}

	public Board (int _rows, int _columns) {
		InitWithDimensions (_rows, _columns);
	}

	/// <summary>
	/// Fills every slot with its own new Empty tile whose coordinates match the slot, so no slot
	/// starts out null.
	/// </summary>
	void InitWithDimensions (int _rows, int _columns) {
		m_tiles = new BoardTile[_rows, _columns];
		for (int row = 0; row < _rows; row++) {
			for (int column = 0; column < _columns; column++) {
				m_tiles.SetValue (new BoardTile (new Tile (TileBaseType.Empty), column, row), row, column);
			}
		}
	}

	#endregion

	/// <summary>
	/// Swaps the Tile held by the board's BoardTile at (x, y) rather than the BoardTile itself, so
	/// lists obtained earlier still see the new tile.
	/// </summary>
	public void ReplaceTile (int _x, int _y, Tile _tile) {
		BoardTile tile = GetTile (_x, _y);
		tile.TileObj = _tile;
		InvalidateClusters ();
	}

	/// <summary>
	/// Changes the type of each existing Tile in place instead of assigning new Tile objects.
	/// </summary>
	public void ReplaceAll (TileBaseType _type) {
		for (int row = 0; row < Rows; row++) {
			for (int column = 0; column < Columns; column++) {
				GetTile (column, row).TileObj.BaseType = _type;
			}
		}
		InvalidateClusters ();
	}

	/// <summary>
	/// Writes each listed tile at its own coordinates, placing a new Tile constructed from the
	/// source, so the source list's Tile objects are not put on the board.
	/// </summary>
	public void ReplaceTilesWith (IList<BoardTile> _tiles) {
		foreach (BoardTile item in _tiles) {
			ReplaceTile (item.X, item.Y, new Tile (item.TileObj));
		}
		InvalidateClusters ();
	}

	/// <summary>
	/// Ignores coordinates and assigns a new Tile to each given BoardTile, so it changes the board
	/// only when the list holds the board's own BoardTile objects, as GetRow, GetColumn and Tiles
	/// return.
	/// </summary>
	public void ReplaceTiles (IList<BoardTile> _tiles, TileBaseType _type) {
		foreach (BoardTile item in _tiles) {
			item.TileObj = new Tile (_type);
		}
		InvalidateClusters ();
	}

	public void EmptyAll (bool _usable = true) {
		// With _usable set only color tiles are emptied and every other tile keeps its type;
		// otherwise every tile becomes Empty.
		var tilesToEmpty = _usable ? Tiles.Where (tile => ModelConsts.IsColor (tile.TileObj.BaseType)) : Tiles;
		ReplaceTiles (tilesToEmpty.ToList (), TileBaseType.Empty);
	}

	public void EmptyTiles (IList<BoardTile> _tiles) {
		ReplaceTiles (_tiles, TileBaseType.Empty);
	}

	public void ReplaceTiles (BoardTileCluster _cluster, TileBaseType _type) {
		ReplaceTiles (_cluster.Tiles, _type);
	}

	public void ReplaceClusterAt (int _x, int _y, TileBaseType _type) {
		ReplaceTiles (GetClusterAt (_x, _y), _type);
	}

	/// <summary>
	/// Empties the cluster under (x, y) only when it has at least MIN_POPPABLE_CLUSTER_SIZE tiles,
	/// and reports whether it did.
	/// </summary>
	public bool EmptyClusterAt (int _x, int _y) {
		BoardTileCluster cluster = GetClusterAt (_x, _y);
		if (cluster.Count >= ModelConsts.MIN_POPPABLE_CLUSTER_SIZE) {
			ReplaceTiles (cluster, TileBaseType.Empty);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Only the color and empty tiles of each row are emptied; a row index outside the board yields
	/// an empty list and changes no tile.
	/// </summary>
	public void EmptyUsableRows (params int[] _rows) {
		foreach (int row in _rows) {
			ReplaceTiles (GetUsableRow (row), TileBaseType.Empty);
		}
	}

	public void EmptyUsableColumns (params int[] _columns) {
		foreach (int column in _columns) {
			ReplaceTiles (GetUsableColumn (column), TileBaseType.Empty);
		}
	}

	public void EmptyRows (params int[] _rows) {
		foreach (int row in _rows) {
			ReplaceTiles (GetRow (row), TileBaseType.Empty);
		}
	}

	public void EmptyColumns (params int[] _columns) {
		foreach (int column in _columns) {
			ReplaceTiles (GetColumn (column), TileBaseType.Empty);
		}
	}

	/// <summary>
	/// Writes nothing unless BlockFits passes, so placement is all or nothing; empty block cells
	/// are skipped, leaving whatever the board holds beneath them, and block tile X and Y are
	/// offsets from (x, y).
	/// </summary>
	public bool PlaceBlock (Block _block, int _x, int _y) {
		if (!BlockFits (_block, _x, _y)) {
			return false;
		}

		foreach (BoardTile item in _block.Tiles) {
			if (item.IsEmpty ()) {
				continue;
			}
			ReplaceTile (_x + item.X, _y + item.Y, item.TileObj);
		}
		return true;
	}

	/// <summary>
	/// Bounds are checked before any board tile is read: a block 3 wide at x = 6 on an 8-column
	/// board fails since 6 + 3 &gt; 8. After that, each non-empty block cell must land on an Empty
	/// board tile.
	/// </summary>
	public bool BlockFits (Block _block, int _x, int _y) {

		if (_x < 0 || _y < 0) {
			return false;
		}

		GridRect dim = _block.Dimensions;
		if (_x + dim.width > Columns || _y + dim.height > Rows) {
			return false;
		}

		foreach (BoardTile blockTile in _block.Tiles) {
			if (blockTile.IsEmpty ()) {
				continue;
			}

			BoardTile boardTile = GetTile (_x + blockTile.X, _y + blockTile.Y);
			if (!boardTile.IsEmpty ()) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Tries the block as given, then each rotation from BlockUtils when asked, scanning anchors
	/// row by row and stopping at the first fit.
	/// </summary>
	public bool BlockFitsAnywhere (Block _block, bool _checkAlternativeRotations = false) {
		List<Block> blocksToTest = new List<Block> { _block };
		if (_checkAlternativeRotations) {
			blocksToTest.AddRange (BlockUtils.NewBlocksOfAllRotations (_block));
		}

		foreach (Block block in blocksToTest) {
			for (int row = 0; row < Rows; row++) {
				for (int column = 0; column < Columns; column++) {
					if (BlockFits (block, column, row)) {
						return true;
					}
				}
			}
		}

		return false;
	}

	#region ITileGrid implementation

	public BoardTileCluster GetClusterAt (Point _pos) {
		return TileGridUtils.GetClusterAt (this, _pos);
	}

	public BoardTileCluster GetClusterAt (int _x, int _y) {
		return TileGridUtils.GetClusterAt (this, _x, _y);
	}

	/// <summary>
	/// A cache hit returns a new list over the cached clusters, while the call that builds the
	/// cache returns the cached list itself.
	/// </summary>
	public IList<BoardTileCluster> GetAllClusters () {
		if (m_cachedClusters != null) {
			return new List<BoardTileCluster> (m_cachedClusters);
		}

		m_cachedClusters = TileGridUtils.GetAllClusters (this);

		return m_cachedClusters;
	}

	/// <summary>
	/// Returns null when no cluster has a color type; on equal sizes the earlier cluster in
	/// GetAllClusters order wins because the test is strictly greater.
	/// </summary>
	public BoardTileCluster GetLargestColorCluster () {
		BoardTileCluster ret = null;
		int maxCount = 0;
		foreach (BoardTileCluster item in GetAllClusters()) {
			if (ModelConsts.IsColor (item.BaseType) && item.Count > maxCount) {
				ret = item;
				maxCount = item.Count;
			}
		}
		return ret;
	}

	/// <summary>
	/// Keeps only color or Empty tiles, so positions in the result need not match column numbers.
	/// </summary>
	public IList<BoardTile> GetUsableRow (int _row) {
		return GetRow (_row).Where (item => ModelConsts.IsColorOrEmpty (item.TileObj.BaseType)).ToList ();
	}

	public IList<BoardTile> GetUsableColumn (int _column) {
		return GetColumn (_column).Where (item => ModelConsts.IsColorOrEmpty (item.TileObj.BaseType)).ToList ();
	}

	/// <summary>
	/// An index outside the board gives an empty list instead of throwing.
	/// </summary>
	public IList<BoardTile> GetRow (int _row) {
		List<BoardTile> ret = new List<BoardTile> ();

		if (_row < 0 || _row >= Rows) {
			return ret;
		}
		for (int i = 0; i < Columns; i++) {
			ret.Add (GetTile (i, _row));
		}
		return ret;
	}

	public IList<BoardTile> GetColumn (int _col) {
		List<BoardTile> ret = new List<BoardTile> ();
		if (_col < 0 || _col >= Columns) {
			return ret;
		}
		for (int i = 0; i < Rows; i++) {
			ret.Add (GetTile (_col, i));
		}
		return ret;
	}

	public BoardTile GetTile (Point _pos) {
		return GetTile (_pos.x, _pos.y);
	}

	/// <summary>
	/// Out-of-range coordinates throw from Array.GetValue, and the exception passes on to the
	/// caller.
	/// </summary>
	public BoardTile GetTile (int _x, int _y) {
		try {
			return m_tiles.GetValue (_y, _x) as BoardTile;
		} catch (Exception) {
			throw;
		}
	}

	/// <summary>
	/// Takes the most usable tiles in any row as the width and in any column as the height,
	/// counting them even when not adjacent: a row with 5 and a column with 3 give GridRect(5, 3),
	/// the same (columns, rows) order as Dimensions.
	/// </summary>
	public GridRect GetUsableDimensions () {
		int maxColumn = 0;
		int maxRow = 0;

		for (int r = 0; r < Rows; r++) {
			int rowCount = GetUsableRow(r).Count;
			if (rowCount > maxRow) {
				maxRow = rowCount;
			}
		}

		for (int c = 0; c < Columns; c++) {
			int colCount = GetUsableColumn(c).Count;
			if (colCount > maxColumn) {
				maxColumn = colCount;
			}
		}

		return new GridRect (maxRow, maxColumn);
	}

	/// <summary>
	/// Drops only OuterBlock tiles, a different test from the color-or-empty rule of GetUsableRow.
	/// </summary>
	public IList<BoardTile> GetUsableTiles () {
		return Tiles.ToList().Where (tile => tile.BaseType != TileBaseType.OuterBlock).ToList ();
	}

	/// <summary>
	/// Row-major: with 10 columns, index 23 gives y = 2 and x = 3.
	/// </summary>
	public Point GetGridPosByIndex (int _tileIndex) {
		// _tileIndex = y * columns + x
		int y = (int)Math.Floor (_tileIndex / (Columns + 0f));
		int x = _tileIndex % Columns;
		return new Point (x, y);
	}

	public int GetIndexByGridPos (Point _pos) {
		// _tileIndex = y * columns + x
		return _pos.y * Columns + _pos.x;
	}

	public GridRect Dimensions {
		get {
			return new GridRect (Columns, Rows);
		}
	}

	public int Rows {
		get {
			return m_tiles.GetLength (0);
		}
	}

	public int Columns {
		get {
			return m_tiles.GetLength (1);
		}
	}

	/// <summary>
	/// True when no tile has a type other than Empty, OuterBlock or InnerBlock; a board with no
	/// tiles also counts as empty.
	/// </summary>
	public bool IsEmpty () {
		var tiles = Tiles;
		int emptyCount = tiles.Where (item => item.TileObj.BaseType == TileBaseType.Empty).Count ();
		int dividerCount = tiles.Where (item => item.TileObj.BaseType == TileBaseType.OuterBlock).Count ();
		dividerCount += tiles.Where (item => item.TileObj.BaseType == TileBaseType.InnerBlock).Count ();
		return tiles.Count == emptyCount + dividerCount;
	}

	/// <summary>
	/// With _usablePartOnly, tiles outside the color-or-empty set are dropped first, so the line is
	/// full when none of the remaining tiles is Empty and one is a color.
	/// </summary>
	public bool IsRowFull (int _row, bool _usablePartOnly, bool _anyColor) {
		return IsLineFull (!_usablePartOnly ? GetRow (_row) : GetUsableRow (_row), _usablePartOnly, _anyColor);
	}

	public bool IsColumnFull (int _column, bool _usablePartOnly, bool _anyColor) {
		return IsLineFull (!_usablePartOnly ? GetColumn (_column) : GetUsableColumn (_column), _usablePartOnly, _anyColor);
	}

	void InvalidateClusters () {
		m_cachedClusters = null;
	}
	#endregion

	/// <summary>
	/// Full means every tile is a color or block type and at least one is a color, so an all-block
	/// line or an empty list is not full. Without _anyColor each tile must also match the type
	/// before it: color A, color A, then a block fails at the third tile, though it passes with
	/// _anyColor.
	/// </summary>
	public bool IsLineFull (IList<BoardTile> _tiles, bool _usablePartOnly, bool _anyColor) {
		TileBaseType lastType = TileBaseType.Empty;
		bool hasAnyColors = false;
		for (int i = 0; i < _tiles.Count; i++) {
			BoardTile tile = _tiles[i];
			TileBaseType type = tile.TileObj.BaseType;
			if (!ModelConsts.IsColorOrBlock (type)) {
				return false;
			}
			if (!_anyColor && (i > 0 && type != lastType)) {
				return false;
			}
			if (ModelConsts.IsColor (type)) {
				hasAnyColors = true;
			}
			lastType = type;
		}
		return hasAnyColors;
	}

	public IList<LineInfo> GetFullRows (bool _usableOnly, bool _anyColor = true) {
		List<LineInfo> ret = new List<LineInfo>();
		for (int r = 0; r < Rows; r++) {
			if (IsRowFull (r, _usableOnly, _anyColor)) {
				IList<BoardTile> tiles = _usableOnly ? GetUsableRow (r) : GetRow (r);
				ret.Add (new LineInfo (LineType.Row, r, tiles));
			}
		}
		return ret;
	}

	public IList<LineInfo> GetFullColumns (bool _usableOnly, bool _anyColor = true) {
		List<LineInfo> ret = new List<LineInfo>();
		for (int c = 0; c < Columns; c++) {
			if (IsColumnFull (c, _usableOnly, _anyColor)) {
				IList<BoardTile> tiles = _usableOnly ? GetUsableColumn (c) : GetColumn (c);
				ret.Add (new LineInfo (LineType.Column, c, tiles));
			}
		}
		return ret;
	}

	/// <summary>
	/// Columns come first, then rows; a cell lying in both a full row and a full column appears in
	/// both entries.
	/// </summary>
	public IList<LineInfo> GetFullRowsAndColumns (bool _usableOnly, bool _anyColor = true) {
		List<LineInfo> ret = GetFullColumns (_usableOnly, _anyColor) as List<LineInfo>;
		ret.AddRange (GetFullRows (_usableOnly, _anyColor));
		return ret;
	}

	public int[,] ToIntArray () {
		return TileGridUtils.ToArray (this);
	}

	/// <summary>
	/// Row-major and rebuilt on each read; the list is new but holds the board's own BoardTile
	/// objects.
	/// </summary>
	public IList<BoardTile> Tiles {
		get {
			List<BoardTile> ret = new List<BoardTile> ();
			for (int row = 0; row < Rows; row++) {
				for (int column = 0; column < Columns; column++) {
					ret.Add (GetTile (column, row));
				}
			}
			return ret;
		}
	}

	public override string ToString () {
		return StringPresenter.GetReadableMatrix (this.ToIntArray ());
	}
}
