using System;
using System.Collections.Generic;
using ValleRia.Events;
using ValleRia.Tick;
using ValleRia.Logging;
using ValleRia.Collections;
using ValleRia.Serialization;
using ValleRia.CloudStorage;
using CloudEvents = ValleRia.CloudStorage.Events;

namespace Brimenex.Authentication
{
	/// <summary>
	/// Provider of authentication tokens based on a basic player-specific UUID in the cloud. A random UUID is generated
	/// when starting a game and stored as a user-specific key when the game is first started. On subsequent restarts, the
	/// same UUID is then returned again. This allows for login with the same profile even without auth data, like in
	/// the case of installing the game on another device and then restore the game data from the cloud, for example.
	/// </summary>
	public class CloudStorageProvider : EventDispatcher, IBroadcastingAuthenticationProvider, IEventReceiver
	{
		/// <summary>
		/// Use this value as a method to allow the coordinator to choose this Authentication provider.
		/// </summary>
		public const string AUTH_CLOUD = "cloud";

		/// <summary>
		/// Authentication name associated with this type of provider.
		/// </summary>
		public const string CLOUD_AUTH_NAME = "cloud";

		/// <summary>
		/// Key for UUID in the the cloud. This value is also the profile used in the cloud data to store a random player profile per user token.
		/// </summary>
		public const string UUID_KEY = "te_luminus_authentication";

		private ICloudStorage m_storage;
		private string m_authenticationName;
		private string m_lastUserToken;

		/// <summary>
		/// Initializes a new instance of the <see cref="CloudStorageProvider" /> class.
		/// </summary>
		/// <param name="_storage">The cloud storage that will be used to get (and store) authentication UUID.</param>
		public CloudStorageProvider(ICloudStorage _storage) : this(CLOUD_AUTH_NAME, _storage)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CloudStorageProvider" /> class.
		/// </summary>
		/// <param name="_name">Name of the cloud provider, if not setup to use the default name: cloud.</param>
		/// <param name="_storage">The cloud storage that will be used to get (and store) authentication UUID.</param>
		public CloudStorageProvider(string _name, ICloudStorage _storage)
		{
			m_authenticationName = _name;
			m_storage = _storage;
			m_lastUserToken = string.Empty;
			m_storage.AddListener(this);
			TickHelper.SetTimeout(2, (float dt) => {CheckDispatchNewUUID(true);});
			TickHelper.SetTimeout(TimeSpan.FromSeconds(20), (float dt) => {CheckDispatchNewUUID(false);});
		}

		// IAuthenticationProvider implementations

		/// <summary>
		/// Gets the unique provider id.
		/// </summary>
		/// <value>The unique provider id.</value>
		public string UniqueProviderId { get {return m_authenticationName;} }
		/// <summary>
		/// Gets the metadata associated with the provided authentication info.
		/// </summary>
		/// <value>The metadata.</value>
		public IDictionary<string, string> Metadata { get {return new Dictionary<string, string>();} }
		/// <summary>
		/// Gets the unique identifier.
		/// </summary>
		/// <value>The unique identifier.</value>
		public string UniqueId
		{
			get
			{
				var UUID = m_storage.Get<string>(UUID_KEY);
				if (string.IsNullOrEmpty(UUID))
					return string.Empty;
				return UUID;
			}
		}

		// CloudStorageProvider methods

		private void CheckDispatchNewUUID(bool _initialRead)
		{
			if (string.IsNullOrEmpty(CloudToken)) return;
			var UUID = m_storage.Get<string>(UUID_KEY);
			if (string.IsNullOrEmpty(UUID))
			{
				if (_initialRead) return; // Wait until the timeout expires, if this is the initial read after having a usertoken
				// Generate new id
				UUID = Guid.NewGuid().ToString();
				m_storage.Set(UUID_KEY, UUID);
				Logger.Info("Created a new uuid for cloud auth, as no token was found after a while: "+UUID);
			}
			m_lastUserToken = UUID;
			DispatchEvent(new AuthProviderActivated(this, !_initialRead));
		}

		private string CloudToken { get { return m_storage.CloudToken; } }
		
		private void HandleDataUpdate(CloudEvents.DataUpdated _event)
		{
			if (_event.ContainsKey(UUID_KEY))
				CheckDispatchNewUUID(false);
		}
		
		private void HandleUserTokenUpdate(CloudEvents.UserTokenUpdated _event)
		{
			CheckDispatchNewUUID(false);
		}

		// IEventReceiver implementations

		/// <summary>
		/// Handles the event notifications.
		/// </summary>
		/// <param name="_event">Event notification.</param>
		public void notify (Event _event)
		{
			if (_event.type == "CloudDataUpdated")
				HandleDataUpdate(_event as CloudEvents.DataUpdated);
			else if (_event.type == "CloudUserTokenUpdated")
				HandleUserTokenUpdate(_event as CloudEvents.UserTokenUpdated);
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Brimenex.Authentication.CloudStorageProvider"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="Brimenex.Authentication.CloudStorageProvider"/>.</returns>
		public override string ToString()
		{
			return string.Format("[CloudStorageProvider: UniqueProviderId={0}, Metadata={1}, UniqueId={2}]",
			                     UniqueProviderId, Metadata.Dump(), UniqueId);
		}
	}
}
