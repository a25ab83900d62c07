/*
 * Maps logical scene names to scene file names by appending "Scene", e.g. "MainMenu" becomes
 * "MainMenuScene". The map is built once in the static constructor with six names, so others such
 * as Preloader have no entry.
 */
using System.Collections.Generic;
using ValleRia;
using ValleRia.Logging;

public static class SceneNameProvider {

    private static Dictionary<string, string> s_map;

    static SceneNameProvider () {
        s_map = new Dictionary<string, string> ();
        AddDefault (SceneName.AudioSetup);
        AddDefault (SceneName.MainMenu);
        AddDefault (SceneName.ThemeSelection);
        AddDefault (SceneName.Lose);
        AddDefault (SceneName.AdTesting);

        AddDefault (SceneName.Game);
    }

    public static string GetNameFor(string _id) {
        try {
            return s_map [_id];
        } catch(KeyNotFoundException) {
            Logger.Error ("Scene '" + _id + "' not found in SceneNameProvider map. Consider adding it.");
            // An unregistered name is logged, and the KeyNotFoundException is rethrown to the
            // caller.
            throw;
        }
    }

    /// <summary>
    /// Searches linearly by file name: "GameScene" returns "Game", and an unknown name comes back
    /// unchanged.
    /// </summary>
    public static string GetReverseNameFor(string _id) {
        foreach (KeyValuePair<string, string> pair in s_map) {
            if (pair.Value == _id) {
                return pair.Key;
            }
        }
        return _id;
    }

    private static void AddDefault(string _name) {
        AddPair (_name, _name + "Scene");
    }

    private static void AddPair(string _sceneName, string _sceneFilename) {
        // Dictionary.Add throws if the same scene name is registered twice.
        s_map.Add (_sceneName, _sceneFilename);
    }

}
