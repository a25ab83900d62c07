/*
 * Wraps one MetricModificationData and sends it as command parameters: the action goes by its enum
 * name (for example "REPLACE_GT"), and the metric name and value go unchanged. The value stays
 * text, so no type is fixed here.
 */
using System.Collections.Generic;

using ValleRia.Serialization;

using Brimenex.Commands;


namespace Brimenex.GameMetrics
{
	/// <summary>
	/// Parameters of "update_user_metric": how to change which metric to what value.
	/// </summary>
	public class MetricStateParams : AbstractCommandParams
	{
		MetricModificationData m_data;


		public MetricStateParams(MetricModifyAction _action, string _metric, string _value)
		{
			m_data = new MetricModificationData(_action, _metric, _value);
		}

		public MetricModifyAction Action { get { return m_data.Action; } }
		public string Metric { get { return m_data.Metric; } }
		public string Value { get { return m_data.Value; } }

		public override SerializationData GetSerializationData()
		{
			return new SerializationData(new Dictionary<string, object>
			{
				{"action", m_data.Action.ToString()},
				{"metric", m_data.Metric},
				{"value", m_data.Value}
			});
		}

		public override string ToString()
		{
			return m_data.ToString();
		}
	}
}
