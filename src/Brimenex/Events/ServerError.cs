/*
 * A command whose answer was not OK (from the server, or a failed request: NO_CONNECTION,
 * NOT_RESOLVED). The error handlers, the Synchronizer and the connection mode react to it.
 */
using ValleRia.Events;
using Brimenex.Commands;
using Brimenex.Servercomm;

namespace Brimenex.Events
{
	public class ServerError : Event
	{
		public const string EVENT_ID = "ServerError";

		private BasicCommand m_command;
		private ServerResponseBasic m_response;

		public ServerError(BasicCommand _command, ServerResponseBasic _response) : base(EVENT_ID)
		{
			m_command = _command;
			m_response = _response;
		}

		public BasicCommand BasicCommand { get { return m_command; } }

		public ServerResponseBasic ServerResponse { get { return m_response; } }

		public override string ToString()
		{
			return string.Format("[ServerError: Command={0}, Status={1}]", m_command, m_response.Status);
		}
	}
}
