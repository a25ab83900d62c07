namespace Brimenex.GameMetrics
{
	/// <summary>
	/// The value types a metric can have.
	/// </summary>
	public enum MetricType
	{
		INT,
		FLOAT,
		STRING
	}
}
