/*
 * The auth flow's decision on the token it received: ShouldUpdateToken asks the token storages to
 * take Token as the current user token.
 */
using ValleRia.Events;
using Brimenex.Authentication;

namespace Brimenex.Events
{
	public class UserTokenHandled : Event
	{
		public const string EVENT_ID = "UserTokenHandled";

		private bool m_shouldUpdate;
		private Token m_token;

		public UserTokenHandled(bool _shouldUpdateToken, Token _token) : base(EVENT_ID)
		{
			m_shouldUpdate = _shouldUpdateToken && _token != null;
			m_token = _token;
		}

		public bool ShouldUpdateToken { get { return m_shouldUpdate; } }

		public Token Token { get { return m_token; } }
	}
}
