/*
 * Parameters of the "send_auth_method" command, which links an auth method to the current user.
 */
using System.Collections.Generic;
using ValleRia.Serialization;

namespace Brimenex.Commands
{
	public class AuthParams : AbstractCommandParams
	{
		private string m_method;
		private string m_uuid;
		private string m_meta;

		/// <summary>
		/// Values are stored as given, with no null checks, so a null ends up as a null value under
		/// its key.
		/// </summary>
		public AuthParams(string _method, string _uuid, string _meta)
		{
			m_method = _method;
			m_uuid = _uuid;
			m_meta = _meta;
		}

		public string Method { get { return m_method; } }

		public string UUID { get { return m_uuid; } }

		public string Meta { get { return m_meta; } }

		/// <summary>
		/// The keys differ from the property names: UUID goes out as "id" and Meta as "metadata",
		/// while Method stays "method". Meta is put in as the one string it was given, not as a
		/// nested object.
		/// </summary>
		public override SerializationData GetSerializationData()
		{
			return new SerializationData(new Dictionary<string, object>
			{
				{ "method", m_method },
				{ "id", m_uuid },
				{ "metadata", m_meta }
			});
		}
	}
}
