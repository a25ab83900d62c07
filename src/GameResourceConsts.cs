/*
 * Holds the string IDs under which prefabs, atlases and a material are registered in the resource
 * cache, plus a helper that builds a per-theme icon atlas ID.
 */
using System;

public static class GameResourceConsts {
	// Prefabs:
	public const string BoardPrefabID = "prefab:board";
	public const string BlockPrefabID = "prefab:block";
	public const string TilePrefabID = "prefab:tile";
	public const string ScoreBonusPrefabID = "prefab:score_bonus";
	public const string TileAtlasID = "atlas:tile";
	public const string TutorialHandPrefabID = "prefab:tutorial_hand";
	public const string AnimTileBoardPrefabID = "prefab:anim_tile_board";
	public const string AnimTilePrefabID = "prefab:anim_tile";
	public const string ShareScreenshotPrefabID = "prefab:share_screenshot";
	// Materials:
	public const string BGMaterialID = "material:bg";
	// Atlases:
	public const string LoadingIndicatorPrefabID = "prefab:loading";
	public const string ThemeIconAtlasID_format = "atlas:theme_icon_{0}";
	public const string ThemeShopPrefabID = "prefab:theme_shop";
	public const string ThemeShopItemPrefabID = "prefab:theme_shop_item";
	public const string CoinBalancePrefabID = "prefab:coin_balance";
	public const string LangSelectorItemPrefabID = "prefab:lang_selector_item";

	/// <summary>
	/// Substitutes the theme ID into the {0} slot, so a theme ID of abc yields
	/// atlas:theme_icon_abc; the preloader registers icons through this same call, so lookups must
	/// use it too.
	/// </summary>
	public static string GetThemeIconAtlasID(string _themeID) {
		return String.Format(ThemeIconAtlasID_format, _themeID);
	}
}
