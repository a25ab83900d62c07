/*
 * Sends only the login commands (login, send_auth_method) to the backend and runs every other
 * command with the offline factory.
 */
using Brimenex.Commands;

namespace Brimenex.Servercomm
{
	public class OnlineLoginCommandFactory : IExecutableCommandFactory
	{
		private IExecutableCommandFactory m_onlineFactory;
		private IExecutableCommandFactory m_offlineFactory;

		public OnlineLoginCommandFactory(IExecutableCommandFactory _onlineFactory, IExecutableCommandFactory _offlineFactory)
		{
			m_onlineFactory = _onlineFactory;
			m_offlineFactory = _offlineFactory;
		}

		public IExecutableCommand CreateCommand(BasicCommand _cmd)
		{
			if(_cmd.Name == "login" || _cmd.Name == "send_auth_method")
			{
				return m_onlineFactory.CreateCommand(_cmd);
			}
			return m_offlineFactory.CreateCommand(_cmd);
		}
	}
}
