// Game services and peripherals: sign-in, leaderboards, achievements, analytics,
// notifications, sharing, support e-mail, Google account. The outside services are the stand-ins,
// seen through what they log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Brimenex.Core;
using GooglePlayGames;
using ValleRia.Application;
using ValleRia.Core;
using ValleRia.Events;
using ValleRia.Games.Gamification;
using ValleRia.LocalNotifications;
using ValleRia.Notifications;
using Xunit;

public class ServicesTests
{
    /// <summary>
    /// xUnit builds a new instance of this class for each test, so AppHarness.StartUp runs before
    /// every test here.
    /// </summary>
    public ServicesTests() {
        AppHarness.StartUp();
    }

    [Fact]
    public void StartUpSignsInToTheGameServiceAndTimesOutWhenItDoesNotAnswer() {
        // The harness keeps every progress report from start-up, so this checks that sign-in
        // completed there.
        Assert.Contains(AppHarness.Progress, _p => _p.Context == "GameServiceComplete");
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());

        // the same start-up step with a client that never answers, as a fresh helper runs it
        List<string> steps = new List<string>();
        // This is a new helper with its own listener, so steps holds only the contexts this helper
        // reports and none from the start-up already done.
        AppInitHelper helper = new AppInitHelper();
        helper.Setup(new AppLoadingStateProvider());
        helper.AddListener(new EventReceiver<AppSetupProgress>(_p => steps.Add(_p.Context)));
        // WithClient puts the client back in a finally, so the rest of the run gets its sign-in
        // client again even if the wait fails.
        WithClient(new TestClient(), () => {
            Private.Call(helper, "CheckLoginGameNetwork");
            // The wait allows up to 12 seconds of frames for the timeout context to arrive.
            Assert.True(AppHarness.RunUntil(() => steps.Contains("GameServiceTimeout"), 12f));
        });
        // Exactly two contexts in this order means the call started the step and then timed out,
        // with no completion in between.
        Assert.Equal(new[] { "GameService", "GameServiceTimeout" }, steps);
    }

    [Fact]
    public void AGameSendsItsBestScoreAndStatsToTheGameServiceWhoseScreensShowThem() {
        // The saved best score is put back after the game, before the assertions run.
        int best = U13BrimenexHelper.Instance.GetBestScore();
        U13BrimenexHelper.Instance.UpdateMetric(Brimenex.GameMetrics.MetricModifyAction.REPLACE, "best_score", "0");
        // Best score is set to 0 and the wait confirms the backend reports it.
        Assert.True(AppHarness.RunUntil(() => U13BrimenexHelper.Instance.GetBestScore() == 0));
        GameResults results = null;
        string game = ServicesParts.Logged(() => ServicesParts.PlayOneGame(_r => results = _r));
        // The saved best goes back with REPLACE_GT rather than REPLACE.
        U13BrimenexHelper.Instance.UpdateMetric(Brimenex.GameMetrics.MetricModifyAction.REPLACE_GT, "best_score", best.ToString());
        // results is filled by the callback during the game, so the logged line must name that
        // game's exact score.
        Assert.Contains("score " + results.Score + " submitted to leaderboard_high_score", game);

        string screens = ServicesParts.Logged(() => ServicesParts.InScene<AdTestScene>(SceneName.AdTesting, _scene => {
            Leaderboards.PresentRootOnScreen();
            Achievements.PresentAchievementsOnScreen();
        }));
        Assert.Contains("leaderboards screen: leaderboard_high_score: ", screens);
        Assert.Contains("achievements screen: ", screens);
        Assert.Contains("achievement_remove_tiles_overall_4 ", screens);
    }

    [Fact]
    public void UnlockingAThemeUnlocksItsAchievement() {
        U13BrimenexHelper backend = U13BrimenexHelper.Instance;
        // The theme chosen is the first whose resource has a positive cost and is still locked.
        // First throws if no theme qualifies.
        string theme = ThemeInfoProvider.AllThemeNames.Select(U13AppConsts.GetResoureNameByThemeID).First(_r => backend.GetUnlockCost(_r) > 0 && !backend.IsFeatureUnlocked(_r));
        int cost = U13BrimenexHelper.Instance.GetUnlockCost(theme);
        // A results entry with cost as its first stat is sent through the results rule, and the
        // wait below shows it becomes coins. For example, a cost of 500 gives at least 500 coins.
        U13BrimenexHelper.Instance.ExecuteGameResultsRule(new GameResults(new EventAwareGameStats(cost, 0, 0), 0));
        Assert.True(AppHarness.RunUntil(() => U13BrimenexHelper.Instance.GetPlayerCoins() >= cost));
        string log = ServicesParts.Logged(() => {
            U13BrimenexHelper.Instance.UnlockResource(theme);
            Assert.True(AppHarness.RunUntil(() => U13BrimenexHelper.Instance.IsFeatureUnlocked(theme)));
            // Opening the achievements screen inside the logged block puts the unlocked
            // achievement into the log text.
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        });
        Assert.Contains("achievement_unlock_a_theme unlocked", log);
    }

    [Fact]
    public void StoredAchievementProgressWithABadEntryStillLoads() {
        // The stored value is saved here and written back in finally, so later tests see it
        // unchanged.
        string stored = SW.Storage.Get<string>("unlocked_achievements", string.Empty);
        // One well-formed id:progress entry is followed by one with no colon.
        SW.Storage.Set("unlocked_achievements", "achievement_x:100,broken");
        try {
            // Passing true lets Activator use a non-public constructor, giving a separate instance
            // that Init can load from storage.
            Achievements achievements = (Achievements)Activator.CreateInstance(typeof(Achievements), true);
            achievements.Init();
            // The listener Init registered is removed, so this throwaway instance stops receiving
            // events after the test.
            Luminus.Instance.RemoveListener(achievements);
            // The good entry's 100 must survive the broken one that follows it.
            Assert.Equal(100d, Private.Call(achievements, "GetReportedProgress", "achievement_x"));
        }
        finally {
            SW.Storage.Set("unlocked_achievements", stored);
        }
    }

    [Fact]
    public void AnalyticsEventsReachTheConsoleLoggerAndUnityAnalyticsWithTheirParameters() {
        // Since(0) reads the whole log, including what the constructor's start-up wrote.
        Assert.Contains("[UnityAnalytics] event AppStarted {duration_sec=", AppHarness.Log.Since(0));
        string scene = ServicesParts.Logged(() => ServicesParts.InScene<AdTestScene>(SceneName.AdTesting, _scene => { }));
        Assert.Contains("[Analytics] SceneOpened {", scene);
        Assert.Contains("[UnityAnalytics] event SceneOpened {", scene);
        GameResults results = null;
        string game = ServicesParts.Logged(() => ServicesParts.PlayOneGame(_r => results = _r));
        Assert.Contains("[Analytics] GameCompleted {", game);
        Assert.Contains("[UnityAnalytics] event GameCompleted {", game);
        // The trailing comma pins the whole number, so a score of 12 cannot match inside
        // "score=123,".
        Assert.Contains("score=" + results.Score + ",", game);
    }

    [Fact]
    public void RetentionRemindersAreScheduledAtStartUpAndAfterAGame() {
        // the platform's service shows nothing here: the reminders manager schedules with a recorder meanwhile
        LocalNotificationsManager reminders = ServicesByType.GetService<LocalNotificationsManager>();
        // The field is private, so reflection swaps in the recorder, and finally puts the saved
        // service back.
        FieldInfo serviceField = typeof(LocalNotificationsManager).GetField("m_notificationsService", BindingFlags.NonPublic | BindingFlags.Instance);
        object service = serviceField.GetValue(reminders);
        ReminderRecorder recorder = new ReminderRecorder();
        serviceField.SetValue(reminders, recorder);
        try {
            // what start-up does once its steps are complete
            Private.Call(new AppInitHelper(), "HandlePreloadingCompleted");
            // The scheduled IDs must equal DayReminderIDs, in the same order.
            Assert.Equal(LocalNotificationsConsts.DayReminderIDs, recorder.Scheduled.Select(_n => _n.ID));
            // Clearing the list first means the count below counts only what the game schedules.
            recorder.Scheduled.Clear();
            ServicesParts.PlayOneGame(_r => { });
            Assert.True(AppHarness.RunUntil(() => recorder.Scheduled.Count == 4));
        } finally {
            serviceField.SetValue(reminders, service);
        }
        DateTime first = SW.AppHelper.FirstLaunchDate.Date;
        // Each date is the first launch day at midnight plus 1, 7, 14 or 30 days, then 10.5 hours.
        // A first launch on day D gives D+1 at 10:30, D+7 at 10:30, and so on.
        Assert.Equal(new[] { 1, 7, 14, 30 }.Select(_d => first.AddDays(_d).AddHours(10.5)), recorder.Scheduled.Select(_n => _n.Date));
        // The second reminder, index 1, carries the current best score.
        Assert.Equal("Can you beat your best score of " + U13BrimenexHelper.Instance.GetBestScore() + "?", recorder.Scheduled[1].Message);
        Assert.Equal("Your board is waiting. Come back for another round!", recorder.Scheduled[0].Message);
    }

    [Fact]
    public void PushRegistrationIsAndroidOnlyAtAppStartAndForcedRegistrationListensToNotifications() {
        ILocalNotificationService service = ServicesByType.GetService<ILocalNotificationService>();
        NotificationsRegistrationHelper registration = ServicesByType.GetService<NotificationsRegistrationHelper>();
        // start-up checked at AppStart: registering there is Android's; iOS waits for the main menu
        string atStart = ServicesParts.Logged(() => service.DispatchEvent(new NotificationReceivedEvent("reminder", false)));
        Assert.DoesNotContain("event NotificationReceived", atStart);
        string forced = ServicesParts.Logged(() => {
            // After a forced registration, the same event reaches the analytics log.
            registration.Check(NotificationsRegistrationHelper.RegistrationPoint.Forced);
            service.DispatchEvent(new NotificationReceivedEvent("reminder", false));
        });
        Assert.Contains("[UnityAnalytics] event NotificationReceived {", forced);
    }

    [Fact]
    public void TheResultsAreSharedWithTheirImage() {
        GameResults results = new GameResults(new EventAwareGameStats(3, 0, 0), 321);
        // In the Editor, Share logs the sharing info instead of sharing, so the assertion reads
        // the subject built from the score 321.
        string log = ServicesParts.Logged(() => new NativeSharer(new ShareImageFactory().GetPath(), results).Share());
        Assert.Contains("Native sharing is not supported on the Editor. This is the sharing information: [SharingInfo Subject=I scored 321 in Unlucky 13!, Message=Can you beat my score?, URL=https://unlucky13.example/get, ImagePath=" + new ShareImageFactory().GetPath() + "]", log);
    }

    [Fact]
    public void SupportAndFeedbackMailsCarryTheDeviceAndAppDetails() {
        // The log is split into lines, only mailto lines are kept, and each is percent-decoded so
        // subject and body text can be matched as plain text. ReportIssue runs first, so its mail
        // is mails[0].
        string[] mails = ServicesParts.Logged(() => {
            ExternalActions.ReportIssue();
            ExternalActions.SendFeedback();
        }).Split('\n').Where(_l => _l.Contains("Application.OpenURL: mailto:")).Select(Uri.UnescapeDataString).ToArray();
        Assert.Equal(2, mails.Length);
        Assert.Contains("mailto:support@unlucky13.example?", mails[0]);
        Assert.Contains("subject=Unlucky 13 [LINUX] | Report an issue for v. 1.0.0 | Session: " + SW.AppHelper.SessionID, mails[0]);
        Assert.Contains("body=Please describe the issue:", mails[0]);
        Assert.Contains("| Send feedback for v. 1.0.0", mails[1]);
        foreach (string mail in mails) {
            // Each detail must end with a line break inside the decoded body.
            Assert.Contains("Device: " + U13BrimenexHelper.Instance.DeviceInfoProvider.Model + "\n", mail);
            Assert.Contains("User Token: " + Luminus.Instance.UserToken + "\n", mail);
            Assert.Contains("Coins: " + U13BrimenexHelper.Instance.GetPlayerCoins() + "\n", mail);
        }
    }

    [Fact]
    public void RateAppIsAskedOnceTheGamesCountEnoughAndNotAgainAfterARatingOrARefusal() {
        // A loaded scene and a GenericPanel prefab are needed for the prompt panel, and finally
        // removes both.
        TestScene.Open();
        PanelPrefabs.Add<GenericPanel>("GenericPanel");
        try {
            // rated: a plain game counts too little, a 300K one enough; enjoying it, the user rates
            FreshRateAppValues();
            Assert.False(CheckRateAfterAGame(1000));
            Assert.True(CheckRateAfterAGame(300001));
            string log = ServicesParts.Logged(() => {
                Answer(PanelButtonType.ThumbsUp);
                Answer(PanelButtonType.Rate);
            });
            Assert.Contains("Application.OpenURL: ", log);
            Assert.True(U13RateApp.Instance.HasRatedAnyVersion());
            // Once the user has rated, the same qualifying game no longer brings a prompt.
            Assert.False(CheckRateAfterAGame(300001));

            // refused: not enjoying it, the user declines to send feedback
            FreshRateAppValues();
            Assert.True(CheckRateAfterAGame(300001));
            Answer(PanelButtonType.ThumbsDown);
            Answer(PanelButtonType.No);
            Assert.False(U13RateApp.Instance.HasRatedAnyVersion());
            // After a refusal the check stays false, even though nothing was rated.
            Assert.False(CheckRateAfterAGame(300001));
        } finally {
            PanelPrefabs.Remove();
            TestScene.Close();
        }
    }

    /// <summary>
    /// Removing these keys means no earlier prompt count, points, rated versions or prompt time is
    /// read by the next check.
    /// </summary>
    private static void FreshRateAppValues() {
        foreach (string key in new[] { "rateapp_total_prompts", "rateapp_significance_points", "rateapp_rated_versions", "rateapp_last_prompt_ticks" }) {
            SW.Storage.Remove(key);
        }
    }

    /// <summary>A game's end as PlaySession tells the rate-app rules: the results, then the check.</summary>
    private static bool CheckRateAfterAGame(int _score) {
        // Each call adds one game of stats (10, 0, 0), so what the check returns can depend on
        // earlier calls and stored keys as well as this score.
        U13RateApp.Instance.HandleUserCompletedGame(new GameResults(new EventAwareGameStats(10, 0, 0), _score));
        return U13RateApp.Instance.CheckRateNow();
    }

    /// <summary>Presses the button of that type on the latest panel.</summary>
    private static void Answer(PanelButtonType _button) {
        // The cast assumes the latest panel is a GenericPanel.
        GenericPanel panel = (GenericPanel)PanelMgr.Instance.LatestPanel;
        // Any type other than ThumbsUp, ThumbsDown or Rate presses the No button.
        panel.OnButtonClicked(_button == PanelButtonType.ThumbsUp ? panel.m_thumbsUpButton : _button == PanelButtonType.ThumbsDown ? panel.m_thumbsDownButton
                              : _button == PanelButtonType.Rate ? panel.m_rateButton : panel.m_noButton);
        // It waits up to one second for the panel to close or be replaced, and does not assert
        // that this happened.
        AppHarness.RunUntil(() => PanelMgr.Instance.LatestPanel != panel, 1f);
    }

    /// <summary>
    /// The manager now under GooglePlayClientID is saved, _client is added under that same ID, and
    /// the saved one is added back in finally.
    /// </summary>
    private static void WithClient(IGameService _client, Action _body) {
        IGameService standIn = SW.GameServices.GetManagerByID(GooglePlayClientID);
        SW.GameServices.AddManager(_client);
        try {
            _body();
        }
        finally {
            SW.GameServices.AddManager(standIn);
        }
    }

    private const string GooglePlayClientID = "GooglePlayServices";

    /// <summary>The platform's notification service, but keeping what is scheduled.</summary>
    private class ReminderRecorder : NoopNotificationService, ILocalNotificationService
    {
        /// <summary>
        /// This list is public so tests can read and clear what was scheduled.
        /// </summary>
        public readonly List<SLocalNotification> Scheduled = new List<SLocalNotification>();

        /// <summary>
        /// new hides the base method. Because the class lists ILocalNotificationService again,
        /// calls made through that interface reach this method, while calls through a
        /// NoopNotificationService reference do not.
        /// </summary>
        public new void ScheduleLocalNotification(SLocalNotification _notif) {
            Scheduled.Add(_notif);
        }
    }

    /// <summary>A sign-in client that never answers.</summary>
    private class TestClient : EventDispatcher, IGameService
    {
        /// <summary>
        /// This ID matches the one WithClient saved, so this client takes the sign-in client's
        /// place.
        /// </summary>
        public string ID { get { return GooglePlayClientID; } }

        public bool IsAuthenticated() { return false; }

        /// <summary>
        /// Nothing is dispatched here, so a sign-in waiting on this client only ends by timing out.
        /// </summary>
        public void AuthenticatePlayer() { }

        public void SignOut() { }
    }
}
