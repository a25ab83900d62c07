/*
 * A login while offline: the answer is GO_OFFLINE (a directed sync reports its end on it), and a
 * login is told through ConnectionModeChanged that it runs offline, which ends the auth flow
 * without touching the stored auth methods.
 */
using ValleRia.Events;
using Brimenex.Commands;
using Brimenex.ConnectionMode;
using Brimenex.Events;
using Brimenex.Servercomm;

namespace Brimenex.Offline
{
	public class OfflineLoginCommand : IExecutableCommand
	{
		private BasicCommand m_command;
		private IEventDispatcher m_dispatcher;
		private ServerAnswerDispatcher m_answers;

		public OfflineLoginCommand(BasicCommand _command, IEventDispatcher _dispatcher, ServerAnswerDispatcher _answers)
		{
			m_command = _command;
			m_dispatcher = _dispatcher;
			m_answers = _answers;
		}

		public void Execute()
		{
			m_answers.DispatchFailure(m_command, new ServerResponseBasic(ServerResponseStatus.GO_OFFLINE, "offline"));
			if(m_command.Name == "login")
			{
				m_dispatcher.DispatchEvent(new ConnectionModeChanged(AbstractConnectionMode.Mode.Offline));
			}
		}
	}
}
