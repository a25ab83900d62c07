/*
 * Server response carrying a sequence of tokens next to the base status. The sequence is stored as
 * given and is not copied or enumerated.
 */
using System.Collections.Generic;

using ValleRia.Serialization;

using Brimenex.Authentication;


namespace Brimenex.Servercomm
{
	public class ServerResponseTokenList : ServerResponseBasic
	{
		IEnumerable<Token> m_tokens;


		public ServerResponseTokenList(ServerResponseStatus _status, IEnumerable<Token> _tokens) : base(_status)
		{
			m_tokens = _tokens;
		}
	        
		public IEnumerable<Token> Tokens
		{
			get { return m_tokens; }
		}

	}
}
