namespace Brimenex.GameMetrics
{
	/// <summary>
	/// One requested change of a metric; the value is text, as commands carry it.
	/// </summary>
	public class MetricModificationData
	{
		MetricModifyAction m_action;
		string m_metric;
		string m_value;


		public MetricModificationData(MetricModifyAction _action, string _metric, string _value)
		{
			m_action = _action;
			m_metric = _metric;
			m_value = _value;
		}

		public MetricModifyAction Action { get { return m_action; } }
		public string Metric { get { return m_metric; } }
		public string Value { get { return m_value; } }

		public override string ToString()
		{
			return string.Format("[MetricModificationData: {0} {1} {2}]", m_action, m_metric, m_value);
		}
	}
}
