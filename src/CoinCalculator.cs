/*
 * Works out the coins a finished game earns. CalculateEarnedTokens sums tiles removed and blocks
 * placed from the result stats, logs the total inside a rich-text color tag, and returns it.
 */
using ValleRia.Logging;

using Brimenex.Resources;
using Brimenex.Transactions;
using Brimenex.GameMetrics;
using Brimenex.State;

using Brimenex.Leaderboards;


public class CoinCalculator
{
    private IRuntimeEnvMgr m_runtimeVars;

    public CoinCalculator(IRuntimeEnvMgr _runtimeVars)
    {
        m_runtimeVars = _runtimeVars;
    }

    public int CalculateEarnedTokens(GameResults _results)
    {
        int coins = GetDefaultCoins(_results.Stats);

        Logger.Debug("CalculateEarnedCoins: " + NumColor(coins));
        return coins;
    }

    private int GetDefaultCoins(IReadOnlyGameStats _stats)
    {
        // Example: 12 tiles removed and 5 blocks placed give 17 coins, with no cap or scaling
        // applied.
        return _stats.TilesRemoved + _stats.BlocksPlaced;
    }

    //////////////////////////////////////////////////////////
    // Internals
    //////////////////////////////////////////////////////////

    private IRuntimeEnvMgr GetRuntimeEnvironment()
    {
        return m_runtimeVars;
    }

    private string NumColor(object _c)
    {
        // Wraps the value in a Unity rich-text color tag for the debug log; ToString needs _c to
        // be non-null.
        return "<color=#800080ff>" + _c.ToString() + "</color>";
    }
}
