/*
 * Wraps game metrics in a server response and adds them to the serialized payload under the
 * "metrics" key. Both constructors build a new MetricsContainer from the float, int and string
 * states, so the container passed to the first constructor is not stored itself.
 */
using System.Collections.Generic;

using ValleRia.Serialization;

using Brimenex.GameMetrics;


namespace Brimenex.Servercomm
{
	public class ServerResponseGameMetrics : ServerResponseBasic
	{

		MetricsContainer m_metrics;

		public ServerResponseGameMetrics(ServerResponseStatus _status, MetricsContainer _metrics) : this(_status, _metrics.FloatMetrics, _metrics.IntMetrics, _metrics.StringMetrics)
		{}

		public ServerResponseGameMetrics(ServerResponseStatus _status, MetricsState<float> _floats, MetricsState<int> _ints, MetricsState<string> _strings) : base(_status)
		{
			this.m_metrics = new MetricsContainer(_floats, _ints, _strings);
		}
	        
		public MetricsContainer Metrics
		{
			get { return m_metrics; }
		}
		
		public override SerializationData GetSerializationData()
		{
			// Relies on the base response serializing to a Dictionary<string, object>, which is
			// extended in place.
			Dictionary<string, object> data = base.GetSerializationData().Data as Dictionary<string, object>;
			data.Add("metrics", m_metrics);
			return new SerializationData(data);
		}
	}
}
