/*
 * Converts grid sizes and tile coordinates into view sizes, depths and animation delays. Tile
 * sizes come from the active theme, which is read again on every call, so a theme change applies
 * to the next call. It also formats scores and schedules a blink of the largest colour cluster.
 */
using System.Globalization;
using ValleRia.Actions;

public static class ViewUtils {
	public static ViewRect GetBlockSize(Block _block) {
		return GetGridDimensions(_block.Dimensions);
	}

	public static ViewRect GetGridDimensions(int _columns, int _rows) {
		return GetGridDimensions(new GridRect(_columns, _rows));
	}

	public static ViewRect GetGridDimensions(GridRect _rect) {
		// The width counts one spacing between each pair of neighbouring columns, so 4 columns of
		// width 60 with spacing 2 give 4 × 60 + 3 × 2 = 246.
		return new ViewRect(
			_rect.width * TileSize.Width + (_rect.width - 1) * CurrentTheme.SizeInfo.SpacingX,
			_rect.height * TileSize.Height + (_rect.height - 1) * CurrentTheme.SizeInfo.SpacingY);
	}

	public static ThemeInfo.TileSizeInfo TileSize { get { return CurrentTheme.SizeInfo; } }
	public static float TileWidthFull { get { return CurrentTheme.SizeInfo.FullWidth; } }
	public static float TileHeightFull { get { return CurrentTheme.SizeInfo.FullHeight; } }

	public static float GetTileZ(int _x, int _y) {
		return (_y) * -0.01f;
	}

	public static int GetTileDepth(int _x, int _y) {
		// Tile (3, 2) gets 23. Depths stay distinct only while x is below 10, and overlay depths
		// stay above normal ones only while 10y + x is under 1000.
		return 10 * _y + _x;
	}

	public static int GetOverlayTileDepth(int _x, int _y) {
		return 1000 + 10 * _y + _x;
	}

	public static string GetTilePrefabID(string _themeName) {
		return _themeName + "Tile";
	}

	public static float GetRemovedTileAnimDelay(int _order) {
		return (float)(_order * ViewConsts.RemovedTileAnimDelayPerIndex.TotalSeconds);
	}

	public static float GetTileExpansionDelay(int _order) {
		return (float)ViewConsts.ExpansionTileExtraAnimDelay.TotalSeconds
			+ (float)(_order * ViewConsts.ExpansionTileUnitAnimDelay.TotalSeconds);
	}

	public static float GetNewBoardTileDelay(int _order) {
		return (float)ViewConsts.BoardCreationTileExtraAnimDelay.TotalSeconds
			+ (float)(_order * ViewConsts.BoardCreationTileUnitAnimDelay.TotalSeconds);
	}

	public static string FormatBigNumber(int _num) {
		// With the thin-space separator and no decimals, 1234567 becomes 1 234 567.
		return string.Format(BigNumberFormat, "{0:n0}", _num);
	}

	public static void BlinkLargestCluster(BoardView _boardView, int _times) {
		BoardTileCluster cluster = _boardView.BoardObj.GetLargestColorCluster();
		// A null cluster means nothing blinks; otherwise the blink waits DelayOnSignificantEvent
		// (300 ms).
		if (cluster != null) {
			DelayedActions.Execute(delegate {
				foreach (BoardTile tile in cluster.Tiles) {
					TileView tileView = _boardView.GetTileAt(new Point(tile.X, tile.Y));
					tileView.BlinkLabel(_times);
				}
			}, ViewConsts.DelayOnSignificantEvent);
		}
	}

	private static NumberFormatInfo s_bigNumberFormat;

	private static NumberFormatInfo BigNumberFormat {
		get {
			// The format is created on first use from a copy of the invariant format, so the
			// shared invariant culture is left unchanged.
			if (s_bigNumberFormat == null) {
				s_bigNumberFormat = (NumberFormatInfo)CultureInfo.InvariantCulture.NumberFormat.Clone();
				s_bigNumberFormat.NumberGroupSeparator = "\u2009";
			}
			return s_bigNumberFormat;
		}
	}

	private static ThemeInfo CurrentTheme { get { return ThemeSelector.Instance.ActiveTheme; } }
}
