/*
 * Supplies a fixed 9 by 9 board that never grows. The initial board is all empty tiles, and
 * progress checks report no changed tiles.
 */
using System.Collections.Generic;
using ValleRia.Logging;

public class NOOPBoardProgressManager : IBoardProgressManager {
	private const int BOARD_WIDTH = 9;
	private const int BOARD_HEIGHT = 9;

	public NOOPBoardProgressManager() {
	}

	public GridRect MaxSize { get { return new GridRect(BOARD_WIDTH, BOARD_HEIGHT); } }

	public Board CreateInitialBoard() {
		return new BoardBuilder(BOARD_HEIGHT, BOARD_WIDTH)
			.FillWith(TileBaseType.Empty)
			.Build();
	}

	public IList<Point> CheckRenewProgress(Board _board) {
		return new List<Point>();
	}
}
