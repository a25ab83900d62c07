// The backend client offline: the bundled catalogue, coin rules, game results,
// a restart on the same writable path, and the client's refusals and stored commands.
extern alias backend;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brimenex.Commands;
using Brimenex.Commands.Parsing.Json;
using Brimenex.ConnectionMode;
using Brimenex.Content.Core.Rules;
using Brimenex.Core;
using Brimenex.Events;
using Brimenex.GameMetrics;
using Brimenex.Servercomm;
using Brimenex.State;
using ValleRia.Events;
using Xunit;
using backend::BackendStandIn;

/// <summary>
/// Each test either works on the app's own shared profile after AppHarness.StartUp, reading coins,
/// scores and counters first and checking only the change, or runs its body through OnAFreshProfile
/// so it starts from the bundled defaults and the client is set up on the shared folder again
/// afterwards.
/// </summary>
public class BackendOfflineTests
{
    private static U13BrimenexHelper Helper { get { return U13BrimenexHelper.Instance; } }

    [Fact]
    public void OnAFreshProfileCoinsThemesAndBestScoreComeFromTheDefaults() {
        // A new folder holds no saved state, so every value checked here comes from the bundled
        // catalogue: no coins, no best score, PlainTheme owned, and the test theme locked at a
        // cost of 10000 coins.
        OnAFreshProfile(() => {
            Assert.Equal(0, Helper.GetPlayerCoins());
            Assert.Equal(0, Helper.GetBestScore());
            // The shop lists its themes in THEME_SHOP_ORDER, each with "Theme" appended to its
            // name. An entry "Plain" would appear as "PlainTheme".
            Assert.Equal(Helper.THEME_SHOP_ORDER.Select(_t => _t + "Theme"), Helper.GetThemeShopItems().Select(_r => _r.Name));
            Assert.True(Helper.IsFeatureUnlocked("PlainTheme"));
            Assert.False(Helper.IsFeatureUnlocked(Theme));
            Assert.Equal(10000, Helper.GetUnlockCost(Theme));
        });
    }

    [Fact]
    public void GameResultsGrantCoinsAndRaiseTheBestScoreOnly() {
        AppHarness.StartUp();
        // The starting coins and best score are read first because earlier tests on the shared
        // profile may already have changed them.
        int coins = Helper.GetPlayerCoins();
        int best = Helper.GetBestScore();

        Assert.True(SendResults(12, best + 100));
        Assert.Equal(coins + 12, Helper.GetPlayerCoins());
        Assert.Equal(best + 100, Helper.GetBestScore());

        // A lower score than the stored best still succeeds, but the best stays at best + 100
        // because the rule only raises it.
        Assert.True(SendResults(0, best + 50));
        Assert.Equal(best + 100, Helper.GetBestScore());
    }

    [Fact]
    public void WhatARunEarnedAndBoughtIsThereAfterARestart() {
        OnAFreshProfile(() => {
            // Earning the unlock cost plus 7 and then buying leaves exactly 7 coins. The
            // relaunched client must read this back from the same writable path.
            Assert.True(SendResults(Helper.GetUnlockCost(Theme) + 7, 321));
            Assert.True(Run(() => Helper.UnlockResource(Theme)).Success);

            // Relaunching on the same path resets the client and sets it up again, so the values
            // below must come from what the first client stored, not from memory.
            AppHarness.RelaunchBackendClient(Luminus.Instance.GetWritablePath());

            Assert.Equal(7, Helper.GetPlayerCoins());
            Assert.Equal(321, Helper.GetBestScore());
            Assert.True(Helper.IsFeatureUnlocked(Theme));
        });
    }

    [Fact]
    public void BuyIsRefusedWithoutTheCostAndForAnOwnedTheme() {
        OnAFreshProfile(() => {
            // With 0 coins on a fresh profile the buy is refused. The checks after it show that
            // coins, ownership and the command folder are all left unchanged.
            TransactionComplete refused = Run(() => RuleHelper.ExecuteRule("buy", new List<string> { Theme }, null));
            Assert.False(refused.Success);
            Assert.Equal(ServerResponseStatus.FAIL, refused.Results.Result.status);
            Assert.Equal(0, Helper.GetPlayerCoins());
            Assert.False(Helper.IsFeatureUnlocked(Theme));
            Assert.Empty(StoredCommands());

            // the rule the game's buys run through: an owned theme is not sold again, whatever the coins
            UserState owner = Luminus.Instance.UserStateMgr.GetUserState().Clone();
            // The cloned state is given both the theme and its full cost, so the only possible
            // reason for a refusal is that the theme is already owned.
            owner.AddResourceCount(Theme, 1);
            owner.AddResourceCount("coins", Helper.GetUnlockCost(Theme));
            TransactionParams buy = new TransactionParams("buy", new List<string> { Theme }, new Dictionary<string, string>());
            Assert.False(Luminus.Instance.RuleManager.ExecuteTransaction(buy, owner, Luminus.Instance.GameMetricsMgr.Metrics).Success);
        });
    }

    [Fact]
    public void StateChangingCommandsAreStoredForSyncAndReadBack() {
        AppHarness.StartUp();
        string[] before = StoredCommands();
        // The counter's current value is read first, because the metric may already hold a value
        // from earlier tests.
        int metric = Luminus.Instance.GameMetricsMgr.GetMetric<int>("offline_test_counter", 0);

        // The count below allows only two new files, so this state request must add none to the
        // command folder.
        Luminus.Instance.RequestUserState();
        Assert.True(SendResults(3, 0));
        Helper.UpdateMetric(MetricModifyAction.ADD, "offline_test_counter", "2");
        // Waiting for the metric to change makes sure its command is stored before the folder is
        // counted again.
        Assert.True(AppHarness.RunUntil(() => Luminus.Instance.GameMetricsMgr.GetMetric<int>("offline_test_counter", 0) == metric + 2));

        Assert.Equal(before.Length + 2, StoredCommands().Length);
        CommandParser parser = new CommandParser(new SimpleParametersParserFactory());
        // The new files are sorted by name and parsed back. The expected order puts the
        // transaction first, so file names must sort in the order the commands were sent.
        BasicCommand[] added = StoredCommands().Except(before).OrderBy(_f => _f)
            .Select(_f => parser.ParseCommand(File.ReadAllText(_f))).ToArray();
        Assert.Equal(new[] { "execute_transaction", "update_user_metric" }, added.Select(_c => _c.Name));
        Assert.Equal("game_results", added[0].GetParamsData()["rule"]);
    }

    [Fact]
    public void AClientReplacedByARestartStaysOfflineWhenTheBackendReturns() {
        AppHarness.StartUp();
        Luminus replaced = Luminus.Instance;
        AppHarness.RelaunchBackendClient(AppHarness.DataPath);
        // the new client logs in, loads its content and syncs (after a sync with work it reads its
        // metrics again); the server stops after that
        bool loaded = false, synced = false, refreshing = false;
        EventReceiver receiver = new EventReceiver(_e => {
            Sync sync = _e as Sync;
            loaded = loaded || _e.type == "StandardContentLoaded";
            if (sync != null && sync.SyncType == Sync.Type.End) {
                synced = true;
                refreshing = sync.Total > 0 && sync.Completed == sync.Total;
            } else if (_e.type == "MetricsUpdated") {
                refreshing = false;
            }
        });
        LuminusDispatchProxy.Instance.AddListener(receiver);

        BackendServer server = OnlineBackend.Start();
        try {
            Assert.Equal(AbstractConnectionMode.Mode.Offline, replaced.ConnectionMode);
            Assert.True(AppHarness.RunUntil(() => loaded && synced && !refreshing), "the new client did not load its content and sync");
        } finally {
            LuminusDispatchProxy.Instance.RemoveListener(receiver);
            OnlineBackend.Stop(server);
        }
    }

    /// <summary>A theme the bundled catalogue sells for coins.</summary>
    private const string Theme = "Patterned1Theme";

    /// <summary>
    /// Runs the body with Luminus set up on a new writable folder (a first run: the bundled
    /// defaults), then sets it up again on the app's folder.
    /// </summary>
    internal static void OnAFreshProfile(Action _body) {
        AppHarness.StartUp();
        string fresh = Path.Combine(Path.GetTempPath(), "unlucky13-fresh-" + Guid.NewGuid().ToString("N"));
        try {
            AppHarness.RelaunchBackendClient(fresh);
            _body();
        } finally {
            AppHarness.RelaunchBackendClient(AppHarness.DataPath);
            Directory.Delete(fresh, true);
        }
    }

    /// <summary>Sends a game's results as PlaySession does; the coins earned are blocks placed plus tiles removed.</summary>
    internal static bool SendResults(int _coins, int _score) {
        bool? success = null;
        BackendHelper.Instance.SendResults(new GameResults(new EventAwareGameStats(_coins, 0, 0), _score), (_success, _diff) => success = _success);
        Assert.True(AppHarness.RunUntil(() => success.HasValue), "the game_results rule did not complete");
        return success.Value;
    }

    private static TransactionComplete Run(Action _send) {
        TransactionComplete complete = null;
        EventReceiver<TransactionComplete>.ListenOnce(Luminus.Instance, _e => complete = _e);
        _send();
        Assert.True(AppHarness.RunUntil(() => complete != null), "no TransactionComplete");
        return complete;
    }

    /// <summary>The command storage's files: a folder of the last used token (none before the first).</summary>
    private static string[] StoredCommands() {
        string folder = Path.Combine(Paths.GetProfilePath(Luminus.Instance.GetWritablePath()), "commands", Luminus.Instance.UserTokenOrLastUsed ?? "");
        return Directory.Exists(folder) ? Directory.GetFiles(folder) : new string[0];
    }
}
