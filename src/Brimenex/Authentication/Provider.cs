using System.Collections.Generic;
using ValleRia.Logging;

namespace Brimenex.Authentication
{
	/// <summary>
	/// Provider of authentication data. Can be used to define client-side custom authentication methods. An authentication method
	/// could for example be a uuid plus a box image url and a headline text to display to the player in the client UI.
	/// </summary>
	public class Provider : IAuthenticationProvider
	{
		private string m_providerID;
		private string m_uuid;
		private IDictionary<string, string> m_metadata;

		/// <summary>
		/// Initializes a new instance of the <see cref="Brimenex.Authentication.Provider"/> class.
		/// </summary>
		/// <param name="_providerID">Unique provider ID.</param>
		/// <param name="_uuid">Unique id in this provider, a username or web token for example.</param>
		/// <param name="_meta">Metadata associated with this auth method.</param>
		public Provider(string _providerID, string _uuid, IDictionary<string, string> _meta)
		{
			m_providerID = _providerID;
			m_uuid = _uuid;
			m_metadata = _meta;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Brimenex.Authentication.Provider"/> class.
		/// </summary>
		/// <param name="_providerID">Unique provider ID.</param>
		/// <param name="_uuid">Unique id in this provider, a username or web token for example.</param>
		public Provider(string _providerID, string _uuid) : this(_providerID, _uuid, new Dictionary<string, string>())
		{
		}

		// IAuthenticationProvider implementation

		/// <summary>
		/// Gets the unique provider id.
		/// </summary>
		/// <value>The unique provider id.</value>
		public string UniqueProviderId{ get { return m_providerID; } }
		/// <summary>
		/// Gets the unique identifier.
		/// </summary>
		/// <value>The unique identifier.</value>
		public string UniqueId { get { return m_uuid; } }
		/// <summary>
		/// Gets the metadata associated with the provided authentication info.
		/// </summary>
		/// <value>The metadata.</value>
		public IDictionary<string, string> Metadata { get { return m_metadata; } }

		/// <summary>
		/// Creates a null provider, which has all plugin details set to null (and metadata to an empty metadata dictionary).
		/// </summary>
		public static Provider NullProvider()
		{
			return new Provider(null, null, new Dictionary<string, string>());
		}
	}
}
