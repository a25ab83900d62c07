// Ads through Ads and PlaySession as the program joins them: the app is started, a game is
// started by the main menu's StartGameEvent, and the ads go through the Fyber and Pollfish stand-ins.
// Scenes and panels are not written: GameSceneStandIn stands in for GameScene (GameplayTests.Play);
// where a panel's button would answer, the test calls the handler that the button's callback calls,
// and a panel that the code keeps is built with ScreenParts.Make.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FyberPlugin;
using UnityEngine;
using ValleRia.Ads;
using ValleRia.Ads.Events;
using ValleRia.Application;
using ValleRia.Events;
using ValleRia.Unity.Ads.Networks;
using Xunit;
using Event = ValleRia.Events.Event;

public class AdsTests
{
    private static IAdPublisher Ads { get { return ServicesByType.GetService<IAdPublisher>(); } }

    /// <summary>From the process start: when (Time.time) the Fyber stand-in made each ad available, and when each scene first loaded.</summary>
    private static readonly List<KeyValuePair<float, AdFormat>> s_fetched = new List<KeyValuePair<float, AdFormat>>();
    private static readonly Dictionary<string, float> s_firstLoaded = new Dictionary<string, float>();

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void RecordFromStart() {
        FyberCallback.AdAvailable += _ad => s_fetched.Add(new KeyValuePair<float, AdFormat>(Time.time, _ad.AdFormat));
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += (_scene, _mode) => {
            if (!s_firstLoaded.ContainsKey(_scene.name)) s_firstLoaded[_scene.name] = Time.time;
        };
    }

    [Fact]
    public void StartUpStartsTheNetworksWithTheConfiguredKeysAndCachesTheBannerAndTheExtraLifeVideoAfterTheFyberDelay() {
        AppHarness.StartUp();
        float delay = (float)FyberConsts.DelayBeforeRequests.TotalSeconds;
        float earliest = s_firstLoaded["PreloaderScene"] + delay, latest = s_firstLoaded[AppHarness.MainMenuScene] + delay + 2f;
        AppHarness.RunUntil(() => Time.time > latest, latest);
        // the first of each comes after the delay (counted from the backend's readiness, during the
        // preloader), unless a game, which caches both too, came first
        float firstGame;
        earliest = Math.Min(earliest, s_firstLoaded.TryGetValue("GameScene", out firstGame) ? firstGame : earliest);
        foreach (AdFormat format in new[] { AdFormat.BANNER, AdFormat.REWARDED_VIDEO }) {
            Assert.InRange(s_fetched.Where(_f => _f.Value == format).Select(_f => _f.Key).DefaultIfEmpty(float.MaxValue).Min(), earliest, latest);
        }
        Assert.Equal(new[] { AppConfig.FYBER_APP_ID, AppConfig.FYBER_SEC_TOKEN, AppConfig.POLLFISH_KEY }, new[] { Fyber.AppId, Fyber.SecurityToken, Pollfish.ApiKey });
    }

    [Fact]
    public void TheBannerShowsWhenAGameStartsAndNotAfterTheGameOrOnTheMainMenu() {
        List<BannerAd> banners = new List<BannerAd>();
        Action<Ad> onAvailable = _ad => { if (_ad is BannerAd) banners.Add((BannerAd)_ad); };
        FyberCallback.AdAvailable += onAvailable;
        try {
            // a game quit before its banner was due: none comes on the main menu
            using (PlayedGame game = new PlayedGame(0)) {
                game.Play.Quit();
                Assert.False(AppHarness.RunUntil(() => banners.Any(_b => _b.Showing), 11f), "a banner on the main menu");
            }
            using (PlayedGame game = new PlayedGame(0)) {
                Assert.True(AppHarness.RunUntil(() => banners.Any(_b => _b.Showing), 11f), "no banner in the game");
                game.PlayUntilLost();
                Assert.True(AppHarness.RunUntil(() => !banners.Any(_b => _b.Showing), 5f), "the banner stayed after the game");
            }
        } finally {
            FyberCallback.AdAvailable -= onAvailable;
        }
    }

    [Fact]
    public void TheResultsInterstitialPlaysAndTheResultsFollow() {
        using (PlayedGame game = new PlayedGame(0)) {
            // the results stop the banner that the game cached, which drops it from the cache
            Assert.True(AppHarness.RunUntil(() => Ads.GetAvailableAdsAtPlacement("InGameBanner") == 1, 2f));
            int bannerDuringAd = -1;
            EventReceiver<VideoAdStarted> onStarted = new EventReceiver<VideoAdStarted>(_e => bannerDuringAd = Ads.GetAvailableAdsAtPlacement("InGameBanner"));
            Ads.AddListener(onStarted);
            game.PlayUntilLost();
            Assert.True(AppHarness.RunUntil(() => game.AdEvents.Contains("VideoAdClosed ResultsInterstitial fyber"), 5f));
            Ads.RemoveListener(onStarted);
            Assert.Equal(new[] { "VideoAdStarted ResultsInterstitial fyber", "AdShowResult ResultsInterstitial fyber True" }, game.AdEvents.Take(2));
            Assert.Equal(1, bannerDuringAd);
            Assert.Equal(0, Ads.GetAvailableAdsAtPlacement("InGameBanner"));
        }
    }

    [Fact]
    public void TheResultsFollowWithoutAnAdWhenRemoveAdsIsOwnedOrTheSessionMinimumIsNotReached() {
        foreach (bool removeAds in new[] { true, false }) {
            using (PlayedGame game = new PlayedGame(0)) {
                Assert.True(AppHarness.RunUntil(() => Ads.GetAvailableAdsAtPlacement("InGameBanner") == 1, 2f));
                StandardAdPlacement interstitial = (StandardAdPlacement)Ads.GetAdPlacement("ResultsInterstitial");
                int minSession = interstitial.MinSession;
                if (removeAds) {
                    Brimenex.Core.Luminus.Instance.UserStateMgr.AddResourceCount("RemoveAds", 1);
                } else {
                    interstitial.MinSession = ValleRia.Core.SW.AppHelper.SessionID + 1;
                }
                try {
                    game.PlayUntilLost();
                    // the results stop the banner, which drops it from the cache
                    Assert.True(AppHarness.RunUntil(() => Ads.GetAvailableAdsAtPlacement("InGameBanner") == 0, 5f), "no results");
                    AppHarness.RunUntil(() => false, 0.2f);
                    Assert.DoesNotContain(game.AdEvents, _e => _e.StartsWith("VideoAdStarted"));
                } finally {
                    if (removeAds) {
                        Brimenex.Core.Luminus.Instance.UserStateMgr.AddResourceCount("RemoveAds", -1);
                    }
                    interstitial.MinSession = minSession;
                }
            }
        }
    }

    [Fact]
    public void TheExtraLifeVideoGivesAnExtraLifeForThisGameAndASkippedOneNone() {
        using (PlayedGame game = new PlayedGame(1)) {
            game.AnswerExtraLifePanel(ContentType.Ad);
            Assert.True(AppHarness.RunUntil(() => game.AdEvents.Contains("AdShowResult ExtraLifeReward fyber True ExtraLifeReward"), 3f));
            Assert.Equal(ApplyExtraLifeEvent.EVENT_ID, game.SceneAnswerToLoss());
        }
        Action<Ad> closeEarly = _ad => _ad.CloseEarly();
        FyberCallback.AdStarted += closeEarly;
        try {
            using (PlayedGame game = new PlayedGame(1)) {
                game.AnswerExtraLifePanel(ContentType.Ad);
                Assert.True(AppHarness.RunUntil(() => game.AdEvents.Contains("AdSkip ExtraLifeReward fyber"), 3f));
                Assert.Equal(ApplyGameOverEvent.EVENT_ID, game.SceneAnswerToLoss());
            }
        } finally {
            FyberCallback.AdStarted -= closeEarly;
        }
    }

    [Fact]
    public void ASurveyForAnExtraLifeGivesOne() {
        using (PlayedGame game = new PlayedGame(1)) {
            // what AskIsUserWantsExtraLife reads to offer the survey
            Assert.True(AppHarness.RunUntil(() => Ads.GetAvailableAdsAtPlacement("ExtraLifeReward", "pollfish") > 0, 2f));
            game.AnswerExtraLifePanel(ContentType.Survey);
            Assert.True(AppHarness.RunUntil(() => game.AdEvents.Contains("AdShowResult ExtraLifeReward pollfish True ExtraLifeReward"), 3f));
            Assert.Equal("VideoAdStarted ExtraLifeReward pollfish", game.AdEvents[0]);
            Assert.Equal(ApplyExtraLifeEvent.EVENT_ID, game.SceneAnswerToLoss());
        }
    }

    [Fact]
    public void TheBlockSwapVideoSwapsTheBlocks() {
        using (PlayedGame game = new PlayedGame(0)) {
            // the swap button's request caches the video and asks with the swap panel, which can't be
            // made here: the test gives the request a panel built as its prefab would be
            Assert.Throws<ArgumentException>(() => game.Scene.DispatchEvent(new SwapBlocksButtonClickedEvent()));
            object purchases = Private.Field(game.Session, "m_blockSwapProvider");
            GenericPanel panel = ScreenParts.Make<GenericPanel>();
            panel.Init("BlockSwapPanel", PanelButtonType.Video | PanelButtonType.BuyWithCoins, "msgGetBlockRefresh", null, "BlockSwap");
            purchases.GetType().GetField("m_panel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(purchases, panel);
            Assert.True(AppHarness.RunUntil(() => Ads.GetAvailableAdsAtPlacement("BlockSwapReward") > 0, 2f));
            Block[] before = game.Scene.ViewModel.AvailableBlocks.ToArray();
            Private.Call(purchases, "OnUserAccept", PanelButtonType.Video); // the panel's video button
            Assert.True(AppHarness.RunUntil(() => game.AdEvents.Contains("AdShowResult BlockSwapReward fyber True SwapBlocks"), 3f));
            Assert.Contains(PrepareForBlockSwapEvent.EVENT_ID, game.Scene.SceneEvents);
            Assert.True(AppHarness.RunUntil(() => !game.Scene.ViewModel.AvailableBlocks.Intersect(before).Any(), 2f), "the blocks were not swapped");
            Assert.True(panel == null, "the swap panel stayed open");
        }
    }

    [Fact]
    public void ShowAdActionFinishesAfterTheAdItShows() {
        using (PlayedGame game = new PlayedGame(0)) {
            CacheAt("ResultsInterstitial");
            ShowAdAction action = new ShowAdAction("ResultsInterstitial");
            action.Execute();
            Assert.True(AppHarness.RunUntil(() => action.State == ValleRia.Actions.ActionState.Complete, 2f), "the action never finished");
            Assert.Contains("AdShowResult ResultsInterstitial fyber True", game.AdEvents);
            Assert.False(Ads.HasListener(action));
        }
    }

    [Fact]
    public void RewardedAdsCompleteOnceFailOnceAndAFailedRewardRuleReachesTheStoreAsAFailure() {
        using (PlayedGame game = new PlayedGame(0)) {
            List<string> received = new List<string>();
            EventReceiver record = new EventReceiver(_e => received.Add(_e.type));
            StoreClient store = new StoreClient(StoreActionProviderFactory.GetInGameStoreProvider("AdsTests"));
            store.AddListener(record);
            try {
                CacheAt("BlockSwapReward");
                Assert.True(store.ShowRewardedAd(1, "BlockSwapReward", "SwapBlocks", 1));
                Assert.True(AppHarness.RunUntil(() => received.Contains(RewardedAdsShownCompletely.EVENT_ID), 2f));
                // the backend refuses the reward of a resource it doesn't know
                U13BrimenexHelper.Instance.ExecuteWatchRewardedVideoRule("NoSuchResource");
                Assert.True(AppHarness.RunUntil(() => received.Contains(RewardedAdsFailure.EVENT_ID), 2f));
                Assert.DoesNotContain(RewardedAdsSuccess.EVENT_ID, received);
            } finally {
                store.Destroy();
            }

            // two ads wanted, one at hand: the second can't show and the player fails once; a video
            // shown later elsewhere rewards nothing
            received.Clear();
            RewardedAdPlayer player = new RewardedAdPlayer(2, "BlockSwapReward", "SwapBlocks", 1);
            player.AddListener(record);
            CacheAt("BlockSwapReward");
            player.StartShowing();
            Assert.True(AppHarness.RunUntil(() => received.Contains(RewardedAdsFailedToComplete.EVENT_ID), 2f));
            CacheAt("ExtraLifeReward");
            Ads.DisplayRewardedVideoAtPlacement("ExtraLifeReward", "ExtraLifeReward", "fyber");
            Assert.True(AppHarness.RunUntil(() => game.AdEvents.Contains("VideoAdClosed ExtraLifeReward fyber"), 2f));
            Assert.Equal(new[] { RewardedAdsFailedToComplete.EVENT_ID }, received);
        }
    }

    private static void CacheAt(string _placementID) {
        Ads.CacheAdAtPlacement(_placementID, "fyber");
        Assert.True(AppHarness.RunUntil(() => Ads.GetAvailableAdsAtPlacement(_placementID, "fyber") > 0, 2f));
    }

    /// <summary>
    /// A game (GameplayTests.Play) with the given number of games behind, its ad events recorded;
    /// Dispose ends it as the pause panel's quit does and restores what it changed.
    /// </summary>
    private sealed class PlayedGame : IDisposable
    {
        public readonly List<string> AdEvents = new List<string>();
        public readonly GameplayTests.Play Play;
        public GameSceneStandIn Scene { get { return Play.View; } }
        public readonly PlaySession Session;
        private readonly EventReceiver m_adListener;
        private readonly bool m_musicMuted;

        public PlayedGame(int _gamesPlayed) {
            AppHarness.StartUp();
            m_adListener = new EventReceiver(_e => AdEvents.Add(Describe(_e)));
            Ads.AddListener(m_adListener);
            Play = new GameplayTests.Play(false, _gamesPlayed);
            m_musicMuted = DarkTonic.MasterAudio.PersistentAudioSettings.MusicMuted;
            Session = (PlaySession)Private.Field(Private.Field(GameObject.Find("AppInitializer").GetComponent<AppInitializer>(), "m_coordinator"), "m_session");
        }

        /// <summary>
        /// Answers the extra-life panel that PlaySession opens at the start of a game (it can't be made
        /// here) with its video or survey button, as the panel's callback does.
        /// </summary>
        public void AnswerExtraLifePanel(ContentType _content) {
            AppHarness.RunUntil(() => false, 1.5f); // the panel comes 1.3 s after the scene is ready
            AdEvents.Clear();
            Private.Call(Session, "HandleExtraLifeUserResponse", true, _content);
        }

        /// <summary>What PlaySession sends the scene when the game is lost and the scene's lose sequence is done.</summary>
        public string SceneAnswerToLoss() {
            if (!Scene.Significant.Contains(SignificantEvent.GameStarted)) {
                // the info panel on an extra life's result can't be made here: its button's callback starts the game
                Private.Call(Session, "DoStartGame");
            }
            Scene.SceneEvents.Clear();
            PlayUntilLost();
            Func<string, bool> answer = _t => _t == ApplyExtraLifeEvent.EVENT_ID || _t == ApplyGameOverEvent.EVENT_ID;
            Assert.True(AppHarness.RunUntil(() => Scene.SceneEvents.Any(answer), 5f), "no answer to the loss");
            return Scene.SceneEvents.Single(answer);
        }

        /// <summary>Plays until the game is lost; the scene's stand-in ends the lose sequence ViewConsts.DelayOnLose later.</summary>
        public void PlayUntilLost() {
            Play.PlayUntilLost();
            AdEvents.Clear();
        }

        public void Dispose() {
            Play.Dispose();
            Ads.RemoveListener(m_adListener);
            // an extra life's info panel can't be made here: its exception ends the ad's report before the music is on again
            DarkTonic.MasterAudio.PersistentAudioSettings.MusicMuted = m_musicMuted;
        }
    }

    private static string Describe(Event _event) {
        AbstractAdEvent adEvent = _event as AbstractAdEvent;
        AdShowResult result = _event as AdShowResult;
        AdShowAttemptStopped stopped = _event as AdShowAttemptStopped;
        return _event.type + (adEvent != null ? " " + adEvent.Placement + " " + adEvent.Network : string.Empty)
            + (result != null ? " " + result.Success + (result.RewardID != null ? " " + result.RewardID : string.Empty) : string.Empty)
            + (stopped != null ? " " + stopped.Placement : string.Empty);
    }
}
