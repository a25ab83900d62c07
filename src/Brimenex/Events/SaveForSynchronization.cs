/*
 * Asks the Synchronizer to store a command that ran offline, so it is sent to the server once the
 * connection is back.
 */
using ValleRia.Events;
using Brimenex.Commands;

namespace Brimenex.Events
{
	public class SaveForSynchronization : Event
	{
		public const string EVENT_ID = "SaveForSynchronization";

		private BasicCommand m_command;

		public SaveForSynchronization(BasicCommand _command) : base(EVENT_ID)
		{
			m_command = _command;
		}

		public BasicCommand Command { get { return m_command; } }
	}
}
