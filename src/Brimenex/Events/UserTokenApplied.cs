/*
 * Dispatched by LuminusCoreTokenStorage once a new user token is in use, with the token it
 * replaced. UserSwitched tells that a different, earlier user was logged in before.
 */
using ValleRia.Events;
using Brimenex.Authentication;

namespace Brimenex.Events
{
	public class UserTokenApplied : Event
	{
		public const string EVENT_ID = "UserTokenApplied";

		private Token m_token;
		private string m_previousToken;

		public UserTokenApplied(Token _token, string _previousToken) : base(EVENT_ID)
		{
			m_token = _token;
			m_previousToken = _previousToken;
		}

		public Token Token { get { return m_token; } }

		public string PreviousToken { get { return m_previousToken; } }

		public bool UserSwitched
		{
			get { return !string.IsNullOrEmpty(m_previousToken) && (m_token == null || m_token.UniqueId != m_previousToken); }
		}

		public override string ToString()
		{
			return string.Format("[UserTokenApplied: Token={0}, PreviousToken={1}]", m_token, m_previousToken);
		}
	}
}
