/*
 * Wraps a list of tiles treated as one cluster, keeping the given list itself rather than a copy
 * of it, and answers membership questions by a linear search through it.
 */
using System.Collections.Generic;

public class BoardTileCluster {

	IList<BoardTile> m_tiles;

	public BoardTileCluster (IList<BoardTile> _tiles) {
		m_tiles = _tiles;
	}

	public bool ContainsTile (BoardTile _tile) {
		foreach (BoardTile item in m_tiles) {
			// Matches on position and type, not on object identity.
			if (item.X == _tile.X && item.Y == _tile.Y && item.TileObj.BaseType == _tile.TileObj.BaseType) {
				return true;
			}
		}
		return false;
	}

	public bool ContainsPoint (Point _pos) {
		return ContainsPoint (_pos.x, _pos.y);
	}

	public bool ContainsPoint (int _x, int _y) {
		foreach (BoardTile item in m_tiles) {
			if (item.X == _x && item.Y == _y) {
				return true;
			}
		}
		return false;
	}

	public IList<BoardTile> Tiles {
		get {
			return m_tiles;
		}
	}

	public int Count {
		get {
			return m_tiles.Count;
		}
	}

	public TileBaseType BaseType {
		get {
			// Reads the first tile, so the cluster must not be empty.
			return Tiles [0].TileObj.BaseType;
		}
	}

	// Clusters share no tile, so the cluster's first tile position (row-major) names it.
	public string UniqueID {
		get {
			// Tiles at (3, 1) and (2, 2) give min(103, 202), so "103"; an empty cluster gives
			// int.MaxValue as text.
			int id = int.MaxValue;
			foreach (BoardTile item in m_tiles) {
				id = System.Math.Min (id, item.Y * 100 + item.X);
			}

			return id.ToString ();
		}
	}

}
