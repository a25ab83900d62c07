// Stand-in for NGUI's NGUITools: adds a copy of a prefab under a parent, as the factories do.
using UnityEngine;

public static class NGUITools
{
    /// <summary>Clones the prefab and puts it under the parent with a reset local transform.</summary>
    public static GameObject AddChild(GameObject _parent, GameObject _prefab)
    {
        GameObject go = Object.Instantiate(_prefab);
        if (go != null && _parent != null)
        {
            Transform t = go.transform;
            t.parent = _parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
        return go;
    }
}
