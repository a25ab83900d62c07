/// <summary>
/// Holds one tile's base type, which BaseType can change later; the copy constructor makes a
/// separate tile with the same type.
/// </summary>
public class Tile {
	private TileBaseType m_baseType;

	public Tile(TileBaseType _type) {
		m_baseType = _type;
	}

	// copy constructor
	public Tile(Tile _tile)
		: this(_tile.BaseType) {
	}
	
	public TileBaseType BaseType {
		get { return m_baseType; }
		set { m_baseType = value; }
	}

	public override string ToString() {
		return string.Format("[Tile: BaseType={0}]", BaseType);
	}
}
