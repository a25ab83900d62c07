// Test helper: runs the program as the host does (example/Program.cs), once per test process, on a
// fresh writable folder. The engine and the app are static singletons, so the tests share one
// started app and run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using ValleRia.Events;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class AppHarness
{
    public const string MainMenuScene = "MainMenuScene";

    public static readonly string DataPath;
    /// <summary>The backend's loopback port: nothing answers there (the app starts offline) until a test starts the stand-in on it.</summary>
    public static readonly int BackendPort = OnlineBackend.FreePort();
    public static readonly List<string> LoadedScenes = new List<string>();
    public static readonly List<AppSetupProgress> Progress = new List<AppSetupProgress>();
    public static readonly ConsoleRecorder Log = new ConsoleRecorder(Console.Out);

    /// <summary>
    /// Called with a loaded scene's name before the app looks for its objects: a test adds there the
    /// objects the unwritten scene would bring.
    /// </summary>
    public static Action<string> AddSceneObjects;

    private static bool s_started;
    private static volatile bool s_syncing;

    static AppHarness() {
        DataPath = Path.Combine(Path.GetTempPath(), "unlucky13-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNLUCKY13_DATA", DataPath);
        Console.SetOut(Log);
        Environment.SetEnvironmentVariable("LUMINUS_SERVER_URL", "http://127.0.0.1:" + BackendPort + "/");
        SceneManager.sceneLoaded += (Scene _scene, LoadSceneMode _mode) => {
            LoadedScenes.Add(_scene.name);
            if (AddSceneObjects != null) {
                AddSceneObjects(_scene.name);
            }
            if (_scene.name == "PreloaderScene") {
                AppSetup.Instance.AddListener(new EventReceiver<AppSetupProgress>(_progress => Progress.Add(_progress)));
                new GameObject("AppInitializer").AddComponent<AppInitializer>();
            }
        };
    }

    /// <summary>
    /// Opens InitialScene and runs frames until the app asks for the main menu (the first call only).
    /// </summary>
    public static void StartUp() {
        if (s_started) {
            return;
        }
        s_started = true;
        new GameObject("InitialScene").AddComponent<InitialScene>();
        Assert.True(RunUntil(() => LoadedScenes.Contains(MainMenuScene), 60f), "start-up did not reach the main menu");
        Brimenex.Core.LuminusDispatchProxy.Instance.AddListener(new EventReceiver<Brimenex.Events.Sync>(_sync => s_syncing = _sync.SyncType != Brimenex.Events.Sync.Type.End));
    }

    /// <summary>
    /// Luminus.Reset once the client's sync thread has ended: the client set up next reads the same
    /// command folder, whose files the old thread would still take away.
    /// </summary>
    public static void ResetBackendClient() {
        Brimenex.Core.Luminus.Instance.StopSynchronization();
        Assert.True(RunUntil(() => !s_syncing), "the backend client did not stop syncing");
        Brimenex.Core.Luminus.Reset();
    }

    /// <summary>Runs frames until the condition holds or the timeout (seconds) passes.</summary>
    public static bool RunUntil(Func<bool> _condition, float _timeoutSeconds = 10f) {
        return PlayerLoopRunner.RunUntil(_condition, _timeoutSeconds);
    }
}
