/*
 * Adapts metric and app-wide stats to IBasicMetrics. Two counters are read by metric name from the
 * injected provider, with 0 passed as the default. Games played comes from the IReadOnlyAppStats
 * service, and total duration is cumulative app time in whole seconds.
 */
using UnityEngine;

using ValleRia.Core;
using ValleRia.Application;
using ValleRia.Logging;

using Brimenex.GameMetrics;

public class BasicMetrics : IBasicMetrics
{
    private IMetricsValueProvider m_metrics;

    public BasicMetrics(IMetricsValueProvider _metrics)
    {
        m_metrics = _metrics;
    }

    public int GetTotalItemsUnlocked()
    {
        return m_metrics.GetMetric("brimenex_resources_bought_with_virtual_currency", 0);
    }

    public int GetTotalIAPsBought()
    {
        return m_metrics.GetMetric("brimenex_resources_bought_with_real_currency", 0);
    }

    public int GetGamesPlayed()
    {
        return ServicesByType.GetService<IReadOnlyAppStats>().GamesPlayed;
    }

    public int GetTotalDuration()
    {
        // The cast truncates, so 59.9 seconds reports 59.
        return (int)SW.AppHelper.GetAppDurationCumulative().TotalSeconds;
    }
}
