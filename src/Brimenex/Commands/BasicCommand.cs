/*
 * A command for the backend: a name ("login", "get_resource_list", "execute_transaction", ...) and
 * its parameters. The runner queues it, the processor turns it into an executable command of the
 * online or offline factory, and a command that ran offline is stored in this serialized form
 * ({"name": ..., "params": {...}}) until it is synced.
 */
using System.Collections.Generic;
using ValleRia.Serialization;

namespace Brimenex.Commands
{
	public class BasicCommand : ISerializable
	{
		public const string NameKey = "name";
		public const string ParamsKey = "params";

		private string m_name;
		private AbstractCommandParams m_params;

		public BasicCommand(string _name) : this(_name, null)
		{
		}

		public BasicCommand(string _name, AbstractCommandParams _params)
		{
			m_name = _name;
			m_params = _params;
		}

		public string Name { get { return m_name; } }

		/// <summary>
		/// The parameters, or null for a command without any.
		/// </summary>
		public AbstractCommandParams Parameters { get { return m_params; } }

		/// <summary>
		/// The parameters as plain data (an empty dictionary when there are none).
		/// </summary>
		public IDictionary<string, object> GetParamsData()
		{
			if(m_params != null)
			{
				IDictionary<string, object> data = m_params.GetSerializationData().Data as IDictionary<string, object>;
				if(data != null)
				{
					return data;
				}
			}
			return new Dictionary<string, object>();
		}

		public SerializationData GetSerializationData()
		{
			return new SerializationData(new Dictionary<string, object>
			{
				{ NameKey, m_name },
				{ ParamsKey, m_params }
			});
		}

		public override string ToString()
		{
			return string.Format("[BasicCommand: {0}]", m_name);
		}
	}
}
