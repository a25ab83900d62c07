// The host's part of the program: what Unity does around the game's scripts. It opens the first
// scene (InitialScene), adds AppInitializer to PreloaderScene when that scene loads, runs frames and
// prints the log and each start-up progress step. It ends with 0 once the app asks for the main menu
// scene, or with 1 after the time limit (seconds, first argument; 60 by default).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using ValleRia.Events;

public static class Program
{
    private const string kMainMenuScene = "MainMenuScene";

    public static int Main(string[] _args) {
        float timeLimit = _args.Length > 0 ? float.Parse(_args[0], System.Globalization.CultureInfo.InvariantCulture) : 60f;
        bool mainMenuRequested = false;

        SceneManager.sceneLoaded += (Scene _scene, LoadSceneMode _mode) => {
            Console.WriteLine("[host] scene loaded: " + _scene.name);
            if (_scene.name == "PreloaderScene") {
                AppSetup.Instance.AddListener(new EventReceiver<AppSetupProgress>(_progress => {
                    Console.WriteLine("[host] start-up step " + _progress.FinishedSteps + "/" + _progress.TotalSteps + " " + _progress.Context);
                }));
                new GameObject("AppInitializer").AddComponent<AppInitializer>();
            } else if (_scene.name == kMainMenuScene) {
                mainMenuRequested = true;
            }
        };

        new GameObject("InitialScene").AddComponent<InitialScene>();
        PlayerLoopRunner.Paced = true;
        PlayerLoopRunner.RunUntil(() => mainMenuRequested, timeLimit);

        // the player quits as it ends: the scripts get OnApplicationQuit and the preferences are saved
        Application.Quit();
        if (mainMenuRequested) {
            Console.WriteLine("[host] the main menu was requested: start-up complete");
            return 0;
        }
        Console.WriteLine("[host] time limit of " + timeLimit + " s reached before the main menu was requested");
        return 1;
    }
}
