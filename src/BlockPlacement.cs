/// <summary>
/// Pairs a block with the board position it was aimed at, for placement callbacks and events.
/// </summary>
public class BlockPlacement {
	public Block BlockObj;
	public Point Pos;

	public BlockPlacement(Block _block, Point _pos) {
		BlockObj = _block;
		Pos = _pos;
	}

	public override string ToString() {
		return string.Format("[BlockPlacement Block={0}, Pos={1}]", BlockObj, Pos);
	}
}
