// Test helpers for the services: what the code logs at every level, a scene to run in (screens
// read the current scene's name for analytics), and a game played from the main menu's play button
// to its results with the game scene's stand-in (GameplayTests.Play).
using System;
using System.Linq;
using UnityEngine;
using ValleRia.Ads;
using ValleRia.Ads.Events;
using ValleRia.Application;
using ValleRia.Events;
using ValleRia.Core;
using ValleRia.Logging;
using Xunit;

public static class ServicesParts
{
    /// <summary>What the code logs, the app's logger lowered to Debug meanwhile (a release build logs warnings only).</summary>
    public static string Logged(Action _code) {
        AbstractLogger logger = (AbstractLogger)SW.Logger;
        LogLevel level = logger.Level;
        logger.SetLevel(LogLevel.Debug);
        int mark = AppHarness.Log.Mark;
        try {
            _code();
        }
        finally {
            logger.SetLevel(level);
        }
        return AppHarness.Log.Since(mark);
    }

    /// <summary>
    /// Runs the body with a scene's script under "UI Root" (as its loaded scene holds it), opened
    /// through Scenes where a name is given (with a listener, through LoadSceneAndStartListening),
    /// then leaves it (by default through Scenes) for the main menu.
    /// </summary>
    public static void InScene<T>(string _sceneName, Action<T> _body, Action<T> _leave = null, IEventReceiver _sceneListener = null) where T : AbstractScene {
        GameObject root = new GameObject("UI Root");
        UnityEngine.Object.DontDestroyOnLoad(root);
        T scene = root.AddComponent<T>();
        try {
            if (_sceneListener != null) {
                Scenes.Instance.LoadSceneAndStartListening(_sceneName, _sceneListener);
            } else if (_sceneName != null) {
                Scenes.Instance.GoToScene(_sceneName);
            }
            if (_sceneName != null) {
                Assert.True(AppHarness.RunUntil(() => Scenes.Instance.CurrentScene == scene), "the scene did not open");
            }
            _body(scene);
        }
        finally {
            UnityEngine.Object.Destroy(root);
            Assert.True(AppHarness.RunUntil(() => root == null));
            (_leave ?? (_s => Scenes.Instance.GoToScene(SceneName.MainMenu)))(scene);
            Assert.True(AppHarness.RunUntil(() => Scenes.Instance.CurrentLevelName == AppHarness.MainMenuScene && AppHarness.LoadedScenes.Last() == AppHarness.MainMenuScene));
        }
    }

    /// <summary>
    /// Plays one game as a player past the tutorial who has played none yet (so no extra-life
    /// question, whose panel is not written): started by the play button, blocks placed until it is
    /// lost, as the game scene reports it. The body runs at the results, once the interstitial before
    /// them ended; the player's stats and flags are put back afterwards.
    /// </summary>
    public static void PlayOneGame(Action<GameResults> _atResults) {
        using (GameplayTests.Play play = new GameplayTests.Play()) {
            bool resultsShown = false;
            IAdPublisher publisher = ServicesByType.GetService<IAdPublisher>();
            EventReceiver interstitialEnd = new EventReceiver(_e => {
                AdShowResult shown = _e as AdShowResult;
                AdShowAttemptStopped stopped = _e as AdShowAttemptStopped;
                resultsShown |= (shown != null && shown.Placement == "ResultsInterstitial") || (stopped != null && stopped.Placement == "ResultsInterstitial");
            });
            publisher.AddListener(interstitialEnd);
            try {
                play.PlayUntilLost();
                Assert.True(AppHarness.RunUntil(() => resultsShown), "the results did not show");
                _atResults(play.View.ViewModel.GetResults());
            } finally {
                publisher.RemoveListener(interstitialEnd);
            }
        }
    }
}
