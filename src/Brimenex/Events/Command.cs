/*
 * An event that asks Luminus to run a command. Luminus.notify passes BasicCommand and Priority to
 * ExecuteCommand, and from there to the runner's RunCommand, then returns without relaying the
 * event.
 */
using ValleRia.Events;
using Brimenex.Commands;

namespace Brimenex.Events
{
	/// <summary>
	/// Event that tells Luminus to execute a command. 
	/// </summary>
	public class Command : Event
	{
		public const string EVENT_ID = "Command";

		private BasicCommand m_command;
		private int m_priority;

		/// <summary>
		/// Initializes a new instance of the <see cref="Brimenex.Events.Command"/> class.
		/// </summary>
		public Command (BasicCommand _cmd, int _priority) : base(Command.EVENT_ID)
		{
			m_command = _cmd;
			m_priority = _priority;
		}

		/// <summary>
		/// Gets the basic command associated with the Command event.
		/// </summary>
		/// <value>The basic command.</value>
		public BasicCommand BasicCommand
		{
			get
			{
				return m_command;
			}
		}

		/// <summary>
		/// Gets the priority.
		/// </summary>
		/// <value>The priority.</value>
		public int Priority
		{
			get
			{
				return m_priority;
			}
		}  
	}
}
