/*
 * Applies one game's results to player state. The coins computed by CoinCalculator are added to
 * both the diff and the selected resource collections. The best_score metric is then updated with
 * the game's score through MetricModifyHelper. The calculator is created on first use and reused
 * by later calls on the same agent.
 */
using Brimenex.Resources;
using Brimenex.GameMetrics;
using Brimenex.State;


public class GameResultsAgent
{
    /// <summary>
    /// Same resource name that U13GameResultsRule checks is registered before it creates this
    /// agent.
    /// </summary>
    static string COINS_RESOURCE = "coins";

    private IResourceMgr m_resourceMgr;
    private IRuntimeEnvMgr m_runtimeEnvMgr;
    private MetricModifyHelper m_metricHelper;
    private CoinCalculator m_tokenCalculator;

    public GameResultsAgent(IResourceMgr _resourceMgr, IRuntimeEnvMgr _envMgr, MetricModifyHelper _metricHelper)
    {
        m_resourceMgr = _resourceMgr;
        m_runtimeEnvMgr = _envMgr;
        m_metricHelper = _metricHelper;
    }

    public void UpdateWithSessionResults(GameResults _results, MetricsContainer _metrics, IResourceCollection _selectedState, IResourceCollection _diffState)
    {
        int earnedCoins = GetCoinsCalculator(_metrics).CalculateEarnedTokens(_results);

        // The same earned amount is added to both collections; skipping either would leave the
        // diff and the selected state disagreeing.
        _diffState.AddResourceCount(COINS_RESOURCE, earnedCoins);
        _selectedState.AddResourceCount(COINS_RESOURCE, earnedCoins);

        UpdateMetrics(_metrics, _results);
    }

    private void UpdateMetrics(MetricsContainer _metrics, GameResults _results)
    {
        // The score goes in as a string with REPLACE_GT; how it is compared with the stored
        // best_score is decided inside MetricModifyHelper.
        ModifyMetric(_metrics, MetricModifyAction.REPLACE_GT, "best_score", _results.Score.ToString());
    }

    private CoinCalculator GetCoinsCalculator(MetricsContainer _metrics)
    {
        if (m_tokenCalculator == null)
        {
            m_tokenCalculator = new CoinCalculator(m_runtimeEnvMgr);
        }

        return m_tokenCalculator;
    }

    private void ModifyMetric(MetricsContainer _container, MetricModifyAction _action, string _metric, string _value)
    {
        m_metricHelper.ModifyMetrics(_container, new MetricModificationData(_action, _metric, _value));
    }
}
