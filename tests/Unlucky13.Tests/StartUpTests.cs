using System.Linq;
using Brimenex.ConnectionMode;
using Xunit;

public class StartUpTests
{
    [Fact]
    public void PermissionGateLoadsThePreloaderAndStartUpReachesTheMainMenu() {
        AppHarness.StartUp();

        Assert.Equal("PreloaderScene", AppHarness.LoadedScenes.First());
        Assert.Equal(AppHarness.MainMenuScene, AppHarness.LoadedScenes.Last());

        // the finished count only rises, and the last step completes the total
        int[] finished = AppHarness.Progress.Select(_p => _p.FinishedSteps).ToArray();
        Assert.Equal(finished.OrderBy(_f => _f), finished);
        AppSetupProgress last = AppHarness.Progress.Last();
        Assert.True(last.IsComplete(), last.ToString());
        Assert.Contains(AppHarness.Progress, _p => _p.Context == "LuminusReady");
        // with no backend to reach, the backend client runs offline
        Assert.Equal(AbstractConnectionMode.Mode.Offline, U13BrimenexHelper.Instance.ConnectionMode);
    }
}
