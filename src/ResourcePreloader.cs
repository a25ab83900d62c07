/*
 * Decides which assets go into the resource cache and when. There is a small startup set, a global
 * set of shared prefabs with one icon atlas per theme, and a swappable per-theme set: tile prefab,
 * background material and tile atlas. Every theme reuses the same three IDs, so switching themes
 * means unloading those IDs before loading the new theme's files.
 */
using UnityEngine;

public static class ResourcePreloader
{
    public static void LoadInitialResources()
    {
        ResourceCache.LoadPrefab(GameResourceConsts.AnimTileBoardPrefabID, "AnimTileBoard");
        ResourceCache.LoadPrefab(GameResourceConsts.AnimTilePrefabID, "AnimTile");
    }

    public static void LoadGlobalResources()
    {
        ResourceCache.LoadPrefab(GameResourceConsts.BoardPrefabID, "Board");
        ResourceCache.LoadPrefab(GameResourceConsts.BlockPrefabID, "Block");
        ResourceCache.LoadPrefab(GameResourceConsts.ScoreBonusPrefabID, "BonusMessage");
        ResourceCache.LoadPrefab(GameResourceConsts.ScoreBonusPrefabID, "BonusMessage");
        ResourceCache.LoadPrefab(GameResourceConsts.TutorialHandPrefabID, "Panels/Items/Tutorial/TutorialHand");
        ResourceCache.LoadPrefab(GameResourceConsts.LoadingIndicatorPrefabID, "LoadingIndicator");
        ResourceCache.LoadPrefab(GameResourceConsts.ShareScreenshotPrefabID, "ShareScreenshot");
        ResourceCache.LoadPrefab(GameResourceConsts.ThemeShopItemPrefabID, "Panels/Items/ThemeShopItem");
        ResourceCache.LoadPrefab(GameResourceConsts.ThemeShopPrefabID, "Panels/ThemeShopPanel");
        ResourceCache.LoadPrefab(GameResourceConsts.CoinBalancePrefabID, "Panels/CoinBalancePanel");
        ResourceCache.LoadPrefab(GameResourceConsts.LangSelectorItemPrefabID, "Panels/Items/LanguageSelectItem");

        // Load theme icons (no dynamic new theme additions currently supported)
        foreach (var themeName in ThemeInfoProvider.AllThemeNames)
        {
            // Each theme gets its own ID, e.g. theme abc becomes atlas:theme_icon_abc, loaded from
            // Prefabs/DummyAtlases/ThemeShop/ThemeIcons/abc.
            ResourceCache.LoadPrefab(GameResourceConsts.GetThemeIconAtlasID(themeName),
                "DummyAtlases/ThemeShop/ThemeIcons/" + themeName);
        }
    }

    // Unloads old theme, then loads and replaces current theme's resources
    public static void ReplaceThemeResources(string _themeName, ReferenceAtlasWrapper _atlasWrapper)
    {
        // Order matters: the new theme uses the same IDs, so loading first would hit the cache and
        // return the old theme's assets.
        UnloadThemeResources();
        LoadThemeResources(_themeName, _atlasWrapper);
    }

    public static void LoadThemeResources(string _themeName, ReferenceAtlasWrapper _atlasWrapper)
    {
        ResourceCache.LoadPrefab(GameResourceConsts.TilePrefabID, "Tilesets/" + ViewUtils.GetTilePrefabID(_themeName));
        ResourceCache.LoadMaterial(GameResourceConsts.BGMaterialID, "BGs/" + _themeName);

        var atlasContainer = ResourceCache.LoadPrefab(GameResourceConsts.TileAtlasID, "DummyAtlases/Tilesets/" + _themeName);
        // The atlas prefab must carry a UIAtlas component; the wrapper's atlases are all replaced
        // with a collection built from it.
        _atlasWrapper.ReplaceAll(new UIAtlasCollection("Tilesets/", true, atlasContainer.GetComponent<UIAtlas>()));
    }

    public static void UnloadThemeResources()
    {
        ResourceCache.UnloadResource(GameResourceConsts.TilePrefabID);
        ResourceCache.UnloadResource(GameResourceConsts.BGMaterialID);
        ResourceCache.UnloadResource(GameResourceConsts.TileAtlasID);
    }
}
