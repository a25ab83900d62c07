/*
 * Exposes a single shared metrics object, a BasicMetrics built on the lazy metrics provider.
 */
using ValleRia.Events;
using Brimenex.GameMetrics;

public class U13Metrics : BasicMetrics
{
	private U13Metrics() : base(LazyMetricsProvider.Instance)
	{

	}

	public static U13Metrics Instance { get { return instance; } }

	private static U13Metrics instance = new U13Metrics();
}
