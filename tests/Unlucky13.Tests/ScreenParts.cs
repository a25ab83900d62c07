// Test helpers for the screens, whose scene and prefab objects are not written: a screen script on
// an object built as its prefab would hold it, the log of a piece of code, and the player's
// preferences read back from their file as a restarted app reads them.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using ValleRia.Events;
using Xunit;

public static class ScreenParts
{
    /// <summary>
    /// The script on a new object with its inspector fields filled: each component or object field
    /// gets an object of its own two levels down (panels reach for a button's parents), a panel gets
    /// its UIPanel. The object wakes (Awake, OnEnable) once the fields are set, unless asked not to.
    /// </summary>
    public static T Make<T>(bool _wake = true) where T : MonoBehaviour {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        if (typeof(AbstractPanel).IsAssignableFrom(typeof(T))) {
            go.AddComponent<UIPanel>();
        }
        T script = go.AddComponent<T>();
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance)) {
            bool isObject = field.FieldType == typeof(GameObject);
            if (!isObject && (!typeof(Component).IsAssignableFrom(field.FieldType) || field.FieldType.IsAbstract)) {
                continue;
            }
            GameObject holder = new GameObject(field.Name + "Holder");
            holder.transform.parent = new GameObject(field.Name + "Row").transform;
            holder.transform.parent.parent = go.transform;
            GameObject part = new GameObject(field.Name);
            part.transform.parent = holder.transform;
            field.SetValue(script, isObject ? (object)part : part.AddComponent(field.FieldType));
        }
        go.SetActive(_wake);
        return script;
    }

    /// <summary>
    /// Runs the body in the ad test scene (a scene script that needs no objects of its own, kept
    /// under "UI Root" as the scene would hold it), reached through Scenes as the app goes to a
    /// scene; with a listener, through LoadSceneAndStartListening. Afterwards the scene's exit button
    /// takes the app back to the main menu.
    /// </summary>
    public static void InAdTestScene(Action<AdTestScene> _body, IEventReceiver _sceneListener = null) {
        ServicesParts.InScene(SceneName.AdTesting, _body, _scene => _scene.OnExitButtonPressed(), _sceneListener);
    }

    /// <summary>
    /// Saves the preferences as quitting does and reads them back from their file, as the next start
    /// does: after this they hold only what was written there.
    /// </summary>
    public static void ReloadPreferences() {
        PlayerPrefs.Save();
        Environment.SetEnvironmentVariable("UNLUCKY13_DATA", Path.Combine(AppHarness.DataPath, "elsewhere"));
        PlayerPrefs.HasKey(string.Empty);
        Environment.SetEnvironmentVariable("UNLUCKY13_DATA", AppHarness.DataPath);
    }
}
