/*
 * Describes one row or column by type, index and tiles; a null tile list becomes an empty one.
 */
using System;
using System.Linq;
using System.Collections.Generic;

public struct LineInfo {
	public LineType lineType;
	public int index;
	public IList<BoardTile> Tiles;

	public LineInfo(LineType _type, int _index, IList<BoardTile> _tiles = null) {
		if (_tiles == null)
			_tiles = new List<BoardTile>();

		lineType = _type;
		index = _index;
		Tiles = _tiles;
	}

	/// <summary>
	/// Reassigns Tiles and also returns the updated struct, so the result stays usable when the
	/// receiver is a temporary copy.
	/// </summary>
	public LineInfo RemoveTilesOfType(TileBaseType _type) {
		Tiles = Tiles.Where(item => item.TileObj.BaseType != _type).ToList();
		return this;
	}

	public HashSet<TileBaseType> AllTileTypes {
		// Builds a fresh set on each read.
		get { return new HashSet<TileBaseType> (Tiles.ToList().ConvertAll<TileBaseType>(tile => tile.TileObj.BaseType)); }
	}

	public int Size {
		get {
			return Tiles.Count;
		}
	}

	public override string ToString() {
		return string.Format("[LineInfo Index={0} Type={1}]", index, lineType);
	}
}
