using System;
using ValleRia.Events;
using ValleRia.Serialization;

namespace Brimenex.Authentication
{
	/// <summary>
	/// Event to signal that an authentication provider was activated.
	/// </summary>
	public class AuthProviderActivated : Event
	{
		/// <summary>
		/// Type of the auth event: AuthProviderActivated
		/// </summary>
		public const string EVENT_ID = "AuthProviderActivated";

		private IAuthenticationProvider m_provider;
		private bool m_userIdJustChanged;

		/// <summary>
		/// Initializes a new instance of the <see cref="AuthProviderActivated" /> class.
		/// </summary>
		/// <param name="_provider">Authentication provider.</param>
		public AuthProviderActivated(IAuthenticationProvider _provider) : this(_provider, false)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="AuthProviderActivated" /> class.
		/// </summary>
		/// <param name="_provider">Authentication provider.</param>
		/// <param name="_userIdJustChanged">If set to <c>true</c> then user id just changed.</param>
		public AuthProviderActivated(IAuthenticationProvider _provider, bool _userIdJustChanged) : base(EVENT_ID)
		{
			m_provider = _provider;
			m_userIdJustChanged = _userIdJustChanged;
		}

		/// <summary>
		/// Gets the authentication provider.
		/// </summary>
		/// <value>The provider.</value>
		public IAuthenticationProvider Provider { get {return m_provider;} }
		/// <summary>
		/// Gets a value indicating whether the user ID just changed.
		/// </summary>
		/// <value><c>true</c> if user identifier just changed; otherwise, <c>false</c>.</value>
		public bool UserIDJustChanged { get {return m_userIdJustChanged;} }

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Brimenex.Authentication.AuthProviderActivated"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="Brimenex.Authentication.AuthProviderActivated"/>.</returns>
		public override string ToString()
		{
			return string.Format("[AuthProviderActivated: Provider={0}]", Provider);
		}
	}

	/// <summary>
	/// Event to signal that an authentication provider was deactivated.
	/// </summary>
	public class AuthProviderDeactivated : Event
	{
		/// <summary>
		/// Type of the auth event: AuthProviderDeactivated
		/// </summary>
		public const string EVENT_ID = "AuthProviderDeactivated";
		
		private IAuthenticationProvider m_provider;

		/// <summary>
		/// Initializes a new instance of the <see cref="AuthProviderDeactivated" /> class.
		/// </summary>
		/// <param name="_provider">Authentication provider.</param>
		public AuthProviderDeactivated(IAuthenticationProvider _provider) : base(EVENT_ID)
		{
			m_provider = _provider;
		}

		/// <summary>
		/// Gets the authentication provider.
		/// </summary>
		/// <value>The provider.</value>
		public IAuthenticationProvider Provider { get {return m_provider;} }
	}
}
