// Test helper: stand-in prefabs for panels, where a job can't go on without one (prefabs are not
// written, so PanelFactory finds none). A stand-in is the panel component with each of its public
// widget fields filled by a fresh widget (two levels deep, with a text child), put where the
// Resources stand-in finds "Prefabs/Panels/<id>"; Remove takes them away again.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class PanelPrefabs
{
    private static readonly List<GameObject> s_prefabs = new List<GameObject>();

    public static void Add<T>(string _panelID) where T : Component {
        GameObject store = new GameObject("PanelPrefabs");
        store.SetActive(false);
        Object.DontDestroyOnLoad(store);
        GameObject prefab = Child(store, _panelID);
        T panel = prefab.AddComponent<T>();
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
            if (typeof(Component).IsAssignableFrom(field.FieldType)) {
                GameObject widget = Child(Child(Child(prefab, field.Name), "Row"), "Widget");
                Child(widget, "Text").AddComponent<TMPro.TextMeshPro>();
                field.SetValue(panel, widget.AddComponent(field.FieldType));
            }
        }
        Cache()[typeof(GameObject).FullName + ":Prefabs/Panels/" + _panelID] = prefab;
        s_prefabs.Add(store);
    }

    public static void Remove() {
        foreach (GameObject store in s_prefabs) {
            Resources.UnloadAsset(store.transform.GetChild(0).gameObject);
            Object.Destroy(store);
        }
        s_prefabs.Clear();
    }

    private static GameObject Child(GameObject _parent, string _name) {
        GameObject child = new GameObject(_name);
        child.transform.parent = _parent.transform;
        return child;
    }

    private static Dictionary<string, Object> Cache() {
        return (Dictionary<string, Object>)typeof(Resources).GetField("s_loaded", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    }
}
