/*
 * Tells the Synchronizer to start syncing (Luminus.StartSynchronization) or to abort a running sync
 * (Luminus.StopSynchronization).
 */
using ValleRia.Events;

namespace Brimenex.Events
{
	public class SyncDirective : Event
	{
		public const string EVENT_ID = "SyncDirective";

		public enum Type
		{
			Start,
			Abort
		}

		private Type m_type;

		public SyncDirective(Type _type) : base(EVENT_ID)
		{
			m_type = _type;
		}

		public Type DirectiveType { get { return m_type; } }
	}
}
