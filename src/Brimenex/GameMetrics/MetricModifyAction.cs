namespace Brimenex.GameMetrics
{
	/// <summary>
	/// How a metric modification combines with the stored value: REPLACE sets it, REPLACE_GT sets
	/// it only when the new value is greater (or none is stored), ADD adds to it.
	/// </summary>
	public enum MetricModifyAction
	{
		REPLACE,
		REPLACE_GT,
		ADD
	}
}
