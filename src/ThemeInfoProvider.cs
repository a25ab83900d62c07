/*
 * Builds and caches a ThemeInfo for every listed theme name when the type initialises, and serves
 * them by name. All themes share one fixed tile size. Each theme's two colours come from
 * per-context tables, with grey for a name missing from a table. Static field initialisers run in
 * declaration order before the static constructor, so the names and colour tables are filled
 * before AddTheme3D runs.
 */
using System.Collections.Generic;

using UnityEngine;

public static class ThemeInfoProvider
{
	/// <summary>
	/// AllThemeNames returns this list itself, so every caller shares the same instance and sees
	/// this order.
	/// </summary>
	private static IList<string>							s_themeNames = new List<string>() 
															{ "Chocolate1", 
																"Chocolate2", 
																"Plain", 
																"Patterned1", 
																"Embossed", 
																"Stripes", 
																"1950s", 
																"1960s", 
																"FamousPaintings1",
																"FamousPaintings2" 
															};

	/// <summary>
	/// Keys must match s_themeNames exactly, or that theme's in-game colour falls back to grey.
	/// </summary>
	private static Dictionary<string, Color32>				s_themeColorsInGame = new Dictionary<string, Color32>()
															{
																{ "Chocolate1", HexToColor32(0xB8734A) },
																{ "Chocolate2", HexToColor32(0xB84A54) },
																{ "Plain", HexToColor32(0x4A81B8) },
																{ "Patterned1", HexToColor32(0xDD9926) },
																{ "1960s", HexToColor32(0xF2EDDA) },
																{ "1950s", HexToColor32(0x59463E) },
																{ "Embossed", HexToColor32(0xF2F0E6) },
																{ "Stripes", HexToColor32(0xFAF0D6) },
																{ "FamousPaintings1", HexToColor32(0x737062) },
																{ "FamousPaintings2", HexToColor32(0xCCCAC2) }
															};

	/// <summary>
	/// Main-menu colours. Some entries differ from the in-game table and others repeat it.
	/// </summary>
	private static Dictionary<string, Color32>				s_themeColorsMainMenu = new Dictionary<string, Color32>()
															{
																{ "Chocolate1", HexToColor32(0xB8734A) },
																{ "Chocolate2", HexToColor32(0xB84A54) },
																{ "Plain", HexToColor32(0x4A81B8) },
																{ "Patterned1", HexToColor32(0xDD9926) },
																{ "1960s", HexToColor32(0xF2E8BF) },
																{ "1950s", HexToColor32(0x59463E) },
																{ "Embossed", HexToColor32(0xE7E2CC) },
																{ "Stripes", HexToColor32(0x1BB6BB) },
																{ "FamousPaintings1", HexToColor32(0x737062) },
																{ "FamousPaintings2", HexToColor32(0xCCCAC2) }
															};

	private static Dictionary<string, ThemeInfo>			s_themes = new Dictionary<string, ThemeInfo>();
	static ThemeInfoProvider()
	{
		foreach(string themeName in s_themeNames)
		{
			AddTheme3D(themeName);
		}
	}

	private const int										TILE_WIDTH = 62;
	private const int										TILE_HEIGHT = 62;
	private const int										SPACING_X = 2;
	private const int										SPACING_Y = 2;

	/// <summary>
	/// Creates a fresh instance on each get. It is separate from the cached "Plain" entry, though
	/// it holds the same values.
	/// </summary>
	public static ThemeInfo									DefaultThemeInfo 
															{ 	
																get 
																{ 
																	return new ThemeInfo("Plain", 
																	                     new ThemeInfo.TileSizeInfo(TILE_WIDTH, TILE_HEIGHT, SPACING_X, SPACING_Y),
																	                     GetInGameColor("Plain"),
																	                     GetMainMenuColor("Plain")
																	                    ); 
																} 
															}
	
	public static IList<string>								AllThemeNames { get { return s_themeNames; } }

	/// <summary>
	/// Uses the dictionary indexer, so an unknown name throws KeyNotFoundException. Call
	/// IsThemeName first when the name may not be valid.
	/// </summary>
	public static ThemeInfo 								GetTheme(string _name)	
															{ 
																return s_themes[_name];
															}

	public static bool IsThemeName(string _name)
	{
		return AllThemeNames.Contains(_name);
	}

	private static void 									AddTheme3D(string _name)
	{
		AddTheme(_name, new ThemeInfo.TileSizeInfo(TILE_WIDTH, TILE_HEIGHT, SPACING_X, SPACING_Y), 
			     GetInGameColor(_name), GetMainMenuColor(_name));
	}

	private static void 									AddTheme(
																  string _name, ThemeInfo.TileSizeInfo _size,
																  Color32 _inGameColor, Color32 _mainMenuColor)
	{
		// Assigning by key replaces any earlier entry, so a repeated name keeps only the last
		// ThemeInfo.
		s_themes[_name] = new ThemeInfo(_name, _size, _inGameColor, _mainMenuColor);
	}

	private static Color32									GetInGameColor(string _theme)
	{
		Color32 color;
		if(s_themeColorsInGame.TryGetValue(_theme, out color))
		{
			return color;
		}

		// Unity's Color.grey converts implicitly to an opaque Color32.
		return Color.grey;
	}

	private static Color32									GetMainMenuColor(string _theme)
	{
		Color32 color;
		if(s_themeColorsMainMenu.TryGetValue(_theme, out color))
		{
			return color;
		}

		return Color.grey;
	}

	private static Color32									HexToColor32(int _hex)
	{
		// Splits a 0xRRGGBB integer into bytes and fixes alpha at 255. For example, 0x123456 gives
		// r 0x12, g 0x34 and b 0x56.
		byte r = (byte) ((_hex >> 16) & 0xFF);
		byte g = (byte) ((_hex >> 8) & 0xFF);
		byte b = (byte) (_hex & 0xFF);
		return new Color32(r, g, b, 255);
	}
}
