using System.Collections.Generic;
using ValleRia.Logging;

namespace Brimenex.Authentication
{
	/// <summary>
	/// The game specific auth meta updater serves two purposes. It must update the AuthMethod Meta strings when they are unserialized. Additionally it can be used
	/// to easily parse those meta strings.
	/// NOTE: in this class only generic metadata is stored in meta.. no game specific JSON formats..... AND Metods are called updateMeta because they JSON data is in meta.
	/// NOTE 2: changed from being a singleton behavior.. since it was all static and no state was maintained. :/
	/// </summary>
	public class AuthMetaUpdaterByMethod : IAuthMetaUpdater
	{
		private IDictionary<string, IAuthMetaUpdater> m_updaters;

		/// <summary>
		/// Initializes a new instance of the <see cref="AuthMetaUpdaterByMethod"/> class.
		/// </summary>
		public AuthMetaUpdaterByMethod()
		{
			m_updaters = new Dictionary<string, IAuthMetaUpdater>();
		}

		/// <summary>
		/// Adds a new auth meta updater for a certain auth method.
		/// </summary>
		/// <param name="_authMethod">The authentication method.</param>
		/// <param name="_updater">The auth meta updater.</param>
		public void AddUpdater(string _authMethod, IAuthMetaUpdater _updater)
		{
			m_updaters[_authMethod] = _updater;
		}

		/// <summary>
		/// Attempts to remove the auth meta updater for a certain auth method.
		/// </summary>
		/// <param name="_authMethod">The authentication method.</param>
		/// <returns><c>true</c> if there was a meta updater found for this auth method; otherwise, <c>false</c>.</returns>
		public bool RemoveUpdater(string _authMethod)
		{
			return m_updaters.Remove(_authMethod);
		}

		/// <summary>
		/// Updates the metadata for an authentication method.
		/// </summary>
		/// <param name="_info">The auth info.</param>
		/// <param name="_serializedData">The serialized data.</param>
		public void UpdateMeta(AuthMethodInfo _info, string _serializedData)
		{
			IAuthMetaUpdater updater;
			if (!m_updaters.TryGetValue(_info.Method, out updater))
			{
				Logger.Warning("No updater found for auth method: "+_info.Method+", data="+_serializedData);
				return;
			}
			updater.UpdateMeta(_info, _serializedData);
		}
	}
	
	/// <summary>
	/// A very simple auth meta updater that just updates the meta information with the serialized string. The serialized string should be parsed by the
	/// receiver, the game.
	/// </summary>
	public class SimpleAuthMetaUpdater : IAuthMetaUpdater
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SimpleAuthMetaUpdater"/> class.
		/// </summary>
		public SimpleAuthMetaUpdater()
		{
		}

		/// <summary>
		/// Updates the metadata for an authentication method.
		/// </summary>
		/// <param name="_info">The auth info.</param>
		/// <param name="_serializedData">The serialized data.</param>
		public void UpdateMeta(AuthMethodInfo _info, string _serializedData)
		{
			Logger.Warning(" ======> UpdateMeta for "+_info.Method+" -> "+_serializedData);
			_info.Meta = _serializedData; // store the serialized data in the auth info
		}
	}
}
