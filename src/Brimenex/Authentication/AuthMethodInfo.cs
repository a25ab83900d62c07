using System;
using System.Collections.Generic;
using ValleRia.Serialization;

namespace Brimenex.Authentication
{
	/// <summary>
	/// Authentication information for a particular authentication method. Contains method, uuid and custom meta data.
	/// This class implements the ISerializable interface to enable it to be serialized. In brimenex client, the meta information
	/// is represented as a string (serialized using JSON). See the method UpdateMeta in GameSpecificAuthMetaUpdater.
	/// </summary>
	public class AuthMethodInfo : IReadonlyAuthMethodInfo, ISerializable
	{
		private const string MethodKey = "method";
		private const string IdKey = "id";
		private const string MetadataKey = "metadata";

		private string m_method = null;
		private string m_uuid = null;
		private string m_metaSerialized = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="Brimenex.Authentication.AuthMethodInfo"/> class.
		/// </summary>
		/// <param name="_method">The authentication method.</param>
		/// <param name="_uuid">The UUID, a username for example.</param>
		/// <param name="_meta">Metadata about the auth method (most likely serialized meta information about the auth method).</param>
		public AuthMethodInfo(string _method, string _uuid, string _meta)
		{
			m_method = _method;
			m_uuid = _uuid;
			m_metaSerialized = _meta;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Brimenex.Authentication.AuthMethodInfo"/> class.
		/// </summary>
		/// <param name="_method">Method.</param>
		/// <param name="_uuid">Uuid.</param>
		public AuthMethodInfo(string _method, string _uuid) : this(_method, _uuid, string.Empty)
		{
		}

		/// <summary>
		/// The authentication method.
		/// </summary>
		/// <value>The method.</value>
		public string Method{ get {return m_method;} set {m_method = value;}}
		/// <summary>
		/// The UUID, e.g. a username.
		/// </summary>
		/// <value>The UUID.</value>
		public string UUID{ get {return m_uuid;} set {m_uuid = value;}}
		/// <summary>
		/// The metadata about the authentication method, e.g. serialized information.
		/// </summary>
		/// <value>The meta.</value>
		public string Meta{ get {return m_metaSerialized;} set {m_metaSerialized = value;}}
		
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Brimenex.Authentication.AuthMethodInfo"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="Brimenex.Authentication.AuthMethodInfo"/>.</returns>
		public override string ToString ()
		{
			return string.Format ("[AuthMethodInfo: Method={0}, UUID={1}, Meta={2}]",
			                      Method, UUID, Meta);
		}

		// Serialization to simple structured data
		
		public SerializationData GetSerializationData()
		{
			var dict = new Dictionary<string, object>(){{MethodKey, Method}, {IdKey, UUID}, {MetadataKey, Meta}};
			return new SerializationData(dict);
		}
	}
}
