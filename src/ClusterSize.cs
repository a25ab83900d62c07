/// <summary>
/// Pairs a tile type with a cluster size, and prints both in a readable form.
/// </summary>
public struct ClusterSize {
	public readonly TileBaseType TileType;
	public readonly int Size;
	
	public ClusterSize(TileBaseType _type, int _size) {
		TileType = _type;
		Size = _size;
	}

	public override string ToString() {
		return string.Format("[ClusterSize TileType={0}, Size={1}]", TileType, Size);
	}
}
