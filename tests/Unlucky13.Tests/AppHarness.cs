// Test helper: runs the program as the host does (example/Program.cs), once per test process, on a
// fresh writable folder. The engine and the app are static singletons, so the tests share one
// started app and run one at a time.
using System;
using System.Collections.Generic;
using System.IO;
using Brimenex.Core;
using Brimenex.Events;
using UnityEngine;
using UnityEngine.SceneManagement;
using ValleRia.Events;
using ValleRia.Network.Connectivity;
using ValleRia.Network.Connectivity.Events;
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
        LuminusDispatchProxy.Instance.AddListener(new EventReceiver<Sync>(_sync => s_syncing = _sync.SyncType != Sync.Type.End));
    }

    /// <summary>
    /// Sets Luminus up again on the path as BrimenexInitHelper does, until its content is loaded and
    /// the backend detector has answered the new client (a detection still running would answer a
    /// backend started next as unreachable). The old client is reset once its sync thread has ended:
    /// the new one reads the same command folder, whose files the old thread would still take away.
    /// Achievements listens on the client itself, so it is attached to the new one as start-up does.
    /// </summary>
    public static void RelaunchBackendClient(string _path) {
        Luminus.Instance.StopSynchronization();
        Assert.True(RunUntil(() => !s_syncing), "the backend client did not stop syncing");
        Luminus.Reset();
        bool loaded = false, detected = false;
        EventReceiver<StandardContentLoaded>.ListenOnce(Luminus.Instance, _e => loaded = true);
        IBroadcastingDetector detector = DetectorLocator.Instance.GetBackendDetector();
        EventReceiver<ConnectivityResult> detection = new EventReceiver<ConnectivityResult>(_r => detected = true);
        detector.AddListener(detection);
        Luminus.Instance.Setup(U13BrimenexConfig.GetStandardConfig(_path));
        Luminus.Instance.StartSynchronization();
        Luminus.Instance.Login();
        Assert.True(RunUntil(() => loaded && detected), "Luminus did not load its content again");
        detector.RemoveListener(detection);
        Achievements.Instance.Init();
    }

    /// <summary>Runs frames until the condition holds or the timeout (seconds) passes.</summary>
    public static bool RunUntil(Func<bool> _condition, float _timeoutSeconds = 10f) {
        return PlayerLoopRunner.RunUntil(_condition, _timeoutSeconds);
    }
}

/// <summary>Test helper: reaches a private instance method or field of the program's code.</summary>
public static class Private
{
    public static object Call(object _owner, string _name, params object[] _args) {
        return _owner.GetType().GetMethod(_name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(_owner, _args);
    }

    public static object Field(object _owner, string _name) {
        return _owner.GetType().GetField(_name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(_owner);
    }
}
