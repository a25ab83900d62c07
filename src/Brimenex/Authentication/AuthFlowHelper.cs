using ValleRia.Events;
using ValleRia.Actions;
using Brimenex.Events;

namespace Brimenex.Authentication
{
	/// <summary>
	/// Stores and manages some of the authentication flow data. Especially:
	/// - access to the current authentication method info
	/// - access to the current TokensReceived event's token
	/// - a few convenience methods
	/// </summary>
	public class AuthFlowHelper
	{
		private AuthMethodInfo m_currentAuthMethod;
		private Token m_currentToken;


		public AuthFlowHelper()
		{
		}


		public AuthMethodInfo CurrentAuthMethod { get { return m_currentAuthMethod; } set { m_currentAuthMethod = value; } }
		public Token CurrentToken { get { return m_currentToken; } set { m_currentToken = value; } }

		public DispatchEventLazy GetDispatchTokenEventLazy(IEventDispatcher _dispatcher, bool _useToken)
		{
			return new DispatchEventLazy(() => new UserTokenHandled(_useToken, CurrentToken), _dispatcher);
		}
	}
}
