using ValleRia.Events;

namespace ValleRia.Network.Connectivity {
	/// <summary>
	/// Dispatches a SchedulerUpdate at regular intervals.
	/// </summary>
	public interface IScheduler : IEventDispatcher {
	}
}
