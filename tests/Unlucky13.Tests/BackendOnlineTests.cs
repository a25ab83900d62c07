// The backend online (issue 9): the started app against the backend stand-in (OnlineBackend).
extern alias backend;
using System.Collections.Generic;
using System.Linq;
using backend::BackendStandIn;
using Brimenex.Core;
using Brimenex.Events;
using ValleRia.Events;
using Xunit;

public class BackendOnlineTests
{
    private static U13BrimenexHelper Helper { get { return U13BrimenexHelper.Instance; } }

    [Fact]
    public void CoinsSpentOfflineReachTheServerWhenItComesBack() {
        AppHarness.StartUp();
        Assert.False(OnlineBackend.IsOnline);
        int coins = Helper.GetPlayerCoins();
        Helper.ExecuteGameResultsRule(new GameResults(new EventAwareGameStats(1500, 10, 1000), 900));
        Helper.UnlockResource("SwapBlocks");
        Assert.True(AppHarness.RunUntil(() => Helper.GetPlayerCoins() == coins + 2500 - 2000), "the offline game and purchase did not run");
        coins = Helper.GetPlayerCoins();
        int swaps = Luminus.Instance.GetResourceCount("SwapBlocks");

        List<Sync> syncs = new List<Sync>();
        EventReceiver<Sync> receiver = new EventReceiver<Sync>(_sync => syncs.Add(_sync));
        LuminusDispatchProxy.Instance.AddListener(receiver);
        BackendServer server = OnlineBackend.Start();
        try {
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
}
