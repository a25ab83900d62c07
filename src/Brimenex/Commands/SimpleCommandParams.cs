/*
 * Parameters kept as the plain data they were read from (a stored command read back from disk).
 */
using System.Collections.Generic;
using ValleRia.Serialization;

namespace Brimenex.Commands
{
	public class SimpleCommandParams : AbstractCommandParams
	{
		private IDictionary<string, object> m_data;

		public SimpleCommandParams(IDictionary<string, object> _data)
		{
			m_data = _data != null ? _data : new Dictionary<string, object>();
		}

		public override SerializationData GetSerializationData()
		{
			return new SerializationData(m_data);
		}
	}
}
