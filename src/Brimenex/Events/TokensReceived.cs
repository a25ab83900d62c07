/*
 * The answer of a login command: the user tokens the server knows for the device or auth method
 * (none when it created no profile).
 */
using System.Collections.Generic;
using ValleRia.Events;
using Brimenex.Authentication;

namespace Brimenex.Events
{
	public class TokensReceived : Event
	{
		public const string EVENT_ID = "TokensReceived";

		private IEnumerable<Token> m_tokens;

		public TokensReceived(IEnumerable<Token> _tokens) : base(EVENT_ID)
		{
			m_tokens = _tokens != null ? _tokens : new List<Token>();
		}

		public IEnumerable<Token> Tokens { get { return m_tokens; } }

		public override string ToString()
		{
			return string.Format("[TokensReceived: {0}]", string.Join(", ", new List<Token>(m_tokens).ConvertAll(_t => _t.UniqueId).ToArray()));
		}
	}
}
