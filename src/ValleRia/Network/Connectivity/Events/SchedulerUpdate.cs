/*
 * Data-free event that listeners recognise only by its id string.
 */
using ValleRia.Events;

namespace ValleRia.Network.Connectivity.Events {
	public class SchedulerUpdate : Event {
		public const string EVENT_ID = "DetectionDirective";

		public SchedulerUpdate() : base(EVENT_ID)
		{
		}
	}
}
