/*
 * Holds fixed layout sizes, opacities, sort orders and animation timings that the view code
 * shares. The helpers in ViewUtils turn the delay values here into per-tile start times.
 */
using System;

public static class ViewConsts {
	public const float AVAIL_BLOCK_SIZE_FACTOR = 1.0f;
	public const float BLOCK_MATCHING_THRESHOLD = 0.51f;
	public const float OUTSIDE_BLOCK_SCALE = 0.5f;
	public const float BLOCK_POS_PANEL_MARGIN_TOP = 78.0f;

	/// <summary>
	/// Unscaled game screen width.
	/// </summary>
	public const float USABLE_SCREEN_WIDTH = 640.0f;

	/// <summary>
	/// Unscaled game screen height.
	/// </summary>
	public const float USABLE_SCREEN_HEIGHT = 960.0f;

	public const float GHOST_BLOCK_OPACITY = 0.5f;
	public const float SPACE_TILE_OPACITY = 0.6f;
	public const float DEMO_BLOCK_OPACITY = 0.6f;

	/// <summary>
	/// Sort order for a normal tile.
	/// </summary>
	public const int TILE_SORT_ORDER_NORMAL = 16;

	/// <summary>
	/// Sort order for a dragged tile. It is above the normal tiles.
	/// </summary>
	public const int TILE_SORT_ORDER_DRAGGING = 20;

	public const int ANIM_LOGO_TILE_WIDTH = 64;
	public const int ANIM_LOGO_TILE_HEIGHT = 60;
	public const int ANIM_TILE_WIDTH = 68;
	public const int ANIM_TILE_HEIGHT = 64;

	/// <summary>
	/// Each property builds a new TimeSpan on every read, while the two fields at the end are
	/// created once.
	/// </summary>
	public static TimeSpan DelayOnLose { get { return TimeSpan.FromSeconds(2.5); } }
	public static TimeSpan DelayOnSignificantEvent { get { return TimeSpan.FromMilliseconds(300); } }
	public static TimeSpan RemovedTileAnimDur { get { return TimeSpan.FromMilliseconds(600); } }
	public static TimeSpan RemovedTileAnimDelayPerIndex { get { return TimeSpan.FromMilliseconds(30); } }
	public static TimeSpan ExpansionTileAnimDur { get { return TimeSpan.FromMilliseconds(400); } }
	public static TimeSpan ExpansionTileUnitAnimDelay { get { return TimeSpan.FromMilliseconds(40); } }
	public static TimeSpan BoardCreationTileAnimDur { get { return TimeSpan.FromMilliseconds(75); } }
	public static TimeSpan BoardCreationTileUnitAnimDelay { get { return TimeSpan.FromMilliseconds(20); } }

	/// <summary>
	/// The duration grows linearly with the blink count, so 3 blinks last 0.8 × 3 = 2.4 seconds.
	/// </summary>
	public static TimeSpan GetTileBlinkDur(int _times) {
		return TimeSpan.FromSeconds(0.8 * _times);
	}

	public static TimeSpan ExtraLifeStompTileAnimDur { get { return TimeSpan.FromMilliseconds(80); } }

	/// <summary>
	/// This delay is added once, before the per-order delays in ViewUtils. The first expanded tile
	/// starts after 0.5 s, and the tile with order 10 starts after 0.5 + 10 × 0.04 = 0.9 s.
	/// </summary>
	public static readonly TimeSpan ExpansionTileExtraAnimDelay = TimeSpan.FromMilliseconds(500);
	public static readonly TimeSpan BoardCreationTileExtraAnimDelay = TimeSpan.FromMilliseconds(150);
}
