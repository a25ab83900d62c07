/// <summary>
/// Pairs a Tile with the x and y it was given; Board uses these to place tiles and, for block
/// tiles, as offsets from the block's anchor.
/// </summary>
public class BoardTile {

	Tile m_tile;
	int m_x;
	int m_y;

	public BoardTile (Tile _tile, int _x, int _y) {
		m_tile = _tile;
		m_x = _x;
		m_y = _y;
	}

	public bool IsEmpty () {
		return TileObj.BaseType == TileBaseType.Empty;
	}

	public bool IsSpaceDivider () {
		return TileObj.BaseType == TileBaseType.SpaceDivider;
	}

	public Tile TileObj {
		get {
			return m_tile;
		}
		set {
			m_tile = value;
		}
	}

	public TileBaseType BaseType {
		get {
			return TileObj.BaseType;
		}
		set {
			TileObj.BaseType = value;
		}
	}

	public int X {
		get {
			return m_x;
		}
		set {
			m_x = value;
		}
	}

	public int Y {
		get {
			return m_y;
		}
		set {
			m_y = value;
		}
	}

	public Point Pos {
		get {
			return new Point (X, Y);
		}
		set {
			X = value.x;
			Y = value.y;
		}
	}

	public int UniqueID {
		get
		{
			// Y = 2, X = 3 and type value 5 give 20305; the parts stay apart only while X and the
			// type value are below 100.
			return Y * 10000 + X * 100 + (int)TileObj.BaseType;
		}
	}

	public override string ToString () {
		return string.Format ("[BoardTile: {0}, (x: {1}, y: {2})]", TileObj.BaseType, X, Y);
	}
}
