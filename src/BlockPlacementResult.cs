/// <summary>
/// Callback signature receiving the BlockPlacement of a block placed on the board.
/// </summary>
public delegate void OnBlockPlacedOnBoardResult(BlockPlacement _placement);
