// Test helper: the least stand-in for a loaded scene. The store's calls log analytics with the
// current scene's name, and in the game a store always runs inside a scene. Open makes this IScene
// (under "UI Root") the current scene through the scene manager; Close removes it and loads the
// main menu again, which leaves no current scene, as after start-up.
using UnityEngine;

public class TestScene : AbstractScene
{
    private static GameObject s_root;

    public override string Name { get { return SceneName.MainMenu; } }

    public static void Open() {
        s_root = new GameObject("UI Root");
        s_root.AddComponent<TestScene>();
        Object.DontDestroyOnLoad(s_root);
        Load();
    }

    public static void Close() {
        Object.Destroy(s_root);
        Load();
    }

    private static void Load() {
        int loaded = AppHarness.LoadedScenes.Count;
        Scenes.Instance.GoToScene(SceneName.MainMenu);
        AppHarness.RunUntil(() => AppHarness.LoadedScenes.Count > loaded);
    }
}
