/*
 * Holds a tile theme's name, tile size and two colours. From these it derives the tile asset ID,
 * hex strings and a darker main-menu colour.
 */
using UnityEngine;

/**
* This class encapsulates the name and tile size information for various tile themes.
*/
public class ThemeInfo
{
	public readonly string					Name;
	public readonly TileSizeInfo			SizeInfo;
	public readonly Color32					InGameColor;
	public readonly Color32					MainMenuColor;

	public ThemeInfo(string _name, TileSizeInfo _size, Color32 _inGameColor, Color32 _mainMenuColor)
	{
		Name = _name;
		SizeInfo = _size;
		InGameColor = _inGameColor;
		MainMenuColor = _mainMenuColor;
	}

	/// <summary>
	/// For example, theme "Plain" gives "PlainTile".
	/// </summary>
	public string TileID 					{ get { return Name + "Tile"; } }

	public string InGameColorHexString		{ get { return ColorUtils.ToHexString(InGameColor); } }
	public string MainMenuColorHexString	{ get { return ColorUtils.ToHexString(MainMenuColor); } }

	public Color32 MainMenuDarkerColor		{ get { return ColorUtils.GetDarkerColor(MainMenuColor, 0.078431375f); } }

	public override string ToString()
	{
		return string.Format("[ThemeInfo Name={0}, SizeInfo={1}]", Name, SizeInfo);
	}
	
	/// <summary>
	/// Tile size plus spacing. The Full values add the spacing once, so a width of 62 with spacing
	/// 2 gives FullWidth 64.
	/// </summary>
	public struct TileSizeInfo
	{
		public TileSizeInfo(int _w, int _h, int _spacingX, int _spacingY)
		{
			Width = _w;
			Height = _h;
			SpacingX = _spacingX;
			SpacingY = _spacingY;
		}

		public int Width;
		public int Height;
		public int SpacingX;
		public int SpacingY;

		public int FullWidth 		{ get { return Width + SpacingX; } }
		public int FullHeight 		{ get { return Height + SpacingY; } }
		public GridRect FullBounds 	{ get { return new GridRect(FullWidth, FullHeight); } }
	}
}
