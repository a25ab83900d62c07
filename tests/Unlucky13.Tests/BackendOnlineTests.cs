// The backend online: the started app against the backend stand-in (OnlineBackend).
extern alias backend;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using backend::BackendStandIn;
using Brimenex.Core;
using Brimenex.Events;
using Brimenex.GameMetrics;
using Brimenex.Leaderboards;
using GooglePlayGames;
using ValleRia.Events;
using Xunit;

public class BackendOnlineTests
{
    private static U13BrimenexHelper Helper { get { return U13BrimenexHelper.Instance; } }

    [Fact]
    public void OnlineStartUpLogsInAndLoadsFromTheServer() {
        // the app starts offline once per test process, so this runs the stand-in and the example as the README does
        string url = "http://127.0.0.1:" + OnlineBackend.FreePort() + "/";
        List<string> serverLog = new List<string>();
        using (Process server = Run("BackendServer.dll", new Uri(url).Port.ToString(), serverLog, null)) {
            try {
                Assert.True(SpinWait.SpinUntil(() => Lines(serverLog).Any(_l => _l.Contains("listening")), 20000), "the stand-in did not start");
                List<string> appLog = new List<string>();
                using (Process app = Run("Unlucky13.Example.dll", "30", appLog, url)) {
                    Assert.True(app.WaitForExit(60000), "the example did not end");
                    // The second WaitForExit, without a timeout, also waits for the redirected
                    // output to be read in full, so the log shown in the failure message is
                    // complete.
                    app.WaitForExit();
                    Assert.True(app.ExitCode == 0, string.Join("\n", Lines(appLog)));
                }
                foreach (string command in new[] { "login", "get_resource_list", "get_game_state", "get_user_metrics" }) {
                    Assert.Contains("[backend] " + command + " -> OK", Lines(serverLog));
                }
            } finally {
                server.Kill();
            }
        }
    }

    [Fact]
    public void CoinsSpentOfflineReachTheServerWhenItComesBack() {
        AppHarness.StartUp();
        // The shared app starts offline, and this test needs the backend to be down while it earns
        // and spends.
        Assert.False(OnlineBackend.IsOnline);
        int coins = Helper.GetPlayerCoins();
        // The expected gain of 2500 comes from EventAwareGameStats(1500, 10, 1000): 1500 + 1000.
        // The middle value does not add coins.
        Helper.ExecuteGameResultsRule(new GameResults(new EventAwareGameStats(1500, 10, 1000), 900));
        Assert.True(AppHarness.RunUntil(() => Helper.GetPlayerCoins() == coins + 2500), "the offline game did not run");
        int swaps = Luminus.Instance.GetResourceCount("SwapBlocks");
        Helper.UnlockResource("SwapBlocks");
        Assert.True(AppHarness.RunUntil(() => Luminus.Instance.GetResourceCount("SwapBlocks") == swaps + 1), "the offline purchase did not run");
        // The coins and swap count are updated to what the client holds after the purchase, which
        // are the values the server must end up with.
        coins = Helper.GetPlayerCoins();
        swaps++;

        List<Sync> syncs = new List<Sync>();
        EventReceiver<Sync> receiver = new EventReceiver<Sync>(_sync => syncs.Add(_sync));
        LuminusDispatchProxy.Instance.AddListener(receiver);
        BackendServer server = OnlineBackend.Start();
        try {
            // The test waits for a finished sync that sent at least two commands, the game and the
            // purchase, each of them completed.
            Assert.True(AppHarness.RunUntil(() => syncs.Any(_s => _s.SyncType == Sync.Type.End && _s.Total >= 2 && _s.Completed == _s.Total)), "no complete sync");
            Assert.Contains(syncs, _s => _s.SyncType == Sync.Type.Start);
            // the server now holds what the client had offline
            BackendUser user = server.GetUser(Luminus.Instance.UserToken);
            Assert.Equal(coins, user.Count("coins"));
            Assert.Equal(swaps, user.Count("SwapBlocks"));
        } finally {
            LuminusDispatchProxy.Instance.RemoveListener(receiver);
            OnlineBackend.Stop(server);
        }
    }

    [Fact]
    public void SignInGetsTheSameUserBackOnAFreshInstallAndLogOutLeavesIt() {
        BackendServer server = OnlineBackend.Start();
        try {
            // on installs with nothing queued: a sign-in switches the token, and with it the folder of
            // the commands a running sync takes
            AppHarness.RelaunchBackendClient(Path.Combine(AppHarness.DataPath, "install-" + Guid.NewGuid().ToString("N")));
            // The Google account is bound to the current user, whose token is kept as the user to
            // look for later.
            SignInWithGoogle();
            string user = Luminus.Instance.UserToken;
            Assert.NotNull(Luminus.Instance.GetActiveAuthMethodInfo(U13GoogleAccountHelper.AUTH_GOOGLE_SIGNIN));

            // a fresh install: the backend client set up on an empty folder logs in as a new user
            AppHarness.RelaunchBackendClient(Path.Combine(AppHarness.DataPath, "install-" + Guid.NewGuid().ToString("N")));
            // An empty folder has no saved token, so the client logs in as a new user with a
            // different token.
            Assert.True(AppHarness.RunUntil(() => !string.IsNullOrEmpty(Luminus.Instance.UserToken)), "no login on the fresh install");
            Assert.NotEqual(user, Luminus.Instance.UserToken);
            // Signing in on the new install returns the first user's token, so the account must be
            // found on the server rather than in local files.
            SignInWithGoogle();
            Assert.Equal(user, Luminus.Instance.UserToken);

            bool loggedOut = false;
            // The checks after this line expect SignOut to call back at once, and the client's
            // switch to another user, with no Google method active, to follow later.
            U13SocialUtils.SignOut(PrimarySocialConnection.Google, () => loggedOut = true);
            Assert.True(loggedOut);
            Assert.True(AppHarness.RunUntil(() => !string.IsNullOrEmpty(Luminus.Instance.UserToken) && Luminus.Instance.UserToken != user), "log-out kept the user");
            Assert.Null(Luminus.Instance.GetActiveAuthMethodInfo(U13GoogleAccountHelper.AUTH_GOOGLE_SIGNIN));

            // signed in to the game service, with the backend gone: the sign-in is never answered and fails
            PlayGamesPlatform.Instance.Authenticate(_success => { });
            OnlineBackend.Stop(server);
            string failure = null;
            U13GoogleAccountHelper.Instance.Login(() => failure = "signed in", _error => failure = _error);
            // The longer 12-second limit leaves time for the unanswered sign-in to be reported as
            // an error. That error must not be the success marker.
            Assert.True(AppHarness.RunUntil(() => failure != null, 12f), "the failed sign-in was not reported");
            Assert.NotEqual("signed in", failure);
        } finally {
            AppHarness.RelaunchBackendClient(UnityEngine.Application.persistentDataPath);
            PlayGamesPlatform.Instance.Authenticate(_success => { });
            OnlineBackend.Stop(server);
        }
    }

    [Fact]
    public void CommandsQueuedBeforeTheFirstLoginGoToTheNewUser() {
        // nothing stays queued in the install that is put aside (its synchronizer would still send it)
        OnlineBackend.Stop(OnlineBackend.Start());
        try {
            // a fresh install, offline: an empty folder and no user token used before
            ValleRia.Core.SW.Storage.Remove(LuminusConsts.kSaveLastUserToken);
            AppHarness.RelaunchBackendClient(Path.Combine(AppHarness.DataPath, "install-" + Guid.NewGuid().ToString("N")));
            // The test waits until the backend is offline before playing, so the game is queued
            // instead of sent.
            Assert.True(AppHarness.RunUntil(() => !OnlineBackend.IsOnline), "the fresh install did not go offline");
            Helper.ExecuteGameResultsRule(new GameResults(new EventAwareGameStats(30, 2, 20), 987654));
            Assert.True(AppHarness.RunUntil(() => Helper.GetBestScore() == 987654), "the offline game did not run");
            Assert.True(string.IsNullOrEmpty(Luminus.Instance.UserToken));

            BackendServer server = OnlineBackend.Start();
            try {
                // The server's new user can only get 987654 as a best score from the queued
                // command, which shows the command was sent under the token from the first login.
                Assert.True(AppHarness.RunUntil(() => server.GetUser(Luminus.Instance.UserToken).Score("best_score") == 987654), "the queued game did not reach the new user");
            } finally {
                OnlineBackend.Stop(server);
            }
        } finally {
            AppHarness.RelaunchBackendClient(UnityEngine.Application.persistentDataPath);
        }
    }

    [Fact]
    public void ANewBestScoreComesBackInTheRankings() {
        BackendServer server = OnlineBackend.Start();
        try {
            // a leaderboard "x_score" ranks the best-score metric "x_best_score"
            string leaderboard = U13SocialUtils.GetMinigameScoreLeaderboardID("u13");
            // The local best plus 1000 is larger than the stored value, so REPLACE_GT replaces it.
            int best = Luminus.Instance.GameMetricsMgr.GetMetric<int>("u13_best_score", 0) + 1000;
            Helper.UpdateMetric(MetricModifyAction.REPLACE_GT, "u13_best_score", best.ToString());
            Assert.True(AppHarness.RunUntil(() => server.GetUser(Luminus.Instance.UserToken).Score("u13_best_score") == best), "the best score did not reach the server");

            Luminus.Instance.LeaderboardsMgr.RequestRankings(leaderboard, best);
            Assert.True(AppHarness.RunUntil(() => Luminus.Instance.LeaderboardsMgr.GetRanking(leaderboard) != null), "no rankings came back");
            RankingInfo ranking = Luminus.Instance.LeaderboardsMgr.GetRanking(leaderboard);
            Assert.Equal(best, ranking.Score);
            Assert.Equal(1, ranking.Rank);
            // Asking with the same score returns the very object already stored for the
            // leaderboard.
            Assert.Same(ranking, Luminus.Instance.LeaderboardsMgr.GetRanking(leaderboard, best));
        } finally {
            OnlineBackend.Stop(server);
        }
    }

    [Fact]
    public void AnUnknownUserLogsInAgainAndTheCommandIsRepeated() {
        OnlineBackend.Stop(OnlineBackend.Start());
        string lost = Luminus.Instance.UserToken;
        // the backend comes back without its users
        BackendServer restarted = new BackendServer(AppHarness.BackendPort);
        // A new server on the same port has no users. The test expects the game's command to be
        // refused, the client to log in again, and the command to be repeated for the new user.
        OnlineBackend.Connect(restarted);
        try {
            Helper.ExecuteGameResultsRule(new GameResults(new EventAwareGameStats(30, 2, 20), 100));
            // The expected 50 coins is 30 + 20 from EventAwareGameStats(30, 2, 20), the same sum
            // as in the offline game.
            Assert.True(AppHarness.RunUntil(() => restarted.GetUser(Luminus.Instance.UserToken) != null && restarted.GetUser(Luminus.Instance.UserToken).Count("coins") == 50), "the game was not repeated for a new login");
            Assert.NotEqual(lost, Luminus.Instance.UserToken);
            Assert.True(AppHarness.RunUntil(() => Helper.GetPlayerCoins() == 50), "the client did not take the answer");
        } finally {
            OnlineBackend.Stop(restarted);
            OnlineBackend.Stop(OnlineBackend.Start());
        }
    }

    private static void SignInWithGoogle() {
        bool signedIn = false;
        // A sign-in error fails the test at once inside the callback; success only sets the flag
        // that is waited on below.
        U13GoogleAccountHelper.Instance.Login(() => signedIn = true, _error => Assert.Fail(_error));
        Assert.True(AppHarness.RunUntil(() => signedIn), "the Google sign-in did not reach the backend");
    }

    /// <summary>Runs a program of the test's folder with dotnet, its output lines going to _log.</summary>
    private static Process Run(string _dll, string _args, List<string> _log, string _serverUrl) {
        // DOTNET_HOST_PATH is used when it is set; otherwise "dotnet" is looked up on the path.
        ProcessStartInfo info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet", _dll + " " + _args);
        info.WorkingDirectory = AppContext.BaseDirectory;
        info.RedirectStandardOutput = true;
        // Each call makes a new data folder, so the spawned program never shares a profile with
        // the tests or with another run.
        info.Environment["UNLUCKY13_DATA"] = Path.Combine(Path.GetTempPath(), "unlucky13-online-" + Guid.NewGuid().ToString("N"));
        info.Environment["LUMINUS_SERVER_URL"] = _serverUrl;
        Process process = new Process { StartInfo = info };
        // Output lines arrive on another thread, so the list is locked here and copied under the
        // same lock in Lines.
        process.OutputDataReceived += (_sender, _line) => { lock (_log) { _log.Add(_line.Data); } };
        process.Start();
        process.BeginOutputReadLine();
        return process;
    }

    private static List<string> Lines(List<string> _log) {
        lock (_log) { return _log.ToList(); }
    }
}
