// Test helper: stand-in prefabs for panels, where a job can't go on without one (prefabs are not
// written, so PanelFactory finds none). A stand-in is the panel as ScreenParts.Make builds it, kept
// asleep under an inactive holder where the Resources stand-in finds "Prefabs/Panels/<id>"; the
// copies PanelFactory makes of it wake. Remove takes them away again.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class PanelPrefabs
{
    private static readonly List<GameObject> s_holders = new List<GameObject>();

    public static T Add<T>(string _panelID) where T : AbstractPanel {
        GameObject holder = new GameObject("PanelPrefabs");
        holder.SetActive(false);
        Object.DontDestroyOnLoad(holder);
        T panel = ScreenParts.Make<T>(false);
        panel.name = _panelID;
        panel.transform.parent = holder.transform;
        panel.gameObject.SetActive(true);
        Cache()[typeof(GameObject).FullName + ":Prefabs/Panels/" + _panelID] = panel.gameObject;
        s_holders.Add(holder);
        return panel;
    }

    public static void Remove() {
        foreach (GameObject holder in s_holders) {
            Resources.UnloadAsset(holder.transform.GetChild(0).gameObject);
            Object.Destroy(holder);
        }
        s_holders.Clear();
    }

    private static Dictionary<string, Object> Cache() {
        return (Dictionary<string, Object>)typeof(Resources).GetField("s_loaded", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
    }
}
