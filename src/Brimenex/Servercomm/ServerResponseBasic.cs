using System.Collections.Generic;

using ValleRia.Serialization;


namespace Brimenex.Servercomm
{
	/// <summary>
	/// An answer of the server: its status (and an optional message). Subclasses add their payload
	/// to the serialization data, which has the shape the server sends, so a cached answer reads back
	/// like a fresh one.
	/// </summary>
	public class ServerResponseBasic : ISerializable
	{
		public const string StatusKey = "status";
		public const string MessageKey = "message";

		ServerResponseStatus m_status;
		string m_message;

		public ServerResponseBasic(ServerResponseStatus _status) : this(_status, null)
		{}

		public ServerResponseBasic(ServerResponseStatus _status, string _message)
		{
			m_status = _status;
			m_message = _message;
		}

		public ServerResponseStatus Status
		{
			get { return m_status; }
		}

		public string Message
		{
			get { return m_message; }
		}

		public virtual SerializationData GetSerializationData()
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add(StatusKey, m_status.ToString());
			if(!string.IsNullOrEmpty(m_message))
			{
				data.Add(MessageKey, m_message);
			}
			return new SerializationData(data);
		}

		public override string ToString()
		{
			return string.Format("[{0}: Status={1}, Message={2}]", GetType().Name, m_status, m_message);
		}
	}
}
