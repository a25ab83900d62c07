/*
 * Dispatched by the command processor runner when it starts and when it finishes a command.
 */
using ValleRia.Events;
using Brimenex.Commands;

namespace Brimenex.Events
{
	public class CommandExecution : Event
	{
		public const string EVENT_ID = "CommandExecution";

		public enum Status
		{
			Started,
			Finished
		}

		private BasicCommand m_command;
		private Status m_status;

		public CommandExecution(BasicCommand _command, Status _status) : base(EVENT_ID)
		{
			m_command = _command;
			m_status = _status;
		}

		public BasicCommand Command { get { return m_command; } }

		public Status CommandStatus { get { return m_status; } }
	}
}
