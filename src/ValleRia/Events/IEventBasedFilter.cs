namespace ValleRia.Events {
	/// <summary>
	/// Looks at events one by one and tells whether the latest one completes what it waits for.
	/// </summary>
	public interface IEventBasedFilter {
		bool CheckForNewEvent(Event _event);
	}
}
