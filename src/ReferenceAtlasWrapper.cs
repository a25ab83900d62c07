/*
 * Manages groups of UI atlases whose sprite data is swapped for resolution-specific copies held in
 * ResourceCache. Each collection names a relative path and a list of atlases. LoadAll loads or
 * reuses from the cache an atlas prefab and its material for every atlas and points the atlas's
 * replacement at them. DestroyAll unloads both for collections flagged UnloadOnDestroy. Cache IDs
 * come from the path and the atlas name, and the load folder puts the current texture resolution
 * folder in front, so the same atlas resolves to different files at each resolution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValleRia.IO;
using UnityEngine;

[System.Serializable]
public struct UIAtlasCollection
{
    /// <summary>
    /// /atlases or /atlases/Chunks/?
    /// </summary>
    public string Path;
    public bool UnloadOnDestroy;
    /// <summary>
    /// This is a list reference, so copies of this struct, including the ones foreach hands out,
    /// still share the same atlases.
    /// </summary>
    public List<UIAtlas> Atlases;

    public UIAtlasCollection(string _path, bool _unloadOnDestroy, List<UIAtlas> _atlases)
    {
        Path = _path;
        UnloadOnDestroy = _unloadOnDestroy;
        Atlases = _atlases;
    }

    public UIAtlasCollection(string _path, bool _unloadOnDestroy, UIAtlas _atlas) : this(_path, _unloadOnDestroy, new List<UIAtlas>() { _atlas })
    {
    }
}

public class ReferenceAtlasWrapper
{
    private List<UIAtlasCollection> m_collections;

    public ReferenceAtlasWrapper() : this(new List<UIAtlasCollection>())
    {
    }

    public ReferenceAtlasWrapper(IList<UIAtlasCollection> _collections)
    {
        // Copies the given items into a new list, so later changes to the caller's list do not
        // affect this wrapper.
        m_collections = _collections.ToList();
    }

    public void AddCollection(UIAtlasCollection _collection)
    {
        m_collections.Add(_collection);
    }

    public void AddCollections(params UIAtlasCollection[] _collections)
    {
        m_collections.AddRange(_collections);
    }

    public void LoadAll()
    {
        foreach (UIAtlasCollection collection in m_collections)
        {
            CheckLoadResources(collection);
        }
    }

    public void DestroyAll()
    {
        foreach (UIAtlasCollection collection in m_collections)
        {
            if (collection.UnloadOnDestroy)
            {
                UnloadResources(collection);
            }
        }
    }

    public void ClearAll()
    {
        m_collections.Clear();
    }

    /// <summary>
    /// Order matters: the old collections are unloaded while they are still listed, then dropped,
    /// and only then is the new one added and loaded.
    /// </summary>
    public void ReplaceAll(UIAtlasCollection _collection)
    {
        DestroyAll();
        ClearAll();

        AddCollection(_collection);

        LoadAll();
    }

    private void CheckLoadResources(UIAtlasCollection _collection)
    {
        foreach (UIAtlas atlas in _collection.Atlases)
        {
            CheckLoadAtlas(_collection.Path, atlas);
        }
    }

    private void UnloadResources(UIAtlasCollection _collection)
    {
        foreach (UIAtlas atlas in _collection.Atlases)
        {
            CheckUnloadAtlas(_collection.Path, atlas);
        }
    }

    private void CheckLoadAtlas(string _path, UIAtlas _atlas)
    {
        string assetID = GetAssetFolder(_path, _atlas.name);
        string atlasID = GetAtlasID(_path, _atlas.name);
        string materialID = GetMaterialID(_path, _atlas.name);

        #region existence checks
        ResourceCacheState atlasState = ResourceCache.HasResource(atlasID, assetID);
        ResourceCacheState materialState = ResourceCache.HasResource(materialID, assetID);

        GameObject atlasObj = ResourceCache.GetGameObj(atlasID);
        Material materialObj = ResourceCache.GetMaterial(materialID);

        // Runs before any load, so that when the atlas is not cached the material currently on its
        // replacement is freed first.
        CheckUnloadExistingMaterial(_atlas, atlasState);

        // An ID that maps to a different file is unloaded and reloaded from this folder, a missing
        // entry is loaded, and an existing one keeps the object fetched from the cache above.
        // Materials follow the same three cases.
        if (atlasState == ResourceCacheState.IDExistsWithDifferentResource)
        {
            UnloadResource(atlasID);
            atlasObj = LoadAtlas(atlasID, assetID);
        }
        else if (atlasState == ResourceCacheState.ResourceDoesNotExist)
        {
            atlasObj = LoadAtlas(atlasID, assetID);
        }
        else if (atlasState == ResourceCacheState.ResourceExists)
        {
            SWLogger.Debug(" > Atlas is already loaded, will use from cache: " + atlasID);
        }

        if (materialState == ResourceCacheState.IDExistsWithDifferentResource)
        {
            UnloadResource(materialID);
            materialObj = LoadMaterial(materialID, assetID);
        }
        else if (materialState == ResourceCacheState.ResourceDoesNotExist)
        {
            materialObj = LoadMaterial(materialID, assetID);
        }
        else if (materialState == ResourceCacheState.ResourceExists)
        {
            SWLogger.Debug(" > Material is already loaded, will use from cache: " + materialID);
        }
        #endregion

        if (atlasObj == null)
        {
            SWLogger.Error("Atlas file could not be loaded from " + assetID);
        }

        if (materialObj == null)
        {
            SWLogger.Error("Atlas material could not be loaded from " + assetID);
        }

        // The replacement is changed only when both parts loaded, so a failed load leaves the
        // previous replacement in place apart from the logged errors.
        if (atlasObj == null || materialObj == null)
        {
            return;
        }

        _atlas.replacement = atlasObj.GetComponent<UIAtlas>();
        _atlas.replacement.spriteMaterial = materialObj;
    }

    private void CheckUnloadAtlas(string _path, UIAtlas _atlas)
    {
        string atlasID = GetAtlasID(_path, _atlas.name);
        string materialID = GetMaterialID(_path, _atlas.name);

        UnloadResource(atlasID);
        UnloadResource(materialID);
    }

    private GameObject LoadAtlas(string _atlasID, string _finalPath)
    {
        SWLogger.Debug("<color=white>@@ Load atlas:</color> <color=red>" + _atlasID + "</color> from: <color=green>" + _finalPath + "</color>");
        return ResourceCache.LoadAtlas(_atlasID, _finalPath);
    }

    private Material LoadMaterial(string _atlasID, string _finalPath)
    {
        return ResourceCache.LoadMaterial(_atlasID, _finalPath);
    }

    private void UnloadResource(string _id)
    {
        ResourceCache.UnloadResource(_id);
    }

    private void CheckUnloadExistingMaterial(UIAtlas _atlas, ResourceCacheState _state)
    {
        // Acts only for an atlas missing from the cache, at a texture resolution other than XHDPI,
        // and only when the atlas already has a replacement with a material.
        if (_state == ResourceCacheState.ResourceDoesNotExist)
        {
            if (ResolutionHelper.CurrentTextureResolution != ResolutionHelper.TextureResolution.XHDPI)
            {
                if (_atlas != null &&
                    _atlas.replacement != null &&
                    _atlas.replacement.spriteMaterial != null)
                {
                    SWLogger.Warning("$$$ Resource not found in cache and we are on XXHDPI, so we we will unload existing material for atlas: " + _atlas.name);

                    Resources.UnloadAsset(_atlas.replacement.spriteMaterial);
                }
            }
        }
    }

    /// <summary>
    /// The [atlas] and [material] prefixes keep the two cache entries of one atlas apart, even
    /// though they share the same path and name.
    /// </summary>
    private string GetAtlasID(string _relativePath, string _assetName)
    {
        return PathUtils.Combine("[atlas]", _relativePath, _assetName);
    }

    private string GetMaterialID(string _relativePath, string _assetName)
    {
        return PathUtils.Combine("[material]", _relativePath, _assetName);
    }

    /***
     * 
     * eg: (HDPI) XXHDPI/Atlases/Chunks/Letters/Eyes
     **/
    private string GetAssetFolder(string _relativePath, string _assetName)
    {
        // The resolution folder comes first, so the same path and name point to a different folder
        // at each texture resolution; both the prefab and its material load from this single
        // folder.
        return PathUtils.Combine
        (
            ResolutionHelper.GetTextureResolutionFolder(),
            _relativePath,
            _assetName
        );
    }
}
