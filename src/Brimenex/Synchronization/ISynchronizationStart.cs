using ValleRia.Events;

namespace Brimenex.Synchronization
{
	/// <summary>
	/// Decides on which events the PolicyBasedSynchronizer tries to start a sync.
	/// </summary>
	public interface ISynchronizationStart
	{
		bool ShouldStartSynchronization(Event _event);
	}
}
